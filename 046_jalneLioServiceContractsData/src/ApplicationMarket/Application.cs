using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data.ApplicationMarket
{
    /// <summary>
    /// Optional bools such as CanHaveManyClients read as false when absent. Optional strings and
    /// lists read as null.
    /// </summary>
    [DataContract]
    public class Application
    {
        /// <summary>
        /// Placeholders are matched as literal text, braces included. Substitute them with
        /// string.Replace; string.Format would read the braces as format items and throw
        /// FormatException.
        /// </summary>
        public const string BizUserAccessTokenPlaceholder = "{bizUserAccessToken}";
        public const string OrganizationIdPlaceholder = "{organizationId}";

        /// <summary>
        /// Возвращает идентификатор приложения.
        /// </summary>
        [DataMember(IsRequired = true)]
        public Guid Id { get; set; }

        /// <summary>
        /// Возвращает название приложения.
        /// </summary>
        [DataMember(IsRequired = true)]
        public string Name { get; set; }

        /// <summary>
        /// Возвращает количество лицензий на приложение.
        /// </summary>
        [DataMember(IsRequired = true)]
        public decimal Quantity { get; set; }

        /// <summary>
        /// Возвращает краткое описание приложения.
        /// </summary>
        [DataMember(IsRequired = false)]
        public string Description { get; set; }

        /// <summary>
        /// Возвращает URL web-сайта, с которым работает приложение.
        /// </summary>
        [DataMember(IsRequired = false)]
        public string WebSiteUrl { get; set; }

        /// <summary>
        /// Возвращает URL приложения в App Store.
        /// </summary>
        [DataMember(IsRequired = false)]
        public string AppStoreUrl { get; set; }

        /// <summary>
        /// Возвращает URL приложения в Google Play.
        /// </summary>
        [DataMember(IsRequired = false)]
        public string GooglePlayUrl { get; set; }

        /// <summary>
        /// Возвращает тип приложения.
        /// </summary>
        [DataMember(IsRequired = true)]
        public ApplicationType ApplicationType { get; set; }

        /// <summary>
        /// Возвращает URL логотипа приложения.
        /// </summary>
        [DataMember(IsRequired = false)]
        public string LogoUrl { get; set; }

        /// <summary>
        /// Возвращает URL для получения настроек приложения.
        /// Содержит плейсхолдеры вида {placeholderName}, вместо которых нужно подставить соответствующее значения.
        /// </summary>
        /// <remarks>Полные списки плейсхолдеров в классе <see cref="Application" /></remarks>
        [DataMember(IsRequired = false)]
        public string SettingsUrl { get; set; }

        /// <summary>
        /// Возвращает скриншоты для демонстрации работы приложения.
        /// </summary>
        [DataMember(IsRequired = false)]
        public IList<ApplicationScreenshot> Screenshots { get; set; }

        /// <summary>
        /// Возвращает сообщение для пользователя, которое нужно показать при попытке подключения. 
        /// В случае отсутствия сообщения, считается, что подключение возможно.
        /// Содержит плейсхолдеры вида {placeholderName}, вместо которых нужно подставить соответствующее значения.
        /// </summary>
        [DataMember(IsRequired = false)]
        public string SubscriptionNotPossibleMessage { get; set; }

        /// <summary>
        /// Возвращает URL инструкции по подключению.
        /// </summary>
        [DataMember(IsRequired = false)]
        public string ConnectionManualUrl { get; set; }

        /// <summary>
        /// Optional, and reads as null when absent.
        /// </summary>
        [DataMember(IsRequired = false)]
        public string UserManualUrl { get; set; }

        /// <summary>
        /// Признак, что можно импортировать в несколько заведений.
        /// </summary>
        [DataMember(IsRequired = false)]
        public bool CanHaveManyClients { get; set; }

        /// <summary>
        /// Подпись для кнопки перехода в приложение.
        /// </summary>
        [DataMember(IsRequired = false)]
        public string SettingsButtonName { get; set; }

        /// <summary>
        /// Признак, что текущая учетная запись пользователя является владельцем приложения.
        /// </summary>
        [DataMember(IsRequired = false)]
        public bool IsOrganizationBoughtThisApplication { get; set; }

        /// <summary>
        /// Optional, and reads as null when absent.
        /// </summary>
        [DataMember(IsRequired = false)]
        public string DevelopersEmail { get; set; }

        /// <summary>
        /// Required: a payload without this product id fails to deserialize.
        /// </summary>
        [DataMember(IsRequired = true)]
        public Guid AppMarketProductId { get; set; }

        /// <summary>
        /// Prints only Id and Name, for example Id:&lt;guid&gt;, Name:&lt;name&gt;.
        /// </summary>
        public override string ToString()
        {
            return string.Format("Id:{0}, Name:{1}", Id, Name);
        }
    }

    /// <summary>
    /// Every member is required, including Description, so a screenshot without one fails to
    /// deserialize.
    /// </summary>
    [DataContract]
    public class ApplicationScreenshot
    {
        /// <summary>
        /// Public, so code can build a screenshot empty and set its members one by one.
        /// </summary>
        public ApplicationScreenshot()
        {
        }

        public ApplicationScreenshot(Guid id, string name, string description, string url)
        {
            Id = id;
            Name = name;
            Description = description;
            Url = url;
        }

        /// <summary>
        /// Возвращает идентификатор скриншота приложения.
        /// </summary>
        [DataMember(IsRequired = true)]
        public Guid Id { get; set; }

        /// <summary>
        /// Возвращает название скриншота приложения.
        /// </summary>
        [DataMember(IsRequired = true)]
        public string Name { get; set; }

        /// <summary>
        /// Возвращает краткое описание скриншота приложения.
        /// </summary>
        [DataMember(IsRequired = true)]
        public string Description { get; set; }

        /// <summary>
        /// Возвращает URL скриншота приложения.
        /// </summary>
        [DataMember(IsRequired = true)]
        public string Url { get; set; }
    }
}
