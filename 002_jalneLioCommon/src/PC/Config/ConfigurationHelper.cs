/*
 * Runs the start-up sequence of database initialization followed by diagnostic logging, and also
 * exposes the logging helpers on their own. Configure resolves the vendor factory and database
 * manager from the service locator inside a task started through Task.Factory.StartLong. It waits
 * for a connection and upgrades the database, then logs the version and time zone, optionally
 * culture, CPU, memory and disk details, and finally the application config file with AMQP
 * passwords masked. IsInitializing is true while that work runs and is reset even on failure or
 * cancellation. Hardware details come from WMI queries on Windows only, and other platforms log
 * that they are unavailable.
 */
using System;
using System.Configuration;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Management;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using CommonServiceLocator;
using jalneLio.Common.Domain.DAL;
using jalneLio.Common.Logging;

namespace jalneLio.Common.PC.Config
{
	public static class ConfigurationHelper
	{
		/// <summary>
		/// Static and shared by all callers; set and cleared inside the Configure task.
		/// </summary>
		public static bool IsInitializing { get; private set; }

		public static void LogVersionAndTimeZone()
		{
			var log = Log;

			log.Info(StarsString);

			log.Info($"Version {Util.GetVersion()} started on PC '{Environment.MachineName}'.");

			var localZone = TimeZoneInfo.Local;
			var utcOffset = localZone.GetUtcOffset(DateTime.UtcNow);
			// The hh\:mm format drops the sign, so it is added by hand: an offset of -5:30 is -330
			// minutes, giving "UTC-05:30", while a zero offset gives "UTC+00:00".
			var realUtcOffset = $"UTC{(utcOffset.TotalMinutes >= 0 ? '+' : '-')}{utcOffset.ToString(@"hh\:mm")}";
			log.Info($"Local Time Zone ID: {localZone.Id}; Display Name is: {localZone.DisplayName}; Real UTC offset: {realUtcOffset}.");

			log.Info($"Current culture: {CultureInfo.CurrentCulture.Name}; Current UI culture: {CultureInfo.CurrentUICulture.Name}.");

			log.Info(StarsString);
		}

		public static void LogEnvironmentInfo()
		{
			var log = Log;

			log.Info("******************************* Culture info *********************************");
			LogCultureInfo("Current culture:", CultureInfo.CurrentCulture);
			LogCultureInfo("Current UI culture:", CultureInfo.CurrentUICulture);

			log.Info("******************************* System info **********************************");
			log.Info($"OS: {RuntimeInformation.OSDescription}; Architecture: {RuntimeInformation.OSArchitecture}; Process Architecture: {RuntimeInformation.ProcessArchitecture}.");
			LogCpuInfo();
			LogMemoryInfo();
			LogDiskDriveInfo();

			log.Info(StarsString);
		}

		/// <summary>
		/// If the token fires during database initialization, the logging steps are skipped and the
		/// delegate simply returns.
		/// </summary>
		public static Task Configure(CancellationToken cancellationToken, bool logEnvironmentInfo = false)
		{
			return Task.Factory.StartLong(() =>
			{
				try
				{
					IsInitializing = true;

					// A single registered resolver takes precedence over the plain factory;
					// SingleOrDefault throws if more than one resolver is registered.
					var vendorSpecificFactory = ServiceLocator.Current.GetAllInstances<IVendorSpecificFactoryResolver>().SingleOrDefault()
						?? ServiceLocator.Current.GetInstance<IVendorSpecificFactory>();

					var databaseManager = ServiceLocator.Current.GetInstance<IDatabaseManager>();

					InitializeDatabase(vendorSpecificFactory, databaseManager, cancellationToken);

					// Cancellation during the connection wait ends the work here, before any
					// version or config logging.
					if (cancellationToken.IsCancellationRequested)
					{
						return;
					}

					LogVersionAndTimeZone();

					if (logEnvironmentInfo)
					{
						LogEnvironmentInfo();
					}

					LogAppConfig();
				}
				catch (Exception ex)
				{
					// Also written to the console, then rethrown so the returned task faults.
					Log.Error(@"Configuration error", ex);
					Console.WriteLine(ex);
					throw;
				}
				finally
				{
					// Reset in finally so a failure or an early return never leaves the flag set.
					IsInitializing = false;
				}
			}, cancellationToken);
		}

