/*
 * Applies client edits to the database for one of several forms, chosen by the table name passed
 * in, as part of the ccsSmsService web service. BaseEditRecno first checks the caller's login. It
 * then decompresses the BZip-packed payload into either one object or a list turned into a
 * DataTable, and runs one SQL statement per object or row through dtWork. A branch that completes
 * writes the session value "ServerUp" as "True", and each error path writes "False" before
 * throwing. SqlText doubles apostrophes in string values before they are spliced into SQL text.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.Services;
using ConvertDataTableAndList.SmsManager;
using System.Web.SessionState;
using ConvertDataTableAndList;
using AccessDataSource;


namespace priteTor
{
    public partial class ccsSmsService : System.Web.Services.WebService
    {

        /// <summary>
        /// Web method: tTableName picks the branch, tZipByte carries the compressed payload whose
        /// type depends on that branch, and pUserLoginId names the session to check. Nothing is
        /// returned, so the caller learns of failure only from the thrown error.
        /// </summary>
        [WebMethod]
        public void BaseEditRecno(string pUserLoginId, string tTableName, byte[] tZipByte)
        {
            //检查会话状态           
            if (loginchk.checkUserLoginTime(pUserLoginId))
            {
                // A true result from checkUserLoginTime is treated as an expired login. This check
                // sits outside the try, so its error reaches the caller as built here and is not
                // rewrapped by the catch at the end.
                loginchk.set_userSession("ServerUp", false.ToString());
                throw CapturingError.throwErrMsg(string.Concat("用户登录已过期，请重新登录", '\n', dtWork.Errmsg.Trim()));
            }
            try
            {
                // dt starts as an empty table named after the request. Branches that take a list
                // replace it with the table built from the payload, so the columns read later come
                // from that payload, not from this constructor.
                DataTable dt = new DataTable(tTableName);
                // Upper-casing and trimming make the match ignore case and surrounding spaces, so
                // " frmClerk" selects FRMCLERK. The untouched tTableName is still used to name
                // built tables and in the unknown-name message.
                switch (tTableName.ToUpper().Trim())
                {
                    case "FRMCLERK":
                        // A null payload is rejected before decompression, with the generic
                        // invalid-parameter message.
                        if (tZipByte == null)
                        {
                            loginchk.set_userSession("ServerUp", false.ToString());
                            throw CapturingError.throwErrMsg("未传递有效参数！");
                        }
                        else
                        {
                            #region 导购员个人资料
                            // The payload is a single DownClerk. Every string field is trimmed
                            // before use, so each must be non-null; otherwise Trim throws and the
                            // catch reports that exception's message.
                            DownClerk MyDownClerk = ConvertDataTableAndList.ZipClass.BZipDeCompress<DownClerk>(tZipByte);
                            // The row is matched by mobile, so mobile acts as the key and is never
                            // changed here. This overwrites profile, bank details and all three
                            // company ids, including onecompany_id. age passes through
                            // Convert.ToDecimal and is written without quotes. Whether zero
                            // matched rows counts as failure is left to ExecuteSQL's return value.
                            if (dtWork.ExecuteSQL("update clerk set clerk_id='" + SqlText(MyDownClerk.clerk_id.Trim()) + "',clerk_name='" + SqlText(MyDownClerk.clerk_name.Trim()) + "',sex='" + SqlText(MyDownClerk.sex.Trim()) +
                                                  "',age=" + Convert.ToDecimal(MyDownClerk.age) + ",birthday='" + SqlText(MyDownClerk.birthday.Trim()) + "',bankdeposit='" + SqlText(MyDownClerk.bankdeposit.Trim()) + "',bankaccount='" +
                                                  SqlText(MyDownClerk.bankaccount.Trim()) + "',bankholder='" + SqlText(MyDownClerk.bankholder.Trim()) + "',addr='" + SqlText(MyDownClerk.addr.Trim()) + "',shopname='" +
                                                  SqlText(MyDownClerk.shopname.Trim()) + "',onecompany_id='" + SqlText(MyDownClerk.onecompany_id.Trim()) + "',company_id='" + SqlText(MyDownClerk.company_id.Trim()) +
                                                  "',soncompany_id='" + SqlText(MyDownClerk.soncompany_id.Trim()) + "' where mobile='" + SqlText(MyDownClerk.mobile.Trim()) + "'") == false)
                            {
                                loginchk.set_userSession("ServerUp", false.ToString());
                                throw CapturingError.throwErrMsg(string.Concat("插入数据失败！", '\n', dtWork.Errmsg.Trim()));
                            }
                            loginchk.set_userSession("ServerUp", true.ToString());
                            #endregion
                        }
                        break;
                    case "FRMAGECLERK":
                        if (tZipByte == null)
                        {
                            loginchk.set_userSession("ServerUp", false.ToString());
                            throw CapturingError.throwErrMsg("未传递有效参数！");
                        }
                        else
                        {
                            #region 导购员个人资料
                            // Same clerk update as FRMCLERK, except that onecompany_id is missing
                            // from the SET list. This form can change company_id and soncompany_id
                            // while keeping the clerk's stored onecompany_id.
                            DownClerk MyDownClerk = ConvertDataTableAndList.ZipClass.BZipDeCompress<DownClerk>(tZipByte);
                            if (dtWork.ExecuteSQL("update clerk set clerk_id='" + SqlText(MyDownClerk.clerk_id.Trim()) + "',clerk_name='" + SqlText(MyDownClerk.clerk_name.Trim()) + "',sex='" + SqlText(MyDownClerk.sex.Trim()) +
                                                  "',age=" + Convert.ToDecimal(MyDownClerk.age) + ",birthday='" + SqlText(MyDownClerk.birthday.Trim()) + "',bankdeposit='" + SqlText(MyDownClerk.bankdeposit.Trim()) + "',bankaccount='" +
                                                  SqlText(MyDownClerk.bankaccount.Trim()) + "',bankholder='" + SqlText(MyDownClerk.bankholder.Trim()) + "',addr='" + SqlText(MyDownClerk.addr.Trim()) + "',shopname='" +
                                                  SqlText(MyDownClerk.shopname.Trim()) + "',company_id='" + SqlText(MyDownClerk.company_id.Trim()) +
                                                  "',soncompany_id='" + SqlText(MyDownClerk.soncompany_id.Trim()) + "' where mobile='" + SqlText(MyDownClerk.mobile.Trim()) + "'") == false)
                            {
                                loginchk.set_userSession("ServerUp", false.ToString());
                                throw CapturingError.throwErrMsg(string.Concat("插入数据失败！", '\n', dtWork.Errmsg.Trim()));
                            }
                            loginchk.set_userSession("ServerUp", true.ToString());
                            #endregion
                        }
                        break;
                    case "FRMONECOMPRECHARGESET":
                        #region  代理商充值设置
                        // The payload is a list of DownOneCompRecharge, converted to a DataTable
                        // so that each row can be read by column name. Each row updates one
                        // company, matched by company_no.
                        dt = ConvertTableAndList.ConvertListToDataTable(ZipClass.BZipDeCompress<List<DownOneCompRecharge>>(tZipByte), tTableName);
                        // Rows are written one statement at a time, in order. If a later row
                        // fails, the earlier rows are already updated, and nothing in this method
                        // reverses them. An empty list skips the loop and still reports "True".
                        for (int i = 0; i <= dt.Rows.Count - 1; ++i)
                        {
                            // Both values go through int.Parse on their trimmed text, so a
                            // fractional convertwinning such as "1.5" throws FormatException.
                            // FRMTWOCOMPANYPOINTSET parses the same column as decimal instead.
                            if (dtWork.ExecuteSQL("update company set convertwinning=" + int.Parse(dt.Rows[i]["convertwinning"].ToString().Trim()) + "  where company_no=" + int.Parse(dt.Rows[i]["company_no"].ToString().Trim()) + " ") == false)
                            {
                                loginchk.set_userSession("ServerUp", false.ToString());
                                throw CapturingError.throwErrMsg(string.Concat("代理商充值设置失败！", '\n', dtWork.Errmsg.Trim()));
                            }
                        }
                        loginchk.set_userSession("ServerUp", true.ToString());
                        #endregion
                        break;
                    case "FRMTWOCOMPANYPOINTSET":
                        #region  零售商、代理商积分设置
                        dt = ConvertTableAndList.ConvertListToDataTable(ZipClass.BZipDeCompress<List<DownTwoCompPointSet>>(tZipByte), tTableName);
                        for (int i = 0; i <= dt.Rows.Count - 1; ++i)
                        {
                            // bool.Parse accepts "True" or "False" in any letter case and throws
                            // on anything else, including "1". The flag is written as 1 or 0, and
                            // convertwinning is parsed as decimal, so fractions are allowed here.
                            if (dtWork.ExecuteSQL("update company set ifwinning=" + (bool.Parse(dt.Rows[i]["ifwinning"].ToString().Trim()) ? 1 : 0) + ",  convertwinning= " + decimal.Parse(dt.Rows[i]["convertwinning"].ToString().Trim()) + " where  company_no=" + int.Parse(dt.Rows[i]["company_no"].ToString().Trim()) + " ") == false)
                            {
                                loginchk.set_userSession("ServerUp", false.ToString());
                                throw CapturingError.throwErrMsg(string.Concat("零售商积分设置失败！", '\n', dtWork.Errmsg.Trim()));
                            }
                        }
                        loginchk.set_userSession("ServerUp", true.ToString());
                        #endregion
                        break;
                    case "FRMSTEPINFO":
                        if (tZipByte == null)
                        {
                            loginchk.set_userSession("ServerUp", false.ToString());
                            throw CapturingError.throwErrMsg("未传递有效参数！");
                        }
                        else
                        {
                            #region 阶梯积分管理
                            // One StepInfo record is matched by RecId. StepRade, DownNum and UpNum
                            // each go through Convert.ToDecimal and are written without quotes.
                            StepInfo MyStepInfo = ConvertDataTableAndList.ZipClass.BZipDeCompress<StepInfo>(tZipByte);
                            if (dtWork.ExecuteSQL("update StepInfo set StepRade=" + Convert.ToDecimal(MyStepInfo.StepRade) + ",DownNum=" + Convert.ToDecimal(MyStepInfo.DownNum) +
                                                  ",UpNum=" + Convert.ToDecimal(MyStepInfo.UpNum) + " where RecId=" + Convert.ToDecimal(MyStepInfo.RecId)) == false)
                            {
                                loginchk.set_userSession("ServerUp", false.ToString());
                                throw CapturingError.throwErrMsg(string.Concat("插入数据失败！", '\n', dtWork.Errmsg.Trim()));
                            }
                            loginchk.set_userSession("ServerUp", true.ToString());
                            #endregion
                        }
                        break;
                    case "FRMCLERKBELONGSET":
                        #region  代理商批量变更导购员所属零售商及公司员
                        // ConvertOleListToDataTable builds the table from a list of
                        // ConvertTableAndList.Item. The columns read below (twocompany_id,
                        // thrcompany_id, mobile) must be present, or the row indexer throws.
                        dt = ConvertTableAndList.ConvertOleListToDataTable(ZipClass.BZipDeCompress<List<ConvertTableAndList.Item>>(tZipByte), tTableName);
                        for (int i = 0; i <= dt.Rows.Count - 1; ++i)
                        {
                            // twocompany_id is stored as clerk.company_id and thrcompany_id as
                            // soncompany_id, keyed by the clerk's mobile. onecompany_id is left as
                            // it is.
                            if (dtWork.ExecuteSQL("update clerk set company_id='" + SqlText(dt.Rows[i]["twocompany_id"].ToString().Trim()) + "', soncompany_id='" + SqlText(dt.Rows[i]["thrcompany_id"].ToString().Trim()) + "' where  mobile='" + SqlText(dt.Rows[i]["mobile"].ToString().Trim()) + "' ") == false)
                            {
                                loginchk.set_userSession("ServerUp", false.ToString());
                                throw CapturingError.throwErrMsg(string.Concat("积分兑换项目资料更新失败！", '\n', dtWork.Errmsg.Trim()));
                            }
                        }
                        loginchk.set_userSession("ServerUp", true.ToString());
                        #endregion
                        break;
                    case "FRMCLERKUNLOCK":
                        #region 导购员手机解锁
                        dt = ConvertTableAndList.ConvertOleListToDataTable(ZipClass.BZipDeCompress<List<ConvertTableAndList.Item>>(tZipByte), tTableName);
                        for (int i = 0; i <= dt.Rows.Count - 1; ++i)
                        {
                            // A lockstatus of false means unlock: iflock becomes 0 and both
                            // lockdate and barcode are blanked. true means lock. Convert.ToBoolean
                            // throws on DBNull or on text that is not a boolean, which ends the
                            // loop through the catch.
                            if (Convert.ToBoolean(dt.Rows[i]["lockstatus"]) == false)
                            {
                                if (dtWork.ExecuteSQL("update clerk set iflock=0,lockdate='',barcode=''  where  mobile='" + SqlText(dt.Rows[i]["mobile"].ToString().Trim()) + "' ") == false)
                                {
                                    loginchk.set_userSession("ServerUp", false.ToString());
                                    throw CapturingError.throwErrMsg(string.Concat("导购员手机解锁失败！", '\n', dtWork.Errmsg.Trim()));
                                }
                            }
                            else
                            {
                                // Locking sets iflock to 1 and stamps lockdate using SQL Server's
                                // getdate with CONVERT style 120 (yyyy-mm-dd hh:mi:ss). The time
                                // therefore comes from the database server clock, and barcode is
                                // kept unchanged.
                                if (dtWork.ExecuteSQL("update clerk set iflock=1,lockdate=convert(varchar(20),getdate(),120) where  mobile='" + SqlText(dt.Rows[i]["mobile"].ToString().Trim()) + "' ") == false)
                                {
                                    loginchk.set_userSession("ServerUp", false.ToString());
                                    throw CapturingError.throwErrMsg(string.Concat("导购员手机加锁失败！", '\n', dtWork.Errmsg.Trim()));
                                }
                            }
                        }
                        loginchk.set_userSession("ServerUp", true.ToString());
                        #endregion
                        break;
                    case "FRMCLERKMOBILE":
                        if (tZipByte == null)
                        {
                            #region 导购员微信手机修改
                            loginchk.set_userSession("ServerUp", false.ToString());
                            throw CapturingError.throwErrMsg("未传递有效参数！");
                            #endregion

                        }
                        else
                        {
                            // Only three fields of the DownClerk are used here. None of them is
                            // trimmed, unlike in the profile updates above.
                            DownClerk MyDownClerk = ConvertDataTableAndList.ZipClass.BZipDeCompress<DownClerk>(tZipByte);
                            // The stored procedure receives clerk_name, mobile and bankholder, in
                            // that order. SqlText returns null for a null field, and string.Format
                            // renders null as an empty string between the quotes.
                            if (dtWork.ExecuteSQL(string.Format("exec P_winning_edit_mobile '{0}','{1}','{2}'", SqlText(MyDownClerk.clerk_name), SqlText(MyDownClerk.mobile), SqlText(MyDownClerk.bankholder))) == false)
                            {
                                loginchk.set_userSession("ServerUp", false.ToString());
                                throw CapturingError.throwErrMsg(string.Concat("插入数据失败！", '\n', dtWork.Errmsg.Trim()));
                            }
                            loginchk.set_userSession("ServerUp", true.ToString());
                        }
                        break;
                    case "FRMTIMEPOINTSET":
                        if (tZipByte == null)
                        {
                            loginchk.set_userSession("ServerUp", false.ToString());
                            throw CapturingError.throwErrMsg("未传递有效参数！");
                        }
                        else
                        {
                            #region 微信分享获积分时间段设置
                            TimePointSet MyTimePointSet = ConvertDataTableAndList.ZipClass.BZipDeCompress<TimePointSet>(tZipByte);
                            // DateTime.Parse uses the current culture and throws on text it cannot
                            // read. Only the date part of each value is kept.
                            DateTime sdt = DateTime.Parse(MyTimePointSet.startTime);
                            DateTime edt = DateTime.Parse(MyTimePointSet.endTime);
                            // The end date is widened to 23:59:59 of its day, so an end at 08:00
                            // covers that whole day. The statement has no WHERE clause, so every
                            // row of timePointSet gets the same start and end, including rows
                            // added per product or per agent by the forms below.
                            if (dtWork.ExecuteSQL("update timePointSet set startTime='" + sdt.ToString("yyyy-MM-dd") + "',endTime='" + edt.ToString("yyyy-MM-dd") + " 23:59:59'") == false)
                            {
                                loginchk.set_userSession("ServerUp", false.ToString());
                                throw CapturingError.throwErrMsg(string.Concat("插入数据失败！", '\n', dtWork.Errmsg.Trim()));
                            }
                            // The timePointSet dates are already stored at this point. If the
                            // lookup or the winningType update below fails, the new dates stay
                            // written.
                            DataSet MyDataSet = new DataSet();
                            string stype = "";
                            // winningType is read from winningsetting, and only its first row is
                            // used. An empty result makes Rows[0] throw, which the catch reports.
                            if (dtWork.GetDataSet("select winningType from winningsetting ", "tmpwinningset", ref MyDataSet) == false)
                            {
                                loginchk.set_userSession("ServerUp", false.ToString());
                                throw CapturingError.throwErrMsg(string.Concat("查找数据失败！", '\n', dtWork.Errmsg.Trim()));
                            }
                            stype = MyDataSet.Tables["tmpwinningset"].Rows[0]["winningType"].ToString().Trim();
                            // The first four characters of winningType are kept, and a fifth is
                            // appended: "2" when priority is exactly "代理商", else "1". For example,
                            // "ABCD1" becomes "ABCD2". A value shorter than four characters makes
                            // Substring throw.
                            if (MyTimePointSet.priority == "代理商")
                            {
                                stype = stype.Substring(0, 4) + "2";
                            }
                            else
                            {
                                stype = stype.Substring(0, 4) + "1";
                            }
                            // This update also has no WHERE clause, so the rebuilt winningType is
                            // written to every row of winningsetting.
                            if (dtWork.ExecuteSQL("update winningsetting set winningType='" + SqlText(stype) + "'") == false)
                            {
                                loginchk.set_userSession("ServerUp", false.ToString());
                                throw CapturingError.throwErrMsg(string.Concat("更新数据失败！", '\n', dtWork.Errmsg.Trim()));
                            }
                            loginchk.set_userSession("ServerUp", true.ToString());
                            #endregion

                        }
                        break;
                    case "FRMACTIVITYGIFTSET":
                        if (tZipByte == null)
                        {
                            loginchk.set_userSession("ServerUp", false.ToString());
                            throw CapturingError.throwErrMsg("未传递有效参数！");
                        }
                        else
                        {
                            #region 终端赠送活动时间段设置
                            // The payload is a single activityGift. Its start and end are parsed
                            // the same way as in FRMTIMEPOINTSET.
                            activityGift MyActivityGift = ConvertDataTableAndList.ZipClass.BZipDeCompress<activityGift>(tZipByte);
                            DateTime sdt = DateTime.Parse(MyActivityGift.startTime);
                            DateTime edt = DateTime.Parse(MyActivityGift.endTime);
                            // There is no WHERE clause, so every activityGift row, including
                            // per-product rows from FRMACTIVITYGIFTPRODUCT, gets the same window.
                            // multiple is stored as quoted text.
                            if (dtWork.ExecuteSQL("update activityGift set startTime='" + sdt.ToString("yyyy-MM-dd") + "',endTime='" + edt.ToString("yyyy-MM-dd") + " 23:59:59', multiple='" + SqlText(MyActivityGift.multiple) + "'") == false)
                            {
                                loginchk.set_userSession("ServerUp", false.ToString());
                                throw CapturingError.throwErrMsg(string.Concat("插入数据失败！", '\n', dtWork.Errmsg.Trim()));
                            }
                            loginchk.set_userSession("ServerUp", true.ToString());
                            #endregion

                        }
                        break;
                    case "FRMTIMEPOINTPRODUCT":
                        if (tZipByte == null)
                        {
                            loginchk.set_userSession("ServerUp", false.ToString());
                            throw CapturingError.throwErrMsg("未传递有效参数！");
                        }
                        else
                        {
                            #region 时间线产品积分修改
                            // Each row is upserted into timePointSet, keyed by product_id plus
                            // number.
                            dt = ConvertTableAndList.ConvertOleListToDataTable(ZipClass.BZipDeCompress<List<ConvertTableAndList.Item>>(tZipByte), tTableName);
                            string stype = "";
                            for (int i = 0; i <= dt.Rows.Count - 1; ++i)
                            {
                                // This ref overload of ExecuteSQL fills stype from the select, and
                                // its return value is not tested, so stype alone decides the
                                // branch. A non-empty stype means a row with that product_id and
                                // number exists.
                                dtWork.ExecuteSQL("select product_id from timePointSet where product_id='" + SqlText(dt.Rows[i]["product_id"].ToString().Trim()) + "' and number=" + int.Parse(dt.Rows[i]["number"].ToString()) + " ", ref stype);
                                if (stype != "")
                                {
                                    // The existing row's multiple, value and priority are
                                    // rewritten. Its startTime and endTime are kept, and number is
                                    // set to the same value it was matched on.
                                    if (dtWork.ExecuteSQL("update timePointSet set multiple='" + SqlText(dt.Rows[i]["multiple"].ToString().Trim()) + "', value=" + int.Parse(dt.Rows[i]["value"].ToString().Trim()) + ",priority='" + SqlText(dt.Rows[i]["priority"].ToString().Trim()) + "', number=" + int.Parse(dt.Rows[i]["number"].ToString().Trim()) + "  where  product_id='" + SqlText(dt.Rows[i]["product_id"].ToString().Trim()) + "' and   number=" + int.Parse(dt.Rows[i]["number"].ToString()) + " ") == false)
                                    {
                                        loginchk.set_userSession("ServerUp", false.ToString());
                                        throw CapturingError.throwErrMsg(string.Concat("时间段积分产品修改失败！", '\n', dtWork.Errmsg.Trim()));
                                    }
                                }
                                else
                                {
                                    // A new row takes its own start and end from the payload row,
                                    // with the end widened to 23:59:59 as above.
                                    DateTime sdt = DateTime.Parse(dt.Rows[i]["startTime"].ToString().Trim());
                                    DateTime edt = DateTime.Parse(dt.Rows[i]["endTime"].ToString().Trim());
                                    // The inserted row has no onecompany_id. FRMTIMEPOINTSUSER
                                    // inserts rows without product_id, and FRMTIMEPOINTEDIT uses
                                    // an empty product_id to tell the two kinds apart.
                                    if (dtWork.ExecuteSQL("insert into timePointSet(startTime,endTime,product_id,multiple,value,priority,number) values  ('" + sdt.ToString("yyyy-MM-dd") + "','" + edt.ToString("yyyy-MM-dd") + " 23:59:59','" + SqlText(dt.Rows[i]["product_id"].ToString().Trim()) + "','" + SqlText(dt.Rows[i]["multiple"].ToString().Trim()) + "'," + int.Parse(dt.Rows[i]["value"].ToString().Trim()) + ",'" + SqlText(dt.Rows[i]["priority"].ToString().Trim()) + "','" + SqlText(dt.Rows[i]["number"].ToString().Trim()) + "')") == false)
                                    {
                                        loginchk.set_userSession("ServerUp", false.ToString());
                                        throw CapturingError.throwErrMsg(string.Concat("时间段积分产品新增失败！", '\n', dtWork.Errmsg.Trim()));
                                    }
                                }
                            }
                            loginchk.set_userSession("ServerUp", true.ToString());
                            #endregion
                        }
                        break;
                    case "FRMACTIVITYGIFTPRODUCT":
                        if (tZipByte == null)
                        {
                            loginchk.set_userSession("ServerUp", false.ToString());
                            throw CapturingError.throwErrMsg("未传递有效参数！");
                        }
                        else
                        {
                            #region 终端赠送产品积分修改
                            dt = ConvertTableAndList.ConvertOleListToDataTable(ZipClass.BZipDeCompress<List<ConvertTableAndList.Item>>(tZipByte), tTableName);
                            string stype = "";
                            for (int i = 0; i <= dt.Rows.Count - 1; ++i)
                            {
                                // This branch only inserts. A product that already has an
                                // activityGift row is skipped, and its stored dates, multiple and
                                // number stay unchanged.
                                dtWork.ExecuteSQL("select product_id from activityGift where product_id='" + SqlText(dt.Rows[i]["product_id"].ToString().Trim()) + "'", ref stype);
                                if (String.IsNullOrEmpty(stype))
                                {
                                    DateTime sdt = DateTime.Parse(dt.Rows[i]["startTime"].ToString().Trim());
                                    DateTime edt = DateTime.Parse(dt.Rows[i]["endTime"].ToString().Trim());
                                    // A new row gets the payload row's dates, with the end widened
                                    // to 23:59:59, plus its multiple and a number that must parse
                                    // as an integer.
                                    if (dtWork.ExecuteSQL("insert into activityGift(startTime,endTime,product_id,multiple,number) values  ('" + sdt.ToString("yyyy-MM-dd") + "','" + edt.ToString("yyyy-MM-dd") + " 23:59:59','" + SqlText(dt.Rows[i]["product_id"].ToString().Trim()) + "','" + SqlText(dt.Rows[i]["multiple"].ToString()) + "'," + int.Parse(dt.Rows[i]["number"].ToString()) + ")") == false)
                                    {
                                        loginchk.set_userSession("ServerUp", false.ToString());
                                        throw CapturingError.throwErrMsg(string.Concat("时间段积分产品新增失败！", '\n', dtWork.Errmsg.Trim()));
                                    }
                                }

                            }
                            loginchk.set_userSession("ServerUp", true.ToString());
                            #endregion
                        }
                        break;
                    case "FRMTIMEPOINTSUSER":
                        if (tZipByte == null)
                        {
                            loginchk.set_userSession("ServerUp", false.ToString());
                            throw CapturingError.throwErrMsg("未传递有效参数！");
                        }
                        else
                        {
                            #region 代理商时间段积分修改
                            dt = ConvertTableAndList.ConvertOleListToDataTable(ZipClass.BZipDeCompress<List<ConvertTableAndList.Item>>(tZipByte), tTableName);
                            string stype = "";
                            for (int i = 0; i <= dt.Rows.Count - 1; ++i)
                            {
                                // Same upsert as FRMTIMEPOINTPRODUCT, keyed by onecompany_id plus
                                // number instead of product_id.
                                dtWork.ExecuteSQL("select onecompany_id from timePointSet where onecompany_id='" + SqlText(dt.Rows[i]["onecompany_id"].ToString().Trim()) + "' and number=" + int.Parse(dt.Rows[i]["number"].ToString()) + " ", ref stype);
                                if (stype != "")
                                {
                                    // The update changes only multiple and value. priority and the
                                    // dates are written only when a row is inserted.
                                    if (dtWork.ExecuteSQL("update timePointSet set multiple='" + SqlText(dt.Rows[i]["multiple"].ToString().Trim()) + "',value=" + int.Parse(dt.Rows[i]["value"].ToString().Trim()) + ",number=" + int.Parse(dt.Rows[i]["number"].ToString().Trim()) + "  where  onecompany_id='" + SqlText(dt.Rows[i]["onecompany_id"].ToString().Trim()) + "'  and  number=" + int.Parse(dt.Rows[i]["number"].ToString()) + " ") == false)
                                    {
                                        loginchk.set_userSession("ServerUp", false.ToString());
                                        throw CapturingError.throwErrMsg(string.Concat("时间段积分代理商修改失败！", '\n', dtWork.Errmsg.Trim()));
                                    }
                                }
                                else
                                {
                                    DateTime sdt = DateTime.Parse(dt.Rows[i]["startTime"].ToString().Trim());
                                    DateTime edt = DateTime.Parse(dt.Rows[i]["endTime"].ToString().Trim());
                                    if (dtWork.ExecuteSQL("insert into timePointSet(startTime,endTime,onecompany_id,multiple,value,priority,number) values ('" + sdt.ToString("yyyy-MM-dd") + "','" + edt.ToString("yyyy-MM-dd") + " 23:59:59','" + SqlText(dt.Rows[i]["onecompany_id"].ToString().Trim()) + "','" + SqlText(dt.Rows[i]["multiple"].ToString().Trim()) + "'," + int.Parse(dt.Rows[i]["value"].ToString().Trim()) + ",'" + SqlText(dt.Rows[i]["priority"].ToString().Trim()) + "','" + SqlText(dt.Rows[i]["number"].ToString().Trim()) + "')") == false)
                                    {
                                        loginchk.set_userSession("ServerUp", false.ToString());
                                        throw CapturingError.throwErrMsg(string.Concat("时间段积分代理商新增失败！", '\n', dtWork.Errmsg.Trim()));
                                    }
                                }
                            }
                            loginchk.set_userSession("ServerUp", true.ToString());
                            #endregion
                        }
                        break;
                    case "FRMTIMEPOINTEDIT":
                        if (tZipByte == null)
                        {
                            loginchk.set_userSession("ServerUp", false.ToString());
                            throw CapturingError.throwErrMsg("未传递有效参数！");
                        }
                        else
                        {
                            #region 时间段积分信息更新

                            // Edits value and number of existing timePointSet rows found by recid,
                            // removing other rows that would then share the edited row's key.
                            dt = ConvertTableAndList.ConvertOleListToDataTable(ZipClass.BZipDeCompress<List<ConvertTableAndList.Item>>(tZipByte), tTableName);
                            string stype = "";
                            int sint = 0;
                            string swhere = "";
                            for (int i = 0; i <= dt.Rows.Count - 1; ++i)
                            {
                                // An empty product_id for this recid routes to the agent path,
                                // keyed by onecompany_id; otherwise the product path is used,
                                // keyed by product_id. The DataTable column indexer falls back to
                                // a case-insensitive match, so "recId" here and "recid" below
                                // resolve to the same column.
                                dtWork.ExecuteSQL("select product_id from timePointSet where recid=" + int.Parse(dt.Rows[i]["recId"].ToString()) + " ", ref stype);
                                if (stype == "")
                                {
                                    // The agent count also requires an equal value, but the swhere
                                    // built for the delete does not. A clash is therefore detected
                                    // only when a row with the same onecompany_id, number and
                                    // value exists. When one does, every row with that
                                    // onecompany_id and number, apart from this recid, is deleted.
                                    dtWork.ExecuteSQL("select count(*) from timePointSet where onecompany_id='" + SqlText(dt.Rows[i]["onecompany_id"].ToString()) + "' and number=" + int.Parse(dt.Rows[i]["number"].ToString()) + "  and  value=" + int.Parse(dt.Rows[i]["value"].ToString()) + "", ref sint);
                                    swhere = " and onecompany_id='" + SqlText(dt.Rows[i]["onecompany_id"].ToString()) + "' and  number=" + int.Parse(dt.Rows[i]["number"].ToString().Trim()) + " ";
                                }
                                else
                                {
                                    dtWork.ExecuteSQL("select count(*) from timePointSet where product_id='" + SqlText(dt.Rows[i]["product_id"].ToString()) + "' and number=" + int.Parse(dt.Rows[i]["number"].ToString()) + "", ref sint);
                                    // swhere holds the key filter, product_id plus the new number,
                                    // that the delete below adds after the recid test.
                                    swhere = " and product_id='" + SqlText(dt.Rows[i]["product_id"].ToString()) + "' and  number=" + int.Parse(dt.Rows[i]["number"].ToString().Trim()) + " ";
                                }

                                // Example: editing recid 7 to number 3 while recid 9 has the same
                                // product and number 3 gives a count of 1. Recid 9, and any other
                                // match except 7, is then deleted before recid 7 is updated. A
                                // count of 0 runs only the update. The count does not exclude
                                // recid 7 itself, so a row already holding that key also takes the
                                // delete path.
                                if (sint == 0)
                                {
                                    if (dtWork.ExecuteSQL("update timePointSet set value=" + int.Parse(dt.Rows[i]["value"].ToString().Trim()) + ",number=" + int.Parse(dt.Rows[i]["number"].ToString().Trim()) + "  where  recid=" + int.Parse(dt.Rows[i]["recid"].ToString()) + " ") == false)
                                    {
                                        loginchk.set_userSession("ServerUp", false.ToString());
                                        throw CapturingError.throwErrMsg(string.Concat("更新条数和积分失败！", '\n', dtWork.Errmsg.Trim()));
                                    }
                                }
                                else
                                {
                                    // The recid<> test keeps the edited row. The delete runs
                                    // before the update, so if the update then fails, the other
                                    // rows are already gone.
                                    if (dtWork.ExecuteSQL("delete from  timePointSet  where  recid<>" + int.Parse(dt.Rows[i]["recid"].ToString()) + " " + swhere + "") == false)
                                    {
                                        loginchk.set_userSession("ServerUp", false.ToString());
                                        throw CapturingError.throwErrMsg(string.Concat("删除存在的条数失败！", '\n', dtWork.Errmsg.Trim()));
                                    }

                                    if (dtWork.ExecuteSQL("update timePointSet set value=" + int.Parse(dt.Rows[i]["value"].ToString().Trim()) + ",number=" + int.Parse(dt.Rows[i]["number"].ToString().Trim()) + "  where  recid=" + int.Parse(dt.Rows[i]["recid"].ToString()) + " ") == false)
                                    {
                                        loginchk.set_userSession("ServerUp", false.ToString());
                                        throw CapturingError.throwErrMsg(string.Concat("更新符合条数的积分失败！", '\n', dtWork.Errmsg.Trim()));
                                    }
                                }
                            }
                            loginchk.set_userSession("ServerUp", true.ToString());
                            #endregion
                        }
                        break;
                    case "FRMAUTOSYNCCLERK":
                        if (tZipByte == null)
                        {
                            loginchk.set_userSession("ServerUp", false.ToString());
                            throw CapturingError.throwErrMsg("未传递有效参数！");
                        }
                        else
                        {
                            #region 导购员微信信息同步
                            dt = ConvertTableAndList.ConvertOleListToDataTable(ZipClass.BZipDeCompress<List<ConvertTableAndList.Item>>(tZipByte), tTableName);

                            for (int i = 0; i <= dt.Rows.Count - 1; ++i)
                            {
                                // For each row, the stored procedure receives nickname, city,
                                // province and mobile, in that order, without trimming.
                                if (dtWork.ExecuteSQL(string.Format("exec P_Wx_AutoSyncClerk '{0}','{1}','{2}','{3}' ", SqlText(dt.Rows[i]["wx_nickname"].ToString()), SqlText(dt.Rows[i]["wx_city"].ToString()), SqlText(dt.Rows[i]["wx_province"].ToString()), SqlText(dt.Rows[i]["mobile"].ToString()))) == false)
                                {
                                    loginchk.set_userSession("ServerUp", false.ToString());
                                    throw CapturingError.throwErrMsg(string.Concat("微信的省、市、昵称、更新失败！", '\n', dtWork.Errmsg.Trim()));
                                }
                            }
                            loginchk.set_userSession("ServerUp", true.ToString());
                            #endregion
                        }
                        break;
                    case "FRMRETAILERREDENVELOPESET": //零售商红包设置
                        #region  零售商红包设置
                        dt = ConvertTableAndList.ConvertOleListToDataTable(ZipClass.BZipDeCompress<List<ConvertTableAndList.Item>>(tZipByte), tTableName);
                        for (int i = 0; i <= dt.Rows.Count - 1; ++i)
                        {
                            // RedEnvelope is parsed as a boolean and stored as 1 or 0, and
                            // RedPoint must parse as an integer. Each company is matched by
                            // company_no.
                            if (dtWork.ExecuteSQL("update company set RedEnvelope=" + (bool.Parse(dt.Rows[i]["RedEnvelope"].ToString().Trim()) ? 1 : 0) + " , RedPoint=" + int.Parse(dt.Rows[i]["RedPoint"].ToString().Trim()) + "  where company_no=" + int.Parse(dt.Rows[i]["company_no"].ToString().Trim()) + " ") == false)
                            {
                                loginchk.set_userSession("ServerUp", false.ToString());
                                throw CapturingError.throwErrMsg(string.Concat("零售商积分设置失败！", '\n', dtWork.Errmsg.Trim()));
                            }
                        }
                        loginchk.set_userSession("ServerUp", true.ToString());
                        #endregion
                        break;
                    case "FRMBATCHWINNINGSET": //产品积分批量设置
                        if (tZipByte == null)
                        {
                            loginchk.set_userSession("ServerUp", false.ToString());
                            throw CapturingError.throwErrMsg("未传递有效参数！");
                        }
                        else
                        {
                            #region 产品积分批量设置
                            dt = ConvertTableAndList.ConvertOleListToDataTable(ZipClass.BZipDeCompress<List<ConvertTableAndList.Item>>(tZipByte), tTableName);
                            for (int i = 0; i <= dt.Rows.Count - 1; ++i)
                            {

                                // Each listed product's winning is set by product_id. winning must
                                // parse as an integer, or the loop stops through the catch,
                                // leaving the earlier products updated.
                                if (dtWork.ExecuteSQL("update product set winning=" + int.Parse(dt.Rows[i]["winning"].ToString().Trim()) + " where product_id='" + SqlText(dt.Rows[i]["product_id"].ToString().Trim()) + "'") == false)
                                {
                                    loginchk.set_userSession("ServerUp", false.ToString());
                                    throw CapturingError.throwErrMsg(string.Concat("产品积分批量设置失败！", '\n', dtWork.Errmsg.Trim()));
                                }

                            }
                            loginchk.set_userSession("ServerUp", true.ToString());
                            #endregion
                        }
                        break;
                    default:
                        loginchk.set_userSession("ServerUp", false.ToString());
                        // Unknown names end here. The message uses tTableName as passed, not its
                        // upper-cased form, and because this throw is inside the try, the catch
                        // rewraps it.
                        throw CapturingError.throwErrMsg(string.Concat(tTableName, "不存在."));
                }

            }
            catch (Exception ex)
            {
                // Every exception from inside the try lands here, including the ones the branches
                // already built with CapturingError. The flag is set to "False" again, and a new
                // error is built from the trimmed message alone.
                loginchk.set_userSession("ServerUp", false.ToString());
                throw CapturingError.throwErrMsg(ex.Message.Trim());
            }

        }

        /// <summary>
        /// Prepares a value for use inside a single-quoted SQL literal. null comes back as null;
        /// otherwise each apostrophe is doubled, so O'Neil becomes O''Neil and stays one literal
        /// between the surrounding quotes. Numeric values in these statements are not passed
        /// through here; they go through int, decimal or bool parsing instead.
        /// </summary>
        private static string SqlText(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
