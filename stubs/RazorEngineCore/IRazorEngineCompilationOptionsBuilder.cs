// Stand-in for RazorEngineCore (not served): what a template is compiled with.
using System;

namespace RazorEngineCore
{
    public interface IRazorEngineCompilationOptionsBuilder
    {
        /// <summary>
        /// Lets the template use the types of the assembly that holds the given type.
        /// </summary>
        void AddAssemblyReference(Type type);

        /// <summary>
        /// Adds a using directive (a namespace) to the generated code.
        /// </summary>
        void AddUsing(string namespaceName);
    }
}
