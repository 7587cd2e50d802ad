/*
 * Defines serializable records for marketing campaigns, campaign actions, conditions and their
 * bindings, guest redirections, message subscriptions, networks and notification transactions.
 * Each record exposes its fields both as typed properties and through lookup by name. Every class
 * pairs a static array of property names with a static name-to-type map and a switch that returns
 * each named value, so a caller can walk GetPropertyNames, check GetPropertyTypes and read values
 * with GetPropertyValue without reflection. The three must agree name for name.
 */
namespace jalneLio.Service.Contracts.CompanyExport
{
    #region Using Directives

    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    using jalneLio.Common.Enums;
    using jalneLio.Service.Contracts.CompanyExport.Data;
    using jalneLio.Service.Contracts.Data;

    using Type = System.Type;

    #endregion

    /// <summary>
    /// Данный контракт используется для создания готовых акций в рамках маркетинговых кампаний.
    /// </summary>
    [DataContract]
    public class MarketingCampaign : CompanyExportDataContract
    {
        #region Fields

        /// <summary>
        /// Fixed order of the campaign's 18 exported names, with the inherited Id and Revision
        /// first. GetPropertyNames hands out this array, so this is the order callers enumerate.
        /// Each entry must match a key in PropertyTypes and a case in GetPropertyValue character
        /// for character, because both lookups compare strings exactly. A name missing from the
        /// switch makes the lookup throw, and a name missing here is never offered to callers.
        /// </summary>
        private static readonly string[] propertyNames =
        {
            "Id", "Revision", "CanHoldMoney", "CompanyId", "CorporateNutritionOrganizationId", "Description",
            "DescriptionForUsers", "HoldCampaignId", "ImageId", "IsActive", "Name", "BraratroWebPromotionType",
            "NameForUser", "OriginOrganizationId", "OriginNetworkId", "PeriodFrom", "PeriodTo", "SmallImageId"
        };

        /// <summary>
        /// Declared type for each name, including nullability: HoldCampaignId maps to Guid? while
        /// CorporateNutritionOrganizationId maps to Guid, so a consumer can tell which values may
        /// come back as null. These entries repeat the property declarations by hand and must
        /// change together with them. A Dictionary gives no guaranteed enumeration order, so
        /// ordering comes from the name array above, not from this map.
        /// </summary>
        private static readonly IReadOnlyDictionary<string, Type> PropertyTypes = new Dictionary<string, Type>
        {
            { "Id", typeof(Guid) },
            { "Revision", typeof(long) },
            { "CanHoldMoney", typeof(bool) },
            { "CompanyId", typeof(short) },
            { "CorporateNutritionOrganizationId", typeof(Guid) },
            { "Description", typeof(string) },
            { "DescriptionForUsers", typeof(string) },
            { "HoldCampaignId", typeof(Guid?) },
            { "ImageId", typeof(Guid?) },
            { "IsActive", typeof(bool) },
            { "Name", typeof(string) },
            { "BraratroWebPromotionType", typeof(BraratroWebPromotionType) },
            { "NameForUser", typeof(string) },
            { "OriginOrganizationId", typeof(Guid?) },
            { "OriginNetworkId", typeof(Guid?) },
            { "PeriodFrom", typeof(DateTime) },
            { "PeriodTo", typeof(DateTime?) },
            { "SmallImageId", typeof(Guid?) }
        };

        #endregion

        #region Properties

        /// <summary>
        /// Возможность удержания денег на карте при использовании акции.
        /// </summary>
        [DataMember]
        public bool CanHoldMoney { get; set; }

        /// <summary>
        /// Код источника информации о кампании(braratro.RMS, braratro.NutritionLocal, braratro.Transport).
        /// </summary>
        [DataMember]
        public short CompanyId { get; set; }

        /// <summary>
        /// Идентификатор организационной единицы(сеть/юрлицо) для которой находятся кампании.
        /// </summary>
        [DataMember]
        public Guid CorporateNutritionOrganizationId { get; set; }

        /// <summary>
        /// Полное описание кампании для пользователей.
        /// </summary>
        [DataMember]
        public string Description { get; set; }

        /// <summary>
        /// Не используется.
        /// </summary>
        [DataMember]
        public string DescriptionForUsers { get; set; }

        /// <summary>
        /// Идентиификатор корневой кампании.
        /// </summary>
        [DataMember]
        public Guid? HoldCampaignId { get; set; }

        /// <summary>
        /// Уникальный идентификатор большого изображения.
        /// </summary>
        [DataMember]
        public Guid? ImageId { get; set; }

        /// <summary>
        /// Активность акции.
        /// </summary>
        [DataMember]
        public bool IsActive { get; set; }

        /// <summary>
        /// Название акции в разрабочической администраторской части.
        /// </summary>
        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// Тип события, которое происходит с картой при наступлении данного условия.
        /// </summary>
        [DataMember]
        public BraratroWebPromotionType BraratroWebPromotionType { get; set; }

        /// <summary>
        /// Не используется.
        /// </summary>
        [DataMember]
        public string NameForUser { get; set; }

        /// <summary>
        /// Идентификатор организации, создавшей данную акцию. Данное поле и поле OriginNetworkId взаимоисключающие.
        /// </summary>
        [DataMember]
        public Guid? OriginOrganizationId { get; set; }

        /// <summary>
        /// Идентификатор сети, создавшей данную акцию. Данное поле и поле OriginOrganizationId взаимоисключающие.
        /// </summary>
        [DataMember]
        public Guid? OriginNetworkId { get; set; }

        /// <summary>
        /// Срок действия кампании, начало.
        /// </summary>
        [DataMember]
        public DateTime PeriodFrom { get; set; }

        /// <summary>
        /// Срок действия кампании, окончание.
        /// </summary>
        [DataMember]
        public DateTime? PeriodTo { get; set; }

