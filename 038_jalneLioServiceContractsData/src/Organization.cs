/*
 * Carries a full organization record across service calls, marked for both DataContract
 * serialization and protobuf-net, and implements ICachedOrganization. Every stored property has a
 * fixed protobuf tag, numbered 1 through 58 without gaps, and each also carries a DataMember. Tag
 * numbers must stay as they are, because protobuf data is read back by number. Apart from the
 * computed IsPatternOrganization and ToString, the class has no logic, so callers set and read
 * properties directly.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using jalneLio.Common.Enums;
using jalneLio.Service.Contracts.Data.Settings;
using ProtoBuf;

namespace jalneLio.Service.Contracts.Data
{
	[DataContract, ProtoContract]
	public class Organization : ICachedOrganization
	{
		/// <summary>
		/// IsRequired = true on both attributes means DataContractSerializer rejects input lacking
		/// this member, and protobuf-net writes it even when it holds its default value.
		/// </summary>
		[DataMember(IsRequired = true), ProtoMember(1, IsRequired = true)]
		public Guid Id { get; set; }

		[DataMember(IsRequired = true), ProtoMember(2, IsRequired = true)]
		public string ExternalId { get; set; }

		[DataMember(IsRequired = true), ProtoMember(3, IsRequired = true)]
		public string Name { get; set; }

		[DataMember(IsRequired = true), ProtoMember(4, IsRequired = true)]
		public string EnglishName { get; set; }

		[DataMember(IsRequired = true), ProtoMember(5, IsRequired = true)]
		public string FullName { get; set; }

		[DataMember(IsRequired = true), ProtoMember(6, IsRequired = true)]
		public string Address { get; set; }

		[DataMember(IsRequired = true), ProtoMember(7, IsRequired = true)]
		public string Phone { get; set; }

		[DataMember(IsRequired = true), ProtoMember(8, IsRequired = true)]
		public string Email { get; set; }

		[DataMember(IsRequired = true), ProtoMember(9, IsRequired = true)]
		public string Website { get; set; }

		/// <summary>
		/// Optional in both serializers, so a payload may leave it out and the property stays null.
		/// </summary>
		[DataMember(IsRequired = false), ProtoMember(10, IsRequired = false)]
		public string ImageUrl { get; set; }

		[DataMember(IsRequired = false), ProtoMember(11, IsRequired = false)]
		public string SmallImageUrl { get; set; }

		[DataMember(IsRequired = true), ProtoMember(12, IsRequired = true)]
		public Guid LegalEntityId { get; set; }

		[DataMember(IsRequired = false), ProtoMember(13, IsRequired = false)]
		public string AdministratorName { get; set; }

		[DataMember(IsRequired = false), ProtoMember(14, IsRequired = false)]
		public string AdministratorEmail { get; set; }

		/// <summary>
		/// Optional bool, so when it is absent it reads as false.
		/// </summary>
		[DataMember(IsRequired = false), ProtoMember(15, IsRequired = false)]
		public bool IsTest { get; set; }

		[DataMember(IsRequired = false), ProtoMember(16, IsRequired = false)]
		public string PromoImageUrl { get; set; }

		[DataMember(IsRequired = false), ProtoMember(17, IsRequired = false)]
		public string CrmId { get; set; }

		[DataMember(IsRequired = false), ProtoMember(18, IsRequired = false)]
		public string HardwareId { get; set; }

		[DataMember(IsRequired = false), ProtoMember(19, IsRequired = false)]
		public Guid? UocId { get; set; }

		[DataMember(IsRequired = false), ProtoMember(20, IsRequired = false)]
		public string PasswordHash { get; set; }

		/// <summary>
		/// No IsRequired is given, which both serializers treat as optional, the same as an
		/// explicit false.
		/// </summary>
		[DataMember, ProtoMember(21)]
		public string CurrencyIsoName { get; set; }

		[DataMember(IsRequired = true), ProtoMember(22, IsRequired = true)]
		public decimal? Latitude { get; set; }

		[DataMember(IsRequired = true), ProtoMember(23, IsRequired = true)]
		public decimal? Longitude { get; set; }

		[DataMember(IsRequired = true), ProtoMember(24, IsRequired = true)]
		public string TimeZoneId { get; set; }

		[DataMember, ProtoMember(25)]
		public string CultureName { get; set; }

		[DataMember, ProtoMember(26)]
		public string Description { get; set; }

		[DataMember, ProtoMember(27)]
		public string WorkTime { get; set; }

		[DataMember, ProtoMember(28)]
		public OrganizationType OrganizationType { get; set; }

		[DataMember, ProtoMember(29)]
		public string AverageCheque { get; set; }

		[DataMember, ProtoMember(30)]
		public bool ShowInMobileApplication { get; set; }

		[DataMember, ProtoMember(31)]
		public bool UsesExternalPayDesk { get; set; }

		/// <summary>
		/// Virtual, like MarkedToDelete, Status and PosSyncMode, so a derived class may override
		/// it, and serializers then go through the override.
		/// </summary>
		[DataMember, ProtoMember(32)]
		virtual public bool IsActive { get; set; }

		[DataMember, ProtoMember(33)]
		virtual public bool MarkedToDelete { get; set; }

		[DataMember, ProtoMember(34)]
		public TransitionStatus TransitionStatus { get; set; }

		[DataMember, ProtoMember(35)]
		virtual public OrganizationStatus Status { get; set; }

		[DataMember(IsRequired = true), ProtoMember(36, IsRequired = true)]
		public GuestsCheckinMode GuestsCheckinMode { get; set; }

		[DataMember, ProtoMember(37)]
		public bool EncryptionEnabled { get; set; }

		[DataMember, ProtoMember(38)]
		public PersonalDataConsentStatus DefaultConsentStatus { get; set; }

		[DataMember, ProtoMember(39)]
		public MidaRexUsage MidaRexUsage { get; set; }
		
		[DataMember, ProtoMember(40)]
		virtual public PosSyncMode PosSyncMode { get; set; }

		[DataMember, ProtoMember(41)]
		public GuestCategoryMasksUsage GuestCategoryMasksUsage { get; set; }

		[DataMember, ProtoMember(42)]
		public bool RequireGuestVerification { get; set; }

		[DataMember, ProtoMember(43)]
		public bool RequireCreateGuestVerification { get; set; }

		[DataMember, ProtoMember(44)]
		public bool DenyAuthorizationOnVerificationFail { get; set; }

		[DataMember, ProtoMember(45)]
		public bool PosAutoUpdateEnabled { get; set; }

		/// <summary>
		/// Nested contract object that is null when the sender left it out.
		/// </summary>
		[DataMember, ProtoMember(46)]
		public AdvancedOrganizationSettings AdvancedSettings { get; set; }

		[DataMember, ProtoMember(47)]
		public short CompanyId { get; set; }

		/// <summary>
		/// IsPatternOrganization compares this with Id, so holding the organization's own Id marks
		/// it as the pattern.
		/// </summary>
		[DataMember, ProtoMember(48)]
		public Guid PatternOrganizationId { get; set; }

		[DataMember, ProtoMember(49)]
		public string PatternOrganizationName { get; set; }

		[DataMember, ProtoMember(50)]
		public string PatternOrganizationCrmId { get; set; }

		/// <summary>
		/// Nullable, so null rather than Guid.Empty stands for no network.
		/// </summary>
		[DataMember, ProtoMember(51)]
		public Guid? NetworkId { get; set; }

		[DataMember(IsRequired = false), ProtoMember(52, IsRequired = false)]
		public string NetworkName { get; set; }

		/// <summary>
		/// Computed on each read, so it needs no storage. ProtoIgnore keeps it out of protobuf, and
		/// having no DataMember keeps it out of the DataContract form. Example: Id = A and
		/// PatternOrganizationId = A gives true, while PatternOrganizationId = B gives false.
		/// </summary>
		[ProtoIgnore]
		public bool IsPatternOrganization => PatternOrganizationId == Id;

		[DataMember, ProtoMember(53)]
		public bool IsCloud { get; set; }

		[DataMember, ProtoMember(54)]
		public bool IsHosted { get; set; }

		[DataMember, ProtoMember(55)]
		public bool RequestNewGuestsDataFromMainOnRegistration { get; set; }

		/// <summary>
		/// The protobuf side is explicitly optional and DataMember defaults to optional, so an
		/// absent value reads as false.
		/// </summary>
		[DataMember, ProtoMember(56, IsRequired = false)]
		public bool SkipChangingAdvancedSettings { get; set; }

		[DataMember, ProtoMember(57, IsRequired = false)]
		public CountersRecalculateInfo CountersRecalculateInfo { get; set; }

		[DataMember, ProtoMember(58, IsRequired = false)]
		public HistoricalData HistoricalData { get; set; }

		/// <summary>
		/// Short identity text for logs, e.g. id:&lt;guid&gt;,name:Cafe,crmId:42, where a null Name
		/// or CrmId is formatted as empty text.
		/// </summary>
		[SuppressMessage("Microsoft.Design", "CA1062")]
		public override string ToString() => $"id:{Id},name:{Name},crmId:{CrmId}";
	}
}
