/*
 * Describes a log upload request: a date range, upload and download paths, a size cap in
 * megabytes, HTTP headers and extra parameters. DownloadPath is the only required member and the
 * only one with a private setter.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Quarimex.Server.Contracts.Data.Synchronize.ServerCommands.Parameters
{
	[DataContract(Name = "uploadLogsParameters")]
	public sealed class UploadLogsParameters : CommandParameters
	{
		/// <summary>
		/// Stores the arguments as given, without checking that dateStart precedes dateEnd or that
		/// maxSizeMb is positive. The dictionaries are kept by reference.
		/// </summary>
		public UploadLogsParameters(
			DateTime dateStart,
			DateTime dateEnd,
			string uploadPath,
			string downloadPath,
			int maxSizeMb,
			Dictionary<string, string> httpHeaders,
			Dictionary<string, string> additionalParams)
		{
			DateStart = dateStart;
			DateEnd = dateEnd;
			UploadPath = uploadPath;
			DownloadPath = downloadPath;
			MaxSizeMb = maxSizeMb;
			HttpHeaders = httpHeaders;
			AdditionalParams = additionalParams;
		}

		#region Properties

		[DataMember(Name = "dateStart")]
		public DateTime DateStart { get; set; }

		[DataMember(Name = "dateEnd")]
		public DateTime DateEnd { get; set; }

		[DataMember(Name = "uploadPath")]
		public string UploadPath { get; set; }

		/// <summary>
		/// Unlike the other members, this one must be present when deserialized and cannot be
		/// reassigned from outside.
		/// </summary>
		[DataMember(Name = "downloadPath", IsRequired = true)]
		public string DownloadPath { get; private set; }

		/// <summary>
		/// Plain int, so an absent value deserializes as 0.
		/// </summary>
		[DataMember(Name = "maxSizeMb")]
		public int MaxSizeMb { get; set; }

		[DataMember(Name = "httpHeaders")]
		public Dictionary<string, string> HttpHeaders { get; set; }

		[DataMember(Name = "additionalParams", IsRequired = false)]
		public Dictionary<string, string> AdditionalParams { get; set; }

		#endregion
	}
}
