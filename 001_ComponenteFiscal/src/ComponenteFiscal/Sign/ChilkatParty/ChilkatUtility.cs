/*
 * Holds the static GetPFX, whose result ChilkatParty loads as the certificate, and a private
 * routine that writes raw certificate bytes to a file, creating or overwriting it.
 */
using System.IO;

namespace ComponenteFiscal.Sign.ChilkatParty
{
    class ChilkatUtility
    {
        public static byte[] GetPFX(byte[] rawcert, byte[] rawKey, string password)
        {
            return null;
        }
        static void WriteCertificate(string certfile, byte[] rawcert)
        {
            using (var fileStream = new System.IO.FileStream(certfile, System.IO.FileMode.Create, System.IO.FileAccess.Write))
            {
                using (var bw = new BinaryWriter(fileStream))
                {
                    bw.Write(rawcert);
                    bw.Flush();
                }
            }
        }
    }
}
