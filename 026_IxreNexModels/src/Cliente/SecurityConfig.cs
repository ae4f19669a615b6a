/*
 * Holds a token, product id and version, and derives a two-letter prefix from the product id.
 */
using System;

namespace IxreNex.Models.Cliente
{
    public class SecurityConfig
    {
        public string Token { get; set; }
        public string ProductId { get; set; }

        public string Version { get; set; }

        /// <summary>
        /// Only product ids "11" and "201" map to a prefix; any other id, null included, gives
        /// null.
        /// </summary>
        public string Prefix
        {
            get
            {
                switch (ProductId)
                {
                    case "11":
                        return "CT";
                    case "201":
                        return "BN";
                    default:
                        return null;
                }
            }

        }


        public SecurityConfig()
        {
        }
    }
}
