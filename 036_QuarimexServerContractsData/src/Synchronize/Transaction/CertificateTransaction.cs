namespace Quarimex.Server.Contracts.Data.Synchronize.Transaction
{
    using System;
    using System.Runtime.Serialization;

    using Quarimex.Server.Contracts.Data.Synchronize.Operational;

    /// <summary>
    /// Base for certificate transactions. OrderId and the guest ids are left null by the
    /// constructor and have to be set separately.
    /// </summary>
    [DataContract]
    public abstract class CertificateTransaction : LightweightTransaction, IPosGuestLinkedEntity
    {
        protected CertificateTransaction(
            Guid id,  
            DateTimeOffset createdOn,
            Guid certificateId) 
            : base(id, createdOn)
        {
            this.CertificateId = certificateId;
        }

        /// <summary>
        /// Parameterless constructor for the serializer.
        /// </summary>
        protected CertificateTransaction()
        {
        }

        /// <summary>
        /// Certificate identifier.
        /// </summary>
        [DataMember(Name = "certificateId")]
        public Guid CertificateId { get; set; }

        /// <summary>
        /// The ticket number containing the transfer of funds to the wallet of the wallet holder.
        /// </summary>
        [DataMember(Name = "orderId")] 
        public Guid? OrderId { get; set; }

        /// <summary>
        /// Guest who owns the certificate.
        /// </summary>
        [DataMember(Name = "guestId")]
        public Guid? MainServerGuestId { get; set; }

        /// <summary>
        /// Guest, who owns the certificate.
        /// </summary>
        [DataMember(Name = "posGuestId")]
        public Guid? PosGuestId { get; set; }
    }
}
