/*
 * Reads an optional XML override file, whose root tag matches a configured section, and exposes
 * its key/value pairs as placeholder values. The constructor works out the file path from the
 * product name and the optional instance name. If the file exists, it loads every "add" element
 * and keeps only the keys that the base settings (or the app.config section of the same name) also
 * define. GetValue and ContainsKey read that snapshot, and with no file they see an empty
 * dictionary. AddOrUpdateEntries writes new values back to the same file but leaves the snapshot
 * unchanged, and a static flag silences repeated path messages once one instance has loaded
 * successfully.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Xml.Linq;

namespace jalneLio.Common
{
	public class AppSettingsFormattedXmlPropertyPlaceholderSource : IPropertyPlaceholderSource
	{
		/// <summary>
		/// A missing file is not an error: the constructor returns early with an empty value set. A
		/// file that fails to load or fails a check is logged and rethrown, so no instance is built
		/// from it.
		/// </summary>
		public AppSettingsFormattedXmlPropertyPlaceholderSource(string appDataLocation, string productName, string rootTagName, string instanceName = null, NameValueCollection baseSettings = null)
		{
			this.rootTagName = rootTagName;

			try
			{
				overrideConfigPath = ResolveConfigPath(productName, instanceName, appDataLocation);

				LogInformationWithoutDuplicate($"Try to find override configuration file by path '{overrideConfigPath}'...");

				if (!File.Exists(overrideConfigPath))
				{
					Trace.TraceInformation($"Override configuration file not found by path '{overrideConfigPath}'. Using default settings from app.config.");
					// This early return skips setting logged, so the next instance logs the path
					// lookup again.
					return;
				}

				LogInformationWithoutDuplicate(string.Join(Environment.NewLine,
					$"Override configuration file is found: {overrideConfigPath}.",
					new string('#', 30),
					new string('#', 30)));

				propertyPlaceholderValues = ReadAppSettingsFormattedFile(overrideConfigPath, rootTagName, baseSettings);
			}
			catch (Exception e)
			{
				Trace.TraceError($"Can't load override configuration file by path '{overrideConfigPath}'. For application start need to fix corrupted override configuration file or remove it to use default settings from app.config.", e);
				throw;
			}

			// Set only after a file was read without error. The flag is static, so from then on
			// LogInformationWithoutDuplicate stays silent for every instance.
			logged = true;
		}

		/// <summary>
		/// Resolves override config path. Prefers instance-specific file: "product.instance.override.config".
		/// If instance-specific file doesn't exist, falls back to legacy "product.override.config" if it exists.
		/// If none exist, returns instance-specific path so it can be created by user if needed.
		/// </summary>
		private static string ResolveConfigPath(string productName, string instanceName, string appDataLocation)
		{
			string lowerProductName, lowerInstanceName;

			if (RuntimeInformation.IsOSPlatform(OSPlatform.Linux))
			{
				lowerProductName = productName.ToLower();
				lowerInstanceName = instanceName?.ToLower();
			}
			else
			{
				lowerProductName = productName.ToLower();
				lowerInstanceName = instanceName?.ToLower();
			}

			// With a null or empty instance name, product "Shop" yields "shop.override.config"
			// under appDataLocation, whether or not that file exists.
			if (string.IsNullOrEmpty(lowerInstanceName))
			{
				// Мультиплексирование не используется, формируем имя без instance
				return GetConfigPath(appDataLocation, $"{lowerProductName}.override.config");
			}

			// Мультиплексирование используется, формируем имя с instance
			string instanceFileName = $"{lowerProductName}.{lowerInstanceName}.override.config";
			string instancePath = GetConfigPath(appDataLocation, instanceFileName);

			if (File.Exists(instancePath))
			{
				return instancePath;
			}

			// Обратная совместимость: если файла с instance нет, пробуем старый файл без instance
			string legacyFileName = $"{productName}.override.config";
			// The legacy name keeps productName's given casing, so product "Shop" looks for
			// "Shop.override.config" here.
			string legacyPath = GetConfigPath(appDataLocation, legacyFileName);

			if (File.Exists(legacyPath))
			{
				Trace.TraceWarning($"Instance-specific override config '{instanceFileName}' not found. Falling back to legacy override config '{legacyPath}'.");

				return legacyPath;
			}

			// Ни один не существует, возвращаем instance-specific путь для возможного создания файла
			return instancePath;
		}

		public string GetValue(string key)
		{
			// Plain indexer lookup: an unknown key throws KeyNotFoundException, so ContainsKey is
			// the way to test first.
			return propertyPlaceholderValues[key];
		}

		public bool ContainsKey(string key)
		{
			return propertyPlaceholderValues.ContainsKey(key);
		}

		private static string GetConfigPath(string appDataLocation, string fileName)
		{
			return Path.Combine(appDataLocation, fileName);
		}

		private static ConcurrentDictionary<string, string> ReadAppSettingsFormattedFile(string filePath, string rootTagName, NameValueCollection baseSettings = null)
		{
			var (_, keyValueElements) = ReadXmlAndGetElements(filePath, rootTagName);

			// Explicit baseSettings take precedence; otherwise the app.config section named like
			// the root tag is used, and with neither the read throws.
			var defaultSettings = baseSettings ?? ConfigurationManager.GetSection(rootTagName) as NameValueCollection;

			if (defaultSettings == null)
			{
				throw new ApplicationException($"Section '{rootTagName}' not found in app.config");
			}

			var propertyPlaceholders = new ConcurrentDictionary<string, string>();

			foreach (var element in keyValueElements)
			{
				var key = element.Attribute("key").Value;

				// Keys unknown to the base settings are dropped with a warning, so the override
				// file can only change settings that already exist there.
				if (!defaultSettings.AllKeys.Contains(key))
				{
					Trace.TraceWarning("Key '{0}' not exists in app.config section '{1}', so this key will be ignored.", key, rootTagName);
					continue;
				}

				var value = element.Attribute("value").Value;

				// A known key appearing twice makes the whole read throw rather than picking one
				// value; a repeated unknown key is just skipped twice.
				if (propertyPlaceholders.ContainsKey(key))
				{
					throw new ApplicationException($"Tag with attribute 'key' = {key} contained in file more than one time");
				}

				if (!propertyPlaceholders.TryAdd(key, value))
				{
					throw new ApplicationException($"Can't remember key = {key} and value={value}");
				}
			}

			return propertyPlaceholders;
		}

		private static void LogInformationWithoutDuplicate(string message)
		{
			if (!logged)
			{
				Trace.TraceInformation(message);
			}
		}

		private static (XDocument doc, XElement[] keyValueElements) ReadXmlAndGetElements(string filePath, string rootTagName)
		{
			// XDocument.Load throws on a missing or malformed file, and the constructor's catch
			// logs that and rethrows it.
			var doc = XDocument.Load(filePath);

			if (doc.Root == null)
			{
				throw new ApplicationException($"Root element undefined for xml file with path={filePath}");
			}

			var rootTagFromFileName = doc.Root.Name.LocalName;

			// Compared ignoring case, so a file rooted at <AppSettings> satisfies rootTagName
			// "appSettings".
			if (string.Compare(rootTagFromFileName, rootTagName, StringComparison.InvariantCultureIgnoreCase) != 0)
			{
				throw new ApplicationException($"Current root element tag name '{rootTagFromFileName}' is not equal to required root element tag name '{rootTagName}'");
			}

			// Descendants searches every depth, so "add" elements nested under other elements
			// count too. The document is returned alongside so AddOrUpdateEntries can edit and
			// save it.
			var result = (doc,
				doc.Root.Descendants().Where(e => string.Compare(e.Name.LocalName, "add", StringComparison.InvariantCultureIgnoreCase) == 0)
				.ToArray());
			return result;
		}

		public void AddOrUpdateEntries(Dictionary<string, string> updatedValues)
		{
			// Only an existing file is updated; this method never creates one.
			if (!File.Exists(overrideConfigPath))
			{
				Trace.TraceWarning($"Override configuration file not found by path '{overrideConfigPath}'. Saving data skipped.");
				return;
			}

			var (doc, keyValueElements) = ReadXmlAndGetElements(overrideConfigPath, rootTagName);

			var defaultSettings = ConfigurationManager.GetSection(rootTagName) as NameValueCollection;

			if (defaultSettings == null)
			{
				throw new ApplicationException($"Section '{rootTagName}' not found in app.config");
			}
			
			foreach (var updatedValue in updatedValues)
			{
				// Key matching here is case-sensitive, and a key with no match is appended to the
				// root as a new add element. Keys are written without the app.config check done on
				// read, so a key absent from that section is ignored on the next load.
				var xElement = keyValueElements.FirstOrDefault(e => e.Attribute("key").Value == updatedValue.Key);

				if (xElement == null)
				{
					doc.Root.Add(new XElement("add", new XAttribute("key", updatedValue.Key), new XAttribute("value", updatedValue.Value)));
				}
				else
				{
					xElement.Attribute("value").Value = updatedValue.Value;
				}
			}
			
			// The file is rewritten, but propertyPlaceholderValues keeps the values read at
			// construction.
			doc.Save(overrideConfigPath);
		}

		private readonly string rootTagName;

		private readonly string overrideConfigPath;

		/// <summary>
		/// Starts empty so lookups work when no override file exists; the constructor replaces it
		/// with the dictionary read from the file.
		/// </summary>
		private readonly IDictionary<string, string> propertyPlaceholderValues = new Dictionary<string, string>();

		/// <summary>
		/// Static, so it is shared by every instance in the process.
		/// </summary>
		private static bool logged;
	}
}
