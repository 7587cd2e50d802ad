/*
 * Entity holding a card number and track string, the identifiers of a login entry and of a
 * specific login info record, and a soft-delete flag.
 */
using jalneLio.Common.Domain.BO.DB;
using jalneLio.Domain.BO;

namespace jalneLio.Domain.DAL
{
    public class MagnetCardForPos : BaseRevisionEntity, IMainToPosSyncedEntity, ISpecificLoginInfoLinkedEntity
    {
        public System.Guid LoginEntryId { get; set; }
        public System.Guid SpecificLoginInfoId { get; set; }
        public string Number { get; set; }
        public string Track { get; set; }

        public virtual bool IsDeleted { get; set; }
    }
}
