using JetBrains.Annotations;
using NHibernate;
using jalneLio.Common.Domain.DAL;
using jalneLio.Domain.BO.Crm;

namespace jalneLio.Domain.DAL
{
	/// <summary>
	/// Storage for events about sent messages.
	/// </summary>
	public interface IMessageSentEventRepository : IRepository<MessageSentEvent>
	{
		/// <summary>
		/// Counts the events of one type for one message subscription.
		/// </summary>
		int GetAmountByMessageSubscriptionAndEventType([NotNull] ISession session, [NotNull] MessagesSubscription messageSubscription, MessageSentEventType eventType);

		/// <param name="session">Сессия БД.</param>
		/// <param name="eventTypes">Типы событий, количество которых необходимо получить.</param>
		/// <returns>
		///     Количество событий <see cref="MessageSentEvent" />, у которых
		///     в поле <see cref="MessageSentEvent.EventType" /> указано одно из перечисленных в перечислении <paramref name="eventTypes"/>.
		/// </returns>
		int GetAmountByEventTypes([NotNull] ISession session, params MessageSentEventType[] eventTypes);
	}
}