        /// <summary>
        /// Уникальный идентификатор маленького изображения.
        /// </summary>
        [DataMember]
        public Guid? SmallImageId { get; set; }

        #endregion

        #region Public Members

        /// <inheritdoc cref="CompanyExportDataContract.GetPropertyValue(string)" />
        public override object GetPropertyValue(string propName)
        {
            // Maps a name to the current value by exact, case-sensitive string comparison, so "id"
            // or "ID" falls to the default branch. Value-type results are boxed into object:
            // CompanyId, for example, comes back as a boxed short and must be unboxed as short,
            // not int.
            switch (propName)
            {
                // Id and Revision are not declared in this class; they are inherited from
                // CompanyExportDataContract and read through it.
                case "Id":
                    return this.Id;
                case "Revision":
                    return this.Revision;
                case "CanHoldMoney":
                    return this.CanHoldMoney;
                case "CompanyId":
                    return this.CompanyId;
                case "CorporateNutritionOrganizationId":
                    return this.CorporateNutritionOrganizationId;
                case "Description":
                    return this.Description;
                case "DescriptionForUsers":
                    return this.DescriptionForUsers;
                // A nullable property with no value boxes to a null reference, and one with a
                // value boxes to the plain underlying type. HoldCampaignId set to a Guid returns a
                // boxed Guid rather than a Guid?, while an unset one returns null.
                case "HoldCampaignId":
                    return this.HoldCampaignId;
                case "ImageId":
                    return this.ImageId;
                case "IsActive":
                    return this.IsActive;
                case "Name":
                    return this.Name;
                // The enum comes back boxed as BraratroWebPromotionType, matching its
                // PropertyTypes entry, not as its underlying integer.
                case "BraratroWebPromotionType":
                    return this.BraratroWebPromotionType;
                case "NameForUser":
                    return this.NameForUser;
                case "OriginOrganizationId":
                    return this.OriginOrganizationId;
                case "OriginNetworkId":
                    return this.OriginNetworkId;
                case "PeriodFrom":
                    return this.PeriodFrom;
                // PeriodTo is nullable while PeriodFrom is not, so only the end of the period can
                // come back as null.
                case "PeriodTo":
                    return this.PeriodTo;
                case "SmallImageId":
                    return this.SmallImageId;

                // Any name not handled above reaches this branch, including null, because a switch
                // on a null string matches no case label.
                default:
                    // The message is built by concatenation, so a null propName gives "Unknown
                    // property  for MarketingCampaign contract.". GetType().Name reports the
                    // runtime type, so a derived class would show its own name here.
                    throw new ArgumentOutOfRangeException(nameof(propName), propName, "Unknown property " + propName + " for " + GetType().Name + " contract.");
            }
        }

        /// <inheritdoc cref="CompanyExportDataContract.GetPropertyNames()" />
        public override string[] GetPropertyNames()
        {
            // Returns the static array itself: the same instance on every call and for every
            // MarketingCampaign object, with no copy made.
            return propertyNames;
        }

        /// <inheritdoc cref="CompanyExportDataContract.GetPropertyTypes()" />
        public override IReadOnlyDictionary<string, Type> GetPropertyTypes()
        {
            // Returns the shared type map, whose keys are the same 18 names as the array above.
            return PropertyTypes;
        }

        #endregion
    }

    /// <summary>
    /// Описывает действия, выполняемые при наступлении условия по услоовному операнду.
    /// </summary>
    [DataContract]
    public class MarketingCampaignAction : CompanyExportDataContract
    {
        #region Fields

        /// <summary>
        /// Six exported names: the two inherited keys followed by this action's four. The list and
        /// its types are identical to MarketingCampaignActionCondition's, but each class keeps its
        /// own static copies, so a change to one does not reach the other.
        /// </summary>
        private static readonly string[] propertyNames =
        {
            "Id", "Revision", "BindingId", "TypeName", "Settings", "CompanyId"
        };

        /// <summary>
        /// BindingId is Guid?, so an action may have no binding and its value then comes back as
        /// null. TypeName and Settings are plain strings, and this map records only that they are
        /// text.
        /// </summary>
        private static readonly IReadOnlyDictionary<string, Type> PropertyTypes = new Dictionary<string, Type>
        {
            { "Id", typeof(Guid) },
            { "Revision", typeof(long) },
            { "BindingId", typeof(Guid?) },
            { "TypeName", typeof(string) },
            { "Settings", typeof(string) },
            { "CompanyId", typeof(short) }
        };

        #endregion

        #region Properties

        /// <summary>
        /// Идентификатор привязки действия к конкретным критериям.
        /// </summary>
        [DataMember]
        public Guid? BindingId { get; set; }

        /// <summary>
        /// Тип настроек данного действия.
        /// </summary>
        [DataMember]
        public string TypeName { get; set; }

        /// <summary>
        /// Строка, сериализованная в формат json.
        /// </summary>
        [DataMember]
        public string Settings { get; set; }

        /// <summary>
        /// Код компании, создавшей данную кампанию.
        /// </summary>
        [DataMember]
        public short CompanyId { get; set; }

        #endregion

        #region Public Members

        /// <inheritdoc cref="CompanyExportDataContract.GetPropertyValue(string)" />
        public override object GetPropertyValue(string propName)
        {
            // Uses the same exact-match dispatch as the other contracts: each case returns the
            // property named by the string, boxed into object.
            switch (propName)
            {
                case "Id":
                    return this.Id;
                case "Revision":
                    return this.Revision;
                case "BindingId":
                    return this.BindingId;
                case "TypeName":
                    return this.TypeName;
                // Settings is returned exactly as stored on the object; nothing here parses or
                // checks its content.
                case "Settings":
                    return this.Settings;
                case "CompanyId":
                    return this.CompanyId;

                // Names that belong to other contracts reach this branch too. For example, "Name"
                // is valid for MarketingCampaign but throws here.
                default:
                    // Throws ArgumentOutOfRangeException with ParamName "propName" and the
                    // rejected name as ActualValue. The message would read, for example, "Unknown
                    // property Name for MarketingCampaignAction contract.".
                    throw new ArgumentOutOfRangeException(nameof(propName), propName, "Unknown property " + propName + " for " + GetType().Name + " contract.");
            }
        }

