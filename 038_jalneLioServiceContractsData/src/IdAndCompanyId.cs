/*
 * Pairs a Guid id with a short company id under the contract name idAndCompanyId.
 */
using System;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data
{
    [DataContract(Name = "idAndCompanyId")]
    public class IdAndCompanyId
    {
        /// <summary>
        /// Protected, so only derived classes can build an empty instance. Any other code must pass
        /// both values.
        /// </summary>
        protected IdAndCompanyId() { }

        public IdAndCompanyId(Guid id, short companyId)
        {
            Id = id;
            CompanyId = companyId;
        }

        [DataMember(Name = "id", IsRequired = true)]
        public Guid Id { get; set; }

        [DataMember(Name = "companyId", IsRequired = true)]
        public short CompanyId { get; set; }
    }
}
