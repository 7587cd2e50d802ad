using System.Runtime.Serialization;
using jalneLio.Common.Enums.Api;

namespace Loyalty.Common.Limits;

/// <summary>
/// Serialized to and from the JSON settings string; Mode and Limit must be present.
/// </summary>
[DataContract]
public class ChainedRateLimitSettings
{
	/// <summary>
	/// Caches Window after first read, so later changes to WindowSeconds are not reflected.
	/// </summary>
	[NonSerialized] private TimeSpan? windowLazy;

	protected ChainedRateLimitSettings()
	{
	}

	public ChainedRateLimitSettings(
		RateLimiterMode mode,
		int limit,
		int? windowSeconds = null,
		Dictionary<string, int>? byMethod = null,
		Dictionary<string, Dictionary<string, int>>? byEntityId = null)
	{
		Mode = mode;
		Limit = limit;
		WindowSeconds = windowSeconds;
		ByMethod = byMethod;
		ByEntityId = byEntityId;
	}

	[DataMember(IsRequired = true)]
	public RateLimiterMode Mode { get; set; }

	[DataMember(IsRequired = true)]
	public int Limit { get; set; }

	[DataMember]
	public int? WindowSeconds { get; set; }

	/// <summary>Per-method limits, e.g. { "get": 3, "post": 1 }.</summary>
	[DataMember]
	public Dictionary<string, int>? ByMethod { get; set; }

	/// <summary>
	/// Per-entity per-method limits that override <see cref="ByMethod"/> per entity, e.g.
	/// { "1": { "get": 5 }, "2": { "post": 7 } }.
	/// The key is the companyId string for *ByCompany modes and the apiLoginId for *ByApiLogin modes.
	/// Absent entries and non-positive limits fall back to <see cref="ByMethod"/>.
	/// </summary>
	[DataMember]
	public Dictionary<string, Dictionary<string, int>>? ByEntityId { get; set; }

	/// <summary>
	/// A missing WindowSeconds gives a zero window, which disables sliding-window sections.
	/// </summary>
	public TimeSpan Window => windowLazy ??= TimeSpan.FromSeconds(WindowSeconds ?? 0);
}
