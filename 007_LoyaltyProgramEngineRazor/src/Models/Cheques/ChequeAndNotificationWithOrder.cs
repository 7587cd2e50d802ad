using System;
using JetBrains.Annotations;
using LoyaltyProgramEngine.Context;

namespace LoyaltyProgramEngine.Razor.Models.Cheques
{
    using LoyaltyProgramEngine.Razor.Models.Data;
	/// <summary>
	/// Base for models tied to an order. Order is set by every constructor except the parameterless
	/// one.
	/// </summary>
	public abstract class ChequeAndNotificationWithOrder : ChequeAndNotificationBase
	{
		/// <summary>
		/// Заказ, с которым связан чек
		/// </summary>
		[PublicAPI]
		[NotNull]
		public Order Order { get; private set; }

		/// <summary>
		/// Создает чек без дополнительных данных, используется для случаев когда механизм основного создания
		/// чека не работает
		/// </summary>
		[UsedImplicitly]
		protected ChequeAndNotificationWithOrder()
		{
		}

		/// <exception cref="ArgumentNullException"><paramref name="organization"/> is <see langword="null" />.</exception>
		/// <exception cref="ArgumentNullException"><paramref name="order"/> is <see langword="null" />.</exception>
		protected ChequeAndNotificationWithOrder(
			[NotNull] Organization organization,
			[NotNull] Order order,
			[CanBeNull] Guest guest,
			[CanBeNull] Certificate certificate,
			[NotNull] string template) : base(organization, guest, certificate, template)
		{
			// The deserialization path also rejects a null order, although its base accepts a null
			// organization there.
			this.Order = order ?? throw new ArgumentNullException(nameof(order));
		}

		/// <exception cref="ArgumentNullException"><paramref name="organization"/> is <see langword="null" />.</exception>
		/// <exception cref="ArgumentNullException"><paramref name="order"/> is <see langword="null" />.</exception>
		protected ChequeAndNotificationWithOrder(
			[NotNull] Organization organization,
			[NotNull] Order order,
			[CanBeNull] Guest guest,
			[CanBeNull] Certificate certificate,
			ICounterContext counterContext,
			[NotNull] string template) : base(organization, guest, certificate, counterContext, template)
		{
			// The base constructor runs first, so a null organization is reported before a null
			// order.
			this.Order = order ?? throw new ArgumentNullException(nameof(order));
		}
	}
}
