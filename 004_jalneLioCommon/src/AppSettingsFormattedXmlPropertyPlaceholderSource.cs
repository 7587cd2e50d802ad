/*
 * Loads optional override values for an app.config settings section from a product-specific XML
 * file in the product's app-data directory, and can write changes back to that file. The
 * constructor reads the file once into a key/value map, and GetValue and ContainsKey answer from
 * that map. If the file is missing, the map stays empty. Only add elements whose key already
 * exists in the app.config section named by the root tag are kept. AddOrUpdateEntries rereads the
 * file from disk, edits or appends add elements and saves it, so it does nothing unless the file
 * exists.
 */
namespace jalneLio.Common
{
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.Configuration;
    using System.Diagnostics;
    using System.IO;
    using System.Linq;
    using System.Xml.Linq;

    public class AppSettingsFormattedXmlPropertyPlaceholderSource : IPropertyPlaceholderSource
    {
        /// <summary>
        /// Starts empty and stays empty when no override file exists; otherwise the constructor
        /// replaces it with the map read from the file.
        /// </summary>
        private readonly IDictionary<string, string> propertyPlaceholderValues = new Dictionary<string, string>();
        private readonly string rootTagName;
        private readonly string overrideConfigPath;
        /// <summary>
        /// Shared by all instances: once one instance has found and read an override file, later
        /// instances skip the search messages. It is not set when the file is missing, so each such
        /// instance logs the search again.
        /// </summary>
        private static bool logged;

        public AppSettingsFormattedXmlPropertyPlaceholderSource(string productName, string rootTagName)
        {
            this.rootTagName = rootTagName;

            try
            {
                string overrideConfigFilename = productName + ".override.config";
                // For example, product name P gives P.override.config inside the directory that
                // CommonConstants.GetAppDataLocation returns for P.
                overrideConfigPath = GetConfigPath(productName, overrideConfigFilename);

                LogInformationWithoutDuplicate($"Try to find override configuration file by path '{overrideConfigPath}'...");
                if (!File.Exists(overrideConfigPath))
                {
                    Trace.TraceInformation($"Override configuration file not found by path '{overrideConfigPath}'. Using default settings from app.config.");
                    return;
                }
                
                LogInformationWithoutDuplicate(
                    string.Join(Environment.NewLine, 
                        $"Override configuration file is found: {overrideConfigPath}.", 
                        new string('#', 30), 
                        new string('#', 30)));          
                
                propertyPlaceholderValues = ReadAppSettingsFormattedFile(overrideConfigPath, rootTagName);
            }
            catch (Exception ex)
            {
                // Any failure here, such as malformed XML, a wrong root tag, a missing app.config
                // section or a duplicate key, is traced and rethrown, so no instance is built over
                // a broken file.
                Trace.TraceError($"Can't load override configuration file by path '{overrideConfigPath}'. For application start need to fix corrupted override configuration file or remove it to use default settings from app.config.", ex);
                throw;
            }
            
            logged = true;
        }

        public string GetValue(string key)
        {
            // The Dictionary indexer throws KeyNotFoundException for an absent key, which includes
            // every key when no override file was found; call ContainsKey first to avoid it.
            return propertyPlaceholderValues[key];
        }

        public bool ContainsKey(string key)
        {
            return propertyPlaceholderValues.ContainsKey(key);
        }

        private static string GetConfigPath(string productName, string fileName)
        {
            return Path.Combine(CommonConstants.GetAppDataLocation(productName), fileName);
        }

        private static ConcurrentDictionary<string, string> ReadAppSettingsFormattedFile(string filePath, string rootTagName) 
        {
            var (_, elements) = ReadXmlAndGetElements(filePath, rootTagName);

            // The app.config section with the same name as the root tag must exist, otherwise
            // loading fails. Its keys decide which overrides are accepted.
            var appSettings = ConfigurationManager.GetSection(rootTagName) as NameValueCollection;
            if (appSettings == null)
            {
                throw new ApplicationException($"Section '{rootTagName}' not found in app.config");
            }

            var ret = new ConcurrentDictionary<string, string>();

            // Keys compare case-sensitively. An element whose key is absent from the section is
            // skipped with a warning. A repeated accepted key throws, so two elements with key A
            // stop the whole load.
            foreach (var element in elements)
            {
                var key = element.Attribute("key").Value;
                if (!appSettings.AllKeys.Contains(key))
                {
                    Trace.TraceWarning("Key '{0}' not exists in app.config section '{1}', so this key will be ignored.", key, rootTagName);
                    continue;
                }

                var value = element.Attribute("value").Value;
                if (ret.ContainsKey(key))
                {
                    throw new ApplicationException($"Tag with attribute 'key' = {key} contained in file more than one time");
                }

                if (!ret.TryAdd(key, value))
                {
                    throw new ApplicationException($"Can't remember key = {key} and value={value}");
                }
            }

            return ret;
        }

        private static void LogInformationWithoutDuplicate(string message)
        {
            if (logged)
            {
                return;
            }

            Trace.TraceInformation(message);
        }

        /// <summary>
        /// The root tag and the add tags both match case-insensitively, and add elements are
        /// collected at any depth under the root. The document is returned too, so
        /// AddOrUpdateEntries can edit and save it.
        /// </summary>
        private static (XDocument xDocument, XElement[] xElements) ReadXmlAndGetElements(string filePath, string rootTagName)
        {
            var doc = XDocument.Load(filePath);

            if (doc.Root == null)
            {
                throw new ApplicationException($"Root element undefined for xml file with path={filePath}");
            }

            string rootTagLocalName = doc.Root.Name.LocalName;
            if (string.Compare(rootTagLocalName, rootTagName, StringComparison.InvariantCultureIgnoreCase) != 0)
            {
                throw new ApplicationException($"Current root element tag name '{rootTagLocalName}' is not equal to required root element tag name '{rootTagName}'");
            }

            var elements = doc.Root.Descendants()
                .Where(x => string.Compare(x.Name.LocalName, "add", StringComparison.InvariantCultureIgnoreCase) == 0)
                .ToArray();

            return (doc, elements);
        }
        
        /// <summary>
        /// Works on the file as it is on disk now; the map read at construction does not change.
        /// Each key updates the value of the first add element with exactly that key, or appends a
        /// new add element directly under the root. Keys are not checked against app.config here,
        /// so an appended key that is absent from the section is skipped with a warning on the next
        /// load.
        /// </summary>
        public void AddOrUpdateEntries(Dictionary<string, string> updatedValues)
        {
            if (!File.Exists(overrideConfigPath))
            {
                Trace.TraceWarning($"Override configuration file not found by path '{overrideConfigPath}'. Saving data skipped.");
                return;
            }

            var (doc, elements) = ReadXmlAndGetElements(overrideConfigPath, rootTagName);

            var appSettings = ConfigurationManager.GetSection(rootTagName) as NameValueCollection;
            if (appSettings == null)
            {
                throw new ApplicationException($"Section '{rootTagName}' not found in app.config");
            }

            foreach (var updatedValue in updatedValues)
            {
                var updatedElement = elements.FirstOrDefault(e => e.Attribute("key").Value == updatedValue.Key);
                if (updatedElement == null)
                {
                    doc.Root.Add(new XElement("add", new XAttribute("key", updatedValue.Key), new XAttribute("value", updatedValue.Value)));
                    continue;
                }

                updatedElement.Attribute("value").Value = updatedValue.Value;
            }

            doc.Save(overrideConfigPath);
        }
    }
}
