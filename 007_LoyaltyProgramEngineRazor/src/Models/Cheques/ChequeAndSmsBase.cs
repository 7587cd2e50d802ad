/*
 * Base model for cheque and SMS templates. It holds the organization, an optional guest and
 * certificate, and the template text. Templates call Counter or NumericCounter to read the guest's
 * order count or order sum for a period. Each metric and period pair is fetched from the counter
 * context on the first request and then cached in a nested dictionary for the life of the
 * instance, so repeated template calls do not query again. A missing guest, a rejected metric and
 * period pair, or an unsupported metric all give 0.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using jalneLio.Common.Logging;
using JetBrains.Annotations;
using LoyaltyProgramEngine.Context;
using LoyaltyProgramEngine.Context.Counter;
using LoyaltyProgramEngine.Helpers;
using LoyaltyProgramEngine.Razor.Models.Data;
using Brarovo.Framework.Common;
using CounterMetric = LoyaltyProgramEngine.Razor.Models.Data.CounterMetric;
using CounterPeriod = LoyaltyProgramEngine.Razor.Models.Data.CounterPeriod;

namespace LoyaltyProgramEngine.Razor.Models.Cheques
{
    // ReSharper disable once ArrangeTypeModifiers
    public abstract class ChequeAndSmsBase : ITemplateModel
    {
        /// <summary>
        /// Read only by GetCounter, and only when a metric and period pair is not yet cached.
        /// </summary>
        [NotNull]
        private readonly ICounterContext counterContext;

        [PublicAPI, NotNull]
        public Organization Organization { get; }

        /// <summary>
        /// This is null for certificate-only models. In that case every counter reads as 0.
        /// </summary>
        [PublicAPI, CanBeNull]
        public Guest Guest { get; private set; }

        [PublicAPI, CanBeNull]
        public Certificate Certificate { get; }

        public string Template { get; }

        /// <summary>
        /// The cache is keyed by the Razor-side metric and then by period. Entries are never
        /// removed, so the first value read for a pair stays fixed for this instance, including a
        /// 0.
        /// </summary>
        private readonly Dictionary<CounterMetric, Dictionary<CounterPeriod, decimal>> counters = new Dictionary<CounterMetric, Dictionary<CounterPeriod, decimal>>();

        protected ChequeAndSmsBase([NotNull] Organization organization, [CanBeNull] Guest guest, [CanBeNull] Certificate certificate, ICounterContext counterContext, [NotNull] string template)
        {
            // The organization is mandatory because Counter formats OrdersSum with
            // Organization.Currency.
            Organization = organization ?? throw new ArgumentNullException(nameof(organization));
            Guest = guest;
            Certificate = certificate;
            Template = template;
            this.counterContext = counterContext;
        }

        [PublicAPI, NotNull] //Note: Template is using, but Rider doesn't found it.
        public string Counter(CounterMetric counterMetric, CounterPeriod counterPeriod)
        {
            var value = GetCacheCounter(counterMetric, counterPeriod);

            // OrdersSum is rendered as money in the organization's currency with
            // ProgramType.NoProgram. Other metrics use the invariant culture, so a count of 12
            // renders as "12" whatever the server culture is.
            if (counterMetric == CounterMetric.OrdersSum)
                return ProgramTypeHelper.MoneyToString(value, ProgramType.NoProgram, Organization.Currency, false);

            return value.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Returns the raw value for arithmetic or comparisons in templates. It shares the same
        /// cache as Counter.
        /// </summary>
        [PublicAPI] //Note: Template is using, but Rider doesn't found it.
        public decimal NumericCounter(CounterMetric counterMetric, CounterPeriod counterPeriod)
        {
            return GetCacheCounter(counterMetric, counterPeriod);
        }

        private decimal GetCacheCounter(CounterMetric counterMetric, CounterPeriod counterPeriod)
        {
            // The outer lookup creates the per-metric dictionary on first use. The inner one calls
            // GetCounter only when the period is absent, converting both Razor enums to the
            // Context.Counter enums first.
            return counters
                .GetOrAdd(counterMetric, _ => new Dictionary<CounterPeriod, decimal>())
                .GetOrAdd(counterPeriod, _ => GetCounter(counterMetric.Convert(), counterPeriod.Convert()));
        }

        private static readonly ILog Log = DaldeZaLogManager.GetLogger(typeof(ChequeAndSmsBase));

        private decimal GetCounter(Context.Counter.CounterMetric counterMetric, Context.Counter.CounterPeriod counterPeriod)
        {
            // This 0 is returned unchanged by each early exit and is then cached, so those cases
            // are not retried later.
            var result = 0m;

            if (Guest == null)
            {
                return result;
            }

            // A metric and period combination that AllowedCounterPeriods rejects yields 0 without
            // querying the counter context.
            if (!AllowedCounterPeriods.IsAllowed(counterMetric, counterPeriod))
            {
                return result;
            }

            if (counterMetric == Context.Counter.CounterMetric.OrdersQuantity)
            {
                result = counterContext.GetOrdersCount(Guest.Id, counterPeriod);
            }
            else if (counterMetric == Context.Counter.CounterMetric.OrdersSum)
            {
                result = counterContext.GetOrdersSum(Guest.Id, counterPeriod);
            }
            else
            {
                // The metric is logged as its integer value and the counter falls back to 0.
                Log.WarnFormat("{0}.{1}: Unsupported enum {2}", nameof(ChequeAndSmsBase), nameof(GetCounter), (int)counterMetric);
            }

            return result;
        }
    }
}
