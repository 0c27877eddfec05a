/*
 * Saves and loads objects as XML with XmlSerializer. One shared lock keeps Save and Load calls in
 * this process from overlapping. Save overwrites an existing file, and Load throws if the file is
 * missing.
 */
using System.IO;
using System.Xml.Serialization;

namespace DalviVia.CE.Xml
{
    public static class XmlProvider
    {
        private static readonly object Sync = new object();

        public static void Save<T>(T obj, string filename) where T : class, new()
        {
            lock (Sync)
            using (var fs = File.Open(filename, FileMode.Create))
            {
                var serializer = new XmlSerializer(typeof(T));
                serializer.Serialize(fs, obj);
            }
        }

        public static T Load<T>(string filename) where T : class, new()
        {
            lock (Sync)
            using (var fs = File.OpenRead(filename))
            {
                var serializer = new XmlSerializer(typeof(T));
                return (T)serializer.Deserialize(fs);
            }
        }
    }
}