        /// <inheritdoc cref="CompanyExportDataContract.GetPropertyNames()" />
        public override string[] GetPropertyNames()
        {
            // Hands back this class's static array, which is created once per type when the class
            // is initialized, not once per instance.
            return propertyNames;
        }

        /// <inheritdoc cref="CompanyExportDataContract.GetPropertyTypes()" />
        public override IReadOnlyDictionary<string, Type> GetPropertyTypes()
        {
            // Returns the one type map shared by every MarketingCampaignAction.
            return PropertyTypes;
        }

        #endregion
    }

    /// <summary>
    /// Описывает ограничения возможности осуществлении заказа/платежа на сумму, количество и время.
    /// </summary>
    [DataContract]
    public class MarketingCampaignActionCondition : CompanyExportDataContract
    {
        #region Fields

        /// <summary>
        /// Name list for the condition contract. It matches MarketingCampaignAction's list entry
        /// for entry, and the order shown is the order callers enumerate.
        /// </summary>
        private static readonly string[] propertyNames =
        {
            "Id", "Revision", "BindingId", "TypeName", "Settings", "CompanyId"
        };

        /// <summary>
        /// The types mirror the action contract: a nullable Guid for BindingId, strings for
        /// TypeName and Settings, and short for CompanyId.
        /// </summary>
        private static readonly IReadOnlyDictionary<string, Type> PropertyTypes = new Dictionary<string, Type>
        {
            { "Id", typeof(Guid) },
            { "Revision", typeof(long) },
            { "BindingId", typeof(Guid?) },
            { "TypeName", typeof(string) },
            { "Settings", typeof(string) },
            { "CompanyId", typeof(short) }
        };

        #endregion

        #region Properties

        /// <summary>
        /// Идентификатор привязки проверок к действию по кампании.
        /// </summary>
        [DataMember]
        public Guid? BindingId { get; set; }

        /// <summary>
        /// Тип настроек данной проверки.
        /// </summary>
        [DataMember]
        public string TypeName { get; set; }

        /// <summary>
        /// Строка, сериализованная в формат json.
        /// </summary>
        [DataMember]
        public string Settings { get; set; }

        /// <summary>
        /// Код компании, создавшей данную кампанию.
        /// </summary>
        [DataMember]
        public short CompanyId { get; set; }

        #endregion

        #region Public Members

        /// <inheritdoc cref="CompanyExportDataContract.GetPropertyValue(string)" />
        public override object GetPropertyValue(string propName)
        {
            // Has the same shape as the action's dispatch. A name is both listed and readable only
            // when it appears in this switch, in the array and in the type map.
            switch (propName)
            {
                case "Id":
                    return this.Id;
                case "Revision":
                    return this.Revision;
                // Returns null when the condition has no BindingId, otherwise a boxed Guid.
                case "BindingId":
                    return this.BindingId;
                case "TypeName":
                    return this.TypeName;
                case "Settings":
                    return this.Settings;
                case "CompanyId":
                    return this.CompanyId;

                // Reached for every name other than the six handled above.
                default:
                    // The exception carries the rejected name as ActualValue, so callers can
                    // report which name failed without parsing the message.
                    throw new ArgumentOutOfRangeException(nameof(propName), propName, "Unknown property " + propName + " for " + GetType().Name + " contract.");
            }
        }

        /// <inheritdoc cref="CompanyExportDataContract.GetPropertyNames()" />
        public override string[] GetPropertyNames()
        {
            // Returns the same array instance on every call.
            return propertyNames;
        }

        /// <inheritdoc cref="CompanyExportDataContract.GetPropertyTypes()" />
        public override IReadOnlyDictionary<string, Type> GetPropertyTypes()
        {
            // Returns the same dictionary instance on every call. It is typed as
            // IReadOnlyDictionary, so callers get no Add or Remove through this interface.
            return PropertyTypes;
        }

        #endregion
    }

    /// <summary>
    /// Привязывает действия и проверки.
    /// </summary>
    [DataContract]
    public class MarketingCampaignActionConditionBinding : CompanyExportDataContract
    {
        #region Fields

        /// <summary>
        /// Seven exported names. Unlike the BindingId fields of actions and conditions,
        /// MarketingCampaignId is not nullable, so reading it never yields null.
        /// </summary>
        private static readonly string[] propertyNames =
        {
            "Id", "Revision", "MarketingCampaignId", "Priority", "StopFurtherExecution", "Section", "CompanyId"
        };

        /// <summary>
        /// Priority is an int and Section is an ActionConditionBindingSection enum.
        /// StopFurtherExecution is a plain bool and reads false until it is set.
        /// </summary>
        private static readonly IReadOnlyDictionary<string, Type> PropertyTypes = new Dictionary<string, Type>
        {
            { "Id", typeof(Guid) },
            { "Revision", typeof(long) },
            { "MarketingCampaignId", typeof(Guid) },
            { "Priority", typeof(int) },
            { "StopFurtherExecution", typeof(bool) },
            { "Section", typeof(ActionConditionBindingSection) },
            { "CompanyId", typeof(short) }
        };

        #endregion

        #region Properties

        /// <summary>
        /// Идентификатор маркетинговой кампании.
        /// </summary>
        [DataMember]
        public Guid MarketingCampaignId { get; set; }

        /// <summary>
        /// Приоритет данной привязки.
        /// </summary>
        [DataMember]
        public int Priority { get; set; }

        /// <summary>
        /// Признак останова дальнейшего выполнения проверки и действия.
        /// </summary>
        [DataMember]
        public bool StopFurtherExecution { get; set; }

