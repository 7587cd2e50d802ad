/*
 * Maps a POS cancel-payment request to the server contract type by copying its order id and
 * transaction id; null input throws.
 */
using System;
using Quarimex.Server.Contracts.Data;

namespace Quarimex.Pos.Converters
{
	public static class CancelPayRequestConverter
	{
		public static CancelPayRequest ToApiDto(this Quarimex.Pos.Contracts.Data.CancelPayRequest request)
		{
			if (request == null)
			{
				throw new ArgumentNullException("request");
			}

			return new CancelPayRequest { OrderId = request.OrderId, TransactionId = request.TransactionId };
		}
	}
}
