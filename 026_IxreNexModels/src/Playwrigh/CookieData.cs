/*
 * Plain data holder for one cookie's attributes; SameSite is the only property declared nullable,
 * and no constructor sets any value.
 */
namespace IxreNex.Models.Playwrigh
{
    public class CookieData
    {
        public string Name { get; set; }
        public string Value { get; set; }
        public string Domain { get; set; }
        public string Path { get; set; }
        public float Expires { get; set; }
        public bool HttpOnly { get; set; }
        public bool Secure { get; set; }
        public string? SameSite {  get; set; }
    }
}
