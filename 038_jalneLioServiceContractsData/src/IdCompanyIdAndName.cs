/*
 * Adds a short company id to IdNameEntity, which comes from the UserGroup namespace.
 */
using System;
using System.Runtime.Serialization;
using jalneLio.Service.Contracts.Data.UserGroup;

namespace jalneLio.Service.Contracts.Data
{
    public class IdCompanyIdAndName : IdNameEntity
    {
        protected IdCompanyIdAndName()
        { }

        /// <summary>
        /// Id and name go to the IdNameEntity constructor, and only CompanyId is set here.
        /// </summary>
        public IdCompanyIdAndName(Guid id, short companyId, string name)
            : base(id, name)
        {
            CompanyId = companyId;
        }

        [DataMember]
        public short CompanyId { get; set; }
    }
}
