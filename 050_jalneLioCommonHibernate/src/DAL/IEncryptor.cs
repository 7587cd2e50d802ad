/*
 * Contract pairing a string encryption method with its matching decryption method.
 */
namespace jalneLio.Common.Hibernate.DAL
{
    public interface IEncryptor
    {
        string Encrypt(string plainText);

        string Decrypt(string encryptedText);
    }
}
