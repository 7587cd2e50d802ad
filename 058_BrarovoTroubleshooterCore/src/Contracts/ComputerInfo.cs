using System.Collections.Generic;
using System.Runtime.Serialization;
using JetBrains.Annotations;

namespace Brarovo.Troubleshooter.Core.Contracts
{
    /// <summary>
    /// A computer by name with the components found on it.
    /// </summary>
    [DataContract]
    public sealed class ComputerInfo
    {
        [DataMember]
        public string ComputerName { get; set; }

        [DataMember]
        [NotNull]
        public IList<ComponentInfo> Components { get; set; }

        public ComputerInfo()
        {
            // Starts empty so the list is never null after construction.
            Components = new List<ComponentInfo>();
        }
    }
}
