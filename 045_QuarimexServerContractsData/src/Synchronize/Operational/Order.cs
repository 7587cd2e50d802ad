/*
 * Carries one order's totals, number, open and close times, delivery flag and guest links as a
 * data contract. Each property travels under the camel-case name in its DataMember attribute
 * rather than its C# name.
 */
using System;
using System.Runtime.Serialization;

namespace Quarimex.Server.Contracts.Data.Synchronize.Operational
{
    [DataContract(Name = "order")]
    public sealed class Order : IPosGuestLinkedEntity
    {
        #region Properties

        [DataMember(Name = "id")]
        public Guid Id { get; set; }

        /// <summary>
        /// Both totals are plain decimals set on their own, and this class enforces no relation
        /// between them.
        /// </summary>
        [DataMember(Name = "sumAfterDiscount")]
        public decimal SumAfterDiscount { get; set; }
	
        [DataMember(Name = "sum")]
        public decimal Sum { get; set; }
	    
        [DataMember(Name = "number")]
        public int Number { get; set; }

        /// <summary>
        /// Being nullable, this flag can carry three states: true, false or null.
        /// </summary>
        [DataMember(Name = "isDelivery")]
        public bool? IsDelivery { get; set; }

        [DataMember(Name = "openTime")]
        public DateTimeOffset OpenTime { get; set; }

        [DataMember(Name = "closeTime")]
        public DateTimeOffset? CloseTime { get; set; }
        
        /// <summary>
        /// Travels as "guestId" while the property is named MainServerGuestId, so renaming either
        /// one changes a different side of the mapping.
        /// </summary>
        [DataMember(Name = "guestId")]
        public Guid? MainServerGuestId { get; set; }

        /// <summary>
        /// Kept apart from MainServerGuestId, so an order can hold either guest id, both, or
        /// neither.
        /// </summary>
        [DataMember(Name = "posGuestId")]
        public Guid? PosGuestId { get; set; }

        /// <summary>
        /// Id использованного сертификата.
        /// </summary>
        [DataMember(Name = "certificateId")]
	    public Guid? CertificateId { get; set; }

        /// <summary>
        /// Id использованного купона.
        /// </summary>
        [DataMember(Name = "couponId")]
	    public Guid? CouponId { get; set; }

        /// <summary>
        /// Id рабочего места, которому принадлежит заказ.
        /// </summary>
        [DataMember(Name = "terminalGroupId")]
	    public Guid? TerminalGroupId { get; set; }

		#endregion
	}
}
