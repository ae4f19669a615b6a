/*
 * Bundles the company and security settings into one object; both stay null until assigned.
 */
namespace SyvaTec.Add.Schemas
{
    public class InitConfiguration
    {
        public CompanyConfig CompanyConfig { get; set; }
        public SecurityConfig SecurityConfig { get; set; }
    }
}
