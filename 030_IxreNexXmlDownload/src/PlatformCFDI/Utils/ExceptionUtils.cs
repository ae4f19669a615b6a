using Newtonsoft.Json;

using System;

using IxreNex.Common;
using IxreNex.Models;

namespace IxreNex.XmlDownload.PlatformCFDI.Utils
{
    /// <summary>
    /// Clase que modela un objeto de tipo problemDetails y especifica los detalles
    /// de una excepción dentro de la respuesta de una solicitud HTTP.
    /// </summary>
    public class ProblemDetails
    {
        /// <summary>
        /// Uri para aclarar los detalles del problema ocurrido.
        /// </summary>
        public string Type { get; set; }
        /// <summary>
        /// Código de error HTTP.
        /// </summary>
        public int Status { get; set; }
        /// <summary>
        /// Descripción breve del problema y sus causas directas.
        /// </summary>
        public string Title { get; set; }
        /// <summary>
        /// Detalles de la excepción o problema.
        /// </summary>
        public string Detail { get; set; }
        /// <summary>
        /// Instancia en el que se originó el problema; en este caso, la excepción.
        /// </summary>
        public string Instance { get; set; }
        /// <summary>
        /// Excepción sin procesar; esto es el error o el problema antes de procesarse.
        /// </summary>
        public string RawException { get; set; }

        /// <summary>
        /// Constructor de la clase ProblemDetails sin parámetros.
        /// </summary>
        public ProblemDetails() { }
        /// <summary>
        /// Constructor de la clase ProblemDetails en el que se indica el tipo del problema,
        /// el código de error http, el título de la excepción y los detalles del mismo.
        /// </summary>
        /// <param name="type">Uri para aclarar los detalles del problema ocurrido.</param>
        /// <param name="status">Código de error HTTP.</param>
        /// <param name="title">Descripción breve del problema y sus causas directas.</param>
        /// <param name="detail">Detalles de la excepción o problema.</param>
        public ProblemDetails(string type, int status, string title, string detail)
        {
            // With exactly four arguments C# picks this overload over the optional-parameter one
            // below, so Instance and RawException stay null here.
            Status = status;
            Title = title;
            Detail = detail;
            Type = type;
        }
        /// <summary>
        /// Constructor de la clase ProblemDetails en el que se indica el tipo del problema,
        /// el código de error http, el título de la excepción, los detalles del mismo y la
        /// instancia en la que se originó.
        /// </summary>
        /// <param name="type">Uri para aclarar los detalles del problema ocurrido.</param>
        /// <param name="status">Código de error HTTP.</param>
        /// <param name="title">Descripción breve del problema y sus causas directas.</param>
        /// <param name="detail">Detalles de la excepción o problema.</param>
        /// <param name="instance">Instancia en el que se originó el problema; en este caso, la excepción.</param>
        public ProblemDetails(string type, int status, string title, string detail, string instance = null)
        {
            // Instance is null unless passed; RawException is never set by any constructor, so it
            // only gets a value through its setter or JSON.
            Status = status;
            Title = title;
            Detail = detail;
            Instance = instance;
            Type = type;
        }
        /// <summary>
        /// Constructor de la clase ProblemDetails en el que se indican los detalles
        /// del problema a partir de una instancia de Exception y el estatus de la solicitud HTTP.
        /// </summary>
        /// <param name="ex">Error o problema en el contexto de la aplicación.</param>
        /// <param name="status">Código de estatus de la operación solicitada al servicio.</param>
        public ProblemDetails(Exception ex, int status)
        {
            // ex must not be null, or GetType throws. Title and Type both get the short type name
            // without namespace, e.g. "TimeoutException"; Instance and RawException stay null.
            Status = status;
            Title = ex.GetType().Name;
            Detail = ex.Message;
            Type = ex.GetType().Name;
        }
    }
    /// <summary>
    /// Clase que modela una excepción durante el llamado de una API.
    /// </summary>
    public class ApiCallException : Exception
    {
        #region attributes
        /// <summary>
        /// Código de error relacionado a la respuesta de la API.
        /// </summary>
        public int StatusCode { get; set; }
        #endregion
        #region methods
        /// <summary>
        /// Obtener el tipo de contenido a partir de la respuesta de la API.
        /// </summary>
        /// <typeparam name="T">Tipo a asignar.</typeparam>
        /// <returns>Objeto con el tipo asignado.</returns>
        public T GetErrorContent<T>()
        {
            // Message holds the errorContent text given to the constructor, so this only works
            // when that text is JSON matching T; other text makes JsonConvert throw.
            return JsonConvert.DeserializeObject<T>(Message);
        }
        /// <summary>
        /// Obtener los datos de la excepción en formato ProblemDetails.
        /// </summary>
        /// <returns>Clase de tipo ProblemDetails</returns>
        public ProblemDetails GetProblemDetails()
        {
            // JSON members that are absent leave their properties at default: null strings and
            // Status 0, not the HTTP code kept in StatusCode.
            return JsonConvert.DeserializeObject<ProblemDetails>(Message);
        }
        #endregion
        #region constructors
        /// <summary>
        /// Constructor de la excepción de llamada a la API.
        /// </summary>
        /// <param name="errorContent">Contenido de error a recibir por la API.</param>
        /// <param name="statusCode">Código de error HTTP.</param>
        public ApiCallException(string errorContent, int statusCode) : base(errorContent)
        {
            // The code is kept apart from Message so the body can still be parsed as JSON on its
            // own.
            this.StatusCode = statusCode;
        }
        #endregion
        /// <summary>
        /// Convertir la excepción a su representación como cadena.
        /// </summary>
        /// <returns>Cadena que representa la excepción con los elementos separados por "|".</returns>
        public override string ToString()
        {
            // The status code goes last, after the base text with type, message and stack trace,
            // e.g. "...stack...|404", so splitting must use the last "|".
            return String.Join("|", new object[] {base.ToString(), StatusCode });
        }
    }
}
