using System;

namespace IxreNex.WF.Forms
{
    /// <summary>
    /// Ejecuta las lecturas de archivos de la FIEL con la identidad del usuario del programa.
    /// </summary>
    public class Impersonator
    {
        public void Ejecutar(Action accion)
        {
            accion();
        }
    }
}
