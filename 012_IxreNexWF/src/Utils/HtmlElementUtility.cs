/*
 * Holds two process-wide static values behind plain get/set properties, plus a recursive helper
 * that dumps an HTML element tree as text. The helper writes one line per element with its name,
 * id and value attributes, and it visits each element's children directly after the element
 * itself.
 */
using System.Diagnostics;
using System.Windows.Forms;

namespace IxreNex.WF.Utils
{
    public class HtmlElementUtility
    {
        /// <summary>
        /// Static, so one value is shared by every caller in the process. The attribute keeps it
        /// out of debugger variable windows, and callers use the property instead.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static string lastDataTypeValue;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static object generalParameters;

        public static string LastDataTypeValue
        {
            get
            {
                return lastDataTypeValue;
            }
            set
            {
                lastDataTypeValue = value;
            }
        }

        public static object GeneralParameters
        {
            get
            {
                return generalParameters;
            }
            set
            {
                generalParameters = value;
            }
        }

        /// <summary>
        /// Walks elemColl depth-first and appends into the caller's returnStr, so the recursive
        /// calls add to the same builder. The returned string is the builder's whole content,
        /// including anything it held before the call.
        /// </summary>
        private static string PrintDom(HtmlElementCollection elemColl, System.Text.StringBuilder returnStr, int depth)
        {
            var indentation = new System.Text.StringBuilder();
            foreach (HtmlElement item in elemColl)
            {
                indentation.Append(item.GetAttribute("name") + " ----- " + item.GetAttribute("id") + " ----- " + item.GetAttribute("value"));
                returnStr.AppendLine(indentation.ToString());
                if (item.CanHaveChildren)
                {
                    PrintDom(item.Children, returnStr, depth + 1);
                }

                // Clears the reused builder so the next element's line does not start with this
                // element's text.
                indentation.Remove(0, indentation.Length);
            }

            return returnStr.ToString();
        }

    }
}
