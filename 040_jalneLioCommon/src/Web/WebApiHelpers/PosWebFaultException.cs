/*
 * Exception that carries a typed fault detail object and the HTTP status to report with it, both
 * fixed by the constructor.
 */
using System;
using System.Net;

namespace jalneLio.Common.Web.WebApiHelpers
{
    public class PosWebFaultException<T> : Exception where T : class
    {
        public T Detail { get; }
        public HttpStatusCode HttpStatusCode { get; }

        public PosWebFaultException(T detail, HttpStatusCode httpStatusCode)
        {
            Detail = detail;
            HttpStatusCode = httpStatusCode;
        }
    }
}
