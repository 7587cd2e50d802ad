/*
 * Repository whose cached state can be discarded through Reset.
 */
namespace jalneLio.Common.Domain.DAL
{
	public interface ICachingRepository
	{
		void Reset();
	}
}
