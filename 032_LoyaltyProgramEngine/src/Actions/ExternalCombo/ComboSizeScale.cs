/*
 * Data holder for an identified, named set of size labels.
 */
using System;

namespace LoyaltyProgramEngine.Actions.ExternalCombo
{
	public class ComboSizeScale
	{
		public Guid Id { get; set; }
		public string Name { get; set; }
		public string[] Sizes { get; set; }
	}
}
