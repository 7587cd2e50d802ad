/*
 * Bit flags naming which exchange states to reset; the values are powers of two so they combine,
 * and ExportedState with TransactionsState gives 5.
 */
using System;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data.AdminActions {
	[DataContract]
	[Flags]
	public enum ResetExchangeStateType : int {
		[EnumMember]
		None               = 0,
		[EnumMember]
		ExportedState      = 1,
		[EnumMember]
		ImportedState      = 2,
		[EnumMember]
		TransactionsState  = 4
	}
}
