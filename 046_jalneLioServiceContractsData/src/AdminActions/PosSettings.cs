/*
 * Serializable bundle of settings text for one Pos installation, identified by name and machine
 * name. It keeps actual, current, organization and network settings as separate strings, plus a
 * flag for whether network options are allowed.
 */
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace jalneLio.Service.Contracts.Data.AdminActions
{
    [DataContract]
    public class PosSettings
    {
        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string MachineName { get; set; }

        [DataMember]
        public string ActualSettings { get; set; }

        [DataMember]
        public string CurrentPosSettings { get; set; }

        [DataMember]
        public string OrganizationSettings { get; set; }

        [DataMember]
        public string NetworkSettings { get; set; }

        [DataMember]
        public bool AreNetworkOptionsAllowed { get; set; }
    }
}
