using System.Collections.Generic;

namespace RabbitMqClient.Interfaces
{
    /// <summary>
    /// Signs the body of a message the main server sends to a point of sale.
    /// </summary>
    public interface IMainToPosMessageSigner
    {
        /// <summary>
        /// The headers that carry the signature of <paramref name="data"/>, or null when there is
        /// no key to sign with.
        /// </summary>
        IDictionary<string, object> TryBuildSignHeaders(byte[] data);
    }
}
