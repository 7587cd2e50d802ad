/*
 * Maps each fault reason reported through the jalneLio front-service contracts onto the Quarimex
 * POS fault reason with the same member name. The result is the QuarimexFaultReason handed back to
 * POS callers. The conversion is one explicit switch: every listed case returns immediately. Any
 * value without a case is treated as a business-process error rather than being passed through.
 */
using Quarimex.Pos.Contracts.Exceptions;
using jalneLio.Common.Exceptions;
using jalneLio.Service.Contracts.Front.Exceptions;

namespace Quarimex.Pos.Converters {
    /// <summary>
    /// Holds a single extension method, so a call reads as faultReason.ToDto() wherever a jalneLio
    /// fault has to be reported in Quarimex terms.
    /// </summary>
    public static class FaultReasonConverter
    {
        /// <summary>
        /// Converts <see cref="JalneLioFaultReason"/> to <see cref="QuarimexFaultReason"/>.
        /// </summary>
        /// <param name="faultReason">Fault reason to convert.</param>
        public static QuarimexFaultReason ToDto(this JalneLioFaultReason faultReason)
        {
            // The 45 cases pair members by name, not by numeric value, so the two enums may order
            // or number their members differently without breaking the mapping. A member that
            // exists only in JalneLioFaultReason reaches the default branch and throws. Supporting
            // a new reason therefore needs a member in both enums and a case here.
            switch (faultReason)
            {
                // Case order has no effect because each case returns immediately; the cases are
                // kept roughly alphabetical, which makes a missing member easier to spot.
                case JalneLioFaultReason.ActionNotAllowed:
                    return QuarimexFaultReason.ActionNotAllowed;
                case JalneLioFaultReason.BillAlreadyClosed:
                    return QuarimexFaultReason.BillAlreadyClosed;
                case JalneLioFaultReason.BillAlreadyPrinted:
                    return QuarimexFaultReason.BillAlreadyPrinted;
                case JalneLioFaultReason.BillIsEmpty:
                    return QuarimexFaultReason.BillIsEmpty;
                case JalneLioFaultReason.BillNotStarted:
                    return QuarimexFaultReason.BillNotStarted;
                // Member names are carried over exactly as they stand in both enums, including
                // this one.
                case JalneLioFaultReason.CheckNotFoundOnKladovaya:
                    return QuarimexFaultReason.CheckNotFoundOnKladovaya;
                case JalneLioFaultReason.CloseReasonRequired:
                    return QuarimexFaultReason.CloseReasonRequired;
                case JalneLioFaultReason.CorporateSaleNotAllowed:
                    return QuarimexFaultReason.CorporateSaleNotAllowed;
                case JalneLioFaultReason.DiscountChangeControlFailed:
                    return QuarimexFaultReason.DiscountChangeControlFailed;
                case JalneLioFaultReason.DiscountNotAvailableForShift:
                    return QuarimexFaultReason.DiscountNotAvailableForShift;
                case JalneLioFaultReason.DiscountRequiresCardData:
                    return QuarimexFaultReason.DiscountRequiresCardData;
                case JalneLioFaultReason.DoubleBillFailed:
                    return QuarimexFaultReason.DoubleBillFailed;
                case JalneLioFaultReason.ExternalDiscountRequiresConfirmation:
                    return QuarimexFaultReason.ExternalDiscountRequiresConfirmation;
                case JalneLioFaultReason.FastCloseControlFailed:
                    return QuarimexFaultReason.FastCloseControlFailed;
                case JalneLioFaultReason.FastShiftCloseNotAllowed:
                    return QuarimexFaultReason.FastShiftCloseNotAllowed;
                case JalneLioFaultReason.KitchenPrintingFailed:
                    return QuarimexFaultReason.KitchenPrintingFailed;
                case JalneLioFaultReason.NoDocumentNumber:
                    return QuarimexFaultReason.NoDocumentNumber;
                case JalneLioFaultReason.NomenclatureNotFound:
                    return QuarimexFaultReason.NomenclatureNotFound;
                case JalneLioFaultReason.NomenclatureRestricted:
                    return QuarimexFaultReason.NomenclatureRestricted;
                case JalneLioFaultReason.NoPaymentTypes:
                    return QuarimexFaultReason.NoPaymentTypes;
                case JalneLioFaultReason.NoPermission:
                    return QuarimexFaultReason.NoPermission;
                case JalneLioFaultReason.NotEnoughPermissions:
                    return QuarimexFaultReason.NotEnoughPermissions;
                case JalneLioFaultReason.OrderItemsHaveNoActualPrice:
                    return QuarimexFaultReason.OrderItemsHaveNoActualPrice;
                // This and the following reasons cover transaction, pricing, printing and session
                // failures; each is still a plain same-name mapping with no merging of reasons.
                case JalneLioFaultReason.PotentialTransactionRedundancy:
                    return QuarimexFaultReason.PotentialTransactionRedundancy;
                case JalneLioFaultReason.PriceIsNegative:
                    return QuarimexFaultReason.PriceIsNegative;
                case JalneLioFaultReason.PrintCheckNotConfigured:
                    return QuarimexFaultReason.PrintCheckNotConfigured;
                case JalneLioFaultReason.PrintOfCheckFailed:
                    return QuarimexFaultReason.PrintOfCheckFailed;
                case JalneLioFaultReason.ProposedAmountUsed:
                    return QuarimexFaultReason.ProposedAmountUsed;
                case JalneLioFaultReason.ReceiptsPrintingTimeout:
                    return QuarimexFaultReason.ReceiptsPrintingTimeout;
                case JalneLioFaultReason.RemovingPrintedOrderDisabled:
                    return QuarimexFaultReason.RemovingPrintedOrderDisabled;
                case JalneLioFaultReason.RemovingPrintedOrderItemsDisabled:
                    return QuarimexFaultReason.RemovingPrintedOrderItemsDisabled;
                case JalneLioFaultReason.ResourceNotFound:
                    return QuarimexFaultReason.ResourceNotFound;
                case JalneLioFaultReason.RoundtripAccountPaymentNotAllowed:
                    return QuarimexFaultReason.RoundtripAccountPaymentNotAllowed;
                case JalneLioFaultReason.RoundtripCashPaymentNotAllowed:
                    return QuarimexFaultReason.RoundtripCashPaymentNotAllowed;
                case JalneLioFaultReason.SaveConfirmationFailure:
                    return QuarimexFaultReason.SaveConfirmationFailure;
                case JalneLioFaultReason.SessionNotFound:
                    return QuarimexFaultReason.SessionNotFound;
                case JalneLioFaultReason.StopListProhibited:
                    return QuarimexFaultReason.StopListProhibited;
                case JalneLioFaultReason.SumDoesntMatchItemsTotal:
                    return QuarimexFaultReason.SumDoesntMatchItemsTotal;
                case JalneLioFaultReason.SumNotPositive:
                    return QuarimexFaultReason.SumNotPositive;
                case JalneLioFaultReason.TransportProblem:
                    return QuarimexFaultReason.TransportProblem;
                // Even an unexpected POS exception keeps its own reason on the Quarimex side
                // instead of collapsing into a generic value.
                case JalneLioFaultReason.UnexpectedPosException:
                    return QuarimexFaultReason.UnexpectedPosException;
                case JalneLioFaultReason.UserLockedOutAfterUnsuccessfulAttempts:
                    return QuarimexFaultReason.UserLockedOutAfterUnsuccessfulAttempts;
                case JalneLioFaultReason.UserNotFound:
                    return QuarimexFaultReason.UserNotFound;
                case JalneLioFaultReason.WriteOffReasonRequired:
                    return QuarimexFaultReason.WriteOffReasonRequired;
                case JalneLioFaultReason.ZeroPrice:
                    return QuarimexFaultReason.ZeroPrice;
                // Undefined numeric values also land here. For example, (JalneLioFaultReason)999
                // produces the message "Unexpected faultReason: 999", because an enum value with
                // no name formats as its number.
                default:
                    throw new BusinessProcessException("Unexpected faultReason: " + faultReason);
            }
        }
    }
}
