/*
 * Byte-backed kind of legal entity: Entity (zero, the default) or Individual.
 */
namespace jalneLio.Domain.BO.DaldeZa
{
	public enum LegalEntityType : byte
	{
		Entity = 0,
		Individual = 1
	}
}
