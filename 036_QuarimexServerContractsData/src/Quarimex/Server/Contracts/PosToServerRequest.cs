/*
 * Envelope a POS sends to the server, carrying login info, method type, contract version, the POS
 * id and timing fields. CreateTimeoutTracker turns the timing fields into a remaining duration and
 * prefers an absolute deadline over a relative timeout. The POS id travels as a private string and
 * is exposed parsed as a nullable Guid.
 */
using Quarimex.Server.Contracts.Versioning;
using jalneLio.Common;
using jalneLio.Common.Exceptions;
using System;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace Quarimex.Server.Contracts
{
	
	[DataContract]
	public class PosToServerRequest
	{
		
		[DataMember(Name = "utcCreateTime")]
		public DateTimeOffset? UtcCreateTime { get; protected set; }

		
		[DataMember(Name = "loginInfo")]
		public RestaurateurLoginInfo LoginInfo { get; protected set; }

		
		[DataMember(Name = "type")]
		public MethodType Type { get; set; }

		
		[DataMember(Name = "version")]
		[DefaultValue(GlobalContractsVersion.Version1)]
		public GlobalContractsVersion Version { get; protected set; }

		[DataMember(Name = "posId", IsRequired = false)]
		private String PosId { get; set; } 

		public Guid? PosServerId 
		{ 
			get
			{
				// An empty or missing id gives null. ParseExact with D throws on any other format,
				// such as a value without hyphens.
				return (string.IsNullOrEmpty(PosId)) ? (Guid?)null : Guid.ParseExact(PosId, "D");
			} 
		}

		
		[DataMember(Name = "responseTimeout")]
		public TimeSpan? ResponseTimeout { get; protected set; }

		[DataMember(Name = "responseValidTill")]
		public DateTimeOffset? ResponseValidTill { get; protected set; }

		private static readonly TimeSpan DefaultPosResponseTimeout = TimeSpan.FromMinutes(10);

		public TimeoutTracker CreateTimeoutTracker(int decreaseSeconds)
		{
			// Example with no deadline, no timeout, a create time 3 minutes ago and
			// decreaseSeconds 30: 10 min - 3 min - 30 s gives 6 min 30 s.
			var timeout = this.ResponseValidTill.HasValue ? this.ResponseValidTill.Value - TimeSpan.FromSeconds(decreaseSeconds) - SystemTime.NowOffset : 
				((this.ResponseTimeout.HasValue ? this.ResponseTimeout.Value : DefaultPosResponseTimeout) - (UtcCreateTime.HasValue ? SystemTime.UtcNow - UtcCreateTime.Value : TimeSpan.Zero) - TimeSpan.FromSeconds(decreaseSeconds));
			// A negative remaining time throws instead of producing a tracker.
			if (timeout.Ticks < 0)
			{
				throw new TimeoutTrackerException(string.Format("Full timeout can't be less than zero {0} ms", timeout.TotalMilliseconds));
			}
			return new TimeoutTracker(timeout);
		}

		
		public string CorrelationId { get; set; }

		
		public Guid OrganizationId { get; set; }

		private PosToServerRequest()
		{
		}

		public PosToServerRequest(string login, string password, MethodType type, GlobalContractsVersion version, Guid posId, DateTimeOffset? responseValidTill)
		{
			this.LoginInfo = new RestaurateurLoginInfo(login, password);
			this.Type = type;
			this.Version = version;
			this.PosId = posId.ToString("D");
			this.ResponseValidTill = responseValidTill;
		}
	}
}
