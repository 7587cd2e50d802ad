using System;

namespace jalneLio.Domain.DAL
{
    /// <summary>
    /// Интерфейс для транзакции, относящейся к сертификатам.
    /// </summary>
    public interface ICertificateTransaction
    {
        /// <summary>
        /// Id транзакции
        /// </summary>
        Guid Id { get; }

        /// <summary>
        /// Id компании
        /// </summary>
        short CompanyId { get; }

        /// <summary>
        /// Время совершения транзакции.
        /// </summary>
        DateTimeOffset CreatedOn { get; }
    }
}
