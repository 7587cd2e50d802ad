/*
 * Byte-sized on/off mode for guest category masks; Enabled is stored as 3, not 1.
 */
namespace Quarimex.Pos.Domain.BO
{
	public enum GuestCategoryMasksMode : byte
	{
		Disabled = 0,
		Enabled = 3

	}
}