		private static readonly ILog Log = DaldeZaLogManager.GetLogger(typeof(ConfigurationHelper));

		private const string StarsString = @"******************************************************************************";

		public static void SubstituteLogManager()
		{
			try
			{
				// GetInstance throws ActivationException when no ILogManager is registered; that
				// case is caught below and the current log manager stays in use.
				var logManager = ServiceLocator.Current.GetInstance<ILogManager>();
				Log.Debug("DaldeZaLogManager will be changed to " + logManager.GetType());
				DaldeZaLogManager.SetLogManager(logManager, false);
			}
			catch (ActivationException)
			{
				Log.Debug("Custom logManager wasn't defined");
			}
		}

		private static void InitializeDatabase(IVendorSpecificFactory vendorSpecificFactory, IDatabaseManager databaseManager, CancellationToken cancellationToken)
		{
			var dbInitializer = vendorSpecificFactory.GetDbInitializer();

			var stopwatch = Stopwatch.StartNew();

			Log.Debug("Started DB initialization...");

			// The upgrade below runs only if this returns without the token being cancelled.
			dbInitializer.WaitConnectionAndInitDb(cancellationToken);

			if (cancellationToken.IsCancellationRequested)
			{
				return;
			}

			Log.DebugFormat("DB initialization finished successfully in {0} ms.", stopwatch.ElapsedMilliseconds);

			// Restarted so the second timing covers the upgrade alone, not the connection wait.
			stopwatch.Restart();

			databaseManager.UpgradeDataBase();

			Log.DebugFormat("DB upgrade finished successfully in {0} ms.", stopwatch.ElapsedMilliseconds);

			stopwatch.Stop();
		}

		private static void LogAppConfig()
		{
			// The three Debug calls run inside the property scope pushed here, which is disposed
			// after them.
			using (Log.TryPushProperty("IsAppConfigContent", string.Empty))
			{
				Log.Debug("******************************App.Config [Begin]******************************");
				Log.Debug(GetAppConfigContent());
				Log.Debug("******************************App.Config [End]  ******************************");
			}
		}

