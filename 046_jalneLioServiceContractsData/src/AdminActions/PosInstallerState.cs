/*
 * Serializable description of one installer build: version and signature strings, whether it was
 * found, and a download URL. All four are set by the constructor and stay publicly settable.
 */
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data.AdminActions
{
    [DataContract]
    public class PosInstallerState
    {
        [DataMember]
        public string Version { get; set; }

        [DataMember]
        public string Signature { get; set; }

        [DataMember]
        public bool IsFound { get; set; }

        [DataMember]
        public string DownloadUrl { get; set; }

        public PosInstallerState(string version, string signature, bool isFound, string downloadUrl)
        {
            Version = version;
            Signature = signature;
            IsFound = isFound;
            DownloadUrl = downloadUrl;
        }
    }
}
