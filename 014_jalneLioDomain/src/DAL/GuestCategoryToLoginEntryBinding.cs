/*
 * Data holder that links a login entry id to a guest category id with a deletion flag; the
 * parameterless constructor leaves both ids as Guid.Empty and the flag false.
 */
using System;

namespace jalneLio.Domain.DAL
{
    public class GuestCategoryToLoginEntryBinding
    {
        public GuestCategoryToLoginEntryBinding() { }

        public GuestCategoryToLoginEntryBinding(Guid loginEntryId, Guid guestCategoryId, bool isDeleted)
        {
            LoginEntryId = loginEntryId;
            GuestCategoryId = guestCategoryId;
            IsDeleted = isDeleted;
        }

        public Guid LoginEntryId { get; set; }

        public Guid GuestCategoryId { get; set; }

        public bool IsDeleted { get; set; }
    }
}
