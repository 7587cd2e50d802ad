/*
 * Records, with a revision, that a guest category was added to or removed from a guest's specific
 * login info. The constructor accepts only the adding or removing transaction types, takes the
 * company from the login info, and stamps the creation time. The source of the change is filled in
 * afterwards through optional setters: a DaldeZa login, an API client, an order, a marketing
 * campaign, an action or a terminal group.
 */
using System;
using jalneLio.Common;
using jalneLio.Common.Domain;
using jalneLio.Common.Domain.BO.DB;
using jalneLio.Common.Enums;
using jalneLio.Domain.BO.DaldeZa;
using jalneLio.Domain.BO.JalneLioOperations;
using jalneLio.Domain.BO.Transaction;
using Brarovo.Framework.Attributes.JetBrains;

namespace jalneLio.Domain.BO.GuestCategory
{
	public class ChangeGuestCategoryTransaction : BaseRevisionEntity, IChangeGuestCategoryTransaction
	{
		/// <summary>
		/// Validates first, then assigns. For example, passing any type other than
		/// AddingGuestCategory or RemovingGuestCategory throws ArgumentException before any
		/// property is set.
		/// </summary>
		public ChangeGuestCategoryTransaction(SpecificLoginInfo specificLoginInfo, Guid guestCategoryId, TransactionType transactionType, Guid? terminalGroupId)
		{
			if (transactionType != TransactionType.AddingGuestCategory && transactionType != TransactionType.RemovingGuestCategory)
				throw new ArgumentException($"Wrong transaction type. It should be {TransactionType.AddingGuestCategory} or {TransactionType.RemovingGuestCategory} but was {transactionType}", nameof(transactionType));

			// The null check has to come before the Company assignment below, which dereferences
			// specificLoginInfo.
			SpecificLoginInfo = specificLoginInfo ?? throw new ArgumentNullException(nameof(specificLoginInfo));
			GuestCategoryId = guestCategoryId;
			TransactionType = transactionType;

			// Copies the company reference at construction, so the transaction keeps it even if
			// the login info's company changes later.
			Company = specificLoginInfo.Company;
			// Uses SystemTime.NowOffset, so the timestamp keeps its UTC offset.
			CreatedOn = SystemTime.NowOffset;
            TerminalGroupId = terminalGroupId;
		}

        protected ChangeGuestCategoryTransaction() { }

        public virtual Company Company { get; protected set; }
        /// <summary>
        /// Read from Company on each access, so it throws if Company is null.
        /// </summary>
        public virtual short CompanyId => Company.Id;

        public virtual DateTimeOffset CreatedOn { get; set; }

        public virtual TransactionType TransactionType { get; set; }

        public virtual Guid GuestCategoryId { get; protected set; }

        /// <summary>
        /// Read from SpecificLoginInfo, so it throws while SpecificLoginInfo is null.
        /// </summary>
        public virtual Guid SpecificLoginInfoId => SpecificLoginInfo.Id;

        public virtual SpecificLoginInfo SpecificLoginInfo { get; protected set; }

        /// <summary>
        /// Company export accepts null here, as it does for ApiClient and Order.
        /// </summary>
        [CompanyExportCanBeNull]
        public virtual DaldeZaLoginEntry DaldeZaLoginEntry { get; set; }

        /// <summary>
        /// In company export this property maps to the ApiClientLoginEntryId column, not a column
        /// named after the property.
        /// </summary>
        [CompanyExportCanBeNull, CompanyExportDbColumnName("ApiClientLoginEntryId")]
        public virtual Api.ApiClientLoginEntry ApiClient { get; set; }

        [CompanyExportCanBeNull]
        public virtual JalneLioOrder Order { get; set; }

        /// <summary>
        /// Ид маркетинговой кампании, из которой была сгенерирована транзакция
        /// </summary>
        public virtual Guid? MarketingCampaignId { get; set; }

        /// <summary>
        /// Ид акции, из которой была сгенерирована транзакция
        /// </summary>
        public virtual Guid? ActionId { get; set; }

        /// <summary>
        /// Ид групп терминалов, где была производена операция
        /// </summary>
        public virtual Guid? TerminalGroupId { get; set; }
	}
}
