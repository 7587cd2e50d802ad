namespace midaRex.Pos.Common.Services
{
    public interface IRabbitMqConnectionManager
    {
        /// <summary>
        /// Drops the RabbitMQ connection, so the next use connects with the current settings.
        /// </summary>
        void ResetConnection();
    }
}
