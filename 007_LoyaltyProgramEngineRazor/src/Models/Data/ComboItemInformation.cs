using System;
using System.Diagnostics.CodeAnalysis;
using JetBrains.Annotations;
using Newtonsoft.Json;

namespace LoyaltyProgramEngine.Razor.Models.Data
{
    /// <summary>
    /// Информация о блюде, относящемся к комбо.
    /// </summary>
    [PublicAPI]
    public sealed class ComboItemInformation
    {
        /// <summary>
        /// Id комбо-комплекта.
        /// </summary>
        [PublicAPI]
        public Guid ComboId { get; private set; }

        /// <summary>
        /// Id комбо-источника.
        /// </summary>
        [PublicAPI]
        public Guid SourceId { get; private set; }

        /// <summary>
        /// Id группы.
        /// </summary>
        [PublicAPI]
        public Guid GroupId { get; private set; }

        /// <summary>
        /// Конструктор класса информации о блюде, относящемся к комбо.
        /// </summary>
        [JsonConstructor]
        public ComboItemInformation(Guid comboId, Guid sourceId, Guid groupId)
        {
            // Values are stored as deserialized, with no checks.
            ComboId = comboId;
            SourceId = sourceId;
            GroupId = groupId;
        }

        /// <summary>
        /// Конструктор класса информации о блюде, относящемся к комбо.
        /// </summary>
        /// <param name="comboItemInformation">Информация о блюде, относящемся к комбо.</param>
        [SuppressMessage("ReSharper", "PossibleNullReferenceException", Justification = "Context checked at entry point")]
        public ComboItemInformation([NotNull] LoyaltyProgramEngine.Context.OrderItem.ComboItemInformation comboItemInformation)
        {
            // This model is not registered in a context, so each call builds a new instance.
            // OrderItem calls it only when combo information exists.
            if (comboItemInformation == null) throw new ArgumentNullException(nameof(comboItemInformation));

            // The source's ComboSourceId maps to SourceId here, and the other ids keep their
            // names.
            ComboId = comboItemInformation.ComboId;
            SourceId = comboItemInformation.ComboSourceId;
            GroupId = comboItemInformation.GroupId;
        }
    }
}
