using System;

namespace midaRex.Pos.Synchronization.Clients
{
    /// <summary>
    ///Exception, которое выбрасывается, если обработка запроса на основном сервере завершилась ошибкой
    /// </summary>
    public class ProcessRequestOnMainException : ApplicationException
    {
        /// <summary>
        /// Carries the server's error text. A null text leaves the message ending after the colon.
        /// </summary>
        public ProcessRequestOnMainException(string errorMessage) : base("Process request on main failed with error: " + errorMessage)
        {
        }
    }
}
