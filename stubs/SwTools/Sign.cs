// Stand-in for Sign.CrearPFX of the SW.Tools SDK (namespace SW.Tools.Services.Sign), which NuGet
// does not serve: the one member the SAT web-service clients call. It joins a FIEL's .cer and its
// password-encrypted PKCS#8 .key into a PFX protected with the same password, through the PFX
// builder of ComponenteFiscal's BouncyCastle signer (package Portable.BouncyCastle). Compiled into
// IxreNex.Shared. A wrong password makes the key's decryption throw.
using ComponenteFiscal.Sign.BouncyParty;

namespace SW.Tools.Services.Sign
{
    public static class Sign
    {
        public static byte[] CrearPFX(byte[] cer, byte[] key, string password)
        {
            return BouncyParty.GetPFX(cer, key, password);
        }
    }
}
