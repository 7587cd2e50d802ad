using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data.SMS
{
    /// <summary>
    /// Кошелек юр. лица для отправки СМС об операциях с картами гостей
    /// </summary>
    [DataContract]
    public sealed class LegalEntityWallet
    {
        /// <summary>
        /// Тип кошелька
        /// </summary>
        [DataMember(IsRequired = true)]
        public LegalEntityWalletType WalletType { get; set; }

        /// <summary>
        /// Баланс кошелька
        /// </summary>
        [DataMember(IsRequired = true)]
        public int Balance { get; set; }

        /// <summary>
        /// Отправитель смс
        /// </summary>
        [DataMember(IsRequired = true)]
        public string Sender { get; set; }
    }
}
