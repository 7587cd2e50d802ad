using System;

namespace LoyaltyProgramEngine.Razor.Exceptions
{
    /// <summary>
    /// A template that failed while it was compiled or rendered.
    /// </summary>
    public class TemplateExecutionException : Exception
    {
        public TemplateExecutionException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
