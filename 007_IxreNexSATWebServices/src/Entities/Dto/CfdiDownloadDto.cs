/*
 * Extends TokenDto with a request ID, certificate and key file paths, a password, and temporary
 * and destination paths for a CFDI download.
 */
using IxreNex.Schemas.SATWebService;

namespace IxreNex.SATWebServices.Entities.Dto
{
    public class CfdiDownloadDto : TokenDto
    {
        public string IdRequest { get; set; }

        public string Certpath { get; set; }

        public string Keypath { get; set; }

        public string Password { get; set; }

        public string TempPath { get; set; }

        public string DestPath { get; set; }
    }
}
