using jalneLio.Common.Enums.Attributes;
using System.Net;

namespace jalneLio.Common.Exceptions
{
    #region ПРИМЕЧАНИЕ
    // Коды ошибок разбиты на серии по сотне (устарелое: группы: 1xx, 2xx, 3xx..., десятки) - при добавлении новых кодов ошибок старайтесь добиться этого принципа.
    // У каждой серии свой префикс-контейнер по которому можно группировать ошибки на клиенте (ошибки с рассылками по группе).
    #endregion ПРИМЕЧАНИЕ

    /// <summary>
    /// Коды ошибок.
    /// </summary>
    public enum ErrorCodes : int
    {
        // "Доставка" до 99
        /// <summary>Транспортный слой недоступен.</summary>
        [ErrorCodesContainer("Transport"), ErrorCodeDescription("Transport nomenclature service is unavailable", HttpStatusCode.BadGateway)]
        TransportServiceUnavailable = 1,

        // "Не критерично" 101 - 199
        /// <summary>Ошибки валидации мобильной доставки.</summary>
        [ErrorCodesContainer("Validation"), ErrorCodeDescription("Mobile delivery validation error", HttpStatusCode.BadRequest)]
        MobileDeliveryValidationError = 101,

        /// <summary>Ошибки валидации клиента.</summary>
        [ErrorCodesContainer("Validation"), ErrorCodeDescription("Customer validation error", HttpStatusCode.BadRequest)]
        CustomerValidationError = 102,

        /// <summary>Ошибки валидации заказа на доставку.</summary>
        [ErrorCodesContainer("Validation"), ErrorCodeDescription("Delivery order validation error", HttpStatusCode.BadRequest)]
        DeliveryOrderValidationError = 103,

        /// <summary>Неверное значение таймаута.</summary>
        [ErrorCodesContainer("Validation"), ErrorCodeDescription("Timeout validation error", HttpStatusCode.BadRequest)]
        TimeoutValidationError = 104,

        /// <summary>Неверное значение GUID.</summary>
        [ErrorCodesContainer("Validation"), ErrorCodeDescription("GUID validation error", HttpStatusCode.BadRequest)]
        GuidValidationError = 105,

        /// <summary>Неверный телефон.</summary>
        [ErrorCodesContainer("Validation"), ErrorCodeDescription("Incorrect phone", HttpStatusCode.BadRequest)]
        IncorrectPhone = 106,

        /// <summary>Неверное значение культуры.</summary>
        [ErrorCodesContainer("Validation"), ErrorCodeDescription("Incorrect culture", HttpStatusCode.BadRequest)]
        IncorrectCulture = 107,

        /// <summary>Неверный пароль.</summary>
        [ErrorCodesContainer("Validation"), ErrorCodeDescription("Incorrect password", HttpStatusCode.BadRequest)]
        IncorrectPassword = 108,

        /// <summary>Не указан логин.</summary>
        [ErrorCodesContainer("Validation"), ErrorCodeDescription("Username is required", HttpStatusCode.BadRequest)]
        UsernameIsRequired = 109,

        /// <summary>Не указан crm id.</summary>
        [ErrorCodesContainer("Validation"), ErrorCodeDescription("CrmId is required", HttpStatusCode.BadRequest)]
        CrmIdIsRequired = 110,

        /// <summary>Неразрешённый тип организации.</summary>
        [ErrorCodesContainer("Validation"), ErrorCodeDescription("Unexpected organization type", HttpStatusCode.BadRequest)]
        UnexpectedOrganizationType = 111,

        /// <summary>Не указана дорожка.</summary>
        [ErrorCodesContainer("Validation"), ErrorCodeDescription("Card track is required", HttpStatusCode.BadRequest)]
        CardTrackIsRequired = 112,

        /// <summary>Тип заказа не найден.</summary>
        [ErrorCodesContainer("Validation"), ErrorCodeDescription("Order type not found", HttpStatusCode.BadRequest)]
        OrderTypeNotFound = 113,

