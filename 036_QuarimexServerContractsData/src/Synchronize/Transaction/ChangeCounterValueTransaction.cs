namespace Quarimex.Server.Contracts.Data.Synchronize.Transaction
{
    using System;
    using System.Runtime.Serialization;

    using Quarimex.Server.Contracts.Data.Synchronize.Nomenclature;
    using Quarimex.Server.Contracts.Data.Synchronize.Operational;

    /// <summary>
    /// Change of a guest counter within an order; Diff is the signed amount added to the counter
    /// value.
    /// </summary>
    [DataContract]
    public class ChangeCounterValueTransaction : LightweightTransaction, IPosGuestLinkedEntity
    {
        /// <summary>
        /// The pos guest id is required, and the main server guest id may be null.
        /// </summary>
        public ChangeCounterValueTransaction(
            Guid id, 
            Guid orderId, 
            DateTimeOffset createdOn, 
            Guid posGuestId,
            Guid? mainServerGuestId,
            Guid counterMetricId, 
            decimal diff)
            : base(id, createdOn)
        {
            this.OrderId = orderId;
            this.PosGuestId = posGuestId;
            this.MainServerGuestId = mainServerGuestId;
            this.CounterMetricId = counterMetricId;
            this.Diff = diff;
        }

        /// <summary>
        /// Parameterless constructor for the serializer.
        /// </summary>
        public ChangeCounterValueTransaction()
        {
        }

        /// <summary>
        /// Идентификатор счета.
        /// </summary>
        [DataMember(Name = "orderId")] 
        public Guid OrderId { get; set; }

        /// <summary>
        /// Id of guest on main server (old)
        /// Is specified when updating the guest on the tip server (in a data transfer connection).
        /// </summary>
        [DataMember(Name = "guestId")]
        public Guid? MainServerGuestId { get; set; }

        /// <summary>
        /// Id of guest on pos server.
        /// Is specified when updating the guest on the tip server (in a data transfer connection)
        /// </summary>
        [DataMember(Name = "posGuestId")]
        public Guid PosGuestId { get; set; }

        /// <summary>
        /// The interface exposes a nullable id, so this explicit member wraps the non-null
        /// PosGuestId.
        /// </summary>
        Guid? IPosGuestLinkedEntity.PosGuestId => this.PosGuestId;

        /// <summary>
        /// Идентификатор счетчика.
        /// </summary>
        [DataMember(Name = "counterMetricId")]
        public Guid CounterMetricId { get; set; }

        /// <summary>
        /// Разница.
        /// </summary>
        [DataMember(Name = "diff")]
        public decimal Diff { get; set; }
    }
}
