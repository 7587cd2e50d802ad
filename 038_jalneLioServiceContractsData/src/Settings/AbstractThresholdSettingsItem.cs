/*
 * Abstract base for threshold-based settings items: an identifier, a decimal threshold, a name,
 * comment text, and an SMS template with its send flag. Only data-contract attributes are applied,
 * so protobuf-net does not serialize it.
 */
using System;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data.Settings
{
    [DataContract]
    public abstract class AbstractThresholdSettingsItem
    {
        /// <summary>
        /// The only member the data-contract serializer demands; any other member may be absent and
        /// then keeps its zero or null value.
        /// </summary>
        [DataMember(IsRequired = true)]
        public Guid Id { get; set; }
        [DataMember(IsRequired = false)]
        public string CommentText { get; set; }
        [DataMember(IsRequired = false)]
        public string SmsTemplateText { get; set; }
        [DataMember(IsRequired = false)]
        public bool SendSms { get; set; }
        [DataMember(IsRequired = false)]
        public decimal Threshold { get; set; }
        [DataMember(IsRequired = false)]
        public string Name { get; set; }
    }
}
