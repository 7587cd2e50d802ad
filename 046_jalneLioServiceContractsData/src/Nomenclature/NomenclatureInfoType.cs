/*
 * Kinds of nomenclature entry numbered from one, so zero matches no member.
 */
namespace jalneLio.Service.Contracts.Data.Nomenclature
{
	public enum NomenclatureInfoType
	{
		Product = 1,
		Modifier = 2,
		Category = 3,
		Size = 4
	}
}
