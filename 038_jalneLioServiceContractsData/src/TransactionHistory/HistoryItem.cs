/*
 * One transaction history entry: its type, a description format with parameters, a time and a
 * place.
 */
using System;

namespace jalneLio.Service.Contracts.Data.TransactionHistory
{
	public sealed class HistoryItem : ITransactionInfo
	{
		public Type TransactionType { get; set; }

		public string DescriptionFormat { get; set; }

		public HistoryParam[] DescriptionParams { get; set; }

		public DateTime OperationTime { get; set; }

		public string Place { get; set; }
	}
}
