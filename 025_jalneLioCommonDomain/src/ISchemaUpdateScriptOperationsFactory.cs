/*
 * Creates a transform for a given schema update script text.
 */
namespace jalneLio.Common.Domain
{
    public interface ISchemaUpdateScriptOperationsFactory
    {
        ISchemaUpdateScriptTransform CreateTransform(string updateScript);
    }
}
