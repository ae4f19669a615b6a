// Part of the stand-in for SAT's bulk-download web services: the CFDI it serves. They are the CFDI
// XML files of a folder; a request takes those of its RFC (as issuer or receiver), dates and status,
// and its packages are zips of those files, or for metadata one text file with a header row and one
// row per CFDI, fields separated by '~' and rows by CRLF, in the columns the program's metadata
// reader takes. A CFDI is cancelled when its UUID is listed in the folder's cancelados.txt
// ("UUID~fecha de cancelación" per line).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Xml;

namespace SatWebService
{
    /// <summary>One CFDI of the folder, with what the requests filter on and the metadata lists.</summary>
    public sealed class Comprobante
    {
        public string Archivo;
        public string Uuid;
        public string RfcEmisor;
        public string NombreEmisor;
        public string RfcReceptor;
        public string NombreReceptor;
        public string RfcPac;
        public DateTime FechaEmision;
        public DateTime FechaCertificacion;
        public string Monto;
        public string Efecto;
        public DateTime? FechaCancelacion;
    }

    public static class CarpetaCfdi
    {
        public const string EncabezadoMetadata = "Uuid~RfcEmisor~NombreEmisor~RfcReceptor~NombreReceptor~RfcPac~FechaEmision~FechaCertificacionSat~Monto~EfectoComprobante~Estatus~FechaCancelacion";

        /// <summary>
        /// The CFDI of the folder issued (emitidos) or received by the RFC, with an issue date in
        /// [inicial, final], of the status asked ("Vigente...", "Cancelado", anything else: all).
        /// Files that are no CFDI with a stamp are left aside.
        /// </summary>
        public static List<Comprobante> Buscar(string carpeta, string rfc, bool emitidos, DateTime inicial, DateTime final, string estado)
        {
            var cancelados = LeerCancelados(carpeta);
            var resultado = new List<Comprobante>();
            foreach (var archivo in Directory.GetFiles(carpeta, "*.xml").OrderBy(a => a, StringComparer.Ordinal))
            {
                var comprobante = Leer(archivo);
                if (comprobante == null)
                    continue;
                DateTime fecha;
                if (cancelados.TryGetValue(comprobante.Uuid, out fecha))
                    comprobante.FechaCancelacion = fecha;

                string rfcComprobante = emitidos ? comprobante.RfcEmisor : comprobante.RfcReceptor;
                if (!string.Equals(rfcComprobante, rfc, StringComparison.OrdinalIgnoreCase))
                    continue;
                if (comprobante.FechaEmision < inicial || comprobante.FechaEmision > final)
                    continue;
                if (estado.StartsWith("Vigente", StringComparison.OrdinalIgnoreCase) && comprobante.FechaCancelacion != null)
                    continue;
                if (estado.Equals("Cancelado", StringComparison.OrdinalIgnoreCase) && comprobante.FechaCancelacion == null)
                    continue;
                resultado.Add(comprobante);
            }
            return resultado;
        }

        /// <summary>A zip holding each CFDI file under its UUID, as the files are.</summary>
        public static byte[] ZipCfdi(IEnumerable<Comprobante> comprobantes)
        {
            return Zip(comprobantes.Select(c => new KeyValuePair<string, byte[]>(c.Uuid + ".xml", File.ReadAllBytes(c.Archivo))));
        }

        /// <summary>A zip holding one text file with the metadata of the CFDI.</summary>
        public static byte[] ZipMetadata(string nombre, IEnumerable<Comprobante> comprobantes)
        {
            var texto = new StringBuilder(EncabezadoMetadata).Append("\r\n");
            foreach (var c in comprobantes)
            {
                texto.Append(string.Join("~", c.Uuid, c.RfcEmisor, c.NombreEmisor, c.RfcReceptor, c.NombreReceptor, c.RfcPac,
                    c.FechaEmision.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture),
                    c.FechaCertificacion.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture),
                    c.Monto, c.Efecto, c.FechaCancelacion == null ? "1" : "0",
                    c.FechaCancelacion?.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) ?? string.Empty)).Append("\r\n");
            }
            return Zip(new[] { new KeyValuePair<string, byte[]>(nombre + ".txt", new UTF8Encoding(false).GetBytes(texto.ToString())) });
        }

        private static byte[] Zip(IEnumerable<KeyValuePair<string, byte[]>> archivos)
        {
            using (var memoria = new MemoryStream())
            {
                using (var zip = new ZipArchive(memoria, ZipArchiveMode.Create, true))
                {
                    foreach (var archivo in archivos)
                    {
                        using (var entrada = zip.CreateEntry(archivo.Key).Open())
                        {
                            entrada.Write(archivo.Value, 0, archivo.Value.Length);
                        }
                    }
                }
                return memoria.ToArray();
            }
        }

        private static Comprobante Leer(string archivo)
        {
            try
            {
                var doc = new XmlDocument();
                doc.Load(archivo);
                var raiz = doc.DocumentElement;
                var emisor = Elemento(doc, "Emisor");
                var receptor = Elemento(doc, "Receptor");
                var timbre = Elemento(doc, "TimbreFiscalDigital");
                if (raiz == null || raiz.LocalName != "Comprobante" || emisor == null || receptor == null || timbre == null)
                    return null;
                return new Comprobante
                {
                    Archivo = archivo,
                    Uuid = timbre.GetAttribute("UUID").ToUpperInvariant(),
                    RfcEmisor = emisor.GetAttribute("Rfc"),
                    NombreEmisor = emisor.GetAttribute("Nombre"),
                    RfcReceptor = receptor.GetAttribute("Rfc"),
                    NombreReceptor = receptor.GetAttribute("Nombre"),
                    RfcPac = timbre.GetAttribute("RfcProvCertif"),
                    FechaEmision = DateTime.Parse(raiz.GetAttribute("Fecha"), CultureInfo.InvariantCulture),
                    FechaCertificacion = DateTime.Parse(timbre.GetAttribute("FechaTimbrado"), CultureInfo.InvariantCulture),
                    Monto = raiz.GetAttribute("Total"),
                    Efecto = raiz.GetAttribute("TipoDeComprobante")
                };
            }
            catch (Exception)
            {
                return null;
            }
        }

        private static XmlElement Elemento(XmlDocument doc, string nombre)
        {
            return doc.SelectSingleNode("//*[local-name()='" + nombre + "']") as XmlElement;
        }

        private static Dictionary<string, DateTime> LeerCancelados(string carpeta)
        {
            var cancelados = new Dictionary<string, DateTime>(StringComparer.OrdinalIgnoreCase);
            string archivo = Path.Combine(carpeta, "cancelados.txt");
            if (!File.Exists(archivo))
                return cancelados;
            foreach (var linea in File.ReadAllLines(archivo))
            {
                var campos = linea.Split('~');
                DateTime fecha;
                if (campos.Length == 2 && DateTime.TryParse(campos[1], CultureInfo.InvariantCulture, DateTimeStyles.None, out fecha))
                    cancelados[campos[0].Trim()] = fecha;
            }
            return cancelados;
        }
    }
}
