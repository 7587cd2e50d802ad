using System;
using System.Runtime.Serialization;
using System.Text;
using jalneLio.Common;
using jalneLio.Common.Enums;
using JetBrains.Annotations;
using Brarovo.Framework.Common;
namespace LoyaltyProgramEngine.Context
{
    /// <summary>
    /// Параметры кошелька посетителя или его идентификатор
    /// </summary>
    [DataContract]
    public sealed class WalletInfo : IAppendableToStringBuilder
    {

        /// <summary>
        /// Конструктор для создания копии существующего кошелька с новым балансом
        /// </summary>
        /// <param name="id">Идентификатор</param>
        /// <param name="programName">Наименование программы</param>
        /// <param name="programType">Тип программы лояльности</param>
        /// <param name="isActive">Активность кошелька</param>
        /// <param name="refillType">Тип пополнения</param>
        /// <param name="customBonusName">Название кастомного бонуса (биллинг)</param>
        public WalletInfo(Guid id, [NotNull] string programName, ProgramType programType, bool isActive,
                          RefillType refillType = RefillType.Unspecified, string customBonusName = null)
        {
            // The values are stored as passed, with no null check on programName.
            Id = id;
            ProgramName = programName;
            ProgramType = programType;
            IsActive = isActive;
            RefillType = refillType;
            CustomBonusName = customBonusName;
        }

        [DataMember]
        public Guid Id { get; private set; }

        /// <summary>
        /// Наименование программы
        /// </summary>
        [DataMember]
        [NotNull]
        public string ProgramName { get; private set; }

        /// <summary>
        /// Тип программы лояльности
        /// </summary>
        [DataMember]
        public ProgramType ProgramType { get; private set; }

        /// <summary>
        /// Тип пополнения 
        /// </summary>
        [DataMember]
        public RefillType RefillType { get; private set; }

        /// <summary>
        /// Название кастомного бонуса (биллинг) 
        /// </summary>
        [DataMember]
        public string CustomBonusName { get; private set; }


        /// <summary>
        /// Активность кошелька. False, если кошелек удален или уровень программы лояльности деактивирован.
        /// </summary>
        [DataMember]
        public bool IsActive { get; private set; }

        /// <summary>
        /// Признак того, что кошелек не предназначен для хранения дробных значений
        /// </summary>
        public bool IsInteger => ProgramType == ProgramType.Product;

        /// <summary>
        /// The string is built on the first read and never reset, so it relies on Id not changing
        /// after that read.
        /// </summary>
        public string IdString => idString ?? (idString = Id.ToString());
        private string idString;

        public override bool Equals(object obj) => Equals(obj as WalletInfo);
        /// <summary>
        /// The hash uses the same two fields as Equals, Id and IsInteger, so equal wallets always
        /// hash alike.
        /// </summary>
        public override int GetHashCode() => (Id.GetHashCode() * 397) ^ IsInteger.GetHashCode();

        /// <summary>
        /// ProgramName, IsActive, RefillType and CustomBonusName are ignored. Two wallets with the
        /// same Id are equal unless only one of them is an integer bonus program.
        /// </summary>
        public bool Equals(WalletInfo other) =>
            !(other is null) && other.Id == Id && IsInteger == other.IsInteger;

        /// <summary>
        /// Two nulls are equal; a null and a non-null are not.
        /// </summary>
        public static bool operator ==(WalletInfo one, WalletInfo another)
        {
            if (one is null)
            {
                return another is null;
            }
            return one.Equals(another);
        }

        public static bool operator !=(WalletInfo one, WalletInfo another) =>
            !(one == another);

        public override string ToString() =>
            this.AppendToStringBuilder(new StringBuilder()).ToString();

        /// <summary>
        /// Prints only Id and ProgramName.
        /// </summary>
        public StringBuilder AppendToStringBuilder(StringBuilder sb) =>
            sb.Append("Id: ", IdString, ", ProgramName: ", ProgramName);
    }
}
