/*
 * Holds an organization's Google Pay pass settings: whether they are enabled, how notifications go
 * out (push instead of SMS, through an optional push endpoint), and the branding and contact
 * details shown on the pass. Three constructors cover serialization, a record bound only to an
 * organization, and a fully populated record. The full one chains to the organization-only one
 * before assigning every member. All fourteen members are optional on both serializers.
 */
using System;
using System.Runtime.Serialization;
using ProtoBuf;

namespace jalneLio.Service.Contracts.Data.Settings
{
    [ProtoContract]
    [DataContract]
    public class GooglePaySettings
    {
        /// <summary>
        /// Public parameterless constructor for serializers; every member starts as its zero or
        /// null value.
        /// </summary>
        public GooglePaySettings()
        {
        }

        /// <summary>
        /// Produces a record with only the organization set; flags stay false and every nullable or
        /// string member stays null.
        /// </summary>
        public GooglePaySettings(Guid organizationId)
        {
            OrganizationId = organizationId;
        }

        /// <summary>
        /// Chaining through this(organizationId) runs the single-argument constructor first; the
        /// body then assigns all fourteen members, OrganizationId included.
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
            string link2) : this(organizationId)
        {
            OrganizationId = organizationId;
            CorporateNutritionId = corporateNutritionId;
            IsEnabled = isEnabled;
            UsePushInsteadSms = usePushInsteadSms;
            PushEndpointId = pushEndpointId;
            ProgramLogo = programLogo;
            OrganizationName = organizationName;
            ProgramName = programName;
            HeroImage = heroImage;
            HexBackgroundColor = hexBackgroundColor;
            Description = description;
            Phone = phone;
            Link1 = link1;
            Link2 = link2;
        }

        [DataMember]
        [ProtoMember(1)]
        public Guid OrganizationId { get; set; }

        [DataMember]
        [ProtoMember(2)]
        public Guid? CorporateNutritionId { get; set; }

        [DataMember]
        [ProtoMember(3)]
        public bool IsEnabled { get; set; }

        [DataMember]
        [ProtoMember(4)]
        public bool UsePushInsteadSms { get; set; }

        [DataMember]
        [ProtoMember(5)]
        public Guid? PushEndpointId { get; set; }

        [DataMember]
        [ProtoMember(6)]
        public string ProgramLogo { get; set; }

        [DataMember]
        [ProtoMember(7)]
        public string OrganizationName { get; set; }

        [DataMember]
        [ProtoMember(8)]
        public string ProgramName { get; set; }

        [DataMember]
        [ProtoMember(9)]
        public string HeroImage { get; set; }

        /// <summary>
        /// Stored exactly as passed; nothing here checks the text's color format.
        /// </summary>
        [DataMember]
        [ProtoMember(10)]
        public string HexBackgroundColor { get; set; }

        [DataMember]
        [ProtoMember(11)]
        public string Description { get; set; }

        [DataMember]
        [ProtoMember(12)]
        public string Phone { get; set; }

        [DataMember]
        [ProtoMember(13)]
        public string Link1 { get; set; }

        [DataMember]
        [ProtoMember(14)]
        public string Link2 { get; set; }
    }
}
