/*
 * Exposes guest operations by sending each call through a pipeline built in the constructor. Each
 * pipeline comes from the builder's WrapHandler, given the inner service's handler, an operation
 * name and a failure-message resource. Each public method passes the request to Handle, plus
 * values taken from it as extra params arguments. Methods with no result discard whatever the
 * pipeline returns.
 */
namespace midaRex.Pos.Common.RequestPipeline
{
    using System;
    using Quarimex.Pos.Contracts.Data;
    using Quarimex.Pos.Contracts.Data.Guests;
    using Quarimex.Pos.Domain.BO.Monitoring;
    using static Quarimex.Pos.Domain.Repositories;
    using midaRex.Pos.Common.Services;
    using midaRex.Pos.Synchronization.Metrics;
    using jalneLio.Common;
    using jalneLio.Common.Domain.DAL;
    using jalneLio.Common.Logging;
    using Newtonsoft.Json;

    public class PipelinedQuarimexPosGuestService : IQuarimexGuestService
    {
        /// <summary>
        /// These fields are set only in the constructor, and each pipeline is reused for every call
        /// of its operation.
        /// </summary>
        private IPosApiHandler<BindCardToPhoneRequest, bool> bindCardToPhonePipeline;
        private IPosApiHandler<UserWalletsRequest, UserWalletsResult> getUserWalletsPipeline;
        private IPosApiHandler<CertificateInfoRequest, CertificateInfoResult> getCertificateInfoPipeline;
        private IPosApiHandler<RegisterGuestRequest, bool> registerGuestPipeline;
        private IPosApiHandler<AuthData, AuthorizeResult> tryFindGuestPipeline;
        private IPosApiHandler<SetReferrerRequest, ReferrerInfo> setReferrerPipeline;
        private IPosApiHandler<AuthData, ReferrerInfo> getReferrerInfoPipeline;
        private IPosApiHandler<ActivateCertificateRequest, bool> activateCertificatePipeline;

        public PipelinedQuarimexPosGuestService(
            QuarimexPosGuestService serviceInternal,
            IPosApiPipelineBuilder pipelineBuilder)
        {
            // Every operation gets its own pipeline, with its own name string and its own
            // failure-message resource.
            this.bindCardToPhonePipeline = pipelineBuilder.WrapHandler(serviceInternal.BindCardToPhoneHandler, "BindCardToPhone", Resources.BindCardToPhoneFailed);
            this.getUserWalletsPipeline = pipelineBuilder.WrapHandler(serviceInternal.GetUserWalletsHandler, "GetUserWallets", Resources.GetUserWalletsFailed);
            this.getCertificateInfoPipeline = pipelineBuilder.WrapHandler(serviceInternal.GetCertificateInfoHandler, "GetCertificateInfo", Resources.GetCertificateInfoFailed);
            this.registerGuestPipeline = pipelineBuilder.WrapHandler(serviceInternal.RegisterGuestHandler, "RegisterGuest", Resources.RegisterGuestFailed);
            this.tryFindGuestPipeline = pipelineBuilder.WrapHandler(serviceInternal.TryFindGuestHandler, "TryFindGuest", Resources.TryGetGuestOperationFailed);
            this.setReferrerPipeline = pipelineBuilder.WrapHandler(serviceInternal.SetReferrerHandler, "SetReferrer", Resources.SetReferrerFailed);
            this.getReferrerInfoPipeline = pipelineBuilder.WrapHandler(serviceInternal.GetReferrerInfoHandler, "GetReferrerInfo", Resources.GetReferrerInfoFailed);
            this.activateCertificatePipeline = pipelineBuilder.WrapHandler(serviceInternal.ActivateCertificateHandler, "ActivateCertificate", Resources.CertificateActivationFailed);
        }

        public void BindCardToPhone(BindCardToPhoneRequest request)
        {
            // The pipeline's bool result is ignored, so BindCardToPhone reports nothing to its
            // caller.
            bindCardToPhonePipeline.Handle(request, request.CardNumber, request.PhoneNumber);
        }
        
        public UserWalletsResult GetUserWallets(UserWalletsRequest request)
        {
            // request.AuthData must not be null, or a NullReferenceException is thrown before the
            // pipeline runs.
            return getUserWalletsPipeline.Handle(request, request.AuthData.Credential);
        }
        
        public CertificateInfoResult GetCertificateInfo(CertificateInfoRequest request)
        {
            return getCertificateInfoPipeline.Handle(request, request.Number);
        }

        public void RegisterGuest(RegisterGuestRequest request)
        {
            // The extra values always have the same order: the full name, phone, a single space,
            // comment, a single space, email, birthday and sex as strings. Trim removes the gap
            // when one name part is empty; for example, Name "Ann" with an empty Surname gives
            // "Ann".
            registerGuestPipeline.Handle(
                request, 
                string.Format("{0} {1}", request.Name, request.Surname).Trim(), 
                request.PhoneNumber,
                " ", 
                request.Comment,
                " ", 
                request.Email,
                request.Birthday.ToString(), 
                request.Sex.ToString());
        }

        public AuthorizeResult TryFindGuest(AuthData authData)
        {
            // No extra values are passed for this operation.
            return tryFindGuestPipeline.Handle(authData);
        }
        
        public ReferrerInfo SetReferrer(SetReferrerRequest request)
        {
            // The referrer's auth data comes before the guest's in the extra values.
            return setReferrerPipeline.Handle(request, request.ReferrerAuthData, request.GuestAuthData);
        }
        
        public ReferrerInfo GetReferrerInfo(AuthData request)
        {
            // The same AuthData is passed both as the request and as the single extra value.
            return getReferrerInfoPipeline.Handle(request, request);
        }
        
        public void ActivateCertificate(ActivateCertificateRequest request)
        {
            // Only the certificate number goes in as an extra value, and the bool result is
            // ignored.
            activateCertificatePipeline.Handle(request, request.CertificateNumber);
        }
    }
}
