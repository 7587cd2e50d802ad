/*
 * Response holding the list of guests found for a phone number; both constructors fill the same
 * Guests list.
 */
using System.Runtime.Serialization;
using System.Collections.Generic;

namespace jalneLio.Service.Contracts.Api.Data.Mobile
{
	[DataContract(Name = "authenticatePhoneResult")]
	public sealed class AuthenticatePhoneResult
	{
		/// <summary>
		/// Wraps one guest in a one-element list, so a null guest gives a list holding one null.
		/// </summary>
		public AuthenticatePhoneResult(Guest guest)
		{
			Guests = new List<Guest> { guest };
		}

		/// <summary>
		/// Stores the given list reference as is; no copy is made, and null stays null.
		/// </summary>
		public AuthenticatePhoneResult(List<Guest> guests)
		{
			Guests = guests;
		}

		[DataMember(Name = "guests", IsRequired = true)]
		public List<Guest> Guests { get; set; }
	}
}
