using System.Diagnostics.CodeAnalysis;


namespace Quarimex.Pos.Domain.BO
{
    /// <summary>
    /// Тип авторизации пользователя на сервере evreRia4. Особенность перечисления - поддерживается несколько
    /// источников аутентификации клиентов - evreRia4, midaRex(token).
    /// </summary>
    public enum AuthType : byte
	{
		/// <summary>
		/// Неопределенный тип
		/// </summary>
		None = 0,

		/// <summary>
		/// Поиск гостя по дорожке карты.
		/// </summary>
		[SuppressMessage("xFrameworks.AspNet", "ASP500:NoEnumValuedSwitchStatement", Justification = "AuthType не для NodeDefinition")]
		CardTrack = 1, //Совпадает с Sys int в базе

		/// <summary>
		/// Поиск гостя по номеру карты.
		/// </summary>
		[SuppressMessage("xFrameworks.AspNet", "ASP500:NoEnumValuedSwitchStatement", Justification = "AuthType не для NodeDefinition")]
		CardNumber = 2, //Совпадает с Sys int в базе

		/// <summary>
		/// Поиск гостя по номеру телефона.
		/// </summary>
		[SuppressMessage("xFrameworks.AspNet", "ASP500:NoEnumValuedSwitchStatement", Justification = "AuthType не для NodeDefinition")]
		Phone = 3,

		/// <summary>
		/// Поиск гостя по номеру сертификата.
		/// </summary>
		[SuppressMessage("xFrameworks.AspNet", "ASP500:NoEnumValuedSwitchStatement", Justification = "AuthType не для NodeDefinition")]
		Certificate = 5,

		/// <summary>
		/// Поиск клиента по email
		/// </summary>
		[SuppressMessage("xFrameworks.AspNet", "ASP500:NoEnumValuedSwitchStatement", Justification = "AuthType не для NodeDefinition")]
		Email = 6,
	}
}
