namespace Loyalty.Common.Limits;

/// <summary>
/// Counts units taken against a fixed total (e.g. notifications a company may send) and refuses
/// a take that would pass the total. Thread-safe.
/// </summary>
public class TotalAmountLimiter
{
	private readonly object syncObject = new();
	private long used;

	public TotalAmountLimiter(long limit)
	{
		Limit = limit;
	}

	public long Limit { get; }

	public long Used
	{
		get
		{
			lock (syncObject)
				return used;
		}
	}

	public bool IsOutOfLimit => Used >= Limit;

	public bool TryIncrement(int count = 1)
	{
		lock (syncObject)
		{
			if (used + count > Limit)
				return false;

			used += count;
			return true;
		}
	}
}
