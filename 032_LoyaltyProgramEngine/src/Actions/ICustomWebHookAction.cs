/*
 * Action that sends a web hook, exposing an optional subscription id and a text template.
 */
using System;
using LoyaltyProgramEngine.Context;
using LoyaltyProgramEngine.Context.Action;

namespace LoyaltyProgramEngine.Actions
{
    public interface ICustomWebHookAction : IAction
    {
        Guid? SubscriptionId { get; }
        string GetWebHookTemplate();
    }
}
