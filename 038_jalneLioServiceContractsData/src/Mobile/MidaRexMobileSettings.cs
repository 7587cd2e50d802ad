/*
 * Carries the display and login settings of a mobile service for one organization or network,
 * serialized by both DataContract and protobuf-net with every member marked required.
 * Descriptions, links and colors are plain strings with no format checks here. The marketing
 * actions list nests MidaRexMobileMarketingAction objects under protobuf-net field 8.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Loyalty.Common.Limits;
using ProtoBuf;

namespace jalneLio.Service.Contracts.Data.Mobile
{
    [DataContract, ProtoContract]
    public class MidaRexMobileSettings
    {
        [DataMember(IsRequired = true), ProtoMember(1, IsRequired = true)]
        public MidaRexMobileServiceType ServiceType { get; set; }

        /// <summary>
        /// A single Guid that holds either an organization id or a network id; nothing in this type
        /// records which kind it is.
        /// </summary>
        [DataMember(IsRequired = true), ProtoMember(2, IsRequired = true)]
        public Guid OrganizationOrNetworkId { get; set; }

        [DataMember(IsRequired = true), ProtoMember(3, IsRequired = true)]
        public string Description { get; set; }

        [DataMember(IsRequired = true), ProtoMember(4, IsRequired = true)]
        public string ImageUrl { get; set; }

        [DataMember(IsRequired = true), ProtoMember(5, IsRequired = true)]
        public string LogoUrl { get; set; }

        [DataMember(IsRequired = true), ProtoMember(6, IsRequired = true)]
        public string PrivacyPolicy { get; set; }

        [DataMember(IsRequired = true), ProtoMember(7, IsRequired = true)]
        public bool IsSmsVerificationEnabled { get; set; }

        /// <summary>
        /// The initializer runs only when the constructor runs; DataContractSerializer creates
        /// objects without calling constructors, so on that path the list comes only from the
        /// payload.
        /// </summary>
        [DataMember(IsRequired = true), ProtoMember(8, IsRequired = true)]
        public List<MidaRexMobileMarketingAction> Actions { get; set; } = new List<MidaRexMobileMarketingAction>();

        [DataMember(IsRequired = true), ProtoMember(9, IsRequired = true)]
        public string BackgroundColor { get; set; }

        [DataMember(IsRequired = true), ProtoMember(10, IsRequired = true)]
        public string HeaderColor { get; set; }

        [DataMember(IsRequired = true), ProtoMember(11, IsRequired = true)]
        public string NavigationPanelColor { get; set; }

        [DataMember(IsRequired = true), ProtoMember(12, IsRequired = true)]
        public string ActiveElementsColor { get; set; }

        [DataMember(IsRequired = true), ProtoMember(13, IsRequired = true)]
        public string UnselectedButtonColor { get; set; }

        [DataMember(IsRequired = true), ProtoMember(14, IsRequired = true)]
        public string HrColor { get; set; }

        [DataMember(IsRequired = true), ProtoMember(15, IsRequired = true)]
        public string FontColor { get; set; }
    }
}
