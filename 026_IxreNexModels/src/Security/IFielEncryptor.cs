/*
 * Defines a contract for encrypting text, where TryDecrypt reports failure through its bool
 * result.
 */
namespace IxreNex.Models.Security
{
    public interface IFielEncryptor
    {
        string Encrypt(string plainText);
        bool TryDecrypt(string encryptedText, out string decrypted);
    }
}
