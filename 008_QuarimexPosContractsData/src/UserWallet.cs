/*
 * Serializable wallet entry holding an id, a name, an integer flag and a balance, all required in
 * serialized form; the constructor assigns them without checks, and ToString prints each one.
 */
namespace Quarimex.Pos.Contracts.Data
{
    using System;
    using System.Runtime.Serialization;

    [DataContract(Name = "userWallet")]
    public sealed class UserWallet
    {
        public UserWallet(Guid id, string name, bool isInteger, decimal balance)
        {
            Id = id;
            Name = name;
            IsInteger = isInteger;
            Balance = balance;
        }

        [DataMember(Name = "id", IsRequired = true)]
        public Guid Id { get; set; }

        [DataMember(Name = "name", IsRequired = true)]
        public string Name { get; set; }

        [DataMember(Name = "isInteger", IsRequired = true)]
        public bool IsInteger { get; set; }

        /// <summary>
        /// Decimal keeps the balance exact, and ToString prints it with its stored scale, so 5.50
        /// shows as 5.50.
        /// </summary>
        [DataMember(Name = "balance", IsRequired = true)]
        public decimal Balance { get; set; }

        public override string ToString()
        {
            return $"Id:{Id} Name:{Name} IsInteger:{IsInteger} Balance:{Balance}";
        }
    }
}
