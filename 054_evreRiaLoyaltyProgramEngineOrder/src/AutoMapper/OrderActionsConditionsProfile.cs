/*
 * Builds the AutoMapper profile that turns generic engine conditions and actions into their
 * order-related counterparts. It scans this assembly for classes whose names end in a fixed
 * suffix, pairs each with a base type from ActionConditionsTypesContainer by name, and registers a
 * map for every pair. Each pair is also included under one interface-level map, so mapping an
 * ICondition or IAction picks the concrete target type from the runtime source type.
 */
namespace evreRia.LoyaltyProgramEngine.Orders.AutoMapper
{
	using System;
	using System.Collections.Generic;

	using global::AutoMapper;

	using jalneLio.Common;

	using global::LoyaltyProgramEngine.Context.Action;
	using global::LoyaltyProgramEngine.Context.Condition;
	using global::LoyaltyProgramEngine.Reflection;

	/// <summary>Профиль отображения действий и условий на действия и условия относящиеся к заказу.</summary>
	public class OrderActionsConditionsProfile : Profile
    {
        #region Constants

        private const string OrderRelatedConditionSuffix = "OrderCondition";

        private const string OrderRelatedActionSuffix = "OrderAction";

        #endregion

        public OrderActionsConditionsProfile()
        {
            var orderConditions = new List<Type>();
            var orderActions = new List<Type>();

#pragma warning disable 618
            var createConditionMap = CreateMap<ICondition, IOrderRelatedCondition>().AfterMap(
                (src, dest) => dest.Settings.FromString(src.Settings.ToString()));
            var createActionMap =
                CreateMap<IAction, IOrderRelatedAction>().AfterMap((src, dest) => dest.Settings.FromString(src.Settings.ToString()));
#pragma warning restore 618

            // A type can land in both lists if it implements both interfaces and its name ends
            // with the matching suffix for each.
            foreach (var type in typeof(IOrderRelatedCondition).Assembly.GetTypes())
            {
                if (typeof(IOrderRelatedCondition).IsAssignableFrom(type) && type.IsClass
                    && type.Name.EndsWith(OrderRelatedConditionSuffix))
                {
                    orderConditions.Add(type);
                }

                if (typeof(IOrderRelatedAction).IsAssignableFrom(type) && type.IsClass
                    && type.Name.EndsWith(OrderRelatedActionSuffix))
                {
                    orderActions.Add(type);
                }
            }

            foreach (var type in orderConditions)
            {
                // The lookup key is StripSuffix's result for the class name. A class with no entry
                // under that key is left unmapped, and mapping a source of that kind will not
                // reach it.
                var typeName = type.Name.StripSuffix(OrderRelatedConditionSuffix);
                if (ActionConditionsTypesContainer.Instance.BaseConditions.TryGetValue(
                    typeName, out var found))
                {
                    // Include ties the base-to-order pair into the interface map, so a request to
                    // map ICondition to IOrderRelatedCondition dispatches to this pair when the
                    // source is of type found. The following CreateMap registers the pair's own
                    // member map.
                    createConditionMap.Include(found, type);
                    CreateMap(found, type);
                }
            }

            foreach (var type in orderActions)
            {
                var typeName = type.Name.StripSuffix(OrderRelatedActionSuffix);
                if (ActionConditionsTypesContainer.Instance.BaseActions.TryGetValue(typeName, out var found))
                {
                    createActionMap.Include(found, type);
                    CreateMap(found, type);
                }
            }
        }
    }
}
