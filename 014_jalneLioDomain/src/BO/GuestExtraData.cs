/*
 * Keeps a guest's categories and magnet cards as JSON, plus comma-joined name and number strings,
 * under the guest's id. Setting Categories or CardNumbers sorts the items, serializes them and
 * rebuilds the joined strings. Reading them deserializes anew, so each read returns a fresh list,
 * and edits to that list are not stored until the property is assigned again.
 * SerializedCategoriesProperty lets criteria queries reach the protected JSON column.
 */
namespace jalneLio.Domain.BO
{
    using System;
    using System.Collections.Generic;
    using Common.Domain.BO.DB;
    using Common;
    using System.Linq;
    using NHibernate.Criterion;
    using DaldeZa;

    public class GuestExtraData : BaseEntity
    {
        #region .ctor

        protected GuestExtraData()
        { }

        /// <summary>
        /// Rejects an empty Guid, so each public constructor keys the instance by the id it is
        /// given.
        /// </summary>
        protected GuestExtraData(Guid sliId)
        {
            this.Id = sliId == default(Guid) ? throw new ArgumentException("sliId") : sliId;
        }

        public GuestExtraData(Guid sliId, IEnumerable<GuestCategoryBoInfo> categories, IEnumerable<GuestMagnetCardBoInfo> cards) : this(sliId)
        {
            this.Categories = categories;
            this.CardNumbers = cards;
        }

        /// <summary>
        /// The constructors taking only one list set the other side to null, which clears its JSON
        /// and joined strings.
        /// </summary>
        public GuestExtraData(Guid sliId, IEnumerable<GuestCategoryBoInfo> categories) : this(sliId)
        {
            this.Categories = categories;
            this.CardNumbers = null;
        }


        public GuestExtraData(Guid sliId, IEnumerable<GuestMagnetCardBoInfo> cards) : this(sliId)
        {
            this.Categories = null;
            this.CardNumbers = cards;
        }

        #endregion
        #region Private Fields

        private const string ElementsSeparator = ",";

        #endregion

        #region Public Members

        public virtual string CategoriesString { get; protected set; }

        public virtual string CardNumbersString { get; protected set; }

        public virtual string ActiveCardNumbersString { get; protected set; }

        public virtual IEnumerable<GuestCategoryBoInfo> Categories
        {
            get
            {
                return this.SerializedCategories?.FromJson<List<GuestCategoryBoInfo>>()
                    ?? new List<GuestCategoryBoInfo>();
            }
            set
            {
                // Null and empty input are treated alike: the JSON and the joined string become
                // null, and the getter then yields an empty list.
                if (value == null || !value.Any())
                {
                    this.SerializedCategories = null;
                    this.CategoriesString = null;
                }
                else
                {
                    // Sorting by name gives the same JSON and CategoriesString for any input
                    // order; for example, names B and A give "A,B".
                    var ordered = value
                        .OrderBy(x => x.Name)
                        .ToArray();
                    this.SerializedCategories = ordered.ToJson();
                    this.CategoriesString = string.Join(ElementsSeparator, ordered.Select(x => x.Name));
                }
            }
        }

        public virtual IEnumerable<GuestMagnetCardBoInfo> CardNumbers
        {
            get
            {
                // No stored JSON yields an empty list rather than null.
                var res = this.SerializedCardNumbers?.FromJson<List<GuestMagnetCardBoInfo>>();
                if (res == null)
                {
                    res = new List<GuestMagnetCardBoInfo>(0);
                }
                return res;
            }
            set
            {
                if (value == null || !value.Any())
                {
                    this.SerializedCardNumbers = null;
                    this.CardNumbersString = null;
                    this.ActiveCardNumbersString = null;
                }
                else
                {
                    // Sorting by number keeps the JSON and both joined strings independent of
                    // input order.
                    var ordered = value
                        .OrderBy(x => x.Number)
                        .ToArray();
                    this.SerializedCardNumbers = ordered.ToJson();
                    this.CardNumbersString = string.Join(ElementsSeparator, ordered.Select(x => x.Number));
                    // Only cards not marked deleted are joined here. For example, card 1 (deleted)
                    // and card 2 give CardNumbersString "1,2" and ActiveCardNumbersString "2".
                    this.ActiveCardNumbersString =
                        string.Join(ElementsSeparator, ordered.Where(x => !x.IsDeleted).Select(x => x.Number));
                }
            }
        }
        #endregion

        #region Internal Members

        protected virtual string SerializedCategories { get; set; }

        protected virtual string SerializedCardNumbers { get; set; }

        #endregion

        #region Public methods

        /// <summary>
        /// Reads the same JSON as Categories but into a set, so duplicates collapse as far as
        /// GuestCategoryBoInfo equality allows.
        /// </summary>
        public virtual HashSet<GuestCategoryBoInfo> GetCategoriesAsHashSet()
        {
            return this.SerializedCategories?.FromJson<HashSet<GuestCategoryBoInfo>>() ?? new HashSet<GuestCategoryBoInfo>();
        }
        #endregion

        #region Queryables
        /// <summary>
        /// Built once per type. It names the protected property so criteria queries can project or
        /// filter on the raw JSON.
        /// </summary>
        public static readonly IProjection SerializedCategoriesProperty = Projections.Property<GuestExtraData>(gc => gc.SerializedCategories);

        #endregion
    }
}
