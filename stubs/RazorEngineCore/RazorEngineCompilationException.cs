// Stand-in for RazorEngineCore (not served): a template that does not compile.
using System;
using System.Collections.Generic;

namespace RazorEngineCore
{
    public class RazorEngineCompilationException : Exception
    {
        public RazorEngineCompilationException(string message, IReadOnlyList<string> errors, string generatedCode)
            : base(message)
        {
            Errors = errors;
            GeneratedCode = generatedCode;
        }

        public IReadOnlyList<string> Errors { get; }

        public string GeneratedCode { get; }
    }
}
