/*
 * Helpers for Web API services. One builds the set of action names whose request bodies should not
 * be logged, by scanning ApiController types in a given type's assembly for
 * IgnoreLoggingBodyAttribute. The other maps an exception to an ErrorInfo holding an HTTP status,
 * a message and error codes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Reflection;
using jalneLio.Common.Enums.Attributes;
using jalneLio.Common.Exceptions;
using jalneLio.Service.Contracts.Api.Data;

namespace jalneLio.Common.WebApiHelpers
{
	public static class WebApiHelper
	{
		public static HashSet<string> GetActionNamesIgnoringLogBody(Type someControllerType)
		{
			// Only exported controller types are scanned, and GetMethods returns their public
			// methods, inherited ones included.
			return someControllerType.Assembly.GetExportedTypes()
				.Where(type => type.IsSubclassOf(typeof(System.Web.Http.ApiController)))
				.SelectMany(type => type.GetMethods())
				.Where(m => m.IsDefined(typeof(IgnoreLoggingBodyAttribute)))
				.Select(method =>
				{
					var action = method.GetCustomAttribute<System.Web.Http.ActionNameAttribute>()?.Name;
					// Name precedence is ActionNameAttribute, then the attribute's IgnoredRoute,
					// then the method name. For example, a method Upload marked
					// [ActionName("PutFile")] gives "putfile".
					action = action ?? (method.GetCustomAttribute<IgnoreLoggingBodyAttribute>()?.IgnoredRoute ?? method.Name);
					// Lower-cased with the current culture, and duplicates collapse in the set.
					return action.ToLower();
				}).ToHashSet();
		}

		/// <summary>
		/// Only the first matching case applies. An exception that no case matches gets status 500
		/// and its own message.
		/// </summary>
		public static ErrorInfo ToErrorInfo(this Exception exception)
		{
			var errorInfo = new ErrorInfo();

			var httpStatusCode = HttpStatusCode.InternalServerError;
			string message = null; 

			switch (exception)
			{
				case ApiException apiException:
				{
					httpStatusCode = apiException.Status;
					message = apiException.Message;
					errorInfo.Code = apiException.Code;
					errorInfo.ErrorCode = apiException.ErrorCode;
					errorInfo.Description = apiException.Description;
					errorInfo.IsIntegrationError = apiException.IsIntegrationError;
					break;
				}
				// For example, a TimeoutException yields 504 with its own message and no codes.
				case TimeoutException timeoutException:
				{
					httpStatusCode = HttpStatusCode.GatewayTimeout;
					message = timeoutException.Message;
					break;
				}
				case BusinessProcessException bpe:
				{
					httpStatusCode = HttpStatusCode.BadRequest;
					message = bpe.Message;
					errorInfo.Code = bpe.Code;
					errorInfo.ErrorCode = bpe.ErrorCode;
					errorInfo.UiMessage = bpe.EndUserMessage;
					break;
				}
				case DomainException domainException:
				{
					httpStatusCode = HttpStatusCode.BadRequest;
					message = domainException.Message;
					errorInfo.Code = domainException.Code;
					errorInfo.ErrorCode = domainException.ErrorCode;
					// When the enum value has an error-description attribute, its status replaces
					// the default 400.
					var errorDescriptionAttribute = EnumUtils.GetErrorDescriptionAttribute(domainException.ErrorCodeValue);
					if (errorDescriptionAttribute != null)
					{
						errorInfo.IsIntegrationError = errorDescriptionAttribute.IsIntegrationError;
						httpStatusCode = errorDescriptionAttribute.StatusCode;
					}
					break;
				}
			}
			errorInfo.HttpStatusCode = httpStatusCode;
			// Every matched case sets the message, so this fallback covers exceptions that no case
			// handles.
			errorInfo.Message = message ?? exception.Message;

			return errorInfo;
		}
	}
}
