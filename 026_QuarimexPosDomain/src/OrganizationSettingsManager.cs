/*
 * Reads and writes the single OrganizationSettings record through a session the caller supplies;
 * no transaction is opened here. GetSettings wraps TryGetSettings and throws when no record exists
 * yet, so UsesCategoriesMasks and other callers of GetSettings need a synchronization to have
 * stored the settings first. UpdateSettings looks up the current record to choose between Add and
 * Update. When a log is passed, it then compares that earlier record with the new one and writes a
 * debug line for each field that differs.
 */
using System;
using Quarimex.Pos.Domain.BO;
using jalneLio.Common.Hibernate;
using jalneLio.Common.Logging;
using NHibernate;

namespace Quarimex.Pos.Domain
{
	public static class OrganizationSettingsManager
	{
		public static OrganizationSettings GetSettings(ISession session)
		{
			// Turns the null that TryGetSettings returns for a missing record into an
			// InvalidOperationException.
			return TryGetSettings(session) ?? throw new InvalidOperationException("OrganizationSettings does not exist. You need to run POS synchronization at first.");
		}

		public static OrganizationSettings TryGetSettings(ISession session)
		{
			return session.TryGetSingleton<OrganizationSettings>();
		}

		public static void UpdateSettings(ISession session, OrganizationSettings newSettings, ILog log = null)
		{
			// Read before the write so that it both chooses Add or Update and serves as the
			// baseline for LogSettingsChange.
			var currentSettings = session.TryGetSingleton<OrganizationSettings>();
			if (currentSettings == null)
			{
				Repositories.OrganizationSettings.Add(session, newSettings);
			}
			else
			{
				Repositories.OrganizationSettings.Update(session, newSettings);
			}

			if (log != null)
			{
				LogSettingsChange(log, currentSettings, newSettings);
			}
		}

		public static bool UsesCategoriesMasks(ISession session)
		{
			// Throws through GetSettings rather than returning false when the settings record does
			// not exist yet.
			return GetSettings(session).GuestCategoryMasksMode == GuestCategoryMasksMode.Enabled;
		}

		private static void LogSettingsChange(ILog log, OrganizationSettings oldSettings, OrganizationSettings newSettings)
		{
			// On first creation oldSettings is null, so each oldSettings?.X is null and Equals
			// returns false for any non-null new value; every field is then logged as changed.
			if (!newSettings.Name.Equals(oldSettings?.Name))
			{
				log.Debug($"Organization name changed to {newSettings.Name}");
			}
			if (!newSettings.CultureName.Equals(oldSettings?.CultureName))
			{
				log.Debug($"Organization culture name changed to {newSettings.CultureName}");
			}
			if (!newSettings.CurrencyIsoName.Equals(oldSettings?.CurrencyIsoName))
			{
				log.Debug($"Organization currency changed to {newSettings.CurrencyIsoName}");
			}
			if (!newSettings.EncryptionEnabled.Equals(oldSettings?.EncryptionEnabled))
			{
				log.Debug($"Organization encryption enabled changed to {newSettings.EncryptionEnabled}");
			}
			if (!newSettings.LocalDataEncrypted.Equals(oldSettings?.LocalDataEncrypted))
			{
				log.Debug($"Organization local data encrypted changed to {newSettings.LocalDataEncrypted}");
			}
			if (!newSettings.UseExternalPayDesk.Equals(oldSettings?.UseExternalPayDesk))
			{
				log.Debug($"Organization use external pay desk changed to {newSettings.UseExternalPayDesk}");
			}
			if (!newSettings.GuestCategoryMasksMode.Equals(oldSettings?.GuestCategoryMasksMode))
			{
				log.Debug($"Organization guest categories masks mode changed to {newSettings.GuestCategoryMasksMode}");
			}
			if (!newSettings.PosSyncMode.Equals(oldSettings?.PosSyncMode))
			{
				log.Debug($"Organization pos sync mode changed to {newSettings.PosSyncMode}");
			}
			if (!newSettings.GuestsCheckinMode.Equals(oldSettings?.GuestsCheckinMode))
			{
				log.Debug($"Organization guest checkin mode changed to {newSettings.GuestsCheckinMode}");
			}
			if (!newSettings.MinimumDenomination.Equals(oldSettings?.MinimumDenomination))
			{
				log.Debug($"Organization minimum denomination changed to {newSettings.MinimumDenomination}");
			}
			// Uses != instead of Equals, so a null oldSettings makes this comparison unequal
			// unless the new id is also null.
			if (newSettings.OrganizationId != oldSettings?.OrganizationId)
			{
				log.Debug($"Organization id changed to {newSettings.OrganizationId}");
			}
		}
	}
}
