/*
 * Turns a comprobante XML into the TalneRa service types, calls the service's getStamp and merges
 * the returned TimbreFiscalDigital back into the document. GetStamp_ drives the flow: it stores
 * the configuration and input XML, then getComprobante parses the XML, builds the original string,
 * optionally signs it and maps everything to the service type. After the call, the returned TFD is
 * converted to the domain type and placed first in the comprobante's Complemento, which is then
 * serialized into the stamped XML. The comprobante field is shared state: getComprobante sets it
 * and setTFD then changes it.
 */
using ComponenteFiscal.Domain;
using ComponenteFiscal.Domain.Schemas;
using ComponenteFiscal.TalneRa;
using ComponenteFiscal.Utilities;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml;

namespace ComponenteFiscal.Stamping
{
    class StampingClient_3_2 : StampingBase
    {
        /// <summary>
        /// Parsed from the input XML in getComprobante, then given the TFD by setTFD and serialized
        /// into xmlstr at the end of GetStamp_.
        /// </summary>
        Domain.Schemas.Comprobante comprobante;
        getStampResult result;

        /// <summary>
        /// StampingManager takes its client with First(), so it does not consult this match.
        /// </summary>
        public override bool _isValue(string value)
        {
            return (value == "StampinClient_3_2");
        }
        public override void GetStamp_(ComponenteFiscal.Domain.StampingConfiguration configuration)
        {
            // xmlstr must hold the input XML before getComprobante runs, because the original
            // string is built from it; the last steps below overwrite it with the stamped
            // document.
            xmlstr = configuration.SenderConfig.XmlDocument;
            stampingConfiguration = configuration;
            var stamping = new ComponenteFiscal.TalneRa.Britevex();
            // applyConfig applies the connection settings and returns the client as an object,
            // hence the cast back to Britevex.
            stamping = (Britevex)ComponenteFiscal.Utilities.WebClientConfigurator.applyConfig(stamping, configuration.Connection);
            // C# evaluates arguments left to right, so getComprobante runs first and sets
            // comprobante, originalStr and sello. Both helpers read stampingConfiguration, which
            // was assigned above.
            result = stamping.getStamp(getComprobante(), getControlTag());
            // The service's TFD is written out as XML and has characters that XmlUtil treats as
            // invalid removed. It is then read back as the domain TimbreFiscalDigital, which
            // converts it between the two classes.
            tfdStr = Serializer.SerializeObject<TalneRa.TimbreFiscalDigital>(result.TFD);
            tfdStr = XmlUtil.removeInvalidCharacters(tfdStr);
            tfd = Serializer.DeserializeObject<Domain.Schemas.TimbreFiscalDigital>(tfdStr);
            // Needs comprobante from getComprobante, and must run before the serialization below
            // so that the stamped XML contains the TFD.
            setTFD(tfdStr);
            xmlstr = Serializer.SerializeObject<Comprobante>(comprobante);
            informacionSaldo = result.InformacionSaldo;
            informacionAdicional = result.InformacionAdicional;
        }

