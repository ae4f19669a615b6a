using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.SQLite;
using System.IO;
using System.Reflection;
using System.ServiceModel;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Linq;
using Importador_Documentos;
using Xunit;

namespace IxreNex.Tests
{
    /// <summary>
    /// The importer (008) as Program.Main starts it: its four arguments go to Globales, which the
    /// form and the workers read. SQL Server, the FoxPro ODBC driver, the accounting products and
    /// their registry keys are not here; the SACI session calls are answered by SaciSesionesHost.
    /// Its forms run alone: Mono's Windows Forms hangs with two forms' threads at once.
    /// </summary>
    [Collection("Importador")]
    public class ImportadorTests : IDisposable
    {
        // A SQL Server that is not here; it takes the connect timeout (1 s) to fail.
        private const string CadenaSql = "Data Source=localhost;Initial Catalog=adEMP1;User ID=sa;Password=x;Connect Timeout=1";
        private const string GuidDsl = "{5A1C0D5F-0000-4000-8000-000000000001}";

        private static readonly Assembly Programa = typeof(FormPrincipal).Assembly;
        private static readonly Type Globales = Programa.GetType("Importador_Documentos.Globales");

        private readonly string empresa = Path.Combine(Path.GetTempPath(), "importador-" + Guid.NewGuid().ToString("N"));

        public ImportadorTests()
        {
            Directory.CreateDirectory(empresa);
        }

        public void Dispose()
        {
            Directory.Delete(empresa, true);
        }

        private static object Global(string nombre) => Globales.GetField(nombre, BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);

        private static void Global(string nombre, object valor) => Globales.GetField(nombre, BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, valor);

        /// <summary>What Program.Main sets from its four arguments, on a fresh process state.</summary>
        private static void Argumentos(int sistema, string rutaEmpresa)
        {
            Global("gGUIDDSL", GuidDsl);
            Global("gIdSistemaActual", sistema);
            Global("gStrBDSQL", CadenaSql);
            Global("gStrRutaEmpresaCodebase", rutaEmpresa);
            Global("gSesion", null);
            Global("gRutaArchivoRegistros", null);
            Global("gError", "");
            foreach (var contador in new[] { "gRegistroActualEmitidos", "gTotalRegistrosEmitidos", "gRegistroActualRecibidos", "gTotalRegistrosRecibidos" })
                Global(contador, 0);
        }

        private static Control Control(Form form, string nombre) => form.Controls.Find(nombre, true)[0];

        private static void Procesar(Form form) => ((Button)Control(form, "btn_Procesar")).PerformClick();

        /// <summary>Lets the workers run until the form shows a message in its message panel.</summary>
        private static string Mensaje(Form form)
        {
            var label = Control(form, "label_Panel_Mensajes");
            var limite = DateTime.Now.AddSeconds(60);
            while (label.Text == "" && DateTime.Now < limite)
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
            return label.Text;
        }

        [Fact]
        public void Start_ShowsTheFormWithItsTexts_OrTheErrorOfItsArguments()
        {
            // Main reads the process's own arguments: here the runner's ("IxreNex.Tests.dll
            // -noappdomain"), whose second is no system id; the form does not open.
            var boxes = WinFormsRun.Run(new Form(), f => Programa.EntryPoint.Invoke(null, null));
            Assert.Single(boxes);
            Assert.Matches("^: System\\.(FormatException|IndexOutOfRangeException): ", boxes[0]);

            // Started from the add-in (system 11) with the company folder: the paths come from it.
            Argumentos(11, empresa);
            var textos = new Dictionary<string, string>();
            bool comboActivo = true, carpetaActiva = true;
            boxes = WinFormsRun.Run(new FormPrincipal(), f =>
            {
                textos["$this"] = f.Text;
                foreach (var nombre in new[] { "btn_Procesar", "btn_Cerrar", "radioButtonSecudoc", "radioButtonCarpeta", "text_Secudoc", "text_Bitacora", "label_Panel_Mensajes" })
                    textos[nombre] = Control(f, nombre).Text;
                comboActivo = Control(f, "comboEmpresasAdmin").Enabled;
                carpetaActiva = Control(f, "text_Directorio").Enabled;
            });

            Assert.Empty(boxes);
            Assert.Equal("Importación de documentos", textos["$this"]);
            Assert.Equal("Procesar", textos["btn_Procesar"]);
            Assert.Equal("Cerrar", textos["btn_Cerrar"]);
            Assert.Equal("Desde el Secudoc de la empresa", textos["radioButtonSecudoc"]);
            Assert.Equal("Desde una carpeta de archivos XML", textos["radioButtonCarpeta"]);
            Assert.Equal(empresa + "\\SECUDOC.DB", textos["text_Secudoc"]);
            Assert.Equal(empresa + "\\Importar_Secudoc_" + DateTime.Now.ToString("yyyyMMdd") + ".bit", textos["text_Bitacora"]);
            Assert.Equal("", textos["label_Panel_Mensajes"]);
            Assert.False(comboActivo);
            Assert.False(carpetaActiva);
        }

