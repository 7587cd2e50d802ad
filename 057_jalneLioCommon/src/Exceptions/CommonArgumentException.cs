/*
 * An ArgumentException that defaults to Warn, so Log4NetLogWrapper.Error writes it as a warning.
 */
using System;

namespace jalneLio.Common.Exceptions
{
	public class CommonArgumentException : ArgumentException, IExceptionLogLevel
	{
		public ApiExceptionLogLevel LogLevel { get; set; } = ApiExceptionLogLevel.Warn;
		
		public CommonArgumentException(string message) : base(message)
		{
		}
	}
}
