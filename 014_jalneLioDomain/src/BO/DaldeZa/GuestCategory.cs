using System;
using jalneLio.Common;
using jalneLio.Common.Domain;
using jalneLio.Common.Domain.BO.DB;
using jalneLio.Common.Enums;
using jalneLio.Domain.BO.GuestCategory;
using jalneLio.Domain.DAL;
using Brarovo.Framework.Attributes.JetBrains;

namespace jalneLio.Domain.BO.DaldeZa
{
	public class GuestCategory : BaseRevisionEntity, ILogicallyDeletableReadonly, IMigratableToCompanyEntity, IGuestCategory
	{
		protected GuestCategory()
		{
		}

		#region dynamic settings

		/// <summary>
		/// </summary>
		/// <remarks>В DAL возвращается значение, выбранное в колонке IsDeleting, приведенное к GuestCategoryStatus.</remarks>
		private GuestCategoryStatus status;

		/// <summary>
		/// Kept in step with status by OnStatusChanged; statusInitialized records whether status
		/// has been assigned at least once.
		/// </summary>
		private bool isDeleted;
		private bool statusInitialized;

		/// <summary>
		/// </summary>
		/// <remarks>В DAL возвращается значение колонки Status.</remarks>
		public virtual GuestCategoryStatus Status
		{
			get { return status; }
			set
			{
				status = value;
				// Also refreshes isDeleted, so Deleting and Deleted both make IsDeleted true.
				OnStatusChanged(value);
			}
		}

		public virtual bool IsDefaultForNewGuests { get; set; }

		#endregion

		#region ordinary settings

		/// <summary>
		/// Имя категории.
		/// </summary>
		public virtual string Name { get; protected set; }

		/// <summary>
		/// Тег категории.
		/// </summary>
		public virtual long Mask { get; protected set; }

		public virtual bool IsRank { get; set; }

		/// <summary>
		/// Source created category.
		/// </summary>
		public virtual GuestCategorySource Source { get; protected set; }

		/// <summary>
		/// Company.
		/// </summary>
		public virtual Company Company { get; protected set; }

		/// <summary>
		/// CompanyId.
		/// </summary>
		public virtual short CompanyId { get; protected set; }

		/// <summary>
		/// Keeps the stored CompanyId equal to the new company's id, since here it is a separate
		/// stored value.
		/// </summary>
		public virtual void MigrateToCompany(Company company)
		{
			Company = company;
			CompanyId = company.Id;
		}

		#endregion

		#region calculated information

		/// <summary>
		/// Помечен ли данный уровень на удаление.
		/// </summary>
		public virtual bool IsDeleted
		{
			get { return isDeleted; }
			// Once a status is set, the value passed here is ignored and IsDeleted is recomputed
			// from status instead.
			protected set
			{
				isDeleted = value;
				OnIsDeletedChanged(value);
			}
		}

		/// <summary>
		/// Дата удаления уровня.
		/// </summary>
		public virtual DateTime? WhenDeleted { get; protected set; }

		#endregion

		#region constructors

		public GuestCategory(string name, Company company, GuestCategorySource source, long? mask)
		{
			// A null mask skips validation and is stored as 0, meaning no tag.
			if (mask.HasValue)
				ValidateMask(mask.Value);
			// Throws when name is null; surrounding whitespace is stripped.
			Name = name.Trim();
			Company = company;
			CompanyId = Company.Id;
			Source = source;
			Mask = mask.GetValueOrDefault();
			// Assigned before Status so the first status assignment has the final say on
			// isDeleted.
			IsDeleted = false;
			Status = GuestCategoryStatus.Inactive;
		}

		public GuestCategory(string name, bool isActive, Company company, GuestCategorySource source, long? mask,
			bool isDefaultForNewGuests = false) : this(name, company, source, mask)
		{
			Status = isActive ? GuestCategoryStatus.Active : GuestCategoryStatus.Inactive;
			IsDefaultForNewGuests = isDefaultForNewGuests;
		}
		#endregion

		#region API

		private bool isUpdateGuestExtraDataRequired;

		private bool ignoreGuestExtraDataUpdate;

		[CompanyExportIgnore]
		public virtual bool IsUpdateGuestExtraDataRequired => isUpdateGuestExtraDataRequired;

		/// <summary>
		/// Returns false when the trimmed name is unchanged; null or empty throws, but
		/// whitespace-only passes and becomes an empty name.
		/// </summary>
		public virtual bool UpdateName(string name)
		{
			if (string.IsNullOrEmpty(name))
			{
				throw new ArgumentException($"Empty name for guest category is not allowed.");
			}
			var nameTrimmed = name.Trim();
			if (Name == nameTrimmed)
				return false;
			Name = nameTrimmed;
			// Flags that guest extra data needs refreshing unless IgnoreGuestExtraDataUpdate was
			// called first.
			isUpdateGuestExtraDataRequired = !ignoreGuestExtraDataUpdate;
			return true;
		}

		/// <summary>
		/// Deleted or Deleting categories throw; status and default flag change before the name, so
		/// an invalid name throws after they are already applied.
		/// </summary>
		public virtual void Update(bool newIsActive, string name, bool isDefaultForNewGuests)
		{
			if (IsDeleted)
				throw new InvalidOperationException(
					$"Updating the deleted category {this} is prohibited.");

			Status = newIsActive ? GuestCategoryStatus.Active : GuestCategoryStatus.Inactive;
			IsDefaultForNewGuests = isDefaultForNewGuests;
			UpdateName(name);
		}

