/*
 * Serves one session-enabled web call that turns a form key and a positional filter array into a
 * SQL query, fills a DataSet from it, and returns that DataSet compressed into bytes. The login
 * check runs first; then single quotes in every filter entry are doubled, and the upper-cased,
 * trimmed tTableName picks one switch case. Each case builds a WHERE fragment in s1 and a full
 * statement in tsql, then loads it through dtWork.GetDataSet under the table name tempTablenName.
 * Header cases read document lists from corptrade, companytrade, pdno, apno, allots or
 * salesMaintion, and detail cases read the lines of one document number. The session key
 * "ServerUp" is set to "True" only after a case has loaded its data and to "False" on every
 * failure path.
 */
using System;
using System.Collections.Concurrent;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Services;
using AccessDataSource;
using ConvertDataTableAndList;
using ZipSerial;
namespace priteTor
{
    public partial class ccsSaleService : System.Web.Services.WebService
    {
        #region LnoDownLoadFilter, byte[], WebMethod
        /// <summary>
        /// 1、功能：UI查询页面数据下载（本函数不含大表
        /// 2、参数：
        /// pUserLoginId：登陆传入的系统登陆单号
        /// tTableName：
        /// tempTablenName：临时表名
        /// tFilterArray：progress传入的数据数组
        /// </summary>
        /// <returns></returns>
        [WebMethod(EnableSession = true)]//webservice
        public byte[] LnoDownLoadFilter(string pUserLoginId, string tTableName, string tempTablenName, string[] tFilterArray)
        {
            // Starts empty and is filled by exactly one GetDataSet call in the chosen case. It is
            // then compressed whole and returned, so the caller gets one table named after
            // tempTablenName, or more if GetDataSet adds them.
            DataSet ds = new DataSet();
            // This check sits before the try block. Its exception therefore reaches the caller
            // directly, with the dtWork.Errmsg text attached, and is not rewrapped by the catch at
            // the bottom. ServerUp is set to "False" before throwing, just as on every other
            // failure path.
            if (checkUserLoginTime(pUserLoginId))
            {
                SetUserSession("ServerUp", "False");
                throw CapturingError.throwErrMsg("用户登录已过期，请重新登录" + '\n' + dtWork.Errmsg.Trim());
            }

            // s1 holds the WHERE fragment and tsql the full statement. Every case that filters by
            // date assigns s1 from scratch rather than appending to it. The method returns after
            // one case, so no fragment carries over between cases.
            string s1;
            string tsql;
            // Used only by the two detail cases that wrap a finished detail query in an outer
            // query joined to DropParaInfo.
            string temstr1;
            // Starts as an empty string. No case reads it before assigning it, except
            // FRMSALESMAINTIONDETAILSTART, which appends it as is.
            s1 = "";
            // da and db hold the parsed start and end days of a user-chosen range. Only the
            // non-INIT, non-VERIFY branches that call DateTime.Parse set them.
            DateTime da;
            DateTime db;
            // A null array skips this loop. Any case that indexes it then throws
            // NullReferenceException inside the try, so the caller sees a rewrapped error. The
            // userdefine lookups for question and repair part never index the array, so they work
            // with null.
            if (tFilterArray != null)
            {
                for (int i = 0; i < tFilterArray.Length; i++)
                {
                    if (tFilterArray[i] != null)
                    {
                        // Rewrites the array entries in place, so every later read in any case
                        // sees the doubled form. For example, an entry of ab'c becomes ab''c.
                        // Values that are then passed through EscapeSqlText go through that second
                        // step on top of this one. Null entries are left null, and a case that
                        // calls Trim on one throws.
                        tFilterArray[i] = tFilterArray[i].Replace("'", "''");
                    }
                }
            }
            // Every exception raised inside this block ends in the catch below. That covers an
            // index past the end of a short tFilterArray, DateTime.Parse or int.Parse on bad text,
            // the explicit database-error throws and the default case. The catch turns each of
            // them into one CapturingError built from the message only.
            try
            {
                //fhrehlp的所有查询结果处理
                switch (tTableName.ToUpper().Trim())
                {


                    #region FrmCorpInNo
                    // Lists corptrade rows of kind ZR. tFilterArray[0] picks the mode. INIT or
                    // VERIFY is compared case-insensitively after trimming. Any other value is
                    // read as a start date, with [1] the end date, [2] the socompany_id, [3] the
                    // stock_id, [4] the audit status and [5] the entry-method label. So the custom
                    // mode needs at least six entries.
                    case "FRMCORPINNO":
                        {
                            if (tFilterArray[0].ToUpper().Trim() == "INIT")//如果是当月
                            {
                                // The window runs from midnight 30 days before now up to, but not
                                // including, midnight tomorrow. Formatting as yyyy-MM-dd drops the
                                // time of day. So a call made at any hour today covers 31 whole
                                // calendar days, today included, and only rows whose audit status
                                // is 审核通过.
                                s1 = " corptrade.trandate>='" + System.DateTime.Now.AddDays(-30).ToString("yyyy-MM-dd") + "' and  corptrade.trandate<'" + System.DateTime.Now.AddDays(1).ToString("yyyy-MM-dd") + "'"
                                 + " and corptrade.fauditstatus='审核通过'  and corptrade.trankind='ZR'";
                            }
                            else if (tFilterArray[0].ToUpper().Trim() == "VERIFY")
                            {
                                // Uses the same 31-day window as INIT but selects rows whose audit
                                // status is 已提交. A screen can therefore show approved documents or
                                // submitted-but-unapproved ones from one call shape.
                                s1 = " corptrade.trandate>='" + System.DateTime.Now.AddDays(-30).ToString("yyyy-MM-dd") + "' and  corptrade.trandate<'" + System.DateTime.Now.AddDays(1).ToString("yyyy-MM-dd") + "'"
                                 + " and corptrade.fauditstatus='已提交'  and corptrade.trankind='ZR'";
                            }
                            else
                            {
                                // DateTime.Parse uses the server's current culture and throws
                                // FormatException on text it cannot read. The exception is caught
                                // at the bottom of the method and returned to the caller as a
                                // CapturingError carrying the parse message.
                                da = System.DateTime.Parse(tFilterArray[0].Trim());
                                db = System.DateTime.Parse(tFilterArray[1].Trim());
                                // The upper bound is the day after db, compared with a strict
                                // less-than, so every row stamped during the end day is included.
                                // For example, choosing the same day as start and end returns that
                                // one day, from its midnight up to the next midnight.
                                s1 = " corptrade.trandate>='" + da.ToString("yyyy-MM-dd") + "' and  corptrade.trandate<'" + db.AddDays(1).ToString("yyyy-MM-dd") + "'" + " and corptrade.trankind='ZR'";

                                // The literal 全部 is the "no restriction" marker for each
                                // positional filter. Any other value, after trimming, becomes an
                                // exact equality test on its column. An empty string is not the
                                // marker, so it filters for an empty column value.
                                if (tFilterArray[2].Trim() != "全部")
                                {

                                    s1 = s1 + " and corptrade.socompany_id='" + EscapeSqlText(tFilterArray[2].Trim()) + "'";
                                }
                                if (tFilterArray[3].Trim() != "全部")
                                {

                                    s1 = s1 + " and corptrade.stock_id='" + EscapeSqlText(tFilterArray[3].Trim()) + "'";
                                }
                                if (tFilterArray[4].Trim() != "全部")
                                {

                                    s1 = s1 + " and corptrade.fauditstatus='" + EscapeSqlText(tFilterArray[4].Trim()) + "'";
                                }
                                // The entry-method filter has only two outcomes. Exactly 系统制单
                                // gives gmethod=0, and any other value that is not 全部 gives
                                // gmethod=1. The select list maps them back the same way, showing
                                // 0 as 系统制单 and anything else as 手工制单.
                                if (tFilterArray[5].Trim() != "全部")
                                {
                                    if (tFilterArray[5].Trim() == "系统制单")
                                    {
                                        s1 = s1 + " and corptrade.gmethod=0";
                                    }
                                    else
                                        s1 = s1 + " and corptrade.gmethod=1";
                                }
                            }
                            // Names are resolved per row by top-1 subqueries against stock,
                            // supplier and suser. A blank id gives a blank name, and an id with no
                            // matching row gives NULL. A user id of SYSTEM shows a fixed
                            // administrator label, and other users are looked up only among rows
                            // with showtree='0'. mdcompany_na and sale_name are constant empty
                            // columns, so this list has the same column names as the other
                            // corptrade header queries. Style 120 cut to 10 characters yields
                            // yyyy-mm-dd text.
                            tsql = "select tranlno,convert(varchar(10),trandate,120) as trandate,"
   + "case corptrade.stock_id when '' then '' when null  then '' else (select top 1 stock_name from stock where stock_id=corptrade.stock_id) end as stock_name,"
   + " case corptrade.socompany_id  when '' then '' when null then '' else (select top 1 supplier_na from supplier where supplier_id=corptrade.socompany_id) end as  socompany_na,"
   + "'' as mdcompany_na,'' as sale_name,tranqty,tranamt,solno,case gmethod when 0 then '系统制单' else '手工制单' end as gmethod, "
   + "case when corptrade.oasuser_id='SYSTEM' then '系统管理员' else (select top 1 suser_name from suser where suser_id=corptrade.oasuser_id and showtree='0')  end as oasuser_name,memo1,fauditstatus,convert(varchar(10),fauditdate,120) as fauditdate,"
   + "case when corptrade.fauditsuser_id='SYSTEM'  then '系统管理员' else (select top 1 suser_name from suser where suser_id=corptrade.fauditsuser_id and showtree='0') end as  fauditsuser_name,fauditmemo,"
   + "deliperson,linktel,deliaddr,convert(varchar(10),mailingdate,120) as mailingdate,mailingnumber,mailingname,"
   + " trankind,socompany_id,mdcompany_id,stock_id,oasuser_id,fauditsuser_id,sale_id,recid from corptrade where "
   + s1;

                            // GetDataSet returns false on failure, and dtWork.Errmsg then holds
                            // the database message. The throw here happens inside the try, so the
                            // catch below catches it and wraps its message again.
                            if (!dtWork.GetDataSet(tsql, tempTablenName, ref ds))
                            {
                                SetUserSession("ServerUp", "False");
                                throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                            }
                            break;
                        }
                    #endregion

                    #region FrmCorpInNoDetail

                    // Returns the lines of one document. tFilterArray[0] is the document number,
                    // matched against lno in both productsummer and productsummertmp. This value
                    // reaches the SQL text after the quote doubling at the top of the method,
                    // without passing through EscapeSqlText.
                    case "FRMCORPINNODETAIL":
                        {
                            // Rows from both line tables are stacked with UNION ALL, then grouped
                            // on every descriptive column, so identical lines merge. For example,
                            // rows with qty 3 and qty 2 at price 100 and disc 0.9 give tradeqty 5
                            // and trademoney 450 (3*100*0.9 + 2*100*0.9), with disc shown as 90.
                            // recid is always 0 and recnomodel always 'N' in this result.
                            tsql = "select a.product_id,a.brand_name,a.prodseries_name,a.modelm,a.colors,"
                               + "sum(a.tradeqty) as tradeqty,a.price,a.disc*100 as disc, "
                                + "sum(trademoney) as trademoney,a.itemno,a.fileno,a.po,a.recnomodel,0 as recid "
                                 + " from (select productsummer.product_id,product.brand_name, product.prodseries_name,product.modelm,product.colors,"
                                    + "productsummer.tranqty as tradeqty,productsummer.price,productsummer.disc, "
                                + " productsummer.tranqty * productsummer.price * productsummer.disc as trademoney,productsummer.itemno,productsummer.fileno,productsummer.po, "
                                + "'N' as recnomodel from productsummer join product on productsummer.product_id=product.product_id where productsummer.lno='"
                                + tFilterArray[0].Trim() + "'"
                                + " union all   select productsummertmp.product_id,product.brand_name,product.prodseries_name,product.modelm, product.colors,"
                                + "productsummertmp.tranqty as tradeqty,productsummertmp.price,productsummertmp.disc, "
                                + "productsummertmp.tranqty * productsummertmp.price * productsummertmp.disc as trademoney,productsummertmp.itemno,productsummertmp.fileno, "
                                + "productsummertmp.po,'N' as recnomodel from productsummertmp join product on productsummertmp.product_id=product.product_id where  productsummertmp.lno='"
                                + tFilterArray[0].Trim() + "') as a group by a.product_id,a.brand_name,a.prodseries_name,a.modelm,a.colors, "
                                + "a.price,a.disc,a.itemno,a.fileno,a.po,a.recnomodel";
                            // If the number matches no line, the query still succeeds and returns
                            // an empty table rather than an error.
                            if (!dtWork.GetDataSet(tsql, tempTablenName, ref ds))
                            {
                                SetUserSession("ServerUp", "False");
                                throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());

                            }
                            break;
                        }
                    #endregion

                    #region FrmCorpOutNo
                    // Same filter layout and window rules as FRMCORPINNO, but for corptrade rows
                    // of kind 0T. Positions [2] to [5] again mean socompany_id, stock_id, audit
                    // status and entry method.
                    case "FRMCORPOUTNO":
                        {
                            if (tFilterArray[0].ToUpper().Trim() == "INIT")//如果是当月
                            {
                                s1 = " corptrade.trandate>='" + System.DateTime.Now.AddDays(-30).ToString("yyyy-MM-dd") + "' and  corptrade.trandate<'" + System.DateTime.Now.AddDays(1).ToString("yyyy-MM-dd") + "'"
                                 + " and corptrade.fauditstatus='审核通过'  and corptrade.trankind='0T'";
                            }
                            else if (tFilterArray[0].ToUpper().Trim() == "VERIFY")
                            {
                                s1 = " corptrade.trandate>='" + System.DateTime.Now.AddDays(-30).ToString("yyyy-MM-dd") + "' and  corptrade.trandate<'" + System.DateTime.Now.AddDays(1).ToString("yyyy-MM-dd") + "'"
                                 + " and corptrade.fauditstatus='已提交'  and corptrade.trankind='0T'";
                            }
                            else
                            {
                                da = System.DateTime.Parse(tFilterArray[0].Trim());
                                db = System.DateTime.Parse(tFilterArray[1].Trim());
                                s1 = " corptrade.trandate>='" + da.ToString("yyyy-MM-dd") + "' and  corptrade.trandate<'" + db.AddDays(1).ToString("yyyy-MM-dd") + "'" + " and corptrade.trankind='0T'";

                                if (tFilterArray[2].Trim() != "全部")
                                {

                                    s1 = s1 + " and corptrade.socompany_id='" + EscapeSqlText(tFilterArray[2].Trim()) + "'";
                                }
                                if (tFilterArray[3].Trim() != "全部")
                                {

                                    s1 = s1 + " and corptrade.stock_id='" + EscapeSqlText(tFilterArray[3].Trim()) + "'";
                                }
                                if (tFilterArray[4].Trim() != "全部")
                                {

                                    s1 = s1 + " and corptrade.fauditstatus='" + EscapeSqlText(tFilterArray[4].Trim()) + "'";
                                }
                                if (tFilterArray[5].Trim() != "全部")
                                {
                                    if (tFilterArray[5].Trim() == "系统制单")
                                    {
                                        s1 = s1 + " and corptrade.gmethod=0";
                                    }
                                    else
                                        s1 = s1 + " and corptrade.gmethod=1";
                                }
                            }
                            // Produces the same column names and order as the ZR list. This lets
                            // one client grid layout serve both screens.
                            tsql = "select tranlno,convert(varchar(10),trandate,120) as trandate,"
   + "case corptrade.stock_id when '' then '' when null  then '' else (select top 1 stock_name from stock where stock_id=corptrade.stock_id) end as stock_name,"
   + " case corptrade.socompany_id  when '' then '' when null then '' else (select top 1 supplier_na from supplier where supplier_id=corptrade.socompany_id) end as socompany_na, "
   + "'' as mdcompany_na,'' as sale_name,tranqty,tranamt,solno,case gmethod when 0 then '系统制单' else '手工制单' end as gmethod,"
   + "case when corptrade.oasuser_id='SYSTEM' then '系统管理员' else (select top 1 suser_name from suser where suser_id=corptrade.oasuser_id and showtree='0') end  as oasuser_name,memo1,fauditstatus,convert(varchar(10),fauditdate,120) as fauditdate,"
   + "case when corptrade.fauditsuser_id='SYSTEM' then '系统管理员'  else (select top 1 suser_name from suser where suser_id=corptrade.fauditsuser_id and showtree='0') end as fauditsuser_name,fauditmemo,"
   + "deliperson,linktel,deliaddr,convert(varchar(10),mailingdate,120) as mailingdate,mailingnumber,mailingname,"
   + "trankind,socompany_id,mdcompany_id,stock_id,oasuser_id,fauditsuser_id,sale_id,recid from corptrade where "
   + s1;
                            // A database failure here follows the same path as every other case:
                            // ServerUp becomes "False" and the error is rethrown through the
                            // catch.
                            if (!dtWork.GetDataSet(tsql, tempTablenName, ref ds))
                            {
                                SetUserSession("ServerUp", "False");
                                throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                            }
                            break;
                        }
                    #endregion

                    #region FrmCorpOutNoDetail

                    // The key lacks the NO that the other detail keys carry. Callers must send
                    // exactly FRMCORPOUTDETAIL, in any letter case, to reach this branch; a name
                    // ending in NODETAIL falls to the default error.
                    case "FRMCORPOUTDETAIL":
                        {
                            // Same line aggregation as the other detail cases. It merges
                            // productsummer and productsummertmp rows for one lno and computes
                            // trademoney as qty times price times disc before grouping.
                            tsql = "select a.product_id,a.brand_name,a.prodseries_name,a.modelm,a.colors,"
                               + "sum(a.tradeqty) as tradeqty,a.price,a.disc*100 as disc, "
                                + "sum(trademoney) as trademoney,a.itemno,a.fileno,a.po,a.recnomodel,0 as recid "
                                 + " from (select productsummer.product_id,product.brand_name, product.prodseries_name as prodseries_name,product.modelm,product.colors,"
                                    + "productsummer.tranqty as tradeqty,productsummer.price,productsummer.disc, "
                                + " productsummer.tranqty * productsummer.price * productsummer.disc as trademoney,productsummer.itemno,productsummer.fileno,productsummer.po, "
                                + "'N' as recnomodel from productsummer join product on productsummer.product_id=product.product_id where productsummer.lno='"
                                + tFilterArray[0].Trim() + "'"
                                + " union all   select productsummertmp.product_id,product.brand_name,product.prodseries_name as prodseries_name,product.modelm, product.colors,"
                                + "productsummertmp.tranqty as tradeqty,productsummertmp.price,productsummertmp.disc, "
                                + "productsummertmp.tranqty * productsummertmp.price * productsummertmp.disc as trademoney,productsummertmp.itemno,productsummertmp.fileno, "
                                + "productsummertmp.po,'N' as recnomodel from productsummertmp join product on productsummertmp.product_id=product.product_id where  productsummertmp.lno='"
                                + tFilterArray[0].Trim() + "') as a group by a.product_id,a.brand_name,a.prodseries_name,a.modelm,a.colors, "
                                + "a.price,a.disc,a.itemno,a.fileno,a.po,a.recnomodel";
                            // An empty result for an unknown document number is returned as a
                            // normal empty table.
                            if (!dtWork.GetDataSet(tsql, tempTablenName, ref ds))
                            {
                                SetUserSession("ServerUp", "False");
                                throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());

                            }
                            break;
                        }
                    #endregion

                    #region FrmCorpSDNo
                    // Lists corptrade rows of kind ZF with ifzf=0. In custom mode the positions
                    // shift because there is no supplier or stock filter: [2] is mdcompany_id, [3]
                    // the audit status and [4] the entry method. So five entries suffice.
                    case "FRMCORPSDNO":
                        {
                            if (tFilterArray[0].ToUpper().Trim() == "INIT")//如果是当月
                            {
                                s1 = " corptrade.trandate>='" + System.DateTime.Now.AddDays(-30).ToString("yyyy-MM-dd") + "' and  corptrade.trandate<'" + System.DateTime.Now.AddDays(1).ToString("yyyy-MM-dd") + "'"
                                 + " and corptrade.fauditstatus='审核通过'  and corptrade.trankind='ZF' and corptrade.ifzf=0";
                            }
                            else if (tFilterArray[0].ToUpper().Trim() == "VERIFY")
                            {
                                s1 = " corptrade.trandate>='" + System.DateTime.Now.AddDays(-30).ToString("yyyy-MM-dd") + "' and  corptrade.trandate<'" + System.DateTime.Now.AddDays(1).ToString("yyyy-MM-dd") + "'"
                                 + " and corptrade.fauditstatus='已提交'  and corptrade.trankind='ZF' and corptrade.ifzf=0";
                            }
                            else
                            {
                                da = System.DateTime.Parse(tFilterArray[0].Trim());
                                db = System.DateTime.Parse(tFilterArray[1].Trim());
                                s1 = " corptrade.trandate>='" + da.ToString("yyyy-MM-dd") + "' and  corptrade.trandate<'" + db.AddDays(1).ToString("yyyy-MM-dd") + "'" + "   and corptrade.trankind='ZF' and corptrade.ifzf=0";

                                if (tFilterArray[2].Trim() != "全部")
                                {

                                    s1 = s1 + " and corptrade.mdcompany_id='" + EscapeSqlText(tFilterArray[2].Trim()) + "'";
                                }
                                if (tFilterArray[3].Trim() != "全部")
                                {

                                    s1 = s1 + " and corptrade.fauditstatus='" + EscapeSqlText(tFilterArray[3].Trim()) + "'";
                                }
                                if (tFilterArray[4].Trim() != "全部")
                                {
                                    if (tFilterArray[4].Trim() == "系统制单")
                                    {
                                        s1 = s1 + " and corptrade.gmethod=0";
                                    }
                                    else
                                        s1 = s1 + " and corptrade.gmethod=1";
                                }
                            }
                            // mdcompany_na comes from company rows whose compkind is 代理商, and
                            // sale_name resolves sale_id the same way as the other user columns.
                            // picknub is a scalar subquery on peigdno matched by solno. If more
                            // than one peigdno row shares that number, SQL Server rejects the
                            // statement, GetDataSet returns false and the database-error path
                            // runs.
                            tsql = "select tranlno,convert(varchar(10),trandate,120) as trandate,"
   + "case corptrade.stock_id when '' then '' when null  then '' else (select top 1 stock_name from stock where stock_id=corptrade.stock_id) end as stock_name,'' as socompany_na,"
   + " case  corptrade.mdcompany_id when '' then '' when null then '' else (select top 1 company_na from company where  company_id=corptrade.mdcompany_id and compkind='代理商') end as mdcompany_na,"
   + "case when corptrade.sale_id='SYSTEM' then '系统管理员' else  (select top 1 suser_name from suser where suser_id=corptrade.sale_id and showtree='0') end as sale_name,"
   + "tranqty,tranamt,solno, case gmethod when 0 then '系统制单' else '手工制单' end as gmethod,"
   + "case when corptrade.oasuser_id='SYSTEM' then '系统管理员' else  (select top 1 suser_name from suser where suser_id=corptrade.oasuser_id and showtree='0') end as oasuser_name,memo1,fauditstatus, convert(varchar(10),fauditdate,120) as fauditdate,"
   + "case when corptrade.fauditsuser_id='SYSTEM' then '系统管理员'  else (select top 1 suser_name from suser where suser_id=corptrade.fauditsuser_id and showtree='0') end as fauditsuser_name,fauditmemo, "
   + "deliperson,linktel,deliaddr,convert(varchar(10),mailingdate,120) as mailingdate,mailingnumber,mailingname,trankind,"
   + "(select picknub from peigdno where peigdno.peigoodlno=corptrade.solno ) as picknub, "
   + "socompany_id,mdcompany_id,stock_id,oasuser_id,fauditsuser_id,sale_id,recid from corptrade where "
   + s1;
                            // A failing statement, including the scalar-subquery case above, is
                            // reported through dtWork.Errmsg and the catch below.
                            if (!dtWork.GetDataSet(tsql, tempTablenName, ref ds))
                            {
                                SetUserSession("ServerUp", "False");
                                throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                            }
                            break;
                        }
                    #endregion

                    #region FrmCorpSDNoDetail

                    // Same aggregated line query as the other detail cases, keyed on
                    // tFilterArray[0] as the document number.
                    case "FRMCORPSDNODETAIL":
                        {
                            tsql = "select a.product_id,a.brand_name,a.prodseries_name,a.modelm,a.colors,"
                               + "sum(a.tradeqty) as tradeqty,a.price,a.disc*100 as disc, "
                                + "sum(trademoney) as trademoney,a.itemno,a.fileno,a.po,a.recnomodel,0 as recid "
                                 + " from (select productsummer.product_id,product.brand_name, product.prodseries_name as prodseries_name,product.modelm,product.colors,"
                                    + "productsummer.tranqty as tradeqty,productsummer.price,productsummer.disc, "
                                + " productsummer.tranqty * productsummer.price * productsummer.disc as trademoney,productsummer.itemno,productsummer.fileno,productsummer.po, "
                                + "'N' as recnomodel from productsummer join product on productsummer.product_id=product.product_id where productsummer.lno='"
                                + tFilterArray[0].Trim() + "'"
                                + " union all   select productsummertmp.product_id,product.brand_name,product.prodseries_name as prodseries_name,product.modelm, product.colors,"
                                + "productsummertmp.tranqty as tradeqty,productsummertmp.price,productsummertmp.disc, "
                                + "productsummertmp.tranqty * productsummertmp.price * productsummertmp.disc as trademoney,productsummertmp.itemno,productsummertmp.fileno, "
                                + "productsummertmp.po,'N' as recnomodel from productsummertmp join product on productsummertmp.product_id=product.product_id where  productsummertmp.lno='"
                                + tFilterArray[0].Trim() + "') as a group by a.product_id,a.brand_name,a.prodseries_name,a.modelm,a.colors, "
                                + "a.price,a.disc,a.itemno,a.fileno,a.po,a.recnomodel";

                            // No rows for the number gives an empty table, not an exception.
                            if (!dtWork.GetDataSet(tsql, tempTablenName, ref ds))
                            {
                                SetUserSession("ServerUp", "False");
                                throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());

                            }
                            break;
                        }
                    #endregion

