/*
 * Defines what a mask compares (article, name or category) and the string codes that identify
 * operation kinds. The codes are grouped into discounts, actions, counter changes, and certificate
 * and welcome bonus operations.
 */
using LoyaltyProgramEngine.Context;

namespace LoyaltyProgramEngine
{
    /// <summary>
    /// The values are explicit from 1 to 3. No member is 0, so a default MaskType matches no named
    /// type.
    /// </summary>
    public enum MaskType
    {
        Article = 1,
        Name = 2,
        Category = 3
    }

    /// <summary>
    /// Each code's value equals its constant name, except SendWebHook. Codes are compared as
    /// strings, so changing a value changes what matches it.
    /// </summary>
    public static class OperationCodes
    {
        #region Скидки

        //Бонус гостю
        public const string AddBonus = "AddBonus";

        //Начисление на квоту
        public const string AddMoneyInWallet = "AddMoneyInWallet";
        
        //Изменение цен
        public const string BaseDiscount = "BaseDiscount";

        //Можно оплатить с квоты
        public const string CanPayFromWallet = "CanPayFromWallet";

        //Скидка по коду
        public const string DiscountCode = "DiscountCode";

        public const string FixedSumDiscount = "FixedSumDiscount";
        //Подарок
        public const string FreeProduct = "FreeProduct";

        //Подарок с выбором
        public const string OfferFreeProduct = "OfferFreeProduct";

        //Подсказка cross-sale
        public const string Upsale = "Upsale";

        //Комбо
        public const string AssembleCombo = "AssembleCombo";

        //Фиксированная сумма скидки
        public const string OrderFixedSumDiscount = "OrderFixedSumDiscount";

        //Скидка на заказ по коду
        public const string DiscountByCode = "DiscountByCode";

        public const string RemoveGuestCategory = "RemoveGuestCategory";

        #endregion

        #region Акции - действия
        public const string SendSms = "SendSms";
        /// <summary>
        /// The constant is named SendWebHook but its value is "SendPush", so anything matching on
        /// the string must use the value.
        /// </summary>
        public const string SendWebHook = "SendPush";

        public const string SetGuestCategory = "SetGuestCategory";

        public const string Overdraft = "Overdraft";

        public const string ResetBalance = "ResetBalance";

        #endregion

        #region Условия - операции со счётчиками

        public const string ChangeCounterValue = "ChangeCounterValue";

        #endregion

        public const string ActivateCertificate = "ActivateCertificate";
        
        public const string CanPayWithCertificate = "CanPayWithCertificate";

        public const string WelcomeBonus = "WelcomeBonus";
    }
}
