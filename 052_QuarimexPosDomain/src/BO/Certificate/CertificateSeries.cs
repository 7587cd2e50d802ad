/*
 * Logically deletable certificate series holding a name and a product code. Name can be set only
 * by the constructor or subclasses, while ProductCode and the deletion fields are publicly
 * settable. ToString also reports the deletion flag.
 */
using System;
using jalneLio.Common.Domain.BO.DB;

namespace Quarimex.Pos.Domain.BO.Certificate
{
    /// <summary>
    ///  Серия сертификата
    /// </summary>
    public class CertificateSeries : BaseEntity, ILogicallyDeletable
    {
        /// <summary>
        /// This protected parameterless constructor leaves Id, Name and ProductCode unset.
        /// </summary>
        protected CertificateSeries()
        {
        }

        public CertificateSeries(Guid id, String name, String productCode)
        {
            Id = id;
            Name = name;
            ProductCode = productCode;
        }

        /// <summary>
        /// Название серии
        /// </summary>
        public virtual String Name { get; protected set; }

        /// <summary>
        /// Код продукта
        /// </summary>
        public virtual String ProductCode { get; set; }

        #region Implementation of ILogicallyDeletable

        public virtual Boolean IsDeleted { get; set; }

        public virtual DateTime? WhenDeleted { get; set; }

        #endregion

        public override String ToString()
        {
            return $"Id:{Id}, Name:{Name}, ProductCode:{ProductCode}, IsDeleted:{IsDeleted}";
        }
    }
}
