/*
 * Result of collecting POS log file paths: a list of paths, an error message, or both, in the same
 * shape as PosDatabase.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using ProtoBuf;

namespace jalneLio.Service.Contracts.Data.AdminActions
{
	[DataContract]
	[ProtoContract]
	public class PosLogs
	{
		private PosLogs()
		{
		}

		public PosLogs(IList<string> logsPaths)
		{
			LogsPaths = logsPaths;
		}

		/// <summary>
		/// The error-only form leaves LogsPaths null, so readers must check it before enumerating.
		/// </summary>
		public PosLogs(string errorMessage)
		{
			ErrorMessage = errorMessage;
		}

		public PosLogs(IList<string> logsPaths, string errorMessage)
		{
			LogsPaths = logsPaths;
			ErrorMessage = errorMessage;
		}

		[ProtoMember(1)]
		[DataMember]
		public IList<string> LogsPaths { get; private set; }

		[ProtoMember(2)]
		[DataMember]
		public string ErrorMessage { get; set; }
	}
}
