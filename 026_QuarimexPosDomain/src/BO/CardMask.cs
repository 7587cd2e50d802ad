/*
 * Logically deletable, synced card mask entity. The parameterless constructor is protected, so
 * outside code must supply the Id when creating one.
 */
using jalneLio.Common.Domain.BO.DB;

namespace Quarimex.Pos.Domain.BO {
    public class CardMask : BaseSyncedRevisionEntity, ILogicallyDeletable {
        protected CardMask() {
        }

        public CardMask(System.Guid id) {
            this.Id = id;
        }

        public virtual string Mask { get; set; }
        public virtual bool IsDeleted { get; set; }
        public virtual System.DateTime? WhenDeleted { get; set; }
    }
}
