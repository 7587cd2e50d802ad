using System.Collections.Generic;

namespace LoyaltyProgramEngine.Context
{
    /// <summary>
    /// What the cheque and notification printing reads from a run.
    /// </summary>
    public interface ILoyaltyEngineContext : IGuestContext
    {
        Certificate Certificate { get; }

        ChequeGenerationMode ChequeGenerationMode { get; }

        IList<MagnetCard> GetMagnetCards();

        IList<IPaymentBalanceInfo> GetBalanceInfos(bool includeInactive);
    }
}
