/*
 * Data-contract record pairing a CrmId with LicenseModule entries, a string array of all module
 * ids, an IsCloud flag and a UocId that may be null.
 */
using System;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data.License
{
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
