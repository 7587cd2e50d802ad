using jalneLio.Common.Enums.Attributes;
using System.Net;

namespace jalneLio.Common.Enums
{
    /// <summary>
    /// Members have no explicit values, so each code is its declaration position starting at 0;
    /// inserting or reordering members changes the numbers of those after it.
    /// </summary>
    [ErrorCodesContainer("Transport")]
    public enum TransportError
    {
        /// <summary>
        /// Неизвестная ошибка
        /// </summary>
        [ErrorCodeDescription("Unknown transport error", HttpStatusCode.InternalServerError)]
        UnknownError,

        /// <summary>
        /// Код ошибки: Некорректный номер покупателя, пользователь с указанным телефонным номером не был найден в braratro.Transport
        /// </summary>
        [ErrorCodeDescription("No customer with provided phone was found")]
        WrongCustomerNumber,

        /// <summary>
        /// Код ошибки: Некорректный код карты, пользователь с указанной картой не был найден в braratro.Transport
        /// </summary>
        [ErrorCodeDescription("No customer with provided card track was found")]
        WrongCarTrack,

        /// <summary>
        /// Код ошибки: Некорректный номер карты, пользователь с указанной картой не был найден в braratro.Transport
        /// </summary>
        [ErrorCodeDescription("No customer with provided card number was found")]
        WrongCardNumber,

        /// <summary>
        /// Код ошибки: Данные запроса не могли быть прочитаны
        /// </summary>
        [ErrorCodeDescription("Request couldn't be parsed")]
        RequestParsingError,

        /// <summary>
        /// Код ошибки: Некорректный идентификатор размера, размер с указанным идентификатором не найден в номенклатуре
        /// </summary>
        [ErrorCodeDescription("Size with provided id was not found")]
        WrongSizeId,

        /// <summary>
        /// Код ошибки: Некорректный идентификатор продукта, продукт с указанным идентификатором не найден в номенклатуре
        /// </summary>
        [ErrorCodeDescription("Product with provided id was not found")]
        WrongProductId,

        /// <summary>
        /// Код ошибки: Некорректный токен доступа, пользователь не предоставил токен доступа в запросе
        /// </summary>
        [ErrorCodeDescription("No access token provided", HttpStatusCode.Unauthorized, true)]
        NoToken,

        /// <summary>
        /// Код ошибки: Некорректный токен доступа, пользователь предоставил неправильный токен
        /// </summary>
        [ErrorCodeDescription("Provided access token is incorrect", HttpStatusCode.Unauthorized, true)]
        IncorrectToken,

        /// <summary>
        /// Код ошибки: Компания с указанным идентификатором не найдена
        /// </summary>
        [ErrorCodeDescription("Organization with provided crmId was not found")]
        WrongCrmId,

        /// <summary>
        /// Код ошибки: Сервис номенклатуры Transport - недоступен
        /// </summary>
        [ErrorCodeDescription("Transport nomenclature service is unavailable", HttpStatusCode.BadGateway)]
        TransportServiceUnavailable,

        /// <summary>
        /// Код ошибки: Терминал с указанным идентификатором не найден
        /// </summary>
        [ErrorCodeDescription("Terminal with provided id was not found")]
        WrongTerminalId,

        /// <summary>
        /// Код ошибки: Тип заказа с указанным идентификатором не найден
        /// </summary>
        [ErrorCodeDescription("Order type with provided id was not found")]
        WrongOrderTypeId,

        /// <summary>
        /// Код ошибки: Маркетинговый источник с указанным идентификатором не найден
        /// </summary>
        [ErrorCodeDescription("Marketing source with provided id was not found")]
        WrongMarketingSourceId,

        /// <summary>
        /// Код ошибки: Покупатель по email не был найден
        /// </summary>
        [ErrorCodeDescription("No customer with email was found")]
        WrongEmail,

        /// <summary>
        /// Код ошибки: Найдено множество покупателей с одинаковыми данными. Нужно идентифицировать покупателя любым другим способом.
        /// </summary>
        [ErrorCodeDescription("Many customers was found")]
        AmbiguousCustomer,

        /// <summary>
        /// Код ошибки: Покупатель с указанным идентификатором не найден.
        /// </summary>
        [ErrorCodeDescription("No customer with provided id was found")]
        WrongCustomerId,

        /// <summary>
        /// Код ошибки: Указанная сумма для холда должна быть положительной.
        /// </summary>
        [ErrorCodeDescription("Sum for hold must be positive.")]
        WrongHoldSum,
    }
}
