/*
 * Builds and caches a Polly resilience pipeline whose rate-limiter strategy chains one partitioned
 * limiter for each enabled settings section, read as a JSON array from a provider delegate.
 * GetPipeline reads the provider on each call unless an update is already running. When the string
 * changes, it deserializes the sections, strips a trailing "Async" from their method names and
 * rebuilds the pipeline under a lock. Callers tag each ResilienceContext through
 * SetRequestProperties, and the partition selectors read those properties to pick a bucket; a
 * missing property means that section does not limit the request. Each chained limiter is wrapped
 * so that a rejection records the refusing section's mode and window on the context, and
 * OnRejected logs them.
 */
using System.Collections.Concurrent;
using System.Runtime.CompilerServices;
using System.Threading.RateLimiting;
using jalneLio.Common;
using jalneLio.Common.Enums.Api;
using jalneLio.Common.Logging;
using Polly;
using Polly.RateLimiting;

namespace Loyalty.Common.Limits;

public class ChainedRateLimiter
{
	/// <summary>
	/// Serves as the single partition key for global (non-keyed) limiters and the no-limit string
	/// partition, and as the apiLoginId placeholder in rejection logs.
	/// </summary>
	private const string EmptyMethodKeyValue = "<empty>";
	private const string AsyncSuffix = "Async";
	/// <summary>
	/// SetRequestProperties writes these request keys and the partition selectors read them; the
	/// two Rejected keys below are written only by RejectionAttributingLimiter when a lease is
	/// refused.
	/// </summary>
	public static readonly ResiliencePropertyKey<short> CompanyIdKey = new("companyId");
	public static readonly ResiliencePropertyKey<string> MethodKey = new("method");
	public static readonly ResiliencePropertyKey<string> MethodAndCompanyIdKey = new("methodAndCompanyId");
	public static readonly ResiliencePropertyKey<string> ApiLoginIdKey = new("apiLoginId");
	public static readonly ResiliencePropertyKey<string> MethodAndApiLoginIdKey = new("methodAndApiLoginId");
	public static readonly ResiliencePropertyKey<RateLimiterMode> RejectedModeKey = new("rejectedMode");
	public static readonly ResiliencePropertyKey<TimeSpan> RejectedWindowKey = new("rejectedWindow");
	/// <summary>
	/// Process-wide cache shared by all instances: it maps each raw method name to its normalized
	/// name and gains one entry for each distinct name ever passed in.
	/// </summary>
	private static readonly ConcurrentDictionary<string, string> LimitMethodNames = new(StringComparer.Ordinal);

	private static readonly RateLimitPartition<short> NoLimitPartition = RateLimitPartition.GetNoLimiter((short)0);

	private static readonly RateLimitPartition<string> NoLimitByStringPartition =
		RateLimitPartition.GetNoLimiter(EmptyMethodKeyValue);

	/// <summary>
	/// Puts every context into one no-limit partition; used when the chain is empty and for
	/// sliding-window sections without a positive window.
	/// </summary>
	private static readonly PartitionedRateLimiter<ResilienceContext> NoLimiter =
		PartitionedRateLimiter.Create<ResilienceContext, short>(_ => NoLimitPartition);

	/// <summary>
	/// Shared pipeline that grants every request, returned until the first pipeline has been built.
	/// </summary>
	private static readonly ResiliencePipeline NoLimiterPipeline = new ResiliencePipelineBuilder()
		.AddRateLimiter(new RateLimiterStrategyOptions
		{
			RateLimiter = args => NoLimiter.AcquireAsync(args.Context, 1, args.Context.CancellationToken),
		})
		.Build();

	/// <summary>
	/// Value may be null, so every log call goes through the null-conditional operator.
	/// </summary>
	private readonly Lazy<ILog?> logger = new(() => DaldeZaLogManager.GetLogger(nameof(ChainedRateLimiter)));
	private readonly Func<string> settingsProvider;
	/// <summary>
	/// Read without the lock in GetPipeline as the fast path of a double-checked initialization.
	/// </summary>
	private volatile bool isInitialized;
	/// <summary>
	/// While true, other callers skip reading the provider and get the current pipeline rather than
	/// queue on the lock.
	/// </summary>
	private volatile bool isUpdating;
	/// <summary>
	/// Starts as the JSON of one disabled section, so a provider returning exactly that string
	/// never triggers a parse; allSettings then stays empty and the built pipeline limits nothing.
	/// </summary>
	private string settingsStr = new[]
	{
		new ChainedRateLimitSettings(RateLimiterMode.Disabled, 0),
	}.ToJson();

