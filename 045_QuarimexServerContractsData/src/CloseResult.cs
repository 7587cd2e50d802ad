/*
 * Close response that wraps a LoyaltyResult and provides a ToString that renders it as labelled
 * text.
 */
using System.Runtime.Serialization;
using System.Text;

namespace Quarimex.Server.Contracts.Data
{
    [DataContract(Name = "closeResult")]
    public class CloseResult
    {
        [DataMember(Name = "loyaltyResult")]
        public LoyaltyResult LoyaltyResult { get; set; }

        public override string ToString()
        {
            StringBuilder buf = new StringBuilder();
            // When LoyaltyResult is null, nothing is appended and ToString returns an empty string
            // instead of a label.
            if (LoyaltyResult != null)
                buf.Append("LoyaltyResult:").AppendLine(LoyaltyResult.ToString());
            return buf.ToString();
        }
    }
}
