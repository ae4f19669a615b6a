namespace IxreNex.XmlDownload.Domain.Download;

/// <summary>
/// Resultado de la descarga de un archivo CFDI.
/// Encapsula el estado de éxito, ruta del archivo y detalles del error si hubo alguno.
/// </summary>
public sealed class CfdiDownloadResult
{
    /// <summary>
    /// True for both a fresh download and an already existing file; YaExistia tells them apart.
    /// </summary>
    public bool Descargado { get; private set; }
    public bool LimiteAlcanzado { get; private set; }
    public bool SesionExpirada { get; private set; }
    /// <summary>
    /// Only ArchivoExistente sets this, and it always comes with Descargado true.
    /// </summary>
    public bool YaExistia { get; private set; }
    /// <summary>
    /// Set only on the two success outcomes; null whenever Descargado is false.
    /// </summary>
    public string? RutaArchivo { get; private set; }
    /// <summary>
    /// Null on success; Sesion always carries a fixed text, the other failures carry the caller's
    /// message.
    /// </summary>
    public string? Mensaje { get; private set; }

    /// <summary>
    /// Private so every instance comes from a factory, which keeps at most one of limit, session or
    /// existing-file flags set.
    /// </summary>
    private CfdiDownloadResult(
        bool descargado,
        bool limiteAlcanzado,
        bool sesionExpirada,
        bool yaExistia,
        string? rutaArchivo,
        string? mensaje)
    {
        Descargado = descargado;
        LimiteAlcanzado = limiteAlcanzado;
        SesionExpirada = sesionExpirada;
        YaExistia = yaExistia;
        RutaArchivo = rutaArchivo;
        Mensaje = mensaje;
    }

    /// <summary>Crea resultado exitoso de descarga</summary>
    public static CfdiDownloadResult Exitoso(string rutaArchivo)
        => new CfdiDownloadResult(
            descargado: true,
            limiteAlcanzado: false,
            sesionExpirada: false,
            yaExistia: false,
            rutaArchivo: rutaArchivo,
            mensaje: null);

    /// <summary>Crea resultado cuando el archivo ya existe en disco</summary>
    public static CfdiDownloadResult ArchivoExistente(string rutaArchivo)
        => new CfdiDownloadResult(
            descargado: true,
            limiteAlcanzado: false,
            sesionExpirada: false,
            yaExistia: true,
            rutaArchivo: rutaArchivo,
            mensaje: null);

    /// <summary>Crea resultado cuando se alcanzó límite de intentos</summary>
    public static CfdiDownloadResult Limite(string mensaje)
        => new CfdiDownloadResult(
            descargado: false,
            limiteAlcanzado: true,
            sesionExpirada: false,
            yaExistia: false,
            rutaArchivo: null,
            mensaje: mensaje);

    /// <summary>Crea resultado cuando la sesión expiró</summary>
    public static CfdiDownloadResult Sesion()
        => new CfdiDownloadResult(
            descargado: false,
            limiteAlcanzado: false,
            sesionExpirada: true,
            yaExistia: false,
            rutaArchivo: null,
            mensaje: "Sesión expirada");

    /// <summary>Crea resultado fallido genérico</summary>
    public static CfdiDownloadResult Fallido(string mensaje)
        => new CfdiDownloadResult(
            descargado: false,
            limiteAlcanzado: false,
            sesionExpirada: false,
            yaExistia: false,
            rutaArchivo: null,
            mensaje: mensaje);
}