	/// <summary>
	/// Stays empty until the first successful parse; CreatePipeline always builds from this field.
	/// </summary>
	private ChainedRateLimitSettings[] allSettings = Array.Empty<ChainedRateLimitSettings>();
	private readonly object syncObject = new();
	/// <summary>
	/// Replaced as a whole reference on rebuild, so callers hold either the old pipeline or the new
	/// one.
	/// </summary>
	private ResiliencePipeline pipeline = NoLimiterPipeline;

	public ChainedRateLimiter(Func<string> settingsProvider)
	{
		this.settingsProvider = settingsProvider;
	}

	public ResiliencePipeline GetPipeline()
	{
		// A successful update rebuilds the pipeline but leaves isInitialized unchanged, so on the
		// first change the block below builds once more from the same allSettings.
		UpdateSettings();
		if (isInitialized)
			return pipeline;

		try
		{
			lock (syncObject)
			{
				if (isInitialized)
					return pipeline;

				pipeline = CreatePipeline();
				isInitialized = true;
			}
		}
		catch (Exception exception)
		{
			// isInitialized stays false here, so the next call retries the build while this one
			// returns the previous pipeline.
			logger.Value?.Error("Failed to create rate limiter.", exception);
		}

		return pipeline;
	}

	/// <summary>
	/// Reads the provider once without the lock and again inside it, so the string that is stored
	/// and parsed is the one current under the lock.
	/// </summary>
	private void UpdateSettings()
	{
		if (isUpdating)
			return;

		if (!NeedUpdateSettings(out var settingsString))
			return;

		lock (syncObject)
		{
			if (!NeedUpdateSettings(out settingsString))
				return;

			isUpdating = true;
			// Stored before parsing, so a string that fails to parse is remembered and not parsed
			// again until the provider returns a different one.
			settingsStr = settingsString;
			try
			{
				var settingsArray = settingsString.FromJson<ChainedRateLimitSettings[]>();
				// Normalizes the method keys of the deserialized objects in place before any
				// limiter reads them.
				allSettings = ToLimitMethodNames(settingsArray);
				pipeline = CreatePipeline();
				logger.Value?.Info($"Rate limiter initialized. Settings: '{settingsString}'.");
			}
			catch (Exception exception)
			{
				logger.Value?.Error($"Failed to update rate limiter or deserialize new settings. Failed settings are: '{settingsString}'.", exception);
				// After a failed first update, GetPipeline stops trying to build and keeps serving
				// the pipeline already in place.
				if (!isInitialized)
					isInitialized = true;
			}
			finally
			{
				isUpdating = false;
			}
		}
	}

	private bool NeedUpdateSettings(out string newSettingsStr)
	{
		newSettingsStr = settingsProvider();
		// Ordinal string comparison, so any textual change, even whitespace, causes a full
		// rebuild.
		return newSettingsStr != settingsStr;
	}

