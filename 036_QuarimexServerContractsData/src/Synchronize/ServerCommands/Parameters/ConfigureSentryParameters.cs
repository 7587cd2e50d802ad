/*
 * Carries a token and a list of error filters, each a pair of regular-expression strings, one for
 * a message and one for an exception stack.
 */
namespace Quarimex.Server.Contracts.Data.Synchronize.ServerCommands.Parameters;

using System.Runtime.Serialization;

[DataContract(Name = "configureSentryParameters")]
public sealed class ConfigureSentryParameters : CommandParameters
{
	/// <summary>
	/// Both arguments are stored as given, so a null token or null filter array is accepted
	/// unchanged.
	/// </summary>
	public ConfigureSentryParameters(string token, ErrorFilter[] ignoredErrorFilters)
	{
		Token = token;
		IgnoredErrorFilters = ignoredErrorFilters;
	}

	[DataMember(Name = "token")]
	public string Token { get; set; }

	[DataMember(Name = "ignoredErrorFilters")]
	public ErrorFilter[] IgnoredErrorFilters { get; set; }

	[DataContract(Name = "errorFilter")]
	public class ErrorFilter
	{
		/// <summary>
		/// The patterns stay plain text here, and nothing in this class compiles or checks them.
		/// </summary>
		public ErrorFilter(string messageFilterRegex, string exceptionStackFilterRegex)
		{
			MessageFilterRegex = messageFilterRegex;
			ExceptionStackFilterRegex = exceptionStackFilterRegex;
		}

		[DataMember(Name = "messageFilterRegex")]
		public string MessageFilterRegex { get; private set; }

		[DataMember(Name = "exceptionStackFilterRegex")]
		public string ExceptionStackFilterRegex { get; private set; }
	}
}