        [Fact]
        public void Procesar_StopsAtTheSessionService_OrRunsItsWorkersToTheDbfDriverThatIsNotHere()
        {
            Argumentos(11, empresa);
            Exception sinSaci = null;
            string mensaje = null;
            List<string> llamadas = null;
            Dictionary<string, SaciEntities.Sessions.Etc.ObSession> valores = null;
            var boxes = WinFormsRun.Run(new FormPrincipal(), f =>
            {
                // No SACI: the session's login fails, and nothing in CreaSesion catches it.
                try { Procesar(f); } catch (Exception e) { sinSaci = e; }

                using (var saci = new SaciSesionesHost())
                {
                    Procesar(f);
                    mensaje = Mensaje(f);
                    llamadas = saci.Llamadas;
                    valores = saci.Valores;
                }
            });

            Assert.IsType<EndpointNotFoundException>(sinSaci);
            Assert.Empty(boxes);
            // System 11 converts the company's DBF tables first: the FoxPro ODBC driver is not here.
            Assert.Equal("Error al abrir la tabla MGW10045.dbf", mensaje);

            Assert.Equal(2, llamadas.Count);
            Assert.Equal("Login ", llamadas[0]);
            Assert.StartsWith("SetValueObSession ", llamadas[1]);
            var obSession = Assert.Single(valores).Value;
            Assert.Equal("adEMP1", obSession.Company);
            Assert.Equal("adEMP1", obSession.CompanyPath);
            Assert.Equal(GuidDsl, obSession.ControlTagSaci.GuidDSL);

            var registros = XDocument.Load(Path.Combine(empresa, "Registros.xml")).Root;
            Assert.Equal("0", registros.Element("RegistroActualEmitido").Value);
            Assert.Equal("0", registros.Element("TotalRegistrosRecibido").Value);
            var bitacora = File.ReadAllText(Path.Combine(empresa, "Importar_Secudoc_" + DateTime.Now.ToString("yyyyMMdd") + ".bit"));
            Assert.StartsWith("Empresa: " + empresa + ". \r\nFecha y hora de ejecución: ", bitacora);
        }

        [Fact]
        public void Procesar_WithoutTheAccountingProducts_SaysWhichOneIsMissing()
        {
            // System 205 (Comercial) fills the company combo from AdminPAQ, whose registry key is
            // not here, and opens its session only where Comercial is installed.
            Argumentos(205, "");
            var mensajes = new List<string>();
            bool? comboConCarpeta = null, carpetaConCarpeta = null, comboConSecudoc = null;
            var bitacora = Path.Combine(empresa, "importar.bit");
            var boxes = WinFormsRun.Run(new FormPrincipal(), f =>
            {
                var etiqueta = Control(f, "label_Panel_Mensajes");
                mensajes.Add(etiqueta.Text);

                ((RadioButton)Control(f, "radioButtonCarpeta")).Checked = true;
                comboConCarpeta = Control(f, "comboEmpresasAdmin").Enabled;
                carpetaConCarpeta = Control(f, "text_Directorio").Enabled;
                ((RadioButton)Control(f, "radioButtonSecudoc")).Checked = true;
                comboConSecudoc = Control(f, "comboEmpresasAdmin").Enabled;

                Procesar(f);
                mensajes.Add(etiqueta.Text);
                Control(f, "text_Bitacora").Text = bitacora;
                Procesar(f);
                mensajes.Add(etiqueta.Text);
            });

            Assert.Empty(boxes);
            Assert.Equal(new[]
            {
                "No se encuentra instalado AdminPAQ® en este equipo.",
                "Debes especificar una ruta para la Bitácora",
                "No se encuentra instalado CONTPAQ I COMERCIAL® en este equipo.",
            }, mensajes);
            Assert.False(comboConCarpeta);
            Assert.True(carpetaConCarpeta);
            Assert.True(comboConSecudoc);
            Assert.Null(Global("gSesion"));
            Assert.False(File.Exists(bitacora));
        }

