/*
 * Carries a numeric code and five text fields about an add outcome. Every property is private, so
 * only code inside this class can read or set them, and no member of this class does.
 */
namespace IxreNex.Models.ADD.Client
{
    public class AddResponse
    {
        private int codef;
        private string messagef;
        private string causef;
        private string clientMessagef;
        private string typef;
        private string categoryf;

        /// <summary>
        /// The getters and setters only forward to the matching backing fields, with no checks or
        /// conversion.
        /// </summary>
        private int code { get { return codef; } set { codef = value; } }
        private string message { get { return messagef; } set { messagef = value; } }
        private string cause { get { return causef; } set { causef = value; } }
        private string clientMessage { get { return clientMessagef; } set { clientMessagef = value; } }
        private string type { get { return typef; } set { typef = value; } }
        private string category { get { return categoryf; } set { categoryf = value; } }
    }
}
