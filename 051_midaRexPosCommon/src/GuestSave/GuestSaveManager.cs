/*
 * Creates a POS guest in the caller's NHibernate session and enrolls it in loyalty. The public
 * method always asks for registration. The internal method validates the input, builds and adds
 * the Guest, links a known referrer, binds active default categories and links active
 * bonus-program wallets. ProcessLoyalty then asks the registration engine for operations and turns
 * them into category bindings with transactions, plus welcome-bonus transactions. Nothing is
 * committed or flushed here; all writes go through the session passed in.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Quarimex.Pos.Dal.Hibernate;
using Quarimex.Pos.Domain;
using Quarimex.Pos.Domain.BO;
using evreRia.LoyaltyProgramEngine.GuestRegistration;
using midaRex.Pos.Common.LoyaltyContextBuilder;
using jalneLio.Common;
using jalneLio.Common.Domain.BO.DB;
using jalneLio.Common.Enums;
using jalneLio.Common.Logging;
using LoyaltyProgramEngine.Operations;
using NHibernate;

namespace midaRex.Pos.Common.GuestSave
{
    public static class GuestSaveManager
    {
        /// <summary>
        /// Always registers the guest with loyalty. The consent default is the enum's zero value,
        /// not null, and an absent consent ends up as that zero value either way.
        /// </summary>
        [DebuggerLoggingHidden]
        public static Guest CreateGuestWithRegistration(ISession session, string phoneNumber, string name, string lastName,
            string email, string comment, DateTime? birthday, Sex sex, Guid? referrerId,
            Guid? terminalGroupId, PersonalDataConsentStatus? personalDataConsent = default(PersonalDataConsentStatus))
        {
            return CreateGuestInternal(session, phoneNumber, name, lastName, email, comment, birthday, sex, referrerId, true, terminalGroupId, personalDataConsent);
        }

        #region Private methods
        private static Guest CreateGuestInternal(ISession session, string phoneNumber, string name, string lastName,
            string email, string comment, DateTime? birthday, Sex sex, Guid? referrerId,
            bool register, Guid? terminalGroupId, PersonalDataConsentStatus? personalDataConsent)
        {
            // Only session and name are required; phone, email and the other fields may be null.
            if (session == null)
            {
                throw new ArgumentNullException("session");
            }
            if (name == null)
            {
                throw new ArgumentNullException("name");
            }

            // The terminal id comes from the ambient POS context rather than from the caller, and
            // the registration source is always Pos.
            var newGuest = new Guest
            {
                Phone = phoneNumber,
                Name = name,
                LastName = lastName,
                Email = email,
                Comment = comment,
                Birthday = birthday,
                Sex = sex,
                RegistrationSource = SourceOfChange.Pos,
                TerminalId = PosAmbientContext.TerminalId,
                ConsentStatus = personalDataConsent.GetValueOrDefault()
            };
            
            // referrerId is a main-server id. When no local guest matches it, the guest is created
            // without a referrer and no error is raised.
            if (referrerId.HasValue)
            {
                Guest referrer = Repositories.Guest.TryGetByMainServerId(session, referrerId.Value);
                if (referrer != null)
                {
                    newGuest.ReferrerId = referrer.Id;
                }
            }
            // The guest is added before the category bindings and wallet links, which refer to it.
            Repositories.Guest.Add(session, newGuest);

            // The query is materialized so that the same categories are both bound here and listed
            // in the log at the end.
            GuestCategory[] defaultForNewBuyersCategories = Repositories.GuestCategory.GetAll(session).Where(gc => gc.IsActive && gc.IsDefaultForNewGuests).ToArray();
            foreach (GuestCategory defaultForNewBuyersCategory in defaultForNewBuyersCategories)
            {
                Repositories.GuestCategoryBinding.AddBinding(session, newGuest, defaultForNewBuyersCategory);
            }

            var wallets = new List<Wallet>();

            // Only bonus programs get wallet links. Each active wallet is linked to the guest and
            // also collected for welcome bonuses.
            var loyaltyPrograms = Repositories.Program.GetAll(session).Where(p => p.ProgramType == ProgramType.Bonus);
            foreach (Program program in loyaltyPrograms)
            {
                Wallet wallet = Repositories.Wallet.TryGetByProgram(session, program);
                // TryGetByProgram may return null; a program without a wallet is skipped and gets
                // no wallet link.
                if (wallet != null && wallet.IsActive)
                {
                    wallets.Add(wallet);
                    Repositories.UserWallet.GetOrCreateOrRestore(session, newGuest, wallet);
                }
            }

            // Loyalty processing comes last, after the guest, its default categories and its
            // wallet links have been added to the session.
            if (register)
            {
                ProcessLoyalty(session, newGuest, wallets, terminalGroupId);
            }

            Log.DebugFormat("Created new guest {0}, categories {1}.", newGuest, defaultForNewBuyersCategories.Select(c => c.ToString()).Join(", "));
            return newGuest;
        }

        /// <summary>
        /// Asks the registration engine for operations on the new guest. Category changes are
        /// applied first, then at most one welcome bonus for each collected wallet.
        /// </summary>
        private static void ProcessLoyalty(ISession session, Guest guest, List<Wallet> wallets, Guid? terminalGroupId)
        {
            OrganizationSettings organizationSettings = OrganizationSettingsManager.GetSettings(session);
            RegistrationLoyaltyContext registrationLoyaltyContext = RegistrationContextBuilder.GetContext(session, guest, organizationSettings, false);
            RegistrationLoyaltyResult registrationResult = RegistrationLoyaltyEngine.Instance.GetRegistrationOperations(registrationLoyaltyContext);

            foreach (ChangeGuestCategoryOperation categoryOperation in registrationResult.GuestCategoryOperations)
            {
                ProcessCategoryOperation(session, guest, categoryOperation, terminalGroupId);
            }

            // Operations are grouped by wallet id. A wallet with no operations gets an empty list
            // and so no bonus. Operations for wallets that were not collected above are ignored.
            Dictionary<Guid, List<WelcomeBonusOperation>> welcomeOperationsByLoyaltyId = registrationResult.WelcomeBonusOperations.GroupBy(x => x.Wallet.Id)
                                                                                                                 .ToDictionary(x => x.Key, x => x.ToList());
            foreach (var wallet in wallets)
            {
                List<WelcomeBonusOperation> loyaltyWelcomeBonusOperations;
                welcomeOperationsByLoyaltyId.TryGetValue(wallet.Id, out loyaltyWelcomeBonusOperations);
                loyaltyWelcomeBonusOperations = loyaltyWelcomeBonusOperations ?? new List<WelcomeBonusOperation>();

                ProcessWelcomeBonus(session, guest, wallet, loyaltyWelcomeBonusOperations, terminalGroupId);
            }
        }

        private static void ProcessWelcomeBonus(ISession session, Guest guest, Wallet wallet, IEnumerable<WelcomeBonusOperation> welcomeBonusOperations, Guid? terminalGroupId)
        {
            // Only the largest operation counts, not the total: sums of 100 and 50 give 100. No
            // operations give 0, and a sum of 0 or less writes no transaction.
            decimal welcomeBonusSum = welcomeBonusOperations.OrderByDescending(x => x.Sum).FirstOrDefault()?.Sum 
                                      ??decimal.Zero;

            if (welcomeBonusSum > 0)
            {
                var tx = new Quarimex.Pos.Domain.BO.Transaction.WelcomeBonusTransaction(guest, wallet, welcomeBonusSum, SystemTime.NowOffset, terminalGroupId);
                Repositories.Transaction.Add(session, tx);                
            }
        }

        private static void ProcessCategoryOperation(ISession session, Guest createdGuest, ChangeGuestCategoryOperation operation, Guid? terminalGroupId)
        {
            // An operation may target a guest other than the one just created; that guest is
            // loaded by id.
            Guest guest = operation.GuestId == createdGuest.Id ? createdGuest : Repositories.Guest.GetById(session, operation.GuestId);            
            var category = Repositories.GuestCategory.GetById(session, operation.GuestCategoryId);

            Quarimex.Pos.Domain.BO.Transaction.Transaction categoryTransaction;
            switch (operation.Mode)
            {
                case ChangeGuestCategoryOperation.ChangeCategoryMode.Add:
                    // When the binding is not added, no transaction is written.
                    if (!Repositories.GuestCategoryBinding.AddBinding(session, guest, category))
                    {
                        return;
                    }

                    categoryTransaction = new Quarimex.Pos.Domain.BO.Transaction.SetGuestCategoryTransaction(guest, operation.GuestCategoryId, null, SystemTime.NowOffset,
                                                                                                PosToEngineConverter.GetCategoryTransactionDescription(category.Name, operation.GuestCategoryId),
                                                                                                operation.MarketingCampaignId, operation.ActionId, terminalGroupId);
                    break;
                case ChangeGuestCategoryOperation.ChangeCategoryMode.Remove:
                    // Likewise for removal: no transaction is written unless a binding was
                    // deleted.
                    if (!Repositories.GuestCategoryBinding.DeleteBindingIfExists(session, guest, category))
                    {
                        return;
                    }

                    categoryTransaction = new Quarimex.Pos.Domain.BO.Transaction.RemoveGuestCategoryTransaction(guest, operation.GuestCategoryId, null, SystemTime.NowOffset,
                                                                                                   PosToEngineConverter.GetCategoryTransactionDescription(category.Name, operation.GuestCategoryId),
                                                                                                   operation.MarketingCampaignId, operation.ActionId, terminalGroupId);
                    break;
                default:
                    // Any other mode throws, and the writes already made in this call stay in the
                    // session.
                    throw new ArgumentOutOfRangeException();
            }
            // Set again after construction, to the guest resolved above, before the transaction is
            // stored.
            categoryTransaction.Guest = guest;
            Repositories.Transaction.Add(session, categoryTransaction);            
        }

        /// <summary>
        /// The logger is obtained for GuestRepository, not for this class.
        /// </summary>
        private static readonly ILog Log = DaldeZaLogManager.GetLogger(typeof(GuestRepository));
        #endregion
    }
}