        /// <summary>
        /// Licenciamiento is always created; Serial stays unset when LicenseConfig is null, a case
        /// StampingManager rejects before reaching here.
        /// </summary>
        ControlTag getControlTag()
        {
            var control = new ComponenteFiscal.TalneRa.ControlTag();
            control.licenciamiento = new ComponenteFiscal.TalneRa.Licenciamiento();
            if (stampingConfiguration.LicenseConfig != null)
            {
                control.licenciamiento.Serial = stampingConfiguration.LicenseConfig.SN;
            }
            return control;
        }
        /// <summary>
        /// Puts the TFD element first in Complemento.Any, followed by any existing complement
        /// nodes, and creates Complemento if it is absent. For example, existing [A, B] becomes
        /// [TFD, A, B], while a missing or empty Complemento becomes [TFD].
        /// </summary>
        void setTFD(string tfd)
        {
            List<XmlElement> nodes = new List<XmlElement>();
            XmlDocument doc = new XmlDocument();
            // Throws XmlException if the TFD string is not well-formed XML; the exception leaves
            // GetStamp_ uncaught.
            doc.LoadXml(tfd);
            XmlElement elem = doc.DocumentElement;
            nodes.Add(elem);
            if (comprobante.Complemento != null && comprobante.Complemento.Any != null && comprobante.Complemento.Any.Length > 0)
            {
                nodes.AddRange(comprobante.Complemento.Any);
            }
            if (comprobante.Complemento == null)
                comprobante.Complemento = new ComponenteFiscal.Domain.Schemas.ComprobanteComplemento();

            comprobante.Complemento.Any = nodes.ToArray();
        }
        /// <summary>
        /// Parses the same string that GetStamp_ put into xmlstr, so the domain object and the
        /// original string describe the same document.
        /// </summary>
        comprobante getComprobante()
        {
            comprobante = Serializer.DeserializeObject<Domain.Schemas.Comprobante>(stampingConfiguration.SenderConfig.XmlDocument);

            XmlUtil util = new XmlUtil();
            // Applies the XSLT at xsltPath to the input XML; the result is also the text that
            // getDocSign signs.
            originalStr = util.getCadenaOriginal(xmlstr, xsltPath);

            // getDocSign already returns an empty string when SignXml is off; this check keeps
            // that empty string from overwriting a sello that came in the XML.
            if (stampingConfiguration.SenderConfig.SignXml)
            {
                comprobante.sello = getDocSign();
            }

            return getComprobanteOrig(comprobante);
        }
        /// <summary>
        /// Copies the domain comprobante into the service type field by field. String amounts and
        /// dates are parsed to decimal and DateTime, nested arrays are rebuilt element by element,
        /// and enum values are translated case by case. Anything not handled here keeps the service
        /// type's default.
        /// </summary>
        comprobante getComprobanteOrig(Domain.Schemas.Comprobante comprobante)
        {
            // These fields are copied as they are; the two Specified flags set here are replaced
            // below when the matching value is present.
            var comp = new ComponenteFiscal.TalneRa.comprobante
            {
                certificado = comprobante.certificado,
                condicionesDePago = comprobante.condicionesDePago,
                fecha = comprobante.fecha,
                FechaFolioFiscalOrigSpecified = comprobante.FechaFolioFiscalOrigSpecified,
                folio = comprobante.folio,
                formaDePago = comprobante.formaDePago,
                FolioFiscalOrig = comprobante.FolioFiscalOrig,
                LugarExpedicion = comprobante.LugarExpedicion,
                metodoDePago = comprobante.metodoDePago,
                Moneda = comprobante.Moneda,
                MontoFolioFiscalOrigSpecified = comprobante.MontoFolioFiscalOrigSpecified,
                motivoDescuento = comprobante.motivoDescuento,
                noCertificado = comprobante.noCertificado,
                NumCtaPago = comprobante.NumCtaPago,
                sello = comprobante.sello,
                serie = comprobante.serie,
                SerieFolioFiscalOrig = comprobante.SerieFolioFiscalOrig,
                TipoCambio = comprobante.TipoCambio,
                version = comprobante.version,
            };
            // descuentoSpecified follows the parse result, so an unparsable descuento goes out as
            // not specified with value 0 instead of raising an error.
            if (comprobante.descuento != null)
            {
                decimal val;
                comp.descuentoSpecified = getDecimalValue(comprobante.descuento, out val);
                comp.descuento = val;
            }
            // With a date present, the flag becomes the parse result; with the string null, the
            // flag copied from the source stays.
            if (comprobante.FechaFolioFiscalOrig != null)
            {
                DateTime val;
                comp.FechaFolioFiscalOrigSpecified = getDateTimeValue(comprobante.FechaFolioFiscalOrig, out val);
                comp.FechaFolioFiscalOrig = val;
            }
            if (comprobante.MontoFolioFiscalOrig != null)
            {
                decimal val;
                comp.MontoFolioFiscalOrigSpecified = getDecimalValue(comprobante.MontoFolioFiscalOrig, out val);
                comp.MontoFolioFiscalOrig = val;
            }
            // subTotal and total have no Specified flag, so an unparsable string is sent as 0 with
            // no error.
            if (comprobante.subTotal != null)
            {
                decimal val;
                getDecimalValue(comprobante.subTotal, out val);
                comp.subTotal = val;
            }
            if (comprobante.total != null)
            {
                decimal val;
                getDecimalValue(comprobante.total, out val);
                comp.total = val;
            }
            // The Any array is assigned by reference, so the service object and the domain object
            // share the same node array.
            if (comprobante.Addenda != null)
            {
                comp.Addenda = new ComponenteFiscal.TalneRa.comprobanteAddenda();
                comp.Addenda.Any = comprobante.Addenda.Any;
            }
            // At this point Complemento does not hold the TFD yet; setTFD adds it to the domain
            // object only after the service call.
            if (comprobante.Complemento != null)
            {
                comp.Complemento = new ComponenteFiscal.TalneRa.comprobanteComplemento();
                comp.Complemento.Any = comprobante.Complemento.Any;
            }
            if (comprobante.Conceptos != null)
            {
                List<ArrayOfComprobanteConceptoConcepto> conceptos = new List<ArrayOfComprobanteConceptoConcepto>();
                foreach (var res in comprobante.Conceptos)
                {
                    var concep = new ArrayOfComprobanteConceptoConcepto
                    {
                        descripcion = res.descripcion,
                        noIdentificacion = res.noIdentificacion,
                        unidad = res.unidad,

                    };
                    // cantidad, importe and valorUnitario have no Specified flag; unparsable text
                    // becomes 0, and a null value keeps the service type's default.
                    if (res.cantidad != null)
                    {
                        decimal val;
                        getDecimalValue(res.cantidad, out val);
                        concep.cantidad = val;
                    }
                    if (res.importe != null)
                    {
                        decimal val;
                        getDecimalValue(res.importe, out val);
                        concep.importe = val;
                    }
                    if (res.valorUnitario != null)
                    {
                        decimal val;
                        getDecimalValue(res.valorUnitario, out val);
                        concep.valorUnitario = val;
                    }
                    if (res.Items != null)
                    {
                        List<object> items = new List<object>();
                        // Each item is checked against four domain types; an item matching none is
                        // dropped, so the output Items can be shorter than the input.
                        foreach (var ite in res.Items)
                        {
                            if (ite is Domain.Schemas.ComprobanteConceptoComplementoConcepto)
                            { items.Add(new ComponenteFiscal.TalneRa.ArrayOfComprobanteConceptoConceptoComplementoConcepto { Any = ((ComprobanteConceptoComplementoConcepto)ite).Any }); }
                            if (ite is Domain.Schemas.ComprobanteConceptoCuentaPredial)
                                items.Add(new ComponenteFiscal.TalneRa.ArrayOfComprobanteConceptoConceptoCuentaPredial { numero = ((ComprobanteConceptoCuentaPredial)ite).numero });
                            if (ite is Domain.Schemas.t_InformacionAduanera)
                            {
                                var inf = (Domain.Schemas.t_InformacionAduanera)ite;
                                items.Add(new ComponenteFiscal.TalneRa.t_InformacionAduanera { aduana = inf.aduana, fecha = inf.fecha, numero = inf.numero });
                            }
                            if (ite is Domain.Schemas.ComprobanteConceptoParte)
                            {
                                var parts = (ComprobanteConceptoParte)ite;
                                // Part amounts are already typed, so they are copied with their
                                // Specified flags and not parsed.
                                var arrayPart = new ArrayOfComprobanteConceptoConceptoParte()
                                {
                                    cantidad = parts.cantidad,
                                    descripcion = parts.descripcion,
                                    importe = parts.importe,
                                    importeSpecified = parts.importeSpecified,
                                    noIdentificacion = parts.noIdentificacion,
                                    unidad = parts.unidad,
                                    valorUnitario = parts.valorUnitario,
                                    valorUnitarioSpecified = parts.valorUnitarioSpecified
                                };
                                // A null or empty InformacionAduanera leaves the part's array
                                // unset, not empty.
                                if (parts.InformacionAduanera != null && parts.InformacionAduanera.Length > 0)
                                {
                                    arrayPart.InformacionAduanera = new ComponenteFiscal.TalneRa.t_InformacionAduanera[parts.InformacionAduanera.Length];
                                    for (int j = 0; j < parts.InformacionAduanera.Length; j++)
                                    {
                                        arrayPart.InformacionAduanera[j] = new ComponenteFiscal.TalneRa.t_InformacionAduanera { aduana = parts.InformacionAduanera[j].aduana, fecha = parts.InformacionAduanera[j].fecha, numero = parts.InformacionAduanera[j].numero };
                                    }
                                }
                                items.Add(arrayPart);
                            }
                        }
                        concep.Items = items.ToArray();
                    }
                    conceptos.Add(concep);
                }
                comp.Conceptos = conceptos.ToArray();
            }
            if (comprobante.Emisor != null)
            {
                comp.Emisor = new ComponenteFiscal.TalneRa.comprobanteEmisor
                {
                    nombre = comprobante.Emisor.nombre,
                    rfc = comprobante.Emisor.rfc,
                    DomicilioFiscal = getUbicacionFiscal(comprobante.Emisor.DomicilioFiscal),
                    ExpedidoEn = getUbicacion(comprobante.Emisor.ExpedidoEn)
                };
                // Every entry in Emisor.Items must be a ComprobanteEmisorRegimenFiscal; the cast
                // below throws InvalidCastException for any other type.
                if (comprobante.Emisor.Items != null && comprobante.Emisor.Items.Length > 0)
                {
                    comp.Emisor.RegimenFiscal = new ComponenteFiscal.TalneRa.comprobanteEmisorRegimenFiscal[comprobante.Emisor.Items.Length];
                    for (int i = 0; i < comprobante.Emisor.Items.Length; i++)
                    {
                        Domain.Schemas.ComprobanteEmisorRegimenFiscal reg = (Domain.Schemas.ComprobanteEmisorRegimenFiscal)comprobante.Emisor.Items[i];
                        comp.Emisor.RegimenFiscal[i] = new ComponenteFiscal.TalneRa.comprobanteEmisorRegimenFiscal { Regimen = reg.Regimen };
                    }
                }
            }
            if (comprobante.Impuestos != null)
            {
                comp.Impuestos = new ComponenteFiscal.TalneRa.comprobanteImpuestos
                {
                    totalImpuestosRetenidos = comprobante.Impuestos.totalImpuestosRetenidos,
                    totalImpuestosRetenidosSpecified = comprobante.Impuestos.totalImpuestosRetenidosSpecified,
                    totalImpuestosTrasladados = comprobante.Impuestos.totalImpuestosTrasladados,
                    totalImpuestosTrasladadosSpecified = comprobante.Impuestos.totalImpuestosTrasladadosSpecified
                };
                if (comprobante.Impuestos.Retenciones != null && comprobante.Impuestos.Retenciones.Length > 0)
                {
                    comp.Impuestos.Retenciones = new ComponenteFiscal.TalneRa.ArrayOfComprobanteImpuestosRetencionRetencion[comprobante.Impuestos.Retenciones.Length];
                    for (int i = 0; i < comprobante.Impuestos.Retenciones.Length; i++)
                    {
                        comp.Impuestos.Retenciones[i] = new ComponenteFiscal.TalneRa.ArrayOfComprobanteImpuestosRetencionRetencion { importe = comprobante.Impuestos.Retenciones[i].importe };
                        // Only ISR and IVA are translated; any other value leaves impuesto at the
                        // service enum's default.
                        switch (comprobante.Impuestos.Retenciones[i].impuesto)
                        {
                            case Domain.Schemas.ComprobanteImpuestosRetencionImpuesto.ISR: comp.Impuestos.Retenciones[i].impuesto = ComponenteFiscal.TalneRa.ArrayOfComprobanteImpuestosRetencionRetencionImpuesto.ISR; break;
                            case Domain.Schemas.ComprobanteImpuestosRetencionImpuesto.IVA: comp.Impuestos.Retenciones[i].impuesto = ComponenteFiscal.TalneRa.ArrayOfComprobanteImpuestosRetencionRetencionImpuesto.IVA; break;
                        }
                    }
                }
                if (comprobante.Impuestos.Traslados != null && comprobante.Impuestos.Traslados.Length > 0)
                {
                    comp.Impuestos.Traslados = new ComponenteFiscal.TalneRa.ArrayOfComprobanteImpuestosTrasladoTraslado[comprobante.Impuestos.Traslados.Length];
                    for (int i = 0; i < comprobante.Impuestos.Traslados.Length; i++)
                    {
                        comp.Impuestos.Traslados[i] = new ComponenteFiscal.TalneRa.ArrayOfComprobanteImpuestosTrasladoTraslado
                        {
                            importe = comprobante.Impuestos.Traslados[i].importe,
                            tasa = comprobante.Impuestos.Traslados[i].tasa
                        };
                        // Only IEPS and IVA are translated; tasa and importe are copied without
                        // conversion.
                        switch (comprobante.Impuestos.Traslados[i].impuesto)
                        {
                            case Domain.Schemas.ComprobanteImpuestosTrasladoImpuesto.IEPS: comp.Impuestos.Traslados[i].impuesto = ComponenteFiscal.TalneRa.ArrayOfComprobanteImpuestosTrasladoTrasladoImpuesto.IEPS; break;
                            case Domain.Schemas.ComprobanteImpuestosTrasladoImpuesto.IVA: comp.Impuestos.Traslados[i].impuesto = ComponenteFiscal.TalneRa.ArrayOfComprobanteImpuestosTrasladoTrasladoImpuesto.IVA; break;
                        }
                    }
                }
            }
            if (comprobante.Receptor != null)
            {
                comp.Receptor = new ComponenteFiscal.TalneRa.comprobanteReceptor
                {
                    nombre = comprobante.Receptor.nombre,
                    rfc = comprobante.Receptor.rfc,
                    Domicilio = getUbicacion(comprobante.Receptor.Domicilio)

                };
            }
            // Values other than the three listed leave tipoDeComprobante at the service enum's
            // default.
            switch (comprobante.tipoDeComprobante)
            {
                case ComprobanteTipoDeComprobante.egreso:
                    comp.tipoDeComprobante = TalneRa.comprobanteTipoDeComprobante.egreso; break;
                case ComprobanteTipoDeComprobante.ingreso:
                    comp.tipoDeComprobante = TalneRa.comprobanteTipoDeComprobante.ingreso; break;
                case ComprobanteTipoDeComprobante.traslado:
                    comp.tipoDeComprobante = TalneRa.comprobanteTipoDeComprobante.traslado; break;
            }
            return comp;
        }

