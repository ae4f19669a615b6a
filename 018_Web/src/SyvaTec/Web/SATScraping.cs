/*
 * Holds the settings and state for scraping the SAT portal: delay timings, query parameters, login
 * data, collected documents and UUIDs, and an error string. Both constructors set the same default
 * delays, zeroed counters and empty collections. The parameterized one also stores the query, the
 * login and a document type that defaults to "Recibidos". The document type chooses between the
 * receiver and issuer portal pages, and which query parameter supplies the download directory.
 * Progress is reported as one create event carrying the total, followed by one advance event per
 * step, as SimulaDescargas shows.
 */
using HtmlAgilityPack;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Threading;
using System.Xml.Serialization;
using SyvaTec.Common;
using Encoding = System.Text.Encoding;

namespace SyvaTec.Web
{
    public class SATScraping
    {
        public delegate void CreateAdvanceHandler(object sender, SATRetriever.CreateAdvanceArgs args);
        public delegate void AdvanceHandler(object sender, SATRetriever.AdvanceArgs args);

        /// <summary>
        /// The enum serves only as the constant 2, the output width used by ConvertIntToHex.
        /// </summary>
        private enum _FormatSpaces
        {
            MaximumCharacters = 2
        }

        /// <summary>
        /// The defaults are 3000, 300, 1000 and 2000. DelayBetweenInputs is passed to Thread.Sleep,
        /// so it is in milliseconds.
        /// </summary>
        public int DelayBetweenDownloads;
        public int DelayBetweenInputs;
        public int DelayBetweenActions;
        public int DelayWaitPage;

        public QueryParameter _queryParameter { get; set; }
        public QueryParameterIssued _queryParameterIssued { get; set; }
        public string _typeDocument { get; set; }
        public LoginData _datosLoginSAT { get; set; }
        public List<Document> list { get; set; }

        public List<string> UUIDS { get; set; }
        public string _Errors { get; set; }

        private int _counter;
        private int _totalRows;

        public event CreateAdvanceHandler OnCreateAdvance;
        public event AdvanceHandler OnAdvance;

        public SATScraping(QueryParameter queryParameter, string typeDocument, LoginData datosLoginSAT = null)
        {
            DelayBetweenDownloads = 3000;
            DelayBetweenInputs = 300;
            DelayBetweenActions = 1000;
            DelayWaitPage = 2000;

            _counter = 0;
            _totalRows = 0;
            _queryParameter = queryParameter;
            // Only null is replaced by the default. Any other string is kept as given, including
            // one the URL helpers don't recognize.
            _typeDocument = null == typeDocument ? "Recibidos" : typeDocument;
            _datosLoginSAT = datosLoginSAT;

            UUIDS = new List<string>();
            _Errors = "";

            list = new List<Document>();
            _counter = 0;
            _totalRows = 0;
        }

        public SATScraping()
        {
            DelayBetweenDownloads = 3000;
            DelayBetweenInputs = 300;
            DelayBetweenActions = 1000;
            DelayWaitPage = 2000;

            _counter = 0;
            _totalRows = 0;

            list = new List<Document>();
            _counter = 0;
            _totalRows = 0;

            UUIDS = new List<string>();
            _Errors = "";
        }

        /// <summary>
        /// Returns whether the file already existed. Only when it did not is the Base64 text
        /// decoded and written, so an existing file is never overwritten. Invalid Base64 throws
        /// FormatException before any file is created.
        /// </summary>
        private bool FileExists(string filePath, string base64String)
        {
            bool result = File.Exists(filePath);

            if (result == false)
            {
                byte[] byteArray = Convert.FromBase64String(base64String);

                File.WriteAllBytes(filePath, byteArray);
            }

            return result;
        }

        private string GetURLDescargas()
        {
            // Requires _typeDocument to be set. After the parameterless constructor it stays null
            // until assigned. Any value other than "Recibidos" selects the issuer page.
            return _typeDocument.Equals("Recibidos") ? "https://portalcfdi.facturaelectronica.sat.gob.mx/ConsultaReceptor.aspx" : "https://portalcfdi.facturaelectronica.sat.gob.mx/ConsultaEmisor.aspx";
        }

        private string GetURLDescargasSrapping(string type)
        {
            // "Recibidos" gives the receiver page, "Metadata" the bulk download page, and anything
            // else the issuer page. The comparison is case-sensitive, so "recibidos" falls through
            // to the issuer page.
            return type.Equals("Recibidos") ? "https://portalcfdi.facturaelectronica.sat.gob.mx/ConsultaReceptor.aspx" : type.Equals("Metadata") ? "https://portalcfdi.facturaelectronica.sat.gob.mx/ConsultaDescargaMasiva.aspx" : "https://portalcfdi.facturaelectronica.sat.gob.mx/ConsultaEmisor.aspx";
        }

        private string GetDirectorioDescargas()
        {
            // For "Recibidos" the directory comes from _queryParameter, and otherwise from
            // _queryParameterIssued. Each case yields an empty string when its parameter is null.
            // The constructors never set _queryParameterIssued, so it must be assigned separately.
            return _typeDocument.Equals("Recibidos") ? _queryParameter != null ? _queryParameter.Directory : string.Empty : _queryParameterIssued != null ? _queryParameterIssued.Directory : string.Empty;
        }

        private void RaiseDownloadCreateAdvanceEvent(int initial, int total)
        {
            // When no handler is subscribed, the event is skipped.
            if (OnCreateAdvance != null)
            {
                OnCreateAdvance(this, new SATRetriever.CreateAdvanceArgs(initial, total));
            }
        }

        private void RaiseDownloadAdvanceEvent(int advance)
        {
            if (OnAdvance != null)
            {
                OnAdvance(this, new SATRetriever.AdvanceArgs(advance));
            }
        }

        /// <summary>
        /// Blocks the calling thread. For 3 it raises create(0, 3), then advance 1, 2 and 3, each
        /// followed by a sleep. For zero or a negative count, only the create event fires.
        /// </summary>
        public void SimulaDescargas(int numDescargas)
        {
            // Inicializa evento
            RaiseDownloadCreateAdvanceEvent(0, numDescargas);

            for (int i = 0; i < numDescargas; i++)
            {
                // dispara evento
                RaiseDownloadAdvanceEvent(i + 1);

                System.Threading.Thread.Sleep(DelayBetweenInputs);
            }
        }

        public static string ConvertIntToHex(int Value)
        {
            // Formats Value in decimal, left-pads it with '0' to two characters, then keeps the
            // last two: 7 gives "07", 123 gives "23", and -5 gives "-5".
            string tmp = string.Format(string.Format("{0}", Value)).PadLeft((int)_FormatSpaces.MaximumCharacters, '0');
            var hex = tmp.Substring(tmp.ToString().Length - (int)_FormatSpaces.MaximumCharacters);
            return hex;
        }
    }
}
