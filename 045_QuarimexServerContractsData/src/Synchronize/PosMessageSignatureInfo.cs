using System.Runtime.Serialization;

namespace Quarimex.Server.Contracts.Data.Synchronize
{
    /// <summary>
    /// Вспомогательная информация для проверки подлинности сообщения
    /// </summary>
    [DataContract( Name = "posMessageSignatureInfo" )]
    public sealed class PosMessageSignatureInfo
    {
        /// <summary>
        /// Публичный ключ
        /// </summary>
        [DataMember( Name = "publicKey" )]
        public string PublicKey { get; set; }
    }
}
