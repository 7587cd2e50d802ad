namespace jalneLio.Domain.BO
{
	/// <summary>
	/// An entity that stands for, or belongs to, one guest of a company.
	/// </summary>
	public interface ICompanyGuestLinkedEntity
	{
	}
}
