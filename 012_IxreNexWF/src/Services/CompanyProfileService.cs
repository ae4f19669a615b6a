/*
 * Bridges a WebView2 page and the company services so a company profile and its FIEL certificate
 * and key can be viewed, created or saved. LoadCompanyProfile and ShowCompanyPropertiesModal fetch
 * company lists and data through the proxies on the main form. They push them into the page as
 * JSON arguments to page script functions. SaveCompanyProfile takes the page's form JSON and
 * checks that the .cer and .key files exist, that the key decrypts with the password and matches
 * the certificate, and that a test signature succeeds. It then creates or updates the company and
 * sends two makeConfigs calls to the page. File reads go through the main form's impersonator, and
 * every method works through the main form held in _mainForm.
 */
using ComponenteFiscal;
using ComponenteFiscal.Domain;
using ComponenteFiscal.Utilities;
using Microsoft.Web.WebView2.WinForms;
using Newtonsoft.Json;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Security;
using System;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using IxreNex.Logger;
using IxreNex.Models.Storage;
using IxreNex.Models.Storage.Data;
using IxreNex.WF.Forms;
using IxreNex.WF.Model;
using FileAndFielExtensions = IxreNex.Common.Security.FileAndFielExtensions;
using EncryptAndDecrypt = IxreNex.Common.Security.EncryptAndDecrypt;

namespace IxreNex.WF.Services
{
    /// <summary>
    /// Holds no state of its own beyond the main form, so each call reads the current company,
    /// proxies and web views from it at call time.
    /// </summary>
    public class CompanyProfileService
    {
        /// <summary>
        /// Main form that supplies the proxy clients, the impersonator, CurrentCompany and
        /// g_CurrentDataBaseADBD. SaveCompanyProfile also receives a form parameter and uses both.
        /// </summary>
        public frmMain _mainForm { get; set; }
        private WaitForm _waitForm;
         
        public CompanyProfileService(frmMain frm) => _mainForm = frm;

        // Enumeracion para saber si la contrasena y las llaves son correctos
        private enum CertAndKeyMatchResult
        {
            /// <summary>
            /// OK means the certificate's RSA modulus and public exponent equal those of the
            /// decrypted key. ValidateFielIntegrity produces only OK, PasswordIncorrect,
            /// KeysDoNotMatch or ErrorProcessing.
            /// </summary>
            OK,
            PasswordIncorrect,
            KeysDoNotMatch,
            ErrorProcessing,
            Empty
        }

