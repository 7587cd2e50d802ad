namespace jalneLio.Common.Domain.BO.DB
{
    using System;

    /// <summary>
    /// Атрибут колонки, содержащей зашифрованные данные.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class EncryptedColumnAttribute : Attribute
    {
        /// <summary>
        /// Ctor.
        /// </summary>
        /// <param name="length">Достаточная длина столбца.</param>
        public EncryptedColumnAttribute(int length)
        {
            // The length is stored without checking; it is meant to be large enough for the
            // encrypted form of the value.
            this.Length = length;
        }

        /// <summary>
        /// Достаточная длина столбца.
        /// </summary>
        public int Length { get; }

        /// <summary>
        /// Не вводить нулевые значения.
        /// </summary>
        public bool NotNull { get; set; }
    }
}
