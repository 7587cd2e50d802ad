/*
 * Carries one application screenshot as id, name, description and image URL, for the Screenshots
 * list of Application. Both serializers mark all four members as required.
 */
using System;
using System.Runtime.Serialization;
using ProtoBuf;

namespace jalneLio.Service.Contracts.Data.ApplicationMarket
{
    [DataContract]
    [ProtoContract]
    public class ApplicationScreenshot
    {
        /// <summary>
        /// An empty constructor so an instance can be created first and filled afterwards. The
        /// other constructor sets all four members in one call.
        /// </summary>
        public ApplicationScreenshot()
        {
            
        }

        public ApplicationScreenshot(Guid id, string name, string description, string url)
        {
            Id = id;
            Name = name;
            Description = description;
            Url = url;
        }

        [DataMember(IsRequired = true)]
        [ProtoMember(1, IsRequired = true)]
        public Guid Id { get; set; }

        [DataMember(IsRequired = true)]
        [ProtoMember(2, IsRequired = true)]
        public string Name { get; set; }

        [DataMember(IsRequired = true)]
        [ProtoMember(3, IsRequired = true)]
        public string Description { get; set; }

        [DataMember(IsRequired = true)]
        [ProtoMember(4, IsRequired = true)]
        public string Url { get; set; }
    }
}
