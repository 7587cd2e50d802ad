namespace jalneLio.Domain.BO.Crm
{
	/// <summary>
	/// AppleWalletPush is 2 here but 1 in MessageSentEventType.
	/// </summary>
	public enum MessageType
	{
		// Сообщения по email
		Email = 0,

		// Сообщения по смс
		Sms = 1,

		// Обновление баланса в кошелке Apple
		AppleWalletPush = 2
	}
}
