using System;
using System.IO;
using System.Text;
using IxreNex.Models.Storage.Descargas;
using IxreNex.XmlDownload;
using Xunit;

namespace IxreNex.Tests
{
    public class CfdiXmlReaderTests
    {
        /// <summary>
        /// A CFDI 4.0 with an emitter, a receiver, two concepts and a stamp. Every value asserted
        /// below comes from these attributes.
        /// </summary>
        private const string Cfdi40 =
            "<?xml version=\"1.0\" encoding=\"UTF-8\"?>" +
            "<cfdi:Comprobante xmlns:cfdi=\"http://www.sat.gob.mx/cfd/4\" xmlns:tfd=\"http://www.sat.gob.mx/TimbreFiscalDigital\" " +
            "Version=\"4.0\" Fecha=\"2024-03-15T10:20:30\" Total=\"1160.5\" TipoDeComprobante=\"I\">" +
            "<cfdi:Emisor Rfc=\"EPR010101AB1\" Nombre=\"EMPRESA DE PRUEBA\" RegimenFiscal=\"601\"/>" +
            "<cfdi:Receptor Rfc=\"CLI020202CD2\" Nombre=\"CLIENTE\" UsoCFDI=\"G03\"/>" +
            "<cfdi:Conceptos><cfdi:Concepto Descripcion=\"Servicio de consultoría\" Importe=\"1000.43\"/>" +
            "<cfdi:Concepto Descripcion=\"Otro\" Importe=\"1\"/></cfdi:Conceptos>" +
            "<cfdi:Complemento><tfd:TimbreFiscalDigital Version=\"1.1\" UUID=\"6f1c2e2a-93b1-4c8e-9a8f-0123456789ab\" " +
            "FechaTimbrado=\"2024-03-15T10:21:00\" RfcProvCertif=\"PAC010101AAA\"/></cfdi:Complemento>" +
            "</cfdi:Comprobante>";

        [Fact]
        public void ReadFromStream_TakesEmitterReceiverUuidAndTotalsOfTheCfdi()
        {
            using (var stream = new MemoryStream(Encoding.UTF8.GetBytes(Cfdi40)))
            {
                DownloadReqDocument doc = CfdiXmlReader.ReadFromStream(stream);

                Assert.Equal("EPR010101AB1", doc.RfcEmisor);
                Assert.Equal("EMPRESA DE PRUEBA", doc.NombreEmisor);
                Assert.Equal("CLI020202CD2", doc.RfcReceptor);
                Assert.Equal("CLIENTE", doc.NombreReceptor);
                // The UUID is lowercase in the XML and uppercase here. Guid equality does not
                // depend on case.
                Assert.Equal(new Guid("6F1C2E2A-93B1-4C8E-9A8F-0123456789AB"), doc.Uuid);
                // Total "1160.5" is expected with two decimals, "1160.50", formatted with the
                // current culture as ToString("F2") does.
                Assert.Equal((1160.50m).ToString("F2"), doc.Monto);
                Assert.Equal("I", doc.EfectoComprobante);
                Assert.Equal(new DateTime(2024, 3, 15, 10, 20, 30), doc.FechaEmision);
                // The certification date comes from the stamp's FechaTimbrado, not from the Fecha
                // of the Comprobante.
                Assert.Equal(new DateTime(2024, 3, 15, 10, 21, 0), doc.FechaCertificacionSat);
                Assert.Equal("PAC010101AAA", doc.RfcPac);
                // Only the first concept's description is expected. The second, "Otro", is not
                // part of it.
                Assert.Equal("Servicio de consultoría", doc.Observaciones);
            }
        }
    }
}
