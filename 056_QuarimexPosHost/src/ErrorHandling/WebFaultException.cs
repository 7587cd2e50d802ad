// Stand-in for System.ServiceModel.Web.WebFaultException<T>, which Mono's System.ServiceModel.Web
// lacks at run time (its reference assemblies declare it, so the framework type compiles but a
// method throwing it fails to load). Declared here, it takes precedence over the framework type in
// this assembly; RestFaultHandlingBehavior answers the caller with its status and detail.
using System.Net;
using System.ServiceModel;

namespace System.ServiceModel.Web
{
    public class WebFaultException<T> : FaultException<T>
    {
        public WebFaultException(T detail, HttpStatusCode statusCode)
            : base(detail, new FaultReason(statusCode.ToString()))
        {
            StatusCode = statusCode;
        }

        public HttpStatusCode StatusCode { get; }
    }
}
