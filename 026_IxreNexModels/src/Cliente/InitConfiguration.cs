/*
 * Groups the company and security settings; the constructor leaves both references null.
 */
namespace IxreNex.Models.Cliente
{
    public class InitConfiguration
    {
        public CompanyConfig CompanyConfig { get; set; }
        public SecurityConfig SecurityConfig { get; set; }


        public InitConfiguration()
        {

        }
    }
}
