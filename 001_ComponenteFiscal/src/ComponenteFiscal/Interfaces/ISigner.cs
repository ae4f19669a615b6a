namespace ComponenteFiscal.Interfaces
{
    /// <summary>
    /// Firma una cadena con el certificado (.cer), la llave (.key) y su contraseña; devuelve la
    /// firma en Base64. SignFactory elige el Signer cuyo IsValue acepta el nombre configurado.
    /// </summary>
    interface ISigner : IComparer
    {
        string Sign(byte[] cer, byte[] key, string password, string strToSign);
    }
}
