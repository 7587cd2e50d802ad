/*
 * Reports the outcome of a database upload as the paths produced plus any error messages. Both are
 * set once through the constructor because the setters are private.
 */
using System.Runtime.Serialization;

namespace Quarimex.Server.Contracts.Data.Synchronize.PosToMain
{
	[DataContract(Name = "uploadedDatabase")]
	public class UploadedDatabase
	{
		public UploadedDatabase(string[] databasePaths, string[] errors)
		{
			DatabasePaths = databasePaths;
			Errors = errors;
		}

		#region Properties

		/// <summary>
		/// Must be present when deserialized, while Errors may be absent.
		/// </summary>
		[DataMember(Name = "databasePaths", IsRequired = true)]
		public string[] DatabasePaths { get; private set; }

		[DataMember(Name = "errors", IsRequired = false)]
		public string[] Errors { get; private set; }

		#endregion
	}
}
