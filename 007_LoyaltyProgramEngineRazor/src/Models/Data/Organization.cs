/*
 * Describes a venue by name and currency, with the currency exposed only as ICurrency. The JSON
 * constructor takes the concrete JalneLioCurrencyHelper.SimpleCurrency, which Json.NET can
 * construct where it cannot construct the interface. The converting constructor checks its
 * arguments and registers the engine organization with this instance in the context. It then
 * builds a SimpleCurrency from the organization's currency, decimal part length and minimum
 * denomination.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using JetBrains.Annotations;
using LoyaltyProgramEngine.Context;
using Newtonsoft.Json;
using Brarovo.Framework.Common.Currency;

namespace LoyaltyProgramEngine.Razor.Models.Data
{
    /// <summary>
    /// Заведение.
    /// </summary>
    [PublicAPI]
    public sealed class Organization
    {
        /// <summary>
        /// Название.
        /// </summary>
        [PublicAPI]
        public string Name { get; private set; }

        /// <summary>
        /// Валюта.
        /// </summary>
        [PublicAPI, NotNull]
        public ICurrency Currency { get; private set; }

        /// <summary>
        /// Конструктор заведения.
        /// </summary>
        /// <param name="name">Название.</param>
        /// <param name="currency">Валюта.</param>
        [JsonConstructor]
        public Organization(string name, [NotNull] JalneLioCurrencyHelper.SimpleCurrency currency)
        {
            Name = name;
            // A null argument is stored despite the NotNull mark, since nothing here checks it.
            Currency = currency;
        }

        /// <summary>
        /// Конструктор заведения.
        /// </summary>
        /// <param name="context">Конвертер.</param>
        /// <param name="organization">Заведение.</param>
        [SuppressMessage("ReSharper", "PossibleNullReferenceException", Justification = "Context checked at entry point")]
        public Organization([NotNull] ConvertContext context, [NotNull] ILoyaltyOrganization organization)
        {
            if (context == null) throw new ArgumentNullException(nameof(context));
            if (organization == null) throw new ArgumentNullException(nameof(organization));

            // As in the other converting constructors, registration follows the null checks and
            // precedes every field assignment.
            context.Register(organization, this);

            Name = organization.Name;
            // A fresh SimpleCurrency is built on each conversion, so both construction paths leave
            // Currency holding the same concrete type.
            Currency = new JalneLioCurrencyHelper.SimpleCurrency(organization.Currency,
                organization.DecimalPartLength,
                organization.MinimumDenomination);
        }
    }
}
