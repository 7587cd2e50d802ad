/*
 * Describes one guest card and the organization it belongs to.
 */
using System;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Api.Data.Customer {
	[DataContract]
	public class GuestCardInfo {
		public GuestCardInfo(Guid id, string track, string number, string validToDate, bool isActivated, Guid organizationId, string networkId, string organizationName) {
			Id = id;
			// Track and number must be non-null; ValidToDate, NetworkId and OrganizationName may
			// be null, and ValidToDate stays a raw string with no parsing.
			Track = track ?? throw new ArgumentNullException(nameof(Track));
			Number = number ?? throw new ArgumentNullException(nameof(Number));
			ValidToDate = validToDate;
			IsActivated = isActivated;
			OrganizationId = organizationId;
			NetworkId = networkId;
			OrganizationName = organizationName;
		}

		[DataMember(Name = "Id")]
		public Guid Id { get; private set; }

		[DataMember(Name = "Track")]
		public string Track { get; private set; }

		[DataMember(Name = "Number")]
		public string Number { get; private set; }

		[DataMember(Name = "ValidToDate")]
		public string ValidToDate { get; private set; }

		[DataMember(Name = "IsActivated")]
		public bool IsActivated { get; private set; }

		/// <summary>
		/// These three members have no explicit Name, so they serialize under the property name,
		/// and IsRequired makes deserialization fail when they are absent.
		/// </summary>
		[DataMember(IsRequired = true)]
		public Guid OrganizationId { get; set; }

		[DataMember(IsRequired = true)]
		public string NetworkId { get; set; }

		[DataMember(IsRequired = true)]
		public string OrganizationName { get; set; }
	}
}
