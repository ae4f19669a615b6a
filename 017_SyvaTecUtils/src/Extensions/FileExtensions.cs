/*
 * Treats the string as a file path and returns the file's full contents as Base64; any failure,
 * such as a missing file, yields null.
 */
using System;
using System.IO;


namespace SyvaTec.Utils.Extensions
{
    public static class FileExtensions
    {
        public static string LoadFileToB64(this string value)
        {
            try
            {
                return System.Convert.ToBase64String(File.ReadAllBytes(value));
            }
            catch (Exception)
            {
                return null;
            }

        }
    }
}