	private ResiliencePipeline CreatePipeline()
	{
		var chain = GetLimitersChain(allSettings).ToArray();
		// CreateChained needs at least one limiter, so an empty chain falls back to NoLimiter. A
		// request passes only if every limiter in the chain grants a permit. Each rebuild creates
		// new limiter instances, so counts start from zero after a settings change.
		var chainedLimiter = chain.Length > 0 ? PartitionedRateLimiter.CreateChained(chain) : NoLimiter;
		return new ResiliencePipelineBuilder()
			.AddRateLimiter(new RateLimiterStrategyOptions
			{
				RateLimiter = args => chainedLimiter.AcquireAsync(args.Context, 1, args.Context.CancellationToken),
				OnRejected = args =>
				{
					var resilienceContext = args.Context;
					// Statistics come from the chained limiter for this context and may be null;
					// the log renders null in that case.
					var statistics = chainedLimiter.GetStatistics(resilienceContext);
					resilienceContext.Properties.TryGetValue(CompanyIdKey, out var companyId);
					resilienceContext.Properties.TryGetValue(MethodKey, out var method);
					resilienceContext.Properties.TryGetValue(ApiLoginIdKey, out var apiLoginId);
					resilienceContext.Properties.TryGetValue(RejectedModeKey, out var rejectedMode);
					logger.Value?.Info(
						$"Rate Limiter Rejected by {rejectedMode}. companyId: '{companyId}', apiLoginId: '{apiLoginId ?? EmptyMethodKeyValue}', method: '{method}', statistics: {(statistics is null ? null : statistics.ToJson())}");
					// Only logs; the rejection itself is still raised by the Polly strategy.
					return default;
				},
			})
			.Build();
	}

	private IEnumerable<PartitionedRateLimiter<ResilienceContext>> GetLimitersChain(ChainedRateLimitSettings[] settingsArray)
	{
		// Computed over the whole array before any limiter is built, because company sections need
		// to know whether apiLogin traffic should bypass them.
		var hasApiLoginSections = settingsArray.Any(settings => settings.Mode is RateLimiterMode.ConcurrentByApiLogin or RateLimiterMode.SlidingWindowByApiLogin);
		foreach (var settings in settingsArray)
		{
			// Disabled sections are dropped here, so the Disabled case in the switch below is
			// never reached from this loop.
			if (settings.Mode == RateLimiterMode.Disabled)
				continue;

			PartitionedRateLimiter<ResilienceContext> limiter;
			try
			{
				limiter = settings.Mode switch
				{
					RateLimiterMode.Disabled => NoLimiter,
					RateLimiterMode.Concurrent => CreateConcurrentLimiter(settings),
					RateLimiterMode.ConcurrentByCompany => CreateConcurrentByCompanyLimiter(settings, hasApiLoginSections),
					RateLimiterMode.SlidingWindow => CreateSlidingWindowLimiter(settings),
					RateLimiterMode.SlidingWindowByCompany => CreateSlidingWindowByCompanyLimiter(settings, hasApiLoginSections),
					RateLimiterMode.ConcurrentByApiLogin => CreateConcurrentByApiLoginLimiter(settings),
					RateLimiterMode.SlidingWindowByApiLogin => CreateSlidingWindowByApiLoginLimiter(settings),
					_ => throw new ArgumentOutOfRangeException(nameof(settings.Mode), settings.Mode, $"Unexpected rate limiter mode {settings.Mode}."),
				};
			}
			catch (Exception exception)
			{
				logger.Value?.Error($"Failed to create rate limiter for settings: {settings.ToJson()}.", exception);
				// A section whose limiter cannot be built is skipped, so the remaining sections
				// still apply in array order.
				continue;
			}

			yield return new RejectionAttributingLimiter(limiter, settings.Mode, GetReportedWindow(settings));
		}
	}

	private static TimeSpan GetReportedWindow(ChainedRateLimitSettings settings)
	{
		// Concurrent modes report a zero window, which stops RejectedWindowKey from being set for
		// them.
		return settings.Mode is RateLimiterMode.SlidingWindow
			or RateLimiterMode.SlidingWindowByCompany
			or RateLimiterMode.SlidingWindowByApiLogin
			? settings.Window
			: TimeSpan.Zero;
	}

	/// <summary>
	/// PartitionedRateLimiter.Create keeps one limiter per key and runs this factory the first time
	/// a key is seen. With no QueueLimit set, the default of zero rejects a request over the limit
	/// at once rather than queuing it.
	/// </summary>
	private static RateLimitPartition<TKey> GetConcurrencyPartition<TKey>(TKey key, int limit) where TKey : notnull =>
		RateLimitPartition.GetConcurrencyLimiter(key, _ => new ConcurrencyLimiterOptions { PermitLimit = limit });

