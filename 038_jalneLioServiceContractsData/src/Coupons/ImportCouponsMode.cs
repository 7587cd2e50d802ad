namespace jalneLio.Service.Contracts.Data.Coupons
{
	public enum ImportCouponsMode
	{
		/// <summary>Тип не определён.</summary>
		Unknown = 0,

		/// <summary>Пропуск не вновь созданных купонов.</summary>
		SkipExisting = 1,

		/// <summary>Обновление не только созданных купонов.</summary>
		UpdateExisting = 2,

		/// <summary>Обработку из файла прервать при наличии уже существующих купонов.</summary>
		CancelOnExisting = 3
	}
}
