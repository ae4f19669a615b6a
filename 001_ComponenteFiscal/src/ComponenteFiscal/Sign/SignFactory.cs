/*
 * Picks a signer by name from a fixed list and hands signing to it. The name comes from the
 * SignerEntity app setting or a constructor argument, and falls back to ChilkatParty when null.
 * The name is resolved on each Sign call, so an unknown name fails only there, with code 151.
 */
using ComponenteFiscal.Domain;
using ComponenteFiscal.Interfaces;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;

namespace ComponenteFiscal.Sign
{
    class SignFactory
    {
        List<ISigner> signers;

        string signerEntity;
        public SignFactory()
        {
            signers = new List<ISigner> { new ChilkatParty.ChilkatParty(), new BouncyParty.BouncyParty() };
            signerEntity = ConfigurationManager.AppSettings["SignerEntity"] ?? "ChilkatParty";
        }
        public SignFactory(string signer)
        {
            signers = new List<ISigner> { new ChilkatParty.ChilkatParty(), new BouncyParty.BouncyParty() };
            signerEntity = signer ?? "ChilkatParty";
        }
        public string Sign(byte[] cer, byte[] key, string password, string strToSign)
        {
            // Takes the first signer in list order whose IsValue accepts the name; null when none
            // does.
            var signer = signers.Where((x)=> x.IsValue(signerEntity)).FirstOrDefault();
            if (signer == null)
            {
                throw new InternalException("No se ha indicado un Signer correcto.", 151);
            }
            return signer.Sign(cer, key, password, strToSign);
        }
    }
}
