using System.Collections.Generic;
using Quarimex.Pos.Domain.BO.Transaction;
using Quarimex.Server.Contracts.Data.Synchronize.Guests;
using ApiPosClientInfo = Quarimex.Server.Contracts.Data.Synchronize.PosClientInfo;

namespace midaRex.Pos.Synchronization.Services
{
    /// <summary>
    /// What one synchronization request sent to main, so the export state can be moved past it once
    /// main has answered.
    /// </summary>
    public class UniformSyncronizationRequestInfo
    {
        public UniformSyncronizationRequestInfo(BatchKnownEntitiesInfo[] sentEntitiesInfo, IReadOnlyCollection<Transaction> transactions,
            IReadOnlyCollection<ApiPosClientInfo> posClientInfos, bool allDataSent)
        {
            SentEntitiesInfo = sentEntitiesInfo;
            Transactions = transactions;
            PosClientInfos = posClientInfos ?? new ApiPosClientInfo[0];
            AllDataSent = allDataSent;
        }

        /// <summary>
        /// Per entity type, the revision (and, for a full batch, the last id) that was sent.
        /// </summary>
        public BatchKnownEntitiesInfo[] SentEntitiesInfo { get; }

        public IReadOnlyCollection<Transaction> Transactions { get; }

        public IReadOnlyCollection<ApiPosClientInfo> PosClientInfos { get; }

        /// <summary>
        /// True when every unsent entity fit into this request.
        /// </summary>
        public bool AllDataSent { get; }
    }
}
