namespace LoyaltyProgramEngine.Context
{
    /// <summary>
    /// A guest context that keeps count of the SMS a run sends against the organization's SMS
    /// balance.
    /// </summary>
    public interface IGuestCounterWithSmsBalanceLoyaltyContext : IGuestCounterLoyaltyContext
    {
        bool IsIntermediateSmsBalanceEnough { get; }

        bool AllowIntermediateBalanceEvaluation { get; }

        bool UseTranslit { get; }

        void AddIntermediateSmsSent(int smsCount);
    }
}
