using System;
using System.Diagnostics.CodeAnalysis;
using JetBrains.Annotations;

namespace LoyaltyProgramEngine.Razor.Models.Data
{
    /// <summary>
    /// Заказ на доставку.
    /// </summary>
    [PublicAPI]
    public sealed class Delivery
    {
        /// <summary>
        /// Дата и время доставки.
        /// </summary>
        [PublicAPI]
        public DateTimeOffset DeliveryDate { get; set; }

        /// <summary>
        /// Тип доставки.
        /// </summary>
        [PublicAPI]
        public DeliveryType DeliveryType { get; set; }

        /// <summary>
        /// Рекламный источник, по данным Brarovo.
        /// </summary>
        [PublicAPI]
        public string MarketingSource { get; set; }

        /// <summary>
        /// Рекламный источник, по которому пришел гость, по данным внешнего сайта доставки.
        /// </summary>
        [PublicAPI]
        public string SourceKey { get; set; }

        /// <summary>
        /// Город.
        /// </summary>
        [PublicAPI]
        public string City { get; set; }

        /// <summary>
        /// Улица.
        /// </summary>
        [PublicAPI]
        public string Street { get; set; }

        /// <summary>
        /// Регион.
        /// </summary>
        [PublicAPI]
        public string Region { get; set; }

        /// <summary>
        /// Конструктор класса "Заказ на доставку".
        /// </summary>
        [SuppressMessage("ReSharper", "PossibleNullReferenceException", Justification = "Context checked at entry point")]
        public Delivery([NotNull] ConvertContext context, [NotNull] LoyaltyProgramEngine.Context.Delivery delivery)
        {
            // These checks run at run time because [NotNull] is not enforced.
            if (context == null) throw new ArgumentNullException(nameof(context));
            if (delivery == null) throw new ArgumentNullException(nameof(delivery));

            // The source delivery is registered before its fields are copied.
            context.Register(delivery, this);

            // The date keeps the offset given by the source.
            DeliveryDate = delivery.DeliveryDate;
            // The enum is mapped through EnumConverters rather than cast, so the template type
            // stays separate from the source enum.
            DeliveryType = EnumConverters.Convert(delivery.DeliveryType);
            MarketingSource = delivery.MarketingSource;
            SourceKey = delivery.SourceKey;
            City = delivery.City;
            Street = delivery.Street;
            Region = delivery.Region;
        }
    }
}
