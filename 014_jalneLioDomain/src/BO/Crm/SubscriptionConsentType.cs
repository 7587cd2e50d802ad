namespace jalneLio.Domain.BO.Crm
{
	/// <summary>
	/// Тип отправки сообщений гостям, подписавшимся на рассылку.
	/// </summary>
	/// <remarks>
	/// Значения нельзя редактировать, так как они откладываются в базе как есть.
	/// </remarks>
	public enum SubscriptionConsentType
	{
		/// <summary>
		/// Рассылка только гостям, разделившим с ней их контакты для рассылки.
		/// </summary>
		GuestAllowedMarketingSubscription = 0,

		/// <summary>
		/// Рассылка только гостям, заявившим, что не хотят получать от неё рекламные сообщения.
		/// </summary>
		GuestDeniedMarketingSubscription = 1,

		/// <summary>
		/// Рассылка всем гостям, имеющим указанный контакт: и тем и другим.
		/// </summary>
		Everyone = 2
	}
}
