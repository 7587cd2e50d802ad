// Stand-in for Spring.NET's Spring.Objects.Factory.Config.PropertyPlaceholderConfigurer (Spring.NET is not served on NuGet).
using System;
using System.Collections.Specialized;
using System.Configuration;
using System.Text;

namespace Spring.Objects.Factory.Config
{
    /// <summary>
    /// Defined as an object in a context, it replaces ${key} in the values of the other object
    /// definitions before any of them is made. Values come from the NameValueCollection sections
    /// named in ConfigSections (default: appSettings), through ResolvePlaceholder.
    /// </summary>
    public class PropertyPlaceholderConfigurer
    {
        public string PlaceholderPrefix { get; set; } = "${";

        public string PlaceholderSuffix { get; set; } = "}";

        public string[] ConfigSections { get; set; } = { "appSettings" };

        protected virtual string ResolvePlaceholder(string placeholder, NameValueCollection props)
        {
            return props[placeholder];
        }

        internal NameValueCollection LoadProperties()
        {
            var props = new NameValueCollection();

            foreach (var sectionName in ConfigSections ?? new string[0])
            {
                // A later section overrides the keys of an earlier one.
                if (ConfigurationManager.GetSection(sectionName) is NameValueCollection section)
                {
                    foreach (string key in section)
                    {
                        props[key] = section[key];
                    }
                }
            }

            return props;
        }

        internal string ParseString(string text, NameValueCollection props)
        {
            if (text == null || text.IndexOf(PlaceholderPrefix, StringComparison.Ordinal) < 0)
            {
                return text;
            }

            var result = new StringBuilder();
            var position = 0;

            while (position < text.Length)
            {
                var start = text.IndexOf(PlaceholderPrefix, position, StringComparison.Ordinal);
                var end = start < 0 ? -1 : text.IndexOf(PlaceholderSuffix, start + PlaceholderPrefix.Length, StringComparison.Ordinal);

                if (end < 0)
                {
                    result.Append(text, position, text.Length - position);
                    break;
                }

                result.Append(text, position, start - position);

                var placeholder = text.Substring(start + PlaceholderPrefix.Length, end - start - PlaceholderPrefix.Length);
                var value = ResolvePlaceholder(placeholder, props);

                if (value == null)
                {
                    throw new InvalidOperationException($"Could not resolve placeholder '{placeholder}'.");
                }

                result.Append(value);
                position = end + PlaceholderSuffix.Length;
            }

            return result.ToString();
        }
    }
}
