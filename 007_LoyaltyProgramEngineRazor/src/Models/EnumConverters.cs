/*
 * Extension methods that translate the engine's Context enums into the matching Razor model enums,
 * one switch per enum, mapping case for case by member name. Values with no counterpart throw
 * rather than fall back to a default: an ArgumentOutOfRangeException for AuthType, and an
 * InvalidEnumArgumentException carrying the numeric value for the others.
 */
using LoyaltyProgramEngine.Razor.Models.Data;

namespace LoyaltyProgramEngine.Razor.Models
{
	public static class EnumConverters
	{
		/// <summary>
		/// Four members map across; any other value, such as an integer cast to the enum, reaches
		/// the default branch and throws.
		/// </summary>
		public static AuthType Convert(this Context.AuthType authType)
		{
			switch(authType) {
				case Context.AuthType.None:
					return AuthType.None;
				case Context.AuthType.CardTrack:
					return AuthType.CardTrack;
				case Context.AuthType.CardNumber:
					return AuthType.CardNumber;
				case Context.AuthType.Phone:
					return AuthType.Phone;
				default:
				    throw new System.ArgumentOutOfRangeException($"Unexpected authType: {authType}");
			}
		}

		public static OrderItemType Convert(this Context.OrderItem.OrderItemType orderItemType)
		{
			switch(orderItemType) {
			case Context.OrderItem.OrderItemType.ProductItem:
				return OrderItemType.ProductItem;
			case Context.OrderItem.OrderItemType.CompoundComponent:
				return OrderItemType.CompoundComponent;
			case Context.OrderItem.OrderItemType.Modifier:
				return OrderItemType.Modifier;
			case Context.OrderItem.OrderItemType.CommonModifier:
				return OrderItemType.CommonModifier;
			default:
				// The exception reports the parameter name, the raw integer and the source enum
				// type, so an undefined value such as (OrderItemType)7 shows up as 7.
				throw new System.ComponentModel.InvalidEnumArgumentException(nameof(orderItemType), (int)orderItemType, typeof(Context.OrderItem.OrderItemType));
		}
	}

		public static DeliveryType Convert(this Context.DeliveryType deliveryType)
		{
			switch(deliveryType) {
				case Context.DeliveryType.Delivery:
					return DeliveryType.Delivery;
				case Context.DeliveryType.SelfPickup:
					return DeliveryType.SelfPickup;
				default:
					throw new System.ComponentModel.InvalidEnumArgumentException(nameof(deliveryType), (int)deliveryType, typeof(Context.DeliveryType));
			}
		}

		public static ChequeGenerationMode Convert(this Context.ChequeGenerationMode chequeGenerationMode)
		{
			switch(chequeGenerationMode) {
				case Context.ChequeGenerationMode.None:
					// None is a defined source value but has no target, so converting it throws
					// NotSupportedException instead of mapping.
					throw new System.NotSupportedException();
				case Context.ChequeGenerationMode.Bill:
					return ChequeGenerationMode.Bill;
				case Context.ChequeGenerationMode.CashRegister:
					return ChequeGenerationMode.CashRegister;
				case Context.ChequeGenerationMode.DeliveryBill:
					return ChequeGenerationMode.DeliveryBill;
				default:
					throw new System.ComponentModel.InvalidEnumArgumentException(nameof(chequeGenerationMode), (int)chequeGenerationMode, typeof(Context.ChequeGenerationMode));
			}
		}
	}
}
