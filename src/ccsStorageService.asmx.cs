/*
 * Saves one business document (a trade order, a stock count, a labelling-machine count or a
 * warehouse transfer) as one header row plus its detail rows. The tables and fixed codes are
 * chosen by the form name the client sends. AddRecno first refuses an expired login, then opens a
 * transaction on dtWork, decompresses the header object from tZipByte1 and the detail list from
 * tZipByte2, and writes them as SQL text built through EscapeSql and SqlNumber. It then reads back
 * the header's recid and commits. Any exception inside the switch rolls back and is rethrown
 * through CapturingError. The session value ServerUp becomes True only after a commit.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Services;
using System.Data;
using System.Globalization;
using AccessDataSource;
using SendSMS;
using PayWeb;
using LoginCheck;
using ConvertDataTableAndList.SaleManager;
using ConvertDataTableAndList;
using SoapExceptionHelper;


namespace priteTor
{
    public partial class ccsStorageService : System.Web.Services.WebService
    {

        #region 添加
        //recno:返回记录编号
        [WebMethod]
        public int AddRecno(string pUserLoginId, string tFrmName, byte[] tZipByte1, byte[] tZipByte2)
        {
            // The login check runs before the try block and before BeginTransaction, so a refused
            // call opens no transaction and never reaches the Rollback in the catch. A true result
            // from checkUserLoginTime means the session is treated as expired, and nothing is
            // written.
            if (checkUserLoginTime(pUserLoginId))
            {
                // ServerUp is the session flag this method uses to report the result of the last
                // save. Each failure path writes "False" before throwing, and only the paths that
                // reach dtWork.Commit write "True".
                SetUserSession("ServerUp", "False");
                // The expiry message ends with dtWork.Errmsg. Because this throw sits outside the
                // try block, whatever text dtWork last stored is passed on unchanged instead of
                // being wrapped by the catch below.
                throw CapturingError.throwErrMsg("用户登录已过期，请重新登录" + '\n' + dtWork.Errmsg.Trim());
            }

            // recno stays 0 until a case's final "Select recid" fills it through the ref overload
            // of ExecuteSQL. Each successful case returns it as the new header's record number.
            int recno = 0;
            // tmpDs is used only by the FRMFACSDNO branch, where it receives the result of the
            // per-product lookup in tspectset under the table name "tmpTable".
            DataSet tmpDs = new DataSet();
            // The DataTable created here is a placeholder. Every case replaces tmpTable with the
            // table converted from its decompressed detail list before the detail loop reads it.
            DataTable tmpTable = new DataTable(tFrmName);

            // Every exception raised inside this block ends in the catch below, including the
            // CapturingError exceptions thrown on purpose. So each failure after BeginTransaction
            // is rolled back and its message is wrapped a second time.
            try
            {

                // The transaction has to start before the header insert. The header, the detail
                // rows and, for FRMFACSDNO, the tspectset upserts are then committed or rolled
                // back as one unit.
                dtWork.BeginTransaction();
                // The form name is upper-cased and trimmed before matching, so " frmcorpinno "
                // selects the FRMCORPINNO case. A null tFrmName throws here, inside the try, and
                // is handled like any other failure.
                switch (tFrmName.ToUpper().Trim())
                {
                    // Writes a corptrade header with trankind 'ZR' and ifaffirm 0, then writes its
                    // productsummertmp detail rows with transtatus 'ZR', including itemno, fileno
                    // and po. It is the only case that decodes its details as a list of
                    // ConvertTableAndList.Item.
                    case "FRMCORPINNO": //分公司申请进货
                        // tZipByte1 must hold a BZip-compressed tradeHeader. Every string field
                        // used below is trimmed before it is escaped, so a null field in the
                        // decoded header throws and the transaction is rolled back.
                        var tmpForm1 = ConvertDataTableAndList.ZipClass.BZipDeCompress<ConvertDataTableAndList.SaleManager.tradeHeader>(tZipByte1);

                        // The header takes trandate from ToShortDateString, which follows the
                        // server's current culture, and fauditdate as today in yyyy-MM-dd. gmethod
                        // is fixed at 1, fauditstatus is the literal '已提交', and fauditsuser_id and
                        // fauditmemo are empty. tranqty and tranamt pass through SqlNumber, so
                        // they are written in invariant format with no quotes.
                        if (!dtWork.ExecuteSQL("insert into corptrade(tranlno,trandate,stock_id,socompany_id," +
                            "mdcompany_id,tranqty,tranamt,gmethod,oasuser_id, fauditstatus,fauditdate,fauditsuser_id,fauditmemo," +
                            "deliperson,linktel,deliaddr,mailingdate,mailingnumber,mailingname,trankind, ifaffirm,sale_id,memo1) values('" +
                            EscapeSql(tmpForm1.tranlno.Trim()) + "','" + System.DateTime.Now.ToShortDateString() + "','" +
                            EscapeSql(tmpForm1.stock_id.Trim()) + "','" +
                            EscapeSql(tmpForm1.socompany_id.Trim()) + "','" +
                            EscapeSql(tmpForm1.mdcompany_id.Trim()) + "'," +
                            SqlNumber(tmpForm1.tranqty) + "," + SqlNumber(tmpForm1.tranamt) + ",1,'" +
                            EscapeSql(tmpForm1.oasuser_id.Trim()) + "','已提交','" + DateTime.Now.ToString("yyyy-MM-dd") + "','','','" +
                            EscapeSql(tmpForm1.deliperson.Trim()) + "','" +
                            EscapeSql(tmpForm1.linktel.Trim()) + "','" + EscapeSql(tmpForm1.deliaddr.Trim()) + "','" +
                            EscapeSql(tmpForm1.mailingdate.Trim()) + "','" + EscapeSql(tmpForm1.mailingnumber.Trim()) + "','" +
                            EscapeSql(tmpForm1.mailingname.Trim()) + "'" + ",'ZR'" + ",0" + ",'" +
                            EscapeSql(tmpForm1.sale_id.Trim()) + "'" + ",'" + EscapeSql(tmpForm1.memo1.Trim()) + "')"))
                        {
                            // ExecuteSQL reports failure by returning false rather than throwing,
                            // so each call is checked and turned into an exception. The exception
                            // goes to the catch, which rolls back the transaction.
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("新增状态保存表头失败！" + '\n' + dtWork.Errmsg.Trim());
                        }

                        // The details are decompressed only after the header insert has succeeded.
                        // A corrupt tZipByte2 therefore fails with the header already written, and
                        // the Rollback in the catch is what removes that header again.
                        var list2 = ConvertDataTableAndList.ZipClass.BZipDeCompress<List<ConvertTableAndList.Item>>(tZipByte2);
                        // ConvertOleListToDataTable must produce columns named product_id,
                        // tradeqty, price, disc, itemno, fileno and po. Reading a DataRow by a
                        // column name the table lacks throws ArgumentException.
                        tmpTable = ConvertTableAndList.ConvertOleListToDataTable(list2, tFrmName);

                        //新增数据操作明细 
                        for (int i = 0; i <= tmpTable.Rows.Count - 1; i++)
                        {
                            // Rows whose product_id is empty or only whitespace are skipped
                            // without error, so blank grid lines sent by the client produce no
                            // detail row. An empty detail list still commits the header on its
                            // own.
                            if (!string.IsNullOrEmpty(tmpTable.Rows[i]["product_id"].ToString().Trim()))
                            {
                                // Detail rows repeat the header's tranlno as lno, socompany_id as
                                // parcompany_id, mdcompany_id as soncompany_id, and stock_id.
                                // peigoodlno stays empty. In this case disc goes through SqlNumber
                                // unchanged, so a disc of 85 is stored as 85.
                                if (!dtWork.ExecuteSQL("insert into productsummertmp(transtatus,lno,peigoodlno,trandate,parcompany_id,soncompany_id,stock_id," +
                                    "product_id,tranqty,price,disc,itemno,fileno,po) values('ZR','" +
                                    EscapeSql(tmpForm1.tranlno.Trim()) + "','','" +
                                    System.DateTime.Now.ToShortDateString() + "','" +
                                    EscapeSql(tmpForm1.socompany_id.Trim()) + "','" +
                                    EscapeSql(tmpForm1.mdcompany_id.Trim()) + "','" +
                                    EscapeSql(tmpForm1.stock_id.Trim()) + "'," +
                                    "'" + EscapeSql(tmpTable.Rows[i]["product_id"].ToString().Trim()) + "'," +
                                    SqlNumber(tmpTable.Rows[i]["tradeqty"]) + "," +
                                    SqlNumber(tmpTable.Rows[i]["price"]) + "," +
                                    SqlNumber(tmpTable.Rows[i]["disc"]) + ",'" +
                                    EscapeSql(tmpTable.Rows[i]["itemno"].ToString().Trim()) + "','" +
                                    EscapeSql(tmpTable.Rows[i]["fileno"].ToString().Trim()) + "','" +
                                    EscapeSql(tmpTable.Rows[i]["po"].ToString().Trim()) + "')"))
                                {
                                    // A failed detail insert aborts the whole save, and the header
                                    // and earlier detail rows are rolled back together with it.
                                    SetUserSession("ServerUp", "False");
                                    throw CapturingError.throwErrMsg("新增状态保存明细失败！" + '\n' + dtWork.Errmsg.Trim());
                                }
                            }
                        }

                        // The lookup runs before Commit on the same dtWork transaction, so it can
                        // read the row inserted above. It matches on tranlno alone, so it relies
                        // on tranlno identifying a single corptrade row.
                        if (!dtWork.ExecuteSQL("Select recid from corptrade where tranlno = '" + EscapeSql(tmpForm1.tranlno.Trim()) + "'", ref recno))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("返回当前笔流水号失败！" + '\n' + dtWork.Errmsg.Trim());
                        }

                        // Commit comes only after the header, all non-blank detail rows and the
                        // recid lookup have all succeeded. Returning from inside the try skips the
                        // catch, so nothing is rolled back after this point.
                        dtWork.Commit();
                        // Setting ServerUp to "True" after Commit means the flag reports success
                        // only for data that has been committed.
                        SetUserSession("ServerUp", "True");
                        // The caller receives the recid of the header row just saved, or 0 if the
                        // lookup succeeded without filling recno.
                        return recno;
                    // Same flow as FRMCORPINNO with trankind and transtatus '0T'. The details are
                    // decoded as typed TradeDetail objects, and both the header and the detail
                    // trandate use the culture-independent yyyy-MM-dd format.
                    case "FRMCORPOUTNO": //总公司申请销售发货
                        var tmpForm2 = ConvertDataTableAndList.ZipClass.BZipDeCompress<ConvertDataTableAndList.SaleManager.tradeHeader>(tZipByte1);

                        // Both trandate and fauditdate are written as today's date in yyyy-MM-dd,
                        // unlike the ToShortDateString form that most other cases use for
                        // trandate.
                        if (!dtWork.ExecuteSQL("insert into corptrade(tranlno,trandate,stock_id,socompany_id," +
                            "mdcompany_id,tranqty,tranamt,gmethod,oasuser_id, fauditstatus,fauditdate,fauditsuser_id,fauditmemo," +
                            "deliperson,linktel,deliaddr,mailingdate,mailingnumber,mailingname,trankind, ifaffirm,sale_id,memo1) values('" +
                            EscapeSql(tmpForm2.tranlno.Trim()) + "','" + System.DateTime.Now.ToString("yyyy-MM-dd") + "','" +
                            EscapeSql(tmpForm2.stock_id.Trim()) + "','" +
                            EscapeSql(tmpForm2.socompany_id.Trim()) + "','" +
                            EscapeSql(tmpForm2.mdcompany_id.Trim()) + "'," +
                            SqlNumber(tmpForm2.tranqty) + "," + SqlNumber(tmpForm2.tranamt) + ",1,'" +
                            EscapeSql(tmpForm2.oasuser_id.Trim()) + "','已提交','" + DateTime.Now.ToString("yyyy-MM-dd") + "','','','" +
                            EscapeSql(tmpForm2.deliperson.Trim()) + "','" +
                            EscapeSql(tmpForm2.linktel.Trim()) + "','" + EscapeSql(tmpForm2.deliaddr.Trim()) + "','" +
                            EscapeSql(tmpForm2.mailingdate.Trim()) + "','" + EscapeSql(tmpForm2.mailingnumber.Trim()) + "','" +
                            EscapeSql(tmpForm2.mailingname.Trim()) + "'" + ",'0T'" + ",0" + ",'" +
                            EscapeSql(tmpForm2.sale_id.Trim()) + "'" + ",'" + EscapeSql(tmpForm2.memo1.Trim()) + "')"))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("新增状态保存表头失败！" + '\n' + dtWork.Errmsg.Trim());
                        }

                        // tZipByte2 must hold a BZip-compressed List of TradeDetail.
                        // ConvertListToDataTable turns it into the table whose columns the loop
                        // below reads by name.
                        var details = ConvertDataTableAndList.ZipClass.BZipDeCompress<List<ConvertDataTableAndList.SaleManager.TradeDetail>>(tZipByte2);
                        // The table is named after tFrmName. Only the column names matter to the
                        // loop below.
                        tmpTable = ConvertTableAndList.ConvertListToDataTable(details, tFrmName);

                        //新增数据操作明细 
                        for (int i = 0; i <= tmpTable.Rows.Count - 1; i++)
                        {
                            // Blank product_id rows are skipped here as in the other cases, so
                            // they add no detail row and raise no error.
                            if (!string.IsNullOrEmpty(tmpTable.Rows[i]["product_id"].ToString().Trim()))
                            {
                                // Same column set as FRMCORPINNO, including itemno, fileno and po,
                                // and disc again passes through SqlNumber without scaling.
                                if (!dtWork.ExecuteSQL("insert into " +
                                    "productsummertmp(transtatus,lno,peigoodlno,trandate,parcompany_id,soncompany_id," +
                                    "stock_id,product_id,tranqty,price,disc,itemno,fileno,po) values('0T','" +
                                    EscapeSql(tmpForm2.tranlno.Trim()) + "','','" +
                                    System.DateTime.Now.ToString("yyyy-MM-dd") + "','" +
                                    EscapeSql(tmpForm2.socompany_id.Trim()) + "','" +
                                    EscapeSql(tmpForm2.mdcompany_id.Trim()) + "','" +
                                    EscapeSql(tmpForm2.stock_id.Trim()) + "'," +
                                    "'" + EscapeSql(tmpTable.Rows[i]["product_id"].ToString().Trim()) + "'," +
                                    SqlNumber(tmpTable.Rows[i]["tradeqty"]) + "," +
                                    SqlNumber(tmpTable.Rows[i]["price"]) + "," +
                                    SqlNumber(tmpTable.Rows[i]["disc"]) + ",'" +
                                    EscapeSql(tmpTable.Rows[i]["itemno"].ToString().Trim()) + "','" +
                                    EscapeSql(tmpTable.Rows[i]["fileno"].ToString().Trim()) + "','" +
                                    EscapeSql(tmpTable.Rows[i]["po"].ToString().Trim()) + "')"))
                                {
                                    SetUserSession("ServerUp", "False");
                                    throw CapturingError.throwErrMsg("新增状态保存明细失败！" + '\n' + dtWork.Errmsg.Trim());
                                }
                            }
                        }

                        // The recid is read inside the open transaction, before Commit, so the new
                        // header is visible to the lookup.
                        if (!dtWork.ExecuteSQL("Select recid from corptrade where tranlno = '" + EscapeSql(tmpForm2.tranlno.Trim()) + "'", ref recno))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("返回当前笔流水号失败！" + '\n' + dtWork.Errmsg.Trim());
                        }

                        // The commit covers the header and every detail insert made for this form.
                        dtWork.Commit();
                        SetUserSession("ServerUp", "True");

                        return recno;
                    // Writes a corptrade header with trankind '1T' and fauditdate '1900-01-01',
                    // then detail rows with transtatus '1T' that have no itemno, fileno or po
                    // columns.
                    case "FRMFACBKNO": //分公司退货
                        var tmpForm3 = ConvertDataTableAndList.ZipClass.BZipDeCompress<ConvertDataTableAndList.SaleManager.tradeHeader>(tZipByte1);

                        // fauditdate is the fixed literal '1900-01-01', and trandate comes from
                        // ToShortDateString in the server's culture.
                        if (!dtWork.ExecuteSQL("insert into corptrade(tranlno,trandate,stock_id,socompany_id," +
                            "mdcompany_id,tranqty,tranamt,gmethod,oasuser_id, fauditstatus,fauditdate,fauditsuser_id,fauditmemo," +
                            "deliperson,linktel,deliaddr,mailingdate,mailingnumber,mailingname,trankind, ifaffirm,sale_id,memo1) values('" +
                            EscapeSql(tmpForm3.tranlno.Trim()) + "','" + System.DateTime.Now.ToShortDateString() + "','" +
                            EscapeSql(tmpForm3.stock_id.Trim()) + "','" +
                            EscapeSql(tmpForm3.socompany_id.Trim()) + "','" +
                            EscapeSql(tmpForm3.mdcompany_id.Trim()) + "'," +
                            SqlNumber(tmpForm3.tranqty) + "," + SqlNumber(tmpForm3.tranamt) + ",1,'" +
                            EscapeSql(tmpForm3.oasuser_id.Trim()) + "','已提交','1900-01-01','','','" +
                            EscapeSql(tmpForm3.deliperson.Trim()) + "','" +
                            EscapeSql(tmpForm3.linktel.Trim()) + "','" + EscapeSql(tmpForm3.deliaddr.Trim()) + "','" +
                            EscapeSql(tmpForm3.mailingdate.Trim()) + "','" + EscapeSql(tmpForm3.mailingnumber.Trim()) + "','" +
                            EscapeSql(tmpForm3.mailingname.Trim()) + "'" + ",'1T'" + ",0" + ",'" +
                            EscapeSql(tmpForm3.sale_id.Trim()) + "'" + ",'" + EscapeSql(tmpForm3.memo1.Trim()) + "')"))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("新增状态保存表头失败！" + '\n' + dtWork.Errmsg.Trim());
                        }

                        // The detail payload is decoded as a List of TradeDetail, as in every
                        // trade case except FRMCORPINNO.
                        var tmpDetails3 = ConvertDataTableAndList.ZipClass.BZipDeCompress<List<ConvertDataTableAndList.SaleManager.TradeDetail>>(tZipByte2);
                        tmpTable = ConvertTableAndList.ConvertListToDataTable(tmpDetails3, tFrmName);

                        //新增数据操作明细 
                        for (int i = 0; i <= tmpTable.Rows.Count - 1; i++)
                        {
                            // Only rows with a non-blank product_id are inserted.
                            if (!string.IsNullOrEmpty(tmpTable.Rows[i]["product_id"].ToString().Trim()))
                            {
                                // Unlike FRMCORPINNO and FRMCORPOUTNO, disc is parsed and divided
                                // by 100 before it is written. For example, a disc of "85" becomes
                                // 0.85 and "100" becomes 1. A non-numeric or empty disc throws
                                // FormatException, which rolls back the save.
                                if (!dtWork.ExecuteSQL("insert into productsummertmp(transtatus,lno,peigoodlno,trandate,parcompany_id,soncompany_id," +
                                    "stock_id,product_id,tranqty,price,disc) values('1T','" +
                                    EscapeSql(tmpForm3.tranlno.Trim()) + "','','" +
                                    System.DateTime.Now.ToShortDateString() + "','" +
                                    EscapeSql(tmpForm3.socompany_id.Trim()) + "','" +
                                    EscapeSql(tmpForm3.mdcompany_id.Trim()) + "','" +
                                    EscapeSql(tmpForm3.stock_id.Trim()) + "'," +
                                    "'" + EscapeSql(tmpTable.Rows[i]["product_id"].ToString().Trim()) + "'," +
                                    SqlNumber(tmpTable.Rows[i]["tradeqty"]) + "," +
                                    SqlNumber(tmpTable.Rows[i]["price"]) + "," +
                                    decimal.Parse(tmpTable.Rows[i]["disc"].ToString().Trim()) / 100 + ")"))
                                {
                                    SetUserSession("ServerUp", "False");
                                    throw CapturingError.throwErrMsg("新增状态保存表头失败！" + '\n' + dtWork.Errmsg.Trim());
                                }
                            }
                        }

                        // recno is filled from corptrade by this case's tranlno and returned after
                        // Commit.
                        if (!dtWork.ExecuteSQL("Select recid from corptrade where tranlno = '" + EscapeSql(tmpForm3.tranlno.Trim()) + "'", ref recno))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("返回当前笔流水号失败！" + '\n' + dtWork.Errmsg.Trim());
                        }

                        dtWork.Commit();
                        SetUserSession("ServerUp", "True");

                        return recno;
                    // Writes a corptrade header with trankind 'ZF' and also sets ifzf to 1, which
                    // only this case and FRMZFBKNO do. The detail rows use transtatus 'ZF' and a
                    // disc scaled by 1/100.
                    case "FRMCORPZFNO": //总公司销售发货
                        var tmpForm4 = ConvertDataTableAndList.ZipClass.BZipDeCompress<ConvertDataTableAndList.SaleManager.tradeHeader>(tZipByte1);

                        // The column list has ifzf after ifaffirm, so the values list carries ",0"
                        // for ifaffirm and then ",1" for ifzf. Both lists must keep the same order
                        // if either is changed.
                        if (!dtWork.ExecuteSQL("insert into corptrade(tranlno,trandate,stock_id,socompany_id," +
                            "mdcompany_id,tranqty,tranamt,gmethod,oasuser_id, fauditstatus,fauditdate,fauditsuser_id,fauditmemo," +
                            "deliperson,linktel,deliaddr,mailingdate,mailingnumber,mailingname,trankind, ifaffirm,ifzf,sale_id,memo1) values('" +
                            EscapeSql(tmpForm4.tranlno.Trim()) + "','" + System.DateTime.Now.ToShortDateString() + "','" +
                            EscapeSql(tmpForm4.stock_id.Trim()) + "','" +
                            EscapeSql(tmpForm4.socompany_id.Trim()) + "','" +
                            EscapeSql(tmpForm4.mdcompany_id.Trim()) + "'," +
                            SqlNumber(tmpForm4.tranqty) + "," + SqlNumber(tmpForm4.tranamt) + ",1,'" +
                            EscapeSql(tmpForm4.oasuser_id.Trim()) + "','已提交','1900-01-01','','','" +
                            EscapeSql(tmpForm4.deliperson.Trim()) + "','" +
                            EscapeSql(tmpForm4.linktel.Trim()) + "','" + EscapeSql(tmpForm4.deliaddr.Trim()) + "','" +
                            EscapeSql(tmpForm4.mailingdate.Trim()) + "','" + EscapeSql(tmpForm4.mailingnumber.Trim()) + "','" +
                            EscapeSql(tmpForm4.mailingname.Trim()) + "'" + ",'ZF'" + ",0" + ",1,'" +
                            EscapeSql(tmpForm4.sale_id.Trim()) + "'" + ",'" + EscapeSql(tmpForm4.memo1.Trim()) + "')"))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("新增状态保存表头失败！" + '\n' + dtWork.Errmsg.Trim());
                        }

                        // Details are decoded from tZipByte2 only after the header insert has
                        // succeeded.
                        var details4 = ConvertDataTableAndList.ZipClass.BZipDeCompress<List<ConvertDataTableAndList.SaleManager.TradeDetail>>(tZipByte2);
                        tmpTable = ConvertTableAndList.ConvertListToDataTable(details4, tFrmName);

                        //新增数据操作明细 
                        for (int i = 0; i <= tmpTable.Rows.Count - 1; i++)
                        {
                            if (!string.IsNullOrEmpty(tmpTable.Rows[i]["product_id"].ToString().Trim()))
                            {
                                // disc is stored divided by 100, for example 85 → 0.85. price and
                                // tradeqty go through SqlNumber unchanged.
                                if (!dtWork.ExecuteSQL("insert into productsummertmp(transtatus,lno,peigoodlno,trandate,parcompany_id,soncompany_id," +
                                    "stock_id,product_id,tranqty,price,disc) values('ZF','" +
                                    EscapeSql(tmpForm4.tranlno.Trim()) + "','','" +
                                    System.DateTime.Now.ToShortDateString() + "','" +
                                    EscapeSql(tmpForm4.socompany_id.Trim()) + "','" +
                                    EscapeSql(tmpForm4.mdcompany_id.Trim()) + "','" +
                                    EscapeSql(tmpForm4.stock_id.Trim()) + "'," +
                                    "'" + EscapeSql(tmpTable.Rows[i]["product_id"].ToString().Trim()) + "'," +
                                    SqlNumber(tmpTable.Rows[i]["tradeqty"]) + "," +
                                    SqlNumber(tmpTable.Rows[i]["price"]) + "," +
                                    decimal.Parse(tmpTable.Rows[i]["disc"].ToString().Trim()) / 100 + ")"))
                                {
                                    SetUserSession("ServerUp", "False");
                                    throw CapturingError.throwErrMsg("新增状态保存明细失败！" + '\n' + dtWork.Errmsg.Trim());
                                }
                            }
                        }

                        // The recid lookup uses the trimmed tranlno, matching the value written
                        // into the header.
                        if (!dtWork.ExecuteSQL("Select recid from corptrade where tranlno = '" + EscapeSql(tmpForm4.tranlno.Trim()) + "'", ref recno))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("返回当前笔流水号失败！" + '\n' + dtWork.Errmsg.Trim());
                        }

                        dtWork.Commit();
                        SetUserSession("ServerUp", "True");

                        return recno;
                    // Writes a corptrade header with trankind 'ZF', ifaffirm 0 and no ifzf column.
                    // trandate and fauditdate are today in yyyy-MM-dd. The detail rows use
                    // transtatus 'ZF' with trandate from ToShortDateString.
                    case "FRMCORPSDNO": //分公司申请退货
                        var tmpForm5 = ConvertDataTableAndList.ZipClass.BZipDeCompress<ConvertDataTableAndList.SaleManager.tradeHeader>(tZipByte1);

                        // This header's trandate uses yyyy-MM-dd while its detail rows below use
                        // ToShortDateString, so the two dates match in text only when the server
                        // culture's short date has that same form.
                        if (!dtWork.ExecuteSQL("insert into corptrade(tranlno,trandate,stock_id,socompany_id," +
                            "mdcompany_id,tranqty,tranamt,gmethod,oasuser_id, fauditstatus,fauditdate,fauditsuser_id,fauditmemo," +
                            "deliperson,linktel,deliaddr,mailingdate,mailingnumber,mailingname,trankind, ifaffirm,sale_id,memo1) values('" +
                            EscapeSql(tmpForm5.tranlno.Trim()) + "','" + System.DateTime.Now.ToString("yyyy-MM-dd") + "','" +
                            EscapeSql(tmpForm5.stock_id.Trim()) + "','" +
                            EscapeSql(tmpForm5.socompany_id.Trim()) + "','" +
                            EscapeSql(tmpForm5.mdcompany_id.Trim()) + "'," +
                            SqlNumber(tmpForm5.tranqty) + "," + SqlNumber(tmpForm5.tranamt) + ",1,'" +
                            EscapeSql(tmpForm5.oasuser_id.Trim()) + "','已提交','" + DateTime.Now.ToString("yyyy-MM-dd") + "','','','" +
                            EscapeSql(tmpForm5.deliperson.Trim()) + "','" +
                            EscapeSql(tmpForm5.linktel.Trim()) + "','" + EscapeSql(tmpForm5.deliaddr.Trim()) + "','" +
                            EscapeSql(tmpForm5.mailingdate.Trim()) + "','" + EscapeSql(tmpForm5.mailingnumber.Trim()) + "','" +
                            EscapeSql(tmpForm5.mailingname.Trim()) + "'" + ",'ZF'" + ",0" + ",'" +
                            EscapeSql(tmpForm5.sale_id.Trim()) + "'" + ",'" + EscapeSql(tmpForm5.memo1.Trim()) + "')"))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("新增状态保存表头失败！" + '\n' + dtWork.Errmsg.Trim());
                        }

                        var tmpDetails5 = ConvertDataTableAndList.ZipClass.BZipDeCompress<List<ConvertDataTableAndList.SaleManager.TradeDetail>>(tZipByte2);
                        tmpTable = ConvertTableAndList.ConvertListToDataTable(tmpDetails5, tFrmName);

                        //新增数据操作明细 
                        for (int i = 0; i <= tmpTable.Rows.Count - 1; i++)
                        {
                            if (!string.IsNullOrEmpty(tmpTable.Rows[i]["product_id"].ToString().Trim()))
                            {
                                // disc is divided by 100 before it is written, as in the other
                                // 'ZF' detail inserts.
                                if (!dtWork.ExecuteSQL("insert into productsummertmp(transtatus,lno,peigoodlno,trandate,parcompany_id,soncompany_id,stock_id," +
                                    "product_id,tranqty,price,disc) values('ZF','" +
                                    EscapeSql(tmpForm5.tranlno.Trim()) + "','','" +
                                    System.DateTime.Now.ToShortDateString() + "','" +
                                    EscapeSql(tmpForm5.socompany_id.Trim()) + "','" +
                                    EscapeSql(tmpForm5.mdcompany_id.Trim()) + "','" +
                                    EscapeSql(tmpForm5.stock_id.Trim()) + "'," +
                                    "'" + EscapeSql(tmpTable.Rows[i]["product_id"].ToString().Trim()) + "'," +
                                    SqlNumber(tmpTable.Rows[i]["tradeqty"]) + "," +
                                    SqlNumber(tmpTable.Rows[i]["price"]) + "," +
                                    decimal.Parse(tmpTable.Rows[i]["disc"].ToString().Trim()) / 100 + ")"))
                                {
                                    SetUserSession("ServerUp", "False");
                                    throw CapturingError.throwErrMsg("新增状态保存明细失败！" + '\n' + dtWork.Errmsg.Trim());
                                }
                            }
                        }

                        // The recid returned comes from corptrade, where this header was inserted.
                        if (!dtWork.ExecuteSQL("Select recid from corptrade where tranlno = '" + EscapeSql(tmpForm5.tranlno.Trim()) + "'", ref recno))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("返回当前笔流水号失败！" + '\n' + dtWork.Errmsg.Trim());
                        }

                        dtWork.Commit();
                        SetUserSession("ServerUp", "True");

                        return recno;
                    // Writes a corptrade header with trankind '0B', but its detail rows use
                    // transtatus '0T'. The detail rows carry fixed company codes, a fixed price
                    // and disc, and a generated itemno in place of the client's price and
                    // discount.
                    case "FRMCORPDCNO": //总公司退货
                        var tmpForm6 = ConvertDataTableAndList.ZipClass.BZipDeCompress<ConvertDataTableAndList.SaleManager.tradeHeader>(tZipByte1);

                        // The header still takes socompany_id and mdcompany_id from the client,
                        // while the detail rows below write '00' for both parcompany_id and
                        // soncompany_id.
                        if (!dtWork.ExecuteSQL("insert into corptrade(tranlno,trandate,stock_id,socompany_id," +
                            "mdcompany_id,tranqty,tranamt,gmethod,oasuser_id, fauditstatus,fauditdate,fauditsuser_id,fauditmemo," +
                            "deliperson,linktel,deliaddr,mailingdate,mailingnumber,mailingname,trankind,ifaffirm, sale_id,memo1) values('" +
                            EscapeSql(tmpForm6.tranlno.Trim()) + "','" + System.DateTime.Now.ToShortDateString() + "','" +
                            EscapeSql(tmpForm6.stock_id.Trim()) + "','" +
                            EscapeSql(tmpForm6.socompany_id.Trim()) + "','" +
                            EscapeSql(tmpForm6.mdcompany_id.Trim()) + "'," +
                            SqlNumber(tmpForm6.tranqty) + "," + SqlNumber(tmpForm6.tranamt) + ",1,'" +
                            EscapeSql(tmpForm6.oasuser_id.Trim()) + "','已提交','1900-01-01','','','" +
                            EscapeSql(tmpForm6.deliperson.Trim()) + "','" +
                            EscapeSql(tmpForm6.linktel.Trim()) + "','" + EscapeSql(tmpForm6.deliaddr.Trim()) + "','" +
                            EscapeSql(tmpForm6.mailingdate.Trim()) + "','" + EscapeSql(tmpForm6.mailingnumber.Trim()) + "','" +
                            EscapeSql(tmpForm6.mailingname.Trim()) + "'" + ",'0B'" + ",0" + ",'" +
                            EscapeSql(tmpForm6.sale_id.Trim()) + "'" + ",'" + EscapeSql(tmpForm6.memo1.Trim()) + "')"))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("新增状态保存表头失败！" + '\n' + dtWork.Errmsg.Trim());
                        }

                        // Only product_id and tradeqty are read from the converted details in this
                        // case. Any price or disc the client sends is ignored.
                        var tmpDetails6 = ConvertDataTableAndList.ZipClass.BZipDeCompress<List<ConvertDataTableAndList.SaleManager.TradeDetail>>(tZipByte2);
                        tmpTable = ConvertTableAndList.ConvertListToDataTable(tmpDetails6, tFrmName);

                        //新增数据操作明细 
                        for (int i = 0; i <= tmpTable.Rows.Count - 1; i++)
                        {
                            // A blank product_id row is skipped, but it still uses up its index i,
                            // so the itemno numbers below keep gaps where rows were skipped.
                            if (!string.IsNullOrEmpty(tmpTable.Rows[i]["product_id"].ToString().Trim()))
                            {
                                // itemno is the 1-based row index padded to five digits with a '0'
                                // appended. Row i=0 gives "000010" and row i=11 gives "000120".
                                // price is fixed at 0 and disc at 1.
                                if (!dtWork.ExecuteSQL("insert into productsummertmp(transtatus,lno,peigoodlno,trandate,parcompany_id,soncompany_id,stock_id," +
                                    "product_id,tranqty,price,disc,itemno) values('0T','" +
                                    EscapeSql(tmpForm6.tranlno.Trim()) + "','','" +
                                    System.DateTime.Now.ToShortDateString() + "','00','00','" +
                                    EscapeSql(tmpForm6.stock_id.Trim()) + "'," +
                                    "'" + EscapeSql(tmpTable.Rows[i]["product_id"].ToString().Trim()) + "'," +
                                    SqlNumber(tmpTable.Rows[i]["tradeqty"]) + ",0,1,'" +
                                    (i + 1).ToString("D5") + "0')"))
                                {
                                    SetUserSession("ServerUp", "False");
                                    throw CapturingError.throwErrMsg("新增状态保存明细失败！" + '\n' + dtWork.Errmsg.Trim());
                                }
                            }
                        }

                        // The recid comes from corptrade by this header's tranlno.
                        if (!dtWork.ExecuteSQL("Select recid from corptrade where tranlno = '" + EscapeSql(tmpForm6.tranlno.Trim()) + "'", ref recno))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("返回当前笔流水号失败！" + '\n' + dtWork.Errmsg.Trim());
                        }

                        dtWork.Commit();
                        SetUserSession("ServerUp", "True");

                        return recno;
                    // Writes a corptrade header with trankind 'ZF' and fauditdate '1900-01-01',
                    // then 'ZF' detail rows with disc scaled by 1/100. The SQL is the same as
                    // FRMZFINNO except for the names of the local variables.
                    case "FRMFACINNO": //分公司销售表头表身
                        var tmpForm7 = ConvertDataTableAndList.ZipClass.BZipDeCompress<ConvertDataTableAndList.SaleManager.tradeHeader>(tZipByte1);

                        // The header SQL writes ifaffirm 0 and no ifzf column, as in FRMCORPSDNO
                        // and FRMZFINNO.
                        if (!dtWork.ExecuteSQL("insert into corptrade(tranlno,trandate,stock_id,socompany_id," +
                            "mdcompany_id,tranqty,tranamt,gmethod,oasuser_id, fauditstatus,fauditdate,fauditsuser_id,fauditmemo," +
                            "deliperson,linktel,deliaddr,mailingdate,mailingnumber,mailingname,trankind,ifaffirm, sale_id,memo1) values('" +
                            EscapeSql(tmpForm7.tranlno.Trim()) + "','" + System.DateTime.Now.ToShortDateString() + "','" +
                            EscapeSql(tmpForm7.stock_id.Trim()) + "','" +
                            EscapeSql(tmpForm7.socompany_id.Trim()) + "','" +
                            EscapeSql(tmpForm7.mdcompany_id.Trim()) + "'," +
                            SqlNumber(tmpForm7.tranqty) + "," + SqlNumber(tmpForm7.tranamt) + ",1,'" +
                            EscapeSql(tmpForm7.oasuser_id.Trim()) + "','已提交','1900-01-01','','','" +
                            EscapeSql(tmpForm7.deliperson.Trim()) + "','" +
                            EscapeSql(tmpForm7.linktel.Trim()) + "','" + EscapeSql(tmpForm7.deliaddr.Trim()) + "','" +
                            EscapeSql(tmpForm7.mailingdate.Trim()) + "','" + EscapeSql(tmpForm7.mailingnumber.Trim()) + "','" +
                            EscapeSql(tmpForm7.mailingname.Trim()) + "'" + ",'ZF'" + ",0" + ",'" +
                            EscapeSql(tmpForm7.sale_id.Trim()) + "'" + ",'" + EscapeSql(tmpForm7.memo1.Trim()) + "')"))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("新增状态保存表头失败！" + '\n' + dtWork.Errmsg.Trim());
                        }

                        var tmpDetails7 = ConvertDataTableAndList.ZipClass.BZipDeCompress<List<ConvertDataTableAndList.SaleManager.TradeDetail>>(tZipByte2);
                        tmpTable = ConvertTableAndList.ConvertListToDataTable(tmpDetails7, tFrmName);

                        //新增数据操作明细 
                        for (int i = 0; i <= tmpTable.Rows.Count - 1; i++)
                        {
                            if (!string.IsNullOrEmpty(tmpTable.Rows[i]["product_id"].ToString().Trim()))
                            {
                                // Each non-blank row writes one productsummertmp line whose lno is
                                // the header's tranlno, so the detail rows can be found from the
                                // header.
                                if (!dtWork.ExecuteSQL("insert into productsummertmp(transtatus,lno,peigoodlno,trandate,parcompany_id,soncompany_id,stock_id," +
                                    "product_id,tranqty,price,disc) values('ZF','" +
                                    EscapeSql(tmpForm7.tranlno.Trim()) + "','','" +
                                    System.DateTime.Now.ToShortDateString() + "','" +
                                    EscapeSql(tmpForm7.socompany_id.Trim()) + "','" +
                                    EscapeSql(tmpForm7.mdcompany_id.Trim()) + "','" +
                                    EscapeSql(tmpForm7.stock_id.Trim()) + "'," +
                                    "'" + EscapeSql(tmpTable.Rows[i]["product_id"].ToString().Trim()) + "'," +
                                    SqlNumber(tmpTable.Rows[i]["tradeqty"]) + "," +
                                    SqlNumber(tmpTable.Rows[i]["price"]) + "," +
                                    decimal.Parse(tmpTable.Rows[i]["disc"].ToString().Trim()) / 100 + ")"))
                                {
                                    SetUserSession("ServerUp", "False");
                                    throw CapturingError.throwErrMsg("新增状态保存表头失败！" + '\n' + dtWork.Errmsg.Trim());
                                }
                            }
                        }

                        // Fails the save if the lookup of the recid by tranlno reports an error.
                        if (!dtWork.ExecuteSQL("Select recid from corptrade where tranlno = '" + EscapeSql(tmpForm7.tranlno.Trim()) + "'", ref recno))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("返回当前笔流水号失败！" + '\n' + dtWork.Errmsg.Trim());
                        }

                        dtWork.Commit();
                        SetUserSession("ServerUp", "True");

                        return recno;
                    // Same statements as FRMFACINNO: a 'ZF' corptrade header with ifaffirm 0 and
                    // 'ZF' detail rows whose disc is divided by 100.
                    case "FRMZFINNO": //总公司销售表头表身
                        var tmpForm8 = ConvertDataTableAndList.ZipClass.BZipDeCompress<ConvertDataTableAndList.SaleManager.tradeHeader>(tZipByte1);

                        // trandate comes from ToShortDateString and fauditdate is fixed at
                        // '1900-01-01'.
                        if (!dtWork.ExecuteSQL("insert into corptrade(tranlno,trandate,stock_id,socompany_id," +
                            "mdcompany_id,tranqty,tranamt,gmethod,oasuser_id, fauditstatus,fauditdate,fauditsuser_id,fauditmemo," +
                            "deliperson,linktel,deliaddr,mailingdate,mailingnumber,mailingname,trankind,ifaffirm, sale_id,memo1) values('" +
                            EscapeSql(tmpForm8.tranlno.Trim()) + "','" + System.DateTime.Now.ToShortDateString() + "','" +
                            EscapeSql(tmpForm8.stock_id.Trim()) + "','" +
                            EscapeSql(tmpForm8.socompany_id.Trim()) + "','" +
                            EscapeSql(tmpForm8.mdcompany_id.Trim()) + "'," +
                            SqlNumber(tmpForm8.tranqty) + "," + SqlNumber(tmpForm8.tranamt) + ",1,'" +
                            EscapeSql(tmpForm8.oasuser_id.Trim()) + "','已提交','1900-01-01','','','" +
                            EscapeSql(tmpForm8.deliperson.Trim()) + "','" +
                            EscapeSql(tmpForm8.linktel.Trim()) + "','" + EscapeSql(tmpForm8.deliaddr.Trim()) + "','" +
                            EscapeSql(tmpForm8.mailingdate.Trim()) + "','" + EscapeSql(tmpForm8.mailingnumber.Trim()) + "','" +
                            EscapeSql(tmpForm8.mailingname.Trim()) + "'" + ",'ZF'" + ",0" + ",'" +
                            EscapeSql(tmpForm8.sale_id.Trim()) + "'" + ",'" + EscapeSql(tmpForm8.memo1.Trim()) + "')"))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("新增状态保存表头失败！" + '\n' + dtWork.Errmsg.Trim());
                        }

                        var tmpDetails8 = ConvertDataTableAndList.ZipClass.BZipDeCompress<List<ConvertDataTableAndList.SaleManager.TradeDetail>>(tZipByte2);
                        tmpTable = ConvertTableAndList.ConvertListToDataTable(tmpDetails8, tFrmName);

                        //新增数据操作明细 
                        for (int i = 0; i <= tmpTable.Rows.Count - 1; i++)
                        {
                            if (!string.IsNullOrEmpty(tmpTable.Rows[i]["product_id"].ToString().Trim()))
                            {
                                // A disc that cannot be parsed as a decimal throws here, and the
                                // catch then rolls back the header and the earlier detail rows.
                                if (!dtWork.ExecuteSQL("insert into productsummertmp(transtatus,lno,peigoodlno,trandate,parcompany_id,soncompany_id,stock_id," +
                                    "product_id,tranqty,price,disc) values('ZF','" +
                                    EscapeSql(tmpForm8.tranlno.Trim()) + "','','" +
                                    System.DateTime.Now.ToShortDateString() + "','" +
                                    EscapeSql(tmpForm8.socompany_id.Trim()) + "','" +
                                    EscapeSql(tmpForm8.mdcompany_id.Trim()) + "','" +
                                    EscapeSql(tmpForm8.stock_id.Trim()) + "'," +
                                    "'" + EscapeSql(tmpTable.Rows[i]["product_id"].ToString().Trim()) + "'," +
                                    SqlNumber(tmpTable.Rows[i]["tradeqty"]) + "," +
                                    SqlNumber(tmpTable.Rows[i]["price"]) + "," +
                                    decimal.Parse(tmpTable.Rows[i]["disc"].ToString().Trim()) / 100 + ")"))
                                {
                                    SetUserSession("ServerUp", "False");
                                    throw CapturingError.throwErrMsg("新增状态保存明细失败！" + '\n' + dtWork.Errmsg.Trim());
                                }
                            }
                        }

                        // The returned recid comes from corptrade for this tranlno.
                        if (!dtWork.ExecuteSQL("Select recid from corptrade where tranlno = '" + EscapeSql(tmpForm8.tranlno.Trim()) + "'", ref recno))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("返回当前笔流水号失败！" + '\n' + dtWork.Errmsg.Trim());
                        }

                        dtWork.Commit();
                        SetUserSession("ServerUp", "True");

                        return recno;
                    // Writes a companytrade header with trankind '1F' and detail rows with
                    // transtatus '1F'. For each product it also inserts or updates that product's
                    // tspectset row for the receiving company.
                    case "FRMFACSDNO": //发货
                        var tmpForm9 = ConvertDataTableAndList.ZipClass.BZipDeCompress<ConvertDataTableAndList.SaleManager.tradeHeader>(tZipByte1);

                        // companytrade has no ifaffirm column in this statement, so the values
                        // list goes straight from '1F' to sale_id.
                        if (!dtWork.ExecuteSQL("insert into companytrade(tranlno,trandate,stock_id,socompany_id," +
                            "mdcompany_id,tranqty,tranamt,gmethod,oasuser_id, fauditstatus,fauditdate,fauditsuser_id,fauditmemo," +
                            "deliperson,linktel,deliaddr,mailingdate,mailingnumber,mailingname,trankind, sale_id,memo1) values('" +
                            EscapeSql(tmpForm9.tranlno.Trim()) + "','" + System.DateTime.Now.ToShortDateString() + "','" +
                            EscapeSql(tmpForm9.stock_id.Trim()) + "','" +
                            EscapeSql(tmpForm9.socompany_id.Trim()) + "','" +
                            EscapeSql(tmpForm9.mdcompany_id.Trim()) + "'," +
                            SqlNumber(tmpForm9.tranqty) + "," + SqlNumber(tmpForm9.tranamt) + ",1,'" +
                            EscapeSql(tmpForm9.oasuser_id.Trim()) + "','已提交','1900-01-01','','','" +
                            EscapeSql(tmpForm9.deliperson.Trim()) + "','" +
                            EscapeSql(tmpForm9.linktel.Trim()) + "','" + EscapeSql(tmpForm9.deliaddr.Trim()) + "','" +
                            EscapeSql(tmpForm9.mailingdate.Trim()) + "','" + EscapeSql(tmpForm9.mailingnumber.Trim()) + "','" +
                            EscapeSql(tmpForm9.mailingname.Trim()) + "'" + ",'1F'" + ",'" +
                            EscapeSql(tmpForm9.sale_id.Trim()) + "'" + ",'" + EscapeSql(tmpForm9.memo1.Trim()) + "')"))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("新增保存发货表头数据失败！" + '\n' + dtWork.Errmsg.Trim());
                        }

                        var tmpDetails9 = ConvertDataTableAndList.ZipClass.BZipDeCompress<List<ConvertDataTableAndList.SaleManager.TradeDetail>>(tZipByte2);
                        tmpTable = ConvertTableAndList.ConvertListToDataTable(tmpDetails9, tFrmName);

                        //新增数据操作明细 
                        for (int i = 0; i <= tmpTable.Rows.Count - 1; i++)
                        {
                            if (!string.IsNullOrEmpty(tmpTable.Rows[i]["product_id"].ToString().Trim()))
                            {
                                // In productsummertmp the discount is stored divided by 100, while
                                // the tspectset statements below store it unscaled. A disc of 85
                                // becomes 0.85 here and 85 in tspectset.
                                if (!dtWork.ExecuteSQL("insert into productsummertmp(transtatus,lno,peigoodlno,trandate,parcompany_id,soncompany_id,stock_id," +
                                    "product_id,tranqty,price,disc) values('1F','" +
                                    EscapeSql(tmpForm9.tranlno.Trim()) + "','','" +
                                    System.DateTime.Now.ToShortDateString() + "','" +
                                    EscapeSql(tmpForm9.socompany_id.Trim()) + "','" +
                                    EscapeSql(tmpForm9.mdcompany_id.Trim()) + "','" +
                                    EscapeSql(tmpForm9.stock_id.Trim()) + "'," +
                                    "'" + EscapeSql(tmpTable.Rows[i]["product_id"].ToString().Trim()) + "'," +
                                    SqlNumber(tmpTable.Rows[i]["tradeqty"]) + "," +
                                    SqlNumber(tmpTable.Rows[i]["price"]) + "," +
                                    decimal.Parse(tmpTable.Rows[i]["disc"].ToString().Trim()) / 100 + ")"))
                                {
                                    SetUserSession("ServerUp", "False");
                                    throw CapturingError.throwErrMsg("保存发货明细数据失败！" + '\n' + dtWork.Errmsg.Trim());
                                }

                                #region 零售商单价存盘处理
                                // Looks up an existing tspectset row for the pair mdcompany_id (as
                                // twocompany_id) and product_id. The result lands in tmpDs under
                                // the table name "tmpTable", which the count check below reads.
                                if (!dtWork.GetDataSet("select product_id from tspectset where twocompany_id='" + EscapeSql(tmpForm9.mdcompany_id.Trim())
                                    + "' and  product_id='" + EscapeSql(tmpTable.Rows[i]["product_id"].ToString().Trim()) + "'", "tmpTable", ref tmpDs))
                                {
                                    SetUserSession("ServerUp", "False");
                                    throw CapturingError.throwErrMsg("查找数据失败！" + '\n' + dtWork.Errmsg.Trim());
                                }

                                // No matching row means this company has no stored price for the
                                // product yet, so a new row is inserted. Otherwise the existing
                                // row's disc and price are overwritten with this shipment's
                                // values.
                                if (tmpDs.Tables["tmpTable"].Rows.Count == 0)
                                {
                                    // A new tspectset row gets fixed values: saleway '代销', arrate
                                    // 100, pricgrade '一级' and 0 for askno, ifwinning and winning.
                                    // Only disc and price come from the detail row.
                                    if (!dtWork.ExecuteSQL("insert into tspectset(twocompany_id,product_id,saleway,arrate,disc,price,pricgrade,askno,ifwinning,winning) " +
                                                           " values('"
                                                                 + EscapeSql(tmpForm9.mdcompany_id.Trim()) + "','"
                                                                 + EscapeSql(tmpTable.Rows[i]["product_id"].ToString().Trim()) + "','代销',100,"
                                                                 + SqlNumber(tmpTable.Rows[i]["disc"]) + ","
                                                                 + SqlNumber(tmpTable.Rows[i]["price"]) + ",'一级',0,0,0)"))
                                    {
                                        SetUserSession("ServerUp", "False");
                                        throw CapturingError.throwErrMsg("写入零售商单价表失败！" + '\n' + dtWork.Errmsg.Trim());
                                    }
                                }
                                else
                                {
                                    // The update changes only disc and price, leaving saleway,
                                    // arrate, pricgrade and the other columns as they were. If
                                    // several detail rows carry the same product, the last row's
                                    // values are the ones that remain.
                                    if (!dtWork.ExecuteSQL("update tspectset set disc=" + SqlNumber(tmpTable.Rows[i]["disc"]) + ",price=" + SqlNumber(tmpTable.Rows[i]["price"])
                                                            + " where  twocompany_id= '" + EscapeSql(tmpForm9.mdcompany_id.Trim())
                                                            + "' and product_id='" + EscapeSql(tmpTable.Rows[i]["product_id"].ToString().Trim()) + "'"))
                                    {
                                        SetUserSession("ServerUp", "False");
                                        throw CapturingError.throwErrMsg("更新零售商单价表失败！" + '\n' + dtWork.Errmsg.Trim());
                                    }
                                }
                                #endregion
                            }
                        }

                        // The recid is read from companytrade, because this case wrote its header
                        // there instead of to corptrade.
                        if (!dtWork.ExecuteSQL("Select recid from companytrade where tranlno = '" + EscapeSql(tmpForm9.tranlno.Trim()) + "'", ref recno))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("返回当前笔流水号失败！" + '\n' + dtWork.Errmsg.Trim());
                        }

                        dtWork.Commit();
                        SetUserSession("ServerUp", "True");

                        return recno;
                    // Writes a corptrade header with trankind '1T', ifaffirm 0 and ifzf 1, then
                    // '1T' detail rows with disc scaled by 1/100.
                    case "FRMZFBKNO": //总公司销售退货
                        var tmpForm10 = ConvertDataTableAndList.ZipClass.BZipDeCompress<ConvertDataTableAndList.SaleManager.tradeHeader>(tZipByte1);

                        // As in FRMCORPZFNO, the values ",0" and ",1" fill ifaffirm and ifzf in
                        // that order.
                        if (!dtWork.ExecuteSQL("insert into corptrade(tranlno,trandate,stock_id,socompany_id," +
                            "mdcompany_id,tranqty,tranamt,gmethod,oasuser_id,fauditstatus, fauditdate,fauditsuser_id,fauditmemo," +
                            "deliperson,linktel,deliaddr,mailingdate,mailingnumber,mailingname,trankind,ifaffirm,ifzf, sale_id,memo1) values('" +
                            EscapeSql(tmpForm10.tranlno.Trim()) + "','" + System.DateTime.Now.ToShortDateString() + "','" +
                            EscapeSql(tmpForm10.stock_id.Trim()) + "','" +
                            EscapeSql(tmpForm10.socompany_id.Trim()) + "','" +
                            EscapeSql(tmpForm10.mdcompany_id.Trim()) + "'," +
                            SqlNumber(tmpForm10.tranqty) + "," + SqlNumber(tmpForm10.tranamt) + ",1,'" +
                            EscapeSql(tmpForm10.oasuser_id.Trim()) + "','已提交','1900-01-01','','','" +
                            EscapeSql(tmpForm10.deliperson.Trim()) + "','" +
                            EscapeSql(tmpForm10.linktel.Trim()) + "','" + EscapeSql(tmpForm10.deliaddr.Trim()) + "','" +
                            EscapeSql(tmpForm10.mailingdate.Trim()) + "','" + EscapeSql(tmpForm10.mailingnumber.Trim()) + "','" +
                            EscapeSql(tmpForm10.mailingname.Trim()) + "'" + ",'1T'" + ",0" + ",1,'" +
                            EscapeSql(tmpForm10.sale_id.Trim()) + "'" + ",'" + EscapeSql(tmpForm10.memo1.Trim()) + "')"))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("新增状态保存表头失败！" + '\n' + dtWork.Errmsg.Trim());
                        }

                        var tmpDetails10 = ConvertDataTableAndList.ZipClass.BZipDeCompress<List<ConvertDataTableAndList.SaleManager.TradeDetail>>(tZipByte2);
                        tmpTable = ConvertTableAndList.ConvertListToDataTable(tmpDetails10, tFrmName);

                        //新增数据操作明细 
                        for (int i = 0; i <= tmpTable.Rows.Count - 1; i++)
                        {
                            if (!string.IsNullOrEmpty(tmpTable.Rows[i]["product_id"].ToString().Trim()))
                            {
                                // Detail rows carry transtatus '1T', the same code this case wrote
                                // to the header's trankind.
                                if (!dtWork.ExecuteSQL("insert into productsummertmp(transtatus,lno,peigoodlno,trandate,parcompany_id,soncompany_id,stock_id," +
                                    "product_id,tranqty,price,disc) values('1T','" +
                                    EscapeSql(tmpForm10.tranlno.Trim()) + "','','" +
                                    System.DateTime.Now.ToShortDateString() + "','" +
                                    EscapeSql(tmpForm10.socompany_id.Trim()) + "','" +
                                    EscapeSql(tmpForm10.mdcompany_id.Trim()) + "','" +
                                    EscapeSql(tmpForm10.stock_id.Trim()) + "'," +
                                    "'" + EscapeSql(tmpTable.Rows[i]["product_id"].ToString().Trim()) + "'," +
                                    SqlNumber(tmpTable.Rows[i]["tradeqty"]) + "," +
                                    SqlNumber(tmpTable.Rows[i]["price"]) + "," +
                                    decimal.Parse(tmpTable.Rows[i]["disc"].ToString().Trim()) / 100 + ")"))
                                {
                                    SetUserSession("ServerUp", "False");
                                    throw CapturingError.throwErrMsg("新增状态保存明细失败！" + '\n' + dtWork.Errmsg.Trim());
                                }
                            }
                        }

                        // recid is read from corptrade for this tranlno.
                        if (!dtWork.ExecuteSQL("Select recid from corptrade where tranlno = '" + EscapeSql(tmpForm10.tranlno.Trim()) + "'", ref recno))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("返回当前笔流水号失败！" + '\n' + dtWork.Errmsg.Trim());
                        }

                        dtWork.Commit();
                        SetUserSession("ServerUp", "True");

                        return recno;
                    // Writes a companytrade header with trankind '2T' and productsummertmp detail
                    // rows with transtatus '2T', without the tspectset pricing step that
                    // FRMFACSDNO performs.
                    case "FRMRETABKNO": //退货
                        var tmpForm12 = ConvertDataTableAndList.ZipClass.BZipDeCompress<ConvertDataTableAndList.SaleManager.tradeHeader>(tZipByte1);

                        // The column list matches FRMFACSDNO, with no ifaffirm, and only the
                        // trankind literal differs.
                        if (!dtWork.ExecuteSQL("insert into companytrade(tranlno,trandate,stock_id,socompany_id," +
                            "mdcompany_id,tranqty,tranamt,gmethod,oasuser_id, fauditstatus,fauditdate,fauditsuser_id,fauditmemo," +
                            "deliperson,linktel,deliaddr,mailingdate,mailingnumber,mailingname,trankind, sale_id,memo1) values('" +
                            EscapeSql(tmpForm12.tranlno.Trim()) + "','" + System.DateTime.Now.ToShortDateString() + "','" +
                            EscapeSql(tmpForm12.stock_id.Trim()) + "','" +
                            EscapeSql(tmpForm12.socompany_id.Trim()) + "','" +
                            EscapeSql(tmpForm12.mdcompany_id.Trim()) + "'," +
                            SqlNumber(tmpForm12.tranqty) + "," + SqlNumber(tmpForm12.tranamt) + ",1,'" +
                            EscapeSql(tmpForm12.oasuser_id.Trim()) + "','已提交','1900-01-01','','','" +
                            EscapeSql(tmpForm12.deliperson.Trim()) + "','" +
                            EscapeSql(tmpForm12.linktel.Trim()) + "','" + EscapeSql(tmpForm12.deliaddr.Trim()) + "','" +
                            EscapeSql(tmpForm12.mailingdate.Trim()) + "','" + EscapeSql(tmpForm12.mailingnumber.Trim()) + "','" +
                            EscapeSql(tmpForm12.mailingname.Trim()) + "'" + ",'2T'" + ",'" +
                            EscapeSql(tmpForm12.sale_id.Trim()) + "'" + ",'" + EscapeSql(tmpForm12.memo1.Trim()) + "')"))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("新增状态保存表头失败！" + '\n' + dtWork.Errmsg.Trim());
                        }

                        var tmpDetails12 = ConvertDataTableAndList.ZipClass.BZipDeCompress<List<ConvertDataTableAndList.SaleManager.TradeDetail>>(tZipByte2);
                        tmpTable = ConvertTableAndList.ConvertListToDataTable(tmpDetails12, tFrmName);

                        //新增数据操作明细 
                        for (int i = 0; i <= tmpTable.Rows.Count - 1; i++)
                        {
                            if (!string.IsNullOrEmpty(tmpTable.Rows[i]["product_id"].ToString().Trim()))
                            {
                                // disc is divided by 100 before it is written, as in the other
                                // companytrade detail inserts.
                                if (!dtWork.ExecuteSQL("insert into productsummertmp(transtatus,lno,peigoodlno,trandate,parcompany_id,soncompany_id,stock_id," +
                                    "product_id,tranqty,price,disc) values('2T','" +
                                    EscapeSql(tmpForm12.tranlno.Trim()) + "','','" +
                                    System.DateTime.Now.ToShortDateString() + "','" +
                                    EscapeSql(tmpForm12.socompany_id.Trim()) + "','" +
                                    EscapeSql(tmpForm12.mdcompany_id.Trim()) + "','" +
                                    EscapeSql(tmpForm12.stock_id.Trim()) + "'," +
                                    "'" + EscapeSql(tmpTable.Rows[i]["product_id"].ToString().Trim()) + "'," +
                                    SqlNumber(tmpTable.Rows[i]["tradeqty"]) + "," +
                                    SqlNumber(tmpTable.Rows[i]["price"]) + "," +
                                    decimal.Parse(tmpTable.Rows[i]["disc"].ToString().Trim()) / 100 + ")"))
                                {
                                    SetUserSession("ServerUp", "False");
                                    throw CapturingError.throwErrMsg("新增状态保存明细失败！" + '\n' + dtWork.Errmsg.Trim());
                                }
                            }
                        }

                        // The recid comes from companytrade, where this header was written.
                        if (!dtWork.ExecuteSQL("Select recid from companytrade where tranlno = '" + EscapeSql(tmpForm12.tranlno.Trim()) + "'", ref recno))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("返回当前笔流水号失败！" + '\n' + dtWork.Errmsg.Trim());
                        }

                        dtWork.Commit();
                        SetUserSession("ServerUp", "True");

                        return recno;
                    // Writes a stock-count header into pdno and its lines into pd, keyed by pdlno.
                    // The header and details are decoded as PdNo and a List of Pd instead of
                    // tradeHeader and TradeDetail.
                    case "FRMCORPPDNO": //盘点
                        var tmpForm13 = ConvertDataTableAndList.ZipClass.BZipDeCompress<ConvertDataTableAndList.SaleManager.PdNo>(tZipByte1);

                        // pdlno is escaped here without Trim, while the detail rows and the recid
                        // lookup below use the trimmed value. They match only if the client sends
                        // pdlno with no surrounding whitespace. tpdqty, tchekqty and tsubqty go
                        // through SqlNumber.
                        if (!dtWork.ExecuteSQL("insert into pdno(pdlno,pddate,stock_id,tpdqty,tchekqty,tsubqty,pdsuser_id,fauditstatus,fauditdate, fauditsuser_id,memo1) values('" +
                            EscapeSql(tmpForm13.pdlno) + "','" +
                            System.DateTime.Now.ToShortDateString() + "','" +
                            EscapeSql(tmpForm13.stock_id.Trim()) + "'," +
                            SqlNumber(tmpForm13.tpdqty) + "," + SqlNumber(tmpForm13.tchekqty) + ", " + SqlNumber(tmpForm13.tsubqty) + ",'" +
                            EscapeSql(tmpForm13.pdsuser_id.Trim()) + "','已提交','1900-01-01','','" + EscapeSql(tmpForm13.memo1.Trim()) + "')"))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("新增状态保存表头失败！" + '\n' + dtWork.Errmsg.Trim());
                        }

                        var tmpDetails13 = ConvertDataTableAndList.ZipClass.BZipDeCompress<List<ConvertDataTableAndList.SaleManager.Pd>>(tZipByte2);
                        tmpTable = ConvertTableAndList.ConvertListToDataTable(tmpDetails13, tFrmName);

                        //新增数据操作明细 
                        for (int i = 0; i <= tmpTable.Rows.Count - 1; i++)
                        {
                            if (!string.IsNullOrEmpty(tmpTable.Rows[i]["product_id"].ToString().Trim()))
                            {
                                // Each line stores pdqty, chekqty and subqty as sent. They are not
                                // recalculated here, so any relation between them is whatever the
                                // client supplied.
                                if (!dtWork.ExecuteSQL("insert into pd(pdlno,product_id,pdqty,chekqty,subqty,itemno) values('" +
                                    EscapeSql(tmpForm13.pdlno.Trim()) + "','" +
                                    EscapeSql(tmpTable.Rows[i]["product_id"].ToString().Trim()) + "'," +
                                    SqlNumber(tmpTable.Rows[i]["pdqty"]) + "," +
                                    SqlNumber(tmpTable.Rows[i]["chekqty"]) + "," +
                                    SqlNumber(tmpTable.Rows[i]["subqty"]) + ",'" +
                                    EscapeSql(tmpTable.Rows[i]["itemno"].ToString().Trim()) + "')"))
                                {
                                    SetUserSession("ServerUp", "False");
                                    throw CapturingError.throwErrMsg("新增状态保存明细失败！" + '\n' + dtWork.Errmsg.Trim());
                                }
                            }
                        }

                        // The lookup uses the trimmed pdlno, so a pdlno sent with surrounding
                        // spaces would not find the header inserted above and recno would stay
                        // unfilled.
                        if (!dtWork.ExecuteSQL("Select recid from pdno where pdlno = '" + EscapeSql(tmpForm13.pdlno.Trim()) + "'", ref recno))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("返回当前笔流水号失败！" + '\n' + dtWork.Errmsg.Trim());
                        }

                        dtWork.Commit();
                        SetUserSession("ServerUp", "True");

                        return recno;
                    // Writes a labelling-machine count header into apno and its lines into ap,
                    // keyed by aplno. It follows the same pattern as FRMCORPPDNO plus an
                    // onecompany_id column.
                    case "FRMAGEPDNO": //加贴机盘点单
                        var tmpForm14 = ConvertDataTableAndList.ZipClass.BZipDeCompress<ConvertDataTableAndList.SaleManager.Apno>(tZipByte1);

                        // aplno is escaped without Trim here, while the detail rows and the recid
                        // lookup trim it, so the values agree only when aplno has no surrounding
                        // whitespace.
                        if (!dtWork.ExecuteSQL("insert into apno(aplno,apdate,onecompany_id,stock_id,tpdqty,tchekqty,tsubqty,pdsuser_id,fauditstatus,fauditdate, fauditsuser_id,memo1) values('" +
                            EscapeSql(tmpForm14.aplno) + "','" +
                            System.DateTime.Now.ToShortDateString() + "','" +
                            EscapeSql(tmpForm14.onecompany_id.Trim()) + "','" +
                            EscapeSql(tmpForm14.stock_id.Trim()) + "'," +
                            SqlNumber(tmpForm14.tpdqty) + "," + SqlNumber(tmpForm14.tchekqty) + ", " + SqlNumber(tmpForm14.tsubqty) + ",'" +
                            EscapeSql(tmpForm14.pdsuser_id.Trim()) + "','已提交','1900-01-01','','" + EscapeSql(tmpForm14.memo1.Trim()) + "')"))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("新增状态保存表头失败！" + '\n' + dtWork.Errmsg.Trim());
                        }

                        var tmpDetails14 = ConvertDataTableAndList.ZipClass.BZipDeCompress<List<ConvertDataTableAndList.SaleManager.Ap>>(tZipByte2);
                        tmpTable = ConvertTableAndList.ConvertListToDataTable(tmpDetails14, tFrmName);

                        //新增数据操作明细 
                        for (int i = 0; i <= tmpTable.Rows.Count - 1; i++)
                        {
                            if (!string.IsNullOrEmpty(tmpTable.Rows[i]["product_id"].ToString().Trim()))
                            {
                                // The ap lines carry no itemno, unlike the pd lines of
                                // FRMCORPPDNO.
                                if (!dtWork.ExecuteSQL("insert into ap(aplno,product_id,pdqty,chekqty,subqty) values('" +
                                    EscapeSql(tmpForm14.aplno.Trim()) + "','" +
                                    EscapeSql(tmpTable.Rows[i]["product_id"].ToString().Trim()) + "'," +
                                    SqlNumber(tmpTable.Rows[i]["pdqty"]) + "," +
                                    SqlNumber(tmpTable.Rows[i]["chekqty"]) + "," +
                                    SqlNumber(tmpTable.Rows[i]["subqty"]) + ")"))
                                {
                                    SetUserSession("ServerUp", "False");
                                    throw CapturingError.throwErrMsg("新增状态保存明细失败！" + '\n' + dtWork.Errmsg.Trim());
                                }
                            }
                        }

                        // recid is read from apno by the trimmed aplno.
                        if (!dtWork.ExecuteSQL("Select recid from apno where aplno = '" + EscapeSql(tmpForm14.aplno.Trim()) + "'", ref recno))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("返回当前笔流水号失败！" + '\n' + dtWork.Errmsg.Trim());
                        }

                        dtWork.Commit();
                        SetUserSession("ServerUp", "True");

                        return recno;
                    // Records a transfer between two warehouses: one allots header and one
                    // allotdetail line per product, keyed by allotlno.
                    case "FRMALLOTS": //总公司仓库调拨

                        // The header is decoded as an allots object, which supplies outstock_id,
                        // instock_id, tallotqty, memo1 and allotsuser_id.
                        var tmpForm15 = ConvertDataTableAndList.ZipClass.BZipDeCompress<ConvertDataTableAndList.SaleManager.allots>(tZipByte1);

                        // tallotqty is written to both tallotqty and tokqty, so a new transfer
                        // starts with its confirmed quantity equal to the requested one. opstatus
                        // starts as '调拨中' and gmethod is 1. allotlno and allotsuser_id are escaped
                        // without Trim.
                        if (!dtWork.ExecuteSQL("insert into allots(allotlno,allotdate,outstock_id,instock_id,tallotqty,tokqty,opstatus,gmethod,memo1,allotsuser_id,fauditstatus,fauditdate, fauditsuser_id) values('" +
                            EscapeSql(tmpForm15.allotlno) + "','" +
                            System.DateTime.Now.ToShortDateString() + "','" +
                            EscapeSql(tmpForm15.outstock_id.Trim()) + "','" +
                            EscapeSql(tmpForm15.instock_id.Trim()) + "'," +
                            SqlNumber(tmpForm15.tallotqty) + "," +
                            SqlNumber(tmpForm15.tallotqty) + ",'调拨中',1,'" +
                            EscapeSql(tmpForm15.memo1.Trim()) + "','" +
                            EscapeSql(tmpForm15.allotsuser_id) + "','已提交','1900-01-01','')"))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("保存总公司仓库调拨表头失败！" + '\n' + dtWork.Errmsg.Trim());
                        }

                        var tmpDetails15 = ConvertDataTableAndList.ZipClass.BZipDeCompress<List<ConvertDataTableAndList.SaleManager.allotdetail>>(tZipByte2);
                        tmpTable = ConvertTableAndList.ConvertListToDataTable(tmpDetails15, tFrmName);

                        //新增数据操作明细 
                        for (int i = 0; i <= tmpTable.Rows.Count - 1; i++)
                        {
                            if (!string.IsNullOrEmpty(tmpTable.Rows[i]["product_id"].ToString().Trim()))
                            {
                                // As in the header, allotqty fills both allotqty and okqty. itemno
                                // is taken from the client row rather than generated.
                                if (!dtWork.ExecuteSQL("insert into allotdetail(allotlno,product_id,allotqty,okqty,itemno) values('" +
                                    EscapeSql(tmpForm15.allotlno.Trim()) + "','" +
                                    EscapeSql(tmpTable.Rows[i]["product_id"].ToString().Trim()) + "'," +
                                    SqlNumber(tmpTable.Rows[i]["allotqty"]) + "," +
                                    SqlNumber(tmpTable.Rows[i]["allotqty"]) + ",'" +
                                    EscapeSql(tmpTable.Rows[i]["itemno"].ToString().Trim()) + "')"))
                                {
                                    SetUserSession("ServerUp", "False");
                                    throw CapturingError.throwErrMsg("保存总公司调拨明细失败！" + '\n' + dtWork.Errmsg.Trim());
                                }
                            }
                        }

                        // The recid is read from allots using the trimmed allotlno, so it matches
                        // the header only if the client sends allotlno without surrounding
                        // whitespace.
                        if (!dtWork.ExecuteSQL("Select recid from allots where allotlno = '" + EscapeSql(tmpForm15.allotlno.Trim()) + "'", ref recno))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("返回错误！" + '\n' + dtWork.Errmsg.Trim());
                        }

                        // Commit covers the transfer header and every transfer line written above.
                        dtWork.Commit();
                        SetUserSession("ServerUp", "True");

                        return recno;
                }

                // A form name that matches no case reaches this throw inside the try. The catch
                // therefore rolls back the transaction opened above, even though nothing was
                // written.
                SetUserSession("ServerUp", "False");
                throw CapturingError.throwErrMsg(tFrmName + "不存在.");
            }
            catch (Exception ex)
            {
                // Rollback runs for every exception raised after the try began, including the
                // CapturingError exceptions thrown on purpose above and failures from
                // decompression, parsing or null fields.
                dtWork.Rollback();
                // The flag is set to "False" here even when the throwing path already set it, so
                // every failure inside the try leaves ServerUp as "False".
                SetUserSession("ServerUp", "False");
                // Only the trimmed Message of the caught exception is passed on, so the original
                // exception type and stack trace are not part of what is rethrown.
                throw CapturingError.throwErrMsg(ex.Message.Trim());
            }
        }
        #endregion 

        /// <summary>
        /// Makes a text value fit inside a single-quoted SQL literal by doubling each single quote.
        /// For example, O'Neil becomes O''Neil and is read back as O'Neil.
        /// </summary>
        private static string EscapeSql(string value)
        {
            // A null input returns null, and string concatenation treats null as empty, so the
            // literal becomes ''. Most callers call Trim before this, so a null field fails
            // earlier with NullReferenceException.
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Turns a numeric value from the client into number text for SQL, which is placed without
        /// quotes. The input is parsed with the server's current culture and written out in the
        /// invariant culture.
        /// </summary>
        private static string SqlNumber(object value)
        {
            // Float allows surrounding whitespace, a leading sign, a decimal point and an
            // exponent, and AllowThousands accepts group separators. Under an en-US culture,
            // "1,234.50" becomes "1234.50" and "1E3" becomes "1000". Null or DBNull converts to an
            // empty string, which fails to parse and throws FormatException. Values beyond
            // decimal's range throw OverflowException.
            return decimal.Parse(Convert.ToString(value).Trim(), NumberStyles.Float | NumberStyles.AllowThousands)
                .ToString(CultureInfo.InvariantCulture);
        }
        
    }
}
