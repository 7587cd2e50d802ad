/*
 * Two service contracts. One handles guests' cards, wallets, certificates and referrers; the other
 * handles tokens, orders, combos, payments, closing, refunds and monitoring data.
 */
using Quarimex.Pos.Contracts.Data;
using Quarimex.Pos.Contracts.Data.Guests;

namespace midaRex.Pos.Common.Services
{
    public interface IQuarimexGuestService
    {
        void BindCardToPhone(BindCardToPhoneRequest request);

        UserWalletsResult GetUserWallets(UserWalletsRequest request);

        CertificateInfoResult GetCertificateInfo(CertificateInfoRequest request);

        void RegisterGuest(RegisterGuestRequest request);

        /// <summary>
        /// Returns an AuthorizeResult from bare AuthData, the same result type Authorize yields
        /// from an AuthorizeRequest.
        /// </summary>
        AuthorizeResult TryFindGuest(AuthData authData);

        ReferrerInfo SetReferrer(SetReferrerRequest request);

        ReferrerInfo GetReferrerInfo(AuthData request);

        void ActivateCertificate(ActivateCertificateRequest request);
    }

    public interface IQuarimexPosService
    {
        /// <summary>
        /// Only userName and password are required; every other argument defaults to null when
        /// omitted.
        /// </summary>
        string GetAccessToken(string userName,
                              string password,
                              string terminalId = null,
                              string clientProtocol = null,
                              string clientType = null,
                              string machineName = null,
                              string rmsVersion = null);

        CheckinResult Checkin(CheckinRequest request);

        AuthorizeResult Authorize(AuthorizeRequest request);

        void UnbindGuestFromOrder(UnbindGuestFromOrderRequest request);

        /// <summary>
        /// Returns the same CheckinResult type as Checkin and GetPayments.
        /// </summary>
        CheckinResult UpdateOrder(UpdateOrderRequest request);

        OptimalCombosResult GetOptimalCombos(GetOptimalCombosRequest request);

        void Pay(PayRequest request);

        CloseResult Close(CloseRequest request);

        void CancelPay(CancelPayRequest request);

        RefundResult Refund(RefundRequest request);

        /// <summary>
        /// Refund and RefundExternal differ in request type but both return RefundResult.
        /// </summary>
        RefundResult RefundExternal(RefundExternalRequest request);

        void Reset(ResetRequest request);

        void Abort(AbortRequest request);

        decimal GetComboProductPrice(GetComboProductPriceRequest request);

        /// <summary>
        /// GetComboPrice and CheckAndGetComboPrice take the same request type; this one returns a
        /// bare decimal instead of a CalculateComboPriceResult.
        /// </summary>
        decimal GetComboPrice(GetComboPriceRequest request);

        CalculateComboPriceResult CheckAndGetComboPrice(GetComboPriceRequest request);

        CheckinResult GetPayments(GetPaymentsRequest request);

        void BindCertificate(BindCertificateRequest request);

        void PostFrontMonitoringData(PostFrontMonitoringDataRequest request);
    }
}