                    #region FrmCorpZFNo
                    // Same as FRMCORPSDNO except that it requires ifzf=1. Between them, the two
                    // keys split ZF rows by that flag, and a ZF row belongs to exactly one of the
                    // two lists. Filter positions [2] to [4] match FRMCORPSDNO.
                    case "FRMCORPZFNO":
                        {
                            if (tFilterArray[0].ToUpper().Trim() == "INIT")//如果是当月
                            {
                                s1 = " corptrade.trandate>='" + System.DateTime.Now.AddDays(-30).ToString("yyyy-MM-dd") + "' and  corptrade.trandate<'" + System.DateTime.Now.AddDays(1).ToString("yyyy-MM-dd") + "'"
                                 + " and corptrade.fauditstatus='审核通过'  and corptrade.trankind='ZF' and corptrade.ifzf=1";
                            }
                            else if (tFilterArray[0].ToUpper().Trim() == "VERIFY")
                            {
                                s1 = " corptrade.trandate>='" + System.DateTime.Now.AddDays(-30).ToString("yyyy-MM-dd") + "' and  corptrade.trandate<'" + System.DateTime.Now.AddDays(1).ToString("yyyy-MM-dd") + "'"
                                 + " and corptrade.fauditstatus='已提交'  and corptrade.trankind='ZF' and corptrade.ifzf=1";
                            }
                            else
                            {
                                da = System.DateTime.Parse(tFilterArray[0].Trim());
                                db = System.DateTime.Parse(tFilterArray[1].Trim());
                                s1 = " corptrade.trandate>='" + da.ToString("yyyy-MM-dd") + "' and corptrade.trandate<'" + db.AddDays(1).ToString("yyyy-MM-dd") + "'" + " and  corptrade.trankind='ZF' and corptrade.ifzf=1";

                                if (tFilterArray[2].Trim() != "全部")
                                {

                                    s1 = s1 + " and corptrade.mdcompany_id='" + EscapeSqlText(tFilterArray[2].Trim()) + "'";
                                }
                                if (tFilterArray[3].Trim() != "全部")
                                {

                                    s1 = s1 + " and corptrade.fauditstatus='" + EscapeSqlText(tFilterArray[3].Trim()) + "'";
                                }
                                if (tFilterArray[4].Trim() != "全部")
                                {
                                    if (tFilterArray[4].Trim() == "系统制单")
                                    {
                                        s1 = s1 + " and corptrade.gmethod=0";
                                    }
                                    else
                                        s1 = s1 + " and corptrade.gmethod=1";
                                }
                            }
                            // Resolves two company names: socompany_na from 代理商 rows and
                            // mdcompany_na from 零售商 rows, each by top-1 lookup. picknub follows
                            // the same single-row rule as in FRMCORPSDNO.
                            tsql = "select tranlno,convert(varchar(10),trandate,120) as trandate,"
                                + "case corptrade.stock_id when '' then '' when null  then '' else (select top 1 stock_name from stock where stock_id=corptrade.stock_id) end as stock_name,"
                                + " case corptrade.socompany_id when '' then '' when null then '' else (select top 1 company_na from company where  company_id=corptrade.socompany_id and compkind='代理商') end as socompany_na,"
                                + " case corptrade.mdcompany_id when '' then '' when null then '' else (select top 1 company_na from company where  company_id=corptrade.mdcompany_id and compkind='零售商') end as mdcompany_na,"
                                + "case when corptrade.sale_id='SYSTEM' then '系统管理员' else  (select top 1 suser_name from suser where suser_id=corptrade.sale_id and showtree='0') end as sale_name,"
                                + "tranqty,tranamt,solno, case gmethod when 0 then '系统制单' else '手工制单' end as gmethod,"
                                + "case when corptrade.oasuser_id='SYSTEM' then '系统管理员' else  (select top 1 suser_name from suser where suser_id=corptrade.oasuser_id and showtree='0') end as oasuser_name,memo1,fauditstatus, convert(varchar(10),fauditdate,120) as fauditdate,"
                                + "case when corptrade.fauditsuser_id='SYSTEM' then '系统管理员' else (select top 1 suser_name from suser where suser_id=corptrade.fauditsuser_id and showtree='0') end as fauditsuser_name,fauditmemo, "
                                + "deliperson,linktel,deliaddr,convert(varchar(10),mailingdate,120) as mailingdate,mailingnumber,mailingname,trankind,"
                                + "(select picknub from peigdno where peigdno.peigoodlno=corptrade.solno ) as picknub, "
                                + "socompany_id,mdcompany_id,stock_id,oasuser_id,fauditsuser_id,sale_id,recid from corptrade where "
                                + s1;
                            // Loads the list under tempTablenName; a false return leads to the
                            // error path.
                            if (!dtWork.GetDataSet(tsql, tempTablenName, ref ds))
                            {
                                SetUserSession("ServerUp", "False");
                                throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                            }
                            break;
                        }
                    #endregion

                    #region FrmCorpZFNoDetail

