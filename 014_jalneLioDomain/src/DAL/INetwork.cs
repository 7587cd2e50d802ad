/*
 * Read-only shape of a network: its id, owning company id, external id, name, a computed revision
 * and the settings applied to organizations added to it.
 */
using System;
using JetBrains.Annotations;
using jalneLio.Common.Enums;
using NetworkSettingsForAddedOrganizations = jalneLio.Service.Contracts.CompanyExport.Data.NetworkSettingsForAddedOrganizations;

namespace jalneLio.Domain.DAL
{
	public interface INetwork
	{
		[NotNull] System.Guid Id { get; }

		short CompanyId { get; }

		[NotNull, UsedImplicitly]
		string ExternalId { get; }

		/// <summary>
		/// Название
		/// </summary>
		[NotNull]
		string Name { get; }

		/// <summary>
		/// Ревизия сети. вычисленное поле.
		/// </summary>
		long Revision { get; }

		NetworkSettingsForAddedOrganizations SettingsForAddedOrganizations { get; }
	}
}
