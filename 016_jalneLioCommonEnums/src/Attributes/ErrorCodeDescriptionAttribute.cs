/*
 * Attaches to a value a description, inherited from DescriptionAttribute, together with the HTTP
 * status code to report and an integration-error flag; unless given, these are BadRequest and
 * false.
 */
using System.ComponentModel;
using System.Net;

namespace jalneLio.Common.Enums.Attributes
{
    public class ErrorCodeDescriptionAttribute : DescriptionAttribute
    {
        public HttpStatusCode StatusCode { get; }
        public bool IsIntegrationError { get; }

        public ErrorCodeDescriptionAttribute(string description, HttpStatusCode statusCode = HttpStatusCode.BadRequest, bool isIntegrationError = false) : base(
            description)
        {
            StatusCode = statusCode;
            IsIntegrationError = isIntegrationError;
        }
    }
}
