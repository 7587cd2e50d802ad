/*
 * Reports per-property entity counts of request and response objects to an IMetricService, and
 * builds Type.Member names for callers. Reflection finds the public array-typed properties marked
 * with DataMember once per runtime type and caches them. Each property is then read, and its
 * length goes to the chosen metric callback along with the property name and the exchange name.
 */
namespace jalneLio.Common.Logging
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Reflection;
	using System.Runtime.CompilerServices;
	using System.Runtime.Serialization;
	using Brarovo.Framework.Common;

	public static class MetricsHelper
	{
		/// <summary>
		/// A plain Dictionary. Reads and writes both happen under the lock, so the cache
		/// does not depend on the dictionary being safe for concurrent access.
		/// </summary>
		private static readonly Dictionary<Type, PropertyInfo[]> CachedMetricProperties = new Dictionary<Type, PropertyInfo[]>();

		public static void AddAmountReceivedEntitiesMetrics(this object requestWithEntities, IMetricService metricService, string exchangeName)
		{
			AddAmountEntitiesMetrics(requestWithEntities, exchangeName, metricService.AddAmountReceivedEntitiesMetric);
		}

		public static void AddAmountSentEntitiesMetrics(this object responseWithEntities, IMetricService metricService, string exchangeName)
		{
			AddAmountEntitiesMetrics(responseWithEntities, exchangeName, metricService.AddAmountSentEntitiesMetric);
		}

		private static void AddAmountEntitiesMetrics(object requestWithEntities, string exchangeName, Action<string, string, int> addMetricsAction)
		{
			var objectType = requestWithEntities.GetType();
			PropertyInfo[] metricProperties;
			// On a miss the property list is computed and stored while the lock is held, so
			// concurrent callers with the same type share one cached array.
			lock (CachedMetricProperties)
			{
				if (!CachedMetricProperties.TryGetValue(objectType, out metricProperties))
				{
					metricProperties = CachedMetricProperties.GetOrAdd(requestWithEntities.GetType(), GetMetricProperties);
					CachedMetricProperties[objectType] = metricProperties;
				}
			}

			foreach (var metricProperty in metricProperties)
			{
				// A property holding null reports a count of 0.
				Array entities = metricProperty.GetValue(requestWithEntities) as Array;
				addMetricsAction(metricProperty.Name, exchangeName, entities?.Length ?? 0);
			}
		}

		private static PropertyInfo[] GetMetricProperties(Type reqType)
		{
			return
				reqType
					.GetProperties()
					.Where(p => p.IsDefined(typeof(DataMemberAttribute)) && p.PropertyType.IsArray)
					.ToArray();
		}

		/// <summary>
		/// Joins the runtime type name and the member name the compiler supplies. Called as
		/// this.GetCurrentMethodFullName() inside Save on an Order, it returns "Order.Save"; a null
		/// caller yields ".Save".
		/// </summary>
		public static string GetCurrentMethodFullName(this object caller, [CallerMemberName] string memberName = "")
		{
			return GetCurrentMethodFullName(caller?.GetType(), memberName);
		}

		public static string GetCurrentMethodFullName(this Type caller, [CallerMemberName] string memberName = "")
		{
			return $"{caller?.Name}.{memberName}";
		}
	}
}
