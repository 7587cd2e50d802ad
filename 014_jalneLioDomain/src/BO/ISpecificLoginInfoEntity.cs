/*
 * Entity holding a direct SpecificLoginInfo object reference.
 */
namespace jalneLio.Domain.BO
{
	public interface ISpecificLoginInfoEntity
	{
		SpecificLoginInfo SpecificLoginInfo { get; }
	}
}
