using System.IO;

namespace SyvaTec.Utils.Extensions
{
    public static class StringExtensions
    {
        /// <summary>
        /// A relative path is taken from the current directory; a rooted one stays as it is.
        /// </summary>
        public static string AppendCurrentDirectory(this string value)
        {
            return Path.Combine(Directory.GetCurrentDirectory(), value);
        }
    }
}