        /// <summary>
        /// Тип привязки.
        /// </summary>
        [DataMember]
        public ActionConditionBindingSection Section { get; set; }

        /// <summary>
        /// Код компании, создавшей данную кампанию.
        /// </summary>
        [DataMember]
        public short CompanyId { get; set; }

        #endregion

        #region Public Members

        /// <inheritdoc cref="CompanyExportDataContract.GetPropertyValue(string)" />
        public override object GetPropertyValue(string propName)
        {
            // Exact-match dispatch over the seven names listed above.
            switch (propName)
            {
                case "Id":
                    return this.Id;
                case "Revision":
                    return this.Revision;
                case "MarketingCampaignId":
                    return this.MarketingCampaignId;
                // Priority comes back as a boxed int, so unbox it as int before comparing
                // priorities.
                case "Priority":
                    return this.Priority;
                case "StopFurtherExecution":
                    return this.StopFurtherExecution;
                // Returns the boxed enum value as stored. A numeric value outside the enum's
                // defined members would still be returned unchanged, since nothing here checks it.
                case "Section":
                    return this.Section;
                case "CompanyId":
                    return this.CompanyId;

                // Any other name falls through to the exception below.
                default:
                    // The message names the rejected value and the runtime type, e.g. "Unknown
                    // property Foo for MarketingCampaignActionConditionBinding contract.".
                    throw new ArgumentOutOfRangeException(nameof(propName), propName, "Unknown property " + propName + " for " + GetType().Name + " contract.");
            }
        }

        /// <inheritdoc cref="CompanyExportDataContract.GetPropertyNames()" />
        public override string[] GetPropertyNames()
        {
            // Returns the binding's shared static name array.
            return propertyNames;
        }

        /// <inheritdoc cref="CompanyExportDataContract.GetPropertyTypes()" />
        public override IReadOnlyDictionary<string, Type> GetPropertyTypes()
        {
            // Returns the binding's shared static type map.
            return PropertyTypes;
        }

        #endregion
    }

    /// <summary>
    /// Перенаправление гостей.
    /// </summary>
    [DataContract]
    public class MergedOrganizationGuestRedirection : CompanyExportDataContract
    {
        #region Fields

        /// <summary>
        /// Five names: the inherited pair plus three identifiers. All three identifiers are
        /// non-nullable Guids, so none of them can come back as null.
        /// </summary>
        private static readonly string[] propertyNames =
        {
            "Id", "Revision", "OrganizationId", "MergedGuestId", "NetworkGuestId"
        };

        /// <summary>
        /// This map has no nullable types and no enums: every entry is Guid except Revision, which
        /// is long.
        /// </summary>
        private static readonly IReadOnlyDictionary<string, Type> PropertyTypes = new Dictionary<string, Type>
        {
            { "Id", typeof(Guid) },
            { "Revision", typeof(long) },
            { "OrganizationId", typeof(Guid) },
            { "MergedGuestId", typeof(Guid) },
            { "NetworkGuestId", typeof(Guid) }
        };

        #endregion

        #region Properties

        /// <summary>
        /// Организация, в которой объединили.
        /// </summary>
        [DataMember]
        public Guid OrganizationId { get; set; }

        /// <summary>
        /// Гость организации, который объединили.
        /// </summary>
        [DataMember]
        public Guid MergedGuestId { get; set; }

        /// <summary>
        /// Объединенный гость сети.
        /// </summary>
        [DataMember]
        public Guid NetworkGuestId { get; set; }

        #endregion

        #region Public Members

        /// <inheritdoc cref="CompanyExportDataContract.GetPropertyValue(string)" />
        public override object GetPropertyValue(string propName)
        {
            // Exact-match dispatch over the five names above.
            switch (propName)
            {
                case "Id":
                    return this.Id;
                case "Revision":
                    return this.Revision;
                case "OrganizationId":
                    return this.OrganizationId;
                // MergedGuestId and NetworkGuestId have the same type, so each case must return
                // its own property. Swapping these two return lines would silently exchange the
                // identifiers for callers, with no type error to catch it.
                case "MergedGuestId":
                    return this.MergedGuestId;
                case "NetworkGuestId":
                    return this.NetworkGuestId;

                // Reached for every name not among the five handled above.
                default:
                    // Throws with the rejected name and "MergedOrganizationGuestRedirection" in
                    // the message.
                    throw new ArgumentOutOfRangeException(nameof(propName), propName, "Unknown property " + propName + " for " + GetType().Name + " contract.");
            }
        }

        /// <inheritdoc cref="CompanyExportDataContract.GetPropertyNames()" />
        public override string[] GetPropertyNames()
        {
            // Returns the redirection's shared static name array.
            return propertyNames;
        }

        /// <inheritdoc cref="CompanyExportDataContract.GetPropertyTypes()" />
        public override IReadOnlyDictionary<string, Type> GetPropertyTypes()
        {
            // Returns the redirection's shared static type map.
            return PropertyTypes;
        }

        #endregion
    }

    /// <summary>
    /// Подписка на рассылку
    /// </summary>
    [DataContract]
    public class MessagesSubscription : CompanyExportDataContract
    {
        #region Fields

        /// <summary>
        /// Forty-one exported names, the longest list in the file. Its order fixes the order
        /// callers enumerate, and each entry needs a matching key in PropertyTypes and a case in
        /// GetPropertyValue.
        /// </summary>
        private static readonly string[] propertyNames =
        {
            "Id", "Revision", "LegalEntityId", "OrganizationId", "NetworkId", "Name", "EmailTemplate", "EmailSubject",
            "SubscriptionType", "WalletNotificationType", "SmsTemplate", "PushSubscriptionId", "PushTemplate",
            "StartDate", "EndDate", "WalletPushCount", "SmsCount", "EmailsCount", "PushCount", "IsActive",
            "WhenCreated", "LastUpdate", "LastProcessed", "CreatorId", "LastEmailDate", "LastSmsDate", "LastPushDate",
            "RepeatType", "DayOfMonth", "DaysOfWeek", "DayAnnually", "MonthAnnually", "SendingTime",
            "RelevantForHours", "PreventDuplicatesDaysCount", "BirthdayShift", "ForGuestsWithoutCategories",
            "GuestCategoriesSelectType", "LastVisitShiftFrom", "LastVisitShiftTo", "SubscriptionConsentType"
        };

