/*
 * Named group of certificates that carries a product code and is logically deleted, through a flag
 * and a timestamp, instead of being removed. Name is fixed after construction, while ProductCode
 * and the deletion fields stay settable; Certificate.ToString embeds this ToString output.
 */
using System;
using jalneLio.Common.Domain.BO.DB;

namespace Quarimex.Pos.Domain.BO.Certificate
{
    public class CertificateSeries : BaseEntity, ILogicallyDeletable, ILogicallyDeletableReadonly
    {
        protected CertificateSeries()
        {
        }


        public CertificateSeries(Guid id, string name, string productCode)
        {
            Id = id;
            Name = name;
            ProductCode = productCode;
        }


        public virtual string Name { get; protected set; }

        public virtual string ProductCode { get; set; }

        public virtual bool IsDeleted { get; set; }

        public virtual DateTime? WhenDeleted { get; set; }

        public override string ToString()
        {
            return string.Format("Id:{0}, Name:{1}, ProductCode:{2}, IsDeleted:{3}", Id, Name, ProductCode, IsDeleted);
        }
    }
}
