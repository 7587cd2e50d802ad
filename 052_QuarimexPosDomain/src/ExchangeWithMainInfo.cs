/*
 * Keeps timestamps of the latest exchange attempt, the latest success and the latest error with
 * its message; each apply call updates the shared last-exchange time and leaves the other
 * outcome's fields untouched.
 */
using System;

namespace Quarimex.Pos.Domain
{
	public class ExchangeWithMainInfo
	{
		public DateTime? LastExchangeTime { get; private set; }

		public DateTime? LastSuccessExchangeTime { get; private set; }

		public DateTime? LastErrorExchangeTime { get; private set; }

		public string LastErrorExchangeMessage { get; private set; }

		public void ApplySuccessExchange(DateTime exchangeTime)
		{
			LastExchangeTime = exchangeTime;
			LastSuccessExchangeTime = exchangeTime;
		}

		public void ApplyErrorExchange(DateTime exchangeTime, string errorMessage)
		{
			LastExchangeTime = exchangeTime;
			LastErrorExchangeTime = exchangeTime;
			LastErrorExchangeMessage = errorMessage;
		}
	}
}
