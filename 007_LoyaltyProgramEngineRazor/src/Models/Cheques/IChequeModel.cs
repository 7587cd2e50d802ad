namespace LoyaltyProgramEngine.Razor.Models.Cheques
{
    /// <summary>
    /// A model printed on the cheque of an action.
    /// </summary>
    public interface IChequeModel : ITemplateModel
    {
    }
}
