/*
 * Data contract carrying a single source action id, serialized as sourceActionId, with reference
 * equality only.
 */
using System;
using System.Runtime.Serialization;

namespace Quarimex.Pos.Contracts.Data
{
    [DataContract]
    public class GetComboSpecificationRequest
    {
        [DataMember(Name = "sourceActionId")]
        public Guid SourceActionId { get; set; }
    }
}
