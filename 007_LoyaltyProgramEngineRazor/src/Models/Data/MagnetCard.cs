using System;
using System.Diagnostics.CodeAnalysis;
using JetBrains.Annotations;
using Newtonsoft.Json;

namespace LoyaltyProgramEngine.Razor.Models.Data
{
    /// <summary>
    /// Магнитная карта пользователя.
    /// </summary>
    [PublicAPI]
    public sealed class MagnetCard
    {
        /// <summary>
        /// Название магнитной карты.
        /// </summary>
        [PublicAPI, NotNull]
        public string Track { get; private set; }

        /// <summary>
        /// Номер магнитной карты.
        /// </summary>
        [PublicAPI, NotNull]
        public string Number { get; private set; }

        /// <summary>
        /// Конструктор карты.
        /// </summary>
        /// <param name="track">Название.</param>
        /// <param name="number">Номер.</param>
        [JsonConstructor]
        public MagnetCard([NotNull] string track, [NotNull] string number)
        {
            // The JSON path stores values as given, with no empty-string fallback.
            Track = track;
            Number = number;
        }

        /// <summary>
        /// Конструктор карты.
        /// </summary>
        /// <param name="context">Конвертер.</param>
        /// <param name="magnetCard">Карта пользователя.</param>
        [SuppressMessage("ReSharper", "PossibleNullReferenceException", Justification = "Context checked at entry point")]
        public MagnetCard([NotNull] ConvertContext context, [NotNull] LoyaltyProgramEngine.Context.MagnetCard magnetCard)
        {
            if (context == null) throw new ArgumentNullException(nameof(context));
            if (magnetCard == null) throw new ArgumentNullException(nameof(magnetCard));

            // The source card is registered before its fields are copied.
            context.Register(magnetCard, this);

            Track = magnetCard.Track;
            // A null number becomes an empty string to keep the NotNull contract. Track has no
            // such fallback.
            Number = magnetCard.Number ?? string.Empty;
        }
    }
}
