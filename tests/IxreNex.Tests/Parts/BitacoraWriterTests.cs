using System;
using System.IO;
using SyvaTec.Bitacora;
using Xunit;

namespace IxreNex.Tests
{
    /// <summary>The template is read from the working folder, the tests' program folder.</summary>
    public class BitacoraWriterTests
    {
        /// <summary>
        /// Copies the template as filled so far to a temporary file with a unique name and returns
        /// its text. The file is deleted before returning.
        /// </summary>
        private static string Copy()
        {
            var path = Path.Combine(Path.GetTempPath(), "bitacora-" + Guid.NewGuid().ToString("N") + ".txt");
            BitacoraWriter.CopyFile(path);
            var text = File.ReadAllText(path);
            File.Delete(path);
            return text;
        }

        [Fact]
        public void SetFileData_FillsTheTemplateAndKeepsEarlierFields()
        {
            // The writer keeps its state in static members, so it is reset first to keep fields
            // set by other tests out of this one.
            BitacoraWriter.ResetNewFile();
            BitacoraWriter.SetFileData("rfcdescarga", "AAA010101AAA");
            BitacoraWriter.SetFileData("indiceADD", null);
            BitacoraWriter.SetFileData("cdfiaddnew", "7");
            BitacoraWriter.SetFileData("etiqueta-desconocida", "x");

            var text = Copy();
            Assert.Contains("RFC de la descarga: AAA010101AAA", text);
            Assert.Contains("ADD: Sin ADD seleccionado", text);
            Assert.Contains("Nuevos: 7", text);
            // Nothing was set for totalcfdi, so its placeholder stays in the text.
            Assert.Contains("[totalcfdi]", text);
        }

        [Fact]
        public void ResetNewFile_StartsAgainFromTheTemplate()
        {
            BitacoraWriter.SetFileData("totalcfdi", "12");

            // Reset with true, the value set above is dropped and the copy equals bitacorabase.txt
            // from the working folder.
            BitacoraWriter.ResetNewFile(true);
            Assert.Equal(File.ReadAllText("bitacorabase.txt"), Copy());

            BitacoraWriter.ResetNewFile();
            Assert.Throws<FileNotFoundException>(() => BitacoraWriter.CopyFile(Path.Combine(Path.GetTempPath(), "nada.txt")));
        }
    }
}
