/*
 * Public POS service facade that routes each API call through a handler pipeline built around the
 * matching handler of an inner QuarimexPosService. The constructor wraps each inner handler once,
 * choosing the builder's cached, plain or without-commit variant and giving it an operation name
 * and a failure-message resource. The public methods then only forward requests to those stored
 * pipelines, while access-token calls bypass them and go straight to the inner service. Close adds
 * one retry and, after a second failure, stores and logs the request before rethrowing.
 * RefundExternal chains two pipelines.
 */
using Quarimex.Pos.Contracts.Data;
using Quarimex.Pos.Contracts.Data.Requests;
using midaRex.Pos.Common.Services;
using jalneLio.Common;
using jalneLio.Common.Logging;
using System;

namespace midaRex.Pos.Common.RequestPipeline;

/// <summary>
/// Works only by delegation: its state is the pipelines built once in the constructor, the inner
/// service, the request storage and a logger.
/// </summary>
public class PipelinedQuarimexPosService : IQuarimexPosService
{
    private readonly IPosApiHandler<AbortRequest, bool> abortPipeline;

    private readonly IPosApiHandler<AuthorizeRequest, AuthorizeResult> authorizePipeline;

    private readonly IPosApiHandler<BindCertificateRequest, bool> bindCertificatePipeline;

    private readonly IPosApiHandler<CancelPayRequest, bool> cancelPayPipeline;

    /// <summary>
    /// Takes the same GetComboPriceRequest type as getComboPricePipeline but wraps a different
    /// inner handler, which returns a CalculateComboPriceResult instead of a bare price.
    /// </summary>
    private readonly IPosApiHandler<GetComboPriceRequest, CalculateComboPriceResult> checkAndGetComboPricePipeline;

    private readonly IPosApiHandler<CheckinRequest, CheckinResult> checkinPipeline;

    private readonly IPosApiHandler<CloseRequest, CloseResult> closePipeline;

    private readonly IPosApiHandler<GetComboPriceRequest, decimal> getComboPricePipeline;

    /// <summary>
    /// Yields decimal?, and GetComboProductPrice turns a null result into 0.
    /// </summary>
    private readonly IPosApiHandler<GetComboProductPriceRequest, decimal?> getComboProductPricePipeline;

    private readonly IPosApiHandler<GetCombosInfoRequest, CombosInfoResult> getCombosInfoPipeline;

    private readonly IPosApiHandler<GetComboSpecificationRequest, ComboSpecification> getComboSpecificationPipeline;

    private readonly IPosApiHandler<GetPaymentsRequest, CheckinResult> getPaymentsPipeline;

    private readonly IPosApiHandler<PayRequest, bool> payPipeline;

    private readonly IPosApiHandler<GetOptimalCombosRequest, OptimalCombosResult> pickOptimalCombosPipeline;

    private readonly IPosApiHandler<PostFrontMonitoringDataRequest, bool> postFrontMonitoringDataPipeline;

    /// <summary>
    /// Produces a RefundRequest rather than a result; RefundExternal feeds its output into
    /// refundPipeline.
    /// </summary>
    private readonly IPosApiHandler<RefundExternalRequest, RefundRequest> refundExternalPipeline;

    private readonly IPosApiHandler<RefundRequest, RefundResult> refundPipeline;

    private readonly IPosApiHandler<ResetRequest, bool> resetPipeline;

    /// <summary>
    /// Supplies every handler wrapped in the constructor and serves the access-token calls
    /// directly.
    /// </summary>
    private readonly QuarimexPosService serviceInternal;

    /// <summary>
    /// Used only by Close, which removes any stored request for the order before closing and saves
    /// the request when closing fails twice.
    /// </summary>
    private readonly IOrderRequestStorageService orderRequestStorageService;

    private readonly IPosApiHandler<UnbindCouponFromOrderRequest, bool> unbindCouponPipeline;

    private readonly IPosApiHandler<UnbindAllCouponsFromOrderRequest, bool> unbindCouponsPipeline;

    private readonly IPosApiHandler<UnbindGuestFromOrderRequest, bool> unbindGuestPipeline;

    private readonly IPosApiHandler<UpdateOrderRequest, CheckinResult> updateOrderPipeline;

    private readonly IPosApiHandler<ValidateCouponsRequest, ValidateCouponsResult> validateCouponsPipeline;