        /// <summary>
        /// Many schedule and filter fields are nullable (RepeatType?, DaysOfWeek?, TimeSpan? and
        /// several int?), so their values may come back as null. The four send counters are plain
        /// int and read zero until set. SubscriptionType, WalletNotificationType and
        /// SubscriptionConsentType are non-nullable enums.
        /// </summary>
        private static readonly IReadOnlyDictionary<string, Type> PropertyTypes = new Dictionary<string, Type>
        {
            { "Id", typeof(Guid) },
            { "Revision", typeof(long) },
            { "LegalEntityId", typeof(Guid) },
            { "OrganizationId", typeof(Guid?) },
            { "NetworkId", typeof(Guid?) },
            { "Name", typeof(string) },
            { "EmailTemplate", typeof(string) },
            { "EmailSubject", typeof(string) },
            { "SubscriptionType", typeof(MessagesSubscriptionType) },
            { "WalletNotificationType", typeof(WalletNotificationType) },
            { "SmsTemplate", typeof(string) },
            { "PushSubscriptionId", typeof(Guid?) },
            { "PushTemplate", typeof(string) },
            { "StartDate", typeof(DateTime) },
            { "EndDate", typeof(DateTime?) },
            { "WalletPushCount", typeof(int) },
            { "SmsCount", typeof(int) },
            { "EmailsCount", typeof(int) },
            { "PushCount", typeof(int) },
            { "IsActive", typeof(bool) },
            { "WhenCreated", typeof(DateTime) },
            { "LastUpdate", typeof(DateTime?) },
            { "LastProcessed", typeof(DateTime?) },
            { "CreatorId", typeof(Guid) },
            { "LastEmailDate", typeof(DateTime?) },
            { "LastSmsDate", typeof(DateTime?) },
            { "LastPushDate", typeof(DateTime?) },
            { "RepeatType", typeof(RepeatType?) },
            { "DayOfMonth", typeof(int?) },
            { "DaysOfWeek", typeof(DaysOfWeek?) },
            { "DayAnnually", typeof(int?) },
            { "MonthAnnually", typeof(int?) },
            { "SendingTime", typeof(TimeSpan?) },
            { "RelevantForHours", typeof(int?) },
            { "PreventDuplicatesDaysCount", typeof(int?) },
            { "BirthdayShift", typeof(int?) },
            { "ForGuestsWithoutCategories", typeof(bool?) },
            { "GuestCategoriesSelectType", typeof(GuestCategoriesSelectType?) },
            { "LastVisitShiftFrom", typeof(int?) },
            { "LastVisitShiftTo", typeof(int?) },
            { "SubscriptionConsentType", typeof(SubscriptionConsentType) }
        };

        #endregion

        #region Properties

        /// <summary>
        /// Юридическое лицо.
        /// </summary>
        [DataMember]
        public Guid LegalEntityId { get; set; }

        /// <summary>
        /// Организация.
        /// </summary>
        [DataMember]
        public Guid? OrganizationId { get; set; }

        /// <summary>
        /// Сеть.
        /// </summary>
        [DataMember]
        public Guid? NetworkId { get; set; }

        /// <summary>
        /// Название подписки.
        /// </summary>
        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// Шаблон письма в email.
        /// </summary>
        [DataMember]
        public string EmailTemplate { get; set; }

        /// <summary>
        /// Тема письма.
        /// </summary>
        [DataMember]
        public string EmailSubject { get; set; }

        /// <summary>
        /// Тип подписки.
        /// </summary>
        [DataMember]
        public MessagesSubscriptionType SubscriptionType { get; set; }

        /// <summary>
        /// Тип Wallet-пуша.
        /// </summary>
        [DataMember]
        public WalletNotificationType WalletNotificationType { get; set; }

        /// <summary>
        /// Шаблон SMS-сообщения.
        /// </summary>
        [DataMember]
        public string SmsTemplate { get; set; }

        /// <summary>
        /// Связанная ии подписка.
        /// </summary>
        [DataMember]
        public Guid? PushSubscriptionId { get; set; }

        /// <summary>
        /// Шаблон пуш-уведомления.
        /// </summary>
        [DataMember]
        public string PushTemplate { get; set; }

        /// <summary>
        /// Начало действия.
        /// </summary>
        [DataMember]
        public DateTime StartDate { get; set; }

        /// <summary>
        /// Окончание действия.
        /// </summary>
        [DataMember]
        public DateTime? EndDate { get; set; }

        /// <summary>
        /// Кол-во отправленных пуш-уведомлений.
        /// </summary>
        [DataMember]
        public int WalletPushCount { get; set; }

        /// <summary>
        /// Кол-во отправленных СМС.
        /// </summary>
        [DataMember]
        public int SmsCount { get; set; }

        /// <summary>
        /// Кол-во отправленных email.
        /// </summary>
        [DataMember]
        public int EmailsCount { get; set; }

        /// <summary>
        /// Кол-во отправленных pushей.
        /// </summary>
        [DataMember]
        public int PushCount { get; set; }

        /// <summary>
        /// Активность.
        /// </summary>
        [DataMember]
        public bool IsActive { get; set; }

        /// <summary>
        /// Создан на.
        /// </summary>
        [DataMember]
        public DateTime WhenCreated { get; set; }

        /// <summary>
        /// Последнее обновление.
        /// </summary>
        [DataMember]
        public DateTime? LastUpdate { get; set; }

        /// <summary>
        /// Последняя обработка.
        /// </summary>
        [DataMember]
        public DateTime? LastProcessed { get; set; }

