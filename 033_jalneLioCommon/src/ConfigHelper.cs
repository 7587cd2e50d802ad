/*
 * Resolves configuration values through a process-wide singleton. A placeholder source, set once,
 * is checked first, and keys it lacks fall back to a NameValueCollection config section.
 */
namespace jalneLio.Common {
	using System;
	using System.Collections.Specialized;
	using System.Configuration;
	using Spring;

	public partial class ConfigHelper {
		private IPropertyPlaceholderSource source;

		private ConfigHelper() {
		}

		public static ConfigHelper Instance { get; } = new ConfigHelper();

		/// <summary>
		/// A second non-null assignment throws, but passing null leaves the source unset, so a
		/// later call still succeeds.
		/// </summary>
		public void SetPlaceholderSource(IPropertyPlaceholderSource src) {
			if (source != null) {
				throw new InvalidOperationException("Placeholder source can be initialized only once.");
			}

			this.source = src;
		}

		public string GetValue(string key, string sectionName = "overridableAppSettings") {
			if (source != null && source.ContainsKey(key)) {
				return source.GetValue(key);
			}

			// Returns null when the section is missing or is not a NameValueCollection.
			NameValueCollection appSettings = ConfigurationManager.GetSection(sectionName) as NameValueCollection;

			return appSettings?.Get(key);
		}

		public string GetValue(string key, NameValueCollection section) {
			if (source != null && source.ContainsKey(key)) {
				return source.GetValue(key);
			}

			if (section == null) {
				return null;
			}

			return section.Get(key);
		}
	}
}
