/*
 * A user's holding in one wallet: its own id, the Wallet it belongs to, the balance and a deleted
 * flag. Every member is required in both the data contract and the protobuf form.
 */
using System;
using System.Diagnostics;
using System.Runtime.Serialization;
using ProtoBuf;

namespace jalneLio.Service.Contracts.Front.Data
{
    [DataContract(Name = "UserWallet", Namespace = "Brarovo.Card.Presentation.DTO")]
    [ProtoContract]
    [DebuggerDisplay("Id:{Id}, Balance:{Balance}, IsDeleted:{IsDeleted}, Wallet:{Wallet}")]
    public sealed class UserWallet
    {
        [DataMember(Name = "id", IsRequired = true)]
        [ProtoMember(1, IsRequired = true)]
        public Guid Id { get; set; }

        [DataMember(Name = "wallet", IsRequired = true)]
        [ProtoMember(2, IsRequired = true)]
        public Wallet Wallet { get; set; }

        [DataMember(Name = "balance", IsRequired = true)]
        [ProtoMember(3, IsRequired = true)]
        public decimal Balance { get; set; }

        [DataMember(Name = "isDeleted", IsRequired = true)]
        [ProtoMember(4, IsRequired = true)]
        public bool IsDeleted { get; set; }

        public override string ToString()
        {
            // The Wallet's own ToString is embedded, for example "Id:<guid>, Wallet:Id:<guid>,
            // Name:N, IsActive:True, ProgramType:P, Balance:5".
            return string.Format("Id:{0}, Wallet:{1}, Balance:{2}", Id, Wallet, Balance);
        }
    }
}
