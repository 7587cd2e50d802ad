/*
 * Maps the POS cancel-pay request onto the server contract's CancelPayRequest, copying the order
 * id and transaction id and nothing else.
 */
namespace Quarimex.Pos.Converters
{
	using System;
	using Server.Contracts.Data;

    /// <summary>
    /// Converter for CancelPayRequest
    /// </summary>
    public static class CancelPayRequestConverter
    {
        /// <summary>
        /// ToApiDto
        /// </summary>
        /// <param name="request">request</param>
        public static CancelPayRequest ToApiDto(this Pos.Contracts.Data.CancelPayRequest request)
        {
            // A null request throws rather than yielding null, so the caller gets an exception
            // that names the parameter.
            if (request == null)
            {
                throw new ArgumentNullException("request");
            }

            return new CancelPayRequest()
            {
                OrderId = request.OrderId,
                TransactionId = request.TransactionId
            };
        }
    }
}
