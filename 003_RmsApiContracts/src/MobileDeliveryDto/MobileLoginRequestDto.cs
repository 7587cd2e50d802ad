/*
 * Login request with a PIN code, set by the constructor and still writable afterwards through its
 * public setter.
 */
using System.Runtime.Serialization;

namespace RmsApi.Contracts.MobileDeliveryDto
{
	[DataContract]
	public class MobileLoginRequestDto
	{
		public MobileLoginRequestDto(string pinCode)
		{
			this.PinCode = pinCode;
		}

		[DataMember(Name = "pinCode")]
		public string PinCode { get; set; }
	}
}
