/*
 * Wraps a document type given at construction and offers ExtractProperty, which pulls one field's
 * value out of a comma-separated string.
 */
using System;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using IxreNex.WF.Interfaces;

namespace IxreNex.WF.ExecuteProcess
{
    public class FilePopupManagerService : IProcess
    {
        public FilePopupManagerService(string documentType)
        {
            FileType = documentType;
        }
        public WebBrowser WBrowser { get; set; }
        public string FileType { get; set; }
        public string ExtractProperty(string field, string input)
        {
            // Group 1 is the value up to the first slash or comma; later /segments are matched but
            // dropped, e.g. field "CN" in "CN=Foo/Bar,O=X" gives "Foo".
            string pattern = field + @"=([^,\/]+)(?:\/([^,\/]+))*(,|$)";
            Match match = Regex.Match(input, pattern);

            if (match.Success)
            {
                return match.Groups[1].Value.Trim();
            }
            else
            {
                return "Not found";
            }
        }
    }
}