                    // Detail lines for one ZF document, built the same way as the other detail
                    // cases.
                    case "FRMCORPZFNODETAIL":
                        {
                            tsql = "select a.product_id,a.brand_name,a.prodseries_name,a.modelm,a.colors,"
                               + "sum(a.tradeqty) as tradeqty,a.price,a.disc*100 as disc, "
                                + "sum(trademoney) as trademoney,a.itemno,a.fileno,a.po,a.recnomodel,0 as recid "
                                 + " from (select productsummer.product_id,product.brand_name, product.prodseries_name as prodseries_name,product.modelm,product.colors,"
                                    + "productsummer.tranqty as tradeqty,productsummer.price,productsummer.disc, "
                                + " productsummer.tranqty * productsummer.price * productsummer.disc as trademoney,productsummer.itemno,productsummer.fileno,productsummer.po, "
                                + "'N' as recnomodel from productsummer join product on productsummer.product_id=product.product_id where productsummer.lno='"
                                + tFilterArray[0].Trim() + "'"
                                + " union all   select productsummertmp.product_id,product.brand_name,product.prodseries_name as prodseries_name,product.modelm, product.colors,"
                                + "productsummertmp.tranqty as tradeqty,productsummertmp.price,productsummertmp.disc, "
                                + "productsummertmp.tranqty * productsummertmp.price * productsummertmp.disc as trademoney,productsummertmp.itemno,productsummertmp.fileno, "
                                + "productsummertmp.po,'N' as recnomodel from productsummertmp join product on productsummertmp.product_id=product.product_id where  productsummertmp.lno='"
                                + tFilterArray[0].Trim() + "') as a group by a.product_id,a.brand_name,a.prodseries_name,a.modelm,a.colors, "
                                + "a.price,a.disc,a.itemno,a.fileno,a.po,a.recnomodel";
                            // The group-by keeps one row per distinct product, price, discount,
                            // item, file, po combination.
                            if (!dtWork.GetDataSet(tsql, tempTablenName, ref ds))
                            {
                                SetUserSession("ServerUp", "False");
                                throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());

                            }
                            break;
                        }
                    #endregion

