/*
 * Byte-backed reason an Rmq credential was deleted; Rotated is zero.
 */
namespace jalneLio.Domain.BO.Monitoring
{
	public enum RmqCredentialDeleteReason : byte
	{
		Rotated = 0,

		PosIdChanged = 1,

		Inactive = 2,

		Manual = 3,

		OrganizationDeleted = 4,

		Recreated = 5
	}
}
