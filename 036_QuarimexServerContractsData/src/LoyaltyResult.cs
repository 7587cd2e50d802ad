/*
 * Top-level loyalty outcome: per-program results, combo categories, an optional trace string and
 * an obsolete array of free product codes.
 */
using System;
using System.Runtime.Serialization;

namespace Quarimex.Server.Contracts.Data
{
	[DataContract(Name = "loyaltyResult")]
	public sealed class LoyaltyResult
	{
		[DataMember(Name = "programResults", IsRequired = true)]
		public LoyaltyProgramResult[] ProgramResults { get; set; }

		[DataMember(Name = "availableFreeProductCodes")]
		[Obsolete("Совместимость с RMS с версией < 5.0")]
		public string[] AvailableFreeProductCodes { get; set; }

		[DataMember(Name = "comboCategories", IsRequired = true)]
        public ComboCategory[] ComboCategories { get; set; }

		/// <summary>
		/// Optional on the wire, so input without a trace still deserializes.
		/// </summary>
		[DataMember(Name = "loyaltyTrace", IsRequired = false)]
		public string LoyaltyTrace { get; set; }
	}
}
