/*
 * Extends the legal entity with CRM id strings. The constructor starts the collection empty, so
 * callers can add to it without a null check.
 */
using System.Collections.Generic;

namespace jalneLio.Service.Contracts.Data
{
    public class LegalEntityExtended : LegalEntity
    {
        public LegalEntityExtended()
        {
            CrmIds = new List<string>();
        }

        public ICollection<string> CrmIds { get; set; }
    }
}