	private static RateLimitPartition<string> GetGlobalConcurrencyLimiter(int limit)
	{
		// A non-positive limit turns the section off; otherwise every request shares one bucket
		// keyed "<empty>", e.g. Limit 10 allows 10 in-flight requests in total.
		if (limit <= 0)
			return NoLimitByStringPartition;

		return GetConcurrencyPartition(EmptyMethodKeyValue, limit);
	}

	private static RateLimitPartition<TKey> GetSlidingWindowPartition<TKey>(TKey key, int limit, TimeSpan window) where TKey : notnull =>
		RateLimitPartition.GetSlidingWindowLimiter(
			key,
			_ => new SlidingWindowRateLimiterOptions
			{
				// With a single segment, permits are not spread across sub-windows and the whole
				// allowance is restored when the window elapses.
				PermitLimit = limit,
				SegmentsPerWindow = 1,
				Window = window,
			});

	private static RateLimitPartition<string> GetGlobalSlidingWindowLimiter(int limit, TimeSpan window)
	{
		// Both limit and window must be positive; with WindowSeconds unset the window is zero and
		// nothing is limited.
		if (limit <= 0 || window <= TimeSpan.Zero)
			return NoLimitByStringPartition;

		return GetSlidingWindowPartition(EmptyMethodKeyValue, limit, window);
	}

	private static PartitionedRateLimiter<ResilienceContext> CreateConcurrentLimiter(ChainedRateLimitSettings settings)
	{
		if (settings.ByMethod?.Count > 0)
		{
			// Keyed by method alone, so one bucket per method is shared by all companies: ByMethod
			// {"get":3} lets a fourth concurrent "get" be rejected from any caller.
			return PartitionedRateLimiter.Create<ResilienceContext, string>(context =>
			{
				if (!context.Properties.TryGetValue(MethodKey, out var method))
					return NoLimitByStringPartition;

				// Methods not listed in ByMethod, or listed with a non-positive limit, are unlimited
				// in this section; Limit is ignored once ByMethod has entries.
				if (!settings.ByMethod.TryGetValue(method, out var limit) || limit <= 0)
					return NoLimitByStringPartition;

				return GetConcurrencyPartition(method, limit);
			});
		}

		// Without ByMethod, Limit caps in-flight requests across all methods in one shared bucket.
		return PartitionedRateLimiter.Create<ResilienceContext, string>(_ => GetGlobalConcurrencyLimiter(settings.Limit));
	}

	private static PartitionedRateLimiter<ResilienceContext> CreateConcurrentByCompanyLimiter(ChainedRateLimitSettings settings, bool hasApiLoginSections)
	{
		if (settings.ByMethod?.Count > 0)
		{
			// ByEntityId is read only on this path, so per-company overrides need ByMethod to have
			// at least one entry.
			return PartitionedRateLimiter.Create<ResilienceContext, string>(context =>
			{
				if (IsApiLoginTraffic(context, hasApiLoginSections))
					return NoLimitByStringPartition;

				// Buckets use the "method-companyId" key. With ByMethod {"get":3} and ByEntityId
				// {"7":{"get":5}}, company 7 gets 5 concurrent "get" calls under "get-7", and
				// company 8 gets 3 under "get-8".
				if (!context.Properties.TryGetValue(MethodAndCompanyIdKey, out var key)
					|| !TryGetEntityId(context, byApiLogin: false, out var entityId)
					|| !context.Properties.TryGetValue(MethodKey, out var method)
					|| !TryGetLimit(settings, entityId, method, out var limit))
					return NoLimitByStringPartition;

				return GetConcurrencyPartition(key, limit);
			});
		}

		// Without ByMethod, each company id gets its own bucket of Limit permits across all
		// methods.
		return PartitionedRateLimiter.Create<ResilienceContext, short>(context =>
		{
			if (IsApiLoginTraffic(context, hasApiLoginSections))
				return NoLimitPartition;

			return settings.Limit > 0 && context.Properties.TryGetValue(CompanyIdKey, out var companyId)
				? GetConcurrencyPartition(companyId, settings.Limit)
				: NoLimitPartition;
		});
	}

