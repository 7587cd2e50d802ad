/*
 * Login request carrying only a PIN code string, set once by the constructor or by
 * deserialization.
 */
using System.Runtime.Serialization;

namespace RmsApi.Contracts.MobileDelivery
{
	[DataContract]
	public class MobileLoginRequestDto
	{
		public MobileLoginRequestDto(string pinCode)
		{
			PinCode = pinCode;
		}

		[DataMember(Name = "pinCode")]
		public string PinCode { get; private set; }
	}
}
