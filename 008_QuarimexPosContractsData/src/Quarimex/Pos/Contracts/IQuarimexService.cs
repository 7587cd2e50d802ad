using System.ServiceModel;
using System.ServiceModel.Web;
using Quarimex.Pos.Contracts.Data;

namespace Quarimex.Pos.Contracts
{
    /// <summary>
    /// The POS API that terminals call (REST, JSON). Every call but getAccessToken carries the
    /// token that getAccessToken answered in the AccessToken header. Calls with a request object
    /// are POSTs of its JSON; calls with plain arguments or none are GETs with query parameters.
    /// </summary>
    [ServiceContract]
    public interface IQuarimexService
    {
        /// <summary>
        /// The only call without a token. Its credentials travel in the query string of a GET, not
        /// in a body. Every parameter after the password defaults to null for callers of this
        /// interface.
        /// </summary>
        [OperationContract]
        [WebGet(UriTemplate = "getAccessToken?userName={userName}&password={password}&terminalId={terminalId}&clientProtocol={clientProtocol}"
            + "&clientType={clientType}&machineName={machineName}&rmsVersion={rmsVersion}", ResponseFormat = WebMessageFormat.Json)]
        string GetAccessToken(string userName, string password, string terminalId = null, string clientProtocol = null,
            string clientType = null, string machineName = null, string rmsVersion = null);

        /// <summary>
        /// Checkin, updateOrder and getPayments all answer the same CheckinResult type.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "checkin", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        CheckinResult Checkin(CheckinRequest request);

        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "authorize", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        AuthorizeResult Authorize(AuthorizeRequest request);

        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "unbindGuestFromOrder", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        void UnbindGuestFromOrder(UnbindGuestFromOrderRequest request);

        /// <summary>
        /// Answers CheckinResult, the same type as checkin.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "updateOrder", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        CheckinResult UpdateOrder(UpdateOrderRequest request);

        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "getOptimalCombos", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        OptimalCombosResult GetOptimalCombos(GetOptimalCombosRequest request);

        /// <summary>
        /// Pay and cancelPay answer nothing, so a success is known only by the call returning
        /// without a fault.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "pay", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        void Pay(PayRequest request);

        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "close", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        CloseResult Close(CloseRequest request);

        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "cancelPay", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        void CancelPay(CancelPayRequest request);

        /// <summary>
        /// Refund and refundExternal answer the same RefundResult type but take different request
        /// types.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "refund", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        RefundResult Refund(RefundRequest request);

        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "refundExternal", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        RefundResult RefundExternal(RefundExternalRequest request);

        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "reset", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        void Reset(ResetRequest request);

        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "abort", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        void Abort(AbortRequest request);

        /// <summary>
        /// Answers a bare decimal, unlike checkAndGetComboPrice.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "getComboProductPrice", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        decimal GetComboProductPrice(GetComboProductPriceRequest request);

        /// <summary>
        /// Takes the same request type as checkAndGetComboPrice. This call answers a bare decimal,
        /// while that one answers a result object.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "getComboPrice", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        decimal GetComboPrice(GetComboPriceRequest request);

        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "checkAndGetComboPrice", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        CalculateComboPriceResult CheckAndGetComboPrice(GetComboPriceRequest request);

        /// <summary>
        /// Answers CheckinResult, the same type as checkin.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "getPayments", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        CheckinResult GetPayments(GetPaymentsRequest request);

        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "bindCertificate", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        void BindCertificate(BindCertificateRequest request);

        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "postFrontMonitoringData", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        void PostFrontMonitoringData(PostFrontMonitoringDataRequest request);

        /// <summary>
        /// The two synchronize calls are GETs with no arguments and no result. They still carry the
        /// token like every call but getAccessToken.
        /// </summary>
        [OperationContract]
        [WebGet(UriTemplate = "synchronize", ResponseFormat = WebMessageFormat.Json)]
        void Synchronize();

        [OperationContract]
        [WebGet(UriTemplate = "synchronizeOperational", ResponseFormat = WebMessageFormat.Json)]
        void SynchronizeOperational();
    }
}