        /// <summary>Не найден размер с указанным id.</summary>
        [ErrorCodesContainer("Validation"), ErrorCodeDescription("Size with provided id was not found", HttpStatusCode.BadRequest)]
        WrongSizeId = 114,

        /// <summary>Не найден продукт с указанным id.</summary>
        [ErrorCodesContainer("Validation"), ErrorCodeDescription("Product with provided id was not found", HttpStatusCode.BadRequest)]
        WrongProductId = 115,

        /// <summary>Не найден терминал с указанным id.</summary>
        [ErrorCodesContainer("Validation"), ErrorCodeDescription("Terminal with provided id was not found", HttpStatusCode.BadRequest)]
        WrongTerminalId = 116,

        /// <summary>Не найден маркетинговый источник с указанным id.</summary>
        [ErrorCodesContainer("Validation"), ErrorCodeDescription("Marketing source with provided id was not found", HttpStatusCode.BadRequest)]
        WrongMarketingSourceId = 117,

        /// <summary>Сумма для холда должна быть больше нуля.</summary>
        [ErrorCodesContainer("Validation"), ErrorCodeDescription("Sum for hold must be positive.", HttpStatusCode.BadRequest)]
        WrongHoldSum = 118,

        /// <summary>Ошибка валидации категории</summary>
        [ErrorCodesContainer("Validation"), ErrorCodeDescription("Category validation error", HttpStatusCode.BadRequest)]
        CategoryValidationError = 119,

        /// <summary>Ошибка валидации счётчика</summary>
        [ErrorCodesContainer("Validation"), ErrorCodeDescription("Counter validation error", HttpStatusCode.BadRequest)]
        CounterValidationError = 120,

        /// <summary>Ошибка валидации организации питания</summary>
        [ErrorCodesContainer("Validation"), ErrorCodeDescription("Corporate nutrition organization validation error", HttpStatusCode.BadRequest)]
        CorporateNutritionOrganizationValidationError = 121,

        /// <summary>Ошибка валидации акции</summary>
        [ErrorCodesContainer("Validation"), ErrorCodeDescription("MarketingCampaign validation error", HttpStatusCode.BadRequest)]
        MarketingCampaignValidationError = 122,

        /// <summary>Ошибка валидации условия покупки акции</summary>
        [ErrorCodesContainer("Validation"), ErrorCodeDescription("Exception rule validation error", HttpStatusCode.BadRequest)]
        ExceptionRuleValidationError = 123,

        /// <summary>Транзакция не найдена</summary>
        [ErrorCodesContainer("Validation"), ErrorCodeDescription("Transaction not found", HttpStatusCode.BadRequest)]
        TransactionNotFound = 124,

        /// <summary>Ошибка холдирования средств</summary>
        [ErrorCodesContainer("Validation"), ErrorCodeDescription("Hold money validation error", HttpStatusCode.BadRequest)]
        HoldMoneyValidationError = 125,

        /// <summary>Ошибка валидации даты.</summary>
        [ErrorCodesContainer("Validation"), ErrorCodeDescription("Date validation error", HttpStatusCode.BadRequest)]
        DateValidationError = 126,

        /// <summary>Ошибка валидации.
        /// В будущем этой ошибки быть не должно, используйте типизированные ошибки.</summary>
        [ErrorCodesContainer("Validation"), ErrorCodeDescription("Common validation error", HttpStatusCode.BadRequest)]
        CommonValidationError = 127,

        /// <summary>Ошибка валидации модификатора.</summary>
        [ErrorCodesContainer("Validation"), ErrorCodeDescription("Modifier validation error", HttpStatusCode.BadRequest)]
        ModifierValidationError = 128,

        /// <summary>Ошибка валидации заказа.</summary>
        [ErrorCodesContainer("Validation"), ErrorCodeDescription("Order validation error", HttpStatusCode.BadRequest)]
        OrderValidationError = 129,

