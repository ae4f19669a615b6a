/*
 * Handles manual selection of issued files by delegating to OpenSelectedFiles, inherited from
 * AOpenFiles. It passes C:\ as the start path, the DocumentosManualEmitidos.xml name and the
 * Emitidos request type; guidCompany is ignored.
 */
using System.Windows.Forms;
using IxreNex.WF.Entities;
using IxreNex.WF.Interfaces;


#pragma warning disable 1591
namespace IxreNex.WF.ExecuteProcess
{
    public class OpenEmitFiles : AOpenFiles, IProcess
    {
        private const string fileNameSelectedPath = @"\DocumentosManualEmitidos.xml";
        private const string initialPath = @"C:\";

        public ExecuteProcessResult ExecuteAction(string guidCompany)
        {
            ExecuteProcessResult ExecuteProcessResult = OpenSelectedFiles(initialPath, fileNameSelectedPath, (int)IxreNex.Models.Platforma.RequestTypeEnum.Emitidos);
            return ExecuteProcessResult;
        }
    }
}
