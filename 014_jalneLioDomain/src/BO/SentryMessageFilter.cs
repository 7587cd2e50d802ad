/*
 * A revisioned entity holding regex patterns that match message text and exception stack traces.
 */
using jalneLio.Common.Domain.BO.DB;

// ReSharper disable once CheckNamespace
namespace jalneLio.Domain.BO
{
	public class SentryMessageFilter : BaseRevisionEntity
	{
		public virtual string MessageFilterRegex { get; set; }

		public virtual string ExceptionStackFilterRegex { get; set; }
	}
}
