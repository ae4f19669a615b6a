/*
 * Extracts a PDF's text page by page with iTextSharp, reading a fixed relative file name resolved
 * against the process's current directory.
 */
using iTextSharp.text.exceptions;
using iTextSharp.text.pdf;
using iTextSharp.text.pdf.parser;
using System;
using System.Text;


namespace Indexer.Implement.Index.Pdf
{
    class PdfTextExtractor
    {
        private string GetTextFromPage()
        {
            PdfReader reader = new PdfReader("FCFDI0000000198.pdf");

            string text = string.Empty;
            // PdfReader numbers pages from 1, so the loop runs from 1 through NumberOfPages
            // inclusive.
            for (int page = 1; page <= reader.NumberOfPages; page++)
            {
                String textFromPage = iTextSharp.text.pdf.parser.PdfTextExtractor.GetTextFromPage(reader, page);
                // Each page's text is encoded with the system default encoding, converted to UTF-8
                // and decoded again, so characters that encoding cannot represent may be lost.
                text += System.Text.Encoding.UTF8.GetString(System.Text.Encoding.Convert(System.Text.Encoding.Default, System.Text.Encoding.UTF8, System.Text.Encoding.Default.GetBytes(textFromPage)));
            }

            return string.Empty;
        }        
    }
}
