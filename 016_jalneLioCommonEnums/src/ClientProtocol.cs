/*
 * Numbers the versions of the client protocol, from Basic at 1 up to V29CombosSorting at 29, each
 * name recording what that version changed.
 */
using System.Runtime.Serialization;

namespace jalneLio.Common.Enums
{
    /// <summary>
    /// The contract name is "clientProtocol", so serialized data refers to the type by that name
    /// rather than by the C# name.
    /// </summary>
    [DataContract(Name = "clientProtocol")]
    public enum ClientProtocol
    {
        /// <summary>
        /// Numbering starts at 1, so default(ClientProtocol), which is 0, matches no named member.
        /// </summary>
        [EnumMember]
        Basic = 1,
        [EnumMember]
        BasicV2 = 2,
        [EnumMember]
        V3LoyaltyOperationAmount = 3,
        [EnumMember]
        V4FreeProductSize = 4,
        [EnumMember]
        V5InternalDatabaseChanges = 5,
        [EnumMember]
        V6DeliveryReferrer = 6,
        [EnumMember]
        V7OptimalComboFunction = 7,
        [EnumMember]
        V8UpdateRequestHasEvreRiaDiscounts = 8,
        [EnumMember]
        V9UpdateRequestDynamicDiscounts = 9,
        [EnumMember]
        V10AddedWelcomeBonus = 10,
        [EnumMember]
        V11AddedWithdrawExchangeRate = 11,
        [EnumMember]
        V12AddedFrontMonitoring = 12,
        [EnumMember]
        V13AddedOrderTypeId = 13,
        [EnumMember]
        V14AddedCouponsAndTerminalIdAndTags = 14,
        [EnumMember]
        V15AddedExternalCombo = 15,
        [EnumMember]
        V16AddedSavingProgramsApi = 16,
        [EnumMember]
        V17AddedUseWcf = 17,
        [EnumMember]
        V18ManualConditionCashierScreenApplicability = 18,
        [EnumMember]
        V19UnbindAllCouponsFromOrder = 19,
        [EnumMember]
        V20ComboSizeAddedToOrderItem = 20,
        [EnumMember]
        V21ComboGroupAvailableInSizes = 21,
        [EnumMember]
        V22OrderTypeName = 22,
        [EnumMember]
        V23MultiCoupons = 23,
        [EnumMember]
        V24NewPosAuthMethod = 24,
        [EnumMember]
        V25SplitBillContracts = 25,
        /// <summary>
        /// V26RemovedUseWcf takes back what V17AddedUseWcf introduced; because versions compare by
        /// number, a check such as version &gt;= V17AddedUseWcf alone also matches V26 and later.
        /// </summary>
        [EnumMember]
        V26RemovedUseWcf = 26,
        [EnumMember]
        V27GetCombosInfo = 27,
        [EnumMember]
        V28ValidateCouponsAdded = 28,
        [EnumMember]
        V29CombosSorting = 29
    }
}
