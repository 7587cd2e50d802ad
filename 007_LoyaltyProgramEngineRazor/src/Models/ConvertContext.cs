/*
 * Maps loyalty-engine context objects to their Razor-side Data counterparts, keeping one
 * dictionary per kind of object so a converted object can be found again from its source. Each
 * kind has a Register method that records a source/Data pair and refuses a second registration of
 * the same key. Most kinds also have a ConvertOrGetConverted method that returns the registered
 * counterpart or else builds a new Data object, passing this context in. ConvertOrGetConverted
 * does not store what it builds, so a later lookup finds that object only once Register has been
 * called for it. NullSafe variants turn a null source into a null result, and order items are only
 * looked up by Id, never built here.
 */
using System;
using System.Collections.Generic;
using jalneLio.Common.Exceptions;
using JetBrains.Annotations;
using LoyaltyProgramEngine.Context;
using Brarovo.Framework.Common.Currency;

namespace LoyaltyProgramEngine.Razor.Models
{
	public sealed class ConvertContext {

		/// <summary>
		/// The currency is kept only to pass to new Data.UserWallet objects; no other conversion
		/// uses it, and it is not checked for null.
		/// </summary>
		public ConvertContext(ICurrency currency) {
			this.currency = currency;
		}

		#region Organization

		/// <summary>
		/// Both arguments are required and throw ArgumentNullException when null. A second
		/// registration of the same organization, as judged by the key type's equality, throws
		/// CommonInvalidOperationException and leaves the first pair in place.
		/// </summary>
		public void Register([NotNull] ILoyaltyOrganization organization, [NotNull] Data.Organization razorOrganization) {
			if(organization == null) {
				throw new ArgumentNullException(nameof(organization));
			}
			if(razorOrganization == null) {
				throw new ArgumentNullException(nameof(razorOrganization));
			}
			if(contextOrganizationToRazorOrganization.ContainsKey(organization)) {
				throw new CommonInvalidOperationException("Organization has already been registered.");
			}
			contextOrganizationToRazorOrganization.Add(organization, razorOrganization);
		}

		/// <summary>
		/// Returns the registered counterpart if there is one; otherwise builds a new
		/// Data.Organization from this context and the source object.
		/// </summary>
		public Data.Organization ConvertOrGetConverted([NotNull] ILoyaltyOrganization organization) {
			if(organization == null) throw new ArgumentNullException(nameof(organization));

			Data.Organization razorOrganization;
			if(contextOrganizationToRazorOrganization.TryGetValue(organization, out razorOrganization))
				return razorOrganization;

			// The new object is returned without being added to the map, so calling again before
			// Register yields a different instance.
			razorOrganization = new Data.Organization(this, organization);
			return razorOrganization;
		}

		#endregion

		#region WalletInfo

		/// <summary>
		/// Same rules as the organization overload: a null argument throws ArgumentNullException,
		/// and a repeated wallet key throws CommonInvalidOperationException.
		/// </summary>
		public void Register([NotNull] WalletInfo walletInfo, [NotNull] Data.Wallet razorWallet) {
			if(walletInfo == null) {
				throw new ArgumentNullException(nameof(walletInfo));
			}
			if(razorWallet == null) {
				throw new ArgumentNullException(nameof(razorWallet));
			}
			if(contextWalletInfoToRazorWalletInfo.ContainsKey(walletInfo)) {
				throw new CommonInvalidOperationException("Wallet has already been registered.");
			}
			contextWalletInfoToRazorWalletInfo.Add(walletInfo, razorWallet);
		}

		public Data.Wallet ConvertOrGetConverted([NotNull] WalletInfo walletInfo) {
			if(walletInfo == null) throw new ArgumentNullException(nameof(walletInfo));

			Data.Wallet razorWallet;
			if(contextWalletInfoToRazorWalletInfo.TryGetValue(walletInfo, out razorWallet))
				return razorWallet;

			// Not cached here; repeated calls build new wallets until one is registered for this
			// key.
			razorWallet = new Data.Wallet(this, walletInfo);
			return razorWallet;
		}

        /// <summary>
        /// Lets callers pass an optional wallet: null gives null instead of the
        /// ArgumentNullException that ConvertOrGetConverted would throw.
        /// </summary>
        public Data.Wallet NullSafeConvertOrGetConverted(WalletInfo walletInfo)
        {
            if (walletInfo != null) return ConvertOrGetConverted(walletInfo);
            return null; 
        }

		#endregion

		#region IPaymentBalanceInfo

