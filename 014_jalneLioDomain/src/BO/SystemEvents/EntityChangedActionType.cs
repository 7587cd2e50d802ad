/*
 * Kind of change made to an entity, with Unknown as zero.
 */
namespace jalneLio.Domain.BO.SystemEvents
{
	public enum EntityChangedActionType
	{
		Unknown = 0,

		Insert = 1,

		Update = 2,

		Delete = 3,

		Restore = 4
	}
}
