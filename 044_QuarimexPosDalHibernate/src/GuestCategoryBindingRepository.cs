/*
 * Maintains the links between guests and guest categories, soft-deleting them through IsDeleted;
 * only the raw SQL purge by category removes rows. When the organization's settings say categories
 * are kept as masks, adding and removing are handed to the guest repository and the binding table
 * is left alone. UpdateBindings applies a per-category diff against all of the guest's bindings,
 * deleted ones included, reviving or soft-deleting existing rows and adding missing ones.
 */
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Quarimex.Pos.Domain;
using Quarimex.Pos.Domain.BO;
using Quarimex.Pos.Domain.Dal;
using static Quarimex.Pos.Domain.Repositories;
using jalneLio.Common.Hibernate.DAL;
using NHibernate.Criterion;

namespace Quarimex.Pos.Dal.Hibernate
{
	public class GuestCategoryBindingRepository : Repository<GuestCategoryBinding>, IGuestCategoryBindingRepository
	{
		private static readonly PropertyProjection GuestProperty = Projections.Property<GuestCategoryBinding>(gcb => gcb.Guest);
		private static readonly PropertyProjection IsDeletedProperty = Projections.Property<GuestCategoryBinding>(gcb => gcb.IsDeleted);

		/// <summary>
		/// Returns true only when something changed, that is, a binding was created or a deleted
		/// one revived. An already active binding gives false.
		/// </summary>
		public bool AddBinding(NHibernate.ISession session, Guest guest, GuestCategory category)
		{
			if (OrganizationSettingsManager.UsesCategoriesMasks(session))
			{
				return Repositories.Guest.AddCategoryToMask(session, guest, category);
			}
			// SingleOrDefault expects at most one binding row per guest and category pair.
			var binding = session
				.QueryOver<GuestCategoryBinding>()
				.Where(gcb => gcb.Guest == guest && gcb.GuestCategory == category)
				.SingleOrDefault();
			if (binding == null)
			{
				binding = new GuestCategoryBinding(guest, category);
				Add(session, binding);
				return true;
			}
			else if (binding.IsDeleted)
			{
				binding.IsDeleted = false;
				Update(session, binding);
				return true;
			}
			return false;
		}

		/// <summary>
		/// Returns true only when an active binding was marked deleted. A missing or already
		/// deleted binding gives false.
		/// </summary>
		public bool DeleteBindingIfExists(NHibernate.ISession session, Guest guest, GuestCategory category)
		{
			if (OrganizationSettingsManager.UsesCategoriesMasks(session))
			{
				return Repositories.Guest.RemoveCategoryFromMask(session, guest, category);
			}
			var binding = session
				.QueryOver<GuestCategoryBinding>()
				.Where(gcb => gcb.Guest == guest && gcb.GuestCategory == category)
				.SingleOrDefault();
			if (binding == null)
			{
				return false;
			}
			else if (binding.IsDeleted)
			{
				return false;
			}
			else
			{
				binding.IsDeleted = true;
				Update(session, binding);
				return true;
			}
		}

		public void PhysicallyDeleteBindingsByCategory(NHibernate.ISession session, System.Guid categoryId)
		{
			// This raw SQL removes rows outright instead of soft-deleting them, and binding
			// objects already loaded in the session are not updated by it.
			session
				.CreateSQLQuery("DELETE FROM GuestCategoryBinding WHERE GuestCategoryId = :categoryId")
				.SetGuid("categoryId", categoryId)
				.ExecuteUpdate();
		}

		/// <summary>
		/// categoriesDiff maps a category id to true for removal and false for assignment. Every id
		/// mapped to false that has no binding yet must be present in categoriesCache, or the
		/// dictionary indexer throws.
		/// </summary>
		public void UpdateBindings(NHibernate.ISession session, Guest guest, Dictionary<System.Guid, bool> categoriesDiff, Dictionary<System.Guid, GuestCategory> categoriesCache)
		{
			// Deleted bindings are loaded too, so a category removed earlier is revived rather
			// than added a second time.
			var guestCategoryBindings = GetByGuest(session, guest, true);

			foreach (var pair in categoriesDiff)
			{
				var categoryId = pair.Key;
				var toBeDeleted = pair.Value;

				var gcb = guestCategoryBindings.SingleOrDefault(c => c.GuestCategory.Id == categoryId);

				//если надо удалить галку и она существует
				if (toBeDeleted && gcb != null)
				{
					// A removal request for a category with no binding falls through both branches
					// and does nothing.
					gcb.IsDeleted = true;
					Update(session, gcb);
					continue;
				}

				if (!toBeDeleted)
				{
					//если надо галку поставить и её не существует
					if (gcb == null)
					{
						gcb = new GuestCategoryBinding(guest, categoriesCache[categoryId]);
						Add(session, gcb);
						continue;
					}
					else
					{
						// This also runs for a binding that is already active, which just saves it
						// unchanged.
						gcb.IsDeleted = false;
						Update(session, gcb);
						continue;
					}
				}
			}
		}

		public IList<GuestCategoryBinding> GetByGuest(NHibernate.ISession session, Guest guest, bool includeDeleted)
		{
			// Only bindings that have a guest, and that guest is this one, are returned; unless
			// includeDeleted is set, soft-deleted bindings are filtered out.
			var query = session.QueryOver<GuestCategoryBinding>()
				.Where(Restrictions.IsNotNull(GuestProperty))
				.Where(Restrictions.Eq(GuestProperty, guest));
			if (!includeDeleted)
			{
				query = query.Where(Restrictions.Eq(IsDeletedProperty, false));
			}
			return query.List();
		}
	}
}
