/*
 * Holds one organization record as a serializable company export data contract and also exposes
 * its values by property name without reflection. GetPropertyNames supplies the ordered names,
 * GetPropertyValue turns each name into the current value through a switch, and GetPropertyTypes
 * gives the CLR type to expect for each name. All three are separate hand-written lists over the
 * inherited Id and Revision plus every property declared here, in one shared order. They stay
 * consistent only if each added or renamed property is entered in all three. The name list and the
 * type table are static, so every instance shares them.
 */
using System;
using System.Runtime.Serialization;
using jalneLio.Common.Enums;
using jalneLio.Service.Contracts.Data;
using jalneLio.Service.Contracts.Data.Settings;

namespace jalneLio.Service.Contracts.CompanyExport
{
    /// <summary>
    /// DataContractSerializer writes only the members marked DataMember. No Name or Order is set
    /// here, so each member goes on the wire under its property name, and renaming a property
    /// changes the serialized form as well as the string keys used by the lookups below.
    /// </summary>
    [DataContract]
    public class OrganizationExtended : CompanyExportDataContract
    {
        #region Properties

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public bool IsActive { get; set; }

        [DataMember]
        public string ExternalId { get; set; }

        [DataMember]
        public string CrmId { get; set; }

        [DataMember]
        public Guid LegalEntityId { get; set; }
        /// <summary>
        /// Nullable, so GetPropertyValue returns null rather than a boxed Guid when no value is
        /// set, and PropertyTypes records Guid? so consumers of the type table know null is a valid
        /// value for this name.
        /// </summary>
        [DataMember]
        public Guid? UocId { get; set; }

        /// <summary>
        /// A short, so it holds values from -32768 to 32767. PatternOrganizationLink,
        /// PeriodicMarketingCampaignActionExecutionInfo and SpecificLoginInfo declare CompanyId
        /// with the same width, and each type table records it as short.
        /// </summary>
        [DataMember]
        public short CompanyId { get; set; }

        /// <summary>
        /// Kept as raw text: nothing in this contract parses or validates it as JSON, so
        /// GetPropertyValue returns the string exactly as it was set, null included.
        /// </summary>
        [DataMember]
        public string AdvancedSettingsJson { get; set; }

        [DataMember]
        public string EnglishName { get; set; }

        [DataMember]
        public string FullName { get; set; }

        [DataMember]
        public string Address { get; set; }

        [DataMember]
        public string Phone { get; set; }

        [DataMember]
        public string Email { get; set; }

        [DataMember]
        public string Website { get; set; }

        [DataMember]
        public string ImageUrl { get; set; }

        [DataMember]
        public string SmallImageUrl { get; set; }

        [DataMember]
        public string PromoImageUrl { get; set; }

        /// <summary>
        /// Nullable int: an unset priority reads back as null from GetPropertyValue, while a
        /// priority of 3 comes back as a boxed int 3.
        /// </summary>
        [DataMember]
        public int? Priority { get; set; }

