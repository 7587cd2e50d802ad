using System;


namespace Quarimex.Pos.Domain.BO.Transaction
{
    /// <summary>
    /// Cancel transaction, that can point only to one parent.
    /// </summary>
    public interface ICancelTransaction
    {
        Guid ParentTransactionId { get; }
    }

    /// <summary>
    /// Try-unsafe version of <see cref="ICancelTransaction"/> interface.
    /// </summary>
    public interface ICancelTransaction<out T>
    {
        /// <remarks>
        /// In order to use all members of generic <see cref="ParentTransaction"/> you have
        /// to restrict it by <b><c>where</c></b> statement, jalneLio.Common.Domain.BO.DB.<b><c>BaseTransaction</c></b> for example.
        /// </remarks>
        /// <exception cref="NotSupportedException">Thrown when tries to get parent transaction
        /// that wasn't loaded in Fetch mode.</exception>
        T ParentTransaction { get; }
    }
}