        private static BackgroundWorker Worker(List<int> avances)
        {
            var worker = new BackgroundWorker { WorkerReportsProgress = true, WorkerSupportsCancellation = true };
            worker.ProgressChanged += (s, e) => avances.Add(e.ProgressPercentage);
            return worker;
        }

        [Fact]
        public void ExtraeDocumentosSecudoc_ReadsTheDocumentsTableOfSecudoc()
        {
            var secudoc = Path.Combine(empresa, "SECUDOC.DB");
            using (var db = new SQLiteConnection("Data Source=" + secudoc))
            {
                db.Open();
                var comando = db.CreateCommand();
                comando.CommandText = "CREATE TABLE Documents (Id INTEGER PRIMARY KEY, Uuid TEXT, Tipo INTEGER, Xml TEXT);" +
                    "INSERT INTO Documents VALUES (101, 'u1', 1, '<cfdi:Comprobante xmlns:cfdi=\"http://www.sat.gob.mx/cfd/3\" Version=\"3.3\" Serie=\"A\" Folio=\"15\" Fecha=\"2018-03-05T10:15:30\"/>');" +
                    "INSERT INTO Documents VALUES (102, 'u2', 1, '<cfdi:Comprobante xmlns:cfdi=\"http://www.sat.gob.mx/cfd/3\" version=\"3.2\" serie=\"B\" folio=\"7\" fecha=\"2016-11-20T08:00:00-06:00\"/>');" +
                    "INSERT INTO Documents VALUES (103, 'u3', 1, '<cfdi:Comprobante xmlns:cfdi=\"http://www.sat.gob.mx/cfd/3\" Version=\"3.3\" Serie=\"C\" Folio=\"X-9\" Fecha=\"2018-04-01T12:00:00\"/>');" +
                    "INSERT INTO Documents VALUES (104, 'u4', 1, '<cfdi:Comprobante xmlns:cfdi=\"http://www.sat.gob.mx/cfd/3\" Version=\"3.3\" Serie=\"D\" Folio=\"22\" Fecha=\"01/04/2018\"/>');";
                comando.ExecuteNonQuery();
            }
            Argumentos(205, empresa);
            var bitacora = Path.Combine(empresa, "secudoc.bit");
            Global("gRutaBitacora", bitacora);
            var tipo = Programa.GetType("Importador_Documentos.ExtraeDocumentosSecudoc");

            // Every row is read and parsed; the two valid ones go to admSecudoc, which needs SQL
            // Server (its statements fail without a word), and the other two are logged.
            var avances = new List<int>();
            var worker = Worker(avances);
            Activator.CreateInstance(tipo, secudoc, worker);
            Assert.Equal(new[] { 4, 1, 2, 3, 4 }, avances);
            Assert.Equal("", Global("gError"));
            Assert.False(worker.CancellationPending);
            Assert.Equal(
                "\r\nEl archivo xml con Serie = C, Folio = X-9, Fecha = 2016-11-20T08:00:00 contiene un folio inválido" +
                "\r\nEl documento Serie = D, Folio = 22 contiene una fecha inválida",
                File.ReadAllText(bitacora));

            // A Secudoc without the Documents table stops the stage.
            avances.Clear();
            worker = Worker(avances);
            Activator.CreateInstance(tipo, Path.Combine(empresa, "OTRO.DB"), worker);
            Assert.Empty(avances);
            Assert.Equal("Error al abrir la tabla Documents", Global("gError"));
            Assert.True(worker.CancellationPending);
        }

