using System;
using System.Runtime.Serialization;
using MessagePack;

namespace Quarimex.Server.Contracts.Data.Synchronize.Guests
{
    /// <summary>
    /// Описывает, что клиент перешел на сервер в режиме "запоминания клиента", и мы получили его новый идентификатор <see cref="PosId"/>
    /// </summary>
    [DataContract]
    [MessagePackObject]
    public class GuestBinding
    {
        /// <summary>
        /// Both ids are required in the data contract. A binding is meaningful only when the server
        /// id and the terminal id are both known.
        /// </summary>
        [MessagePack.Key(0)]
        [DataMember(Name = "mainServerId", IsRequired = true)]
        public Guid MainServerId { get; set; }

        [MessagePack.Key(1)]
        [DataMember(Name = "posId", IsRequired = true)]
        public Guid PosId { get; set; }

        /// <summary>
        /// The parameter order is server id first, then terminal id. Swapping them compiles but
        /// links the wrong records.
        /// </summary>
        public GuestBinding(Guid mainServerId, Guid posId)
        {
            MainServerId = mainServerId;
            PosId = posId;
        }

        public GuestBinding()
        {
            
        }
    }
}
