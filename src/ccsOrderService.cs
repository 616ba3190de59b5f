/*
 * Deletes or voids one business document on request of a client form, after checking that the
 * caller's login is still valid and that the document's state allows removal. DeleteRecno picks a
 * branch from the form name and reads the document's status through dtWork.GetDataSet into one
 * DataSet. Each branch then runs delete or update statements through dtWork.ExecuteSQL. Refusals
 * and database failures set the "ServerUp" session value to "False" and throw through
 * CapturingError, while success sets it to "True". Voiding a picking note also subtracts its
 * picked quantities from the source order. EscapeSqlText, getWhereStr and SaveErrMsg are helpers
 * for quoting SQL text, building filter clauses and appending to a log file.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Script.Serialization;
using System.Linq;
using System.Text;
using System.Security.Cryptography;
using System.Web.Security;
using System.Web.Services;
using System.IO;

using LoginCheck;
using priteTor;


using System.Data.SqlClient;

namespace priteTor
{
    public partial class ccsOrderService : System.Web.Services.WebService
    {

        /// <summary>
        /// Shared database helper built from the connection settings in CCS2012.Pubvar, using the
        /// SqlClient connection type; every branch queries and writes through it, and its Errmsg
        /// text is appended to most error messages.
        /// </summary>
        AccessDataSource.AccessDataSource_Win dtWork = new AccessDataSource.AccessDataSource_Win(CCS2012.Pubvar.cServerIp.Trim(), CCS2012.Pubvar.cDbfName.Trim(), CCS2012.Pubvar.cDbfId.Trim(), CCS2012.Pubvar.cDbfPass.Trim(), AccessDataSource.AccessDataSource_Win.conntype.SqlClient);
        LoginCheck.LoginInfoCheck loginchk = new LoginCheck.LoginInfoCheck();
        ZipSerial.Zip _zip = new ZipSerial.Zip();
        /// <summary>
        /// The "ServerUp" session key carries the outcome of the last call: "True" after a
        /// completed deletion, "False" on any refusal or failure.
        /// </summary>
        private void SetUserSession(string key, string value) { loginchk.set_userSession(key, value); }
        /// <summary>
        /// DeleteRecno treats a true result as an expired login and stops before touching the
        /// database.
        /// </summary>
        private bool checkUserLoginTime(string loginId) { return loginchk.checkUserLoginTime(loginId); }
        #region 删除单据

        /// <summary>
        /// 删除单据
        /// </summary>
        /// <param name="tFrmName"></param>
        /// <param name="tFilterArray"></param>
        [WebMethod]
        public void DeleteRecno(string pUserLoginId,string tFrmName, string[] tFilterArray)
        {

            //防止页面登录超时
            if (checkUserLoginTime(pUserLoginId))
            {
                // This throw sits outside the try block, so it reaches the client without passing
                // through the catch at the end.
                SetUserSession("ServerUp", "False");
                throw (CapturingError.throwErrMsg("用户登录已过期，请重新登录" + '\n' + dtWork.Errmsg.Trim()));
            }


            // Every exception raised inside, including the deliberate refusals below, is caught at
            // the bottom and rethrown from its trimmed message.
            try
            {
                // A new DataSet is made per call, so Tables[0] refers to the first table filled
                // during this call only.
                DataSet DataS = new DataSet();

                // Working values used by the picking branches; they keep these defaults when a
                // column is empty or a branch does not set them.
                bool bGift = false;
                string orderslno = "";
                int tPickQty = 0;
                int sumoksendqty = 0;

                string tdisckind = "", taccountkind = "", lnostatus = "";
                bool dPrintStatus = false;

                string opstatus = "";
                int i;

            

                // The form name is upper-cased and trimmed, so "frmOrders " matches "FRMORDERS".
                // tFilterArray[0] holds the document number for most branches and the integer
                // record id for the mail recipient branch; an empty array throws inside the try
                // and is rewrapped.
                switch (tFrmName.ToUpper().Trim())
                {
                    #region 订单
                    // Deletion is refused only when a header row exists and its opstatus is not
                    // "未进行". When no header row is found, both deletes still run and simply match
                    // nothing.
                    case "FRMPOSTER":

                        // The query result is stored under a table named after the form, and the
                        // checks below read it as Tables[0].
                        if (!dtWork.GetDataSet("select opstatus,disckind from poster where orderslno='" + EscapeSqlText(tFilterArray[0].Trim()) + "'", tFrmName, ref DataS))
                        {
                            SetUserSession("ServerUp", "False");
                            throw (CapturingError.throwErrMsg("获取状态失败！" + '\n' + dtWork.Errmsg));
                        }

                        if ((DataS.Tables[0].Rows.Count != 0) && (DataS.Tables[0].Rows[0]["opstatus"].ToString().Trim() != "未进行"))
                        {
                            SetUserSession("ServerUp", "False");
                            throw (CapturingError.throwErrMsg("只有操作状态为未进行的订单，才可删除！"));
                        }

                        // Header and detail are removed by two separate ExecuteSQL calls; if the
                        // detail delete fails, the header delete has already run.
                        if (!dtWork.ExecuteSQL("delete from poster where orderslno = '" + EscapeSqlText(tFilterArray[0].Trim()) + "'"))
                        {
                            SetUserSession("ServerUp", "False");
                            throw (CapturingError.throwErrMsg("删除表头失败！" + '\n' + dtWork.Errmsg));
                        }

                        if (!dtWork.ExecuteSQL("delete from posterdetail where orderslno = '" + EscapeSqlText(tFilterArray[0].Trim()) + "'"))
                        {
                            SetUserSession("ServerUp", "False");
                            throw (CapturingError.throwErrMsg("删除明细失败！" + '\n' + dtWork.Errmsg));
                        }
                        SetUserSession("ServerUp", "True");
                        break;

                    // Refuses orders whose fauditstatus is "审核通过". For an order whose disckind is
                    // "镜盒", it first clears iisglassbox on the order whose orderslno equals this
                    // order's solno, and then deletes header and detail.
                    case "FRMORDERS":

                        if (!dtWork.GetDataSet("select fauditstatus,disckind,solno from orders where orderslno='" + EscapeSqlText(tFilterArray[0].Trim()) + "'", tFrmName, ref DataS))
                        {
                            SetUserSession("ServerUp", "False");
                            throw (CapturingError.throwErrMsg("获取状态失败！" + '\n' + dtWork.Errmsg));
                        }
                        if (DataS.Tables[0].Rows.Count != 0)
                        {
                            if (DataS.Tables[0].Rows[0]["fauditstatus"].ToString().Trim() == "审核通过")
                            {
                                SetUserSession("ServerUp", "False");
                                throw (CapturingError.throwErrMsg("该单已审核通过，不能删除！"));
                            }

                            if (DataS.Tables[0].Rows[0]["disckind"].ToString().Trim() == "镜盒")
                            {
                                // The solno value comes from the database row and is spliced in as
                                // read, without going through EscapeSqlText.
                                if (!dtWork.ExecuteSQL("update orders set iisglassbox=0 where orderslno = '" + DataS.Tables[0].Rows[0]["solno"].ToString().Trim() + "'"))
                                {
                                    SetUserSession("ServerUp", "False");
                                    throw (CapturingError.throwErrMsg("更新来源镜架订单失败！" + '\n' + dtWork.Errmsg));
                                }
                            }
                        }

                        if (!dtWork.ExecuteSQL("delete from orders where orderslno = '" + EscapeSqlText(tFilterArray[0].Trim()) + "'"))
                        {
                            SetUserSession("ServerUp", "False");
                            throw (CapturingError.throwErrMsg("删除表头失败！" + '\n' + dtWork.Errmsg));
                        }

                        if (!dtWork.ExecuteSQL("delete from orderdetail where orderslno = '" + EscapeSqlText(tFilterArray[0].Trim()) + "'"))
                        {
                            SetUserSession("ServerUp", "False");
                            throw (CapturingError.throwErrMsg("删除明细失败！" + '\n' + dtWork.Errmsg));
                        }

                        SetUserSession("ServerUp", "True");

                        break;


                    // Same checks and statements as FRMORDERS, run against the same orders and
                    // orderdetail tables.
                    case "FRMAGEORDERS":

                        if (!dtWork.GetDataSet("select fauditstatus,disckind,solno from orders where orderslno='" + EscapeSqlText(tFilterArray[0].Trim()) + "'", tFrmName, ref DataS))
                        {
                            SetUserSession("ServerUp", "False");
                            throw (CapturingError.throwErrMsg("获取状态失败！" + '\n' + dtWork.Errmsg));
                        }

                        if (DataS.Tables[0].Rows.Count != 0)
                        {
                            if (DataS.Tables[0].Rows[0]["fauditstatus"].ToString().Trim() == "审核通过")
                            {
                                SetUserSession("ServerUp", "False");
                                throw (CapturingError.throwErrMsg("该单已审核通过，不能删除！"));
                            }

                            if (DataS.Tables[0].Rows[0]["disckind"].ToString().Trim() == "镜盒")
                            {
                                if (!dtWork.ExecuteSQL("update orders set iisglassbox=0 where orderslno = '" + DataS.Tables[0].Rows[0]["solno"].ToString().Trim() + "'"))
                                {
                                    SetUserSession("ServerUp", "False");
                                    throw (CapturingError.throwErrMsg("更新来源镜架订单失败！" + '\n' + dtWork.Errmsg));
                                }
                            }
                        }

                        if (!dtWork.ExecuteSQL("delete from orders where orderslno = '" + EscapeSqlText(tFilterArray[0].Trim()) + "'"))
                        {
                            SetUserSession("ServerUp", "False");
                            throw (CapturingError.throwErrMsg("删除表头失败！" + '\n' + dtWork.Errmsg));
                        }

                        if (!dtWork.ExecuteSQL("delete from orderdetail where orderslno = '" + EscapeSqlText(tFilterArray[0].Trim()) + "'"))
                        {
                            SetUserSession("ServerUp", "False");
                            throw (CapturingError.throwErrMsg("删除明细失败！" + '\n' + dtWork.Errmsg));
                            
                        }
                        SetUserSession("ServerUp", "True");

                        break;

                    #endregion

                    #region 配退货

                    //配货发货界面
                    case "FRMPAIGOOD":
                        // Any saporderdetail row with this number and BillType "配货发货" means the
                        // note was already posted, so deletion is refused before the header is
                        // even read.
                        if (!dtWork.GetDataSet("select orderslno from saporderdetail where orderslno='" + EscapeSqlText(tFilterArray[0].Trim()) + "' and BillType='配货发货' ", "tmpPeigdno", ref DataS))
                        {
                            SetUserSession("ServerUp", "False");
                            throw (CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim()));
                        }

                        if (DataS.Tables["tmpPeigdno"].Rows.Count != 0)
                        {
                            SetUserSession("ServerUp", "False");
                            throw (CapturingError.throwErrMsg("该单已完成过，不能删除！" + '\n' + dtWork.Errmsg.Trim()));
                        }

                        // The picking header is read from peigdno by peigoodlno; Rows[0] is read
                        // below without a row-count check, so a missing header raises an index
                        // error that the catch rewraps.
                        if (!dtWork.GetDataSet("select disckind,accountkind,lnostatus,gmethod,solno,opstatus,sumpeigoodqty,sumoksendqty,printStatus from peigdno where peigoodlno='" + EscapeSqlText(tFilterArray[0].Trim()) + "'", "tmpPeigdno", ref DataS))
                        {
                            SetUserSession("ServerUp", "False");
                            throw (CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim()));
                        }

                        // These tSQL locals are declared inside this switch section, but C# scopes
                        // them over the whole switch block, which is why FRMBACKGOOD assigns them
                        // without redeclaring.
                        string tSQLopstatus = DataS.Tables["tmpPeigdno"].Rows[0]["opstatus"].ToString().Trim();//操作状态
                        string tSQLlnostatus = DataS.Tables["tmpPeigdno"].Rows[0]["lnostatus"].ToString().Trim();//订单状态
                        string tSQLdisckind = DataS.Tables["tmpPeigdno"].Rows[0]["disckind"].ToString().Trim();//订单类型
                        string tSQLaccountkind = DataS.Tables["tmpPeigdno"].Rows[0]["accountkind"].ToString().Trim(); //核销方式

                        // bool.Parse expects the text "True" or "False", which is what a bit
                        // column gives through ToString; an empty or null gmethod throws a
                        // FormatException.
                        bGift = bool.Parse(DataS.Tables["tmpPeigdno"].Rows[0]["gmethod"].ToString().Trim());
                        orderslno = DataS.Tables["tmpPeigdno"].Rows[0]["solno"].ToString().Trim();
                        // int.Parse fails on a null sum column, because ToString of DBNull gives
                        // an empty string.
                        tPickQty = int.Parse(DataS.Tables["tmpPeigdno"].Rows[0]["sumpeigoodqty"].ToString().Trim());
                        sumoksendqty = int.Parse(DataS.Tables["tmpPeigdno"].Rows[0]["sumoksendqty"].ToString().Trim());

                        // An empty printStatus leaves dPrintStatus false, so a note that was never
                        // printed passes the print check.
                        if (!string.IsNullOrEmpty(DataS.Tables["tmpPeigdno"].Rows[0]["printStatus"].ToString().Trim()))
                        {
                            dPrintStatus = bool.Parse(DataS.Tables["tmpPeigdno"].Rows[0]["printStatus"].ToString().Trim()); //打印状态
                        }

                        // Refusals run in this order: completed, voided, printed, then already
                        // sent.
                        if (tSQLopstatus == "已完成")
                        {
                            SetUserSession("ServerUp", "False");
                            throw (CapturingError.throwErrMsg("该单已完成，不能删除！" + '\n' + dtWork.Errmsg.Trim()));
                        }

                        if (tSQLlnostatus == "作废")
                        {
                            SetUserSession("ServerUp", "False");
                            throw (CapturingError.throwErrMsg("该单作废不能删除！" + '\n' + dtWork.Errmsg.Trim()));
                        }

                        if (dPrintStatus == true)
                        {
                            SetUserSession("ServerUp", "False");
                            throw (CapturingError.throwErrMsg("该单已打印,不能删除！" + '\n' + dtWork.Errmsg.Trim()));
                        }

                        // The sent-quantity check is skipped when disckind is "镜盒" or accountkind
                        // is "寄卖销售". For example, a "镜盒" note with sumoksendqty 3 passes, while a
                        // normal note with 3 is refused.
                        if ((tSQLdisckind != "镜盒") && (tSQLaccountkind != "寄卖销售"))
                        {
                            if (sumoksendqty != 0)
                            {
                                SetUserSession("ServerUp", "False");
                                throw (CapturingError.throwErrMsg("该单已发货不能删除！" + '\n' + dtWork.Errmsg.Trim()));
                            }
                        }

                        // Picked quantities are returned to the source order only when bGift is
                        // false; otherwise only the void at the end runs.
                        if (!bGift)
                        {
                            // Reloading into the tmpPeigdno name replaces the header data, which
                            // was already copied into locals above.
                            if (!dtWork.GetDataSet("select * from peigddetail where peigoodlno='" + EscapeSqlText(tFilterArray[0].Trim()) + "'", "tmpPeigdno", ref DataS))
                            {
                                SetUserSession("ServerUp", "False");
                                throw (CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim()));
                            }

                            for (i = 0; i <= DataS.Tables["tmpPeigdno"].Rows.Count - 1; i++)
                            {
                                // For each detail row, peigdqty on the matching order line (same
                                // order number and product_id) is reduced by that row's
                                // peigoodqty. For example, 5 picked minus 2 leaves 3.
                                if (!dtWork.ExecuteSQL("update orderdetail set peigdqty=peigdqty-" + int.Parse(DataS.Tables["tmpPeigdno"].Rows[i]["peigoodqty"].ToString().Trim()) + "  where  orderslno = '" + orderslno + "' and product_id='" + DataS.Tables["tmpPeigdno"].Rows[i]["product_id"].ToString().Trim() + "'"))
                                {
                                    SetUserSession("ServerUp", "False");
                                    throw (CapturingError.throwErrMsg("更新订单明细失败！" + '\n' + dtWork.Errmsg));
                                }
                            }

                            // The header total tPickQty is removed from tpeigdqty. The next
                            // statement then recomputes opstatus from torderqty-tpeigdqty: 0 gives
                            // "已完成", a value equal to torderqty gives "未配货", anything else gives
                            // "配货中". For example, ordered 10 and picked 10, removing 4 leaves a
                            // gap of 4 and "配货中"; removing all 10 gives a gap of 10 and "未配货".
                            if (!dtWork.ExecuteSQL("update orders set tpeigdqty=tpeigdqty-" + tPickQty + " where orderslno = '" + orderslno + "'"))
                            {
                                SetUserSession("ServerUp", "False");
                                throw (CapturingError.throwErrMsg("更新订单表头失败！" + '\n' + dtWork.Errmsg));
                            }

                            //更新订单操作状态
                            if (!dtWork.ExecuteSQL("update orders set opstatus=case torderqty-tpeigdqty when 0 then '已完成' when torderqty then '未配货' else '配货中'  end   where orderslno='" + orderslno + "'"))
                            {
                                SetUserSession("ServerUp", "False");
                                throw (CapturingError.throwErrMsg("配货修改保存时，更新订单操作状态失败！" + '\n' + dtWork.Errmsg.Trim()));
                            }
                        }

                        // The picking note is not deleted: its header is marked "作废" with
                        // fauditdate set to today's short date in the server culture, and its
                        // detail rows stay in place.
                        if (!dtWork.ExecuteSQL("update peigdno set lnostatus='作废',fauditdate='" + DateTime.Now.ToShortDateString() + "'  where peigoodlno = '" + EscapeSqlText(tFilterArray[0].Trim()) + "'"))
                        {
                            SetUserSession("ServerUp", "False");
                            throw (CapturingError.throwErrMsg("删除表头失败！" + '\n' + dtWork.Errmsg));
                        }

                        SetUserSession("ServerUp", "True");

                        break;

                    //配货发货撤消界面
                    case "FRMSHIPCANCEL":
                        // Cancellation notes can be deleted only while they have no detail rows;
                        // the "top 1" query only tests whether any row exists, and then only the
                        // header is deleted.
                        if (!dtWork.GetDataSet("select top 1 * from peigddetail where peigoodlno='" + EscapeSqlText(tFilterArray[0].Trim()) + "'", "tmpPeigdDetail", ref DataS))
                        {
                            SetUserSession("ServerUp", "False");
                            throw (CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim()));
                        }

                        if (DataS.Tables[0].Rows.Count != 0)
                        {
                            SetUserSession("ServerUp", "False");
                            throw (CapturingError.throwErrMsg("该单已有发货撤消明细数据，不能删除！" + '\n' + dtWork.Errmsg.Trim()));
                        }

                        if (!dtWork.ExecuteSQL("delete from  peigdno where peigoodlno = '" + EscapeSqlText(tFilterArray[0].Trim()) + "'"))
                        {
                            SetUserSession("ServerUp", "False");
                            throw (CapturingError.throwErrMsg("删除表头失败！" + '\n' + dtWork.Errmsg));
                        }

                        SetUserSession("ServerUp", "True");
                        break;

                    //退货验收界面
                    case "FRMBACKGOOD":

                        // Unlike the picking branch, this branch checks the row count before
                        // reading Rows[0], so a missing header gives a clear "does not exist"
                        // error.
                        if (!dtWork.GetDataSet("select disckind,accountkind,lnostatus,gmethod,solno,opstatus,sumpeigoodqty,sumoksendqty from peigdno where peigoodlno='" + EscapeSqlText(tFilterArray[0].Trim()) + "'", "tmpPeigdno", ref DataS))
                        {
                            SetUserSession("ServerUp", "False");
                            throw (CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim()));
                        }

                        if (DataS.Tables["tmpPeigdno"].Rows.Count == 0)
                        {
                            SetUserSession("ServerUp", "False");
                            throw (CapturingError.throwErrMsg("该数据不存在！" + '\n' + dtWork.Errmsg.Trim()));
                        }

                        tSQLopstatus = DataS.Tables["tmpPeigdno"].Rows[0]["opstatus"].ToString().Trim();//操作状态
                        tSQLlnostatus = DataS.Tables["tmpPeigdno"].Rows[0]["lnostatus"].ToString().Trim();//订单状态
                        tSQLdisckind = DataS.Tables["tmpPeigdno"].Rows[0]["disckind"].ToString().Trim();//订单类型
                        tSQLaccountkind = DataS.Tables["tmpPeigdno"].Rows[0]["accountkind"].ToString().Trim(); //核销方式
                        bGift = bool.Parse(DataS.Tables["tmpPeigdno"].Rows[0]["gmethod"].ToString().Trim());
                        orderslno = DataS.Tables["tmpPeigdno"].Rows[0]["solno"].ToString().Trim();
                        tPickQty = int.Parse(DataS.Tables["tmpPeigdno"].Rows[0]["sumpeigoodqty"].ToString().Trim());

                        // Refusal order here: completed, already posted to saporderdetail as
                        // "退货验收", voided, then any existing detail rows.
                        if (tSQLopstatus == "已完成")
                        {
                            SetUserSession("ServerUp", "False");
                            throw (CapturingError.throwErrMsg("该单已完成，不能删除！" + '\n' + dtWork.Errmsg.Trim()));
                        }

                        // Overwriting tmpPeigdno is harmless here, because the header values were
                        // already copied into locals above.
                        if (!dtWork.GetDataSet("select orderslno from saporderdetail where orderslno='" + EscapeSqlText(tFilterArray[0].Trim()) + "' and BillType='退货验收' ", "tmpPeigdno", ref DataS))
                        {
                            SetUserSession("ServerUp", "False");
                            throw (CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim()));
                        }

                        if (DataS.Tables["tmpPeigdno"].Rows.Count != 0)
                        {
                            SetUserSession("ServerUp", "False");
                            throw (CapturingError.throwErrMsg("该单已完成过，不能删除！" + '\n' + dtWork.Errmsg.Trim()));
                        }

                        if (tSQLlnostatus == "作废")
                        {
                            SetUserSession("ServerUp", "False");
                            throw (CapturingError.throwErrMsg("该单作废不能删除！" + '\n' + dtWork.Errmsg.Trim()));
                        }

                        if (!dtWork.GetDataSet("select top 1 * from peigddetail where peigoodlno='" + EscapeSqlText(tFilterArray[0].Trim()) + "'", "tmpPeigdDetail", ref DataS))
                        {
                            SetUserSession("ServerUp", "False");
                            throw (CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim()));
                        }

                        if (DataS.Tables["tmpPeigdDetail"].Rows.Count != 0)
                        {
                            SetUserSession("ServerUp", "False");
                            throw (CapturingError.throwErrMsg("该单已有退货验收明细数据，不能删除！" + '\n' + dtWork.Errmsg.Trim()));
                        }

                        // The header is deleted first, then any peigddetail rows with the same
                        // number.
                        if (!dtWork.ExecuteSQL("delete from  peigdno where peigoodlno = '" + EscapeSqlText(tFilterArray[0].Trim()) + "'"))
                        {
                            SetUserSession("ServerUp", "False");
                            throw (CapturingError.throwErrMsg("删除表头失败！" + '\n' + dtWork.Errmsg));
                        }

                        if (!dtWork.ExecuteSQL("delete from  peigddetail where peigoodlno = '" + EscapeSqlText(tFilterArray[0].Trim()) + "'"))
                        {
                            SetUserSession("ServerUp", "False");
                            throw (CapturingError.throwErrMsg("删除表头失败！" + '\n' + dtWork.Errmsg));
                        }

                        SetUserSession("ServerUp", "True");

                        break;

                    //退货撤消界面

                    case "FRMBACKGDCANCEL":
                        // Same rule as FRMSHIPCANCEL: deletion is allowed only when the note has
                        // no detail rows, and only the header is removed.
                        if (!dtWork.GetDataSet("select top 1 * from peigddetail where peigoodlno='" + EscapeSqlText(tFilterArray[0].Trim()) + "'", "tmpPeigdDetail", ref DataS))
                        {
                            SetUserSession("ServerUp", "False");
                            throw (CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim()));
                        }

                        if (DataS.Tables[0].Rows.Count != 0)
                        {
                            SetUserSession("ServerUp", "False");
                            throw (CapturingError.throwErrMsg("该单已有退货撤消明细数据，不能删除！" + '\n' + dtWork.Errmsg.Trim()));
                        }

                        if (!dtWork.ExecuteSQL("delete from  peigdno where peigoodlno = '" + EscapeSqlText(tFilterArray[0].Trim()) + "'"))
                        {
                            SetUserSession("ServerUp", "False");
                            throw (CapturingError.throwErrMsg("删除表头失败！" + '\n' + dtWork.Errmsg));
                        }

                        SetUserSession("ServerUp", "True");
                        break;

                    #endregion

                    #region 用户邮件接收人

                    case "FRMBACKGOODMAILRECIPIENT":
                        // The record id goes through int.Parse before it is spliced into SQL, so
                        // non-numeric input raises a FormatException, which the catch rewraps.
                        if (!dtWork.GetDataSet("select top 1 * from BackGoodMailRecipient where recid=" + int.Parse(tFilterArray[0].Trim()), "tmpPeigdDetail", ref DataS))
                        {
                            SetUserSession("ServerUp", "False");
                            throw (CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim()));
                        }

                        // A missing recipient row is reported as an error rather than being
                        // treated as already deleted.
                        if (DataS.Tables[0].Rows.Count == 0)
                        {
                            SetUserSession("ServerUp", "False");

                            throw (CapturingError.throwErrMsg("该数据不存在！" + '\n' + dtWork.Errmsg.Trim()));
                        }
                        else
                        {
                            if (!dtWork.ExecuteSQL("delete from  BackGoodMailRecipient where recid=" + int.Parse(tFilterArray[0].Trim())))
                            {
                                SetUserSession("ServerUp", "False");
                                throw (CapturingError.throwErrMsg("删除用户邮箱信息失败！" + '\n' + dtWork.Errmsg));
                            }
                        }

                        SetUserSession("ServerUp", "True");
                        break;
                    #endregion


                    // Form names not listed above are rejected with the name in the message.
                    default:
                        SetUserSession("ServerUp", "False");
                        throw CapturingError.throwErrMsg(tFrmName + "不存在.");
                        break;
                }


            }
            catch (System.Exception an)
            {
                // The rethrown exception is built from the trimmed message alone, so callers see
                // the refusal text or the database message, not the original exception type.
                SetUserSession("ServerUp", "False");
                throw (CapturingError.throwErrMsg(an.Message.Trim()));//重新抛出异常
            }

        }
        #endregion

        /// <summary>
        /// 转义SQL字符串中的单引号
        /// </summary>
        /// <param name="tValue"></param>
        /// <returns></returns>
        private static string EscapeSqlText(string tValue)
        {
            // A null value is returned unchanged. Each single quote is doubled, so O'Neil becomes
            // O''Neil, which SQL Server reads back as one quote inside a '...' literal.
            return tValue == null ? tValue : tValue.Replace("'", "''");
        }

        /// <summary>
        /// 组装条件语句
        /// </summary>
        /// <param name="_condition"></param>
        /// <returns></returns>
        private string getWhereStr(CCS2012.SeekCondition _condition)
        {
            // Conditions are joined with " and ", and the result has no leading "where". An empty
            // string comes back when every value is empty or "全部".
            string tmpWhereStr = "";
            foreach (CCS2012.SeekConditionParament tmpConParament in _condition.Condlist)
            {
                //如果没有包含全部
                if (!(tmpConParament.Value.Equals("全部")) && !(string.IsNullOrEmpty(tmpConParament.Value)))
                {
                    // checkSqlText runs on each condition before its field, mark and value are
                    // spliced in.
                    tmpConParament.checkSqlText();
                    // With the mark "in" (any case), the value is wrapped in parentheses as given,
                    // without escaping; any other mark wraps the escaped value in single quotes.
                    // For example, disckind = 镜盒 followed by opstatus in 'a','b' gives "disckind =
                    // '镜盒' and opstatus in ('a','b')".
                    tmpWhereStr = tmpWhereStr
                        + (string.IsNullOrEmpty(tmpWhereStr) ? "" : " and ")
                        + tmpConParament.Fieldname + " "
                        + tmpConParament.Mark + " "
                        + (tmpConParament.Mark.ToLower().Equals("in") ? "(" : "'")
                        + (tmpConParament.Mark.ToLower().Equals("in") ? tmpConParament.Value : EscapeSqlText(tmpConParament.Value))
                        + (tmpConParament.Mark.ToLower().Equals("in") ? ")" : "'");
                }
            }
            return tmpWhereStr;
        }
        /// <summary>
        /// 保存错误日志信息
        /// 设置项目的默认路径为 ~/根目录
        /// </summary>
        /// <param name="tMsg"></param>
        private void SaveErrMsg(string tMsg)
        {
            // MapPath("/") resolves the site root, and the log goes to Err.txt in that folder.
            string filepath = Server.MapPath("/");

            // Append mode keeps earlier messages, and Encoding.Default writes in the system's ANSI
            // code page on .NET Framework.
            StreamWriter file = new StreamWriter(filepath + @"\Err.txt", true, System.Text.Encoding.Default);//true表示是追加
            file.WriteLine(tMsg);//追加的内容
            file.Close();//关闭文件
            file = null;
        }

    }
}
