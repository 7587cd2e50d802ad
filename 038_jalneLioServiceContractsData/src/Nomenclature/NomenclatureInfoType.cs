/*
 * Nomenclature item kinds numbered from 1, so zero matches no defined member.
 */
namespace jalneLio.Service.Contracts.Data.Nomenclature
{
	public enum NomenclatureInfoType
	{
		Product = 1,
		Modifier = 2,
		Category = 3,
		Size = 4,
	}
}
