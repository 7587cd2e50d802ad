/*
 * Snapshot of a card's number, owner and status flags. Setters are private, so values come only
 * from the constructor or from deserialization. Every member is required, so a payload missing any
 * of them fails with DataContractSerializer.
 */
using System.Runtime.Serialization;

namespace Quarimex.Pos.Contracts.Data
{
    [DataContract(Name = "cardDataExternal")]
    public sealed class CardDataExternal
    {
        /// <summary>
        /// Parameter order differs from member order: ownerName comes second and blockReason last.
        /// </summary>
        public CardDataExternal(string number, string ownerName, bool isDeleted, bool isExpired, bool isInactive,
            bool isBlocked, string blockReason)
        {
            this.Number = number;
            this.OwnerName = ownerName;
            this.IsDeleted = isDeleted;
            this.IsExpired = isExpired;
            this.IsInactive = isInactive;
            this.IsBlocked = isBlocked;
            this.BlockReason = blockReason;
        }

        [DataMember(Name = "number", IsRequired = true)]
        public string Number { get; private set; }

        [DataMember(Name = "isDeleted", IsRequired = true)]
        public bool IsDeleted { get; private set; }

        [DataMember(Name = "isExpired", IsRequired = true)]
        public bool IsExpired { get; private set; }

        [DataMember(Name = "isInactive", IsRequired = true)]
        public bool IsInactive { get; private set; }

        [DataMember(Name = "isBlocked", IsRequired = true)]
        public bool IsBlocked { get; private set; }

        [DataMember(Name = "blockReason", IsRequired = true)]
        public string BlockReason { get; private set; }

        [DataMember(Name = "ownerName", IsRequired = true)]
        public string OwnerName { get; private set; }

        /// <summary>
        /// Prints every member except BlockReason.
        /// </summary>
        public override string ToString() => $"Number:{Number} Owner:{OwnerName} IsDeleted:{IsDeleted} IsExpired:{IsExpired} IsInactive:{IsInactive} IsBlocked:{IsBlocked}";
    }
}
