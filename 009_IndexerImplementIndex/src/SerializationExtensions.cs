/*
 * String round-trip for DataContract types: Serialize writes an object to XML text with
 * DataContractSerializer, and Deserialize reads such text back into T.
 */
using System.IO;
using System.Runtime.Serialization;
using System.Xml;


namespace Indexer.Implement.Index
{
    public static class SerializationExtensions
    {
      

        /// <summary>
        /// Uses the object's runtime type, so a derived instance is written with its own contract;
        /// obj must not be null.
        /// </summary>
        public static string Serialize<T>(this T obj)
        {
            DataContractSerializer serializer = new
          DataContractSerializer(obj.GetType());
            using (var writer = new StringWriter())
            using (var stm = new XmlTextWriter(writer) { })
            {
                serializer.WriteObject(stm, obj);
                return writer.ToString();
            }
        }

        /// <summary>
        /// Reads with typeof(T), so the XML root must match T's data contract name and namespace.
        /// </summary>
        public static T Deserialize<T>(this string serialized)
        {
            DataContractSerializer serializer = new
          DataContractSerializer(typeof(T));
            // XmlResolver is null, so external resources referenced by the input are not fetched
            // while reading.
            using (TextReader reader = new StringReader(serialized))
            using (XmlReader stm = new XmlTextReader(reader) { XmlResolver = null })
            {
                return (T)serializer.ReadObject(stm);
            }
        }

        
       

        
    }
}
