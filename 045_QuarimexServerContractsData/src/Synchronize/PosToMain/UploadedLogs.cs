/*
 * Reports the outcome of a log upload as the paths produced plus any error messages. Both are set
 * once through the constructor because the setters are private.
 */
using System.Runtime.Serialization;

namespace Quarimex.Server.Contracts.Data.Synchronize.PosToMain
{
	[DataContract(Name = "uploadedLogs")]
	public class UploadedLogs
	{
		public UploadedLogs(string[] logsPaths, string[] errors)
		{
			LogsPaths = logsPaths;
			Errors = errors;
		}

		#region Properties

		/// <summary>
		/// Must be present when deserialized, while Errors may be absent.
		/// </summary>
		[DataMember(Name = "logsPaths", IsRequired = true)]
		public string[] LogsPaths { get; private set; }

		[DataMember(Name = "errors", IsRequired = false)]
		public string[] Errors { get; private set; }

		#endregion
	}
}
