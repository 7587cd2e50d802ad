using System;

namespace LoyaltyProgramEngine.Context
{
    /// <summary>
    /// Обеспечивает обратную совместимость с обращением к контексту сертификата как к контексту гостя,
    /// где <c>Guest == Certificate</c>
    /// </summary>
    public interface ICertificateLoyaltyContext : ILoyaltyContext
    {
        /// <summary>
        /// Может быть <c>null</c>. В некоторых случаях действие сертификата не важно для проведения расчётов,
        /// например, кэширование заказов.
        /// </summary>
        Guid? CertificateId { get; }
    }
}
