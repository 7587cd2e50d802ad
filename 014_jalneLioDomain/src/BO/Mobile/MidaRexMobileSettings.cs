/*
 * Holds mobile app settings for one organization or network. These are a service type, texts,
 * image and logo URLs, a privacy policy, an SMS verification switch, a list of marketing actions
 * and several color strings.
 */
using System.Collections.Generic;
using jalneLio.Common.Domain;
using jalneLio.Common.Domain.BO.DB;
using JetBrains.Annotations;

namespace jalneLio.Domain.BO.Mobile
{
    public class MidaRexMobileSettings : BaseRevisionEntity, IOrganizationAndNetworkLinkedEntity, ICompanyExportEntity
    {
        /// <summary>
        /// Both constructors run this, so Actions starts as an empty list rather than null.
        /// </summary>
        protected MidaRexMobileSettings()
        {
            Actions = new List<MidaRexMobileMarketingAction>();
        }

        /// <summary>
        /// OrganizationId and NetworkId are derived from these references and are null when the
        /// matching reference is null.
        /// </summary>
        public MidaRexMobileSettings([NotNull] OrganizationOrNetwork organizationOrNetwork)
            : this()
        {
            Organization = organizationOrNetwork.Organization;
            Network = organizationOrNetwork.Network;
        }

        public virtual Organization Organization { get; protected set; }
        public virtual System.Guid? OrganizationId => Organization?.Id;
        public virtual Network Network { get; protected set; }
        public virtual System.Guid? NetworkId => Network?.Id;
        public virtual MidaRexMobileServiceType ServiceType { get; set; }
        public virtual string Description { get; set; }
        public virtual string ImageUrl { get; set; }
        public virtual string LogoUrl { get; set; }
        public virtual string PrivacyPolicy { get; set; }
        public virtual bool IsSmsVerificationEnabled { get; set; }

        /// <summary>
        /// Excluded from company export; with a protected setter, callers can change the list's
        /// items but not replace the list.
        /// </summary>
        [CompanyExportIgnore]
        public virtual IList<MidaRexMobileMarketingAction> Actions { get; protected set; }

        public virtual string BackgroundColor { get; set; }
        public virtual string HeaderColor { get; set; }
        public virtual string NavigationPanelColor { get; set; }
        public virtual string ActiveElementsColor { get; set; }
        public virtual string UnselectedButtonColor { get; set; }
        public virtual string HrColor { get; set; }
        public virtual string FontColor { get; set; }
    }
}
