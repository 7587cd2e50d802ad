/*
 * Application exception raised while running actions and conditions that can also carry a message
 * for the end user; only the two-string constructor sets that message, and the format constructor
 * builds its message with string.Format.
 */
using jalneLio.Common;
using System;

namespace LoyaltyProgramEngine.Exceptions
{
	/// <summary>
	/// Класс ошибки, выбрасываемой при выполнении акций и действий
	/// </summary>
	public class LoyaltyProgramEngineException : ApplicationException, IEndUserException
	{
		public LoyaltyProgramEngineException(string message) : base(message) { }

		public LoyaltyProgramEngineException(string message, string endUserMessage) : base(message)
		{
			EndUserMessage = endUserMessage;
		}

		public LoyaltyProgramEngineException(string messageFormat, params object[] parameters)
			: base(string.Format(messageFormat, parameters))
		{
		}

		public string EndUserMessage { get; private set; }
		public Exception BaseException { get { return this; } }
	}
}
