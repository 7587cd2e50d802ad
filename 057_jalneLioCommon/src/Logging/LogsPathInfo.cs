/*
 * Records where a log configuration file sits and where its output goes. The two-argument
 * constructor splits a full config path into directory and file name, and IgnoreCompressing, the
 * only settable member, keeps LogsCompressor away from that output directory.
 */
namespace jalneLio.Common.Logging
{
	using System.IO;

	public class LogsPathInfo
	{
		public LogsPathInfo(string configFileDirectory, string configFileName, string outputFileDirectory)
		{
			ConfigFileDirectory = configFileDirectory;
			ConfigFileName = configFileName;
			OutputFileDirectory = outputFileDirectory;
		}

		public LogsPathInfo(string configFilePathFull, string outputFileDirectory)
		{
			ConfigFileDirectory = Path.GetDirectoryName(configFilePathFull);
			ConfigFileName = Path.GetFileName(configFilePathFull);
			OutputFileDirectory = outputFileDirectory;
		}

		public string ConfigFileDirectory { get; }

		public string ConfigFileName { get; }

		public string OutputFileDirectory { get; }

		public bool IgnoreCompressing { get; set; }
	}
}
