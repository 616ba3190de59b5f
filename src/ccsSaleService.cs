/*
 * Takes a business document sent by a client as two compressed payloads, a header and a list of
 * detail lines, and writes them into the SQL tables picked by a form name. It returns the recid
 * the database gave the saved header. The web method first asks the login checker whether the
 * caller's login has run out. It then decompresses the header into a model and inserts one header
 * row. Next it decompresses the details, converts them to a DataTable and inserts one row per
 * line, then reads recid back by the document number. Every query goes through the shared dtWork
 * accessor, each failure and each success is recorded as "False" or "True" under the ServerUp
 * session key, and quoted text values pass through EscapeSqlText before being spliced into the
 * SQL.
 */
using System;
using System.Web.Services; //调用ws库
using AccessDataSource; //数据库
using PayWeb;  //支付宝,银联接口
using System.Data;

namespace priteTor
{
    public partial class ccsSaleService : WebService
    {
        /// <summary>
        /// Database accessor shared by every statement in this service. It is built when the
        /// service object is created, from the server address, database name, login id and password
        /// held in CCS2012.Pubvar, each trimmed, and uses the SqlClient connection type. Its Errmsg
        /// text is appended after a newline to every error message raised in LnoAddRecno.
        /// </summary>
        AccessDataSource.AccessDataSource_Win dtWork = new AccessDataSource.AccessDataSource_Win(CCS2012.Pubvar.cServerIp.Trim(), CCS2012.Pubvar.cDbfName.Trim(), CCS2012.Pubvar.cDbfId.Trim(), CCS2012.Pubvar.cDbfPass.Trim(), AccessDataSource.AccessDataSource_Win.conntype.SqlClient);
        /// <summary>
        /// Login checker behind both private helpers below. LnoAddRecno uses it once to test the
        /// caller's login time and then repeatedly to record the ServerUp flag.
        /// </summary>
        LoginCheck.LoginInfoCheck loginchk = new LoginCheck.LoginInfoCheck();
        /// <summary>
        /// Stores a key and value in the user session through the login checker. In this file it is
        /// only called with key ServerUp and the text "True" or "False", which records whether the
        /// last save reached its end.
        /// </summary>
        private void SetUserSession(string key, string value) { loginchk.set_userSession(key, value); }
        /// <summary>
        /// Passes the checker's verdict for the given login id through unchanged. LnoAddRecno
        /// treats a true result as an expired login and refuses to save anything.
        /// </summary>
        private bool checkUserLoginTime(string loginId) { return loginchk.checkUserLoginTime(loginId); }
        #region 业务单据流水号

