using System;

using jalneLio.Common.Domain.BO.DB;

using JetBrains.Annotations;

namespace jalneLio.Domain.BO.RmsExchange
{
	/// <summary>
	/// Соответствие клиента RMS'а и регистрации гостя в компании
	/// </summary>
	public class RmsCustomerToCompanyGuestBinding : BaseEntity, ICompanyEntity, ICompanyIdLinkedEntity
	{
		/// <summary>
		/// Parameterless constructor for NHibernate.
		/// </summary>
		public RmsCustomerToCompanyGuestBinding()
		{
		}

		/// <summary>
		/// Both the navigation objects and their ids are set, so the ids are filled in before the
		/// entity is flushed. loginEntry and company must not be null.
		/// </summary>
		public RmsCustomerToCompanyGuestBinding(Guid rmsId, [NotNull] JalneLioLoginEntry loginEntry, [NotNull] Company company)
		{
			RmsId = rmsId;
			LoginEntry = loginEntry;
			// The id copy has a protected setter. It changes only through this constructor, so
			// reassigning LoginEntry later does not update it.
			LoginEntryId = loginEntry.Id;
			Company = company;
			// The id copy has a protected setter. It changes only through this constructor, so
			// reassigning Company later does not update it.
			CompanyId = company.Id;
		}

		/// <summary>
		/// Ид регистрации в RMS'е
		/// </summary>
		public virtual Guid RmsId
		{
			get;
			set;
		}

		/// <summary>
		/// Объект логин-записи в jalneLio
		/// </summary>
		public virtual JalneLioLoginEntry LoginEntry
		{
			get;
			set;
		}

		/// <summary>
		/// Ид логин-записи в jalneLio
		/// </summary>
		public virtual Guid LoginEntryId
		{
			get;
			protected set;
		}

		/// <summary>
		/// Объект компании
		/// </summary>
		public virtual Company Company
		{
			get;
			set;
		}

		/// <summary>
		/// Ид компании
		/// </summary>
		public virtual short CompanyId
		{
			get;
			protected set;
		}
	}
}
