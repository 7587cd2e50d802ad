using System;
using jalneLio.Common;
using jalneLio.Common.Domain;
using jalneLio.Common.Domain.BO.DB;
using jalneLio.Common.Enums;
namespace jalneLio.Domain.BO.Archive
{
    /// <summary>
    /// Агрегированная статистика по типу транзакций за определенный год, и, возможно, для определённой дисконтной карты.
    /// </summary>
    public class TransactionStatistics : BaseRevisionEntity, ICompanyExportEntity, ICompanyIdLinkedEntity, IMigratableToCompanyEntity, IMigratableToNetwork
    {
        protected TransactionStatistics()
        {
        }

        /// <summary>
        /// walletId and marketingCampaignId default to null, which gives a row not tied to a wallet
        /// or campaign.
        /// </summary>
        public TransactionStatistics(short companyId, int year, string type, int transactionCount, decimal sum, int count, Guid? walletId = null, Guid? marketingCampaignId = null)
        {
            Year = year;
            Type = type;
            TransactionCount = transactionCount;
            Sum = sum;
            Count = count;
            CompanyId = companyId;
            WalletId = walletId;
            MarketingCampaignId = marketingCampaignId;
        }

        /// <summary>
        /// The year of the transactions statistic.
        /// </summary>
        public virtual int Year { get; protected set; }

        /// <summary>
        /// Transaction type.
        /// </summary>
        public virtual string Type { get; protected set; }

        /// <summary>
        /// Count of the transactions.
        /// </summary>
        public virtual int TransactionCount { get; protected set; }

        /// <summary>
        /// Total bonus sum. 
        /// </summary>
        public virtual decimal Sum { get; protected set; }

        /// <summary>
        /// Total 'count' field from transactions. How the count is counted depends of the transaction type, see appropriate code.
        /// </summary>
        public virtual int Count { get; protected set; }

        /// <inheritdoc />
        public virtual short CompanyId { get; protected set; }

        /// <summary>
        /// The ID of the wallet that belongs to transaction.
        /// </summary>
        public virtual Guid? WalletId { get; protected set; }

        /// <summary>
        /// The ID of the marketing campaign that belongs to transaction.
        /// </summary>
        public virtual Guid? MarketingCampaignId { get; protected set; }

        /// <summary>
        /// <see cref="Type"/> значение, преобразованное в enum.
        /// </summary>
        [CompanyExportIgnore]
        public virtual TransactionType TransactionType
        {
            get
            {
                // Parsed from the stored string on every read; Type must hold a valid
                // TransactionType name.
                return EnumUtils<TransactionType>.GetByName(Type);
            }
        }

        /// <inheritdoc />
        public virtual void MigrateToCompany(Company company)
        {
        }

        /// <inheritdoc />
        public virtual void MigrateToNetwork(Network network)
        {
            MigrateToCompany(network.Company);
        }

        public override string ToString()
        {
            // Used for logging; null wallet or campaign IDs print as empty text.
            return $@"CompanyId: {CompanyId}, year: {Year}, type: '{Type}', tranCount: {TransactionCount}, sum: {Sum}, count: {Count}, walletId: {WalletId}, mcId: {MarketingCampaignId}.";
        }
    }
}
