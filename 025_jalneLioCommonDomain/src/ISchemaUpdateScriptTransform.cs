/*
 * Produces the resulting script string of a transform.
 */
namespace jalneLio.Common.Domain
{
    public interface ISchemaUpdateScriptTransform
    {
        string GetResult();
    }
}
