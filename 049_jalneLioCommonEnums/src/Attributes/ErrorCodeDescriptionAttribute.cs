/*
 * Attribute that attaches a message, an HTTP status code and an integration-error flag to an error
 * enum member; the message is held by the base DescriptionAttribute.
 */
using System.ComponentModel;
using System.Net;

namespace jalneLio.Common.Enums.Attributes
{
    /// <summary>
    /// Атрибут для описания ошибки.
    /// </summary>
    public class ErrorCodeDescriptionAttribute : DescriptionAttribute
    {
        /// <summary>
        /// Omitted arguments give BadRequest and false; in the shown error enums only NoToken and
        /// IncorrectToken set the flag.
        /// </summary>
        public ErrorCodeDescriptionAttribute(string description,
                                              HttpStatusCode statusCode = HttpStatusCode.BadRequest,
                                              bool isIntegrationError = false)
            : base(description)
        {
            StatusCode = statusCode;
            IsIntegrationError = isIntegrationError;
        }

        public HttpStatusCode StatusCode { get; }

        public bool IsIntegrationError { get; }
    }
}
