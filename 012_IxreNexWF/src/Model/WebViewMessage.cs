/*
 * Plain data holder for a single web view message.
 */
namespace IxreNex.WF.Model
{
    public class WebViewMessage
    {
        public string providerType { get; set; }
        public string action { get; set; }
        public string documentType { get; set; }
        public string value { get; set; }
        /// <summary>
        /// Nullable, so it can be null as well as true or false.
        /// </summary>
        public bool? hasMetadata { get; set; }
    }
}
