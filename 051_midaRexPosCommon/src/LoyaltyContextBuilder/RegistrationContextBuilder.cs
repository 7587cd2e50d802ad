/*
 * Builds the loyalty engine context for guest registration from the guest, its referrer if it has
 * a ReferrerId, and the organization settings. It also creates wallet and transaction operators
 * that share the caller's session and passes in the welcome bonus bindings.
 */
using NHibernate;
using jalneLio.Common;
using jalneLio.Common.Logging;
using Quarimex.Pos.Domain;
using Quarimex.Pos.Domain.BO;
using midaRex.Pos.Common.LoyaltyOperators;
using evreRia.LoyaltyProgramEngine.GuestRegistration;
using evreRia.LoyaltyProgramEngine.GuestRegistration.Actions;
using evreRia.LoyaltyProgramEngine.GuestRegistration.Conditions;
using LoyaltyProgramEngine.EngineBase.Binding;
using LoyaltyProgramEngine.Context.OperatorInterfaces;

namespace midaRex.Pos.Common.LoyaltyContextBuilder
{
    public static class RegistrationContextBuilder
    {
        private static readonly ILog Log = DaldeZaLogManager.GetLogger("RegistrationLoyaltyEngine");
        
        public static RegistrationLoyaltyContext GetContext(
            ISession session, 
            Quarimex.Pos.Domain.BO.Guest guest, 
            OrganizationSettings organizationSettings,
            bool isCheckAllConditions = false)
        {
            var engineGuest = PosToEngineConverter.ConvertGuest(session, guest);
            // guest?.ReferrerId makes a null guest or a guest without a referrer give a null
            // referrer; otherwise the referrer is loaded by id and converted.
            var referrer = guest?.ReferrerId == null ? null : PosToEngineConverter.ConvertGuest(session, Quarimex.Pos.Domain.Repositories.Guest.GetById(session, guest.ReferrerId.Value));

            var walletOperator = new QuarimexPosWalletOperator(session);
            var transactionsOperator = new QuarimexPosTransactionsOperator(session);

            // Of these bindings, only the WelcomeBonus section reaches the context.
            var bindings = PosToEngineConverter.GetRegistrationBindings(session);
            
            return new RegistrationLoyaltyContext(
                   walletOperator, 
                   transactionsOperator,
                   PosToEngineConverter.ConvertOrganization(organizationSettings),
                   bindings[Section.WelcomeBonus],
                   Log,
                   engineGuest,
                   referrer,
                   isInfoEnabled: false,
                   isCheckAllConditions: isCheckAllConditions);
        }
    }
}
