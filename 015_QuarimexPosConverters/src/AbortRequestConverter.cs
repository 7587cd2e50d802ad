/*
 * Copies the order id of a POS abort request into the server contract's abort request, rejecting
 * null input.
 */
using System;
using Quarimex.Server.Contracts.Data;

namespace Quarimex.Pos.Converters
{
	public static class AbortRequestConverter
	{
		public static AbortRequest ToApiDto(this Pos.Contracts.Data.AbortRequest request)
		{
			if (request == null)
			{
				throw new ArgumentNullException("request");
			}

			return new AbortRequest { OrderId = request.OrderId };
		}
	}
}