        [Fact]
        public void ExtraeDocumentosSecudoc_StopsAtARowThatCannotBeRead()
        {
            // A damaged Secudoc: the count reads, but the second row's XML runs on into an
            // overflow page whose link points past the end of the file.
            var secudoc = Path.Combine(empresa, "SECUDOC.DB");
            using (var db = new SQLiteConnection("Data Source=" + secudoc))
            {
                db.Open();
                var comando = db.CreateCommand();
                comando.CommandText = "PRAGMA page_size=1024; CREATE TABLE Documents (Id INTEGER PRIMARY KEY, Uuid TEXT, Tipo INTEGER, Xml TEXT);" +
                    "INSERT INTO Documents VALUES (101, 'u1', 1, '<cfdi:Comprobante xmlns:cfdi=\"http://www.sat.gob.mx/cfd/3\" Version=\"3.3\" Serie=\"A\" Folio=\"15\" Fecha=\"2018-03-05T10:15:30\"/>');" +
                    "INSERT INTO Documents VALUES (102, 'u2', 1, '<cfdi:Comprobante xmlns:cfdi=\"http://www.sat.gob.mx/cfd/3\" Version=\"3.3\" Serie=\"B\" Folio=\"16\" Fecha=\"2018-03-06T10:15:30\" Sello=\"" + new string('x', 3000) + "\"/>');";
                comando.ExecuteNonQuery();
            }
            SQLiteConnection.ClearAllPools();
            using (var archivo = new FileStream(secudoc, FileMode.Open, FileAccess.ReadWrite))
            {
                // Pages 1 and 2 are the schema and the table; page 3 is the first overflow page,
                // whose first four bytes are the number of the next one.
                archivo.Position = 2 * 1024;
                archivo.Write(new byte[] { 0x0F, 0xFF, 0xFF, 0xFF }, 0, 4);
            }
            Argumentos(205, empresa);
            Global("gRutaBitacora", Path.Combine(empresa, "secudoc.bit"));
            var tipo = Programa.GetType("Importador_Documentos.ExtraeDocumentosSecudoc");

            var avances = new List<int>();
            var worker = new BackgroundWorker { WorkerReportsProgress = true, WorkerSupportsCancellation = true };
            worker.ProgressChanged += (s, e) =>
            {
                avances.Add(e.ProgressPercentage);
                // A reading that never ends is cut here (the stage's catch takes it).
                if (avances.Count > 10)
                    throw new InvalidOperationException("sin fin");
            };
            Activator.CreateInstance(tipo, secudoc, worker);

            // The total, the first row, then the stage stops at the row it cannot read.
            Assert.Equal(new[] { 2, 1 }, avances);
            Assert.Equal("Error al extraer documentos de secudoc", Global("gError"));
            Assert.True(worker.CancellationPending);
            Assert.DoesNotContain("sin fin", File.ReadAllText(Path.Combine(empresa, "secudoc.bit")));
        }

        [Fact]
        public void AgregaDocumentosDesdeCarpeta_CountsTheXmlFiles_ThenNeedsSqlServer()
        {
            var carpeta = Path.Combine(empresa, "xml");
            Directory.CreateDirectory(carpeta);
            File.WriteAllText(Path.Combine(carpeta, "a.xml"), "<Comprobante Version=\"3.3\" Serie=\"A\" Folio=\"1\" Fecha=\"2018-03-05T10:15:30\"/>");
            File.WriteAllText(Path.Combine(carpeta, "b.xml"), "<Comprobante version=\"3.2\" serie=\"B\" folio=\"2\" fecha=\"2016-11-20T08:00:00\"/>");
            File.WriteAllText(Path.Combine(carpeta, "nota.txt"), "no es un comprobante");
            Argumentos(205, "");
            Global("gRutaBitacora", Path.Combine(empresa, "carpeta.bit"));
            var tipo = Programa.GetType("Importador_Documentos.AgregaDocumentosDesdeCarpeta");

            var avances = new List<int>();
            var worker = Worker(avances);
            Activator.CreateInstance(tipo, carpeta, worker);
            Assert.Equal(new[] { 2 }, avances);
            Assert.Equal("Error al abrir la conexión SQL", Global("gError"));
            Assert.True(worker.CancellationPending);

            avances.Clear();
            Activator.CreateInstance(tipo, "", Worker(avances));
            Assert.Empty(avances);
            Assert.Equal("Debes especificar un directorio origen", Global("gError"));
        }
    }

    [CollectionDefinition("Importador", DisableParallelization = true)]
    public class ImportadorCollection
    {
    }
}
