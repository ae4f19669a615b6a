/*
 * Reads the file at the path held in the string and returns its bytes Base64-encoded, or null if
 * any step throws.
 */
using System;
using System.IO;
using IxreNex.Logger;

namespace IxreNex.Common.Security
{
    public static partial class FileAndFielExtensions
    {
        public static string LoadFileToB64(this string value)
        {
            try
            {
                // This call runs before the read, so an exception here also ends in null.
                modCommon.unlock();
                return Convert.ToBase64String(File.ReadAllBytes(value));
            }
            catch (Exception)
            {
            }
            return null;
        }
    }
}
