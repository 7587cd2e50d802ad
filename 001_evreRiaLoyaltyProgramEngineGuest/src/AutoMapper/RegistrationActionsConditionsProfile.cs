/*
 * Builds AutoMapper rules that turn generic engine actions and conditions into their
 * registration-specific subclasses. The constructor scans this assembly for classes that implement
 * IRegistrationCondition or IRegistrationAction and whose names end in the matching suffix. For
 * each one it looks up a base type in ActionConditionsTypesContainer under the name with that
 * suffix stripped, then registers an Include on the interface map and a direct type map. After
 * each mapping the settings are copied by serialising the source settings to a string and reading
 * that string into the destination.
 */
using System;
using System.Collections.Generic;
using AutoMapper;
using jalneLio.Common;
using LoyaltyProgramEngine.Context.Action;
using LoyaltyProgramEngine.Context.Condition;
using LoyaltyProgramEngine.Reflection;
using evreRia.LoyaltyProgramEngine.GuestRegistration.Actions;
using evreRia.LoyaltyProgramEngine.GuestRegistration.Conditions;

namespace evreRia.LoyaltyProgramEngine.GuestRegistration.AutoMapper
{
    /// <summary>
    /// Профиль AutoMapper для маппинга условий определённого движка кампаний
    /// </summary>
    public class RegistrationActionsConditionsProfile : Profile
    {
        /// <summary>
        /// Суффикс имён типов условий
        /// </summary>
        private const string RegistrationConditionSuffix = "RegistrationCondition";

        /// <summary>
        /// Суффикс имён типов действий
        /// </summary>
        private const string RegistrationActionSuffix = "RegistrationAction";

        public RegistrationActionsConditionsProfile()
        {
            var registrationConditionTypes = new List<Type>();
            var registrationActionTypes = new List<Type>();

            // Both interface maps are created before the scan so that the Include calls below
            // attach to them, and the AfterMap settings copy then applies to each included pair.
            var conditionMap = CreateMap<ICondition, IRegistrationCondition>()
                .AfterMap((src, dest) => dest.Settings.FromString(src.Settings.ToString()));
            var actionMap = CreateMap<IAction, IRegistrationAction>()
                .AfterMap((src, dest) => dest.Settings.FromString(src.Settings.ToString()));

            //наполнение списка найденных типов
            foreach (var type in typeof(IRegistrationAction).Assembly.GetTypes())
            {
                // A class needs both the interface and the name suffix; a class that implements
                // IRegistrationCondition but whose name does not end in RegistrationCondition is
                // skipped.
                if (typeof(IRegistrationCondition).IsAssignableFrom(type) && type.IsClass &&
                    type.Name.EndsWith(RegistrationConditionSuffix))
                {
                    registrationConditionTypes.Add(type);
                }

                if (typeof(IRegistrationAction).IsAssignableFrom(type) && type.IsClass &&
                    type.Name.EndsWith(RegistrationActionSuffix))
                {
                    registrationActionTypes.Add(type);
                }
            }

            //автоматическое добавление маппинговых правил для определённых условий
            //что бы при использовании 'Include' между классами (что выполняется автоматическим образом) работал маппинг 
            foreach (var registrationConditionType in registrationConditionTypes)
            {
                // For SetGuestCategoryRegistrationAction, for example, the lookup key comes from
                // stripping RegistrationAction from the name; a class with no base type under its
                // key gets no mapping rule.
                if (!ActionConditionsTypesContainer.Instance.BaseConditions.TryGetValue(
                    registrationConditionType.Name.StripSuffix(RegistrationConditionSuffix),
                    out var baseMarketingConditionType))
                {
                    continue;
                }

                // Include lets a map from ICondition choose this registration type when the
                // runtime source is the base type, and the CreateMap below supplies the concrete
                // rule it dispatches to.
                conditionMap.Include(baseMarketingConditionType, registrationConditionType);

                CreateMap(baseMarketingConditionType, registrationConditionType);
            }

            //автоматическое добавление маппинговых правил для определённых действий
            //что бы при использовании 'Include' между классами (что выполняется автоматическим образом) работал маппинг 
            foreach (var registrationActionType in registrationActionTypes)
            {
                if (!ActionConditionsTypesContainer.Instance.BaseActions.TryGetValue(
                    registrationActionType.Name.StripSuffix(RegistrationActionSuffix),
                    out var baseMarketingActionType))
                {
                    continue;
                }

                actionMap.Include(baseMarketingActionType, registrationActionType);

                CreateMap(baseMarketingActionType, registrationActionType);
            }
        }
    }
}
