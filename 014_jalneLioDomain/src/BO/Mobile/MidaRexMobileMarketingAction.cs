/*
 * Persistent marketing action attached to one mobile settings entity. It holds text fields, an
 * optional validity period and two image URLs.
 */
using System;
using jalneLio.Common.Domain;
using jalneLio.Common.Domain.BO.DB;

namespace jalneLio.Domain.BO.Mobile
{
	public class MidaRexMobileMarketingAction: BaseRevisionEntity, ICompanyExportEntity
	{
		protected MidaRexMobileMarketingAction()
		{
		}

		/// <summary>
		/// The settings link is fixed at construction, because its setter is protected and other
		/// code cannot repoint it.
		/// </summary>
		public MidaRexMobileMarketingAction(MidaRexMobileSettings mobileSettings)
		{
			MobileSettings = mobileSettings;
		}

		public virtual string Name { get; set; }
		public virtual string Description { get; set; }
		public virtual string TechInfo { get; set; }
		public virtual DateTime? PeriodFrom { get; set; }
		public virtual DateTime? PeriodTo { get; set; }
		public virtual string ImageUrl { get; set; }
		public virtual string SmallImageUrl { get; set; }
		public virtual MidaRexMobileSettings MobileSettings { get; protected set; }

		/// <summary>
		/// IsNew is the only property here marked CompanyExportIgnore.
		/// </summary>
		[CompanyExportIgnore]
		public virtual bool IsNew { get; set; }
	}
}
