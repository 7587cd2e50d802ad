/*
 * Builds RabbitMQ message headers that hold an RSA signature of the body and a hash of the
 * matching public key. The hash is computed once in the constructor. When the signer cannot sign,
 * no headers are produced.
 */
using System.Collections.Generic;
using jalneLio.Common;
using JetBrains.Annotations;
using RabbitMqClient.Interfaces;
using static jalneLio.Common.SecurityHelper;

namespace RabbitMqClient
{
    public class MainToPosMessageSigner : IMainToPosMessageSigner
    {
        readonly RsaSigner rsaSigner;
        readonly int publicKeyHash;

        public MainToPosMessageSigner(string mainToPosRmqMessagePrivateRsaKey, string mainToPosRmqMessagePublicRsaKey)
        {
            rsaSigner = new RsaSigner(mainToPosRmqMessagePrivateRsaKey);
            publicKeyHash = SecurityHelper.ComputeKeyHash(mainToPosRmqMessagePublicRsaKey);
        }

        [CanBeNull]
        public IDictionary<string, object> TryBuildSignHeaders(byte[] data)
        {
            // Null, not an exception, tells the caller that no signature headers are available.
            if (!rsaSigner.CanSign)
            {
                return null;
            }

            return new Dictionary<string, object>
            {
                [RabbitMqConsts.HeaderKeyResponseSignature] = rsaSigner.Sign(data),
                [RabbitMqConsts.HeaderKeyPublicKeyHash] = publicKeyHash,
            };
        }
    }
}
