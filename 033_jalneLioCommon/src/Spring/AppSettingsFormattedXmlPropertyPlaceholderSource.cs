/*
 * Loads an XML override file from the product's app-data folder, serves its key/value pairs as
 * placeholder values, and can write new values back to that file. The constructor reads the file
 * once into a dictionary that GetValue and ContainsKey query; when the file is absent, the
 * dictionary stays empty. Reading and writing both go through ReadXmlAndGetElements, which checks
 * the root tag and collects every add element. Both also require the named section to exist in
 * app.config.
 */
namespace jalneLio.Common.Spring {
	using System;
	using System.Collections.Concurrent;
	using System.Collections.Generic;
	using System.Configuration;
	using System.Diagnostics;
	using System.IO;
	using System.Linq;
	using System.Xml.Linq;

	public class AppSettingsFormattedXmlPropertyPlaceholderSource : IPropertyPlaceholderSource {
		/// <summary>
		/// Shared across instances and set only after an override file is read, so the search
		/// message repeats for every instance built while no file exists.
		/// </summary>
		private static bool logged;
		private readonly IDictionary<string, string> propertyPlaceholderValues = new Dictionary<string, string>();
		private readonly string rootTagName;
		private readonly string overrideConfigPath;

		public AppSettingsFormattedXmlPropertyPlaceholderSource(string productName, string rootTagName) {
			this.rootTagName = rootTagName;
			try {
				string overrideConfigFileName = productName + ".override.config";
				this.overrideConfigPath = GetConfigPath(productName, overrideConfigFileName);
				LogInformationWithoutDuplicate("Try to find override configuration file by path '" + this.overrideConfigPath + "'...");
				if (!File.Exists(this.overrideConfigPath)) {
					Trace.TraceInformation("Override configuration file not found by path '" + this.overrideConfigPath + "'. Using default settings from app.config.");
					return;
				}

				string[] messageLines = new[] {
					"Override configuration file is found: " + this.overrideConfigPath + ".",
					new string('#', 30),
					new string('#', 30)
				};
				LogInformationWithoutDuplicate(string.Join(Environment.NewLine, messageLines));

				// Replaces the empty default dictionary. Any parse or validation failure is logged
				// and rethrown, so construction fails instead of falling back to app.config.
				this.propertyPlaceholderValues = ReadAppSettingsFormattedFile(this.overrideConfigPath, rootTagName);
			} catch (Exception ex) {
				Trace.TraceError("Can't load override configuration file by path '" + this.overrideConfigPath + "'. For application start need to fix corrupted override configuration file or remove it to use default settings from app.config.", ex);
				throw;
			}

			logged = true;
		}

		public string GetValue(string key) {
			// The dictionary indexer throws KeyNotFoundException for an absent key, so callers
			// check ContainsKey first, as ConfigHelper does.
			return this.propertyPlaceholderValues[key];
		}

		public bool ContainsKey(string key) {
			return this.propertyPlaceholderValues.ContainsKey(key);
		}

		private static string GetConfigPath(string productName, string fileName) {
			return Path.Combine(CommonConstants.GetAppDataLocation(productName), fileName);
		}

		private static ConcurrentDictionary<string, string> ReadAppSettingsFormattedFile(string filePath, string rootTagName) {
			XElement[] appSettingsXmlElements = ReadXmlAndGetElements(filePath, rootTagName).elements;

			var appSettingsSection = ConfigurationManager.GetSection(rootTagName) as System.Collections.Specialized.NameValueCollection;
			if (appSettingsSection == null) {
				throw new ApplicationException("Section '" + rootTagName + "' not found in app.config");
			}

			var appSettings = new ConcurrentDictionary<string, string>();
			foreach (XElement xEntity in appSettingsXmlElements) {
				string key = xEntity.Attribute("key").Value;
				// Only keys already declared in the app.config section can be overridden. The
				// match is case-sensitive, so 'Timeout' in the file does not match 'timeout'
				// there.
				if (!appSettingsSection.AllKeys.Contains(key)) {
					Trace.TraceWarning("Key '{0}' not exists in app.config section '{1}', so this key will be ignored.", key, rootTagName);
					continue;
				}

				string value = xEntity.Attribute("value").Value;
				// A declared key that appears twice, for example two add elements with key 'Port',
				// aborts the whole load.
				if (appSettings.ContainsKey(key)) {
					throw new ApplicationException("Tag with attribute 'key' = " + key + " contained in file more than one time");
				}

				if (!appSettings.TryAdd(key, value)) {
					throw new ApplicationException("Can't remember key = " + key + " and value=" + value);
				}
			}

			return appSettings;
		}

		private static void LogInformationWithoutDuplicate(string message) {
			if (!logged) {
				Trace.TraceInformation(message);
			}
		}

		private static (XDocument doc, XElement[] elements) ReadXmlAndGetElements(string filePath, string rootTagName) {
			XDocument doc = XDocument.Load(filePath);
			if (doc.Root == null) {
				throw new ApplicationException("Root element undefined for xml file with path=" + filePath);
			}

			string thisFileTagName = doc.Root.Name.LocalName;
			// The comparison ignores case, so a file root of 'AppSettings' passes when the section
			// name is 'appSettings'.
			if (string.Compare(thisFileTagName, rootTagName, StringComparison.InvariantCultureIgnoreCase) != 0) {
				throw new ApplicationException("Current root element tag name '" + thisFileTagName + "' is not equal to required root element tag name '" + rootTagName + "'");
			}

			// Descendants searches every depth, so add elements nested inside other elements are
			// also picked up.
			XElement[] elements = doc.Root.Descendants().Where(x => string.Compare(x.Name.LocalName, "add", StringComparison.InvariantCultureIgnoreCase) == 0).ToArray();

			return (doc, elements);
		}

		public void AddOrUpdateEntries(Dictionary<string, string> updatedValues) {
			if (!File.Exists(this.overrideConfigPath)) {
				Trace.TraceWarning("Override configuration file not found by path '" + this.overrideConfigPath + "'. Saving data skipped.");
				return;
			}

			(XDocument doc, XElement[] elements) = ReadXmlAndGetElements(this.overrideConfigPath, this.rootTagName);
			// Fetched only to confirm the section exists; unlike when reading, the updated keys
			// are not checked against it.
			var appSettingsSection = ConfigurationManager.GetSection(this.rootTagName) as System.Collections.Specialized.NameValueCollection;
			if (appSettingsSection == null) {
				throw new ApplicationException("Section '" + this.rootTagName + "' not found in app.config");
			}

			foreach (KeyValuePair<string, string> updatedValue in updatedValues) {
				// The key match is exact, and each existing add element needs key and value
				// attributes. Changes go only to the file, so this instance's dictionary keeps its
				// old values.
				XElement row = elements.FirstOrDefault(e => e.Attribute("key").Value == updatedValue.Key);
				if (row == null) {
					doc.Root.Add(new XElement("add", new XAttribute("key", updatedValue.Key), new XAttribute("value", updatedValue.Value)));
				} else {
					row.Attribute("value").Value = updatedValue.Value;
				}
			}

			doc.Save(this.overrideConfigPath);
		}
	}
}
