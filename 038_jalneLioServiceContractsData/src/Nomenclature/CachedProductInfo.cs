using JetBrains.Annotations;

namespace jalneLio.Service.Contracts.Data.Nomenclature
{
	/// <summary>
	/// Минимальная информация о продукте из кэшированной номенклатуры.
	/// </summary>
	public readonly struct CachedProductInfo : IProductInfo
	{
		/// <summary>
		/// Конструктор.
		/// </summary>
		public CachedProductInfo(string code, string name, string category)
		{
			// Values are stored as given, with no null checks.
			Code = code;
			Name = name;
			Category = category;
		}

		/// <inheritdoc />
		[UsedImplicitly]
		public string Code { get; }

		/// <inheritdoc />
		[UsedImplicitly]
		public string Name { get; }

		/// <inheritdoc />
		public string Category { get; }

		/// <inheritdoc />
		public string DisplayName { get => $"{Name} ({Code})"; }
	}
}
