// Stand-in for DSLCommon.Rest.GeneralRest of DSLCommon.dll, the common library of the maker's
// document store, which is not in the repository. Only the members that built code uses.
using System.IO;
using System.Net;
using System.Runtime.Serialization.Json;
using System.Text;

namespace DSLCommon.Rest
{
    /// <summary>
    /// One REST call: the caller sets method, content type and timeout on request, then
    /// getRestString sends the object as a JSON body and returns the reply's text.
    /// </summary>
    public class GeneralRest
    {
        public HttpWebRequest request { get; set; }

        public GeneralRest(string url)
        {
            request = (HttpWebRequest)WebRequest.Create(url);
        }

        /// <summary>
        /// Sends the object serialised by data contract as JSON (UTF-8) and returns the reply. A
        /// reply with an error status throws WebException.
        /// </summary>
        public string getRestString(object body)
        {
            byte[] data;
            using (MemoryStream json = new MemoryStream())
            {
                new DataContractJsonSerializer(body.GetType()).WriteObject(json, body);
                data = json.ToArray();
            }
            request.ContentLength = data.Length;
            using (Stream stream = request.GetRequestStream())
            {
                stream.Write(data, 0, data.Length);
            }
            using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
            using (StreamReader reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
            {
                return reader.ReadToEnd();
            }
        }
    }
}
