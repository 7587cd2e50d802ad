namespace jalneLio.Domain.BO
{
	/// <summary>
	/// Values are numbered by position from 0. Inserting a member in the middle shifts the numbers
	/// of the members after it.
	/// </summary>
	public enum GuestCategorySource
	{
		/// <summary>
		/// Обычный ui
		/// </summary>
		Ui = 0,

		/// <summary>
		/// Сайт Braratro при регистрации гостя
		/// </summary>
		BraratroWebUi,

		/// <summary>
		/// Применение категорий в API запросах (Guest-Create/Edit/Get, Order-Create, Loyalty-ApplyNext, Loyalty-Calculate)
		/// </summary>
		Api
	}
}
