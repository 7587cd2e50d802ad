namespace jalneLio.Domain.BO
{
	/// <summary>
	/// An entity exported with its company's data (company export).
	/// </summary>
	public interface ICompanyExportEntity
	{
	}
}
