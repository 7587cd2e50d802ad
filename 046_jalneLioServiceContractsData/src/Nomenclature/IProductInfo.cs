/*
 * Read-only contract exposing a product's code, name and category as strings.
 */
namespace jalneLio.Service.Contracts.Data.Nomenclature
{
	public interface IProductInfo
	{
		string Code { get; }
		string Name { get; }
		string Category { get; }
	}
}
