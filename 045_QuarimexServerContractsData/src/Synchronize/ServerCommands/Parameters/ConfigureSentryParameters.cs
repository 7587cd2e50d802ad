/*
 * Carries a token and a set of ignore filters for error reporting. Each filter is a pair of
 * optional regular-expression strings, one for the message and one for the exception stack.
 */
using System.Runtime.Serialization;

#nullable enable

namespace Quarimex.Server.Contracts.Data.Synchronize.ServerCommands.Parameters
{
	[DataContract(Name = "configureSentryParameters")]
	public sealed class ConfigureSentryParameters : CommandParameters
	{
		#region ctor

		/// <summary>
		/// The token may be null under the nullable annotations, but the filter array is declared
		/// non-nullable.
		/// </summary>
		public ConfigureSentryParameters(string? token, ErrorFilter[] ignoredErrorFilters)
		{
			Token = token;
			IgnoredErrorFilters = ignoredErrorFilters;
		}

		#endregion

		#region Properties

		[DataMember(Name = "token")]
		public string? Token { get; set; }

		[DataMember(Name = "ignoredErrorFilters")]
		public ErrorFilter[] IgnoredErrorFilters { get; set; }

		[DataContract(Name = "errorFilter")]
		public class ErrorFilter
		{
			#region ctor

			/// <summary>
			/// Both patterns are stored as given; nothing here checks or compiles them as regular
			/// expressions.
			/// </summary>
			public ErrorFilter(string? messageFilterRegex, string? exceptionStackFilterRegex)
			{
				MessageFilterRegex = messageFilterRegex;
				ExceptionStackFilterRegex = exceptionStackFilterRegex;
			}

			#endregion

			#region Properties

			[DataMember(Name = "messageFilterRegex")]
			public string? MessageFilterRegex { get; private set; }

			[DataMember(Name = "exceptionStackFilterRegex")]
			public string? ExceptionStackFilterRegex { get; private set; }

			#endregion
		}

		#endregion
	}
}
