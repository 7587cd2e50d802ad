using LoyaltyProgramEngine.Razor.Models;

namespace LoyaltyProgramEngine.Razor
{
    /// <summary>
    /// Renders the cheque and notification models with their Razor templates.
    /// </summary>
    public interface IPrintService
    {
        /// <summary>
        /// Null when the template compiles (or is empty), else the text of the error.
        /// </summary>
        string TryCompile<T>(string templateText) where T : TemplateBase;

        /// <summary>
        /// The text, or null when the template fails.
        /// </summary>
        string RunTemplate<T>(T model, string template) where T : TemplateBase;

        /// <summary>
        /// The text, or an empty text when anything fails.
        /// </summary>
        string RunTemplateSafe<T>(T model, string template) where T : TemplateBase;

        int GetCacheCount();
    }
}
