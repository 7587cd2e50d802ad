/*
 * Carries license data keyed by CrmId: module objects, a separate array of module id strings, a
 * cloud flag and an optional UocId.
 */
namespace jalneLio.Service.Contracts.Data.License
{
    using System;
    using System.Runtime.Serialization;

    [DataContract]
    public class CrmLicenseInfo
    {
        [DataMember]
        public string CrmId { get; set; }

        [DataMember]
        public LicenseModule[] LicenseModules { get; set; }

        [DataMember]
        public string[] AllLicenseModuleIds { get; set; }

        [DataMember]
        public bool IsCloud { get; set; }

        [DataMember]
        public Guid? UocId { get; set; }
    }
}
