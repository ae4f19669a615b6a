namespace IxreNex.Common.Security
{
    /// <summary>
    /// The FIEL password cipher under the name the current callers use; the cipher itself is
    /// SyvaTec.Utils.EncryptAndDecrypt.
    /// </summary>
    public static class EncryptAndDecrypt
    {
        public static string Encrypt(string plainText)
        {
            return SyvaTec.Utils.EncryptAndDecrypt.Encrypt(plainText);
        }

        public static string Decrypt(string encryptedText)
        {
            return SyvaTec.Utils.EncryptAndDecrypt.Decrypt(encryptedText);
        }
    }
}
