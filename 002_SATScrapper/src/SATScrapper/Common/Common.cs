using System;
using SyvaTec.Common;

namespace SATScrapper.Common
{
    /// <summary>
    /// Holds a query window as separate integer parts, from the Initial fields to the End fields;
    /// the shown code neither validates them nor checks that the start comes before the end.
    /// </summary>
    public class QueryParameterIssued
    {
        public int State { get; set; }
        public string Receipt { get; set; }
        public string Complement { get; set; }
        public bool ForzarDescargaPorDia { get; set; }
        public int YearInitial { get; set; }
        public int MonthInitial { get; set; }
        public int DayInitial { get; set; }
        public int HourInitial { get; set; }
        public int MinuteInitial { get; set; }
        public int SecondInitial { get; set; }
        public int YearEnd { get; set; }
        public int MonthEnd { get; set; }
        public int DayEnd { get; set; }
        public int HourEnd { get; set; }
        public int MinuteEnd { get; set; }
        public int SecondEnd { get; set; }
        public string Directory { get; set; }
    }

    /// <summary>
    /// Settings for one portal download run; the constructor fills every value except the folders
    /// and LoginData, which stay null until the caller sets them.
    /// </summary>
    public class SatPlaywrigthConf
    {
        /// <summary>
        /// Path donde se guardarán los documentos Emitidos
        /// </summary>
        public string EmitidosFoder { get; set; }
        /// <summary>
        /// Path donde se guardarán los documentos Recibidos
        /// </summary>
        public string RecibidosFoder { get; set; }
        public string DownloadFoder { get; set; }
        /// <summary>
        /// Proposito de la ejecucion para poder enviarlo como parametro al scrapper
        /// </summary>
        public ESatScrapPurpose ScrapPurpose { get; set; }
        /// <summary>
        /// Tiempo entre descargas en milisegundos
        /// </summary>
        public int DelayBetweenDownloads { get; set; }
        /// <summary>
        /// Tiempo de espera entre inputs en milisegundos
        /// </summary>
        public int DelayBetweenInputs { get; set; }
        /// <summary>
        /// Tiempo de espera entre acciones en milisegundos
        /// </summary>
        public int DelayBetweenActions { get; set; }
        /// <summary>
        /// Tiempo necesario para que cargue una página
        /// </summary>
        public int DelayWaitPage { get; set; }
        /// <summary>
        /// Cantidad máxima de intentos
        /// </summary>
        public byte MaxAttempts { get; set; }
        /// <summary>
        /// Usuario y Password del usuario del SAT
        /// </summary>
        public LoginData LoginData { get; set; }
        /// <summary>
        /// Url base de el SAT
        /// </summary>
        public string UrlBase { get; set; }
        /// <summary>
        /// Url donde se encuentran los documentos Recibidos
        /// </summary>
        public string UrlRecibidos { get; set; }
        /// <summary>
        /// Url donde se encuentran los documentos Emitidos
        /// </summary>
        public string UrlEmitidos { get; set; }
        /// <summary>
        /// Url donde se encuentra la consulta de Metadata
        /// </summary>
        public string UrlMetadata { get; set; }
        /// <summary>
        /// Url Login Fiel
        /// </summary>
        public string UrlFielLogin { get; set; }
        /// <summary>
        /// The delays are in milliseconds, so DelayWaitPage of 600 allows 0.6 seconds for a page to
        /// load, and DelayBetweenInputs of 900 waits 0.9 seconds between inputs.
        /// </summary>
        public SatPlaywrigthConf()
        {
            // MaxAttempts is a byte, so any value set later must fit in 0 to 255.
            MaxAttempts = 3;
            DelayWaitPage = 600;
            DelayBetweenActions = 400;
            DelayBetweenInputs = 900;
            DelayBetweenDownloads = 900;
            ScrapPurpose = ESatScrapPurpose.Development;
            UrlBase = "https://portalcfdi.facturaelectronica.sat.gob.mx";
            UrlRecibidos = "https://portalcfdi.facturaelectronica.sat.gob.mx/ConsultaReceptor.aspx";
            UrlEmitidos = "https://portalcfdi.facturaelectronica.sat.gob.mx/ConsultaEmisor.aspx";
            UrlMetadata = "https://portalcfdi.facturaelectronica.sat.gob.mx/ConsultaDescargaMasiva.aspx";
            UrlFielLogin = "https://cfdiau.sat.gob.mx/nidp/app/login?id=SATx509Custom";
        }
    }
    /// <summary>
    /// Raised for scraping failures; the second constructor keeps the underlying exception as
    /// InnerException.
    /// </summary>
    public class ScrapperException : Exception
    {
        public ScrapperException(string message) :
        base(message)
        {
        }
        public ScrapperException(string message, Exception e) :
        base(message, e)
        {
        }
    }
}
