/*
 * Turns unhandled service exceptions into JSON error replies for a REST WCF service and logs them.
 * As a service behavior, it registers an error handler on every channel dispatcher of the host.
 * WCF then calls ProvideFault to shape the reply and HandleError to log the exception. Both
 * methods let a "Request handled" exception and WebFaultException replies through without action.
 * Faults carry an ErrorInfo body, a JSON content type and an HTTP status taken from the exception.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Configuration;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;
using System.ServiceModel.Web;
using jalneLio.Common.Logging;
using jalneLio.Common.Exceptions;
using jalneLio.Common.WebApiHelpers;
using jalneLio.Common.Web.WebApiHelpers;
using jalneLio.Service.Contracts.Api.Data;
using Newtonsoft.Json;

namespace jalneLio.Common.WcfCommon.ErrorHandling
{
	public sealed class RestErrorHandlingBehavior : IErrorHandler, IServiceBehavior
	{
		private const string ContentTypeApplicationJson = "application/json; charset=utf-8";
		private static readonly ILog Log = DaldeZaLogManager.GetLogger(typeof(RestErrorHandlingBehavior));
		/// <summary>
		/// Compared with HttpListenerException.ErrorCode; errors carrying this code are logged only
		/// as warnings.
		/// </summary>
		private const int IOOperationAbortedExceptionCode = 995;
		/// <summary>
		/// Open generic type used to recognize a WebFaultException&lt;T&gt; for any T.
		/// </summary>
		private static readonly Type GenericWebFaultExceptionDefinition = typeof (WebFaultException<>).GetGenericTypeDefinition();
		private const string UnexpectedMessageFormatError = "The incoming message has an unexpected message format";

		#region Implementation of IServiceBehavior

		public void AddBindingParameters(ServiceDescription serviceDescription, ServiceHostBase serviceHostBase, Collection<ServiceEndpoint> endpoints, BindingParameterCollection bindingParameters)
		{
		}

		public void ApplyDispatchBehavior(ServiceDescription serviceDescription, ServiceHostBase serviceHostBase)
		{
			// A new handler instance is registered rather than this behavior, and that one
			// instance is shared by all dispatchers of the host.
			var errorHander = new RestErrorHandlingBehavior();
			foreach (ChannelDispatcher channelDispatcher in serviceHostBase.ChannelDispatchers.OfType<ChannelDispatcher>())
				channelDispatcher.ErrorHandlers.Add(errorHander);
		}

		public void Validate(ServiceDescription serviceDescription, ServiceHostBase serviceHostBase)
		{
		}

		#endregion

		#region Implementation of IErrorHandler

		/// <summary>
		/// Only chooses the log level. Aborted I/O, the unexpected message format case, and
		/// ApiException with status 401, 409 or 417 are logged as warnings, and everything else as
		/// an error. Returning true in every case tells WCF the error is handled, so the session
		/// and instance context are not aborted.
		/// </summary>
		public bool HandleError(Exception error)
		{
			// An exact, case-sensitive match on the message text; such exceptions are neither
			// logged nor turned into a fault.
			if (error.Message == "Request handled")
				return true;
			if (error is WebFaultException || (error.GetType().IsGenericType && error.GetType().GetGenericTypeDefinition() == GenericWebFaultExceptionDefinition))
				return true;
			// Only the inner exception is examined, so a top-level HttpListenerException falls
			// through to the later checks.
			var listenerException = error.InnerException as HttpListenerException;
			if (listenerException != null && listenerException.ErrorCode == IOOperationAbortedExceptionCode)
			{
				Log.Warn(error.Message);
				return true;
			}
			if (
					(error is InvalidOperationException && error.Message.Contains(UnexpectedMessageFormatError))
					|| (error is ApiException apiException && (apiException.Status == HttpStatusCode.Unauthorized
						                                           || apiException.Status == HttpStatusCode.Conflict
						                                           || apiException.Status == HttpStatusCode.ExpectationFailed)))
			{
				Log.Warn(error.Message);
				return true;
			}
			Log.Error("Rest protocol error: " + error.Message, error);
			return true;
		}

		/// <summary>
		/// Worked example: an ApiException with status Conflict yields an ErrorInfo from
		/// ToErrorInfo and a 409 reply. A SerializationException gives 400, and any other exception
		/// gives 500.
		/// </summary>
		public void ProvideFault(Exception exception, MessageVersion version, ref Message fault)
		{
			if (exception.Message == "Request handled")
				return;
			var exType = exception.GetType();
			// For these cases the fault message that WCF passed in is left as it is.
			if (exception is WebFaultException || exType.IsGenericType && exType.GetGenericTypeDefinition() == GenericWebFaultExceptionDefinition)
				return;

			if (exception is InvalidOperationException && exception.Message.Contains(UnexpectedMessageFormatError))
			{
				Log.WarnFormat("InvalidOperationException RequestUri: {0}; ContentType: {1}", 
					WebOperationContext.Current?.IncomingRequest.UriTemplateMatch.RequestUri, 
					WebOperationContext.Current?.IncomingRequest.ContentType);
			}

			var webFaultException = exception as WebFaultException<ErrorInfo>;
			var errorInfo = webFaultException != null ? webFaultException.Detail : exception.ToErrorInfo();

			// The body is written with the data-contract JSON serializer and an empty action.
			fault = Message.CreateMessage(version, "", errorInfo, new System.Runtime.Serialization.Json.DataContractJsonSerializer(typeof(ErrorInfo)));
			// Tells the web message encoder to write the body as JSON rather than XML.
			fault.Properties.Add("WebBodyFormatMessageProperty", new WebBodyFormatMessageProperty(WebContentFormat.Json));
			var httpResponseProperty = new HttpResponseMessageProperty
			                         {
				                         Headers =
				                         {
					                         [HttpResponseHeader.ContentType] = ContentTypeApplicationJson
				                         }
			                         };
			fault.Properties.Add(HttpResponseMessageProperty.Name, httpResponseProperty);
			// Outside a web operation context the ?. operators skip these header steps, leaving
			// only the fault's own properties.
			WebOperationContext.Current?.OutgoingResponse.AddErrorInfoToHeaders(errorInfo);
			WebOperationContext.Current?.OutgoingResponse.Headers.Add("Content-Type", ContentTypeApplicationJson);

			// Precedence: a SerializationException gives 400, an ApiException gives its own
			// Status, and anything else gives 500.
			httpResponseProperty.StatusCode = exception is System.Runtime.Serialization.SerializationException
				? HttpStatusCode.BadRequest
				: (exception is ApiException ae ? ae.Status : HttpStatusCode.InternalServerError);

			// The status is set both on the fault's HTTP property and on the current web response.
			if (WebOperationContext.Current != null) { WebOperationContext.Current.OutgoingResponse.StatusCode = httpResponseProperty.StatusCode; }
		}

		#endregion Implementation of IErrorHandler
	}

	/// <summary>
	/// Lets configuration add the error-handling service behavior.
	/// </summary>
	public sealed class RestErrorHandlingElement : BehaviorExtensionElement
	{
		protected override object CreateBehavior()
		{
			return new RestErrorHandlingBehavior();
		}

		public override Type BehaviorType
		{
			get { return typeof (RestErrorHandlingBehavior); }
		}
	}
}