        /// <summary>
        /// Not nullable, so an instance that never had this assigned carries DateTime.MinValue and
        /// exports that value instead of leaving it empty.
        /// </summary>
        [DataMember]
        public DateTime WhenCreated { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public string WorkTime { get; set; }

        /// <summary>
        /// This property has the same name as its enum type, as do GuestCategoryMasksUsage,
        /// PosSyncMode, GuestsCheckinMode and MidaRexUsage. nameof yields the property name, and
        /// typeof in PropertyTypes resolves to the enum type, so both lookups work despite the
        /// shared name. GetPropertyValue returns the value boxed as the enum, not as its underlying
        /// integer.
        /// </summary>
        [DataMember]
        public OrganizationType OrganizationType { get; set; }

        [DataMember]
        public string AverageCheque { get; set; }

        [DataMember]
        public bool ShowInMobileApplication { get; set; }

        [DataMember]
        public bool IsTest { get; set; }

        /// <summary>
        /// Nullable, and nothing here ties it to IsTest, so either flag value may come with or
        /// without an end time.
        /// </summary>
        [DataMember]
        public DateTime? WhenTestEnded { get; set; }

        [DataMember]
        public string HardwareId { get; set; }

        /// <summary>
        /// Held as decimal? rather than a floating-point type, so the digits that are set are kept
        /// exactly. Null means no coordinate and is returned as null. The same applies to
        /// Longitude.
        /// </summary>
        [DataMember]
        public decimal? Latitude { get; set; }

        [DataMember]
        public decimal? Longitude { get; set; }

        [DataMember]
        public string TimeZoneId { get; set; }

        [DataMember]
        public string CultureName { get; set; }

        [DataMember]
        public GuestCategoryMasksUsage GuestCategoryMasksUsage { get; set; }

        [DataMember]
        public OrganizationStatus Status { get; set; }

        [DataMember]
        public string AdministratorName { get; set; }

        [DataMember]
        public string AdministratorEmail { get; set; }

        /// <summary>
        /// A plain int with no range check here: zero, negative or any other value is stored and
        /// exported as given.
        /// </summary>
        [DataMember]
        public int MinRequiredPosContractsVersion { get; set; }

        [DataMember]
        public PosSyncMode PosSyncMode { get; set; }

        [DataMember]
        public GuestsCheckinMode GuestsCheckinMode { get; set; }
        
        [DataMember]
        public bool EncryptionEnabled { get; set; }

        [DataMember]
        public bool UsesExternalPayDesk { get; set; }

        [DataMember]
        public PersonalDataConsentStatus DefaultConsentStatus { get; set; }

        [DataMember]
        public MidaRexUsage MidaRexUsage { get; set; }

        [DataMember]
        public bool GuestsDeletedPhysically { get; set; }

        [DataMember]
        public bool RequireGuestVerification { get; set; }
        
        [DataMember]
        public bool RequireCreateGuestVerification { get; set; }
        
        [DataMember]
        public bool DenyAuthorizationOnVerificationFail { get; set; }

        /// <summary>
        /// Stored and returned as an opaque string, like AdvancedSettingsJson, with no parsing in
        /// this class.
        /// </summary>
        [DataMember]
        public string ReportSettings { get; set; }

        [DataMember]
        public bool PosAutoUpdateEnabled { get; set; }
        
        [DataMember]
        public bool MetricsEnabled { get; set; }

        [DataMember]
        public bool IsDeleted { get; set; }

        [DataMember]
        public bool UseExternalNomenclatureService { get; set; }

        [DataMember]
        public bool UseReleaseCandidatePos { get; set; }

        [DataMember]
        public bool IsCloud { get; set; }

        [DataMember]
        public bool IsHosted { get; set; }

        [DataMember]
        public bool RequestNewGuestsDataFromMain { get; set; }

        #endregion

        /// <summary>
        /// Returns the named property boxed to object. Value types come back as boxed copies, and a
        /// nullable property without a value comes back as null. A C# string switch compares with
        /// ordinal, case-sensitive equality, so "Name" matches but "name" falls to the default
        /// branch and throws.
        /// </summary>
        public override object GetPropertyValue(string propName)
        {
            switch (propName)
            {
                // Id and Revision are not declared in this class. They are inherited members, read
                // here so the first two entries of propertyNames resolve like any other name.
                case nameof(Id):
                    return Id;
                case nameof(Revision):
                    return Revision;
                case nameof(Name):
                    return Name;
                case nameof(IsActive):
                    return IsActive;
                case nameof(ExternalId):
                    return ExternalId;
                case nameof(CrmId):
                    return CrmId;
                case nameof(LegalEntityId):
                    return LegalEntityId;
                case nameof(UocId):
                    return UocId;
                case nameof(CompanyId):
                    return CompanyId;
                case nameof(AdvancedSettingsJson):
                    return AdvancedSettingsJson;
                case nameof(EnglishName):
                    return EnglishName;
                case nameof(FullName):
                    return FullName;
                case nameof(Address):
                    return Address;
                case nameof(Phone):
                    return Phone;
                case nameof(Email):
                    return Email;
                case nameof(Website):
                    return Website;
                case nameof(ImageUrl):
                    return ImageUrl;
                case nameof(SmallImageUrl):
                    return SmallImageUrl;
                case nameof(PromoImageUrl):
                    return PromoImageUrl;
                case nameof(Priority):
                    return Priority;
                case nameof(WhenCreated):
                    return WhenCreated;
                case nameof(Description):
                    return Description;
                case nameof(WorkTime):
                    return WorkTime;
                case nameof(OrganizationType):
                    return OrganizationType;
                case nameof(AverageCheque):
                    return AverageCheque;
                case nameof(ShowInMobileApplication):
                    return ShowInMobileApplication;
                case nameof(IsTest):
                    return IsTest;
                case nameof(WhenTestEnded):
                    return WhenTestEnded;
                case nameof(HardwareId):
                    return HardwareId;
                case nameof(Latitude):
                    return Latitude;
                case nameof(Longitude):
                    return Longitude;
                case nameof(TimeZoneId):
                    return TimeZoneId;
                case nameof(CultureName):
                    return CultureName;
                case nameof(GuestCategoryMasksUsage):
                    return GuestCategoryMasksUsage;
                case nameof(Status):
                    return Status;
                case nameof(AdministratorName):
                    return AdministratorName;
                case nameof(AdministratorEmail):
                    return AdministratorEmail;
                case nameof(MinRequiredPosContractsVersion):
                    return MinRequiredPosContractsVersion;
                case nameof(PosSyncMode):
                    return PosSyncMode;
                case nameof(GuestsCheckinMode):
                    return GuestsCheckinMode;
                case nameof(EncryptionEnabled):
                    return EncryptionEnabled;
                case nameof(UsesExternalPayDesk):
                    return UsesExternalPayDesk;
                case nameof(DefaultConsentStatus):
                    return DefaultConsentStatus;
                case nameof(MidaRexUsage):
                    return MidaRexUsage;
                case nameof(GuestsDeletedPhysically):
                    return GuestsDeletedPhysically;
                case nameof(RequireGuestVerification):
                    return RequireGuestVerification;
                case nameof(RequireCreateGuestVerification):
                    return RequireCreateGuestVerification;
                case nameof(DenyAuthorizationOnVerificationFail):
                    return DenyAuthorizationOnVerificationFail;
                case nameof(ReportSettings):
                    return ReportSettings;
                case nameof(PosAutoUpdateEnabled):
                    return PosAutoUpdateEnabled;
                case nameof(MetricsEnabled):
                    return MetricsEnabled;
                case nameof(IsDeleted):
                    return IsDeleted;
                case nameof(UseExternalNomenclatureService):
                    return UseExternalNomenclatureService;
                case nameof(UseReleaseCandidatePos):
                    return UseReleaseCandidatePos;
                case nameof(IsCloud):
                    return IsCloud;
                case nameof(IsHosted):
                    return IsHosted;
                case nameof(RequestNewGuestsDataFromMain):
                    return RequestNewGuestsDataFromMain;
                // Any name without a case, null included, lands here and throws
                // ArgumentOutOfRangeException carrying the rejected name. For propName "Foo" the
                // message reads "Unknown property Foo for OrganizationExtended contract."
                // GetType() gives the runtime type, so an instance of a derived class would report
                // that class's name instead.
                default:
                    throw new ArgumentOutOfRangeException(nameof(propName), propName, $"Unknown property {propName} for {this.GetType().Name} contract.");
            }
        }

        /// <summary>
        /// The exported names, in the same order as the switch cases, built once for the type. Each
        /// entry needs a matching case in GetPropertyValue and a matching key in PropertyTypes: a
        /// name present here but absent from the switch makes reading it throw.
        /// </summary>
        private static readonly string[] propertyNames = new string[]
        {
            nameof(Id),
            nameof(Revision),
            nameof(Name),
            nameof(IsActive),
            nameof(ExternalId),
            nameof(CrmId),
            nameof(LegalEntityId),
            nameof(UocId),
            nameof(CompanyId),
            nameof(AdvancedSettingsJson),
            nameof(EnglishName),
            nameof(FullName),
            nameof(Address),
            nameof(Phone),
            nameof(Email),
            nameof(Website),
            nameof(ImageUrl),
            nameof(SmallImageUrl),
            nameof(PromoImageUrl),
            nameof(Priority),
            nameof(WhenCreated),
            nameof(Description),
            nameof(WorkTime),
            nameof(OrganizationType),
            nameof(AverageCheque),
            nameof(ShowInMobileApplication),
            nameof(IsTest),
            nameof(WhenTestEnded),
            nameof(HardwareId),
            nameof(Latitude),
            nameof(Longitude),
            nameof(TimeZoneId),
            nameof(CultureName),
            nameof(GuestCategoryMasksUsage),
            nameof(Status),
            nameof(AdministratorName),
            nameof(AdministratorEmail),
            nameof(MinRequiredPosContractsVersion),
            nameof(PosSyncMode),
            nameof(GuestsCheckinMode),
            nameof(EncryptionEnabled),
            nameof(UsesExternalPayDesk),
            nameof(DefaultConsentStatus),
            nameof(MidaRexUsage),
            nameof(GuestsDeletedPhysically),
            nameof(RequireGuestVerification),
            nameof(RequireCreateGuestVerification),
            nameof(DenyAuthorizationOnVerificationFail),
            nameof(ReportSettings),
            nameof(PosAutoUpdateEnabled),
            nameof(MetricsEnabled),
            nameof(IsDeleted),
            nameof(UseExternalNomenclatureService),
            nameof(UseReleaseCandidatePos),
            nameof(IsCloud),
            nameof(IsHosted),
            nameof(RequestNewGuestsDataFromMain),
        };

        /// <summary>
        /// Maps each exported name to the CLR type of its value, nullable wrappers included:
        /// Priority maps to int?, Status to OrganizationStatus. The collection initializer calls
        /// Add for each pair, so a repeated key would throw during type initialization and leave
        /// the class unusable. The default string comparer keeps lookups case-sensitive. The table
        /// is exposed only through IReadOnlyDictionary, which offers no members for changing it.
        /// </summary>
        private static readonly System.Collections.Generic.IReadOnlyDictionary<string, Type> PropertyTypes =
            new System.Collections.Generic.Dictionary<string, Type>()
            {
                { nameof(Id), typeof(Guid) },
                { nameof(Revision), typeof(long) },
                { nameof(Name), typeof(string) },
                { nameof(IsActive), typeof(bool) },
                { nameof(ExternalId), typeof(string) },
                { nameof(CrmId), typeof(string) },
                { nameof(LegalEntityId), typeof(Guid) },
                { nameof(UocId), typeof(Guid?) },
                { nameof(CompanyId), typeof(short) },
                { nameof(AdvancedSettingsJson), typeof(string) },
                { nameof(EnglishName), typeof(string) },
                { nameof(FullName), typeof(string) },
                { nameof(Address), typeof(string) },
                { nameof(Phone), typeof(string) },
                { nameof(Email), typeof(string) },
                { nameof(Website), typeof(string) },
                { nameof(ImageUrl), typeof(string) },
                { nameof(SmallImageUrl), typeof(string) },
                { nameof(PromoImageUrl), typeof(string) },
                { nameof(Priority), typeof(int?) },
                { nameof(WhenCreated), typeof(DateTime) },
                { nameof(Description), typeof(string) },
                { nameof(WorkTime), typeof(string) },
                { nameof(OrganizationType), typeof(OrganizationType) },
                { nameof(AverageCheque), typeof(string) },
                { nameof(ShowInMobileApplication), typeof(bool) },
                { nameof(IsTest), typeof(bool) },
                { nameof(WhenTestEnded), typeof(DateTime?) },
                { nameof(HardwareId), typeof(string) },
                { nameof(Latitude), typeof(decimal?) },
                { nameof(Longitude), typeof(decimal?) },
                { nameof(TimeZoneId), typeof(string) },
                { nameof(CultureName), typeof(string) },
                { nameof(GuestCategoryMasksUsage), typeof(GuestCategoryMasksUsage) },
                { nameof(Status), typeof(OrganizationStatus) },
                { nameof(AdministratorName), typeof(string) },
                { nameof(AdministratorEmail), typeof(string) },
                { nameof(MinRequiredPosContractsVersion), typeof(int) },
                { nameof(PosSyncMode), typeof(PosSyncMode) },
                { nameof(GuestsCheckinMode), typeof(GuestsCheckinMode) },
                { nameof(EncryptionEnabled), typeof(bool) },
                { nameof(UsesExternalPayDesk), typeof(bool) },
                { nameof(DefaultConsentStatus), typeof(PersonalDataConsentStatus) },
                { nameof(MidaRexUsage), typeof(MidaRexUsage) },
                { nameof(GuestsDeletedPhysically), typeof(bool) },
                { nameof(RequireGuestVerification), typeof(bool) },
                { nameof(RequireCreateGuestVerification), typeof(bool) },
                { nameof(DenyAuthorizationOnVerificationFail), typeof(bool) },
                { nameof(ReportSettings), typeof(string) },
                { nameof(PosAutoUpdateEnabled), typeof(bool) },
                { nameof(MetricsEnabled), typeof(bool) },
                { nameof(IsDeleted), typeof(bool) },
                { nameof(UseExternalNomenclatureService), typeof(bool) },
                { nameof(UseReleaseCandidatePos), typeof(bool) },
                { nameof(IsCloud), typeof(bool) },
                { nameof(IsHosted), typeof(bool) },
                { nameof(RequestNewGuestsDataFromMain), typeof(bool) },
            };

        /// <summary>
        /// Returns the shared static array itself, not a copy, so a caller that writes into it
        /// changes the list seen by every later caller and every instance. Treat the result as
        /// read-only.
        /// </summary>
        public override string[] GetPropertyNames() => propertyNames;
        /// <summary>
        /// Returns the same table object for every instance and every call.
        /// </summary>
        public override System.Collections.Generic.IReadOnlyDictionary<string, Type> GetPropertyTypes() => PropertyTypes;
    }
}
