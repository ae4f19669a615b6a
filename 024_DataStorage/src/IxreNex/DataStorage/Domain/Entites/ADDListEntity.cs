/*
 * Holds a DSLID and an RFC as two settable strings.
 */
namespace IxreNex.DataStorage.Domain.Entites
{
    public class ADDListEntity
    {
        public string DSLID { get; set;}
        public string RFC { get; set; }


    }
}
