/*
 * Abstract base for stored push and SMS message records. Each has text, an expiry DieTime and a
 * company, and optionally an order, login, campaign, action and terminal group. TransactionType is
 * the discriminator written to the dtype column, so each subclass fixes its own type.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using jalneLio.Common.Domain;
using jalneLio.Common.Domain.BO.DB;
using jalneLio.Common.Enums;
using jalneLio.Common;
using jalneLio.Domain.BO.JalneLioOperations;

namespace jalneLio.Domain.BO.Transaction
{
	/// <summary>
	/// Используется для хранения пуш / смс сообщений, доставка которых - асинхронная.
	/// Типы транзакций, создающих данную надо добавлять в файл сервисов notification_transaction_batching.xml
	/// Для удобства их обработки при одновременной отправке. 
	/// </summary>
	[CompanyExportAggregateClass()]
	public abstract class NotificationTransaction : BaseRevisionEntity, ICanBeArchivedEntity, ITransaction
	{
		[CompanyExportDiscriminator]
		[CompanyExportDbColumnName("dtype")]
		public abstract TransactionType TransactionType { get; }

		protected NotificationTransaction()
			: base()
		{
			// The parameterless path still sets the creation time to now.
			CreatedOn = SystemTime.NowOffset;
		}

		protected NotificationTransaction(Company company, string text, DateTimeOffset dieTime, Guid? terminalGroupId, DateTimeOffset? createdOn = null)
		{
			Company = company;
			// CompanyId is stored apart from Company, so the two are set together here and the id
			// stays readable without the reference.
			CompanyId = company.Id;
			CreatedOn = createdOn ?? SystemTime.NowOffset;
			Text = text;
			DieTime = dieTime;
			TerminalGroupId = terminalGroupId;
		}

		public virtual DateTimeOffset CreatedOn { get; set; }

		private JalneLioOrder order;
		public virtual JalneLioOrder Order 
		{
			get => order;
			set
			{
				order = value;
				// Setting the order keeps OrderId in step; a null order clears it.
				OrderId = value?.Id;
			}
		}

		public virtual Guid? OrderId { get; protected set; }

		public virtual SpecificLoginInfo SpecificLoginInfo { get; set; }

		/// <summary>
		/// Derived from the reference, and null when no login is set.
		/// </summary>
		public virtual Guid? SpecificLoginInfoId => SpecificLoginInfo?.Id;

		public virtual Company Company { get; protected set; }

		public virtual short CompanyId { get; protected set; }

		public virtual Guid? MarketingCampaignId { get; set; }

		public virtual Guid? ActionId { get; set; }

		public virtual string Text { get; set; }

		public virtual DateTimeOffset DieTime { get; protected set; }

		public virtual Guid? TerminalGroupId { get; set; }
	}
}
