using System;
using System.Collections.Generic;
using jalneLio.Common.Domain.BO.DB;
using jalneLio.Common.Domain.DAL;
using jalneLio.Common.Enums;
using jalneLio.Domain.BO;
using NHibernate;

namespace jalneLio.Domain.DAL
{
    /// <summary>
    /// Read-only projection of a wallet, linked to a company by its company id.
    /// </summary>
    public interface IWallet : ICompanyIdLinkedEntity
    {
        /// <summary> Идентификатор кошелька </summary>
        Guid Id { get; }
        /// <summary> Идентификатор корпоративной организации </summary>
        Guid CorporateNutritionOrganizationId { get; }
        /// <summary> Название применяемых бонусов </summary>
        string CustomBonusName { get; }
        /// <summary> Признак, что кошелёк активен </summary>
        bool IsActive { get; }
        /// <summary> Признак, что бонусы целочисленные </summary>
        bool IsInteger { get; }
        /// <summary> Имя программы лояльности </summary>
        string ProgramName { get; }
        /// <summary> Тип программы лояльности </summary>
        ProgramType ProgramType { get; }
        /// <summary> Ревизия </summary>
        long Revision { get; }
    }

    public interface IWalletRepository : IMergedToCompanyRepository<Wallet>
    {
        IList<Wallet> GetByCompany(ISession session, ICompany company);
        /// <summary>
        /// Inactive wallets are excluded unless includeInactive is true.
        /// </summary>
        IList<Wallet> GetByCompany(ISession session, ICompany company, ProgramType programType, bool includeInactive = false);
        /// <summary>
        /// Same as the single-type overload, but matches any of the given program types.
        /// </summary>
        IList<Wallet> GetByCompany(ISession session, ICompany company, ProgramType[] programTypes, bool includeInactive = false);
        Wallet TryGetByCorporateNutritionOrganization(ISession session, CorporateNutritionOrganization cno);
        Wallet TryGetByCorporateNutritionOrganizationId(ISession session, Guid cnoId);
        /// <summary>
        /// Returns only the id, so callers can avoid loading the whole wallet.
        /// </summary>
        Guid? TryGetWalletIdByCorporateNutritionOrganizationId(ISession session, Guid cnoId);
    }
}
