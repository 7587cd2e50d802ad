/*
 * Fault reasons reported through QuarimexFaultEvent. Most members take implicit values, so
 * inserting a member in the middle renumbers every member after it.
 */
using System;


namespace Quarimex.Pos.Domain.BO.Monitoring
{
    public enum QuarimexFaultReason
    {
        Unknown = 0,
        
        /// <summary>
        /// Though obsolete, UserBlocked keeps value 1, and that keeps the numbering of the members
        /// after it.
        /// </summary>
        [Obsolete("This property is obsolete.")]
		UserBlocked,

        NoPermissionForLegalEntity,

        NoExternalIdsLeft,

        TransactionAlreadyProcessed,

        TransactionAlreadyCancelled,

        /// <summary>
        /// The explicit 7 leaves 6 unassigned; later members count on from here, so
        /// JalneLioNotActivated is 8.
        /// </summary>
        NoBraratroOperatorPermission = 7,

        JalneLioNotActivated,

        JalneLioBlockedBalanceTooLow,

        LoginOrPasswordNotSpecified,

        WrongLoginOrPassword,

        LoginReserved,

        PhoneReserved,

        PasswordChangeRequestExpired,

        WrongPasswordChangeRequestId,

        EitherOrganizationAndLegalEntityNotDefined,

        NewUserRegistrationRequestNotFound,

        NewUserRegistrationRequestPasswordNotMatch,

        CardTrackReserved,

        InvalidOperationSum,

        WrongOrderUser,

        /// <summary>
        /// Соблюдение условий приема оплаты (минимальной суммы приема заказа).
        /// </summary>
        JalneLioOrderSumTooLow,

        NoPromoCodesLeft,

        PromoCodeNotFound,

        WrongPromoCodeFormat,

        PromoCodeBelongsToAnotherUser,

        FreeProductsSumIsHigherThanOrderSum,

        PaymentSumIsHigherThanMaximum,

        UsagesCountExceeded,

        JalneLioBalanceTooLow,

        CardsIssueNotRelatedToUser,

        UserNotFoundByPhone,

        UserNotFoundByTrack,
        
        UserBalanceLessThanCardIssueLevel,

        PromoCodeReservedForPosButOrderInfoIsNotYetReceived,

        UserNotFoundByCardNumber,

        UnbindUser,

        NotFulfilledTheTermsOfPaymentException,

        FailedChangePhone,
        
        /// <summary>
        /// The last implicit member, value 40; the next member is set explicitly to 51, so 41 to 50
        /// are unused.
        /// </summary>
        FoundMoreThanOneGuests,

        /// <summary>
        /// Несоответствие корпоративных настроек текущему состоянию гостя и прин
        /// имаемых для него сертификатов или купонов.
        /// </summary>
        IncorrectCorporationNutritionSettings = 51,

        /// <summary>
        /// Запрет проведения операции.
        /// </summary>
        PermissionDenied = 52,

        UserNotFound = 53,

        CouponInvalid = 54,

        CouponAlreadyActivated = 55,

        CouponBoundToAnotherOrder = 56,
    }
}
