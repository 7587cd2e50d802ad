using System;
using System.Collections.Specialized;
using jalneLio.Common.Config;
using Xunit;

namespace Common.Tests
{
    public class AppSettingsProviderTests
    {
        [Fact]
        public void StrictGettersFallBackOnlyOnBlankAndRejectMalformedValues()
        {
            var settings = new SectionSettingsProvider(new NameValueCollection
            {
                { "Blank", " " },
                { "Retries", "3" },
                { "Broken", "three" },
                { "Zero", "0" }
            });

            // A value of only whitespace counts as blank, so the default is returned.
            Assert.Equal(5, settings.GetStrictIntValueOrDefault("Blank", 5));
            Assert.Equal(3, settings.GetStrictIntValueOrDefault("Retries", 5));
            // A malformed value throws instead of falling back, and the message names the key.
            var error = Assert.Throws<ArgumentException>(() => settings.GetStrictIntValueOrDefault("Broken", 5));
            Assert.Contains("'Broken'", error.Message);
            // Zero parses but is not positive, so it throws rather than giving the default.
            Assert.Throws<ArgumentException>(() => settings.GetStrictPositiveLongValueOrDefault("Zero", 7));
        }

        /// <summary>The provider over a given section, as AppSettingsProvider is over appSettings.</summary>
        private sealed class SectionSettingsProvider : AbstractAppSettingsProvider
        {
            public SectionSettingsProvider(NameValueCollection section)
            {
                Section = section;
            }
        }
    }
}
