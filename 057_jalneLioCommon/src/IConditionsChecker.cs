/*
 * A condition check, with an option to output a text description.
 */
namespace jalneLio.Common
{
    public interface IConditionsChecker
    {
        bool Check();
        bool Check(out string description);
    }
}
