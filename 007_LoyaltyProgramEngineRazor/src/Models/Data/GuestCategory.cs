/*
 * Holds a guest category name, filled either from JSON or from an engine category through a
 * ConvertContext. The context is told about the source and model pair before the name is copied.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using JetBrains.Annotations;
using Newtonsoft.Json;

namespace LoyaltyProgramEngine.Razor.Models.Data
{
    /// <summary>
    /// Категория гостя.
    /// </summary>
    [PublicAPI]
    public sealed class GuestCategory
    {
        /// <summary>
        /// Название категории.
        /// </summary>
        [PublicAPI, NotNull]
        public string Name { get; private set; }

        /// <summary>
        /// Конструктор категории гостя.
        /// </summary>
        [JsonConstructor]
        public GuestCategory([NotNull] string name)
        {
            // The NotNull mark is not enforced, so a null name is stored as given.
            Name = name;
        }

        /// <summary>
        /// Конструктор категории гостя.
        /// </summary>
        /// <param name="context">Конвертер.</param>
        /// <param name="guestCategory">Категория гостя.</param>
        [SuppressMessage("ReSharper", "PossibleNullReferenceException", Justification = "Context checked at entry point")]
        public GuestCategory([NotNull] ConvertContext context, [NotNull] LoyaltyProgramEngine.Context.GuestCategory guestCategory)
        {
            if (context == null) throw new ArgumentNullException(nameof(context));
            if (guestCategory == null) throw new ArgumentNullException(nameof(guestCategory));

            // This runs after both null checks, so a failed check leaves the context untouched.
            context.Register(guestCategory, this);

            // Guest.HasGuestCategory compares this value with string ==, which is ordinal, so case
            // and spacing must match exactly.
            Name = guestCategory.Name;
        }
    }
}
