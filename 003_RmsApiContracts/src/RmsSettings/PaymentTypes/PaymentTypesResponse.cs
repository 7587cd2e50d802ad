/*
 * Response wrapping the required array of PaymentType entries under paymentTypes.
 */
using System.Runtime.Serialization;
using daldeZa.Common.Extensions;

namespace RmsApi.Contracts.RmsSettings.PaymentTypes
{
    [DataContract]
    public class PaymentTypesResponse
    {
        [DataMember(Name = "paymentTypes", IsRequired = true)]
        public PaymentType[] PaymentTypes { get; set; }
    }
}
