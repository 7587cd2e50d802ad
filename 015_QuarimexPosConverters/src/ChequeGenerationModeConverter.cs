/*
 * Translates the POS cheque generation mode enum into the server contract enum, member by member.
 */
using System;
using Quarimex.Server.Contracts.Data;
using jalneLio.Common.Exceptions;

namespace Quarimex.Pos.Converters
{
	public static class ChequeGenerationModeConverter
	{
		public static ChequeGenerationMode ToApiDto(this Contracts.Data.ChequeGenerationMode chequeGenerationMode)
		{
			switch (chequeGenerationMode)
			{
				case Contracts.Data.ChequeGenerationMode.None:
					return ChequeGenerationMode.None;
				case Contracts.Data.ChequeGenerationMode.OnDocumentPayment:
					return ChequeGenerationMode.OnDocumentPayment;
				case Contracts.Data.ChequeGenerationMode.OnDemand:
					return ChequeGenerationMode.OnDemand;
				case Contracts.Data.ChequeGenerationMode.CardSalePayAfterBill:
					return ChequeGenerationMode.CardSalePayAfterBill;
				// Any value outside the four listed members, such as an integer cast to the enum,
				// raises a BusinessProcessException naming that value instead of letting an
				// unmapped mode through.
				default:
					throw new BusinessProcessException(
						String.Format("ChequeGenerationMode = {0} does not support.", chequeGenerationMode));
			}
		}
	}
}
