/*
 * Serves files from the FpDownload folder under the site root to SOAP clients in pieces. A client
 * first asks getfilelen for the size, then calls Read with increasing offsets. Read resolves the
 * path and hands it to GetFileBloc, which returns one block and deletes the file when a request
 * runs past its end. Read rethrows its errors as SoapExceptions through CapturingError.
 */
using System;
using System.Web;
using System.Web.Services;
using PayWeb;
using System.Net.Mail;
using System.IO;
using System.Text;
using System.Security;
using System.Security.Cryptography;
using ConvertDataTableAndList;


namespace priteTor
{
    [WebService(Namespace = "http://tempuri.org/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    [System.ComponentModel.ToolboxItem(false)]
    public class velranexFpService : System.Web.Services.WebService
    {
        [WebMethod]
        public long getfilelen(string tFile)
        {
            string lsPath = Server.MapPath("/");
            
            // Path.GetFileName drops any directory part of tFile, so only files placed directly in
            // FpDownload can be addressed.
            lsPath = lsPath + "FpDownload\\" + Path.GetFileName(tFile);
            System.IO.FileInfo oFile = new System.IO.FileInfo(lsPath);
            // A missing file makes OpenRead throw, and this method passes that error on without
            // wrapping it.
            System.IO.FileStream fs = oFile.OpenRead();
            long size = fs.Length;
            fs.Close();
            return size;
        }
        [WebMethod]
        public byte[] Read(string tFile, long start, int len)
        {
            try
            {
                string lsPath = Server.MapPath("/");
                lsPath = lsPath + "FpDownload\\" + Path.GetFileName(tFile);
                byte[] bs = GetFileBloc(lsPath, start, len);
                return bs;
            }
            catch (Exception ex)
            {
               throw CapturingError.throwErrMsg(ex.Message.Trim());
            }
        }

        public static byte[] GetFileBloc(string path, long byteIndex, int length)
        {
            // A missing file, or a start at or past the end, returns null rather than an error;
            // for example, a 10-byte file read at offset 10 returns null.
            if (!File.Exists(path))
                return null;
            System.IO.FileInfo oFile = new System.IO.FileInfo(path);
            System.IO.FileStream fs = oFile.OpenRead();
            bool fDelete = false;
            long size = fs.Length;
            if (byteIndex >= size)
            {
                fs.Close();
                return null;
            }
            // A request running past the end is cut to the remaining bytes and marks the file for
            // deletion: start 8 with length 5 on a 10-byte file reads 2 bytes and then deletes the
            // file. A request ending exactly at the end does not delete it.
            if (byteIndex + length > size)
            {
                length = (int)(size - byteIndex);
                fDelete = true;
            }
            fs.Position = byteIndex;

            byte[] bs = new byte[length];
            fs.Read(bs, 0, Convert.ToInt32(length));
            fs.Close();
            if (fDelete && File.Exists(path))
            {
                File.Delete(path);
            }
            return bs;
        }
        /// <summary>
        /// Reads a whole file into one array; Convert.ToInt32 throws for files longer than
        /// int.MaxValue bytes.
        /// </summary>
        public static byte[] ChangeFileToByte(string path)
        {
            System.IO.FileInfo oFile = new System.IO.FileInfo(path);
            System.IO.FileStream fs = oFile.OpenRead();
            byte[] bs = new byte[fs.Length];
            fs.Read(bs, 0, Convert.ToInt32(fs.Length));
            fs.Close();
            return bs;
        }
        private void SaveErrMsg(string tMsg)
        {
            string lsPath = Server.MapPath("/");
            // Appends each message as a line to Err.txt in the site root, in the system default
            // encoding, creating the file if it is absent.
            System.IO.StreamWriter w = new System.IO.StreamWriter(lsPath + "\\Err.txt", true, System.Text.Encoding.Default);
            w.WriteLine(tMsg);
            w.Close();
            w = null;
        }

    }
}
