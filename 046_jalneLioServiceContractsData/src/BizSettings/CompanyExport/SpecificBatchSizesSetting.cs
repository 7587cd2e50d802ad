/*
 * Pairs one company id, held as a short, with the batch size chosen for it.
 */
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data.BizSettings.CompanyExport
{
    [DataContract]
    public class SpecificBatchSizesSetting
    {
        [DataMember]
        public short CompanyId { get; set; }
        [DataMember]
        public int BatchSize { get; set; }
    }
}
