using IxreNex.Models.Storage.Descargas;
using System.IO;
using System.Xml;
using System.Globalization;
using System;
namespace IxreNex.XmlDownload
{
    public static class CfdiXmlReader
    {
        /// <summary>
        /// Lee el XML de CFDI desde un stream y extrae los datos principales
        /// </summary>
        /// <param name="xmlStream">Stream del archivo XML descomprimido</param>
        /// <returns>DownloadReqDocument con los datos extraídos</returns>
        public static DownloadReqDocument ReadFromStream(Stream xmlStream)
        {
            // The reader is disposed at the end, but the stream passed in stays open; the caller
            // keeps ownership of it.
            using (var reader = XmlReader.Create(xmlStream))
            {
                var result = new DownloadReqDocument();
                
                // Variables para controlar qué datos ya se obtuvieron
                bool datosEmisorObtenidos = false;
                bool datosReceptorObtenidos = false;
                bool datosTimbreObtenidos = false;
                
                //Variables para controlar si ya se obtuvieron los datos del CFDI
                bool datosCFDIObtenidos = false;
                
                // The walk is a single forward pass. Each element is visited once, so a node's
                // data is read only from its own attributes when the reader reaches it.
                while (reader.Read())
                {
                    // Solo procesamos elementos, no texto ni comentarios
                    if (reader.NodeType != XmlNodeType.Element)
                        continue;

                    // Buscar nodo Comprobante con o sin prefijo
                    if (reader.Name == "cfdi:Comprobante" || reader.Name == "Comprobante")
                    {
                        // Si ya obtuvimos los datos de CFDI, salimos del bloque
                        if (datosCFDIObtenidos)
                            continue;
                        
                        // Datos del Comprobante
                        string fecha = reader.GetAttribute("Fecha");
                        if (!string.IsNullOrEmpty(fecha))
                        {
                            // Invariant culture keeps the parse the same on any machine locale. If
                            // the text can't be parsed, FechaEmision keeps its default value.
                            if (DateTime.TryParse(fecha, CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime fechaEmision))
                            {
                                result.FechaEmision = fechaEmision;
                            }
                        }
                        
                        string total = reader.GetAttribute("Total");
                        if (!string.IsNullOrEmpty(total))
                        {
                            // Intentar parsear como decimal y formatear con 2 decimales
                            if (decimal.TryParse(total, NumberStyles.Currency, CultureInfo.InvariantCulture, out decimal monto))
                            {
                                // The "F2" format rounds to two decimals, so a Total of "1234.5"
                                // is stored as "1234.50" and "10.005" becomes "10.01". The
                                // separator is the current culture's, so it may be a comma.
                                result.Monto = monto.ToString("F2");
                            }
                            else
                            {
                                // If the total can't be parsed as a number, the raw attribute text
                                // is kept so the value isn't lost.
                                result.Monto = total;
                            }
                        }

                        string tipoDeComprobante = reader.GetAttribute("TipoDeComprobante");
                        if (!string.IsNullOrEmpty(tipoDeComprobante))
                        {
                            result.EfectoComprobante = tipoDeComprobante;
                        }
                        // Only the first Comprobante element is read. The flag is set even when
                        // its attributes are missing, so a later Comprobante never fills in the
                        // gaps.
                        datosCFDIObtenidos = true;
                        continue;
                    }

                    // Buscar nodo Emisor solo si aún no se han obtenido los datos
                    if ((reader.Name == "cfdi:Emisor" || reader.Name == "Emisor") && !datosEmisorObtenidos)
                    {
                        // The issuer is taken from the first Emisor element, with or without the
                        // cfdi prefix. Any later Emisor elements are ignored.
                        string rfcEmisor = reader.GetAttribute("Rfc");
                        if (!string.IsNullOrEmpty(rfcEmisor))
                        {
                            result.RfcEmisor = rfcEmisor;
                        }
                        
                        string nombreEmisor = reader.GetAttribute("Nombre");
                        if (!string.IsNullOrEmpty(nombreEmisor))
                        {
                            result.NombreEmisor = nombreEmisor;
                        }
                        
                        datosEmisorObtenidos = true;
                        continue;
                    }

                    // Buscar nodo Receptor solo si aún no se han obtenido los datos
                    if ((reader.Name == "cfdi:Receptor" || reader.Name == "Receptor") && !datosReceptorObtenidos)
                    {
                        // The receiver is taken from the first Receptor element in document order.
                        // Later Receptor elements are ignored.
                        string rfcReceptor = reader.GetAttribute("Rfc");
                        if (!string.IsNullOrEmpty(rfcReceptor))
                        {
                            result.RfcReceptor = rfcReceptor;
                        }
                        
                        string nombreReceptor = reader.GetAttribute("Nombre");
                        if (!string.IsNullOrEmpty(nombreReceptor))
                        {
                            result.NombreReceptor = nombreReceptor;
                        }
                        
                        datosReceptorObtenidos = true;
                        continue;
                    }

                    // Buscar nodo TimbreFiscalDigital con o sin prefijo, solo si aún no se han obtenido los datos
                    if ((reader.Name == "tfd:TimbreFiscalDigital" || reader.Name == "TimbreFiscalDigital") && !datosTimbreObtenidos)
                    {
                        // Datos del Timbre Fiscal Digital
                        var uuid = reader.GetAttribute("UUID");
                        // A missing or empty UUID leaves Uuid at its default. A UUID that can't be
                        // parsed either way ends as Guid.Empty, and no exception leaves this
                        // method.
                        if (!string.IsNullOrEmpty(uuid))
                        {
                            // Normalizar UUID: convertir a mayúsculas y eliminar espacios
                            uuid = uuid.ToUpper().Trim();
                            
                            // Intentar parsear y convertir a Guid
                            if (Guid.TryParse(uuid, out Guid uuidGuid))
                            {
                                result.Uuid = uuidGuid;
                            }
                            else
                            {
                                // Si TryParse falla, intentar con el constructor directo que es más permisivo
                                try
                                {
                                    result.Uuid = new Guid(uuid);
                                }
                                catch
                                {
                                    // Si todavía falla, usar Guid.Empty
                                    result.Uuid = Guid.Empty;
                                }
                            }
                        }
                        
                        // FechaTimbrado uses the same invariant parse as Fecha. If it fails,
                        // FechaCertificacionSat stays unset.
                        var fechaTimbrado = reader.GetAttribute("FechaTimbrado");
                        if (!string.IsNullOrEmpty(fechaTimbrado))
                        {
                            if (DateTime.TryParse(fechaTimbrado, CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime fechaTimbradoDate))
                            {
                                result.FechaCertificacionSat = fechaTimbradoDate;
                            }
                        }
                        
                        var rfcProv = reader.GetAttribute("RfcProvCertif");
                        if (!string.IsNullOrEmpty(rfcProv))
                        {
                            result.RfcPac = rfcProv;
                        }
                        
                        datosTimbreObtenidos = true;
                        continue;
                    }

                    // Buscar nodo Concepto y extraer solo la descripción
                    if (reader.Name == "cfdi:Concepto" || reader.Name == "Concepto")
                    {
                        // Solo capturar la descripción del primer Concepto (si no ya tenemos una)
                        if (string.IsNullOrEmpty(result.Observaciones))
                        {
                            // Observaciones holds only the first non-empty Concepto description.
                            // Later items are skipped once it is set, so an empty first
                            // description lets the next item fill it.
                            string descripcion = reader.GetAttribute("Descripcion");
                            if (!string.IsNullOrEmpty(descripcion))
                            {
                                result.Observaciones = descripcion;
                            }
                        }
                    }
                }

                // A stream with none of the expected elements returns an empty DownloadReqDocument
                // rather than null.
                return result;
            }
        }
    }
}
