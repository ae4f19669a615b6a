/*
 * Static helpers for Base64 text encoding, recursive collection of XML file paths and file
 * copying.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Indexer.Implement.Index.etc
{
    public class Utils
    {
        /// <summary>
        /// Encodes the string's UTF-8 bytes, so "Añ" (bytes 41 C3 B1) becomes "QcOx"; DecodeFrom64
        /// reverses the step.
        /// </summary>
        public static string EncodeTo64(string toEncode)
        {
            byte[] toEncodeAsBytes
                  = new System.Text.UTF8Encoding().GetBytes(toEncode);
            string returnValue
                  = System.Convert.ToBase64String(toEncodeAsBytes);
            return returnValue;
        }

        public static string DecodeFrom64(string m_enc)
        {
            // Input that is not valid Base64 throws FormatException.
            byte[] data = Convert.FromBase64String(m_enc);
            return System.Text.Encoding.UTF8.GetString(data);
        }

        public static List<string> WalkDirectoryTree(DirectoryInfo root)
        {            
            System.IO.FileInfo[] files = null;
            List<string> mainListPaths = new List<string>();

            // Gathers the root's *.xml files first and then each subdirectory's list in turn,
            // depth first, returning full paths.
            try
            {
                files = root.GetFiles("*.xml");
            }
            // This is thrown if even one of the files requires permissions greater
            // than the application provides.
            catch (UnauthorizedAccessException)
            {
            }
            catch (System.IO.DirectoryNotFoundException e)
            {
                // A missing directory is logged and then thrown again, so the whole walk fails.
                SaciLog.Logger.Write(new SaciLog.LogEntry(
                    e.Message,
                    "Exception",
                    1,
                    1,
                    SaciLog.TraceEventType.Error,
                    "Indexer",
                    null));

                throw e;
            }

            // When access to the root's files was denied, files is still null, so neither its
            // files nor its subdirectories are listed.
            if (files != null)
            {
                foreach (System.IO.FileInfo fi in files)
                {
                    mainListPaths.Add(fi.FullName);                    
                }

                foreach (DirectoryInfo dirInfo in root.GetDirectories())
                {
                    mainListPaths.AddRange(WalkDirectoryTree(dirInfo));
                }
            }

            return mainListPaths;
        }



        public static void SimpleFileCopy(string sourceFile, string destFile)
        {
            try
            {
                // The true argument overwrites an existing destFile.
                System.IO.File.Copy(sourceFile, destFile, true);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }


        public static StreamReader GenerateStreamFromString(string s)
        {
            
            return new StreamReader(new MemoryStream());
        }
    }
}
