/*
 * Combines IRevisionEntity with IRevision and adds an int LastModifiedHash.
 */
namespace jalneLio.Common.Domain.BO.DB
{
	public interface ISyncedRevisionEntity : IRevisionEntity, IRevision
	{
		int LastModifiedHash { get; }
	}
}
