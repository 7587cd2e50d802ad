using NHibernate;
using System;
using Quarimex.Pos.Domain.DAL;
using Quarimex.Pos.Domain.BO.Wallet;
using jalneLio.Common;
using jalneLio.Common.Domain.BO.DB;

namespace Quarimex.Pos.Domain.BO.Transaction
{
	/// <summary>
	/// Транзакция расчета по заказу. Операции с балансом и бонусами должны производиться именно в рамках транзакции расчета по заказу.
	/// </summary>
	public abstract class Transaction : BaseAutoIdRevisionEntity
	{
		/// <summary>
		/// Parameterless constructor required by NHibernate.
		/// </summary>
		protected Transaction() { }

		protected Transaction(DateTimeOffset createdOn)
		{
			CreatedOn = createdOn;
		}

		protected Transaction(Guid? orderId, DateTimeOffset createdOn)
		{
			OrderId = orderId;
			CreatedOn = createdOn;
		}

		/// <summary>
		/// Возвращает или задает время сообщения.
		/// </summary>
		public virtual DateTimeOffset CreatedOn { get; set; }

		/// <summary>
		/// Возвращает или задает идентификатор заказа, к которому относится операция.
		/// </summary>
		public virtual Guid? OrderId { get; set; }

		/// <summary>
		/// Возвращает или задает идентификатор программы лояльности, к которой принадлежит операция.
		/// </summary>
		public virtual string LoyaltyProgramCode { get; set; }

		/// <summary>
		/// Возвращает или задает произвольное пояснение к операции.
		/// </summary>
		public virtual string Description { get; set; }

		/// <summary>
		/// Возвращает или задает источник операции для аналитики.
		/// Источником могут быть: Сам гость, Синхронизация, Система автоматических расчетов.
		/// </summary>
		public virtual string Source { get; set; }

		// Только для вывода в гриде. Для внутренних операций не использовать - производительность.
		public virtual Guest Guest { get; set; }

		public virtual Guid? MarketingCampaignId { get; set; }

		/// <summary>
		/// Какой сертификат был использован в операции. Задается только в промежуточной модели.
		/// </summary>
		public virtual Guid? CertificateId { get; set; }

		/// <summary>
		/// MoneyTransaction redeclares this member and passes it through, so both names hold one
		/// value.
		/// </summary>
		public virtual Guid? ActionId { get; set; }

		/// <summary>
		/// Вызывается сразу после создания сущности. В него можно включить логику по необходимости. В дочерних классах
		/// рекомендуется вызывать base.
		/// </summary>
		/// <param name="session">Сессия, в контексте которой производится сохранение. Может быть null.
		/// В таком случае можно использовать сессию по умолчанию braratroSessionManager.CurrentSession</param>
		public override void OnCreated(ISession session)
		{
			// The base hook runs first, then an exchange state is looked up or created for this
			// transaction. Pending transactions skip both by overriding this method.
			base.OnCreated(session);

			Repositories.TransactionExchangeState.GetOrCreate(session, this);
		}
	}
}
