/*
 * Copies an ErrorInfo's description, code, error code and HTTP status into four custom response
 * headers, then returns the same response object so further calls can chain on it.
 */
using jalneLio.Service.Contracts.Api.Data;
using System.ServiceModel.Web;

namespace jalneLio.Common.Web.WebApiHelpers
{
    public static class OutgoingWebResponseContextExtensions
    {
        private const string ErrorDescriptionHeader = "ErrorDescription";
        private const string CodeHeader = "Code";
        private const string ErrorCodeHeader = "ErrorCode";
        private const string ErrorStatusCodeHeader = "ErrorStatusCode";
        
        public static OutgoingWebResponseContext AddErrorInfoToHeaders(this OutgoingWebResponseContext response, ErrorInfo errorInfo)
        {
            response.Headers.Add(ErrorDescriptionHeader, errorInfo.Description);
            response.Headers.Add(CodeHeader, errorInfo.Code);
            response.Headers.Add(ErrorCodeHeader, errorInfo.ErrorCode);
            // The status enum is cast to its integer value, so the header carries, for example,
            // 404 rather than the name NotFound.
            response.Headers.Add(ErrorStatusCodeHeader, ((int)errorInfo.HttpStatusCode).ToString());
            return response;
        }
    }
}
