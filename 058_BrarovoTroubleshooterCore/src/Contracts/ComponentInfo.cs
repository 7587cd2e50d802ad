using System.Collections.Generic;
using System.Runtime.Serialization;
using JetBrains.Annotations;

namespace Brarovo.Troubleshooter.Core.Contracts
{
    /// <summary>
    /// One product component on a computer, its install state and the collectors it offers.
    /// </summary>
    [DataContract]
    public sealed class ComponentInfo
    {
        [DataMember]
        public string Id { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public bool IsInstalled { get; set; }

        [DataMember]
        [NotNull]
        public IList<DataCollectorInfo> DataCollectors { get; set; }

        public ComponentInfo()
        {
            // Starts empty so callers can enumerate without a null check.
            DataCollectors = new List<DataCollectorInfo>();
        }
    }
}