		public void Register([NotNull] IPaymentBalanceInfo balanceInfo, [NotNull] Data.UserWallet razorUserWalletInfo) {
			if(balanceInfo == null) {
				throw new ArgumentNullException(nameof(balanceInfo));
			}
			if(razorUserWalletInfo == null) {
				throw new ArgumentNullException(nameof(razorUserWalletInfo));
			}
			if(contextUserWalletInfoToRazorUserWallet.ContainsKey(balanceInfo)) {
				throw new CommonInvalidOperationException("UserWalletInfo has already been registered.");
			}
			contextUserWalletInfoToRazorUserWallet.Add(balanceInfo, razorUserWalletInfo);
		}

		/// <summary>
		/// Of all the conversions, only this one uses the stored currency, so user wallets are
		/// built with the currency given to the context constructor.
		/// </summary>
		public Data.UserWallet ConvertOrGetConverted([NotNull] IPaymentBalanceInfo balanceInfo) {
			if(balanceInfo == null) throw new ArgumentNullException(nameof(balanceInfo));

			Data.UserWallet razorUserWallet;
			if(contextUserWalletInfoToRazorUserWallet.TryGetValue(balanceInfo, out razorUserWallet))
				return razorUserWallet;

			razorUserWallet = new Data.UserWallet(this, balanceInfo, currency);
			return razorUserWallet;
		}

		#endregion

		#region Guest

		/// <summary>
		/// A guest can be registered once; a repeat throws CommonInvalidOperationException.
		/// </summary>
		public void Register([NotNull] Guest guest, [NotNull] Data.Guest razorGuest) {
			if(guest == null) {
				throw new ArgumentNullException(nameof(guest));
			}
			if(razorGuest == null) {
				throw new ArgumentNullException(nameof(razorGuest));
			}
			if(contextGuestToRazorGuest.ContainsKey(guest)) {
				throw new CommonInvalidOperationException("Guest has already been registered.");
			}
			contextGuestToRazorGuest.Add(guest, razorGuest);
		}

		/// <summary>
		/// Both collections may be null and are used only when a new Data.Guest has to be built. If
		/// the guest is already registered, they are ignored and the registered object is returned
		/// as is.
		/// </summary>
		public Data.Guest ConvertOrGetConverted([NotNull] Guest guest, [CanBeNull] ICollection<MagnetCard> magnetCards, [CanBeNull] ICollection<IPaymentBalanceInfo> balanceInfos) {
			if(guest == null) throw new ArgumentNullException(nameof(guest));

			Data.Guest razorGuest;
			if(contextGuestToRazorGuest.TryGetValue(guest, out razorGuest))
				return razorGuest;

			// The constructor takes the balances before the cards, the reverse of this method's
			// parameter order.
			razorGuest = new Data.Guest(this, guest, balanceInfos, magnetCards);
			return razorGuest;
		}

        /// <summary>
        /// A null guest returns null; the collections are passed through unchanged otherwise.
        /// </summary>
        public Data.Guest NullSafeConvertOrGetConverted([CanBeNull] Guest guest, [CanBeNull] ICollection<MagnetCard> magnetCards, [CanBeNull] ICollection<IPaymentBalanceInfo> balanceInfos)
        {
            if (guest != null) return ConvertOrGetConverted(guest, magnetCards, balanceInfos);
            return null; 
        }

		#endregion

		#region Certificate

		/// <summary>
		/// Same null and duplicate rules as the other Register overloads, keyed by the certificate.
		/// </summary>
		public void Register([NotNull] Certificate certificate, [NotNull] Data.Certificate razorCertificate) {
			if(certificate == null) {
				throw new ArgumentNullException(nameof(certificate));
			}
			if(razorCertificate == null) {
				throw new ArgumentNullException(nameof(razorCertificate));
			}
			if(contextCertificateToRazorCertificate.ContainsKey(certificate)) {
				throw new CommonInvalidOperationException("Certificate has already been registered.");
			}
			contextCertificateToRazorCertificate.Add(certificate, razorCertificate);
		}

		public Data.Certificate ConvertOrGetConverted([NotNull] Certificate certificate)
        {
			if(certificate == null) throw new ArgumentNullException(nameof(certificate));

			Data.Certificate razorCertificate;
			if(contextCertificateToRazorCertificate.TryGetValue(certificate, out razorCertificate))
				return razorCertificate;

			// Built fresh on each call until the certificate is registered.
			razorCertificate = new Data.Certificate(this, certificate);
			return razorCertificate;
		}

