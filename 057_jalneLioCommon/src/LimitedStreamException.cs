/*
 * Signals that LimitedStream has passed its size cap; ToJson catches it to return partial output.
 */
using System;

namespace jalneLio.Common
{
	internal sealed class LimitedStreamException : Exception
	{
        public LimitedStreamException(string message) : base(message)
		{
		}
	}
}
