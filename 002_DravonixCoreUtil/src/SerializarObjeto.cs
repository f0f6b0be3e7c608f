/*
 * Converts a value of type T to and from bytes with BinaryFormatter; every type in the graph must
 * be serializable, and bytes holding another type fail the cast to T with InvalidCastException.
 */
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace Dravonix.Core.Util
{
    public class SerializarObjeto<T>
    {
        public static byte[] ObjetoByteArray(T o)
        {
            MemoryStream ms = new MemoryStream();

            BinaryFormatter b = new BinaryFormatter();
            b.Serialize(ms, o);

            return ms.ToArray();
        }

        public static T ByteArrayObjeto(byte[] b)
        {
            MemoryStream memoryStream = new MemoryStream(b);

            BinaryFormatter binaryFormatter = new BinaryFormatter();

            memoryStream.Position = 0L;
            return (T)binaryFormatter.Deserialize(memoryStream);
        }
    }
}
