/*
 * Resets the RabbitMQ connection held by the connection container, which is resolved from the
 * global service locator on each call.
 */
using CommonServiceLocator;
using RabbitMqClient;

namespace midaRex.Pos.Common.Services
{
    public class RabbitMqConnectionManager : IRabbitMqConnectionManager
    {
        public void ResetConnection()
        {
            ServiceLocator.Current.GetInstance<RabbitMqConnectionContainer>().ResetConnection();
        }
    }
}
