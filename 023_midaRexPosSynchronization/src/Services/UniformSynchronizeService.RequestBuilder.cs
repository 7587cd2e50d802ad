using System.Collections.Generic;
using System.Linq;
using Quarimex.Server.Contracts.Data.Synchronize.Guests;
using jalneLio.Common.Domain.BO.DB;

namespace midaRex.Pos.Synchronization.Services
{
    public partial class UniformSynchronizeService
    {
        private partial class UniformSynchronizeRequestBuilder
        {
            /// <summary>
            /// The revisioned counterpart of UpdateGeneralStateForNonRevision: the added entities
            /// come ordered by revision and id, so the last one tells how far the export got.
            /// </summary>
            private bool UpdateGeneralState<T>(ICollection<T> addedEntities, BatchedEntityType type) where T : ISyncedRevisionEntity
            {
                if (addedEntities.Count == 0)
                {
                    return false;
                }

                this.EntitiesLeft -= addedEntities.Count;
                var last = addedEntities.Last();
                this.sentEntitiesInfo.Add(this.GetBatchInfo(type, last.Revision, last.Id));

                return this.EntitiesLeft <= 0;
            }
        }
    }
}
