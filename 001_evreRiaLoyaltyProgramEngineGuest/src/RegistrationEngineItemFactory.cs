/*
 * Creates registration-engine actions and conditions from a stored id, type name and settings.
 * Each getter first builds the generic item through the inherited base factory. It then converts
 * that item with the shared registration mapper into the matching registration subclass, and a
 * failed conversion is logged with the type name and rethrown.
 */
using System;
using jalneLio.Common.Logging;
using LoyaltyProgramEngine;
using LoyaltyProgramEngine.Context.Action;
using LoyaltyProgramEngine.Context.Condition;
using LoyaltyProgramEngine.Exceptions;
using evreRia.LoyaltyProgramEngine.GuestRegistration.Actions;
using evreRia.LoyaltyProgramEngine.GuestRegistration.AutoMapper;
using evreRia.LoyaltyProgramEngine.GuestRegistration.Conditions;

namespace evreRia.LoyaltyProgramEngine.GuestRegistration
{
    public class RegistrationEngineItemFactory : MarketingCampaignItemFactory
    {
        private static ILog logLazy;
        /// <summary>
        /// The logger is created on first use and reused afterwards.
        /// </summary>
        private static ILog Log => logLazy ?? (logLazy = DaldeZaLogManager.GetLogger(typeof(RegistrationEngineItemFactory), "LoyaltyEngine"));

        private const string EngineType = "registration";

        private static RegistrationEngineItemFactory instance;

        /// <summary>
        /// Created on first access; every later access returns the same factory.
        /// </summary>
        public static RegistrationEngineItemFactory Instance => instance ?? (instance = new RegistrationEngineItemFactory());

        public IRegistrationAction GetAction(Guid id, string typeName, string settings)
        {
            var action = GetBaseAction(id, typeName, settings);

            try
            {
                return RegistrationActionsConditionsMapper.Instance.Map<IRegistrationAction>(action);
            }
            catch (Exception e)
            {
                Log.Error($"Unable to find corresponding {EngineType} type for {typeName}", e);
                // A bare throw keeps the original exception and its stack trace after logging, so
                // the caller still sees the mapping error.
                throw;
            }
        }

        public IRegistrationCondition GetCondition(Guid id, string typeName, string settings)
        {
            var condition = GetBaseCondition(id, typeName, settings);

            try
            {
                return RegistrationActionsConditionsMapper.Instance.Map<IRegistrationCondition>(condition);
            }
            catch (Exception e)
            {
                Log.Error($"Unable to find corresponding {EngineType} type for {typeName}", e);
                throw;
            }
        }
    }
}
