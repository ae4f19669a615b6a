using IxreNex.Common.Security;
using Xunit;

namespace IxreNex.Tests
{
    /// <summary>
    /// The stored FIEL password: encrypted before a FIEL row is saved, decrypted when it is used.
    /// </summary>
    public class FielPasswordTests
    {
        [Fact]
        public void EncryptAndDecrypt_TheStoredPasswordComesBackAsItWas()
        {
            string stored = EncryptAndDecrypt.Encrypt("contraseña FIEL 123");

            Assert.NotEqual("contraseña FIEL 123", stored);
            Assert.Equal(stored, SyvaTec.Utils.EncryptAndDecrypt.Encrypt("contraseña FIEL 123"));
            Assert.Equal("contraseña FIEL 123", EncryptAndDecrypt.Decrypt(stored));
            Assert.Null(EncryptAndDecrypt.Decrypt(""));
        }
    }
}
