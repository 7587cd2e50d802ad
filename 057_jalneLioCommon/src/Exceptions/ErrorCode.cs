/*
 * Error codes and log levels for API errors. The obsolete ErrorCode struct holds only string
 * constants and no instance state. Most codes are digit strings grouped by range: general and
 * order codes are in the 100s, request-validation and lookup codes in the 200s, order and payment
 * conflicts in the 300s and 400s, hashing and image format at 555 and 601, infrastructure at 701
 * to 706, POS sync at 801, and a catch-all at 9999. Each value in the struct is different.
 */
using System;

namespace jalneLio.Common.Exceptions
{
    /// <summary>
    /// Default is the zero value, so an unset field or default(ApiExceptionLogLevel) is Default.
    /// Warn and Error get 1 and 2 from their order, so reordering the members changes stored or
    /// compared numbers.
    /// </summary>
    public enum ApiExceptionLogLevel
    {
        Default,
        Warn,
        Error
    }  
    
    /// <summary>
    /// Any use of these constants raises an obsolete compiler warning that points to ErrorCodes.
    /// Because they are const, their values are copied into calling assemblies when those are
    /// compiled.
    /// </summary>
    [Obsolete("Коды ошибок перенесены в jalneLio.Common.Exceptions.ErrorCodes")]
    public struct ErrorCode
    {
        /// <summary>
        /// The member name repeats the code, so E100Common is the string "100" and not a number,
        /// and it compares as text.
        /// </summary>
        public const string E100Common = "100";
        public const string EIllegalDeliveryStatus = "101";
        public const string ECustomerNameIsEmpty = "103";
        public const string EProductNotFoundOrInactive = "104";

        /// <summary>Заказ не найден</summary>
        public const string EOrderNotFound = "110";

        public const string EConceptionNotFound = "113";
        public const string EOrderDuplicateId = "117";
        public const string ECantFindTerminalById = "118";
        public const string ETerminalUnregisteredOrDeleted = "119";
        public const string EInvalidPhone = "120";
        public const string EModifierNotUnique = "121";
        public const string EProductCanBuyFromCashdesk = "122";
        public const string EDeliveryOpinionMarkInvalid = "123";
        public const string EWrongDeliveryStatusForOpinion = "124";
        public const string EOpinionCommentTooLong = "125";
        public const string ESurveyItemNotFound = "126";
        public const string EPaymentTypeCanNotBeUsedAsExternal = "127";
        public const string EAddressNotFound = "128";
        public const string EHomeNotFound = "129";

        public const string EJalnelioPaymentAdditionalDataCanNotBeParsed = "130";
        public const string EJalnelioPaymentExternalIdNotFound = "131";
        public const string EJalnelioPaymentSumLessThanMarketingDiscount = "132";

        public const string EDiscountCardTypeNotFound = "133";
        public const string EDiscountCardTypeModeForbidden = "134";

        public const string EMidarexPaymentAdditionalDataCanNotBeParsed = "135";
        public const string EMidarexPaymentExternalIdNotFound = "136";
        public const string EMidarexPaymentSumLessThanMarketingDiscount = "137";
        public const string EMidarexPaymentCanNotCreateCustomData = "138";

        public const string ECourierIdDoesNotExist = "140";
        public const string ECourierDoesNotOwnOrder = "141";
        public const string EWrongDeliveryStatus = "142";
        public const string ECanNotAssignCourierToOrder = "143";

        public const string EActualDeliveryTimeDoesNotSpecifiedForDeliveryOrder = "144";
        public const string EActualDeliveryTimeSpecifiedForUndeliveredOrder = "145";

        public const string EUserNotFoundByExternalPassword = "150";
        public const string EUserNotFoundById = "151";

        public const string EMidarex1PaymentAdditionalDataCanNotBeParsed = "160";
        public const string EMidarex1PaymentCredentialNotFound = "161";
        public const string EMidarex1PaymentSearchScopeNotFound = "162";

        public const string EOrderComboDuplicateId = "163";
        public const string EOrderInvalidReferenceToCombo = "164";
        public const string EOrderInvalidCombo = "165";

        public const string EPaymentItemSumLessOrEqualThanZero = "166";

        public const string EOrderTypeNotFound = "170";

        public const string EOrderServiceTypeDoesNotMatchSelfServiceMode = "171";

        public const string EUserByEmailNotFound = "172";
        public const string EMoreThanOneUserByEmail = "173";

        public const string EOrderCustomerNull = "180";

        /// <summary>
        /// From here on, most names carry their code as a prefix, such as E207IncorrectPhone for
        /// "207".
        /// </summary>
        public const string E207IncorrectPhone = "207";

        public const string E208IncorrectCulture = "208";

        public const string E209IncorrectPassword = "209";
        public const string E210IncorrectUserToken = "210";
        public const string E211ExceededTheNumberOfAttempts = "211";

        public const string E212RmsNotSupportedSpecificProtocol = "212";

        public const string E213OrganizationNotFoundOrApiUserHaveNotAccessRights = "213";
        public const string E214OrganizationNotFoundByExternalPin = "214";
        public const string E215OrganizationNotFoundByCrmId = "215";
        public const string E216WrongUserNameOrPassword = "216";
        public const string E217InvalidFormatForGuid = "217";
        public const string E218EntityAlreadyExists = "218";
        public const string E219EntityIsNotFound = "219";

        public const string E301OrderWithExternalIdAlreadyExists = "301";
        public const string E302OrderWithoutBindedUser = "302";

        public const string E303AlreadyPaid = "303";

        public const string E401CardBelongsToAnotherUser = "401";

        public const string E555InvalidHash = "555";

        public const string E601UnsupportedImageFormat = "601";

        /// <summary>
        /// The value is the word itself and not a number. InvalidHash and E555InvalidHash are
        /// different codes, "InvalidHash" and "555", so a check against one will not match the
        /// other.
        /// </summary>
        public const string InvalidHash = "InvalidHash";

        public const string GeneralException = "GeneralException";

        /// <summary>
        /// The 700 range covers RabbitMQ, database and other infrastructure failures.
        /// </summary>
        public const string E701RabbitMqQueueNotFound = "701";

        public const string E702RabbitMqTimeout = "702";

        public const string E703Database = "703";

        public const string E704UnknownNre = "704";

        public const string E705RabbitMqCommon = "705";

        public const string E706TemporaryDisabled = "706";

        public const string E801PosSyncFailure = "801";

        /// <summary>
        /// "9999" is the catch-all code, well above every other numeric code.
        /// </summary>
        public const string Unknown = "9999";
    }
}
