namespace ComponenteFiscal.Interfaces
{
    /// <summary>
    /// Las clases que se eligen de una lista por nombre: IsValue dice si el nombre es el suyo.
    /// </summary>
    interface IComparer
    {
        bool IsValue(string value);
    }
}
