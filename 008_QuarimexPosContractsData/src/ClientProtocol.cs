namespace Quarimex.Pos.Contracts.Data
{
	/// <summary>
	/// Protocol version of the till; the same names and values as the domain and server enums,
	/// which ClientProtocolConverter maps by name and value.
	/// </summary>
	public enum ClientProtocol
	{
		// No protocol given by the client.
		Unknown = 0,
		Basic = 1,
		BasicV2 = 2,
		V3LoyaltyOperationAmount = 3,
		V4FreeProductSize = 4,
		V5InternalDatabaseChanges = 5,
		V6DeliveryReferrer = 6,
		V7OptimalComboFunction = 7,
		V8UpdateRequestHasEvreRiaDiscounts = 8,
		V9UpdateRequestDynamicDiscounts = 9,
		V10AddedWelcomeBonus = 10,
		V11AddedWithdrawExchangeRate = 11,
		V12AddedFrontMonitoring = 12,
		V13AddedOrderTypeId = 13,
		V14AddedCouponsAndTerminalIdAndTags = 14,
		V15AddedExternalCombo = 15,
		V16AddedSavingProgramsApi = 16,
		V17AddedUseWcf = 17,
		V18ManualConditionCashierScreenApplicability = 18,
		V19UnbindAllCouponsFromOrder = 19,
		V20ComboSizeAddedToOrderItem = 20,
		V21ComboGroupAvailableInSizes = 21,
		V22OrderTypeName = 22,
		V23MultiCoupons = 23,
		V24NewPosAuthMethod = 24,
		V25SplitBillContracts = 25,
		V26RemovedUseWcf = 26,
		V27GetCombosInfo = 27,
		V28ValidateCouponsAdded = 28,
		V29CombosSorting = 29
	}
}
