/*
 * Records a revision value of a named type for one company. The identifying values are fixed once
 * constructed, and only AbortReason can be changed later.
 */
namespace jalneLio.Domain.BO
{
    using Common.Domain;
    using Common.Domain.BO.DB;

    public class CorruptedRevision : BaseEntity
    {
        protected CorruptedRevision()
        {
        }

        public CorruptedRevision(string typeName, long revisionValue, short companyId)
        {
            this.TypeName = typeName;
            this.RevisionValue = revisionValue;
            this.CompanyId = companyId;
        }

        public virtual string TypeName { get; protected set; }

        public virtual long RevisionValue { get; protected set; }

        public virtual short CompanyId { get; protected set; }

        /// <summary>
        /// Null means no abort reason has been set.
        /// </summary>
        public virtual CorruptedRevisionAbortReason? AbortReason { get; set; }
    }
}