        /// <summary>Ошибка если не передать ИД группы в комбо.</summary>
        [ErrorCodesContainer("Validation"), ErrorCodeDescription("Combo groups not found", HttpStatusCode.BadRequest)]
        ComboGroupsNotFound = 130,

        /// <summary>Сумма для начисления на счет должна быть больше нуля.</summary>
        [ErrorCodesContainer("Validation"), ErrorCodeDescription("Sum for change must be positive.", HttpStatusCode.BadRequest)]
        WrongChangeUserBalanceSum = 131,

        /// <summary>Дата рождения не в формате yyyy-MM-dd.</summary>
        [ErrorCodesContainer("Validation"), ErrorCodeDescription("Birthday is invalid", HttpStatusCode.BadRequest)]
        BirthdayIsInvalid = 132,

        /// <summary>Слишком длинные пользовательские данные.</summary>
        [ErrorCodesContainer("Validation"), ErrorCodeDescription("User data is too long", HttpStatusCode.BadRequest)]
        UserDataIsTooLong = 133,

        // "Карта" - 201-299
        /// <summary>Карта принадлежит другому пользователю.</summary>
        [ErrorCodesContainer("Card"), ErrorCodeDescription("Card belongs to another user", HttpStatusCode.BadRequest)]
        CardBelongsToAnotherUser = 201,

        /// <summary>По указанной дорожке не обнаружено карт.
        /// Включает в себя случай, когда срок действия дорожки истёк.</summary>
        [ErrorCodesContainer("Card"), ErrorCodeDescription("Can not find by track", HttpStatusCode.BadRequest)]
        CanNotFindByTrack = 202,

        /// <summary>Карта привязана к другому пользователю.</summary>
        [ErrorCodesContainer("Card"), ErrorCodeDescription("Card binded to another customer", HttpStatusCode.BadRequest)]
        CardBindedToAnotherCustomer = 203,

        /// <summary>По номеру карты не обнаружено карт.</summary>
        [ErrorCodesContainer("Card"), ErrorCodeDescription("Can not find card by number", HttpStatusCode.BadRequest)]
        CanNotFindByNumber = 204,

        /// <summary>Неверные данные запроса по карте.</summary>
        [ErrorCodesContainer("Card"), ErrorCodeDescription("Invalid card request data", HttpStatusCode.BadRequest)]
        CardInvalidRequestData = 205,

        // "RabbitMq" 301-399
        /// <summary>rabbitMq queue с указанным названием не найдена.</summary>
        [ErrorCodesContainer("RabbitMq"), ErrorCodeDescription("Queue not found", HttpStatusCode.BadRequest)]
        QueueNotFound = 301,

        /// <summary>Вышло время ожидания.</summary>
        [ErrorCodesContainer("RabbitMq"), ErrorCodeDescription("RabbitMq timeout", HttpStatusCode.BadRequest)]
        RmqTimeout = 302,

        /// <summary>Обшая ошибка.</summary>
        [ErrorCodesContainer("RabbitMq"), ErrorCodeDescription("RabbitMq common error", HttpStatusCode.BadRequest)]
        RmqCommon = 303,

        // "RMS" 401-499
        /// <summary>Интеграция не поддерживает протокол (и действие) RMS.</summary>
        [ErrorCodesContainer("RMS"), ErrorCodeDescription("RMS not supported specific protocol", HttpStatusCode.BadRequest)]
        RmsNotSupportedSpecificProtocol = 401,

        /// <summary>Ошибка при работе с RMS.</summary>
        [ErrorCodesContainer("RMS"), ErrorCodeDescription("RMS common error", HttpStatusCode.BadRequest)]
        RmsCommon = 402,

        // "Pos" 501-599
        /// <summary>Ошибка синхронизации данных с POS сервером.</summary>
        [ErrorCodesContainer("Pos"), ErrorCodeDescription("Pos synchronization failure", HttpStatusCode.BadRequest)]
        PosSyncFailure = 501,

        /// <summary>Сервер работает в отключённом от кассового сервера режиме.</summary>
        [ErrorCodesContainer("Pos"), ErrorCodeDescription("Pos in standalone mode", HttpStatusCode.BadRequest)]
        PosInStandaloneMode = 502,

