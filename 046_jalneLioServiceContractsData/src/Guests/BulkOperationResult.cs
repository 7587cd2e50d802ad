/*
 * Reports the outcome of a batch of guest operations as three counts (total, succeeded and
 * failed), sent under lower-case wire names. The two factory methods cover the all-or-nothing
 * cases, and mixed outcomes are built by setting the properties directly.
 */
#pragma warning disable 1591

namespace jalneLio.Service.Contracts.Data.Guests
{
    using System.Runtime.Serialization;

    [DataContract]
    public class BulkOperationResult
    {
        /// <summary>
        /// Marks every item as failed: Fail(3) gives total 3, succeeded 0 and failed 3. The count
        /// is copied as given, so a negative count passes through unchanged.
        /// </summary>
        public static BulkOperationResult Fail(int count) => new BulkOperationResult
                                                             {
                                                                 Total = count,
                                                                 Failed = count,
                                                             };

        public static BulkOperationResult Success(int count) => new BulkOperationResult
                                                                {
                                                                    Total = count,
                                                                    Succeeded = count,
                                                                };

        [DataMember(IsRequired = true, Name = "total")]
        public int Total { get; set; }

        [DataMember(IsRequired = true, Name = "succeeded")]
        public int Succeeded { get; set; }

        [DataMember(IsRequired = true, Name = "failed")]
        public int Failed { get; set; }
    }
}