        /// <summary>
        /// Создано.
        /// </summary>
        [DataMember]
        public Guid CreatorId { get; set; }

        /// <summary>
        /// Последняя рассылка по email.
        /// </summary>
        [DataMember]
        public DateTime? LastEmailDate { get; set; }

        /// <summary>
        /// Последняя рассылка по SMS.
        /// </summary>
        [DataMember]
        public DateTime? LastSmsDate { get; set; }

        /// <summary>
        /// Последняя рассылка по ии.
        /// </summary>
        [DataMember]
        public DateTime? LastPushDate { get; set; }

        /// <summary>
        /// Тип повторения.
        /// </summary>
        [DataMember]
        public RepeatType? RepeatType { get; set; }

        /// <summary>
        /// День месяца (для Monthly).
        /// </summary>
        [DataMember]
        public int? DayOfMonth { get; set; }

        /// <summary>
        /// День(и) недели (для Week).
        /// </summary>
        [DataMember]
        public DaysOfWeek? DaysOfWeek { get; set; }

        /// <summary>
        /// День в году (для Annually).
        /// </summary>
        [DataMember]
        public int? DayAnnually { get; set; }

        /// <summary>
        /// Месяц в году (для Annually).
        /// </summary>
        [DataMember]
        public int? MonthAnnually { get; set; }

        /// <summary>
        /// Время отправки.
        /// </summary>
        [DataMember]
        public TimeSpan? SendingTime { get; set; }

        /// <summary>
        /// Релевантно следующим часам.
        /// </summary>
        [DataMember]
        public int? RelevantForHours { get; set; }

        /// <summary>
        /// Предотвращать дубликаты в течении дней.
        /// </summary>
        [DataMember]
        public int? PreventDuplicatesDaysCount { get; set; }

        /// <summary>
        /// На сколько дней рассылать до ДР.
        /// </summary>
        [DataMember]
        public int? BirthdayShift { get; set; }

        /// <summary>
        /// Для гостей без категорий.
        /// </summary>
        [DataMember]
        public bool? ForGuestsWithoutCategories { get; set; }

        /// <summary>
        /// Характер отбора категорий: все, начиная с одной выбранной, включая выбранные.
        /// </summary>
        [DataMember]
        public GuestCategoriesSelectType? GuestCategoriesSelectType { get; set; }

        /// <summary>
        /// Последнее посещение gte X дней от текущей даты.
        /// </summary>
        [DataMember]
        public int? LastVisitShiftFrom { get; set; }

        /// <summary>
        /// Последнее посещение lte X дней от текущей даты.
        /// </summary>
        [DataMember]
        public int? LastVisitShiftTo { get; set; }

        /// <summary>
        /// Источник согласия на рассылку.
        /// </summary>
        [DataMember]
        public SubscriptionConsentType SubscriptionConsentType { get; set; }

        #endregion

        #region Public Members

        /// <inheritdoc cref="CompanyExportDataContract.GetPropertyValue(string)" />
        public override object GetPropertyValue(string propName)
        {
            // Exact-match dispatch over all 41 names. Adding a property means adding its case here
            // as well as its entry in both static collections.
            switch (propName)
            {
                case "Id":
                    return this.Id;
                case "Revision":
                    return this.Revision;
                case "LegalEntityId":
                    return this.LegalEntityId;
                // OrganizationId and NetworkId are both nullable, and either may come back as
                // null; LegalEntityId above never does.
                case "OrganizationId":
                    return this.OrganizationId;
                case "NetworkId":
                    return this.NetworkId;
                case "Name":
                    return this.Name;
                case "EmailTemplate":
                    return this.EmailTemplate;
                case "EmailSubject":
                    return this.EmailSubject;
                case "SubscriptionType":
                    return this.SubscriptionType;
                case "WalletNotificationType":
                    return this.WalletNotificationType;
                case "SmsTemplate":
                    return this.SmsTemplate;
                case "PushSubscriptionId":
                    return this.PushSubscriptionId;
                case "PushTemplate":
                    return this.PushTemplate;
                case "StartDate":
                    return this.StartDate;
                case "EndDate":
                    return this.EndDate;
                // The four counters, WalletPushCount, SmsCount, EmailsCount and PushCount, are
                // each returned as a boxed int.
                case "WalletPushCount":
                    return this.WalletPushCount;
                case "SmsCount":
                    return this.SmsCount;
                case "EmailsCount":
                    return this.EmailsCount;
                case "PushCount":
                    return this.PushCount;
                case "IsActive":
                    return this.IsActive;
                case "WhenCreated":
                    return this.WhenCreated;
                case "LastUpdate":
                    return this.LastUpdate;
                case "LastProcessed":
                    return this.LastProcessed;
                case "CreatorId":
                    return this.CreatorId;
                case "LastEmailDate":
                    return this.LastEmailDate;
                case "LastSmsDate":
                    return this.LastSmsDate;
                case "LastPushDate":
                    return this.LastPushDate;
                // An unset RepeatType returns null. A set one returns a boxed RepeatType, not a
                // boxed RepeatType?.
                case "RepeatType":
                    return this.RepeatType;
                case "DayOfMonth":
                    return this.DayOfMonth;
                // The property and its type share the name DaysOfWeek; this.DaysOfWeek reads the
                // property, whose declared type is nullable.
                case "DaysOfWeek":
                    return this.DaysOfWeek;
                case "DayAnnually":
                    return this.DayAnnually;
                case "MonthAnnually":
                    return this.MonthAnnually;
                // SendingTime returns a boxed TimeSpan when set and null otherwise.
                case "SendingTime":
                    return this.SendingTime;
                case "RelevantForHours":
                    return this.RelevantForHours;
                case "PreventDuplicatesDaysCount":
                    return this.PreventDuplicatesDaysCount;
                case "BirthdayShift":
                    return this.BirthdayShift;
                // ForGuestsWithoutCategories is a bool?, so three results are possible: true,
                // false or null.
                case "ForGuestsWithoutCategories":
                    return this.ForGuestsWithoutCategories;
                case "GuestCategoriesSelectType":
                    return this.GuestCategoriesSelectType;
                case "LastVisitShiftFrom":
                    return this.LastVisitShiftFrom;
                case "LastVisitShiftTo":
                    return this.LastVisitShiftTo;
                // SubscriptionConsentType is non-nullable, so this last case always returns a
                // boxed enum value.
                case "SubscriptionConsentType":
                    return this.SubscriptionConsentType;

                // Any name outside the 41 above lands here.
                default:
                    // Throws with "MessagesSubscription" in the message and the rejected name as
                    // ActualValue.
                    throw new ArgumentOutOfRangeException(nameof(propName), propName, "Unknown property " + propName + " for " + GetType().Name + " contract.");
            }
        }

