/*
 * Converts between a DaldeZaPermissions bit mask and twelve bool properties, which are the only
 * members the DataContract serializer writes; the class has no protobuf attributes. A mask enters
 * through the collection constructor or SetFlagsFromPermissions and leaves through GetPermissions,
 * which ORs back the flags that are set. Bits of the mask that none of the twelve properties
 * covers are lost on that round trip. Callers may also toggle flags one by one before calling
 * GetPermissions.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using ProtoBuf;
using jalneLio.Common.Enums;

namespace jalneLio.Service.Contracts.Data.Accounts
{
    /// <summary>
    /// Права пользователя на уровне сайта
    /// </summary>
    [DataContract]
    public sealed class DaldeZaUserSiteLevelPermissions
    {
        /// <summary>
        /// Leaves all twelve flags false, so GetPermissions returns None until some flag is set.
        /// </summary>
        public DaldeZaUserSiteLevelPermissions()
        {
        }

        /// <summary>
        /// Инициализирует пермиссии по коллекции значений
        /// </summary>
        /// <param name="permissions">Коллекция значений</param>
        public DaldeZaUserSiteLevelPermissions(IEnumerable<DaldeZaPermissions> permissions)
        {
            // Each value only turns flags on and never off, so the result matches
            // SetFlagsFromPermissions on the OR of all values. An empty collection leaves every
            // flag false, and a null one makes foreach throw NullReferenceException.
            foreach (var perm in permissions)
            {
                // A test is true when perm shares at least one bit with the flag. Example: for the
                // values ViewReports and Guests | EditSettings, the flags ViewReports, Guests and
                // EditSettings end up true.
                if ((perm & DaldeZaPermissions.ViewReports) > 0)
                {
                    ViewReports = true;
                }
                if ((perm & DaldeZaPermissions.Guests) > 0)
                {
                    Guests = true;
                }
                if ((perm & DaldeZaPermissions.CreateAndEditUsers) > 0)
                {
                    CreateAndEditUsers = true;
                }
                if ((perm & DaldeZaPermissions.PerformManualGuestsOperations) > 0)
                {
                    PerformManualGuestsOperations = true;
                }
                if ((perm & DaldeZaPermissions.EditSettings) > 0)
                {
                    EditSettings = true;
                }
                if ((perm & DaldeZaPermissions.WorkWithSubscriptions) > 0)
                {
                WorkWithSubscriptions = true;
            }
                if ((perm & DaldeZaPermissions.WorkWithMarketingCampaigns) > 0)
                {
                    WorkWithMarketingCampaigns = true;
                }
                if ((perm & DaldeZaPermissions.GetEffectivenessSubscription) > 0)
                {
                    GetEffectivenessSubscription = true;
                }
                if ((perm & DaldeZaPermissions.WorkWithApplicationMarket) > 0)
                {
                    WorkWithApplicationMarket = true;
                }
                if ((perm & DaldeZaPermissions.ManageApplicationList) > 0)
                {
                    ManageApplicationList = true;
                }
                if ((perm & DaldeZaPermissions.EditSmsProviderSettingsAsPartner) > 0)
                {
                    EditSmsProviderSettingsAsPartner = true;
                }
                // This is the last of the twelve checks. A new permission needs a check here, a
                // property, a line in SetFlagsFromPermissions and a branch in GetPermissions, or
                // it is dropped in conversion.
                if ((perm & DaldeZaPermissions.ViewAndEditApiLogins) > 0)
                {
                    ViewAndEditApiLogins = true;
                }
            }
        }

        /// <summary>
        /// Each flag is serialized under its property name, so renaming a property changes the data
        /// contract.
        /// </summary>
        [DataMember]
        public bool ViewReports { get; set; }

        [DataMember]
        public bool Guests { get; set; }

        [DataMember]
        public bool CreateAndEditUsers { get; set; }

        [DataMember]
        public bool PerformManualGuestsOperations { get; set; }

        [DataMember]
        public bool EditSettings { get; set; }

        [DataMember]
        public bool WorkWithSubscriptions { get; set; }

        [DataMember]
        public bool WorkWithMarketingCampaigns { get; set; }

        [DataMember]
        public bool GetEffectivenessSubscription { get; set; }
        
        [DataMember]
        public bool WorkWithApplicationMarket { get; set; }
        
        [DataMember]
        public bool ManageApplicationList { get; set; }
        
        [DataMember]
        public bool EditSmsProviderSettingsAsPartner { get; set; }

        [DataMember]
        public bool ViewAndEditApiLogins { get; set; }

        /// <summary>
        /// Устанавливает пермиссии на основе значения битовой маски
        /// </summary>
        /// <param name="permissions">Пермиссии</param>
        public void SetFlagsFromPermissions(DaldeZaPermissions permissions)
        {
            // Assigns all twelve flags, so any flag absent from permissions is cleared, unlike the
            // collection constructor, which only sets flags. Example: with ViewReports already
            // true, passing Guests leaves only Guests true.
            ViewReports = (permissions & DaldeZaPermissions.ViewReports) > 0;
            Guests = (permissions & DaldeZaPermissions.Guests) > 0;
            CreateAndEditUsers = (permissions & DaldeZaPermissions.CreateAndEditUsers) > 0;
            PerformManualGuestsOperations = (permissions & DaldeZaPermissions.PerformManualGuestsOperations) > 0;
            EditSettings = (permissions & DaldeZaPermissions.EditSettings) > 0;
            WorkWithSubscriptions = (permissions & DaldeZaPermissions.WorkWithSubscriptions) > 0;
            WorkWithMarketingCampaigns = (permissions & DaldeZaPermissions.WorkWithMarketingCampaigns) > 0;
            GetEffectivenessSubscription = (permissions & DaldeZaPermissions.GetEffectivenessSubscription) > 0;
            WorkWithApplicationMarket = (permissions & DaldeZaPermissions.WorkWithApplicationMarket) > 0;
            ManageApplicationList = (permissions & DaldeZaPermissions.ManageApplicationList) > 0;
            EditSmsProviderSettingsAsPartner = (permissions & DaldeZaPermissions.EditSmsProviderSettingsAsPartner) > 0;
            ViewAndEditApiLogins = (permissions & DaldeZaPermissions.ViewAndEditApiLogins) > 0;
        }

        /// <summary>
        /// Вычисляет битовую маску пермиссий на основе установленных флагов
        /// </summary>
        /// <returns>Битовая маска пермиссий</returns>
        public DaldeZaPermissions GetPermissions()
        {
            // Starts from None and ORs in one permission per true flag, so with no flag set the
            // method returns None.
            var permissions = DaldeZaPermissions.None;

            if (ViewReports)
            {
                permissions |= DaldeZaPermissions.ViewReports;
            }

            if (Guests)
            {
                permissions |= DaldeZaPermissions.Guests;
            }
 
            if (CreateAndEditUsers)
            {
                permissions |= DaldeZaPermissions.CreateAndEditUsers;
            }

            if (PerformManualGuestsOperations)
            {
                permissions |= DaldeZaPermissions.PerformManualGuestsOperations;
            }
 
            if (EditSettings)
            {
                permissions |= DaldeZaPermissions.EditSettings;
            }
            if (WorkWithSubscriptions)
            {
                permissions |= DaldeZaPermissions.WorkWithSubscriptions;
            }
            if (WorkWithMarketingCampaigns)
            {
                permissions |= DaldeZaPermissions.WorkWithMarketingCampaigns;
            }
            if (GetEffectivenessSubscription)
            {
                permissions |= DaldeZaPermissions.GetEffectivenessSubscription;
            }
            if (WorkWithApplicationMarket)
            {
                permissions |= DaldeZaPermissions.WorkWithApplicationMarket;
            }
            if (ManageApplicationList)
            {
                permissions |= DaldeZaPermissions.ManageApplicationList;
            }
                    if (EditSmsProviderSettingsAsPartner)
            {
                permissions |= DaldeZaPermissions.EditSmsProviderSettingsAsPartner;
            }
            if (ViewAndEditApiLogins)
            {
                permissions |= DaldeZaPermissions.ViewAndEditApiLogins;
            }
            // Example: after SetFlagsFromPermissions(ViewReports | EditSettings) this returns
            // ViewReports | EditSettings, and any other bits in that input would not come back.
            return permissions;
        }
    }
}
