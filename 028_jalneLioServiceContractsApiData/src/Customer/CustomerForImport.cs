/*
 * Customer record as received for import; no member is required on the wire. The birthday arrives
 * in a private string member. After deserialization a callback turns that string into the public
 * Birthday value and checks the UserData length. The callback throws an ApiException with a
 * bad-request status and a matching error code when either value is invalid. Birthday itself is
 * not a data member, so only the string form is ever read or written.
 */
using System;
using System.Globalization;
using System.Net;
using System.Runtime.Serialization;
using jalneLio.Common;
using jalneLio.Common.Exceptions;
using jalneLio.Service.Contracts.Front.Data;

namespace jalneLio.Service.Contracts.Api.Data.Customer
{
	[DataContract]
	public sealed class CustomerForImport
	{
		[DataMember(Name = "id", IsRequired = false)]
		public Guid? Id { get; set; }

		[DataMember(Name = "phone", IsRequired = false)]
		public string Phone { get; set; }

		[DataMember(Name = "magnetCardTrack", IsRequired = false)]
		public string MagnetCardTrack { get; set; }

		[DataMember(Name = "magnetCardNumber", IsRequired = false)]
		public string MagnetCardNumber { get; set; }

		[DataMember(Name = "name", IsRequired = false)]
		public string Name { get; set; }

		[DataMember(Name = "middleName", IsRequired = false)]
		public string MiddleName { get; set; }

		[DataMember(Name = "surName", IsRequired = false)]
		public string SurName { get; set; }

		// В БД мы не храним время, так как нет смысла его хранить.
		// Чтоб ничего не сдвигать при передаче, будем ожидать один формат - "yyyy-MM-dd"
		[DataMember(Name = "birthday", IsRequired = false)]
		string BirthdaySerialized { get; set; } // используется для умной конвертации в DateTime пустой строки, просто null вернуть нельзя

		/// <summary>
		/// Only OnDeserialized fills this value. Setting it in code leaves BirthdaySerialized
		/// unchanged, so the new value never reaches serialized output.
		/// </summary>
		public DateTime? Birthday { get; set; }

		[DataMember(Name = "email", IsRequired = false)]
		public string Email { get; set; }

		[DataMember(Name = "sex", IsRequired = false)]
		public JalneLioUserSex? Sex { get; set; }

		[DataMember(Name = "consentStatus", IsRequired = false)]
		public PersonalDataConsentStatus ConsentStatus { get; set; }

		[DataMember(Name = "shouldReceiveLoyaltyInfo", IsRequired = false)]
		public bool? ShouldReceiveLoyaltyInfo { get; set; }

		[DataMember(Name = "shouldReceivePromoActionsInfo", IsRequired = false)]
		public bool? ShouldReceivePromoActionsInfo { get; set; }

		[DataMember(Name = "referrerId")]
		public string ReferrerId { get; set; }

		[DataMember(Name = "userData", IsRequired = false)]
		public string UserData { get; set; } // length must be below CommonConstants.LongStringColumnMaxLength

		[DataMember(Name = "guestCategories", IsRequired = false)]
		public Guid[] GuestCategories { get; set; }

		/// <summary>
		/// This is a plain bool, so a missing isDeleted deserializes as false whether or not the
		/// initializer runs.
		/// </summary>
		[DataMember(Name = "isDeleted", IsRequired = false)]
		public bool IsDeleted { get; set; } = false;

		[DataMember(Name = "employeeNumber", IsRequired = false)]
		public string EmployeeNumber { get; set; }

		[DataMember(Name = "comment", IsRequired = false)]
		public string Comment { get; set; }

		[DataMember(Name = "nullifyEmptyFields", IsRequired = false)]
		public bool NullifyEmptyFields { get; set; } = false;

		/// <summary>
		/// Runs after the serializer has filled the members, so it sees the raw birthday string and
		/// the final UserData value.
		/// </summary>
		[OnDeserialized]
		void OnDeserialized(StreamingContext context)
		{
			// If the birthday is absent, null or empty, Birthday stays null.
			if (string.IsNullOrEmpty(BirthdaySerialized))
			{
				Birthday = null;
			}
			else
			{
				DateTime birthday;
				// Exact parse with the invariant culture: "1990-05-17" gives midnight of that day
				// with an unspecified kind, while "17.05.1990" fails and throws BirthdayIsInvalid.
				if (DateTime.TryParseExact(
					BirthdaySerialized,
					"yyyy-MM-dd",
					CultureInfo.InvariantCulture,
					DateTimeStyles.None,
					out birthday))
				{
					Birthday = birthday;
				}
				else
				{
					throw new ApiException("Birthday should be 'yyyy-MM-dd' string", HttpStatusCode.BadRequest, ErrorCodes.BirthdayIsInvalid);
				}
			}
			// The check uses >=, so UserData must be strictly shorter than the limit. A string
			// exactly at the limit is rejected, and a null value passes.
			if (UserData != null && UserData.Length >= CommonConstants.LongStringColumnMaxLength)
			{
				throw new ApiException(
					$"UserData length must be under {CommonConstants.LongStringColumnMaxLength}",
					HttpStatusCode.BadRequest,
					ErrorCodes.UserDataIsTooLong);
			}
		}
	}
}
