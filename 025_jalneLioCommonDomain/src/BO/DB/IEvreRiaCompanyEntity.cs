/*
 * Combines the revision, Guid entity and company contracts, and redeclares CompanyId with new.
 */
namespace jalneLio.Common.Domain.BO.DB
{
	public interface IEvreRiaCompanyEntity : IRevisionEntity, IEntity, IRevision, ICompanyIdLinkedEntity
	{
		new short CompanyId { get; }
	}
}
