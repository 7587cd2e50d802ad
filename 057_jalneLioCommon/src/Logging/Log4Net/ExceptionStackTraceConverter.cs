/*
 * A pattern converter that writes the logged exception's rendered text and is registered as
 * exstack by Log4NetUtils. Events without an exception produce nothing.
 */
using System.IO;
using log4net.Core;
using log4net.Layout.Pattern;

namespace jalneLio.Common.Logging.Log4Net
{
	public class ExceptionStackTraceConverter : PatternLayoutConverter
	{
		protected override void Convert(TextWriter writer, LoggingEvent loggingEvent)
		{
			if (loggingEvent.ExceptionObject == null)
			{
				return;
			}
			
			writer.Write(loggingEvent.GetExceptionString());
		}
	}
}
