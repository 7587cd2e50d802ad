/*
 * Converts between the DaldeZaPermissions bit flags and one bool property per flag, so a client
 * can work with checkboxes instead of a bit mask. There are three ways in and out: the sequence
 * constructor and SetFlagsFromPermissions turn flags into bools, and GetPermissions turns the
 * bools back into one flag value. Only ten flags have a property, 0x1 through 0x200. Higher bits
 * are lost on a round trip: SetFlagsFromPermissions(All) followed by GetPermissions returns 0x3FF
 * (1023), not 0xFFF (4095).
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data.Accounts
{
    /// <summary>
    /// Data contract for sending permissions to the site's client side and getting them back
    /// </summary>
    [DataContract]
    public sealed class DaldeZaUserSiteLevelPermissions
    {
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

        /// <summary>
        /// Leaves every property false, so GetPermissions on a fresh instance returns None.
        /// </summary>
        public DaldeZaUserSiteLevelPermissions()
        {
        }

        /// <summary>
        /// Merges all items in the sequence, because each test only ever sets a property to true
        /// and never clears it. For example, the items [ViewReports, Guests | EditSettings] turn on
        /// three properties. An empty sequence leaves all properties false. A null sequence makes
        /// the foreach throw NullReferenceException.
        /// </summary>
        public DaldeZaUserSiteLevelPermissions(IEnumerable<DaldeZaPermissions> permissions)
        {
            foreach (var permission in permissions)
            {
                // A single item may hold several bits, so every flag is tested on every item
                // rather than matched by equality. Any nonzero result of the AND means the bit is
                // present.
                if ((permission & DaldeZaPermissions.ViewReports) > 0)
                {
                    ViewReports = true;
                }

                if ((permission & DaldeZaPermissions.Guests) > 0)
                {
                    Guests = true;
                }

                if ((permission & DaldeZaPermissions.CreateAndEditUsers) > 0)
                {
                    CreateAndEditUsers = true;
                }

                if ((permission & DaldeZaPermissions.PerformManualGuestsOperations) > 0)
                {
                    PerformManualGuestsOperations = true;
                }

                if ((permission & DaldeZaPermissions.EditSettings) > 0)
                {
                    EditSettings = true;
                }

                if ((permission & DaldeZaPermissions.WorkWithSubscriptions) > 0)
                {
                    WorkWithSubscriptions = true;
                }

                if ((permission & DaldeZaPermissions.WorkWithMarketingCampaigns) > 0)
                {
                    WorkWithMarketingCampaigns = true;
                }

                if ((permission & DaldeZaPermissions.GetEffectivenessSubscription) > 0)
                {
                    GetEffectivenessSubscription = true;
                }

                if ((permission & DaldeZaPermissions.WorkWithApplicationMarket) > 0)
                {
                    WorkWithApplicationMarket = true;
                }

                if ((permission & DaldeZaPermissions.ManageApplicationList) > 0)
                {
                    ManageApplicationList = true;
                }
            }
        }

        /// <summary>
        /// Unlike the constructor, this assigns all ten properties, so earlier true values are
        /// overwritten. For example, 0x11 leaves only ViewReports and EditSettings true.
        /// </summary>
        public void SetFlagsFromPermissions(DaldeZaPermissions permissions)
        {
            this.ViewReports = (permissions & DaldeZaPermissions.ViewReports) > 0;
            this.Guests = (permissions & DaldeZaPermissions.Guests) > 0;
            this.CreateAndEditUsers = (permissions & DaldeZaPermissions.CreateAndEditUsers) > 0;
            this.PerformManualGuestsOperations = (permissions & DaldeZaPermissions.PerformManualGuestsOperations) > 0;
            this.EditSettings = (permissions & DaldeZaPermissions.EditSettings) > 0;
            this.WorkWithSubscriptions = (permissions & DaldeZaPermissions.WorkWithSubscriptions) > 0;
            this.WorkWithMarketingCampaigns = (permissions & DaldeZaPermissions.WorkWithMarketingCampaigns) > 0;
            this.GetEffectivenessSubscription = (permissions & DaldeZaPermissions.GetEffectivenessSubscription) > 0;
            this.WorkWithApplicationMarket = (permissions & DaldeZaPermissions.WorkWithApplicationMarket) > 0;
            this.ManageApplicationList = (permissions & DaldeZaPermissions.ManageApplicationList) > 0;
        }

        /// <summary>
        /// Starts from None and ORs in one bit per true property, so the order of the checks does
        /// not affect the result.
        /// </summary>
        public DaldeZaPermissions GetPermissions()
        {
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

            // The value can only contain bits 0x1 through 0x200, because no property maps to 0x400
            // or 0x800.
            return permissions;
        }

    }
}
