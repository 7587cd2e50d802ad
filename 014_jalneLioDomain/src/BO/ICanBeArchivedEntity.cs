namespace jalneLio.Domain.BO
{
	/// <summary>
	/// An entity whose old records may be moved to the archive.
	/// </summary>
	public interface ICanBeArchivedEntity
	{
	}
}
