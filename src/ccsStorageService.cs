/*
 * Exposes two session-enabled ASMX web methods that run fixed SQL Server queries, chosen by a
 * form-name string, and return the results as a compressed DataSet. Each call first asks the
 * LoginCheck helper whether the caller's login has lapsed. It then picks a query by the
 * upper-cased, trimmed form name, runs it through the shared dtWork data source, and compresses
 * the filled DataSet with the shared Zip instance. DownLoadFilter20 receives its filter as a
 * compressed SeekCondition whose generated where-clause is applied to document-header queries on
 * corptrade. DownLoadFilter instead takes a plain string array whose first element is a document
 * number for line-item queries. Both record the outcome in the session key "ServerUp", setting
 * "True" only after a query succeeds and "False" on every failure path, and every failure reaches
 * the client as an exception built by CapturingError.throwErrMsg.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Xml.Serialization;
using ZipSerial;
using AccessDataSource;
using CCS2012;
using SendSMS;
using System.Security.Cryptography;
using LoginCheck;
using SoapExceptionHelper;

namespace priteTor
{
    public partial class ccsStorageService : System.Web.Services.WebService
    {
        /// <summary>
        /// Data-access helper opened with the server address, database name, login id and password
        /// held in CCS2012.Pubvar, each trimmed, using the SqlClient connection type. Every query
        /// in this class goes through its GetDataSet method. Its Errmsg text is appended to the
        /// messages thrown when a query fails.
        /// </summary>
        AccessDataSource.AccessDataSource_Win dtWork = new AccessDataSource.AccessDataSource_Win(CCS2012.Pubvar.cServerIp.Trim(), CCS2012.Pubvar.cDbfName.Trim(), CCS2012.Pubvar.cDbfId.Trim(), CCS2012.Pubvar.cDbfPass.Trim(), AccessDataSource.AccessDataSource_Win.conntype.SqlClient);
        /// <summary>
        /// Login helper behind both the expiry check and the session writes; each web method
        /// consults it before touching the database.
        /// </summary>
        LoginCheck.LoginInfoCheck loginchk = new LoginCheck.LoginInfoCheck();
        /// <summary>
        /// Shared compressor. It decompresses the incoming SeekCondition in DownLoadFilter20 and
        /// compresses the DataSet that both methods return, so clients must use the matching
        /// ZipSerial format in both directions.
        /// </summary>
        ZipSerial.Zip _zip = new ZipSerial.Zip();
        /// <summary>
        /// Writes a session value through the login helper. Both methods use it only for the
        /// "ServerUp" key: "True" after a successful query and "False" on each error path, so the
        /// flag reflects the outcome of the most recent call in that session.
        /// </summary>
        private void SetUserSession(string key, string value) { loginchk.set_userSession(key, value); }
        /// <summary>
        /// Returns the helper's verdict unchanged; both callers treat true as an expired login and
        /// refuse the request before any query runs.
        /// </summary>
        private bool checkUserLoginTime(string loginId) { return loginchk.checkUserLoginTime(loginId); }
        /// <summary>
        /// Delegates where-clause building to the SeekCondition itself. An empty or null result
        /// means no client filter, and callers then substitute 1=1 so that appended "and" clauses
        /// stay valid SQL.
        /// </summary>
        private string getWhereStr(CCS2012.SeekCondition _condition) { return _condition.getWhereStr(); }
        #region 通用业务查询
        /// <summary>
        /// 查询出入库及批发单据
        /// 创建日期：2012-12-26
        /// </summary>
        /// <param name="pUserLoginId">用户主键,用于记录到数据库备用</param>
        /// <param name="tFrmName">表名</param>
        /// <param name="tCondition">条件数组</param>
        /// <returns>返回符合客户需求的数据</returns>
        [WebMethod(true)]
        public byte[] DownLoadFilter20(string pUserLoginId, string tFrmName, Byte[] tCondition)
        {
            //检查用户登录是否到期
            if (checkUserLoginTime(pUserLoginId))
            {
                // The expiry check sits outside the try block, so this exception goes straight to
                // the client instead of passing through the catch below; the flag is therefore
                // cleared here explicitly. The message is followed by whatever dtWork.Errmsg
                // currently holds.
                this.SetUserSession("ServerUp", "False");
                throw CapturingError.throwErrMsg("用户登录已过期，请重新登录" + '\n' + this.dtWork.Errmsg.Trim());
            }
            // Everything from here on runs inside one try. Any exception, including those thrown
            // on purpose in the cases below, is caught at the end, the flag is set to False again,
            // and its trimmed message is passed through throwErrMsg a second time.
            try
            {
                // The byte array must decompress to a SeekCondition. A null array, corrupt data or
                // an object of another type makes this line throw, and the catch turns that into
                // an error for the client.
                SeekCondition tConditions = (SeekCondition)this._zip.DeCompress(tCondition);
                // Filled by GetDataSet through a ref argument; it is compressed and returned only
                // if the selected case runs its query without error.
                DataSet dtReturn = new DataSet();
                // Starts empty; each case overwrites it with the client's clause before testing
                // whether a fallback is needed.
                string pWhereString = "";
                // The form name is matched after upper-casing and trimming, so " frmCorpInNo "
                // selects FRMCORPINNO. The original tFrmName, not the normalised one, is still
                // what gets passed to GetDataSet.
                switch (tFrmName.ToUpper().Trim())
                {
                    // FRMCORPINNO and FRMCORPINNOVERFIFY run the same header query restricted to
                    // corptrade rows with trankind 'ZR'. The two cases differ only in the form
                    // name passed along to GetDataSet.
                    case "FRMCORPINNO":
                        pWhereString = this.getWhereStr(tConditions);
                        // The client's clause is applied directly to corptrade, so its conditions
                        // must use corptrade column names rather than the aliases computed in the
                        // select list. When the clause is empty, 1=1 stands in; for example, an
                        // empty condition yields "1=1 and corptrade.trankind='ZR'".
                        if (String.IsNullOrEmpty(pWhereString))
                            pWhereString = "1=1 and corptrade.trankind='ZR'";
                        else
                            pWhereString += " and corptrade.trankind='ZR'";
                        // For each matching document, dates are cut to ten characters of style
                        // 120, which keeps only the year-month-day part. Stock and supplier ids
                        // are replaced by a name through top 1 subqueries. gmethod 0 maps to one
                        // label and any other value to the other. oasuser_id and fauditsuser_id
                        // map to a fixed label when they equal SYSTEM, and otherwise to the first
                        // suser name with showtree '0'. sale_name is always an empty string here,
                        // and the raw id columns follow the display columns.
                        if (!this.dtWork.GetDataSet("select tranlno,convert(varchar(10),trandate,120) as trandate"
                            + ",case corptrade.stock_id when '' then '' when null  then '' else (select top 1 stock_name from stock where stock_id=corptrade.stock_id) end as stock_name"
                            + ",case corptrade.mdcompany_id  when '' then '' when null then '' else (select top 1 supplier_na from supplier where supplier_id=corptrade.mdcompany_id) end as  mdcompany_na"
                            + ",'' as sale_name"
                            + ",tranqty,tranamt,solno"
                            + ",case gmethod when 0 then '系统制单' else '手工制单' end as gmethod"
                            + ", case when corptrade.oasuser_id='SYSTEM' then '系统管理员' else (select top 1 suser_name from suser where suser_id=corptrade.oasuser_id and showtree='0')  end as oasuser_name"
                            + ",memo1,fauditstatus,convert(varchar(10),fauditdate,120) as fauditdate"
                            + ",case when corptrade.fauditsuser_id='SYSTEM'  then '系统管理员' else (select top 1 suser_name from suser where suser_id=corptrade.fauditsuser_id and showtree='0') end as  fauditsuser_name"
                            + ",fauditmemo,deliperson,linktel,deliaddr,convert(varchar(10),mailingdate,120) as mailingdate,mailingnumber,mailingname"
                            + ", trankind,mdcompany_id,stock_id,oasuser_id,fauditsuser_id,sale_id,recid from corptrade where " + pWhereString, tFrmName, ref dtReturn))
                        {
                            // A false return from GetDataSet is the failure signal. The thrown
                            // message carries dtWork.Errmsg, and because it is raised inside the
                            // try, the catch below re-throws it once more.
                            this.SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + this.dtWork.Errmsg.Trim());
                        }
                        break;
                    // Identical to FRMCORPINNO apart from the form name passed to GetDataSet.
                    case "FRMCORPINNOVERFIFY":
                        pWhereString = this.getWhereStr(tConditions);
                        if (String.IsNullOrEmpty(pWhereString))
                            pWhereString = "1=1 and corptrade.trankind='ZR'";
                        else
                            pWhereString += " and corptrade.trankind='ZR'";
                        if (!this.dtWork.GetDataSet("select tranlno,convert(varchar(10),trandate,120) as trandate"
                            + ",case corptrade.stock_id when '' then '' when null  then '' else (select top 1 stock_name from stock where stock_id=corptrade.stock_id) end as stock_name"
                            + ",case corptrade.mdcompany_id  when '' then '' when null then '' else (select top 1 supplier_na from supplier where supplier_id=corptrade.mdcompany_id) end as  mdcompany_na"
                            + ",'' as sale_name"
                            + ",tranqty,tranamt,solno"
                            + ",case gmethod when 0 then '系统制单' else '手工制单' end as gmethod"
                            + ", case when corptrade.oasuser_id='SYSTEM' then '系统管理员' else (select top 1 suser_name from suser where suser_id=corptrade.oasuser_id and showtree='0')  end as oasuser_name"
                            + ",memo1,fauditstatus,convert(varchar(10),fauditdate,120) as fauditdate"
                            + ",case when corptrade.fauditsuser_id='SYSTEM'  then '系统管理员' else (select top 1 suser_name from suser where suser_id=corptrade.fauditsuser_id and showtree='0') end as  fauditsuser_name"
                            + ",fauditmemo,deliperson,linktel,deliaddr,convert(varchar(10),mailingdate,120) as mailingdate,mailingnumber,mailingname"
                            + ", trankind,mdcompany_id,stock_id,oasuser_id,fauditsuser_id,sale_id,recid from corptrade where " + pWhereString, tFrmName, ref dtReturn))
                        {
                            this.SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + this.dtWork.Errmsg.Trim());
                        }
                        break;
                    // FRMCORPOUTNO and FRMCORPOUTNOVERIFY repeat the same header query and
                    // fallback logic, but with trankind '0T' instead of 'ZR'.
                    case "FRMCORPOUTNO":
                        pWhereString = this.getWhereStr(tConditions);
                        if (String.IsNullOrEmpty(pWhereString))
                            pWhereString = "1=1 and corptrade.trankind='0T'";
                        else
                            pWhereString += " and corptrade.trankind='0T'";
                        if (!this.dtWork.GetDataSet("select tranlno,convert(varchar(10),trandate,120) as trandate"
                            + ",case corptrade.stock_id when '' then '' when null  then '' else (select top 1 stock_name from stock where stock_id=corptrade.stock_id) end as stock_name"
                            + ",case corptrade.mdcompany_id  when '' then '' when null then '' else (select top 1 supplier_na from supplier where supplier_id=corptrade.mdcompany_id) end as  mdcompany_na"
                            + ",'' as sale_name"
                            + ",tranqty,tranamt,solno"
                            + ",case gmethod when 0 then '系统制单' else '手工制单' end as gmethod"
                            + ", case when corptrade.oasuser_id='SYSTEM' then '系统管理员' else (select top 1 suser_name from suser where suser_id=corptrade.oasuser_id and showtree='0')  end as oasuser_name"
                            + ",memo1,fauditstatus,convert(varchar(10),fauditdate,120) as fauditdate"
                            + ",case when corptrade.fauditsuser_id='SYSTEM'  then '系统管理员' else (select top 1 suser_name from suser where suser_id=corptrade.fauditsuser_id and showtree='0') end as  fauditsuser_name"
                            + ",fauditmemo,deliperson,linktel,deliaddr,convert(varchar(10),mailingdate,120) as mailingdate,mailingnumber,mailingname"
                            + ", trankind,mdcompany_id,stock_id,oasuser_id,fauditsuser_id,sale_id,recid from corptrade where " + pWhereString, tFrmName, ref dtReturn))
                        {
                            this.SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + this.dtWork.Errmsg.Trim());
                        }
                        break;
                    // Same query as FRMCORPOUTNO; only the form name passed along differs.
                    case "FRMCORPOUTNOVERIFY":
                        pWhereString = this.getWhereStr(tConditions);
                        if (String.IsNullOrEmpty(pWhereString))
                            pWhereString = "1=1 and corptrade.trankind='0T'";
                        else
                            pWhereString += " and corptrade.trankind='0T'";
                        if (!this.dtWork.GetDataSet("select tranlno,convert(varchar(10),trandate,120) as trandate"
                            + ",case corptrade.stock_id when '' then '' when null  then '' else (select top 1 stock_name from stock where stock_id=corptrade.stock_id) end as stock_name"
                            + ",case corptrade.mdcompany_id  when '' then '' when null then '' else (select top 1 supplier_na from supplier where supplier_id=corptrade.mdcompany_id) end as  mdcompany_na"
                            + ",'' as sale_name"
                            + ",tranqty,tranamt,solno"
                            + ",case gmethod when 0 then '系统制单' else '手工制单' end as gmethod"
                            + ", case when corptrade.oasuser_id='SYSTEM' then '系统管理员' else (select top 1 suser_name from suser where suser_id=corptrade.oasuser_id and showtree='0')  end as oasuser_name"
                            + ",memo1,fauditstatus,convert(varchar(10),fauditdate,120) as fauditdate"
                            + ",case when corptrade.fauditsuser_id='SYSTEM'  then '系统管理员' else (select top 1 suser_name from suser where suser_id=corptrade.fauditsuser_id and showtree='0') end as  fauditsuser_name"
                            + ",fauditmemo,deliperson,linktel,deliaddr,convert(varchar(10),mailingdate,120) as mailingdate,mailingnumber,mailingname"
                            + ", trankind,mdcompany_id,stock_id,oasuser_id,fauditsuser_id,sale_id,recid from corptrade where " + pWhereString, tFrmName, ref dtReturn))
                        {
                            this.SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + this.dtWork.Errmsg.Trim());
                        }
                        break;
                    // FRMCORPSDNO and FRMCORPSDNOVERIFY (trankind 'ZF'), and FRMZFBKNO and
                    // FRMZFBKNOVERIFY (trankind '1T'), share one pattern. The document kind is
                    // fixed inside a derived table, and both the client's clause and an optional
                    // user restriction are applied to that derived table's output.
                    case "FRMCORPSDNO":
                        pWhereString = this.getWhereStr(tConditions);
                        // Here 1=1 is the fallback with no kind test appended, because the
                        // trankind restriction lives inside the subquery of the statement below.
                        if (String.IsNullOrEmpty(pWhereString))
                            pWhereString = "1=1 ";
                        // When the first element of the condition's constant collection is not
                        // blank after trimming, it is treated as a user id. Results are then
                        // limited to documents whose mdcompany_id is the company_id of a '零售商'
                        // company that the user reaches through compright, or is the suser_id of a
                        // company reached that way. compright rows with ifshop=0 grant access
                        // through company_no (matched on company_h for company ids), and rows with
                        // ifshop=1 grant access through company_id. Each branch is grouped to drop
                        // duplicates, and single quotes in the id are doubled before being
                        // embedded. If constant is null or empty, this line throws and the catch
                        // reports it.
                        if (!String.IsNullOrEmpty(tConditions.constant[0].Trim()))
                            pWhereString += " and (mdcompany_id in (select a.company_id from"
                                        + "(select company_id from company where compkind='零售商' "
                                        + " and company_h in(select company_no from compright where suser_id='" + tConditions.constant[0].Trim().Replace("'", "''") + "' and ifshop=0)"
                                        + " union all select  company_id from company where compkind='零售商'"
                                        + " and company_id in (select company_id from compright where "
                                        + " suser_id='" + tConditions.constant[0].Trim().Replace("'", "''") + "' and ifshop=1)) as a group by a.company_id) "
                                        + " or  mdcompany_id in (select a.suser_id from(select suser_id from company where"
                                        + " company_no in(select company_no from "
                                        + " compright where suser_id='" + tConditions.constant[0].Trim().Replace("'", "''") + "' and ifshop=0) union all"
                                        + " select suser_id from company where"
                                        + " compkind='零售商' and company_id in (select company_id from compright where"
                                        + " suser_id='" + tConditions.constant[0].Trim().Replace("'", "''") + "'"
                                        + " and ifshop=1)) as a group by a.suser_id ))";

                        // Because the outer where applies to alias a, the client's conditions act
                        // on the derived columns. For example, ifzf is already the text '批发' when
                        // corptrade.ifzf is 0 and '零售' otherwise, and sale_name is a looked-up
                        // name. Here mdcompany_na comes from company rows whose compkind is not
                        // '区域'. sale_id is translated like the other user ids, and disckind,
                        // brand_name, discnumber and accountkind are added to the header columns.
                        if (!this.dtWork.GetDataSet("select * from"
                                + "(select tranlno,convert(varchar(10),trandate,120) as trandate"
                                + ",case corptrade.stock_id when '' then ''"
                                + " when null then '' else (select top 1 stock_name from stock where stock_id=corptrade.stock_id) end as stock_name"
                                + ",disckind,case "
                                + " corptrade.mdcompany_id when '' then '' when null then '' else "
                                + " (select top 1 company_na from company where "
                                + " company_id=corptrade.mdcompany_id and compkind<>'区域') end as mdcompany_na"
                                + ",brand_name,discnumber,accountkind,"
                                + " case when corptrade.sale_id='SYSTEM' then '系统管理员' else (select top 1 suser_name from suser where suser_id=corptrade.sale_id "
                                + " and showtree='0') end as sale_name"
                                + ",tranqty,tranamt,solno"
                                + ",case gmethod when 0 then '系统制单' else '手工制单' end as gmethod"
                                + ", case when corptrade.oasuser_id='SYSTEM' then '系统管理员' else (select top 1 suser_name from suser where suser_id=corptrade.oasuser_id "
                                + " and showtree='0') end as oasuser_name"
                                + ",memo1,fauditstatus,convert(varchar(10),fauditdate,120) as fauditdate,"
                                + " case when corptrade.fauditsuser_id='SYSTEM' then '系统管理员' else (select top 1 suser_name from suser where "
                                + " suser_id=corptrade.fauditsuser_id and showtree='0') end as fauditsuser_name"
                                + ",fauditmemo,deliperson,linktel,deliaddr,"
                                + " convert(varchar(10),mailingdate,120) as mailingdate,mailingnumber,mailingname"
                                + ",case when corptrade.ifzf=0 then '批发' else '零售' end "
                                + " as ifzf,trankind,mdcompany_id,stock_id,oasuser_id,fauditsuser_id,sale_id,recid from corptrade where corptrade.trankind='ZF') "
                                + " as a where " + pWhereString, tFrmName, ref dtReturn))
                        {
                            // Same failure handling as the earlier cases: the flag is cleared, and
                            // the catch below re-throws the message.
                            this.SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + this.dtWork.Errmsg.Trim());
                        }
                        break;
                    // Same query and user restriction as FRMCORPSDNO, including the trankind 'ZF'
                    // filter inside the derived table.
                    case "FRMCORPSDNOVERIFY":
                        pWhereString = this.getWhereStr(tConditions);
                        if (String.IsNullOrEmpty(pWhereString))
                            pWhereString = "1=1 ";
                        if (!String.IsNullOrEmpty(tConditions.constant[0].Trim()))
                            pWhereString += " and (mdcompany_id in (select a.company_id from"
                                        + "(select company_id from company where compkind='零售商' "
                                        + " and company_h in(select company_no from compright where suser_id='" + tConditions.constant[0].Trim().Replace("'", "''") + "' and ifshop=0)"
                                        + " union all select  company_id from company where compkind='零售商'"
                                        + " and company_id in (select company_id from compright where "
                                        + " suser_id='" + tConditions.constant[0].Trim().Replace("'", "''") + "' and ifshop=1)) as a group by a.company_id) "
                                        + " or  mdcompany_id in (select a.suser_id from(select suser_id from company where"
                                        + " company_no in(select company_no from "
                                        + " compright where suser_id='" + tConditions.constant[0].Trim().Replace("'", "''") + "' and ifshop=0) union all"
                                        + " select suser_id from company where"
                                        + " compkind='零售商' and company_id in (select company_id from compright where"
                                        + " suser_id='" + tConditions.constant[0].Trim().Replace("'", "''") + "'"
                                        + " and ifshop=1)) as a group by a.suser_id ))";

                        if (!this.dtWork.GetDataSet("select * from"
                                + "(select tranlno,convert(varchar(10),trandate,120) as trandate"
                                + ",case corptrade.stock_id when '' then ''"
                                + " when null then '' else (select top 1 stock_name from stock where stock_id=corptrade.stock_id) end as stock_name"
                                + ",disckind,case "
                                + " corptrade.mdcompany_id when '' then '' when null then '' else "
                                + " (select top 1 company_na from company where "
                                + " company_id=corptrade.mdcompany_id and compkind<>'区域') end as mdcompany_na"
                                + ",brand_name,discnumber,accountkind,"
                                + " case when corptrade.sale_id='SYSTEM' then '系统管理员' else (select top 1 suser_name from suser where suser_id=corptrade.sale_id "
                                + " and showtree='0') end as sale_name"
                                + ",tranqty,tranamt,solno"
                                + ",case gmethod when 0 then '系统制单' else '手工制单' end as gmethod"
                                + ", case when corptrade.oasuser_id='SYSTEM' then '系统管理员' else (select top 1 suser_name from suser where suser_id=corptrade.oasuser_id "
                                + " and showtree='0') end as oasuser_name"
                                + ",memo1,fauditstatus,convert(varchar(10),fauditdate,120) as fauditdate,"
                                + " case when corptrade.fauditsuser_id='SYSTEM' then '系统管理员' else (select top 1 suser_name from suser where "
                                + " suser_id=corptrade.fauditsuser_id and showtree='0') end as fauditsuser_name"
                                + ",fauditmemo,deliperson,linktel,deliaddr,"
                                + " convert(varchar(10),mailingdate,120) as mailingdate,mailingnumber,mailingname"
                                + ",case when corptrade.ifzf=0 then '批发' else '零售' end "
                                + " as ifzf,trankind,mdcompany_id,stock_id,oasuser_id,fauditsuser_id,sale_id,recid from corptrade where corptrade.trankind='ZF') "
                                + " as a where " + pWhereString, tFrmName, ref dtReturn))
                        {
                            this.SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + this.dtWork.Errmsg.Trim());
                        }
                        break;
                    // FRMZFBKNO repeats the FRMCORPSDNO query, user restriction included, but
                    // fixes trankind '1T' inside the derived table.
                    case "FRMZFBKNO":
                        pWhereString = this.getWhereStr(tConditions);
                        if (String.IsNullOrEmpty(pWhereString))
                            pWhereString = "1=1 ";
                        if (!String.IsNullOrEmpty(tConditions.constant[0].Trim()))
                            pWhereString += " and (mdcompany_id in (select a.company_id from"
                                        + "(select company_id from company where compkind='零售商' "
                                        + " and company_h in(select company_no from compright where suser_id='" + tConditions.constant[0].Trim().Replace("'", "''") + "' and ifshop=0)"
                                        + " union all select  company_id from company where compkind='零售商'"
                                        + " and company_id in (select company_id from compright where "
                                        + " suser_id='" + tConditions.constant[0].Trim().Replace("'", "''") + "' and ifshop=1)) as a group by a.company_id) "
                                        + " or  mdcompany_id in (select a.suser_id from(select suser_id from company where"
                                        + " company_no in(select company_no from "
                                        + " compright where suser_id='" + tConditions.constant[0].Trim().Replace("'", "''") + "' and ifshop=0) union all"
                                        + " select suser_id from company where"
                                        + " compkind='零售商' and company_id in (select company_id from compright where"
                                        + " suser_id='" + tConditions.constant[0].Trim().Replace("'", "''") + "'"
                                        + " and ifshop=1)) as a group by a.suser_id ))";

                        if (!this.dtWork.GetDataSet("select * from"
                                + "(select tranlno,convert(varchar(10),trandate,120) as trandate"
                                + ",case corptrade.stock_id when '' then ''"
                                + " when null then '' else (select top 1 stock_name from stock where stock_id=corptrade.stock_id) end as stock_name"
                                + ",disckind,case "
                                + " corptrade.mdcompany_id when '' then '' when null then '' else "
                                + " (select top 1 company_na from company where "
                                + " company_id=corptrade.mdcompany_id and compkind<>'区域') end as mdcompany_na"
                                + ",brand_name,discnumber,accountkind,"
                                + " case when corptrade.sale_id='SYSTEM' then '系统管理员' else (select top 1 suser_name from suser where suser_id=corptrade.sale_id "
                                + " and showtree='0') end as sale_name"
                                + ",tranqty,tranamt,solno"
                                + ",case gmethod when 0 then '系统制单' else '手工制单' end as gmethod"
                                + ", case when corptrade.oasuser_id='SYSTEM' then '系统管理员' else (select top 1 suser_name from suser where suser_id=corptrade.oasuser_id "
                                + " and showtree='0') end as oasuser_name"
                                + ",memo1,fauditstatus,convert(varchar(10),fauditdate,120) as fauditdate,"
                                + " case when corptrade.fauditsuser_id='SYSTEM' then '系统管理员' else (select top 1 suser_name from suser where "
                                + " suser_id=corptrade.fauditsuser_id and showtree='0') end as fauditsuser_name"
                                + ",fauditmemo,deliperson,linktel,deliaddr,"
                                + " convert(varchar(10),mailingdate,120) as mailingdate,mailingnumber,mailingname"
                                + ",case when corptrade.ifzf=0 then '批发' else '零售' end "
                                + " as ifzf,trankind,mdcompany_id,stock_id,oasuser_id,fauditsuser_id,sale_id,recid from corptrade where corptrade.trankind='1T') "
                                + " as a where " + pWhereString, tFrmName, ref dtReturn))
                        {
                            this.SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + this.dtWork.Errmsg.Trim());
                        }
                        break;
                    // Same as FRMZFBKNO; only the form name passed along differs.
                    case "FRMZFBKNOVERIFY":
                        pWhereString = this.getWhereStr(tConditions);
                        if (String.IsNullOrEmpty(pWhereString))
                            pWhereString = "1=1 ";
                        if (!String.IsNullOrEmpty(tConditions.constant[0].Trim()))
                            pWhereString += " and (mdcompany_id in (select a.company_id from"
                                        + "(select company_id from company where compkind='零售商' "
                                        + " and company_h in(select company_no from compright where suser_id='" + tConditions.constant[0].Trim().Replace("'", "''") + "' and ifshop=0)"
                                        + " union all select  company_id from company where compkind='零售商'"
                                        + " and company_id in (select company_id from compright where "
                                        + " suser_id='" + tConditions.constant[0].Trim().Replace("'", "''") + "' and ifshop=1)) as a group by a.company_id) "
                                        + " or  mdcompany_id in (select a.suser_id from(select suser_id from company where"
                                        + " company_no in(select company_no from "
                                        + " compright where suser_id='" + tConditions.constant[0].Trim().Replace("'", "''") + "' and ifshop=0) union all"
                                        + " select suser_id from company where"
                                        + " compkind='零售商' and company_id in (select company_id from compright where"
                                        + " suser_id='" + tConditions.constant[0].Trim().Replace("'", "''") + "'"
                                        + " and ifshop=1)) as a group by a.suser_id ))";

                        if (!this.dtWork.GetDataSet("select * from"
                                + "(select tranlno,convert(varchar(10),trandate,120) as trandate"
                                + ",case corptrade.stock_id when '' then ''"
                                + " when null then '' else (select top 1 stock_name from stock where stock_id=corptrade.stock_id) end as stock_name"
                                + ",disckind,case "
                                + " corptrade.mdcompany_id when '' then '' when null then '' else "
                                + " (select top 1 company_na from company where "
                                + " company_id=corptrade.mdcompany_id and compkind<>'区域') end as mdcompany_na"
                                + ",brand_name,discnumber,accountkind,"
                                + " case when corptrade.sale_id='SYSTEM' then '系统管理员' else (select top 1 suser_name from suser where suser_id=corptrade.sale_id "
                                + " and showtree='0') end as sale_name"
                                + ",tranqty,tranamt,solno"
                                + ",case gmethod when 0 then '系统制单' else '手工制单' end as gmethod"
                                + ", case when corptrade.oasuser_id='SYSTEM' then '系统管理员' else (select top 1 suser_name from suser where suser_id=corptrade.oasuser_id "
                                + " and showtree='0') end as oasuser_name"
                                + ",memo1,fauditstatus,convert(varchar(10),fauditdate,120) as fauditdate,"
                                + " case when corptrade.fauditsuser_id='SYSTEM' then '系统管理员' else (select top 1 suser_name from suser where "
                                + " suser_id=corptrade.fauditsuser_id and showtree='0') end as fauditsuser_name"
                                + ",fauditmemo,deliperson,linktel,deliaddr,"
                                + " convert(varchar(10),mailingdate,120) as mailingdate,mailingnumber,mailingname"
                                + ",case when corptrade.ifzf=0 then '批发' else '零售' end "
                                + " as ifzf,trankind,mdcompany_id,stock_id,oasuser_id,fauditsuser_id,sale_id,recid from corptrade where corptrade.trankind='1T') "
                                + " as a where " + pWhereString, tFrmName, ref dtReturn))
                        {
                            this.SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + this.dtWork.Errmsg.Trim());
                        }
                        break;
                    // An unknown form name raises a plain Exception, which the catch below wraps
                    // through throwErrMsg; the DataSet is never filled in this case.
                    default:
                        this.SetUserSession("ServerUp", "False");
                        throw new Exception(tFrmName + "::不存在");
                }

                // Reached only after the selected case ran its query successfully.
                this.SetUserSession("ServerUp", "True");
                // The filled DataSet is compressed and returned even when no rows matched; an
                // empty result is not treated as an error.
                return this._zip.Compress(dtReturn);
            }
            catch (Exception e)
            {
                // Every exception from the try ends here, whether thrown on purpose or not. Only
                // the trimmed message is handed to throwErrMsg, so the original exception type is
                // not what the client receives.
                this.SetUserSession("ServerUp", "False");
                throw CapturingError.throwErrMsg(e.Message.Trim());
            }
        }

        /// <summary>
        /// 一般性查询
        /// 创建日期：2012-12-26
        /// </summary>
        /// <param name="pUserLoginId">用户主键,用于记录到数据库备用</param>
        /// <param name="tFrmName">表名</param>
        /// <param name="tFilterArray">条件数组</param>
        /// <returns>返回符合客户需求的数据</returns>
        [WebMethod(true)]
        public byte[] DownLoadFilter(string pUserLoginId, string tFrmName, string[] tFilterArray)
        {
            #region 用户登录是否过期检查
            //检查用户登录是否到期
            if (checkUserLoginTime(pUserLoginId))
            {
                // As in DownLoadFilter20, the login check runs before the try, so this exception
                // is not re-wrapped by the catch below.
                this.SetUserSession("ServerUp", "False");
                throw CapturingError.throwErrMsg("用户登录已过期，请重新登录" + '\n' + this.dtWork.Errmsg.Trim());
            }
            #endregion

            #region 主逻辑运算
            // Any exception inside is caught below and reported with the flag set to False. This
            // includes a null or empty tFilterArray, which fails when index 0 is read.
            try
            {
                // Filled through the ref argument of GetDataSet and returned only on success.
                DataSet dtReturn = new DataSet();

                // Same case-insensitive, trimmed matching as DownLoadFilter20. Only
                // tFilterArray[0] is read, as the document number matched against lno; any further
                // elements are ignored by every case.
                switch (tFrmName.ToUpper().Trim())
                {
                    // Line items for one document. Rows from productsummer and productsummertmp
                    // with the given lno are combined with union all and joined to product for
                    // brand, series, model and colours. They are then grouped, so lines with the
                    // same product, price, disc, itemno, fileno and po merge. Quantity and amount
                    // (tranqty * price * disc per line) are summed, and disc is shown multiplied
                    // by 100. For example, lines of quantity 3 and 2 at price 100 and disc 0.8
                    // give tradeqty 5, trademoney 240 + 160 = 400, and disc 80. recid is always 0
                    // and recnomodel always 'N'.
                    case "FRMCORPINNODETAIL":
                        // The document number is trimmed and its single quotes are doubled before
                        // it is embedded in both halves of the union. Column names come from the
                        // first select, so the second half only needs matching positions.
                        if (!this.dtWork.GetDataSet("select a.product_id,a.brand_name,a.prodseries_name,a.modelm,a.colors,sum(a.tradeqty) as tradeqty,a.price,a.disc*100 as disc, sum(trademoney) as trademoney"
												+ ",a.itemno,a.fileno,a.po,a.recnomodel,0 as recid from (select productsummer.product_id,product.brand_name, product.prodseries_name,product.modelm,product.colors,productsummer.tranqty as tradeqty,productsummer.price,productsummer.disc"
												+ ", productsummer.tranqty * productsummer.price * productsummer.disc as trademoney,productsummer.itemno,productsummer.fileno,productsummer.po, 'N' as recnomodel from productsummer join product on "
												+ "productsummer.product_id=product.product_id where productsummer.lno='" + tFilterArray[0].Trim().Replace("'", "''") + "'"
												+ " union all "
												+ " select productsummertmp.product_id,product.brand_name,product.prodseries_name,product.modelm,product.colors,productsummertmp.tranqty, productsummertmp.price,productsummertmp.disc"
												+ ",productsummertmp.tranqty * productsummertmp.price * productsummertmp.disc as trademoney, productsummertmp.itemno,productsummertmp.fileno,productsummertmp.po"
												+ ",'N' as recnomodel from productsummertmp join product on "
												+ " productsummertmp.product_id=product.product_id where productsummertmp.lno='" + tFilterArray[0].Trim().Replace("'", "''") + "') as a "
												+ " group by a.product_id, a.brand_name,a.prodseries_name,a.modelm,a.colors,a.price,a.disc,a.itemno,a.fileno,a.po,a.recnomodel", tFrmName, ref dtReturn))
                        {
                            // A false return from GetDataSet becomes an error carrying
                            // dtWork.Errmsg, which the catch below passes through throwErrMsg
                            // again.
                            this.SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + this.dtWork.Errmsg.Trim());
                        }
                        break;
                    // FRMCORPOUTDETAIL builds the same grouped line-item query as
                    // FRMCORPINNODETAIL; only the layout of the SQL text differs.
                    case "FRMCORPOUTDETAIL":
                        if (!this.dtWork.GetDataSet("select a.product_id,a.brand_name,a.prodseries_name,a.modelm,a.colors,sum(a.tradeqty) as tradeqty,a.price,a.disc*100 as disc, sum(trademoney) as trademoney,"
												 + "a.itemno,a.fileno,a.po,a.recnomodel,0 as recid from (select productsummer.product_id,product.brand_name, product.prodseries_name as prodseries_name,product.modelm,product.colors"
												 + ",productsummer.tranqty as tradeqty,productsummer.price,productsummer.disc, productsummer.tranqty * productsummer.price * productsummer.disc as trademoney"
												 + ",productsummer.itemno,productsummer.fileno,productsummer.po, 'N' as recnomodel from productsummer join product on productsummer.product_id=product.product_id where productsummer.lno='" + tFilterArray[0].Trim().Replace("'", "''") + "'"
												 + " union all  "
												 + " select productsummertmp.product_id,product.brand_name,product.prodseries_name as prodseries_name,product.modelm,product.colors, productsummertmp.tranqty,productsummertmp.price"
												 + ",productsummertmp.disc,productsummertmp.tranqty * productsummertmp.price * productsummertmp.disc as trademoney, productsummertmp.itemno,productsummertmp.fileno,productsummertmp.po"
												 + ",'N' as recnomodel from productsummertmp join product on "
												 + " productsummertmp.product_id=product.product_id where productsummertmp.lno='" + tFilterArray[0].Trim().Replace("'", "''") + "') as a "
												 + " group by a.product_id, a.brand_name,a.prodseries_name,a.modelm,a.colors,a.price,a.disc,a.itemno,a.fileno,a.po,a.recnomodel", tFrmName, ref dtReturn))
                        {
                            this.SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + this.dtWork.Errmsg.Trim());
                        }
                        break;
                    // FRMCORPSDNODETAIL uses the same grouped line-item query once more, with the
                    // same quote doubling of the document number.
                    case "FRMCORPSDNODETAIL":
                        if (!this.dtWork.GetDataSet("select a.product_id,a.brand_name,a.prodseries_name,a.modelm,a.colors,sum(a.tradeqty) as tradeqty,a.price,a.disc*100 as disc, sum(trademoney) as trademoney,"
                                                 + "a.itemno,a.fileno,a.po,a.recnomodel,0 as recid from (select productsummer.product_id,product.brand_name, product.prodseries_name as prodseries_name,product.modelm,product.colors"
                                                 + ",productsummer.tranqty as tradeqty,productsummer.price,productsummer.disc, productsummer.tranqty * productsummer.price * productsummer.disc as trademoney"
                                                 + ",productsummer.itemno,productsummer.fileno,productsummer.po, 'N' as recnomodel from productsummer join product on productsummer.product_id=product.product_id where productsummer.lno='" + tFilterArray[0].Trim().Replace("'", "''") + "'"
                                                 + " union all  "
                                                 + " select productsummertmp.product_id,product.brand_name,product.prodseries_name as prodseries_name,product.modelm,product.colors, productsummertmp.tranqty as tradeqty,productsummertmp.price"
                                                 + ",productsummertmp.disc,productsummertmp.tranqty * productsummertmp.price * productsummertmp.disc as trademoney,productsummertmp.itemno,productsummertmp.fileno, productsummertmp.po"
                                                 + ",'N' as recnomodel from productsummertmp join product on "
                                                 + "productsummertmp.product_id=product.product_id where  productsummertmp.lno='" + tFilterArray[0].Trim().Replace("'", "''") + "') as a "
                                                 + " group by a.product_id,a.brand_name,a.prodseries_name,a.modelm,a.colors, a.price,a.disc,a.itemno,a.fileno,a.po,a.recnomodel", tFrmName, ref dtReturn))
                        {
                            this.SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + this.dtWork.Errmsg.Trim());
                        }
                        break;
                    // Unlike DownLoadFilter20, the unknown-name error is already built by
                    // throwErrMsg here, and the catch below passes its message through throwErrMsg
                    // once more.
                    default:
                        this.SetUserSession("ServerUp", "False");
                        throw CapturingError.throwErrMsg(tFrmName + "，不存在");
                }

                // Set only after the selected query succeeded; the compressed DataSet may still
                // hold no rows.
                this.SetUserSession("ServerUp", "True");
                return this._zip.Compress(dtReturn);
            }
            catch (Exception e)
            {
                // Same handling as in DownLoadFilter20: the flag is cleared and the trimmed
                // message is re-thrown through throwErrMsg.
                this.SetUserSession("ServerUp", "False");
                throw CapturingError.throwErrMsg(e.Message.Trim());
            }
            #endregion
        }
        #endregion

    }
}
