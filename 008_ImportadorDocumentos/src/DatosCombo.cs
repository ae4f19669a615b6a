/*
 * Two internal string fields, vNombre and vRuta, no behavior.
 */
using System;

namespace Importador_Documentos
{
    class DatosCombo
    {
        internal String vNombre;
        internal String vRuta;
    }
}
