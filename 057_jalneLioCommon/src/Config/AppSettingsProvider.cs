using jalneLio.Common;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Configuration;

namespace jalneLio.Common.Config
{
    /// <summary>
    /// Провайдер параметров, заданных в файле .config в разделе <appSettings/>
    /// Читать в этом провайдере задания для некоторых типов значений вроде XmlNode или XDocument
    /// не стоит, в этом случае стоит создать другой провайдер, например XmlSettingsProvider
    /// </summary>
    public class AppSettingsProvider: AbstractAppSettingsProvider, IPropertyPlaceholderSource
    {
        private const string EnvVariablePrefix = "braratro_";
        /// <summary>
        /// Runs once, through Instance. The order matters: the section is read, then overridden
        /// from the environment, then registered as the placeholder source, so placeholder lookups
        /// see the overridden values.
        /// </summary>
        private AppSettingsProvider()
        {
            Section = new NameValueCollection(ConfigurationManager.AppSettings);
            OverrideFromEnvironmentVariables(EnvVariablePrefix, Section);
            ConfigHelper.Instance.SetPlaceholderSource(this);
        }

        public string GetValue(string key)
        {
            return Section.Get(key);
        }

        public bool ContainsKey(string key)
        {
            // Returns false when the section is missing or has no keys. The key comparison is an
            // exact string match.
            return (Section?.HasKeys() ?? false) && Array.IndexOf(Section.AllKeys, key) >= 0;
        }

        private void OverrideFromEnvironmentVariables(string prefix, NameValueCollection nameValueCollection)
        {
            // Only keys already present in the config file can be overridden. An environment
            // variable cannot add a new setting.
            HashSet<string> allConfigKeys = new HashSet<string>(nameValueCollection.AllKeys);
            IDictionary environmentVariables = Environment.GetEnvironmentVariables();
            foreach (string key in environmentVariables.Keys)
            {
                // The prefix matches in any case, but the rest must match the config key exactly:
                // "BRARATRO_Timeout" overrides "Timeout", while "braratro_timeout" does not.
                if (key.StartsWith(prefix, StringComparison.InvariantCultureIgnoreCase))
                {
                    string configKey = key.Substring(prefix.Length);
                    if (allConfigKeys.Contains(configKey))
                    {
                        string configValue = (string) environmentVariables[key];
                        nameValueCollection.Set(configKey, configValue);
                    }
                }
            }
        }

        /// <summary>
        /// Built on first use of the type, so the environment is read only once per process.
        /// </summary>
        public static AbstractAppSettingsProvider Instance { get; } = new AppSettingsProvider();
    }
}
