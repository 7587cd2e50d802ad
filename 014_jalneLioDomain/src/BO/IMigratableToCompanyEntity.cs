/*
 * Entity that can be moved into a given Company through MigrateToCompany.
 */
namespace jalneLio.Domain.BO
{
	public interface IMigratableToCompanyEntity
	{
		void MigrateToCompany(Company company);
	}
}
