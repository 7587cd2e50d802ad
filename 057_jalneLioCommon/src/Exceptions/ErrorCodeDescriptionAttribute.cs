/*
 * Attributes that give an error code a description, an HTTP status and an integration-error flag,
 * and label a container of codes with an error type name.
 */
using System;
using System.ComponentModel;
using System.Net;

namespace jalneLio.Common.Exceptions
{
	public class ErrorCodeDescriptionAttribute : DescriptionAttribute
	{
		/// <summary>
		/// When not given, the status is 400 Bad Request and the error is not an integration error.
		/// </summary>
		public ErrorCodeDescriptionAttribute(string description, HttpStatusCode statusCode = HttpStatusCode.BadRequest, bool isIntegrationError = false) : base(description)
		{
			StatusCode = statusCode;
			IsIntegrationError = isIntegrationError;
		}

		public HttpStatusCode StatusCode { get; }
		public bool IsIntegrationError { get; }
	}

	public class ErrorCodesContainerAttribute : Attribute
	{
		public string ErrorTypeName { get; }

		public ErrorCodesContainerAttribute(string errorTypeName)
		{
			ErrorTypeName = errorTypeName;
		}
	}
}
