/*
 * Creates a new guest record through an NHibernate session and sets up that guest's loyalty state.
 * In order, it adds the guest, binds active default categories, and attaches user wallets for
 * active wallets of internal programs. It then asks the registration loyalty engine for category
 * changes and welcome bonuses and records them as transactions. Every write goes through the given
 * session, so the caller owns flushing and committing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Quarimex.Pos.Domain.BO;
using Quarimex.Pos.Domain.BO.Transaction;
using midaRex.Pos.Common.LoyaltyContextBuilder;
using NHibernate;
using evreRia.LoyaltyProgramEngine.GuestRegistration;
using midaRex.Pos.Converters;
using jalneLio.Common;
using jalneLio.Common.Logging;
using LoyaltyProgramEngine.Operations;
using Quarimex.Pos.Domain;
using jalneLio.Common.Enums;
using ChangeGuestCategoryOperation = LoyaltyProgramEngine.Operations.ChangeGuestCategoryOperation;

namespace midaRex.Pos.Common.GuestSave
{
	public static class GuestSaveManager
	{
		/// <summary>
		/// The logger is named after the Hibernate GuestRepository type, not this class.
		/// </summary>
		private static readonly ILog Log = DaldeZaLogManager.GetLogger(typeof(Quarimex.Pos.Dal.Hibernate.GuestRepository));

		public static Guest CreateGuestWithRegistration(ISession session, string phoneNumber, string name, string lastName, string email, 
			string comment, DateTime? birthday, Sex sex, Guid? referrerId)
		{
			// The only public entry point, and it always runs the loyalty registration step.
			return CreateGuestInternal(session, phoneNumber, name, lastName, email, comment, birthday, sex, referrerId, true);
		}
		
		private static Guest CreateGuestInternal(ISession session, string phoneNumber, string name, 
			string lastName, string email, string comment, DateTime? birthday, Sex sex, Guid? referrerId, bool register)
		{
			// Only session and name are checked; the other text fields and the birthday may be
			// null.
			if (session == null)
				throw new ArgumentNullException("session");
			if (name == null)
				throw new ArgumentNullException("name");

			var guest = new Guest
			{
				Phone = phoneNumber,
				Name = name,
				LastName = lastName,
				Email = email,
				Comment = comment,
				Birthday = birthday,
				Sex = sex,
				RegistrationSource = SourceOfChange.Manual
			};

			if (referrerId.HasValue)
			{
				// The referrer is looked up by its main-server id; if no local guest matches, the
				// new guest is saved with no referrer and no error.
				var referrerGuest = Quarimex.Pos.Domain.Repositories.Guest.TryGetByMainServerId(session, referrerId.Value);
				if (referrerGuest != null)
					guest.ReferrerId = referrerGuest.Id;
			}
			// The guest is added before any bindings, wallets or transactions that refer to it are
			// created.
			Quarimex.Pos.Domain.Repositories.Guest.Add(session, guest);

			var defaultGuestCategories =
				Quarimex.Pos.Domain.Repositories.GuestCategory.GetAll(session).Where(gc => gc.IsActive && gc.IsDefaultForNewGuests).ToArray();
			foreach (var category in defaultGuestCategories)
				Quarimex.Pos.Domain.Repositories.GuestCategoryBinding.AddBinding(session, guest, category);

			// Collects the wallets actually attached to the guest, so welcome bonuses are only
			// considered for these.
			var wallets = new List<Wallet>();

			var internalPrograms = Quarimex.Pos.Domain.Repositories.Program.GetAll(session).Where(p => p.ProgramType == ProgramType.InternalProgram);
			
			foreach (var program in internalPrograms)
			{
				var wallet = Quarimex.Pos.Domain.Repositories.Wallet.TryGetByProgram(session, program);

				// Programs with no wallet or an inactive wallet give the guest no user wallet and
				// no welcome bonus.
				if (wallet != null && wallet.IsActive)
				{
					wallets.Add(wallet);
					Quarimex.Pos.Domain.Repositories.UserWallet.GetOrCreateOrRestore(session, guest, wallet);
				}
			}

            if (register)
			{
                ProcessLoyalty(session, guest, wallets);
			}

			Log.DebugFormat("Created new guest {0}, categories {1}.", guest, defaultGuestCategories.Select(c => c.ToString()).Join(", "));

			return guest;
		}

		private static void ProcessLoyalty(ISession session, Guest guest, List<Wallet> wallets)
		{
			// Category operations are applied before welcome bonuses, and both come from one
			// engine result built from the guest's current state.
			var orgSettings = OrganizationSettingsManager.GetSettings(session);
			var context = RegistrationContextBuilder.GetContext(session, guest, orgSettings);
			var regRes = RegistrationLoyaltyEngine.Instance.GetRegistrationOperations(context);

			foreach (var operation in regRes.GuestCategoryOperations)
			{
				ProcessCategoryOperation(session, guest, operation);
			}

			// Engine bonus operations for wallets outside the attached list are ignored by the
			// loop below.
			var welcomeBonusOperationsByWallet = regRes.WelcomeBonusOperations
				.GroupBy(x => x.Wallet.Id)
				.ToDictionary(x => x.Key, x => x.ToList());

			foreach (var wallet in wallets)
			{
				List<WelcomeBonusOperation> welcomeBonusOperations;
				welcomeBonusOperationsByWallet.TryGetValue(wallet.Id, out welcomeBonusOperations);
				// A wallet with no engine operations still gets an empty list, so the program's
				// own welcome bonus can apply.
				welcomeBonusOperations = welcomeBonusOperations ?? new List<WelcomeBonusOperation>();
				ProcessWelcomeBonus(session, guest, wallet, welcomeBonusOperations);
			}
		}

		private static void ProcessWelcomeBonus(ISession session, Guest guest, Wallet wallet, IEnumerable<WelcomeBonusOperation> welcomeBonusOperations)
		{
			// Only the largest engine operation counts; the engine's operations are not summed
			// together.
			var maxSumWelcomeBonusOperation = welcomeBonusOperations.OrderByDescending(x => x.Sum).FirstOrDefault();
			var regEngineWelcomeBonus = maxSumWelcomeBonusOperation == null ? 0 : maxSumWelcomeBonusOperation.Sum;
			var posWelcomeBonus = wallet.Program.HasWelcomeBonus ? wallet.Program.WelcomeBonusSum : 0;

			// The engine and program bonuses are compared, not added. Example: engine sums 50 and
			// 100 with a program bonus of 80 give 100. If both are 0, no transaction is recorded.
			var sum = Math.Max(regEngineWelcomeBonus, posWelcomeBonus);
			if (sum > 0)
			{
				var transaction = new WelcomeBonusTransaction(guest, wallet, sum, SystemTime.NowOffset);
				Quarimex.Pos.Domain.Repositories.Transaction.Add(session, transaction);
			}
		}

		private static void ProcessCategoryOperation(ISession session, Guest createdGuest, ChangeGuestCategoryOperation operation)
		{
			// An operation may target another guest, such as an existing one, which is then loaded
			// by id; the new guest is used directly.
			var guest = operation.GuestId == createdGuest.Id ? createdGuest : Quarimex.Pos.Domain.Repositories.Guest.GetById(session, operation.GuestId);
			var guestCategory = Quarimex.Pos.Domain.Repositories.GuestCategory.GetById(session, operation.GuestCategoryId);

			Quarimex.Pos.Domain.BO.Transaction.Transaction transaction;
			switch (operation.Mode)
			{
				case ChangeGuestCategoryOperation.ChangeCategoryMode.Add:
					// When AddBinding returns false, no category transaction is recorded.
					if (!Quarimex.Pos.Domain.Repositories.GuestCategoryBinding.AddBinding(session, guest, guestCategory))
						return;
					transaction = new SetGuestCategoryTransaction(guest, operation.GuestCategoryId, null, SystemTime.NowOffset,
						PosToEngineConverter.GetCategoryTransactionDescription(guestCategory.Name, operation.GuestCategoryId),
						operation.MarketingCampaignId,
						operation.ActionId);
					break;
				case ChangeGuestCategoryOperation.ChangeCategoryMode.Delete:
					// Deleting a binding the guest lacks records nothing.
					if (!Quarimex.Pos.Domain.Repositories.GuestCategoryBinding.DeleteBindingIfExists(session, guest, guestCategory))
						return;
					transaction = new RemoveGuestCategoryTransaction(guest, operation.GuestCategoryId, null, SystemTime.NowOffset,
						PosToEngineConverter.GetCategoryTransactionDescription(guestCategory.Name, operation.GuestCategoryId),
						operation.MarketingCampaignId,
						operation.ActionId);
					break;
				default:
					// Any mode other than Add or Delete is rejected.
					throw new ArgumentOutOfRangeException();
			}
			transaction.Guest = guest;
			
			Quarimex.Pos.Domain.Repositories.Transaction.Add(session, transaction);
		}
	}
}
