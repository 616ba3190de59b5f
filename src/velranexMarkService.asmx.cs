/*
 * Serves report and maintenance data over one ASMX web method. The caller sends a form name and a
 * compressed, serialized SeekCondition, and gets back a DataSet filled by the SQL or
 * stored-procedure call chosen for that form. The method first rejects the call when the
 * login-time check returns true for the given id. It then decompresses the filter and branches on
 * the upper-cased form name; each branch builds its statement from the filter's WHERE text, its
 * condition list and its first constant, which the SQL compares with suser_id. All statements run
 * through one shared data-access object, and two branches also write: one shifts monthly
 * modification columns, the other inserts missing target rows before reporting. Every failure path
 * sets the session value "ServerUp" to "False" and throws through CapturingError, and a completed
 * branch sets it to "True".
 */
namespace priteTor
{
    using AccessDataSource;
    using CCS2012;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data;
    using System.Linq;
    using System.Web.Services;
    using System.Web.Services.Protocols;

    /// <summary>
    /// Published as an ASMX service conforming to WS-I Basic Profile 1.1; ToolboxItem(false) keeps
    /// the class out of the designer toolbox. The three fields below are created with each
    /// instance, so the connection settings are read from CCS2012.Pubvar when an instance is
    /// constructed.
    /// </summary>
    [WebService(Namespace="http://tempuri.org/"), WebServiceBinding(ConformsTo=WsiProfiles.BasicProfile1_1), ToolboxItem(false)]
    public class velranexMarkService : WebService
    {
        /// <summary>
        /// Data-access object used by every query and command in DownLoadFilter20. Its connection
        /// is built from the server, database, id and password values in CCS2012.Pubvar, each
        /// trimmed, with the SqlClient connection type. Its Errmsg text is appended to the database
        /// error messages thrown below after a call reports failure.
        /// </summary>
        AccessDataSource.AccessDataSource_Win dtWork = new AccessDataSource.AccessDataSource_Win(CCS2012.Pubvar.cServerIp.Trim(), CCS2012.Pubvar.cDbfName.Trim(), CCS2012.Pubvar.cDbfId.Trim(), CCS2012.Pubvar.cDbfPass.Trim(), AccessDataSource.AccessDataSource_Win.conntype.SqlClient);
        /// <summary>
        /// Login-state helper behind the two wrappers below; within this class it is reached only
        /// through them.
        /// </summary>
        LoginCheck.LoginInfoCheck loginchk = new LoginCheck.LoginInfoCheck();
        /// <summary>
        /// Decompresses the byte array sent by the client back into an object, which
        /// DownLoadFilter20 casts to SeekCondition.
        /// </summary>
        ZipSerial.Zip _zip = new ZipSerial.Zip();
        /// <summary>
        /// Writes a session value through the login helper; DownLoadFilter20 uses it only for the
        /// "ServerUp" flag, set to "False" before each throw and to "True" once a branch completes.
        /// </summary>
        private void SetUserSession(string key, string value) { loginchk.set_userSession(key, value); }
        /// <summary>
        /// Returns the login helper's verdict for the given id; DownLoadFilter20 treats a true
        /// result as an expired login and stops before reading the filter.
        /// </summary>
        private bool checkUserLoginTime(string loginId) { return loginchk.checkUserLoginTime(loginId); }
        /// <summary>
        /// Returns the WHERE text that the SeekCondition builds from its own conditions. Branches
        /// replace an empty result with "1=1" so that the "where ..." and " and ..." text they add
        /// stays valid SQL.
        /// </summary>
        private string getWhereStr(CCS2012.SeekCondition _condition) { return _condition.getWhereStr(); }
        /// <summary>
        /// The true argument enables ASP.NET session state for this method. tFrmName selects the
        /// branch and, as passed, also names the table the results load into; tFilter carries the
        /// compressed SeekCondition. Returns the DataSet the chosen branch leaves behind.
        /// </summary>
        [WebMethod(true)]
        public DataSet DownLoadFilter20(string pUserLoginId, string tFrmName, byte[] tFilter)
        {
            // This check sits outside the try block, so the expiry error is thrown as built here
            // and is not rewrapped by the catch at the end of the method.
            if (this.checkUserLoginTime(pUserLoginId))
            {
                this.SetUserSession("ServerUp", "False");
                // The message joins a fixed expiry text and dtWork.Errmsg with a newline
                // character.
                throw CapturingError.throwErrMsg("用户登录已过期，请重新登录" + '\n' + dtWork.Errmsg.Trim());
            }
            DataSet result;
            // Everything from here on runs inside one try: any exception, including the
            // CapturingError throws made by the branches, ends in the catch, which sets "ServerUp"
            // to "False" again and rethrows with the trimmed message.
            try
            {
                // A filter that does not decompress into a SeekCondition fails this cast with an
                // exception, which the catch turns into an error message.
                SeekCondition conditions = (SeekCondition) this._zip.DeCompress(tFilter);
                // Only the first constant is altered, and only when the array exists, is non-empty
                // and has a non-null first element. Doubling each single quote keeps the value
                // inside the '...' literals it is pasted into below, e.g. a'b becomes a''b. Most
                // branches later read constant[0].Trim() without this guard, so a missing constant
                // raises an exception there that the catch reports.
                if ((conditions.constant != null) && (conditions.constant.Count() > 0) && (conditions.constant[0] != null))
                {
                    conditions.constant[0] = conditions.constant[0].Replace("'", "''");
                }
                // The single DataSet every query of the chosen branch loads into; whatever it
                // holds after the switch is returned, except where a branch replaces it.
                DataSet dataSet = new DataSet();
                // Scratch values shared by the branches: sql usually holds the WHERE text and then
                // the full statement, str2 holds role lookups or EXEC text, str3 and str4 hold the
                // invoice query and the stock conditions, and the named strings collect condition
                // values that become stored-procedure arguments.
                string sql = "";
                string str2 = "";
                string str3 = "";
                string str4 = "";
                // Field values read from the condition list in the procedure-call branches; they
                // start empty, so a field the client does not send is passed as an empty ''
                // argument.
                string provice = "";
                string city = "";
                string saleOrganization = "";
                // Start date or period for the procedure-call branches; in the receivables branch
                // it keeps the first non-empty date1 value.
                string firstDate = "";
                string str9 = "";
                string saleAreaName = "";
                // Tracks how many dates the day-monitor branches have taken: "0" none yet, "1" the
                // start date is in firstDate, "2" the end date is in str2; later date parameters
                // are ignored.
                string datesRead = "0";
                // Set to 1 when the condition list holds at least one YMD (num) or YMD1 (num2)
                // parameter; when both exist, the day-monitor branches read dates only from YMD.
                int num = 0;
                int num2 = 0;
                // Matching uses the upper-cased, trimmed form name, but GetDataSet and Tables[...]
                // below use tFrmName as passed, so "frmOutstandingRept" matches FRMOUTSTANDINGREPT
                // while its table is named "frmOutstandingRept". A null tFrmName throws here and
                // is reported by the catch.
                switch (tFrmName.ToUpper().Trim())
                {
                    case "FRMOUTSTANDINGREPT":
                        // Filter text from the SeekCondition; when empty it becomes "1=1" so the
                        // clauses appended and the "where" prefixed below still form valid SQL.
                        sql = this.getWhereStr(conditions);
                        if (string.IsNullOrEmpty(sql))
                        {
                            sql = "1=1";
                        }
                        // With a non-empty first constant, rows are limited to companies tied to
                        // that suser_id through compright. The clause accepts the company_id of
                        // '零售商' companies reached either through company_h matching a compright
                        // company_no with ifshop=0 or directly through a compright company_id with
                        // ifshop=1, and also the suser_id values of those same companies. Each
                        // GROUP BY only removes duplicates produced by the UNION ALL. The same
                        // clause is pasted into several later branches.
                        if (!string.IsNullOrEmpty(conditions.constant[0].Trim()))
                        {
                            sql = sql + " and (company_id in (select a.company_id from(select company_id from company where compkind='零售商'  and company_h in(select company_no from compright where suser_id='" + conditions.constant[0].Trim() + "' and ifshop=0) union all select  company_id from company where compkind='零售商' and company_id in (select company_id from compright where  suser_id='" + conditions.constant[0].Trim() + "' and ifshop=1)) as a group by a.company_id) or company_id in (select a.suser_id from(select suser_id  from company where compkind='零售商' and company_h in(select company_no from compright where suser_id='" + conditions.constant[0].Trim() + "' and ifshop=0)  union all select suser_id from company where compkind='零售商' and company_id in (select company_id from compright where  suser_id='" + conditions.constant[0].Trim() + "' and ifshop=1)) as a group by a.suser_id ))";
                        }
                        // Three aggregates per order line are stacked into one orderqty column: a
                        // row labelled '订单数' summing orderqty, a row labelled '未清数' summing
                        // otdqty, and one row per deliverymonth summing non-zero deliveryqty.
                        // Example: orderqty 10, otdqty 4 and deliveries of 3 in two months give
                        // rows 10, 4, 3 and 3. The filter applies to the outer table d, and its
                        // brand_id column holds a brand_name looked up with TOP 1, so conditions
                        // on brand_id compare names. UNION drops identical rows.
                        sql = "select  * from(select * from (select company_id,company_na, saleorganization,orderslno,createdate,podate,pandect,saleareaname,(select top 1 brand_name from brand where brand_id=outstanding.brand_id) as brand_id, prodseries_name,product_id,'订单数' as deliverymonth,SUM(orderqty) as orderqty from outstanding  group by company_id,company_na, saleorganization,orderslno,createdate,podate,pandect,saleareaname,brand_id,prodseries_name,product_id) as a union  select * from (select company_id,company_na, saleorganization,orderslno,createdate,podate,pandect,saleareaname,(select top 1 brand_name from brand where brand_id=outstanding.brand_id) as brand_id, prodseries_name,product_id,'未清数' as deliverymonth,SUM(otdqty) as orderqty from outstanding  group by company_id,company_na, saleorganization,orderslno,createdate,podate,pandect,saleareaname,brand_id,prodseries_name,product_id) as b union  select * from(select company_id,company_na, saleorganization,orderslno,createdate,podate,pandect,saleareaname,(select top 1 brand_name from brand where brand_id=outstanding.brand_id) as brand_id, prodseries_name,product_id,deliverymonth,SUM(deliveryqty) as orderqty from outstanding  where deliveryqty <>0  group by company_id,company_na, saleorganization,orderslno,createdate,podate,pandect,saleareaname,brand_id,prodseries_name,product_id,deliverymonth) as c) as d where " + sql + " order by company_id,company_na, saleorganization,orderslno,createdate,podate,pandect,saleareaname,brand_id,prodseries_name,product_id,deliverymonth";
                        // GetDataSet reports failure by returning false rather than throwing; the
                        // branch then flags "ServerUp" as "False" and throws with dtWork.Errmsg,
                        // and every later query call repeats this pattern.
                        if (!dtWork.GetDataSet(sql, tFrmName, ref dataSet))
                        {
                            this.SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        break;

                    case "FRMOUTSTANDINGDETAIL":
                        sql = this.getWhereStr(conditions);
                        if (string.IsNullOrEmpty(sql))
                        {
                            sql = "1=1";
                        }
                        // Same user-scope clause as in FRMOUTSTANDINGREPT, applied to the
                        // q_outstanding2 rows.
                        if (!string.IsNullOrEmpty(conditions.constant[0].Trim()))
                        {
                            sql = sql + " and (company_id in (select a.company_id from(select company_id from company where compkind='零售商'  and company_h in(select company_no from compright where suser_id='" + conditions.constant[0].Trim() + "' and ifshop=0) union all select  company_id from company where compkind='零售商' and company_id in (select company_id from compright where  suser_id='" + conditions.constant[0].Trim() + "' and ifshop=1)) as a group by a.company_id) or company_id in (select a.suser_id from(select suser_id  from company where compkind='零售商' and company_h in(select company_no from compright where suser_id='" + conditions.constant[0].Trim() + "' and ifshop=0)  union all select suser_id from company where compkind='零售商' and company_id in (select company_id from compright where  suser_id='" + conditions.constant[0].Trim() + "' and ifshop=1)) as a group by a.suser_id ))";
                        }
                        // Reads q_outstanding2 directly with the filter and user scope; DISTINCT
                        // removes duplicate lines, and several columns are renamed for the client
                        // (odqty to orderqty, otqty to otdqty, dlydate to deliverydate). Rows are
                        // ordered by order number, then item number.
                        sql = "select distinct saleorganization,SaTy,company_id,pandect,cp,saleareaname,orderslno,itemno,deliverypriority,brand_name,prodseries_name,glasspflood, product_id,deliverymny,odqty as orderqty,otqty as otdqty,deliveryqty,deliverymonth,dlydate as deliverydate,createdate,company_na  from q_outstanding2 where " + sql + " order by orderslno,itemno";
                        if (!dtWork.GetDataSet(sql, tFrmName, ref dataSet))
                        {
                            this.SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        break;

                    case "FRMSALEBUDGETTARGET":
                        sql = this.getWhereStr(conditions);
                        if (string.IsNullOrEmpty(sql))
                        {
                            sql = "1=1";
                        }
                        // With a user id, that user's role decides the extra restriction; with an
                        // empty first constant only the filter applies.
                        if (!string.IsNullOrEmpty(conditions.constant[0].Trim()))
                        {
                            // The role is loaded into the table named tFrmName and only its first
                            // row is read, so a user with no suser_role row raises an exception
                            // the catch reports, and with several rows whichever comes first
                            // decides.
                            str2 = "select suser_role from suser_role where suser_id='" + conditions.constant[0].Trim() + "'";
                            if (!dtWork.GetDataSet(str2, tFrmName, ref dataSet))
                            {
                                this.SetUserSession("ServerUp", "False");
                                throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                            }
                            // The role '大区经理' limits saleareaname to the company_na of each
                            // company whose id is the suser_id of a '零售商' company the user holds
                            // through compright with ifshop=1.
                            if (dataSet.Tables[tFrmName].Rows[0]["suser_role"].ToString().Trim() == "大区经理")
                            {
                                sql = sql + "and saleareaname in (select distinct SUSER_NAME=(select company_na from company as a where a.company_id=company.suser_id)  from company where compkind='零售商' and company_id in (select company_id from compright where  suser_id='" + conditions.constant[0].Trim() + "' and ifshop=1))";
                            }
                            // The role '销售代表' limits rows to the user's own sale_id; any other
                            // role adds no restriction.
                            if (dataSet.Tables[tFrmName].Rows[0]["suser_role"].ToString().Trim() == "销售代表")
                            {
                                sql = sql + "and sale_id='" + conditions.constant[0].Trim() + "'";
                            }
                        }
                        // The main query loads into the same DataSet and the same table name as
                        // the role lookup above.
                        sql = "select saleyear,salemonth,brand_id,brand_name,ditch,saleareaname,sale_id,sale_name,budgetqty, budgetmoney,targetqty,targetmoney,recid from salesbudgettarget where " + sql;
                        if (!dtWork.GetDataSet(sql, tFrmName, ref dataSet))
                        {
                            this.SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        break;

                    case "FRMSALETARGET":
                        sql = this.getWhereStr(conditions);
                        if (string.IsNullOrEmpty(sql))
                        {
                            sql = "1=1";
                        }
                        // Same role-based restriction as FRMSALEBUDGETTARGET.
                        if (!string.IsNullOrEmpty(conditions.constant[0].Trim()))
                        {
                            str2 = "select suser_role from suser_role where suser_id='" + conditions.constant[0].Trim() + "'";
                            if (!dtWork.GetDataSet(str2, tFrmName, ref dataSet))
                            {
                                this.SetUserSession("ServerUp", "False");
                                throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                            }
                            if (dataSet.Tables[tFrmName].Rows[0]["suser_role"].ToString().Trim() == "大区经理")
                            {
                                sql = sql + "and saleareaname in (select distinct SUSER_NAME=(select company_na from company as a where a.company_id=company.suser_id)  from company where compkind='零售商' and company_id in (select company_id from compright where  suser_id='" + conditions.constant[0].Trim() + "' and ifshop=1))";
                            }
                            if (dataSet.Tables[tFrmName].Rows[0]["suser_role"].ToString().Trim() == "销售代表")
                            {
                                sql = sql + "and sale_id='" + conditions.constant[0].Trim() + "'";
                            }
                        }
                        // Same rows as FRMSALEBUDGETTARGET; the only difference is that ditch is
                        // returned under the name companygroupname.
                        sql = "select saleyear,salemonth,brand_id,brand_name,ditch as companygroupname,saleareaname,sale_id,sale_name,budgetqty, budgetmoney,targetqty,targetmoney,recid from salesbudgettarget where " + sql;
                        if (!dtWork.GetDataSet(sql, tFrmName, ref dataSet))
                        {
                            this.SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        break;

                    case "FRMSALEBRANDBUDGETREPT":
                        sql = this.getWhereStr(conditions);
                        if (string.IsNullOrEmpty(sql))
                        {
                            sql = "1=1";
                        }
                        // Same role-based restriction as FRMSALEBUDGETTARGET, added to the filter
                        // before it is repeated in each level of the statement below.
                        if (!string.IsNullOrEmpty(conditions.constant[0].Trim()))
                        {
                            str2 = "select suser_role from suser_role where suser_id='" + conditions.constant[0].Trim() + "'";
                            if (!dtWork.GetDataSet(str2, tFrmName, ref dataSet))
                            {
                                this.SetUserSession("ServerUp", "False");
                                throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                            }
                            if (dataSet.Tables[tFrmName].Rows[0]["suser_role"].ToString().Trim() == "大区经理")
                            {
                                sql = sql + "and saleareaname in (select distinct SUSER_NAME=(select company_na from company as a where a.company_id=company.suser_id)  from company where compkind='零售商' and company_id in (select company_id from compright where  suser_id='" + conditions.constant[0].Trim() + "' and ifshop=1))";
                            }
                            if (dataSet.Tables[tFrmName].Rows[0]["suser_role"].ToString().Trim() == "销售代表")
                            {
                                sql = sql + "and sale_id='" + conditions.constant[0].Trim() + "'";
                            }
                        }
                        // Four UNIONed levels over V_saleBudgetTarget, each repeating the filter
                        // and excluding null saleareaname: item '01' per group, area, salesperson
                        // and brand; '02' area subtotals named area + '小计'; '03' group totals with
                        // qu '总总总合'; '04' brand totals over everything with xz and qu '总总总计'.
                        // Ordering by xz, qu, item puts each area's '01' rows ahead of its '02'
                        // subtotal, and the fixed xz and qu strings give the total rows their
                        // place in that order.
                        str2 = "SELECT '01' AS item,companygroupname as xz,saleareaname as qu,companygroupname,saleareaname, sale_name, brand_name,  SUM(budgetqty) AS budgetqty, SUM(budgetmoney) AS budgetmoney, SUM(targetqty) AS targetqty, SUM(targetmoney) AS targetmoney,  SUM(saleqty) AS saleqty, SUM(saleamt) AS saleamt from V_saleBudgetTarget where saleareaname is not null and " + sql + " GROUP BY companygroupname,saleareaname, sale_name, brand_name  union  SELECT '02' AS item,companygroupname as xz,saleareaname as qu, companygroupname,saleareaname, saleareaname + '小计' AS sale_name,  brand_name, SUM(budgetqty) AS budgetqty, SUM(budgetmoney) AS budgetmoney, SUM(targetqty) AS targetqty,SUM(targetmoney) AS targetmoney,  SUM(saleqty) AS saleqty, SUM(saleamt) AS saleamt from V_saleBudgetTarget where saleareaname is not null and " + sql + " GROUP BY companygroupname,saleareaname,brand_name  union  SELECT '03' AS item,companygroupname as xz,'总总总合' as qu,companygroupname,'' as saleareaname, companygroupname + '合计' AS sale_name,  brand_name, SUM(budgetqty) AS budgetqty, SUM(budgetmoney) AS budgetmoney, SUM(targetqty) AS targetqty,SUM(targetmoney) AS targetmoney,  SUM(saleqty) AS saleqty, SUM(saleamt) AS saleamt from V_saleBudgetTarget where saleareaname is not null and " + sql + " GROUP BY companygroupname,brand_name  union  SELECT '04' AS item,'总总总计' as xz,'总总总计' as qu,'' as companygroupname,'' as saleareaname, '总计' AS sale_name, brand_name,  SUM(budgetqty) AS budgetqty, SUM(budgetmoney) AS budgetmoney, SUM(targetqty) AS targetqty,SUM(targetmoney) AS targetmoney,  SUM(saleqty) AS saleqty, SUM(saleamt) AS saleamt from V_saleBudgetTarget where saleareaname is not null and " + sql + " GROUP BY brand_name  order by xz,qu,item ";
                        // The statement is built in str2 and moved into sql, which the call below
                        // runs.
                        sql = str2;
                        if (!dtWork.GetDataSet(sql, tFrmName, ref dataSet))
                        {
                            this.SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        break;

                    case "FRMSALEBRANDTARGETREPT":
                        sql = this.getWhereStr(conditions);
                        if (string.IsNullOrEmpty(sql))
                        {
                            sql = "1=1";
                        }
                        // Same role-based restriction as FRMSALEBUDGETTARGET.
                        if (!string.IsNullOrEmpty(conditions.constant[0].Trim()))
                        {
                            str2 = "select suser_role from suser_role where suser_id='" + conditions.constant[0].Trim() + "'";
                            if (!dtWork.GetDataSet(str2, tFrmName, ref dataSet))
                            {
                                this.SetUserSession("ServerUp", "False");
                                throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                            }
                            if (dataSet.Tables[tFrmName].Rows[0]["suser_role"].ToString().Trim() == "大区经理")
                            {
                                sql = sql + "and saleareaname in (select distinct SUSER_NAME=(select company_na from company as a where a.company_id=company.suser_id)  from company where compkind='零售商' and company_id in (select company_id from compright where  suser_id='" + conditions.constant[0].Trim() + "' and ifshop=1))";
                            }
                            if (dataSet.Tables[tFrmName].Rows[0]["suser_role"].ToString().Trim() == "销售代表")
                            {
                                sql = sql + "and sale_id='" + conditions.constant[0].Trim() + "'";
                            }
                        }
                        // Runs the same statement as FRMSALEBRANDBUDGETREPT, with the same four
                        // levels and ordering.
                        str2 = "SELECT '01' AS item,companygroupname as xz,saleareaname as qu,companygroupname,saleareaname, sale_name, brand_name,  SUM(budgetqty) AS budgetqty, SUM(budgetmoney) AS budgetmoney, SUM(targetqty) AS targetqty, SUM(targetmoney) AS targetmoney,  SUM(saleqty) AS saleqty, SUM(saleamt) AS saleamt from V_saleBudgetTarget where saleareaname is not null and " + sql + " GROUP BY companygroupname,saleareaname, sale_name, brand_name  union  SELECT '02' AS item,companygroupname as xz,saleareaname as qu, companygroupname,saleareaname, saleareaname + '小计' AS sale_name,  brand_name, SUM(budgetqty) AS budgetqty, SUM(budgetmoney) AS budgetmoney, SUM(targetqty) AS targetqty,SUM(targetmoney) AS targetmoney,  SUM(saleqty) AS saleqty, SUM(saleamt) AS saleamt from V_saleBudgetTarget where saleareaname is not null and " + sql + " GROUP BY companygroupname,saleareaname,brand_name  union  SELECT '03' AS item,companygroupname as xz,'总总总合' as qu,companygroupname,'' as saleareaname, companygroupname + '合计' AS sale_name,  brand_name, SUM(budgetqty) AS budgetqty, SUM(budgetmoney) AS budgetmoney, SUM(targetqty) AS targetqty,SUM(targetmoney) AS targetmoney,  SUM(saleqty) AS saleqty, SUM(saleamt) AS saleamt from V_saleBudgetTarget where saleareaname is not null and " + sql + " GROUP BY companygroupname,brand_name  union  SELECT '04' AS item,'总总总计' as xz,'总总总计' as qu,'' as companygroupname,'' as saleareaname, '总计' AS sale_name, brand_name,  SUM(budgetqty) AS budgetqty, SUM(budgetmoney) AS budgetmoney, SUM(targetqty) AS targetqty,SUM(targetmoney) AS targetmoney,  SUM(saleqty) AS saleqty, SUM(saleamt) AS saleamt from V_saleBudgetTarget where saleareaname is not null and " + sql + " GROUP BY brand_name  order by xz,qu,item ";
                        sql = str2;
                        if (!dtWork.GetDataSet(sql, tFrmName, ref dataSet))
                        {
                            this.SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        break;

                    case "FRMBUDGETDIFFEREPT":
                        sql = this.getWhereStr(conditions);
                        if (string.IsNullOrEmpty(sql))
                        {
                            sql = "1=1";
                        }
                        // Same role-based restriction as FRMSALEBUDGETTARGET.
                        if (!string.IsNullOrEmpty(conditions.constant[0].Trim()))
                        {
                            str2 = "select suser_role from suser_role where suser_id='" + conditions.constant[0].Trim() + "'";
                            if (!dtWork.GetDataSet(str2, tFrmName, ref dataSet))
                            {
                                this.SetUserSession("ServerUp", "False");
                                throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                            }
                            if (dataSet.Tables[tFrmName].Rows[0]["suser_role"].ToString().Trim() == "大区经理")
                            {
                                sql = sql + "and saleareaname in (select distinct SUSER_NAME=(select company_na from company as a where a.company_id=company.suser_id)  from company where compkind='零售商' and company_id in (select company_id from compright where  suser_id='" + conditions.constant[0].Trim() + "' and ifshop=1))";
                            }
                            if (dataSet.Tables[tFrmName].Rows[0]["suser_role"].ToString().Trim() == "销售代表")
                            {
                                sql = sql + "and sale_id='" + conditions.constant[0].Trim() + "'";
                            }
                        }
                        // Four UNIONed levels over V_SaleAnalyse: '01' detail per group, brand,
                        // area and salesperson; '02' brand totals within each group named brand +
                        // '合计'; '03' group totals with areaitem 'B'; '04' one grand total without
                        // GROUP BY, marked totalitem 'B'. Sorting by totalitem then areaitem
                        // places all '03' rows after every group's detail and brand rows, and the
                        // grand total last. Without GROUP BY the '04' part returns one row even
                        // when no data matches, with null sums.
                        sql = "select 'A' as totalitem,'A' AS areaitem,'01' as item,companygrupname,brand_name,saleareaname ,sale_name,SUM(budgetqty) as budgetqty, SUM(budgetmoney) as budgetmongy,SUM(targetqty) as targetqty,SUM(targetmoney) as targetmoney,SUM(saleqty) as saleqty,SUM(saleamt) as saleamt from V_SaleAnalyse  where saleareaname is not null and " + sql + " group by companygrupname,brand_name,saleareaname ,sale_name  union  select 'A' as totalitem,'A' AS areaitem,'02' as item,companygrupname,brand_name,'' as saleareaname,brand_name+'合计' as sale_name,SUM(budgetqty) as budgetqty, SUM(budgetmoney) as budgetmongy,SUM(targetqty) as targetqty,SUM(targetmoney) as targetmoney,SUM(saleqty) as saleqty,SUM(saleamt) as saleamt from V_SaleAnalyse  where saleareaname is not null and " + sql + " group by companygrupname,brand_name  union  select 'A' as totalitem,'B' AS areaitem,'03' as item,companygrupname,'' as brand_name,'' as saleareaname,companygrupname+'合计' as sale_name,SUM(budgetqty) as budgetqty, SUM(budgetmoney) as budgetmongy,SUM(targetqty) as targetqty,SUM(targetmoney) as targetmoney,SUM(saleqty) as saleqty,SUM(saleamt) as saleamt from V_SaleAnalyse where  saleareaname is not null and " + sql + " group by companygrupname  union  select 'B' as totalitem,'B' AS areaitem,'04' as item,'' AS companygrupname,'' as brand_name,'' as saleareaname,'总计' as sale_name,SUM(budgetqty) as budgetqty, SUM(budgetmoney) as budgetmongy,SUM(targetqty) as targetqty,SUM(targetmoney) as targetmoney,SUM(saleqty) as saleqty,SUM(saleamt) as saleamt from V_SaleAnalyse  where saleareaname is not null and " + sql + " order by totalitem,areaitem,companygrupname,brand_name,item,saleareaname ,sale_name";
                        if (!dtWork.GetDataSet(sql, tFrmName, ref dataSet))
                        {
                            this.SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        break;

                    case "FRMTARGETDIFFEREPT":
                        sql = this.getWhereStr(conditions);
                        if (string.IsNullOrEmpty(sql))
                        {
                            sql = "1=1";
                        }
                        // Same role-based restriction as FRMSALEBUDGETTARGET.
                        if (!string.IsNullOrEmpty(conditions.constant[0].Trim()))
                        {
                            str2 = "select suser_role from suser_role where suser_id='" + conditions.constant[0].Trim() + "'";
                            if (!dtWork.GetDataSet(str2, tFrmName, ref dataSet))
                            {
                                this.SetUserSession("ServerUp", "False");
                                throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                            }
                            if (dataSet.Tables[tFrmName].Rows[0]["suser_role"].ToString().Trim() == "大区经理")
                            {
                                sql = sql + "and saleareaname in (select distinct SUSER_NAME=(select company_na from company as a where a.company_id=company.suser_id)  from company where compkind='零售商' and company_id in (select company_id from compright where  suser_id='" + conditions.constant[0].Trim() + "' and ifshop=1))";
                            }
                            if (dataSet.Tables[tFrmName].Rows[0]["suser_role"].ToString().Trim() == "销售代表")
                            {
                                sql = sql + "and sale_id='" + conditions.constant[0].Trim() + "'";
                            }
                        }
                        // Same statement as FRMBUDGETDIFFEREPT apart from whitespace, with the
                        // same levels and sort order.
                        sql = "select 'A' as totalitem,'A' AS areaitem,'01' as item,companygrupname,brand_name,saleareaname  ,sale_name,SUM(budgetqty) as budgetqty,SUM(budgetmoney) as budgetmongy,SUM(targetqty) as targetqty,SUM(targetmoney) as targetmoney,SUM(saleqty) as saleqty,SUM(saleamt) as saleamt from V_SaleAnalyse  where saleareaname is not null and " + sql + " group by companygrupname,brand_name,saleareaname ,sale_name  union  select 'A' as totalitem,'A' AS areaitem,'02' as item,companygrupname,brand_name,'' as saleareaname,brand_name+'合计' as sale_name,SUM(budgetqty) as budgetqty, SUM(budgetmoney) as budgetmongy,SUM(targetqty) as targetqty,SUM(targetmoney) as targetmoney,SUM(saleqty) as saleqty,SUM(saleamt) as saleamt from V_SaleAnalyse  where saleareaname is not null and " + sql + " group by companygrupname,brand_name  union  select 'A' as totalitem,'B' AS areaitem,'03' as item,companygrupname,'' as brand_name,'' as saleareaname,companygrupname+'合计' as sale_name,SUM(budgetqty) as budgetqty, SUM(budgetmoney) as budgetmongy,SUM(targetqty) as targetqty,SUM(targetmoney) as targetmoney,SUM(saleqty) as saleqty,SUM(saleamt) as saleamt from V_SaleAnalyse where  saleareaname is not null and " + sql + " group by companygrupname  union  select 'B' as totalitem,'B' AS areaitem,'04' as item,'' AS companygrupname,'' as brand_name,'' as saleareaname,'总计' as sale_name,SUM(budgetqty) as budgetqty, SUM(budgetmoney) as budgetmongy,SUM(targetqty) as targetqty,SUM(targetmoney) as targetmoney,SUM(saleqty) as saleqty,SUM(saleamt) as saleamt from V_SaleAnalyse  where saleareaname is not null and " + sql + " order by totalitem,areaitem,companygrupname,brand_name,item,saleareaname ,sale_name";
                        if (!dtWork.GetDataSet(sql, tFrmName, ref dataSet))
                        {
                            this.SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        break;

                    case "FRMCREDITMANAGEADD_CUS":
                        // Ignores the filter and returns a fixed company set: '代理商' companies
                        // whose busikind is not '直营', plus '零售商' companies whose busikind is '直营'.
                        // FRMSALETARGETDETAIL uses the same set when no user id is given.
                        if (!dtWork.GetDataSet("select company_id,company_na from company where (compkind='代理商' and busikind<>'直营') or (compkind='零售商' and busikind='直营')", tFrmName, ref dataSet))
                        {
                            this.SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        break;

                    case "FRMRECEIVABLESREPT":
                        // Reads named parameters from the condition list instead of the WHERE
                        // text. The first date1 with a non-empty value is kept; for the other
                        // fields the last occurrence wins.
                        foreach (SeekConditionParament paramament in conditions.Condlist)
                        {
                            if ((paramament.Fieldname == "date1") && (firstDate == ""))
                            {
                                firstDate = paramament.Value;
                            }
                            if (paramament.Fieldname == "company_id")
                            {
                                // Commas become '|' and single quotes are removed, e.g. "A,B"
                                // becomes "A|B", so a whole list fits in one quoted procedure
                                // argument; the fields below are cleaned the same way.
                                str9 = paramament.Value.Replace(",", "|").Replace("'", "");
                            }
                            if (paramament.Fieldname == "saleareaname")
                            {
                                saleAreaName = paramament.Value.Replace(",", "|").Replace("'", "");
                            }
                            if (paramament.Fieldname == "provice")
                            {
                                provice = paramament.Value.Replace(",", "|").Replace("'", "");
                            }
                            if (paramament.Fieldname == "city")
                            {
                                city = paramament.Value.Replace(",", "|").Replace("'", "");
                            }
                            if (paramament.Fieldname == "saleorganization")
                            {
                                saleOrganization = paramament.Value.Replace(",", "|").Replace("'", "");
                            }
                        }
                        // Calls P_receivalbes with six positional string arguments: date, company
                        // list, sale area list, provice, city and the user id from the first
                        // constant; the order must match the procedure's parameters.
                        str2 = "exec P_receivalbes '" + firstDate.Replace("'", "") + "','" + str9 + "','" + saleAreaName + "','" + provice + "','" + city + "','" + conditions.constant[0].Trim() + "'";
                        if (!dtWork.GetDataSet(str2, tFrmName, ref dataSet))
                        {
                            this.SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        break;

                    case "FRMMARKCORPPRODSTORAGESUM":
                        // Builds its own condition text from the condition list, ignoring
                        // getWhereStr and joining clauses with " and ".
                        str4 = "";
                        foreach (SeekConditionParament paramament2 in conditions.Condlist)
                        {
                            // For ableStock and Producting, the value "*" selects rows where that
                            // column is null.
                            if (((paramament2.Fieldname == "ableStock") || (paramament2.Fieldname == "Producting")) && (paramament2.Value == "*"))
                            {
                                str4 = str4 + (string.IsNullOrEmpty(str4) ? "" : " and ") + paramament2.Fieldname + " is null ";
                            }
                            else if (((paramament2.Fieldname == "ableStock") || (paramament2.Fieldname == "Producting")) && (paramament2.Value == "空"))
                            {
                                // For ableStock and Producting, the value "空" selects rows where
                                // that column equals 0.
                                str4 = str4 + (string.IsNullOrEmpty(str4) ? "" : " and ") + paramament2.Fieldname + " = 0";
                            }
                            else if (!paramament2.Value.Equals("全部") && !string.IsNullOrEmpty(paramament2.Value))
                            {
                                // Any other parameter counts only when its value is neither empty
                                // nor "全部", and checkSqlText is called on it before its text is
                                // used. With the mark "in" the value is wrapped in parentheses as
                                // given, so "a,b" becomes "in (a,b)"; otherwise it passes through
                                // dtWork.addPara, with "空" replaced by an empty string first.
                                paramament2.checkSqlText();
                                str4 = string.Concat(new object[] { str4, string.IsNullOrEmpty(str4) ? "" : " and ", paramament2.Fieldname, " ", paramament2.Mark, " ", paramament2.Mark.ToLower().Equals("in") ? "(" + paramament2.Value + ")" : dtWork.addPara((paramament2.Value == "空") ? "" : paramament2.Value) });
                            }
                        }
                        sql = str4;
                        // Stock rows whose product_id equals a ProductPicture FileName are joined
                        // to that picture; all others get the FileName and Document of the
                        // 'NoPicShow' row, so both groups carry the same picture columns. The
                        // built conditions apply to the combined table abc, and "1=1" stands in
                        // when none were built.
                        sql = "select * from( select * from  V_CompanyStock join ProductPicture on V_CompanyStock.product_id=ProductPicture.FileName union all  select *,Filename=(select top 1 FileName  from ProductPicture where FileName ='NoPicShow'), Document=(select top 1 Document  from ProductPicture where FileName ='NoPicShow')  from V_CompanyStock where (V_CompanyStock.product_id) not in (select FileName from ProductPicture)) as abc where " + ((sql == "") ? "1=1" : sql);
                        if (!dtWork.GetDataSet(sql, tFrmName, ref dataSet))
                        {
                            this.SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        break;

                    case "FRMINVOICEQUERY":
                        str3 = "";
                        // Base query: peigdno documents of kind '发货配货' or '退货验收' for companies
                        // whose compkind is not '区域'. gmethod 0 shows as '系统制单' and any other
                        // value as '手工制单'; opstatus stays '已完成' when it is so, otherwise it
                        // becomes '未进行' when sumoksendqty is 0 and '进行中' otherwise. The left join
                        // to V_BillList matches a bill on either saplno or peigoodlno, so a
                        // document matched by several bills appears once per bill.
                        str3 = "select peigdno.peigoodlno,peigdno.lnokind,(select top 1 stock_name from stock where stock_id=peigdno.stock_id) as stock_name, peigdno.peigooddate,peigdno.cumkind,company.company_na,peigdno.deliverypriority,peigdno.intercondition,peigdno.branch_name, peigdno.saleareaname,peigdno.companygroupname, peigdno.brand_name,peigdno.disckind,peigdno.discnumber,peigdno.accountkind,case when peigdno.sale_id='' then ''  else (select top 1 suser_name from suser where suser_id=peigdno.sale_id and showtree='0') end as sale_name,peigdno.sumpeigoodqty, V_BillList.sumoksendqty,peigdno.solno,peigdno.saplno,peigdno.sopeigdno,case peigdno.gmethod when 0 then '系统制单' else '手工制单' end  as gmethod,case peigdno.peigoodsuser_id when 'SYSTEM' then '系统管理员' when '' then '' else (select top 1 suser_name from suser  where suser_id=peigdno.peigoodsuser_id and showtree='0') end as peigoodsuser_name,peigdno.memo1,case when peigdno.opstatus='已完成' then  peigdno.opstatus else case when peigdno.sumoksendqty=0 then '未进行' else '进行中' end end as opstatus,peigdno.completedate,peigdno.lnostatus, peigdno.deliperson,peigdno.linktel,peigdno.deliaddr,peigdno.mailingdate,peigdno.mailingnumber,peigdno.mailingname,peigdno.company_id, peigdno.peigoodsuser_id,peigdno.stock_id,peigdno.sale_id,peigdno.branch_id,peigdno.saleareaid,peigdno.companygroupid,peigdno.deliveryid, peigdno.interid,peigdno.recid,V_BillList.BankCertificate,V_BillList.BankDate,V_BillList.Amount,V_PeigdPrice.sendPrice,V_PeigdPrice.difPrice from  peigdno join company on peigdno.company_id=company.company_id  left join V_BillList on (V_BillList.RefCertificate = peigdno.saplno or V_BillList.RefCertificate=peigdno.peigoodlno) left join V_PeigdPrice on V_PeigdPrice.peigoodlno = peigdno.peigoodlno  where company.compkind!='区域' and  (peigdno.lnokind='发货配货' or peigdno.lnokind='退货验收') ";
                        if (!string.IsNullOrEmpty(conditions.constant[0].Trim()))
                        {
                            // Same user scope as FRMOUTSTANDINGREPT, qualified with peigdno.
                            // because the joined company table also has a company_id column.
                            str3 = str3 + " and (peigdno.company_id in (select a.company_id from(select company_id from company where compkind='零售商'  and company_h in(select company_no from compright where suser_id='" + conditions.constant[0].Trim() + "' and ifshop=0) union all select  company_id from company where compkind='零售商' and company_id in (select company_id from compright where  suser_id='" + conditions.constant[0].Trim() + "' and ifshop=1)) as a group by a.company_id) or peigdno.company_id in (select a.suser_id from(select suser_id  from company where compkind='零售商' and company_h in(select company_no from compright where suser_id='" + conditions.constant[0].Trim() + "' and ifshop=0)  union all select suser_id from company where compkind='零售商' and company_id in (select company_id from compright where  suser_id='" + conditions.constant[0].Trim() + "' and ifshop=1)) as a group by a.suser_id ))";
                        }
                        // The filter is applied outside the base query, so its field names refer
                        // to the output columns, such as sale_name or opstatus, rather than to the
                        // tables; "1=1" stands in when it is empty.
                        sql = this.getWhereStr(conditions);
                        str3 = "select * from (" + str3 + ") as a  where " + ((sql == "") ? "1=1" : sql);
                        // Adds per-document totals from peigddetail: oriSum =
                        // round(sum(price*oridisc*oksendqty), 2), dispSum =
                        // sum(discprice*oksendqty), otherSum = their rounded difference. One line
                        // with price 100, oridisc 0.9, oksendqty 2 and discprice 80 gives oriSum
                        // 180, dispSum 160 and otherSum 20. The inner join drops documents that
                        // have no peigddetail rows.
                        str3 = "select * from (" + str3 + ") as aa join (SELECT peigoodlno,round(Sum(price*oridisc*oksendqty),2) as oriSum,Sum(discprice*oksendqty) as dispSum ,round(SUM(price*oridisc*oksendqty-discprice*oksendqty),2) as otherSum FROM peigddetail group by peigoodlno) as bb on aa.peigoodlno=bb.peigoodlno";
                        if (!dtWork.GetDataSet(str3, tFrmName, ref dataSet))
                        {
                            this.SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        break;

                    case "FRMDAYSALETARGETRESOLVEMONITOR":
                        // First pass only records whether any YMD or YMD1 parameter exists; the
                        // second pass then reads dates from YMD when one exists, and from YMD1
                        // only otherwise.
                        foreach (SeekConditionParament param3 in conditions.Condlist)
                        {
                            if (param3.Fieldname == "YMD")
                            {
                                num = 1;
                            }
                            if (param3.Fieldname == "YMD1")
                            {
                                num2 = 1;
                            }
                        }
                        foreach (SeekConditionParament paramament3 in conditions.Condlist)
                        {
                            // Within each branch the datesRead "1" test comes before the "0" test
                            // so that one parameter cannot fill both dates: the first YMD sets
                            // firstDate and moves the state to "1", the second sets the end date
                            // and moves it to "2", and further ones are ignored.
                            if (num == 1)
                            {
                                if (paramament3.Fieldname == "YMD")
                                {
                                    if ((datesRead == "1") && (paramament3.Fieldname == "YMD"))
                                    {
                                        str2 = paramament3.Value;
                                        datesRead = "2";
                                        char[] separator = new char[] { ' ' };
                                        // The end date keeps only the text before its first space,
                                        // so a trailing time part is dropped; firstDate is passed
                                        // as read.
                                        str2 = str2.Split(separator)[0];
                                    }
                                    if ((datesRead == "0") && (paramament3.Fieldname == "YMD"))
                                    {
                                        firstDate = paramament3.Value;
                                        datesRead = "1";
                                    }
                                }
                            }
                            else if ((num2 == 1) && (paramament3.Fieldname == "YMD1"))
                            {
                                // Same two-step reading as above, applied to YMD1 only when the
                                // list holds no YMD parameter.
                                if ((datesRead == "1") && (paramament3.Fieldname == "YMD1"))
                                {
                                    str2 = paramament3.Value;
                                    datesRead = "2";
                                    char[] chArray2 = new char[] { ' ' };
                                    str2 = str2.Split(chArray2)[0];
                                }
                                if ((datesRead == "0") && (paramament3.Fieldname == "YMD1"))
                                {
                                    firstDate = paramament3.Value;
                                    datesRead = "1";
                                }
                            }
                            if (paramament3.Fieldname == "companygroupname")
                            {
                                // companygroupname is taken as sent; its quotes are stripped when
                                // the call is built, and "全部" becomes an empty argument below.
                                str9 = paramament3.Value;
                            }
                            if (paramament3.Fieldname == "saleareaname")
                            {
                                saleAreaName = paramament3.Value.Replace(",", "|").Replace("'", "");
                            }
                            if (paramament3.Fieldname == "provice")
                            {
                                provice = paramament3.Value.Replace(",", "|").Replace("'", "");
                            }
                            if (paramament3.Fieldname == "city")
                            {
                                city = paramament3.Value.Replace(",", "|").Replace("'", "");
                            }
                            if (paramament3.Fieldname == "saleorganization")
                            {
                                // Sale organization is cleaned like the other lists and also loses
                                // all spaces, e.g. "A, B" becomes "A|B".
                                saleOrganization = paramament3.Value.Replace(",", "|").Replace("'", "").Replace(" ", "");
                            }
                        }
                        if (str9 == "全部")
                        {
                            str9 = "";
                        }
                        // Nine positional arguments to P_CoMSumQtyReport: start date, end date,
                        // group, area list, provice, city, sale organization, the mode '3' and the
                        // user id. When no second date was read, the end date argument is an empty
                        // string.
                        str2 = "exec P_CoMSumQtyReport '" + firstDate.Replace("'", "") + "','" + str2.Replace("'", "") + "','" + str9.Replace("'", "") + "','" + saleAreaName + "','" + provice + "','" + city + "','" + saleOrganization + "','3','" + conditions.constant[0].Trim() + "'";
                        if (!dtWork.GetDataSet(str2, tFrmName, ref dataSet))
                        {
                            this.SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        break;

                    case "FRMDAYSALETARGETRESOLVEMONITOR_DQ":
                        // Repeats the day-monitor parsing of FRMDAYSALETARGETRESOLVEMONITOR
                        // exactly; only the mode argument of the call differs.
                        foreach (SeekConditionParament param4 in conditions.Condlist)
                        {
                            if (param4.Fieldname == "YMD")
                            {
                                num = 1;
                            }
                            if (param4.Fieldname == "YMD1")
                            {
                                num2 = 1;
                            }
                        }
                        foreach (SeekConditionParament paramament4 in conditions.Condlist)
                        {
                            if (num == 1)
                            {
                                if (paramament4.Fieldname == "YMD")
                                {
                                    if ((datesRead == "1") && (paramament4.Fieldname == "YMD"))
                                    {
                                        str2 = paramament4.Value;
                                        datesRead = "2";
                                        char[] chArray3 = new char[] { ' ' };
                                        str2 = str2.Split(chArray3)[0];
                                    }
                                    if ((datesRead == "0") && (paramament4.Fieldname == "YMD"))
                                    {
                                        firstDate = paramament4.Value;
                                        datesRead = "1";
                                    }
                                }
                            }
                            else if ((num2 == 1) && (paramament4.Fieldname == "YMD1"))
                            {
                                if ((datesRead == "1") && (paramament4.Fieldname == "YMD1"))
                                {
                                    str2 = paramament4.Value;
                                    datesRead = "2";
                                    char[] chArray4 = new char[] { ' ' };
                                    str2 = str2.Split(chArray4)[0];
                                }
                                if ((datesRead == "0") && (paramament4.Fieldname == "YMD1"))
                                {
                                    firstDate = paramament4.Value;
                                    datesRead = "1";
                                }
                            }
                            if (paramament4.Fieldname == "companygroupname")
                            {
                                str9 = paramament4.Value;
                            }
                            if (paramament4.Fieldname == "saleareaname")
                            {
                                saleAreaName = paramament4.Value.Replace(",", "|").Replace("'", "");
                            }
                            if (paramament4.Fieldname == "provice")
                            {
                                provice = paramament4.Value.Replace(",", "|").Replace("'", "");
                            }
                            if (paramament4.Fieldname == "city")
                            {
                                city = paramament4.Value.Replace(",", "|").Replace("'", "");
                            }
                            if (paramament4.Fieldname == "saleorganization")
                            {
                                saleOrganization = paramament4.Value.Replace(",", "|").Replace("'", "").Replace(" ", "");
                            }
                        }
                        if (str9 == "全部")
                        {
                            str9 = "";
                        }
                        // Same call as the base day-monitor branch except that the mode argument
                        // is '1'.
                        str2 = "exec P_CoMSumQtyReport '" + firstDate.Replace("'", "") + "','" + str2.Replace("'", "") + "','" + str9.Replace("'", "") + "','" + saleAreaName + "','" + provice + "','" + city + "','" + saleOrganization + "','1','" + conditions.constant[0].Trim() + "'";
                        if (!dtWork.GetDataSet(str2, tFrmName, ref dataSet))
                        {
                            this.SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        break;

                    case "FRMDAYSALETARGETRESOLVEMONITOR_FQ":
                        // Repeats the same day-monitor parsing once more; only the mode argument
                        // differs.
                        foreach (SeekConditionParament param5 in conditions.Condlist)
                        {
                            if (param5.Fieldname == "YMD")
                            {
                                num = 1;
                            }
                            if (param5.Fieldname == "YMD1")
                            {
                                num2 = 1;
                            }
                        }
                        foreach (SeekConditionParament paramament5 in conditions.Condlist)
                        {
                            if (num == 1)
                            {
                                if (paramament5.Fieldname == "YMD")
                                {
                                    if ((datesRead == "1") && (paramament5.Fieldname == "YMD"))
                                    {
                                        str2 = paramament5.Value;
                                        datesRead = "2";
                                        char[] chArray5 = new char[] { ' ' };
                                        str2 = str2.Split(chArray5)[0];
                                    }
                                    if ((datesRead == "0") && (paramament5.Fieldname == "YMD"))
                                    {
                                        firstDate = paramament5.Value;
                                        datesRead = "1";
                                    }
                                }
                            }
                            else if ((num2 == 1) && (paramament5.Fieldname == "YMD1"))
                            {
                                if ((datesRead == "1") && (paramament5.Fieldname == "YMD1"))
                                {
                                    str2 = paramament5.Value;
                                    datesRead = "2";
                                    char[] chArray6 = new char[] { ' ' };
                                    str2 = str2.Split(chArray6)[0];
                                }
                                if ((datesRead == "0") && (paramament5.Fieldname == "YMD1"))
                                {
                                    firstDate = paramament5.Value;
                                    datesRead = "1";
                                }
                            }
                            if (paramament5.Fieldname == "companygroupname")
                            {
                                str9 = paramament5.Value;
                            }
                            if (paramament5.Fieldname == "saleareaname")
                            {
                                saleAreaName = paramament5.Value.Replace(",", "|").Replace("'", "");
                            }
                            if (paramament5.Fieldname == "provice")
                            {
                                provice = paramament5.Value.Replace(",", "|").Replace("'", "");
                            }
                            if (paramament5.Fieldname == "city")
                            {
                                city = paramament5.Value.Replace(",", "|").Replace("'", "");
                            }
                            if (paramament5.Fieldname == "saleorganization")
                            {
                                saleOrganization = paramament5.Value.Replace(",", "|").Replace("'", "").Replace(" ", "");
                            }
                        }
                        if (str9 == "全部")
                        {
                            str9 = "";
                        }
                        // Same call as the base day-monitor branch except that the mode argument
                        // is '2'.
                        str2 = "exec P_CoMSumQtyReport '" + firstDate.Replace("'", "") + "','" + str2.Replace("'", "") + "','" + str9.Replace("'", "") + "','" + saleAreaName + "','" + provice + "','" + city + "','" + saleOrganization + "','2','" + conditions.constant[0].Trim() + "'";
                        if (!dtWork.GetDataSet(str2, tFrmName, ref dataSet))
                        {
                            this.SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        break;

                    case "FRMMONTHSALETARGETRESOLVE":
                        // Single pass: the last YYY value becomes the period, and the other fields
                        // are cleaned as in the day-monitor branches.
                        foreach (SeekConditionParament paramament6 in conditions.Condlist)
                        {
                            if (paramament6.Fieldname == "YYY")
                            {
                                firstDate = paramament6.Value;
                            }
                            if (paramament6.Fieldname == "companygroupname")
                            {
                                str9 = paramament6.Value;
                            }
                            if (paramament6.Fieldname == "saleareaname")
                            {
                                saleAreaName = paramament6.Value.Replace(",", "|").Replace("'", "");
                            }
                            if (paramament6.Fieldname == "provice")
                            {
                                provice = paramament6.Value.Replace(",", "|").Replace("'", "");
                            }
                            if (paramament6.Fieldname == "city")
                            {
                                city = paramament6.Value.Replace(",", "|").Replace("'", "");
                            }
                            if (paramament6.Fieldname == "saleorganization")
                            {
                                saleOrganization = paramament6.Value.Replace(",", "|").Replace("'", "").Replace(" ", "");
                            }
                        }
                        if (str9 == "全部")
                        {
                            str9 = "";
                        }
                        // P_SaleTargetDetail_sum takes eight positional arguments: period, group,
                        // area list, provice, city, sale organization, the mode '1' and the user
                        // id.
                        str2 = "exec P_SaleTargetDetail_sum '" + firstDate.Replace("'", "") + "','" + str9.Replace("'", "") + "','" + saleAreaName + "','" + provice + "','" + city + "','" + saleOrganization + "','1','" + conditions.constant[0].Trim() + "'";
                        if (!dtWork.GetDataSet(str2, tFrmName, ref dataSet))
                        {
                            this.SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        break;

                    case "FRMMONTHSALETARGETRESOLVE2":
                        // Same as FRMMONTHSALETARGETRESOLVE except that the mode argument passed
                        // below is '2'.
                        foreach (SeekConditionParament paramament7 in conditions.Condlist)
                        {
                            if (paramament7.Fieldname == "YYY")
                            {
                                firstDate = paramament7.Value;
                            }
                            if (paramament7.Fieldname == "companygroupname")
                            {
                                str9 = paramament7.Value;
                            }
                            if (paramament7.Fieldname == "saleareaname")
                            {
                                saleAreaName = paramament7.Value.Replace(",", "|").Replace("'", "");
                            }
                            if (paramament7.Fieldname == "provice")
                            {
                                provice = paramament7.Value.Replace(",", "|").Replace("'", "");
                            }
                            if (paramament7.Fieldname == "city")
                            {
                                city = paramament7.Value.Replace(",", "|").Replace("'", "");
                            }
                            if (paramament7.Fieldname == "saleorganization")
                            {
                                saleOrganization = paramament7.Value.Replace(",", "|").Replace("'", "").Replace(" ", "");
                            }
                        }
                        if (str9 == "全部")
                        {
                            str9 = "";
                        }
                        str2 = "exec P_SaleTargetDetail_sum '" + firstDate.Replace("'", "") + "','" + str9.Replace("'", "") + "','" + saleAreaName + "','" + provice + "','" + city + "','" + saleOrganization + "','2','" + conditions.constant[0].Trim() + "'";
                        if (!dtWork.GetDataSet(str2, tFrmName, ref dataSet))
                        {
                            this.SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        break;

                    case "FRMSTORAGEINSOPEN":
                        sql = this.getWhereStr(conditions);
                        if (string.IsNullOrEmpty(sql))
                        {
                            sql = "1=1";
                        }
                        // Same user-scope clause as FRMOUTSTANDINGREPT, applied to
                        // AccountOpenStorage rows.
                        if (!string.IsNullOrEmpty(conditions.constant[0].Trim()))
                        {
                            sql = sql + " and (company_id in (select a.company_id from(select company_id from company where compkind='零售商'  and company_h in(select company_no from compright where suser_id='" + conditions.constant[0].Trim() + "' and ifshop=0) union all select  company_id from company where compkind='零售商' and company_id in (select company_id from compright where  suser_id='" + conditions.constant[0].Trim() + "' and ifshop=1)) as a group by a.company_id) or company_id in (select a.suser_id from(select suser_id  from company where compkind='零售商' and company_h in(select company_no from compright where suser_id='" + conditions.constant[0].Trim() + "' and ifshop=0)  union all select suser_id from company where compkind='零售商' and company_id in (select company_id from compright where  suser_id='" + conditions.constant[0].Trim() + "' and ifshop=1)) as a group by a.suser_id ))";
                        }
                        // Opening stock rows from AccountOpenStorage, each with its company name
                        // looked up from company.
                        sql = "select recid,syear,company_id,company_name=(select company_na from company where company.company_id=AccountOpenStorage.company_id),stype,brand_id,sqty,sprice from AccountOpenStorage where " + sql + " order by syear,company_id,brand_name";
                        if (!dtWork.GetDataSet(sql, tFrmName, ref dataSet))
                        {
                            this.SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        break;

                    case "FRMVATBILLINAOPEN":
                        sql = this.getWhereStr(conditions);
                        if (string.IsNullOrEmpty(sql))
                        {
                            sql = "1=1";
                        }
                        // Same user-scope clause as FRMOUTSTANDINGREPT.
                        if (!string.IsNullOrEmpty(conditions.constant[0].Trim()))
                        {
                            sql = sql + " and (company_id in (select a.company_id from(select company_id from company where compkind='零售商'  and company_h in(select company_no from compright where suser_id='" + conditions.constant[0].Trim() + "' and ifshop=0) union all select  company_id from company where compkind='零售商' and company_id in (select company_id from compright where  suser_id='" + conditions.constant[0].Trim() + "' and ifshop=1)) as a group by a.company_id) or company_id in (select a.suser_id from(select suser_id  from company where compkind='零售商' and company_h in(select company_no from compright where suser_id='" + conditions.constant[0].Trim() + "' and ifshop=0)  union all select suser_id from company where compkind='零售商' and company_id in (select company_id from compright where  suser_id='" + conditions.constant[0].Trim() + "' and ifshop=1)) as a group by a.suser_id ))";
                        }
                        // Every peigdno document matching the filter is listed; the left join
                        // leaves BankCertificate null when AccountOpenBill has no row with the
                        // same peigoodlno.
                        sql = "select peigdno.company_id,company_name=(select company_na from company where company.company_id=peigdno.company_id),peigdno.peigoodlno,peigdno.completedate ,AccountOpenBill.BankCertificate from peigdno left join AccountOpenBill on  AccountOpenBill.peigoodlno=peigdno.peigoodlno  where " + sql + " order by peigdno.company_id,peigdno.peigoodlno";
                        if (!dtWork.GetDataSet(sql, tFrmName, ref dataSet))
                        {
                            this.SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        break;

                    case "FRMGATHERINGINAOPEN":
                        sql = this.getWhereStr(conditions);
                        if (string.IsNullOrEmpty(sql))
                        {
                            sql = "1=1";
                        }
                        // Same user-scope clause as FRMOUTSTANDINGREPT.
                        if (!string.IsNullOrEmpty(conditions.constant[0].Trim()))
                        {
                            sql = sql + " and (company_id in (select a.company_id from(select company_id from company where compkind='零售商'  and company_h in(select company_no from compright where suser_id='" + conditions.constant[0].Trim() + "' and ifshop=0) union all select  company_id from company where compkind='零售商' and company_id in (select company_id from compright where  suser_id='" + conditions.constant[0].Trim() + "' and ifshop=1)) as a group by a.company_id) or company_id in (select a.suser_id from(select suser_id  from company where compkind='零售商' and company_h in(select company_no from compright where suser_id='" + conditions.constant[0].Trim() + "' and ifshop=0)  union all select suser_id from company where compkind='零售商' and company_id in (select company_id from compright where  suser_id='" + conditions.constant[0].Trim() + "' and ifshop=1)) as a group by a.suser_id ))";
                        }
                        // Opening collection records from AccountOpenGetherRecord, newest
                        // getherDate first within each company.
                        sql = "select company_id,company_name=(select company_na from company where company.company_id=AccountOpenGetherRecord.company_id),getherDate,getherprice,recid  from AccountOpenGetherRecord where " + sql + " order by company_id,getherDate desc ";
                        if (!dtWork.GetDataSet(sql, tFrmName, ref dataSet))
                        {
                            this.SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        break;

                    case "FRMSALETARGETDETAIL1":
                    {
                        // Keeps SaleTargetDetail's modification columns in step with the calendar
                        // month through the log table SaleTargetDetailMLog, of which only the
                        // first row is read. The log is loaded before any change, so the returned
                        // DataSet holds the month stored before this call.
                        sql = "select Month from SaleTargetDetailMLog";
                        if (!dtWork.GetDataSet(sql, tFrmName, ref dataSet))
                        {
                            this.SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        // Only the month number, 1 to 12 without a leading zero, is compared; the
                        // year plays no part. Example: the log holds "12" and the call comes in
                        // January, so "1" differs and the shift runs.
                        int month = DateTime.Now.Month;
                        if (dataSet.Tables[0].Rows.Count > 0)
                        {
                            if (dataSet.Tables[0].Rows[0]["Month"].ToString().Trim() != month.ToString())
                            {
                                // Shifts every row one step: ModifyValue01 takes ModifyValue02,
                                // ModifyValue02 takes ModifyValue03, ModifyValue03 is cleared and
                                // approveState emptied. It runs before the log update, so if it
                                // fails the log keeps the old month and the next call tries the
                                // shift again.
                                sql = "update SaleTargetDetail set ModifyValue01=ModifyValue02,ModifyValue02=ModifyValue03,ModifyValue03=NULL,approveState=''";
                                if (!dtWork.ExecuteSQL(sql))
                                {
                                    this.SetUserSession("ServerUp", "False");
                                    throw CapturingError.throwErrMsg("置换修改数据失败！" + '\n' + dtWork.Errmsg);
                                }
                                // Writes the current month into every log row, so later calls in
                                // the same month skip the shift.
                                sql = "update SaleTargetDetailMLog set Month='" + month + "'";
                                if (!dtWork.ExecuteSQL(sql))
                                {
                                    this.SetUserSession("ServerUp", "False");
                                    throw CapturingError.throwErrMsg("更新清空记录数据失败！" + '\n' + dtWork.Errmsg);
                                }
                            }
                        }
                        else
                        {
                            // An empty log gets the current month inserted without a shift, so the
                            // first shift happens on the first call in a later month.
                            sql = "insert into SaleTargetDetailMLog(Month) values('" + month.ToString() + "')";
                            if (!dtWork.ExecuteSQL(sql))
                            {
                                this.SetUserSession("ServerUp", "False");
                                throw CapturingError.throwErrMsg("插入清空记录数据失败！" + '\n' + dtWork.Errmsg);
                            }
                        }
                        break;
                    }
                    case "FRMSALETARGETDETAIL2":
                    {
                        // Returns every suser_role row, with no filter applied.
                        sql = "select * from suser_role";
                        if (!dtWork.GetDataSet(sql, tFrmName, ref dataSet))
                        {
                            this.SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        break;
                    }
                    case "FRMSALETARGETDETAIL":
                    {
                        // Reads the condition list by position, so at least eight entries must
                        // arrive in this order: [0] year, [1] company list, [2] brand list, [3]
                        // and [4] single values, [5] and [6] comma lists, [7] a final value. The
                        // branch first inserts missing SaleTargetDetail rows for each company and
                        // brand in scope, then returns the result of P_SaleTargetDetail.
                        string insertSql = "";
                        string[] companyIds = null;
                        string[] brandIds = null;
                        string[] strArray3 = null;
                        // The two glasspflood values given to new rows of '代理商' companies whose
                        // busikind is not '直营'.
                        string[] frameKinds = new string[] { "光学架", "太阳架" };
                        // Company scope for row creation: with a user id and no company list, the
                        // companies the user holds through compright ('零售商' or '代理商', via
                        // company_h with ifshop=0 or directly with ifshop=1); with neither, the
                        // fixed set of FRMCREDITMANAGEADD_CUS; with a list, its comma-separated
                        // entries.
                        if (!string.IsNullOrEmpty(conditions.constant[0].Trim()) && (conditions.Condlist[1].Value == ""))
                        {
                            string cmdText = "select company_id from company where (compkind='零售商' or compkind='代理商') and company_h in(select company_no from compright where suser_id='" + conditions.constant[0].Trim() + "' and ifshop=0) union all select  company_id from company where (compkind='零售商' or compkind='代理商') and company_id in (select company_id from compright where  suser_id='" + conditions.constant[0].Trim() + "' and ifshop=1) ";
                            if (!dtWork.GetDataSet(cmdText, tFrmName, ref dataSet))
                            {
                                this.SetUserSession("ServerUp", "False");
                                throw CapturingError.throwErrMsg(dtWork.Errmsg);
                            }
                            if (dataSet.Tables[0].Rows.Count > 0)
                            {
                                List<string> list = new List<string>();
                                foreach (DataRow row in dataSet.Tables[0].Rows)
                                {
                                    // Each id is wrapped in single quotes so it can be pasted
                                    // straight into company_id=... below; an empty result leaves
                                    // companyIds null, which skips row creation.
                                    list.Add("'" + row["company_id"].ToString() + "'");
                                }
                                companyIds = list.ToArray();
                            }
                        }
                        else if (conditions.Condlist[1].Value == "")
                        {
                            if (!dtWork.GetDataSet("select company_id from company where (compkind='代理商' and busikind<>'直营') or (compkind='零售商' and busikind='直营')", tFrmName, ref dataSet))
                            {
                                this.SetUserSession("ServerUp", "False");
                                throw CapturingError.throwErrMsg(dtWork.Errmsg);
                            }
                            if (dataSet.Tables[0].Rows.Count > 0)
                            {
                                List<string> list2 = new List<string>();
                                foreach (DataRow row2 in dataSet.Tables[0].Rows)
                                {
                                    // Quoted the same way as above; no rows leaves companyIds
                                    // null.
                                    list2.Add("'" + row2["company_id"].ToString() + "'");
                                }
                                companyIds = list2.ToArray();
                            }
                        }
                        else
                        {
                            char[] separator = new char[] { ',' };
                            // Entries are split on commas, stripped of quotes, trimmed and
                            // requoted, so "A, B" becomes 'A' and 'B'; an empty entry between two
                            // commas becomes ''.
                            companyIds = Array.ConvertAll(conditions.Condlist[1].Value.Split(separator), s => "'" + s.Replace("'", "").Trim() + "'");
                        }
                        // Brands follow the same pattern: every brand_name in brand when none are
                        // given, otherwise the comma list. These are brand names, and they are
                        // compared with and inserted into SaleTargetDetail.brand_id.
                        if (conditions.Condlist[2].Value == "")
                        {
                            if (!dtWork.GetDataSet("select brand_name from brand ", tFrmName, ref dataSet))
                            {
                                this.SetUserSession("ServerUp", "False");
                                throw CapturingError.throwErrMsg(dtWork.Errmsg);
                            }
                            if (dataSet.Tables[0].Rows.Count > 0)
                            {
                                List<string> list3 = new List<string>();
                                foreach (DataRow row3 in dataSet.Tables[0].Rows)
                                {
                                    list3.Add("'" + row3["brand_name"].ToString() + "'");
                                }
                                brandIds = list3.ToArray();
                            }
                        }
                        else
                        {
                            char[] chArray8 = new char[] { ',' };
                            brandIds = Array.ConvertAll(conditions.Condlist[2].Value.Split(chArray8), s => "'" + s.Replace("'", "").Trim() + "'");
                        }
                        // Runs only when both lists exist. For each company and brand pair, '代理商'
                        // companies whose busikind is not '直营' get one row per frame kind, and
                        // other companies get one row without glasspflood. Each insert is preceded
                        // by an existence check, so 3 companies and 2 brands give 6 company
                        // lookups plus up to 2 checks per pair. Existing rows are never changed.
                        if ((companyIds != null) && (brandIds != null))
                        {
                            for (int i = 0; i < companyIds.Length; i++)
                            {
                                for (int j = 0; j < brandIds.Length; j++)
                                {
                                    // Reloads the shared DataSet, and Rows.Count of Tables[0] is
                                    // read as the answer to this lookup; every query in the loop
                                    // follows this pattern.
                                    if (!dtWork.GetDataSet("select company_id from company where compkind='代理商' and busikind<>'直营' and company_id=" + companyIds[i].ToString(), tFrmName, ref dataSet))
                                    {
                                        this.SetUserSession("ServerUp", "False");
                                        throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                                    }
                                    if (dataSet.Tables[0].Rows.Count != 0)
                                    {
                                        for (int k = 0; k < frameKinds.Length; k++)
                                        {
                                            // The year from Condlist[0] has its quotes doubled
                                            // because it sits inside '...' here and in the INSERT
                                            // below.
                                            if (!dtWork.GetDataSet("select company_id,brand_id,year from  SaleTargetDetail  where company_id=" + companyIds[i].ToString() + " and brand_id = " + brandIds[j].ToString() + " and glasspflood = '" + frameKinds[k].ToString() + "' and year = '" + conditions.Condlist[0].Value.ToString().Replace("'", "''") + "'", tFrmName, ref dataSet))
                                            {
                                                this.SetUserSession("ServerUp", "False");
                                                throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                                            }
                                            if (dataSet.Tables[0].Rows.Count == 0)
                                            {
                                                insertSql = "INSERT INTO SaleTargetDetail (company_id,brand_id,glasspflood,year) VALUES (" + companyIds[i].ToString() + "," + brandIds[j].ToString() + ",'" + frameKinds[k].ToString() + "','" + conditions.Condlist[0].Value.ToString().Replace("'", "''") + "')";
                                                if (!dtWork.ExecuteSQL(insertSql))
                                                {
                                                    this.SetUserSession("ServerUp", "False");
                                                    throw CapturingError.throwErrMsg("删除数据失败！" + '\n' + dtWork.Errmsg);
                                                }
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // For other companies the check ignores glasspflood, so
                                        // any existing row for the company, brand and year
                                        // prevents the insert.
                                        if (!dtWork.GetDataSet("select company_id,brand_id,year from  SaleTargetDetail  where company_id=" + companyIds[i].ToString() + " and brand_id = " + brandIds[j].ToString() + " and year = '" + conditions.Condlist[0].Value.ToString().Replace("'", "''") + "'", tFrmName, ref dataSet))
                                        {
                                            this.SetUserSession("ServerUp", "False");
                                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                                        }
                                        if (dataSet.Tables[0].Rows.Count == 0)
                                        {
                                            insertSql = "INSERT INTO SaleTargetDetail (company_id,brand_id,year) VALUES (" + companyIds[i].ToString() + "," + brandIds[j].ToString() + ",'" + conditions.Condlist[0].Value.ToString().Replace("'", "''") + "')";
                                            if (!dtWork.ExecuteSQL(insertSql))
                                            {
                                                this.SetUserSession("ServerUp", "False");
                                                throw CapturingError.throwErrMsg("删除数据失败！" + '\n' + dtWork.Errmsg);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        // Discards the lookup results before the report call; GetDataSet receives
                        // a null DataSet by ref, and what it fills becomes the method's result.
                        dataSet = null;
                        string str14 = "";
                        string companyList = "";
                        string brandList = "";
                        string str17 = "";
                        string str18 = "";
                        string str19 = "";
                        string str20 = "";
                        // The procedure receives '' when no company list was sent, even if a scope
                        // was looked up above, since that scope only drives row creation. With a
                        // list, the quoted ids are joined with '|' and stripped of quotes: 'A' and
                        // 'B' become 'A|B'.
                        if (conditions.Condlist[1].Value == "")
                        {
                            companyList = "''";
                        }
                        else
                        {
                            companyList = string.Join("|", companyIds);
                            companyList = "'" + companyList.Replace("'", "") + "'";
                        }
                        // Brand list handled the same way: '' when none was sent, otherwise the
                        // names joined with '|' inside one quoted argument.
                        if (conditions.Condlist[2].Value == "")
                        {
                            brandList = "''";
                        }
                        else
                        {
                            brandList = string.Join("|", brandIds);
                            brandList = "'" + brandList.Replace("'", "") + "'";
                        }
                        // [3] and [4] pass '' for an empty value, "全部" or "'全部'"; any other value
                        // is trimmed, stripped of quotes and quoted once.
                        if (((conditions.Condlist[3].Value == "") || (conditions.Condlist[3].Value == "全部")) || (conditions.Condlist[3].Value == "'全部'"))
                        {
                            str17 = "''";
                        }
                        else
                        {
                            str17 = "'" + conditions.Condlist[3].Value.ToString().Trim().Replace("'", "") + "'";
                        }
                        if (((conditions.Condlist[4].Value == "") || (conditions.Condlist[4].Value == "全部")) || (conditions.Condlist[4].Value == "'全部'"))
                        {
                            str18 = "''";
                        }
                        else
                        {
                            str18 = "'" + conditions.Condlist[4].Value.ToString().Trim().Replace("'", "") + "'";
                        }
                        // [5] and [6] are comma lists: spaces are removed, commas become '|' and
                        // quotes are stripped, so "x, y" becomes 'x|y'.
                        if (conditions.Condlist[5].Value == "")
                        {
                            str19 = "''";
                        }
                        else
                        {
                            char[] chArray12 = new char[] { ',' };
                            strArray3 = conditions.Condlist[5].Value.ToString().Trim().Replace(" ", "").Split(chArray12);
                            str19 = string.Join("|", strArray3);
                            str19 = "'" + str19.Replace("'", "") + "'";
                        }
                        if (conditions.Condlist[6].Value == "")
                        {
                            str20 = "''";
                        }
                        else
                        {
                            char[] chArray13 = new char[] { ',' };
                            strArray3 = conditions.Condlist[6].Value.ToString().Trim().Replace(" ", "").Split(chArray13);
                            str20 = string.Join("|", strArray3);
                            str20 = "'" + str20.Replace("'", "") + "'";
                        }
                        // [7] is trimmed and stripped of quotes, and "全部" becomes an empty
                        // argument.
                        string str21 = conditions.Condlist[7].Value.ToString().Trim().Replace("'", "");
                        if (str21 == "全部")
                        {
                            str21 = "";
                        }
                        // The user id fills the fourth argument when present; otherwise str14, an
                        // empty string, goes there. Argument order: company list, brand list,
                        // year, user id, then [3], [4], [5], [6] and [7].
                        if (!string.IsNullOrEmpty(conditions.constant[0].Trim()))
                        {
                            str2 = "exec P_SaleTargetDetail " + companyList + "," + brandList + ",'" + conditions.Condlist[0].Value.ToString().Replace("'", "''") + "','" + conditions.constant[0].Trim() + "'," + str17 + "," + str18 + "," + str19 + "," + str20 + ",'" + str21 + "'";
                        }
                        else
                        {
                            str2 = "exec P_SaleTargetDetail " + companyList + "," + brandList + ",'" + conditions.Condlist[0].Value.ToString().Replace("'", "''") + "','" + str14 + "'," + str17 + "," + str18 + "," + str19 + "," + str20 + ",'" + str21 + "'";
                        }
                        if (!dtWork.GetDataSet(str2, tFrmName, ref dataSet))
                        {
                            this.SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        break;
                    }
                    case "FRMCOMMISSION":
                    {
                        string str22 = "";
                        str22 = this.getWhereStr(conditions);
                        if (string.IsNullOrEmpty(str22))
                        {
                            str22 = "1=1";
                        }
                        // P_commissionC receives the first condition value with quotes removed and
                        // "-01" appended; with an empty condition list the index access throws and
                        // the catch reports it.
                        sql = " exec P_commissionC  '" + conditions.Condlist[0].Value.ToString().Replace("'", "") + "-01'";
                        if (!dtWork.GetDataSet(sql, tFrmName, ref dataSet))
                        {
                            this.SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        break;
                    }
                    default:
                        // An unknown form name is reported as not existing; the throw lies inside
                        // the try, so the catch flags "ServerUp" again and rethrows with the
                        // message trimmed.
                        this.SetUserSession("ServerUp", "False");
                        throw CapturingError.throwErrMsg(tFrmName + "，不存在");
                }
                // Reached only when the branch finished without throwing.
                this.SetUserSession("ServerUp", "True");
                // For FRMSALETARGETDETAIL1 this is the month log as read before any update; for
                // FRMSALETARGETDETAIL it is what the procedure call filled.
                result = dataSet;
            }
            catch (Exception exception)
            {
                // Receives every exception raised inside the try and passes only its trimmed
                // Message to CapturingError.throwErrMsg, so the thrown error carries that text
                // alone.
                this.SetUserSession("ServerUp", "False");
                throw CapturingError.throwErrMsg(exception.Message.Trim());
            }
            return result;
        }
    }
}
