/*
 * Read-only view of a guest: IUserName supplies four name parts, and IGuestInfo adds id, phone,
 * email, birthday, sex and payment permissions.
 */
using System;
using jalneLio.Common.Enums;

namespace jalneLio.Domain.BO.DaldeZa
{
	public interface IUserName
	{
		string NickName { get; }

		string Name { get; }

		string MiddleName { get; }

		string LastName { get; }
	}

	/// <summary>
	/// Информация о клиенте.
	/// </summary>
	public interface IGuestInfo : IUserName
	{
		Guid Id { get; }

		string Phone { get; }

		string Email { get; }

		DateTime? Birthday { get; }

		Sex Sex { get; }

		/// <summary>
		/// Nullable, so a missing default stays distinct from an explicit false.
		/// </summary>
		bool? ShouldReceivePromoActionsInfoDefault { get; }

		bool PaymentByBonuses { get; }

		bool PaymentByCreditCard { get; }
	}
}
