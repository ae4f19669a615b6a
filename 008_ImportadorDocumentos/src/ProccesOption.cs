/*
 * Two enums naming the options and states of a processing run.
 */
using System.Windows.Forms;

namespace Importador_Documentos
{
    enum proccesOption
    {
        Restart,
        Continue,
        Finish
    }

    enum proccessState
    {
        initial,
        incomplete,
        full
    }
}
