/*
 * Reads two consistency-validation settings from appSettings once, when the object is constructed,
 * and exposes them as read-only values. A missing or unparseable flag falls back to enabled. The
 * verification timeout falls back to 30 seconds when it is missing, is not an integer, or lies
 * outside 5 to 120 seconds.
 */
using System.Configuration;

namespace IxreNex.XmlDownload.Workers.HttpScraping
{
    // =============================================================
    // CONSTANTES DE CONSISTENCIA     (Proyecto: IxreNex.ADD)
    // =============================================================

    internal class ConsistencyConfig
    {
        private const bool DefaultEnableConsistencyValidation = true;

        private const int DefaultVerificationTimeoutSeconds = 30;

        private const int MinTimeoutSeconds = 5;

        // 2 min máx
        private const int MaxTimeoutSeconds = 120;

        private readonly bool _enableConsistencyValidation;

        private readonly int _verificationTimeoutSeconds;

        public bool EnableConsistencyValidation => _enableConsistencyValidation;

        public int VerificationTimeoutSeconds => _verificationTimeoutSeconds;

        public ConsistencyConfig()
        {
            // Only text that bool.TryParse accepts ("true" or "false" in any casing) overrides the
            // default; a missing key gives null, which fails to parse.
            _enableConsistencyValidation = ParseBool(ConfigurationManager.AppSettings["EnableConsistencyValidation"], DefaultEnableConsistencyValidation);
            _verificationTimeoutSeconds = ParseIntInRange(ConfigurationManager.AppSettings["ConsistencyVerificationTimeoutSeconds"], DefaultVerificationTimeoutSeconds, MinTimeoutSeconds, MaxTimeoutSeconds);
        }

        private static bool ParseBool(string value, bool defaultValue)
        {
            if (bool.TryParse(value, out bool result))
            {
                return result;
            }

            return defaultValue;
        }

        private static int ParseIntInRange(string value, int defaultValue, int min, int max)
        {
            // An out-of-range value is not clamped: "300" yields the default 30, not 120, and "4"
            // yields 30, not 5.
            if (int.TryParse(value, out int result) && result >= min && result <= max)
            {
                return result;
            }

            return defaultValue;
        }
    }
}
