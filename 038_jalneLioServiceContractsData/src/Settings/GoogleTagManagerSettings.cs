/*
 * Google Tag Manager container settings whose enabled flag is derived at construction and cannot
 * be changed from outside afterwards.
 */
using System.Runtime.Serialization;
using ProtoBuf;

namespace jalneLio.Service.Contracts.Data.Settings
{
    [ProtoContract]
    [DataContract]
    public sealed class GoogleTagManagerSettings
    {
        private GoogleTagManagerSettings()
        {
        }
        
        public GoogleTagManagerSettings(string id, bool enabled)
        {
            Id = id;
            // An empty or whitespace id forces the flag off even when enabled is true: ("", true)
            // gives false, ("abc", true) gives true, and ("abc", false) gives false.
            IsEnabled = enabled && !string.IsNullOrWhiteSpace(id);
        }

        [DataMember(IsRequired = true)]
        [ProtoMember(1, IsRequired = true)]
        public string Id { get; private set; }

        [DataMember(IsRequired = true)]
        [ProtoMember(2, IsRequired = true)]
        public bool IsEnabled { get; private set; }
    }
}