        /// <summary>
        /// Null in, null out; otherwise the same as ConvertOrGetConverted.
        /// </summary>
        public Data.Certificate NullSafeConvertOrGetConverted([CanBeNull] Certificate certificate)
        {
            if (certificate != null) return ConvertOrGetConverted(certificate);

            return null;
        }

        #endregion

        #region GuestCategory

        /// <summary>
        /// A guest category can be registered once; a repeat throws
        /// CommonInvalidOperationException.
        /// </summary>
        public void Register([NotNull] GuestCategory guestCategory, [NotNull] Data.GuestCategory razorGuestCategory)
        {
			if(guestCategory == null) {
				throw new ArgumentNullException(nameof(guestCategory));
			}
			if(razorGuestCategory == null) {
				throw new ArgumentNullException(nameof(razorGuestCategory));
			}
			if(contextGuestCategoryToRazorGuestCategory.ContainsKey(guestCategory)) {
				throw new CommonInvalidOperationException("GuestCategory has already been registered.");
			}
			contextGuestCategoryToRazorGuestCategory.Add(guestCategory, razorGuestCategory);
		}

		public Data.GuestCategory ConvertOrGetConverted([NotNull] GuestCategory guestCategory)
        {
			if(guestCategory == null) throw new ArgumentNullException(nameof(guestCategory));

			Data.GuestCategory razorGuestCategory;
			if(contextGuestCategoryToRazorGuestCategory.TryGetValue(guestCategory, out razorGuestCategory))
				return razorGuestCategory;

			// Not stored here; only Register makes later calls return this same object.
			razorGuestCategory = new Data.GuestCategory(this, guestCategory);
			return razorGuestCategory;
		}

        #endregion

        #region MagnetCard

        /// <summary>
        /// A magnet card can be registered once; a repeat throws CommonInvalidOperationException.
        /// </summary>
        public void Register([NotNull] MagnetCard magnetCard, [NotNull] Data.MagnetCard razorMagnetCard)
        {
			if(magnetCard == null) {
				throw new ArgumentNullException(nameof(magnetCard));
			}
			if(razorMagnetCard == null) {
				throw new ArgumentNullException(nameof(razorMagnetCard));
			}
			if(contextMagnetCardToRazorMagnetCard.ContainsKey(magnetCard)) {
				throw new CommonInvalidOperationException("MagnetCard has already been registered.");
			}
			contextMagnetCardToRazorMagnetCard.Add(magnetCard, razorMagnetCard);
		}

		public Data.MagnetCard ConvertOrGetConverted([NotNull] MagnetCard magnetCard)
        {
			if(magnetCard == null) throw new ArgumentNullException(nameof(magnetCard));

			Data.MagnetCard razorMagnetCard;
			if(contextMagnetCardToRazorMagnetCard.TryGetValue(magnetCard, out razorMagnetCard))
				return razorMagnetCard;

			// Built fresh on each call until the card is registered.
			razorMagnetCard = new Data.MagnetCard(this, magnetCard);
			return razorMagnetCard;
		}

		#endregion

		#region Order

		/// <summary>
		/// Unlike the other Register overloads, a duplicate order raises
		/// System.InvalidOperationException rather than CommonInvalidOperationException.
		/// </summary>
		public void Register( [NotNull] Order order, [NotNull] Data.Order razorOrder) {
			if(order == null) {
				throw new ArgumentNullException(nameof(order));
			}
			if(razorOrder == null) {
				throw new ArgumentNullException(nameof(razorOrder));
			}
			if(contextOrderToRazorOrder.ContainsKey(order)) {
				throw new System.InvalidOperationException("Order has already been registered.");
			}
			contextOrderToRazorOrder.Add(order, razorOrder);
		}

		/// <summary>
		/// Returns null for a null order instead of throwing.
		/// </summary>
		[CanBeNull]
        public Data.Order NullSafeConvertOrGetConverted([CanBeNull] Order order)
        {
            if (order != null) return ConvertOrGetConverted(order);
			
			return null;
		}

		public Data.Order ConvertOrGetConverted([NotNull] Order order) {
			if(order == null) throw new ArgumentNullException(nameof(order));

			Data.Order razorOrder;
			if(contextOrderToRazorOrder.TryGetValue(order, out razorOrder))
				return razorOrder;

			razorOrder = new Data.Order(this, order);
			return razorOrder;
		}

		#endregion

		#region OrderItem

