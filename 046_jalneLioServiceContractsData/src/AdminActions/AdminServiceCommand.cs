/*
 * Read-only description of an admin command: its key, a text description and whether it takes an
 * argument. The constructor fixes all three.
 */
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace jalneLio.Service.Contracts.Data.AdminActions
{
    [DataContract]
    public class AdminServiceCommand
    {
        [DataMember]
        public string Key { get; private set; }

        [DataMember]
        public string Description { get; private set; }

        [DataMember]
        public bool HasArgument { get; private set; }

        public AdminServiceCommand(string key, string description, bool hasArgument)
        {
            Key = key;
            Description = description;
            HasArgument = hasArgument;
        }
    }
}
