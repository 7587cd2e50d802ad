/*
 * Source of new long revisions that also reports the last one it gave out.
 */
namespace jalneLio.Common.Domain.BO.DB.RevisionGenerator
{
	public interface IRevisionGenerator
	{
		long GetNewRevision();

		long? MaxGivenRevision { get; }
	}
}