        /// <summary>
        /// Fills the company properties panel from _mainForm.CurrentCompany. When HasCompany is
        /// false, only the loading panel is shown and hidden.
        /// </summary>
        public async Task LoadCompanyProfile(WebView2 _webView, Guid CompanyGuid)
        {
            try
            {
                await _webView.CoreWebView2.ExecuteScriptAsync("loadingPanel(true, 'Cargando configuración')");

                if (_mainForm.CurrentCompany.HasCompany == true)
                {
                    // Razon social actual
                    var razonsocial = new
                    {
                        razonsocial = string.Empty
                    };
                    var list = await _mainForm._clientADDProxyRequest.GetCompanies();
                    // Keeps only ADD companies whose RFC equals the current company's RFC, with
                    // both upper-cased so case differences are ignored.
                    var filteredList = list.Where(@add => @add.RFC.ToUpper() == _mainForm.CurrentCompany.CompanyData.RFC.ToUpper()).ToList();
                    // Appends a "Ninguna" choice with an empty Id. The ordering by Id on the next
                    // line puts it first, because an empty string sorts before any non-empty one.
                    filteredList.Add(new IxreNex.Models.ADD.Company { Id = "", Name = "Ninguna", RFC = "AAAA000000" });
                    string json = JsonConvert.SerializeObject(filteredList.OrderBy(x => x.Id).ToList(), Formatting.None);

                    if (_mainForm.CurrentCompany.CompanyData.TieneFIEL)
                    {
                        // This FIEL is read only to get the certificate subject. When GetFiel
                        // returns null or the file loads as empty, razonsocial stays empty and
                        // ExtractFielLegalName later yields an empty string.
                        var fiel = await _mainForm._clientCompanyProxyRequest.GetFiel(_mainForm.CurrentCompany.CompanyData.CompanyGuid);

                        // razonsocial is assigned inside the delegate and read after Ejecutar
                        // returns, so this relies on the delegate having run by then.
                        _mainForm._impersonator.Ejecutar(() =>
                        {
                            var cerb64 = fiel != null ? FileAndFielExtensions.LoadFileToB64(fiel.CertificateFullPath) : null;

                            if (fiel != null && !string.IsNullOrEmpty(cerb64))
                            {
                                var cerBytes = Convert.FromBase64String(cerb64);
                                var cert = new X509Certificate2(cerBytes);
                                // Reassigning works because an anonymous type with the same
                                // property name and type is one type within the assembly.
                                // SubjectName.Name is the distinguished name, for example
                                // "CN=EMPRESA DEMO, O=EMPRESA DEMO".
                                razonsocial = new { razonsocial = cert.SubjectName.Name };
                            }
                        });
                    }


                    // En el componente siempre mostrar Nombre
                    var data2 = _mainForm.CurrentCompany.CompanyData;
                    // Paths and password for the page come from CurrentCompany.CompanyFiel, while
                    // the subject above came from the FIEL fetched through the proxy.
                    var fiel2 = _mainForm.CurrentCompany.CompanyFiel;

                    // The stored password is decrypted before it is sent to the page. With no
                    // FIEL, password is null and key and cer fall back to empty strings.
                    string passDecrypted = fiel2 != null ? EncryptAndDecrypt.Decrypt(fiel2.Password) : null;
                    var data = new
                    {
                        key = fiel2?.KeyFullPath ?? "",
                        cer = fiel2?.CertificateFullPath ?? "",
                        password = passDecrypted,
                        rfc = data2.RFC,
                        razonsocial = ExtractFielLegalName(razonsocial.razonsocial),
                        nombre = data2.Nombre,
                        isAutomatic = data2.EsDescargaAutomatica,
                        includeReceived = data2.IncluyeRecibidos,
                        isMonthlyCompany = data2.IncluyeEmitidos,
                        pathDownload = data2.RutaDescargados,
                        uuid = data2.DSLID
                    };

                    string json2 = JsonConvert.SerializeObject(data, Formatting.None);

                    // Order matters: the panel is shown in MainWindow mode and its dropdown
                    // cleared before ADDCompanies fills it, and loadCompanie runs last so the form
                    // fields are set on the visible panel.
                    await _webView.CoreWebView2.ExecuteScriptAsync("showmodal()");
                    await _webView.CoreWebView2.ExecuteScriptAsync("clearDropdown()");
                    await _webView.CoreWebView2.ExecuteScriptAsync("showCompanyProps(\"MainWindow\")");
                    await _webView.CoreWebView2.ExecuteScriptAsync("ADDCompanies(" + json + ")");
                    await _webView.CoreWebView2.ExecuteScriptAsync("loadCompanie(" + json2 + ")");
                }
            }
            catch (Exception ex)
            {
                // On failure the panel is closed and an error is shown before the exception is
                // logged and rethrown, so callers still see the exception.
                await _webView.CoreWebView2.ExecuteScriptAsync("loadingPanel(false)");
                await _webView.CoreWebView2.ExecuteScriptAsync("cancelCompanyProps()");
                await _webView.CoreWebView2.ExecuteScriptAsync("showError('No se puede mostrar la configuración de la empresa. Intente nuevamente.')");
                Logger.Logger.WriteLog(LoggerType.Informacion, ex.Message, System.Reflection.MethodBase.GetCurrentMethod(), ex, "");
                throw;
            }
            finally
            {
                // Runs on both paths, so after a failure loadingPanel(false) is sent twice.
                await _webView.CoreWebView2.ExecuteScriptAsync($"loadingPanel(false)");
            }
        }

