/*
 * Scheduled task kinds stored as short, with explicit values one to twelve, so each code stays
 * fixed when members are added or reordered.
 */
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data.ScheduledTask {
	[DataContract]
	public enum ScheduledTaskType : short {
		[EnumMember]
		DeleteGuests = 1,
		[EnumMember]
		RunUpgradeScript = 2,
		[EnumMember]
		ImportGuests = 3,
		[EnumMember]
		CompressFields = 4,
		[EnumMember]
		FullRecalculateCounters = 5,
		[EnumMember]
		IncludeOrganizationInNetwork = 6,
		[EnumMember]
		DeleteCompany = 7,
		[EnumMember]
		TransferNomenclature = 8,
		[EnumMember]
		TransferSystemEvents = 9,
		[EnumMember]
		ReportOrganizationLocationToTransport = 10,
		[EnumMember]
		EnableGuestCategoryMasksUsage = 11,
		[EnumMember]
		DisableGuestCategoryMasksUsage = 12,
		/// <summary>
		/// 0x7fff equals short.MaxValue, the largest value the short underlying type can hold,
		/// keeping it well apart from the sequential codes.
		/// </summary>
		[EnumMember]
		Mock = 0x7fff
	}
}
