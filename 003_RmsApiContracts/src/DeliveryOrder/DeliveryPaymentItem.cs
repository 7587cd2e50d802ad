using System.Runtime.Serialization;
using RmsApi.Contracts.Orders;
using RmsApi.Contracts.RmsSettings.PaymentTypes;

namespace RmsApi.Contracts.DeliveryOrder
{
    /// <summary>
    /// Each payment is either written to the till or recorded as external. The flags below control
    /// how it counts.
    /// </summary>
    [DataContract]
    public sealed class DeliveryPaymentItem
    {
        /*
     	 * Если false, то оплата будет записана в кассу. В ответе будет ChequeResult
         * Если true, то оплата запишется в систему как проходящая по "другой" кассе 
         */
        [DataMember(IsRequired = true, Name="isProcessedExternally")]
        public bool IsProcessedExternally { get; set; }
        
        /*
         * Если true, то оплата не учитывается при расчёте
         */
        [DataMember(IsRequired = false, Name="isPreliminary")]
        public bool IsPreliminary { get; set; }
        
        /*
         * Флаг, указывающий, что оплата была выполнена вне кассы.
         * Если true, то данный заказ будет пропущен при сверке итогов.
         * Не забывайте в таком случае проводить оплату как проходящую по "другой" кассе.
         */
        [DataMember(IsRequired = false, Name="isExternal")]
        public bool IsExternal { get; set; }

        [DataMember(IsRequired = false, Name = "chequeAdditionalInfo")]
        public ChequeAdditionalInfo ChequeAdditionalInfo { get; set; }
        
        /// <summary>
        /// Информация по юр. лицу
        /// </summary>
        [DataMember(IsRequired = false, Name = "organizationDetailsInfo")]
        public OrganizationDetailsInfoDto OrganizationDetailsInfo { get; set; }
        
        /*
        * Флаг, указывающий, что оплата была фискализирована внешней системой.
        */
        [DataMember(IsRequired = false, Name = "isFiscalizedExternally")]
        public bool IsFiscalizedExternally { get; set; }
        
        /// <summary>
        /// Required and decimal. There is no check that it matches the order total.
        /// </summary>
        [DataMember(IsRequired = true, Name="sum")]
        public decimal Sum { get; set; }

        /// <summary>
        /// Required, so a payment without a type is rejected on read.
        /// </summary>
        [DataMember(IsRequired = true, Name="paymentType")]
        public PaymentType PaymentType { get; set; }

        /// <summary>
        /// Free-form string passed through without parsing.
        /// </summary>
        [DataMember(IsRequired = false, Name="additionalData")]
        public string AdditionalData { get; set; }
    }
}
