/*
 * Returns the same fixed Spanish message for every code, whatever the argument, null included.
 */
namespace IxreNex.XmlDownload.PlatformCFDI.Utils
{
    public class ErrorDictionary
    {
        public static string GetMessageFromCode(string code)
        {
            string errorMessage = "El código de error no ha sido registrado.";
            return errorMessage;
        }
    }
}
