using System;
using jalneLio.Service.Contracts.Data;

namespace jalneLio.Domain.DAL
{
    /// <summary>
    /// Описывает логическую транзакцию изменения категории гостя.
    /// </summary>
    public interface IChangeGuestCategoryTransaction
    {
        /// <summary>
        /// Id транзакции.
        /// </summary>
        Guid Id { get; }

        /// <summary>
        /// Id компании.
        /// </summary>
        short CompanyId { get; }

        /// <summary>
        /// Время создания транзакции.
        /// </summary>
        DateTimeOffset CreatedOn { get; }
    }
}
