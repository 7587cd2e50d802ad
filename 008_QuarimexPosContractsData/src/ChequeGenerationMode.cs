namespace Quarimex.Pos.Contracts.Data
{
	/// <summary>
	/// When the till prints the loyalty cheque; the members match the server contract's mode.
	/// </summary>
	public enum ChequeGenerationMode
	{
		None = 0,
		OnGuestRequest,
		OnTableClosing,
		Automatic
	}
}
