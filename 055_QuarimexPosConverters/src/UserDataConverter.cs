/*
 * Builds the POS contract user data for a guest. The domain guest overload fills the name, phone,
 * sex and an optional referrer, while the loyalty engine guest overload carries only the birthday.
 * The private Sex mapping covers the three known values and throws on any other value.
 */
using System;
using Quarimex.Pos.Domain.BO;
using Quarimex.Pos.Contracts.Data;
using jalneLio.Common;

namespace Quarimex.Pos.Converters
{
	public static class UserDataConverter
	{
		public static UserData ToDto(this Guest guest, Guest referrer)
		{
			if (guest == null)
			{
				throw new ArgumentNullException(nameof(guest));
			}
			// A blank phone becomes null. The name falls back to the phone and then to
			// "Anonymous", so Name is never blank. For example, a blank name with a phone set
			// takes the phone, and a blank name with a blank phone gives "Anonymous".
			var phone = !guest.Phone.IsNullOrWhiteSpace() ? guest.Phone : null;
			var name = !guest.Name.IsNullOrWhiteSpace() ? guest.Name :
				    !phone.IsNullOrWhiteSpace() ? phone :
				    "Anonymous";
			return new UserData
			{
				Name = name,
				LastName = guest.LastName,
				Phone = phone,
				Birthday = guest.Birthday,
				Sex = guest.Sex.ToDto(),
				Comment = guest.Comment,
				Referrer = referrer != null ? referrer.ToDto(null) : null
			};
		}

		public static UserData ToDto(this LoyaltyProgramEngine.Context.Guest guest)
		{
			if (guest == null)
			{
				throw new ArgumentNullException(nameof(guest));
			}
			return new UserData
			{
				Birthday = guest.Birthday,
			};
		}

		private static Sex ToDto(this jalneLio.Common.Enums.Sex sex)
		{
			switch (sex)
			{
				case jalneLio.Common.Enums.Sex.NotSpecified:
					return Sex.NotSpecified;
				case jalneLio.Common.Enums.Sex.Male:
					return Sex.Male;
				case jalneLio.Common.Enums.Sex.Female:
					return Sex.Female;
				default:
					throw new ArgumentOutOfRangeException(nameof(sex), sex, null);
			}
		}
	}
}
