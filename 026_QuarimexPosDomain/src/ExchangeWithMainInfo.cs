using System;

using JetBrains.Annotations;

namespace Quarimex.Pos.Domain
{
	public class ExchangeWithMainInfo
	{
		/// <summary>
		/// Время последней синхронизации с сервером, вне зависимости от результата
		/// </summary>
		[CanBeNull]
		public DateTime? LastExchangeTime { get; private set; }

		/// <summary>
		/// Время последней синхронизации с сервером, завершившееся успешно 
		/// (если не было выбрасывано исключения или ошибки при обработке полученных данных)
		/// </summary>
		[CanBeNull]
		public DateTime? LastSuccessExchangeTime { get; private set; }

		/// <summary>
		/// Время последней синхронизации с сервером, завершившееся неуспешно
		/// </summary>
		[CanBeNull]
		public DateTime? LastErrorExchangeTime { get; private set; }

		/// <summary>
		/// Сообщение ошибки последней неуспешной синхронизации с сервером
		/// </summary>
		[CanBeNull]
		public string LastErrorExchangeMessage { get; private set; }

		/// <summary>
		/// A success updates only the general and success times; the last error time and message
		/// are kept, so they can still be read after a later success.
		/// </summary>
		public void ApplySuccessExchange(DateTime exchangeTime)
		{
			LastExchangeTime = exchangeTime;
			LastSuccessExchangeTime = exchangeTime;
		}

		/// <summary>
		/// An error updates the general and error times and replaces the stored message, and leaves
		/// the last success time as it was.
		/// </summary>
		public void ApplyErrorExchange(DateTime exchangeTime, string errorMessage)
		{
			LastExchangeTime = exchangeTime;
			LastErrorExchangeTime = exchangeTime;
			LastErrorExchangeMessage = errorMessage;
		}
	}
}
