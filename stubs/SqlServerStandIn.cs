// STAND-IN for Microsoft SQL Server (not the real thing): a small ADO.NET provider over SQLite
// (Mono.Data.Sqlite) for running the services on a machine with no SQL Server. Each database name is a
// file <name>.db in the folder that the CCS_DATA_DIR environment variable or the cDataDir setting names,
// created on first open from the T-SQL schema <name>.sql in CCS_SCHEMA_DIR or the cSchemaDir setting. Each command's T-SQL is rewritten
// into SQLite (insert/delete without into/from, name = (expr) in a select list, top N, convert, dateadd/datediff/datepart, N'..', dbo.,
// #temp tables, string '+' beside a literal, convert(char) or left/right, dates written M/d/yyyy or yyyy/M/d (a date at midnight as yyyy-MM-dd), datepart(…) <= '2014' as a number, 1=1and, (select x … for xml path('')) as
// group_concat, select … into #t as a temp view in a batch with no ; between statements, convert(bit, x) as a Boolean column); the T-SQL
// functions (isnull, getdate, len, left, right, charindex, stuff, ...) are SQLite functions registered below. A three-part name db..t reads db's own file
// (attached) when there is a schema db.sql, else the current database ([ccs2015].[dbo].t). As SQL Server stores them, '' written into a
// datetime column becomes 1900-01-01 and 'true'/'false' into a bit column 1/0.
// A form it does not rewrite fails with SQLite's message. It has no stored procedures and says so.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace SqlServerStandIn
{
    public sealed class StandInFactory : DbProviderFactory
    {
        public static readonly StandInFactory Instance = new StandInFactory();

        public override DbConnection CreateConnection() { return new StandInConnection(); }
        public override DbCommand CreateCommand() { return new StandInCommand(new SqliteCommand()); }
        // SqlParameter: SQLite's own refuses output parameters, which the stored-procedure calls add
        public override DbParameter CreateParameter() { return new SqlParameter(); }
    }

    public sealed class StandInConnection : DbConnection
    {
        private static readonly object createLock = new object();
        private string connectionString = "";
        private string database = "";
        private readonly HashSet<string> attached = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        internal SqliteConnection Inner;

        static StandInConnection()
        {
            foreach (Type f in typeof(TSqlFunctions).GetNestedTypes())
            {
                if (f.IsDefined(typeof(SqliteFunctionAttribute), false))
                    SqliteFunction.RegisterFunction(f);
            }
        }

        public override string ConnectionString
        {
            get { return connectionString; }
            set
            {
                connectionString = value ?? "";
                Match m = Regex.Match(connectionString, @"(?:^|;)\s*(?:Database|Initial Catalog)\s*=\s*([^;]*)", RegexOptions.IgnoreCase);
                database = m.Success ? m.Groups[1].Value.Trim() : "";
            }
        }

        public override string Database { get { return database; } }
        /// <summary>
        /// DataSource gives the data folder of the .db files here, where SqlConnection gives the
        /// server named in the connection string.
        /// </summary>
        public override string DataSource { get { return DataDir(); } }
        /// <summary>
        /// A fixed text here, where SqlConnection reports the version number of the server it is
        /// connected to.
        /// </summary>
        public override string ServerVersion { get { return "SQLite stand-in"; } }
        public override ConnectionState State { get { return Inner == null ? ConnectionState.Closed : Inner.State; } }

        private static string DataDir()
        {
            string dir = Environment.GetEnvironmentVariable("CCS_DATA_DIR");
            if (string.IsNullOrEmpty(dir))
                dir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ConfigurationManager.AppSettings["cDataDir"] ?? "../data");
            return dir;
        }

        private static string SchemaDir()
        {
            string dir = Environment.GetEnvironmentVariable("CCS_SCHEMA_DIR");
            return string.IsNullOrEmpty(dir) ? Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ConfigurationManager.AppSettings["cSchemaDir"] ?? "../db") : dir;
        }

        /// <summary>The database's file, created from its schema on first use.</summary>
        private static string DatabaseFile(string database)
        {
            string file = Path.Combine(DataDir(), database + ".db");
            lock (createLock)
            {
                if (!File.Exists(file))
                {
                    string schema = Path.Combine(SchemaDir(), database + ".sql");
                    if (!File.Exists(schema))
                        throw new ArgumentException("database '" + database + "' does not exist (no schema " + schema + ")");
                    Directory.CreateDirectory(DataDir());
                    string script = Regex.Replace(File.ReadAllText(schema), @"--[^\n]*", "");
                    // built under another name and moved into place, so that another process never opens it half made
                    string building = file + "." + Guid.NewGuid().ToString("N") + ".tmp";
                    using (SqliteConnection conn = new SqliteConnection("Data Source=" + building + ";Version=3"))
                    {
                        conn.Open();
                        using (SqliteTransaction tran = conn.BeginTransaction())
                        {
                            foreach (string statement in Regex.Split(script, @";|^\s*GO\s*$", RegexOptions.Multiline | RegexOptions.IgnoreCase))
                            {
                                if (statement.Trim().Length == 0)
                                    continue;
                                using (SqliteCommand cmd = new SqliteCommand(TSql.RewriteSchema(statement), conn, tran))
                                    cmd.ExecuteNonQuery();
                            }
                            tran.Commit();
                        }
                    }
                    try
                    {
                        File.Move(building, file);
                    }
                    catch (IOException)
                    {
                        File.Delete(building);
                    }
                }
            }
            return file;
        }

        public override void Open()
        {
            // A connection string with no Database or Initial Catalog fails here, where
            // SqlConnection opens the login's default database.
            if (database.Length == 0 || database.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0)
                throw new ArgumentException("no valid database name in the connection string");
            attached.Clear();
            Inner = new SqliteConnection("Data Source=" + DatabaseFile(database) + ";Version=3;Default Timeout=30");
            Inner.Open();
        }

        /// <summary>
        /// The database of a three-part name (captcha..smlook): attached under its name when it has a schema of its
        /// own (true); one that has none (the code's [ccs2015].[dbo].) is read as this one (false).
        /// </summary>
        internal bool Attach(string name)
        {
            if (name.Equals(database, StringComparison.OrdinalIgnoreCase) || !File.Exists(Path.Combine(SchemaDir(), name + ".sql")))
                return false;
            if (attached.Add(name))
                using (SqliteCommand cmd = new SqliteCommand("attach database '" + DatabaseFile(name).Replace("'", "''") + "' as [" + name + "]", Inner))
                    cmd.ExecuteNonQuery();
            return true;
        }

        public override void Close()
        {
            if (Inner != null)
                Inner.Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && Inner != null)
            {
                Inner.Dispose();
                Inner = null;
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Always throws here, where SqlConnection switches the open connection to the named
        /// database.
        /// </summary>
        public override void ChangeDatabase(string databaseName) { throw new NotSupportedException(); }
        /// <summary>
        /// The isolation level asked for is ignored and SQLite's default transaction is begun,
        /// where SqlConnection starts the transaction at that level.
        /// </summary>
        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel) { return Inner.BeginTransaction(); }
        protected override DbCommand CreateDbCommand() { return new StandInCommand(new SqliteCommand()) { Connection = this }; }
    }

    public sealed class StandInCommand : DbCommand
    {
        private readonly SqliteCommand inner;
        private readonly SqlParameterCollection parameters = new SqlCommand().Parameters;
        private StandInConnection connection;

        public StandInCommand(SqliteCommand inner) { this.inner = inner; }

        public override string CommandText { get; set; }
        public override int CommandTimeout { get { return inner.CommandTimeout; } set { inner.CommandTimeout = value; } }
        public override CommandType CommandType { get; set; }
        public override bool DesignTimeVisible { get; set; }
        public override UpdateRowSource UpdatedRowSource { get; set; }
        protected override DbConnection DbConnection { get { return connection; } set { connection = (StandInConnection)value; } }
        protected override DbParameterCollection DbParameterCollection { get { return parameters; } }
        protected override DbTransaction DbTransaction { get { return inner.Transaction; } set { inner.Transaction = (SqliteTransaction)value; } }

        public override void Cancel() { inner.Cancel(); }
        /// <summary>
        /// An empty body here, where SqlCommand.Prepare has the server make a prepared form of the
        /// command.
        /// </summary>
        public override void Prepare() { }
        protected override DbParameter CreateDbParameter() { return new SqlParameter(); }

        private SqliteCommand Ready()
        {
            Match exec = Regex.Match(CommandText ?? "", @"(?:^|;)\s*exec(?:ute)?\s+([\w.\[\]]+)", RegexOptions.IgnoreCase);
            if (CommandType == CommandType.StoredProcedure || exec.Success)
                throw new InvalidOperationException("Could not find stored procedure '" + (exec.Success ? exec.Groups[1].Value : CommandText) + "': the SQLite stand-in for SQL Server has no stored procedures.");
            inner.Connection = connection.Inner;
            inner.Parameters.Clear();
            foreach (SqlParameter p in parameters)
                inner.Parameters.Add(new SqliteParameter(p.ParameterName, p.DbType) { Value = p.Value is string s ? TSql.DateLiteral(s) : p.Value });
            inner.CommandText = TSql.Rewrite(Regex.Replace(CommandText, @"\[?(\w+)\]?\.(?:\[?dbo\]?)?\.(?=\[?\w)", m => connection.Attach(m.Groups[1].Value) ? m.Groups[1].Value + "." : "", RegexOptions.IgnoreCase));
            return inner;
        }

        /// <summary>'' written into a datetime column is 1900-01-01 on SQL Server, 'true'/'false' into a bit column 1/0 (as literals or parameters): so set in each table the command wrote.</summary>
        private int AsSqlServerStores(int result)
        {
            if (!Regex.IsMatch(CommandText, @"''|'(true|false)'", RegexOptions.IgnoreCase) && !inner.Parameters.Cast<SqliteParameter>().Any(p => Regex.IsMatch(Convert.ToString(p.Value), @"^(|true|false)$", RegexOptions.IgnoreCase)))
                return result;
            foreach (Match t in Regex.Matches(inner.CommandText, @"\b(?:insert\s+into|update)\s+(\w+\.)?\[?(\w+)", RegexOptions.IgnoreCase))
            {
                List<string> sets = new List<string>();
                using (SqliteCommand info = new SqliteCommand("pragma " + t.Groups[1].Value + "table_info([" + t.Groups[2].Value + "])", inner.Connection, inner.Transaction))
                using (SqliteDataReader r = info.ExecuteReader())
                    while (r.Read())
                    {
                        string c = "[" + r.GetString(1) + "]", type = r.GetString(2).ToLowerInvariant();
                        if (type.Contains("date"))
                            sets.Add(c + " = '1900-01-01' where " + c + " = ''");
                        else if (type == "bit")
                            sets.Add(c + " = lower(" + c + ") = 'true' where lower(" + c + ") in ('true', 'false')");
                    }
                foreach (string set in sets)
                    using (SqliteCommand update = new SqliteCommand("update " + t.Groups[1].Value + "[" + t.Groups[2].Value + "] set " + set, inner.Connection, inner.Transaction))
                        update.ExecuteNonQuery();
            }
            return result;
        }

        public override int ExecuteNonQuery() { return AsSqlServerStores(Ready().ExecuteNonQuery()); }
        public override object ExecuteScalar() { return Ready().ExecuteScalar(); }
        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior) { return Ready().ExecuteReader(behavior); }
    }

    /// <summary>Rewrites the T-SQL forms the services use into SQLite.</summary>
    public static class TSql
    {
        private const RegexOptions I = RegexOptions.IgnoreCase;
        private const string Balanced = @"(?>[^()]|\((?<d>)|\)(?<-d>))*?(?(d)(?!))";

        public static string RewriteSchema(string sql)
        {
            sql = Regex.Replace(sql, @"\b(int|bigint)\s+identity\s*\(\s*\d+\s*,\s*\d+\s*\)(\s+not\s+null)?(\s+primary\s+key)?", "integer primary key autoincrement", I);
            return Rewrite(sql);
        }

        public static string Rewrite(string sql)
        {
            // string literals out of the way first, so that only the SQL around them is rewritten; a date
            // literal 'M/d/yyyy[ H:mm:ss]' (SQL Server's us_english date format) becomes ISO text
            List<string> literals = new List<string>();
            sql = Regex.Replace(sql, @"(?:\bN)?'((?:[^']|'')*)'", m => { literals.Add("'" + DateLiteral(m.Groups[1].Value) + "'"); return "\u0001" + (literals.Count - 1) + "\u0002"; }, I);

            sql = Regex.Replace(sql, @"(\[dbo\]|\bdbo)\.", "", I);
            sql = Regex.Replace(sql, @"\(\s*max\s*\)", "", I);
            sql = Regex.Replace(sql, @"\b(\d+)(and|or)\b", "$1 $2", I);
            sql = SelectInto(sql);
            sql = Regex.Replace(sql, @"\binsert\s+(?!into\b)(?=[\w\[])", "insert into ", I);
            sql = Regex.Replace(sql, @"^\s*delete\s+(?!from\b)(?=[\w\[])", "delete from ", I);
            sql = Regex.Replace(sql, @"\bcreate\s+table\s+(\[?)#", "create temp table $1", I);
            sql = Regex.Replace(sql, @"#(?=\w)", "");
            sql = Regex.Replace(sql, @"\bconvert\s*\(\s*(\w+(?:\s*\(\s*\d+(?:\s*,\s*\d+)?\s*\))?)\s*,", m => "convert('" + m.Groups[1].Value + "',", I);
            sql = Regex.Replace(sql, @"\b(datediff|dateadd|datepart)\s*\(\s*(\w+)\s*,", "$1('$2',", I);
            // a number in quotes beside datepart(…) is compared as a number, as SQL Server converts it
            sql = Regex.Replace(sql, @"(\bdatepart\('\w+',[^()]*\)\s*[<>=]+\s*)\u0001(\d+)\u0002", m => { string v = literals[int.Parse(m.Groups[2].Value)]; return Regex.IsMatch(v, @"^'\d+'$") ? m.Groups[1].Value + v.Trim('\'') : m.Value; }, I);
            sql = Regex.Replace(sql, @"\b(left|right|isnull)\s*\(", "t_$1(", I);
            sql = Regex.Replace(sql, @"\bas\s+(small)?datetime\s*\)", "as text)", I);
            sql = Regex.Replace(sql, @"(\u0002|\bconvert\('n?(?:var)?char[^)]*\)[^()]*\)|\bt_(?:left|right)\(" + Balanced + @"\))\s*\+", "$1 ||", I);
            sql = Regex.Replace(sql, @"\+\s*(?=\u0001|convert\('n?(?:var)?char|t_(?:left|right)\()", "|| ", I);
            sql = Regex.Replace(sql, @"\(\s*select\s+(" + Balanced + @")\s+from\b(" + Balanced + @")\s*for\s+xml\s+path\s*\(\s*\u0001\d+\u0002\s*\)\s*\)", "(select group_concat($1, '') from$2)", I);
            sql = AliasEquals(sql);
            sql = MoveTop(sql);
            sql = BitColumns(sql);

            return Regex.Replace(sql, "\u0001(\\d+)\u0002", m => literals[int.Parse(m.Groups[1].Value)]);
        }

        /// <summary>A date in the form DateTime.ToString() gives here (M/d/yyyy[ H:mm:ss]) is read by SQL Server into its datetime: stored as ISO text,
        /// a date at midnight (also ISO 'yyyy-MM-dd 00:00:00') as 'yyyy-MM-dd', so that values and bounds compare as SQL Server's datetime does.</summary>
        internal static string DateLiteral(string s)
        {
            DateTime d;
            if (!Regex.IsMatch(s, @"^((\d{1,2}/\d{1,2}/\d{4}|\d{4}/\d{1,2}/\d{1,2})( \d{1,2}:\d{2}(:\d{2})?( [AP]M)?)?|\d{4}-\d{1,2}-\d{1,2} 0{1,2}:00(:00)?)\s*$") || !DateTime.TryParse(s, CultureInfo.InvariantCulture, DateTimeStyles.None, out d))
                return s;
            return d.ToString(d.TimeOfDay == TimeSpan.Zero ? "yyyy-MM-dd" : "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// select … into #t from … becomes a temp view t (create table … as select would lose the columns' declared
        /// types), ended by ; where the next statement of the batch (select or drop) begins; drop table #t drops it.
        /// </summary>
        private static string SelectInto(string sql)
        {
            Regex next = new Regex(@"[();]|(?<!\b(?:union|all|except|intersect)\s*)\bselect\b|\bdrop\b", I);
            Match m;
            while ((m = Regex.Match(sql, @"\bselect\s+((?:(?!\b(?:select|from)\b)[^;])*?)\binto\s+#(\w+)\s+", I)).Success)
            {
                int depth = 0, end = sql.Length;
                for (Match t = next.Match(sql, m.Index + m.Length); t.Success; t = t.NextMatch())
                {
                    if (t.Value == "(") depth++;
                    else if (t.Value == ")") depth--;
                    else if (depth == 0) { end = t.Index; break; }
                }
                sql = sql.Substring(0, m.Index) + "create temp view " + m.Groups[2].Value + " as select " + m.Groups[1].Value + sql.Substring(m.Index + m.Length, end - m.Index - m.Length) + ";" + sql.Substring(end);
                sql = Regex.Replace(sql, @"\bdrop\s+table\s+#" + m.Groups[2].Value + @"\b", ";drop view " + m.Groups[2].Value, I);
            }
            return sql;
        }

        /// <summary>
        /// convert(bit, x) in the select list of a statement answers a Boolean column: Mono.Data.Sqlite reads the
        /// type of each column that has no declared one from a "TYPES t1, t2, …;" line before the statement.
        /// </summary>
        private static string BitColumns(string sql)
        {
            return Regex.Replace(sql, @"(?<=^|;)\s*select\b", s =>
            {
                List<string> types = new List<string> { "" };
                int depth = 0;
                for (Match t = Regex.Match(sql.Substring(s.Index + s.Length), @"[(),;]|\bfrom\b|\bconvert\('bit'", I); t.Success && depth >= 0; t = t.NextMatch())
                {
                    if (t.Value == "(") depth++;
                    else if (t.Value == ")") depth--;
                    else if (t.Value == "," && depth == 0) types.Add("");
                    else if (t.Value.EndsWith("'")) { if (depth++ == 0) types[types.Count - 1] = "bit"; }
                    else if (depth == 0) break;
                }
                return types.Contains("bit") ? "TYPES " + string.Join(",", types) + ";" + s.Value : s.Value;
            }, I);
        }

        /// <summary>name = (expr) in a select list (T-SQL's alias form) becomes (expr) as name.</summary>
        private static string AliasEquals(string sql)
        {
            Regex alias = new Regex(@"(\bselect\s+(?:distinct\s+)?(?:top\s*\(?\s*\d+\s*\)?\s+)?|,\s*)(\[?\w+\]?)\s*=\s*\(", I);
            Match m;
            int start = 0;
            while ((m = alias.Match(sql, start)).Success)
            {
                int open = m.Index + m.Length - 1, close = open, depth = 0;
                start = open;
                if (m.Groups[1].Value.StartsWith(",") && !InSelectList(sql, m.Index))
                    continue;
                for (; close < sql.Length; close++)
                {
                    if (sql[close] == '(') depth++;
                    else if (sql[close] == ')' && --depth == 0) break;
                }
                if (close >= sql.Length)
                    continue;
                sql = sql.Substring(0, m.Groups[2].Index) + sql.Substring(open, close + 1 - open) + " as " + m.Groups[2].Value + sql.Substring(close + 1);
                start = m.Groups[2].Index;
            }
            return sql;
        }

        /// <summary>Whether the comma at index is in a select list: the nearest clause word before it, at its depth, is select.</summary>
        private static bool InSelectList(string sql, int index)
        {
            int depth = 0;
            for (int i = index - 1; i >= 0; i--)
            {
                char c = sql[i];
                if (c == ')') depth++;
                else if (c == '(' && --depth < 0) return false;
                else if (depth == 0 && char.IsLetter(c) && (i == 0 || !(char.IsLetterOrDigit(sql[i - 1]) || sql[i - 1] == '_' || sql[i - 1] == '.')))
                {
                    Match w = Regex.Match(sql.Substring(i), @"^\w+");
                    switch (w.Value.ToLowerInvariant())
                    {
                        case "select": return true;
                        case "from": case "where": case "set": case "on": case "having": case "values": case "by": case "into": case "join": return false;
                    }
                }
            }
            return false;
        }

        /// <summary>select [distinct] top N ... becomes select [distinct] ... limit N, at the end of that select.</summary>
        private static string MoveTop(string sql)
        {
            Regex top = new Regex(@"\bselect\s+(distinct\s+)?top\s*\(?\s*(\d+)\s*\)?\s", I);
            Match m;
            while ((m = top.Match(sql)).Success)
            {
                int depth = 0, end = m.Index + m.Length;
                for (; end < sql.Length; end++)
                {
                    char c = sql[end];
                    if (c == '(') depth++;
                    else if (c == ')' && --depth < 0) break;
                    else if (c == ';' && depth == 0) break;
                    else if (depth == 0 && Regex.IsMatch(sql.Substring(end), @"^\s+union\b", I)) break;
                }
                sql = sql.Substring(0, m.Index) + "select " + m.Groups[1].Value + sql.Substring(m.Index + m.Length, end - m.Index - m.Length) + " limit " + m.Groups[2].Value + " " + sql.Substring(end);
            }
            return sql;
        }
    }

    /// <summary>The T-SQL functions the services call, as SQLite functions.</summary>
    public static class TSqlFunctions
    {
        private static string Text(object o) { return o == null || o is DBNull ? null : Convert.ToString(o, CultureInfo.InvariantCulture); }

        private static DateTime? Date(object o)
        {
            DateTime d;
            string s = Text(o);
            return s != null && DateTime.TryParse(s, CultureInfo.InvariantCulture, DateTimeStyles.None, out d) ? d : (DateTime?)null;
        }

        private static string DateText(DateTime d) { return d.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture); }

        /// <summary>
        /// Any part name not listed (week, quarter, weekday, millisecond and others) is taken as
        /// second here, where SQL Server has those parts and rejects a name it does not know.
        /// </summary>
        private static string Part(object o)
        {
            switch (Text(o).ToLowerInvariant())
            {
                case "yy": case "yyyy": case "year": return "year";
                case "mm": case "m": case "month": return "month";
                case "dd": case "d": case "day": return "day";
                case "hh": case "hour": return "hour";
                case "mi": case "n": case "minute": return "minute";
                default: return "second";
            }
        }

        [SqliteFunction(Name = "getdate", Arguments = 0, FuncType = FunctionType.Scalar)]
        public class GetDate : SqliteFunction
        {
            /// <summary>
            /// Gives text to the whole second, where SQL Server's getdate gives a datetime value
            /// that keeps fractions of a second.
            /// </summary>
            public override object Invoke(object[] args) { return DateText(DateTime.Now); }
        }

        [SqliteFunction(Name = "t_isnull", Arguments = 2, FuncType = FunctionType.Scalar)]
        public class IsNull : SqliteFunction
        {
            /// <summary>
            /// The second argument comes back as it is, where SQL Server's ISNULL gives the result
            /// the type of the first argument and converts the replacement to it.
            /// </summary>
            public override object Invoke(object[] args) { return args[0] == null || args[0] is DBNull ? args[1] : args[0]; }
        }

        [SqliteFunction(Name = "len", Arguments = 1, FuncType = FunctionType.Scalar)]
        public class Len : SqliteFunction
        {
            public override object Invoke(object[] args) { string s = Text(args[0]); return s == null ? (object)DBNull.Value : s.TrimEnd(' ').Length; }
        }

        [SqliteFunction(Name = "t_left", Arguments = 2, FuncType = FunctionType.Scalar)]
        public class Left : SqliteFunction
        {
            public override object Invoke(object[] args) { string s = Text(args[0]); int n = Convert.ToInt32(args[1]); return s == null ? (object)DBNull.Value : s.Substring(0, Math.Min(n, s.Length)); }
        }

        [SqliteFunction(Name = "t_right", Arguments = 2, FuncType = FunctionType.Scalar)]
        public class Right : SqliteFunction
        {
            public override object Invoke(object[] args) { string s = Text(args[0]); int n = Convert.ToInt32(args[1]); return s == null ? (object)DBNull.Value : s.Substring(Math.Max(0, s.Length - n)); }
        }

        [SqliteFunction(Name = "charindex", Arguments = 2, FuncType = FunctionType.Scalar)]
        public class CharIndex : SqliteFunction
        {
            public override object Invoke(object[] args) { string find = Text(args[0]), s = Text(args[1]); return find == null || s == null ? (object)DBNull.Value : s.IndexOf(find, StringComparison.OrdinalIgnoreCase) + 1; }
        }

        [SqliteFunction(Name = "stuff", Arguments = 4, FuncType = FunctionType.Scalar)]
        public class Stuff : SqliteFunction
        {
            public override object Invoke(object[] args) { string s = Text(args[0]); int start = Convert.ToInt32(args[1]) - 1; return s == null || start < 0 || start >= s.Length ? (object)DBNull.Value : s.Remove(start, Math.Min(Convert.ToInt32(args[2]), s.Length - start)).Insert(start, Text(args[3]) ?? ""); }
        }

        [SqliteFunction(Name = "month", Arguments = 1, FuncType = FunctionType.Scalar)]
        public class Month : SqliteFunction
        {
            public override object Invoke(object[] args) { DateTime? d = Date(args[0]); return d.HasValue ? (object)d.Value.Month : DBNull.Value; }
        }

        [SqliteFunction(Name = "datepart", Arguments = 2, FuncType = FunctionType.Scalar)]
        public class DatePart : SqliteFunction
        {
            public override object Invoke(object[] args)
            {
                DateTime? d = Date(args[1]);
                if (!d.HasValue) return DBNull.Value;
                switch (Part(args[0]))
                {
                    case "year": return d.Value.Year;
                    case "month": return d.Value.Month;
                    case "day": return d.Value.Day;
                    case "hour": return d.Value.Hour;
                    case "minute": return d.Value.Minute;
                    default: return d.Value.Second;
                }
            }
        }

        [SqliteFunction(Name = "dateadd", Arguments = 3, FuncType = FunctionType.Scalar)]
        public class DateAdd : SqliteFunction
        {
            public override object Invoke(object[] args)
            {
                DateTime? d = Date(args[2]);
                if (!d.HasValue) return DBNull.Value;
                int n = Convert.ToInt32(args[1]);
                switch (Part(args[0]))
                {
                    case "year": return DateText(d.Value.AddYears(n));
                    case "month": return DateText(d.Value.AddMonths(n));
                    case "day": return DateText(d.Value.AddDays(n));
                    case "hour": return DateText(d.Value.AddHours(n));
                    case "minute": return DateText(d.Value.AddMinutes(n));
                    default: return DateText(d.Value.AddSeconds(n));
                }
            }
        }

        /// <summary>datediff counts the boundaries of the part crossed between the two dates, as SQL Server does.</summary>
        [SqliteFunction(Name = "datediff", Arguments = 3, FuncType = FunctionType.Scalar)]
        public class DateDiff : SqliteFunction
        {
            public override object Invoke(object[] args)
            {
                DateTime? a = Date(args[1]), b = Date(args[2]);
                if (!a.HasValue || !b.HasValue) return DBNull.Value;
                switch (Part(args[0]))
                {
                    case "year": return b.Value.Year - a.Value.Year;
                    case "month": return (b.Value.Year - a.Value.Year) * 12 + b.Value.Month - a.Value.Month;
                    case "day": return (int)(b.Value.Date - a.Value.Date).TotalDays;
                    // Hour, minute and second give the whole elapsed count, truncated, where SQL
                    // Server counts the boundaries crossed: 10:59 to 11:01 is 0 hours here and 1
                    // on SQL Server. Year, month and day do count boundaries here as there, so
                    // 2014-12-31 to 2015-01-01 is 1 year.
                    case "hour": return (long)(b.Value - a.Value).TotalHours;
                    case "minute": return (long)(b.Value - a.Value).TotalMinutes;
                    default: return (long)(b.Value - a.Value).TotalSeconds;
                }
            }
        }

        /// <summary>convert(type, value[, style]); the type arrives as text, the rewrite quotes it.</summary>
        public class ConvertBase : SqliteFunction
        {
            public override object Invoke(object[] args)
            {
                string type = Text(args[0]).ToLowerInvariant().Replace(" ", "");
                object value = args[1];
                if (value == null || value is DBNull) return DBNull.Value;
                Match m = Regex.Match(type, @"^(\w+)(?:\((\d+)(?:,(\d+))?\))?$");
                string name = m.Groups[1].Value;
                if (name.EndsWith("char"))
                {
                    string s = Text(value);
                    DateTime? d = value is string && Regex.IsMatch(s, @"^\d{4}-\d{1,2}-\d{1,2}") ? Date(value) : null;
                    if (d.HasValue && args.Length > 2)
                    {
                        switch (Convert.ToInt32(args[2]))
                        {
                            case 23: s = d.Value.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture); break;
                            case 111: s = d.Value.ToString("yyyy/MM/dd", CultureInfo.InvariantCulture); break;
                            case 112: s = d.Value.ToString("yyyyMMdd", CultureInfo.InvariantCulture); break;
                            case 108: s = d.Value.ToString("HH:mm:ss", CultureInfo.InvariantCulture); break;
                            // Styles other than 23, 111, 112 and 108 all give yyyy-MM-dd HH:mm:ss
                            // here, where SQL Server formats each style its own way (101 as
                            // mm/dd/yyyy, 103 as dd/mm/yyyy). The style is also ignored when the
                            // value is not text beginning with an ISO date.
                            default: s = DateText(d.Value); break;
                        }
                    }
                    int len = m.Groups[2].Success ? int.Parse(m.Groups[2].Value) : 30;
                    return s.Length > len ? s.Substring(0, len) : name.EndsWith("varchar") ? s : s.PadRight(len);
                }
                switch (name)
                {
                    case "int": case "bigint": case "smallint": case "tinyint":
                        return (long)Math.Truncate(Convert.ToDouble(value, CultureInfo.InvariantCulture));
                    case "bit":
                        return Convert.ToDouble(value, CultureInfo.InvariantCulture) != 0 ? 1 : 0;
                    case "decimal": case "numeric": case "money": case "float": case "real":
                        double v = Convert.ToDouble(value, CultureInfo.InvariantCulture);
                        return m.Groups[3].Success ? Math.Round(v, int.Parse(m.Groups[3].Value), MidpointRounding.AwayFromZero) : v;
                    case "date":
                        DateTime? day = Date(value);
                        return day.HasValue ? day.Value.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture) : value;
                    default:
                        DateTime? when = Date(value);
                        return when.HasValue ? DateText(when.Value) : value;
                }
            }
        }

        [SqliteFunction(Name = "convert", Arguments = 2, FuncType = FunctionType.Scalar)]
        public class Convert2 : ConvertBase { }

        [SqliteFunction(Name = "convert", Arguments = 3, FuncType = FunctionType.Scalar)]
        public class Convert3 : ConvertBase { }
    }
}
