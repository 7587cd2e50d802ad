using System;
using JetBrains.Annotations;

namespace jalneLio.Domain.DAL
{
	/// <summary>
	///     Сопоставление идентификатора гостя объедененной в сеть организации и его уже существующего в сети дубликата
	/// </summary>
	public interface IMergedOrganizationGuestRedirection
	{
		/// <summary>
		///     Внутренний идентификатор
		/// </summary>
		Guid Id { [Pure] get; }

		/// <summary>
		///     Идентификатор объедененного в сеть гостя, на которого следует перенаправлять все заявки
		/// </summary>
		Guid MergedGuestId { [Pure] get; }

		/// <summary>
		///     Идентификатор гостя в сети, который уже практически со 100% вероятностью является клоном от объединяемого в сеть -
		///     обслуживается как анонимный единый аккаунт гостя.
		/// </summary>
		Guid NetworkGuestId { [Pure] get; }

		/// <summary>
		///     Идентификатор объедененной в сеть организации, данный гость появился в рамках неё
		/// </summary>
		Guid OrganizationId { [Pure] get; }
	}
}
