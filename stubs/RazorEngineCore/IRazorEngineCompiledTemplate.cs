// Stand-in for RazorEngineCore (not served): a compiled template, run with a model.
namespace RazorEngineCore
{
    public interface IRazorEngineCompiledTemplate<out T> where T : IRazorEngineTemplate
    {
        string Run(object model = null);
    }
}
