/*
 * Base for certificate payment actions, holding the string keys for certificate payment settings
 * values that derived classes share.
 */
namespace LoyaltyProgramEngine.Actions
{
    public abstract class BaseCertificatePaymentAction : BaseAction<CertificatePaymentActionSettings>
    {
        protected static readonly string MaskItemsKey = "MaskItems";
        protected static readonly string WhatToPayKey = "WhatToPay";
        protected static readonly string ChequeSumOnFullPaymentKey = "ChequeSumOnFullPayment";
        protected static readonly string ChequeTextKey = "ChequeText";
    }
}
