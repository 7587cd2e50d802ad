/*
 * Passes when the guest's registration source is one of the accepted sources in the settings. The
 * base class turns a source list into readable text for the failure message. The settings hold
 * that list, which starts empty and is marked for data contract serialization.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using LoyaltyProgramEngine.Context;
using jalneLio.Common.Enums;
using Brarovo.Framework.Common;
using MarketingCampaignInfo = LoyaltyProgramEngine.MarketingCampaignInfo;

namespace LoyaltyProgramEngine.Conditions
{
    public class BaseGuestRegistrationSourceCondition: BaseCondition<GuestRegistrationSourceConditionSettings>
    {
        /// <summary>
        /// Returns "none" for a null list; otherwise it joins the enum names with ", ".
        /// </summary>
        protected static string JoinSources(List<SourceOfChange> sources)
        {
            return sources == null
                ? "none"
                : string.Join(", ", sources.Select(e => e.ToString("G")));
        }
    }

    [DataContract]
    public sealed class GuestRegistrationSourceConditionSettings : IActionConditionSettings
    {
        [DataMember]
        public List<SourceOfChange> AcceptedSources { get; } = new List<SourceOfChange>();
    }

    public class GuestRegistrationSourceCondition: BaseGuestRegistrationSourceCondition
    {
        public IConditionCheckResult CheckCondition(IGuestContext context)
        {
            if(!context.GuestId.HasValue)
            {
                return ConditionCheckResult.NotSatisfied.GuestNotSet;
            }
            var acceptedSources = settings.CurrentSettings.AcceptedSources;
            
            // An empty list places no restriction, so every guest with an id passes.
            if(acceptedSources.IsNullOrEmpty())
            {
                return ConditionCheckResult.GetSatisfied();
            }

            // Membership is tested by equality against the single source stored in the context.
            bool isSatisfied = acceptedSources.Any(x => x == context.RegistrationSource);

            if(!isSatisfied)
            {
                return ConditionCheckResult.GetNotSatisfied(
                    $"Guest's registration source  {context.RegistrationSource} " +
                    $"is not on the list of accepted sources: {JoinSources(acceptedSources)}");
            }
            return ConditionCheckResult.GetSatisfied();
        }
    }
}
