using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using AddService;
using IxreNex.ADD;
using IxreNex.ADD.Client;
using IxreNex.Models.ADD;
using IxreNex.Models.Storage.Data;
using SyvaTec.Add.Schemas.AddDocument;
using Xunit;

namespace IxreNex.Tests
{
    /// <summary>
    /// The ADD client of 020/021 (ADDManager, storageRestServices) against stubs/AddService at the
    /// SACI address of the tests' settings, as the hubs and the orchestrator call it.
    /// </summary>
    public class AddManagerTests : IDisposable
    {
        /// <summary>
        /// The stamp in the XML carries this UUID in lower case, while the receipt and the lookups
        /// use this upper-case form.
        /// </summary>
        private const string Uuid = "6F1C2E2A-93B1-4C8E-9A8F-0123456789AB";
        /// <summary>
        /// xUnit makes a new instance for each test, so every test gets its own folder, which
        /// Dispose deletes.
        /// </summary>
        private readonly string carpeta = Path.Combine(Path.GetTempPath(), "add-" + Guid.NewGuid().ToString("N"));
        private static string Endpoint => ConfigurationManager.AppSettings["SaciEndpoint"];

        private Servidor Iniciar(int esquema = 1)
        {
            var servidor = new Servidor(Endpoint, Path.Combine(carpeta, "datos"), AddService.Program.k_Version, esquema);
            servidor.Start();
            return servidor;
        }

        private static async Task<Guid> CrearEmpresa(ADDManager manager, string rfc)
        {
            var respuesta = await manager.CreateCompanyInADD(new CompaniesData { RFC = rfc, Nombre = "EMPRESA " + rfc });
            return respuesta.addCompanyID.Value;
        }

        [Fact]
        public void SaciAvailabilityAndVersion_FromTheSettingsEndpoint_AndFalseOnceTheServiceStops()
        {
            ADDManager manager;
            using (Iniciar())
            {
                manager = new ADDManager();
                Assert.Equal(Endpoint, manager.SaciUri);
                Assert.True(manager.IsSaciRunning());
                Assert.Equal(AddService.Program.k_Version, manager.GetSaciVersion());
                Assert.True(manager.ValidateSaciVersion());
                // A version other than the service's fails validation.
                Assert.False(manager.ValidateSaciVersion("5.0.0.0"));
            }
            Assert.False(manager.IsSaciRunning());
            // Sending with the service stopped leaves the document without a guid, for a retry.
            var lista = new List<SATReceipt> { new SATReceipt { PathDocument = typeof(AddManagerTests).Assembly.Location } };
            manager.SaveDocumentADD(ref lista, Guid.NewGuid().ToString());
            Assert.Equal(Guid.Empty, lista[0].GuidDocument);
        }

        [Fact]
        public async Task Companies_CreatedInAdd_AreListedWithTheirRfcAndInfo()
        {
            using (Iniciar())
            {
                // Given the endpoint outright; the parameterless constructor takes it from the
                // settings, as the first test checks.
                var manager = new ADDManager(Endpoint);
                CompaniesData creada = null;
                manager.CompanyCreated += (s, e) => creada = e.CompanyData;
                Guid dslid = await CrearEmpresa(manager, "EPR010101AB1");
                Assert.Equal(dslid, creada.DSLID);
                await CrearEmpresa(manager, "OTR020202CD2");

                var empresas = manager.GetCompanies();
                // Sorted, because the test does not rely on the order of the listing.
                Assert.Equal(new[] { "EPR010101AB1", "OTR020202CD2" }, empresas.Select(e => e.RFC).OrderBy(r => r));
                Assert.Equal("EMPRESA EPR010101AB1", manager.GetCompanyInfo(dslid.ToString()).Name);
                Assert.Equal("EPR010101AB1", manager.GetCompanyRFC(dslid.ToString()));
                Assert.Equal("EPR010101AB1", manager.GetCompanyData(dslid.ToString()).RFC);
                var rest = await manager.Storage().GetCompaniesAsync();
                Assert.Contains(rest.data, c => c.DSLID == dslid);
            }
        }

        [Fact]
        public async Task Documents_SentWithMetadata_AreFoundInAddAndUpdated()
        {
            using (Iniciar())
            {
                var manager = new ADDManager(Endpoint);
                string empresa = (await CrearEmpresa(manager, "EPR010101AB1")).ToString();
                string xml = Path.Combine(carpeta, "emitido.xml");
                File.WriteAllText(xml, "<cfdi:Comprobante xmlns:cfdi=\"http://www.sat.gob.mx/cfd/4\" xmlns:tfd=\"http://www.sat.gob.mx/TimbreFiscalDigital\">" +
                    "<cfdi:Complemento><tfd:TimbreFiscalDigital UUID=\"" + Uuid.ToLower() + "\"/></cfdi:Complemento></cfdi:Comprobante>");
                var lista = new List<SATReceipt>
                {
                    new SATReceipt { PathDocument = xml, UUID = Uuid, RFC = "EPR010101AB1", Reference = "F-1", Process = "Ventas", Responsable = "Ana" },
                    new SATReceipt { PathDocument = Path.Combine(carpeta, "falta.xml"), UUID = "7A2D3F3B-04C2-4D9F-8B90-123456789ABC" }
                };

                manager.SaveDocumentADD(ref lista, empresa);
                manager.SaveMetadataADD(lista, empresa);
                manager.SaveLatestUpload(lista, empresa);

                Assert.NotEqual(Guid.Empty, lista[0].GuidDocument);
                // Its file was never written, so it gets no guid. It is still listed by
                // GetLatestUpload below, in the order of the list.
                Assert.Equal(Guid.Empty, lista[1].GuidDocument);
                var rest = new storageRestServices(empresa, manager.SaciUri + "/storageRestServices");
                var doc = rest.GetDocumentGUID(Uuid).Docs.Single();
                Assert.Equal(lista[0].GuidDocument.ToString(), doc.guiddocument);
                Assert.Equal(new[] { "F-1", "Ventas", "Ana" }, new[] { doc.referenceapp, doc.processapp, doc.userresponsibleapp });
                Assert.Equal(new[] { Uuid, lista[1].UUID }, manager.GetLatestUpload(empresa).Select(r => r.UUID));

                // ModificaMetadata: the orchestrator's path through the REST client.
                rest.UpdateMetadataDocument(doc.guiddocument, new MetadataDocument { referenceapp = "F-2", notesapp = "revisado", processapp = "Ventas", userresponsibleapp = "Luis" });
                Assert.Equal("revisado", rest.GetDocumentInfo(doc.guiddocument).Docs.Single().notesapp);
                Assert.Equal(new[] { "Luis" }, rest.GetListResponsibleApp());
                Assert.Equal(new[] { "Luis" }, manager.GetResponsables(empresa).Select(i => i.Value));
                Assert.False(rest.GetDocumentGUID("00000000-0000-0000-0000-000000000000").IsOk);
            }
        }

        /// <summary>
        /// xUnit calls this after each test, after the server's using block has already stopped it.
        /// </summary>
        public void Dispose()
        {
            if (Directory.Exists(carpeta))
                Directory.Delete(carpeta, true);
        }
    }
}
