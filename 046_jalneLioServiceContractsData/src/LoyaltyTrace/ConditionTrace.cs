/*
 * Identifies one condition within a loyalty calculation trace by its id and short type name,
 * mirroring ActionTrace. BindingTrace keeps a list of these.
 */
namespace jalneLio.Service.Contracts.Data.LoyaltyTrace
{
    using System;
    using System.Runtime.Serialization;
	
	[DataContract]
    public sealed class ConditionTrace
    {
        public ConditionTrace(Guid id, string shortTypeName)
        {
            this.Id = id;
            this.ShortTypeName = shortTypeName;
        }

        [DataMember(Name = "shortTypeName")]
        public string ShortTypeName { get; set; }

        [DataMember(Name = "id")]
        public Guid Id { get; set; }
    }
}
