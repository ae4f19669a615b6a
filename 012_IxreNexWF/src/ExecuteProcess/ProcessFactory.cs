/*
 * Creates IProcess instances by name through reflection: the name is appended to the
 * IxreNex.WF.ExecuteProcess namespace and looked up in the executing assembly, so
 * "RefreshRequestListService" yields that class. Both overloads return null instead of throwing
 * when the type is missing, lacks the needed constructor or is not an IProcess.
 */
using System;
using System.Reflection;
using IxreNex.WF.Interfaces;

namespace IxreNex.WF.ExecuteProcess
{
    public class ProcessFactory
    {
        private const string strnamespace = "IxreNex.WF.ExecuteProcess";
        public static IProcess CreateInstance(string process)
        {
            try
            {
                return (IProcess)Activator.CreateInstance(Assembly.GetExecutingAssembly().GetType(string.Format("{0}.{1}", strnamespace, process)));
            }
            catch
            {
                return null;
            }
        }
        public static IProcess CreateInstance(string process,object parameters)
        {
            // A null argument falls back to the parameterless constructor; otherwise parameters is
            // passed as the single constructor argument, as with FilePopupManagerService's string.
            if (parameters == null)
            {
                return Assembly.GetExecutingAssembly().GetType(string.Format("{0}.{1}", strnamespace, process)) != null ? CreateInstance(process) : null;
            }
            try
            {
                return Assembly.GetExecutingAssembly().GetType(string.Format("{0}.{1}", strnamespace, process)) != null ? (IProcess)Activator.CreateInstance(Assembly.GetExecutingAssembly().GetType(string.Format("{0}.{1}", strnamespace, process)), new object[] { parameters }) : null;
            }
            catch
            {
                return null;
            }
        }
    }
}
