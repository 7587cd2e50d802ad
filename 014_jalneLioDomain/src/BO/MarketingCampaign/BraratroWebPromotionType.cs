namespace jalneLio.Domain.BO.MarketingCampaign
{
	/// <summary>
	/// Promotion kinds; 0 means none.
	/// </summary>
	public enum BraratroWebPromotionType
	{
		None = 0,

		Main = 1,

		Ranks = 2,

		BasePromotion = 3,

		NthDishPromotion = 4,

		WelcomeBonusPromotion = 5,

		ManualPromotion = 6,

		BirthdayPromotion = 7,

		/// <summary>
		/// Бесплатные блюда в каждом N-ом заказе.
		/// </summary>
		FreeNthDishPromotion = 8,

		/// <summary>
		/// Счастливые часы.
		/// </summary>
		HappyHourPromotion = 9
	}
}
