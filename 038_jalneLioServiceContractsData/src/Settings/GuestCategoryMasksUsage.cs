using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data.Settings
{
	/// <summary>
	/// Использование масок при ведении категорий гостей
	/// </summary>
	[DataContract]
	public enum GuestCategoryMasksUsage
	{
		/// <summary>
		/// Маски не используются
		/// </summary>
		[EnumMember]
		Disabled = 0,

		/// <summary>
		/// Во всех точках системы происходит конвертация категорий гостей в маски;
		/// объекты категорий гостей в базе отсутствуют
		/// </summary>
		[EnumMember]
		ConvertingToMasks = 1,

		/// <summary>
		/// Во всех точках системы происходит конверация масок в категории гостей;
		/// объекты категорий гостей в базе существуют
		/// </summary>
		[EnumMember]
		ConvertingToLinks = 2,

		/// <summary>
		/// Маски используются
		/// </summary>
		[EnumMember]
		Enabled = 3
	}
}
