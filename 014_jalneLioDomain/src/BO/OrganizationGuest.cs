/*
 * Bundles the records that together stand for one guest of a company: the login entry, the
 * company-specific login info, the private login info and the guest's category ids. One
 * constructor wraps records that already exist and leaves EntitiesJustCreated false. Another
 * builds a fresh chain of records for a phone number and sets the flag to true. MarkAsCreated then
 * clears the flag exactly once.
 */
namespace jalneLio.Domain.BO
{ 
    using System;
    using System.Collections.Generic;
    using Common.Enums;
    using DAL;

    /// <summary>
    /// Логическое представление пользователя организации.
    /// </summary>
    public class OrganizationGuest
    {
        public readonly JalneLioLoginEntry LoginEntry;

        public readonly SpecificLoginInfo SpecificLoginInfo;

        public readonly JalneLioPrivateLoginInfo PrivateLoginInfo;

        public readonly ISet<Guid> GuestCategoryIds;

        public readonly Company Company;

        public bool EntitiesJustCreated { get; private set; }

        public short CompanyId => Company.Id;

        public OrganizationGuest(SpecificLoginInfo sli, JalneLioPrivateLoginInfo pli, ISet<Guid> guestCategoryIds)
        {
            // Company and LoginEntry are read from sli, so sli must not be null; pli and the
            // category set are stored as given.
            Company = sli.Company;
            LoginEntry = sli.LoginEntry;
            SpecificLoginInfo = sli;
            PrivateLoginInfo = pli;
            GuestCategoryIds = guestCategoryIds;
            // False means the records were loaded rather than built here, so calling MarkAsCreated
            // on this instance throws.
            EntitiesJustCreated = false;
        }

        public OrganizationGuest(
            string phone,
            Company company,
            GuestRegistrationSourceDetails sourceDetails,
            string cultureName = null,
            PersonalDataConsentStatus consentStatus = PersonalDataConsentStatus.NotSet)
        {
            Company = company;
            // The order matters: SpecificLoginInfo takes this LoginEntry, and PrivateLoginInfo
            // takes that SpecificLoginInfo.
            LoginEntry = new JalneLioLoginEntry();
            SpecificLoginInfo = new SpecificLoginInfo(LoginEntry, company, sourceDetails);
            PrivateLoginInfo = new JalneLioPrivateLoginInfo(SpecificLoginInfo, phone, cultureName, consentStatus);
            // A new guest starts with an empty category set.
            GuestCategoryIds = new HashSet<Guid>();
            EntitiesJustCreated = true;
        }

        /// <summary>
        /// GetCompany picks the network's company when Network is set, otherwise the
        /// organization's.
        /// </summary>
        public OrganizationGuest(string phone, IOrganizationAndNetworkLinkedEntity callContext, GuestRegistrationSourceDetails sourceDetails, string cultureName = null, PersonalDataConsentStatus consentStatus = PersonalDataConsentStatus.NotSet)
            : this(phone, callContext.GetCompany(), sourceDetails, cultureName, consentStatus)
        {
        }

        public void MarkAsCreated()
        {
            // This is a one-way switch: the first call after the creating constructor clears the
            // flag, and any later call throws InvalidOperationException.
            if (EntitiesJustCreated)
            {
                EntitiesJustCreated = false;
                return;
            }

            throw new InvalidOperationException("Entity has already been created");
        }

    }
}
