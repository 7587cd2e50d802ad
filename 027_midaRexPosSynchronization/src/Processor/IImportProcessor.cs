/*
 * Processes synchronize responses, where the sync mode may be null. Saving runs in a
 * caller-supplied NHibernate session, collects outcomes in an ImportProcessor.ProcessResult,
 * requires a mode, and flags single-guest requests.
 */
using Quarimex.Pos.Domain.BO;
using Quarimex.Server.Contracts.Data.Synchronize;
using Quarimex.Server.Contracts.Data.Synchronize.Guests;
using NHibernate;

namespace midaRex.Pos.Synchronization.Processor
{
    public interface IImportProcessor
    {
        void ProcessResponse(UniformSynchronizeResponse response, PosSyncMode? posSyncMode);
        void SaveEntitiesToDatabase(ISession session, BatchedSynchronizeResponse entities, ImportProcessor.ProcessResult result, PosSyncMode posSyncMode, bool isSingleGuestRequest);
    }
}
