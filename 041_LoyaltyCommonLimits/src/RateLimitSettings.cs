using System.Runtime.Serialization;
using jalneLio.Common.Enums.Api;

namespace Loyalty.Common.Limits;

/// <summary>
/// One limit of the older transport API limits: at most RequestLimit requests per
/// TimeIntervalInSeconds, Smooth or Strict, optionally only within TimeWindow
/// ("hh:mm-hh:mm" ranges), with a ban of BanTimeInSeconds once the limit is passed.
/// </summary>
[DataContract]
public class RateLimitSettings
{
	[DataMember]
	public int RequestLimit { get; set; }

	[DataMember]
	public int TimeIntervalInSeconds { get; set; }

	[DataMember]
	public RateLimiterMode Mode { get; set; }

	[DataMember]
	public string? TimeWindow { get; set; }

	[DataMember]
	public int BanTimeInSeconds { get; set; }
}
