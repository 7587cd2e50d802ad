namespace jalneLio.Common.Domain.DAL
{
	/// <summary>
	/// A vendor factory that picks the configured vendor among several and forwards to it.
	/// </summary>
	public interface IVendorSpecificFactoryResolver : IVendorSpecificFactory
	{
	}
}
