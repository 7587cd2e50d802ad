using System;
using jalneLio.Common.Domain.BO.DB;

namespace jalneLio.Domain.BO.DaldeZa
{
	/// <summary>
	/// Заявка на изменение Password пользователя.
	/// </summary>
	public class ChangeUserPasswordRequest : BaseEntity
	{
		/// <summary>
		/// LoginEntry must be assigned after construction; its initializer only silences the
		/// nullable warning.
		/// </summary>
		public ChangeUserPasswordRequest()
		{
		}

		/// <summary>
		/// LoginEntry для которого выполняется данная заявка.
		/// </summary>
		public virtual DaldeZaLoginEntry LoginEntry { get; set; } = null!;

		/// <summary>
		/// Дата создания заявки.
		/// </summary>
		public virtual DateTime WhenRegistered { get; set; }

		/// <summary>
		/// Действительна до.
		/// </summary>
		public virtual DateTime ExpirationDate { get; set; }
	}
}
