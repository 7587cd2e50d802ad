using System;
using System.Collections.Specialized;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using jalneLio.Common;
using Xunit;

namespace Common.Tests
{
    public class OverrideConfigTests : IDisposable
    {
        /// <summary>
        /// A fresh GUID per instance gives each test its own folder, so tests running side by side
        /// or leftovers from earlier runs never share an override file.
        /// </summary>
        private readonly string appDataLocation = Path.Combine(Path.GetTempPath(), "override-config-" + Guid.NewGuid().ToString("N"));

        private readonly NameValueCollection baseSettings = new NameValueCollection { { "Port", "8080" } };

        public OverrideConfigTests()
        {
            Directory.CreateDirectory(appDataLocation);
        }

        public void Dispose()
        {
            // Deletes the folder with every override file written into it.
            Directory.Delete(appDataLocation, true);
        }

        [Fact]
        public void OverrideFileGivesOnlyKeysOfTheBaseSection()
        {
            // "Unknown" is absent from the base settings, so it must be dropped even though the
            // file gives it.
            WriteOverride("pos.override.config", "<add key=\"Port\" value=\"9000\" /><add key=\"Unknown\" value=\"1\" />");

            var source = new AppSettingsFormattedXmlPropertyPlaceholderSource(appDataLocation, "Pos", "overridableAppSettings", null, baseSettings);

            Assert.True(source.ContainsKey("Port"));
            Assert.Equal("9000", source.GetValue("Port"));
            Assert.False(source.ContainsKey("Unknown"));
        }

        [Fact]
        public void InstanceWithoutItsOwnFileFallsBackToTheProductFile()
        {
            WriteOverride("Pos.override.config", "<add key=\"Port\" value=\"9001\" />");

            // "Second" has no file of its own, so the value must come from the product-wide file.
            var source = new AppSettingsFormattedXmlPropertyPlaceholderSource(appDataLocation, "Pos", "overridableAppSettings", "Second", baseSettings);

            Assert.Equal("9001", source.GetValue("Port"));
        }

        [Fact]
        public void OverrideFileContentStaysOutOfTheTrace()
        {
            // Only the found-file message may reach the trace; the secret value must appear
            // nowhere in it.
            WriteOverride("pos.override.config", "<add key=\"Password\" value=\"pos-secret-7\" />");
            var trace = new StringWriter();
            var listener = new TextWriterTraceListener(trace);
            // The found-file message is traced once per process; let this construction trace it.
            typeof(AppSettingsFormattedXmlPropertyPlaceholderSource).GetField("logged", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
            Trace.Listeners.Add(listener);
            try
            {
                // The base section has to list the key for the file's value to be taken; its own
                // value is empty.
                new AppSettingsFormattedXmlPropertyPlaceholderSource(appDataLocation, "Pos", "overridableAppSettings", null,
                    new NameValueCollection { { "Password", string.Empty } });
            }
            finally
            {
                Trace.Listeners.Remove(listener);
            }

            Assert.Contains("Override configuration file is found", trace.ToString());
            Assert.DoesNotContain("pos-secret-7", trace.ToString());
        }

        [Fact]
        public void KeyGivenTwiceStopsTheLoad()
        {
            // A repeated key makes construction throw ApplicationException instead of letting one
            // value win.
            WriteOverride("pos.override.config", "<add key=\"Port\" value=\"1\" /><add key=\"Port\" value=\"2\" />");

            Assert.Throws<ApplicationException>(() =>
                new AppSettingsFormattedXmlPropertyPlaceholderSource(appDataLocation, "Pos", "overridableAppSettings", null, baseSettings));
        }

        private void WriteOverride(string fileName, string adds)
        {
            // The root tag must match the rootTagName the tests pass to the constructor.
            File.WriteAllText(Path.Combine(appDataLocation, fileName), $"<overridableAppSettings>{adds}</overridableAppSettings>");
        }
    }
}
