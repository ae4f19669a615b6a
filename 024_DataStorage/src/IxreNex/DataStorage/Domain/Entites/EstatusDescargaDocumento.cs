namespace IxreNex.DataStorage.Domain.Entites
{
    /// <summary>
    /// Estatus que toma un documento cuando una actualización no indica otro.
    /// </summary>
    public enum EstatusDescargaDocumento
    {
        Pendiente = 0
    }
}
