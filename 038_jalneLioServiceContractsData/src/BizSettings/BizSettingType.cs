namespace jalneLio.Service.Contracts.Data.BizSettings
{
	public enum BizSettingType
	{
		String = 0,
		
		/// <summary>
		/// Values are stored by number in the `KnownSetting` table, so members must only be
		/// appended.
		/// </summary>
		ListOfCompanyIds = 1,

		CompanyExportBatchSizes = 2,

		CompanyImportLogByDataTypes = 3,

		ListOfLogins = 4,

		Int = 5,

		EncryptionParameters = 6,
		
		Bool = 7,

		/// <summary>Список строк CrmId компаний.</summary>
		ListOfCrmIds = 8,

		TimeAsString = 9,

		CreateOrUpdateGuestResultMode = 10,

		/// <remarks>
		/// Не удалять и не менять порядок типов!!! Иначе полетит обратная совместимость с таблицей `KnownSetting`.
		/// </remarks>
		ChainedRateLimitSettings = 11,
		
		/// <summary>
		/// Таймаут ожидания блокировки на синхронизацию, в мс.
		/// </summary>
		SyncCompanyLockWaitTimeout = 12,
		
		/// <summary>
		/// Newest member; add later types after 13.
		/// </summary>
		GuestCounterPosFirstThreshold = 13
	}
}