		public virtual bool IsUpdateRequired(bool newIsActive, string name, bool newIsDefaultForNewGuests)
		{
			// Compares name untrimmed, so " A" against stored "A" reports an update even though
			// UpdateName would change nothing.
			return this.IsActive() != newIsActive || Name != name || IsDefaultForNewGuests != newIsDefaultForNewGuests;
		}

		/// <summary>
		/// Must be called before the changing methods to suppress the refresh flag; it cannot be
		/// undone.
		/// </summary>
		public virtual void IgnoreGuestExtraDataUpdate()
		{
			ignoreGuestExtraDataUpdate = true;
		}

		public override string ToString()
		{
			return Mask != 0L
				? $"id:{Id},name:{Name},mask:{Mask}"
				: $"id:{Id},name:{Name}";
		}

		public virtual void UpdateMask(long newMask)
		{
			ValidateMask(newMask);
			Mask = newMask;
		}

		[CompanyExportIgnore]
		public virtual bool IsMaskEmpty => Mask == 0;

		/// <summary>
		/// Сбрасывает маску категории.
		/// </summary>
		/// <remarks>
		/// Данный метод является костылем, исключительно для поддержки миграции при включении "новой реализации категорий".
		/// В этом случае, у подключаемых точек новые категории переопределяют старые, для которых необходимо на стороне
		/// daldeZa сбросить тег. Сделано так потому, что задача выполняется батчем (без какой-либо транзакционности).
		/// Если уж быть еще чуточку честными, то это 3 или уже 5 костыль из такого рода.
		/// </remarks>
		public virtual void ResetMask()
		{
			Mask = 0;
		}

		/// <summary>
		/// Закрывает тег для дальнейшего использования.
		/// </summary>
		/// <remarks>
		/// При возможности, используется одновременный вызов метода <c>MarkDeleted</c> и изменения <c>Name</c> на другое.
		/// Иначе WriteBack будет работать по откатному варианту: удалит категорию, но <b>не Id-категории</b> из настроек.
		/// Это сбивает WriteBack с толку, ибо категория не знаменита данными тегом и считается удаленной окончательно.
		/// И дальше, будучи не знаменитой тегом, пытается создать ее заново, только уже с текущим названием, с тем же Id.
		/// А так как категория не была удалена окончательно,
		/// creator наталкивается на то, что категория с таким Id уже существует и результат запроса неудачный -
		/// категория остается запрещенной на это издание (изменение Id не поддерживается).
		/// </remarks>
		public virtual void MarkDeleted(bool nullifyMask)
		{
			// ORs in the flag only when the category was not already deleted, so repeated deletion
			// never raises it anew, and a set flag is never cleared.
			isUpdateGuestExtraDataRequired |= !ignoreGuestExtraDataUpdate && !IsDeleted;
			Status = GuestCategoryStatus.Deleted;
			IsDefaultForNewGuests = false;
			if (nullifyMask)
			{
				// With nullifyMask false the tag stays reserved by the deleted category.
				Mask = 0L;
			}
		}

		/// <summary>
		/// Восстанавливает удаленную логически категорию гостей.
		/// </summary>
		public virtual void Restore()
		{
			// Does nothing for a category that is not deleted, leaving Active or Inactive as is.
			if (!IsDeleted)
			{
				return;
			}

			// Restored categories always come back Inactive, never Active.
			Status = GuestCategoryStatus.Inactive;
			isUpdateGuestExtraDataRequired = !ignoreGuestExtraDataUpdate;
		}

		#endregion

		#region validation methods

		/// <summary>
		/// Rejects zero and any value with more than one bit set, such as 3 or 6.
		/// </summary>
		public static void ValidateMask(long mask)
		{
			if (mask == 0)
				throw new ArgumentException(
					"Guest category mask should be not equal zero.",
					nameof(mask));

			if (!BitwiseHelper.CheckOnlyOneBitIsSet(mask))
				throw new ArgumentException(
					"Guest category mask contains more than one valuable bit: " + Convert.ToString(mask, 2) + ".",
					nameof(mask));
		}

		/// <summary>
		/// Unlike ValidateMask, this allows several bits, since it checks a combination of
		/// categories; only zero is rejected.
		/// </summary>
		public static void ValidateCategoriesMask(long mask)
		{
			if (mask == 0)
				throw new ArgumentException(
					"Guest categories mask should be not equal zero.",
					nameof(mask));
		}

		#endregion

		#region private

		private void OnStatusChanged(GuestCategoryStatus value)
		{
			// Undefined is rejected, so no path can set status back to it.
			if (value == GuestCategoryStatus.Undefined)
				throw new ArgumentException("Value cannot be Undefined", nameof(value));

			status = value;
			isDeleted = status is GuestCategoryStatus.Deleted or GuestCategoryStatus.Deleting;
			statusInitialized = true;
		}

		private void OnIsDeletedChanged(bool value)
		{
			if (statusInitialized)
				isDeleted = status is GuestCategoryStatus.Deleted or GuestCategoryStatus.Deleting;
		}

		[CompanyExportIgnore]
		public virtual bool IsDeleting => Status == GuestCategoryStatus.Deleting;

		#endregion
	}
}
