/*
 * Receives a compressed record from a client and writes it into the clerk, StepInfo, clerkLottery
 * or company table, depending on a form key. Each call first checks the login, then runs a
 * whitelist switch that rejects unknown keys and null payloads. A second switch on the same key
 * decompresses the payload and builds SQL text for dtWork. In that SQL, every string value passes
 * through SqlText. The session value "ServerUp" is set to "False" on every failure path. Only the
 * clerk and step cases set it to "True" and return a database recid; the bulk cases return 0.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Services;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using ConvertDataTableAndList;

namespace priteTor
{
    public partial class ccsSmsService : System.Web.Services.WebService
    {
        #region 通用增加资料方法 BaseAddRecno(string pUserLoginId, string tTableName, byte[] tZipByte)

        /// <summary>
        /// Entry point for all add and update requests. tTableName selects the target and the SQL
        /// shape, and tZipByte carries either one object or a list of items. On success the return
        /// value is the recid of the written clerk or StepInfo row, or 0 for the list-based cases.
        /// Every error reaches the caller as the exception built by CapturingError.throwErrMsg,
        /// after ServerUp has been set to "False".
        /// </summary>
        [WebMethod]
        public int BaseAddRecno(string pUserLoginId, string tTableName, byte[] tZipByte)
        {
            #region ====检测用户是否登录过期====

            // A true result is treated as an expired login, so the method throws before touching
            // the database. The message appends dtWork.Errmsg, which holds whatever the last
            // database call left there.
            if (loginchk.checkUserLoginTime(pUserLoginId))
            {
                loginchk.set_userSession("ServerUp", "False");
                throw CapturingError.throwErrMsg("用户登录已过期，请重新登录" + (char)10 + dtWork.Errmsg.Trim());
            }

            #endregion

            // Starts at 0 and is only filled by the recid lookups in the clerk and StepInfo cases,
            // so the list-based cases return 0.
            int tmpRecno = 0;
            try
            {
                // Filled by the existence query in the clerk cases; an empty value after the query
                // is read as "no clerk with this mobile yet".
                string ls_recid = "";
                DataTable dgTemp = new DataTable(tTableName);
                DataSet dtTempDs = new DataSet();
                // First pass: a whitelist of the seven accepted keys. The key is compared after
                // ToUpper and Trim, so " frmClerk " matches FRMCLERK. Every accepted key needs a
                // non-null payload. Because this runs inside the try, a null tTableName raises a
                // NullReferenceException that the catch below rewraps.
                switch (tTableName.ToUpper().Trim())
                {
                    case "FRMCLERK":
                        if (tZipByte == null)
                        {
                            loginchk.set_userSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("未传递有效参数！");
                        }
                        break;
                    case "FRMAGECLERK":
                        if (tZipByte == null)
                        {
                            loginchk.set_userSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("未传递有效参数！");
                        }
                        break;
                    case "FRMSTEPINFO":
                        if (tZipByte == null)
                        {
                            loginchk.set_userSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("未传递有效参数！");
                        }
                        break;
                    case "FRMCLERKLOTTERY":
                        if (tZipByte == null)
                        {
                            loginchk.set_userSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("未传递有效参数！");
                        }
                        break;
                    case "FRMEXCHANGEWAY":
                        if (tZipByte == null)
                        {
                            loginchk.set_userSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("未传递有效参数！");
                        }
                        break;
                    case "FRMAGENTWINCHANGEWAY":
                        if (tZipByte == null)
                        {
                            loginchk.set_userSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("未传递有效参数！");
                        }
                        break;
                    case "FRMTRADERWINCHANGEWAY":
                        if (tZipByte == null)
                        {
                            loginchk.set_userSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("未传递有效参数！");
                        }
                        break;
                    // Any other key is rejected with its own name in the message, so the second
                    // switch only ever sees the seven whitelisted values.
                    default:
                        loginchk.set_userSession("ServerUp", "False");
                        throw CapturingError.throwErrMsg(tTableName + "不存在.");
                }
                // Second pass on the same normalized key: each case decompresses tZipByte into its
                // own type and either returns or throws. As a result, execution never falls out of
                // this switch normally.
                switch (tTableName.ToUpper().Trim())
                {
                    #region 接收新增的导购员

                    case "FRMCLERK":
                        // One DownClerk object is expected. Every string field is Trim()med, so a
                        // null field throws a NullReferenceException that ends in the catch below.
                        ConvertDataTableAndList.SmsManager.DownClerk oClerk = ConvertDataTableAndList.ZipClass.BZipDeCompress<ConvertDataTableAndList.SmsManager.DownClerk>(tZipByte);
                        // Upsert keyed on mobile: the query copies an existing clerk's mobile into
                        // ls_recid, and the branch below chooses insert or update from it.
                        if (!dtWork.ExecuteSQL("select mobile from clerk where mobile = '" + SqlText(oClerk.mobile.Trim()) + "'", ref ls_recid))
                        {
                            loginchk.set_userSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + (char)10 + dtWork.Errmsg.Trim());
                        }
                        #region 新增导购员
                        // No row matched, so a new clerk row is inserted. Age is written unquoted
                        // as a number, and uprecndate is stamped with the server time in
                        // "yyyy-MM-dd HH:mm:ss" form. The insert path is the only place in this
                        // case that sets uprecndate.
                        if (string.IsNullOrEmpty(ls_recid))//为空则新增
                        {
                            if (!dtWork.ExecuteSQL("insert into clerk(clerk_id,clerk_name,sex,age,birthday,mobile,bankdeposit,bankaccount,bankholder,addr,onecompany_id,company_id,soncompany_id,shopname,uprecndate) "
                                                                    + " values('" + SqlText(oClerk.clerk_id.Trim())
                                                                    + "','" + SqlText(oClerk.clerk_name.Trim())
                                                                    + "','" + SqlText(oClerk.sex.Trim())
                                                                    + "'," + oClerk.age
                                                                    + ",'" + SqlText(oClerk.birthday.Trim())
                                                                    + "','" + SqlText(oClerk.mobile.Trim())
                                                                    + "','" + SqlText(oClerk.bankdeposit.Trim())
                                                                    + "','" + SqlText(oClerk.bankaccount.Trim())
                                                                    + "','" + SqlText(oClerk.bankholder.Trim())
                                                                    + "','" + SqlText(oClerk.addr.Trim())
                                                                    + "','" + SqlText(oClerk.onecompany_id.Trim())
                                                                    + "','" + SqlText(oClerk.company_id.Trim())
                                                                    + "','" + SqlText(oClerk.soncompany_id.Trim())
                                                                    + "','" + SqlText(oClerk.shopname.Trim())
                                                                    + "','" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "')"))
                            {
                                loginchk.set_userSession("ServerUp", "False");
                                throw CapturingError.throwErrMsg("插入数据失败！" + (char)10 + dtWork.Errmsg.Trim());
                            }
                        }
                        else
                        {
                            // A clerk with this mobile exists, so every other column is
                            // overwritten from the payload. The mobile stays as the key, and
                            // uprecndate keeps its stored value.
                            if (!dtWork.ExecuteSQL("update clerk set clerk_id='" + SqlText(oClerk.clerk_id.Trim())
                                                                    + "',clerk_name='" + SqlText(oClerk.clerk_name.Trim())
                                                                    + "',sex='" + SqlText(oClerk.sex.Trim())
                                                                    + "',age=" + oClerk.age
                                                                    + ",birthday='" + SqlText(oClerk.birthday.Trim())
                                                                    + "',bankdeposit='" + SqlText(oClerk.bankdeposit.Trim())
                                                                    + "',bankaccount='" + SqlText(oClerk.bankaccount.Trim())
                                                                    + "',bankholder='" + SqlText(oClerk.bankholder.Trim())
                                                                    + "',addr='" + SqlText(oClerk.addr.Trim())
                                                                    + "',shopname='" + SqlText(oClerk.shopname.Trim())
                                                                    + "',onecompany_id='" + SqlText(oClerk.onecompany_id.Trim())
                                                                    + "',company_id='" + SqlText(oClerk.company_id.Trim())
                                                                    + "',soncompany_id='" + SqlText(oClerk.soncompany_id.Trim())
                                                                    + "' where mobile='" + SqlText(oClerk.mobile.Trim()) + "'"))
                            {
                                loginchk.set_userSession("ServerUp", "False");
                                throw CapturingError.throwErrMsg("插入数据失败！" + (char)10 + dtWork.Errmsg.Trim());
                            }
                        }
                        // The recid is read back by mobile so that both the insert and the update
                        // paths return the same identifier. The success flag of this read is not
                        // checked, so tmpRecno keeps its starting 0 if nothing is written into it.
                        dtWork.ExecuteSQL("Select recid from clerk where mobile  = '" + SqlText(oClerk.mobile.Trim()) + "'", ref tmpRecno);
                        loginchk.set_userSession("ServerUp", "True");
                        return tmpRecno;
                    #endregion

                    #endregion

                    #region 接收修改的导购员

                    // Runs the same mobile-keyed upsert as FRMCLERK with its own decoded copy. The
                    // insert here lists no uprecndate column, so a clerk created through this key
                    // gets whatever the table supplies for it.
                    case "FRMAGECLERK":
                        ConvertDataTableAndList.SmsManager.DownClerk oClerk1 = ConvertDataTableAndList.ZipClass.BZipDeCompress<ConvertDataTableAndList.SmsManager.DownClerk>(tZipByte);
                        if (!dtWork.ExecuteSQL("select mobile from clerk where mobile = '" + SqlText(oClerk1.mobile.Trim()) + "'", ref ls_recid))
                        {
                            loginchk.set_userSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + (char)10 + dtWork.Errmsg.Trim());
                        }
                        #region 新增导购员
                        if (string.IsNullOrEmpty(ls_recid))//为空则新增
                        {
                            if (!dtWork.ExecuteSQL("insert into clerk(clerk_id,clerk_name,sex,age,birthday,mobile,bankdeposit,bankaccount,bankholder,addr,onecompany_id,company_id,soncompany_id,shopname) "
                                                                    + " values('" + SqlText(oClerk1.clerk_id.Trim())
                                                                    + "','" + SqlText(oClerk1.clerk_name.Trim())
                                                                    + "','" + SqlText(oClerk1.sex.Trim())
                                                                    + "'," + oClerk1.age
                                                                    + ",'" + SqlText(oClerk1.birthday.Trim())
                                                                    + "','" + SqlText(oClerk1.mobile.Trim())
                                                                    + "','" + SqlText(oClerk1.bankdeposit.Trim())
                                                                    + "','" + SqlText(oClerk1.bankaccount.Trim())
                                                                    + "','" + SqlText(oClerk1.bankholder.Trim())
                                                                    + "','" + SqlText(oClerk1.addr.Trim())
                                                                    + "','" + SqlText(oClerk1.onecompany_id.Trim())
                                                                    + "','" + SqlText(oClerk1.company_id.Trim())
                                                                    + "','" + SqlText(oClerk1.soncompany_id.Trim())
                                                                    + "','" + SqlText(oClerk1.shopname.Trim()) + "')"))
                            {
                                loginchk.set_userSession("ServerUp", "False");
                                throw CapturingError.throwErrMsg("插入数据失败！" + (char)10 + dtWork.Errmsg.Trim());
                            }
                        }
                        else
                        {
                            if (!dtWork.ExecuteSQL("update clerk set clerk_id='" + SqlText(oClerk1.clerk_id.Trim())
                                                                    + "',clerk_name='" + SqlText(oClerk1.clerk_name.Trim())
                                                                    + "',sex='" + SqlText(oClerk1.sex.Trim())
                                                                    + "',age=" + oClerk1.age
                                                                    + ",birthday='" + SqlText(oClerk1.birthday.Trim())
                                                                    + "',bankdeposit='" + SqlText(oClerk1.bankdeposit.Trim())
                                                                    + "',bankaccount='" + SqlText(oClerk1.bankaccount.Trim())
                                                                    + "',bankholder='" + SqlText(oClerk1.bankholder.Trim())
                                                                    + "',addr='" + SqlText(oClerk1.addr.Trim())
                                                                    + "',shopname='" + SqlText(oClerk1.shopname.Trim())
                                                                    + "',onecompany_id='" + SqlText(oClerk1.onecompany_id.Trim())
                                                                    + "',company_id='" + SqlText(oClerk1.company_id.Trim())
                                                                    + "',soncompany_id='" + SqlText(oClerk1.soncompany_id.Trim())
                                                                    + "' where mobile='" + SqlText(oClerk1.mobile.Trim()) + "'"))
                            {
                                loginchk.set_userSession("ServerUp", "False");
                                throw CapturingError.throwErrMsg("插入数据失败！" + (char)10 + dtWork.Errmsg.Trim());
                            }
                        }
                        // Returns the clerk's recid found by mobile, just as the FRMCLERK case
                        // does, and marks ServerUp "True".
                        dtWork.ExecuteSQL("Select recid from clerk where mobile  = '" + SqlText(oClerk1.mobile.Trim()) + "'", ref tmpRecno);
                        loginchk.set_userSession("ServerUp", "True");
                        return tmpRecno;
                    #endregion

                    #endregion

                    #region 接收导游的阶梯基数

                    case "FRMSTEPINFO":
                        // One StepInfo object is inserted without any existence check. StepKind is
                        // quoted as text, while StepRade, DownNum and UpNum go in unquoted as
                        // numbers.
                        ConvertDataTableAndList.SmsManager.StepInfo orw = ConvertDataTableAndList.ZipClass.BZipDeCompress<ConvertDataTableAndList.SmsManager.StepInfo>(tZipByte);
                        if (!dtWork.ExecuteSQL("insert into StepInfo(Stepkind,StepRade,DownNum,UpNum) values('"
                                                                    + SqlText(orw.StepKind) + "'," + orw.StepRade + "," + orw.DownNum + "," + orw.UpNum + ")"))
                        {
                            loginchk.set_userSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("插入数据失败！" + (char)10 + dtWork.Errmsg.Trim());
                        }

                        // Since no unique key is returned by the insert, the recid is found again
                        // by matching all four inserted values. If an identical step row already
                        // existed, more than one row matches this lookup.
                        dtWork.ExecuteSQL("Select Recid from StepInfo where Stepkind = '" + SqlText(orw.StepKind) + "' and StepRade  = " + orw.StepRade + " and  DownNum=" + orw.DownNum + " and UpNum=" + orw.UpNum, ref tmpRecno);
                        loginchk.set_userSession("ServerUp", "True");
                        return tmpRecno;

                    #endregion

                    #region 通用更新SQL更新或插入记录

                    // The payload is a list of Item values, turned into a DataTable named after
                    // tTableName. Each row then becomes one clerkLottery insert, with the
                    // "looktel" column stored as mobile.
                    case "FRMCLERKLOTTERY":
                        dgTemp = ConvertTableAndList.ConvertOleListToDataTable(ConvertDataTableAndList.ZipClass.BZipDeCompress<List<ConvertTableAndList.Item>>(tZipByte), tTableName);
                        // Each row is a separate ExecuteSQL call. The loop stops at the first
                        // failure, and rows before it have already been sent to the database. On
                        // success, ServerUp is left as it was.
                        for (int i = 0; i < dgTemp.Rows.Count; i++)
                        {
                            if (!dtWork.ExecuteSQL("insert into clerkLottery(mobile,clerk_name) values('" + SqlText(dgTemp.Rows[i]["looktel"].ToString()) + "','" + SqlText(dgTemp.Rows[i]["clerk_name"].ToString()) + "')"))
                            {
                                loginchk.set_userSession("ServerUp", "False");
                                throw CapturingError.throwErrMsg("插入数据失败！" + (char)10 + dtWork.Errmsg.Trim());
                            }
                        }
                        return tmpRecno;

                    #endregion

                    #region 更新积分兑换方式

                    case "FRMEXCHANGEWAY":
                        // Each row sets a clerk's exchangeway, matched by mobile. Both values are
                        // trimmed before quoting.
                        dgTemp = ConvertTableAndList.ConvertOleListToDataTable(ConvertDataTableAndList.ZipClass.BZipDeCompress<List<ConvertTableAndList.Item>>(tZipByte), tTableName);
                        for (int i = 0; i < dgTemp.Rows.Count; i++)
                        {
                            if (!dtWork.ExecuteSQL("update clerk set exchangeway='" + SqlText(dgTemp.Rows[i]["exchangeway"].ToString().Trim()) + "' where  mobile='" + SqlText(dgTemp.Rows[i]["mobile"].ToString().Trim()) + "' "))
                            {
                                loginchk.set_userSession("ServerUp", "False");
                                throw CapturingError.throwErrMsg("更新导购员积分兑换方式失败！" + (char)10 + dtWork.Errmsg.Trim());
                            }
                        }
                        return tmpRecno;
                        #endregion

                        #region 更新积分兑换方式

                    // Each row needs numeric company_no, text company_id and exchangeway columns.
                    // int.Parse throws a FormatException on a non-numeric company_no, which the
                    // catch rewraps.
                    case "FRMAGENTWINCHANGEWAY":
                        dgTemp = ConvertTableAndList.ConvertOleListToDataTable(ConvertDataTableAndList.ZipClass.BZipDeCompress<List<ConvertTableAndList.Item>>(tZipByte), tTableName);
                        for (int i = 0; i < dgTemp.Rows.Count; i++)
                        {
                            // First update: the company row itself, matched by its numeric
                            // company_no.
                            if (!dtWork.ExecuteSQL("update company set exchangeway='" + SqlText(dgTemp.Rows[i]["exchangeway"].ToString().Trim()) + "' where  company_no=" + int.Parse(dgTemp.Rows[i]["company_no"].ToString().Trim()) + " "))
                            {
                                loginchk.set_userSession("ServerUp", "False");
                                throw CapturingError.throwErrMsg("更新代理商积分兑换方式失败！" + (char)10 + dtWork.Errmsg.Trim());
                            }
                            // Second update: the same exchangeway is copied to every company whose
                            // suser_id equals this row's company_id and whose compkind is '零售商'.
                            // This carries the setting down one level from the matched company.
                            if (!dtWork.ExecuteSQL("update company set exchangeway='" + SqlText(dgTemp.Rows[i]["exchangeway"].ToString().Trim()) + "' where  suser_id='" + SqlText(dgTemp.Rows[i]["company_id"].ToString().Trim()) + "'  and compkind='零售商'"))
                            {
                                loginchk.set_userSession("ServerUp", "False");
                                throw CapturingError.throwErrMsg("更新零售商积分兑换方式失败！" + (char)10 + dtWork.Errmsg.Trim());
                            }
                        }
                        return tmpRecno;
                        #endregion

                        #region 更新积分兑换方式

                    case "FRMTRADERWINCHANGEWAY":
                        // Like the case above, but only the company row matched by company_no is
                        // updated; no rows linked through suser_id change.
                        dgTemp = ConvertTableAndList.ConvertOleListToDataTable(ConvertDataTableAndList.ZipClass.BZipDeCompress<List<ConvertTableAndList.Item>>(tZipByte), tTableName);
                        for (int i = 0; i < dgTemp.Rows.Count; i++)
                        {
                            if (!dtWork.ExecuteSQL("update company set exchangeway='" + SqlText(dgTemp.Rows[i]["exchangeway"].ToString().Trim()) + "' where  company_no=" + int.Parse(dgTemp.Rows[i]["company_no"].ToString().Trim()) + " "))
                            {
                                loginchk.set_userSession("ServerUp", "False");
                                throw CapturingError.throwErrMsg("更新零售商积分兑换方式失败！" + (char)10 + dtWork.Errmsg.Trim());
                            }
                        }

                        return tmpRecno;
                        #endregion
                }
            }
            catch (Exception ex)
            {
                // Every exception raised inside the try, including the ones already built by
                // CapturingError, is wrapped again using only its trimmed message, and ServerUp
                // ends as "False".
                loginchk.set_userSession("ServerUp", "False");
                throw CapturingError.throwErrMsg(ex.Message.Trim());
            }
            return tmpRecno;
        }
        #endregion

        // 转义SQL字符串中的单引号
        private static string SqlText(object value)
        {
            // Convert.ToString turns null into an empty string, so a null field becomes ''. Each
            // quote is doubled: O'Neil becomes O''Neil, which stays one literal inside the
            // surrounding quotes.
            return Convert.ToString(value).Replace("'", "''");
        }
    }
}