		/// <summary>
		/// Order items are keyed by their Id, not by the object, so two OrderItem objects with the
		/// same Id count as one and the second registration throws.
		/// </summary>
		public void Register([NotNull] OrderItem orderItem, [NotNull] Data.OrderItem razorOrderItem) {
			if(orderItem == null) {
				throw new ArgumentNullException(nameof(orderItem));
			}
			if(razorOrderItem == null) {
				throw new ArgumentNullException(nameof(razorOrderItem));
			}
			if(contextOrderItemToRazorOrderItem.ContainsKey(orderItem.Id)) {
				throw new CommonInvalidOperationException("OrderItem has already been registered.");
			}
			contextOrderItemToRazorOrderItem.Add(orderItem.Id, razorOrderItem);
		}

		/// <summary>
		/// Looks up by Id only and never builds a Data.OrderItem, so each item must be registered
		/// before anyone asks for it; an unknown Id throws CommonInvalidOperationException.
		/// </summary>
		public Data.OrderItem GetConverted(Guid orderItemId) {
			Data.OrderItem razorOrderItem;
			if(contextOrderItemToRazorOrderItem.TryGetValue(orderItemId, out razorOrderItem))
				return razorOrderItem;

			throw new CommonInvalidOperationException("OrderItem not converted yet");
		}

		#endregion


        #region Delivery

        /// <summary>
        /// A delivery can be registered once; a repeat throws CommonInvalidOperationException.
        /// </summary>
        public void Register([NotNull] Delivery delivery, [NotNull] Data.Delivery razorDelivery)
        {
            if (delivery == null)
            {
                throw new ArgumentNullException(nameof(delivery));
            }
            if (razorDelivery == null)
            {
                throw new ArgumentNullException(nameof(razorDelivery));
            }
            if (contextDeliveryToRazorDelivery.ContainsKey(delivery))
            {
                throw new CommonInvalidOperationException("Delivery has already been registered.");
            }
            contextDeliveryToRazorDelivery.Add(delivery, razorDelivery);
        }

        public Data.Delivery ConvertOrGetConverted([NotNull] Delivery delivery)
        {
            if (delivery == null) throw new ArgumentNullException(nameof(delivery));

            if (contextDeliveryToRazorDelivery.TryGetValue(delivery, out var razorDelivery))
                return razorDelivery;

            // Not stored here; only Register makes later calls return this same object.
            razorDelivery = new Data.Delivery(this, delivery);
            return razorDelivery;
        }

        /// <summary>
        /// Returns null for a null delivery instead of throwing.
        /// </summary>
        [CanBeNull]
        public Data.Delivery NullSafeConvertOrGetConverted([CanBeNull] Delivery delivery)
        {
            if (delivery != null)
                return ConvertOrGetConverted(delivery);

            return null;
        }

        #endregion

        #region Private members

        /// <summary>
        /// One map per source kind, filled only by the Register overloads; nothing is ever removed,
        /// so entries live as long as the context.
        /// </summary>
        private readonly Dictionary<ILoyaltyOrganization, Data.Organization> contextOrganizationToRazorOrganization = new Dictionary<ILoyaltyOrganization, Data.Organization>();
		private readonly Dictionary<WalletInfo, Data.Wallet> contextWalletInfoToRazorWalletInfo = new Dictionary<WalletInfo, Data.Wallet>();
		private readonly Dictionary<IPaymentBalanceInfo, Data.UserWallet> contextUserWalletInfoToRazorUserWallet = new Dictionary<IPaymentBalanceInfo, Data.UserWallet>();
		private readonly Dictionary<Context.Guest, Data.Guest> contextGuestToRazorGuest = new Dictionary<Context.Guest, Data.Guest>();
		private readonly Dictionary<Context.Certificate, Data.Certificate> contextCertificateToRazorCertificate =
			new Dictionary<Context.Certificate, Data.Certificate>();
		private readonly Dictionary<GuestCategory, Data.GuestCategory> contextGuestCategoryToRazorGuestCategory =
			new Dictionary<GuestCategory, Data.GuestCategory>();
		private readonly Dictionary<Context.MagnetCard, Data.MagnetCard> contextMagnetCardToRazorMagnetCard =
			new Dictionary<MagnetCard, Data.MagnetCard>();
		private readonly Dictionary<Order, Data.Order> contextOrderToRazorOrder = new Dictionary<Order, Data.Order>();
		/// <summary>
		/// Keyed by Guid rather than by OrderItem, matching Register and GetConverted.
		/// </summary>
		private readonly Dictionary<Guid, Data.OrderItem> contextOrderItemToRazorOrderItem = new Dictionary<Guid, Data.OrderItem>();
        private readonly Dictionary<Delivery, Data.Delivery> contextDeliveryToRazorDelivery = new Dictionary<Delivery, Data.Delivery>();
        private readonly ICurrency currency;

        #endregion
    }
}
