namespace Quarimex.Pos.Contracts.Data
{
	/// <summary>
	/// Program type as the till sees it: the values of jalneLio.Common.Enums.ProgramType, and
	/// Virtual for the entry that only carries flags to the till.
	/// </summary>
	public enum ProgramType
	{
		Money = 0,
		Bonus = 1,
		Product = 2,
		Discount = 3,
		Certificate = 4,
		Virtual = 5
	}
}
