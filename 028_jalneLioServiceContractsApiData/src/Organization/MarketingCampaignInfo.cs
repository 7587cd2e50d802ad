/*
 * Describes one marketing campaign of a program: ids linking it to the program, organization and
 * network, names and descriptions for staff and for users, an active flag, a period given as two
 * strings, a CanHoldMoney flag, and four arrays of action-condition bindings.
 * ExtendedCorporateNutritionInfo carries these in its marketingCampaigns array, and each binding
 * in turn carries MarketingCampaignActionInfo entries, so a serialized program nests three levels
 * deep.
 */
using System;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Api.Data.Organization
{
    [DataContract]
    public class MarketingCampaignInfo
    {
        /// <summary>
        /// Private, so outside code must supply all sixteen values through the public constructor.
        /// </summary>
        private MarketingCampaignInfo()
        {
        }

        /// <summary>
        /// The four binding arrays share one type and come last in the list, so passing them in the
        /// wrong order still compiles; the expected order is order, periodic, overdraft, then guest
        /// registration. Nothing is validated.
        /// </summary>
        public MarketingCampaignInfo(Guid? id, Guid? programId, string name, string description, string descriptionForUsers, string nameForUser,
                         bool isActive, string periodFrom, string periodTo, Guid? organizationId, Guid? networkId, bool canHoldMoney,
                         MarketingCampaignActionConditionBindingInfo[] orderActionConditionBindings,
                         MarketingCampaignActionConditionBindingInfo[] periodicActionConditionBindings,
                         MarketingCampaignActionConditionBindingInfo[] overdraftActionConditionBindings,
                         MarketingCampaignActionConditionBindingInfo[] guestRegistrationActionConditionBindings)
        {
            Id = id;
            ProgramId = programId;
            Name = name;
            Description = description;
            DescriptionForUsers = descriptionForUsers;
            NameForUser = nameForUser;
            IsActive = isActive;
            PeriodFrom = periodFrom;
            PeriodTo = periodTo;
            OrganizationId = organizationId;
            NetworkId = networkId;
            CanHoldMoney = canHoldMoney;
            OrderActionConditionBindings = orderActionConditionBindings;
            PeriodicActionConditionBindings = periodicActionConditionBindings;
            OverdraftActionConditionBindings = overdraftActionConditionBindings;
            GuestRegistrationActionConditionBindings = guestRegistrationActionConditionBindings;
        }

        [DataMember(Name = "id")]
        public Guid? Id { get; set; }

        /// <summary>
        /// ProgramId is nullable and is not checked against any enclosing program's Id.
        /// </summary>
        [DataMember(Name = "programId")]
        public Guid? ProgramId { get; set; }

        [DataMember(Name = "name")]
        public string Name { get; set; }

        [DataMember(Name = "description")]
        public string Description { get; set; }

        [DataMember(Name = "descriptionForUsers")]
        public string DescriptionForUsers { get; set; }

        [DataMember(Name = "nameForUser")]
        public string NameForUser { get; set; }

        [DataMember(Name = "isActive")]
        public bool IsActive { get; set; }

        /// <summary>
        /// PeriodFrom and PeriodTo are kept as strings, with no parsing and no check on their
        /// order.
        /// </summary>
        [DataMember(Name = "periodFrom")]
        public string PeriodFrom { get; set; }

        [DataMember(Name = "periodTo")]
        public string PeriodTo { get; set; }

        [DataMember(Name = "organizationId")]
        public Guid? OrganizationId { get; set; }

        [DataMember(Name = "networkId")]
        public Guid? NetworkId { get; set; }

        [DataMember(Name = "canHoldMoney")]
        public bool CanHoldMoney { get; set; }

        [DataMember(Name = "orderActionConditionBindings")]
        public MarketingCampaignActionConditionBindingInfo[] OrderActionConditionBindings { get; set; }

        [DataMember(Name = "periodicActionConditionBindings")]
        public MarketingCampaignActionConditionBindingInfo[] PeriodicActionConditionBindings { get; set; }

        [DataMember(Name = "overdraftActionConditionBindings")]
        public MarketingCampaignActionConditionBindingInfo[] OverdraftActionConditionBindings { get; set; }

        [DataMember(Name = "guestRegistrationActionConditionBindings")]
        public MarketingCampaignActionConditionBindingInfo[] GuestRegistrationActionConditionBindings { get; set; }
    }
}
