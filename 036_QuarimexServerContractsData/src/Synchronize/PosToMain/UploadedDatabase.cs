/*
 * Reports the database file paths a POS uploaded plus any error messages. Only the paths are
 * required on the wire, and both arrays are stored as given.
 */
using System.Runtime.Serialization;

namespace Quarimex.Server.Contracts.Data.Synchronize.PosToMain
{
	[DataContract(Name="uploadedDatabase")]
	public class UploadedDatabase
	{
		public UploadedDatabase(string[] databasePaths, string[] errors)
		{
			DatabasePaths = databasePaths;
			Errors = errors;
		}

		[DataMember(Name="databasePaths", IsRequired = true)]
		public string[] DatabasePaths { get; private set; }

		[DataMember(Name="errors", IsRequired = false)]
		public string[] Errors { get; private set; }
	}
}
