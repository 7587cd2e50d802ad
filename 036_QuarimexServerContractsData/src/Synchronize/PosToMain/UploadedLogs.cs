/*
 * Reports the log file paths a POS uploaded plus any error messages; errors may be absent from a
 * payload, paths may not.
 */
using System.Runtime.Serialization;

namespace Quarimex.Server.Contracts.Data.Synchronize.PosToMain
{
	[DataContract(Name="uploadedLogs")]
	public class UploadedLogs
	{
		public UploadedLogs(string[] logsPaths, string[] errors)
		{
			LogsPaths = logsPaths;
			Errors = errors;
		}

		[DataMember(Name="logsPaths", IsRequired = true)]
		public string[] LogsPaths { get; private set; }

		[DataMember(Name="errors", IsRequired = false)]
		public string[] Errors { get; private set; }
	}
}
