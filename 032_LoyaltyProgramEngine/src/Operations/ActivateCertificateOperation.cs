/*
 * Records a certificate activation for an optional guest. The activation time is taken once, at
 * construction. The log line adds the guest id to the base text.
 */
using System;
using System.Text;
using jalneLio.Common;

namespace LoyaltyProgramEngine.Operations
{
    public sealed class ActivateCertificateOperation : BaseOperation, IMarketingCampaignOperation
    {
        private string guestIdString;

        public override string Code => "ActivateCertificate";

        public string Comment { get; }

        public Guid? GuestId { get; }

        public DateTimeOffset ActivationDate { get; }

        public ActivateCertificateOperation(Guid? guestId, Guid actionId) : base(actionId)
        {
            GuestId = guestId;
            // The time is captured when the object is built, not when it is used.
            ActivationDate = SystemTime.NowOffset;
        }

        /// <summary>
        /// A null guest gives an empty string, so the log ends with "for " and nothing after it.
        /// </summary>
        public string GuestIdString => guestIdString ?? (guestIdString = GuestId?.ToString() ?? string.Empty);

        public override StringBuilder AppendToStringBuilder(StringBuilder sb)
        {
            return base.AppendToStringBuilder(sb).Append(" for ").Append(GuestIdString);
        }
    }
}
