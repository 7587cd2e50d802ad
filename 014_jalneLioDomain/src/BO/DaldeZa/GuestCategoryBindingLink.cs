/*
 * Lightweight link records that pair a category id with the id of a linked entity and a revision.
 * LinkId serves as the synced entity's Id, and the derived class adds a categories bitmask.
 */
using jalneLio.Common.Domain.BO.DB;
using System;

namespace jalneLio.Domain.BO.DaldeZa
{
    public class CategoryBindingLink : IMainToPosSyncedEntity, IRevision
    {
        Guid IMainToPosSyncedEntity.Id => LinkId;
        public Guid CategoryId { get; set; }
        public Guid LinkId { get; set; }
        public long Revision { get; set; }
        public bool IsDeleted { get; set; }
    }

    public class CategoryBindingLinkForMasks : CategoryBindingLink
    {
        public long CategoriesMask { get; set; }
    }
}
