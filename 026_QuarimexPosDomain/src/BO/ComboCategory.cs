/*
 * Named combo category that can be logically deleted, keyed by an Id passed to the base
 * constructor.
 */
using System;
using jalneLio.Common.Domain.BO.DB;

namespace Quarimex.Pos.Domain.BO {
    public class ComboCategory : BaseEntity, ILogicallyDeletable {
        protected ComboCategory()
        {
        }

        public ComboCategory(Guid id) : base(id)
        {
        }

        public virtual string Name { get; set; }
        /// <summary>
        /// Formats as the name, then the Id in parentheses, e.g. "Drinks (&lt;guid&gt;)". A null
        /// Name leaves only " (&lt;guid&gt;)".
        /// </summary>
        public override string ToString()
        {
            return string.Format("{0} ({1})", Name, Id);
        }
        public virtual bool IsDeleted { get; set; }
        public virtual DateTime? WhenDeleted { get; set; }
    }
}
