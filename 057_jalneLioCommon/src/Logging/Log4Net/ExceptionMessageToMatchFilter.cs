using System;
using log4net.Core;
using log4net.Filter;

namespace jalneLio.Common.Logging.Log4Net
{
	/// <summary>
	/// Matches against the full exception string, not the rendered message. A regex, when set,
	/// takes priority over StringToMatch.
	/// </summary>
	public class ExceptionMessageToMatchFilter : StringMatchFilter
	{
		public override FilterDecision Decide(LoggingEvent loggingEvent)
		{
			if (loggingEvent == null)
				throw new ArgumentNullException("loggingEvent");

			// Events without an exception are left to the next filters in the chain.
			if (loggingEvent.ExceptionObject == null)
			{
				return FilterDecision.Neutral;
			}

			var exceptionMessage = loggingEvent.GetExceptionString();

			if (exceptionMessage == null)
			{
				return FilterDecision.Neutral;
			}

			if (m_regexToMatch != null)
			{
				if (!m_regexToMatch.Match(exceptionMessage).Success)
				{
					// No match
					return FilterDecision.Neutral;
				}

				if (AcceptOnMatch)
				{
					// we've matched the string, return Accept
					return FilterDecision.Accept;
				}
				
				// we've matched the string, no more delegation
				return FilterDecision.Deny;
			}

			// Ordinal, case-sensitive substring match.
			if (StringToMatch != null && exceptionMessage.IndexOf(StringToMatch, StringComparison.Ordinal) != -1)
			{
				if (AcceptOnMatch)
				{
					// we've matched the string, return Accept
					return FilterDecision.Accept;
				}
				
				// we've matched the string, no more delegation
				return FilterDecision.Deny;
			}
			
			// no match, return neutral
			return FilterDecision.Neutral;
		}
	}
}
