/*
 * Collects warning messages produced when checking a corporate program, serialized for
 * DataContract and protobuf-net.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using jalneLio.Service.Contracts.Data.MarketingCampaign;
using ProtoBuf;

namespace jalneLio.Service.Contracts.Data.CorporateNutritionOrganization {
    [DataContract]
    [ProtoContract]
    public class CorporateProgramValidationResult {
        public CorporateProgramValidationResult() {
        }

        /// <summary>
        /// The property initializer runs before this body, so the list exists here. Null, empty or
        /// whitespace input leaves it empty.
        /// </summary>
        public CorporateProgramValidationResult(string warnMessage) {
            if (!string.IsNullOrWhiteSpace(warnMessage)) {
                WarnMessages.Add(warnMessage);
            }
        }

        [DataMember(IsRequired = true)]
        [ProtoMember(1, IsRequired = true)]
        public IList<string> WarnMessages { get; set; } = new List<string>();
    }
}