        /// <summary>
        /// Parses with the invariant culture, so "1.5" reads the same whatever the host locale.
        /// On failure it returns false with 0.
        /// </summary>
        bool getDecimalValue(string value, out decimal tempValue)
        {
            tempValue = 0;
            try
            {
                // Uses NumberStyles.Number: "1,234.50" parses as 1234.50, while "1.5e3" fails
                // because exponents are not allowed.
                tempValue = decimal.Parse(value, CultureInfo.InvariantCulture);
                return true;
            }
            catch { }
            return false;
        }
        /// <summary>
        /// Culture-dependent; on failure it returns false with
        /// default(DateTime).
        /// </summary>
        bool getDateTimeValue(string value, out DateTime tempValue)
        {
            tempValue = default(DateTime);
            try
            {
                // ISO 8601 text such as "2015-03-01T10:00:00" parses the same in any culture;
                // day/month orders depend on the host.
                tempValue = DateTime.Parse(value);
                return true;
            }
            catch { }
            return false;
        }
        /// <summary>
        /// A null address maps to null, so an absent ExpedidoEn or Domicilio stays absent in the
        /// service object.
        /// </summary>
        TalneRa.t_Ubicacion getUbicacion(ComponenteFiscal.Domain.Schemas.t_Ubicacion dom)
        {
            if (dom == null)
                return null;
            return new TalneRa.t_Ubicacion
            {
                calle = dom.calle,
                codigoPostal = dom.codigoPostal,
                colonia = dom.colonia,
                estado = dom.estado,
                localidad = dom.localidad,
                municipio = dom.municipio,
                noExterior = dom.noExterior,
                noInterior = dom.noInterior,
                pais = dom.pais,
                referencia = dom.referencia
            };
        }
        /// <summary>
        /// Same copy as getUbicacion, but into the fiscal address type used for DomicilioFiscal.
        /// </summary>
        TalneRa.t_UbicacionFiscal getUbicacionFiscal(ComponenteFiscal.Domain.Schemas.t_UbicacionFiscal dom)
        {
            if (dom == null)
                return null;
            return new TalneRa.t_UbicacionFiscal
            {
                calle = dom.calle,
                codigoPostal = dom.codigoPostal,
                colonia = dom.colonia,
                estado = dom.estado,
                localidad = dom.localidad,
                municipio = dom.municipio,
                noExterior = dom.noExterior,
                noInterior = dom.noInterior,
                pais = dom.pais,
                referencia = dom.referencia
            };
        }
    }
}
