using System;


namespace Quarimex.Pos.Domain
{
    /// <summary>
    /// Primitive
    /// </summary>
    public interface ITimeResynchronizer
    {
        /// <summary>
        /// Try apply interval change now
        /// </summary>
        /// <returns>True if interval changed instantly or planed to change now</returns>
        Boolean TryApplyIntervalChange(Int32 resyncIntervalInSeconds);
    }
}
