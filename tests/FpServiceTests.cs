/*
 * Tests SaveDataSet.Save together with the download methods of velranexFpService. Save writes a
 * report DataSet into the FpDownload folder under the program's src directory and returns the file
 * name. The service reports that file's length through getfilelen and serves it in pieces through
 * Read. The tests check that the pieces join back into the saved bytes, that the file is removed
 * after the piece that reaches its end, and that a one-row report yields no file name.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using priteTor;
using Xunit;

namespace Tests
{
    [Collection("Services")]
    public class FpServiceTests
    {
        private readonly ServiceFixture fx;

        public FpServiceTests(ServiceFixture fx)
        {
            this.fx = fx;
        }

        /// <summary>
        /// The Random is seeded with the row count. The Guid in every text still makes each
        /// report's content differ between runs, so the test compares against the bytes actually
        /// written.
        /// </summary>
        private static DataSet Report(int rows)
        {
            DataSet ds = new DataSet();
            DataTable t = ds.Tables.Add("report");
            t.Columns.Add("id", typeof(int));
            t.Columns.Add("text", typeof(string));
            Random random = new Random(rows);
            for (int i = 0; i < rows; i++)
                t.Rows.Add(i, Guid.NewGuid().ToString() + random.Next());
            return ds;
        }

        [Fact]
        public void SavedReportIsServedInChunksAndDeletedAfterTheLast()
        {
            // Save gets the src folder with a trailing slash plus a user name. The test expects
            // "user.1" to appear at the start of the file name with its dot turned into an
            // underscore.
            string file = SaveDataSet.Save(Report(500), Path.Combine(fx.Top, "src") + "/", "user.1");
            Assert.StartsWith("user_1", file);
            byte[] saved = File.ReadAllBytes(Path.Combine(fx.Top, "src", "FpDownload", file));

            long length = long.Parse(ServiceFixture.Text(fx.Call("velranexFpService", "getfilelen", "tFile", file)));
            Assert.Equal(saved.Length, length);

            byte[] first = ServiceFixture.Bytes(fx.Call("velranexFpService", "Read", "tFile", file, "start", 0, "len", 1000));
            Assert.True(File.Exists(Path.Combine(fx.Top, "src", "FpDownload", file)));
            // A length far beyond the file makes this read take everything from byte 1000 to the
            // end. This is the read after which the file has to be gone.
            byte[] rest = ServiceFixture.Bytes(fx.Call("velranexFpService", "Read", "tFile", file, "start", 1000, "len", 1000000));
            Assert.Equal(saved, first.Concat(rest).ToArray());
            Assert.False(File.Exists(Path.Combine(fx.Top, "src", "FpDownload", file)));

            // Once the file is deleted, Read returns an empty result, which Bytes turns into null,
            // while getfilelen answers with a fault.
            Assert.Null(ServiceFixture.Bytes(fx.Call("velranexFpService", "Read", "tFile", file, "start", 0, "len", 10)));
            Assert.Throws<SoapFault>(() => fx.Call("velranexFpService", "getfilelen", "tFile", file));
        }

        [Fact]
        public void ReadFromTheEndGivesNothingAndKeepsTheFile()
        {
            string file = SaveDataSet.Save(Report(500), Path.Combine(fx.Top, "src") + "/", "user.2");
            long length = new FileInfo(Path.Combine(fx.Top, "src", "FpDownload", file)).Length;
            // Starting exactly at the file length returns nothing and leaves the file in place, so
            // the test deletes it itself.
            Assert.Null(ServiceFixture.Bytes(fx.Call("velranexFpService", "Read", "tFile", file, "start", length, "len", 10)));
            Assert.True(File.Exists(Path.Combine(fx.Top, "src", "FpDownload", file)));
            File.Delete(Path.Combine(fx.Top, "src", "FpDownload", file));
        }

        [Fact]
        public void SmallReportIsNotSaved()
        {
            // A one-row report gets an empty name back and no file.
            Assert.Equal("", SaveDataSet.Save(Report(1), Path.Combine(fx.Top, "src") + "/", "user.3"));
        }
    }
}
