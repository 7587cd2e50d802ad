using System.ServiceModel;
using System.ServiceModel.Web;
using Quarimex.Pos.Contracts.Data;
using Quarimex.Pos.Contracts.Data.Guests;

namespace Quarimex.Pos.Contracts
{
    /// <summary>
    /// The POS guests API (REST, JSON), called with the token of IQuarimexService.getAccessToken.
    /// </summary>
    [ServiceContract]
    public interface IQuarimexGuestsService
    {
        /// <summary>
        /// Every operation here is a POST with a JSON body, including the ones that return nothing.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "bindCardToPhone", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        void BindCardToPhone(BindCardToPhoneRequest request);

        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "getUserWallets", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        UserWalletsResult GetUserWallets(UserWalletsRequest request);

        /// <summary>
        /// Reads the certificate only. Activation is the separate activateCertificate call.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "getCertificateInfo", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        CertificateInfoResult GetCertificateInfo(CertificateInfoRequest request);

        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "registerGuest", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        void RegisterGuest(RegisterGuestRequest request);

        /// <summary>
        /// Answers the same AuthorizeResult type as IQuarimexService.Authorize, but is sent as
        /// plain AuthData.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "tryFindGuest", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        AuthorizeResult TryFindGuest(AuthData authData);

        /// <summary>
        /// Setting and reading the referrer both answer ReferrerInfo.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "setReferrer", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        ReferrerInfo SetReferrer(SetReferrerRequest request);

        /// <summary>
        /// Takes the same AuthData as tryFindGuest, not a dedicated request type.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "getReferrerInfo", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        ReferrerInfo GetReferrerInfo(AuthData request);

        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "activateCertificate", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        void ActivateCertificate(ActivateCertificateRequest request);
    }
}