	private static PartitionedRateLimiter<ResilienceContext> CreateConcurrentByApiLoginLimiter(ChainedRateLimitSettings settings)
	{
		if (settings.ByMethod?.Count > 0)
		{
			// Unlike the company sections, no routing check is made; a context without an
			// apiLoginId fails the lookups below and is not limited here.
			return PartitionedRateLimiter.Create<ResilienceContext, string>(context =>
			{
				if (!context.Properties.TryGetValue(MethodAndApiLoginIdKey, out var key)
					|| !TryGetEntityId(context, byApiLogin: true, out var apiLoginId)
					|| !context.Properties.TryGetValue(MethodKey, out var method)
					|| !TryGetLimit(settings, apiLoginId, method, out var limit))
					return NoLimitByStringPartition;

				return GetConcurrencyPartition(key, limit);
			});
		}

		// Without ByMethod, each apiLoginId gets its own bucket of Limit permits across all
		// methods.
		return PartitionedRateLimiter.Create<ResilienceContext, string>(context =>
			settings.Limit > 0 && context.Properties.TryGetValue(ApiLoginIdKey, out var apiLoginId)
				? GetConcurrencyPartition(apiLoginId, settings.Limit)
				: NoLimitByStringPartition);
	}

	private static PartitionedRateLimiter<ResilienceContext> CreateSlidingWindowLimiter(ChainedRateLimitSettings settings)
	{
		// A non-positive window turns the whole section off, whatever Limit or ByMethod hold.
		if (settings.Window <= TimeSpan.Zero)
			return NoLimiter;

		if (settings.ByMethod?.Count > 0)
		{
			return PartitionedRateLimiter.Create<ResilienceContext, string>(context =>
			{
				if (!context.Properties.TryGetValue(MethodKey, out var method))
					return NoLimitByStringPartition;

				if (!settings.ByMethod.TryGetValue(method, out var limit) || limit <= 0)
					return NoLimitByStringPartition;

				// One window per method, shared by all callers of that method.
				return GetSlidingWindowPartition(method, limit, settings.Window);
			});
		}

		return PartitionedRateLimiter.Create<ResilienceContext, string>(_ => GetGlobalSlidingWindowLimiter(settings.Limit, settings.Window));
	}

	private static PartitionedRateLimiter<ResilienceContext> CreateSlidingWindowByCompanyLimiter(ChainedRateLimitSettings settings, bool hasApiLoginSections)
	{
		// Same routing and key rules as the concurrent company section, but counting requests per
		// window instead of in-flight requests.
		if (settings.Window <= TimeSpan.Zero)
			return NoLimiter;

		if (settings.ByMethod?.Count > 0)
		{
			return PartitionedRateLimiter.Create<ResilienceContext, string>(context =>
			{
				if (IsApiLoginTraffic(context, hasApiLoginSections))
					return NoLimitByStringPartition;

				if (!context.Properties.TryGetValue(MethodAndCompanyIdKey, out var key)
					|| !TryGetEntityId(context, byApiLogin: false, out var entityId)
					|| !context.Properties.TryGetValue(MethodKey, out var method)
					|| !TryGetLimit(settings, entityId, method, out var limit))
					return NoLimitByStringPartition;

				return GetSlidingWindowPartition(key, limit, settings.Window);
			});
		}

		return PartitionedRateLimiter.Create<ResilienceContext, short>(context =>
		{
			if (IsApiLoginTraffic(context, hasApiLoginSections))
				return NoLimitPartition;

			return settings.Limit > 0 && context.Properties.TryGetValue(CompanyIdKey, out var companyId)
				? GetSlidingWindowPartition(companyId, settings.Limit, settings.Window)
				: NoLimitPartition;
		});
	}

