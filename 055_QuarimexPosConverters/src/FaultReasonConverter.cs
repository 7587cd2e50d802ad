/*
 * Translates a fault reason from the JalneLio service contract into the QuarimexFaultReason used
 * by the POS contracts. The switch pairs each listed JalneLio member with the Quarimex member of
 * the same name. The result therefore depends on member names, not numeric values, and the two
 * enums need not share numbering. Any value without a case, including a number cast to the enum
 * that names no member, reaches the default branch and throws instead of returning a fallback
 * reason.
 */
namespace Quarimex.Pos.Converters
{
	using System;
	using Pos.Contracts.Data;
	using Pos.Contracts.Exceptions;
	using jalneLio.Service.Contracts.Front.Exceptions;
	using jalneLio.Common.Exceptions;
	using BusinessProcessException = jalneLio.Common.Exceptions.BusinessProcessException;

    /// <summary>
    /// Converters for fault reasons.
    /// </summary>
    public static class FaultReasonConverter
    {
        /// <summary>
        /// Convert from jalneLio.Service.Contracts.Front.Exceptions.JalneLioFaultReason to Quarimex.Pos.Contracts.Exceptions.QuarimexFaultReason.
        /// </summary>
        /// <param name="faultReason">Fault reason.</param>
        /// <returns>Quarimex.Pos.Contracts.Exceptions.QuarimexFaultReason.</returns>
        public static QuarimexFaultReason ToDto(this JalneLioFaultReason faultReason)
        {
            // The switch has no fallback reason. Adding a member to JalneLioFaultReason without
            // adding a case here still compiles, but converting that member then throws at run
            // time.
            switch (faultReason)
            {
                // The braces around each return only form a block. The unbraced cases near the end
                // of the switch behave exactly the same.
                case JalneLioFaultReason.DiscountsNonConformityOfGroupsDish:
                {
                    return QuarimexFaultReason.DiscountsNonConformityOfGroupsDish;
                }
                case JalneLioFaultReason.DiscountsNonConformityOfGroupsOrder:
                {
                    return QuarimexFaultReason.DiscountsNonConformityOfGroupsOrder;
                }
                case JalneLioFaultReason.DiscountsNonConformityOfGroupsOrderItem:
                {
                    return QuarimexFaultReason.DiscountsNonConformityOfGroupsOrderItem;
                }
                case JalneLioFaultReason.DiscountsNonConformityOfProducts:
                {
                    return QuarimexFaultReason.DiscountsNonConformityOfProducts;
                }
                case JalneLioFaultReason.DiscountsReferencesDishesBoth:
                {
                    return QuarimexFaultReason.DiscountsReferencesDishesBoth;
                }
                case JalneLioFaultReason.DiscountsReferencesOrderBoth:
                {
                    return QuarimexFaultReason.DiscountsReferencesOrderBoth;
                }
                case JalneLioFaultReason.DiscountsReferencesOrderItemBoth:
                {
                    return QuarimexFaultReason.DiscountsReferencesOrderItemBoth;
                }
                // Case order has no effect on the result, because C# rejects two case labels with
                // the same constant, so at most one branch can match a given value.
                case JalneLioFaultReason.Defect:
                {
                    return QuarimexFaultReason.Defect;
                }
                case JalneLioFaultReason.PaymentMethodError:
                {
                    return QuarimexFaultReason.PaymentMethodError;
                }
                case JalneLioFaultReason.TaxNotFoundInCategory:
                {
                    return QuarimexFaultReason.TaxNotFoundInCategory;
                }
                case JalneLioFaultReason.NonZeroVat:
                {
                    return QuarimexFaultReason.NonZeroVat;
                }
                // SessionDoesNotExist maps here and UnableToOpenTheSession maps further down, each
                // to its own member, so callers can still tell the two session faults apart.
                case JalneLioFaultReason.SessionDoesNotExist:
                {
                    return QuarimexFaultReason.SessionDoesNotExist;
                }
                case JalneLioFaultReason.NonExistedCustomMenu:
                {
                    return QuarimexFaultReason.NonExistedCustomMenu;
                }
                // GuestCardExpired and GuestCardInactive stay separate Quarimex members rather
                // than being merged into one card fault.
                case JalneLioFaultReason.GuestCardExpired:
                {
                    return QuarimexFaultReason.GuestCardExpired;
                }
                case JalneLioFaultReason.GuestCardInactive:
                {
                    return QuarimexFaultReason.GuestCardInactive;
                }
                case JalneLioFaultReason.TheCardIsAlreadyAttachedToGuest:
                {
                    return QuarimexFaultReason.TheCardIsAlreadyAttachedToGuest;
                }
                // The three POS terminal reasons (not assigned, not found and duplicate found)
                // each keep their own Quarimex member.
                case JalneLioFaultReason.PosTerminalNotAssigned:
                {
                    return QuarimexFaultReason.PosTerminalNotAssigned;
                }
                case JalneLioFaultReason.ProductWithNonIntegerQuantity:
                {
                    return QuarimexFaultReason.ProductWithNonIntegerQuantity;
                }
                case JalneLioFaultReason.PosTerminalNotFound:
                {
                    return QuarimexFaultReason.PosTerminalNotFound;
                }
                case JalneLioFaultReason.PosTerminalDuplicateFound:
                {
                    return QuarimexFaultReason.PosTerminalDuplicateFound;
                }
                // DiscountWrongValue, DiscountNonPositiveValue and DiscountDisabled stay distinct,
                // so a caller can still tell these discount faults apart after conversion.
                case JalneLioFaultReason.DiscountWrongValue:
                {
                    return QuarimexFaultReason.DiscountWrongValue;
                }
                case JalneLioFaultReason.DiscountNonPositiveValue:
                {
                    return QuarimexFaultReason.DiscountNonPositiveValue;
                }
                case JalneLioFaultReason.DiscountDisabled:
                {
                    return QuarimexFaultReason.DiscountDisabled;
                }
                case JalneLioFaultReason.ExpiredPromotionDiscountCard:
                {
                    return QuarimexFaultReason.ExpiredPromotionDiscountCard;
                }
                case JalneLioFaultReason.OrderTableInvalid:
                {
                    return QuarimexFaultReason.OrderTableInvalid;
                }
                // The NonExisted reasons for dish, table, category, group, reason, currency and
                // custom menu are each mapped one to one, wherever they sit in the list.
                case JalneLioFaultReason.NonExistedDish:
                {
                    return QuarimexFaultReason.NonExistedDish;
                }
                case JalneLioFaultReason.NonExistedTable:
                {
                    return QuarimexFaultReason.NonExistedTable;
                }
                case JalneLioFaultReason.NonExistedCategory:
                {
                    return QuarimexFaultReason.NonExistedCategory;
                }
                // EmptyOrderItems and NullOrEmptyCashier pass through by name. Both the empty case
                // and the null case stay a single reason on each side.
                case JalneLioFaultReason.EmptyOrderItems:
                {
                    return QuarimexFaultReason.EmptyOrderItems;
                }
                case JalneLioFaultReason.NullOrEmptyCashier:
                {
                    return QuarimexFaultReason.NullOrEmptyCashier;
                }
                case JalneLioFaultReason.ConfigurationError:
                {
                    return QuarimexFaultReason.ConfigurationError;
                }
                case JalneLioFaultReason.NonExistedGroup:
                {
                    return QuarimexFaultReason.NonExistedGroup;
                }
                case JalneLioFaultReason.MoreThanOneDiscountApplicable:
                {
                    return QuarimexFaultReason.MoreThanOneDiscountApplicable;
                }
                case JalneLioFaultReason.NonExistedReason:
                {
                    return QuarimexFaultReason.NonExistedReason;
                }
                case JalneLioFaultReason.NonExistedCurrency:
                {
                    return QuarimexFaultReason.NonExistedCurrency;
                }
                // InvalidCoupon, CouponAlreadyActivated and NonUniqueCoupon remain three separate
                // reasons after conversion.
                case JalneLioFaultReason.InvalidCoupon:
                {
                    return QuarimexFaultReason.InvalidCoupon;
                }
                case JalneLioFaultReason.CouponAlreadyActivated:
                {
                    return QuarimexFaultReason.CouponAlreadyActivated;
                }
                case JalneLioFaultReason.NonUniqueCoupon:
                {
                    return QuarimexFaultReason.NonUniqueCoupon;
                }
                // The loyalty program reasons, including the two duplicate cases for data
                // namespaces and data keys, map one to one.
                case JalneLioFaultReason.LoyaltyProgramNotFound:
                {
                    return QuarimexFaultReason.LoyaltyProgramNotFound;
                }
                case JalneLioFaultReason.LoyaltyProgramDataNamespacesAreDuplicated:
                {
                    return QuarimexFaultReason.LoyaltyProgramDataNamespacesAreDuplicated;
                }
                case JalneLioFaultReason.LoyaltyProgramDataKeyAreDuplicated:
                {
                    return QuarimexFaultReason.LoyaltyProgramDataKeyAreDuplicated;
                }
                case JalneLioFaultReason.SettingsForGetSumBonusNotFound:
                {
                    return QuarimexFaultReason.SettingsForGetSumBonusNotFound;
                }
                case JalneLioFaultReason.UnableToOpenTheSession:
                {
                    return QuarimexFaultReason.UnableToOpenTheSession;
                }
                case JalneLioFaultReason.GuestByCardNotAttachedToRestaurant:
                {
                    return QuarimexFaultReason.GuestByCardNotAttachedToRestaurant;
                }
                // This is the last braced case. Its value is passed through by name like the ones
                // above it.
                case JalneLioFaultReason.DiscountByMagnetCardPercentIsZeroOrLess:
                {
                    return QuarimexFaultReason.DiscountByMagnetCardPercentIsZeroOrLess;
                }
                // Reasons the POS raises itself (guest not found, AuthorizeInternal, UnbindGuestFromOrderInternal).
                case JalneLioFaultReason.ItemWasUpdatedBeforeThisTransaction:
                    // ItemWasUpdatedBeforeThisTransaction keeps its own member, so it stays
                    // separate from OrderAlreadyClosed and OrderNotFound below.
                    return QuarimexFaultReason.ItemWasUpdatedBeforeThisTransaction;
                case JalneLioFaultReason.OrderAlreadyClosed:
                    return QuarimexFaultReason.OrderAlreadyClosed;
                case JalneLioFaultReason.OrderNotFound:
                    return QuarimexFaultReason.OrderNotFound;
                // Reached for any JalneLio member without a case above, and for any undefined
                // numeric value cast to the enum.
                default:
                {
                    // Enum ToString gives the member name, or the bare number for an undefined
                    // value, so a value of 99 with no member produces the message "Unexpected
                    // faultReason: 99". The using alias at the top makes this the
                    // jalneLio.Common.Exceptions type.
                    throw new BusinessProcessException("Unexpected faultReason: " + faultReason.ToString());
                }
            }
        }
    }
}
