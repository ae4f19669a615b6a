/*
 * Fills a text template by swapping bracketed placeholders for values, keeping the partly filled
 * result as a working copy in the temp Bitacora folder. SetFileData reads the working copy, or the
 * template when no copy exists yet, replaces one placeholder and writes the whole text back.
 * Fields therefore build up across calls. CopyFile exports the working copy, and ResetNewFile
 * deletes it so that filling starts again from the template.
 */
using System;
using System.IO;
using System.Text;

namespace SyvaTec.Bitacora
{
  public static class BitacoraWriter
  {
    /// <summary>
    /// One file name serves twice: as the template, read relative to the current directory, and as
    /// the working copy inside the temp folder.
    /// </summary>
    private static string _bitacoraBase;

    static BitacoraWriter() => BitacoraWriter._bitacoraBase = "bitacorabase.txt";

    public static void SetFileData(string tag, string value)
    {
      string path1 = string.Empty;
      // The first call falls back to the unfilled template. Every later call reads the working
      // copy, so values set earlier are kept.
      if (File.Exists(BitacoraFile.GetTempDirectory() + "\\" + BitacoraWriter._bitacoraBase))
        path1 = File.ReadAllText(BitacoraFile.GetTempDirectory() + "\\" + BitacoraWriter._bitacoraBase, Encoding.UTF8);
      else
        path1 = File.ReadAllText(BitacoraWriter._bitacoraBase, Encoding.UTF8);
      // A null or empty value still fills its placeholder, with this fixed text in place of a
      // blank.
      if (string.IsNullOrEmpty(value))
        value = "Sin ADD seleccionado";
      // A known tag replaces every "[tag]" in the text. For example, ("totalcfdi", "12") turns
      // "[totalcfdi]" into "12". Once the placeholder is gone, a later call with the same tag
      // finds nothing, so the first value stays. An unknown tag changes nothing, but the text is
      // still written back.
      switch (tag)
      {
        case "xmlversion":
          path1 = path1.Replace("[xmlversion]", value);
          break;
        case "componentesversion":
          path1 = path1.Replace("[componentesversion]", value);
          break;
        case "indiceADD":
          path1 = path1.Replace("[indiceADD]", value);
          break;
        case "rfcdescarga":
          path1 = path1.Replace("[rfcdescarga]", value);
          break;
        case "fechainicioproceso":
          path1 = path1.Replace("[fechainicioproceso]", value);
          break;
        case "tipodocumento":
          path1 = path1.Replace("[tipodocumento]", value);
          break;
        case "estatusdocumentos":
          path1 = path1.Replace("[estatusdocumentos]", value);
          break;
        case "periodoconsulta":
          path1 = path1.Replace("[periodoconsulta]", value);
          break;
        case "totalcfdi":
          path1 = path1.Replace("[totalcfdi]", value);
          break;
        case "cfdidescargados":
          path1 = path1.Replace("[cfdidescargados]", value);
          break;
        case "cfdirecibidos":
          path1 = path1.Replace("[cfdirecibidos]", value);
          break;
        case "cfdiadderror":
          path1 = path1.Replace("[cfdiadderror]", value);
          break;
        case "cfdiaddagregados":
          path1 = path1.Replace("[cfdiaddagregados]", value);
          break;
        case "cdfiaddnew":
          path1 = path1.Replace("[cdfiaddnew]", value);
          break;
        case "cfdiaddupdate":
          path1 = path1.Replace("[cfdiaddupdate]", value);
          break;
        case "cfdirecibidoscanceldetalle":
          path1 = path1.Replace("[cfdirecibidoscanceldetalle]", value);
          break;
        case "cfdiadderrordetalle":
          path1 = path1.Replace("[cfdiadderrordetalle]", value);
          break;
        case "cfdiaddupdatedetalle":
          path1 = path1.Replace("[cfdiaddupdatedetalle]", value);
          break;
        case "cfdiaddexists":
          path1 = path1.Replace("[cfdiaddexists]", value);
          break;
        case "cfdiaddnosend":
          path1 = path1.Replace("[cfdiaddnosend]", value);
          break;
        case "totalcfdirecibidoscanceldetalle":
          path1 = path1.Replace("[totalcfdirecibidoscanceldetalle]", value);
          break;
        case "totalcfdiadderrordetalle":
          path1 = path1.Replace("[totalcfdiadderrordetalle]", value);
          break;
        case "totalcfdiaddupdatedetalle":
          path1 = path1.Replace("[totalcfdiaddupdatedetalle]", value);
          break;
        case "cfdilocal":
          path1 = path1.Replace("[cfdilocal]", value);
          break;
        case "metododescarga":
          path1 = path1.Replace("[metododescarga]", value);
          break;
      }
      // The full text is rewritten on every call, so the working copy exists after the first call,
      // even for an unknown tag.
      string path2 = BitacoraFile.GetTempDirectory() + "\\" + BitacoraWriter._bitacoraBase;
      File.WriteAllText(path2, path1, Encoding.UTF8);
    }

    public static void CopyFile(string newPath)
    {
      string tempDirectory = BitacoraFile.GetTempDirectory();
      string sourceFileName = tempDirectory + "\\" + BitacoraWriter._bitacoraBase;
      // Overwrites any file at newPath. The working copy must already exist, which the first
      // SetFileData or ResetNewFile(true) ensures.
      File.Copy(sourceFileName, newPath, true);
    }

    public static void ResetNewFile()
    {
      string path = BitacoraFile.GetTempDirectory() + "\\" + BitacoraWriter._bitacoraBase;
      // File.Delete does not throw when the file is absent, so a repeated reset is harmless. The
      // next SetFileData starts again from the template.
      File.Delete(path);
    }

    public static void ResetNewFile(bool newFile)
    {
      BitacoraWriter.ResetNewFile();
      // A new file starts as a copy of the template, so it exists before any field is set.
      if (newFile)
        File.Copy(BitacoraWriter._bitacoraBase, BitacoraFile.GetTempDirectory() + "\\" + BitacoraWriter._bitacoraBase, true);
    }
  }
}
