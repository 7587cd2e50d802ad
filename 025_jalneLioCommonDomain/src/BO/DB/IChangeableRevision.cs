namespace jalneLio.Common.Domain.BO.DB
{
	/// <summary>
	/// Связанные сущности должны заполнять ревизию
	/// </summary>
	public interface IChangeableRevision
	{
		/// <summary>
		/// The property is write-only, so related entities can be stamped with a revision without
		/// exposing it.
		/// </summary>
		long Revision { set; }
	}
}
