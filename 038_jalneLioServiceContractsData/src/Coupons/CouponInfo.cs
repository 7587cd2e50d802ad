/*
 * Describes one coupon, serialized for DataContract and protobuf-net. The public constructor fills
 * it, and the private parameterless constructor is there for deserialization.
 */
using System;
using System.Runtime.Serialization;
using ProtoBuf;

namespace jalneLio.Service.Contracts.Data.Coupons {
	[DataContract]
    [ProtoContract]
	public class CouponInfo {
		private CouponInfo() {
		}

		public CouponInfo(Guid id, string number, bool isActivated, bool isDeleted, bool reusable) {
			Id = id;
			Number = number;
			IsActivated = isActivated;
			IsDeleted = isDeleted;
			// The constructor takes reusable and stores its inverse: reusable true gives OneUse
			// false, and reusable false gives OneUse true.
			OneUse = !reusable;
		}

		[DataMember(IsRequired = true)]
        [ProtoMember(1, IsRequired = true)]
        public Guid Id { get; set; }

        [DataMember(IsRequired = true)]
        [ProtoMember(2, IsRequired = true)]
        public string Number { get; set; }

        [DataMember(IsRequired = true)]
        [ProtoMember(3, IsRequired = true)]
        public bool IsActivated { get; set; }

        [DataMember(IsRequired = true)]
        [ProtoMember(4, IsRequired = true)]
        public bool IsDeleted { get; set; }

        [DataMember(IsRequired = true)]
        [ProtoMember(5, IsRequired = true)]
        public bool OneUse { get; set; }
	}
}
