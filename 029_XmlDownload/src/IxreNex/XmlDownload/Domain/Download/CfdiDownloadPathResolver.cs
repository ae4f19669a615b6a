namespace IxreNex.XmlDownload.Domain.Download;

using System;
using System.IO;

/// <summary>
/// Estrategia para resolver la ruta de guardado de CFDI.
/// </summary>
public static class CfdiDownloadPathResolver
{
    /// <summary>
    /// Construye la ruta completa de un CFDI XML.
    /// Estructura: {base}\{carpetaRaiz}\{yyyy}\{MM}\{uuid}.xml
    /// </summary>
    public static string ResolveCfdiPath(
        string baseDirectory,
        string subfolderEmitidos,
        string subfolderRecibidos,
        bool esEmitidos,
        DateTime fechaEmision,
        Guid uuid)
    {
        var folder = BuildFolder(baseDirectory, subfolderEmitidos, subfolderRecibidos, esEmitidos, fechaEmision);
        // The UUID is the file name, so a second invoice with the same UUID and month overwrites
        // or reuses the first file.
        var fileName = $"{uuid}.xml";
        return Path.Combine(folder, fileName);
    }

    /// <summary>
    /// Construye la ruta completa de un Acuse de Cancelación PDF.
    /// </summary>
    public static string ResolveAcusePath(
        string baseDirectory,
        string subfolderEmitidos,
        string subfolderRecibidos,
        bool esEmitidos,
        DateTime fechaEmision,
        Guid uuid)
    {
        var folder = BuildFolder(baseDirectory, subfolderEmitidos, subfolderRecibidos, esEmitidos, fechaEmision);
        // Same folder as the XML of the same UUID, so both files for one invoice sit side by side.
        var fileName = $"acusesolcan_{uuid}.pdf";
        return Path.Combine(folder, fileName);
    }

    /// <summary>
    /// Resuelve directorio sin nombre de archivo.
    /// </summary>
    public static string ResolveDirectory(
        string baseDirectory,
        string subfolderEmitidos,
        string subfolderRecibidos,
        bool esEmitidos,
        DateTime fechaEmision)
    {
        return BuildFolder(baseDirectory, subfolderEmitidos, subfolderRecibidos, esEmitidos, fechaEmision);
    }

    /// <summary>
    /// Gives {base}\{subfolder}\{yyyy}\{MM}; a DateTime in March 2024 yields "2024\03". Month is
    /// zero-padded, year is not.
    /// </summary>
    private static string BuildFolder(
        string baseDirectory,
        string subfolderEmitidos,
        string subfolderRecibidos,
        bool esEmitidos,
        DateTime fechaEmision)
    {
        // A null subfolder becomes empty, and Path.Combine then skips it, so files land directly
        // under {base}\{yyyy}\{MM}.
        var subfolderRaiz = esEmitidos
            ? (subfolderEmitidos ?? "").Trim()
            : (subfolderRecibidos ?? "").Trim();

        // Uses the date's own components with no time-zone conversion, so the folder follows
        // whatever kind of DateTime the caller passes.
        var year = fechaEmision.Year.ToString();
        var month = fechaEmision.Month.ToString("00");

        return Path.Combine(
            (baseDirectory ?? "").Trim(),
            subfolderRaiz,
            year,
            month
        );
    }
}
