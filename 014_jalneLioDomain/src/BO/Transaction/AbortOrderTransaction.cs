using System.Diagnostics.CodeAnalysis;
using jalneLio.Common.Domain;
using jalneLio.Common.Enums;
using jalneLio.Domain.BO.JalneLioOperations;
using jalneLio.Domain.DAL.Counter;
using JetBrains.Annotations;

// ReSharper disable once CheckNamespace
namespace jalneLio.Domain.BO.Transaction
{
	/// <summary>
	/// Транзакция об отмене всех оплат и бонусных начислений в заказе.
	/// Пакетная транзакция (в случае обычного заказа, еще и общая), добавлять что-нибудь  
	/// каждый раз, когда заказ модифицируется, в конец списка SubTransactions нельзя!
	/// </summary>
	public class AbortOrderTransaction : MoneyTransaction, IAffectCountersTransactionInfo
	{
		[UsedImplicitly]
		protected AbortOrderTransaction()
		{

		}

		public override TransactionType TransactionType => TransactionType.AbortOrder;

		[CompanyExportIgnore]
		System.Guid? IAffectCountersTransactionInfo.WalletId => null;

		[CompanyExportIgnore]
		int? IAffectCountersTransactionInfo.Count => null;

		public override JalneLioOrder Order { get; set; }
	}
}
