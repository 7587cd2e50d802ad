using LoyaltyProgramEngine.Razor.Models;

namespace LoyaltyProgramEngine.Razor.Placeholders
{
    /// <summary>
    /// Print service of a point of sale where Razor templates are not used: every template
    /// compiles and renders to no text.
    /// </summary>
    public class EmptyPrintService : IPrintService
    {
        public string RunTemplateSafe<T>(T model, string template) where T : TemplateBase => string.Empty;
    }
}
