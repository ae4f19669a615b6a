/*
 * Runs SatDownloadService against a ServicioSat server started for each test, at the addresses
 * named in the app settings. The server serves the CFDI files that CarpetaDePrueba writes to a
 * temporary folder. It records each request it receives in Solicitudes under the id it returns, so
 * the tests can check how the service turned a CfdiRequestConfig into kind, direction, status
 * filter and date range. The main test follows the order the service needs: send, verify until the
 * package is ready, then fetch the CFDI or metadata package with the value the verification
 * returned. The four fixture files fix every expected count.
 */
using System;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using IxreNex.Models;
using IxreNex.Models.Platforma;
using IxreNex.XmlDowload.SAT.Model;
using IxreNex.XmlDownload.PlatformCFDI.Models;
using IxreNex.XmlDownload.PlatformCFDI.Services;
using SatWebService;
using Xunit;

namespace IxreNex.Tests
{
    /// <summary>
    /// The SAT web-service channel as 029's XmlMetadataDownloadService drives it: 030's
    /// SatDownloadService (with its SatApiClient and 028's signed SOAP requests) against
    /// stubs/SatWebService, listening at the addresses of the tests' settings and serving the CFDI of
    /// a folder the test writes.
    /// </summary>
    public class SatWebServiceTests
    {
        private const string Rfc = "EPR010101AB1";
        /// <summary>
        /// The UUIDs are fixed so that expected file names and metadata rows can be written out
        /// here. The XML carries them in lower case.
        /// </summary>
        internal const string UuidEmitido1 = "6F1C2E2A-93B1-4C8E-9A8F-0123456789AB";
        internal const string UuidEmitido2 = "7A2D3F3B-04C2-4D9F-8B90-123456789ABC";
        internal const string UuidRecibido = "8B3E4A4C-15D3-4EA0-9CA1-23456789ABCD";
        /// <summary>
        /// The UUID of anterior.xml, dated February 2023, which no March 2024 request may return.
        /// </summary>
        internal const string UuidFueraDeRango = "9C4F5B5D-26E4-4FB1-8DB2-3456789ABCDE";

        private static readonly DateTimeOffset Inicio = new DateTimeOffset(2024, 3, 1, 0, 0, 0, TimeSpan.Zero);
        /// <summary>
        /// Fin is midnight of 31 March. The first test shows it reaching the server as the last
        /// second of that day.
        /// </summary>
        private static readonly DateTimeOffset Fin = new DateTimeOffset(2024, 3, 31, 0, 0, 0, TimeSpan.Zero);

