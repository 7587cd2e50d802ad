/*
 * General utilities: processing collections in fixed-size blocks, decimal rounding, short numeric
 * passwords, masking strings for logs, sequential GUIDs, stopwatch helpers, resource lookup by
 * expression, and scoped timing logs. The LogExecutionTime family returns an IDisposable
 * StopwatchLogger. It logs a start message when created and the elapsed time when disposed, so
 * callers wrap the timed work in a using block. SmallStopwatchLogger is a lighter variant that the
 * caller stops explicitly.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Resources;
using System.Runtime.InteropServices;
using System.Security;
using System.Security.Cryptography;
using jalneLio.Common.Logging;
using Loyalty.Brand.Resources;
using SequentialGuid;

namespace jalneLio.Common
{
	public static class Util
	{
		public const int DefaultMaxBlockSize = 2000;
		
		/// <summary>
		/// Windows-only native call; NewSequentialGuid calls it only after checking the platform.
		/// </summary>
		[DllImport("rpcrt4.dll", SetLastError = true)]
		[SuppressUnmanagedCodeSecurity]
		static extern int UuidCreateSequential(out Guid guid);
		
		public static string DefaultCultureName => CultureHelper.DefaultCulture.Name;

		public static string GetMessage(string message, params object[] p)
		{
			// A null format yields null rather than throwing.
			return message == null ? null : String.Format(message, p);
		}

		public static void RunByBlocks<T>(IEnumerable<T> items, int maxBlockSize, Action<T[]> action)
		{
			if (items == null)
				throw new ArgumentNullException(nameof(items));
			if (action == null)
				throw new ArgumentNullException(nameof(action));
			
			// Arrays are used as they are; other sequences are materialised once so blocks can be
			// taken by position.
			T[] itemsArray = items as T[] ?? items.ToArray();
			if (itemsArray.Length == 0)
				return;
			
			if (maxBlockSize <= 0)
				maxBlockSize = DefaultMaxBlockSize;

			// The loop runs Length/maxBlockSize + 1 times. With 4000 items and size 2000 the third
			// pass gets an empty block, which the Length check skips. 4001 items give blocks of
			// 2000, 2000 and 1.
			for (int i = 0; i <= itemsArray.Length / maxBlockSize; i++)
			{
				var block = itemsArray.Skip(i * maxBlockSize).Take(maxBlockSize).ToArray();
				if (block.Length > 0)
					action(block);
			}
		}

		public static IEnumerable<TResult> GetByBlocks<T, TResult>(IEnumerable<T> items, int maxBlockSize, Func<T[], IEnumerable<TResult>> action)
		{
			if (items == null)
				throw new ArgumentNullException(nameof(items));
			if (action == null)
				throw new ArgumentNullException(nameof(action));
			
			// Same blocking as RunByBlocks, but results are collected eagerly into one list in
			// block order. Empty input returns an empty list without calling action.
			T[] itemsArray = items as T[] ?? items.ToArray();
			if (maxBlockSize <= 0)
				maxBlockSize = DefaultMaxBlockSize;
			
			List<TResult> result = new List<TResult>();
			for (int i = 0; i <= itemsArray.Length / maxBlockSize; i++)
			{
				var block = itemsArray.Skip(i * maxBlockSize).Take(maxBlockSize).ToArray();
				if (block.Length > 0)
					result.AddRange(action(block));
			}

			return result;
		}

		public static decimal RoundSum(this decimal sum)
		{
			// Midpoints go away from zero: 2.345 becomes 2.35 and -2.345 becomes -2.35.
			return decimal.Round(sum, 2, MidpointRounding.AwayFromZero);
		}

		public static decimal RoundDown(this decimal value, int decimals)
		{
			// Floors towards negative infinity, not towards zero: 1.239 with 2 decimals gives
			// 1.23, and -1.231 gives -1.24.
			var power = Convert.ToDecimal(Math.Pow(10.0d, decimals));
			var temp = value * power;
			return Math.Floor(temp) / power;
		}

		public static string GenerateNumberPassword()
		{
			var bytes = new byte[4];
			using (var rng = RandomNumberGenerator.Create())
			{
				rng.GetBytes(bytes);
			}
			// The modulus keeps the value in 0..9998 and the format pads it to four digits, e.g.
			// 42 becomes "0042".
			var value = (int)(BitConverter.ToUInt32(bytes, 0) % 9999);
			return $"{value:0000}";
		}
		
		private static readonly char[] SpecialCharactersInTrack =
		{
			'?', '!', '"', '&', '\'', '*', '+', ',', ':', ';', '<', '=', '>', '@', '_', ' '
		};

		public static string CutSpecialCharactersFromTrack(string track)
		{
			// Only leading and trailing characters from the set are removed; inner ones stay.
			return string.IsNullOrEmpty(track) ? track : track.Trim(SpecialCharactersInTrack);
		}

		public static string Mask(this string stringToMask)
		{
			if (stringToMask == null)
			{
				return null;
			}

			// Strings shorter than 4 characters come back unmasked.
			if (string.IsNullOrEmpty(stringToMask) || stringToMask.Length < 4)
			{
				return stringToMask;
			}

			// Shows about half the characters, at most 8, rounded up to an even count split across
			// both ends. Length 10 gives 6 visible, "abc****hij"; length 5 gives 2 visible,
			// "a***e".
			int visibleChars = Math.Min(stringToMask.Length / 2, 8);
			visibleChars = visibleChars % 2 == 0 ? visibleChars : visibleChars + 1;
			int visibleCharsOnEachSide = visibleChars / 2;

			string mask = new string('*', stringToMask.Length - visibleChars);
			return Mask(stringToMask, visibleCharsOnEachSide, mask);
		}

		private static string Mask(string stringToMask, int visibleCharsOnEachSide, string mask)
		{
			// Substring throws if visibleCharsOnEachSide exceeds the string length.
			return stringToMask.Substring(0, visibleCharsOnEachSide) + mask +
				   stringToMask.Substring(stringToMask.Length - visibleCharsOnEachSide);
		}

		public static string StrongMask(this string stringToMask, int visibleCharsOnEachSide = 1)
		{
			// Unlike Mask, null and empty both give an empty string, and the mask is always
			// exactly three asterisks, so the output does not reveal the original length.
			if (string.IsNullOrEmpty(stringToMask))
			{
				return string.Empty;
			}

			if (stringToMask.Length < 4)
			{
				return "***";
			}
			
			switch (visibleCharsOnEachSide)
			{
				case <= 0:
					return "***";
				case 1:
					// A '\0' at either end is shown as a space via FixCharacter.
					return $"{FixCharacter(stringToMask[0])}***{FixCharacter(stringToMask[^1])}";
				default:
					// For example, "abcdefgh" with 2 gives "ab***gh".
					return Mask(stringToMask, visibleCharsOnEachSide, "***");
			}
		}

		public static Guid NewSequentialGuid()
		{
			if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
			{
				UuidCreateSequential(out Guid guid);
				return guid;
			}

			// Off Windows, the SequentialGuid package's generator supplies the value.
			return SequentialGuidGenerator.Instance.NewGuid();
		}

		public static TimeSpan GetElapsedAndRestart(this Stopwatch watch)
		{
			TimeSpan result = watch.Elapsed;
			watch.Restart();
			return result;
		}

		public static void ExecuteWithTimer(this Stopwatch watch, Action action, out TimeSpan elapsedTime)
		{
			// Reset comes before Start so time from earlier runs is not included. If action
			// throws, the exception propagates and the watch keeps running.
			watch.Reset();
			watch.Start();
			action();
			watch.Stop();
			elapsedTime = watch.Elapsed;
		}

		public static T ExecuteWithTimer<T>(this Stopwatch watch, Func<T> action, out TimeSpan elapsedTime)
		{
			watch.Reset();
			watch.Start();
			T result = action();
			watch.Stop();
			elapsedTime = watch.Elapsed;
			return result;
		}

		/// <summary>
		/// Caches each resource class's ResourceManager by type. ConcurrentDictionary may run the
		/// factory more than once on concurrent first access; the factory only reads a static
		/// property.
		/// </summary>
		private static readonly ConcurrentDictionary<Type, ResourceManager> resources =
			new ConcurrentDictionary<Type, ResourceManager>();

		public static string GetString(Expression<Func<string>> resourceString, CultureInfo culture)
		{
			// The expression must be a plain member access such as () => SomeResources.Key, or
			// this cast throws InvalidCastException. The member's name is used as the resource
			// key.
			var mi = ((MemberExpression)resourceString.Body).Member;
			var resMan = resources.GetOrAdd(mi.DeclaringType, resourceType =>
				{
					// Reads the static ResourceManager property that resx-generated classes
					// expose, whether public or internal.
					PropertyInfo resourceMan =
						resourceType.GetProperty("ResourceManager", BindingFlags.NonPublic | BindingFlags.Static |
																	BindingFlags.Public);
					return (ResourceManager)resourceMan.GetValue(null, null);
				}
			);

			// Falls back to the ResourceManager's current UI culture when the requested culture
			// has no value.
			return resMan.GetString(mi.Name, culture) ?? resMan.GetString(mi.Name);
		}

		public static string GetString(Expression<Func<string>> resourceString, string culture)
		{
			var ci = CultureHelper.GetOrCreateCultureInfo(culture);
			return GetString(resourceString, ci);
		}

		public static bool IsValidEnumValue<T>(this T enumValue) where T : struct =>
			Enum.GetValues(typeof(T)).Cast<T>().Any(v => v.Equals(enumValue));

		public static IDisposable LogExecutionTime(this ILog log, string label)
		{
			return new StopwatchLogger(log, label);
		}

		public static IDisposable LogExecutionTime(this ILog log, string label, TimeSpan minimalLogTime)
		{
			return new StopwatchLogger(log, label, minimalLogTime);
		}

		public static IDisposable LogExecutionTime(this ILog log, string label, string template, params object[] args)
		{
			return new StopwatchLogger(log, label, template, args);
		}

		public static IDisposable LogExecutionTime(
			this ILog log, string label, TimeSpan minimalLogTime, string template, params object[] args)
		{
			return new StopwatchLogger(log, label, minimalLogTime, template, args);
		}

		public static IDisposable LogExecutionTime(this ILog log, string label, Action<long> executionTimeProcessor)
		{
			return new StopwatchLogger(log, label, executionTimeProcessor);
		}

		public static IDisposable LogExecutionTimeWithTotal(
			this ILog log, string label, string template, object totalCounter, params object[] args)
		{
			return new StopwatchLogger(log, totalCounter, label, template, args);
		}

		public static IDisposable LogExecutionTimeFormat(this ILog log, string labelFormat, params object[] args)
		{
			// The label is formatted once up front, so args do not reach the logger as structured
			// values.
			return new StopwatchLogger(log, String.Format(labelFormat, args));
		}

		/// <summary>
		/// Пустой ли guid
		/// </summary>
		public static bool IsEmpty(this Guid guid) => guid == Guid.Empty;

		/// <summary>
		/// Замена для char(0)->' '
		/// </summary>
		/// <param name="ch">Исправляемый символ</param>
		/// <returns>Исправленный символ</returns>
		private static char FixCharacter(char ch)
		{
			if (ch == '\0')
			{
				return ' ';
			}

			return ch;
		}

		/// <summary>
		/// Получение версии сборки
		/// </summary>
		public static string GetVersion()
		{
			var version =
				Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyFileVersionAttribute), false).Cast<AssemblyFileVersionAttribute>().FirstOrDefault(); ;
			var value = version?.Version ?? "";
			if (string.IsNullOrEmpty(value) || value == "0.0.0.0")
			{
				return "develop";
			}

			return value;
		}

		/// <summary>
		/// Times a scope from construction to Dispose. With a template, the caller's args are kept
		/// in a list whose last slot first carries the start message and is later overwritten with
		/// the finish message. The elapsed milliseconds are then appended, so the template needs
		/// placeholders for args followed by the added {message} and {executionTime}.
		/// </summary>
		private class StopwatchLogger : IDisposable
		{
			private readonly object totalCounter;
			private readonly Action<long> executionTimeProcessor;
			private readonly ILog log;
			private readonly Stopwatch sw;
			private readonly string counterName;
			private readonly string logTemplate;
			private readonly List<object> logTemplateArguments;
			/// <summary>
			/// When set, runs shorter than this are neither logged nor passed to
			/// executionTimeProcessor.
			/// </summary>
			private readonly TimeSpan? minimalLogTime;

			public StopwatchLogger(ILog log, string counterName)
			{
				this.log = log;
				this.counterName = counterName;
				log.Debug(@"{message}", @"Starting " + counterName + @"...");
				sw = Stopwatch.StartNew();
			}

			public StopwatchLogger(ILog log, string counterName, TimeSpan minimalLogTime) : this(log, counterName)
			{
				this.minimalLogTime = minimalLogTime;
			}

			public StopwatchLogger(ILog log, string counterName, string template, params object[] args)
			{
				this.log = log;
				this.counterName = counterName;
				logTemplate = template + @" {message}";
				logTemplateArguments = args.ToList();
				logTemplateArguments.Add(@"Starting " + counterName + @"...");
				log.Debug(logTemplate, logTemplateArguments.ToArray());
				sw = Stopwatch.StartNew();
			}

			public StopwatchLogger(
				ILog log, string counterName, TimeSpan minimalLogTime, string template, params object[] args)
				: this(log, counterName, template, args)
			{
				this.minimalLogTime = minimalLogTime;
			}

			public StopwatchLogger(ILog log, string counterName, Action<long> executionTimeProcessor)
				: this(log, counterName)
			{
				// This constructor sets no minimalLogTime, so the processor receives the
				// milliseconds of every run.
				this.executionTimeProcessor = executionTimeProcessor;
			}

			public StopwatchLogger(ILog log, object counter, string label, string template, object[] args) : this(
				log, label, template, args)
			{
				// The counter is appended to the finish message through string interpolation, so
				// its ToString text follows the time; null adds nothing.
				totalCounter = counter;
			}

			public void Dispose()
			{
				sw.Stop();
				if (minimalLogTime.HasValue && sw.Elapsed < (TimeSpan)minimalLogTime)
				{
					return;
				}

				Log();
				executionTimeProcessor?.Invoke(sw.ElapsedMilliseconds);
			}

			private void Log()
			{
				var time = sw.ElapsedMilliseconds;
				if (logTemplate == null)
				{
					log.Debug(@"{executionTime} {message}", time, $@"{counterName} took {time} ms. {totalCounter}");
					return;
				}

				// For example, template "{id}" with args [7] is first logged as "{id} {message}"
				// with [7, "Starting X..."], and at the end as "{id} {message} {executionTime}"
				// with [7, "X took 12 ms. ", 12].
				logTemplateArguments[^1] = $@"{counterName} took {time} ms. {totalCounter}";
				logTemplateArguments.Add(time);
				log.Debug(logTemplate + @" {executionTime}", logTemplateArguments.ToArray());
			}
		}

		/// <summary>
		/// Not IDisposable: the stopwatch starts in the constructor and stops only when
		/// LogIfMinTimeExceeded is called. That call logs only if the elapsed time reaches
		/// minimalLogTime.
		/// </summary>
		public sealed class SmallStopwatchLogger
		{
			private readonly Stopwatch sw;
			private readonly string executedMethodName;
			private readonly ILog logger;
			private readonly TimeSpan minimalLogTime;

			public SmallStopwatchLogger(
				ILog log, TimeSpan minimalLogTime, string executedMethodName)
			{
				logger = log;
				this.minimalLogTime = minimalLogTime;
				this.executedMethodName = executedMethodName;
				sw = Stopwatch.StartNew();
			}

			public void LogIfMinTimeExceeded()
			{
				sw.Stop();

				if (sw.Elapsed < minimalLogTime)
				{
					return;
				}

				// Logs fractional milliseconds as the structured value and the TimeSpan text in
				// the message.
				logger.Debug(@"{executionTime} {message}", sw.Elapsed.TotalMilliseconds, $@"{executedMethodName} took {sw.Elapsed}.");
			}
		}
	}
}