        //业务单据解压后写入数据库，返回流水号
        [WebMethod]
        public int LnoAddRecno(string pUserLoginId, string tTableName, byte[] tZipByte1, byte[] tZipByte2)
        {
            // Holds the recid read back after a save and is the value returned. It is given to the
            // closing select of whichever case runs, by ref, to receive the selected value.
            int pAddRecno = 0;

            // The login check sits outside the try block, so its exception reaches the caller
            // directly instead of being rewrapped by the catch below. No decompression or database
            // work happens for an expired login.
            if (checkUserLoginTime(pUserLoginId))
            {
                // ServerUp is set to False before every throw in this method, including this one.
                // A client that inspects the session after an error therefore sees False whichever
                // step failed.
                SetUserSession("ServerUp", "False");
                // The message says the login has expired and asks for a new login. dtWork.Errmsg
                // is appended here too, although no statement has been run by this call yet.
                throw CapturingError.throwErrMsg("用户登录已过期，请重新登录" + '\n' + dtWork.Errmsg.Trim());
            }
            // From here on, any exception lands in the catch at the end and is rethrown with only
            // its message. This covers throwErrMsg results from the cases, a
            // NullReferenceException from trimming a missing field, and a FormatException from
            // Decimal.Parse.
            try
            {
                // Receives the tspectset lookup results in the FRMFACSDNO case. It is created once
                // per call and handed by ref to GetDataSet for each detail line of that case.
                DataSet dsList = new DataSet();
                // Starts as an empty table named after the form. Each case that has details
                // replaces it with the converted detail list, whose table name is also tTableName.
                DataTable dtList = new DataTable(tTableName);
                DataSet ds = new DataSet();
                // The form name is upper-cased and trimmed before matching, so "frmCorpInNo "
                // selects the same case as "FRMCORPINNO"; a null name throws inside the try and
                // comes out through the catch. Most cases follow one pattern: header insert,
                // detail inserts, then the recid select. They differ in target tables, trankind
                // code, which company ids are written, and how price and discount are filled.
                switch (tTableName.ToUpper().Trim())
                {
                    // Writes a corptrade header with trankind ZR. Unlike the other corptrade
                    // cases, mdcompany_id receives socompany_id, and fauditstatus is copied from
                    // the decoded header rather than set to a fixed text.
                    case "FRMCORPINNO":
                        //门店采购单据保存
                        ConvertDataTableAndList.SaleManager.tradeHeader FrmCorpInNo = ConvertDataTableAndList.ZipClass.BZipDeCompress<ConvertDataTableAndList.SaleManager.tradeHeader>(tZipByte1); //解压单据，赋值模型
                        // trandate is DateTime.Now.ToShortDateString(), so its text follows the
                        // server's culture. gmethod is 1, fauditdate is 1900-01-01, auditor id and
                        // audit memo are empty, and ifaffirm is 0. fauditstatus is escaped without
                        // Trim; if it is null, EscapeSqlText returns null and the concatenation
                        // turns it into empty text between the quotes. Any other header field that
                        // is null throws on Trim.
                        if (!dtWork.ExecuteSQL("insert into corptrade(tranlno,trandate,stock_id,socompany_id,mdcompany_id,tranqty,tranamt,gmethod,oasuser_id, fauditstatus,fauditdate,fauditsuser_id,fauditmemo,deliperson,linktel,deliaddr,mailingdate,mailingnumber,mailingname,trankind, ifaffirm,sale_id,memo1) values('" + EscapeSqlText(FrmCorpInNo.tranlno.Trim()) + "','" + System.DateTime.Now.ToShortDateString() + "','" + EscapeSqlText(FrmCorpInNo.stock_id.Trim()) + "','" + EscapeSqlText(FrmCorpInNo.socompany_id.Trim()) + "','" + EscapeSqlText(FrmCorpInNo.socompany_id.Trim()) + "'," + FrmCorpInNo.tranqty + "," + FrmCorpInNo.tranamt + ",1,'" + EscapeSqlText(FrmCorpInNo.oasuser_id.Trim()) + "','" + EscapeSqlText(FrmCorpInNo.fauditstatus) + "','1900-01-01','','','" + EscapeSqlText(FrmCorpInNo.deliperson.Trim()) + "','" + EscapeSqlText(FrmCorpInNo.linktel.Trim()) + "','" + EscapeSqlText(FrmCorpInNo.deliaddr.Trim()) + "','" + EscapeSqlText(FrmCorpInNo.mailingdate.Trim()) + "','" + EscapeSqlText(FrmCorpInNo.mailingnumber.Trim()) + "','" + EscapeSqlText(FrmCorpInNo.mailingname.Trim()) + "','ZR',0,'" + EscapeSqlText(FrmCorpInNo.sale_id.Trim()) + "','" + EscapeSqlText(FrmCorpInNo.memo1.Trim()) + "')"))
                        {
                            SetUserSession("ServerUp", "False");
                            // A header failure stops the save before the detail payload is even
                            // decompressed, so nothing else from this call is written.
                            throw CapturingError.throwErrMsg("新增状态保存表头失败！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        // The second payload is decompressed as a list of TradeDetail models, cast
                        // to IList and converted to a DataTable named tTableName. The loop then
                        // reads columns by name (product_id, tradeqty, itemno, fileno, po), so the
                        // converted table must carry those names.
                        dtList = ConvertDataTableAndList.ConvertTableAndList.ConvertListToDataTable((System.Collections.IList)ConvertDataTableAndList.ZipClass.BZipDeCompress<System.Collections.Generic.List<ConvertDataTableAndList.SaleManager.TradeDetail>>(tZipByte2), tTableName);
                        // Runs once per detail row. An empty list gives no iterations, so the
                        // header alone is saved and its recid is still returned.
                        for (int I = 0; I <= dtList.Rows.Count - 1; I++)
                        {
                            // Rows whose trimmed product_id is empty are skipped without error, so
                            // blank lines in the payload produce no detail record.
                            if (dtList.Rows[I]["product_id"].ToString().Trim() != "")
                            {
                                // Each detail row repeats the header's code as transtatus (ZR) and
                                // its tranlno as lno, with peigoodlno empty. In this case price is
                                // fixed at 0 and disc at 1, while itemno, fileno and po are copied
                                // from the line. tradeqty is appended as its object text without
                                // quotes.
                                if (!dtWork.ExecuteSQL("insert into productsummertmp(transtatus,lno,peigoodlno,trandate,parcompany_id,soncompany_id,stock_id,product_id,tranqty,price,disc,itemno,fileno,po) values('ZR','" + EscapeSqlText(FrmCorpInNo.tranlno.Trim()) + "','','" + System.DateTime.Now.ToShortDateString() + "','" + EscapeSqlText(FrmCorpInNo.socompany_id.Trim()) + "','" + EscapeSqlText(FrmCorpInNo.socompany_id.Trim()) + "','" + EscapeSqlText(FrmCorpInNo.stock_id.Trim()) + "','" + EscapeSqlText(dtList.Rows[I]["product_id"].ToString().Trim()) + "'," + dtList.Rows[I]["tradeqty"] + ",0,1,'" + EscapeSqlText(dtList.Rows[I]["itemno"].ToString().Trim()) + "','" + EscapeSqlText(dtList.Rows[I]["fileno"].ToString().Trim()) + "','" + EscapeSqlText(dtList.Rows[I]["po"].ToString().Trim()) + "')"))
                                {
                                    SetUserSession("ServerUp", "False");
                                    // When a line fails, the remaining lines are not attempted.
                                    // This method issues no delete or rollback, so the header and
                                    // earlier detail rows inserted by this call stay in the
                                    // tables.
                                    throw CapturingError.throwErrMsg("新增状态保存明细失败！" + '\n' + dtWork.Errmsg.Trim());
                                }
                            }
                        }
                        //返回保存流水号
                        if (!dtWork.ExecuteSQL("Select recid from corptrade where tranlno = '" + EscapeSqlText(FrmCorpInNo.tranlno.Trim()) + "'", ref pAddRecno))
                        {
                            // Reached when the recid select fails. That select matches corptrade
                            // on the same trimmed and escaped tranlno the header was inserted
                            // with.
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("返回当前笔流水号失败！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        // ServerUp becomes True only after the header, every non-blank detail line
                        // and the recid select have all succeeded.
                        SetUserSession("ServerUp", "True");
                        break;

                    // Repeats the previous case's steps with trankind 0T. mdcompany_id again
                    // receives socompany_id, but fauditstatus is the fixed submitted-status text
                    // '已提交' that every later header case also writes.
                    case "FRMCORPOUTNO":
                        //门店采购退货单据保存
                        ConvertDataTableAndList.SaleManager.tradeHeader FrmCorpOutNo = ConvertDataTableAndList.ZipClass.BZipDeCompress<ConvertDataTableAndList.SaleManager.tradeHeader>(tZipByte1); //解压单据，赋值模型
                        // Header columns and fixed values match the ZR case apart from the
                        // trankind code and the fixed audit status.
                        if (!dtWork.ExecuteSQL("insert into corptrade(tranlno,trandate,stock_id,socompany_id,mdcompany_id,tranqty,tranamt,gmethod,oasuser_id, fauditstatus,fauditdate,fauditsuser_id,fauditmemo,deliperson,linktel,deliaddr,mailingdate,mailingnumber,mailingname,trankind, ifaffirm,sale_id,memo1) values('" + EscapeSqlText(FrmCorpOutNo.tranlno.Trim()) + "','" + System.DateTime.Now.ToShortDateString() + "','" + EscapeSqlText(FrmCorpOutNo.stock_id.Trim()) + "','" + EscapeSqlText(FrmCorpOutNo.socompany_id.Trim()) + "','" + EscapeSqlText(FrmCorpOutNo.socompany_id.Trim()) + "'," + FrmCorpOutNo.tranqty + "," + FrmCorpOutNo.tranamt + ",1,'" + EscapeSqlText(FrmCorpOutNo.oasuser_id.Trim()) + "','已提交','1900-01-01','','','" + EscapeSqlText(FrmCorpOutNo.deliperson.Trim()) + "','" + EscapeSqlText(FrmCorpOutNo.linktel.Trim()) + "','" + EscapeSqlText(FrmCorpOutNo.deliaddr.Trim()) + "','" + EscapeSqlText(FrmCorpOutNo.mailingdate.Trim()) + "','" + EscapeSqlText(FrmCorpOutNo.mailingnumber.Trim()) + "','" + EscapeSqlText(FrmCorpOutNo.mailingname.Trim()) + "','0T',0,'" + EscapeSqlText(FrmCorpOutNo.sale_id.Trim()) + "','" + EscapeSqlText(FrmCorpOutNo.memo1.Trim()) + "')"))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("新增状态保存表头失败！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        // Decompressed and converted exactly as in the ZR case, but only
                        // product_id and tradeqty are read from the rows here.
                        dtList = ConvertDataTableAndList.ConvertTableAndList.ConvertListToDataTable((System.Collections.IList)ConvertDataTableAndList.ZipClass.BZipDeCompress<System.Collections.Generic.List<ConvertDataTableAndList.SaleManager.TradeDetail>>(tZipByte2), tTableName);
                        for (int I = 0; I <= dtList.Rows.Count - 1; I++)
                        {
                            if (dtList.Rows[I]["product_id"].ToString().Trim() != "")
                            {
                                // Detail rows carry transtatus 0T with price 0 and disc 1. Unlike
                                // the ZR case, they have no itemno, fileno or po columns.
                                if (!dtWork.ExecuteSQL("insert into productsummertmp(transtatus,lno,peigoodlno,trandate,parcompany_id,soncompany_id,stock_id,product_id,tranqty,price,disc) values('0T','" + EscapeSqlText(FrmCorpOutNo.tranlno.Trim()) + "','','" + System.DateTime.Now.ToShortDateString() + "','" + EscapeSqlText(FrmCorpOutNo.socompany_id.Trim()) + "','" + EscapeSqlText(FrmCorpOutNo.socompany_id.Trim()) + "','" + EscapeSqlText(FrmCorpOutNo.stock_id.Trim()) + "','" + EscapeSqlText(dtList.Rows[I]["product_id"].ToString().Trim()) + "'," + dtList.Rows[I]["tradeqty"] + ",0,1)"))
                                {
                                    SetUserSession("ServerUp", "False");
                                    throw CapturingError.throwErrMsg("新增状态保存明细失败！" + '\n' + dtWork.Errmsg.Trim());
                                }
                            }
                        }
                        //返回保存流水号
                        if (!dtWork.ExecuteSQL("Select recid from corptrade where tranlno = '" + EscapeSqlText(FrmCorpOutNo.tranlno.Trim()) + "'", ref pAddRecno))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("返回当前笔流水号失败！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        SetUserSession("ServerUp", "True");
                        break;

                    // Writes a corptrade header with trankind ZF. Unlike the two cases above,
                    // mdcompany_id comes from the header's own mdcompany_id field.
                    case "FRMCORPSDNO":
                        //门店销售单据保存
                        ConvertDataTableAndList.SaleManager.tradeHeader FrmCorpSdNo = ConvertDataTableAndList.ZipClass.BZipDeCompress<ConvertDataTableAndList.SaleManager.tradeHeader>(tZipByte1); //解压单据，赋值模型
                        // Same column list and fixed values as the 0T case; only the company id
                        // source and the trankind code differ.
                        if (!dtWork.ExecuteSQL("insert into corptrade(tranlno,trandate,stock_id,socompany_id,mdcompany_id,tranqty,tranamt,gmethod,oasuser_id, fauditstatus,fauditdate,fauditsuser_id,fauditmemo,deliperson,linktel,deliaddr,mailingdate,mailingnumber,mailingname,trankind, ifaffirm,sale_id,memo1) values('" + EscapeSqlText(FrmCorpSdNo.tranlno.Trim()) + "','" + System.DateTime.Now.ToShortDateString() + "','" + EscapeSqlText(FrmCorpSdNo.stock_id.Trim()) + "','" + EscapeSqlText(FrmCorpSdNo.socompany_id.Trim()) + "','" + EscapeSqlText(FrmCorpSdNo.mdcompany_id.Trim()) + "'," + FrmCorpSdNo.tranqty + "," + FrmCorpSdNo.tranamt + ",1,'" + EscapeSqlText(FrmCorpSdNo.oasuser_id.Trim()) + "','已提交','1900-01-01','','','" + EscapeSqlText(FrmCorpSdNo.deliperson.Trim()) + "','" + EscapeSqlText(FrmCorpSdNo.linktel.Trim()) + "','" + EscapeSqlText(FrmCorpSdNo.deliaddr.Trim()) + "','" + EscapeSqlText(FrmCorpSdNo.mailingdate.Trim()) + "','" + EscapeSqlText(FrmCorpSdNo.mailingnumber.Trim()) + "','" + EscapeSqlText(FrmCorpSdNo.mailingname.Trim()) + "','ZF',0,'" + EscapeSqlText(FrmCorpSdNo.sale_id.Trim()) + "','" + EscapeSqlText(FrmCorpSdNo.memo1.Trim()) + "')"))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("新增状态保存表头失败！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        // The converted table must also supply price and disc columns, because
                        // this case's detail insert reads them.
                        dtList = ConvertDataTableAndList.ConvertTableAndList.ConvertListToDataTable((System.Collections.IList)ConvertDataTableAndList.ZipClass.BZipDeCompress<System.Collections.Generic.List<ConvertDataTableAndList.SaleManager.TradeDetail>>(tZipByte2), tTableName);
                        for (int I = 0; I <= dtList.Rows.Count - 1; I++)
                        {
                            if (dtList.Rows[I]["product_id"].ToString().Trim() != "")
                            {
                                // The soncompany_id column receives mdcompany_id and price comes
                                // from the line. disc is parsed from its trimmed text with
                                // Decimal.Parse and divided by 100: "85" is written as 0.85 and
                                // "100" as 1. An empty or non-numeric disc throws FormatException
                                // and is caught below. Both the parse and the decimal's conversion
                                // back to text follow the server culture.
                                if (!dtWork.ExecuteSQL("insert into productsummertmp(transtatus,lno,peigoodlno,trandate,parcompany_id,soncompany_id,stock_id,product_id,tranqty,price,disc) values('ZF','" + EscapeSqlText(FrmCorpSdNo.tranlno.Trim()) + "','','" + System.DateTime.Now.ToShortDateString() + "','" + EscapeSqlText(FrmCorpSdNo.socompany_id.Trim()) + "','" + EscapeSqlText(FrmCorpSdNo.mdcompany_id.Trim()) + "','" + EscapeSqlText(FrmCorpSdNo.stock_id.Trim()) + "','" + EscapeSqlText(dtList.Rows[I]["product_id"].ToString().Trim()) + "'," + dtList.Rows[I]["tradeqty"] + "," + dtList.Rows[I]["price"] + "," + Decimal.Parse(dtList.Rows[I]["disc"].ToString().Trim()) / 100 + ")"))
                                {
                                    SetUserSession("ServerUp", "False");
                                    throw CapturingError.throwErrMsg("新增状态保存明细失败！" + '\n' + dtWork.Errmsg.Trim());
                                }
                            }
                        }
                        //返回保存流水号
                        if (!dtWork.ExecuteSQL("Select recid from corptrade where tranlno = '" + EscapeSqlText(FrmCorpSdNo.tranlno.Trim()) + "'", ref pAddRecno))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("返回当前笔流水号失败！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        SetUserSession("ServerUp", "True");
                        break;

                    // Same as FRMCORPSDNO except the header also sets ifzf to 1. The column list
                    // and value list each gain ifzf right after ifaffirm, so the two lists must
                    // stay in the same order if either is edited.
                    case "FRMCORPZFNO":
                        //门店收费单据保存
                        ConvertDataTableAndList.SaleManager.tradeHeader FrmCorpZfNo = ConvertDataTableAndList.ZipClass.BZipDeCompress<ConvertDataTableAndList.SaleManager.tradeHeader>(tZipByte1); //解压单据，赋值模型
                        // The value order is ...'ZF',0,1,... to line up with trankind, ifaffirm,
                        // ifzf in the column list.
                        if (!dtWork.ExecuteSQL("insert into corptrade(tranlno,trandate,stock_id,socompany_id,mdcompany_id,tranqty,tranamt,gmethod,oasuser_id, fauditstatus,fauditdate,fauditsuser_id,fauditmemo,deliperson,linktel,deliaddr,mailingdate,mailingnumber,mailingname,trankind, ifaffirm,ifzf,sale_id,memo1) values('" + EscapeSqlText(FrmCorpZfNo.tranlno.Trim()) + "','" + System.DateTime.Now.ToShortDateString() + "','" + EscapeSqlText(FrmCorpZfNo.stock_id.Trim()) + "','" + EscapeSqlText(FrmCorpZfNo.socompany_id.Trim()) + "','" + EscapeSqlText(FrmCorpZfNo.mdcompany_id.Trim()) + "'," + FrmCorpZfNo.tranqty + "," + FrmCorpZfNo.tranamt + ",1,'" + EscapeSqlText(FrmCorpZfNo.oasuser_id.Trim()) + "','已提交','1900-01-01','','','" + EscapeSqlText(FrmCorpZfNo.deliperson.Trim()) + "','" + EscapeSqlText(FrmCorpZfNo.linktel.Trim()) + "','" + EscapeSqlText(FrmCorpZfNo.deliaddr.Trim()) + "','" + EscapeSqlText(FrmCorpZfNo.mailingdate.Trim()) + "','" + EscapeSqlText(FrmCorpZfNo.mailingnumber.Trim()) + "','" + EscapeSqlText(FrmCorpZfNo.mailingname.Trim()) + "','ZF',0,1,'" + EscapeSqlText(FrmCorpZfNo.sale_id.Trim()) + "','" + EscapeSqlText(FrmCorpZfNo.memo1.Trim()) + "')"))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("新增状态保存表头失败！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        // Details are handled the same as in FRMCORPSDNO: same columns read and
                        // the same product_id filter.
                        dtList = ConvertDataTableAndList.ConvertTableAndList.ConvertListToDataTable((System.Collections.IList)ConvertDataTableAndList.ZipClass.BZipDeCompress<System.Collections.Generic.List<ConvertDataTableAndList.SaleManager.TradeDetail>>(tZipByte2), tTableName);
                        for (int I = 0; I <= dtList.Rows.Count - 1; I++)
                        {
                            if (dtList.Rows[I]["product_id"].ToString().Trim() != "")
                            {
                                // Detail SQL is the same as in FRMCORPSDNO, including disc divided
                                // by 100; ifzf exists only on the header.
                                if (!dtWork.ExecuteSQL("insert into productsummertmp(transtatus,lno,peigoodlno,trandate,parcompany_id,soncompany_id,stock_id,product_id,tranqty,price,disc) values('ZF','" + EscapeSqlText(FrmCorpZfNo.tranlno.Trim()) + "','','" + System.DateTime.Now.ToShortDateString() + "','" + EscapeSqlText(FrmCorpZfNo.socompany_id.Trim()) + "','" + EscapeSqlText(FrmCorpZfNo.mdcompany_id.Trim()) + "','" + EscapeSqlText(FrmCorpZfNo.stock_id.Trim()) + "','" + EscapeSqlText(dtList.Rows[I]["product_id"].ToString().Trim()) + "'," + dtList.Rows[I]["tradeqty"] + "," + dtList.Rows[I]["price"] + "," + Decimal.Parse(dtList.Rows[I]["disc"].ToString().Trim()) / 100 + ")"))
                                {
                                    SetUserSession("ServerUp", "False");
                                    throw CapturingError.throwErrMsg("新增状态保存明细失败！" + '\n' + dtWork.Errmsg.Trim());
                                }
                            }
                        }
                        //返回保存流水号
                        if (!dtWork.ExecuteSQL("Select recid from corptrade where tranlno = '" + EscapeSqlText(FrmCorpZfNo.tranlno.Trim()) + "'", ref pAddRecno))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("返回当前笔流水号失败！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        SetUserSession("ServerUp", "True");
                        break;

                    // Writes a corptrade header with trankind 1T, ifaffirm 0 and no ifzf column.
                    // Details take the line price and disc divided by 100, as in the ZF cases.
                    case "FRMFACBKNO":
                        //工厂补货单据保存
                        ConvertDataTableAndList.SaleManager.tradeHeader FrmFacBkNo = ConvertDataTableAndList.ZipClass.BZipDeCompress<ConvertDataTableAndList.SaleManager.tradeHeader>(tZipByte1); //解压单据，赋值模型
                        // Company ids come from the header's socompany_id and mdcompany_id fields,
                        // as in every corptrade case from FRMCORPSDNO on.
                        if (!dtWork.ExecuteSQL("insert into corptrade(tranlno,trandate,stock_id,socompany_id,mdcompany_id,tranqty,tranamt,gmethod,oasuser_id, fauditstatus,fauditdate,fauditsuser_id,fauditmemo,deliperson,linktel,deliaddr,mailingdate,mailingnumber,mailingname,trankind, ifaffirm,sale_id,memo1) values('" + EscapeSqlText(FrmFacBkNo.tranlno.Trim()) + "','" + System.DateTime.Now.ToShortDateString() + "','" + EscapeSqlText(FrmFacBkNo.stock_id.Trim()) + "','" + EscapeSqlText(FrmFacBkNo.socompany_id.Trim()) + "','" + EscapeSqlText(FrmFacBkNo.mdcompany_id.Trim()) + "'," + FrmFacBkNo.tranqty + "," + FrmFacBkNo.tranamt + ",1,'" + EscapeSqlText(FrmFacBkNo.oasuser_id.Trim()) + "','已提交','1900-01-01','','','" + EscapeSqlText(FrmFacBkNo.deliperson.Trim()) + "','" + EscapeSqlText(FrmFacBkNo.linktel.Trim()) + "','" + EscapeSqlText(FrmFacBkNo.deliaddr.Trim()) + "','" + EscapeSqlText(FrmFacBkNo.mailingdate.Trim()) + "','" + EscapeSqlText(FrmFacBkNo.mailingnumber.Trim()) + "','" + EscapeSqlText(FrmFacBkNo.mailingname.Trim()) + "','1T',0,'" + EscapeSqlText(FrmFacBkNo.sale_id.Trim()) + "','" + EscapeSqlText(FrmFacBkNo.memo1.Trim()) + "')"))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("新增状态保存表头失败！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        // Details decompressed and converted as in the other TradeDetail cases.
                        dtList = ConvertDataTableAndList.ConvertTableAndList.ConvertListToDataTable((System.Collections.IList)ConvertDataTableAndList.ZipClass.BZipDeCompress<System.Collections.Generic.List<ConvertDataTableAndList.SaleManager.TradeDetail>>(tZipByte2), tTableName);
                        for (int I = 0; I <= dtList.Rows.Count - 1; I++)
                        {
                            if (dtList.Rows[I]["product_id"].ToString().Trim() != "")
                            {
                                // Detail rows carry transtatus 1T, matching the header's trankind,
                                // with the same price and disc handling as the ZF detail rows.
                                if (!dtWork.ExecuteSQL("insert into productsummertmp(transtatus,lno,peigoodlno,trandate,parcompany_id,soncompany_id,stock_id,product_id,tranqty,price,disc) values('1T','" + EscapeSqlText(FrmFacBkNo.tranlno.Trim()) + "','','" + System.DateTime.Now.ToShortDateString() + "','" + EscapeSqlText(FrmFacBkNo.socompany_id.Trim()) + "','" + EscapeSqlText(FrmFacBkNo.mdcompany_id.Trim()) + "','" + EscapeSqlText(FrmFacBkNo.stock_id.Trim()) + "','" + EscapeSqlText(dtList.Rows[I]["product_id"].ToString().Trim()) + "'," + dtList.Rows[I]["tradeqty"] + "," + dtList.Rows[I]["price"] + "," + Decimal.Parse(dtList.Rows[I]["disc"].ToString().Trim()) / 100 + ")"))
                                {
                                    SetUserSession("ServerUp", "False");
                                    throw CapturingError.throwErrMsg("新增状态保存表头失败！" + '\n' + dtWork.Errmsg.Trim());
                                }
                            }
                        }
                        //返回保存流水号
                        if (!dtWork.ExecuteSQL("Select recid from corptrade where tranlno = '" + EscapeSqlText(FrmFacBkNo.tranlno.Trim()) + "'", ref pAddRecno))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("返回当前笔流水号失败！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        SetUserSession("ServerUp", "True");
                        break;

                    // Uses the same 1T code as FRMFACBKNO but sets ifzf to 1, mirroring how
                    // FRMCORPZFNO extends the ZF case.
                    case "FRMZFBKNO":
                        //总公司补货单据保存
                        ConvertDataTableAndList.SaleManager.tradeHeader FrmZfBkNo = ConvertDataTableAndList.ZipClass.BZipDeCompress<ConvertDataTableAndList.SaleManager.tradeHeader>(tZipByte1); //解压单据，赋值模型
                        // Here ifzf follows ifaffirm in both lists, giving the values
                        // ...'1T',0,1,... in that order.
                        if (!dtWork.ExecuteSQL("insert into corptrade(tranlno,trandate,stock_id,socompany_id,mdcompany_id,tranqty,tranamt,gmethod,oasuser_id,fauditstatus, fauditdate,fauditsuser_id,fauditmemo,deliperson,linktel,deliaddr,mailingdate,mailingnumber,mailingname,trankind,ifaffirm,ifzf, sale_id,memo1) values('" + EscapeSqlText(FrmZfBkNo.tranlno.Trim()) + "','" + System.DateTime.Now.ToShortDateString() + "','" + EscapeSqlText(FrmZfBkNo.stock_id.Trim()) + "','" + EscapeSqlText(FrmZfBkNo.socompany_id.Trim()) + "','" + EscapeSqlText(FrmZfBkNo.mdcompany_id.Trim()) + "'," + FrmZfBkNo.tranqty + "," + FrmZfBkNo.tranamt + ",1,'" + EscapeSqlText(FrmZfBkNo.oasuser_id.Trim()) + "','已提交','1900-01-01','','','" + EscapeSqlText(FrmZfBkNo.deliperson.Trim()) + "','" + EscapeSqlText(FrmZfBkNo.linktel.Trim()) + "','" + EscapeSqlText(FrmZfBkNo.deliaddr.Trim()) + "','" + EscapeSqlText(FrmZfBkNo.mailingdate.Trim()) + "','" + EscapeSqlText(FrmZfBkNo.mailingnumber.Trim()) + "','" + EscapeSqlText(FrmZfBkNo.mailingname.Trim()) + "','1T',0,1,'" + EscapeSqlText(FrmZfBkNo.sale_id.Trim()) + "','" + EscapeSqlText(FrmZfBkNo.memo1.Trim()) + "')"))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("新增状态保存表头失败！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        // Details are converted the same way; the lines themselves carry no ifzf
                        // marker.
                        dtList = ConvertDataTableAndList.ConvertTableAndList.ConvertListToDataTable((System.Collections.IList)ConvertDataTableAndList.ZipClass.BZipDeCompress<System.Collections.Generic.List<ConvertDataTableAndList.SaleManager.TradeDetail>>(tZipByte2), tTableName);
                        for (int I = 0; I <= dtList.Rows.Count - 1; I++)
                        {
                            if (dtList.Rows[I]["product_id"].ToString().Trim() != "")
                            {
                                // Detail SQL matches FRMFACBKNO line for line, so detail rows of
                                // the two 1T cases differ only through the header they belong to.
                                if (!dtWork.ExecuteSQL("insert into productsummertmp(transtatus,lno,peigoodlno,trandate,parcompany_id,soncompany_id,stock_id,product_id,tranqty,price,disc) values('1T','" + EscapeSqlText(FrmZfBkNo.tranlno.Trim()) + "','','" + System.DateTime.Now.ToShortDateString() + "','" + EscapeSqlText(FrmZfBkNo.socompany_id.Trim()) + "','" + EscapeSqlText(FrmZfBkNo.mdcompany_id.Trim()) + "','" + EscapeSqlText(FrmZfBkNo.stock_id.Trim()) + "','" + EscapeSqlText(dtList.Rows[I]["product_id"].ToString().Trim()) + "'," + dtList.Rows[I]["tradeqty"] + "," + dtList.Rows[I]["price"] + "," + Decimal.Parse(dtList.Rows[I]["disc"].ToString().Trim()) / 100 + ")"))
                                {
                                    SetUserSession("ServerUp", "False");
                                    throw CapturingError.throwErrMsg("新增状态保存明细失败！" + '\n' + dtWork.Errmsg.Trim());
                                }
                            }
                        }
                        //返回保存流水号
                        if (!dtWork.ExecuteSQL("Select recid from corptrade where tranlno = '" + EscapeSqlText(FrmZfBkNo.tranlno.Trim()) + "'", ref pAddRecno))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("返回当前笔流水号失败！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        SetUserSession("ServerUp", "True");
                        break;

                    // Writes a corptrade header with trankind 0B, with company ids taken from the
                    // header.
                    case "FRMCORPDCNO":
                        ConvertDataTableAndList.SaleManager.tradeHeader FrmCorpDcNo = ConvertDataTableAndList.ZipClass.BZipDeCompress<ConvertDataTableAndList.SaleManager.tradeHeader>(tZipByte1); //解压单据，赋值模型
                        // Column order and fixed values match the other corptrade cases without
                        // ifzf.
                        if (!dtWork.ExecuteSQL("insert into corptrade(tranlno,trandate,stock_id,socompany_id,mdcompany_id,tranqty,tranamt,gmethod,oasuser_id, fauditstatus,fauditdate,fauditsuser_id,fauditmemo,deliperson,linktel,deliaddr,mailingdate,mailingnumber,mailingname,trankind,ifaffirm, sale_id,memo1) values('" + EscapeSqlText(FrmCorpDcNo.tranlno.Trim()) + "','" + System.DateTime.Now.ToShortDateString() + "','" + EscapeSqlText(FrmCorpDcNo.stock_id.Trim()) + "','" + EscapeSqlText(FrmCorpDcNo.socompany_id.Trim()) + "','" + EscapeSqlText(FrmCorpDcNo.mdcompany_id.Trim()) + "'," + FrmCorpDcNo.tranqty + "," + FrmCorpDcNo.tranamt + ",1,'" + EscapeSqlText(FrmCorpDcNo.oasuser_id.Trim()) + "','已提交','1900-01-01','','','" + EscapeSqlText(FrmCorpDcNo.deliperson.Trim()) + "','" + EscapeSqlText(FrmCorpDcNo.linktel.Trim()) + "','" + EscapeSqlText(FrmCorpDcNo.deliaddr.Trim()) + "','" + EscapeSqlText(FrmCorpDcNo.mailingdate.Trim()) + "','" + EscapeSqlText(FrmCorpDcNo.mailingnumber.Trim()) + "','" + EscapeSqlText(FrmCorpDcNo.mailingname.Trim()) + "','0B',0,'" + EscapeSqlText(FrmCorpDcNo.sale_id.Trim()) + "','" + EscapeSqlText(FrmCorpDcNo.memo1.Trim()) + "')"))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("新增状态保存表头失败！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        // Only product_id and tradeqty are read from these converted rows.
                        dtList = ConvertDataTableAndList.ConvertTableAndList.ConvertListToDataTable((System.Collections.IList)ConvertDataTableAndList.ZipClass.BZipDeCompress<System.Collections.Generic.List<ConvertDataTableAndList.SaleManager.TradeDetail>>(tZipByte2), tTableName);
                        for (int I = 0; I <= dtList.Rows.Count - 1; I++)
                        {
                            if (dtList.Rows[I]["product_id"].ToString().Trim() != "")
                            {
                                if (!dtWork.ExecuteSQL("insert into productsummertmp(transtatus,lno,peigoodlno,trandate,parcompany_id,soncompany_id,stock_id,product_id,tranqty,price,disc,itemno) values('0B','" + EscapeSqlText(FrmCorpDcNo.tranlno.Trim()) + "','','" + System.DateTime.Now.ToShortDateString() + "','00','00','" + EscapeSqlText(FrmCorpDcNo.stock_id.Trim()) + "','" + EscapeSqlText(dtList.Rows[I]["product_id"].ToString().Trim()) + "'," + dtList.Rows[I]["tradeqty"] + ",0,1,'" + (I + 1).ToString("D5") + "0')"))
                                {
                                    SetUserSession("ServerUp", "False");
                                    throw CapturingError.throwErrMsg("新增状态保存明细失败！" + '\n' + dtWork.Errmsg.Trim());
                                }
                            }
                        }
                        //返回保存流水号
                        if (!dtWork.ExecuteSQL("Select recid from corptrade where tranlno = '" + EscapeSqlText(FrmCorpDcNo.tranlno.Trim()) + "'", ref pAddRecno))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("返回当前笔流水号失败！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        SetUserSession("ServerUp", "True");
                        break;

                    // Produces the same ZF header and detail SQL as FRMCORPSDNO; only the form
                    // name that selects the case is different.
                    case "FRMFACINNO":
                        //工厂采购单据保存
                        ConvertDataTableAndList.SaleManager.tradeHeader FrmFacInNo = ConvertDataTableAndList.ZipClass.BZipDeCompress<ConvertDataTableAndList.SaleManager.tradeHeader>(tZipByte1); //解压单据，赋值模型
                        // Header insert identical in columns and values to FRMCORPSDNO.
                        if (!dtWork.ExecuteSQL("insert into corptrade(tranlno,trandate,stock_id,socompany_id,mdcompany_id,tranqty,tranamt,gmethod,oasuser_id, fauditstatus,fauditdate,fauditsuser_id,fauditmemo,deliperson,linktel,deliaddr,mailingdate,mailingnumber,mailingname,trankind,ifaffirm, sale_id,memo1) values('" + EscapeSqlText(FrmFacInNo.tranlno.Trim()) + "','" + System.DateTime.Now.ToShortDateString() + "','" + EscapeSqlText(FrmFacInNo.stock_id.Trim()) + "','" + EscapeSqlText(FrmFacInNo.socompany_id.Trim()) + "','" + EscapeSqlText(FrmFacInNo.mdcompany_id.Trim()) + "'," + FrmFacInNo.tranqty + "," + FrmFacInNo.tranamt + ",1,'" + EscapeSqlText(FrmFacInNo.oasuser_id.Trim()) + "','已提交','1900-01-01','','','" + EscapeSqlText(FrmFacInNo.deliperson.Trim()) + "','" + EscapeSqlText(FrmFacInNo.linktel.Trim()) + "','" + EscapeSqlText(FrmFacInNo.deliaddr.Trim()) + "','" + EscapeSqlText(FrmFacInNo.mailingdate.Trim()) + "','" + EscapeSqlText(FrmFacInNo.mailingnumber.Trim()) + "','" + EscapeSqlText(FrmFacInNo.mailingname.Trim()) + "','ZF',0,'" + EscapeSqlText(FrmFacInNo.sale_id.Trim()) + "','" + EscapeSqlText(FrmFacInNo.memo1.Trim()) + "')"))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("新增状态保存表头失败！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        // Conversion and column reads as in the other priced TradeDetail cases.
                        dtList = ConvertDataTableAndList.ConvertTableAndList.ConvertListToDataTable((System.Collections.IList)ConvertDataTableAndList.ZipClass.BZipDeCompress<System.Collections.Generic.List<ConvertDataTableAndList.SaleManager.TradeDetail>>(tZipByte2), tTableName);
                        for (int I = 0; I <= dtList.Rows.Count - 1; I++)
                        {
                            if (dtList.Rows[I]["product_id"].ToString().Trim() != "")
                            {
                                // Line price and disc divided by 100; for example, a disc of 90 is
                                // stored as 0.9.
                                if (!dtWork.ExecuteSQL("insert into productsummertmp(transtatus,lno,peigoodlno,trandate,parcompany_id,soncompany_id,stock_id,product_id,tranqty,price,disc) values('ZF','" + EscapeSqlText(FrmFacInNo.tranlno.Trim()) + "','','" + System.DateTime.Now.ToShortDateString() + "','" + EscapeSqlText(FrmFacInNo.socompany_id.Trim()) + "','" + EscapeSqlText(FrmFacInNo.mdcompany_id.Trim()) + "','" + EscapeSqlText(FrmFacInNo.stock_id.Trim()) + "','" + EscapeSqlText(dtList.Rows[I]["product_id"].ToString().Trim()) + "'," + dtList.Rows[I]["tradeqty"] + "," + dtList.Rows[I]["price"] + "," + Decimal.Parse(dtList.Rows[I]["disc"].ToString().Trim()) / 100 + ")"))
                                {
                                    SetUserSession("ServerUp", "False");
                                    throw CapturingError.throwErrMsg("新增状态保存表头失败！" + '\n' + dtWork.Errmsg.Trim());
                                }
                            }
                        }
                        //返回保存流水号
                        if (!dtWork.ExecuteSQL("Select recid from corptrade where tranlno = '" + EscapeSqlText(FrmFacInNo.tranlno.Trim()) + "'", ref pAddRecno))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("返回当前笔流水号失败！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        SetUserSession("ServerUp", "True");
                        break;

                    // A third case that writes the same ZF rows as FRMCORPSDNO and FRMFACINNO. A
                    // change to the SQL in one of these three copies has to be repeated in the
                    // others for them to stay identical.
                    case "FRMZFINNO":
                        //总公司采购单据保存
                        ConvertDataTableAndList.SaleManager.tradeHeader FrmZfInNo = ConvertDataTableAndList.ZipClass.BZipDeCompress<ConvertDataTableAndList.SaleManager.tradeHeader>(tZipByte1); //解压单据，赋值模型
                        // Same header as FRMFACINNO: no ifzf column and ifaffirm 0.
                        if (!dtWork.ExecuteSQL("insert into corptrade(tranlno,trandate,stock_id,socompany_id,mdcompany_id,tranqty,tranamt,gmethod,oasuser_id, fauditstatus,fauditdate,fauditsuser_id,fauditmemo,deliperson,linktel,deliaddr,mailingdate,mailingnumber,mailingname,trankind,ifaffirm, sale_id,memo1) values('" + EscapeSqlText(FrmZfInNo.tranlno.Trim()) + "','" + System.DateTime.Now.ToShortDateString() + "','" + EscapeSqlText(FrmZfInNo.stock_id.Trim()) + "','" + EscapeSqlText(FrmZfInNo.socompany_id.Trim()) + "','" + EscapeSqlText(FrmZfInNo.mdcompany_id.Trim()) + "'," + FrmZfInNo.tranqty + "," + FrmZfInNo.tranamt + ",1,'" + EscapeSqlText(FrmZfInNo.oasuser_id.Trim()) + "','已提交','1900-01-01','','','" + EscapeSqlText(FrmZfInNo.deliperson.Trim()) + "','" + EscapeSqlText(FrmZfInNo.linktel.Trim()) + "','" + EscapeSqlText(FrmZfInNo.deliaddr.Trim()) + "','" + EscapeSqlText(FrmZfInNo.mailingdate.Trim()) + "','" + EscapeSqlText(FrmZfInNo.mailingnumber.Trim()) + "','" + EscapeSqlText(FrmZfInNo.mailingname.Trim()) + "','ZF',0,'" + EscapeSqlText(FrmZfInNo.sale_id.Trim()) + "','" + EscapeSqlText(FrmZfInNo.memo1.Trim()) + "')"))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("新增状态保存表头失败！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        dtList = ConvertDataTableAndList.ConvertTableAndList.ConvertListToDataTable((System.Collections.IList)ConvertDataTableAndList.ZipClass.BZipDeCompress<System.Collections.Generic.List<ConvertDataTableAndList.SaleManager.TradeDetail>>(tZipByte2), tTableName);
                        for (int I = 0; I <= dtList.Rows.Count - 1; I++)
                        {
                            if (dtList.Rows[I]["product_id"].ToString().Trim() != "")
                            {
                                // Same detail SQL as the other two ZF copies.
                                if (!dtWork.ExecuteSQL("insert into productsummertmp(transtatus,lno,peigoodlno,trandate,parcompany_id,soncompany_id,stock_id,product_id,tranqty,price,disc) values('ZF','" + EscapeSqlText(FrmZfInNo.tranlno.Trim()) + "','','" + System.DateTime.Now.ToShortDateString() + "','" + EscapeSqlText(FrmZfInNo.socompany_id.Trim()) + "','" + EscapeSqlText(FrmZfInNo.mdcompany_id.Trim()) + "','" + EscapeSqlText(FrmZfInNo.stock_id.Trim()) + "','" + EscapeSqlText(dtList.Rows[I]["product_id"].ToString().Trim()) + "'," + dtList.Rows[I]["tradeqty"] + "," + dtList.Rows[I]["price"] + "," + Decimal.Parse(dtList.Rows[I]["disc"].ToString().Trim()) / 100 + ")"))
                                {
                                    SetUserSession("ServerUp", "False");
                                    throw CapturingError.throwErrMsg("新增状态保存明细失败！" + '\n' + dtWork.Errmsg.Trim());
                                }
                            }
                        }
                        //返回保存流水号
                        if (!dtWork.ExecuteSQL("Select recid from corptrade where tranlno = '" + EscapeSqlText(FrmZfInNo.tranlno.Trim()) + "'", ref pAddRecno))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("返回当前笔流水号失败！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        SetUserSession("ServerUp", "True");
                        break;

                    // Saves the header into companytrade instead of corptrade, with trankind 1F
                    // and no ifaffirm column. It also keeps a per-company product price list in
                    // tspectset, and the final recid is read from companytrade.
                    case "FRMFACSDNO":
                        //工厂发货单据保存，同时写入零售商单价表
                        ConvertDataTableAndList.SaleManager.tradeHeader FrmFacSdNo = ConvertDataTableAndList.ZipClass.BZipDeCompress<ConvertDataTableAndList.SaleManager.tradeHeader>(tZipByte1); //解压单据，赋值模型
                        // The companytrade column list is the corptrade list without ifaffirm, so
                        // the value list goes straight from '1F' to sale_id.
                        if (!dtWork.ExecuteSQL("insert into companytrade(tranlno,trandate,stock_id,socompany_id,mdcompany_id,tranqty,tranamt,gmethod,oasuser_id, fauditstatus,fauditdate,fauditsuser_id,fauditmemo,deliperson,linktel,deliaddr,mailingdate,mailingnumber,mailingname,trankind, sale_id,memo1) values('" + EscapeSqlText(FrmFacSdNo.tranlno.Trim()) + "','" + System.DateTime.Now.ToShortDateString() + "','" + EscapeSqlText(FrmFacSdNo.stock_id.Trim()) + "','" + EscapeSqlText(FrmFacSdNo.socompany_id.Trim()) + "','" + EscapeSqlText(FrmFacSdNo.mdcompany_id.Trim()) + "'," + FrmFacSdNo.tranqty + "," + FrmFacSdNo.tranamt + ",1,'" + EscapeSqlText(FrmFacSdNo.oasuser_id.Trim()) + "','已提交','1900-01-01','','','" + EscapeSqlText(FrmFacSdNo.deliperson.Trim()) + "','" + EscapeSqlText(FrmFacSdNo.linktel.Trim()) + "','" + EscapeSqlText(FrmFacSdNo.deliaddr.Trim()) + "','" + EscapeSqlText(FrmFacSdNo.mailingdate.Trim()) + "','" + EscapeSqlText(FrmFacSdNo.mailingnumber.Trim()) + "','" + EscapeSqlText(FrmFacSdNo.mailingname.Trim()) + "','1F','" + EscapeSqlText(FrmFacSdNo.sale_id.Trim()) + "','" + EscapeSqlText(FrmFacSdNo.memo1.Trim()) + "')"))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("新增保存发货表头数据失败！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        // The converted rows must supply product_id, tradeqty, price and disc.
                        // Each of them is used both for productsummertmp and for tspectset.
                        dtList = ConvertDataTableAndList.ConvertTableAndList.ConvertListToDataTable((System.Collections.IList)ConvertDataTableAndList.ZipClass.BZipDeCompress<System.Collections.Generic.List<ConvertDataTableAndList.SaleManager.TradeDetail>>(tZipByte2), tTableName);
                        // For each non-blank line the order is: write the detail row, look up the
                        // price entry, then insert or update it. A failure at any step stops the
                        // remaining lines.
                        for (int I = 0; I <= dtList.Rows.Count - 1; I++)
                        {
                            if (dtList.Rows[I]["product_id"].ToString().Trim() != "")
                            {
                                // Detail rows carry transtatus 1F with the line price and disc
                                // divided by 100, like the ZF detail rows.
                                if (!dtWork.ExecuteSQL("insert into productsummertmp(transtatus,lno,peigoodlno,trandate,parcompany_id,soncompany_id,stock_id,product_id,tranqty,price,disc) values('1F','" + EscapeSqlText(FrmFacSdNo.tranlno.Trim()) + "','','" + System.DateTime.Now.ToShortDateString() + "','" + EscapeSqlText(FrmFacSdNo.socompany_id.Trim()) + "','" + EscapeSqlText(FrmFacSdNo.mdcompany_id.Trim()) + "','" + EscapeSqlText(FrmFacSdNo.stock_id.Trim()) + "','" + EscapeSqlText(dtList.Rows[I]["product_id"].ToString().Trim()) + "'," + dtList.Rows[I]["tradeqty"] + "," + dtList.Rows[I]["price"] + "," + Decimal.Parse(dtList.Rows[I]["disc"].ToString().Trim()) / 100 + ")"))
                                {
                                    SetUserSession("ServerUp", "False");
                                    throw CapturingError.throwErrMsg("保存发货明细数据失败！" + '\n' + dtWork.Errmsg.Trim());
                                }
                                //零售商单价表：无则新增，有则更新
                                if (!dtWork.GetDataSet("select product_id from tspectset where twocompany_id='" + EscapeSqlText(FrmFacSdNo.mdcompany_id.Trim()) + "' and  product_id='" + EscapeSqlText(dtList.Rows[I]["product_id"].ToString().Trim()) + "'", "tmpTable", ref dsList))
                                {
                                    // Reached when the lookup itself fails. The lookup selects
                                    // tspectset rows matching the header's mdcompany_id and the
                                    // line's product_id into table tmpTable of dsList, the same
                                    // DataSet reused for every line.
                                    SetUserSession("ServerUp", "False");
                                    throw CapturingError.throwErrMsg("查找数据失败！" + '\n' + dtWork.Errmsg.Trim());
                                }
                                // No matching row means this company has no entry for the product
                                // yet, so one is inserted; otherwise the existing entry's disc and
                                // price are overwritten. The choice is made per line, after that
                                // line's detail row is already written.
                                if (dsList.Tables["tmpTable"].Rows.Count == 0)
                                {
                                    // New entries get saleway '代销', arrate 100, pricgrade '一级' and
                                    // 0 for askno, ifwinning and winning. disc is written as the
                                    // raw line value, not divided by 100, so a line disc of 85 is
                                    // stored here as 85, while productsummertmp received 0.85.
                                    if (!dtWork.ExecuteSQL("insert into tspectset(twocompany_id,product_id,saleway,arrate,disc,price,pricgrade,askno,ifwinning,winning)  values('" + EscapeSqlText(FrmFacSdNo.mdcompany_id.Trim()) + "','" + EscapeSqlText(dtList.Rows[I]["product_id"].ToString().Trim()) + "','代销',100," + dtList.Rows[I]["disc"] + "," + dtList.Rows[I]["price"] + ",'一级',0,0,0)"))
                                    {
                                        SetUserSession("ServerUp", "False");
                                        throw CapturingError.throwErrMsg("写入零售商单价表失败！" + '\n' + dtWork.Errmsg.Trim());
                                    }
                                }
                                else
                                {
                                    // Updates every tspectset row for this company and product, so
                                    // any duplicates all take the new disc and price. As in the
                                    // insert, disc is left undivided.
                                    if (!dtWork.ExecuteSQL("update tspectset set disc=" + dtList.Rows[I]["disc"] + ",price=" + dtList.Rows[I]["price"] + " where  twocompany_id= '" + EscapeSqlText(FrmFacSdNo.mdcompany_id.Trim()) + "' and product_id='" + EscapeSqlText(dtList.Rows[I]["product_id"].ToString().Trim()) + "'"))
                                    {
                                        SetUserSession("ServerUp", "False");
                                        throw CapturingError.throwErrMsg("更新零售商单价表失败！" + '\n' + dtWork.Errmsg.Trim());
                                    }
                                }
                            }
                        }
                        //返回保存流水号
                        if (!dtWork.ExecuteSQL("Select recid from companytrade where tranlno = '" + EscapeSqlText(FrmFacSdNo.tranlno.Trim()) + "'", ref pAddRecno))
                        {
                            // The recid select reads companytrade by the trimmed tranlno, the same
                            // table this case wrote its header into.
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("返回当前笔流水号失败！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        SetUserSession("ServerUp", "True");
                        break;

                    // Also writes to companytrade, here with trankind 2T, but without the
                    // tspectset upkeep of the 1F case.
                    case "FRMRETABKNO":
                        //退货补货单据保存
                        ConvertDataTableAndList.SaleManager.tradeHeader FrmRetaBkNo = ConvertDataTableAndList.ZipClass.BZipDeCompress<ConvertDataTableAndList.SaleManager.tradeHeader>(tZipByte1); //解压单据，赋值模型
                        // Same companytrade column list as the 1F case, with no ifaffirm column.
                        if (!dtWork.ExecuteSQL("insert into companytrade(tranlno,trandate,stock_id,socompany_id,mdcompany_id,tranqty,tranamt,gmethod,oasuser_id, fauditstatus,fauditdate,fauditsuser_id,fauditmemo,deliperson,linktel,deliaddr,mailingdate,mailingnumber,mailingname,trankind, sale_id,memo1) values('" + EscapeSqlText(FrmRetaBkNo.tranlno.Trim()) + "','" + System.DateTime.Now.ToShortDateString() + "','" + EscapeSqlText(FrmRetaBkNo.stock_id.Trim()) + "','" + EscapeSqlText(FrmRetaBkNo.socompany_id.Trim()) + "','" + EscapeSqlText(FrmRetaBkNo.mdcompany_id.Trim()) + "'," + FrmRetaBkNo.tranqty + "," + FrmRetaBkNo.tranamt + ",1,'" + EscapeSqlText(FrmRetaBkNo.oasuser_id.Trim()) + "','已提交','1900-01-01','','','" + EscapeSqlText(FrmRetaBkNo.deliperson.Trim()) + "','" + EscapeSqlText(FrmRetaBkNo.linktel.Trim()) + "','" + EscapeSqlText(FrmRetaBkNo.deliaddr.Trim()) + "','" + EscapeSqlText(FrmRetaBkNo.mailingdate.Trim()) + "','" + EscapeSqlText(FrmRetaBkNo.mailingnumber.Trim()) + "','" + EscapeSqlText(FrmRetaBkNo.mailingname.Trim()) + "','2T','" + EscapeSqlText(FrmRetaBkNo.sale_id.Trim()) + "','" + EscapeSqlText(FrmRetaBkNo.memo1.Trim()) + "')"))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("新增状态保存表头失败！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        // Details converted from TradeDetail models as in the other trade cases.
                        dtList = ConvertDataTableAndList.ConvertTableAndList.ConvertListToDataTable((System.Collections.IList)ConvertDataTableAndList.ZipClass.BZipDeCompress<System.Collections.Generic.List<ConvertDataTableAndList.SaleManager.TradeDetail>>(tZipByte2), tTableName);
                        for (int I = 0; I <= dtList.Rows.Count - 1; I++)
                        {
                            if (dtList.Rows[I]["product_id"].ToString().Trim() != "")
                            {
                                // Detail rows carry transtatus 2T with line price and disc divided
                                // by 100.
                                if (!dtWork.ExecuteSQL("insert into productsummertmp(transtatus,lno,peigoodlno,trandate,parcompany_id,soncompany_id,stock_id,product_id,tranqty,price,disc) values('2T','" + EscapeSqlText(FrmRetaBkNo.tranlno.Trim()) + "','','" + System.DateTime.Now.ToShortDateString() + "','" + EscapeSqlText(FrmRetaBkNo.socompany_id.Trim()) + "','" + EscapeSqlText(FrmRetaBkNo.mdcompany_id.Trim()) + "','" + EscapeSqlText(FrmRetaBkNo.stock_id.Trim()) + "','" + EscapeSqlText(dtList.Rows[I]["product_id"].ToString().Trim()) + "'," + dtList.Rows[I]["tradeqty"] + "," + dtList.Rows[I]["price"] + "," + Decimal.Parse(dtList.Rows[I]["disc"].ToString().Trim()) / 100 + ")"))
                                {
                                    SetUserSession("ServerUp", "False");
                                    throw CapturingError.throwErrMsg("新增状态保存明细失败！" + '\n' + dtWork.Errmsg.Trim());
                                }
                            }
                        }
                        //返回保存流水号
                        if (!dtWork.ExecuteSQL("Select recid from companytrade where tranlno = '" + EscapeSqlText(FrmRetaBkNo.tranlno.Trim()) + "'", ref pAddRecno))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("返回当前笔流水号失败！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        SetUserSession("ServerUp", "True");
                        break;

                    // Uses a different header model, PdNo, and different tables: pdno for the
                    // header and pd for the lines. These rows have no trankind or company ids, but
                    // the audit status and audit date use the same fixed values as the trade
                    // cases.
                    case "FRMCORPPDNO":
                        //门店盘点单据保存
                        ConvertDataTableAndList.SaleManager.PdNo FrmCorpPd = ConvertDataTableAndList.ZipClass.BZipDeCompress<ConvertDataTableAndList.SaleManager.PdNo>(tZipByte1); //解压单据，赋值模型
                        // pddate is today's server date. tpdqty, tchekqty and tsubqty are appended
                        // bare as numbers, while stock_id, pdsuser_id and memo1 are trimmed and
                        // escaped.
                        if (!dtWork.ExecuteSQL("insert into pdno(pdlno,pddate,stock_id,tpdqty,tchekqty,tsubqty,pdsuser_id,fauditstatus,fauditdate, fauditsuser_id,memo1) values('" + EscapeSqlText(FrmCorpPd.pdlno) + "','" + System.DateTime.Now.ToShortDateString() + "','" + EscapeSqlText(FrmCorpPd.stock_id.Trim()) + "'," + FrmCorpPd.tpdqty + "," + FrmCorpPd.tchekqty + ", " + FrmCorpPd.tsubqty + ",'" + EscapeSqlText(FrmCorpPd.pdsuser_id.Trim()) + "','已提交','1900-01-01','','" + EscapeSqlText(FrmCorpPd.memo1.Trim()) + "')"))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("新增状态保存表头失败！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        // Details are decompressed as a list of Pd models. The loop reads
                        // product_id, pdqty, chekqty, subqty and itemno from the converted rows.
                        dtList = ConvertDataTableAndList.ConvertTableAndList.ConvertListToDataTable((System.Collections.IList)ConvertDataTableAndList.ZipClass.BZipDeCompress<System.Collections.Generic.List<ConvertDataTableAndList.SaleManager.Pd>>(tZipByte2), tTableName);
                        for (int I = 0; I <= dtList.Rows.Count - 1; I++)
                        {
                            if (dtList.Rows[I]["product_id"].ToString().Trim() != "")
                            {
                                // Each line links to its header only through pdlno. The three
                                // quantities are copied as given; this code neither recomputes nor
                                // checks any relation among them.
                                if (!dtWork.ExecuteSQL("insert into pd(pdlno,product_id,pdqty,chekqty,subqty,itemno) values('" + EscapeSqlText(FrmCorpPd.pdlno.Trim()) + "','" + EscapeSqlText(dtList.Rows[I]["product_id"].ToString().Trim()) + "'," + dtList.Rows[I]["pdqty"] + "," + dtList.Rows[I]["chekqty"] + "," + dtList.Rows[I]["subqty"] + ",'" + EscapeSqlText(dtList.Rows[I]["itemno"].ToString().Trim()) + "')"))
                                {
                                    SetUserSession("ServerUp", "False");
                                    throw CapturingError.throwErrMsg("新增状态保存明细失败！" + '\n' + dtWork.Errmsg.Trim());
                                }
                            }
                        }
                        //返回保存流水号
                        if (!dtWork.ExecuteSQL("Select recid from pdno where pdlno = '" + EscapeSqlText(FrmCorpPd.pdlno.Trim()) + "'", ref pAddRecno))
                        {
                            // recid is read from pdno by the trimmed pdlno.
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("返回当前笔流水号失败！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        SetUserSession("ServerUp", "True");
                        break;

                    // Follows the same pattern as FRMCORPPDNO with the Apno and Ap models and the
                    // apno and ap tables. The header adds onecompany_id, and the lines carry no
                    // itemno.
                    case "FRMAGEPDNO":
                        //经销商盘点单据保存
                        ConvertDataTableAndList.SaleManager.Apno FrmAgePd = ConvertDataTableAndList.ZipClass.BZipDeCompress<ConvertDataTableAndList.SaleManager.Apno>(tZipByte1); //解压单据，赋值模型
                        // The value order must follow the column list, with onecompany_id placed
                        // between apdate and stock_id.
                        if (!dtWork.ExecuteSQL("insert into apno(aplno,apdate,onecompany_id,stock_id,tpdqty,tchekqty,tsubqty,pdsuser_id,fauditstatus,fauditdate, fauditsuser_id,memo1) values('" + EscapeSqlText(FrmAgePd.aplno) + "','" + System.DateTime.Now.ToShortDateString() + "','" + EscapeSqlText(FrmAgePd.onecompany_id.Trim()) + "','" + EscapeSqlText(FrmAgePd.stock_id.Trim()) + "'," + FrmAgePd.tpdqty + "," + FrmAgePd.tchekqty + ", " + FrmAgePd.tsubqty + ",'" + EscapeSqlText(FrmAgePd.pdsuser_id.Trim()) + "','已提交','1900-01-01','','" + EscapeSqlText(FrmAgePd.memo1.Trim()) + "')"))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("新增状态保存表头失败！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        // Details are decompressed as Ap models. Only product_id, pdqty, chekqty
                        // and subqty are read from them.
                        dtList = ConvertDataTableAndList.ConvertTableAndList.ConvertListToDataTable((System.Collections.IList)ConvertDataTableAndList.ZipClass.BZipDeCompress<System.Collections.Generic.List<ConvertDataTableAndList.SaleManager.Ap>>(tZipByte2), tTableName);
                        for (int I = 0; I <= dtList.Rows.Count - 1; I++)
                        {
                            if (dtList.Rows[I]["product_id"].ToString().Trim() != "")
                            {
                                // Lines are linked to the header by the trimmed aplno and hold the
                                // quantities exactly as received.
                                if (!dtWork.ExecuteSQL("insert into ap(aplno,product_id,pdqty,chekqty,subqty) values('" + EscapeSqlText(FrmAgePd.aplno.Trim()) + "','" + EscapeSqlText(dtList.Rows[I]["product_id"].ToString().Trim()) + "'," + dtList.Rows[I]["pdqty"] + "," + dtList.Rows[I]["chekqty"] + "," + dtList.Rows[I]["subqty"] + ")"))
                                {
                                    SetUserSession("ServerUp", "False");
                                    throw CapturingError.throwErrMsg("新增状态保存明细失败！" + '\n' + dtWork.Errmsg.Trim());
                                }
                            }
                        }
                        //返回保存流水号
                        if (!dtWork.ExecuteSQL("Select recid from apno where aplno = '" + EscapeSqlText(FrmAgePd.aplno.Trim()) + "'", ref pAddRecno))
                        {
                            // recid is read from apno by the trimmed aplno.
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("返回当前笔流水号失败！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        SetUserSession("ServerUp", "True");
                        break;

                    // Records a transfer between two stocks. The allots header carries outstock_id
                    // and instock_id, and the lines go to allotdetail.
                    case "FRMALLOTS":
                        //总公司仓库商品调拨单
                        ConvertDataTableAndList.SaleManager.allots FrmZfSkAllots = ConvertDataTableAndList.ZipClass.BZipDeCompress<ConvertDataTableAndList.SaleManager.allots>(tZipByte1); //解压单据，赋值模型
                        // tokqty is given the same value as tallotqty, opstatus is the fixed text
                        // '调拨中', and gmethod is 1. The audit columns use the same submitted
                        // status, 1900-01-01 date and empty auditor as the trade cases.
                        if (!dtWork.ExecuteSQL("insert into allots(allotlno,allotdate,outstock_id,instock_id,tallotqty,tokqty,opstatus,gmethod,memo1,allotsuser_id,fauditstatus,fauditdate, fauditsuser_id) values('" + EscapeSqlText(FrmZfSkAllots.allotlno) + "','" + System.DateTime.Now.ToShortDateString() + "','" + EscapeSqlText(FrmZfSkAllots.outstock_id.Trim()) + "','" + EscapeSqlText(FrmZfSkAllots.instock_id.Trim()) + "'," + FrmZfSkAllots.tallotqty + "," + FrmZfSkAllots.tallotqty + ",'调拨中',1,'" + EscapeSqlText(FrmZfSkAllots.memo1.Trim()) + "','" + EscapeSqlText(FrmZfSkAllots.allotsuser_id) + "','已提交','1900-01-01','')"))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("保存总公司仓库调拨表头失败！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        // Details are decompressed as allotdetail models. Only product_id,
                        // allotqty and itemno are read from them.
                        dtList = ConvertDataTableAndList.ConvertTableAndList.ConvertListToDataTable((System.Collections.IList)ConvertDataTableAndList.ZipClass.BZipDeCompress<System.Collections.Generic.List<ConvertDataTableAndList.SaleManager.allotdetail>>(tZipByte2), tTableName);
                        for (int I = 0; I <= dtList.Rows.Count - 1; I++)
                        {
                            if (dtList.Rows[I]["product_id"].ToString().Trim() != "")
                            {
                                // Each line likewise writes its allotqty into both allotqty and
                                // okqty, and copies itemno unchanged apart from Trim.
                                if (!dtWork.ExecuteSQL("insert into allotdetail(allotlno,product_id,allotqty,okqty,itemno) values('" + EscapeSqlText(FrmZfSkAllots.allotlno.Trim()) + "','" + EscapeSqlText(dtList.Rows[I]["product_id"].ToString().Trim()) + "'," + dtList.Rows[I]["allotqty"] + "," + dtList.Rows[I]["allotqty"] + ",'" + EscapeSqlText(dtList.Rows[I]["itemno"].ToString().Trim()) + "')"))
                                {
                                    SetUserSession("ServerUp", "False");
                                    throw CapturingError.throwErrMsg("保存总公司调拨明细失败！" + '\n' + dtWork.Errmsg.Trim());
                                }
                            }
                        }
                        //返回保存流水号
                        if (!dtWork.ExecuteSQL("Select recid from allots where allotlno = '" + EscapeSqlText(FrmZfSkAllots.allotlno.Trim()) + "'", ref pAddRecno))
                        {
                            // recid is read from allots by the trimmed allotlno.
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("返回错误！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        SetUserSession("ServerUp", "True");
                        break;

                    // Only tZipByte1 is read here; it holds a single salesMaintiondetail model.
                    // tZipByte2 is ignored, and exactly one salesMaintionDetail row is inserted,
                    // so this case has no loop.
                    case "FRMSALESMAINTAINDETAIL":
                        ConvertDataTableAndList.SaleManager.salesMaintiondetail FrmSalesMaintain = ConvertDataTableAndList.ZipClass.BZipDeCompress<ConvertDataTableAndList.SaleManager.salesMaintiondetail>(tZipByte1); //解压单据，赋值模型
                        // Salesqty is fixed at 1. MouldNo, OrderType and LastSendDate are written
                        // as received, apart from escaping, and itemno is trimmed.
                        if (!dtWork.ExecuteSQL("insert salesMaintionDetail(Saleslno,mouldNo,Salesqty,OrderType,LastSendDate,isLastDate,itemno) values('" + EscapeSqlText(FrmSalesMaintain.Saleslno) + "','" + EscapeSqlText(FrmSalesMaintain.MouldNo) + "',1,'" + EscapeSqlText(FrmSalesMaintain.OrderType) + "','" + EscapeSqlText(FrmSalesMaintain.LastSendDate) + "','" + FrmSalesMaintain.IsLastDate + "','" + EscapeSqlText(FrmSalesMaintain.itemno.Trim()) + "')"))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("产生售服维修单明细失败！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        // recid is read back from salesMaintionDetail by the trimmed Saleslno that
                        // was just inserted.
                        if (!dtWork.ExecuteSQL("Select recid from salesMaintionDetail where Saleslno = '" + EscapeSqlText(FrmSalesMaintain.Saleslno.Trim()) + "'", ref pAddRecno))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("产生售服维修单明细失败 " + '\n' + dtWork.Errmsg.Trim());
                        }
                        SetUserSession("ServerUp", "True");
                        break;

                    // Saves a header into salesMaintion and its start-detail list into
                    // salesMaintionDetailStart, then returns the header's recid.
                    case "FRMSALESMAINTAIN":
                        ConvertDataTableAndList.SaleManager.salesMaintion FrmSm = ConvertDataTableAndList.ZipClass.BZipDeCompress<ConvertDataTableAndList.SaleManager.salesMaintion>(tZipByte1); //解压单据，赋值模型
                        // Mailingqty and sendMailingqty are appended bare as numbers. ReceiveDate,
                        // ConfirmDate, Completedate and SendDate are escaped text, so their format
                        // is whatever the client sent; only memo is trimmed.
                        if (!dtWork.ExecuteSQL("insert salesMaintion(SaleslNo,Company_id,Mailingnumber,Mailingname,Mailingqty,ReceiveDate,ConfirmDate,Completedate,IsOrder,sendAddress,sendPerson,PersonLink,sendMailingnumber,sendMailingname,sendMailingqty,SendDate,Opstatus,memo) values('" + EscapeSqlText(FrmSm.Saleslno) + "','" + EscapeSqlText(FrmSm.Company_id) + "','" + EscapeSqlText(FrmSm.Mailingnumber) + "','" + EscapeSqlText(FrmSm.Mailingname) + "'," + FrmSm.Mailingqty + ",'" + EscapeSqlText(FrmSm.ReceiveDate) + "',  '" + EscapeSqlText(FrmSm.ConfirmDate) + "','" + EscapeSqlText(FrmSm.Completedate) + "','" + EscapeSqlText(FrmSm.IsOrder) + "','" + EscapeSqlText(FrmSm.sendAddress) + "','" + EscapeSqlText(FrmSm.sendPerson) + "','" + EscapeSqlText(FrmSm.PersonLink) + "', '" + EscapeSqlText(FrmSm.sendMailingnumber) + "','" + EscapeSqlText(FrmSm.sendMailingname) + "'," + FrmSm.sendMailingqty + ",'" + EscapeSqlText(FrmSm.SendDate) + "','" + EscapeSqlText(FrmSm.Opstatus) + "','" + EscapeSqlText(FrmSm.memo.Trim()) + "' )"))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("保存售服维修单表头失败！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        // Details are decompressed as salesMaintiondetialstart models. MouldNo,
                        // peigoodqty, oksendqty, memo, OrderType, LastSendDate, isLastDate and
                        // itemno are read by name from the converted rows.
                        dtList = ConvertDataTableAndList.ConvertTableAndList.ConvertListToDataTable((System.Collections.IList)ConvertDataTableAndList.ZipClass.BZipDeCompress<System.Collections.Generic.List<ConvertDataTableAndList.SaleManager.salesMaintiondetialstart>>(tZipByte2), tTableName);
                        // Unlike the other cases there is no blank-row filter, so every converted
                        // row is inserted, including rows with an empty MouldNo.
                        for (int I = 0; I < dtList.Rows.Count; I++)
                        {
                            // Each row is linked to the header by the trimmed Saleslno; quantities
                            // are bare numbers and every text column is trimmed and escaped.
                            if (!dtWork.ExecuteSQL("insert into salesMaintionDetailStart(Saleslno,MouldNo,peigoodqty,oksendqty,memo,OrderType,LastSendDate,isLastDate,itemno) values('" + EscapeSqlText(FrmSm.Saleslno.Trim()) + "','" + EscapeSqlText(dtList.Rows[I]["MouldNo"].ToString().Trim()) + "'," + dtList.Rows[I]["peigoodqty"] + "," + dtList.Rows[I]["oksendqty"] + ",'" + EscapeSqlText(dtList.Rows[I]["memo"].ToString().Trim()) + "','" + EscapeSqlText(dtList.Rows[I]["OrderType"].ToString().Trim()) + "','" + EscapeSqlText(dtList.Rows[I]["LastSendDate"].ToString().Trim()) + "','" + EscapeSqlText(dtList.Rows[I]["isLastDate"].ToString().Trim()) + "','" + EscapeSqlText(dtList.Rows[I]["itemno"].ToString().Trim()) + "')"))
                            {
                                SetUserSession("ServerUp", "False");
                                throw CapturingError.throwErrMsg("保存售服维修单明细失败！" + '\n' + dtWork.Errmsg.Trim());
                            }
                        }
                        // The returned recid belongs to the salesMaintion header, not to any of
                        // the detail rows.
                        if (!dtWork.ExecuteSQL("Select recid from salesMaintion where Saleslno = '" + EscapeSqlText(FrmSm.Saleslno.Trim()) + "'", ref pAddRecno))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("售服维修单保存失败" + '\n' + dtWork.Errmsg.Trim());
                        }
                        SetUserSession("ServerUp", "True");
                        break;

                    // Any form name not matched above raises an error naming it. Because this
                    // throw is inside the try, the catch wraps it again with the same message.
                    default:
                        SetUserSession("ServerUp", "False");
                        throw CapturingError.throwErrMsg(tTableName + "不存在.");
                       
                }
                
            }
            catch (System.Exception e)
            {
                // Every exception from the try lands here, including those already built by
                // throwErrMsg. ServerUp is set to False again, and a new exception is built from
                // the trimmed message text alone, since throwErrMsg receives only a string.
                SetUserSession("ServerUp", "False");
                throw CapturingError.throwErrMsg(e.Message.Trim());
            }
            // Reached only through a case's break, which follows a successful recid select.
            return pAddRecno;
        }

        //SQL 文本中的单引号转义
        private static string EscapeSqlText(string pValue)
        {
            // Doubles each single quote, so a value like it's becomes it''s and stays inside the
            // quoted SQL literal it is spliced into. Null comes back as null, which the
            // surrounding concatenations turn into empty text. It is applied only to quoted text
            // values; numbers appended bare do not go through it.
            return pValue == null ? null : pValue.Replace("'", "''");
        }

        #endregion
    }
}
