/*
 * Parameters of a command asking for logs from a date range to be uploaded to a path, capped by a
 * size and sent with extra HTTP headers.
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
		/// Copies the arguments without checks: a start after the end, a non-positive size or null
		/// headers all pass through, and the dictionary is kept by reference.
		/// </summary>
		public UploadLogsParameters(DateTime dateStart, DateTime dateEnd, string uploadPath, int maxSizeMb,
			Dictionary<string, string> httpHeaders)
		{
			DateStart   = dateStart;
			DateEnd     = dateEnd;
			UploadPath  = uploadPath;
			MaxSizeMb   = maxSizeMb;
			HttpHeaders = httpHeaders;
		}

		[DataMember(Name = "dateStart")]
		public DateTime DateStart { get; set; }

		[DataMember(Name = "dateEnd")]
		public DateTime DateEnd { get; set; }

		[DataMember(Name = "uploadPath")]
		public string UploadPath { get; set; }

		[DataMember(Name = "maxSizeMb")]
		public int MaxSizeMb { get; set; }

		[DataMember(Name = "httpHeaders")]
		public Dictionary<string, string> HttpHeaders { get; set; }
	}
}
