/*
 * Carries one required flag, Enabled, as the only argument of its command.
 */
using System.Runtime.Serialization;

namespace Quarimex.Server.Contracts.Data.Synchronize.ServerCommands.Parameters
{
    [DataContract(Name = "setDirectReplyParameters")]
    public sealed class SetDirectReplyParameters : CommandParameters
    {
        public SetDirectReplyParameters(bool enabled)
        {
            Enabled = enabled;
        }

        [DataMember(Name = "enabled", IsRequired = true)]
        public bool Enabled { get; set; }
    }
}
