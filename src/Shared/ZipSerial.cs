/*
 * Serializes any [Serializable] object graph with BinaryFormatter through a BZip2 stream, and
 * reverses it. ZipClass and the models depend on this format.
 */
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using ICSharpCode.SharpZipLib.BZip2;

namespace ZipSerial
{
    /// <summary>Objects to bytes and back: binary serialization packed with BZip2.</summary>
    public class Zip
    {
        public byte[] Compress(object obj)
        {
            using (MemoryStream packed = new MemoryStream())
            {
                using (BZip2OutputStream bzip = new BZip2OutputStream(packed))
                {
                    new BinaryFormatter().Serialize(bzip, obj);
                }
                // The BZip2 stream was disposed above, which writes its last block first. ToArray
                // works whether or not the MemoryStream is still open.
                return packed.ToArray();
            }
        }

        public object DeCompress(byte[] data)
        {
            using (BZip2InputStream bzip = new BZip2InputStream(new MemoryStream(data)))
            {
                return new BinaryFormatter().Deserialize(bzip);
            }
        }
    }
}
