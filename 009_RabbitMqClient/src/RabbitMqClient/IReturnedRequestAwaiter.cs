namespace RabbitMqClient
{
    /// <summary>
    /// Waits for the reply to a request and can be told that the broker returned the request.
    /// </summary>
    internal interface IReturnedRequestAwaiter
    {
        /// Ends the wait with the exception of the returned request.
        void FailWith(RabbitMqMessageReturnedException exception);
    }
}
