/*
 * Holds one public class with no members beyond an empty parameterless constructor.
 */
namespace midaRex.Pos.Dal.Hibernate.Mappings.MsSql
{
    public class PosMappingsMsSql
    {
        public PosMappingsMsSql()
        {
        }
    }
}
