namespace jalneLio.Common.Domain.DAL
{
	/// <summary>
	/// Date parts the SQL helpers can add or extract.
	/// </summary>
	public enum SQLDatePartType
	{
		Day,
		Weekday
	}
}
