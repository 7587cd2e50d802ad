/*
 * One row of a transactions report, built once by the constructor and sent as a data contract. It
 * combines the transaction (creation date, sum, type), its order (date, number, sum), the guest's
 * phone and cards, balances before and after, the user or API client login, the program and
 * campaign names, certificate details, coupon series and number, and organization and network ids.
 * Dates and the transaction type are preformatted strings, so whatever builds the row decides
 * their format. Every member in the v2 region is optional on deserialization.
 */
using System;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Api.Data.Organization
{
    /// <summary>
    /// Информация по транзакции
    /// </summary>
    [DataContract]
    public sealed class TransactionsReportItem
    {
        #region .ctor
        /// <summary>
        /// Takes 28 positional values, nineteen of them strings and six of them decimals, in an
        /// order that differs from the member declarations, so swapping two arguments of the same
        /// type compiles silently. For example, balanceBefore, balanceAfter and posBalanceBefore
        /// are adjacent nullable decimals. Named arguments avoid such swaps. Nothing is validated.
        /// </summary>
        public TransactionsReportItem(string transactionCreateDate, string orderCreateDate, int? orderNumber, decimal transactionSum, 
            string transactionType, decimal orderSum, string phoneNumber, string cardNumbers, string comment, string daldeZaUser, string apiClientLogin, 
            string corporateNutritionProgramName, string marketingCampaignName, string certificateEmitentName, string certificateCounteragentType, 
            string certificateCounteragent, string certificateType, decimal? certificateNominal, string certificateNumber, string certificateBlockReason, 
            string certificateStatus, decimal? balanceBefore, decimal? balanceAfter, decimal? posBalanceBefore, string couponSeries, string couponNumber, 
            Guid? organizationId, Guid? networkId)
        {
            // The members required on the wire are transactionCreateDate, transactionSum,
            // transactionType, orderSum, phoneNumber and cardNumbers. Deserialization fails if any
            // of these keys is absent, but this constructor accepts null for the string ones.
            TransactionCreateDate = transactionCreateDate;
            OrderCreateDate = orderCreateDate;
            // OrderNumber and OrderCreateDate are optional, and OrderNumber may be null.
            OrderNumber = orderNumber;
            // TransactionSum and OrderSum are plain decimals; unlike the balances and the
            // certificate nominal, they cannot be null.
            TransactionSum = transactionSum;
            TransactionType = transactionType;
            OrderSum = orderSum;
            PhoneNumber = phoneNumber;
            CardNumbers = cardNumbers;
            Comment = comment;
            // DaldeZaUser and ApiClientLogin are separate optional strings, and either may be
            // null.
            DaldeZaUser = daldeZaUser;
            ApiClientLogin = apiClientLogin;
            // CorporateNutritionProgramName is serialized under the key "programName", not under
            // its property name.
            CorporateNutritionProgramName = corporateNutritionProgramName;
            MarketingCampaignName = marketingCampaignName;
            CertificateEmitentName = certificateEmitentName;
            CertificateCounteragentType = certificateCounteragentType;
            CertificateCounteragent = certificateCounteragent;
            CertificateType = certificateType;
            // CertificateNominal is the only number among the certificate fields; the rest,
            // including status and block reason, are strings.
            CertificateNominal = certificateNominal;
            CertificateNumber = certificateNumber;
            CertificateBlockReason = certificateBlockReason;
            CertificateStatus = certificateStatus;
            BalanceBefore = balanceBefore;
            BalanceAfter = balanceAfter;
            // PosBalanceBefore is serialized under the capitalized key "PosBalanceBefore", unlike
            // the camelCase keys of the other members, and data member names are matched
            // case-sensitively.
            PosBalanceBefore = posBalanceBefore;
            CouponSeries = couponSeries;
            CouponNumber = couponNumber;
            OrganizationId = organizationId;
            NetworkId = networkId;
        }
        #endregion

        /// <summary>
        /// Создана
        /// </summary>
        [DataMember(IsRequired = true, Name = "transactionCreateDate")]
        public string TransactionCreateDate { get; private set; }

        /// <summary>
        /// Создан заказ
        /// </summary>
        [DataMember(IsRequired = false, Name = "orderCreateDate")]
        public string OrderCreateDate { get; private set; }

        /// <summary>
        /// Заказ
        /// </summary>
        [DataMember(IsRequired = false, Name = "orderNumber")]
        public int? OrderNumber { get; private set; }

        /// <summary>
        /// Сумма операции
        /// </summary>
        [DataMember(IsRequired = true, Name = "transactionSum")]
        public decimal TransactionSum { get; private set; }

        /// <summary>
        /// Тип операции (приход/расход)
        /// </summary>
        [DataMember(IsRequired = true, Name = "transactionType")]
        public string TransactionType { get; private set; }

        /// <summary>
        /// Сумма заказа
        /// </summary>
        [DataMember(IsRequired = true, Name = "orderSum")]
        public decimal OrderSum { get; private set; }

        /// <summary>
        /// Начало. Баланс
        /// </summary>
        [DataMember(IsRequired = false, Name = "balanceBefore")]
        public decimal? BalanceBefore { get; private set; }

        /// <summary>
        /// PosSum
        /// </summary>
        [DataMember(IsRequired = false, Name = "PosBalanceBefore")]
        public decimal? PosBalanceBefore { get; private set; }

        /// <summary>
        /// Конец. Баланс
        /// </summary>
        [DataMember(IsRequired = false, Name = "balanceAfter")]
        public decimal? BalanceAfter { get; private set; }

        /// <summary>
        /// Телефон гостя
        /// </summary>
        [DataMember(IsRequired = true, Name = "phoneNumber")]
        public string PhoneNumber { get; private set; }

        /// <summary>
        /// Карта гостя
        /// </summary>
        [DataMember(IsRequired = true, Name = "cardNumbers")]
        public string CardNumbers { get; private set; }

        /// <summary>
        /// Комментарий
        /// </summary>
        [DataMember(IsRequired = false, Name = "comment")]
        public string Comment { get; private set; }

        /// <summary>
        /// Пользователь Braratro.Biz
        /// </summary>
        [DataMember(IsRequired = false, Name = "daldeZaUser")]
        public string DaldeZaUser { get; private set; }

        /// <summary>
        /// Логин клиента Api
        /// </summary>
        [DataMember(IsRequired = false, Name = "apiClientLogin")]
        public string ApiClientLogin { get; private set; }

        /// <summary>
        /// Название программы
        /// </summary>
        [DataMember(IsRequired = false, Name = "programName")]
        public string CorporateNutritionProgramName { get; private set; }

        /// <summary>
        /// Серия купона
        /// </summary>
        [DataMember(IsRequired = false, Name = "couponSeries")]
        public string CouponSeries { get; private set; }

        /// <summary>
        /// Номер купона
        /// </summary>
        [DataMember(IsRequired = false, Name = "couponNumber")]
        public string CouponNumber { get; private set; }


        #region Новые поля v2
        /// <summary>
        /// Название маркетинговой кампании
        /// </summary>
        [DataMember(IsRequired = false, Name = "marketingCampaignName")]
        public string MarketingCampaignName { get; private set; }

        /// <summary>
        /// Название эмитента сертификата
        /// </summary>
        [DataMember(IsRequired = false, Name = "certificateEmitentName")]
        public string CertificateEmitentName { get; private set; }

        /// <summary>
        /// Тип контрагента сертификата
        /// </summary>
        [DataMember(IsRequired = false, Name = "certificateCounteragentType")]
        public string CertificateCounteragentType { get; private set; }

        /// <summary>
        /// Контрагент сертификата
        /// </summary>
        [DataMember(IsRequired = false, Name = "certificateCounteragent")]
        public string CertificateCounteragent { get; private set; }

        /// <summary>
        /// Тип сертификата
        /// </summary>
        [DataMember(IsRequired = false, Name = "certificateType")]
        public string CertificateType { get; private set; }

        /// <summary>
        /// Номинал сертификата
        /// </summary>
        [DataMember(IsRequired = false, Name = "certificateNominal")]
        public decimal? CertificateNominal { get; private set; }

        /// <summary>
        /// Номер сертификата
        /// </summary>
        [DataMember(IsRequired = false, Name = "certificateNumber")]
        public string CertificateNumber { get; private set; }

        /// <summary>
        /// Причина блокировки сертификата
        /// </summary>
        [DataMember(IsRequired = false, Name = "certificateBlockReason")]
        public string CertificateBlockReason { get; private set; }

        /// <summary>
        /// Статус сертификата
        /// </summary>
        [DataMember(IsRequired = false, Name = "certificateStatus")]
        public string CertificateStatus { get; private set; }

        /// <summary>
        /// Unlike the other members, OrganizationId and NetworkId have public setters, so code can
        /// assign them after construction; every other member is fixed once the constructor runs.
        /// </summary>
        [DataMember(IsRequired = false, Name = "organizationId")]
        public Guid? OrganizationId { get; set; }

        /// <summary>
        /// Like OrganizationId, NetworkId is optional and may stay null.
        /// </summary>
        [DataMember(IsRequired = false, Name = "networkId")]
        public Guid? NetworkId { get; set; }
        #endregion
    }
}
