using System;
using Brarovo.Framework.Common.Currency;

namespace LoyaltyProgramEngine.Context
{
    /// <inheritdoc />
    public class Organization : ILoyaltyOrganization
    {
        /// <summary>
        /// Название организации
        /// </summary>
        public string Name { get; }

        /// <summary>
        /// Валюта
        /// </summary>
        public ICurrency Currency { get; }

        /// <summary>
        /// Кол-во знаков после запятой
        /// </summary>
        public int DecimalPartLength { get; }
        
        /// <summary>
        /// Минимальная возможная сумма для расчёта со сдачей
        /// </summary>
        public decimal MinimumDenomination { get; }
        
        /// <summary>
        /// Ид временной зоны организации
        /// </summary>
        public string OrganizationTimeZoneId { get; }
        
        /// <summary>
        /// Ид временной зоны родительской организации для построения графиков с гетерогенным (разновременным) графиком
        /// </summary>
        public string PatternOrganizationTimeZoneId { get; }

        /// <param name="name"> Идентификатор организации. </param>
        /// <param name="currency"> Валюта. </param>
        public Organization(string name, ICurrency currency, decimal minimumDenomination, int decimalPartLength, string organizationTimeZoneId, string patternOrganizationTimeZoneId)
        {
            // Only currency is checked. Name, both time-zone ids, the denomination and the decimal
            // part length are stored unchecked, so null ids and zero or negative numbers pass
            // through.
            Name = name;
            // Currency is required because the money formatting in special-price discounts reads
            // it.
            Currency = currency ?? throw new ArgumentNullException(nameof(currency));
            MinimumDenomination = minimumDenomination;
            DecimalPartLength = decimalPartLength;
            OrganizationTimeZoneId = organizationTimeZoneId;
            PatternOrganizationTimeZoneId = patternOrganizationTimeZoneId;
        }
    }
}
