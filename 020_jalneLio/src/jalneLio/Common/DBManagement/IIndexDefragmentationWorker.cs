namespace jalneLio.Common.DBManagement
{
	/// <summary>
	/// Rebuilds or reorganizes the fragmented indexes of the database.
	/// </summary>
	public interface IIndexDefragmentationWorker
	{
		void Run();
	}
}
