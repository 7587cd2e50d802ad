using System;
using jalneLio.Common.Domain.BO.DB;
using jalneLio.Domain.BO;
using jalneLio.Common.Enums;

namespace jalneLio.Domain.DAL
{
    /// <summary>
    /// Guest category, logically deletable and tied to a company.
    /// </summary>
    public interface IGuestCategory: ILogicallyDeletableReadonly, ICompanyIdLinkedEntity
    {
        /// <summary> Id категории гостя </summary>
        Guid Id { get; }
        /// <summary> Дефолтное ли значение категории для нового гостя </summary>
        bool IsDefaultForNewGuests { get; }
        /// <summary> Является ли категория специальным званием </summary>
        bool IsRank { get; }
        /// <summary> Маска категории </summary>
        long Mask { get; }
        /// <summary> Наименование категории </summary>
        string Name { get; }
        /// <summary> Ревизия </summary>
        long Revision { get; }
        /// <summary> Источник создания категории </summary>
        GuestCategorySource Source { get; }
        /// <summary> Статус категории </summary>
        GuestCategoryStatus Status { get; }
    }
}
