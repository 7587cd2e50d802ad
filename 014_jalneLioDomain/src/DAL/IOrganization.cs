using System;
using JetBrains.Annotations;
using jalneLio.Domain.DAL;
using jalneLio.Common.Enums;
using jalneLio.Domain.BO;
using jalneLio.Service.Contracts.Data.Settings;
using MidaRexUsage = jalneLio.Domain.BO.MidaRexUsage;
using GuestsCheckinMode = jalneLio.Domain.BO.GuestsCheckinMode;
using GuestCategoryMasksUsage = jalneLio.Domain.BO.GuestCategoryMasksUsage;

namespace jalneLio.Domain.DAL
{
	/// <summary>
	/// Read-only view of a restaurant organization.
	/// </summary>
	public interface IOrganization
	{
		/// <summary>
		/// A value type, so it is never null.
		/// </summary>
		[NotNull]
		Guid Id { get; }

		/// <summary>
		/// Расширенные настройки.
		/// </summary>
		AdvancedOrganizationSettings AdvancedSettings { get; }

		/// <summary>
		/// The company the organization belongs to.
		/// </summary>
		short CompanyId { get; }

		/// <summary>
		/// Идентификатор в CRM.
		/// </summary>
		string CrmId { get; }

		/// <summary>
		/// Код языка и региональных настроек.
		/// </summary>
		[NotNull]
		string CultureName { get; }

		/// <summary>
		/// Whether encryption is on for this organization.
		/// </summary>
		bool EncryptionEnabled { get; }

		/// <summary>
		/// Внешний код ресторана
		/// </summary>
		[NotNull]
		string ExternalId { get; }

		/// <summary>
		/// Используется ли карта типа GuestCategory посмаскам
		/// </summary>
		[UsedImplicitly]
		GuestCategoryMasksUsage GuestCategoryMasksUsage { get; }

		/// <summary>
		/// Определяет, нужно-ли создавать и проверять гостей на сервере СП
		/// </summary>
		GuestsCheckinMode GuestsCheckinMode { get; }

		/// <summary>
		/// Гости удалены физически
		/// </summary>
		bool GuestsDeletedPhysically { get; }

		/// <summary>
		/// Определяет, используются ли карты типа midaRex
		/// </summary>
		MidaRexUsage MidaRexUsage { get; }

		/// <summary>
		/// Whether the organization is active.
		/// </summary>
		bool IsActive { get; }

		/// <summary>
		/// Флаг облачности
		/// </summary>
		bool IsCloud { [UsedImplicitly] get; }

		/// <summary>
		/// The legal entity of the organization.
		/// </summary>
		[UsedImplicitly]
		Guid LegalEntityId { get; }

		/// <summary>
		/// Включены ли метрики
		/// </summary>
		bool MetricsEnabled { get; }

		/// <summary>
		/// Минимальная версия контрактов с позом
		/// </summary>
		[UsedImplicitly]
		int MinRequiredPosContractsVersion { get; }

		/// <summary>
		/// Display name of the organization.
		/// </summary>
		[NotNull]
		string Name { get; }

		/// <summary>
		/// Тип синхронизации с pos
		/// </summary>
		[UsedImplicitly]
		PosSyncMode PosSyncMode { get; }

		/// <summary>
		/// Whether data about new guests is requested from the main side.
		/// </summary>
		bool RequestNewGuestsDataFromMain { get; }

		/// <summary>
		/// Ревизия компании
		/// </summary>
		long Revision { get; }

		/// <summary>
		/// Null when no time zone is set.
		/// </summary>
		[CanBeNull]
		TimeZoneInfo TimeZone { get; }

		/// <summary>
		/// Current transition status of the organization.
		/// </summary>
		TransitionStatus TransitionStatus { get; }

		/// <summary>
		/// Идентификатор внешней учетной записи.
		/// </summary>
		Guid? UocId { get; }

		/// <summary>
		/// Тестировать ли вновь разработанные функиии
		/// </summary>
		[UsedImplicitly]
		bool UseReleaseCandidatePos { get; }

		/// <summary>
		/// Используются ли на сервере касс. Если да, то при закрытии сессии наши технологи должны присылать корректировку.
		/// </summary>
		bool UsesExternalPayDesk { get; }
	}
}