        // "Покупатель" 601-699
        /// <summary>Пользователь не найден.</summary>
        [ErrorCodesContainer("Customer"), ErrorCodeDescription("Customer not found", HttpStatusCode.BadRequest)]
        CustomerNotFound = 601,

        /// <summary>У покупателя нет категории.</summary>
        [ErrorCodesContainer("Customer"), ErrorCodeDescription("Customer has no category", HttpStatusCode.BadRequest)]
        CustomerHasNoCategory = 602,

        /// <summary>Пользователь удален.</summary>
        [ErrorCodesContainer("Customer"), ErrorCodeDescription("Customer is deleted", HttpStatusCode.BadRequest)]
        CustomerIsDeleted = 603,

        /// <summary>Пользователь обезличен</summary>
        [ErrorCodesContainer("Customer"), ErrorCodeDescription("Customer is anonymized", HttpStatusCode.BadRequest)]
        CustomerIsAnonymized = 604,

        /// <summary>Найдено больше одного подходящего пользователя.</summary>
        [ErrorCodesContainer("Customer"), ErrorCodeDescription("Many customers was found", HttpStatusCode.BadRequest)]
        AmbiguousCustomer = 605,

        // "Доступ" 701-799
        /// <summary>Токен не указан.</summary>
        [ErrorCodesContainer("Access"), ErrorCodeDescription("Token can not be empty", HttpStatusCode.Unauthorized, true)]
        TokenCanNotBeEmpty = 701,

        /// <summary>Доступ запрещён.</summary>
        [ErrorCodesContainer("Access"), ErrorCodeDescription("Access denied", HttpStatusCode.Forbidden)]
        AccessDenied = 702,

        /// <summary>Не верный api логин.</summary>
        [ErrorCodesContainer("Access"), ErrorCodeDescription("Wrong API username", HttpStatusCode.BadRequest)]
        WrongApiUsername = 703,

        /// <summary>Такой пользователь уже существует.</summary>
        [ErrorCodesContainer("Access"), ErrorCodeDescription("User already exists", HttpStatusCode.BadRequest)]
        UserAlreadyExists = 704,

        /// <summary>Пользователь был деактивирован.</summary>
        [ErrorCodesContainer("Access"), ErrorCodeDescription("User was deactivated", HttpStatusCode.Forbidden)]
        UserWasDeactivated = 705,

        /// <summary>Ошибка при создании пользователя.</summary>
        [ErrorCodesContainer("Access"), ErrorCodeDescription("Error on user creating", HttpStatusCode.BadRequest)]
        CustomerCreatingError = 706,

        /// <summary>Пользователь не найден.</summary>
        [ErrorCodesContainer("Access"), ErrorCodeDescription("User not found", HttpStatusCode.Unauthorized)]
        UserNotFound = 707,

        /// <summary>Пользователь забанен.</summary>
        [ErrorCodesContainer("Access"), ErrorCodeDescription("User is banned", HttpStatusCode.Forbidden)]
        UserIsBanned = 708,

        /// <summary>Был введён не корректный логин или пароль.</summary>
        [ErrorCodesContainer("Access"), ErrorCodeDescription("Wrong username or password", HttpStatusCode.Unauthorized)]
        WrongUsernameOrPassword = 709,

        /// <summary>Неправильный токен пользователя.</summary>
        [ErrorCodesContainer("Access"), ErrorCodeDescription("Incorrect user token", HttpStatusCode.Unauthorized)]
        IncorrectUserToken = 710,

        /// <summary>Логин идентификатор api не корректен.</summary>
        [ErrorCodesContainer("Access"), ErrorCodeDescription("Wrong login id", HttpStatusCode.BadRequest)]
        WrongApiLoginId = 711,

        /// <summary>У организации не указан логин для POS-интеграции.</summary>
        [ErrorCodesContainer("Access"), ErrorCodeDescription("Organization has no specified api login", HttpStatusCode.BadRequest)]
        CompanyHasNoPosLogin = 712,