        /// <inheritdoc cref="CompanyExportDataContract.GetPropertyNames()" />
        public override string[] GetPropertyNames()
        {
            // Returns the subscription's shared static name array.
            return propertyNames;
        }

        /// <inheritdoc cref="CompanyExportDataContract.GetPropertyTypes()" />
        public override IReadOnlyDictionary<string, Type> GetPropertyTypes()
        {
            // Returns the subscription's shared static type map.
            return PropertyTypes;
        }

        #endregion
    }

    /// <summary>
    /// Сеть.
    /// </summary>
    /// <remarks>
    /// Unique by: Id, (Name + CompanyId)
    /// </remarks>
    [DataContract]
    public class Network : CompanyExportDataContract
    {
        #region Fields

        /// <summary>
        /// Nine exported names. IsDeleted and WhenDeleted are exported like any other field;
        /// nothing in this class filters out deleted networks.
        /// </summary>
        private static readonly string[] propertyNames =
        {
            "Id", "Revision", "Name", "ExternalId", "CompanyId", "IsDeleted", "WhenDeleted",
            "ForcedSyncForAddedOrganizations", "SettingsForAddedOrganizations"
        };

        /// <summary>
        /// WhenDeleted is DateTime? while IsDeleted is bool. Nothing in this class ties the two
        /// together, so either can be set without the other.
        /// </summary>
        private static readonly IReadOnlyDictionary<string, Type> PropertyTypes = new Dictionary<string, Type>
        {
            { "Id", typeof(Guid) },
            { "Revision", typeof(long) },
            { "Name", typeof(string) },
            { "ExternalId", typeof(string) },
            { "CompanyId", typeof(short) },
            { "IsDeleted", typeof(bool) },
            { "WhenDeleted", typeof(DateTime?) },
            { "ForcedSyncForAddedOrganizations", typeof(bool) },
            { "SettingsForAddedOrganizations", typeof(NetworkSettingsForAddedOrganizations) }
        };

        #endregion

        #region Properties

        /// <summary>
        /// Название.
        /// </summary>
        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// Идентификатор созданной организации корпорации в клиентской базе.
        /// </summary>
        [DataMember]
        public string ExternalId { get; set; }

        /// <summary>
        /// Компания.
        /// </summary>
        [DataMember]
        public short CompanyId { get; set; }

        /// <summary>
        /// Удаленная.
        /// </summary>
        [DataMember]
        public bool IsDeleted { get; set; }

        /// <summary>
        /// Удалена на.
        /// </summary>
        [DataMember]
        public DateTime? WhenDeleted { get; set; }

        /// <summary>
        /// Принудительная синхронизация для добавляемых организаций
        /// </summary>
        [DataMember]
        public bool ForcedSyncForAddedOrganizations { get; set; }

        /// <summary>
        /// Параметры настроек для добавляемых организаций (LocalOnly и TransportAndLocal)
        /// </summary>
        [DataMember]
        public NetworkSettingsForAddedOrganizations SettingsForAddedOrganizations { get; set; }

        #endregion

        #region Public Members

        /// <inheritdoc cref="CompanyExportDataContract.GetPropertyValue(string)" />
        public override object GetPropertyValue(string propName)
        {
            // Exact-match dispatch over the nine names above.
            switch (propName)
            {
                case "Id":
                    return this.Id;
                case "Revision":
                    return this.Revision;
                case "Name":
                    return this.Name;
                case "ExternalId":
                    return this.ExternalId;
                case "CompanyId":
                    return this.CompanyId;
                case "IsDeleted":
                    return this.IsDeleted;
                // Returns null when WhenDeleted is unset, otherwise a boxed DateTime.
                case "WhenDeleted":
                    return this.WhenDeleted;
                case "ForcedSyncForAddedOrganizations":
                    return this.ForcedSyncForAddedOrganizations;
                // Returns SettingsForAddedOrganizations as stored on the object.
                case "SettingsForAddedOrganizations":
                    return this.SettingsForAddedOrganizations;

                // Reached for every name other than the nine handled above.
                default:
                    // Throws with "Network" in the message and the rejected name as ActualValue.
                    throw new ArgumentOutOfRangeException(nameof(propName), propName, "Unknown property " + propName + " for " + GetType().Name + " contract.");
            }
        }

        /// <inheritdoc cref="CompanyExportDataContract.GetPropertyNames()" />
        public override string[] GetPropertyNames()
        {
            // Returns the network's shared static name array.
            return propertyNames;
        }

        /// <inheritdoc cref="CompanyExportDataContract.GetPropertyTypes()" />
        public override IReadOnlyDictionary<string, Type> GetPropertyTypes()
        {
            // Returns the network's shared static type map.
            return PropertyTypes;
        }

        #endregion
    }

    /// <summary>
    /// Транзакция Уведомления для пользователя.
    /// </summary>
    [DataContract]
    public class NotificationTransaction : CompanyExportDataContract
    {
        #region Fields

