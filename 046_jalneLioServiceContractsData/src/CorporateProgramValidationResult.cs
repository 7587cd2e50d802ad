/*
 * A data contract that carries a list of warning messages from validating a corporate program.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data
{
	[DataContract]
	public class CorporateProgramValidationResult
	{
		[DataMember (IsRequired=true)]
		public IList<string> WarnMessages { get; set; }

		/// <summary>
		/// Leaves WarnMessages null.
		/// </summary>
		public CorporateProgramValidationResult()
		{
		}

		/// <summary>
		/// Always creates the list and adds only a non-empty message. Null or "" gives an empty
		/// list, and "x" gives one item.
		/// </summary>
		public CorporateProgramValidationResult(string warnMessage)
		{
			WarnMessages = new List<string>();
			if (!string.IsNullOrEmpty(warnMessage))
			{
				WarnMessages.Add(warnMessage);
			}
		}
	}
}