        // "Не классифицированные" 801-899
        /// <summary>К клиенту не привязано ни одного приложения.</summary>
        [ErrorCodesContainer("Common"), ErrorCodeDescription("No application linked to the api client", HttpStatusCode.BadRequest)]
        NoApplicationLinkedToTheApiClient = 801,

        /// <summary>Неизвестный тип запроса.</summary>
        [ErrorCodesContainer("Common"), ErrorCodeDescription("Unknown query type", HttpStatusCode.BadRequest)]
        UnknownQueryType = 802,

        /// <summary>Терминал доставки не зарегистрирован.</summary>
        [ErrorCodesContainer("Common"), ErrorCodeDescription("Delivery terminal not registered", HttpStatusCode.BadRequest)]
        DeliveryTerminalNotRegistered = 803,

        /// <summary>Ошибка обмена данными между покупателями.</summary>
        [ErrorCodesContainer("Common"), ErrorCodeDescription("Customers exchange error", HttpStatusCode.BadRequest)]
        CustomersExchangeError = 804,

        /// <summary>Категория привязана к другому пользователю.</summary>
        [ErrorCodesContainer("Common"), ErrorCodeDescription("Category binded to another customer", HttpStatusCode.BadRequest)]
        CategoryBindedToAnotherCustomer = 805,

        /// <summary>Превышено допустимое количество подписок на организацию.</summary>
        [ErrorCodesContainer("Common"), ErrorCodeDescription("The allowed amount of subscriptions per organization is exceed", HttpStatusCode.BadRequest)]
        MaxSubscriptionsAmountPerOrganization = 806,

        /// <summary>Подписка не найдена.</summary>
        [ErrorCodesContainer("Common"), ErrorCodeDescription("Subscription not found", HttpStatusCode.BadRequest)]
        SubscriptionNotFound = 807,

        /// <summary>Временно отключено.</summary>
        [ErrorCodesContainer("Common"), ErrorCodeDescription("Temporary disabled", HttpStatusCode.BadRequest)]
        TemporaryDisabled = 808,

        /// <summary>Организация не использует midaRex.</summary>
        [ErrorCodesContainer("Common"), ErrorCodeDescription("Organization don't use midaRex", HttpStatusCode.BadRequest)]
        OrganizationDoNotUseMidaRex = 809,

        /// <summary>Организация не найдена.</summary>
        [ErrorCodesContainer("Common"), ErrorCodeDescription("Organization not found", HttpStatusCode.BadRequest)]
        OrganizationNotFound = 810,

        /// <summary>Превышено количество попыток.</summary>
        [ErrorCodesContainer("Common"), ErrorCodeDescription("Exceed the number of attempts", HttpStatusCode.BadRequest)]
        ExceedTheNumberOfAttempts = 811,

        /// <summary>Организация не найдена либо у API-пользователя нет прав доступа к ней.</summary>
        [ErrorCodesContainer("Common"), ErrorCodeDescription("Organization not found or api user have no access rights", HttpStatusCode.BadRequest)]
        OrganizationNotFoundOrUserHaveNoAccessRights = 812,

        /// <summary>Сеть не найдена.</summary>
        [ErrorCodesContainer("Common"), ErrorCodeDescription("Network not found", HttpStatusCode.BadRequest)]
        NetworkNorFound = 813,

        /// <summary>Сущность уже существует.</summary>
        [ErrorCodesContainer("Common"), ErrorCodeDescription("Entity already exists", HttpStatusCode.BadRequest)]
        EntityAlreadyExists = 814,

        /// <summary>В запросе указаны неизвестные crmId</summary>
        [ErrorCodesContainer("Common"), ErrorCodeDescription("Unknown crm ids", HttpStatusCode.BadRequest)]
        UnknownCrmIds = 815,

        /// <summary>Запрос не был корректно распарсен.</summary>
        [ErrorCodesContainer("Common"), ErrorCodeDescription("Request couldn't be parsed", HttpStatusCode.BadRequest)]
        RequestParsingError = 816,