    private readonly IPosApiHandler<GetRefillSumRequest, GetRefillSumResponse> getRefillSumPipeline;

    /// <summary>
    /// Named logger that receives the JSON of each Close request that failed on both attempts.
    /// </summary>
    private readonly ILog failedCloseLog = DaldeZaLogManager.GetLogger("FailedCloseRequests");

    /// <summary>
    /// Each pipeline is built exactly once here, so any per-pipeline setup done by the builder
    /// happens when the service is constructed, not on each call.
    /// </summary>
    public PipelinedQuarimexPosService(QuarimexPosService serviceInternal, IPosApiPipelineBuilder pipelineBuilder, IOrderRequestStorageService orderRequestStorageService)
    {
        this.serviceInternal = serviceInternal;
        this.orderRequestStorageService = orderRequestStorageService;
        // WrapHandlerCached is used for exactly ten calls: Checkin, Authorize, UpdateOrder,
        // GetOptimalCombos, GetPayments, Close, Refund, GetComboProductPrice, GetComboPrice and
        // CheckAndGetComboPrice. What the cached variant adds is defined by the builder.
        checkinPipeline = pipelineBuilder.WrapHandlerCached<CheckinRequest, CheckinResult>(serviceInternal.CheckinHandler, "Checkin", Resources.CheckinOperationFailed);
        authorizePipeline = pipelineBuilder.WrapHandlerCached<AuthorizeRequest, AuthorizeResult>(serviceInternal.AuthorizeHandler, "Authorize", Resources.AuthorizeOperationFailed);
        // The plain WrapHandler variant is used for the remaining calls except GetRefillSum.
        unbindGuestPipeline = pipelineBuilder.WrapHandler<UnbindGuestFromOrderRequest, bool>(serviceInternal.UnbindGuestFromOrderHandler, "UnbindGuestFromOrder", Resources.CannotUnbindGuestFromOrder);
        unbindCouponsPipeline = pipelineBuilder.WrapHandler<UnbindAllCouponsFromOrderRequest, bool>(serviceInternal.UnbindCouponsFromOrderHandler, "UnbindAllCouponsFromOrder", Resources.CannotUnbindCouponsFromOrder);
        unbindCouponPipeline = pipelineBuilder.WrapHandler<UnbindCouponFromOrderRequest, bool>(serviceInternal.UnbindCouponFromOrderHandler, "UnbindCouponFromOrder", Resources.CannotUnbindCouponsFromOrder);
        updateOrderPipeline = pipelineBuilder.WrapHandlerCached<UpdateOrderRequest, CheckinResult>(serviceInternal.UpdateOrderHandler, "UpdateOrder", Resources.UpdateOrderOperationFailed);
        getCombosInfoPipeline = pipelineBuilder.WrapHandler<GetCombosInfoRequest, CombosInfoResult>(serviceInternal.GetCombosInfoHandler, "GetCombosInfo", Resources.GetCombosInfoOperationFailed);
        getComboSpecificationPipeline = pipelineBuilder.WrapHandler<GetComboSpecificationRequest, ComboSpecification>(serviceInternal.GetComboSpecificationHandler, "GetComboSpecification", Resources.GetComboSpecificationFailed);
        pickOptimalCombosPipeline = pipelineBuilder.WrapHandlerCached<GetOptimalCombosRequest, OptimalCombosResult>(serviceInternal.PickOptimalCombosHandler, "GetOptimalCombos", Resources.PickOptimalCombosOperationFailed);
        getPaymentsPipeline = pipelineBuilder.WrapHandlerCached<GetPaymentsRequest, CheckinResult>(serviceInternal.GetPaymentsHandler, "GetPayments", Resources.GetPaymentsOperationFailed);
        bindCertificatePipeline = pipelineBuilder.WrapHandler<BindCertificateRequest, bool>(serviceInternal.BindCertificateHandler, "BindCertificate", Resources.CertificateBindToOrderError);
        payPipeline = pipelineBuilder.WrapHandler<PayRequest, bool>(serviceInternal.PayHandler, "Pay", Resources.PayOperationFailed);
        closePipeline = pipelineBuilder.WrapHandlerCached<CloseRequest, CloseResult>(serviceInternal.CloseHandler, "Close", Resources.CloseOperationFailed);
        cancelPayPipeline = pipelineBuilder.WrapHandler<CancelPayRequest, bool>(serviceInternal.CancelPayHandler, "CancelPay", Resources.CancelPayOperationFailed);
        refundPipeline = pipelineBuilder.WrapHandlerCached<RefundRequest, RefundResult>(serviceInternal.RefundHandler, "Refund", Resources.RefundOperationFailed);
        resetPipeline = pipelineBuilder.WrapHandler<ResetRequest, bool>(serviceInternal.ResetHandler, "Reset", Resources.ResetOperationFailed);
        abortPipeline = pipelineBuilder.WrapHandler<AbortRequest, bool>(serviceInternal.AbortHandler, "Abort", Resources.AbortOperationFailed);
        getComboProductPricePipeline = pipelineBuilder.WrapHandlerCached<GetComboProductPriceRequest, decimal?>(serviceInternal.GetComboProductPriceHandler, "GetComboProductPrice", Resources.GetComboProductPriceOperationFailed);
        getComboPricePipeline = pipelineBuilder.WrapHandlerCached<GetComboPriceRequest, decimal>(serviceInternal.GetComboPriceHandler, "GetComboPrice", Resources.GetComboPriceOperationFailed);
        checkAndGetComboPricePipeline = pipelineBuilder.WrapHandlerCached<GetComboPriceRequest, CalculateComboPriceResult>(serviceInternal.CheckAndGetComboPriceHandler, "CheckAndGetComboPrice", Resources.CheckAndGetComboPriceOperationFailed);
        // The operation name "RefundExternal.GetNewRequest" identifies only the first step of
        // RefundExternal, which builds the refund request; it shares the refund failure message
        // with refundPipeline.
        refundExternalPipeline = pipelineBuilder.WrapHandler<RefundExternalRequest, RefundRequest>(serviceInternal.GetExternalRefundRequestHandler, "RefundExternal.GetNewRequest", Resources.RefundOperationFailed);
        postFrontMonitoringDataPipeline = pipelineBuilder.WrapHandler<PostFrontMonitoringDataRequest, bool>(serviceInternal.PostFrontMonitoringDataHandler, "PostFrontMonitoringData", string.Empty);
        validateCouponsPipeline = pipelineBuilder.WrapHandler<ValidateCouponsRequest, ValidateCouponsResult>(serviceInternal.ValidateCouponsHandler, "ValidateCoupons", Resources.ValidateCouponsOperationFailed);
        // The only pipeline built with WrapHandlerWithoutCommit.
        getRefillSumPipeline = pipelineBuilder.WrapHandlerWithoutCommit<GetRefillSumRequest, GetRefillSumResponse>(serviceInternal.GetRefillSumHandler, "GetRefillSum", Resources.GetRefillSumOperationFailed);
    }

