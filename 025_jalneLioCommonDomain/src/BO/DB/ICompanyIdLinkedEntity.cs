/*
 * Contract for objects that expose a read-only short CompanyId.
 */
namespace jalneLio.Common.Domain.BO.DB
{
	public interface ICompanyIdLinkedEntity
	{
		short CompanyId { get; }
	}
}
