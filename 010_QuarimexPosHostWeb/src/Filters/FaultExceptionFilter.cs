/*
 * Turns exceptions thrown during MVC action handling into JSON error responses. OnException
 * chooses a log level by exception kind and hands off to one of two ProvideFault overloads. A
 * QuarimexServiceFault detail is written as the body unchanged with status 400. Any other
 * exception becomes an ErrorInfo that is copied into four response headers and written as the
 * body. Each branch sets the result and marks the exception handled.
 */
using Quarimex.Pos.Contracts.Exceptions;
using jalneLio.Common.Exceptions;
using jalneLio.Common.Logging;
using jalneLio.Common.WebApiHelpers;
using jalneLio.Service.Contracts.Api.Data;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Http.Extensions;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Filters;
using System;
using System.Net;
using System.Runtime.Serialization;

namespace Quarimex.Pos.Host.Web.Filters
{
    public class FaultExceptionFilter : IExceptionFilter
    {
        private static readonly ILog Log = DaldeZaLogManager.GetLogger(typeof(FaultExceptionFilter));
        /// <summary>
        /// Compared only against the ErrorCode of an inner HttpListenerException, never the outer
        /// exception.
        /// </summary>
        private const int IOOperationAbortedExceptionCode = 995;
        private const string UnexpectedMessageFormatError = "The incoming message has an unexpected message format";
        private const string ErrorDescriptionHeader = "ErrorDescription";
        private const string CodeHeader = "Code";
        private const string ErrorCodeHeader = "ErrorCode";
        private const string ErrorStatusCodeHeader = "ErrorStatusCode";

        public void OnException(ExceptionContext context)
        {
            Exception exception = context.Exception;

            if (exception is PosWebFaultException<QuarimexServiceFault> quarimexFaultException)
            {
                // The fault detail becomes the body as-is, with no error headers and the default
                // 400 status.
                ProvideFault(context, quarimexFaultException.Detail);
            }
            else if (exception.InnerException is System.Net.HttpListenerException httpListenerException
                     && httpListenerException.ErrorCode == IOOperationAbortedExceptionCode)
            {
                // An aborted listener operation is logged as a warning, then answered through the
                // same generic path as other exceptions.
                Log.Warn(exception.Message);
                this.ProvideFault(context, exception);
            }
            else if (exception is InvalidOperationException && exception.Message.Contains(UnexpectedMessageFormatError)
                     || exception is ApiException { Status: HttpStatusCode.Unauthorized or HttpStatusCode.Conflict or HttpStatusCode.ExpectationFailed })
            {
                // Because && binds tighter than ||, this branch covers two cases: an
                // InvalidOperationException with the unexpected-format message, or an ApiException
                // whose status is 401, 409 or 417. Both are logged at warning level rather than
                // error.
                Log.Warn(exception.Message);
                this.ProvideFault(context, exception);
            }
            else
            {
                // Every other exception is logged as an error together with the exception object.
                Log.Error("Rest protocol error: " + exception.Message, exception);
                this.ProvideFault(context, exception);
            }
        }

        /// <summary>
        /// Sets the status code on the response directly, while the JsonResult carries no status of
        /// its own. When statusCode is null, the response is 400.
        /// </summary>
        private static void ProvideFault(ExceptionContext context, object data, HttpStatusCode? statusCode = null)
        {
            context.Result = new JsonResult(data);
            context.ExceptionHandled = true;
            context.HttpContext.Response.StatusCode = (int)(statusCode ?? HttpStatusCode.BadRequest);
        }

        private void ProvideFault(ExceptionContext context, Exception exception)
        {
            // For the malformed-message case, this logs a second warning with the request path,
            // query and content type, after the one OnException already wrote.
            if (exception is InvalidOperationException && exception.Message.Contains(UnexpectedMessageFormatError))
            {
                Log.Warn($"InvalidOperationException RequestUri: {context.HttpContext.Request.GetEncodedPathAndQuery()}; " +
                         $"ContentType: {context.HttpContext.Request.ContentType}");
            }

            // A PosWebFaultException<ErrorInfo> already carries a ready ErrorInfo. Any other
            // exception is converted by ToErrorInfo.
            ErrorInfo errorInfo = exception is PosWebFaultException<ErrorInfo> faultException
                ? faultException.Detail
                : exception.ToErrorInfo();

            AddErrorInfoToHeaders(context.HttpContext.Response, errorInfo);

            // SerializationException gives 400, an ApiException keeps its own Status (for example
            // Conflict gives 409), and anything else gives 500. The ErrorStatusCode header instead
            // comes from errorInfo, so the two can differ.
            HttpStatusCode statusCode = exception is SerializationException
                                            ? HttpStatusCode.BadRequest
                                            : exception is ApiException apiException ? apiException.Status : HttpStatusCode.InternalServerError;
            ProvideFault(context, errorInfo, statusCode);
        }

        private static void AddErrorInfoToHeaders(HttpResponse response, ErrorInfo errorInfo)
        {
            // Headers.Add fails if a header with the same name is already on the response, so
            // these four names must not be set before this point.
            response.Headers.Add(ErrorDescriptionHeader, errorInfo.Description);
            response.Headers.Add(CodeHeader, errorInfo.Code);
            response.Headers.Add(ErrorCodeHeader, errorInfo.ErrorCode);
            response.Headers.Add(ErrorStatusCodeHeader, ((int)errorInfo.HttpStatusCode).ToString());
        }
    }
}
