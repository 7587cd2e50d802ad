using System;

namespace Quarimex.Pos.Domain.BO.Monitoring
{
    /// <summary>
    /// Перечисление причин ошибки выполнения
    /// </summary>
    public enum QuarimexFaultReason
    {
	    /// <summary>
	    /// The explicit numbers identify fault reasons. Values 6 and 41–50 are absent, and existing
	    /// numbers must not be reused or changed.
	    /// </summary>
	    Unknown = 0,

	    /// <summary>
	    /// Marked obsolete without an error, so existing uses still compile.
	    /// </summary>
	    [Obsolete("This property is obsolete.", false)]
	    UserBlocked = 1,
	    NoPermissionForLegalEntity = 2,
	    NoExternalIdsLeft = 3,
	    TransactionAlreadyProcessed = 4,
	    TransactionAlreadyCancelled = 5,
	    /// <summary>
	    /// Value 6 is intentionally skipped in this numbering.
	    /// </summary>
	    NoBraratroOperatorPermission = 7,
	    JalneLioNotActivated = 8,
	    JalneLioBlockedBalanceTooLow = 9,

	    /// <summary>
	    /// Ошибка авторизации, для запросов у которых поля не указаны
	    /// </summary>
	    LoginOrPasswordNotSpecified = 10,

	    /// <summary>
	    /// Ошибка авторизации, для запросов у которых указаны неверные данные
	    /// </summary>
	    WrongLoginOrPassword = 11,
	    LoginReserved = 12,
	    PhoneReserved = 13,
	    PasswordChangeRequestExpired = 14,
	    WrongPasswordChangeRequestId = 15,
	    EitherOrganizationAndLegalEntityNotDefined = 16,
	    NewUserRegistrationRequestNotFound = 17,
	    NewUserRegistrationRequestPasswordNotMatch = 18,
	    CardTrackReserved = 19,
	    /// <summary>
	    /// Raised when an operation sum is not accepted.
	    /// </summary>
	    InvalidOperationSum = 20,

	    /// <summary>
	    /// Пользователь заказа и транзакции не совпадают
	    /// </summary>
	    WrongOrderUser = 21,
	    JalneLioOrderSumTooLow = 22,

	    /// <summary>
	    /// Что то пошло не так при генерации промо-кода. Нет свободных промо кодов для этого пользователя
	    /// </summary>
	    NoPromoCodesLeft = 23,
	    PromoCodeNotFound = 24,
	    WrongPromoCodeFormat = 25,
	    PromoCodeBelongsToAnotherUser = 26,
	    FreeProductsSumIsHigherThanOrderSum = 27,
	    PaymentSumIsHigherThanMaximum = 28,

	    /// <summary>
	    /// Превышено допустимое количество применений
	    /// </summary>
	    UsagesCountExceeded = 29,

        /// <summary>
        /// Слишком маленький баланс счета
        /// </summary>
        JalneLioBalanceTooLow = 30,

        /// <summary>
        /// Выдоваемые карты не привязаны ни к юзеру ни к гостю
        /// </summary>
        CardsIssueNotRelatedToUser = 31,

	    /// <summary>
	    /// The lookup failures are split by search key: phone, track or card number.
	    /// </summary>
	    UserNotFoundByPhone = 32,
	    UserNotFoundByTrack = 33,

	    /// <summary>
	    /// Недостаточно средств для выдачи карт
	    /// </summary>
	    UserBalanceLessThanCardIssueLevel = 34,
	    PromoCodeReservedForPosButOrderInfoIsNotYetReceived = 35,
	    UserNotFoundByCardNumber = 36,
	    UnbindUser = 37,

	    /// <summary>
	    /// Клиент не выполнил условия оплаты. Не хватает суммы из другого счетчика
	    /// </summary>
	    NotFulfilledTheTermsOfPaymentException = 38,
	    FailedChangePhone = 39,

	    /// <summary>
	    /// Найдено больше чем 1го клиента
	    /// </summary>
	    FoundMoreThanOneGuests = 40,

	    /// <summary>
	    /// Некорректные настройки питания для корпорации
	    /// </summary>
	    IncorrectCorporationNutritionSettings = 51,
	    /// <summary>
	    /// Numbering resumes at 51 after 40.
	    /// </summary>
	    PermissionDenied = 52,
	    UserNotFound = 53,

        /// <summary>
        /// Неверно указан купон/купоны в заказе
        /// </summary>
        CouponInvalid =54,

        /// <summary>
        /// Купон уже активирован
        /// </summary>
        CouponAlreadyActivated =55,

        /// <summary>
        /// Купон привязан к другому заказу, его нельзя использовать в текущем заказе
        /// </summary>
        CouponBoundToAnotherOrder =56,

        /// <summary>
        /// Купон удален
        /// </summary>
        CouponIsDeleted=57,

        /// <summary>
        /// Купон из заказа не найден
        /// </summary>
        CouponInOrderNotFound=58,

        /// <summary>
        /// Это ошибка у пользователя будет когда купон в заказе не указан, но на сервере при обработке заказа выяснит что ожидается передача купона
        /// </summary>
        ExpectedCouponWasNotProvided=59,

        /// <summary>
        /// Это ошибка у пользователя будет когда купон в заказе указан, но на сервере при обработке заказа выяснит что купон не ожидается
        /// </summary>
        UnexpectedCoupon=60,
    }
}
