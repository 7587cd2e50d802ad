/*
 * SQL logging setting for one organization or network, identified by a single Guid, with flags for
 * logging everything and for writing to the common log.
 */
using System;
using System.Runtime.Serialization;
using ProtoBuf;

namespace jalneLio.Service.Contracts.Data.AdminActions
{
	[DataContract]
	[ProtoContract]
	public class SqlLoggingMode
	{
		/// <summary>
		/// Private constructor for serializers; with private setters, values come only from the
		/// public constructor.
		/// </summary>
		private SqlLoggingMode()
		{
		}

		public SqlLoggingMode(Guid orgOrNetId, bool logEverything, bool logInCommonLog)
		{
			OrgOrNetId = orgOrNetId;
			LogEverything = logEverything;
			LogInCommonLog = logInCommonLog;
		}

		/// <summary>
		/// All three members are marked required in the data contract.
		/// </summary>
		[ProtoMember(1)]
		[DataMember(IsRequired = true)]
		public Guid OrgOrNetId { get; private set; }

		[ProtoMember(2)]
		[DataMember(IsRequired = true)]
		public bool LogEverything { get; private set; }

		[ProtoMember(3)]
		[DataMember(IsRequired = true)]
		public bool LogInCommonLog { get; private set; }
	}
}
