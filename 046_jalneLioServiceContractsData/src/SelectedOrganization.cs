/*
 * Holds an organization's ID, name and active flag, all marked as required in the data contract.
 */
using System;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data
{
    /// <summary>
    /// Организация
    /// </summary>
    [DataContract]
    public class SelectedOrganization
    {
        [DataMember(IsRequired = true)]
        public Guid Id { get; set; }

        [DataMember(IsRequired = true)]
        public string Name { get; set; }

        [DataMember(IsRequired = true)]
        public bool IsActive { get; set; }
    }
}
