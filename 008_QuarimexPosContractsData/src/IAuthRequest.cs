namespace Quarimex.Pos.Contracts.Data
{
	/// <summary>
	/// A request that names the guest through AuthData.
	/// </summary>
	public interface IAuthRequest
	{
		AuthData AuthData { get; }
	}
}