        /// <summary>Слишком много запросов.</summary>
        [ErrorCodesContainer("Common"), ErrorCodeDescription("Too many request", HttpStatusCode.BadRequest)]
        TooManyRequests = 817,

        /// <summary>Превышено допустимое количество логинов на компанию.</summary>
        [ErrorCodesContainer("Common"), ErrorCodeDescription("Logins limit per company is exceeded", HttpStatusCode.BadRequest)]
        TooManyLoginsPerCompany = 818,

        /// <summary>Организации с указанным crm id не найдены.</summary>
        [ErrorCodesContainer("Common"), ErrorCodeDescription("Organizations with the crm id not found", HttpStatusCode.BadRequest)]
        CrmIdNotFound = 819,

        /// <summary>Настройки не заданы или заданы неверно.</summary>
        [ErrorCodesContainer("Common"), ErrorCodeDescription("Invalid configuration", HttpStatusCode.BadRequest)]
        InvalidConfiguration = 820,

        /// <summary>Внутренняя ошибка сервера.</summary>
        [ErrorCodesContainer("Common"), ErrorCodeDescription("Server error", HttpStatusCode.InternalServerError)]
        ServerError = 821,

        // SMS 901-1000

        /// <summary>Отрицательный или нулевой баланс.</summary>
        [ErrorCodesContainer("SMS"), ErrorCodeDescription("Not positive balance", HttpStatusCode.BadRequest)]
        NotPositiveBalance = 901,

        /// <summary>Отправка не удалась. Код ошибки не получен.</summary>
        [ErrorCodesContainer("SMS"), ErrorCodeDescription("Failed to send", HttpStatusCode.BadRequest)]
        FailedToSend = 902,

        /// <summary>Отправка не удалась. Отрицательный или нулевой баланс (Для реквизитов клиента).</summary>
        [ErrorCodesContainer("SMS"), ErrorCodeDescription("Failed to send - Not positive balance (For client message).", HttpStatusCode.BadRequest)]
        NotPositiveBalanceForEndUser = 903,

        // "Selectel" 1001-1099

        /// <summary>Ошибка при удалении файла с хранилища.</summary>
        [ErrorCodesContainer("Selectel"), ErrorCodeDescription("Delete file error", HttpStatusCode.BadRequest)]
        DeleteFileError = 1001,

        // OrderWorkflow 1101-1200
        /// <summary>Поддерживается только один купон.</summary>
        [ErrorCodesContainer("OrderWorkflow"), ErrorCodeDescription("Only one coupon is supported", HttpStatusCode.BadRequest)]
        MultipleCoupons = 1101,

        /// <summary>Купон с указанным номером не найден.</summary>
        [ErrorCodesContainer("OrderWorkflow"), ErrorCodeDescription("Coupon is not found by number", HttpStatusCode.BadRequest)]
        WrongCouponNumber = 1102,

        /// <summary>Купон уже активирован.</summary>
        [ErrorCodesContainer("OrderWorkflow"), ErrorCodeDescription("Coupon is already activated", HttpStatusCode.BadRequest)]
        CouponActivated = 1103,

        /// <summary>Указан неправильный идентификатор акции для активации купона.</summary>
        [ErrorCodesContainer("OrderWorkflow"), ErrorCodeDescription("Invalid marketing campaign action id", HttpStatusCode.BadRequest)]
        WrongCampaignActionId = 1104,

        /// <summary>Купон удалён и не может быть активирован.</summary>
        [ErrorCodesContainer("OrderWorkflow"), ErrorCodeDescription("Coupon is already deleted", HttpStatusCode.BadRequest)]
        CouponDeleted = 1105,

        // "Не классифицированные" 9901 - 9999
        /// <summary>Неизвестная ошибка.</summary>
        [ErrorCodesContainer("Common"), ErrorCodeDescription("Unknown", HttpStatusCode.BadRequest)]
        Unknown = 9999
    }
}
