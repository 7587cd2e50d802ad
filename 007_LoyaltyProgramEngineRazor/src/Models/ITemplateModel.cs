namespace LoyaltyProgramEngine.Razor.Models
{
    /// <summary>
    /// A model rendered with its own Razor template.
    /// </summary>
    public interface ITemplateModel
    {
        string Template { get; }
    }
}
