using System;
using System.Collections.Generic;
using System.Text;
using jalneLio.Common;
using jalneLio.Common.Enums;
using LoyaltyProgramEngine.Context;

namespace LoyaltyProgramEngine.Operations
{
    /// <summary>
    /// Операция проверки доступности расчета в кошельке
    /// </summary>
    public sealed class CanPayFromBalanceOperation : BaseOperation
    {
        /// <summary>
        /// Признак "запрос в офлайне"
        /// </summary>
        public bool IsOffline { get; }

        /// <summary>
        /// Отправлять ли пользовательское SMS?
        /// </summary>
        public bool SendCustomNotification { get; }

        /// <summary>
        /// Тип отправляемых сообщений кошелька
        /// </summary>
        public WalletNotificationType WalletNotificationType { get; }

        /// <summary>
        /// C какого Webhook'а отправлять Push
        /// </summary>
        public Guid? PushEndpointId { get; }

        /// <summary>
        /// Шаблон SMS-сообщения
        /// </summary>
        public string SmsTemplate { get; }

        /// <summary>
        /// Отправлять ли пользовательский Push?
        /// </summary>
        public bool SendCustomPush { get; }

        /// <summary>
        /// Шаблон сообщения Push
        /// </summary>
        public string PushTemplate { get; }

        /// <summary>
        /// Конструктор объекта
        /// </summary>
        /// <param name="wallet">Информация о кошельке</param>
        /// <param name="balanceSourceId">Идентификатор источника баланса</param>
        /// <param name="realBalance">Реальный баланс</param>
        /// <param name="paymentLimit">Лимит списания суммы</param>
        /// <param name="allowMinusBalance">Возможен ли расчет в случае, когда не хватает средств?</param>
        /// <param name="isOffline">Признак "запрос в офлайне"</param>
        /// <param name="paidItems">Позиции чека, которые уже участвуют в скидке в данной транзакции</param>
        /// <param name="actionId">ID акции в рантайм</param>
        /// <param name="needVerifyGuest">Признак "проверять ли принадлежность сертификата"</param>
        /// <param name="sendCustomNotification">Отправлять ли пользовательское SMS?</param>
        /// <param name="walletNotificationType">Тип отправляемых сообщений кошелька</param>
        /// <param name="smsTemplate">Шаблон SMS-сообщения</param>
        /// <param name="sendCustomPush">Отправлять ли пользовательский Push?</param>
        /// <param name="pushEndpointId">C какого Webhook'а отправлять Push</param>
        /// <param name="pushTemplate">Шаблон сообщения Push</param>
        /// <param name="exchangeRate">Курс (может отличаться для разных валют)</param>
        public CanPayFromBalanceOperation(WalletInfo wallet, Guid balanceSourceId, decimal realBalance, PaymentLimit paymentLimit, bool allowMinusBalance, bool isOffline,
            Dictionary<Guid, decimal> paidItems, Guid actionId, bool needVerifyGuest, bool sendCustomNotification, WalletNotificationType walletNotificationType, string smsTemplate, bool sendCustomPush, Guid? pushEndpointId, string pushTemplate, int exchangeRate = 1)
            : base(actionId)
        {
            // Every argument is stored as given, except the notification type, which is derived
            // below. Nothing is validated here.
            Wallet = wallet;
            BalanceSourceId = balanceSourceId;
            RealBalance = realBalance;
            PaymentLimit = paymentLimit;
            AllowMinusBalance = allowMinusBalance;
            IsOffline = isOffline;
            // The dictionary is kept by reference, so entries the caller adds or removes later are
            // visible through PaidItems.
            PaidItems = paidItems;
            NeedVerifyGuest = needVerifyGuest;
            SendCustomNotification = sendCustomNotification;
            // The stored type is the argument passed through EvalWithFlag together with the custom
            // SMS flag, so WalletNotificationType can differ from the constructor argument.
            WalletNotificationType = walletNotificationType.EvalWithFlag(sendCustomNotification);
            PushEndpointId = pushEndpointId;
            SmsTemplate = smsTemplate;
            SendCustomPush = sendCustomPush;
            PushTemplate = pushTemplate;
            // The rate defaults to 1 when the caller omits it. It is an integer, so a fractional
            // rate cannot be carried.
            ExchangeRate = exchangeRate;
        }

        /// <summary>
        /// Проверять ли принадлежность сертификата
        /// </summary>
        public bool NeedVerifyGuest { get; }

        /// <summary>
        /// Код операции
        /// </summary>
        public override string Code => "CanPayFromWallet";

        /// <summary>
        /// Информация о кошельке
        /// </summary>
        public WalletInfo Wallet { get; }

        /// <summary>
        /// Идентификатор источника баланса
        /// </summary>
        public Guid BalanceSourceId { get; }

        /// <summary>
        /// Идентификатор кошелька
        /// </summary>
        public Guid? UserWalletId => Wallet.ProgramType == ProgramType.Certificate ? (Guid?) null : BalanceSourceId;

        /// <summary>
        /// Идентификатор сертификата
        /// </summary>
        public Guid? CertificateId => Wallet.ProgramType == ProgramType.Certificate ? (Guid?) BalanceSourceId : null;

        /// <summary>
        /// Разрешен ли баланс ниже нуля?
        /// </summary>
        public bool AllowMinusBalance { get; }

        /// <summary>
        /// Фактический баланс
        /// </summary>
        public decimal RealBalance { get; }

        /// <summary>
        /// Лимит по расчету
        /// </summary>
        public PaymentLimit PaymentLimit { get; }

        /// <summary>
        /// Строковое представление идентификатора источника баланса
        /// </summary>
        private string balanceSourceIdString;

        /// <summary>
        /// Строковое представление идентификатора источника баланса
        /// </summary>
        public string BalanceSourceIdString
        {
            get
            {
                // The text is built on first read and then cached. A race on that first read can
                // only build the same text twice.
                return balanceSourceIdString ?? (balanceSourceIdString = BalanceSourceId.ToString());
            }
        }

        /// <summary>
        /// Добавляет в StringBuilder представление операции
        /// </summary>
        /// <param name="sb">Тест</param>
        public override StringBuilder AppendToStringBuilder(StringBuilder sb)
        {
            // The source is named "certificate" for MoneyCertificates programs and "wallet"
            // otherwise, matching how UserWalletId and CertificateId split BalanceSourceId. The
            // real balance uses the current culture's "N" format, so 1234.5 shows as "1,234.50"
            // under an English culture.
            base.AppendToStringBuilder(sb).Append(",limit ")
                .AppendToStringBuilder(PaymentLimit)
                .Append(" from ", Wallet.ProgramType == ProgramType.Certificate ? "certificate " : "wallet ", BalanceSourceIdString)
                .Append(",allow minus ", AllowMinusBalance.ToString())
                .Append(",real ", RealBalance.ToString("N"));
            // The marker is appended directly after the balance, with no separator.
            if (IsOffline) sb.Append("OFFLINE");
            return sb;
        }

        /// <summary>
        /// Уже оплаченные позиции заказа
        /// </summary>
        public Dictionary<Guid, decimal> PaidItems { get; }

        /// <summary>
        /// Курс (может отличаться для разных валют)
        /// </summary>
        public int ExchangeRate { get; }
    }
}
