/*
 * Reads a CFDI XML stream in a single forward pass and fills a DownloadReqDocument with the
 * voucher's header data: dates, total, type, issuer and receiver identity, stamp UUID and
 * certifier RFC, plus one concept description. Each element is matched with or without its
 * namespace prefix. Per-element flags make only the first occurrence of each element count.
 * Attributes that are missing or empty leave the matching field as the constructor set it.
 */
using System;
using System.Xml;
using System.IO;
using IxreNex.Models.Storage.Descargas;
using System.Globalization;

namespace SyvaTec.Common
{
    public static class CfdiXmlReader
    {
        /// <summary>
        /// Malformed XML makes the reader throw, and nothing here catches it, so the exception
        /// reaches the caller. The reader is disposed when the method returns.
        /// </summary>
        public static DownloadReqDocument ReadFromStream(Stream xmlStream)
        {
            using (var reader = XmlReader.Create(xmlStream))
            {
                var doc = new DownloadReqDocument();
                // These flags stop later elements with the same name, such as unprefixed ones
                // inside complements, from overwriting values already taken from the first match.
                bool emisorProcessed = false;
                bool receptorProcessed = false;
                bool tfdProcessed = false;
                bool comprobanteProcessed = false;

                while (reader.Read())
                {
                    // Only start or empty elements carry attributes, so end tags, text and
                    // whitespace nodes are skipped.
                    if (reader.NodeType != XmlNodeType.Element) continue;

                    if ((reader.Name == "cfdi:Comprobante" || reader.Name == "Comprobante") && !comprobanteProcessed)
                    {
                        string fechaStr = reader.GetAttribute("Fecha");
                        // The value is parsed with the invariant culture, and a timestamp without
                        // an offset is taken as local time. If parsing fails, FechaEmision keeps
                        // its prior value.
                        if (!string.IsNullOrEmpty(fechaStr) && System.DateTime.TryParse(fechaStr, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.AssumeLocal, out System.DateTime fechaOriginal))
                        {
                            doc.FechaEmision = fechaOriginal;
                        }

                        string totalStr = reader.GetAttribute("Total");
                        if (!string.IsNullOrEmpty(totalStr))
                        {
                            // 💡 Tratamos la cantidad como decimal y la estandarizamos a 2 decimales UNA SOLA VEZ:
                            if (decimal.TryParse(totalStr, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out decimal montoDecimal))
                            {
                                doc.Monto = montoDecimal.ToString("F2");
                            }
                            else
                            {
                                // A total that can't be parsed is stored verbatim rather than
                                // dropped.
                                doc.Monto = totalStr;
                            }
                        }

                        string tipo = reader.GetAttribute("TipoDeComprobante");
                        if (!string.IsNullOrEmpty(tipo))
                        {
                            doc.EfectoComprobante = tipo;
                        }
                        comprobanteProcessed = true;
                        // Skipping the remaining checks avoids testing an already-handled node
                        // against the other element names.
                        continue;
                    }

                    if ((reader.Name == "cfdi:Emisor" || reader.Name == "Emisor") && !emisorProcessed)
                    {
                        string rfc = reader.GetAttribute("Rfc");
                        if (!string.IsNullOrEmpty(rfc)) doc.RfcEmisor = rfc;
                        
                        string nombre = reader.GetAttribute("Nombre");
                        if (!string.IsNullOrEmpty(nombre)) doc.NombreEmisor = nombre;
                        
                        emisorProcessed = true;
                        continue;
                    }

                    if ((reader.Name == "cfdi:Receptor" || reader.Name == "Receptor") && !receptorProcessed)
                    {
                        string rfc = reader.GetAttribute("Rfc");
                        if (!string.IsNullOrEmpty(rfc)) doc.RfcReceptor = rfc;
                        
                        string nombre = reader.GetAttribute("Nombre");
                        if (!string.IsNullOrEmpty(nombre)) doc.NombreReceptor = nombre;
                        
                        receptorProcessed = true;
                        continue;
                    }

                    if ((reader.Name == "tfd:TimbreFiscalDigital" || reader.Name == "TimbreFiscalDigital") && !tfdProcessed)
                    {
                        string uuidStr = reader.GetAttribute("UUID");
                        if (!string.IsNullOrEmpty(uuidStr))
                        {
                            // Guid.TryParse accepts forms with or without hyphens or braces.
                            // Trimming removes surrounding whitespace before parsing.
                            uuidStr = uuidStr.ToUpper().Trim(); // Estandarizamos a mayúsculas para evitar problemas
                            if (System.Guid.TryParse(uuidStr, out var uuidGuid))
                            {
                                doc.Uuid = uuidGuid;
                            }
                            else
                            {
                                // The constructor takes the same formats, so a value TryParse
                                // rejected ends up as Guid.Empty through the catch.
                                try { doc.Uuid = new Guid(uuidStr); } catch { doc.Uuid = Guid.Empty; }
                            }
                        }

                        string fechaTimbrado = reader.GetAttribute("FechaTimbrado");
                        // Parsed the same way as Fecha, so an unparseable stamp date leaves
                        // FechaCertificacionSat untouched.
                        if (!string.IsNullOrEmpty(fechaTimbrado) && System.DateTime.TryParse(fechaTimbrado, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.AssumeLocal, out System.DateTime fechaCertSAT))
                        {
                            doc.FechaCertificacionSat = fechaCertSAT;
                        }

                        string rfcPac = reader.GetAttribute("RfcProvCertif");
                        if (!string.IsNullOrEmpty(rfcPac)) doc.RfcPac = rfcPac;
                        
                        tfdProcessed = true;
                        continue;
                    }

                    // Extraemos la descripción de los servicios brindados
                    if ((reader.Name == "cfdi:Concepto" || reader.Name == "Concepto") && string.IsNullOrEmpty(doc.Observaciones))
                    {
                        // There is no flag here. Instead, the first Concepto with a non-empty
                        // Descripcion fills Observaciones, and concepts with empty descriptions
                        // are passed over.
                        string desc = reader.GetAttribute("Descripcion");
                        if (!string.IsNullOrEmpty(desc))
                        {
                            doc.Observaciones = desc;
                        }
                    }
                }

                // Reached only after the whole stream is read, so fields whose elements never
                // appeared keep their default values.
                return doc;
            }
        }
    }
}
