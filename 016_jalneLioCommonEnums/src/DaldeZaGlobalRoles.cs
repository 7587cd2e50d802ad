using System;

namespace jalneLio.Common.Enums
{
    /// <summary>
    /// Глобальные (приходят в токене) роли Бизнеса, не зависящие от компании
    /// </summary>
    [Flags]
    public enum DaldeZaGlobalRoles
    {
        None = 0,
        /// <summary>
        /// Пользователи
        /// </summary>
        Users = 1,
        /// <summary>
        /// Операторы
        /// </summary>
        BraratroOperators = 2,
        /// <summary>
        /// Админы
        /// </summary>
        BraratroAdmins = 4,
        /// <summary>
        /// Поддержка
        /// </summary>
        BraratroSupport = 8,
        /// <summary>
        /// Тестировщики
        /// </summary>
        BraratroBetaTesters = 16,
        AdminOrOperator = BraratroOperators | BraratroAdmins,
        AdminOrSupportOrOperator = BraratroAdmins | BraratroSupport | BraratroOperators,

        // Names used by jalneLio.Domain; the regional operators and the support staff kinds get bits of their own.
        Nothing = None,
        Administrator = BraratroAdmins,
        Operator = BraratroOperators,
        Support = BraratroSupport,
        RussiaOperator = 32,
        BelarusOperator = 64,
        ExternalSupportVendor = 128,
        SupportEmployee = 256,
        SupportUser = 512
    }

    /// <summary>
    /// Helpers for testing role sets taken from the token.
    /// </summary>
    public static class DaldeZaGlobalRolesExtensions
    {
        /// <summary>
        /// True when the two sets share at least one flag. For example, Users | BraratroAdmins
        /// against AdminOrOperator is true. None on either side is always false.
        /// </summary>
        public static bool HasAnyRole(this DaldeZaGlobalRoles currentRoles, DaldeZaGlobalRoles rolesToCompare)
        {
            return (currentRoles & rolesToCompare) != DaldeZaGlobalRoles.None;
        }
    }
}