	private static PartitionedRateLimiter<ResilienceContext> CreateSlidingWindowByApiLoginLimiter(ChainedRateLimitSettings settings)
	{
		// Same key rules as the concurrent apiLogin section, counting requests per window.
		if (settings.Window <= TimeSpan.Zero)
			return NoLimiter;

		if (settings.ByMethod?.Count > 0)
		{
			return PartitionedRateLimiter.Create<ResilienceContext, string>(context =>
			{
				if (!context.Properties.TryGetValue(MethodAndApiLoginIdKey, out var key)
					|| !TryGetEntityId(context, byApiLogin: true, out var apiLoginId)
					|| !context.Properties.TryGetValue(MethodKey, out var method)
					|| !TryGetLimit(settings, apiLoginId, method, out var limit))
					return NoLimitByStringPartition;

				return GetSlidingWindowPartition(key, limit, settings.Window);
			});
		}

		return PartitionedRateLimiter.Create<ResilienceContext, string>(context =>
			settings.Limit > 0 && context.Properties.TryGetValue(ApiLoginIdKey, out var apiLoginId)
				? GetSlidingWindowPartition(apiLoginId, settings.Limit, settings.Window)
				: NoLimitByStringPartition);
	}

	// A context carrying an apiLoginId at a scope whose sections include apiLogin-keyed sections takes the
	// apiLogin -> rpm-by-method chain only; otherwise (no apiLoginId, or a scope without apiLogin sections) the
	// context takes the company chain.
	private static bool IsApiLoginTraffic(ResilienceContext context, bool hasApiLoginSections) =>
		hasApiLoginSections && context.Properties.TryGetValue(ApiLoginIdKey, out _);

	// Lookup key for the per-entity limit dictionaries: the apiLoginId for apiLogin-keyed sections, otherwise the
	// company id rendered as a string.
	private static bool TryGetEntityId(ResilienceContext context, bool byApiLogin, out string entityId)
	{
		if (byApiLogin)
			return context.Properties.TryGetValue(ApiLoginIdKey, out entityId!);

		if (context.Properties.TryGetValue(CompanyIdKey, out var companyId))
		{
			entityId = companyId.ToString();
			return true;
		}

		entityId = null!;
		return false;
	}

	// Resolves the effective limit for an entity and method: per-entity byEntityId overrides win, otherwise the
	// scope-wide byMethod limits apply. Non-positive results mean "no limit" for this traffic.
	private static bool TryGetLimit(ChainedRateLimitSettings settings, string entityId, string method, out int limit)
	{
		// Entity overrides must be positive: with ByEntityId {"7":{"get":0}} and ByMethod
		// {"get":3}, company 7 falls back to 3. A method found in neither dictionary returns
		// false, and the caller leaves the request unlimited.
		if (entityId is not null
			&& settings.ByEntityId is not null
			&& settings.ByEntityId.TryGetValue(entityId, out var entityLimits)
			&& entityLimits is not null
			&& entityLimits.TryGetValue(method, out limit)
			&& limit > 0)
			return true;

		if (settings.ByMethod is not null
			&& settings.ByMethod.TryGetValue(method, out limit)
			&& limit > 0)
			return true;

		limit = 0;
		return false;
	}

	/// <summary>
	/// Must run on the context before the pipeline executes. Without these properties, only the
	/// Concurrent and SlidingWindow sections that have no ByMethod still limit the request.
	/// </summary>
	public static void SetRequestProperties(
		ResilienceContext context,
		short companyId,
		string method,
		string? apiLoginId)
	{
		var limitMethod = GetLimitMethodName(method);
		context.Properties.Set(CompanyIdKey, companyId);
		context.Properties.Set(MethodKey, limitMethod);
		// For example, method "GetBalanceAsync" and company 12 give the key "GetBalance-12".
		// Company keys and apiLogin keys live in separate section limiters, so equal strings do
		// not share a bucket.
		context.Properties.Set(MethodAndCompanyIdKey, $"{limitMethod}-{companyId}");

		// Without an apiLoginId, the apiLogin keys are not set, so apiLogin sections skip this
		// request and company sections apply to it.
		if (apiLoginId is null)
			return;

		context.Properties.Set(ApiLoginIdKey, apiLoginId);
		context.Properties.Set(MethodAndApiLoginIdKey, limitMethod + '-' + apiLoginId);
	}

	// Strip a trailing "Async" from method names so that such a name and its synchronous variant share one bucket.
	public static string GetLimitMethodName(string method)
	{
		// For example, "GetBalanceAsync" becomes "GetBalance", while "Async" alone is kept because
		// its length is not greater than the suffix.
		return LimitMethodNames.GetOrAdd(method, static name =>
			name.Length > AsyncSuffix.Length && name.EndsWith(AsyncSuffix, StringComparison.Ordinal)
				? name.Substring(0, name.Length - AsyncSuffix.Length)
				: name);
	}

