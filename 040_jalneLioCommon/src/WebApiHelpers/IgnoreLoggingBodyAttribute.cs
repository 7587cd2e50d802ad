using System;

namespace jalneLio.Common.WebApiHelpers
{
	/// <summary>
	/// Marks a Web API action whose request body is not written to the log. IgnoredRoute names the
	/// route when the action has no ActionName.
	/// </summary>
	[AttributeUsage(AttributeTargets.Method)]
	public sealed class IgnoreLoggingBodyAttribute : Attribute
	{
		public string IgnoredRoute { get; set; }
	}
}
