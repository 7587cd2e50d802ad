namespace jalneLio.Domain.Helpers
{
    /// <summary>
    /// Makes the number of a new magnet card.
    /// </summary>
    public interface ICardNumberGenerator
    {
        string Generate();
    }
}