		private static void LogCultureInfo(string header, CultureInfo cultureInfo)
		{
			var numberFormatInfo = cultureInfo.NumberFormat;

			var sb = new StringBuilder();

			// A null header is allowed and simply left out of the block.
			if (header != null)
			{
				sb.AppendLine(header);
			}

			sb.AppendLine("NumberFormat:");

			sb.AppendLine("  CurrencyDecimalDigits: ", numberFormatInfo.CurrencyDecimalDigits.ToString());
			sb.AppendLine("  CurrencyDecimalSeparator: ", numberFormatInfo.CurrencyDecimalSeparator);
			sb.AppendLine("  CurrencyGroupSeparator: ", numberFormatInfo.CurrencyGroupSeparator);
			sb.Append("  CurrencyGroupSizes: ").Join(", ", numberFormatInfo.CurrencyGroupSizes).AppendLine();
			sb.AppendLine("  CurrencyNegativePattern: ", numberFormatInfo.CurrencyNegativePattern.ToString());
			sb.AppendLine("  CurrencyPositivePattern: ", numberFormatInfo.CurrencyPositivePattern.ToString());
			sb.AppendLine("  CurrencySymbol: ", numberFormatInfo.CurrencySymbol);
			sb.AppendLine("  NegativeSign: ", numberFormatInfo.NegativeSign);
			sb.AppendLine("  NumberDecimalDigits: ", numberFormatInfo.NumberDecimalDigits.ToString());
			sb.AppendLine("  NumberDecimalSeparator: ", numberFormatInfo.NumberDecimalSeparator);
			sb.AppendLine("  NumberGroupSeparator: ", numberFormatInfo.NumberGroupSeparator);
			sb.AppendLine("  NumberGroupSizes: ", string.Join(", ", numberFormatInfo.NumberGroupSizes));
			sb.AppendLine("  NumberNegativePattern: ", numberFormatInfo.NumberNegativePattern.ToString());
			sb.AppendLine("  PositiveSign: ", numberFormatInfo.PositiveSign);

			var dateTimeFormatInfo = cultureInfo.DateTimeFormat;

			sb.AppendLine("DateTimeFormat:");

			sb.AppendLine("  DateSeparator: ", dateTimeFormatInfo.DateSeparator);
			sb.AppendLine("  LongDatePattern: ", dateTimeFormatInfo.LongDatePattern);
			sb.AppendLine("  LongTimePattern: ", dateTimeFormatInfo.LongTimePattern);
			sb.AppendLine("  NativeCalendarName: ", dateTimeFormatInfo.NativeCalendarName);
			sb.AppendLine("  ShortDatePattern: ", dateTimeFormatInfo.ShortDatePattern);
			sb.AppendLine("  ShortTimePattern: ", dateTimeFormatInfo.ShortTimePattern);
			// Append, not AppendLine, so the logged block ends without a trailing line break.
			sb.Append("  TimeSeparator: ", dateTimeFormatInfo.TimeSeparator);

			Log.Info(sb.ToString());
		}

		private static void LogMemoryInfo()
		{
			try
			{
				if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
				{
					// Win32_OperatingSystem reports both values in kilobytes, hence FormatKBytes
					// rather than FormatBytes.
					using (var mos = new ManagementObjectSearcher("SELECT TotalVisibleMemorySize, FreePhysicalMemory FROM Win32_OperatingSystem"))
					{
						foreach (ManagementObject item in mos.Get())
						{
							var totalMemoryInKBytes = Convert.ToInt64(item["TotalVisibleMemorySize"]);
							var freeMemoryInKBytes = Convert.ToInt64(item["FreePhysicalMemory"]);

							Log.Info($"Memory: Total={SizeHelper.FormatKBytes(totalMemoryInKBytes)}, Available={SizeHelper.FormatKBytes(freeMemoryInKBytes)}");
						}
					}
				}
				else
				{
					Log.Info("Memory info unavailable.");
				}
			}
			catch
			{
				// Any failure, including WMI being unavailable, only produces a warning, so the
				// remaining environment logging continues.
				Log.Warn("Memory info unavailable.");
			}
		}

		private static void LogCpuInfo()
		{
			try
			{
				if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
				{
					using (var mos = new ManagementObjectSearcher(new SelectQuery("SELECT * FROM Win32_Processor")))
					{
						var stringBuilder = new StringBuilder("CPU(s):");

						// Each processor adds its own group of lines, so a two-socket machine
						// lists two Name/Cores/Cache groups in one message.
						foreach (ManagementBaseObject processor in mos.Get())
						{
							stringBuilder.AppendLine()
								.AppendLine("  Name:         " + processor["Name"])
								.AppendLine("  Cores:        " + processor["NumberOfCores"])
								.AppendLine("  Logical CPUs: " + processor["NumberOfLogicalProcessors"])
								.AppendLine("  Max Speed:    " + processor["MaxClockSpeed"] + " MHz")
								.AppendLine("  L2 Cache:     " + SizeHelper.TryFormatKBytes(processor["L2CacheSize"]))
								.Append("  L3 Cache:     " + SizeHelper.TryFormatKBytes(processor["L3CacheSize"]));
						}

						Log.Info(stringBuilder.ToString());
					}
				}
				else
				{
					Log.Info("CPU info unavailable.");
				}
			}
			catch
			{
				Log.Warn("CPU info unavailable.");
			}
		}