    /// <summary>
    /// Goes straight to the inner service with no pipeline, so none of the wrapping applied to the
    /// other calls takes effect here.
    /// </summary>
    public string GetAccessToken(string userName, string password, string terminalId = null, string clientProtocol = null, string clientType = null, string machineName = null, string rmsVersion = null)
    {
        return serviceInternal.GetAccessToken(userName, password, terminalId, clientProtocol, clientType, machineName, rmsVersion);
    }

    /// <summary>
    /// Unpacks the request object into the same inner call as GetAccessToken; a null
    /// accessTokenRequest throws NullReferenceException before the inner service is reached.
    /// </summary>
    public string RequestAccessToken(AccessTokenRequest accessTokenRequest)
    {
        return serviceInternal.GetAccessToken(accessTokenRequest.UserName, accessTokenRequest.Password, accessTokenRequest.TerminalId, accessTokenRequest.ClientProtocol, accessTokenRequest.ClientType, accessTokenRequest.MachineName, accessTokenRequest.RmsVersion);
    }

    /// <summary>
    /// Like most methods below, this is a one-line forward to its pipeline; the exceptions are
    /// Close, RefundExternal and GetComboProductPrice.
    /// </summary>
    public CheckinResult Checkin(CheckinRequest request)
    {
        return checkinPipeline.Handle(request);
    }

    public AuthorizeResult Authorize(AuthorizeRequest request)
    {
        return authorizePipeline.Handle(request);
    }

    /// <summary>
    /// The bool from the pipeline is discarded, as it is in the other void methods that wrap bool
    /// pipelines.
    /// </summary>
    public void UnbindGuestFromOrder(UnbindGuestFromOrderRequest request)
    {
        unbindGuestPipeline.Handle(request);
    }

