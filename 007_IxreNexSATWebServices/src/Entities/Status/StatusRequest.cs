/*
 * Extends TokenDto with a list of request GUIDs whose status is queried.
 */
using System.Collections.Generic;
using IxreNex.Schemas.SATWebService;

namespace IxreNex.SATWebServices.Entities.Status
{
    public class StatusRequest : TokenDto
    {
        /// <summary>
        /// Uuids que se consultarán.
        /// </summary>
        public List<System.Guid> RequestIDs { get; set; }
        public StatusRequest()
        {
            
        }

        /// <summary>
        /// Copies Token, Rfc, Url and UrlCertificate from an existing TokenDto; RequestIDs stays
        /// null until set, and a null baseInfo throws NullReferenceException.
        /// </summary>
        public StatusRequest(TokenDto baseInfo)
        {
            this.Token = baseInfo.Token;
            this.Rfc = baseInfo.Rfc;
            this.Url = baseInfo.Url;
            this.UrlCertificate = baseInfo.UrlCertificate;
        }
    }
}
