using System;
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace IxreNex.Tests
{
    public class ServicesPackTests
    {
        /// <summary>
        /// Leaving destino null keeps the form's own default in the path box. The click goes
        /// through PerformClick, so the handler runs as it would for a user.
        /// </summary>
        private static void Procesar(Form form, string destino)
        {
            var controls = form.Controls;
            if (destino != null)
                controls["txtRutaSyvaTec"].Text = destino;
            ((Button)controls["btnProcesar"]).PerformClick();
        }

        [Fact]
        public void Procesar_StopsWhereTheUpdateCannotGoOn()
        {
            // The source package is looked for next to the test binaries. It is removed first so
            // that the first run finds it missing.
            var package = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SP_XML_EN_LINEA");
            if (Directory.Exists(package))
                Directory.Delete(package, true);
            string path = null;
            // The path box is read before the click, so the assertion below sees the form's
            // default and not anything Procesar sets.
            var boxes = WinFormsRun.Run(new ServicesPackSyvaTec.Form1(), f => { path = f.Controls["txtRutaSyvaTec"].Text; Procesar(f, null); });
            Assert.Equal(@"C:\Program Files (x86)\velrilor\", path);
            // The missing source is reported before the destination is checked, and it is the only
            // message.
            Assert.Equal(new[] { "Error: No se encontró la carpeta de origen:\n" + package }, boxes);

            // With the source present, the next failure is the default destination. This relies on
            // that folder being absent on the machine running the test.
            Directory.CreateDirectory(Path.Combine(package, "Servidor de Auth"));
            try
            {
                boxes = WinFormsRun.Run(new ServicesPackSyvaTec.Form1(), f => Procesar(f, null));
                Assert.Equal(new[] { "Error: La carpeta de destino no existe." }, boxes);
            }
            finally
            {
                Directory.Delete(package, true);
            }
        }

        [Fact]
        public void Procesar_RunsItsStepsAndReportsTheServiceItCannotStart()
        {
            var package = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SP_XML_EN_LINEA");
            Directory.CreateDirectory(Path.Combine(package, "Servidor de Auth"));
            File.WriteAllText(Path.Combine(package, "Servidor de Auth", "a.txt"), "a");
            // A fresh folder under the temp path, holding the one installed subfolder the package
            // carries.
            var destino = Path.Combine(Path.GetTempPath(), "sp-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(destino, "Servidor de Auth"));
            try
            {
                var boxes = WinFormsRun.Run(new ServicesPackSyvaTec.Form1(), f => Procesar(f, destino));

                // Files go into the chosen folder's installed subfolders; the service is no
                // Windows service here, so it cannot be started.
                Assert.Equal("a", File.ReadAllText(Path.Combine(destino, "Servidor de Auth", "a.txt")));
                Assert.Single(boxes);
                Assert.StartsWith("Advertencia: No se pudo iniciar el servicio automáticamente:", boxes[0]);
            }
            finally
            {
                // Both tests use the same package folder name. They work only because xUnit runs
                // the tests of one class one after another.
                Directory.Delete(package, true);
                Directory.Delete(destino, true);
            }
        }
    }
}
