using System;
using System.Collections.Generic;

using jalneLio.Common.Domain.DAL;
using jalneLio.Domain.BO;
using jalneLio.Domain.BO.GooglePay;

using NHibernate;

namespace jalneLio.Domain.DAL.GooglePay
{
    /// <summary> Репозиторий для работы с программами Google Wallet </summary>
    public interface IGooglePayProgramRepository : IMergedToCompanyRepository<GooglePayProgram>,
        IRevisionRepository<GooglePayProgram>
    {
        /// <summary> Попытаться получить программу публикации, опубликованную для <paramref name="company"/>. </summary>
        GooglePayProgram TryGetByCompany(ISession session, ICompany company);
        /// <summary> Получить программу публикации, опубликованную для <paramref name="company"/>. </summary>
        GooglePayProgram GetByCompany(ISession session, Company company);
        /// <summary> Попытаться получить программу публикации по идентификатору класса лояльности. </summary>
        GooglePayProgram TryGetByLoyaltyClassId(ISession session, string loyaltyClassId);

        /// <summary> Получить все версии публикации по программе. </summary>
        IList<GooglePayProgramVersion> GetAllVersionsByProgram(ISession session, GooglePayProgram program);

        /// <summary> Рассчитать, есть ли опубликованная программа для <paramref name="organizationOrNetworkId"/>  </summary>
        bool HasConfiguredPushProgram(ISession session, Guid organizationOrNetworkId);
    }
}
