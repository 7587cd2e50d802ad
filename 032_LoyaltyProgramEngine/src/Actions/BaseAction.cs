/*
 * Generic base for campaign actions whose settings type T is built either from a string dictionary
 * through the overridable SetSettings or from a JSON string. The constructor passes SetSettings as
 * a delegate to CampaignItemSettings. An override in a derived class therefore also decides how
 * the stored settings are built.
 */
using System;
using System.Collections.Generic;
using LoyaltyProgramEngine.Conditions;
using LoyaltyProgramEngine.Context.Action;
using LoyaltyProgramEngine.Operations;
using Newtonsoft.Json;

namespace LoyaltyProgramEngine.Actions
{
    public abstract class BaseAction<T> : IActionSettingsConverter, IAction
        where T : class, IActionConditionSettings, new()
    {
        protected CampaignItemSettings<T> InternalSettings;
        private string toString;
        protected virtual T SetSettings(Dictionary<string, string> values) => values.ToSettings<T>();

        protected BaseAction()
        {
            InternalSettings = new CampaignItemSettings<T>(SetSettings);
        }

        public Guid Id { get; set; }

        public CampaignItemSettings<T> Settings => InternalSettings;

        ICampaignItemSettings IAction.Settings => InternalSettings;

        bool IAction.ChangesOrderSum => false;

        public string LogDescription => TypeName + ": " + Settings;

        public override string ToString()
        {
            // The text is built on the first call and cached, so a later change to Id is not
            // reflected.
            return toString ?? (toString = string.Format("{0}({1})", TypeName, Id));
        }

        public IActionConditionSettings GetSettings(Dictionary<string, string> values)
        {
            return SetSettings(values);
        }

        public IActionConditionSettings GetSettings(string actionSettings)
        {
            return JsonConvert.DeserializeObject<T>(actionSettings);
        }

        public string TypeName => GetType().Name ?? "";

        /// <summary>
        /// Shared empty result that derived actions return when they produce no operations.
        /// </summary>
        protected readonly IReadOnlyCollection<BaseOperation> NoOperations = Array.Empty<BaseOperation>();

        public virtual bool SupportsSplitBill => false;
    }
}
