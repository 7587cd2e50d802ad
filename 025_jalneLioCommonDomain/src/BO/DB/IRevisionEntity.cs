namespace jalneLio.Common.Domain.BO.DB
{
	/// <summary>
	/// An entity with a revision number.
	/// </summary>
	public interface IRevisionEntity : IEntity, IRevision
	{
	}
}
