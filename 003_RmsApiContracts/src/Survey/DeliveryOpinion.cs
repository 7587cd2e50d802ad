/*
 * Survey contracts. DeliveryOpinion carries a required delivery Guid, an optional organization
 * string and comment, and a list of marks; each mark pairs a survey item Guid with an integer.
 * SurveyItem and SurveyItemInfo share id and question but type the type member differently: a
 * string in one, a SurveyTypeInfo in the other. SurveyItemsInfo wraps a list of SurveyItemInfo.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using daldeZa.Common.Extensions;

namespace RmsApi.Contracts.Survey
{
    [DataContract]
    public sealed class DeliveryOpinion
    {
        [DataMember(Name = "organization", IsRequired = false)]
        public string Organization { get; set; }

        [DataMember(Name = "deliveryId", IsRequired = true)]
        public Guid DeliveryId { get; set; }

        [DataMember(Name = "comment", IsRequired = false)]
        public string Comment { get; set; }

        /// <summary>
        /// The property name is lowercase marks, the same as its wire name; it is not required, so
        /// a missing member leaves it null.
        /// </summary>
        [DataMember(Name = "marks", IsRequired = false)]
        public IList<DeliveryOpinionMark> marks { get; set; }

        [DataContract]
        public sealed class DeliveryOpinionMark
        {
            [DataMember(Name = "surveyItemId", IsRequired = true)]
            public Guid SurveyItemId { get; set; }

            /// <summary>
            /// Plain int with no range check in this contract.
            /// </summary>
            [DataMember(Name = "mark", IsRequired = true)]
            public int Mark { get; set; }
        }
    }

    [DataContract]
    public sealed class DeliveryOpinionResponse
    {
        /// <summary>
        /// An empty contract; an instance serializes with no members.
        /// </summary>
        public DeliveryOpinionResponse()
        {
        }
    }

    [DataContract]
    public sealed class SurveyItem
    {
        [DataMember(Name = "id", IsRequired = true)]
        public Guid Id { get; set; }

        [DataMember(Name = "type", IsRequired = true)]
        public string Type { get; set; }

        [DataMember(Name = "question", IsRequired = true)]
        public string Question { get; set; }
    }

    [DataContract]
    public sealed class SurveyItemInfo
    {
        [DataMember(Name = "id", IsRequired = true)]
        public Guid Id { get; set; }

        [DataMember(Name = "type", IsRequired = true)]
        public SurveyTypeInfo Type { get; set; }

        [DataMember(Name = "question", IsRequired = true)]
        public string Question { get; set; }
    }

    [DataContract]
    public sealed class SurveyItemsInfo
    {
        [DataMember(Name = "items", IsRequired = true)]
        public List<SurveyItemInfo> Items { get; set; }
    }
}
