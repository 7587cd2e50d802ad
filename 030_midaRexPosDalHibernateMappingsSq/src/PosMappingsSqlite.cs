/*
 * Declares an empty public class whose parameterless constructor performs no work.
 */
namespace midaRex.Pos.Dal.Hibernate.Mappings.Sqlite
{
    public class PosMappingsSqlite
    {
        public PosMappingsSqlite()
        {
		}
    }
}
