/*
 * Compresses a DataSet with an external zip helper and writes the bytes to a temporary file in the
 * FpDownload folder under the given base path. It returns the file name so a client can fetch the
 * file later, or an empty string when nothing was written.
 */
using System;
using System.Linq;
using System.Web;
using System.Data;
namespace priteTor
{
    public class SaveDataSet
    {
        public static string Save(DataSet dts,string tPath,string tLoginId)
        {
            try
            {
                ZipSerial.Zip oZip = new ZipSerial.Zip();
                 byte[] lsData;
                 lsData = oZip.Compress(dts);
                 string lsPath = "";
                 // Results of 1024 bytes or less are not written, and the empty return tells the
                 // caller that no file exists.
                 if(lsData.Length <= 1024)
                 {
                     return "";
                 }
                 
                 // Dots in the login id become underscores and a yyMMddHHmmssff timestamp is
                 // appended, so login a.b gives a_b followed by 14 digits and .tmp.
                 string lsFileName = tLoginId.Replace('.','_') + System.DateTime.Now.ToString("yyMMddHHmmssff") + ".tmp";
                    // tPath must end with a separator, because FpDownload is appended directly to
                    // it.
                    lsPath = tPath +  "FpDownload\\"+ lsFileName;
                    // FileMode.Create overwrites any existing file with the same name.
                    System.IO.FileStream oFileToken = new System.IO.FileStream(lsPath, System.IO.FileMode.Create, System.IO.FileAccess.ReadWrite);
                    try
                    {
                        oFileToken.Write(lsData, 0, lsData.Length);
                        oFileToken.Close();

                    }
                    finally
                    {
                        if (oFileToken != null) ((IDisposable)oFileToken).Dispose();
                    }
                return lsFileName;
            }
            catch (Exception ex)
            {
                 throw(ex);
            }
        }
    }
}
