/*
 * Reports the outcome of a coupon import. To BaseImportResult it adds counts of imported,
 * existing, deleted and restored coupons, plus a flag for an import that did not finish.
 */
using System.Runtime.Serialization;
using jalneLio.Service.Contracts.Front.Data.Guests;
using ProtoBuf;

namespace jalneLio.Service.Contracts.Data.Coupons {
	[DataContract]
    [ProtoContract]
	public class ImportCouponsResult : BaseImportResult {
		[DataMember(IsRequired = true)]
        [ProtoMember(1, IsRequired = true)]
        public int Imported { get; set; }

        [DataMember(IsRequired = true)]
        [ProtoMember(2, IsRequired = true)]
        public int Exists { get; set; }

        [DataMember(IsRequired = true)]
        [ProtoMember(3, IsRequired = true)]
        public int Deleted { get; set; }

        [DataMember(IsRequired = true)]
        [ProtoMember(4, IsRequired = true)]
        public int Restored { get; set; }

        [DataMember(IsRequired = true)]
        [ProtoMember(5, IsRequired = true)]
        public bool ImportIsNotFinished { get; set; }

		public ImportCouponsResult() {
		}

		/// <summary>
		/// Total, ErrorsCount, ImportMessage and BadRowsWithMessage belong to the base type.
		/// Exists, Deleted, Restored and ImportIsNotFinished keep their defaults of zero and false.
		/// </summary>
		public ImportCouponsResult(int total, int imported, int errorsCount, string importMessage, string badRowsWithMessage) : this() {
			Total = total;
			Imported = imported;
			ErrorsCount = errorsCount;
			ImportMessage = importMessage;
			BadRowsWithMessage = badRowsWithMessage;
		}
	}
}
