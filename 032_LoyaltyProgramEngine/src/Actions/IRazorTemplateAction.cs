/*
 * Action whose output is rendered from a Razor template string.
 */
using LoyaltyProgramEngine.Context;
using LoyaltyProgramEngine.Context.Action;

namespace LoyaltyProgramEngine.Actions
{
    public interface IRazorTemplateAction : IAction
    {
        string GetRazorTemplate();
    }
}
