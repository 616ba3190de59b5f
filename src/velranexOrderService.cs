/*
 * Exposes web methods that save, edit and void purcheck documents with their purcheckdetail rows,
 * list companies that have approved orders, and change the audit status of orders and peigdno
 * records. Each method first asks loginchk whether the caller's login has expired. It then picks a
 * branch by the upper-cased, trimmed tFrmName, builds SQL text by concatenation through the two
 * literal helpers, and runs it on the shared dtWork object. Request payloads and the download
 * result travel as BZip-compressed objects. The session key ServerUp records each outcome: True
 * after a branch succeeds, False before any error is thrown.
 */
namespace priteTor
{
    using System;
    using System.Data;
    using System.Web;
    using System.Web.Services;
using System.Collections.Generic;
    using System.Globalization;
    using AccessDataSource;
    using ConvertDataTableAndList;
    using SendSMS;
    using PayWeb;

    /// <summary>
    /// Summary description for velranexOrderService
    /// </summary>
    public partial class velranexOrderService : WebService 
    {
        /// <summary>
        /// The one data-access object every method uses. It is built from the trimmed server,
        /// database, user and password values in CCS2012.Pubvar and uses the SqlClient provider.
        /// Its Errmsg text is appended to most error messages after a failed call.
        /// </summary>
        AccessDataSource.AccessDataSource_Win dtWork = new AccessDataSource.AccessDataSource_Win(CCS2012.Pubvar.cServerIp.Trim(), CCS2012.Pubvar.cDbfName.Trim(), CCS2012.Pubvar.cDbfId.Trim(), CCS2012.Pubvar.cDbfPass.Trim(), AccessDataSource.AccessDataSource_Win.conntype.SqlClient);
        /// <summary>
        /// Backs both wrappers below: the session writes and the login expiry test.
        /// </summary>
        LoginCheck.LoginInfoCheck loginchk = new LoginCheck.LoginInfoCheck();
        /// <summary>
        /// Every branch writes ServerUp through this wrapper, so the session value reflects the
        /// outcome of the last call that reached it.
        /// </summary>
        private void SetUserSession(string key, string value) { loginchk.set_userSession(key, value); }
        /// <summary>
        /// A true result means the login has expired; every caller then sets ServerUp to False and
        /// throws before touching the database.
        /// </summary>
        private bool checkUserLoginTime(string loginId) { return loginchk.checkUserLoginTime(loginId); }
        /// <summary>
        /// Prepares a value for placement between single quotes in the concatenated SQL by doubling
        /// each quote, e.g. O'Neil becomes O''Neil. Null passes through as null, which string
        /// concatenation turns into nothing, so the literal becomes ''.
        /// </summary>
        private static string EscapeSqlLiteral(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Turns a field into SQL number text by parsing it as a decimal with NumberStyles.Float
        /// and formatting it again, so only text that parses as a number reaches the statement. For
        /// example, ' 1E2 ' becomes 100. Text like abc, an empty string or a null field throws a
        /// FormatException, which the caller's catch reports as a service error. Parsing and
        /// formatting both use the current culture.
        /// </summary>
        private static string NumericSqlLiteral(object value)
        {
            return decimal.Parse(Convert.ToString(value).Trim(), NumberStyles.Float).ToString();
        }

        /// <summary>
        /// 普通上传
        /// </summary>
        /// <param name="tFrmName">必需:传入数据对应的窗口名。</param>
        /// <param name="tZipByte1">必需:表头压缩流。</param>
        /// <param name="tZipByte2">必需:表体1压缩流。</param>
        /// <returns>流水号。</returns>
        [WebMethod]
        public int LnoAddRecno(string pUserLoginId, string tFrmName, byte[] tZipByte1, byte[] tZipByte2)
        {

            // The expiry check sits outside the try, so its exception reaches the caller as thrown
            // here, without the second wrap that the catch below applies.
            if (checkUserLoginTime(pUserLoginId))
            {
                SetUserSession("ServerUp", "False");
                throw CapturingError.throwErrMsg("用户登录已过期，请重新登录" + '\n' + dtWork.Errmsg.Trim());
            }
            // Stays 0 unless the recid lookup at the end of a branch sets it; the method returns
            // whatever that lookup leaves here.
            int myReturnValue = 0;
            try
            {
                DataTable dt1=new DataTable(tFrmName);
                DataSet ds1 = new DataSet();
                // FRMPURCHECK and FRMCHECKOUT run the same three steps on the same tables: header
                // insert, detail inserts, then recid lookup. They differ only in the fixed
                // opstatus and lnokind values and in the error texts. For example, ' frmPurCheck '
                // matches the first case after ToUpper and Trim.
                switch (tFrmName.ToUpper().Trim())
                {
                    case "FRMPURCHECK":
                        // tZipByte1 must decompress to one PurCheck. Each string field is trimmed,
                        // so a null field throws NullReferenceException, which the catch reports
                        // as a service error.
                        ConvertDataTableAndList.OrderManager.PurCheck tPurCheck = ConvertDataTableAndList.ZipClass.BZipDeCompress<ConvertDataTableAndList.OrderManager.PurCheck>(tZipByte1);
                        // The header is written first, with fixed audit fields: gmethod 1, a fixed
                        // submitted status, fauditdate 1900-01-01, and an empty auditor and memo.
                        // purcheckdate is the server's current date in its short date format, not
                        // a value sent by the client.
                        if (!dtWork.ExecuteSQL("insert into purcheck(purchecklno,supplier_id,stock_id,purcheckdate,tpurcheckqty,tokinstockqty,purchecksuser_id,memo1,solno,gmethod,fauditstatus,fauditdate,fauditsuser_id,fauditmemo,opstatus,lnostatus,lnokind) values('" + EscapeSqlLiteral(tPurCheck.purchecklno.Trim()) + "','" + EscapeSqlLiteral(tPurCheck.supplier_id.Trim()) + "','" + EscapeSqlLiteral(tPurCheck.stock_id.Trim()) + "','" + DateTime.Now.ToShortDateString() + "'," + NumericSqlLiteral(tPurCheck.tpurcheckqty) + "," + NumericSqlLiteral(tPurCheck.tokinstockqty) + ",'" + EscapeSqlLiteral(tPurCheck.purchecksuser_id.Trim()) + "','" + EscapeSqlLiteral(tPurCheck.memo1.Trim()) + "','" + EscapeSqlLiteral(tPurCheck.solno.Trim()) + "',1,'已提交','1900-01-01','','','未入库','交易','验收单')"))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("保存采购验收表头失败！" + '\n' + dtWork.Errmsg.Trim());
                        }

                        // tZipByte2 must decompress to a list of PurCheckDetail, which is
                        // converted to a DataTable so that columns can be read by name. An empty
                        // list inserts no details but still returns the recid.
                        dt1 = ConvertDataTableAndList.ConvertTableAndList.ConvertListToDataTable(ConvertDataTableAndList.ZipClass.BZipDeCompress<List<ConvertDataTableAndList.OrderManager.PurCheckDetail>>(tZipByte2), tFrmName);
                        for (int i = 0; i <= dt1.Rows.Count - 1; i++)
                        {
                            // Rows whose product_id is blank after trimming are skipped, not
                            // rejected.
                            if (!string.IsNullOrEmpty(dt1.Rows[i]["product_id"].ToString().Trim()))
                            {

                                // disc arrives as a percentage and is stored as a fraction: 15
                                // becomes 0.15 and 7.5 becomes 0.075. It goes through plain
                                // decimal.Parse, not NumericSqlLiteral, so exponent text such as
                                // 1E1 throws here. A failing row throws at that point, after the
                                // header and earlier rows were already sent as separate
                                // statements.
                                if (!dtWork.ExecuteSQL("insert into purcheckdetail(purchecklno,product_id,checkqty,price,disc,okingoodqty) values('" + EscapeSqlLiteral(tPurCheck.purchecklno) + "','" + EscapeSqlLiteral(dt1.Rows[i]["product_id"].ToString().Trim()) + "'," + NumericSqlLiteral(dt1.Rows[i]["checkqty"]) + " ," + NumericSqlLiteral(dt1.Rows[i]["price"]) + "," + decimal.Parse(dt1.Rows[i]["disc"].ToString().Trim()) / 100 + "," + NumericSqlLiteral(dt1.Rows[i]["okingoodqty"]) + ")"))
                                {
                                    SetUserSession("ServerUp", "False");
                                    throw CapturingError.throwErrMsg("保存采购验收明细失败！" + '\n' + dtWork.Errmsg.Trim());
                                }
                            }
                        }

                        // The recid is looked up by the trimmed document number after all inserts.
                        // Whatever ExecuteSQL puts into myReturnValue through the ref argument
                        // becomes the method's result.
                        if (!dtWork.ExecuteSQL("Select recid from purcheck where purchecklno = '" + EscapeSqlLiteral(tPurCheck.purchecklno.Trim()) + "'", ref myReturnValue))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("返回流水号失败！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        // Set to True only after the header, every detail and the lookup have all
                        // succeeded.
                        SetUserSession("ServerUp", "True");
                        break;
                       // Return documents follow the same steps as check documents; only the fixed
                       // opstatus and lnokind literals in the header insert tell the two kinds
                       // apart in purcheck.
                       case "FRMCHECKOUT":
                        ConvertDataTableAndList.OrderManager.PurCheck tCheckOut = ConvertDataTableAndList.ZipClass.BZipDeCompress<ConvertDataTableAndList.OrderManager.PurCheck>(tZipByte1);
                        if (!dtWork.ExecuteSQL("insert into purcheck(purchecklno,supplier_id,stock_id,purcheckdate,tpurcheckqty,tokinstockqty,purchecksuser_id,memo1,solno,gmethod,fauditstatus,fauditdate,fauditsuser_id,fauditmemo,opstatus,lnostatus,lnokind) values('" + EscapeSqlLiteral(tCheckOut.purchecklno.Trim()) + "','" + EscapeSqlLiteral(tCheckOut.supplier_id.Trim()) + "','" + EscapeSqlLiteral(tCheckOut.stock_id.Trim()) + "','" + DateTime.Now.ToShortDateString() + "'," + NumericSqlLiteral(tCheckOut.tpurcheckqty) + "," + NumericSqlLiteral(tCheckOut.tokinstockqty) + ",'" + EscapeSqlLiteral(tCheckOut.purchecksuser_id.Trim()) + "','" + EscapeSqlLiteral(tCheckOut.memo1.Trim()) + "','" + EscapeSqlLiteral(tCheckOut.solno.Trim()) + "',1,'已提交','1900-01-01','','','未退货','交易','退货单')"))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("保存采购验收退货表头失败！" + '\n' + dtWork.Errmsg.Trim());
                        }

                        dt1 = ConvertDataTableAndList.ConvertTableAndList.ConvertListToDataTable(ConvertDataTableAndList.ZipClass.BZipDeCompress<List<ConvertDataTableAndList.OrderManager.PurCheckDetail>>(tZipByte2), tFrmName);
                        for (int i = 0; i <= dt1.Rows.Count - 1; i++)
                        {
                            if (!string.IsNullOrEmpty(dt1.Rows[i]["product_id"].ToString().Trim()))
                            {

                                // Same percentage-to-fraction rule for disc as in the check
                                // branch: a disc of 20 is stored as 0.2.
                                if (!dtWork.ExecuteSQL("insert into purcheckdetail(purchecklno,product_id,checkqty,price,disc,okingoodqty) values('" + EscapeSqlLiteral(tCheckOut.purchecklno) + "','" + EscapeSqlLiteral(dt1.Rows[i]["product_id"].ToString().Trim()) + "'," + NumericSqlLiteral(dt1.Rows[i]["checkqty"]) + " ," + NumericSqlLiteral(dt1.Rows[i]["price"]) + "," + decimal.Parse(dt1.Rows[i]["disc"].ToString().Trim()) / 100 + "," + NumericSqlLiteral(dt1.Rows[i]["okingoodqty"]) + ")"))
                                {
                                    SetUserSession("ServerUp", "False");
                                    throw CapturingError.throwErrMsg("保存采购验收退货明细失败！" + '\n' + dtWork.Errmsg.Trim());
                                }
                            }
                        }

                        if (!dtWork.ExecuteSQL("Select recid from purcheck where purchecklno = '" + EscapeSqlLiteral(tCheckOut.purchecklno.Trim()) + "'", ref myReturnValue))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("返回流水号失败！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        SetUserSession("ServerUp", "True");
                        break;                    
                    // Any other form name is refused. The thrown error is caught just below and
                    // passed through throwErrMsg once more.
                    default:
                        SetUserSession("ServerUp", "False");
                        throw CapturingError.throwErrMsg(tFrmName + "不存在.");
                }
                return myReturnValue;
            }
            catch (Exception er)
            {
                // Every failure inside the try lands here, including the errors thrown above.
                // ServerUp is set to False again, and only the trimmed message is handed to
                // throwErrMsg.
                SetUserSession("ServerUp", "False");
                throw CapturingError.throwErrMsg(er.Message.Trim());
            }
        }

        /// <summary>
        /// 普通修改
        /// </summary>
        /// <param name="tFrmName">必需:传入数据对应的窗口名。</param>
        /// <param name="tZipByte1">必需:表头压缩流。</param>
        /// <param name="tZipByte2">必需:表体1压缩流。</param>
        [WebMethod]
        public void LnoEditRecno(string pUserLoginId, string tFrmName, byte[] tZipByte1, byte[] tZipByte2)
        {
            // Same expiry gate as in the add method, run before any payload is decompressed.
            if (checkUserLoginTime(pUserLoginId))
            {
                SetUserSession("ServerUp", "False");
                throw CapturingError.throwErrMsg("用户登录已过期，请重新登录" + '\n' + dtWork.Errmsg.Trim());
            }
            try
            {
                DataTable dt1 = new DataTable(tFrmName);
                DataSet ds1 = new DataSet();

                switch (tFrmName.ToUpper().Trim())
                {
                    case "FRMPURCHECK":
                        #region
                        ConvertDataTableAndList.OrderManager.PurCheck tPurCheck = ConvertDataTableAndList.ZipClass.BZipDeCompress<ConvertDataTableAndList.OrderManager.PurCheck>(tZipByte1);

                        // Updates only supplier, stock, date, total check quantity and memo of the
                        // header, keyed by the trimmed purchecklno. tokinstockqty, the user, solno
                        // and the status columns keep their stored values. purcheckdate is reset
                        // to the server's current date on every edit.
                        if (!dtWork.ExecuteSQL("update purcheck set supplier_id='" + EscapeSqlLiteral(tPurCheck.supplier_id.Trim()) + "',stock_id='" + EscapeSqlLiteral(tPurCheck.stock_id.Trim()) + "',purcheckdate='" + DateTime.Now.ToShortDateString() + "',tpurcheckqty=" + NumericSqlLiteral(tPurCheck.tpurcheckqty) + ",memo1='" + EscapeSqlLiteral(tPurCheck.memo1.Trim()) + "' where purchecklno='" + EscapeSqlLiteral(tPurCheck.purchecklno.Trim()) + "'"))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("修改验收单保存表头失败！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        // Each detail row carries a recnoModel flag that says how the row is
                        // applied to purcheckdetail.
                        dt1 = ConvertDataTableAndList.ConvertTableAndList.ConvertListToDataTable(ConvertDataTableAndList.ZipClass.BZipDeCompress<List <ConvertDataTableAndList.OrderManager.PurCheckDetail>>(tZipByte2), tFrmName);
                        for (int i = 0; i <= dt1.Rows.Count - 1; i++)
                        {
                            if (!string.IsNullOrEmpty(dt1.Rows[i]["product_id"].ToString().Trim()))
                            {
                                // A inserts a new detail, E rewrites checkqty and D deletes. Any
                                // other flag, blank included, leaves the row untouched without
                                // error. E and D match on document number plus product_id, so
                                // every stored detail with that pair is changed or removed
                                // together. For example, two rows for product P01 both receive the
                                // new checkqty.
                                switch (dt1.Rows[i]["recnoModel"].ToString().Trim().ToUpper())
                                {
                                    case "A"://增加
                                        if (!dtWork.ExecuteSQL("insert into purcheckdetail(purchecklno,product_id,checkqty,price,disc,okingoodqty) values('" + EscapeSqlLiteral(tPurCheck.purchecklno) + "','" + EscapeSqlLiteral(dt1.Rows[i]["product_id"].ToString().Trim()) + "'," + NumericSqlLiteral(dt1.Rows[i]["checkqty"]) + " ," + NumericSqlLiteral(dt1.Rows[i]["price"]) + "," + decimal.Parse(dt1.Rows[i]["disc"].ToString().Trim()) / 100 + "," + NumericSqlLiteral(dt1.Rows[i]["okingoodqty"]) + ")"))
                                        {
                                            SetUserSession("ServerUp", "False");
                                            throw CapturingError.throwErrMsg("修改验收单新增明细失败！" + '\n' + dtWork.Errmsg.Trim());
                                        }
                                        break;
                                    case "E"://编辑
                                        // Price, disc and okingoodqty sent with an E row are not
                                        // written; only checkqty changes.
                                        if (!dtWork.ExecuteSQL("update purcheckdetail set checkqty=" + NumericSqlLiteral(dt1.Rows[i]["checkqty"]) + " where  purchecklno='" + EscapeSqlLiteral(tPurCheck.purchecklno.Trim()) + "' and product_id='" + EscapeSqlLiteral(dt1.Rows[i]["product_id"].ToString().Trim()) + "'"))
                                        {
                                            SetUserSession("ServerUp", "False");
                                            throw CapturingError.throwErrMsg("修改验收单更新明细失败！" + '\n' + dtWork.Errmsg.Trim());
                                        }
                                        break;
                                    case "D"://删除
                                        if (!dtWork.ExecuteSQL("delete from purcheckdetail where purchecklno='" + EscapeSqlLiteral(tPurCheck.purchecklno.Trim()) + "' and product_id='" + EscapeSqlLiteral(dt1.Rows[i]["product_id"].ToString().Trim()) + "'"))
                                        {
                                            SetUserSession("ServerUp", "False");
                                            throw CapturingError.throwErrMsg("修改验收单删除明细失败！" + '\n' + dtWork.Errmsg.Trim());
                                        }
                                        break;
                                }
                            }
                        }
                        // ServerUp becomes True only when every row has been applied.
                        SetUserSession("ServerUp", "True");
                        break;
                        #endregion
                   // Editing a return document runs the same steps against the same tables, with
                   // its own messages.
                   case "FRMCHECKOUT":
                        #region
                        ConvertDataTableAndList.OrderManager.PurCheck tCheckOut = ConvertDataTableAndList.ZipClass.BZipDeCompress<ConvertDataTableAndList.OrderManager.PurCheck>(tZipByte1);

                        if (!dtWork.ExecuteSQL("update purcheck set supplier_id='" + EscapeSqlLiteral(tCheckOut.supplier_id.Trim()) + "',stock_id='" + EscapeSqlLiteral(tCheckOut.stock_id.Trim()) + "',purcheckdate='" + DateTime.Now.ToShortDateString() + "',tpurcheckqty=" + NumericSqlLiteral(tCheckOut.tpurcheckqty) + ",memo1='" + EscapeSqlLiteral(tCheckOut.memo1.Trim()) + "' where purchecklno='" + EscapeSqlLiteral(tCheckOut.purchecklno.Trim()) + "'"))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("修改验收退货单保存表头失败！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        dt1 = ConvertDataTableAndList.ConvertTableAndList.ConvertListToDataTable(ConvertDataTableAndList.ZipClass.BZipDeCompress<List<ConvertDataTableAndList.OrderManager.PurCheckDetail>>(tZipByte2), tFrmName);
                        for (int i = 0; i <= dt1.Rows.Count - 1; i++)
                        {
                            if (!string.IsNullOrEmpty(dt1.Rows[i]["product_id"].ToString().Trim()))
                            {
                                // Rows are applied in list order. An A followed by a D for the
                                // same product therefore leaves no row for that product, because
                                // the delete also removes the row just inserted.
                                switch (dt1.Rows[i]["recnoModel"].ToString().Trim().ToUpper())
                                {
                                    case "A"://增加
                                        if (!dtWork.ExecuteSQL("insert into purcheckdetail(purchecklno,product_id,checkqty,price,disc,okingoodqty) values('" + EscapeSqlLiteral(tCheckOut.purchecklno) + "','" + EscapeSqlLiteral(dt1.Rows[i]["product_id"].ToString().Trim()) + "'," + NumericSqlLiteral(dt1.Rows[i]["checkqty"]) + " ," + NumericSqlLiteral(dt1.Rows[i]["price"]) + "," + decimal.Parse(dt1.Rows[i]["disc"].ToString().Trim()) / 100 + "," + NumericSqlLiteral(dt1.Rows[i]["okingoodqty"]) + ")"))
                                        {
                                            SetUserSession("ServerUp", "False");
                                            throw CapturingError.throwErrMsg("修改验收退货单新增明细失败！" + '\n' + dtWork.Errmsg.Trim());
                                        }
                                        break;
                                    case "E"://编辑
                                        if (!dtWork.ExecuteSQL("update purcheckdetail set checkqty=" + NumericSqlLiteral(dt1.Rows[i]["checkqty"]) + " where  purchecklno='" + EscapeSqlLiteral(tCheckOut.purchecklno.Trim()) + "' and product_id='" + EscapeSqlLiteral(dt1.Rows[i]["product_id"].ToString().Trim()) + "'"))
                                        {
                                            SetUserSession("ServerUp", "False");
                                            throw CapturingError.throwErrMsg("修改验收退货单更新明细失败！" + '\n' + dtWork.Errmsg.Trim());
                                        }
                                        break;
                                    case "D"://删除
                                        if (!dtWork.ExecuteSQL("delete from purcheckdetail where purchecklno='" + EscapeSqlLiteral(tCheckOut.purchecklno.Trim()) + "' and product_id='" + EscapeSqlLiteral(dt1.Rows[i]["product_id"].ToString().Trim()) + "'"))
                                        {
                                            SetUserSession("ServerUp", "False");
                                            throw CapturingError.throwErrMsg("修改验收退货单删除明细失败！" + '\n' + dtWork.Errmsg.Trim());
                                        }
                                        break;
                                }
                            }
                        }
                        SetUserSession("ServerUp", "True");
                        break;
                        #endregion
                    // Unknown form names are refused, and the catch below wraps the error again.
                    default:
                        SetUserSession("ServerUp", "False");
                        throw CapturingError.throwErrMsg(tFrmName+"不存在.");
                        break;
                }
            }
            catch (Exception er)
            {
                // Same handling as in the add method: ServerUp is set to False and only the
                // trimmed message is passed on.
                SetUserSession("ServerUp", "False");
                throw CapturingError.throwErrMsg(er.Message.Trim());
            }

        }
        /// <summary>
        /// 普通删除
        /// </summary>
        /// <param name="tFrmName">必需:传入数据对应的窗口名。</param>
        [WebMethod]
        public void LnoDeleteRecno(string pUserLoginId, string tFrmName, int tRecId)
        {
            // Same expiry gate as in the other methods.
            if (checkUserLoginTime(pUserLoginId))
            {
                SetUserSession("ServerUp", "False");
                throw CapturingError.throwErrMsg("用户登录已过期，请重新登录" + '\n' + dtWork.Errmsg.Trim());
            }
            try
            {
                DataSet ds1 = new DataSet();
                // Both form names run identical SQL. The purcheck header with recid tRecId is
                // voided by setting lnostatus to a fixed value and fauditdate to today. Nothing is
                // removed, and purcheckdetail is not touched. tRecId is an int, so it is
                // concatenated without quotes.
                switch (tFrmName.ToUpper().Trim())
                {
                    case "FRMPURCHECK":
                        if (!dtWork.ExecuteSQL("update purcheck set lnostatus='作废',fauditdate='" + DateTime.Now.ToShortDateString() + "' where recid = " + tRecId))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("删除表头失败！" + '\n' + dtWork.Errmsg);
                        }
                        SetUserSession("ServerUp", "True");
                        break;
                     case "FRMCHECKOUT":
                        if (!dtWork.ExecuteSQL("update purcheck set lnostatus='作废',fauditdate='" + DateTime.Now.ToShortDateString() + "' where recid = " + tRecId))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("删除表头失败！" + '\n' + dtWork.Errmsg);
                        }
                        SetUserSession("ServerUp", "True");
                        break;                   
                    // Unknown form names are refused before any SQL runs.
                    default:
                        SetUserSession("ServerUp", "False");
                        throw CapturingError.throwErrMsg(tFrmName + "不存在.");
                        break;
                }
            }
            catch (Exception er)
            {
                // Every failure ends here with ServerUp set to False and the trimmed message
                // passed on.
                SetUserSession("ServerUp", "False");
                throw CapturingError.throwErrMsg(er.Message.Trim());
            }

        }
        
        /// <summary>
        /// 普通下载
        /// </summary>
        /// <param name="tFrmName">必需:传入数据对应的窗口名。</param>
        [WebMethod(true)]
        public byte[] DownLoadFull(string pUserLoginId, string tFrmName)
        {
            // This method is declared with WebMethod(true), which enables ASP.NET session state
            // for it. The expiry gate works as in the other methods.
            if (checkUserLoginTime(pUserLoginId))
            {
                SetUserSession("ServerUp", "False");
                throw CapturingError.throwErrMsg("用户登录已过期，请重新登录" + '\n' + dtWork.Errmsg.Trim());
            }
            // Assigned only in the single known branch; every other path throws before reaching
            // the return.
            byte[] myReturnValue;
            try
            {
                DataSet ds1 = new DataSet();
                switch (tFrmName.ToUpper().Trim())
                {
                    // Lists each company_id that has at least one order whose fauditstatus is the
                    // approved value, once per id through group by. company_na comes from a
                    // correlated subquery that skips company rows of one compkind. It is null when
                    // no row matches, and SQL Server raises an error if more than one company row
                    // matches.
                    case "ORDERSONECOMPANY":
                        if (!dtWork.GetDataSet("select orders.company_id,(select company_na from company where company_id=orders.company_id and  compkind<>'区域') as company_na from orders  where orders.fauditstatus='审核通过' group by orders.company_id", tFrmName, ref ds1))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        SetUserSession("ServerUp", "True");
                        // The result table is stored in ds1 under the name tFrmName and read back
                        // by that name, then turned into a list and BZip-compressed for the
                        // client.
                        myReturnValue = ConvertDataTableAndList.ZipClass.BZipCompress(ConvertDataTableAndList.ConvertTableAndList.OleDataTableToList(ds1.Tables[tFrmName]));
                        break;
                    // Any other name is refused; the catch wraps the error again.
                    default:
                        SetUserSession("ServerUp", "False");
                        throw CapturingError.throwErrMsg(tFrmName + "，不存在");
                }
                return myReturnValue;
            }
            catch (Exception er)
            {
                SetUserSession("ServerUp", "False");
                throw CapturingError.throwErrMsg(er.Message.Trim());
            }

        }
        /// <summary>
        /// 验收
        /// </summary>
        /// <param name="tFrmName">必需:传入数据对应的窗口名。</param>
        /// <param name="tFilterArray">验收传入数据。</param>
        [WebMethod]
        public void VerifyUpDate(string pUserLoginId, string tFrmName, string[] tFilterArray)
        {
            // Same expiry gate as in the other methods.
            if (checkUserLoginTime(pUserLoginId))
            {
                SetUserSession("ServerUp", "False");
                throw CapturingError.throwErrMsg("用户登录已过期，请重新登录" + '\n' + dtWork.Errmsg.Trim());
            }
            try
            {
                // Receives the value read by the guard queries. It stays empty when no row
                // matches, which lets the status change go ahead.
                string aa = "";
                // tFilterArray is read by position. For the four audit cases it holds [0] document
                // number, [1] new fauditstatus, [2] audit memo and [3] auditor id.
                // FRMPEIBACKDETAIL passes [0] to [2] to a stored procedure. A shorter array throws
                // IndexOutOfRangeException, which the catch reports.
                switch (tFrmName.ToUpper().Trim())
                {
                    // Writes whatever status [1] holds, with no check of the order's current
                    // state, so the same branch can set any status value.
                    case "FRMORDERVERIFYOK"://客户订单审核
                        if (!dtWork.ExecuteSQL("update orders set fauditstatus ='" + EscapeSqlLiteral(tFilterArray[1].Trim()) + "',fauditdate='" + DateTime.Now.ToShortDateString() + "',fauditmemo='" + EscapeSqlLiteral(tFilterArray[2].Trim()) + "',fauditsuser_id='" + EscapeSqlLiteral(tFilterArray[3].Trim()) + "' where orderslno='" + EscapeSqlLiteral(tFilterArray[0].Trim()) + "'"))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据更新失败！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        SetUserSession("ServerUp", "True");
                        break;
                    // Before the audit is reversed, the order is refused when its tpeigdqty is
                    // nonzero. A tpeigdqty of 5 stops the update, while 0 lets it through. Only
                    // the content of aa decides this.
                    case "FRMORDERVERIFYNO"://客户订单反审核
                        dtWork.ExecuteSQL(string.Format("select orderslno from orders where tpeigdqty <>0 and orderslno = '{0}'", EscapeSqlLiteral(tFilterArray[0].Trim())), ref aa);
                        if (!string.IsNullOrEmpty(aa))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("该单已有转配货，不能撤消审核！");

                        }
                        if (!dtWork.ExecuteSQL("update orders set fauditstatus ='" + EscapeSqlLiteral(tFilterArray[1].Trim()) + "',fauditdate='" + DateTime.Now.ToShortDateString() + "',fauditmemo='" + EscapeSqlLiteral(tFilterArray[2].Trim()) + "',fauditsuser_id='" + EscapeSqlLiteral(tFilterArray[3].Trim()) + "' where orderslno='" + EscapeSqlLiteral(tFilterArray[0].Trim()) + "'"))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据更新失败！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        SetUserSession("ServerUp", "True");
                        break;
                    // Same status write as the order audit, applied to peigdno and keyed by
                    // peigoodlno.
                    case "FRMPEIGDVERIFYOK"://配货单审核
                        if (!dtWork.ExecuteSQL("update peigdno set fauditstatus ='" + EscapeSqlLiteral(tFilterArray[1].Trim()) + "',fauditdate='" + DateTime.Now.ToShortDateString() + "',fauditmemo='" + EscapeSqlLiteral(tFilterArray[2].Trim()) + "',fauditsuser_id='" + EscapeSqlLiteral(tFilterArray[3].Trim()) + "' where peigoodlno='" + EscapeSqlLiteral(tFilterArray[0].Trim()) + "'"))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据更新失败！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        SetUserSession("ServerUp", "True");
                        break;
                    // The reversal is refused when the record's sumoksendqty is nonzero, checked
                    // the same way as the order guard above.
                    case "FRMPEIGDVERIFYNO"://配货单反审核
                        dtWork.ExecuteSQL(string.Format("select peigoodlno from peigdno where sumoksendqty <>0 and peigoodlno = '{0}'", EscapeSqlLiteral(tFilterArray[0].Trim())), ref aa);
                        if (!string.IsNullOrEmpty(aa))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("该单已有发货，不能撤消审核！");

                        }
                        if (!dtWork.ExecuteSQL("update peigdno set fauditstatus ='" + EscapeSqlLiteral(tFilterArray[1].Trim()) + "',fauditdate='" + DateTime.Now.ToShortDateString() + "',fauditmemo='" + EscapeSqlLiteral(tFilterArray[2].Trim()) + "',fauditsuser_id='" + EscapeSqlLiteral(tFilterArray[3].Trim()) + "' where peigoodlno='" + EscapeSqlLiteral(tFilterArray[0].Trim()) + "'"))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据更新失败！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        SetUserSession("ServerUp", "True");
                        break;
                    case "FRMPEIBACKDETAIL"://配货返回删除
                        // Hands three quoted arguments, [0], [1] and [2], to the stored procedure
                        // P_PeiBackDelete. What it deletes is decided in the database.
                        if (!dtWork.ExecuteSQL("exec P_PeiBackDelete '" + EscapeSqlLiteral(tFilterArray[0].Trim()) + "','" + EscapeSqlLiteral(tFilterArray[1].Trim()) + "','" + EscapeSqlLiteral(tFilterArray[2].Trim()) + "'"))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("删除失败！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        SetUserSession("ServerUp", "True");
                        break;
 
                    // Unknown names are refused; the error is wrapped again by the catch.
                    default:
                        SetUserSession("ServerUp", "False");
                        throw CapturingError.throwErrMsg(tFrmName+"不存在.");
                        break;
                }
            }
            catch (Exception er)
            {
                // Any failure, including the guard refusals above, sets ServerUp to False and
                // passes on only the trimmed message.
                SetUserSession("ServerUp", "False");
                throw CapturingError.throwErrMsg(er.Message.Trim());
            }
        }
    }
}
