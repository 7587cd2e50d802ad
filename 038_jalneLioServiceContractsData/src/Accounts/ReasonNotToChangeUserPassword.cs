namespace jalneLio.Service.Contracts.Data.Accounts
{
	/// <summary>
	/// Zero means UserNotFound, so an unset value reads as that reason.
	/// </summary>
	public enum ReasonNotToChangeUserPassword
	{
		/// <summary>Пользователь не был найден.</summary>
		UserNotFound = 0,

		/// <summary>Смена пароля не разрешена для пользователя сервиса каталога.</summary>
		DomainUserPasswordChangeIsNotAllowed = 1
	}
}