        /// <summary>
        /// Thirteen exported names. TransactionType is listed under its property name here, and its
        /// column name is given separately in PropertyDbColumnNamesInner.
        /// </summary>
        private static readonly string[] propertyNames =
        {
            "Id", "Revision", "TransactionType", "CreatedOn", "OrderId", "SpecificLoginInfoId", "CompanyId",
            "MarketingCampaignId", "ActionId", "Text", "DieTime", "TerminalGroupId", "SubscriptionId"
        };

        /// <summary>
        /// CreatedOn and DieTime use DateTimeOffset rather than DateTime, so they keep their offset
        /// from UTC. OrderId is a required Guid, while the other identifiers are nullable.
        /// </summary>
        private static readonly IReadOnlyDictionary<string, Type> PropertyTypes = new Dictionary<string, Type>
        {
            { "Id", typeof(Guid) },
            { "Revision", typeof(long) },
            { "TransactionType", typeof(string) },
            { "CreatedOn", typeof(DateTimeOffset) },
            { "OrderId", typeof(Guid) },
            { "SpecificLoginInfoId", typeof(Guid?) },
            { "CompanyId", typeof(short) },
            { "MarketingCampaignId", typeof(Guid?) },
            { "ActionId", typeof(Guid?) },
            { "Text", typeof(string) },
            { "DieTime", typeof(DateTimeOffset) },
            { "TerminalGroupId", typeof(Guid?) },
            { "SubscriptionId", typeof(Guid?) }
        };

        /// <summary>
        /// Maps property names to database column names. Only this class in the file overrides the
        /// mapping, and it lists a single entry, TransactionType to the column dtype. No other
        /// property has an entry here.
        /// </summary>
        private static readonly IReadOnlyDictionary<string, string> PropertyDbColumnNamesInner = new Dictionary<string, string>
        {
            { "TransactionType", "dtype" }
        };

        #endregion

        #region Properties

        /// <summary>
        /// Тип транзакции
        /// </summary>
        [DataMember]
        public string TransactionType { get; set; }

        /// <summary>
        /// Создано на
        /// </summary>
        [DataMember]
        public DateTimeOffset CreatedOn { get; set; }

        /// <summary>
        /// Идентификатор заказа
        /// </summary>
        [DataMember]
        public Guid OrderId { get; set; }

        /// <summary>
        /// Идентификатор истории входа
        /// </summary>
        [DataMember]
        public Guid? SpecificLoginInfoId { get; set; }

        /// <summary>
        /// Код компании - свойство из CompanyAssociatedEntityBase.
        /// </summary>
        [DataMember]
        public short CompanyId { get; set; }

        /// <summary>
        /// Идентификатор маркетигновой кампании
        /// </summary>
        [DataMember]
        public Guid? MarketingCampaignId { get; set; }

        /// <summary>
        /// Идентификатор действия
        /// </summary>
        [DataMember]
        public Guid? ActionId { get; set; }

        /// <summary>
        /// Текст
        /// </summary>
        [DataMember]
        public string Text { get; set; }

        /// <summary>
        /// Срок жизни
        /// </summary>
        [DataMember]
        public DateTimeOffset DieTime { get; set; }

        /// <summary>
        /// Идентификатор группы точек продаж
        /// </summary>
        [DataMember]
        public Guid? TerminalGroupId { get; set; }

        /// <summary>
        /// Идентификатор подписки
        /// </summary>
        [DataMember]
        public Guid? SubscriptionId { get; set; }

        #endregion

        #region Public Members

        /// <inheritdoc cref="CompanyExportDataContract.GetPropertyValue(string)" />
        public override object GetPropertyValue(string propName)
        {
            // Exact-match dispatch over the thirteen names above.
            switch (propName)
            {
                case "Id":
                    return this.Id;
                case "Revision":
                    return this.Revision;
                case "TransactionType":
                    return this.TransactionType;
                // CreatedOn comes back as a boxed DateTimeOffset, not a DateTime, so unbox it with
                // that type.
                case "CreatedOn":
                    return this.CreatedOn;
                case "OrderId":
                    return this.OrderId;
                case "SpecificLoginInfoId":
                    // SpecificLoginInfoId is nullable and returns null when unset.
                    return this.SpecificLoginInfoId;               
                case "CompanyId":
                    return this.CompanyId;
                case "MarketingCampaignId":
                    return this.MarketingCampaignId;
                case "ActionId":
                    return this.ActionId;
                case "Text":
                    return this.Text;
                // DieTime is a non-nullable DateTimeOffset, so this case always returns a value.
                case "DieTime":
                    return this.DieTime;             
                case "TerminalGroupId":
                    return this.TerminalGroupId;
                case "SubscriptionId":
                    return this.SubscriptionId;

                // Any other name reaches this branch, including "dtype": the column name is not a
                // property name and is not accepted here.
                default:
                    // Throws with "NotificationTransaction" in the message and the rejected name
                    // as ActualValue.
                    throw new ArgumentOutOfRangeException(nameof(propName), propName, "Unknown property " + propName + " for " + GetType().Name + " contract.");
            }
        }

        /// <inheritdoc cref="CompanyExportDataContract.GetPropertyNames()" />
        public override string[] GetPropertyNames()
        {
            // Returns the transaction's shared static name array.
            return propertyNames;
        }

        /// <inheritdoc cref="CompanyExportDataContract.GetPropertyTypes()" />
        public override IReadOnlyDictionary<string, Type> GetPropertyTypes()
        {
            // Returns the transaction's shared static type map.
            return PropertyTypes;
        }

        /// <inheritdoc cref="CompanyExportDataContract.PropertyDbColumnNames" />
        protected override IReadOnlyDictionary<string, string> PropertyDbColumnNames
        {
            // Returns the one static map for every instance. The property is protected, so it is
            // reached only from within the contract class hierarchy, not by outside callers.
            get { return PropertyDbColumnNamesInner; }
        }

        #endregion
    }
}
