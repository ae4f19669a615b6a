/*
 * Builds a JSON request from the RFC, a product identifier, the assembly version and the Cco
 * value. It passes that request to the native CreateToken export and stores the returned token in
 * Token_M for manual products or in Token_P for every other type. UpdateToken also arms a one-shot
 * timer whose Elapsed handler calls UpdateToken again with the last product type, so each refresh
 * schedules the next one. The shared timer is replaced under _timerLock.
 */
using System;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading.Tasks;
using System.Timers;
using IxreNex.Logger;
using IxreNex.Models;

namespace SyvaTec.Utils
{
    public static class AppKeyGenerator
    {
        /// <summary>
        /// Product type of the latest UpdateToken call. The timer handler reuses it, so a later
        /// call with another type redirects every following refresh.
        /// </summary>
        private static ProductType _currentProductType;
        private static System.Timers.Timer timer; 

        /// <summary>
        /// Native export that fills token from data. The managed CreateToken overload below treats
        /// a return of 0 as success; any other value yields an empty token.
        /// </summary>
        [DllImport("CommonRA.dll")]
        private static extern int CreateToken(StringBuilder data, StringBuilder token);

        private static string tokenM;
        private static string tokenP;

        public static string Token_M
        {
            get { return tokenM; }
            set { tokenM = value; }
        }
        
        public static string Token_P
        {
            get { return tokenP; }
            set { tokenP = value; }
        }

        /// <summary>
        /// Sent as the rfc field of every token request; callers can replace this default through
        /// Rfc.
        /// </summary>
        private static string rfc = "AAA010101AAA";

        public static string Rfc
        {
            get { return rfc; }
            set { rfc = value; }
        }

        /// <summary>
        /// Identificador para el proceso de facturas XML o Comprobante de traslado
        /// </summary>
        private static bool _isXML = true;
        public static bool isXML
        {
            get { return _isXML; }
            set
            {
                // Shares the timer lock so a change of process type cannot interleave with the
                // timer being replaced; the getter reads without the lock.
                lock (_timerLock)
                {
                    _isXML = value;
                }
            }
        }
        private static string interno = "";
        public static string Cco
        {
            get { return interno; }
            set { interno = value; }
        }

        /// <summary>
        /// isXML chooses XML or CT, and every type except Manual and Admin gets a -P suffix. For
        /// example, isXML false with a type other than Manual or Admin gives CT-P.
        /// </summary>
        private static string GetProductId(ProductType type)
        {
            string productId = "XML";
            if (!isXML)
                productId = "CT";

            if (type != ProductType.Manual && type != ProductType.Admin)
                return productId + "-P";

            return productId;
        }

        private static async Task<string> CreateToken(ProductType productType)
        {
            string token;
            try
            {
                // These capacities are the initial buffer sizes handed to the native call, and the
                // result buffer is read back as the token.
                StringBuilder data = new StringBuilder(160);
                StringBuilder result = new StringBuilder(320);

                data.Append("{");
                data.AppendFormat(" \"rfc\":\"{0}\",", Rfc);
                data.AppendFormat(" \"ProductId\":\"{0}\",", GetProductId(productType)); 
                data.AppendFormat(" \"VXML\":\"{0}\",", GetVxmlVersion());
                data.AppendFormat(" \"VCO\":\"{0}\"", Cco);
                data.Append(" }");

                // A nonzero native result falls through to the empty-string return, as does any
                // exception, which is logged first.
                if (CreateToken(data, result) == 0)
                {
                    token = result.ToString();
                    return token;
                }
            }
            catch (Exception ex)
            {
                Logger.WriteLog(LoggerType.Error, ex.Message, MethodBase.GetCurrentMethod(), ex, "");
            }

            return string.Empty;
        }

        private static string GetVxmlVersion()
        {
            return Assembly.GetExecutingAssembly().GetName().Version.ToString().Replace(".", "").Substring(0, 5);
        }

        public static async Task<string> UpdateToken(ProductType productType)
        {
            _currentProductType = productType;

            DateTime now = DateTime.Now;
            // Refresh period in minutes from app settings. A missing, unparsable or non-positive
            // value ends up as one minute, because GetDoubleValue defaults to 0.
            double minutes = ConfigSettingsUtility.GetDoubleValue("TokenTimerInMinutes");

            if (minutes <= 0) minutes = 1;

            DateTime next = now.AddMinutes(minutes);
            // Sets the process working directory to the entry assembly's folder before the native
            // call. This changes relative path resolution for the whole process.
            LocateCurrentPath();

            // The difference equals the configured period, e.g. 1 minute gives 60000 ms.
            double next_ms = (next - now).TotalMilliseconds;
            if (next_ms <= 0) next_ms = 1000;

            lock (_timerLock)
            {
                // Any earlier timer is stopped and disposed so that only one refresh is pending at
                // a time.
                if (timer != null)
                {
                    timer.Stop();
                    timer.Dispose();
                    timer = null;
                }

                // With AutoReset false the timer fires once; the next refresh is armed by the
                // UpdateToken call made from the handler.
                timer = new System.Timers.Timer(next_ms) { AutoReset = false };
                timer.Elapsed += UpdateTime_Elapsed;
                timer.Start();
            }

            try
            {
                if (productType == ProductType.Manual) 
                    Token_M = await CreateToken(productType);
                else
                    Token_P = await CreateToken(productType);
            }
            catch (Exception ex)
            {
                Logger.WriteLog(LoggerType.Error, ex.Message, MethodBase.GetCurrentMethod(), ex, "");
            }

            // Returns the stored token for this type, which is empty when the native call failed.
            string token = productType == ProductType.Manual? Token_M : Token_P;

            return token;
        }

        private static readonly object _timerLock = new object(); // bloqueo para sincronizar el timer.

        private static void UpdateTime_Elapsed(object sender, ElapsedEventArgs e)
        {
            timer?.Stop();

            try
            {
                // Re-entering UpdateToken arms a new timer as well as regenerating the token.
                UpdateToken(_currentProductType); 
            }
            catch (Exception ex) 
            {
                Logger.WriteLog(LoggerType.Error, ex.Message, MethodBase.GetCurrentMethod(), ex, "");
            } 
        }

        private static void LocateCurrentPath()
        {
            var fin = new FileInfo(Assembly.GetEntryAssembly().Location);
            string path = fin.Directory.FullName;
            try
            {
                Directory.SetCurrentDirectory(path);
            }
            catch (Exception)
            {
                throw;
            }
        }
    }
}
