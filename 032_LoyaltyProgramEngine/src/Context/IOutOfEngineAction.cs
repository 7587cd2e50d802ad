using LoyaltyProgramEngine.Operations;

namespace LoyaltyProgramEngine.Context
{
    /// <summary>
    /// A condition that also acts on its own, outside of the actions of its binding (e.g. counts the
    /// products of the order into a guest counter).
    /// </summary>
    public interface IOutOfEngineAction
    {
        /// <summary>
        /// The operation to make for the order, or null for none.
        /// </summary>
        BaseOperation GetOperation(IOrderActionContext context);
    }
}
