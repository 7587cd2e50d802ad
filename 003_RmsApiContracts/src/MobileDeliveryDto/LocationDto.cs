/*
 * Mutable location sample: decimal latitude and longitude, integer accuracy and the date as an
 * unparsed string.
 */
using System.Runtime.Serialization;

namespace RmsApi.Contracts.MobileDeliveryDto
{
	[DataContract]
	public class LocationDto
	{
		[DataMember(Name = "latitude")]
		public decimal Latitude { get; set; }

		[DataMember(Name = "longitude")]
		public decimal Longitude { get; set; }

		[DataMember(Name = "accuracy")]
		public int Accuracy { get; set; }

		[DataMember(Name = "date")]
		public string Date { get; set; }
	}
}
