using System;

namespace LoyaltyProgramEngine.Razor.Exceptions
{
    /// <summary>
    /// A template that could not be compiled; the compiler's error is the inner exception.
    /// </summary>
    public class TemplateCompilationException : Exception
    {
        public TemplateCompilationException(string message, Exception innerException) : base(message, innerException)
        {
        }

        public Exception GetInnerException() => InnerException ?? this;
    }
}
