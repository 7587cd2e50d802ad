/*
 * Location sample with decimal coordinates, an integer accuracy and a string date; it has no
 * constructor and only private setters, so values arrive only through deserialization.
 */
using System.Runtime.Serialization;

namespace RmsApi.Contracts.MobileDelivery
{
	[DataContract]
	public class LocationDto
	{
		[DataMember(Name = "latitude")]
		public decimal Latitude { get; private set; }

		[DataMember(Name = "longitude")]
		public decimal Longitude { get; private set; }

		[DataMember(Name = "accuracy")]
		public int Accuracy { get; private set; }

		[DataMember(Name = "date")]
		public string Date { get; private set; }
	}
}
