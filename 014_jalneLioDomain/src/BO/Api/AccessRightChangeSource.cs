/*
 * Tells whether an API access right was set by hand or came from CRM.
 */
namespace jalneLio.Domain.BO.Api
{
	public enum AccessRightChangeSource
	{
		Manually = 0,

		FromCrm = 1
	}
}