		private static void LogDiskDriveInfo()
		{
			try
			{
				var stringBuilder = new StringBuilder();

				stringBuilder.AppendLine("Disk drives:");

				if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
				{
					// This inner try limits a WMI failure to the physical drive list; the logical
					// drives below are still reported.
					try
					{
						stringBuilder.Append("Physical drives:");

						using (var mos = new ManagementObjectSearcher("SELECT * FROM Win32_DiskDrive"))
						{
							foreach (ManagementBaseObject physicalDrive in mos.Get())
							{
								stringBuilder.AppendLine().Append("  Model: ").Append(physicalDrive["Model"]).Append(", MediaType: ").Append(physicalDrive["MediaType"]);
							}

							stringBuilder.AppendLine();
						}
					}
					catch
					{
						Log.Warn("Failed to get physical drives info.");
					}
				}

				stringBuilder.Append("Logical drives:");

				// DriveInfo is not tied to WMI, so logical drives are listed outside the Windows
				// check on every platform.
				foreach (var logicalDrive in DriveInfo.GetDrives())
				{
					stringBuilder.AppendLine().Append("Name: ").Append(logicalDrive.Name).Append(logicalDrive.IsReady ? string.Empty : " (Not ready)");
					stringBuilder.AppendLine().Append("  Type: ").Append(logicalDrive.DriveType).Append(", Format: ").Append(logicalDrive.DriveFormat).Append(", Label: ").Append(logicalDrive.VolumeLabel);
					stringBuilder.AppendLine().Append("  Total size: ").Append(SizeHelper.FormatBytes(logicalDrive.TotalSize));
					stringBuilder.AppendLine().Append("  Available: ").Append(SizeHelper.FormatBytes(logicalDrive.AvailableFreeSpace));
				}

				// Physical and logical drive details go out as a single log message.
				Log.Info(stringBuilder.ToString());
			}
			catch
			{
				Log.Warn("Disk drives info unavailable.");
			}
		}

		/// <summary>
		/// Masks the password in RabbitMQ AMQP connection strings.
		/// Replaces "amqp(s)://username:password@host:port" with "amqp(s)://username:********@host:port",
		/// keeping the length of the password.
		/// </summary>
		/// <param name="input">The input string that may contain RabbitMQ connection strings.</param>
		/// <returns>The input string with passwords masked for security.</returns>
		private static string MaskRabbitMqCredentials(string input)
		{
			// Pattern matches: amqp:// or amqps:// followed by username:password@host with an optional :port
			// Groups: 1=protocol, 2=username, 3=password, 4=host, 5=port (empty when absent)
			var pattern = @"(amqps?://)([^:]+):([^@]+)@([^:/?\s""'<;]+)(?::(\d+))?";
			
			var regex = new Regex(pattern, RegexOptions.IgnoreCase);
			
			return regex.Replace(input, match =>
			{
				var protocol = match.Groups[1].Value;
				var username = match.Groups[2].Value;
				var maskedPassword = new string('*', match.Groups[3].Value.Length);
				var host = match.Groups[4].Value;
				var port = match.Groups[5].Value;
				// The port is put back with its colon only when one was captured; without a port
				// the host ends the match.
				return $"{protocol}{username}:{maskedPassword}@{host}{(port.Length > 0 ? ":" + port : string.Empty)}";
			});
		}

		private static string GetAppConfigContent()
		{
			// If the file doesn't exist, probably it's the web application that uses web.config instead of app.config.
			if (File.Exists(ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None).FilePath))
			{
				// The whole file is read as text, so comments and every section are logged, not
				// only appSettings.
				using (TextReader tr =
					new StreamReader(ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None).FilePath))
				{
					var content = tr.ReadToEnd();
					// Mask RabbitMQ credentials in the connection string before logging
					return MaskRabbitMqCredentials(content);
				}
			}

			// With no file, LogAppConfig logs an empty body between its begin and end markers.
			return string.Empty;
		}
	}
}
