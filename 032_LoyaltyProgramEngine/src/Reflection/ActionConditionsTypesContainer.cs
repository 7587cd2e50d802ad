/*
 * Scans the assembly that defines ICondition and builds two read-only lookups of type by short
 * name. Every class implementing ICondition whose name ends in "Condition" is stored under its
 * name without that suffix. Every class implementing IAction whose name ends in "Action" is stored
 * the same way. For example, a class named XCondition is stored under "X". Instance builds the
 * lookups on first access and reuses them.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Reflection;
using LoyaltyProgramEngine.Context.Action;
using LoyaltyProgramEngine.Context.Condition;
using jalneLio.Common;

namespace LoyaltyProgramEngine.Reflection
{
    public class ActionConditionsTypesContainer
    {
        private const string BaseConditionSuffix = "Condition";
        private const string BaseActionSuffix = "Action";

        /// <summary>
        /// Filled on first access to Instance. The constructor is public, though, and each new
        /// instance scans the assembly again.
        /// </summary>
        private static ActionConditionsTypesContainer instance;

        public static ActionConditionsTypesContainer Instance
        {
            get
            {
                return instance ?? (instance = new ActionConditionsTypesContainer());
            }
        }

        public ReadOnlyDictionary<string, Type> BaseConditions { get; }

        public ReadOnlyDictionary<string, Type> BaseActions { get; }

        public ActionConditionsTypesContainer()
        {
            var conditions = new Dictionary<string, Type>();
            var actions = new Dictionary<string, Type>();

            // Abstract classes also pass the IsClass test, so they are registered along with
            // concrete ones.
            foreach (var type in typeof(ICondition).GetTypeInfo().Assembly.GetTypes())
            {
                if (typeof(ICondition).IsAssignableFrom(type) && type.IsClass && type.Name.EndsWith(BaseConditionSuffix))
                {
                    // Assigning through the indexer lets a later type with the same short name
                    // replace an earlier one instead of throwing. A class that matches both tests
                    // is placed in both maps.
                    conditions[type.Name.StripSuffix(BaseConditionSuffix)] = type;
                }

                if (typeof(IAction).IsAssignableFrom(type) && type.IsClass && type.Name.EndsWith(BaseActionSuffix))
                {
                    actions[type.Name.StripSuffix(BaseActionSuffix)] = type;
                }
            }

            // The read-only wrappers stop callers from adding or removing entries after the scan.
            BaseConditions = new ReadOnlyDictionary<string, Type>(conditions);
            BaseActions = new ReadOnlyDictionary<string, Type>(actions);
        }
    }
}
