// Stand-in for RazorEngineCore (not served): collects references and usings of a compilation.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace RazorEngineCore
{
    public class RazorEngineCompilationOptionsBuilder : IRazorEngineCompilationOptionsBuilder
    {
        public HashSet<Assembly> ReferencedAssemblies { get; } = new HashSet<Assembly>();

        public HashSet<string> DefaultUsings { get; } = new HashSet<string> { "System", "System.Linq", "System.Collections.Generic" };

        public void AddAssemblyReference(Type type)
        {
            ReferencedAssemblies.Add(type.Assembly);
        }

        public void AddUsing(string namespaceName)
        {
            DefaultUsings.Add(namespaceName);
        }
    }
}
