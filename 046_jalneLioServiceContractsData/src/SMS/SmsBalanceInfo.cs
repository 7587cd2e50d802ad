using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data.SMS
{
    /// <summary>
    /// Информация о балансе SMS
    /// </summary>
    [DataContract]
    public class SmsBalanceInfo
    {
        /// <summary>
        /// No parameterless constructor exists. DataContractSerializer does not need one, but a
        /// serializer that calls constructors cannot build this type.
        /// </summary>
        public SmsBalanceInfo(int currentBalance, int lowBalanceLimit)
        {
            CurrentBalance = currentBalance;
            LowBalanceLimit = lowBalanceLimit;
        }

        /// <summary>
        /// Текущий баланс SMS
        /// </summary>
        [DataMember]
        public int CurrentBalance { get; set; }

        /// <summary>
        /// Лимит низкого баланса
        /// </summary>
        [DataMember]
        public int LowBalanceLimit { get; set; }
    }
}
