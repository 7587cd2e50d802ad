using System.Collections.Generic;
using System.Configuration;
using jalneLio.Common.Hibernate;
using Xunit;

namespace Persistence.Tests
{
	public class DatabaseSettingsTests
	{
		[Fact]
		public void Read_RejectsAnUnknownDatabaseType()
		{
			var settings = new Dictionary<string, string>
			{
				[DatabaseSettings.DbTypeKey] = "Oracle",
				[DatabaseSettings.ConnectionStringKey] = "Data Source=pos.db",
				[DatabaseSettings.CommandTimeoutKey] = "30"
			};

			var error = Assert.Throws<ConfigurationErrorsException>(() => DatabaseSettings.Read(key => settings.TryGetValue(key, out var value) ? value : null));
			Assert.Contains("Oracle", error.Message);
		}
	}
}
