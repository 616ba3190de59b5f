/*
 * Adds, edits and deletes records picked by a form or table name, writing to SQL Server through
 * the shared dtWork connection. Each web method first checks the login of pUserLoginId and stops
 * when checkUserLoginTime reports true. It then switches on the upper-cased, trimmed name and runs
 * SQL built by string concatenation. A reward bill's child rows arrive as two compressed byte
 * arrays, which are decompressed into DataTables and inserted one row at a time. Failures set the
 * session value ServerUp to False and rethrow through CapturingError, and only the two delete
 * methods set it to True on success.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Web;
using System;
using System.Xml.Serialization;
using System.Web.Services;
using System.Text;
using System.IO;

using CCS2012;

namespace priteTor
{
    /// <summary>
    /// ccsSmsService 的摘要说明
    /// </summary>
    public partial class ccsSmsService : System.Web.Services.WebService
    {
        /// <summary>
        /// Connection helper built per service instance from the Pubvar settings. Every method runs
        /// its SQL through it, EditRecno opens its transaction on it, and the error text appended
        /// to thrown messages comes from its Errmsg.
        /// </summary>
        AccessDataSource.AccessDataSource_Win dtWork = new AccessDataSource.AccessDataSource_Win(Pubvar.cServerIp.Trim(), Pubvar.cDbfName.Trim(), Pubvar.cDbfId.Trim(), Pubvar.cDbfPass.Trim(), AccessDataSource.AccessDataSource_Win.conntype.sqlserver);//sqlserver 
        /// <summary>
        /// Supplies the login-expiry check and the ServerUp session value that each method writes.
        /// </summary>
        LoginCheck.LoginInfoCheck loginchk = new LoginCheck.LoginInfoCheck();
        ZipSerial.Zip _zip = new ZipSerial.Zip();
        //delete
        [WebMethod]
        public void BaseDeleteRecno(string pUserLoginId, string tTableName, int tRecId)
        {
            // Deletes one row by numeric recid from the table behind the given form name. A true
            // result from checkUserLoginTime means the login has lapsed, so the call stops before
            // touching the database.
            if (loginchk.checkUserLoginTime(pUserLoginId))
            {
                loginchk.set_userSession("ServerUp", "False");
                throw CapturingError.throwErrMsg("用户登录已过期，请重新登录" + '\n' + dtWork.Errmsg.Trim());
            }
            try
            {
                // FRMCLERK and FRMAGECLERK both map to the clerk table. The recid is an int, so it
                // goes into the SQL without quotes.
                switch (tTableName.ToUpper().Trim())
                {
                    case "FRMCLERK":
                        if (!dtWork.ExecuteSQL("delete from clerk where recid = " + tRecId))
                        {
                            loginchk.set_userSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("删除失败！" + '\n' + dtWork.Errmsg);
                        }
                        break;
                    case "FRMAGECLERK":
                        if (!dtWork.ExecuteSQL("delete from clerk where recid = " + tRecId))
                        {
                            loginchk.set_userSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("删除失败！" + '\n' + dtWork.Errmsg);
                        }
                        break;
                    case "FRMSTEPINFO":
                        if (!dtWork.ExecuteSQL("delete from StepInfo where Recid = " + tRecId))
                        {
                            loginchk.set_userSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("删除失败！" + '\n' + dtWork.Errmsg);
                        }
                        break;
                    case "FRMDRAW":
                        if (!dtWork.ExecuteSQL("delete from clerkLottery where recid = " + tRecId))
                        {
                            loginchk.set_userSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("删除失败！" + '\n' + dtWork.Errmsg);
                        }
                        break;
                    // An unknown name is thrown inside the try, so the catch below wraps its
                    // message a second time.
                    default: loginchk.set_userSession("ServerUp", "False"); throw CapturingError.throwErrMsg(tTableName + "不存在.");
                }
                // Reached only when the chosen delete returned true.
                loginchk.set_userSession("ServerUp", "True");
            }
            catch (Exception ex)
            {
                // Every failure, including those already thrown with their own text above, is
                // rethrown with the trimmed message of the caught exception.
                loginchk.set_userSession("ServerUp", "False");
                throw CapturingError.throwErrMsg(ex.Message.Trim());
            }
        }
        [WebMethod]
        public string AddRecno(string pUserLoginId, string tFrmName, string[] tFillArry, byte[] tZipByte1, byte[] tZipByte2)
        {
            // Creates a reward bill with a new number, its goods rows and its customer rows, and
            // returns that number. The header fields come from tFillArry[0] to tFillArry[4], in
            // table column order.
            if (loginchk.checkUserLoginTime(pUserLoginId))
            {
                loginchk.set_userSession("ServerUp", "False");
                throw CapturingError.throwErrMsg("用户登录已过期，请重新登录" + '\n' + dtWork.Errmsg.Trim());
            }
            DataSet ds;
            string yymmdd = "", yymmddNo = "";
            int maxNo = 0;
            // billSaved records that the header row exists, so the catch knows whether
            // compensating deletes are needed, because no transaction is used in this method.
            bool billSaved = false;
            DataTable dtTemp1 = new DataTable("tempa"), dtTemp2 = new DataTable("tempb");
            try
            {
                ds = new DataSet();
                #region
                switch (tFrmName.ToUpper().Trim())
                {
                    case "FRMREABILL":
                        // A new number is this date prefix followed by a four-digit counter, so
                        // the counter restarts whenever the prefix changes.
                        yymmdd = DateTime.Now.ToString("yyyMMdd");
                        if (!dtWork.GetDataSet("select max(ReaNo) as ReaNo from ReaBill where ReaNo like '" + yymmdd + "%' ", "tmpMax", ref ds))
                        {
                            loginchk.set_userSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        // Worked example: take a prefix P of length n and a current maximum of
                        // P0007. Substring(n, 4) gives 0007, which parses to 7, and adding one
                        // gives 8. Formatting with D4 produces P0008.
                        if (!(ds.Tables["tmpMax"].Rows[0]["ReaNo"] is System.DBNull))//0#根据年月日最大条数没有时从0001
                        {
                            maxNo = int.Parse(ds.Tables["tmpMax"].Rows[0]["ReaNo"].ToString().Trim().Substring(yymmdd.Length, 4)) + 1;
                            yymmddNo = yymmdd + maxNo.ToString("D4");
                        }
                        else
                        {
                            yymmddNo = yymmdd + "0001";
                        }
                        // Both payloads are decompressed to lists of Item and turned into
                        // DataTables before any insert. A bad payload therefore fails while
                        // billSaved is still false, and nothing has been written.
                        dtTemp1 = ConvertDataTableAndList.ConvertTableAndList.ConvertOleListToDataTable(ConvertDataTableAndList.ZipClass.BZipDeCompress<List<ConvertDataTableAndList.ConvertTableAndList.Item>>(tZipByte1), "tempa");
                        dtTemp2 = ConvertDataTableAndList.ConvertTableAndList.ConvertOleListToDataTable(ConvertDataTableAndList.ZipClass.BZipDeCompress<List<ConvertDataTableAndList.ConvertTableAndList.Item>>(tZipByte2), "tempb");
                        // Each text value passes through SqlText before being placed between
                        // quotes in the statement.
                        if (!dtWork.ExecuteSQL("insert into ReaBill(ReaNo,reaName,StartDate,EndDate,CorpSendStartDate,CorpSendEndDate)" +
                                                  " values('" + yymmddNo + "','" + SqlText(tFillArry[0].Trim()) + "','" + SqlText(tFillArry[1].Trim()) + "','" + SqlText(tFillArry[2].Trim()) + "','" + SqlText(tFillArry[3].Trim()) + "','" + SqlText(tFillArry[4].Trim()) + "')"))
                        {
                            loginchk.set_userSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("插入数据失败！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        billSaved = true;
                        // RedAmount and Wining are parsed with int.Parse and written unquoted. A
                        // non-integer value throws and sends control to the catch, which removes
                        // the rows already written.
                        for (int i = 0; i < dtTemp1.Rows.Count; i++)
                        {
                            if (!dtWork.ExecuteSQL("insert into ReaGoods(ReaNo,FrameClass,BrandName,SeriesName,Modelm,GoodsId,RedAmount,Wining)" +
                                                     " values('" + yymmddNo + "','" + SqlText(dtTemp1.Rows[i]["FrameClass"].ToString()) + "','" + SqlText(dtTemp1.Rows[i]["BrandName"].ToString()) + "','" + SqlText(dtTemp1.Rows[i]["SeriesName"].ToString()) + "','" + SqlText(dtTemp1.Rows[i]["Modelm"].ToString()) + "','" + SqlText(dtTemp1.Rows[i]["GoodsId"].ToString()) + "'," + int.Parse(dtTemp1.Rows[i]["RedAmount"].ToString()) + "," + int.Parse(dtTemp1.Rows[i]["Wining"].ToString()) + ")"))
                            {
                                loginchk.set_userSession("ServerUp", "False");
                                throw CapturingError.throwErrMsg("插入数据失败！" + '\n' + dtWork.Errmsg.Trim());
                            }
                        }
                        for (int i = 0; i < dtTemp2.Rows.Count; i++)
                        {
                            if (!dtWork.ExecuteSQL("insert into ReaCust(ReaNo,AgentId,ProviceName,CityName,RetaId)" +
                                                     " values('" + yymmddNo + "','" + SqlText(dtTemp2.Rows[i]["AgentId"].ToString()) + "','" + SqlText(dtTemp2.Rows[i]["ProviceName"].ToString()) + "','" + SqlText(dtTemp2.Rows[i]["CityName"].ToString()) + "','" + SqlText(dtTemp2.Rows[i]["RetaId"].ToString()) + "')"))
                            {
                                loginchk.set_userSession("ServerUp", "False");
                                throw CapturingError.throwErrMsg("插入数据失败！" + '\n' + dtWork.Errmsg.Trim());
                            }

                        }
                        // The generated number is returned so the client can refer to the new
                        // bill.
                        return yymmddNo;
                    default: loginchk.set_userSession("ServerUp", "False"); throw CapturingError.throwErrMsg(tFrmName + "不存在.");
                }
                #endregion
            }
            catch (Exception ex)
            {
                // Undoes the work by bill number, deleting the children first and then the header.
                // The return values of these deletes are not checked, so the caller sees the
                // original error.
                if (billSaved)
                {
                    dtWork.ExecuteSQL("delete from  ReaGoods  where ReaNo='" + yymmddNo + "'");
                    dtWork.ExecuteSQL("delete from  ReaCust where ReaNo='" + yymmddNo + "'");
                    dtWork.ExecuteSQL("delete from  ReaBill where ReaNo='" + yymmddNo + "'");
                }
                loginchk.set_userSession("ServerUp", "False");
                throw CapturingError.throwErrMsg(ex.Message.Trim());
            }
        }
        [WebMethod]
        public string EditRecno(string pUserLoginId, string tFrmName, string[] tFillArry, byte[] tZipByte1, byte[] tZipByte2)
        {
            // Rewrites a reward bill or the activity shop settings inside one transaction, and
            // each case commits just before returning.
            if (loginchk.checkUserLoginTime(pUserLoginId))
            {
                loginchk.set_userSession("ServerUp", "False");
                throw CapturingError.throwErrMsg("用户登录已过期，请重新登录" + '\n' + dtWork.Errmsg.Trim());
            }
            DataTable dtTemp1 = new DataTable("tempa"), dtTemp2 = new DataTable("tempb");
            try
            {
                // The transaction starts before the switch, so an unknown name also leads to
                // Rollback in the catch.
                dtWork.BeginTransaction();
                switch (tFrmName.ToUpper().Trim())
                {
                    case "FRMREABILL":
                        dtTemp1 = ConvertDataTableAndList.ConvertTableAndList.ConvertOleListToDataTable(ConvertDataTableAndList.ZipClass.BZipDeCompress<List<ConvertDataTableAndList.ConvertTableAndList.Item>>(tZipByte1), "tempa");
                        dtTemp2 = ConvertDataTableAndList.ConvertTableAndList.ConvertOleListToDataTable(ConvertDataTableAndList.ZipClass.BZipDeCompress<List<ConvertDataTableAndList.ConvertTableAndList.Item>>(tZipByte2), "tempb");
                        // Here tFillArry[0] is the existing bill number used as the key, and
                        // tFillArry[1] to tFillArry[5] are the header fields, shifted by one
                        // compared with AddRecno.
                        if (!dtWork.ExecuteSQL("update ReaBill set reaName='" + SqlText(tFillArry[1].Trim()) + "',StartDate='" + SqlText(tFillArry[2].Trim()) + "',EndDate='" + SqlText(tFillArry[3].Trim()) + "',CorpSendStartDate='" + SqlText(tFillArry[4].Trim()) + "',CorpSendEndDate='" + SqlText(tFillArry[5].Trim()) + "' where ReaNo='" + SqlText(tFillArry[0].Trim()) + "'"))
                        {
                            loginchk.set_userSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("插入数据失败！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        // Goods rows are replaced wholesale: all goods for the bill are deleted,
                        // then every payload row is inserted. An empty payload leaves the bill
                        // with no goods.
                        if (!dtWork.ExecuteSQL("delete from  ReaGoods  where ReaNo='" + SqlText(tFillArry[0].Trim()) + "'"))
                        {
                            loginchk.set_userSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("删除据失败！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        for (int i = 0; i < dtTemp1.Rows.Count; i++)
                        {
                            if (!dtWork.ExecuteSQL("insert into ReaGoods(ReaNo,FrameClass,BrandName,SeriesName,Modelm,GoodsId,RedAmount,Wining)" +
                                                     " values('" + SqlText(tFillArry[0].Trim()) + "','" + SqlText(dtTemp1.Rows[i]["FrameClass"].ToString()) + "','" + SqlText(dtTemp1.Rows[i]["BrandName"].ToString()) + "','" + SqlText(dtTemp1.Rows[i]["SeriesName"].ToString()) + "','" + SqlText(dtTemp1.Rows[i]["Modelm"].ToString()) + "','" + SqlText(dtTemp1.Rows[i]["GoodsId"].ToString()) + "'," + int.Parse(dtTemp1.Rows[i]["RedAmount"].ToString()) + "," + int.Parse(dtTemp1.Rows[i]["Wining"].ToString()) + ")"))
                            {
                                loginchk.set_userSession("ServerUp", "False");
                                throw CapturingError.throwErrMsg("插入数据失败！" + '\n' + dtWork.Errmsg.Trim());
                            }
                        }
                        // Customers follow the same delete-then-insert pattern, after the goods.
                        if (!dtWork.ExecuteSQL("delete from  ReaCust where ReaNo='" + SqlText(tFillArry[0].Trim()) + "'"))
                        {
                            loginchk.set_userSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("删除据失败！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        for (int i = 0; i < dtTemp2.Rows.Count; i++)
                        {
                            if (!dtWork.ExecuteSQL("insert into ReaCust(ReaNo,AgentId,ProviceName,CityName,RetaId)" +
                                                     " values('" + SqlText(tFillArry[0].Trim()) + "','" + SqlText(dtTemp2.Rows[i]["AgentId"].ToString()) + "','" + SqlText(dtTemp2.Rows[i]["ProviceName"].ToString()) + "','" + SqlText(dtTemp2.Rows[i]["CityName"].ToString()) + "','" + SqlText(dtTemp2.Rows[i]["RetaId"].ToString()) + "')"))
                            {
                                loginchk.set_userSession("ServerUp", "False");
                                throw CapturingError.throwErrMsg("插入数据失败！" + '\n' + dtWork.Errmsg.Trim());
                            }

                        }
                        dtWork.Commit();
                        // Returns the key that was passed in, since an edit makes no new number.
                        return tFillArry[0].Trim();
                    //激情酬宾商家写入
                    case "ACTIVITYSHOPCHOICE":
                        dtTemp1 = ConvertDataTableAndList.ConvertTableAndList.ConvertOleListToDataTable(ConvertDataTableAndList.ZipClass.BZipDeCompress<List<ConvertDataTableAndList.ConvertTableAndList.Item>>(tZipByte1), "tempa"); //商家信息集合 商家唯一标识;是否赠送礼品;奖励规模
                        // Each row replaces any existing setting for its company_id by a delete
                        // followed by an insert. If the payload lists the same company twice, the
                        // later row is the one that remains.
                        for (int i = 0; i < dtTemp1.Rows.Count; i++)
                        {
                            if (!dtWork.ExecuteSQL("delete from activityShopSet where company_id='" + SqlText(dtTemp1.Rows[i]["company_id"].ToString()) + "' "))
                            {
                                loginchk.set_userSession("ServerUp", "False");
                                throw CapturingError.throwErrMsg("删除零售商失败！" + '\n' + dtWork.Errmsg.Trim());
                            }
                            // winning is parsed as an integer and written unquoted, while isGift
                            // is written as quoted text.
                            if (!dtWork.ExecuteSQL("insert into\tactivityShopSet(company_id,isGift,winning)  values('" + SqlText(dtTemp1.Rows[i]["company_id"].ToString()) + "','" + SqlText(dtTemp1.Rows[i]["isGift"].ToString()) + "', " + int.Parse(dtTemp1.Rows[i]["winning"].ToString()) + ")"))
                            {
                                loginchk.set_userSession("ServerUp", "False");
                                throw CapturingError.throwErrMsg("写入赠送礼品活动设置表失败！" + '\n' + dtWork.Errmsg.Trim());
                            }
                        }
                        dtWork.Commit();
                        // This case has no number to hand back, so it returns an empty string.
                        return "";
                    default: loginchk.set_userSession("ServerUp", "False"); throw CapturingError.throwErrMsg(tFrmName + "不存在.");
                }

            }
            catch (Exception ex)
            {
                // Rolls back everything run since BeginTransaction, including the header update
                // and any child deletes.
                dtWork.Rollback();
                loginchk.set_userSession("ServerUp", "False");
                throw CapturingError.throwErrMsg(ex.Message.Trim());
            }
        }
        [WebMethod]
        public void DeleteRecno(string pUserLoginId, string tFrmName, string[] tFillArry)
        {
            // Removes a reward bill together with its goods and customer rows, found by the number
            // in tFillArry[0].
            if (loginchk.checkUserLoginTime(pUserLoginId))
            {
                loginchk.set_userSession("ServerUp", "False");
                throw CapturingError.throwErrMsg("用户登录已过期，请重新登录" + '\n' + dtWork.Errmsg.Trim());
            }
            try
            {
                switch (tFrmName.ToUpper().Trim())
                {
                    case "FRMREABILL":
                        // The three deletes run as separate statements without a transaction. If
                        // one fails, the deletes before it stay done.
                        if (!dtWork.ExecuteSQL("delete from  ReaBill where ReaNo='" + SqlText(tFillArry[0].Trim()) + "'"))
                        {
                            loginchk.set_userSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("删除据失败！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        if (!dtWork.ExecuteSQL("delete from  ReaGoods  where ReaNo='" + SqlText(tFillArry[0].Trim()) + "'"))
                        {
                            loginchk.set_userSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("删除据失败！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        if (!dtWork.ExecuteSQL("delete from  ReaCust where ReaNo='" + SqlText(tFillArry[0].Trim()) + "'"))
                        {
                            loginchk.set_userSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("删除据失败！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        break;
                    default: loginchk.set_userSession("ServerUp", "False"); throw CapturingError.throwErrMsg(tFrmName + "不存在.");
                }
                // ServerUp becomes True only after all three deletes succeed.
                loginchk.set_userSession("ServerUp", "True");
            }
            catch (Exception ex)
            {
                loginchk.set_userSession("ServerUp", "False");
                throw CapturingError.throwErrMsg(ex.Message.Trim());
            }
        }
        private void SaveErrMsg(String tMsg)
        {
            // Appends the message as one line to Err.txt in the site root, using the system
            // default encoding. With append set to true, the file is created if it does not exist.
            string serverpath = Server.MapPath("/");
            StreamWriter sw = new System.IO.StreamWriter(serverpath + "\\Err.txt", true, System.Text.Encoding.Default);
            sw.WriteLine(tMsg);
            // Close flushes the line to disk; without it, the text could stay buffered in the
            // writer.
            sw.Close();
            sw = null;
        }

    }
}