    public void UnbindAllCouponsFromOrder(UnbindAllCouponsFromOrderRequest request)
    {
        unbindCouponsPipeline.Handle(request);
    }

    public void UnbindCouponFromOrder(UnbindCouponFromOrderRequest request)
    {
        unbindCouponPipeline.Handle(request);
    }

    public CheckinResult UpdateOrder(UpdateOrderRequest request)
    {
        return updateOrderPipeline.Handle(request);
    }

    public CombosInfoResult GetCombosInfo(GetCombosInfoRequest request)
    {
        return getCombosInfoPipeline.Handle(request);
    }

    public ComboSpecification GetComboSpecification(GetComboSpecificationRequest request)
    {
        return getComboSpecificationPipeline.Handle(request);
    }

    public OptimalCombosResult GetOptimalCombos(GetOptimalCombosRequest request)
    {
        return pickOptimalCombosPipeline.Handle(request);
    }

    public void Pay(PayRequest request)
    {
        payPipeline.Handle(request);
    }

    /// <summary>
    /// Up to two attempts: first clear the stored request and close, then, if anything throws,
    /// close once more. Only a second failure saves and logs the request and then rethrows.
    /// </summary>
    public CloseResult Close(CloseRequest request)
    {
        try
        {
            // A request with no Order passes a null id to TryRemoveRequest. If this call throws,
            // the first Handle never runs, so the pipeline runs only once, inside the catch.
            orderRequestStorageService.TryRemoveRequest(request.Order?.Id);
            return closePipeline.Handle(request);
        }
        catch (Exception)
        {
            // The retry reuses the same request object and does not repeat the removal; the first
            // exception is discarded.
            try
            {
                return closePipeline.Handle(request);
            }
            catch (Exception)
            {
                // The failed request is stored before it is logged as JSON, and the bare throw
                // then rethrows the second attempt's exception with its stack trace intact.
                orderRequestStorageService.SaveFailedCloseRequest(request);
                failedCloseLog.Info(request.ToJson());
                throw;
            }
        }
    }

    public void CancelPay(CancelPayRequest request)
    {
        cancelPayPipeline.Handle(request);
    }

    public RefundResult Refund(RefundRequest request)
    {
        return refundPipeline.Handle(request);
    }

    public RefundResult RefundExternal(RefundExternalRequest request)
    {
        // First step: converts the external request into a regular RefundRequest through its own
        // plain pipeline.
        RefundRequest refundRequest = refundExternalPipeline.Handle(request);
        // Second step: the built request goes through the same cached refund pipeline as Refund,
        // so an exception in either step ends the call.
        return refundPipeline.Handle(refundRequest);
    }

    public void Reset(ResetRequest request)
    {
        resetPipeline.Handle(request);
    }

    public void Abort(AbortRequest request)
    {
        abortPipeline.Handle(request);
    }

    public decimal GetComboProductPrice(GetComboProductPriceRequest request)
    {
        // A null price from the pipeline is returned as 0, so callers cannot tell "no price" from
        // a zero price.
        return getComboProductPricePipeline.Handle(request) ?? 0m;
    }

    public decimal GetComboPrice(GetComboPriceRequest request)
    {
        return getComboPricePipeline.Handle(request);
    }

    public CalculateComboPriceResult CheckAndGetComboPrice(GetComboPriceRequest request)
    {
        return checkAndGetComboPricePipeline.Handle(request);
    }

    public CheckinResult GetPayments(GetPaymentsRequest request)
    {
        return getPaymentsPipeline.Handle(request);
    }

    public void BindCertificate(BindCertificateRequest request)
    {
        bindCertificatePipeline.Handle(request);
    }

    public void PostFrontMonitoringData(PostFrontMonitoringDataRequest request)
    {
        postFrontMonitoringDataPipeline.Handle(request);
    }

    public ValidateCouponsResult ValidateCoupons(ValidateCouponsRequest request)
    {
        return validateCouponsPipeline.Handle(request);
    }

    /// <summary>
    /// Uses the without-commit pipeline, which differs from every other call here.
    /// </summary>
    public GetRefillSumResponse GetRefillSum(GetRefillSumRequest request) => 
        getRefillSumPipeline.Handle(request);
}
