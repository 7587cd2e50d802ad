using System;
using jalneLio.Domain.BO.JalneLioOperations;

namespace jalneLio.Domain.Helpers
{
    /// <summary>
    /// Finds the order a transaction refers to.
    /// </summary>
    public interface IOrderProvider
    {
        JalneLioOrder GetOrderById(Guid orderId);
    }
}
