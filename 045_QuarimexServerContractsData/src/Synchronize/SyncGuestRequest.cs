using System;
using System.Runtime.Serialization;

namespace Quarimex.Server.Contracts.Data.Synchronize
{
    /// <summary>
    /// Синхронизации информации о контрагенте с сервера
    /// </summary>
    [DataContract( Name = "syncGuestRequest" )]
    public class SyncGuestRequest : BaseCorrelationIdRequest
    {
        /// <summary>
        /// Конструктор
        /// </summary>
        public SyncGuestRequest( AuthData authData, Guid posId )
        {
            // SetLinkUnconfirmed is true for every request built with this constructor; the
            // parameterless constructor leaves it false unless deserialization supplies a value.
            AuthData = authData;
            // A fresh CorrelationId is generated for each such request, so two guest syncs built
            // this way are never grouped together unless ResetCorrelationId or deserialization
            // changes it.
            CorrelationId = Guid.NewGuid();
            // PosId is nullable and marked required, so a deserialized request must contain the
            // member, though its value may still be null.
            PosId = posId;
            SetLinkUnconfirmed = true;
        }

        /// <summary>
        /// Конструктор
        /// </summary>
        public SyncGuestRequest()
        {
        }

        /// <summary>
        /// Данные аутентификации
        /// </summary>
        [DataMember( Name = "authData", IsRequired = true )]
        public AuthData AuthData { get; protected set; }

        /// <summary>
        /// Код POS-терминала, с которого производится синхронизация.
        /// </summary>
        [DataMember( Name = "posId", IsRequired = true )]
        public Guid? PosId { get; protected set; }
        
        /// <summary>
        /// Признак, что надо пометить сертификат (указанный в 'certificate.number') как "Не активированный"
        /// </summary>
        [DataMember( Name = "SetLinkUnconfirmed", IsRequired = false )]
        public bool SetLinkUnconfirmed { get; protected set; }


        /// <summary>
        /// ID запроса, который объединяет несколько запросов для неделимой операции (например, <see cref="UniformSynchronizeRequest"/>).
        /// </summary>
        [DataMember( Name = "correlationId", IsRequired = true )]
        public override Guid CorrelationId { get; protected set; }
    }
}
