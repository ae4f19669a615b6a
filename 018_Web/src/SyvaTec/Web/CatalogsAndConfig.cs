/*
 * Loads and parses an encrypted configuration list, and supplies a fixed catalog of options.
 * CheckConfig reads config.dat next to the running assembly; if that file is missing, it fetches
 * the encrypted text from a web service and caches it there. It then decrypts the text with
 * EncryptAndDecrypt and passes it to DecryptString, which splits it into Configuration records.
 * getSingleValueFromConfig looks up values in the public configuration list, which callers must
 * fill, for example with CheckConfig's result.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using SyvaTec.Common;
using SATScrapper.Common;
using System.Reflection;

namespace SyvaTec.Web
{
    public class CatalogsAndConfig
    {

        /// <summary>
        /// Starts empty from the constructor. Nothing in this class assigns CheckConfig's result to
        /// it, so lookups succeed only after a caller does.
        /// </summary>
        public List<Configuration> configuration;

        public List<Configuration> CheckConfig()
        {

            String filedir = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + @"\config.dat";
            List<Configuration> configuracion = new List<Configuration>();
            string data;
            // When config.dat exists, its text is treated as Base64 ciphertext and decrypted. The
            // web service is contacted only when the file is missing.
            if (File.Exists((filedir)))
            {
                data = getConfig(filedir);
            }
            else
            {
                // The raw service response is written before it is decrypted, so the cache file
                // holds the encrypted form that getConfig expects on the next run. The newline
                // that WriteLine adds does no harm, because Convert.FromBase64String skips
                // whitespace.
                data = getConfigDataFromWs();
                using (StreamWriter outputFile = new StreamWriter(filedir, false))
                {
                    outputFile.WriteLine(data);
                }
                data = EncryptAndDecrypt.Decrypt(data);

            }

            // Despite its name, DecryptString receives text that is already decrypted and only
            // parses it.
            return DecryptString(data);

        }


        /// <summary>
        /// Encrypts the plain text of configDecrypt.dat with EncryptAndDecrypt.Encrypt and appends
        /// the result as a line to config.dat. Append mode keeps any existing content ahead of the
        /// new line.
        /// </summary>
        public void GenerateConfig()
        {
            String filedirEncrypt = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + @"\configDecrypt.dat";
            String filedir = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + @"\config.dat";
            using (StreamWriter outputFile = new StreamWriter(filedir, true))
            {
                outputFile.WriteLine(EncryptAndDecrypt.Encrypt(File.ReadAllText(filedirEncrypt)));
            }
        }


        /// <summary>
        /// Records are separated by char 12 (form feed), and fields within a record by char 11
        /// (vertical tab), in the order name, type, value. For example, A\vB\vC\fD\vE\vF gives two
        /// entries: name A, type B, value C, and name D, type E, value F.
        /// </summary>
        public static List<Configuration> DecryptString(string dataEncryptedString)
        {
            string data = dataEncryptedString;
            string[] list = data.Split(new char[] { (char)12 });
            List<Configuration> configuration = new List<Configuration>();

            foreach (string item in list)
            {
                // A record with fewer than three fields throws IndexOutOfRangeException; this
                // includes an empty record after a trailing separator. The exception is logged and
                // the record skipped, so the remaining records still parse. Fields beyond the
                // third are ignored.
                try
                {
                    var itemTemp = item.Split(new char[] { (char)11 });

                    configuration.Add(new Configuration
                    {
                        type = replaceChars(itemTemp[1]),
                        name = replaceChars(itemTemp[0]),
                        value = replaceChars(itemTemp[2])
                    });
                }
                catch (Exception ex)
                {
                    SyvaTec.Utils.ExceptionManager.ManageException(ex, "DecryptString", "");
                }
            }
            return configuration;

        }

        /// <summary>
        /// Builds a new dictionary on each call, with "-1" as the prompt entry. Every other key is
        /// a power of two written in decimal (8 is 2^3, 4294967296 is 2^32), and several exceed
        /// Int32.MaxValue, so converting a key needs a 64-bit type. Keys must stay unique because
        /// Add throws on a duplicate, but display texts may repeat, as "Terceros" does.
        /// </summary>
        public static Dictionary<String, String> getCatalogcomplement()
        {

            Dictionary<String, String> listCatalogcomplement = new Dictionary<String, String>();

            listCatalogcomplement.Add("-1", "Seleccione un valor...");
            listCatalogcomplement.Add("8", "Estándar (sin complemento)");
            listCatalogcomplement.Add("4294967296", "Acreditamiento de IEPS");
            listCatalogcomplement.Add("8388608", "Aerolíneas");
            listCatalogcomplement.Add("1073741824", "Certificado de Destrucción");
            listCatalogcomplement.Add("17179869184", "Comercio Exterior");
            listCatalogcomplement.Add("274877906944", "Comercio Exterior 1.1");
            listCatalogcomplement.Add("4", "Compra Venta de Divisas");
            listCatalogcomplement.Add("16777216", "Consumo de Combustibles");
            listCatalogcomplement.Add("64", "Donatarias");
            listCatalogcomplement.Add("256", "Estado De Cuenta Bancario");
            listCatalogcomplement.Add("512", "Estado de Cuenta de Combustibles de Monederos Electrónicos");
            listCatalogcomplement.Add("68719476736", "INE 1.1");
            listCatalogcomplement.Add("1024", "Instituciones Educativas Privadas (Pago de colegiatura)");
            listCatalogcomplement.Add("4096", "Leyendas Fiscales");
            listCatalogcomplement.Add("524288", "Mis Cuentas");
            listCatalogcomplement.Add("67108864", "Notarios Públicos");
            listCatalogcomplement.Add("536870912", "Obras de artes y antigüedades");
            listCatalogcomplement.Add("2048", "Otros Derechos e Impuestos");
            listCatalogcomplement.Add("4194304", "Pago en Especie");
            listCatalogcomplement.Add("8192", "Persona Física Integrante de Coordinado");
            listCatalogcomplement.Add("549755813888", "Recepción de Pagos");
            listCatalogcomplement.Add("128", "Recibo de donativo");
            listCatalogcomplement.Add("1048576", "Recibo de Pago de Salarios");
            listCatalogcomplement.Add("137438953472", "Recibo de Pago de Salarios 1.2");
            listCatalogcomplement.Add("32", "Sector de Ventas al Detalle (Detallista)");
            listCatalogcomplement.Add("268435456", "Servicios de construcción");
            listCatalogcomplement.Add("16384", "SPEI de Tercero a Tercero");
            listCatalogcomplement.Add("2147483648", "Sustitución y renovación vehicular");
            listCatalogcomplement.Add("32768", "Terceros");
            listCatalogcomplement.Add("65536", "Terceros");
            listCatalogcomplement.Add("16", "Turista o Pasajero Extranjero");
            listCatalogcomplement.Add("33554432", "Vales de Despensa");
            listCatalogcomplement.Add("134217728", "Vehículo Usado");
            listCatalogcomplement.Add("2097152", "Venta de Vehiculos");

            return listCatalogcomplement;
        }


        public String getConfig(String path)
        {
            return EncryptAndDecrypt.Decrypt(File.ReadAllText(path));
        }

        /// <summary>
        /// Returns the service response unchanged; CheckConfig treats it as Base64 ciphertext.
        /// </summary>
        public String getConfigDataFromWs()
        {
            SyvaTec.Web.ScrapperClient.ScrapperClient n = new SyvaTec.Web.ScrapperClient.ScrapperClient();
            return n.GetDocumentTypes();
        }

        /// <summary>
        /// Removes every tab, line feed and carriage return anywhere in the string, not only at the
        /// ends. For example, a\tb\r\n becomes ab.
        /// </summary>
        public static String replaceChars(String s)
        {

            return Regex.Replace(s, @"\t|\n|\r", "");
        }

        /// <summary>
        /// Returns the value of the first entry whose name matches exactly, so a duplicate name
        /// resolves to the earliest entry. If nothing matches, First throws; that exception is
        /// logged and replaced by a ScrapperException telling the user to update the system.
        /// </summary>
        public String getSingleValueFromConfig(String name)
        {
            try
            {
                return this.configuration.First(x => x.name == name).value;
            }
            catch (Exception ex)
            {
                SyvaTec.Utils.ExceptionManager.ManageException(ex, "getSingleValueFromConfig", "");
                throw new ScrapperException("La versión de sus sistema está desactualizada, le recomendamos actualizarlo.");
            }
        }

        public CatalogsAndConfig()
        {

            configuration = new List<Configuration>();

        }
    }
}
