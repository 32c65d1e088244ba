/*
 * Writes an object to an XML file and reads one back with XmlSerializer, closing the stream after
 * each call.
 */
using System;
using System.IO;
using System.Xml.Serialization;
namespace SelvoTo.CommonLibs
{
    public static class Xml_Serializer
    {
        /// <summary>
        /// FileMode.Create replaces any existing file, and the object's runtime type decides the
        /// XML layout.
        /// </summary>
        public static void serialize_to_xml(string path, object obj)
        {
            using (FileStream stream = new FileStream(path, FileMode.Create))
            {
                new XmlSerializer(obj.GetType()).Serialize(stream, obj);
            }
        }

        public static object deserialize_from_xml(string path, Type type)
        {
            using (FileStream stream = File.OpenRead(path))
            {
                return new XmlSerializer(type).Deserialize(stream);
            }
        }
    }
}
