/*
 * Turns a WinForms HTML element tree into text. PrintDom walks elements depth-first and writes one
 * line per element, holding its name, id and value attributes joined by " ----- ". Child elements
 * go into the same shared StringBuilder.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace IxreNex.WF.Utilities
{
    public class HtmlElementUtility
    {
        // Propiedades estáticas públicas
        public static string LastDataTypeValue { get; set; }
        public static Object GeneralParameters { get; set; }

        // Método estático para imprimir DOM
        private static string PrintDom(HtmlElementCollection elemColl, StringBuilder returnStr, int depth)
        {
            StringBuilder dissectTxt = new StringBuilder();

            foreach (HtmlElement elem in elemColl)
            {
                dissectTxt.Append(elem.GetAttribute("name") + " ----- " +
                                 elem.GetAttribute("id") + " ----- " +
                                 elem.GetAttribute("value"));
                returnStr.AppendLine(dissectTxt.ToString());

                if (elem.CanHaveChildren)
                {
                    // The nested call appends the children's lines right after their parent's line
                    // in the shared returnStr, so its returned string can be dropped.
                    PrintDom(elem.Children, returnStr, depth + 1);
                }

                // Clearing the per-element buffer stops each line from carrying the text of
                // earlier siblings.
                dissectTxt.Remove(0, dissectTxt.Length);
            }
            return returnStr.ToString();
        }
    }
}
