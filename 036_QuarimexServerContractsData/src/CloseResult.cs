/*
 * Result data wrapping a loyalty result, with a text form for diagnostics.
 */
using System.Text;
using System.Runtime.Serialization;

namespace Quarimex.Server.Contracts.Data
{
	[DataContract(Name = "closeResult")]
	public class CloseResult
	{
		[DataMember(Name = "loyaltyResult")]
		public LoyaltyResult LoyaltyResult { get; set; }

		public override string ToString()
		{
			var result = new StringBuilder();
			// With no loyalty result the text is empty, not null.
			if (this.LoyaltyResult != null)
			{
				result.Append("LoyaltyResult:").AppendLine(this.LoyaltyResult.ToString());
			}
			return result.ToString();
		}
	}
}
