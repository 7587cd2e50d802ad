/*
 * Read-only certificate model with an id, an optional series id and a number. It is built either
 * from JSON through the JsonConstructor-marked constructor or from an engine certificate through a
 * ConvertContext. The converting constructor checks its arguments, registers the source object
 * together with this instance in the context, and then copies the three values.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using JetBrains.Annotations;
using Newtonsoft.Json;

namespace LoyaltyProgramEngine.Razor.Models.Data
{
    /// <summary>
    /// Сертификат.
    /// </summary>
    [PublicAPI]
    public sealed class Certificate
    {
        /// <summary>
        /// Уникальный id.
        /// </summary>
        public Guid Id { get; private set; }

        /// <summary>
        /// id серии сертификата.
        /// </summary>
        public Guid? SeriesId { get; private set; }

        /// <summary>
        /// Номер.
        /// </summary>
        [PublicAPI]
        public string Number { get; private set; }

        /// <summary>
        /// Конструктор сертификата.
        /// </summary>
        /// <param name="id">Id.</param>
        /// <param name="seriesId">Id серии.</param>
        /// <param name="number">Номер.</param>
        [JsonConstructor]
        public Certificate(Guid id, Guid? seriesId, string number)
        {
            // The JSON path copies values as given, with no checks, so SeriesId and Number may end
            // up null.
            Id = id;
            SeriesId = seriesId;
            Number = number;
        }

        /// <summary>
        /// Конструктор сертификата.
        /// </summary>
        /// <param name="context">Конвертер.</param>
        /// <param name="certificate">Сертификат.</param>
        [SuppressMessage("ReSharper", "PossibleNullReferenceException", Justification = "Context checked at entry point")]
        public Certificate([NotNull] ConvertContext context, [NotNull] LoyaltyProgramEngine.Context.Certificate certificate)
        {
            if (context == null) throw new ArgumentNullException(nameof(context));
            if (certificate == null) throw new ArgumentNullException(nameof(certificate));

            // Registration runs only after both null checks pass, so a rejected input never
            // reaches the context.
            context.Register(certificate, this);

            // Values are copied unchanged, so a null source Number stays null here, unlike
            // MagnetCard, which substitutes an empty string.
            Id = certificate.Id;
            SeriesId = certificate.SeriesId;
            Number = certificate.Number;
        }
    }
}
