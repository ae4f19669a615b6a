/*
 * Appends a timestamped error line to a daily text file in a Logs folder. The folder sits beside
 * the given path or, when the path is null or empty, beside the entry assembly. Failures inside
 * the try block are ignored.
 */
using System;
using System.IO;
using System.Reflection;
using System.Text;

namespace SATScrapper.Common.ErrorHandling
{
    public class WriterLog
    {
        private static StringBuilder detailMessages;

        public static void WriteLog(string path, string message, Exception ex)
        {
            if (string.IsNullOrEmpty(path))
            {
                path = Assembly.GetEntryAssembly().Location;
            }

            detailMessages = new StringBuilder();
            try
            {
                // The path is taken as a file path, and the Logs folder is created in that file's
                // parent directory.
                path = Path.Combine(new FileInfo(path).Directory.FullName, "Logs");
                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }

                // The day and month are not zero-padded, so day 5 of month 3 gives a name starting
                // "Log53", followed by the year.
                string textFile = $"Log{DateTime.Now.Day}{DateTime.Now.Month}{DateTime.Now.Year}.txt";
                string completePath = Path.Combine(path, textFile);
                File.AppendAllText(completePath, string.Format("{0}{1}-{2}: {3}", Environment.NewLine, "Error", DateTime.Now.ToString("s"), message));
            }
            catch
            {
            }
        }
    }

}
