/*
 * Supports adding and editing companies along with their certificate and private key.
 * CreateCompany and UpdateCompany each build a fresh CompanyAdminService, subscribe to its
 * NewCompanyAdded event and delegate the work to it. Every such event advances the shared wait
 * form and pumps the message loop. Two static helpers check a base64 certificate's expiry and
 * whether an encrypted RSA private key belongs to that certificate, reporting the second as a
 * CertAndKeyMatchResult.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using IxreNex.Logger;
using IxreNex.WF.ExecuteProcess.CompaniesServices;
using SATScrapper.UserInterface;
using SyvaTec.Utils.Extensions;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography;

using Utils = SyvaTec.Utils;

using Org.BouncyCastle.Math;
using Org.BouncyCastle.Crypto.Generators;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Pkcs;
using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.X509;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.Asn1.Pkcs;
using Org.BouncyCastle.Crypto.Digests;
using IxreNex.WF.Interfaces;
using Security = SyvaTec.BaseLib.Extensions.SecurityExtensions;

namespace IxreNex.WF.ExecuteProcess
{
    public class CompanyCreationService : IxreNex.WF.Interfaces.IProcess
    {
        /// <summary>
        /// Created once in the constructor and shared by every admin-service call made through this
        /// instance.
        /// </summary>
        private WaitForm _waitForm = null;

        public CompanyCreationService(String documentType)
        {
            _waitForm = new WaitForm();
            this.Action = documentType;
        }

        public WebBrowser WBrowser { get; set; }

        /// <summary>
        /// Holds the constructor's string argument unchanged.
        /// </summary>
        public string Action { get; set; }

        private void UpdateCompany(Schemas.Storage.CompaniesData company, Schemas.Storage.FielRow fiel)
        {
            var cA = new CompanyAdminService();
            cA.NewCompanyAdded += OnNewCompanyAdded;
            cA.EditCompany(company, fiel);
        }

        /// <summary>
        /// Returns false for null or empty input. Otherwise it decodes the DER bytes and compares
        /// only NotAfter with the local clock, so a not-yet-valid certificate still counts as
        /// valid. Malformed base64 throws out of this method.
        /// </summary>
        protected static bool IsCertificateValid(string certData)
        {
            var RS = false;
            if (!String.IsNullOrEmpty(certData))
            {
                byte[] binCert = Convert.FromBase64String(certData);
                X509Certificate2 x509 = new X509Certificate2(binCert);
                RS = x509.NotAfter > DateTime.Now;
            }
            return RS;
        }

        public enum CertAndKeyMatchResult
        {
            OK,
            PasswordIncorrect,
            KeysDoNotMatch,
            ErrorProcessing,
            Empty
        }

        protected static CertAndKeyMatchResult isCertAndKeyMatching(string certData, string key, string password)
        {
            CertAndKeyMatchResult Rs = CertAndKeyMatchResult.ErrorProcessing;

            try
            {
                //Load from base64 strings:
                byte[] DERCert = Convert.FromBase64String(certData);
                var x509 = new X509Certificate2(DERCert);

                // Certificate provider
                var pubCertKey = (RSACryptoServiceProvider)x509.PublicKey.Key;
                // .Key method gets or sets a System.Security.Cryptography.AsymmetricAlgorithm that represents the public key.

                // key exported parameters
                var pubKeyExportParams = pubCertKey.ExportParameters(false);

                var certPath = key;
                var keyB64 = certPath.LoadFileToB64();
                // The key argument goes through LoadFileToB64 and is decoded back to bytes, which
                // BouncyCastle decrypts with the password as an encrypted PKCS#8 key. A non-RSA
                // key fails the cast below and ends as ErrorProcessing.
                var privateKey = PrivateKeyFactory.DecryptKey(password.ToCharArray(), Convert.FromBase64String(keyB64));
                var rsaPrivKeyParams = (RsaPrivateCrtKeyParameters)privateKey;

                // public certificate and key modolues must be identical to match.
                var valid = pubKeyExportParams.Modulus.SequenceEqual(rsaPrivKeyParams.Modulus.ToByteArrayUnsigned());
                // ToByteArrayUnsigned drops the sign byte so both sides compare as unsigned
                // big-endian bytes. Both the modulus and the public exponent must match to give
                // OK.
                var validexponent = pubKeyExportParams.Exponent.SequenceEqual(rsaPrivKeyParams.PublicExponent.ToByteArrayUnsigned());

                Rs = valid && validexponent ? CertAndKeyMatchResult.OK : CertAndKeyMatchResult.KeysDoNotMatch;
            }
            catch (Exception e)
            {
                Rs = CertAndKeyMatchResult.ErrorProcessing;
                // Decrypting with a wrong password fails on padding. Only this message text
                // separates PasswordIncorrect from every other failure, which stays
                // ErrorProcessing.
                if (e.Message.Contains("pad block corrupted"))
                {
                    Rs = CertAndKeyMatchResult.PasswordIncorrect;
                }
            }
            return Rs;
        }

        private void OnNewCompanyAdded(object sender, NewCompanyAddedEventArgs e)
        {
            _waitForm.Step();
            // DoEvents lets the wait form repaint between steps while the caller is still busy.
            Application.DoEvents();
        }

        private string CreateCompany(Schemas.Storage.CompaniesData company, Schemas.Storage.FielRow fielRow, bool isNewAdd)
        {
            var cA = new CompanyAdminService();
            cA.NewCompanyAdded += OnNewCompanyAdded;
            var _rfcpath = cA.AddNewCompany(company, fielRow, isNewAdd);
            return _rfcpath;
        }
    }
}
