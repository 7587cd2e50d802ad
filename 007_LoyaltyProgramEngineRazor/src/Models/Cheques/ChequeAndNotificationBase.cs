using System;
using System.Collections.Generic;
using System.Globalization;
using jalneLio.Common;
using jalneLio.Common.Enums;
using jalneLio.Common.Logging;
using JetBrains.Annotations;
using LoyaltyProgramEngine.Context;
using LoyaltyProgramEngine.Context.Counter;
using LoyaltyProgramEngine.Helpers;
using Newtonsoft.Json;
using Brarovo.Framework.Common;

namespace LoyaltyProgramEngine.Razor.Models.Cheques
{
    using LoyaltyProgramEngine.Razor.Models.Data;
	/// <summary>
	/// Базовый класс для моделей с чеком или накладной
	/// </summary>
	public abstract class ChequeAndNotificationBase : TemplateBase, ITemplateModel
	{
		/// <summary>
		/// Shared logger. Here it only reports counter metrics that GetCounter cannot compute.
		/// </summary>
		private static readonly ILog Log = DaldeZaLogManager.GetLogger(typeof(ChequeAndNotificationBase), "LoyaltyEngine");
		
		/// <summary>
		/// Отложенный контекст рассчета счетчиков.
		/// </summary>
		[NotNull]
		private IChequeCounterContext counterContext;

		/// <summary>
		/// Текущее время (на момент создания шаблона)
		/// </summary>
		public DateTime Now => SystemTime.Now;

		/// <summary>
		/// Организация, в которой совершена скидочная операция
		/// </summary>
		[PublicAPI]
		[NotNull]
		public Organization Organization { get; }

		/// <summary>
		/// Гость, который этот чек получает
		/// </summary>
		[PublicAPI]
		[CanBeNull]
		public Guest Guest { get; private set; }

		/// <summary>
		/// Сертификат, который этот чек владелец кличет как получателя чека.
		///
		/// Может быть null, если <see cref="Guest"/> не null.
		/// </summary>
		[PublicAPI]
		[CanBeNull]
		public Certificate Certificate { get; }

		/// <summary>
		/// Шаблон созданного чека
		/// </summary>
		public string Template { get; }

		/// <summary>
		/// Счетчики накопленные в момент рассчета данного чека
		/// </summary>
		private readonly Dictionary<CounterMetric, Dictionary<CounterPeriod, decimal>> counters = new Dictionary<CounterMetric, Dictionary<CounterPeriod, decimal>>();

		/// <summary>
		/// Создает чек без дополнительных данных, используется для случаев когда механизм основного создания
		/// чека не работает
		/// </summary>
		[UsedImplicitly]
		protected ChequeAndNotificationBase()
		{
		}

		/// <exception cref="ArgumentNullException"><paramref name="organization"/> is <see langword="null" />.</exception>
		protected ChequeAndNotificationBase(
			[NotNull] Organization organization,
			[CanBeNull] Guest guest,
			[CanBeNull] Certificate certificate,
			ICounterContext counterContext,
			[NotNull] string template)
		{
			// Only this constructor rejects a null organization. The JSON constructor stores
			// whatever it receives.
			this.Organization = organization ?? throw new ArgumentNullException(nameof(organization));
			this.Guest = guest;
			this.Certificate = certificate;
			this.Template = template;
			this.counterContext = counterContext;
		}

		/// <summary>
		/// Restored models get no counter context. For a guest with an allowed period, reading a
		/// counter throws InvalidOperationException until SubstituteCounterContext is called.
		/// </summary>
		[JsonConstructor]
		protected ChequeAndNotificationBase(
			[NotNull] Organization organization,
			[CanBeNull] Guest guest,
			[CanBeNull] Certificate certificate,
			string template)
		{
			this.Organization = organization;
			this.Guest = guest;
			this.Certificate = certificate;
			this.Template = template;
		}

		/// <summary>
		/// Заменяет контекст рассчета счетчиков на newCounterContext
		/// </summary>
		public void SubstituteCounterContext(IChequeCounterContext newCounterContext)
		{
			// Counter values that are already cached are kept. Only pairs read after this call use
			// the new context.
			this.counterContext = newCounterContext;
		}

		/// <summary>
		/// Возвращает значение счетчика за период, отформатированное в виде строки в соответствии с культурой текущей организации
		///
		/// Получить числовое значение сyетчика нужно воспользоваться методом <see cref="NumericCounter"/>
		/// </summary>
		[PublicAPI]
		[NotNull]
		public string Counter(CounterMetric counterMetric, CounterPeriod counterPeriod)
		{
			var counterValue = this.GetCacheCounter(counterMetric, counterPeriod);

			// SUM is formatted as money in the organization currency with the bonus program type.
			// Other metrics, such as an order count, are printed in invariant culture, e.g. "12".
			if (counterMetric == CounterMetric.OrdersSum)
			{
				return counterValue.MoneyToString(ProgramType.Bonus, Organization.Currency, true);
			}
			else
			{
				return counterValue.ToString(CultureInfo.InvariantCulture);
			}
		}

		/// <summary>
		/// Вовзращает значение счетчика за период в виде decimal числа
		/// </summary>
		///
		/// <remarks> Для получения значения счетчика в текстовом представлении нужно воспользоваться методом <see cref="Counter"/>
		/// </remarks>
		[PublicAPI]
		public decimal NumericCounter(CounterMetric counterMetric, CounterPeriod counterPeriod)
		{
			return this.GetCacheCounter(counterMetric, counterPeriod);
		}

		/// <summary>
		/// Вовзращает значение счетчика (по заказам) за период в виде decimal числа
		/// </summary>
		private decimal GetCacheCounter(CounterMetric counterMetric, CounterPeriod counterPeriod)
		{
			// The first read of a metric/period pair computes and stores the value. Later reads on
			// the same model return the stored value, including a stored 0.
			return counters.GetOrAdd(counterMetric, _ => new Dictionary<CounterPeriod, decimal>())
				.GetOrAdd(counterPeriod, _ => GetCounter(counterMetric, counterPeriod));
		}

		private decimal GetCounter(CounterMetric counterMetric, CounterPeriod counterPeriod)
		{
			var counter = default(decimal);

			// With no guest, as on a certificate-only cheque, the result is 0 and the counter
			// context is never touched.
			if (Guest == null)
			{
				return counter;
			}

			// A disallowed metric/period pair gives 0 without an error, and that 0 is cached.
			if (!AllowedCounterPeriods.IsAllowed(counterMetric, counterPeriod))
			{
				return counter;
			}

			if (counterContext == null)
			{
				throw new InvalidOperationException("Counter context is null");
			}

			if (counterMetric == CounterMetric.OrdersCount)
			{
				counter = counterContext.GetOrdersCount(Guest.Id, counterPeriod);
			}
			else
			{
				if (counterMetric == CounterMetric.OrdersSum)
				{
					counter = counterContext.GetOrdersSum(Guest.Id, counterPeriod);
				}
				else
				{
					// An unknown metric is logged by its numeric value, and the result stays 0.
					Log.WarnFormat("{0}.{1}: Unsupported enum {2}", nameof(ChequeAndNotificationBase), nameof(GetCounter), (int) counterMetric);
				}
			}
			return counter;
		}
	}
}
