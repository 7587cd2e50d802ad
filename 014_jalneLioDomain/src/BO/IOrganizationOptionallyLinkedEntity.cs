namespace jalneLio.Domain.BO
{
	/// <summary>
	/// Implemented by entities that may, but need not, belong to one organization.
	/// </summary>
	public interface IOrganizationOptionallyLinkedEntity
	{
	}
}