        [Fact]
        public async Task SatDownloadService_RequestsVerifiesAndDownloadsTheCfdiAndMetadataOfTheCompany()
        {
            using (var fiel = TestFiel.Vigente(Rfc))
            using (var carpeta = new CarpetaDePrueba())
            using (var sat = Iniciar(carpeta.Ruta))
            {
                var servicio = new SatDownloadService(Parametros(fiel.CerPath, fiel.KeyPath, fiel.Password));

                string id = await servicio.SendRequest(new CfdiRequestConfig { StartDate = Inicio, EndDate = Fin, TypeRequest = DocumentTypeEnum.Emitidos_Cfdi, DocumentStatus = CfdiDownloadManagerType.TODOS });

                Solicitud solicitud = sat.Solicitudes[id];
                Assert.True(solicitud.Emitidos);
                Assert.Equal("CFDI", solicitud.Tipo);
                Assert.Equal("Todos", solicitud.Estado);
                Assert.Equal(new DateTime(2024, 3, 1), solicitud.FechaInicial);
                // The start date is sent at midnight, and the end date is widened to 23:59:59 of
                // 31 March, so documents stamped late on the last day still fall inside.
                Assert.Equal(new DateTime(2024, 3, 31, 23, 59, 59), solicitud.FechaFinal);

                // The server answers a request's first verification as in process and the next one
                // as ready. Two CFDI are ready here: emitido1 and emitido2. recibido.xml is not
                // issued by the company, and anterior.xml is out of range.
                VerifySatResponse verificacion = await servicio.GetRequestStatus(id);
                Assert.Equal(EEstadoSolicitudSAT.EnProceso, verificacion.CodigoSolicitud);
                Assert.False(verificacion.IsPackageReady);
                verificacion = await servicio.GetRequestStatus(id);
                Assert.True(verificacion.IsOk());
                Assert.True(verificacion.IsPackageReady);
                Assert.Equal(2, verificacion.NumeroCFDIs);

                // verificacion.Valor carries the package reference the download needs. The files
                // come back named by upper-case UUID plus .xml, with the text that was written as
                // their content.
                var archivos = await servicio.GetCFDIPackages(verificacion.Valor);
                Assert.Equal(new[] { UuidEmitido1 + ".xml", UuidEmitido2 + ".xml" }, archivos.Select(a => a.FileName).OrderBy(n => n));
                Assert.Equal(File.ReadAllText(Path.Combine(carpeta.Ruta, "emitido1.xml")), archivos.Single(a => a.FileName == UuidEmitido1 + ".xml").Content);

                // The metadata of the received CFDI, through the other kind and direction of request.
                id = await servicio.SendRequest(new CfdiRequestConfig { StartDate = Inicio, EndDate = Fin, TypeRequest = DocumentTypeEnum.Recibidos_Metadata, DocumentStatus = CfdiDownloadManagerType.TODOS });
                Assert.Equal("Metadata", sat.Solicitudes[id].Tipo);
                Assert.False(sat.Solicitudes[id].Emitidos);
                // This first verification is discarded because, as with the first request, it
                // answers in process. Only the second one is ready.
                await servicio.GetRequestStatus(id);
                verificacion = await servicio.GetRequestStatus(id);
                Assert.True(verificacion.IsPackageReady);

                string metadata = await servicio.GetMetadataPackages(verificacion.Valor);
                // Rows end in CRLF and empty entries are dropped. The first row is the header,
                // then there is one row for each received CFDI in range, here only recibido.xml.
                var filas = metadata.Split(new[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
                Assert.Equal(2, filas.Length);
                Assert.Equal("Uuid~RfcEmisor~NombreEmisor~RfcReceptor~NombreReceptor~RfcPac~FechaEmision~FechaCertificacionSat~Monto~EfectoComprobante~Estatus~FechaCancelacion", filas[0]);
                // The fields follow the header order. The two dates come from Fecha and from
                // FechaTimbrado, which is one minute later. Monto comes from Total and
                // EfectoComprobante from TipoDeComprobante. Estatus is 1 and FechaCancelacion is
                // empty.
                Assert.Equal(UuidRecibido + "~PRO030303EF3~PROVEEDOR~" + Rfc + "~EMPRESA DE PRUEBA~PAC010101AAA~2024-03-20 09:00:00~2024-03-20 09:01:00~580.00~I~1~", filas[1]);
            }
        }

        [Fact]
        public async Task SatDownloadService_AMetadataRequestForCurrentCfdiSendsVigente()
        {
            using (var fiel = TestFiel.Vigente(Rfc))
            using (var carpeta = new CarpetaDePrueba())
            using (var sat = Iniciar(carpeta.Ruta))
            {
                var servicio = new SatDownloadService(Parametros(fiel.CerPath, fiel.KeyPath, fiel.Password));

                string id = await servicio.SendRequest(new CfdiRequestConfig { StartDate = Inicio, EndDate = Fin, TypeRequest = DocumentTypeEnum.Emitidos_Metadata, DocumentStatus = CfdiDownloadManagerType.VIGENTES });

                Assert.Equal("Vigente", sat.Solicitudes[id].Estado);
            }
        }

        internal static ServicioSat Iniciar(string carpeta)
        {
            // The addresses are read from appSettings under the keys ServicioSat lists. The server
            // starts before it is returned, and each test's using block stops it.
            var sat = new ServicioSat(ServicioSat.ClavesDirecciones.Select(clave => ConfigurationManager.AppSettings[clave]), carpeta);
            sat.Start();
            return sat;
        }

        private static CfdiDownloadParameter Parametros(string cer, string key, string password)
        {
            // The RFC is passed in lower case while the FIEL and the fixture use upper case, and
            // the whole flow is expected to succeed with it.
            return new CfdiDownloadParameter { PathCert = cer, PathKey = key, Password = password, Rfc = Rfc.ToLower() };
        }

        /// <summary>
        /// Four stamped CFDI 4.0: two issued by the company in March 2024, one received by it, one
        /// issued by it a year earlier.
        /// </summary>
        internal sealed class CarpetaDePrueba : IDisposable
        {
            /// <summary>
            /// A new folder name for each instance, so concurrent tests never share files.
            /// </summary>
            public string Ruta { get; } = Path.Combine(Path.GetTempPath(), "sat-cfdi-" + Guid.NewGuid().ToString("N"));

            public CarpetaDePrueba()
            {
                Directory.CreateDirectory(Ruta);
                Escribir("emitido1.xml", UuidEmitido1, Rfc, "EMPRESA DE PRUEBA", "CLI020202CD2", "CLIENTE", "2024-03-10T10:20:30", "1160.50");
                Escribir("emitido2.xml", UuidEmitido2, Rfc, "EMPRESA DE PRUEBA", "CLI020202CD2", "CLIENTE", "2024-03-31T18:00:00", "99.00");
                Escribir("recibido.xml", UuidRecibido, "PRO030303EF3", "PROVEEDOR", Rfc, "EMPRESA DE PRUEBA", "2024-03-20T09:00:00", "580.00");
                Escribir("anterior.xml", UuidFueraDeRango, Rfc, "EMPRESA DE PRUEBA", "CLI020202CD2", "CLIENTE", "2023-02-10T10:00:00", "10.00");
            }

            private void Escribir(string archivo, string uuid, string rfcEmisor, string emisor, string rfcReceptor, string receptor, string fecha, string total)
            {
                // FechaTimbrado is Fecha plus one minute. For example, 2024-03-20T09:00:00 gives
                // 09:01:00, the certification date expected in the metadata row.
                File.WriteAllText(Path.Combine(Ruta, archivo),
                    "<?xml version=\"1.0\" encoding=\"UTF-8\"?>" +
                    "<cfdi:Comprobante xmlns:cfdi=\"http://www.sat.gob.mx/cfd/4\" xmlns:tfd=\"http://www.sat.gob.mx/TimbreFiscalDigital\" " +
                    "Version=\"4.0\" Fecha=\"" + fecha + "\" Total=\"" + total + "\" TipoDeComprobante=\"I\">" +
                    "<cfdi:Emisor Rfc=\"" + rfcEmisor + "\" Nombre=\"" + emisor + "\" RegimenFiscal=\"601\"/>" +
                    "<cfdi:Receptor Rfc=\"" + rfcReceptor + "\" Nombre=\"" + receptor + "\" UsoCFDI=\"G03\"/>" +
                    "<cfdi:Complemento><tfd:TimbreFiscalDigital Version=\"1.1\" UUID=\"" + uuid.ToLower() + "\" " +
                    "FechaTimbrado=\"" + DateTime.Parse(fecha).AddMinutes(1).ToString("yyyy-MM-ddTHH:mm:ss") + "\" RfcProvCertif=\"PAC010101AAA\"/></cfdi:Complemento>" +
                    "</cfdi:Comprobante>");
            }

            public void Dispose()
            {
                // The delete is recursive, removing the fixture files with the folder.
                Directory.Delete(Ruta, true);
            }
        }
    }
}
