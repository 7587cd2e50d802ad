namespace Quarimex.Pos.Domain.BO.ExchangeState
{
    /// <summary>
    /// Статус обмена данными по <see cref="GuestReferrer"/>
    /// </summary>
    public class GuestReferrersExchangeState : ExchangeState
    {
		/// <summary>
		/// Import only.
		/// </summary>
		public GuestReferrersExchangeState()
		{
		}
	}
}
