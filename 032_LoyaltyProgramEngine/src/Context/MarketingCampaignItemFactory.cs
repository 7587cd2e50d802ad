/*
 * Creates condition and action instances from stored type names through reflection. CreateNew
 * looks up a cached parameterless-constructor delegate for each type name and builds it on first
 * use in CreateCtorCall. The base methods then load settings from a string, while the preview
 * methods apply an optional settings dictionary. Subclasses choose the assembly in which type
 * names are resolved by overriding GetAssemblyType.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using jalneLio.Common;
using LoyaltyProgramEngine.Actions;
using LoyaltyProgramEngine.Context.Action;
using LoyaltyProgramEngine.Context.Condition;

namespace LoyaltyProgramEngine
{
    public class MarketingCampaignItemFactory
    {
        protected const string ItemTypeDeserializationErrorFormat = "Unable to find corresponding {0} type for {1}";

        protected ICondition GetBaseCondition(Guid id, string typeName, string settings)
        {
            var condition = CreateNew<ICondition>(typeName);

            // Settings are parsed from the stored string before Id is assigned.
            condition.Settings.FromString(settings);
            condition.Id = id;

            return condition;
        }

        protected IAction GetBaseAction(Guid id, string typeName, string settings)
        {
            var action = CreateNew<IAction>(typeName);

            action.Settings.FromString(settings);
            action.Id = id;

            return action;
        }

        public IRazorTemplateAction GetRazorTemplatePreviewAction(string typeName, Dictionary<string, string> settings)
        {
            var action = CreateNew<IRazorTemplateAction>(typeName);

            // A null dictionary leaves the action with the settings its constructor gave it.
            if (settings != null)
            {
	            action.Settings.SetSettings(settings);
            }

            return action;
        }

		public IChequeAction GetChequePreviewAction(string typeName, Dictionary<string, string> settings)
        {
            var action = CreateNew<IChequeAction>(typeName);

            if (settings != null)
            {
	            action.Settings.SetSettings(settings);
            }

            return action;
        }

        protected T CreateNew<T>(string typeName)
        {
            // The cache is keyed by type name alone; a failed build throws and stores nothing, so
            // the next call retries the lookup.
            return (T) constructorCalls.GetOrAdd(typeName, CreateCtorCall<T>).Invoke();
        }

        private Func<object> CreateCtorCall<T>(string typeName)
        {
            var interfaceType = typeof(T);

            // T must be an interface so that the implementation check below has something to test
            // against.
            if (!interfaceType.IsInterface)
            {
                throw new ArgumentException($"{typeName} is not interface type.");
            }

            // The type name must be namespace-qualified and belong to the assembly of
            // GetAssemblyType's result, which by default is the assembly defining IAction.
            var itemType = Assembly.GetAssembly(GetAssemblyType(typeName)).GetType(typeName);

            if (itemType == null || itemType.GetInterfaces().All(itf => itf != interfaceType))
            {
                throw new ArgumentException($"Cannot obtain implementation type for {typeName}.");
            }

            // Both public and non-public parameterless constructors are accepted.
            var ctor = itemType.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, Array.Empty<ParameterModifier>());

            if (ctor == null)
			{
				throw new ArgumentException($"Cannot obtain constructor info for {typeName}.");
			}

            var result = ExpressionHelper.GetParameterlessCtorCall(ctor);

            return result;
        }

        protected virtual Type GetAssemblyType(string typeName)
        {
            return typeof(IAction);
        }

        private readonly ConcurrentDictionary<string, Func<object>> constructorCalls = new ConcurrentDictionary<string, Func<object>>();
    }
}
