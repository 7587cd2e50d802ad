using System;
using jalneLio.Common.Domain;
using jalneLio.Common.Domain.BO.DB;

namespace jalneLio.Domain.BO
{
	/// <summary>
	/// Перемапирование гостя при переходе на уровень Мульти (из Организации в Сеть)
	/// </summary>
	public class MergedOrganizationGuestRedirection : BaseRevisionEntity, IOrganizationLinkedEntity, ICompanyExportEntity
	{
		protected MergedOrganizationGuestRedirection() { }

		/// <summary>
		/// oldId is the guest id within the organization, newId the guest id in the network it was
		/// merged into.
		/// </summary>
		public MergedOrganizationGuestRedirection( Organization organization, Guid oldId, Guid newId )
		{
			Organization = organization;
			MergedGuestId = oldId;
			NetworkGuestId = newId;
		}

		public virtual Organization Organization { get; set; }

		/// <summary>
		/// ID гостя в Организации
		/// </summary>
		public virtual Guid MergedGuestId { get; set; }

		/// <summary>
		/// Новый ID гостя в Сети
		/// </summary>
		public virtual Guid NetworkGuestId { get; set; }
	}
}
