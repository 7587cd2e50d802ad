namespace Quarimex.Server.Contracts.Data.Synchronize
{
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// Синхронный запрос гостей.
    /// </summary>
    [DataContract(Name = "syncGuestRequest")]
    public class SyncGuestRequest : BaseCorrelationIdRequest
    {
        /// <summary>
        /// Creates <see cref="SyncGuestRequest"/>
        /// </summary>
        /// <param name="authData">Authentification data</param>
        /// <param name="posId">ID of the guest orign server</param>
        public SyncGuestRequest(
            AuthData authData,
            Guid posId)
        {
            // Each new request gets a fresh correlation id.
            this.AuthData = authData;
            this.CorrelationId = Guid.NewGuid();
            this.PosId = posId;

            // Requests made through this constructor always ask for the link to be unconfirmed.
            this.SetLinkUnconfirmed = true;
        }

        /// <summary>
        /// Parameterless constructor for the serializer; it leaves SetLinkUnconfirmed false and
        /// CorrelationId empty.
        /// </summary>
        public SyncGuestRequest()
        {
        }

        /// <summary>
        /// Authentification data.
        /// </summary>
        [DataMember(Name = "authData", IsRequired = true)]
        public AuthData AuthData
        {
            get;
            protected set;
        }

        /// <summary>
        /// ID of the guest origin server
        /// </summary>
        [DataMember(Name = "posId", IsRequired = true)]
        public Guid? PosId
        {
            get;
            protected set;
        }

        /// <summary>
        /// The wire name is capitalised, unlike the other members; renaming it would break existing
        /// peers.
        /// </summary>
        [DataMember(Name = "SetLinkUnconfirmed", IsRequired = false)]
        public bool SetLinkUnconfirmed
        {
            get;
            protected set;
        }

        /// <inheritdoc />
        [DataMember(Name = "correlationId", IsRequired = true)]
        public override Guid CorrelationId
        {
            get;
            protected set;
        }
    }
}
