// Stand-in for ConfigurationManagement, the COM component in which the maker's SACI client keeps its
// settings (coclass Config, interface IConfigurationManagement). COM and that component are not
// here: creating it works, and every read reports on the error output that the component is not
// installed and answers an empty value.
using System;

namespace ConfigurationManagement
{
    public interface IConfigurationManagement
    {
        string GetValueToString(string client, string service, string key);
    }

    public class Config : IConfigurationManagement
    {
        public string GetValueToString(string client, string service, string key)
        {
            Console.Error.WriteLine("ConfigurationManagement: el componente no está instalado en este equipo (" + client + "/" + service + "/" + key + ").");
            return "";
        }
    }
}
