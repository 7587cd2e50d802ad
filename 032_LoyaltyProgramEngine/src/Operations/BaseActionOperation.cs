/*
 * Adds a virtual Comment, which subclasses may override or set, to operations created by actions.
 */
using System;

namespace LoyaltyProgramEngine.Operations
{
    public abstract class BaseActionOperation : BaseOperation
    {
        protected BaseActionOperation(Guid actionId) : base(actionId)
        {
        }

        public virtual string Comment { get; protected set; }
    }
}