	private static ChainedRateLimitSettings[] ToLimitMethodNames(ChainedRateLimitSettings[] settingsArray)
	{
		foreach (var settings in settingsArray)
		{
			settings.ByMethod = ToLimitMethodNames(settings.ByMethod);
			if (settings.ByEntityId is not null)
			{
				// Takes a snapshot of the keys first, so the dictionary is not changed while its
				// own key collection is being enumerated. Entity id keys stay as they are, and
				// only the inner method keys are normalized.
				foreach (var entityId in settings.ByEntityId.Keys.ToList())
					settings.ByEntityId[entityId] = ToLimitMethodNames(settings.ByEntityId[entityId])!;
			}
		}

		return settingsArray;
	}

	/// <summary>
	/// Re-keys the method limits by the limit method name. When both a name and its "Async" variant are
	/// present, the name without the suffix keeps precedence.
	/// </summary>
	private static Dictionary<string, int>? ToLimitMethodNames(Dictionary<string, int>? limits)
	{
		if (limits is null)
			return null;

		// Keeps the comparer of the deserialized dictionary, so key matching behaves as it did
		// before normalization.
		Dictionary<string, int> normalized = new(limits.Count, limits.Comparer);
		foreach (var pair in limits)
		{
			var limitName = GetLimitMethodName(pair.Key);
			// Gives the unsuffixed name precedence in either order: for {"GetAsync":2,"Get":5},
			// "Get" overwrites 2 with 5, and if "Get" comes first, "GetAsync" is skipped;
			// {"GetAsync":2} alone yields {"Get":2}.
			if (limitName == pair.Key || !normalized.ContainsKey(limitName))
				normalized[limitName] = pair.Value;
		}

		return normalized;
	}

	// Delegates to the wrapped limiter and tags a rejected lease with this level's mode and window so
	// OnRejected can report it.
	private sealed class RejectionAttributingLimiter : PartitionedRateLimiter<ResilienceContext>
	{
		private readonly PartitionedRateLimiter<ResilienceContext> inner;
		private readonly RateLimiterMode mode;
		private readonly TimeSpan window;

		public RejectionAttributingLimiter(PartitionedRateLimiter<ResilienceContext> inner, RateLimiterMode mode, TimeSpan window)
		{
			this.inner = inner;
			this.mode = mode;
			this.window = window;
		}

		public override RateLimiterStatistics? GetStatistics(ResilienceContext resource) => inner.GetStatistics(resource);

		protected override RateLimitLease AttemptAcquireCore(ResilienceContext resource, int permitCount) =>
			Attribute(resource, inner.AttemptAcquire(resource, permitCount));

		protected override ValueTask<RateLimitLease> AcquireAsyncCore(
			ResilienceContext resource,
			int permitCount,
			CancellationToken cancellationToken)
		{
			// Each branch consumes the ValueTask exactly once. A lease already available is tagged
			// synchronously, which avoids an async state machine; otherwise the lease is awaited.
			var leaseTask = inner.AcquireAsync(resource, permitCount, cancellationToken);
			return leaseTask.IsCompletedSuccessfully
				? new ValueTask<RateLimitLease>(Attribute(resource, leaseTask.Result))
				: AwaitLeaseAsync(resource, leaseTask);
		}

		private RateLimitLease Attribute(ResilienceContext resource, RateLimitLease lease)
		{
			if (!lease.IsAcquired)
			{
				// The tags stay on the context for OnRejected to read; a window is recorded only
				// for sliding-window sections.
				resource.Properties.Set(RejectedModeKey, mode);
				if (window > TimeSpan.Zero)
					resource.Properties.Set(RejectedWindowKey, window);
			}

			return lease;
		}

		private async ValueTask<RateLimitLease> AwaitLeaseAsync(ResilienceContext resource, ValueTask<RateLimitLease> leaseTask)
		{
			var lease = await leaseTask.ConfigureAwait(false);
			return Attribute(resource, lease);
		}
	}
}
