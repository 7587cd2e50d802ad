using RabbitMQ.Client;

namespace RabbitMqClient.Interfaces
{
    /// <summary>
    /// Takes the messages a consumer delivers from the listener's queue.
    /// </summary>
    public interface IRabbitMqListener
    {
        void OnRabbitMqMessage(IBasicProperties properties, byte[] body);
    }
}
