using System;

namespace IxreNex.XmlDownload.PlatformCFDI.Utils
{
    //A class for working with api xauthtoken.
    //maintain controls when a token could not be expired or validated for security reasons
    public static class TokenStatus
    {
        private static string Token { get; set; }
        private static bool IsValid { get; set; }
        private static DateTime _invalidatedAt = DateTime.MinValue;

        /// <summary>
        /// A token not seen before is recorded and reported valid once. Later calls with the same
        /// token return the stored flag, which is false after recording or after InvalidateToken.
        /// </summary>
        public static bool IsValidToken(string token)
        {
            var responseValidation = false;

            if (token == Token)
                responseValidation = IsValid;

            else
            {
                Token = token;
                IsValid = false;
                responseValidation = true;
            }

            return responseValidation;

        }

        public static void InvalidateToken(string token)
        {
            _invalidatedAt = DateTime.Now;
            Token = token;
            IsValid = false;
        }

    }
}
