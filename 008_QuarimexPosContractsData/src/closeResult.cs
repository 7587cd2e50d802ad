/*
 * Loyalty result and cheque footer returned on close, with a multi-line ToString.
 */
using System.Runtime.Serialization;
using System.Text;

namespace Quarimex.Pos.Contracts.Data
{
    [DataContract(Name = "closeResult")]
    public class CloseResult
    {
        [DataMember(Name = "loyaltyResult")]
        public LoyaltyResult LoyaltyResult { get; set; }

        [DataMember(Name = "chequeFooter")]
        public string ChequeFooter { get; set; }

        public override string ToString()
        {
            var result = new StringBuilder();

            if (LoyaltyResult != null)
            {
                result.Append("LoyaltyResult:").AppendLine(LoyaltyResult.ToString());
            }

            // A null LoyaltyResult is skipped above, but the footer label always prints, then a
            // line break and the footer, which adds nothing when null.
            result.Append("ChequeFooter:").AppendLine().Append(ChequeFooter);
            return result.ToString();
        }
    }
}
