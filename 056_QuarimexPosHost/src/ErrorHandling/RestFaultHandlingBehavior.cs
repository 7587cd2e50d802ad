using System;
using System.Collections.ObjectModel;
using System.Net;
using System.Reflection;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;
using System.ServiceModel.Web;
using jalneLio.Common.Exceptions;
using jalneLio.Common.Logging;
using jalneLio.Common.WcfCommon.ErrorHandling;

namespace Quarimex.Pos.Host
{
    /// <summary>
    /// Answers every error of the REST endpoints as JSON: a WebFaultException with its status and
    /// detail (the QuarimexServiceFault the controllers build), an ApiException with its status, any
    /// other error with 500 (400 for a body that cannot be read). Mono's WCF cannot write a fault
    /// message on a web endpoint (the reply fails and takes the process down), so no error is left
    /// to it.
    /// </summary>
    public sealed class RestFaultHandlingBehavior : IErrorHandler, IServiceBehavior
    {
        private static readonly ILog Log = DaldeZaLogManager.GetLogger(typeof(RestFaultHandlingBehavior));

        public bool HandleError(Exception error)
        {
            // Mono hands the handlers an operation's error as thrown by reflection.
            if (error is TargetInvocationException && error.InnerException != null)
                error = error.InnerException;
            if (IsWebFault(error))
                return true;

            if (error is ApiException apiException && (apiException.Status == HttpStatusCode.Unauthorized
                                                       || apiException.Status == HttpStatusCode.Conflict
                                                       || apiException.Status == HttpStatusCode.ExpectationFailed))
                Log.Warn(error.Message);
            else
                Log.Error("Rest protocol error: " + error.Message, error);
            return true;
        }

        public void ProvideFault(Exception error, MessageVersion version, ref Message fault)
        {
            object body;
            HttpStatusCode status;
            if (IsWebFault(error))
            {
                body = error.GetType().GetProperty("Detail").GetValue(error);
                status = (HttpStatusCode)error.GetType().GetProperty("StatusCode").GetValue(error);
            }
            else
            {
                body = new ErrorMessage(error);
                status = error is SerializationException
                    ? HttpStatusCode.BadRequest
                    : error is ApiException apiException ? apiException.Status : HttpStatusCode.InternalServerError;
            }

            fault = Message.CreateMessage(version, "", body, new DataContractJsonSerializer(body.GetType()));
            fault.Properties.Add(WebBodyFormatMessageProperty.Name, new WebBodyFormatMessageProperty(WebContentFormat.Json));
            var response = new HttpResponseMessageProperty { StatusCode = status };
            response.Headers[HttpResponseHeader.ContentType] = "application/json; charset=utf-8";
            fault.Properties.Add(HttpResponseMessageProperty.Name, response);
        }

        public void AddBindingParameters(ServiceDescription serviceDescription, ServiceHostBase serviceHostBase,
            Collection<ServiceEndpoint> endpoints, BindingParameterCollection bindingParameters)
        {
        }

        public void ApplyDispatchBehavior(ServiceDescription serviceDescription, ServiceHostBase serviceHostBase)
        {
            foreach (var channelDispatcher in serviceHostBase.ChannelDispatchers)
                ((ChannelDispatcher)channelDispatcher).ErrorHandlers.Add(this);
        }

        public void Validate(ServiceDescription serviceDescription, ServiceHostBase serviceHostBase)
        {
        }

        private static bool IsWebFault(Exception error)
        {
            var type = error.GetType();
            return type.IsGenericType && type.GetGenericTypeDefinition() == typeof(WebFaultException<>);
        }
    }
}
