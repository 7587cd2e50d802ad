/*
 * Links one guest category to one program by their Guid ids. Both ids are required DataContract
 * members, and no protobuf mapping is declared.
 */
using System;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data
{
    [DataContract]
    public class GuestCategoryProgramLink
    {
        [DataMember(Name = "programId", IsRequired = true)]
        public Guid ProgramId { get; set; }
        [DataMember(Name = "guestCategoryId", IsRequired = true)]
        public Guid GuestCategoryId { get; set; }
    }
}
