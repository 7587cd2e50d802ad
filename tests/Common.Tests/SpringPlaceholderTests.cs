using System;
using System.IO;
using jalneLio.Common;
using jalneLio.Common.Spring;
using Xunit;

namespace Common.Tests
{
    public class SpringPlaceholderTests : IDisposable
    {
        // The override file lives in the product's app data folder, so the product name is unique to this run.
        private readonly string productName = "SpringTest" + Guid.NewGuid().ToString("N");

        private string ConfigName => productName + ".xml";

        /// <summary>
        /// The Spring config goes under Config/Spring in the base directory and is passed to
        /// CreateSpringContext by file name only.
        /// </summary>
        private string ConfigPath => Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Config", "Spring", ConfigName);

        public void Dispose()
        {
            File.Delete(ConfigPath);
            // Removes the product's app data folder together with the override file.
            Directory.Delete(CommonConstants.GetAppDataLocation(productName), true);
        }

        [Fact]
        public void OverrideFileWinsOverTheConfigSection()
        {
            // App.config: overridableAppSettings Host=127.0.0.1, Port=8080.
            File.WriteAllText(Path.Combine(CommonConstants.GetAppDataLocation(productName), productName + ".override.config"),
                "<overridableAppSettings><add key=\"Port\" value=\"9000\" /></overridableAppSettings>");

            // The Spring config directory may not exist yet in the output folder.
            Directory.CreateDirectory(Path.GetDirectoryName(ConfigPath));
            // In the interpolated string "${{Host}}" yields "${Host}", the placeholder that Spring
            // resolves.
            File.WriteAllText(ConfigPath, $@"<objects xmlns=""http://www.springframework.net"">
  <object id=""overrideSource"" type=""jalneLio.Common.Spring.AppSettingsFormattedXmlPropertyPlaceholderSource, jalneLio.Common"">
    <constructor-arg name=""productName"" value=""{productName}"" />
    <constructor-arg name=""rootTagName"" value=""overridableAppSettings"" />
  </object>
  <object type=""jalneLio.Common.Spring.OverridablePropertyPlaceholderConfigurer, jalneLio.Common"">
    <constructor-arg ref=""overrideSource"" />
    <property name=""ConfigSections"" value=""overridableAppSettings"" />
  </object>
  <object id=""endpoint"" type=""System.UriBuilder, System"">
    <property name=""Host"" value=""${{Host}}"" />
    <property name=""Port"" value=""${{Port}}"" />
  </object>
</objects>");

            var context = SpringHelper.CreateSpringContext(new[] { ConfigName }, null, productName);
            var endpoint = context.GetObject<UriBuilder>("endpoint");

            // Host comes from the config section because the override file leaves it out; Port
            // comes from the file.
            Assert.Equal("127.0.0.1", endpoint.Host);
            Assert.Equal(9000, endpoint.Port);
        }
    }
}
