/*
 * Same Organization member as IOrganizationLinkedEntity, but a separate type implementers can be
 * told apart by.
 */
namespace jalneLio.Domain.BO
{
	public interface IOrganizationOneToOneLinkedEntity
	{
		Organization Organization { get; }
	}
}
