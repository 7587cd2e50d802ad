/*
 * Turns a pay request into unconfirmed payment or hold transactions for user wallets and
 * certificates, added through the NHibernate session. PayFromBalances groups the loyalty engine's
 * balance payment operations by balance and matches each requested wallet payment to one balance.
 * Without a hold campaign it spends across that balance's operations in order; with one it places
 * a single hold. PayFromBalance caps the sum, spreads it over order items and hands it to
 * PayFromUserWallet or PayFromCertificate by balance source. A repeated request for a wallet that
 * already has transactions is logged and skipped, or rejected when a hold is involved.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Brarovo.Framework.Common;
using Quarimex.Pos.Contracts.Data;
using Quarimex.Pos.Domain;
using Quarimex.Pos.Domain.BO;
using Quarimex.Pos.Domain.BO.Transaction;
using jalneLio.Service.Contracts.Front.Exceptions;
using jalneLio.Common.Logging;
using Quarimex.Pos.Domain.BO.Certificate;
using LoyaltyProgramEngine.Actions.Payment;
using LoyaltyProgramEngine.Context;
using LoyaltyProgramEngine.WalletOperations;
using NHibernate;
using jalneLio.Common.Enums;
using LoyaltyProgramEngine;
using jalneLio.Common;

namespace midaRex.Pos.Common
{
	/// <summary>
	/// Класс с методами для операций, связанных с проведением оплаты
	/// </summary>
	public static class PaymentHelper
	{
		private static readonly ILog Log = DaldeZaLogManager.GetLogger(typeof(PaymentHelper));

		/// <summary>
		/// Оплачиваем сумму с баланса
		/// </summary>
		internal static void PayFromBalances(
			ISession session,
			PayRequest request,
			PosOrder order,
			IEnumerable<IPaymentFromBalanceInfo> payments)
		{
			if (session == null) throw new ArgumentNullException("session");
			// payments is enumerated here and again by GroupBy below; an empty sequence fails
			// before any transaction is created.
			if (!payments.Any()) throw new InvalidOperationException("Loyalty result contains no payment from balance operations.");

			IList<IPayFromBalanceTransaction> alreadyCreatedPayFromBalanceTransactions = new List<IPayFromBalanceTransaction>();

			// Existing transactions are looked up only for orders bound to a guest or certificate;
			// otherwise the list stays empty and no repeat detection happens.
			if (order.GuestId != null || order.CertificateId != null)
			{
				Guest guest = null;
				if (order.GuestId != null)
				{
					guest = Repositories.Guest.GetById(session, order.GuestId.Value);
				}

				// guest stays null when the order carries only a certificate.
				alreadyCreatedPayFromBalanceTransactions = Repositories.Transaction.GetNotResetPayFromBalanceOrHoldMoneyTransactions(session, guest, order.CertificateId, order.Id);
			}

			// Each group keeps the operations in their incoming order, which sets the order in
			// which they are spent below.
			var balancePayments = payments.GroupBy(p => p.BalanceInfo)
										  .ToDictionary(g => g.Key, g => g.ToArray());

			// The ';'-separated list is parsed into Guids, so "a;b" gives two ids; a null property
			// leaves holdCampaignsIds null and disables hold mode.
			var holdCampaignsIds = order.AppliedHoldMarketingCampaigns?.Split(';').Select(Guid.Parse).ToArray();

			foreach (var requestedPayment in request.Payments)
			{
				var payFromWalletSum = requestedPayment.Sum;

				// SingleOrDefault throws if two balances share the requested wallet id; no match
				// is rejected on the next line.
				var requestedBalance = balancePayments.Keys.SingleOrDefault(blnc => blnc.Wallet.Id == requestedPayment.WalletId);
				if (requestedBalance == null) throw new InvalidOperationException($"Loyalty result contains no payment from wallet {requestedPayment.WalletId} operations.");

				var balanceOperations = balancePayments[requestedBalance];
				var usingHold = false;

				List<IPaymentFromBalanceInfo> walletHoldOperations = null;
				// Hold mode is chosen per wallet, only when at least one of its operations belongs
				// to a hold campaign.
				if (!holdCampaignsIds.IsNullOrEmpty())
				{
					walletHoldOperations = balanceOperations.Where(o => o.MarketingCampaignId.In(holdCampaignsIds)).ToList();
					usingHold = walletHoldOperations.Any();
				}

				var alreadyCreatedWalletTransactions = alreadyCreatedPayFromBalanceTransactions.Where(t => t.Wallet.Id == requestedPayment.WalletId).ToList();
				// A wallet that already has non-reset transactions for this order is never charged
				// again.
				if (!alreadyCreatedWalletTransactions.IsNullOrEmpty())
				{
					// Repeating is an error if either the new or an existing payment is a hold; a
					// plain repeat is only logged and skipped.
					if (usingHold || alreadyCreatedWalletTransactions.Any(t => t is HoldMoneyTransactionUnconfirmed))
					{
						throw new InvalidOperationException("Can not pay twice from wallet using hold.");
					}

					Log.WarnFormat(
						"Unexpected behaviour: trying pay from wallet {0}, when the transaction(s) {1}, connected with the same wallet, already exist(s).",
						requestedPayment.WalletId, string.Join(";", alreadyCreatedWalletTransactions));

					continue;
				}

				if (!usingHold)
				{
					// Operations are spent in turn until the sum is covered: requesting 500
					// against limits of 300 and 400 pays 300, then 200, then stops.
					foreach (var payment in balanceOperations)
					{
						var paidSum = PayFromBalance(session, order, request.TransactionId, payment, payFromWalletSum, requestedBalance.Wallet.ProgramType, false);

						payFromWalletSum -= paidSum;

						if (payFromWalletSum == 0)
						{
							break;
						}
					}
				}
				else
				{
					// A hold is not capped by the operation limit, so it is bounded by the order
					// total here instead.
					if (payFromWalletSum > order.SumAfterDiscount)
					{
						throw new InvalidOperationException(
							$"Can not apply hold operation because requested sum ({payFromWalletSum}) higher than order sum ({order.SumAfterDiscount}) " +
							$"walletId={requestedPayment.WalletId}, orderId={order.Id}.");
					}

					var paidSum = PayFromBalance(session, order, request.TransactionId, walletHoldOperations[0], payFromWalletSum, requestedBalance.Wallet.ProgramType, true);

					payFromWalletSum -= paidSum;

					// For holds PayFromBalance returns the full requested sum, so the remainder is
					// zero and the loop moves on.
					if (payFromWalletSum == 0)
					{
						continue;
					}
				}

				// Reached after the non-hold path when the operation limits together fall short,
				// e.g. 500 requested against limits 300 and 100 leaves 100.
				if (payFromWalletSum > 0) throw new InvalidOperationException(
					$"Failed to fulfill payment from wallet {requestedPayment.WalletId}, {payFromWalletSum} left after all payments.");
			}
		}
		
		/// <summary>
		/// Оплачиваем сумму с описанного баланса (бонусного и/или денежного).
		/// </summary>
		/// <returns>Фактически потраченная на операцию сумма (сумма с которой можно оплатить дальше).</returns>
		private static decimal PayFromBalance(
			ISession session,
			PosOrder order,
			Guid transactionId,
			IPaymentFromBalanceInfo payment,
			decimal requestedPaySum,
			LoyaltyProgramEngine.Context.ProgramType programType,
			bool isHold)
		{
			// Holds take the requested sum as is; other payments are capped by the operation's
			// limit, e.g. 500 requested with limit 300 pays 300.
			decimal paySum = isHold ? requestedPaySum : Math.Min(requestedPaySum, payment.PaymentLimit.Sum);

			int? count = null;
			if (payment.PaymentLimit.IsInteger)
			{
				var paymentImpl = new MostExpensiveDistributeIntegerPaymentStrategy();

				// The item count is computed from the requested sum, not the capped one, then
				// capped by the limit count unless holding.
				var payCount = paymentImpl.GetAmountByPaySum(payment.PaymentLimit.MaskItems, requestedPaySum);
				count = isHold ? payCount : Math.Min(payment.PaymentLimit.Count, payCount);
			}

			// The wallet is reloaded through the session to check its current active flag rather
			// than the engine's copy.
			var wallet = Repositories.Wallet.GetById(session, payment.BalanceInfo.Wallet.Id);
			if (!wallet.IsActive)
			{
				throw new JalneLioException($"Can't use wallet ({wallet}) because it is not active.)", Resources.UserWalletIsNotActive);
			}

			var balanceInfo = payment.BalanceInfo;
			// Offline payments skip the balance sufficiency check, like payments explicitly
			// allowed to go negative.
			var allowMinus = payment.AllowMinusBalance || payment.IsOffline;

            // The multiplier scales only the user wallet debit, not the item distribution or the
            // returned sum.
            int multipliplier = 1;
		    if (programType == LoyaltyProgramEngine.Context.ProgramType.Bonus)
		    {
		        // With a bonus program, exchange rate 10 and the rate enabled, paying 100 debits
		        // 1000 from the user wallet.
		        if (payment.ExchangeRate > 1 && wallet.Program.IsExchangeRateEnabled)
		        {
		            multipliplier = payment.ExchangeRate;
		        }

                //Оплата бонусами, выбираем товары и распределяем на них сумму
                var remainlToPay = paySum;
                // The sum is spread over the mask items in order, each taking at most its still
                // unpaid part: 150 over items with 100 and 80 unpaid gives 100 and 50.
                foreach (var paidItem in payment.PaymentLimit.MaskItems)
                {
                    if (remainlToPay == decimal.Zero) break;

                    // Single throws if a mask item has no matching order item.
                    var item = order.Items.Single(i => paidItem.SourceItemId == i.Id);

                    var toPayItem = Math.Min(remainlToPay, (item.SumAfterAllDiscounts - item.SumPaidByBonuses));
                    remainlToPay -= toPayItem;

                    item.SumPaidByBonuses += toPayItem;

                }
                // If the items absorb less than paySum, the rest is left unassigned but paySum is
                // still charged and returned.
                Repositories.Order.Update(order);
            }
		    else if (programType == LoyaltyProgramEngine.Context.ProgramType.Cash)
		    {
                //Оплата денежным счетом, выбираем товары и распределяем на них сумму
                var remainlToPay = paySum;
                foreach (var paidItem in payment.PaymentLimit.MaskItems)
                {
                    if (remainlToPay == decimal.Zero) break;

                    var item = order.Items.Single(i => paidItem.SourceItemId == i.Id);

                    // Same distribution as the bonus branch, tracked in SumPaidByMoneyWallet;
                    // other program types distribute nothing.
                    var toPayItem = Math.Min(remainlToPay, (item.SumAfterAllDiscounts - item.SumPaidByMoneyWallet));
                    remainlToPay -= toPayItem;

                    item.SumPaidByMoneyWallet += toPayItem;

                }
                Repositories.Order.Update(order);
		    }

			switch (balanceInfo.BalanceSourceType)
			{
				case BalanceSourceType.WalletPayment:
					PayFromUserWallet(session, balanceInfo.Id, paySum * multipliplier, order, transactionId, payment.MarketingCampaignId, allowMinus, count, payment.IsOffline, payment.SendCustomSms, payment.SendCustomPush, payment.PushEndpointId, isHold);
					break;
				case BalanceSourceType.SingleCertificate:
					// Certificates are debited paySum without the exchange-rate multiplier.
					PayFromCertificate(session, balanceInfo.Id, paySum, order, wallet, transactionId, payment.MarketingCampaignId, payment.IsOffline);
					break;
				default:
					throw new ArgumentOutOfRangeException("BalanceSourceType");
			}

			return paySum;
		}

		/// <summary>
		/// Only the deleted flag blocks a user wallet here.
		/// </summary>
		private static void CheckUserWallet(UserWallet uw)
		{
			if (uw.IsDeleted)
			{
				throw new JalneLioException($"Can't use userWallet={uw.Id}, because it is deleted.", Resources.UserWalletIsDeleted);
			}
		}

		private static void CheckCertificate(Certificate certificate)
		{
			// A usable certificate passes at once; otherwise the first failing check in this order
			// picks the error, and if none fails the method returns silently.
			if (certificate.CanBeUsed)
			{
				return;
			}

			if (!certificate.IsActivated)
			{
				throw new JalneLioException($"Can't use certificate ({certificate}), because it is not active.", Resources.CertificateIsNotActivated);
			}

			if (certificate.IsBlocked)
			{
				throw new JalneLioException($"Can't use certificate ({certificate}), because it is blocked.", Resources.CertificateIsBlocked);
			}

			if (certificate.IsExpired)
			{
				throw new JalneLioException($"Can't use certificate ({certificate}), because it is expired.", Resources.CertificateIsExpired);
			}

			if (certificate.IsDeleted)
			{
				throw new JalneLioException($"Can't use certificate ({certificate}), because it is deleted.", Resources.CertificateIsDeleted);
			}
		}

		private static void PayFromUserWallet(
			ISession session,
			Guid userWalletId,
			decimal paymentSum,
			PosOrder order,
			Guid? externalTransactionId,
			Guid marketingCampaignId,
			bool allowNegative,
			int? count,
			bool isOffline,
			bool sendCustomSms,
			bool sendCustomPush,
			Guid? pushEndpointId,
			bool isHold)
		{
			var dateUtc = SystemTime.NowOffset;
			var userWallet = Repositories.UserWallet.GetById(session, userWalletId);
			CheckUserWallet(userWallet);

			// A count must be present exactly when the wallet's program is Bonus; this domain
			// ProgramType is a different enum from the engine's.
			var isIntegerProgram = userWallet.Wallet.Program.ProgramType == Quarimex.Pos.Domain.BO.ProgramType.Bonus;
			if (isIntegerProgram != (count != null))
			{
				throw new ArgumentException($"Trying to pay sum {paymentSum} with integer count {count}, while program type {userWallet.Wallet.Program.ProgramType} for wallet ({userWalletId}) does not allow this.");
			}

			var accurateBalance = Repositories.UserWallet.GetAccurateBalance(session, userWallet);
			// Integer programs compare the balance with the item count, others with the sum; a
			// shortfall is tolerated for holds.
			if (!allowNegative)
			{
				if (isIntegerProgram && accurateBalance < count.Value ||
					!isIntegerProgram && accurateBalance < paymentSum)
				{
					if (!isHold)
					{
						throw new JalneLioException(
							$"Not enough money in user wallet {userWalletId} to pay: userWallet.Balance={accurateBalance}, walletIsInteger={isIntegerProgram}, to pay={(isIntegerProgram ? count.Value : paymentSum)}.",
							Resources.NotEnoughMoneyOnUserWalletBalance);
					}
				}
			}

			PayFromBalanceTransactionUnconfirmed transaction;

			if (!isHold)
			{
				// The negative amount records a debit, together with the balance seen before it.
				transaction = new PayFromBalanceTransactionUnconfirmed(order.Id, userWallet.Guest, null, userWallet.Wallet, -paymentSum, accurateBalance, dateUtc)
				{
					ExternalTransactionId = externalTransactionId,
					MarketingCampaignId = marketingCampaignId,
					SendCustomSms = sendCustomSms,
					SendCustomPush = sendCustomPush,
					PushEndpointId = pushEndpointId
				};
				if (isOffline)
				{
					transaction.Description = Resources.OverdraftPayment;
				}

				if (count != null)
				{
					// The count is stored negated to match the debit sign.
					transaction.Count = -count.Value;
				}

				Repositories.Transaction.Add(session, transaction);
				
				return;
			}

			// A hold records no balance, description or SMS/push settings, unlike a payment.
			var holdTransaction = new HoldMoneyTransactionUnconfirmed(order.Id, userWallet.Guest, userWallet.Wallet, -paymentSum, dateUtc)
			{
				ExternalTransactionId = externalTransactionId,
				MarketingCampaignId = marketingCampaignId,
			};

			if (count != null)
			{
				holdTransaction.Count = -count.Value;
			}

			Repositories.Transaction.Add(session, holdTransaction);
		}

		private static PayFromBalanceTransactionUnconfirmed PayFromCertificate(
			ISession session,
			Guid certificateId,
			decimal paymentSum,
			PosOrder order,
			Wallet wallet,
			Guid? externalTransactionId,
			Guid marketingCampaignId,
			bool isOffline)
		{
			var date = SystemTime.NowOffset;
			var certificate = Repositories.Certificate.GetById(session, certificateId);
			CheckCertificate(certificate);
			
			if (order.GuestId != null)
			{
				// A certificate bound only by MainServerGuestId has a null GuestId, so it fails
				// the comparison against any order guest.
				if (certificate.GuestId != null || certificate.MainServerGuestId != null)
				{
					if (order.GuestId != certificate.GuestId)
					{
						throw new JalneLioException($"Certificate ({certificate}) belongs to guest ({certificate.GuestIdForLog}). Order is binded to guest ({order.GuestId}).", string.Format(Resources.CertificateBelongsToGuestDiffferentFromOrder, certificate.Number));
					}
				}
			}

			var holdSum = Repositories.Transaction.GetNotSentCertificateTransactionsSum(session, certificate);
			// The available balance adds the sum of not yet sent certificate transactions to the
			// stored balance.
			var accurateBalance = certificate.Balance + holdSum;
			if (accurateBalance < paymentSum)
			{
				throw new JalneLioException($"Not enough money on certificate balance {certificateId} to pay: balance={accurateBalance}, to pay={paymentSum}.", Resources.NotEnoughMoneyOnCertificateBalance);
			}

			// The guest is loaded only for guest-bound orders; otherwise the transaction is
			// recorded without one.
			var guest = order.GuestId == null ? null : Repositories.Guest.GetById(session, order.GuestId.Value);

			var transaction = new PayFromBalanceTransactionUnconfirmed(order.Id, guest, certificateId, wallet, -paymentSum, accurateBalance, date)
			{
				ExternalTransactionId = externalTransactionId,
				MarketingCampaignId = marketingCampaignId,
			};

			if (isOffline)
			{
				transaction.Description = Resources.OverdraftPayment;
			}

			Repositories.Transaction.Add(session, transaction);

			return transaction;
		}
	}
}
