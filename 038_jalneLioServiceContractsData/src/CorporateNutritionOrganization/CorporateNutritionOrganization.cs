/*
 * Describes a corporate nutrition program record that travels through both DataContract
 * serialization and protobuf-net, with each member tagged for both. Most members are plain
 * auto-properties that carry the same value on both paths. Three members are split into a private
 * protobuf field and a public DataContract property that converts or checks the value. ToString
 * prints only the identifier, name and active flag.
 */
using System;
using System.Runtime.Serialization;
using jalneLio.Common;
using jalneLio.Common.Enums;
using jalneLio.Service.Contracts.CommonGrpc.Data;
using ProtoBuf;

namespace jalneLio.Service.Contracts.Data.CorporateNutritionOrganization {
	[DataContract]
    [ProtoContract]
	public class CorporateNutritionOrganization {
        [DataMember(IsRequired = true)]
		[ProtoMember(1, IsRequired = true)]
        public Guid Id { get; set; }

        [DataMember(IsRequired = true)]
        [ProtoMember(2, IsRequired = true)]
        public string Name { get; set; }

        /// <summary>
        /// Protobuf-net reads and writes this field directly, so values arriving over protobuf skip
        /// the trimming and control-character check in the CustomBonusName setter.
        /// </summary>
        [IgnoreDataMember]
		[ProtoMember(3)]
        private string customBonusName;

        [DataMember(IsRequired = false)]
        [ProtoIgnore]
        public string CustomBonusName {
            get => customBonusName;
            set {
                if (value == null) {
                    customBonusName = null;
                }

                // The trimmed result, not the raw input, is what gets stored. For a non-null input
                // the field is left unchanged when a control character makes the setter throw.
                string trimmed = EncodingHelper.Trim(value);
                if (trimmed != null && EncodingHelper.TryGetControlChar(trimmed, out char forbbidenChar))
                    throw new ArgumentException($"Custom bonus name contains forbidden symbol: U+{(int)forbbidenChar}");

                customBonusName = trimmed;
            }
        }

        [DataMember(IsRequired = true)]
        [ProtoMember(4, IsRequired = true)]
        public bool IsActive { get; set; }

        [DataMember(IsRequired = true)]
        [ProtoMember(5, IsRequired = true)]
        public WalletNotificationType WalletNotificationType { get; set; }

        [DataMember(IsRequired = true)]
        [ProtoMember(6, IsRequired = true)]
        public bool IsSendPush { get; set; }

        [DataMember(IsRequired = false)]
        [ProtoMember(7, IsRequired = false)]
        public Guid? PushEndpointId { get; set; }

        [DataMember(IsRequired = true)]
        [ProtoMember(8, IsRequired = true)]
        public bool IsApplyForAllOrganizations { get; set; }

        /// <summary>
        /// Dates travel over protobuf as GrpcDateTime in these private fields (tags 9 and 10). The
        /// DateTime properties below expose them to DataContract and to callers.
        /// </summary>
        [IgnoreDataMember]
        [ProtoMember(9)]
        private GrpcDateTime serviceFrom;

        [IgnoreDataMember]
        [ProtoMember(10)]
        private GrpcDateTime serviceTo;

        [DataMember(IsRequired = true)]
        [ProtoIgnore]
        public DateTime ServiceFrom {
            // An unset field reads back as default(DateTime), the DateTime minimum, rather than
            // null, so a missing start looks like that value.
            get => serviceFrom?.Date ?? new DateTime();
            // Assigning a DateTime here relies on an implicit conversion to GrpcDateTime.
            set => serviceFrom = value;
        }

        [DataMember(IsRequired = false)]
        [ProtoIgnore]
        public DateTime? ServiceTo {
            get => serviceTo?.Date ?? null;
            // A null ServiceTo clears the field, while a value is converted to GrpcDateTime by
            // explicit cast.
            set => serviceTo = value.HasValue ? (GrpcDateTime)value.Value : null;
        }

        [DataMember(IsRequired = false)]
        [ProtoMember(11, IsRequired = false)]
        public Guid OrganizationOrNetworkId { get; set; }

        [DataMember(IsRequired = false)]
        [ProtoMember(12, IsRequired = false)]
        public string Comment { get; set; }

        [DataMember(IsRequired = true)]
        [ProtoMember(13, IsRequired = true)]
        public ProgramType ProgramType { get; set; }

        [DataMember(IsRequired = true)]
        [ProtoMember(14, IsRequired = true)]
        public RefillType RefillType { get; set; }

        /// <summary>
        /// Required yet nullable: the member must appear in the DataContract payload, but its value
        /// may be null.
        /// </summary>
        [DataMember(IsRequired = true)]
        [ProtoMember(15, IsRequired = true)]
        public Guid? OriginBonusSettingsId { get; set; }

        [DataMember(IsRequired = true)]
        [ProtoMember(16, IsRequired = true)]
        public TemplateType TemplateType { get; set; }

        [DataMember(IsRequired = false)]
        [ProtoMember(17, IsRequired = false)]
        public bool? IsBindedToNetwork { get; set; }

        [DataMember(IsRequired = false)]
        [ProtoMember(18, IsRequired = false)]
        public bool IsExchangeRateEnabled { get; set; }

		public override string ToString() {
			return string.Format("Id:{0}, Name:{1}, IsActive:{2}", Id, Name, IsActive);
		}
	}
}
