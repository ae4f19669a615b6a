/*
 * Turns one document's XML text into a list of FilterField entries for a Lucene index.
 * GetFilterTerms reads the Metadata Type attribute to pick a DocumentType, adds shared metadata
 * fields, then adds the fields listed for that type. Every value is cut out of the raw text by
 * chained regular expressions, not by an XML parser, and those patterns stop at a line break, so
 * attributes on a later line of an element are not seen. The single-value helpers each return one
 * field or null, while GetXMLValues and GetXMLMultipleValue collect every matching DocumentRef
 * element.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Indexer.Interface.Items;
using Indexer.Interface;
using Lucene.Net.Documents;

using Indexer.Implement.Index.Metadata;

using Newtonsoft.Json;

namespace Indexer.Implement.Index.Viewer
{
    class DocumentFields
    {

        /// <summary>
        /// Serves both as the index field name for the serialized references and as the ObjectsType
        /// value that makes GetXMLMultipleValue build DocumentReference objects.
        /// </summary>
        private const string kDocumentReferences = "DocumentReferences";
        /// <summary>
        /// Most helper results are added unchecked, so the list holds a null for each such field
        /// that is missing, empty or fails to parse. The NumOrdenTramite lookups and the Nomina and
        /// Pago gates are tested before anything is added. The order is fixed: shared metadata
        /// first, then the fields of the matched case.
        /// </summary>
        public List<FilterField> GetFilterTerms(string xml)
        {

            List<FilterField> result = new List<FilterField>();

            // Reading the type fails soft. A missing Metadata Type or a name outside DocumentType
            // gives UNDEFINED, which skips the shared block below and lands in the UNDEFINED case.
            DocumentType type = GetDocumentType(xml);

            if(type!= DocumentType.UNDEFINED)
            { 
            result.Add(GetXMLValue("Metadata", "Type", "type", xml));
            result.Add(GetXMLValue("Metadata", "Hash", "hash", xml));
            result.Add(GetXMLValue("Metadata", "Status", "status", xml));            
            result.Add(GetXMLValue("Metadata", "GuidDocument", "guid", xml));

                
            // GetXMLValues appends through the ref list rather than returning, adding one
            // guidReference or appTypeReference entry per DocumentRef tag with a quoted value.
            // When there are zero tags, no entry is added at all, not even a null.
            GetXMLValues("DocumentRef", "Guid", "guidReference", xml, ref result);
            GetXMLValues("DocumentRef", "ApplicationType", "appTypeReference", xml, ref result);

            // The trailing space makes the pattern require a space right after the tag name, so a
            // longer tag such as DocumentRefs is not picked up. All matched tags become one JSON
            // array entry. That entry is [] when none match and null if an enum attribute cannot
            // be parsed.
            result.Add(GetXMLMultipleValue("DocumentRef ", kDocumentReferences, xml, kDocumentReferences));

            result.Add(GetXMLValue("MetadataEstatusApp", "Value", "appStatus", xml));            
            result.Add(GetXMLValue("UserResponsibleApp", "Value", "usuarioresponsable", xml));            
            result.Add(GetXMLValue("ReferenceApp", "Value", "referencia", xml));            
            result.Add(GetXMLValue("NotesApp", "Value", "observaciones", xml));

            // Unlike the other dates, this format quotes the T and reads up to seven fraction
            // digits plus an offset. GetXMLValueDate replaces the text with a tick count either
            // way.
            result.Add(GetXMLValueDate("Metadata", "TimeStamp", "timeStamp", xml, "yyyy-MM-dd'T'HH:mm:ss.FFFFFFFzzz"));

            result.Add(GetXMLValue("ProcessApp", "Value", "proceso", xml));
            }
            FilterField doc =null;

            switch (type)
            {
                case DocumentType.RETENCIONES:
                    

                    // Node names ending in a space, such as "Retenciones " and "Totales ", only
                    // match a tag name followed by a space. Names without one also match any
                    // longer tag name that begins with them, since the pattern does not mark where
                    // the name ends.
                    result.Add(GetXMLValue("Emisor", "RFCEmisor", "emisor rfc", xml, Field.Index.ANALYZED));
                    // The trailing true sets forceSortable; in this method it is set only on the
                    // nombre and ClaveDescripcion fields.
                    result.Add(GetXMLValue("Emisor", "NomDenRazSocE", "emisor nombre", xml, Field.Index.ANALYZED, true));
                    result.Add(GetXMLValue("Nacional", "RFCRecep", "receptor rfc", xml, Field.Index.ANALYZED));
                    result.Add(GetXMLValue("Nacional", "NomDenRazSocR", "receptor nombre", xml, Field.Index.ANALYZED, true));
                    result.Add(GetXMLValueDate("Retenciones ", "FechaExp", "fecha", xml, "yyyy-MM-ddTHH:mm:sszzz"));
                    result.Add(GetXMLValue("Retenciones ", "FolioInt", "folioStr", xml));
                    // FLOAT values are parsed with double.Parse and written back with the current
                    // culture, so under a culture using '.' as the decimal separator "1500.50" is
                    // stored as "1500.5". Text that does not parse yields null.
                    result.Add(GetXMLValue("Totales ", "montoTotRet", "total", xml, Type.FLOAT));
                    result.Add(GetXMLValue("TimbreFiscalDigital", "UUID", "uuid", xml));

                    result.Add(GetXMLValue("NoPaymentStatusApp", "Value", "appNoPaymentStatus", xml));

                    result.Add(GetXMLValue("ValidationStatus ", "Value", "estado validacion", xml));

                    result.Add(GetXMLValue("AdditionalRetenciones", "ClaveDescripcion", "ClaveDescripcion", xml, Field.Index.ANALYZED, true));

                    break;

                case DocumentType.DPIVA:
                    

                    result.Add(GetXMLValue("DPIVA", "Periodo", "Mes", xml));
                    result.Add(GetXMLValue("DPIVA", "Ejercicio", "Anio", xml));
                    result.Add(GetXMLValueDate("AdditionalDoctoDigital", "EmisionDate", "EmisionDate", xml, "yyyy-MM-ddTHH:mm:ss"));
                    result.Add(GetXMLValue("AdditionalDoctoDigital", "OperationNum", "noOperacion", xml));
                    result.Add(GetXMLValue("AdditionalDoctoDigital", "PdfAcknowledgmentGuid", "GuidAcusePDF", xml));
                    result.Add(GetXMLValue("AdditionalDoctoDigital", "XmlAcknowledgmentGuid", "GuidAcuseXML", xml));
                    result.Add(GetXMLValue("AdditionalDoctoDigital", "PeriodDesc", "periodoDesc", xml));
                    result.Add(GetXMLValue("AdditionalDoctoDigital", "FileName", "FileName", xml));

                    result.Add(GetXMLValue("ValidationStatus ", "Value", "estado validacion", xml));
                    break;

                case DocumentType.CFDI:
                case DocumentType.CFD:

                    FilterField version = null;
                    string comprobanteVersion = "";
                    try
                    {
                        // The version is read from the opening Comprobante tag only. Whitespace is
                        // required before the attribute, so a longer name ending in version is
                        // skipped. Lowercase version is tried first, then Version.
                        version = GetXMLValueFromNodeHeader("Comprobante", "version", "", xml, Field.Index.ANALYZED, Type.STRING);
                        
                        if (version == null)
                        {
                            version = GetXMLValueFromNodeHeader("Comprobante", "Version", "", xml, Field.Index.ANALYZED, Type.STRING);    
                        }

                        if (version != null)
                        {
                            comprobanteVersion = version.value;
                        }
                        else
                        {
                            // This break leaves the whole switch, not just the try. A CFDI or CFD
                            // without a version attribute therefore gets only the shared metadata
                            // and none of the fields below.
                            break;
                        }

                    }
                    catch (Exception ex)
                    {

                    }

                    // Only the exact text 3.3 selects the capitalised attribute names in the else
                    // branch; any other version, such as 3.2, uses the lowercase names.
                    if (comprobanteVersion != "3.3")
                    {
                        result.Add(GetXMLValue("Emisor", "rfc", "emisor rfc", xml, Field.Index.ANALYZED));
                    result.Add(GetXMLValue("Emisor", "nombre", "emisor nombre", xml, Field.Index.ANALYZED, true));
                    result.Add(GetXMLValue("Receptor", "rfc", "receptor rfc", xml, Field.Index.ANALYZED));
                    result.Add(GetXMLValue("Receptor", "nombre", "receptor nombre", xml, Field.Index.ANALYZED, true));
                    result.Add(GetXMLValueDate("Comprobante ", "fecha", "fecha", xml, "yyyy-MM-ddTHH:mm:ss"));
                    result.Add(GetXMLValue("Comprobante ", "folio", "folio", xml));
                    result.Add(GetXMLValue("Comprobante ", "total", "total", xml, Type.FLOAT));
                    result.Add(GetXMLValue("Comprobante ", "serie", "serie", xml,Field.Index.ANALYZED));
                    result.Add(GetXMLValue("Comprobante ", "tipoDeComprobante", "tipocomprobante", xml, Field.Index.ANALYZED));
                    result.Add(GetXMLValue("TimbreFiscalDigital", "UUID", "uuid", xml));

                    result.Add(GetXMLValue("NoPaymentStatusApp", "Value", "appNoPaymentStatus", xml));

                    result.Add(GetXMLValue("ValidationStatus ", "Value", "estado validacion", xml));
                    result.Add(GetXMLValue("SourceFile ", "Value", "archivo origen", xml, Field.Index.ANALYZED));

                    }else
                    {
                        result.Add(GetXMLValue("Emisor", "Rfc", "emisor rfc", xml, Field.Index.ANALYZED));
                        result.Add(GetXMLValue("Emisor", "Nombre", "emisor nombre", xml, Field.Index.ANALYZED, true));
                        result.Add(GetXMLValue("Receptor", "Rfc", "receptor rfc", xml, Field.Index.ANALYZED));
                        result.Add(GetXMLValue("Receptor", "Nombre", "receptor nombre", xml, Field.Index.ANALYZED, true));
                        result.Add(GetXMLValueDate("Comprobante ", "Fecha", "fecha", xml, "yyyy-MM-ddTHH:mm:ss"));

                        result.Add(GetXMLValue("Comprobante ", "Folio", "folio", xml));
                        // GetXMLValueSpaceBefore needs whitespace before the attribute. On a line
                        // like <ns:Comprobante SubTotal="100" Total="116">, the plain GetXMLValue
                        // would find Total inside SubTotal first and return 100; this call returns
                        // 116.
                        result.Add(GetXMLValueSpaceBefore("Comprobante ", "Total", "total", xml, Field.Index.ANALYZED, Type.FLOAT));

                        result.Add(GetXMLValue("Comprobante ", "Serie", "serie", xml, Field.Index.ANALYZED));
                        result.Add(GetXMLValue("Comprobante ", "TipoDeComprobante", "tipocomprobante", xml, Field.Index.ANALYZED));
                        result.Add(GetXMLValue("TimbreFiscalDigital", "UUID", "uuid", xml));

                        result.Add(GetXMLValue("NoPaymentStatusApp", "Value", "appNoPaymentStatus", xml));

                        result.Add(GetXMLValue("ValidationStatus ", "Value", "estado validacion", xml));
                        result.Add(GetXMLValue("SourceFile ", "Value", "archivo origen", xml, Field.Index.ANALYZED));
                    }

                    #region Nomina
                    // A quoted NumEmpleado on the first Nomina tag gates the whole payroll block.
                    // When it is absent, nothing from the block is added, not even a null.
                    FilterField nomina = GetXMLValue("Nomina", "NumEmpleado", "Nom NumEmpleado", xml);

                    if (nomina != null)
                    {
                        result.Add(nomina);

                        // This value is read with an empty field name and is never added. It only
                        // picks the source of Nom Retencion: the Nomina tag when the version is
                        // exactly 1.2, otherwise totalImpuestosRetenidos on the first Impuestos
                        // tag followed by a space.
                        FilterField version1_2 = GetXMLValue("Nomina ", "Version", "", xml);

                        if (version1_2 != null && version1_2.value == "1.2")
                        {
                        result.Add(GetXMLValue("Nomina ", "TotalImpuestosRetenidos", "Nom Retencion", xml, Type.FLOAT));
                        }
                        else
                        {
                            result.Add(GetXMLValue("Impuestos ", "totalImpuestosRetenidos", "Nom Retencion", xml, Type.FLOAT));
                        }

                        result.Add(GetXMLValue("Nomina", "RegistroPatronal", "Nom RegistroPatronal", xml));
                        result.Add(GetXMLValue("Nomina", "PeriodicidadPago", "Nom PeriodicidadPago", xml));
                        result.Add(GetXMLValue("Nomina", "Departamento", "Nom Departamento", xml));
                        result.Add(GetXMLValue("Nomina", "NumSeguridadSocial", "Nom NumSeguridadSocial", xml));
                        result.Add(GetXMLValueDate("Nomina", "FechaPago", "Nom FechaPago", xml, "yyyy-MM-dd"));

                        // Same 3.3 switch as above, choosing between subTotal/descuento and
                        // SubTotal/Descuento.
                        if (comprobanteVersion != "3.3")
                        {
                        result.Add(GetXMLValue("Comprobante ", "subTotal", "Nom SubTotal", xml, Type.FLOAT));
                        result.Add(GetXMLValue("Comprobante ", "descuento", "Nom Descuento", xml, Type.FLOAT));
                        }else
                        {
                            result.Add(GetXMLValue("Comprobante ", "SubTotal", "Nom SubTotal", xml, Type.FLOAT));
                            result.Add(GetXMLValue("Comprobante ", "Descuento", "Nom Descuento", xml, Type.FLOAT));
                        }

                        result.Add(GetXMLValueDate("AdditionalNominas", "StartPeriodDate", "Nom FechaInicialPago", xml, "yyyy-MM-ddTHH:mm:ss"));
                        result.Add(GetXMLValueDate("AdditionalNominas", "EndPeriodDate", "Nom FechaFinalPago", xml, "yyyy-MM-ddTHH:mm:ss"));

                        result.Add(GetXMLValue("AdditionalNominas", "Period", "Nom Periodo", xml, Type.FLOAT));
                        result.Add(GetXMLValue("AdditionalNominas", "Year", "Nom Ejercicio", xml, Type.FLOAT));
                        result.Add(GetXMLValue("AdditionalNominas", "TotalPayroll", "Nom NetoRecibo", xml, Type.FLOAT));
                        result.Add(GetXMLValue("AdditionalNominas", "SalaryType", "NomTipoSalario", xml));

                    }
                    #endregion

                    #region ComplementoPagos

                    // The first Pago tag's FormaDePagoP gates the payment block. Because this node
                    // name has no trailing space, its pattern can also start at a longer tag such
                    // as Pagos. The lookups below use "Pago " and so need a space after the name.
                    FilterField pagos = GetXMLValue("Pago", "FormaDePagoP", "formadepagop", xml);

                    if (pagos != null)
                    {
                        result.Add(pagos);
                        result.Add(GetXMLValue("Pago ", "NumOperacion", "numoperacion", xml));
                        result.Add(GetXMLValue("Pago ", "Monto", "monto", xml));
                        result.Add(GetXMLValue("Pago ", "RfcEmisorCtaOrd", "rfcemisorctaord", xml));
                        result.Add(GetXMLValue("Pago ", "CtaOrdenante", "ctaordenante", xml));
                        result.Add(GetXMLValue("Pago ", "RfcEmisorCtaBen", "rfcemisorctaben", xml));
                        result.Add(GetXMLValue("Pago ", "CtaBeneficiario", "ctabeneficiario", xml));
                        result.Add(GetXMLValue("Pago ", "MonedaP", "monedap", xml));
                        result.Add(GetXMLValue("Pago ", "FormaDePagoP", "formadepagop", xml));
                        result.Add(GetXMLValue("Pago ", "TipoCambioP", "tipocambiop", xml));


                    }
                    #endregion



                    break;
                case DocumentType.POLIZAS:
                case DocumentType.POLIZAS13:
                

                    result.Add(GetXMLValue("Polizas", "RFC", "rfc", xml));
                    result.Add(GetXMLValue("Polizas", "Mes", "Mes", xml));
                    result.Add(GetXMLValue("Polizas", "Anio", "Anio", xml));



                    doc = null;
                    // NumOrden wins and NumTramite is the fallback, and both are stored as
                    // NumOrdenTramite. Unlike most lookups, nothing is added when neither
                    // attribute is found.
                    doc = GetXMLValue("Polizas", "NumOrden", "NumOrdenTramite", xml);

                    if (doc != null && doc.value.Length > 0)
                    {
                        result.Add(doc);
                    }
                    else
                    {
                        doc = GetXMLValue("Polizas", "NumTramite", "NumOrdenTramite", xml);
                        if (doc != null && doc.value.Length > 0)
                        {
                            result.Add(doc);
                        }
                    }

                    result.Add(GetXMLValue("Polizas", "TipoSolicitud", "TipoSolicitud", xml));
                    // The same EmisionDate value is stored twice, under EmisionDate and under
                    // fecha, so these types also carry a fecha field like the CFDI and Retenciones
                    // cases.
                    result.Add(GetXMLValueDate("AdditionalAccounting", "EmisionDate", "EmisionDate", xml, "yyyy-MM-ddTHH:mm:ss"));
                    result.Add(GetXMLValueDate("AdditionalAccounting", "EmisionDate", "fecha", xml, "yyyy-MM-ddTHH:mm:ss"));

                    break;
                case DocumentType.BALANZA:
                case DocumentType.BALANZA13:

                    result.Add(GetXMLValue("Balanza", "RFC", "rfc", xml));
                    result.Add(GetXMLValue("Balanza", "Mes", "Mes", xml));
                    result.Add(GetXMLValue("Balanza", "Anio", "Anio", xml));
                    result.Add(GetXMLValue("Balanza", "TipoEnvio", "TipoEnvio", xml));
                    result.Add(GetXMLValueDate("AdditionalAccounting", "EmisionDate", "EmisionDate", xml, "yyyy-MM-ddTHH:mm:ss"));
                    result.Add(GetXMLValueDate("AdditionalAccounting", "EmisionDate", "fecha", xml, "yyyy-MM-ddTHH:mm:ss"));
                    break;
                case DocumentType.CATALOGOCUENTAS:
                case DocumentType.CATALOGOCUENTAS13:

                    result.Add(GetXMLValue("Catalogo", "RFC", "rfc", xml));
                    result.Add(GetXMLValue("Catalogo", "Mes", "Mes", xml));
                    result.Add(GetXMLValue("Catalogo", "Anio", "Anio", xml));
                    result.Add(GetXMLValueDate("AdditionalAccounting", "EmisionDate", "EmisionDate", xml, "yyyy-MM-ddTHH:mm:ss"));
                    result.Add(GetXMLValueDate("AdditionalAccounting", "EmisionDate", "fecha", xml, "yyyy-MM-ddTHH:mm:ss"));
                    break;
                case DocumentType.AUXILIARCTAS:
                case DocumentType.AUXILIARCTAS13:


                    result.Add(GetXMLValue("AuxiliarCtas", "RFC", "rfc", xml));
                    result.Add(GetXMLValue("AuxiliarCtas", "Mes", "Mes", xml));
                    result.Add(GetXMLValue("AuxiliarCtas", "Anio", "Anio", xml));
                    result.Add(GetXMLValue("AuxiliarCtas", "TipoSolicitud", "TipoSolicitud", xml));

                    doc = null;
                    doc = GetXMLValue("AuxiliarCtas", "NumOrden", "NumOrdenTramite", xml);

                    if (doc != null && doc.value.Length > 0)
                    {
                        result.Add(doc);
                    }
                    else
                    {
                        doc = GetXMLValue("AuxiliarCtas", "NumTramite", "NumOrdenTramite", xml);
                        if (doc != null && doc.value.Length > 0)
                        {
                            result.Add(doc);
                        }
                    }


                    result.Add(GetXMLValueDate("AdditionalAccounting", "EmisionDate", "fecha", xml, "yyyy-MM-ddTHH:mm:ss"));
                    result.Add(GetXMLValueDate("AdditionalAccounting", "EmisionDate", "EmisionDate", xml, "yyyy-MM-ddTHH:mm:ss"));
                    break;
                case DocumentType.AUXILIARFOLIOS:
                case DocumentType.AUXILIARFOLIOS13:


                    result.Add(GetXMLValue("RepAuxFol", "RFC", "rfc", xml));
                    result.Add(GetXMLValue("RepAuxFol", "Mes", "Mes", xml));
                    result.Add(GetXMLValue("RepAuxFol", "Anio", "Anio", xml));
                    result.Add(GetXMLValue("RepAuxFol", "TipoSolicitud", "TipoSolicitud", xml));
                    doc = GetXMLValue("RepAuxFol", "NumOrden", "NumOrdenTramite", xml);

                    if (doc != null && doc.value.Length > 0)
                    {
                        result.Add(doc);
                    }
                    else
                    {
                        doc = GetXMLValue("RepAuxFol", "NumTramite", "NumOrdenTramite", xml);
                        if (doc != null && doc.value.Length > 0)
                        {
                            result.Add(doc);
                        }
                    }

                    result.Add(GetXMLValueDate("AdditionalAccounting", "EmisionDate", "EmisionDate", xml, "yyyy-MM-ddTHH:mm:ss"));
                    result.Add(GetXMLValueDate("AdditionalAccounting", "EmisionDate", "fecha", xml, "yyyy-MM-ddTHH:mm:ss"));

                    break;
                case DocumentType.CERTIFICATE:
                    
                    result.Add(GetXMLValue("CertificadoPublico", "SerialNumber", "SerialNumber", xml));

                    break;
                case DocumentType.UNDEFINED:
                    

                    // With no recognised type, no shared metadata was added. Only the lowercase
                    // Emisor and Receptor attributes and the Comprobante fecha are tried.
                    result.Add(GetXMLValue("Emisor", "rfc", "emisor rfc", xml));
                    result.Add(GetXMLValue("Emisor", "nombre", "emisor nombre", xml, Field.Index.ANALYZED, true));
                    result.Add(GetXMLValue("Receptor", "rfc", "receptor rfc", xml));
                    result.Add(GetXMLValue("Receptor", "nombre", "receptor nombre", xml, Field.Index.ANALYZED, true));
                    result.Add(GetXMLValueDate("Comprobante ", "fecha", "fecha", xml, "yyyy-MM-ddTHH:mm:ss"));

                    break;
                case DocumentType.OTHER:
                    result.Add(GetXMLValue("Document", "Type", "documentType", xml));
                    result.Add(GetXMLValue("SourceFile ", "Value", "archivo origen", xml, Field.Index.ANALYZED));
                    break;
            }

            return result;
        }

        /// <summary>
        /// Enum.Parse ignores case here, so cfdi gives CFDI. A missing Type makes .value
        /// dereference null. That exception, like one for an unknown name, is swallowed and
        /// UNDEFINED is returned.
        /// </summary>
        private static DocumentType GetDocumentType(string xml)
        {
            DocumentType type = DocumentType.UNDEFINED;
            try
            {
                string typeStr = GetXMLValue("Metadata", "Type", "type", xml).value;
                if (typeStr != null)
                {
                    type = (DocumentType)Enum.Parse(typeof(DocumentType), typeStr, true);
                }
            }
            catch (Exception ex)
            {

            }

            return type;
        }


        /// <summary>
        /// Returns a field whose value is the parsed DateTime's Ticks as text, or null. The first
        /// attempt uses the caller's format with the current culture; a FormatException switches to
        /// the fallbacks below.
        /// </summary>
        private static FilterField GetXMLValueDate(string node, string attribute, string name, string xml, string fromat = "yyyy-MM-ddTHH:mm:ss")
        {

            FilterField result = GetXMLValue(node, attribute, name, xml);

            string value = string.Empty;
            DateTime date = new DateTime();

            try
            {
                // A null from GetXMLValue throws on .value here, and the general catch keeps the
                // result null.
                value = result.value.Replace("\"", "");

                date = DateTime.ParseExact(value, fromat, null);
            }
            catch (System.FormatException ex)
            {
                // 19 is the length of yyyy-MM-ddTHH:mm:ss. A longer value, for instance one with
                // fraction digits or an offset the format did not expect, is cut to that prefix.
                // The offset is then dropped and the clock time is used as written. Shorter values
                // go to a culture-based TryParse.
                if (value.Length >= 19)
                {
                    value = value.Substring(0, 19);
                    if (!DateTime.TryParseExact(value, "yyyy-MM-ddTHH:mm:ss", null, System.Globalization.DateTimeStyles.None, out date))
                    {
                        result = null;
                    }
                }
                else
                {
                    
                     // A value that still does not parse gives null, like any other failure.
                     if (!DateTime.TryParse(value, out date))
                     {
                         result = null;
                     }
                }

            }
            catch (Exception ex)
            {
                result = null;
            }

            if (result != null)
            {
                result.value = date.Ticks.ToString();
            }
            return result;
        }

        /// <summary>
        /// The three short overloads fill in defaults and forward to the full one. Passing a
        /// Field.Index implies STRING, passing a Type implies ANALYZED, and the four-argument form
        /// means STRING, ANALYZED and not sortable.
        /// </summary>
        private static FilterField GetXMLValue(string node, string attribute, string name, string xml, Field.Index indexAnalyzed, bool forceSortable = false)
        {
            return GetXMLValue(node, attribute, name, xml, indexAnalyzed, Type.STRING,forceSortable);
        }

        private static FilterField GetXMLValue(string node, string attribute, string name, string xml, Type type, bool forceSortable = false)
        {

            return GetXMLValue(node, attribute, name, xml, Field.Index.ANALYZED, type,forceSortable);


        }


        private static FilterField GetXMLValue(string node, string attribute, string name, string xml, Type type = Type.STRING)
        {
            return GetXMLValue(node, attribute, name, xml, Field.Index.ANALYZED, type, false);
        }

        /// <summary>
        /// Three chained matches do the work. The first finds the first tag whose name, after an
        /// optional prefix such as ns:, starts with node, and keeps the rest of that line. The
        /// second finds attribute= followed by a quoted or bare value. The third keeps the text
        /// from the first quote onward, and all quotes are then removed.
        /// </summary>
        private static FilterField GetXMLValue(string node, string attribute, string name, string xml, Field.Index indexAnalyzed, Type type, bool forceSortable = false)
        {
            string value = string.Empty;
            FilterField result = null;
            try
            {
                // For <ns:Emisor Rfc="ABC" Nombre="X">, node Emisor and attribute Rfc give
                // Rfc="ABC", then "ABC", then ABC. A bare value like Rfc=ABC has no quote, so it
                // ends as an empty string and null. The attribute is matched case-sensitively and
                // is not anchored to the start of a word.
                value = Regex.Match(Regex.Match(Regex.Match(xml, "<(\\w*:)?" + node + ".*").Value, attribute + "\\s*=\\s*(?:\"(?<1>[^\"]*)\"|(?<1>\\S+))").Value, "\".*").Value;
                value = value.Replace("\"", "");

                Type typeValue;

                // Any exception, including double.Parse on an empty or non-numeric string, is
                // caught and leaves the result null.
                if (type == Type.FLOAT)
                {
                    value = double.Parse(value).ToString();
                    typeValue = Type.FLOAT;
                }
                else
                {
                    typeValue = Type.STRING;
                }

                if (value.Length > 0)
                {
                    result = new FilterField(node, attribute, name, value, typeValue, indexAnalyzed);
                    result.forceSortable = forceSortable;
                }
            }
            catch (Exception ex)
            {

            }
            return result;
        }

        /// <summary>
        /// Identical to the full GetXMLValue except that whitespace must come before the attribute,
        /// which stops a search for Total from matching inside SubTotal.
        /// </summary>
        private static FilterField GetXMLValueSpaceBefore(string node, string attribute, string name, string xml, Field.Index indexAnalyzed, Type type, bool forceSortable = false)
        {
            string value = string.Empty;
            FilterField result = null;
            try
            {
                value = Regex.Match(Regex.Match(Regex.Match(xml, "<(\\w*:)?" + node + ".*").Value, "\\s+" + attribute + "\\s*=\\s*(?:\"(?<1>[^\"]*)\"|(?<1>\\S+))").Value, "\".*").Value;
                value = value.Replace("\"", "");

                Type typeValue;

                if (type == Type.FLOAT)
                {
                    value = double.Parse(value).ToString();
                    typeValue = Type.FLOAT;
                }
                else
                {
                    typeValue = Type.STRING;
                }

                if (value.Length > 0)
                {
                    result = new FilterField(node, attribute, name, value, typeValue, indexAnalyzed);
                    result.forceSortable = forceSortable;
                }
            }
            catch (Exception ex)
            {

            }
            return result;
        }

        /// <summary>
        /// Like GetXMLValueSpaceBefore, but the tag pattern runs only to the '&gt;' that closes the
        /// opening tag instead of to the end of the line. Attributes of child elements written on
        /// the same line are therefore not searched.
        /// </summary>
        private static FilterField GetXMLValueFromNodeHeader(string node, string attribute, string name, string xml, Field.Index indexAnalyzed, Type type, bool forceSortable = false)
        {
            string value = string.Empty;
            FilterField result = null;
            try
            {
                value = Regex.Match(Regex.Match(Regex.Match(xml, "<(\\w*:)?" + node + "\\s*(\\w*:)?(\\s*\\w*=(\".*?\")\\s*)*>").Value, "\\s+" + attribute + "\\s*=\\s*(?:\"(?<1>[^\"]*)\"|(?<1>\\S+))").Value, "\".*").Value;
                value = value.Replace("\"", "");

                Type typeValue;

                if (type == Type.FLOAT)
                {
                    value = double.Parse(value).ToString();
                    typeValue = Type.FLOAT;
                }
                else
                {
                    typeValue = Type.STRING;
                }

                if (value.Length > 0)
                {
                    result = new FilterField(node, attribute, name, value, typeValue, indexAnalyzed);
                    result.forceSortable = forceSortable;
                }
            }
            catch (Exception ex)
            {

            }
            return result;
        }

        /// <summary>
        /// Unlike the single-value helpers, the tag must have no prefix, and each match runs from
        /// &lt;node to just before a "/&gt;" or closing tag on the same line. For &lt;DocumentRef
        /// Guid="a"/&gt; the match stops before the final quote, so the bare-value branch takes "a
        /// and stripping quotes leaves a.
        /// </summary>
        private static void GetXMLValues(string node, string attribute, string name, string xml, ref List<FilterField> result)
        {
            string value = string.Empty;
            FilterField filter = null;
            try
            {
                MatchCollection collection = Regex.Matches(xml, "<" + node + "(.(?!(/>|</" + node + ">)))*");

                foreach (Match node_xml in collection)
                {


                    value = Regex.Match(Regex.Match(node_xml.Value, attribute + "\\s*=\\s*(?:\"(?<1>[^\"]*)\"|(?<1>\\S+))").Value, "\".*").Value;
                    value = value.Replace("\"", "");

                    if (value.Length > 0)
                    {
                        // The five-argument constructor makes each entry STRING and not sortable.
                        // An exception ends the loop but keeps the entries already added.
                        filter = new FilterField(node, attribute, name, value, Field.Index.ANALYZED);

                        result.Add(filter);
                    }

                }

            }
            catch (Exception ex)
            {

            }

        }



        /// <summary>
        /// Returns an empty string rather than null when the attribute is missing, because a failed
        /// Match has an empty Value; callers test Length.
        /// </summary>
        private static string GetNodeValue(Match node, string atribute)
        {
            string value = string.Empty;
            return Regex.Match(Regex.Match(node.Value, atribute + "\\s*=\\s*(?:\"(?<1>[^\"]*)\"|(?<1>\\S+))").Value, "\".*").Value.Replace("\"", "");

        }



        /// <summary>
        /// Builds one DocumentReference per matched tag from its Guid, AggregationType,
        /// ApplicationType and Comment, and stores the list as a JSON array in a single field whose
        /// attribute is value. For any ObjectsType other than kDocumentReferences, the field is
        /// still returned, with an empty value.
        /// </summary>
        private static FilterField GetXMLMultipleValue(string node, string name, string xml, string ObjectsType)
        {
            string value = string.Empty;
            FilterField filter = null;
            string name_property = string.Empty;
            try
            {

                MatchCollection collection = Regex.Matches(xml, "<" + node + "(.(?!(/>|</" + node + ">)))*");

                if(ObjectsType == kDocumentReferences)
                {
                List<DocumentReference> documentReferences = new List<DocumentReference>();

                foreach (Match node_xml in collection)
                {
                    DocumentReference docRef = new DocumentReference();

                    value = GetNodeValue(node_xml, "Guid");
                    if (value.Length > 0)
                    {
                        docRef.Guid = value;
                    }

                    value = GetNodeValue(node_xml, "AggregationType");
                    if (value.Length > 0)
                    {
                        // Enum.Parse is case-sensitive here, unlike in GetDocumentType. A value it
                        // cannot read throws, and the whole method then returns null instead of a
                        // partial list.
                        docRef.AggregationType = (DocumentRefAggregationType)Enum.Parse(typeof(DocumentRefAggregationType), value);
                        
                    }

                    value = GetNodeValue(node_xml, "ApplicationType");
                    if (value.Length > 0)
                    {
                        docRef.ApplicationType = (DocumentRefApplicationType)Enum.Parse(typeof(DocumentRefApplicationType), value);   
                    }

                    value = GetNodeValue(node_xml, "Comment");
                    if (value.Length > 0)
                    {
                        docRef.Comment = value;
                    }

                        // A reference is added even when none of the four attributes was found, so
                        // each matched tag yields one array element.
                        documentReferences.Add(docRef);
                    

                }

                    

                    value = JsonConvert.SerializeObject(documentReferences);
                }
                


                filter = new FilterField(node,"value",name, value, Field.Index.ANALYZED);

                return filter;
            }
            catch (Exception ex)
            {

                filter = null;
            }



            return filter;

        }


    }

}
