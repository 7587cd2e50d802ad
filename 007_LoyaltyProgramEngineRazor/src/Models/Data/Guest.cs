using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using jalneLio.Common.Enums;
using JetBrains.Annotations;
using Newtonsoft.Json;

namespace LoyaltyProgramEngine.Razor.Models.Data
{
    /// <summary>
    /// Гость программы лояльности.
    /// </summary>
    [PublicAPI]
    public sealed class Guest
    {
        /// <summary>
        /// id гостя в системе.
        /// </summary>
        public Guid Id { get; private set; }

        /// <summary>
        /// Имя гостя.
        /// </summary>
        [PublicAPI]
        public string Name { get; private set; }

        /// <summary>
        /// Фамилия гостя.
        /// </summary>
        [PublicAPI]
        public string LastName { get; private set; }

        /// <summary>
        /// Пол гостя.
        /// </summary>
        [PublicAPI]
        public Sex Sex { get; private set; }

        /// <summary>
        /// День рождения гостя.
        /// </summary>
        [PublicAPI]
        public DateTimeWrapper Birthday { get; private set; }

        /// <summary>
        /// Список категорий гостя.
        /// </summary>
        [PublicAPI, NotNull]
        public IList<GuestCategory> Categories { get; private set; }

        /// <summary>
        /// Список счетов.
        /// </summary>
        [PublicAPI, NotNull]
        public IList<UserWallet> UserWallets { get; private set; }

        /// <summary>
        /// Список магнитных карт.
        /// </summary>
        [PublicAPI, NotNull]
        public IList<MagnetCard> MagnetCards { get; private set; }

        /// <summary>
        /// Сумма на всех счетах программы лояльности.
        /// </summary>
        [PublicAPI]
        public decimal TotalBalance
        {
            get
            {
                // All wallets are summed regardless of type. Balances of 100.5 and 3 give 103.5,
                // and no wallets give 0.
                decimal totalBalance = 0;
                foreach (UserWallet userWallet in UserWallets)
                {
                    totalBalance += userWallet.Balance;
                }
                return totalBalance;
            }
        }

        /// <summary>
        /// Количество баллов на всех кошельках, которые можно использовать как целочисленную сумму.
        /// </summary>
        [PublicAPI]
        public decimal TotalProductBalance
        {
            get
            {
                var totalProductBalance = 0M;
                foreach(UserWallet userWallet in UserWallets)
                {
                    // Only wallets whose Wallet.IsInteger is true count. Balances of 3 in an
                    // integer wallet and 100.5 in a money wallet give 3.
                    if (userWallet.Wallet.IsInteger)
                    {
                        totalProductBalance += userWallet.Balance;
                    }
                }

                return totalProductBalance;
            }
        }

        /// <summary>
        /// Имеется ли у гостя заданная категория?
        /// </summary>
        /// <param name="category">Название категории.</param>
        [PublicAPI]
        public bool HasGuestCategory(string category)
        {
            // Names are compared with ordinal, case-sensitive ==, and the first match returns
            // true. An empty list gives false, and a null argument matches only a null Name.
            foreach (GuestCategory guestCategory in Categories)
            {
                if (guestCategory.Name == category)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Конструктор гостя программы лояльности.
        /// </summary>
        /// <param name="name">Имя.</param>
        /// <param name="lastName">Фамилия.</param>
        /// <param name="sex">Пол.</param>
        /// <param name="birthday">День рождения.</param>
        /// <param name="categories">Список категорий.</param>
        /// <param name="userWallets">Список счетов.</param>
        /// <param name="magnetCards">Список магнитных карт.</param>
        [JsonConstructor]
        public Guest(Guid id, string name, string lastName, Sex sex, DateTime? birthday,
            [NotNull] IList<GuestCategory> categories, [NotNull] IList<UserWallet> userWallets,
            [NotNull] IList<MagnetCard> magnetCards)
        {
            // The lists are stored by reference, with no null checks.
            Id = id;
            Name = name;
            LastName = lastName;
            Sex = sex;
            // The wrapper gives templates HasValue false instead of a null date when the birthday
            // is unknown.
            Birthday = new DateTimeWrapper(birthday);
            Categories = categories;
            UserWallets = userWallets;
            MagnetCards = magnetCards;
        }

        /// <summary>
        /// Конструктор гостя программы лояльности.
        /// </summary>
        /// <param name="context">Конвертер.</param>
        /// <param name="guest">Гость.</param>
        /// <param name="userWallets">Счета пользователя.</param>
        /// <param name="magnetCards">Магнитные карты.</param>
        [SuppressMessage("ReSharper", "PossibleNullReferenceException", Justification = "Context checked at entry point")]
        public Guest([NotNull] ConvertContext context, [NotNull] LoyaltyProgramEngine.Context.Guest guest, [NotNull] IEnumerable<LoyaltyProgramEngine.Context.IPaymentBalanceInfo> userWallets, [NotNull] IEnumerable<LoyaltyProgramEngine.Context.MagnetCard> magnetCards)
        {
            if (context == null) throw new ArgumentNullException(nameof(context));
            if (guest == null) throw new ArgumentNullException(nameof(guest));
            if (userWallets == null) throw new ArgumentNullException(nameof(userWallets));
            if (magnetCards == null) throw new ArgumentNullException(nameof(magnetCards));

            // The guest is registered before its categories, wallets and cards are converted.
            context.Register(guest, this);

            Id = guest.Id;
            Name = guest.Name;
            LastName = guest.LastName;
            Sex = guest.Sex;
            Birthday = new DateTimeWrapper(guest.Birthday);

            // Categories come from the dictionary's Values in its enumeration order. ToList
            // converts them once, not on every read.
            Categories = guest.Categories.Values.Select(context.ConvertOrGetConverted).ToList();
            UserWallets = userWallets.Select(context.ConvertOrGetConverted).ToList();
            MagnetCards = magnetCards.Select(context.ConvertOrGetConverted).ToList();
        }
    }
}
