using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;

namespace AccessDataSource
{
    /// <summary>
    /// Data access of the services. It opens its connection through DbProviderFactories with the provider
    /// that the cDbProvider setting names (System.Data.SqlClient for a real SQL Server). A failure answers
    /// false and leaves the database's message in Errmsg.
    /// </summary>
    public class AccessDataSource_Win
    {
        public enum conntype
        {
            SqlClient,
            sqlClient,
            sqlserver,
            Use_Dataset,
            SqlDataSourceEnd
        }

        public enum Exectype
        {
            NoneQuery,
            TemporaryTable
        }

        public string Errmsg = "";
        private readonly string connectionString;
        private readonly DbProviderFactory factory;
        private readonly List<DbParameter> paras = new List<DbParameter>();
        private DbConnection tranConn;
        private DbTransaction tran;

        public AccessDataSource_Win(string server, string database, string user, string password, conntype type)
        {
            factory = DbProviderFactories.GetFactory(ConfigurationManager.AppSettings["cDbProvider"] ?? "System.Data.SqlClient");
            connectionString = "Server=" + server + ";Database=" + database + ";User ID=" + user + ";Password=" + password;
        }

        /// <summary>A parameter for the next command.</summary>
        public void addPara(string name, object value, SqlDbType type, int size)
        {
            addPara(name, value, type, size, ParameterDirection.Input);
        }

        public void addPara(string name, object value, SqlDbType type, int size, ParameterDirection direction)
        {
            DbParameter p = factory.CreateParameter();
            p.ParameterName = name;
            p.DbType = new SqlParameter { SqlDbType = type }.DbType;
            p.Size = size;
            p.Direction = direction;
            p.Value = value ?? DBNull.Value;
            paras.Add(p);
        }

        /// <summary>The value as a parameter of the next command; answers the parameter's name, for the command's text.</summary>
        public string addPara(object value)
        {
            string name = "@v" + paras.Count;
            addPara(name, value, SqlDbType.NVarChar, -1);
            return name;
        }

        private DbCommand NewCommand(DbConnection conn, string sql, CommandType type)
        {
            DbCommand cmd = conn.CreateCommand();
            cmd.CommandText = sql;
            cmd.CommandType = type;
            if (tran != null)
                cmd.Transaction = tran;
            cmd.Parameters.AddRange(paras.ToArray());
            return cmd;
        }

        private DbConnection Open()
        {
            DbConnection conn = factory.CreateConnection();
            conn.ConnectionString = connectionString;
            conn.Open();
            return conn;
        }

        /// <summary>The commands up to Commit run on one connection in one transaction; Rollback undoes them.</summary>
        public void BeginTransaction()
        {
            tranConn = Open();
            tran = tranConn.BeginTransaction();
        }

        /// <summary>Keeps what the commands did, then ends the transaction as Rollback does (nothing is left to undo).</summary>
        public void Commit()
        {
            if (tran != null)
                tran.Commit();
            Rollback();
        }

        /// <summary>Undoes what is not committed (closing the connection rolls it back) and ends the transaction.</summary>
        public void Rollback()
        {
            if (tranConn != null)
                tranConn.Dispose();
            tranConn = null;
            tran = null;
        }

        /// <summary>Runs the command and hands on its connection (the transaction's, while one is open); false with Errmsg on failure.</summary>
        private bool Run(Action<DbConnection> work)
        {
            Errmsg = "";
            try
            {
                if (tranConn != null)
                    work(tranConn);
                else
                    using (DbConnection conn = Open())
                        work(conn);
                return true;
            }
            catch (Exception ex)
            {
                Errmsg = ex.Message;
                return false;
            }
            finally
            {
                paras.Clear();
            }
        }

        public bool ExecuteSQL(string sql)
        {
            return Run(conn => NewCommand(conn, sql, CommandType.Text).ExecuteNonQuery());
        }

