/*
 * Reads and writes an AllState as XML through one XmlSerializer, which is built on first use and
 * shared by both methods; Write always returns 0.
 */
using System.IO;
using System.Xml.Serialization;

class Serializer
{
   static XmlSerializer xmlser = null;

   public static AllState Read(StreamReader sr){
      if (xmlser == null) xmlser = new XmlSerializer(typeof(AllState));
      AllState allState = (AllState)xmlser.Deserialize(sr);
      return allState;
   }

   public static int Write(StreamWriter sw, AllState allState){
      if (xmlser == null) xmlser = new XmlSerializer(typeof(AllState));
      xmlser.Serialize(sw, allState);
      return 0;
   }
}
