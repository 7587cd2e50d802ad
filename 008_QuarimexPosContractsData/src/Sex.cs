namespace Quarimex.Pos.Contracts.Data
{
	/// <summary>
	/// Values as in jalneLio.Service.Contracts.Common.Data.Sex; zero means not specified.
	/// </summary>
	public enum Sex
	{
		NotSpecified = 0,
		Male = 1,
		Female = 2
	}
}
