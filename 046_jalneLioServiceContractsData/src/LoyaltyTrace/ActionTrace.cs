/*
 * Identifies one action within a loyalty calculation trace by its id and short type name.
 * BindingTrace keeps a list of these.
 */
namespace jalneLio.Service.Contracts.Data.LoyaltyTrace
{
    using System;
    using System.Runtime.Serialization;

    [DataContract]
    public sealed class ActionTrace
    {
        public ActionTrace(Guid id, string shortTypeName)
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
