/*
 * Describes a database upload request: where to upload, where to download, whether orders are
 * included, HTTP headers and extra parameters. All values are set once through the constructor.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Quarimex.Server.Contracts.Data.Synchronize.ServerCommands.Parameters
{
	[DataContract(Name = "uploadDatabaseParameters")]
	public sealed class UploadDatabaseParameters : CommandParameters
	{
		/// <summary>
		/// Stores the dictionaries by reference, so changes the caller makes to them later show
		/// through these properties.
		/// </summary>
		public UploadDatabaseParameters(
			string uploadPath,
			string downloadPath,
			bool uploadOrders,
			Dictionary<string, string> httpHeaders,
			Dictionary<string, string> additionalParams)
		{
			UploadPath = uploadPath;
			DownloadPath = downloadPath;
			UploadOrders = uploadOrders;
			HttpHeaders = httpHeaders;
			AdditionalParams = additionalParams;
		}

		#region Properties

		/// <summary>
		/// Every member except AdditionalParams is marked required, so deserialization fails if any
		/// of them is missing.
		/// </summary>
		[DataMember(Name = "uploadPath", IsRequired = true)]
		public string UploadPath { get; private set; }

		[DataMember(Name = "downloadPath", IsRequired = true)]
		public string DownloadPath { get; private set; }

		/// <summary>
		/// Being a required bool, this member must appear even when false.
		/// </summary>
		[DataMember(Name = "uploadOrders", IsRequired = true)]
		public bool UploadOrders { get; private set; }

		[DataMember(Name = "httpHeaders", IsRequired = true)]
		public Dictionary<string, string> HttpHeaders { get; private set; }

		[DataMember(Name = "additionalParams", IsRequired = false)]
		public Dictionary<string, string> AdditionalParams { get; private set; }

		#endregion
	}
}
