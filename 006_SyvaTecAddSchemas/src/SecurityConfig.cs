/*
 * Holds a token, product id and version, and derives a two-letter prefix from the product id.
 */
using System;

namespace SyvaTec.Add.Schemas
{
    public class SecurityConfig
    {

        #region propiedades

        public string Token { get; set; }

        public string ProductId { get; set; }

        public string Version { get; set; }

        public string Prefix
        {
            get
            {
                string prefix;
                // Matching is an exact string comparison; for example ProductId "201" gives "BN",
                // while any other value, including null, gives a null prefix.
                switch (this.ProductId)
                {
                    case "11":
                        prefix = "CT";
                        break;

                    case "201":
                        prefix = "BN";
                        break;

                    default:
                        prefix = null;
                        break;
                }

                return prefix;
            }
        }

        #endregion propiedades

    }
}
