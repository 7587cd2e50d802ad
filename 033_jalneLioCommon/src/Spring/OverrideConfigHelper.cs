/*
 * Builds a standalone context named overrideConfigSupport from OverrideConfigSupport.xml, takes
 * its AppSettingsFormattedXmlPropertyPlaceholderSource object by type, and installs it as the
 * placeholder source of the shared ConfigHelper instance.
 */
using Spring.Context;

namespace jalneLio.Common.Spring
{
    public static class OverrideConfigHelper
    {
        public const string OverrideSupportConfigName = "OverrideConfigSupport.xml";

        public static void InitializePropertyPlaceholderSource()
        {
            var overrideConfigSupportContext = SpringHelper.CreateSpringContext(new[] { OverrideSupportConfigName }, null, "overrideConfigSupport");
            IPropertyPlaceholderSource propertyPlaceholderSource = overrideConfigSupportContext.GetObject<AppSettingsFormattedXmlPropertyPlaceholderSource>();

            ConfigHelper.Instance.SetPlaceholderSource(propertyPlaceholderSource);
        }
    }
}
