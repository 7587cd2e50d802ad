/*
 * Supplies an archiving date and a Reset operation for it.
 */
using System;

namespace jalneLio.Common.Domain
{
    public interface IArchivingDateResolver
    {
        DateTime GetArchivingDate();
        void Reset();
    }
}
