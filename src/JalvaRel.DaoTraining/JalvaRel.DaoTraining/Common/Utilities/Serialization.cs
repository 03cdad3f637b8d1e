/*
 * Converts between objects and XmlDocument instances through XmlSerializer, using an in-memory
 * stream as the bridge. The XML DAOs use it to turn one stored element into a transfer object and
 * to turn an object into an element they can import into their file.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace JalvaRel.DaoTraining.Common.Utilities
{
    public class Serialization
    {
        public static T FillObjectFromXMLDoc<T>(XmlDocument xmlDoc)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                StreamWriter writer = new StreamWriter(stream);
                writer.Write(xmlDoc.OuterXml);
                // Flush pushes the buffered text into the stream before it is rewound; without it
                // the serializer could read an empty stream.
                writer.Flush();
                // T must be usable by XmlSerializer: a public type with a public parameterless
                // constructor.
                XmlSerializer serializer = new XmlSerializer(typeof(T));
                stream.Position = 0;
                return (T)serializer.Deserialize(stream);
            }
        }

        public static XmlDocument FillXmlDocFromObject<T>(T obj)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                // The reader is created before serializing but only reads once the stream has been
                // rewound below.
                StreamReader reader = new StreamReader(stream);
                XmlSerializer serializer = new XmlSerializer(typeof(T));
                serializer.Serialize(stream, obj);
                // Serialize leaves the position at the end, so without rewinding ReadToEnd would
                // return an empty string and LoadXml would throw.
                stream.Position = 0;

                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.LoadXml(reader.ReadToEnd());

                return xmlDoc;
            }
        }
    }
}
