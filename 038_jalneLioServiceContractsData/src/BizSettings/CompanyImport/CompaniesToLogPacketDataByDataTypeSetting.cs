/*
 * Pairs a company id with its data types, kept here as one unparsed string for the packet-data
 * logging setting.
 */
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data.BizSettings.CompanyImport
{
    [DataContract]
    public class CompaniesToLogPacketDataByDataTypeSetting
    {
        [DataMember]
        public short CompanyId { get; set; }
        [DataMember]
        public string DataTypesString { get; set; }
    }
}
