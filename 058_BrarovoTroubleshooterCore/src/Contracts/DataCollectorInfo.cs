using System.Runtime.Serialization;
using JetBrains.Annotations;

namespace Brarovo.Troubleshooter.Core.Contracts
{
    /// <summary>
    /// Id and display name of one collector. The class has no DataContract attribute, unlike the
    /// other contracts here.
    /// </summary>
    public sealed class DataCollectorInfo
    {
        [DataMember]
        public string Id { get; set; }

        [DataMember]
        public string Name { get; set; }
    }
}
