using System;
using System.Diagnostics;
using jalneLio.Common.Logging;

namespace daldeZa.LocalDb
{
	/// <summary>
	/// Controls a LocalDB instance through the SqlLocalDB command line tool.
	/// </summary>
	public static class LocalDbInstanceHelper
	{
		private static readonly ILog Log = DaldeZaLogManager.GetLogger(typeof(LocalDbInstanceHelper), "DbMaintenance");

		/// <summary>
		/// Stops the instance (killing its process when killProcess is set, else waiting for its
		/// requests to end) and starts it again.
		/// </summary>
		public static void RestartInstance(string instanceName, bool killProcess)
		{
			if (string.IsNullOrEmpty(instanceName))
				throw new ArgumentNullException(nameof(instanceName));

			RunSqlLocalDb("stop \"" + instanceName + "\"" + (killProcess ? " -k" : string.Empty));
			RunSqlLocalDb("start \"" + instanceName + "\"");
		}

		private static void RunSqlLocalDb(string arguments)
		{
			Log.Info("SqlLocalDB " + arguments);
			var startInfo = new ProcessStartInfo("SqlLocalDB", arguments)
			{
				UseShellExecute = false,
				CreateNoWindow = true,
				RedirectStandardOutput = true,
				RedirectStandardError = true
			};
			using (var process = Process.Start(startInfo))
			{
				var output = process.StandardOutput.ReadToEnd() + process.StandardError.ReadToEnd();
				process.WaitForExit();
				Log.Info(output);
				if (process.ExitCode != 0)
					throw new InvalidOperationException("SqlLocalDB " + arguments + " failed (" + process.ExitCode + "): " + output);
			}
		}
	}
}
