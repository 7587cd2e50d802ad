#nullable enable
using System;
using System.ComponentModel.DataAnnotations.Schema;
using jalneLio.Common.Domain;
using jalneLio.Common.Enums;

namespace jalneLio.Domain.BO.Transaction
{
	/// <summary>
	/// A money transaction tied to one wallet and guest. It also carries notification settings that
	/// are only used while the transaction is processed.
	/// </summary>
	public abstract class MoneyWalletTransaction : MoneyTransaction
	{
		/// <summary>
		/// Required by NH
		/// </summary>
		protected MoneyWalletTransaction()
			: base() { }


		/// <summary>
		/// This reads uw.Wallet.Id and uw.SpecificLoginInfo, so both must be set.
		/// </summary>
		protected MoneyWalletTransaction(UserWallet uw, decimal sum, decimal balanceBefore, DateTimeOffset? createdOn, Guid? terminalGroupId)
			: this(uw.SpecificLoginInfo, uw.Wallet.Id, sum, balanceBefore, createdOn, terminalGroupId) { }

		/// <summary>
		/// The company is taken from the guest, so the guest must not be null.
		/// </summary>
		protected MoneyWalletTransaction(SpecificLoginInfo sli, Guid walletId, decimal sum, decimal? balanceBefore, DateTimeOffset? createdOn, Guid? terminalGroupId)
			: base(sli.Company, sum, terminalGroupId, createdOn)
		{
			SpecificLoginInfo = sli;
			WalletId = walletId;
			// This is nullable because cancellations may pass null when the prior balance is not
			// known.
			BalanceBefore = balanceBefore;
		}

		public virtual Guid WalletId { get; protected set; }

		///<summary>
		/// если TRUE - значит при обработке данной транзакции персону нужно оповестить по Email (текст готовый присылается DA_WebApi)
		/// если FALSE - значит при обработке данной транзакции персону НЕ нужно оповещать никаким способом
		///</summary>
		public virtual WalletNotificationType WalletNotificationType { get; set; }

		// Не сохранять эти данные в базе сервера.
		[CompanyExportIgnore]
		public virtual string WalletNotificationText { get; set; }

		// Не сохранять эти данные в базе сервера.
		/// <summary>
		/// Send Push.
		/// Если TRUE - значить при обработке данного события в DAL.Wallet.TransactionDAO.Save
		/// я разошлю Push с текстом из PushText
		/// для конкретного PushEndpointId
		/// </summary>
		[CompanyExportIgnore]
		public virtual bool SendCustomPush { get; set; }
		
		// Не сохранять эти данные в базе сервера.
		/// <summary>
		/// Send Push.
		/// Пуш текст сообщения
		/// </summary>
		[CompanyExportIgnore]
		public virtual string? PushText { get; set; }
		
		// Не сохранять эти данные в базе сервера.
		/// <summary>
		/// Send Push.
		/// Конкретное устройство для отправки сообщения
		/// </summary>
		[CompanyExportIgnore]
		public virtual Guid? PushEndpointId { get; set; }

		/// <summary>
		/// Only WalletId is set by the constructors. This navigation property is filled when the
		/// transaction is loaded from storage.
		/// </summary>
		[CompanyExportDbColumnName("Wallet")]
		public virtual Wallet Wallet { get; protected set; }
		
		/// <summary>
		/// Сумма в кошельке ДО проведения операции, созданной на базе данной транзакции. 
		/// </summary>
		public virtual decimal? BalanceBefore { get; set; }

		public override string ToString()
		{
			return $"WalletId : {WalletId} WalletNotificationType: {WalletNotificationType} SendCustomPush : {SendCustomPush} PushEndpointId: {PushEndpointId} BalanceBefore: {BalanceBefore}";
		}
	}
}
