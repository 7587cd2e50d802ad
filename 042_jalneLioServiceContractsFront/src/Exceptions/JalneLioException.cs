/*
 * Business exception that carries a developer message and an end-user message, with an optional
 * inner exception or fault reason.
 */
using System;

using jalneLio.Common.Exceptions;

namespace jalneLio.Service.Contracts.Front.Exceptions
{
    /// <summary>
    /// Business exception that can carry a JalneLioFaultReason.
    /// </summary>
    public class JalneLioException : BusinessProcessException
    {
        /// <summary>
        /// Null unless set directly or through the constructor that takes a reason, because the
        /// other constructors leave it unset.
        /// </summary>
        public JalneLioFaultReason? FaultReason { get; set; }

        public JalneLioException()
        {
        }

        public JalneLioException(string message, string endUserMessage)
            : base(message, endUserMessage)
        {
        }

        public JalneLioException(string message, string endUserException, Exception innerException)
            : base(message, endUserException, innerException)
        {
        }

        public JalneLioException(string message, string endUserMessage, JalneLioFaultReason faultReason)
            : base(message, endUserMessage)
        {
            FaultReason = faultReason;
        }
    }
}
