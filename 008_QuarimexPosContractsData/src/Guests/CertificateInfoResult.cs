/*
 * Result pairing a certificate's user data and card data with its balance; the setters are
 * private, so only the public constructor or the serializer fills them.
 */
namespace Quarimex.Pos.Contracts.Data.Guests
{
    using System.Runtime.Serialization;

    [DataContract(Name = "certificateInfoResult")]
    public sealed class CertificateInfoResult
    {
        /// <summary>
        /// Exists for the serializer; outside callers must supply all three values.
        /// </summary>
        private CertificateInfoResult() { }

        public CertificateInfoResult(UserData userData, decimal balance, CardDataExternal cardData)
        {
            UserData = userData;
            Balance = balance;
            CardData = cardData;
        }

        [DataMember(Name = "userData")]
        public UserData UserData { get; private set; }

        [DataMember(Name = "cardData")]
        public CardDataExternal CardData { get; private set; }

        [DataMember(Name = "balance", IsRequired = true)]
        public decimal Balance { get; private set; }

        public override string ToString()
        {
            return $"User: {UserData}; Certificate: {CardData}; Balance: {Balance}";
        }
    }
}
