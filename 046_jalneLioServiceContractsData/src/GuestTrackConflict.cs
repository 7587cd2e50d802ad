/*
 * Compares a guest's name, phone and number as known in the organization and in the network for
 * one track.
 */
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data
{
	[DataContract]
	public class GuestTrackConflict
	{
		[DataMember(IsRequired = false)]
		public string NameInOrganization { get; set; }

		[DataMember(IsRequired = false)]
		public string NameInNetwork { get; set; }

		[DataMember(IsRequired = false)]
		public string PhoneInNetwork { get; set; }

		[DataMember(IsRequired = false)]
		public string NumberInNetwork { get; set; }

		[DataMember(IsRequired = false)]
		public string PhoneInOrganization { get; set; }

		[DataMember(IsRequired = false)]
		public string NumberInOrganization { get; set; }

		/// <summary>
		/// The only required member. Every other value may be missing.
		/// </summary>
		[DataMember(IsRequired = true)]
		public string Track { get; set; }
	}
}