        /// <summary>The first column of the first row, or "" when there is none.</summary>
        public bool ExecuteSQL(string sql, ref string value)
        {
            object result = null;
            bool ok = Run(conn => result = NewCommand(conn, sql, CommandType.Text).ExecuteScalar());
            value = result == null || result == DBNull.Value ? "" : Convert.ToString(result);
            return ok;
        }

        /// <summary>The first column of the first row, or 0 when there is none.</summary>
        public bool ExecuteSQL(string sql, ref int value)
        {
            object result = null;
            bool ok = Run(conn => result = NewCommand(conn, sql, CommandType.Text).ExecuteScalar());
            value = result == null || result == DBNull.Value ? 0 : Convert.ToInt32(result);
            return ok;
        }

        /// <summary>Fills the table of that name in the DataSet (added where missing) with what the query answers.</summary>
        public bool GetDataSet(string sql, string tableName, ref DataSet ds)
        {
            if (ds == null)
                ds = new DataSet();
            DataSet target = ds;
            return Run(conn =>
            {
                using (DbDataReader reader = NewCommand(conn, sql, CommandType.Text).ExecuteReader())
                {
                    DataTable table = target.Tables.Contains(tableName) ? target.Tables[tableName] : target.Tables.Add(tableName);
                    table.Clear();
                    table.Columns.Clear();
                    for (int i = 0; i < reader.FieldCount; i++)
                    {
                        // a repeated column name gets a number, as a DataAdapter names it
                        string name = reader.GetName(i);
                        for (int n = 1; table.Columns.Contains(name); n++)
                            name = reader.GetName(i) + n;
                        table.Columns.Add(name, reader.GetFieldType(i) ?? typeof(string));
                    }
                    object[] values = new object[reader.FieldCount];
                    while (reader.Read())
                    {
                        reader.GetValues(values);
                        table.Rows.Add(values);
                    }
                }
            });
        }

        /// <summary>Runs a stored procedure with the parameters added before; the output parameter's value into retValue.</summary>
        public bool ExecuteStore(string procName, Exectype type, ref string retValue)
        {
            DbParameter output = paras.Find(p => p.Direction != ParameterDirection.Input);
            bool ok = Run(conn => NewCommand(conn, procName, CommandType.StoredProcedure).ExecuteNonQuery());
            if (ok && output != null)
                retValue = Convert.ToString(output.Value);
            return ok;
        }

        /// <summary>
        /// Loads the table into a temporary table named by its TableName, then runs the stored procedure
        /// on the same connection; the output parameter's value into retValue.
        /// </summary>
        public bool StoreTemporaryGetString(DataTable table, string procName, Exectype type, ref string retValue)
        {
            DbParameter output = paras.Find(p => p.Direction != ParameterDirection.Input);
            List<DbParameter> procParas = new List<DbParameter>(paras);
            paras.Clear();
            bool ok = Run(conn =>
            {
                List<string> columns = new List<string>();
                foreach (DataColumn col in table.Columns)
                    columns.Add("[" + col.ColumnName + "] nvarchar(4000)");
                NewCommand(conn, "create table [#" + table.TableName + "] (" + string.Join(",", columns) + ")", CommandType.Text).ExecuteNonQuery();
                foreach (DataRow row in table.Rows)
                {
                    List<string> names = new List<string>();
                    DbCommand insert = NewCommand(conn, "", CommandType.Text);
                    foreach (DataColumn col in table.Columns)
                    {
                        DbParameter p = factory.CreateParameter();
                        p.ParameterName = "@p" + names.Count;
                        p.Value = row[col];
                        insert.Parameters.Add(p);
                        names.Add(p.ParameterName);
                    }
                    insert.CommandText = "insert into [#" + table.TableName + "] values (" + string.Join(",", names) + ")";
                    insert.ExecuteNonQuery();
                }
                DbCommand proc = NewCommand(conn, procName, CommandType.StoredProcedure);
                proc.Parameters.AddRange(procParas.ToArray());
                proc.ExecuteNonQuery();
            });
            if (ok && output != null)
                retValue = Convert.ToString(output.Value);
            return ok;
        }
    }
}
