// Stand-in for RazorEngineCore (not served): compiles template text into a template type.
using System;

namespace RazorEngineCore
{
    public interface IRazorEngine
    {
        IRazorEngineCompiledTemplate<T> Compile<T>(string content, Action<IRazorEngineCompilationOptionsBuilder> builderAction = null)
            where T : IRazorEngineTemplate;
    }
}
