/*
 * Holds per-organization settings: an enable switch, a push-versus-SMS choice with a push
 * endpoint, and display content such as logo, names, hero image, background colour, description,
 * phone and two links. Three constructors cover an empty instance, one keyed only by organization,
 * and a fully populated one.
 */
namespace jalneLio.Service.Contracts.Data.Settings
{
    using System;
    using System.Runtime.Serialization;

    [DataContract]
    public class GooglePaySettings
    {
        /// <summary>
        /// Leaves OrganizationId as Guid.Empty and every other member at its default.
        /// </summary>
        public GooglePaySettings()
        {
        }

        /// <summary>
        /// Sets only the organization; IsEnabled starts false and every nullable or string member
        /// starts null.
        /// </summary>
        public GooglePaySettings(Guid organizationId)
        {
            this.OrganizationId = organizationId;
        }

        /// <summary>
        /// Runs the organization-only constructor first, then assigns all fourteen members from the
        /// arguments, so every property ends up holding the caller's value.
        /// </summary>
        public GooglePaySettings(
            Guid organizationId,
            Guid? corporateNutritionId,
            bool isEnabled,
            bool usePushInsteadSms,
            Guid? pushEndpointId,
            string programLogo,
            string organizationName,
            string programName,
            string heroImage,
            string hexBackgroundColor,
            string description,
            string phone,
            string link1,
            string link2): this(organizationId)
        {
            this.OrganizationId = organizationId;
            this.CorporateNutritionId = corporateNutritionId;
            this.IsEnabled = isEnabled;
            this.UsePushInsteadSms = usePushInsteadSms;
            this.PushEndpointId = pushEndpointId;
            this.ProgramLogo = programLogo;
            this.OrganizationName = organizationName;
            this.ProgramName = programName;
            this.HeroImage = heroImage;
            this.HexBackgroundColor = hexBackgroundColor;
            this.Description = description;
            this.Phone = phone;
            this.Link1 = link1;
            this.Link2 = link2;
        }

        [DataMember]
        public Guid OrganizationId { get; set; }

        [DataMember]
        public Guid? CorporateNutritionId { get; set; }

        [DataMember]
        public bool IsEnabled { get; set; }

        /// <summary>
        /// UsePushInsteadSms and PushEndpointId are independent; nothing here requires an endpoint
        /// when push is chosen.
        /// </summary>
        [DataMember]
        public bool UsePushInsteadSms { get; set; }

        [DataMember]
        public Guid? PushEndpointId { get; set; }

        [DataMember]
        public string ProgramLogo { get; set; }

        [DataMember]
        public string OrganizationName { get; set; }

        [DataMember]
        public string ProgramName { get; set; }

        [DataMember]
        public string HeroImage { get; set; }

        /// <summary>
        /// The colour is a plain string, and nothing here checks its format.
        /// </summary>
        [DataMember]
        public string HexBackgroundColor { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public string Phone { get; set; }

        [DataMember]
        public string Link1 { get; set; }

        [DataMember]
        public string Link2 { get; set; }
    }
}