        /// <summary>
        /// Validates and stores the profile sent by the page. The form JSON arrives in
        /// documentType, and the companies web view is reached through both frm and _mainForm.
        /// </summary>
        public async Task SaveCompanyProfile(frmMain frm, Guid CompanyGuid, string documentType)
        {
            try
            {
                // formData is typed dynamic, so every member access such as formData.cer or
                // formData.cuid is bound at run time.
                dynamic formData = JsonConvert.DeserializeObject<CompanyFormInputModel>(documentType);

                var existFiel = false;

                // Existen los archivos para registrar los .CER y .KEY
                _mainForm._impersonator.Ejecutar(() =>
                {
                    // existFiel is true only when both the certificate and key files exist. It
                    // decides between a plain update and the validated create-or-update below.
                    if (FileAndFielExtensions.ExistsFile(formData.cer) && FileAndFielExtensions.ExistsFile(formData.key))
                        existFiel = true;
                });

                // Cargando visual
                _ = await _mainForm._functionsADBDCompanies._webView.ExecuteScriptAsync("loadingPanel(true, 'Validando datos.')");

                string cerb64 = null;
                _mainForm._impersonator.Ejecutar(() =>
                {
                    cerb64 = FileAndFielExtensions.LoadFileToB64(formData.cer);
                });

                // The certificate is loaded and validated even when the files are missing, where
                // the result is ErrorProcessing. The result is read only when existFiel is true.
                var certAndKeyMatchResult = CertAndKeyMatchResult.ErrorProcessing;
                _mainForm._impersonator.Ejecutar(() =>
                {
                    certAndKeyMatchResult = (CertAndKeyMatchResult)ValidateFielIntegrity(cerb64, formData.key, formData.password);
                });
                // signResult keeps its default unless the files exist. It is read only inside the
                // existFiel branch, after Sign has set it.
                var signResult = default(ActionResult);

                if (existFiel == true)
                {
                    // A fixed test string is signed with the raw .cer and .key bytes and the
                    // password. A successful signature is required alongside the certificate and
                    // key match.
                    var componentManager = new ComponentManager();
                    _mainForm._impersonator.Ejecutar(() =>
                    {
                        signResult = componentManager.Sign(
                            FileAndFielExtensions.ReadAllBytes(formData.cer),
                            FileAndFielExtensions.ReadAllBytes(formData.key),
                            formData.password,
                            "demo string");
                    });
                }

                // Without both files, the form data goes to UpdateCompanyProfile with no FIEL row.
                // With them, nothing is stored unless validation returned OK and the test
                // signature succeeded. The config calls below run in every case.
                if (existFiel == false)
                    await UpdateCompanyProfile(formData, null);
                else
                {
                    // ComponenteFiscal (.cer / .key) valida perfectamente la información y Firma un documento Correctamente
                    if (certAndKeyMatchResult == CertAndKeyMatchResult.OK && signResult.IsSigned)
                    {
                        // The FIEL row carries the paths and the re-encrypted password. Its begin
                        // and end dates are both the current time, and its serial number is empty.
                        var finalFiel = new IxreNex.Models.Storage.Data.FielRow
                        {
                            Id = Guid.Parse("00000000-0000-0000-0000-000000000000"),
                            CertificateFullPath = formData.cer,
                            KeyFullPath = formData.key,
                            Password = EncryptAndDecrypt.Encrypt(formData.password),
                            NoSerial = "",
                            BeginDate = DateTime.Now,
                            EndDate = DateTime.Now,
                            LicenseTypeSAT = "1",
                            FielUploadType = (int)IxreNex.Common.Enums.FielUploadTypeEnumeration.Default
                        };

                        // DSLID falls back to the current tick count (as the digits of a Guid)
                        // when the page sends an all-zero cuid. ExportGuid falls back to
                        // ezpGuidExport. ImportGuid falls back to the export value chosen by the
                        // same rule.
                        var finalCompany = new IxreNex.Models.Storage.Data.CompaniesData()
                        {
                            CompanyGuid = Guid.Parse("00000000-0000-0000-0000-000000000000"),
                            AppDataGuid = _mainForm.g_CurrentDataBaseADBD,
                            Nombre = formData.razonsocial != "" ? formData.razonsocial : formData.nombre,
                            RFC = formData.rfc,
                            LimitDownload = 300,
                            IncluyeRecibidos = formData.isCompanyReceived,
                            IncluyeEmitidos = formData.isCompanyEmited,
                            IncluyeCancelados = false,
                            IncluyeNomina = formData.haveNomina,
                            IsValid = existFiel,
                            NombrePorEmisor = false,
                            NombrePorRFCEmisor = false,
                            NombrePorCliente = false,
                            NombrePorRFCReceptor = false,
                            NombrePorTipoDoc = false,
                            OrigenDescarga = IxreNex.Common.Enums.Origin.SATWeb,
                            RutaDescargados = formData.pathDownload,
                            UsoRuta = false,
                            EsDescargaAutomatica = formData.isAutomatic,
                            TieneFIEL = true,
                            DSLID = Guid.Parse(formData.cuid == "00000000-0000-0000-0000-000000000000"
                                    ? DateTime.Now.Ticks.ToString("D32")
                                    : formData.cuid),
                            ExportGuid = formData.exportGuid == "00000000-0000-0000-0000-000000000000"
                                    ? formData.ezpGuidExport
                                    : formData.exportGuid,
                            ImportGuid = formData.importGuid == "00000000-0000-0000-0000-000000000000"
                                ? formData.exportGuid == "00000000-0000-0000-0000-000000000000"
                                    ? formData.ezpGuidExport
                                    : formData.exportGuid
                                : formData.importGuid,
                            TipoLicencia = IxreNex.Common.Enums.TipoLicencia.Free,
                            DSL_Active = false,
                            EsMensual = false,
                        };

                        // existCompanyToUpdate changes from the all-zero Guid only when a stored
                        // company has a DSLID equal to the form's cuid.
                        var existCompanyToUpdate = Guid.Parse("00000000-0000-0000-0000-000000000000");
                        // All companies are fetched with an empty argument and searched by DSLID.
                        // Guid.Parse throws FormatException here if cuid is not a Guid.
                        var request2 = await _mainForm._clientCompanyProxyRequest.GetCompanies("");

                        // A new registration is made when the certificate base64 the page sent
                        // differs from the file just read, or when no stored company has this cuid
                        // as DSLID. For example, the same certificate with a known cuid goes to
                        // the update branch, while a replaced .cer file goes to
                        // RegisterCompanyProfile even for a known cuid.
                        if (!string.Equals(formData.cerb64, cerb64) || request2.Count(x => x.DSLID == Guid.Parse(formData.cuid)) <= 0)
                        {
                            var currentCompanyToUpdate = request2.Where(x => x.DSLID == Guid.Parse(formData.cuid));
                            if (currentCompanyToUpdate.Count() > 0)
                            {
                                var companyChosen = currentCompanyToUpdate.FirstOrDefault();
                                existCompanyToUpdate = Guid.Parse(companyChosen.CompanyGuid.ToString());
                            }

                            // When a match exists and cuid is not all zero, DSLID is set to the
                            // parsed cuid, which is the same value the initializer already picks
                            // for a non-zero cuid.
                            if (existCompanyToUpdate != Guid.Parse("00000000-0000-0000-0000-000000000000")
                                && formData.cuid != "00000000-0000-0000-0000-000000000000")
                                finalCompany.DSLID = Guid.Parse(formData.cuid);

                            // The new company records the CompanyGuid passed to this method as its
                            // parent.
                            finalCompany.ParentGuid = CompanyGuid;
                            // isNewAdd is true only for the exact text "true"; "True", null or any
                            // other value gives false.
                            var isNewAdd = formData.isNewAdd == "true" ? true : false;
                            var insertResult = await RegisterCompanyProfile(finalCompany, finalFiel, isNewAdd);
                        }
                        else
                        {
                            finalCompany.TieneFIEL = true;
                            finalCompany.DSLID = Guid.Parse(formData.cuid);
                            await UpdateCompanyProfile(finalCompany, finalFiel);
                        }
                    }
                }

                // The display name falls back to nombre when razonsocial is empty or null. It
                // feeds the upper-cased name of the first makeConfigs call.
                var data = new
                {
                    razonsocial = formData.razonsocial == "" || formData.razonsocial == null ? formData.nombre : formData.razonsocial
                };

                // hacer la peticion doble : primero crear la empresa y despues guardar los configs
                dynamic makeConfigParams = null;
                // Both makeConfigs calls are skipped when IsOnlyForRedist is set.
                if (!Config.ValidatorServices.Util.IsOnlyForRedist)
                {
                    // crear la empresa para que genere el uuid
                    makeConfigParams = new
                    {
                        uuid = "string",
                        razonsocial = data.razonsocial.ToUpper(),
                        crt = "string",
                        key = "string",
                        password = "string",
                        fechaini = "string",
                        horaini = "string",
                        RFCp = "string",
                        RazonSocialp = "string",
                        isSessionMonthly = false,
                        isRecovery = false
                    };

                    // Every value except the upper-cased name is the placeholder "string"; the
                    // real settings follow in the second call.
                    string json = "makeConfigs(" + JsonConvert.SerializeObject(makeConfigParams) + ")";

                    try
                    {
                        try
                        {
                            // If the web view call throws, the same script is retried through
                            // EjecutaScript. A failure of that retry is ignored, so the outer
                            // catch sees only errors outside these two attempts.
                            await frm._functionsADBDCompanies._webView.ExecuteScriptAsync(json);
                        }
                        catch (Exception ex)
                        {
                            try
                            {
                                await frm._functionsADBDCompanies.EjecutaScript(json);
                            }
                            catch (Exception)
                            {
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        frm.LogException("Error.CatchedFromSaveCompanyProfile", ex);
                    }
                }


                // This decrypted value is what the second call sends as password.
                var passwordDecr = EncryptAndDecrypt.Decrypt(formData.password);

                string RazonSocial = formData.razonsocial == "" || formData.razonsocial == null
                    ? formData.nombre
                    : formData.razonsocial;
                // legalName takes the CN value when the upper-cased name has a "CN=" part. For a
                // plain name such as "EMPRESA DEMO" it is empty, and the upper-cased name is sent
                // instead.
                string legalName = ExtractFielLegalName(RazonSocial.ToString().ToUpper());

                // These are the real settings for the second call: the certificate and key paths,
                // the decrypted password and the name taken from the CN when one is present.
                makeConfigParams = new
                {
                    uuid = formData.cuid,
                    razonsocial = legalName != "" ? legalName : RazonSocial.ToString().ToUpper(),
                    crt = formData.cer,
                    key = formData.key,
                    password = passwordDecr,
                    fechaini = string.Empty,
                    horaini = string.Empty,
                    RFCp = string.Empty,
                    RazonSocialp = string.Empty,
                    isSessionMonthly = false,
                    isRecovery = false
                };

                try
                {
                    // A failure of this second call is logged with the uuid it carried. The nested
                    // fallbacks below run only if that logging itself throws.
                    if (!Config.ValidatorServices.Util.IsOnlyForRedist)
                    {
                        string json = "makeConfigs(" + JsonConvert.SerializeObject(makeConfigParams) + ")";
                        // segunda peticion del configs
                        await frm._functionsADBDCompanies._webView.ExecuteScriptAsync(json);
                    }
                }
                catch (Exception ex)
                {
                    try
                    {
                        // uuid is read back through dynamic binding on the anonymous object, so it
                        // is the cuid string from the form.
                        string uIDBackup = makeConfigParams.uuid;
                        LoggerType _loggerType = LoggerType.Informacion;
                        if (Config.ValidatorServices.Util.IsOnlyForRedist)
                        {
                            _loggerType = LoggerType.Informacion;
                        }

                        Logger.Logger.WriteLog(_loggerType, string.Format("Error.002CatchedFromSaveCompanyProfile_[ERROR_EN_SEGUNDA_PETICION_Configs] - UID[{0}] - Desc[{1}]", uIDBackup, ex.Message), System.Reflection.MethodBase.GetCurrentMethod(), ex, "");
                    }
                    catch (Exception ex2)
                    {
                        frm.LogException("Error.002CatchedFromSaveCompanyProfile_[ERROR_EN_SEGUNDA_PETICION_Configs]", ex);

                        // The branch is chosen from text in the second call's exception message.
                        // Both branches hand EjecutaScript the anonymous object's ToString output,
                        // shaped like { uuid = ..., razonsocial = ... }, and log their own failure
                        // under a separate tag.
                        if (ex.Message.ToString().ToUpper().Contains("DESCARGADECONFIGS FUE SOL"))
                        {
                            try
                            {
                                frm._functionsADBDCompanies.EjecutaScript(Convert.ToString(makeConfigParams));
                            }
                            catch (Exception ex3)
                            {
                                frm.LogException("Error.003CatchedFromSaveCompanyProfile_[ERROR_EN_TERCERA_PETICION_DescargadeConfigs]_EJECUTANDO_RESPALDO_DESCARGA_CONFIG.", ex3);
                            }
                        }
                        else
                        {
                            try
                            {
                                _mainForm._functionsADBDCompanies.EjecutaScript(Convert.ToString(makeConfigParams));
                            }
                            catch (Exception ex4)
                            {
                                _mainForm.LogException("Error.004CatchedFromSaveCompanyProfile_[ERROR_EN_CUARTA_PETICION]", ex4);
                            }
                        }
                    }
                }
            }
            finally
            {
                // Hides the loading panel on the companies web view whether saving succeeded or
                // threw. Exceptions from the validation and storage steps still reach the caller
                // afterwards.
                _ = await frm._functionsADBDCompanies._webView.ExecuteScriptAsync($"loadingPanel(false)");
            }
        }

        /// <summary>
        /// Funcion para validar la integridad del Fiel si es Correcta la Contrasena y Los Llaves vs la Contrasena
        /// </summary>
        /// <param name="certData">Archivo de Certificado del SAT en Base64</param>
        /// <param name="key">Archivo de la Llave PKCS8 en Base64</param>
        /// <param name="password">Contresena del Certificado y Llave</param>
        /// <returns>Estado de Exito de Integridad para las llaves y la contresena</returns>
        private CertAndKeyMatchResult ValidateFielIntegrity(string certData, string key, string password)
        {
            // Starts as ErrorProcessing so any exception not recognised below keeps that result. A
            // null or invalid certData makes Convert.FromBase64String throw and ends there too.
            var processResult = CertAndKeyMatchResult.ErrorProcessing;

            try
            {
                // Leemos los bytes de la informacion del Archivo Cer
                var cerBytes = Convert.FromBase64String(certData);
                var cert = new X509Certificate2(cerBytes);
                // The cast expects the certificate's public key as RSACryptoServiceProvider. Any
                // other key object throws InvalidCastException, which gives ErrorProcessing.
                var rsaPublic = (RSACryptoServiceProvider)cert.PublicKey.Key;
                var publicParams = rsaPublic.ExportParameters(false);

                // Leemos los bytes de la informacion del Archivo Key PKCS8
                var key64 = FileAndFielExtensions.LoadFileToB64(key);
                // Here key is a file path, loaded to base64 and decoded back to bytes. DecryptKey
                // decrypts the password-protected PKCS#8 key, and the cast expects an RSA private
                // key with CRT parameters.
                var privateKeyParam = (RsaPrivateCrtKeyParameters)PrivateKeyFactory.DecryptKey(password.ToCharArray(), Convert.FromBase64String(key64));
                // ToByteArrayUnsigned drops the BigInteger sign byte so the bytes line up with the
                // unsigned big-endian arrays from ExportParameters. For the usual exponent 65537,
                // both sides are 01 00 01.
                bool modulusMatches = publicParams.Modulus.SequenceEqual(privateKeyParam.Modulus.ToByteArrayUnsigned());
                bool exponentMatches = publicParams.Exponent.SequenceEqual(privateKeyParam.PublicExponent.ToByteArrayUnsigned());

                // Both modulus and exponent must be equal for OK. A well-formed key belonging to
                // another certificate gives KeysDoNotMatch.
                processResult = (modulusMatches && exponentMatches) ? CertAndKeyMatchResult.OK : CertAndKeyMatchResult.KeysDoNotMatch;
            }
            catch (Exception err)
            {
                processResult = CertAndKeyMatchResult.ErrorProcessing;

                // A failure whose message contains "pad block corrupted" is reported as
                // PasswordIncorrect; every other failure stays ErrorProcessing.
                if (err.Message.Contains("pad block corrupted"))
                {
                    processResult = CertAndKeyMatchResult.PasswordIncorrect;
                }
            }

            return processResult;
        }
        
        /// <summary>
        /// Returns the value of the first comma-separated part that starts with "CN=" after
        /// trimming. "CN=EMPRESA DEMO, O=EMPRESA DEMO" gives "EMPRESA DEMO", input with no CN part
        /// gives an empty string, and null throws. A comma inside the CN value cuts it short, so
        /// "CN=DEMO, SA" gives "DEMO".
        /// </summary>
        private static string ExtractFielLegalName(string subject)
        {
            var parts = subject.Split(new char[] { ',' });

            foreach (var part in parts)
            {
                if (part.Trim().StartsWith("CN="))
                {
                    return part.Trim().Substring(3); // Quita el "CN=" y espacios
                }
            }
            return "";
        }

        /// <summary>
        /// Funcion para extraer una propiedad especifica del Otorgado y Emisor del Certificado en Base64 Anteriormente Cargado
        /// </summary>
        /// <param name="field">Propiedad del Extractor (C,O,OU,L,S,CN)</param>
        /// <param name="input">Cadena de Entrada para Extraer la Propiedad Especifica</param>
        /// <returns>Propiedad Especifica del Otorgado/Emisor del Certificado en Base64</returns>
        private string ExtractProperty(string field, string input)
        {
            // Expresión regular para capturar el campo y ignorar barras
            var pattern = $@"{field}=([^,\/]+)(?:\/([^,\/]+))*(,|$)";
            // field is placed into the pattern as regex text, and group 1 captures the value up to
            // the first comma or slash. Field O with "CN=X, O=ALFA/BETA, C=MX" yields "ALFA". The
            // pattern is not anchored to a part boundary, so field N would also match inside
            // "CN=".
            Match match = Regex.Match(input, pattern);
            // A failed match returns the literal "Not found" rather than an empty string.
            return match.Success ? match.Groups[1].Value.Trim() : "Not found";
        }
        
        /// <summary>
        /// Opens the panel in CompanyModal mode for a new company. The automatic download, received
        /// and emitted checkboxes are pre-checked, and the dropdown is cleared before the company
        /// list arrives.
        /// </summary>
        public async Task ShowCompanyPropertiesModal(WebView2 _webView)
        {
            _ = await _webView.CoreWebView2.ExecuteScriptAsync("checkedAnyCheckboxForm(\"#checkautomaticdownload\",true)");
            _ = await _webView.CoreWebView2.ExecuteScriptAsync("checkedAnyCheckboxForm(\"#checkrecibidos\",true)");
            _ = await _webView.CoreWebView2.ExecuteScriptAsync("checkedAnyCheckboxForm(\"#checkemitidos\",true)");
            _ = await _webView.CoreWebView2.ExecuteScriptAsync("clearDropdown()");
            _ = await _webView.CoreWebView2.ExecuteScriptAsync("showCompanyProps(\"CompanyModal\")");

            // Unlike LoadCompanyProfile, the list is not filtered by RFC and gets no "Ninguna"
            // entry, and ADDCompanies receives a second argument of "true".
            var list = await _mainForm._clientADDProxyRequest.GetAddCompanyList("");
            string json = JsonConvert.SerializeObject(list.OrderBy(x => x.Id).ToList(), Formatting.None);

            string jsonCompaniaRazon = "ADDCompanies(" + json + ", \"true\");";

            // Agregar la informacion del ADD
            _ = await _webView.CoreWebView2.ExecuteScriptAsync(jsonCompaniaRazon);
        }

        /// <summary>
        /// Sends the chosen file to the page as base64 content under path0, with FileType under
        /// path1; the path itself is not sent.
        /// </summary>
        public async Task SelectFielFileAndValidateAsync(WebView2 _webView, string FileType, string filePath)
        {
            dynamic fileCerAndKeyPath = new
            {
                CerFilePath = filePath,
                CerFileName = ""
            };

            string cerData = null;
            // cerData is loaded through the impersonator but only feeds result, which is built
            // with isSuccess true, so the check below always passes.
            _mainForm._impersonator.Ejecutar(() =>
            {
                cerData = FileAndFielExtensions.LoadFileToB64(filePath);
            });

            var result = new
            {
                data = cerData,
                isSuccess = true,
                resultSetMessage = ""
            };

            // path0 reads the same file a second time through the dynamic CerFilePath, outside
            // Ejecutar.
            dynamic fileSelectedData = new
            {
                path0 = FileAndFielExtensions.LoadFileToB64(fileCerAndKeyPath.CerFilePath),
                path1 = FileType
            };
            // Serializing with JsonConvert turns the payload into a JavaScript object literal for
            // fileSelected.
            var cerbase64String = $"fileSelected({Newtonsoft.Json.JsonConvert.SerializeObject(fileSelectedData)})";
            if (result.isSuccess == true)
                await _webView.CoreWebView2.ExecuteScriptAsync(cerbase64String);
        }

        public void SelectFolderAndSendToScriptAsync(WebView2 _webView, string folderPath)
        {
            // SerializeObject turns the path into a quoted JavaScript string with escaped
            // backslashes, so C:\Datos becomes "C:\\Datos".
            string script = "setPathSave( " + JsonConvert.SerializeObject(folderPath) + ");";
            // The returned task is not awaited, so the method returns without waiting for the
            // script to run.
            _webView.ExecuteScriptAsync(script);
        }

        /// <summary>
        /// Saves through the company proxy's UpdateCompany. fiel is null when SaveCompanyProfile
        /// found no certificate and key files.
        /// </summary>
        private async Task UpdateCompanyProfile(IxreNex.Models.Storage.Data.CompaniesData company, IxreNex.Models.Storage.Data.FielRow fiel)
        {
            try
            {
                await _mainForm._clientCompanyProxyRequest.UpdateCompany(company, fiel);
            }
            catch (Exception err)
            {
                // A bare throw rethrows the same exception and keeps its stack trace.
                throw;
            }
        }

        private async Task<string> RegisterCompanyProfile(IxreNex.Models.Storage.Data.CompaniesData company,
                                                            IxreNex.Models.Storage.Data.FielRow fiel, bool isNewAdd)
        {
            try
            {
                // Creates the company together with its FIEL row, forwarding isNewAdd as parsed
                // from the page, and returns the id string from CreateCompany.
                var idRegistered = await _mainForm._clientCompanyProxyRequest.CreateCompany(company, fiel, isNewAdd);
                return idRegistered;
            }
            catch (Exception err)
            {
                throw;
            }
        }
    }
}
