using LoyaltyProgramEngine.Razor.Models;

namespace LoyaltyProgramEngine.Razor
{
    /// <summary>
    /// Renders the cheque and notification models with their Razor templates.
    /// </summary>
    public interface IPrintService
    {
        /// <summary>
        /// The text, or an empty text when anything fails.
        /// </summary>
        string RunTemplateSafe<T>(T model, string template) where T : TemplateBase;
    }
}
