/*
 * Mutable transaction history record holding a System.Type, a description format with HistoryParam
 * arguments, a place and an operation time.
 */
using System;

namespace jalneLio.Service.Contracts.Data.TransactionHistory {
	public interface ITransactionInfo {
		Type TransactionType { get; set; }
		string DescriptionFormat { get; set; }
		HistoryParam[] DescriptionParams { get; set; }
		string Place { get; set; }
		DateTime OperationTime { get; set; }
	}
}
