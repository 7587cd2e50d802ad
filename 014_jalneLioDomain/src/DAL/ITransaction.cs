using System;
using jalneLio.Common.Domain.BO.DB;
using NHibernate;

namespace jalneLio.Domain.DAL
{
    /// <summary>
    /// Интерфейс абстрактной транзакции.
    /// </summary>
    public interface ITransaction
    {
        /// <summary> Идентификатор транзакции </summary>
        Guid Id { get; }

        /// <summary> Идентификатор компании </summary>
        short CompanyId { get; }

        /// <summary> Дата и время создания транзакции </summary>
        DateTimeOffset CreatedOn { get; }

        /// <summary> Идентификатор аккаунта пользователя или API-клиента, совершившего транзакцию </summary>
        Guid? SpecificLoginInfoId { get; }
    }
}
