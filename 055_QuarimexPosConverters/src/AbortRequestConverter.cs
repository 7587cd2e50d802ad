/*
 * Maps the POS abort request onto the server contract's AbortRequest as an extension method,
 * carrying across only the order id.
 */
namespace Quarimex.Pos.Converters
{
	using System;
	using Server.Contracts.Data;

    /// <summary>
    /// AbortRequestConverter
    /// </summary>
    public static class AbortRequestConverter
    {
        /// <summary>
        /// ToApiDto
        /// </summary>
        /// <param name="request">request</param>
        public static AbortRequest ToApiDto(this Pos.Contracts.Data.AbortRequest request)
        {
            if (request == null)
            {
                throw new ArgumentNullException("request");
            }

            // No other field is copied, and a null request has already thrown before this point.
            return new AbortRequest
            {
                OrderId = request.OrderId
            };
        }
    }
}
