namespace jalneLio.Common.Hibernate.DAL
{
    /// <summary>
    /// Интерфейс шифрования/расшифрования поля.
    /// </summary>
    public interface IEncryptor
    {
        /// <summary>
        /// Шифрует исходные данные
        /// </summary>
        string Encrypt(string plainText);

        /// <summary>
        /// Расшифровывает исходные данные
        /// </summary>
        string Decrypt(string encryptedText);
    }
}
