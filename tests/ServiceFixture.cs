/*
 * Starts the program's services once through start.sh, then lets tests seed rows straight into its
 * databases and call its SOAP web methods. The constructor finds the folder holding start.sh,
 * picks two free loopback ports and a fresh temporary data and run folder, and runs the script;
 * Dispose runs it again with stop, so every call must fall between the two. Call builds a SOAP 1.1
 * envelope from name/value pairs and turns a fault into SoapFault. The static helpers read results
 * back and build the compressed payloads a client sends. ServicesCollection makes xUnit share one
 * instance across every class in the Services collection.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using CCS2012;
using ConvertDataTableAndList;
using SqlServerStandIn;
using Xunit;

namespace Tests
{
    /// <summary>A fault the service answered, with its faultstring.</summary>
    public class SoapFault : Exception
    {
        /// <summary>
        /// The message is the fault's faultstring unchanged, so tests match on substrings of the
        /// service's own text.
        /// </summary>
        public SoapFault(string message) : base(message) { }
    }

    /// <summary>Starts the program once with ../start.sh on free ports and a fresh data folder; calls it over SOAP.</summary>
    public class ServiceFixture : IDisposable
    {
        /// <summary>
        /// SOAP 1.1 envelope namespace. Tns qualifies every method, parameter and result element,
        /// and matches the literal used in the SOAPAction header.
        /// </summary>
        private static readonly XNamespace SoapNs = "http://schemas.xmlsoap.org/soap/envelope/";
        public static readonly XNamespace Tns = "http://tempuri.org/";
        /// <summary>
        /// Top is the nearest folder at or above the test assembly that holds start.sh. DataDir and
        /// RunDir sit under one temporary folder unique to this instance.
        /// </summary>
        public readonly string Top, DataDir, RunDir, BaseUrl;
        /// <summary>
        /// Kept as text, since they only travel to start.sh as environment variables.
        /// </summary>
        private readonly string httpPort, fcgiPort;
        /// <summary>
        /// Running count that numbers each login id in the order Login is called.
        /// </summary>
        private int logins;

        public ServiceFixture()
        {
            // Walks up from the assembly folder until start.sh is found. If no ancestor has it,
            // the walk fails with an exception at the file-system root.
            Top = Path.GetDirectoryName(typeof(ServiceFixture).Assembly.Location);
            while (!File.Exists(Path.Combine(Top, "start.sh")))
                Top = Path.GetDirectoryName(Top.TrimEnd('/'));
            // A new Guid per fixture keeps the data and run folders of separate runs apart.
            string tmp = Path.Combine(Path.GetTempPath(), "ccs-tests-" + Guid.NewGuid().ToString("N"));
            DataDir = Path.Combine(tmp, "data");
            RunDir = Path.Combine(tmp, "run");
            // Each port comes from FreePort, which binds port 0 and releases it.
            httpPort = FreePort().ToString();
            fcgiPort = FreePort().ToString();
            BaseUrl = "http://127.0.0.1:" + httpPort + "/";
            // Set on the test process itself; ProcessStartInfo copies this environment, so the
            // child inherits both, and that is the only way CCS_SCHEMA_DIR reaches start.sh.
            Environment.SetEnvironmentVariable("CCS_DATA_DIR", DataDir);
            Environment.SetEnvironmentVariable("CCS_SCHEMA_DIR", Path.Combine(Top, "db"));
            // Stdout and stderr are joined, so started may appear in either stream. Any other
            // output aborts construction, and with it every test in the collection.
            string output = StartScript("");
            if (!output.Contains("started"))
                throw new Exception("start.sh failed: " + output);
        }

        private static int FreePort()
        {
            // Binding to port 0 makes the OS pick an unused loopback port; the listener is stopped
            // at once so the service can bind that port.
            TcpListener l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        private string StartScript(string args)
        {
            // Runs the script under bash and waits for it. args follows the path: the constructor
            // passes an empty string, Dispose passes stop.
            ProcessStartInfo psi = new ProcessStartInfo("bash", Path.Combine(Top, "start.sh") + " " + args)
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true
            };
            // All four are set on every run, so stop reaches the same ports and folders that start
            // used.
            psi.EnvironmentVariables["CCS_HTTP_PORT"] = httpPort;
            psi.EnvironmentVariables["CCS_FCGI_PORT"] = fcgiPort;
            psi.EnvironmentVariables["CCS_DATA_DIR"] = DataDir;
            psi.EnvironmentVariables["CCS_RUN_DIR"] = RunDir;
            using (Process p = Process.Start(psi))
            {
                // Both streams are read to their end before the wait, so this returns only after
                // the script has closed its output.
                string output = p.StandardOutput.ReadToEnd() + p.StandardError.ReadToEnd();
                p.WaitForExit();
                return output;
            }
        }

        public void Dispose()
        {
            // The output is ignored, so a stop that reports an error does not fail the run.
            StartScript("stop");
        }

        /// <summary>Runs SQL (T-SQL, through the stand-in) straight in a database of the program: fixture rows.</summary>
        public void Exec(string sql, string database = "ccs")
        {
            // Each call opens a new connection to the named database (ccs by default; tests also
            // use ccssession and captcha) and closes it on return.
            using (DbConnection conn = Open(database))
            using (DbCommand cmd = conn.CreateCommand())
            {
                cmd.CommandText = sql;
                cmd.ExecuteNonQuery();
            }
        }

        public DataTable Query(string sql, string database = "ccs")
        {
            using (DbConnection conn = Open(database))
            using (DbCommand cmd = conn.CreateCommand())
            {
                cmd.CommandText = sql;
                DataTable table = new DataTable();
                using (DbDataReader reader = cmd.ExecuteReader())
                {
                    // Columns are typed object, so each cell keeps the provider's own value type,
                    // and DBNull for a null, with no conversion.
                    for (int i = 0; i < reader.FieldCount; i++)
                        table.Columns.Add(reader.GetName(i), typeof(object));
                    // One buffer serves every row: GetValues overwrites it, and Rows.Add copies
                    // the values into the new row.
                    object[] values = new object[reader.FieldCount];
                    while (reader.Read())
                    {
                        reader.GetValues(values);
                        table.Rows.Add(values);
                    }
                }
                return table;
            }
        }

        private static DbConnection Open(string database)
        {
            DbConnection conn = StandInFactory.Instance.CreateConnection();
            // Only the database name is given. The caller owns the returned open connection and
            // must dispose it.
            conn.ConnectionString = "Database=" + database;
            conn.Open();
            return conn;
        }

        /// <summary>A login row, as the login outside the program writes it; minutesAgo of last activity.</summary>
        public string Login(int minutesAgo = 0)
        {
            // The id is login, the running count, a dot and eight hex digits of a Guid, e.g.
            // login3.1f0c9a2b, so ids stay distinct across fixtures.
            string id = "login" + (++logins) + "." + Guid.NewGuid().ToString("N").Substring(0, 8);
            // lasttime is local time minus minutesAgo, written as yyyy-MM-dd HH:mm:ss into the
            // ccssession database. Login(60) gives a login idle for an hour, which the stale-login
            // test expects every method to refuse.
            Exec("insert into userlogin(loginid, userid, lasttime) values ('" + id + "', 'tester', '" + DateTime.Now.AddMinutes(-minutesAgo).ToString("yyyy-MM-dd HH:mm:ss") + "')", "ccssession");
            return id;
        }

        /// <summary>Calls a web method with (name, value) pairs; answers the method's response element, or throws SoapFault.</summary>
        public XElement Call(string service, string method, params object[] args)
        {
            // args alternate name and value. An odd count throws IndexOutOfRangeException at
            // args[i + 1].
            XElement call = new XElement(Tns + method);
            for (int i = 0; i < args.Length; i += 2)
                call.Add(Value(Tns + (string)args[i], args[i + 1]));
            XDocument envelope = new XDocument(new XElement(SoapNs + "Envelope", new XElement(SoapNs + "Body", call)));
            // The endpoint is BaseUrl, the service name and .asmx.
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(BaseUrl + service + ".asmx");
            request.Method = "POST";
            request.ContentType = "text/xml; charset=utf-8";
            // SOAP 1.1 needs the SOAPAction header: the namespace plus the method name, in double
            // quotes.
            request.Headers.Add("SOAPAction", "\"http://tempuri.org/" + method + "\"");
            // 300000 ms is five minutes.
            request.Timeout = 300000;
            // Sent unformatted in UTF-8, matching the charset in ContentType.
            byte[] body = Encoding.UTF8.GetBytes(envelope.ToString(SaveOptions.DisableFormatting));
            using (Stream s = request.GetRequestStream())
                s.Write(body, 0, body.Length);
            string text;
            // A fault comes back with an HTTP error status, which GetResponse raises as
            // WebException. Its body is still read so the fault can be parsed. Errors with no
            // response, such as a refused connection or a timeout, propagate unchanged.
            try
            {
                using (WebResponse response = request.GetResponse())
                using (StreamReader r = new StreamReader(response.GetResponseStream()))
                    text = r.ReadToEnd();
            }
            catch (WebException ex) when (ex.Response != null)
            {
                using (StreamReader r = new StreamReader(ex.Response.GetResponseStream()))
                    text = r.ReadToEnd();
            }
            // A body that is not XML makes Parse throw. An envelope with no Body makes the next
            // line throw NullReferenceException.
            XElement bodyElement = XDocument.Parse(text).Root.Element(SoapNs + "Body");
            XElement fault = bodyElement.Element(SoapNs + "Fault");
            // In SOAP 1.1 faultstring has no namespace, hence the plain name. A fault without it
            // gives a null message.
            if (fault != null)
                throw new SoapFault((string)fault.Element("faultstring"));
            // Null when the body has no element named method plus Response.
            return bodyElement.Element(Tns + method + "Response");
        }

        private static XElement Value(XName name, object value)
        {
            // The checks run in order. Null gives an empty element. bool is tested before the
            // final fallback because Convert.ToString(true) would give True, not true.
            if (value == null)
                return new XElement(name);
            if (value is byte[])
                return new XElement(name, Convert.ToBase64String((byte[])value));
            // A string[] becomes child string elements in Tns, and an empty array gives an empty
            // element.
            if (value is string[])
            {
                XElement array = new XElement(name);
                foreach (string s in (string[])value)
                    array.Add(new XElement(Tns + "string", s));
                return array;
            }
            // A DataSet travels as its XSD schema followed by a diffgram, the order
            // DataSet(response) reads them back in.
            if (value is DataSet)
            {
                StringWriter schema = new StringWriter(), diffgram = new StringWriter();
                ((DataSet)value).WriteXmlSchema(schema);
                ((DataSet)value).WriteXml(diffgram, XmlWriteMode.DiffGram);
                return new XElement(name, XElement.Parse(schema.ToString()), XElement.Parse(diffgram.ToString()));
            }
            if (value is bool)
                return new XElement(name, (bool)value ? "true" : "false");
            if (value is XElement[])
                return new XElement(name, (XElement[])value);
            // Anything else, numbers included, is written with the invariant culture, e.g. 12.5m
            // as 12.5 whatever the machine's locale.
            return new XElement(name, Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture));
        }

        /// <summary>The text of the method's result (or of a ref parameter, by name).</summary>
        public static string Text(XElement response, string name = null)
        {
            // With no name, the result element is the response name with Response replaced by
            // Result, e.g. AddRecnoResponse gives AddRecnoResult. A missing element gives null.
            XElement e = name == null ? response.Element(Tns + response.Name.LocalName.Replace("Response", "Result")) : response.Element(Tns + name);
            return e == null ? null : e.Value;
        }

        public static byte[] Bytes(XElement response, string name = null)
        {
            string s = Text(response, name);
            // Both a missing element and an empty one give null, not an empty array.
            return string.IsNullOrEmpty(s) ? null : Convert.FromBase64String(s);
        }

        public static DataSet DataSet(XElement response, string name = null)
        {
            XElement e = response.Element(Tns + (name ?? response.Name.LocalName.Replace("Response", "Result")));
            DataSet ds = new DataSet();
            XElement schema = null, diffgram = null;
            // Children are matched by local name only, so the XSD and diffgram namespaces need not
            // be known. If the named element is missing, e is null and this throws.
            foreach (XElement child in e.Elements())
            {
                if (child.Name.LocalName == "schema") schema = child;
                else if (child.Name.LocalName == "diffgram") diffgram = child;
            }
            // The schema is read first so the diffgram's rows load into typed tables. With neither
            // child the DataSet comes back empty.
            if (schema != null)
                ds.ReadXmlSchema(schema.CreateReader());
            if (diffgram != null)
                ds.ReadXml(diffgram.CreateReader(), XmlReadMode.DiffGram);
            return ds;
        }

        /// <summary>A unique key: prefix and length characters of a new Guid.</summary>
        public static string Key(string prefix = "", int length = 10)
        {
            // The Guid's N form has 32 hex digits, so length must be 0 to 32, else Substring
            // throws.
            return prefix + Guid.NewGuid().ToString("N").Substring(0, length);
        }

        /// <summary>A SeekCondition of constant, group field and (field, mark, value) triples, compressed as a client sends it.</summary>
        public static byte[] Seek(string[] constant, string group, params string[] fieldMarkValue)
        {
            SeekCondition c = new SeekCondition { constant = constant, Groupfield = group };
            // fieldMarkValue is read in threes. A count not divisible by three throws
            // IndexOutOfRangeException.
            for (int i = 0; i < fieldMarkValue.Length; i += 3)
                c.Condlist.Add(new SeekConditionParament { Fieldname = fieldMarkValue[i], Mark = fieldMarkValue[i + 1], Value = fieldMarkValue[i + 2] });
            return new ZipSerial.Zip().Compress(c);
        }

        public static byte[] Seek(params string[] fieldMarkValue)
        {
            // Uses one empty constant and an empty group field. Seek() with no arguments gives a
            // condition with an empty list.
            return Seek(new[] { "" }, "", fieldMarkValue);
        }

        /// <summary>The method's result, a compressed List of Item, as a DataTable.</summary>
        public static DataTable Unpack(XElement resp)
        {
            // Decompresses the result bytes into a List of Item and rebuilds it as a table named
            // list.
            return ConvertTableAndList.ConvertOleListToDataTable(ZipClass.BZipDeCompress<List<ConvertTableAndList.Item>>(Bytes(resp)), "list");
        }

        /// <summary>The method's result, a compressed DataSet.</summary>
        public static DataSet Unzip(XElement resp)
        {
            return (DataSet)new ZipSerial.Zip().DeCompress(Bytes(resp));
        }

        /// <summary>A DataTable as the client sends it: a compressed List of Item.</summary>
        public static byte[] Pack(DataTable t)
        {
            // The reverse of Unpack: the table becomes a List of Item, which is then
            // BZip-compressed.
            return ZipClass.BZipCompress(ConvertTableAndList.OleDataTableToList(t));
        }

        /// <summary>Rows of text columns, packed as the client sends them.</summary>
        public static byte[] Rows(string[] names, params object[][] rows)
        {
            DataTable t = new DataTable("rows");
            foreach (string n in names)
                t.Columns.Add(n, typeof(string));
            foreach (object[] r in rows)
                t.Rows.Add(r.Select(v => Convert.ToString(v, System.Globalization.CultureInfo.InvariantCulture)).ToArray());
            return Pack(t);
        }
    }

    /// <summary>
    /// Every test class marked Collection("Services") gets this one fixture. It starts before the
    /// first of them, is disposed after the last, and xUnit runs the tests of one collection one at
    /// a time.
    /// </summary>
    [CollectionDefinition("Services")]
    public class ServicesCollection : ICollectionFixture<ServiceFixture>
    {
    }
}
