/*
 * Carries one required long, MaxKnownRevision, under the DataContract name maxKnownRevision. The
 * type has no MessagePack attributes and no parameterless constructor.
 */
using System.Runtime.Serialization;

namespace Quarimex.Server.Contracts.Data.Synchronize.Settings {

    [DataContract(Name = "synchronizeSettingsRequest")]
    public class SynchronizeSettingsRequest {

        [DataMember(Name = "maxKnownRevision", IsRequired = true)]
        public long MaxKnownRevision { get; set; }

        public SynchronizeSettingsRequest(long maxKnownRevision) {
            MaxKnownRevision = maxKnownRevision;
        }
    }
}
