using System;
using System.Configuration;
using System.Globalization;
using System.Reflection;

namespace SyvaTec.Utils
{
    /// <summary>
    /// Settings and date helpers of the portal scraper.
    /// </summary>
    public static class CommonUtils
    {
        /// <summary>
        /// A new T whose public properties (text, numbers, true/false) take the appSettings named
        /// "{T}.{property}" where the program's settings hold them; the others keep their defaults.
        /// </summary>
        public static T GetConfig<T>() where T : new()
        {
            T config = new T();
            foreach (PropertyInfo property in typeof(T).GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                string value = ConfigurationManager.AppSettings[typeof(T).Name + "." + property.Name];
                if (value == null || !property.CanWrite)
                    continue;
                Type type = Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType;
                if (type == typeof(string))
                    property.SetValue(config, value);
                else if (type.IsEnum)
                    property.SetValue(config, Enum.Parse(type, value, true));
                else if (type.IsPrimitive)
                    property.SetValue(config, Convert.ChangeType(value, type, CultureInfo.InvariantCulture));
            }
            return config;
        }

        /// <summary>
        /// "dd/MM/yyyy[ HH:mm:ss]" as { year, month, day }.
        /// </summary>
        public static int[] OrderDateDDMMYYYY(string date)
        {
            string[] parts = date.Trim().Split(' ')[0].Split('/');
            return new[] { int.Parse(parts[2]), int.Parse(parts[1]), int.Parse(parts[0]) };
        }
    }
}