                    #region FrmZFBKNo
                    // Lists corptrade rows of kind 1T with ifzf=1. Mode and filter positions are
                    // the same as FRMCORPZFNO: [2] mdcompany_id, [3] audit status, [4] entry
                    // method.
                    case "FRMZFBKNO":
                        {
                            if (tFilterArray[0].ToUpper().Trim() == "INIT")//如果是当月
                            {
                                s1 = " corptrade.trandate>='" + System.DateTime.Now.AddDays(-30).ToString("yyyy-MM-dd") + "' and  corptrade.trandate<'" + System.DateTime.Now.AddDays(1).ToString("yyyy-MM-dd") + "'"
                                 + " and corptrade.fauditstatus='审核通过'  and corptrade.trankind='1T' and corptrade.ifzf=1";
                            }
                            else if (tFilterArray[0].ToUpper().Trim() == "VERIFY")
                            {
                                s1 = " corptrade.trandate>='" + System.DateTime.Now.AddDays(-30).ToString("yyyy-MM-dd") + "' and  corptrade.trandate<'" + System.DateTime.Now.AddDays(1).ToString("yyyy-MM-dd") + "'"
                                 + " and corptrade.fauditstatus='已提交'  and corptrade.trankind='1T' and corptrade.ifzf=1";
                            }
                            else
                            {
                                da = System.DateTime.Parse(tFilterArray[0].Trim());
                                db = System.DateTime.Parse(tFilterArray[1].Trim());
                                s1 = " corptrade.trandate>='" + da.ToString("yyyy-MM-dd") + "' and corptrade.trandate<'" + db.AddDays(1).ToString("yyyy-MM-dd") + "'" + " and corptrade.trankind='1T' and corptrade.ifzf=1";

                                if (tFilterArray[2].Trim() != "全部")
                                {

                                    s1 = s1 + " and corptrade.mdcompany_id='" + EscapeSqlText(tFilterArray[2].Trim()) + "'";
                                }
                                if (tFilterArray[3].Trim() != "全部")
                                {

                                    s1 = s1 + " and corptrade.fauditstatus='" + EscapeSqlText(tFilterArray[3].Trim()) + "'";
                                }
                                if (tFilterArray[4].Trim() != "全部")
                                {
                                    if (tFilterArray[4].Trim() == "系统制单")
                                    {
                                        s1 = s1 + " and corptrade.gmethod=0";
                                    }
                                    else
                                        s1 = s1 + " and corptrade.gmethod=1";
                                }
                            }
                            // This is appended after the if/else chain, so it restricts INIT,
                            // VERIFY and custom results alike. A row is kept only when its solno
                            // matches a peigdno number of kind 退货验收 whose opstatus is 已完成. A row
                            // with no such completed receipt is left out even if every other
                            // filter matches.
                            s1 = s1 + " and solno in (select peigoodlno from peigdno where corptrade.solno=peigdno.peigoodlno and lnokind='退货验收' and opstatus='已完成')";
                            // Unlike the ZF lists, this one also returns saplno and omits picknub.
                            // The client must not expect the same column set as FRMCORPZFNO.
                            tsql = "select tranlno,convert(varchar(10),trandate,120) as trandate,"
                                + "case corptrade.stock_id when '' then '' when null  then '' else (select top 1 stock_name from stock where stock_id=corptrade.stock_id) end as stock_name,"
                                + " case corptrade.socompany_id when '' then '' when null then '' else (select top 1 company_na from company where  company_id=corptrade.socompany_id and compkind='代理商') end as socompany_na,"
                                + " case corptrade.mdcompany_id when '' then '' when null then '' else (select top 1 company_na from company where  company_id=corptrade.mdcompany_id and compkind='零售商') end as mdcompany_na,"
                                + "case when corptrade.sale_id='SYSTEM' then '系统管理员' else  (select top 1 suser_name from suser where suser_id=corptrade.sale_id and showtree='0') end as sale_name,"
                                + "tranqty,tranamt,solno, case gmethod when 0 then '系统制单' else '手工制单' end as gmethod,"
                                + "case when corptrade.oasuser_id='SYSTEM' then '系统管理员' else  (select top 1 suser_name from suser where suser_id=corptrade.oasuser_id and showtree='0') end as oasuser_name,memo1,fauditstatus, convert(varchar(10),fauditdate,120) as fauditdate,"
                                + "case when corptrade.fauditsuser_id='SYSTEM' then '系统管理员'  else (select top 1 suser_name from suser where suser_id=corptrade.fauditsuser_id and showtree='0') end as fauditsuser_name,fauditmemo, "
                                + "deliperson,linktel,deliaddr,convert(varchar(10),mailingdate,120) as mailingdate,mailingnumber,mailingname,trankind, "
                                + "socompany_id,mdcompany_id,stock_id,oasuser_id,fauditsuser_id,sale_id,saplno,recid from corptrade where "
                                + s1;
                            if (!dtWork.GetDataSet(tsql, tempTablenName, ref ds))
                            {
                                SetUserSession("ServerUp", "False");
                                throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());

                            }
                            break;
                        }
                    #endregion

                    #region FrmZFBKNoDetail

                    // Detail lines for a 1T ifzf=1 document. tFilterArray[0] again supplies the
                    // document number.
                    case "FRMZFBKNODETAIL":
                        {
                            tsql = "select a.product_id,a.brand_name,a.prodseries_name,a.modelm,a.colors,"
                               + "sum(a.tradeqty) as tradeqty,a.price,a.disc*100 as disc, "
                                + "sum(trademoney) as trademoney,a.itemno,a.fileno,a.po,a.recnomodel,0 as recid "
                                 + " from (select productsummer.product_id,product.brand_name, product.prodseries_name as prodseries_name,product.modelm,product.colors,"
                                    + "productsummer.tranqty as tradeqty,productsummer.price,productsummer.disc, "
                                + " productsummer.tranqty * productsummer.price * productsummer.disc as trademoney,productsummer.itemno,productsummer.fileno,productsummer.po, "
                                + "'N' as recnomodel from productsummer join product on productsummer.product_id=product.product_id where productsummer.lno='"
                                + tFilterArray[0].Trim() + "'"
                                + " union all   select productsummertmp.product_id,product.brand_name,product.prodseries_name as prodseries_name,product.modelm, product.colors,"
                                + "productsummertmp.tranqty as tradeqty,productsummertmp.price,productsummertmp.disc, "
                                + "productsummertmp.tranqty * productsummertmp.price * productsummertmp.disc as trademoney,productsummertmp.itemno,productsummertmp.fileno, "
                                + "productsummertmp.po,'N' as recnomodel from productsummertmp join product on productsummertmp.product_id=product.product_id where  productsummertmp.lno='"
                                + tFilterArray[0].Trim() + "') as a group by a.product_id,a.brand_name,a.prodseries_name,a.modelm,a.colors, "
                                + "a.price,a.disc,a.itemno,a.fileno,a.po,a.recnomodel";
                            // The finished aggregate query is kept here so the next line can nest
                            // it as a derived table.
                            temstr1 = tsql;
                            // A LEFT JOIN keeps every aggregated line even when DropParaInfo has
                            // no row whose Material equals the product_id; that line's
                            // DropParaInfo columns are then NULL. SELECT * appends all
                            // DropParaInfo columns after the line columns. If several DropParaInfo
                            // rows share one Material, the line appears once per such row.
                            tsql = "select * from (" + temstr1 + ") as tmpAA left join DropParaInfo on DropParaInfo.Material=tmpAA.product_id";                                
                            // The wrapped query loads under tempTablenName like the others.
                            if (!dtWork.GetDataSet(tsql, tempTablenName, ref ds))
                            {
                                SetUserSession("ServerUp", "False");
                                throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());

                            }
                            break;
                        }
                    #endregion

                    #region FrmCorpDCNo
                    // Lists corptrade rows of kind 0B. The custom mode has only two extra filters:
                    // [2] is the audit status and [3] the entry method. No company or stock filter
                    // applies here.
                    case "FRMCORPDCNO":
                        {
                            if (tFilterArray[0].ToUpper().Trim() == "INIT")//如果是当月
                            {
                                s1 = " corptrade.trandate>='" + System.DateTime.Now.AddDays(-30).ToString("yyyy-MM-dd") + "' and  corptrade.trandate<'" + System.DateTime.Now.AddDays(1).ToString("yyyy-MM-dd") + "'"
                                 + " and corptrade.fauditstatus='审核通过'  and corptrade.trankind='0B'";
                            }
                            else if (tFilterArray[0].ToUpper().Trim() == "VERIFY")
                            {
                                s1 = " corptrade.trandate>='" + System.DateTime.Now.AddDays(-30).ToString("yyyy-MM-dd") + "' and  corptrade.trandate<'" + System.DateTime.Now.AddDays(1).ToString("yyyy-MM-dd") + "'"
                                 + " and corptrade.fauditstatus='已提交'  and corptrade.trankind='0B'";
                            }
                            else
                            {
                                da = System.DateTime.Parse(tFilterArray[0].Trim());
                                db = System.DateTime.Parse(tFilterArray[1].Trim());
                                s1 = " corptrade.trandate>='" + da.ToString("yyyy-MM-dd") + "' and  corptrade.trandate<'" + db.AddDays(1).ToString("yyyy-MM-dd") + "'" + " and corptrade.trankind='0B'";


                                if (tFilterArray[2].Trim() != "全部")
                                {

                                    s1 = s1 + " and corptrade.fauditstatus='" + EscapeSqlText(tFilterArray[2].Trim()) + "'";
                                }
                                if (tFilterArray[3].Trim() != "全部")
                                {
                                    if (tFilterArray[3].Trim() == "系统制单")
                                    {
                                        s1 = s1 + " and corptrade.gmethod=0";
                                    }
                                    else
                                        s1 = s1 + " and corptrade.gmethod=1";
                                }
                            }
                            // All three company and sales-person name columns are constant empty
                            // strings here. Only the stock name and user names are looked up,
                            // while the column set matches the other corptrade lists.
                            tsql = "select tranlno,convert(varchar(10),trandate,120) as trandate,"
   + "case corptrade.stock_id when '' then '' when null  then '' else (select top 1 stock_name from stock where stock_id=corptrade.stock_id) end as stock_name,"
   + "'' as socompany_na, '' as mdcompany_na,'' as sale_name,tranqty,tranamt,solno,case gmethod when 0 then '系统制单' else '手工制单' end as gmethod,"
   + "case when  corptrade.oasuser_id='SYSTEM' then '系统管理员' else (select top 1 suser_name from suser where suser_id=corptrade.oasuser_id and  showtree='0') end as oasuser_name,memo1,fauditstatus,"
   + "convert(varchar(10),fauditdate,120) as fauditdate,case when  corptrade.fauditsuser_id='SYSTEM' then '系统管理员' else (select top 1 suser_name from suser where suser_id=corptrade.fauditsuser_id and  showtree='0') end as fauditsuser_name,fauditmemo,"
   + "deliperson,linktel,deliaddr,convert(varchar(10),mailingdate,120) as mailingdate, mailingnumber,mailingname,trankind,socompany_id,mdcompany_id,stock_id,oasuser_id,fauditsuser_id,sale_id,recid from corptrade  where " + s1;
                            // Database failure follows the common path to the catch.
                            if (!dtWork.GetDataSet(tsql, tempTablenName, ref ds))
                            {
                                SetUserSession("ServerUp", "False");
                                throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                            }
                            break;
                        }
                    #endregion

                    #region FrmCorpDCNoDetail

                    // Detail lines for one 0B document, using the same union-and-group pattern.
                    case "FRMCORPDCNODETAIL":
                        {
                            tsql = "select a.product_id,a.brand_name,a.prodseries_name,a.modelm,a.colors,"
                               + "sum(a.tradeqty) as tradeqty,a.price,a.disc*100 as disc, "
                                + "sum(trademoney) as trademoney,a.itemno,a.fileno,a.po,a.recnomodel,0 as recid "
                                 + " from (select productsummer.product_id,product.brand_name, product.prodseries_name as prodseries_name,product.modelm,product.colors,"
                                    + "productsummer.tranqty as tradeqty,productsummer.price,productsummer.disc, "
                                + " productsummer.tranqty * productsummer.price * productsummer.disc as trademoney,productsummer.itemno,productsummer.fileno,productsummer.po, "
                                + "'N' as recnomodel from productsummer join product on productsummer.product_id=product.product_id where productsummer.lno='"
                                + tFilterArray[0].Trim() + "'"
                                + " union all   select productsummertmp.product_id,product.brand_name,product.prodseries_name as prodseries_name,product.modelm, product.colors,"
                                + "productsummertmp.tranqty as tradeqty,productsummertmp.price,productsummertmp.disc, "
                                + "productsummertmp.tranqty * productsummertmp.price * productsummertmp.disc as trademoney,productsummertmp.itemno,productsummertmp.fileno, "
                                + "productsummertmp.po,'N' as recnomodel from productsummertmp join product on productsummertmp.product_id=product.product_id where  productsummertmp.lno='"
                                + tFilterArray[0].Trim() + "') as a group by a.product_id,a.brand_name,a.prodseries_name,a.modelm,a.colors, "
                                + "a.price,a.disc,a.itemno,a.fileno,a.po,a.recnomodel";
                            // An unknown document number returns an empty table.
                            if (!dtWork.GetDataSet(tsql, tempTablenName, ref ds))
                            {
                                SetUserSession("ServerUp", "False");
                                throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                            }
                            break;
                        }
                    #endregion

                    #region FrmFacBKNo
                    // Lists corptrade rows of kind 1T with ifzf=0, the counterpart of FRMZFBKNO
                    // for the other flag value. Filter positions are [2] mdcompany_id, [3] audit
                    // status and [4] entry method.
                    case "FRMFACBKNO":
                        {
                            if (tFilterArray[0].ToUpper().Trim() == "INIT")//如果是当月
                            {
                                s1 = " corptrade.trandate>='" + System.DateTime.Now.AddDays(-30).ToString("yyyy-MM-dd") + "' and  corptrade.trandate<'" + System.DateTime.Now.AddDays(1).ToString("yyyy-MM-dd") + "'"
                                 + " and corptrade.fauditstatus='审核通过'  and corptrade.trankind='1T' and corptrade.ifzf=0";
                            }
                            else if (tFilterArray[0].ToUpper().Trim() == "VERIFY")
                            {
                                s1 = " corptrade.trandate>='" + System.DateTime.Now.AddDays(-30).ToString("yyyy-MM-dd") + "' and  corptrade.trandate<'" + System.DateTime.Now.AddDays(1).ToString("yyyy-MM-dd") + "'"
                                 + " and corptrade.fauditstatus='已提交'  and corptrade.trankind='1T' and corptrade.ifzf=0";
                            }
                            else
                            {
                                da = System.DateTime.Parse(tFilterArray[0].Trim());
                                db = System.DateTime.Parse(tFilterArray[1].Trim());
                                s1 = " corptrade.trandate>='" + da.ToString("yyyy-MM-dd") + "' and  corptrade.trandate<'" + db.AddDays(1).ToString("yyyy-MM-dd") + "'" + " and corptrade.trankind='1T' and corptrade.ifzf=0";

                                if (tFilterArray[2].Trim() != "全部")
                                {

                                    s1 = s1 + " and corptrade.mdcompany_id='" + EscapeSqlText(tFilterArray[2].Trim()) + "'";
                                }
                                if (tFilterArray[3].Trim() != "全部")
                                {

                                    s1 = s1 + " and corptrade.fauditstatus='" + EscapeSqlText(tFilterArray[3].Trim()) + "'";
                                }
                                if (tFilterArray[4].Trim() != "全部")
                                {
                                    if (tFilterArray[4].Trim() == "系统制单")
                                    {
                                        s1 = s1 + " and corptrade.gmethod=0";
                                    }
                                    else
                                        s1 = s1 + " and corptrade.gmethod=1";
                                }
                            }
                            // Applied to every mode, like the similar line in FRMZFBKNO. It keeps
                            // only rows tied to a completed 退货验收 receipt, with the column
                            // qualified by table name.
                            s1 = s1 + " and corptrade.solno in (select peigoodlno from peigdno where corptrade.solno=peigdno.peigoodlno and lnokind='退货验收' and opstatus='已完成')";
                            // mdcompany_na is looked up among 代理商 companies and socompany_na is
                            // constant empty. saplno is included, as in the FRMZFBKNO list.
                            tsql = "select tranlno,convert(varchar(10),trandate,120) as trandate,"
                                + "case corptrade.stock_id when '' then '' when null  then '' else (select top 1 stock_name from stock where stock_id=corptrade.stock_id) end as stock_name,"
                                + "'' as socompany_na,case  corptrade.mdcompany_id when '' then '' when null then '' else (select top 1 company_na from company where  company_id=corptrade.mdcompany_id and compkind='代理商') end as mdcompany_na,"
                                + "case when corptrade.sale_id='SYSTEM' then '系统管理员' else (select top 1 suser_name from suser where suser_id=corptrade.sale_id and showtree='0') end as sale_name,"
                                + "tranqty,tranamt,solno,case gmethod when 0 then '系统制单' else '手工制单' end as gmethod,"
                                + "case when corptrade.oasuser_id='SYSTEM' then '系统管理员' else (select top 1 suser_name from suser where suser_id=corptrade.oasuser_id and showtree='0') end as oasuser_name,memo1,fauditstatus,convert(varchar(10),fauditdate,120) as fauditdate,"
                                + "case when corptrade.fauditsuser_id='SYSTEM' then '系统管理员'  else (select top 1 suser_name from suser where suser_id=corptrade.fauditsuser_id and showtree='0') end as fauditsuser_name,fauditmemo,"
                                + "deliperson,linktel,deliaddr,convert(varchar(10),mailingdate,120) as mailingdate,mailingnumber,mailingname,trankind,"
                                + "socompany_id,mdcompany_id,stock_id,oasuser_id,fauditsuser_id,sale_id,saplno,recid from corptrade where "
                                + s1;
                            if (!dtWork.GetDataSet(tsql, tempTablenName, ref ds))
                            {
                                SetUserSession("ServerUp", "False");
                                throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                            }
                            break;
                        }
                    #endregion

                    #region FrmFacBKNoDetail

                    // Detail lines for a 1T ifzf=0 document. The result is later widened with
                    // DropParaInfo columns.
                    case "FRMFACBKNODETAIL":
                        {
                            tsql = "select a.product_id,a.brand_name,a.prodseries_name,a.modelm,a.colors,"
                               + "sum(a.tradeqty) as tradeqty,a.price,a.disc*100 as disc, "
                                + "sum(trademoney) as trademoney,a.itemno,a.fileno,a.po,a.recnomodel,0 as recid "
                                 + " from (select productsummer.product_id,product.brand_name, product.prodseries_name ,product.modelm,product.colors,"
                                    + "productsummer.tranqty as tradeqty,productsummer.price,productsummer.disc, "
                                + " productsummer.tranqty * productsummer.price * productsummer.disc as trademoney,productsummer.itemno,productsummer.fileno,productsummer.po, "
                                + "'N' as recnomodel from productsummer join product on productsummer.product_id=product.product_id where productsummer.lno='"
                                + tFilterArray[0].Trim() + "'"
                                + " union all   select productsummertmp.product_id,product.brand_name,product.prodseries_name ,product.modelm, product.colors,"
                                + "productsummertmp.tranqty as tradeqty,productsummertmp.price,productsummertmp.disc, "
                                + "productsummertmp.tranqty * productsummertmp.price * productsummertmp.disc as trademoney,productsummertmp.itemno,productsummertmp.fileno, "
                                + "productsummertmp.po,'N' as recnomodel from productsummertmp join product on productsummertmp.product_id=product.product_id where  productsummertmp.lno='"
                                + tFilterArray[0].Trim() + "') as a group by a.product_id,a.brand_name,a.prodseries_name,a.modelm,a.colors, "
                                + "a.price,a.disc,a.itemno,a.fileno,a.po,a.recnomodel";
                            // Keeps the plain aggregate text so it can be nested in the outer
                            // select.
                            temstr1 = tsql;
                            // The same LEFT JOIN on Material as in FRMZFBKNODETAIL. Lines with no
                            // parameter row survive with NULL extra columns, and several matches
                            // repeat a line.
                            tsql = "select * from (" + temstr1 + ") as tmpAA left join DropParaInfo on DropParaInfo.Material=tmpAA.product_id";
                                
                            if (!dtWork.GetDataSet(tsql, tempTablenName, ref ds))
                            {
                                SetUserSession("ServerUp", "False");
                                throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());

                            }
                            break;
                        }
                    #endregion

                    #region FrmFacInNo

                    // Lists ZF rows in corptrade. In INIT and VERIFY mode, tFilterArray[1] is a
                    // company id and is required. INIT returns approved rows with ifaffirm=1 and
                    // VERIFY approved rows with ifaffirm=0, both with ifzf=0. The custom mode does
                    // not add the ifzf condition.
                    case "FRMFACINNO":
                        {
                            if (tFilterArray[0].ToUpper().Trim() == "INIT")//如果是当月
                            {
                                // Both INIT and VERIFY require audit status 审核通过 and differ only
                                // in ifaffirm. The window is the same 31 calendar days ending
                                // today.
                                s1 = " corptrade.trandate>='" + System.DateTime.Now.AddDays(-30).ToString("yyyy-MM-dd") + "' and  corptrade.trandate<'" + System.DateTime.Now.AddDays(1).ToString("yyyy-MM-dd") + "'"
                                 + " and corptrade.fauditstatus='审核通过'  and corptrade.trankind='ZF' and corptrade.ifaffirm=1 and ifzf=0 and corptrade.mdcompany_id='" + EscapeSqlText(tFilterArray[1].Trim()) + "' ";
                            }
                            else if (tFilterArray[0].ToUpper().Trim() == "VERIFY")
                            {
                                s1 = " corptrade.trandate>='" + System.DateTime.Now.AddDays(-30).ToString("yyyy-MM-dd") + "' and  corptrade.trandate<'" + System.DateTime.Now.AddDays(1).ToString("yyyy-MM-dd") + "'"
                                 + " and corptrade.fauditstatus='审核通过'  and corptrade.trankind='ZF' and corptrade.ifaffirm=0 and ifzf=0 and corptrade.mdcompany_id='" + EscapeSqlText(tFilterArray[1].Trim()) + "' ";
                            }
                            else
                            {
                                da = System.DateTime.Parse(tFilterArray[0].Trim());
                                db = System.DateTime.Parse(tFilterArray[1].Trim());
                                s1 = " corptrade.trandate>='" + da.ToString("yyyy-MM-dd") + "' and   corptrade.trandate<'" + db.AddDays(1).ToString("yyyy-MM-dd") + "'" + " and  corptrade.trankind='ZF'";

                                if (tFilterArray[2].Trim() != "全部")
                                {

                                    s1 = s1 + " and corptrade.mdcompany_id='" + EscapeSqlText(tFilterArray[2].Trim()) + "'";
                                }
                                if (tFilterArray[3].Trim() != "全部")
                                {

                                    s1 = s1 + " and corptrade.fauditstatus='" + EscapeSqlText(tFilterArray[3].Trim()) + "'";
                                }
                                // This filter has no 全部 case. Exactly 已确认 selects ifaffirm=1, and
                                // any other text, including 全部, selects ifaffirm=0. A custom
                                // search can therefore never return both confirmation states at
                                // once.
                                if (tFilterArray[4].Trim() == "已确认")//确认状态
                                {
                                    s1 = s1 + " and corptrade.ifaffirm=1";
                                }
                                else
                                {
                                    s1 = s1 + " and corptrade.ifaffirm=0";
                                }
                                // Entry method is at position [5] here because position [4] is
                                // taken by the confirmation state.
                                if (tFilterArray[5].Trim() != "全部")
                                {
                                    if (tFilterArray[5].Trim() == "系统制单")
                                    {
                                        s1 = s1 + " and corptrade.gmethod=0";
                                    }
                                    else
                                        s1 = s1 + " and corptrade.gmethod=1";
                                }
                            }

                            // Same column layout as the other ZF lists but without picknub or
                            // saplno. mdcompany_na comes from 代理商 companies.
                            tsql = "select tranlno,convert(varchar(10),trandate,120) as trandate,"
   + "case corptrade.stock_id when '' then '' when null  then '' else (select top 1 stock_name from stock where stock_id=corptrade.stock_id) end as stock_name,"
   + "'' as socompany_na,case  corptrade.mdcompany_id when '' then '' when null then '' else (select top 1 company_na from company where  company_id=corptrade.mdcompany_id and compkind='代理商') end as mdcompany_na,"
   + "case when corptrade.sale_id='SYSTEM' then '系统管理员' else  (select top 1 suser_name from suser where suser_id=corptrade.sale_id and showtree='0') end as sale_name,"
   + "tranqty,tranamt,solno, case gmethod when 0 then '系统制单' else '手工制单' end as gmethod,"
   + "case when corptrade.oasuser_id='SYSTEM' then '系统管理员' else  (select top 1 suser_name from suser where suser_id=corptrade.oasuser_id and showtree='0') end as oasuser_name,memo1,fauditstatus, "
   + "convert(varchar(10),fauditdate,120) as fauditdate,case when corptrade.fauditsuser_id='SYSTEM' then '系统管理员'  else (select top 1 suser_name from suser where suser_id=corptrade.fauditsuser_id and showtree='0') end as fauditsuser_name,fauditmemo, "
   + "deliperson,linktel,deliaddr,convert(varchar(10),mailingdate,120) as mailingdate,mailingnumber,mailingname,trankind, "
   + "socompany_id,mdcompany_id,stock_id,oasuser_id,fauditsuser_id,sale_id,recid from corptrade where "
   + s1;
                            // On success, control leaves the switch and reaches the compression
                            // step.
                            if (!dtWork.GetDataSet(tsql, tempTablenName, ref ds))
                            {
                                SetUserSession("ServerUp", "False");
                                throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                            }
                            break;
                        }
                    #endregion

                    #region FrmAgeInNo
                    // Lists ZF rows for a company given in tFilterArray[1] under INIT. There is no
                    // VERIFY branch, so a value of VERIFY falls into the custom branch.
                    // DateTime.Parse then throws, and the caller gets the parse message.
                    case "FRMAGEINNO":
                        {
                            if (tFilterArray[0].ToUpper().Trim() == "INIT")//如果是当月
                            {
                                // INIT requires 审核通过 and the company id, but adds no ifzf
                                // condition.
                                s1 = " corptrade.trandate>='" + System.DateTime.Now.AddDays(-30).ToString("yyyy-MM-dd") + "' and  corptrade.trandate<'" + System.DateTime.Now.AddDays(1).ToString("yyyy-MM-dd") + "'"
                                 + " and corptrade.fauditstatus='审核通过'  and corptrade.trankind='ZF' and corptrade.mdcompany_id='" + EscapeSqlText(tFilterArray[1].Trim()) + "'";
                            }
                            else
                            {
                                da = System.DateTime.Parse(tFilterArray[0].Trim());
                                db = System.DateTime.Parse(tFilterArray[1].Trim());
                                // The custom mode always adds ifzf=0 and audit status 审核通过. Only
                                // [2] for mdcompany_id and [3] for entry method are optional.
                                s1 = " corptrade.trandate>='" + da.ToString("yyyy-MM-dd") + "' and  corptrade.trandate<'" + db.AddDays(1).ToString("yyyy-MM-dd") + "'" + "  and  corptrade.trankind='ZF' and ifzf=0 and corptrade.fauditstatus='审核通过'";

                                if (tFilterArray[2].Trim() != "全部")
                                {

                                    s1 = s1 + " and corptrade.mdcompany_id='" + EscapeSqlText(tFilterArray[2].Trim()) + "'";
                                }
                                if (tFilterArray[3].Trim() != "全部")
                                {
                                    if (tFilterArray[3].Trim() == "系统制单")
                                    {
                                        s1 = s1 + " and corptrade.gmethod=0";
                                    }
                                    else
                                        s1 = s1 + " and corptrade.gmethod=1";
                                }
                            }
                            // Same columns as the FRMFACINNO list. The two screens differ only in
                            // their WHERE conditions.
                            tsql = "select tranlno,convert(varchar(10),trandate,120) as trandate,"
   + "case corptrade.stock_id when '' then '' when null  then '' else (select top 1 stock_name from stock where stock_id=corptrade.stock_id) end as stock_name,"
   + "'' as socompany_na,case  corptrade.mdcompany_id when '' then '' when null then '' else (select top 1 company_na from company where  company_id=corptrade.mdcompany_id and compkind='代理商') end as mdcompany_na,"
   + "case when corptrade.sale_id='SYSTEM' then '系统管理员' else  (select top 1 suser_name from suser where suser_id=corptrade.sale_id and showtree='0') end as sale_name,"
   + "tranqty,tranamt,solno, case gmethod when 0 then '系统制单' else '手工制单' end as gmethod,"
   + "case when corptrade.oasuser_id='SYSTEM' then '系统管理员' else  (select top 1 suser_name from suser where suser_id=corptrade.oasuser_id and showtree='0') end as oasuser_name,memo1,fauditstatus, "
   + "convert(varchar(10),fauditdate,120) as fauditdate,case when corptrade.fauditsuser_id='SYSTEM' then '系统管理员'  else (select top 1 suser_name from suser where suser_id=corptrade.fauditsuser_id and showtree='0') end as fauditsuser_name,fauditmemo, "
   + "deliperson,linktel,deliaddr,convert(varchar(10),mailingdate,120) as mailingdate,mailingnumber,mailingname,trankind, "
   + "socompany_id,mdcompany_id,stock_id,oasuser_id,fauditsuser_id,sale_id,recid from corptrade where "
   + s1;
                            // Failure goes through the common database-error path.
                            if (!dtWork.GetDataSet(tsql, tempTablenName, ref ds))
                            {
                                SetUserSession("ServerUp", "False");
                                throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());

                            }
                            break;
                        }
                    #endregion

                    #region FrmFacInNoDetail

                    // Detail lines for one ZF document, aggregated across the two line tables.
                    case "FRMFACINNODETAIL":
                        {
                            tsql = "select a.product_id,a.brand_name,a.prodseries_name,a.modelm,a.colors,"
                               + "sum(a.tradeqty) as tradeqty,a.price,a.disc*100 as disc, "
                                + "sum(trademoney) as trademoney,a.itemno,a.fileno,a.po,a.recnomodel,0 as recid "
                                 + " from (select productsummer.product_id,product.brand_name, product.prodseries_name ,product.modelm,product.colors,"
                                    + "productsummer.tranqty as tradeqty,productsummer.price,productsummer.disc, "
                                + " productsummer.tranqty * productsummer.price * productsummer.disc as trademoney,productsummer.itemno,productsummer.fileno,productsummer.po, "
                                + "'N' as recnomodel from productsummer join product on productsummer.product_id=product.product_id where productsummer.lno='"
                                + tFilterArray[0].Trim() + "'"
                                + " union all   select productsummertmp.product_id,product.brand_name,product.prodseries_name ,product.modelm, product.colors,"
                                + "productsummertmp.tranqty as tradeqty,productsummertmp.price,productsummertmp.disc, "
                                + "productsummertmp.tranqty * productsummertmp.price * productsummertmp.disc as trademoney,productsummertmp.itemno,productsummertmp.fileno, "
                                + "productsummertmp.po,'N' as recnomodel from productsummertmp join product on productsummertmp.product_id=product.product_id where  productsummertmp.lno='"
                                + tFilterArray[0].Trim() + "') as a group by a.product_id,a.brand_name,a.prodseries_name,a.modelm,a.colors, "
                                + "a.price,a.disc,a.itemno,a.fileno,a.po,a.recnomodel";
                            // Returns an empty table when the number has no lines.
                            if (!dtWork.GetDataSet(tsql, tempTablenName, ref ds))
                            {
                                SetUserSession("ServerUp", "False");
                                throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());

                            }
                            break;
                        }
                    #endregion

                    #region FrmAgeBackNo

                    // Lists 1T rows. INIT needs the company id in tFilterArray[1]. As in
                    // FRMAGEINNO, there is no VERIFY branch, and the custom branch always adds
                    // ifzf=0 and 审核通过.
                    case "FRMAGEBACKNO":
                        {
                            if (tFilterArray[0].ToUpper().Trim() == "INIT")//如果是当月
                            {
                                s1 = " corptrade.trandate>='" + System.DateTime.Now.AddDays(-30).ToString("yyyy-MM-dd") + "' and  corptrade.trandate<'" + System.DateTime.Now.AddDays(1).ToString("yyyy-MM-dd") + "'"
                                 + " and corptrade.fauditstatus='审核通过'  and corptrade.trankind='1T' and corptrade.mdcompany_id='" + EscapeSqlText(tFilterArray[1].Trim()) + "'";
                            }
                            else
                            {
                                da = System.DateTime.Parse(tFilterArray[0].Trim());
                                db = System.DateTime.Parse(tFilterArray[1].Trim());
                                // Positions [2] for mdcompany_id and [3] for entry method are the
                                // only optional custom filters.
                                s1 = " corptrade.trandate>='" + da.ToString("yyyy-MM-dd") + "' and  corptrade.trandate<'" + db.AddDays(1).ToString("yyyy-MM-dd") + "'" + "  and  corptrade.trankind='1T' and ifzf=0 and corptrade.fauditstatus='审核通过'";

                                if (tFilterArray[2].Trim() != "全部")
                                {

                                    s1 = s1 + " and corptrade.mdcompany_id='" + EscapeSqlText(tFilterArray[2].Trim()) + "'";
                                }
                                if (tFilterArray[3].Trim() != "全部")
                                {
                                    if (tFilterArray[3].Trim() == "系统制单")
                                    {
                                        s1 = s1 + " and corptrade.gmethod=0";
                                    }
                                    else
                                        s1 = s1 + " and corptrade.gmethod=1";
                                }
                            }
                            // Same column set as the FRMAGEINNO list.
                            tsql = "select tranlno,convert(varchar(10),trandate,120) as trandate,"
   + "case corptrade.stock_id when '' then '' when null  then '' else (select top 1 stock_name from stock where stock_id=corptrade.stock_id) end as stock_name,"
   + "'' as socompany_na,case  corptrade.mdcompany_id when '' then '' when null then '' else (select top 1 company_na from company where  company_id=corptrade.mdcompany_id and compkind='代理商') end as mdcompany_na,"
   + "case when corptrade.sale_id='SYSTEM' then '系统管理员' else  (select top 1 suser_name from suser where suser_id=corptrade.sale_id and showtree='0') end as sale_name,"
   + "tranqty,tranamt,solno, case gmethod when 0 then '系统制单' else '手工制单' end as gmethod,"
   + "case when corptrade.oasuser_id='SYSTEM' then '系统管理员' else  (select top 1 suser_name from suser where suser_id=corptrade.oasuser_id and showtree='0') end as oasuser_name,memo1,fauditstatus, "
   + "convert(varchar(10),fauditdate,120) as fauditdate,case when corptrade.fauditsuser_id='SYSTEM' then '系统管理员'  else (select top 1 suser_name from suser where suser_id=corptrade.fauditsuser_id and showtree='0') end as fauditsuser_name,fauditmemo, "
   + "deliperson,linktel,deliaddr,convert(varchar(10),mailingdate,120) as mailingdate,mailingnumber,mailingname,trankind, "
   + "socompany_id,mdcompany_id,stock_id,oasuser_id,fauditsuser_id,sale_id,recid from corptrade where "
   + s1;
                            // A false return raises the usual database error.
                            if (!dtWork.GetDataSet(tsql, tempTablenName, ref ds))
                            {
                                SetUserSession("ServerUp", "False");
                                throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());

                            }
                            break;
                        }
                    #endregion

                    #region FrmFacSDNo

                    // Reads companytrade rather than corptrade, kind 1F. INIT and VERIFY require
                    // the socompany_id in [1]. INIT adds no audit-status condition, while VERIFY
                    // asks for 已提交. The custom mode reads up to index [7], so it needs at least
                    // eight entries.
                    case "FRMFACSDNO":
                        {
                            if (tFilterArray[0].ToUpper().Trim() == "INIT")//如果是当月
                            {
                                s1 = " companytrade.trandate>='" + System.DateTime.Now.AddDays(-30).ToString("yyyy-MM-dd") + "' and  companytrade.trandate<'" + System.DateTime.Now.AddDays(1).ToString("yyyy-MM-dd") + "'" +
                                  "  and companytrade.trankind='1F' and companytrade.socompany_id='" + EscapeSqlText(tFilterArray[1].Trim()) + "'";
                            }
                            else if (tFilterArray[0].ToUpper().Trim() == "VERIFY")
                            {
                                s1 = " companytrade.trandate >='" + System.DateTime.Now.AddDays(-30).ToString("yyyy-MM-dd") + "' and  companytrade.trandate<'" + System.DateTime.Now.AddDays(1).ToString("yyyy-MM-dd") + "'" +
                                  " and companytrade.fauditstatus='已提交'  and companytrade.trankind='1F' and companytrade.socompany_id='" + EscapeSqlText(tFilterArray[1].Trim()) + "'";
                            }
                            else
                            {
                                da = System.DateTime.Parse(tFilterArray[0].Trim());
                                db = System.DateTime.Parse(tFilterArray[1].Trim());
                                // Same exclusive next-day upper bound as the corptrade lists, so
                                // the whole end day is included.
                                s1 = " companytrade.trandate>='" + da.ToString("yyyy-MM-dd") + "' and   companytrade.trandate<'" + db.AddDays(1).ToString("yyyy-MM-dd") + "'" + " and companytrade.trankind='1F'";

                                if (tFilterArray[2].Trim() != "全部")
                                {

                                    s1 = s1 + " and companytrade.socompany_id='" + EscapeSqlText(tFilterArray[2].Trim()) + "'";
                                }
                                // The retailer filter picks one level and stops. A specific
                                // retailer in [5] wins. Otherwise the parent id in [4] is used.
                                // Otherwise the grandparent id in [3] is used. Lower-priority
                                // positions are ignored once a more specific one is set.
                                if (tFilterArray[5].Trim() != "全部")
                                {

                                    s1 = s1 + " and companytrade.mdcompany_id='" + EscapeSqlText(tFilterArray[5].Trim()) + "'";
                                }
                                else
                                {
                                    if (tFilterArray[4].Trim() != "全部")
                                    {
                                        // The value is parsed as an integer and compared with
                                        // company_h of retailer rows (compkind 零售商). For example,
                                        // with [5] = 全部 and [4] = 12, the filter keeps trades
                                        // whose mdcompany_id is a retailer with company_h 12.
                                        // Non-numeric text makes int.Parse throw, and the catch
                                        // reports it.
                                        s1 = s1 + " and companytrade.mdcompany_id in (select company_id from company where compkind='零售商' and  company_h=" + int.Parse(tFilterArray[4].Trim()) + ')';
                                    }
                                    else
                                    {
                                        if (tFilterArray[3].Trim() != "全部")
                                        {
                                            // Climbs two levels. It first finds company_no of
                                            // region rows (compkind 区域) whose company_h equals the
                                            // parsed [3], then keeps trades whose retailer's
                                            // company_h is one of those regions. Non-numeric text
                                            // throws in int.Parse.
                                            s1 = s1 + " and companytrade.mdcompany_id in (select company_id from company where compkind='零售商' and  company_h in (select company_no from company where compkind='区域' and company_h=" + int.Parse(tFilterArray[3].Trim()) + "))";
                                        }
                                    }
                                }
                                // Audit status sits at [6] and entry method at [7] because
                                // positions [3] to [5] hold the retailer hierarchy.
                                if (tFilterArray[6].Trim() != "全部")
                                {

                                    s1 = s1 + " and companytrade.fauditstatus='" + EscapeSqlText(tFilterArray[6].Trim()) + "'";
                                }
                                if (tFilterArray[7].Trim() != "全部")
                                {
                                    if (tFilterArray[7].Trim() == "系统制单")
                                    {
                                        s1 = s1 + " and companytrade.gmethod=0";
                                    }
                                    else
                                        s1 = s1 + " and companytrade.gmethod=1";
                                }
                            }
                            // socompany_na is constant empty and mdcompany_na is looked up among
                            // 零售商 companies. Unlike the corptrade lists, this select has no solno
                            // column.
                            tsql = "select tranlno,convert(varchar(10),trandate,120) as trandate,"
   + "case companytrade.stock_id when '' then '' when null  then '' else (select top 1 stock_name from stock where stock_id=companytrade.stock_id) end as stock_name,"
   + "'' as socompany_na,case  companytrade.mdcompany_id when '' then '' when null then '' else (select top 1 company_na from company where  company_id=companytrade.mdcompany_id and compkind='零售商') end as mdcompany_na,"
   + "case when companytrade.sale_id='SYSTEM' then '系统管理员' else  (select top 1 suser_name from suser where suser_id=companytrade.sale_id and showtree='0') end as sale_name,"
   + "tranqty,tranamt, case gmethod when 0 then '系统制单' else '手工制单' end as gmethod,"
   + "case when companytrade.oasuser_id='SYSTEM' then '系统管理员' else  (select top 1 suser_name from suser where suser_id=companytrade.oasuser_id and showtree='0') end as oasuser_name,memo1,fauditstatus, "
   + "convert(varchar(10),fauditdate,120) as fauditdate,case when companytrade.fauditsuser_id='SYSTEM' then '系统管理员'  else (select top 1 suser_name from suser where suser_id=companytrade.fauditsuser_id and showtree='0') end as fauditsuser_name,fauditmemo, "
   + "deliperson,linktel,deliaddr,convert(varchar(10),mailingdate,120) as mailingdate,mailingnumber,mailingname,trankind, "
   + "socompany_id,mdcompany_id,stock_id,oasuser_id,fauditsuser_id,sale_id,recid from companytrade where "
   + s1;
                            // A database failure raises the common error.
                            if (!dtWork.GetDataSet(tsql, tempTablenName, ref ds))
                            {
                                SetUserSession("ServerUp", "False");
                                throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                            }
                            break;
                        }
                    #endregion

                    #region FrmFacSDNoDetail

                    // Detail lines for a 1F document, aggregated from the same two line tables as
                    // the corptrade details.
                    case "FRMFACSDNODETAIL":
                        {
                            tsql = "select a.product_id,a.brand_name,a.prodseries_name,a.modelm,a.colors,"
                               + "sum(a.tradeqty) as tradeqty,a.price,a.disc*100 as disc, "
                                + "sum(trademoney) as trademoney,a.itemno,a.fileno,a.po,a.recnomodel,0 as recid "
                                 + " from (select productsummer.product_id,product.brand_name, product.prodseries_name ,product.modelm,product.colors,"
                                    + "productsummer.tranqty as tradeqty,productsummer.price,productsummer.disc, "
                                + " productsummer.tranqty * productsummer.price * productsummer.disc as trademoney,productsummer.itemno,productsummer.fileno,productsummer.po, "
                                + "'N' as recnomodel from productsummer join product on productsummer.product_id=product.product_id where productsummer.lno='"
                                + tFilterArray[0].Trim() + "'"
                                + " union all   select productsummertmp.product_id,product.brand_name,product.prodseries_name ,product.modelm, product.colors,"
                                + "productsummertmp.tranqty as tradeqty,productsummertmp.price,productsummertmp.disc, "
                                + "productsummertmp.tranqty * productsummertmp.price * productsummertmp.disc as trademoney,productsummertmp.itemno,productsummertmp.fileno, "
                                + "productsummertmp.po,'N' as recnomodel from productsummertmp join product on productsummertmp.product_id=product.product_id where  productsummertmp.lno='"
                                + tFilterArray[0].Trim() + "') as a group by a.product_id,a.brand_name,a.prodseries_name,a.modelm,a.colors, "
                                + "a.price,a.disc,a.itemno,a.fileno,a.po,a.recnomodel";
                            // No lines gives an empty table.
                            if (!dtWork.GetDataSet(tsql, tempTablenName, ref ds))
                            {
                                SetUserSession("ServerUp", "False");
                                throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());

                            }
                            break;
                        }
                    #endregion

                    #region FrmRetaBkNo

                    // Same layout as FRMFACSDNO but for companytrade kind 2T. Positions [2] to [7]
                    // mean the same: socompany, region, parent, retailer, audit status and entry
                    // method.
                    case "FRMRETABKNO":
                        {
                            if (tFilterArray[0].ToUpper().Trim() == "INIT")//如果是当月
                            {
                                // Here the upper bound uses <= against the date of now plus one
                                // day. So rows stamped at midnight at the start of tomorrow also
                                // match, unlike the strict bound in the other cases.
                                s1 = " companytrade.trandate>='" + System.DateTime.Now.AddDays(-30).ToString("yyyy-MM-dd") + "' and  companytrade.trandate<='" + System.DateTime.Now.AddDays(1).ToString("yyyy-MM-dd") + "'" +
                                  "  and companytrade.trankind='2T' and companytrade.socompany_id='" + EscapeSqlText(tFilterArray[1].Trim()) + "'";
                            }
                            else if (tFilterArray[0].ToUpper().Trim() == "VERIFY")
                            {
                                s1 = " companytrade.trandate>='" + System.DateTime.Now.AddDays(-30).ToString("yyyy-MM-dd") + "' and  companytrade.trandate<='" + System.DateTime.Now.AddDays(1).ToString("yyyy-MM-dd") + "'" +
                                  " and companytrade.fauditstatus='已提交'  and companytrade.trankind='2T' and companytrade.socompany_id='" + EscapeSqlText(tFilterArray[1].Trim()) + "'";
                            }
                            else
                            {
                                da = System.DateTime.Parse(tFilterArray[0].Trim());
                                db = System.DateTime.Parse(tFilterArray[1].Trim());
                                // The custom range compares with <= against db itself, with no
                                // added day. Against a bare yyyy-MM-dd literal this reaches only
                                // up to the very start of the end day. The method uses this
                                // boundary for this case alone.
                                s1 = " companytrade.trandate>='" + da.ToString("yyyy-MM-dd") + "' and   companytrade.trandate<='" +
                                    db.ToString("yyyy-MM-dd") + "'" + "  and companytrade.trankind='2T'";
                                if (tFilterArray[2].Trim() != "全部")
                                {

                                    s1 = s1 + " and companytrade.socompany_id='" + EscapeSqlText(tFilterArray[2].Trim()) + "'";
                                }
                                // The same most-specific-wins choice among retailer, parent and
                                // grandparent applies here as in FRMFACSDNO.
                                if (tFilterArray[5].Trim() != "全部")
                                {

                                    s1 = s1 + " and companytrade.mdcompany_id='" + EscapeSqlText(tFilterArray[5].Trim()) + "'";
                                }
                                else
                                {
                                    if (tFilterArray[4].Trim() != "全部")
                                    {
                                        // Parent-level filter. For example, [4] = 7 keeps trades
                                        // of retailers whose company_h is 7. Text that is not an
                                        // integer makes int.Parse throw.
                                        s1 = s1 + " and companytrade.mdcompany_id in (select company_id from company where compkind='零售商' and  company_h=" + int.Parse(tFilterArray[4].Trim()) + ')';
                                    }
                                    else
                                    {
                                        if (tFilterArray[3].Trim() != "全部")
                                        {
                                            // Grandparent-level filter through 区域 rows, the same
                                            // as in FRMFACSDNO.
                                            s1 = s1 + " and companytrade.mdcompany_id in (select company_id from company where compkind='零售商' and  company_h in (select company_no from company where compkind='区域' and company_h=" + int.Parse(tFilterArray[3].Trim()) + "))";
                                        }
                                    }
                                }
                                if (tFilterArray[6].Trim() != "全部")
                                {

                                    s1 = s1 + " and companytrade.fauditstatus='" + EscapeSqlText(tFilterArray[6].Trim()) + "'";
                                }
                                if (tFilterArray[7].Trim() != "全部")
                                {
                                    if (tFilterArray[7].Trim() == "系统制单")
                                    {
                                        s1 = s1 + " and companytrade.gmethod=0";
                                    }
                                    else
                                        s1 = s1 + " and companytrade.gmethod=1";
                                }
                            }
                            // Same column set as the FRMFACSDNO list.
                            tsql = "select tranlno,convert(varchar(10),trandate,120) as trandate,"
   + "case companytrade.stock_id when '' then '' when null  then '' else (select top 1 stock_name from stock where stock_id=companytrade.stock_id) end as stock_name,"
   + "'' as socompany_na,case  companytrade.mdcompany_id when '' then '' when null then '' else (select top 1 company_na from company where  company_id=companytrade.mdcompany_id and compkind='零售商') end as mdcompany_na,"
   + "case when companytrade.sale_id='SYSTEM' then '系统管理员' else  (select top 1 suser_name from suser where suser_id=companytrade.sale_id and showtree='0') end as sale_name,"
   + "tranqty,tranamt, case gmethod when 0 then '系统制单' else '手工制单' end as gmethod,"
   + "case when companytrade.oasuser_id='SYSTEM' then '系统管理员' else  (select top 1 suser_name from suser where suser_id=companytrade.oasuser_id and showtree='0') end as oasuser_name,memo1,fauditstatus, "
   + "convert(varchar(10),fauditdate,120) as fauditdate,case when companytrade.fauditsuser_id='SYSTEM' then '系统管理员'  else (select top 1 suser_name from suser where suser_id=companytrade.fauditsuser_id and showtree='0') end as fauditsuser_name,fauditmemo, "
   + "deliperson,linktel,deliaddr,convert(varchar(10),mailingdate,120) as mailingdate,mailingnumber,mailingname,trankind, "
   + "socompany_id,mdcompany_id,stock_id,oasuser_id,fauditsuser_id,sale_id,recid from companytrade where "
   + s1;
                            // Common failure path.
                            if (!dtWork.GetDataSet(tsql, tempTablenName, ref ds))
                            {
                                SetUserSession("ServerUp", "False");
                                throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                            }
                            break;
                        }
                    #endregion

                    #region FrmRetaBkNoDetail

                    // Detail lines of one 2T document, aggregated like the other details.
                    case "FRMRETABKNODETAIL":
                        {
                            tsql = "select a.product_id,a.brand_name,a.prodseries_name,a.modelm,a.colors,"
                               + "sum(a.tradeqty) as tradeqty,a.price,a.disc*100 as disc, "
                                + "sum(trademoney) as trademoney,a.itemno,a.fileno,a.po,a.recnomodel,0 as recid "
                                 + " from (select productsummer.product_id,product.brand_name, product.prodseries_name as prodseries_name,product.modelm,product.colors,"
                                    + "productsummer.tranqty as tradeqty,productsummer.price,productsummer.disc, "
                                + " productsummer.tranqty * productsummer.price * productsummer.disc as trademoney,productsummer.itemno,productsummer.fileno,productsummer.po, "
                                + "'N' as recnomodel from productsummer join product on productsummer.product_id=product.product_id where productsummer.lno='"
                                + tFilterArray[0].Trim() + "'"
                                + " union all   select productsummertmp.product_id,product.brand_name,product.prodseries_name as prodseries_name,product.modelm, product.colors,"
                                + "productsummertmp.tranqty as tradeqty,productsummertmp.price,productsummertmp.disc, "
                                + "productsummertmp.tranqty * productsummertmp.price * productsummertmp.disc as trademoney,productsummertmp.itemno,productsummertmp.fileno, "
                                + "productsummertmp.po,'N' as recnomodel from productsummertmp join product on productsummertmp.product_id=product.product_id where  productsummertmp.lno='"
                                + tFilterArray[0].Trim() + "') as a group by a.product_id,a.brand_name,a.prodseries_name,a.modelm,a.colors, "
                                + "a.price,a.disc,a.itemno,a.fileno,a.po,a.recnomodel";
                            // Returns an empty table for a number with no lines.
                            if (!dtWork.GetDataSet(tsql, tempTablenName, ref ds))
                            {
                                SetUserSession("ServerUp", "False");
                                throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());

                            }
                            break;
                        }
                    #endregion
                

                    #region SalesMaintainQuestion

                    // Needs no filter entries, so it works even with a null tFilterArray. It
                    // returns one column, aliased 问题, taken from userdefine rows for
                    // FrmSalesMaintainReport with fieldType question.
                    case "FRMSALESMAINTAINQUESTION":
                        {
                            tsql = "select fieldValue as 问题  from userdefine where tabName ='FrmSalesMaintainReport' and fieldType='question'";
                            if (!dtWork.GetDataSet(tsql, tempTablenName, ref ds))
                            {
                                SetUserSession("ServerUp", "False");
                                throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                            }
                            break;
                        }
                    #endregion

                    #region SalesMaintainDept

                    // Also needs no filter entries. It returns one column aliased 维修部位 from the
                    // same userdefine form, with fieldType Maintaindept.
                    case "FRMSALESMAINTAINDEPT":
                        {
                            tsql = "select fieldValue as 维修部位  from userdefine where tabName ='FrmSalesMaintainReport' and fieldType='Maintaindept'";
                            if (!dtWork.GetDataSet(tsql, tempTablenName, ref ds))
                            {
                                SetUserSession("ServerUp", "False");
                                throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                            }
                            break;
                        }
                    #endregion

                    #region SalesMaintainConfig

                    // Returns every userdefine column for the form, where tFilterArray[0] names
                    // the fieldType wanted. An unknown type simply yields an empty table.
                    case "FRMSALESMAINTAINCONFIG":
                        {
                            tsql = "select *  from userdefine where tabName ='FrmSalesMaintainReport' and  fieldType='" + EscapeSqlText(tFilterArray[0].Trim()) + "' ";
                            if (!dtWork.GetDataSet(tsql, tempTablenName, ref ds))
                            {
                                SetUserSession("ServerUp", "False");
                                throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                            }
                            break;
                        }
                    #endregion

                    #region FrmCorpPDNo
                    // Lists pdno documents by pddate. INIT applies only the 31-day window with no
                    // status condition, and VERIFY adds 已提交. Custom mode reads [0] and [1] as
                    // dates, [2] as stock_id and [3] as audit status.
                    case "FRMCORPPDNO":
                        {
                            if (tFilterArray[0].ToUpper().Trim() == "INIT")//如果是当月
                            {
                                s1 = " pdno.pddate>='" + System.DateTime.Now.AddDays(-30).ToString("yyyy-MM-dd") + "' and  pdno.pddate<'" + System.DateTime.Now.AddDays(1).ToString("yyyy-MM-dd") + "'" + " ";
                            }
                            else if (tFilterArray[0].ToUpper().Trim() == "VERIFY")
                            {
                                s1 = " pdno.pddate>='" + System.DateTime.Now.AddDays(-30).ToString("yyyy-MM-dd") + "' and  pdno.pddate<'" + System.DateTime.Now.AddDays(1).ToString("yyyy-MM-dd") + "'" + " and pdno.fauditstatus='已提交' ";
                            }
                            else
                            {
                                da = System.DateTime.Parse(tFilterArray[0].Trim());
                                db = System.DateTime.Parse(tFilterArray[1].Trim());
                                // The end day is included in full through the exclusive next-day
                                // bound.
                                s1 = " pdno.pddate>='" + da.ToString("yyyy-MM-dd") + "' and  pdno.pddate<'" + db.AddDays(1).ToString("yyyy-MM-dd") + "" + "'";

                                if (tFilterArray[2].Trim() != "全部")
                                {

                                    s1 = s1 + " and pdno.stock_id='" + EscapeSqlText(tFilterArray[2].Trim()) + "'";
                                }
                                if (tFilterArray[3].Trim() != "全部")
                                {
                                    s1 = s1 + " and pdno.fauditstatus='" + EscapeSqlText(tFilterArray[3].Trim()) + "'";
                                }
                            }

                            // User names here are looked up in suser without the showtree
                            // condition that the corptrade lists apply. So any suser row with a
                            // matching id supplies the name.
                            tsql = "select pdlno,convert(varchar(10),pddate,120) as pddate,"
                                + "case pdno.stock_id when '' then '' when null  then '' else (select top 1 stock_name from stock where stock_id=pdno.stock_id) end as stock_name,"
                                + "tpdqty,tchekqty, tsubqty,case when pdno.pdsuser_id='SYSTEM' then '系统管理员' else (select top 1 suser_name from suser where  suser_id=pdno.pdsuser_id) end as pdsuser_name,fauditstatus,convert(varchar(10),fauditdate,120) as fauditdate, "
                                + "case when pdno.fauditsuser_id='SYSTEM' then '系统管理员' else (select top 1 suser_name from suser where  suser_id=pdno.fauditsuser_id) end as fauditsuser_name,memo1,stock_id,pdsuser_id,fauditsuser_id,recid from pdno where "
                                + s1;
                            // Common database-error path.
                            if (!dtWork.GetDataSet(tsql, tempTablenName, ref ds))
                            {
                                SetUserSession("ServerUp", "False");
                                throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                            }
                            break;
                        }
                    #endregion

                    #region FrmCorpPDNoDetail

                    // Inner joins mean a pd row whose product_id has no product row is left out.
                    // The pdno join also requires the document header to exist. Unlike the
                    // corptrade details, lines are returned as stored, with their own recid, and
                    // are not summed.
                    case "FRMCORPPDNODETAIL":
                        {
                            tsql = "select pd.product_id,product.brand_name,product.prodseries_name,product.modelm,product.colors, "
                                   + "pd.pdqty,pd.chekqty,pd.subqty,pd.itemno,'N' as recnomodel,pd.recid "
                                   + "from pd join pdno on pd.pdlno=pdno.pdlno join  product on pd.product_id=product.product_id where pdno.pdlno='" + EscapeSqlText(tFilterArray[0].Trim()) + "'";
                            // An unknown document number yields an empty table.
                            if (!dtWork.GetDataSet(tsql, tempTablenName, ref ds))
                            {
                                SetUserSession("ServerUp", "False");
                                throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());

                            }
                            break;
                        }
                    #endregion

                    #region FrmAgePDNo
                    // Lists apno documents. INIT and VERIFY require onecompany_id in [1] and
                    // differ by audit status: 审核通过 or 已提交.
                    case "FRMAGEPDNO":
                        {
                            if (tFilterArray[0].ToUpper().Trim() == "INIT")//如果是当月
                            {
                                // Bounds are built from ToShortDateString, whose format follows
                                // the server's current culture, plus fixed time text. Both ends
                                // are inclusive, from 00:00:00 thirty days back to 23:59:59 today.
                                s1 = " apno.apdate>='" + System.DateTime.Now.AddDays(-30).ToShortDateString() + " 00:00:00 "
                                   + "' and  apno.apdate<='" + System.DateTime.Now.ToShortDateString() + " 23:59:59 "
                                 + "' and apno.fauditstatus='审核通过'  and apno.onecompany_id='" + EscapeSqlText(tFilterArray[1].Trim()) + "'";
                            }
                            else if (tFilterArray[0].ToUpper().Trim() == "VERIFY")
                            {
                                s1 = " apno.apdate>='" + System.DateTime.Now.AddDays(-30).ToShortDateString() + " 00:00:00 "
                                   + "' and  apno.apdate<='" + System.DateTime.Now.ToShortDateString() + " 23:59:59 "
                                 + "' and apno.fauditstatus='已提交'  and apno.onecompany_id='" + EscapeSqlText(tFilterArray[1].Trim()) + "'";
                            }
                            else
                            {
                                // The custom range inserts [0] and [1] as given, with no
                                // DateTime.Parse, and adds a time of day to each. The database
                                // must be able to read the caller's date text. If it cannot, the
                                // statement fails inside GetDataSet rather than in C#.
                                s1 = " apno.apdate>='" + tFilterArray[0].Trim()
                                  + " 00:00:00 ' and  apno.apdate<='" + tFilterArray[1].Trim() + " 23:59:59 '";

                                if (tFilterArray[2].Trim() != "全部")
                                {

                                    s1 = s1 + " and apno.onecompany_id='" + EscapeSqlText(tFilterArray[2].Trim()) + "'";
                                }
                                if (tFilterArray[3].Trim() != "全部")
                                {

                                    s1 = s1 + " and apno.fauditstatus='" + EscapeSqlText(tFilterArray[3].Trim()) + "'";
                                }
                            }
                            // There is no stock name lookup in this list, although stock_id is
                            // returned. User names are looked up without the showtree condition.
                            tsql = "select aplno,convert(varchar(10),apdate,120) as apdate,tpdqty,tchekqty, tsubqty,case when apno.pdsuser_id='SYSTEM' then '系统管理员' else (select top 1 suser_name from suser where  suser_id=apno.pdsuser_id) end as pdsuser_name,fauditstatus,convert(varchar(10),fauditdate,120) as fauditdate, "
                                + "case when apno.fauditsuser_id='SYSTEM' then '系统管理员' else (select top 1 suser_name from suser where  suser_id=apno.fauditsuser_id) end as fauditsuser_name,memo1,stock_id,pdsuser_id,fauditsuser_id,recid from apno where "
                                + s1;
                            // Common failure path.
                            if (!dtWork.GetDataSet(tsql, tempTablenName, ref ds))
                            {
                                SetUserSession("ServerUp", "False");
                                throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                            }
                            break;
                        }
                    #endregion

                    #region FrmAgePDNoDetail

                    // Lines of one apno document, joined to product. The inner joins drop lines
                    // whose product or header is missing.
                    case "FRMAGEPDNODETAIL":
                        {
                            tsql = "select ap.product_id,product.brand_name,product.prodseries_name as prodseries_name,product.modelm, product.colors,"
                                   + "ap.pdqty,ap.chekqty,ap.subqty,'N' as recnomodel,ap.recid "
                                   + "from ap join apno on ap.aplno=apno.aplno join  product on ap.product_id=product.product_id where apno.aplno='" + EscapeSqlText(tFilterArray[0].Trim()) + "'";
                            // Empty result for an unknown number.
                            if (!dtWork.GetDataSet(tsql, tempTablenName, ref ds))
                            {
                                SetUserSession("ServerUp", "False");
                                throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());

                            }
                            break;
                        }
                    #endregion

                    #region FrmAllots

                    // Lists allots transfer documents. INIT limits to the 31-day window and
                    // opstatus 未调拨. There is no VERIFY branch, so VERIFY would be parsed as a date
                    // and throw. Custom mode reads [2] as outgoing stock, [3] as incoming stock
                    // and [4] as progress state.
                    case "FRMALLOTS":
                        {
                            if (tFilterArray[0].ToUpper().Trim() == "INIT")//如果是当月
                            {
                                s1 = " allots.allotdate>='" + System.DateTime.Now.AddDays(-30).ToString("yyyy-MM-dd") + "' and  allots.allotdate<'" + System.DateTime.Now.AddDays(1).ToString("yyyy-MM-dd") + "'" + " and allots.opstatus='未调拨' ";
                            }
                            else
                            {
                                da = System.DateTime.Parse(tFilterArray[0].Trim());
                                db = System.DateTime.Parse(tFilterArray[1].Trim());
                                s1 = " allots.allotdate>='" + da.ToString("yyyy-MM-dd") + "' and  allots.allotdate<'" + db.AddDays(1).ToString("yyyy-MM-dd") + "" + "'";

                                if (tFilterArray[2].Trim() != "全部")
                                {

                                    s1 = s1 + " and allots.outstock_id='" + EscapeSqlText(tFilterArray[2].Trim()) + "'";
                                }
                                if (tFilterArray[3].Trim() != "全部")
                                {

                                    s1 = s1 + " and allots.instock_id='" + EscapeSqlText(tFilterArray[3].Trim()) + "'";
                                }
                                if (tFilterArray[4].Trim() != "全部")
                                {
                                    // Progress is derived from quantities, not opstatus. For
                                    // example, with tallotqty 10 and tokqty 4, the row counts as
                                    // 调拨中, because tokqty is above 0 and 10-4 is not 0. tokqty 0
                                    // counts as 未调拨, and tokqty 10 as 已完成. A label outside these
                                    // three adds no condition.
                                    switch (tFilterArray[4].Trim())
                                    {
                                        case "未调拨": s1 = s1 + " and allots.tokqty =0"; break;
                                        case "调拨中": s1 = s1 + " and allots.tokqty >0 and allots.tallotqty-allots.tokqty <>0"; break;
                                        case "已完成": s1 = s1 + " and allots.tallotqty-allots.tokqty =0"; break;
                                    }
                                }
                            }
                            // Both stock names are resolved by top-1 lookups. tnoqty is computed
                            // as tallotqty minus tokqty, for example 10-4 = 6. User names are
                            // looked up without the showtree condition.
                            tsql = "select allotlno,convert(varchar(10),allotdate,120) as allotdate,"
                                + "case allots.outstock_id when '' then '' when null  then '' else (select top 1 stock_name from stock where stock_id=allots.outstock_id) end as outstock_name,"
                                + " case allots.instock_id when '' then '' when null then '' else (select top 1 stock_name from stock where stock_id=allots.instock_id)  end as instock_name,"
                                + "tallotqty,tokqty,tallotqty-tokqty as tnoqty,opstatus, "
                                + " case gmethod when 0 then '系统制单' else '手工制单' end as gmethod,saplno, "
                                + "memo1,case when allots.allotsuser_id='SYSTEM' then '系统管理员' else (select top 1 suser_name from suser where suser_id=allots.allotsuser_id)  end as allotsuser_name,fauditstatus,convert(varchar(10),fauditdate,120) as fauditdate,"
                                + "case when allots.fauditsuser_id='SYSTEM'  then '系统管理员' "
                                + " else (select top 1 suser_name from suser where suser_id=allots.fauditsuser_id) end as fauditsuser_name, "
                                + "outstock_id,instock_id,allotsuser_id,fauditsuser_id,recid from allots where "
                                + s1;
                            // Common failure path.
                            if (!dtWork.GetDataSet(tsql, tempTablenName, ref ds))
                            {
                                SetUserSession("ServerUp", "False");
                                throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                            }
                            break;
                        }
                    #endregion

                    #region FrmAllotsDetail

                    // Lines of one transfer. noqty is allotqty minus okqty per line, so a line
                    // with 5 ordered and 2 done shows 3. The inner join drops lines without a
                    // product row.
                    case "FRMALLOTSDETAIL":
                        {
                            tsql = "select allotdetail.product_id,product.brand_name,product.prodseries_name,product.modelm,product.colors,"
                                   + "allotdetail.allotqty,allotdetail.okqty,allotdetail.allotqty-allotdetail.okqty as noqty,allotdetail.itemno,'N' as recnomodel, "
                                   + "allotdetail.recid from allotdetail join product on allotdetail.product_id=product.product_id where  allotdetail.allotlno='" + EscapeSqlText(tFilterArray[0].Trim()) + "'";
                            // Empty table when the number has no lines.
                            if (!dtWork.GetDataSet(tsql, tempTablenName, ref ds))
                            {
                                SetUserSession("ServerUp", "False");
                                throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());

                            }
                            break;
                        }
                    #endregion

                    #region FrmSalesMaintainReport

                    // s1 starts with an always-true term so that later conditions can always be
                    // appended with a leading and. tFilterArray[0] is a user id. When it is empty
                    // or blank after trimming, no permission restriction is added. A null entry
                    // makes Trim throw NullReferenceException, which the catch reports.
                    case "FRMSALESMAINTAINREPORT":
                        {
                            s1 = " 1=1 ";
                            if (!string.IsNullOrEmpty(tFilterArray[0].Trim()))
                            {
                                // Builds the set of retailer ids the user may see. compright rows
                                // with ifshop=0 give parent numbers, whose child retailers
                                // qualify. Rows with ifshop=1 give retailer ids directly. UNION
                                // ALL plus GROUP BY removes duplicates. The second branch also
                                // admits rows whose company_id equals the suser_id stored on one
                                // of those retailers.
                                s1 = s1 + " and (a.company_id in (select tmpA.company_id from ( select company_id from company where compkind='零售商' and company_h in(select company_no from compright where suser_id='" + EscapeSqlText(tFilterArray[0].Trim()) + "' and ifshop=0)  union all  Select company_id from company where compkind='零售商' and company_id in (select company_id from compright where  " +
                                   " suser_id='" + EscapeSqlText(tFilterArray[0].Trim()) + "' and ifshop=1)) as tmpA group by tmpA.company_id)  or a.company_id in (select tmpB.suser_id from(select suser_id from company where compkind='零售商' and company_h in  (select company_no from compright where suser_id='" + EscapeSqlText(tFilterArray[0].Trim()) + "' and ifshop=0)  union all  select suser_id from company where compkind='零售商' and company_id in (select company_id from compright where  " +
                                   "suser_id='" + EscapeSqlText(tFilterArray[0].Trim()) + "' and ifshop=1)) as tmpB group by tmpB.suser_id ))";
                            }
                            // Applied after the permission filter and regardless of it. Only
                            // maintenance records whose company, reached through the join, is an
                            // agent or a retailer are returned.
                            s1 = s1 + " And (company.compkind='代理商' or company.compkind='零售商')";
                            // SendDate is kept only for the three listed results and is NULL
                            // otherwise. The flags isLastDate and isableM map '1' to 是, '0' to 否
                            // and anything else to an empty string. Set c holds completed return
                            // receipts with non-empty solno. A line matches c when the numbers
                            // agree, mouldNo equals product_id and itemno occurs as a substring of
                            // salesItemNo; for example, '2' is found in '1,2,3'. For 先换再退 results,
                            // orderslno comes from the line itself, otherwise from set d.
                            // orderdate is the latest peigdno completion for that order.
                            tsql = "select a.Saleslno, " +
"a.SalesDate,a.company_id, " +
"company.company_na as company_name,company.beat_name,company.sale_name, " +
"SendDate=(case when Result in   ('免费维修','收费维修','不能维修(退回客户)') then SendDate else null end ),mouldNo,b.product_id, " +
"Salesqty,b.LastSendDate,isLastDate=(case when isLastDate='1' then '是' when isLastDate='0' then '否' else '' end), " +
"isableM=(case when isableM='1' then '是' when isableM='0' then '否' else '' end),  " +
"MainTainDept,question ,Result,feePrice,b.opstatus,b.completedate,b.memo,c.peigoodlno, " +
"(case when c.pcompdate='1900-01-01' then null  else c.pcompdate end) as pcompdate, " +
"orderslno=(case when b.Result='先换再退' then b.orderslno else d.orderslno end), " +
"orderdate=(case when b.orderslno<>'' then (select MAX(convert(varchar(10),peigdno.completedate,120))  " +
"from peigdno where solno=b.orderslno) else d.orderdate end), " +
"b.recid "+
"from salesMaintion as a join salesMaintionDetail as b on a.SaleslNo =b.Saleslno " +
"join company on a.company_id=company.company_id " +
" left join " +
"(select peigdno.peigoodlno,product_id,salesItemNo,peigdno.peigooddate, " +
"convert(varchar(10),peigdno.completedate,120) as pcompdate, " +
"peigdno.solno,brand_name " +
" from peigdno,peigddetail where peigdno.peigoodlno=peigddetail.peigoodlno  " +
"and lnokind='退货验收' and solno<>'') as c  " +
"on b.Saleslno=c.solno and b.mouldNo =c.product_id and CHARINDEX(b.itemno,c.salesItemNo)>0 " +
"left join " +
"( " +
"select orders.orderslno,salesItemNo,product_id,peigoodlno,orderdate=(select MAX(convert(varchar(10),completedate,120)) " +
"from peigdno " +
" where solno =orders.orderslno and opstatus='已完成') from orders,orderdetail  " +
"where orders.orderslno=orderdetail.orderslno and  " +
"salesMaintionname<>'' " +
") as d on b.Saleslno=d.peigoodlno and CHARINDEX(b.itemno,d.salesItemNo)>0 " +
"  where  " + s1;

                            // Common failure path.
                            if (!dtWork.GetDataSet(tsql, tempTablenName, ref ds))
                            {
                                SetUserSession("ServerUp", "False");
                                throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                            }
                            break;
                        }
                    #endregion

                    #region ChkSalesMaintionResult

                    // Reads [0] as a recid to exclude, [1] as an order number and [2] as a product
                    // id. It returns each matching orderdetail row's affirmqty and qty. qty is the
                    // total Salesqty already recorded as 先换再退 on other maintenance lines for the
                    // same order and product, or 0 when there are none. For example, other lines
                    // with 2 and 1 give qty 3, which the caller can compare with affirmqty.
                    case "CHKSALESMAINTIONRESULT":
                        {
                            tsql = "select affirmqty,qty=(select isnull(sum(Salesqty),0) from salesMaintionDetail as a where a.Result='先换再退' and a.orderslno=orderdetail.orderslno and a.mouldNo=orderdetail.product_id and a.recid<>'"
                                + tFilterArray[0].Trim() + "') from orderdetail  where orderslno='" + tFilterArray[1].Trim()
                                + "' and  product_id ='" + EscapeSqlText(tFilterArray[2].Trim()) + "' ";
                            // An order or product with no orderdetail row returns an empty table
                            // rather than qty 0.
                            if (!dtWork.GetDataSet(tsql, tempTablenName, ref ds))
                            {
                                SetUserSession("ServerUp", "False");
                                throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                            }
                            break;
                        }
                    #endregion

                    #region SalesMaintainOperation


                    // Lists maintenance headers whose Opstatus is 维修中, joined to company for the
                    // name, beat_name and sale_name. It uses the same optional user permission
                    // filter and agent-or-retailer restriction as the report case.
                    case "FRMSALESMAINTAINOPERATION":
                        {
                            s1 = " 1=1 ";
                            if (!string.IsNullOrEmpty(tFilterArray[0].Trim()))
                            {
                                // The permission test here is written against
                                // salesMaintion.company_id, because the statement joins company
                                // and an unqualified name would be ambiguous.
                                s1 = s1 + " and (salesMaintion.company_id in (select a.company_id from(select company_id from company where compkind='零售商'  and company_h in(select company_no from compright where suser_id='" + EscapeSqlText(tFilterArray[0].Trim()) + "' and ifshop=0) union all select  company_id from company where compkind='零售商' and company_id in (select company_id from compright where  " +
                                   " suser_id='" + EscapeSqlText(tFilterArray[0].Trim()) + "' and ifshop=1)) as a group by a.company_id) or salesMaintion.company_id in (select a.suser_id from(select suser_id  from company where compkind='零售商' and company_h in(select company_no from compright where suser_id='" + EscapeSqlText(tFilterArray[0].Trim()) + "' and ifshop=0)  union all select suser_id from company where compkind='零售商' and company_id in (select company_id from compright where  " +
                                   "suser_id='" + EscapeSqlText(tFilterArray[0].Trim()) + "' and ifshop=1)) as a group by a.suser_id ))";
                            }
                            s1 = s1 + " And (company.compkind='代理商' or company.compkind='零售商')";

                            // The inner join with company drops headers whose company_id has no
                            // company row. It also supplies the compkind used in the condition
                            // above.
                            tsql = "SELECT salesMaintion.SaleslNo,salesMaintion.SalesDate,salesMaintion.Company_id,company.company_na as Company_na,salesMaintion.Mailingnumber,salesMaintion.Mailingname,salesMaintion.Mailingqty,salesMaintion.ReceiveDate,salesMaintion.ConfirmDate,salesMaintion.Completedate,salesMaintion.IsOrder,salesMaintion.sendAddress,salesMaintion.sendPerson,salesMaintion.PersonLink,salesMaintion.sendMailingnumber,salesMaintion.sendMailingname,salesMaintion.sendMailingqty,salesMaintion.SendDate,salesMaintion.Opstatus,salesMaintion.memo,salesMaintion.Recid,company.beat_name,company.sale_name FROM salesMaintion "
                                +" Join company on salesMaintion.company_id=company.company_id where salesMaintion.Opstatus='维修中' and " + s1;
                            if (!dtWork.GetDataSet(tsql, tempTablenName, ref ds))
                            {
                                SetUserSession("ServerUp", "False");
                                throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                            }
                            
                            break;
                        }
                    #endregion

                    #region SalesMaintainConfire2
                    // Identical to the 维修中 list except that it selects Opstatus 处理中. The client
                    // picks the stage by the key it sends.
                    case "FRMSALESMAINTAINCONFIRE2":
                        {
                            s1 = " 1=1 ";
                            if (!string.IsNullOrEmpty(tFilterArray[0].Trim()))
                            {
                                s1 = s1 + " and (salesMaintion.company_id in (select a.company_id from(select company_id from company where compkind='零售商'  and company_h in(select company_no from compright where suser_id='" + EscapeSqlText(tFilterArray[0].Trim()) + "' and ifshop=0) union all select  company_id from company where compkind='零售商' and company_id in (select company_id from compright where  " +
                                   " suser_id='" + EscapeSqlText(tFilterArray[0].Trim()) + "' and ifshop=1)) as a group by a.company_id) or salesMaintion.company_id in (select a.suser_id from(select suser_id  from company where compkind='零售商' and company_h in(select company_no from compright where suser_id='" + EscapeSqlText(tFilterArray[0].Trim()) + "' and ifshop=0)  union all select suser_id from company where compkind='零售商' and company_id in (select company_id from compright where  " +
                                   "suser_id='" + EscapeSqlText(tFilterArray[0].Trim()) + "' and ifshop=1)) as a group by a.suser_id ))";
                            }
                            s1 = s1 + " And (company.compkind='代理商' or company.compkind='零售商')";

                            // Same column list as the other joined maintenance-stage queries.
                            tsql = "SELECT salesMaintion.SaleslNo,salesMaintion.SalesDate,salesMaintion.Company_id,company.company_na as Company_na,salesMaintion.Mailingnumber,salesMaintion.Mailingname,salesMaintion.Mailingqty,salesMaintion.ReceiveDate,salesMaintion.ConfirmDate,salesMaintion.Completedate,salesMaintion.IsOrder,salesMaintion.sendAddress,salesMaintion.sendPerson,salesMaintion.PersonLink,salesMaintion.sendMailingnumber,salesMaintion.sendMailingname,salesMaintion.sendMailingqty,salesMaintion.SendDate,salesMaintion.Opstatus,salesMaintion.memo,salesMaintion.Recid,company.beat_name,company.sale_name FROM salesMaintion "
                                + " Join company on salesMaintion.company_id=company.company_id where salesMaintion.Opstatus='处理中' and " + s1;
                            if (!dtWork.GetDataSet(tsql, tempTablenName, ref ds))
                            {
                                SetUserSession("ServerUp", "False");
                                throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                            }
                            break;
                        }
                    #endregion

                    #region SalesMaintainFinish
                    // Same shape again, selecting Opstatus 操作中.
                    case "FRMSALESMAINTAINFINISH":
                        {
                            s1 = " 1=1 ";
                            if (!string.IsNullOrEmpty(tFilterArray[0].Trim()))
                            {
                                s1 = s1 + " and (salesMaintion.company_id in (select a.company_id from(select company_id from company where compkind='零售商'  and company_h in(select company_no from compright where suser_id='" + EscapeSqlText(tFilterArray[0].Trim()) + "' and ifshop=0) union all select  company_id from company where compkind='零售商' and company_id in (select company_id from compright where  " +
                                   " suser_id='" + EscapeSqlText(tFilterArray[0].Trim()) + "' and ifshop=1)) as a group by a.company_id) or salesMaintion.company_id in (select a.suser_id from(select suser_id  from company where compkind='零售商' and company_h in(select company_no from compright where suser_id='" + EscapeSqlText(tFilterArray[0].Trim()) + "' and ifshop=0)  union all select suser_id from company where compkind='零售商' and company_id in (select company_id from compright where  " +
                                   "suser_id='" + EscapeSqlText(tFilterArray[0].Trim()) + "' and ifshop=1)) as a group by a.suser_id ))";
                            }
                            s1 = s1 + " And (company.compkind='代理商' or company.compkind='零售商')";

                            // Headers without a matching company row are left out by the join.
                            tsql = "SELECT salesMaintion.SaleslNo,salesMaintion.SalesDate,salesMaintion.Company_id,company.company_na as Company_na,salesMaintion.Mailingnumber,salesMaintion.Mailingname,salesMaintion.Mailingqty,salesMaintion.ReceiveDate,salesMaintion.ConfirmDate,salesMaintion.Completedate,salesMaintion.IsOrder,salesMaintion.sendAddress,salesMaintion.sendPerson,salesMaintion.PersonLink,salesMaintion.sendMailingnumber,salesMaintion.sendMailingname,salesMaintion.sendMailingqty,salesMaintion.SendDate,salesMaintion.Opstatus,salesMaintion.memo,salesMaintion.Recid,company.beat_name,company.sale_name FROM salesMaintion "
                                + " Join company on salesMaintion.company_id=company.company_id where salesMaintion.Opstatus='操作中' and " + s1;
                            if (!dtWork.GetDataSet(tsql, tempTablenName, ref ds))
                            {
                                SetUserSession("ServerUp", "False");
                                throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                            }
                            break;
                        }
                    #endregion

                    #region SalesMaintain
                    // Lists all maintenance headers with no stage or company-kind condition.
                    // Company name, beat_name and sale_name come from scalar subqueries rather
                    // than a join, so a header whose company is missing still appears, with NULL
                    // names.
                    case "FRMSALESMAINTAIN":
                        {
                            s1 = " 1=1 ";
                            if (!string.IsNullOrEmpty(tFilterArray[0].Trim()))
                            {
                                // The permission test uses the unqualified company_id, which works
                                // here because salesMaintion is the only table in the outer FROM.
                                s1 = s1 + " and (company_id in (select a.company_id from(select company_id from company where compkind='零售商'  and company_h in(select company_no from compright where suser_id='" + EscapeSqlText(tFilterArray[0].Trim()) + "' and ifshop=0) union all select  company_id from company where compkind='零售商' and company_id in (select company_id from compright where  " +
                                   " suser_id='" + EscapeSqlText(tFilterArray[0].Trim()) + "' and ifshop=1)) as a group by a.company_id) or company_id in (select a.suser_id from(select suser_id  from company where compkind='零售商' and company_h in(select company_no from compright where suser_id='" + EscapeSqlText(tFilterArray[0].Trim()) + "' and ifshop=0)  union all select suser_id from company where compkind='零售商' and company_id in (select company_id from compright where  " +
                                   "suser_id='" + EscapeSqlText(tFilterArray[0].Trim()) + "' and ifshop=1)) as a group by a.suser_id ))";
                            }
                            tsql = "select Saleslno,SalesDate,salesMaintion.Company_id,Company_name=(select company_na from company where company.company_id=salesMaintion.Company_id),"
                                + " ReceiveDate,Mailingqty,Mailingname,Mailingnumber,ConfirmDate,Completedate,IsOrder,sendAddress,sendPerson,PersonLink,sendMailingnumber,sendMailingname,sendMailingqty,SendDate,memo,Opstatus,recid ,"
                                + " beat_name=(select beat_name from company where company.company_id=salesMaintion.Company_id),sale_name=(select sale_name from company where company.company_id=salesMaintion.Company_id)"
                                + " from salesMaintion where  " + s1;
                            if (!dtWork.GetDataSet(tsql, tempTablenName, ref ds))
                            {
                                SetUserSession("ServerUp", "False");
                                throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                            }
                            break;
                        }
                    #endregion

                    #region SalesMaintainConfire
                    // s1 starts with the stage condition Opstatus 确认中, so the optional permission
                    // filter is appended after it. The select list is shorter than the other
                    // header lists: it has no recid, beat_name or sale_name.
                    case "FRMSALESMAINTAINCONFIRE":
                        {
                            s1 = " 1=1 and Opstatus='确认中' ";
                            if (!string.IsNullOrEmpty(tFilterArray[0].Trim()))
                            {
                                s1 = s1 + " and (company_id in (select a.company_id from(select company_id from company where compkind='零售商'  and company_h in(select company_no from compright where suser_id='" + EscapeSqlText(tFilterArray[0].Trim()) + "' and ifshop=0) union all select  company_id from company where compkind='零售商' and company_id in (select company_id from compright where  " +
                                   " suser_id='" + EscapeSqlText(tFilterArray[0].Trim()) + "' and ifshop=1)) as a group by a.company_id) or company_id in (select a.suser_id from(select suser_id  from company where compkind='零售商' and company_h in(select company_no from compright where suser_id='" + EscapeSqlText(tFilterArray[0].Trim()) + "' and ifshop=0)  union all select suser_id from company where compkind='零售商' and company_id in (select company_id from compright where  " +
                                   "suser_id='" + EscapeSqlText(tFilterArray[0].Trim()) + "' and ifshop=1)) as a group by a.suser_id ))";
                            }
                            // Company_name comes from a scalar subquery. It is NULL when the
                            // company row is missing, and the statement fails if company_id is not
                            // unique in company.
                            tsql = "select Saleslno,SalesDate,Company_id,Company_name=(select company_na from company where company.company_id=salesMaintion.Company_id),"
                            + " ReceiveDate,Mailingqty,Mailingname,Mailingnumber,ConfirmDate,Completedate,IsOrder,sendAddress,sendPerson,PersonLink,sendMailingnumber,sendMailingname,sendMailingqty,SendDate,memo,Opstatus from salesMaintion  where  " + s1;
                            if (!dtWork.GetDataSet(tsql, tempTablenName, ref ds))
                            {
                                SetUserSession("ServerUp", "False");
                                throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                            }
                            break;
                        }
                    #endregion

                    #region SalesMaintainDetail

                    // Lines of one maintenance document given in [0]. completedate is reduced to
                    // its first 10 characters of style 120, giving yyyy-mm-dd text. cmd is an
                    // always-empty column included in the result.
                    case "FRMSALESMAINTAINDETAIL":
                        {
                            tsql = "select  Saleslno,mouldNo,product_id,Salesqty,OrderType,LastSendDate,isLastDate,isableM,MainTainDept,question,Result, "
                                   + "feePrice,opstatus,left(convert(varchar,completedate,120),10) as completedate,memo,itemno,recid,'' as cmd from salesMaintionDetail  where  Saleslno='" + EscapeSqlText(tFilterArray[0].Trim()) + "'";
                            // An unknown document number yields an empty table.
                            if (!dtWork.GetDataSet(tsql, tempTablenName, ref ds))
                            {
                                SetUserSession("ServerUp", "False");
                                throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());

                            }
                            break;
                        }
                    #endregion

                    #region SalesMaintionDetailStart

                    case "FRMSALESMAINTIONDETAILSTART":
                        {
                            // No branch before this statement assigns s1 in this call. It still
                            // holds its value from the top of the method, so the statement ends
                            // after the Saleslno condition.
                            tsql = "select Saleslno,MouldNo,peigoodqty,oksendqty,OrderType,LastSendDate,isLastDate,memo,itemno,recid from salesMaintionDetailStart where  Saleslno='" + EscapeSqlText(tFilterArray[0].Trim()) + "'" + s1;
                            if (!dtWork.GetDataSet(tsql, tempTablenName, ref ds))
                            {
                                SetUserSession("ServerUp", "False");
                                throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());

                            }
                            break;
                        }
                    #endregion

                    #region SalesGoodsLastTrade
                    case "FRMSALESGOODSLASTTRADE":
                        {
                            // Calls the stored procedure with two escaped quoted arguments from
                            // [0] and [1]. Whatever result set it produces is loaded into ds under
                            // tempTablenName.
                            tsql = " EXEC P_GetSaleGoodsLastTradeInfor '" + EscapeSqlText(tFilterArray[0].Trim()) + "','" + EscapeSqlText(tFilterArray[1].Trim()) + "'";

                            // A procedure error makes GetDataSet return false and leads to the
                            // common failure path.
                            if (!dtWork.GetDataSet(tsql, tempTablenName, ref ds))
                            {
                                SetUserSession("ServerUp", "False");
                                throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                            }
                            break;
                        }
                    #endregion

                    #region SalesMaintainOrder

                    // Lists maintenance documents whose lines are all finished, subject to the
                    // same optional user permission filter on company_id.
                    case "FRMSALESMAINTAINORDER":
                        {
                            s1 = " 1=1 ";
                            if (!string.IsNullOrEmpty(tFilterArray[0].Trim()))
                            {
                                s1 = s1 + " and (company_id in (select a.company_id from(select company_id from company where compkind='零售商'  and company_h in(select company_no from compright where suser_id='" + EscapeSqlText(tFilterArray[0].Trim()) + "' and ifshop=0) union all select  company_id from company where compkind='零售商' and company_id in (select company_id from compright where  " +
                                   " suser_id='" + EscapeSqlText(tFilterArray[0].Trim()) + "' and ifshop=1)) as a group by a.company_id) or company_id in (select a.suser_id from(select suser_id  from company where compkind='零售商' and company_h in(select company_no from compright where suser_id='" + EscapeSqlText(tFilterArray[0].Trim()) + "' and ifshop=0)  union all select suser_id from company where compkind='零售商' and company_id in (select company_id from compright where  " +
                                   "suser_id='" + EscapeSqlText(tFilterArray[0].Trim()) + "' and ifshop=1)) as a group by a.suser_id ))";
                            }
                            // The inner query adds per-document totals: smqty sums all Salesqty
                            // and compqty sums the 已完成 ones, with 0 when there are none. The outer
                            // condition keeps only documents where the two totals are equal. For
                            // example, 4 and 4 stay while 4 and 3 are dropped. The FOR XML
                            // PATH('') subquery joins the matching order numbers, each followed by
                            // a comma, so A1 and A2 give "A1,A2,", and no order gives NULL.
                            tsql = "SELECT * FROM (select distinct Saleslno,SalesDate,Peigoodlno,company_id,"
                                + "company_name=(select company_na from company where company.company_id=salesMaintion.company_id),"
                                + "brand_name,smqty=(select sum(Salesqty ) from salesMaintion as a where a.Saleslno =salesMaintion.Saleslno),compqty=(select isnull(sum(Salesqty),0) from salesMaintion as a where "
                                + "a.Saleslno =salesMaintion.Saleslno and a.opstatus='已完成' ),isOrder=(case when isOrder='1' then '是' else '否' end),"
                                + "orderslno=(select orderslno+',' from orders where orders.peigoodlno= salesMaintion.Peigoodlno for xml path('')) "
                                + "from salesMaintion ) AS aa where compqty=smqty AND " + s1;

                            // Common failure path.
                            if (!dtWork.GetDataSet(tsql, tempTablenName, ref ds))
                            {
                                SetUserSession("ServerUp", "False");
                                throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());

                            }
                            break;
                        }
                    #endregion

                    // An unrecognized key sets ServerUp to "False" and throws with the key text.
                    // Because this is inside the try, the catch below wraps the message once more.
                    default:
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg(tTableName + "，不存在");
                        }
                }
                #region 出来结果的代码处理
                // Reached only after a case has loaded its data without error. This is the one
                // place where the session flag becomes "True".
                SetUserSession("ServerUp", "True");
                //处理查询结果
                ZipSerial.Zip zip = new Zip();
                // The whole DataSet, with every table GetDataSet placed in it, is turned into the
                // returned byte array by ZipSerial.Zip.Compress. A failure during compression is
                // also caught below.
                return zip.Compress(ds);
                #endregion
            }
            catch (Exception uEx)
            {
                // Every exception from inside the try, including the method's own CapturingError
                // throws, ends here. The session flag is set to "False", and a new CapturingError
                // carrying only the trimmed message is thrown to the caller.
                SetUserSession("ServerUp", "False");
                throw CapturingError.throwErrMsg(uEx.Message.Trim());
            }

        }
        #endregion

    }
}
