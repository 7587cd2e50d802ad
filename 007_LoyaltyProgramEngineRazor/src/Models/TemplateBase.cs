using RazorEngineCore;

namespace LoyaltyProgramEngine.Razor.Models
{
    /// <summary>
    /// Base of the cheque and notification models: a compiled template derives from its model's
    /// type and reads the model through Model (e.g. @Model.Order.Sum).
    /// </summary>
    public abstract class TemplateBase : RazorEngineTemplateBase
    {
    }
}
