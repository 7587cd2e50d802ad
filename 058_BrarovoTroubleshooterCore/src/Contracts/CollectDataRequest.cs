using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using JetBrains.Annotations;

namespace Brarovo.Troubleshooter.Core.Contracts
{
    /// <summary>
    /// Request to collect data over a date range for the collectors whose ids are listed.
    /// </summary>
    [DataContract]
    public sealed class CollectDataRequest
    {
        [DataMember]
        public DateTime FromDate { get; set; }

        [DataMember]
        public DateTime ToDate { get; set; }

        [DataMember]
        [NotNull]
        public IList<string> DataCollectorsId { get; set; }

        public CollectDataRequest()
        {
            // Starts empty, so the list is never null after construction even when nothing was
            // selected.
            DataCollectorsId = new List<string>();
        }
    }
}
