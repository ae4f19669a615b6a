/*
 * Returns the same fixed Spanish notice for every code; the argument is never read.
 */
namespace SyvaTec.Utils
{
    public class ErrorDictionary
    {

        public static string GetMessageFromCode(string code)
        {

            var res = "El código de error no ha sido registrado.";

            return res;

        }



    }
}
