/*
 * Extends the legal entity with a list of CRM IDs, which the constructor starts empty so it is not
 * null.
 */
using System.Collections.Generic;
using jalneLio.Service.Contracts.Data.SMS;

namespace jalneLio.Service.Contracts.Data
{
    /// <summary>
    /// Расширенная информация о юридическом лице
    /// </summary>
    public class LegalEntityExtended : LegalEntity
    {
        public LegalEntityExtended()
        {
            CrmIds = new List<string>();
        }

        public List<string> CrmIds { get; set; }
    }
}
