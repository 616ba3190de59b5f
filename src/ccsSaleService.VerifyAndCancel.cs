/*
 * Cancels and approves stock documents, stocktakes and warehouse transfers by calling stored
 * procedures through the shared dtWork object. Each public method checks the login, then
 * upper-cases and trims the form name to choose a branch. Each branch builds an exec string whose
 * arguments are trimmed array elements passed through EscapeSqlValue. Branches set the ServerUp
 * session flag to False before throwing and to True on success, and a catch around each switch
 * rethrows any failure with only its trimmed message. PdVerifyOk also marks a transfer complete
 * around its procedure call and restores the old status on failure, while PdVerifyCancel rebuilds
 * the staging rows for an agent stocktake.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Security.Cryptography;
using AccessDataSource;
using System.Web.Services;

namespace priteTor
{
    public partial class ccsSaleService : System.Web.Services.WebService
    {
        /// <summary>
        /// Doubles every single quote so the value stays inside one quoted SQL literal; for example
        /// O'Neil becomes O''Neil. A null value throws here. Every caller trims first and then
        /// wraps the result in single quotes.
        /// </summary>
        private static string EscapeSqlValue(string value)
        {
            return value.Replace("'", "''");
        }

        #region LnoVerifyCancel 单据审核取消


        /// <summary>
        /// Cancels the approval of one head-office or agent stock document. The form name in
        /// tTableName picks the procedure and its type code. tFilterArray[0] is the document
        /// number. The cases below also read indices 2, 4 and 5, so the array needs at least six
        /// elements. Every failure sets ServerUp to False before throwing, and every success sets
        /// it to True.
        /// </summary>
        [WebMethod]
        public void LnoVerifyCancel(string pUserLoginId, string tTableName, string[] tFilterArray)
        {
            // A true result means the login is no longer valid. This check sits outside the try,
            // so its message reaches the caller without being wrapped again by the catch below.
            if (checkUserLoginTime(pUserLoginId))
            {
                SetUserSession("ServerUp", "False");
                throw CapturingError.throwErrMsg("用户登录已过期，请重新登录" + '\n' + dtWork.Errmsg.Trim());
            }
            // Declared outside the try and filled only by the cases that read
            // corptrade.fauditstatus. One call runs exactly one case, so it holds at most one
            // status read.
            string tempresult = "";
            try
            {
                // The name is matched after trimming and upper-casing, so "frmCorpInNo " selects
                // the same case as "FRMCORPINNO".
                switch (tTableName.ToUpper().Trim())
                {
                    // 总公司入库审核
                    case "FRMCORPINNO":
                        // Reads the approval status before cancelling, so a document whose
                        // approval was already withdrawn is rejected rather than passed to the
                        // procedure again.
                        if (!dtWork.ExecuteSQL("select fauditstatus from corptrade where tranlno = '" + EscapeSqlValue(tFilterArray[0].Trim()) + "'", ref tempresult))
                        {
                            // A failed status read stops the cancel before any procedure runs, so
                            // the document is left untouched.
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }

                        // Only the exact trimmed status 审核通过 may be cancelled. Any other value is
                        // reported as already cancelled by another user.
                        if (tempresult.Trim() != "审核通过")
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("该单已被其他用户取消！");
                        }

                        // 仓管员
                        if (!dtWork.ExecuteSQL("exec P_CorpRefCancel 'ZR', '"
                          + EscapeSqlValue(tFilterArray[0].Trim()) + "','"
                          + EscapeSqlValue(tFilterArray[5].Trim()) + "','"
                          + EscapeSqlValue(tFilterArray[2].Trim()) + "','"
                          + EscapeSqlValue(tFilterArray[4].Trim()) + "'"))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("总公司入库审核取消失败！" + '\n' + dtWork.Errmsg);
                        }

                        // Reaching this point means P_CorpRefCancel received element 0 followed by
                        // elements 5, 2 and 4. LnoVerifyCancel never reads elements 1 or 3, yet
                        // the array must still reach index 5.
                        SetUserSession("ServerUp", "True");

                        break;
                    // 总公司退货收货
                    case "FRMCORPOUTNO":
                        // Same status guard and argument layout as FRMCORPINNO. Only the type code
                        // passed first to P_CorpRefCancel changes.
                        if (!dtWork.ExecuteSQL("select fauditstatus from corptrade where tranlno = '" + EscapeSqlValue(tFilterArray[0].Trim()) + "'", ref tempresult))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }

                        if (tempresult.Trim() != "审核通过")
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("该单已被其他用户取消！");
                        }

                        // 仓管员
                        if (!dtWork.ExecuteSQL("exec P_CorpRefCancel '0T', '"
                          + EscapeSqlValue(tFilterArray[0].Trim()) + "','"
                          + EscapeSqlValue(tFilterArray[5].Trim()) + "','"
                          + EscapeSqlValue(tFilterArray[2].Trim()) + "','"
                          + EscapeSqlValue(tFilterArray[4].Trim()) + "'"))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("总公司入库审核取消失败！" + '\n' + dtWork.Errmsg);
                        }

                        SetUserSession("ServerUp", "True");

                        break;
                    // 总公司发货收货
                    case "FRMCORPSDNO":
                        // Status guard as above, with type code 'ZF' passed to the procedure.
                        if (!dtWork.ExecuteSQL("select fauditstatus from corptrade where tranlno = '" + EscapeSqlValue(tFilterArray[0].Trim()) + "'", ref tempresult))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }

                        if (tempresult.Trim() != "审核通过")
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("该单已被其他用户取消！");
                        }

                        // 仓管员
                        if (!dtWork.ExecuteSQL("exec P_CorpRefCancel 'ZF', '"
                          + EscapeSqlValue(tFilterArray[0].Trim()) + "','"
                          + EscapeSqlValue(tFilterArray[5].Trim()) + "','"
                          + EscapeSqlValue(tFilterArray[2].Trim()) + "','"
                          + EscapeSqlValue(tFilterArray[4].Trim()) + "'"))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("总公司发货审核取消失败！" + '\n' + dtWork.Errmsg);
                        }

                        SetUserSession("ServerUp", "True");

                        break;
                    // 总公司直发收货
                    case "FRMCORPZFNO":
                        // Sends the same 'ZF' code and the same arguments as FRMCORPSDNO, so for
                        // the same array both cases make an identical procedure call. Only their
                        // failure messages differ.
                        if (!dtWork.ExecuteSQL("select fauditstatus from corptrade where tranlno = '" + EscapeSqlValue(tFilterArray[0].Trim()) + "'", ref tempresult))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }

                        if (tempresult.Trim() != "审核通过")
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("该单已被其他用户取消！");
                        }

                        // 仓管员
                        if (!dtWork.ExecuteSQL("exec P_CorpRefCancel 'ZF', '"
                          + EscapeSqlValue(tFilterArray[0].Trim()) + "','"
                          + EscapeSqlValue(tFilterArray[5].Trim()) + "','"
                          + EscapeSqlValue(tFilterArray[2].Trim()) + "','"
                          + EscapeSqlValue(tFilterArray[4].Trim()) + "'"))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("总公司直发审核取消失败！" + '\n' + dtWork.Errmsg);
                        }

                        SetUserSession("ServerUp", "True");

                        break;
                    // 总公司代理退货出库
                    case "FRMFACBKNO":
                        // Status guard as above, with type code 'DT'.
                        if (!dtWork.ExecuteSQL("select fauditstatus from corptrade where tranlno = '" + EscapeSqlValue(tFilterArray[0].Trim()) + "'", ref tempresult))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }

                        if (tempresult.Trim() != "审核通过")
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("该单已被其他用户取消！");
                        }

                        // 仓管员
                        if (!dtWork.ExecuteSQL("exec P_CorpRefCancel 'DT', '"
                          + EscapeSqlValue(tFilterArray[0].Trim()) + "','"
                          + EscapeSqlValue(tFilterArray[5].Trim()) + "','"
                          + EscapeSqlValue(tFilterArray[2].Trim()) + "','"
                          + EscapeSqlValue(tFilterArray[4].Trim()) + "'"))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("代理退货审核取消失败！" + '\n' + dtWork.Errmsg);
                        }

                        SetUserSession("ServerUp", "True");

                        break;

                    // 总公司代理直发退货出库
                    case "FRMZFBKNO":
                        // Makes the same 'DT' call as FRMFACBKNO for the same array. Only the
                        // failure message differs.
                        if (!dtWork.ExecuteSQL("select fauditstatus from corptrade where tranlno = '" + EscapeSqlValue(tFilterArray[0].Trim()) + "'", ref tempresult))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }

                        if (tempresult.Trim() != "审核通过")
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("该单已被其他用户取消！");
                        }

                        // 仓管员
                        if (!dtWork.ExecuteSQL("exec P_CorpRefCancel 'DT', '"
                          + EscapeSqlValue(tFilterArray[0].Trim()) + "','"
                          + EscapeSqlValue(tFilterArray[5].Trim()) + "','"
                          + EscapeSqlValue(tFilterArray[2].Trim()) + "','"
                          + EscapeSqlValue(tFilterArray[4].Trim()) + "'"))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("代理直发退货审核取消失败！" + '\n' + dtWork.Errmsg);
                        }

                        SetUserSession("ServerUp", "True");

                        break;
                    // 总公司代调拨
                    case "FRMCORPDCNO":
                        // Status guard as above, with type code 'ZE' passed to P_CorpRefCancel.
                        if (!dtWork.ExecuteSQL("select fauditstatus from corptrade where tranlno = '" + EscapeSqlValue(tFilterArray[0].Trim()) + "'", ref tempresult))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }

                        if (tempresult.Trim() != "审核通过")
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("该单已被其他用户取消！");
                        }

                        // 仓管员
                        if (!dtWork.ExecuteSQL("exec P_CorpRefCancel 'ZE', '"
                          + EscapeSqlValue(tFilterArray[0].Trim()) + "','"
                          + EscapeSqlValue(tFilterArray[5].Trim()) + "','"
                          + EscapeSqlValue(tFilterArray[2].Trim()) + "','"
                          + EscapeSqlValue(tFilterArray[4].Trim()) + "'"))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("代理直发退货审核取消失败！" + '\n' + dtWork.Errmsg);
                        }

                        SetUserSession("ServerUp", "True");

                        break;
                    // 代理商入库
                    case "FRMFACINNO":
                    // Both agent forms share this branch and the type code 'DF'. Unlike the
                    // corptrade cases above, no fauditstatus is read first, so the document goes
                    // straight to P_OneCompanyFltCancel whatever its current status.
                    case "FRMFACSDNO":
                        // The fixed literal '01' is passed as the second positional argument,
                        // ahead of elements 5, 2 and 4.
                        if (!dtWork.ExecuteSQL("exec P_OneCompanyFltCancel 'DF', '"
                          + EscapeSqlValue(tFilterArray[0].Trim()) + "','"
                          + "01','"
                          + EscapeSqlValue(tFilterArray[5].Trim()) + "','"
                          + EscapeSqlValue(tFilterArray[2].Trim()) + "','"
                          + EscapeSqlValue(tFilterArray[4].Trim()) + "'"))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("代理商发货审核取消失败！" + '\n' + dtWork.Errmsg);
                        }
                        SetUserSession("ServerUp", "True");
                        break;
                    // 零售商退货
                    case "FRMRETABKNO":
                        // Same argument layout as the agent branch, with type code 'LT' and no
                        // prior status read.
                        if (!dtWork.ExecuteSQL("exec P_OneCompanyFltCancel 'LT', '"
                          + EscapeSqlValue(tFilterArray[0].Trim()) + "','"
                          + "01','"
                          + EscapeSqlValue(tFilterArray[5].Trim()) + "','"
                          + EscapeSqlValue(tFilterArray[2].Trim()) + "','"
                          + EscapeSqlValue(tFilterArray[4].Trim()) + "'"))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("零售商退货审核取消失败！" + '\n' + dtWork.Errmsg);
                        }
                        SetUserSession("ServerUp", "True");
                        break;
                    // An unknown form name is reported as given, before trimming or upper-casing.
                    default:
                        // The flag is set to False here and again by the catch below, which also
                        // wraps this message a second time with the same text.
                        SetUserSession("ServerUp", "False");
                        throw CapturingError.throwErrMsg(tTableName + "不存在.");
                }
            }
            catch (Exception er)
            {
                // Every exception is caught here, including those thrown inside the switch, and
                // rethrown with only its trimmed message. Callers therefore see the message but
                // not the original exception type.
                SetUserSession("ServerUp", "False");
                throw CapturingError.throwErrMsg(er.Message.Trim());
            }
        }
        #endregion LnoVerifyCancel 单据审核取消

        #region PdVerifyOk 盘点、调拨单据审核通过



        /// <summary>
        /// Approves a stocktake (corporate 'ZP' or agent 'DP') or completes a warehouse transfer.
        /// Stocktakes pass elements 0, 1, 5, 2, 4 in that order. Transfers pass all six elements in
        /// index order. The session flag follows the same False-on-failure, True-on-success rule as
        /// LnoVerifyCancel.
        /// </summary>
        [WebMethod]
        public void PdVerifyOk(string pUserLoginId, string tTableName, string[] tFilterArray)
        {
            // The expired-login guard sits outside the try, as in LnoVerifyCancel, so its message
            // is not rewrapped.
            if (checkUserLoginTime(pUserLoginId))
            {
                SetUserSession("ServerUp", "False");
                throw CapturingError.throwErrMsg("用户登录已过期，请重新登录" + '\n' + dtWork.Errmsg.Trim());
            }
            try
            {
                // Filled only by the FRMALLOTS branch.
                DataSet dsTemp = new DataSet();
                // Matched after upper-casing and trimming, so letter case and surrounding spaces
                // in the form name do not matter.
                switch (tTableName.ToUpper().Trim())
                {
                    // No status is read before this call, unlike FRMALLOTS. The procedure receives
                    // the type code first and then the five elements.
                    case "FRMCORPPDNO":
                        // 仓管员
                        if (!dtWork.ExecuteSQL("exec P_CorpAgePdFaudit 'ZP', '"
                          + EscapeSqlValue(tFilterArray[0].Trim()) + "','"
                          + EscapeSqlValue(tFilterArray[1].Trim()) + "','"
                          + EscapeSqlValue(tFilterArray[5].Trim()) + "','"
                          + EscapeSqlValue(tFilterArray[2].Trim()) + "','"
                          + EscapeSqlValue(tFilterArray[4].Trim()) + "'"))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("总公司盘点审核失败！" + '\n' + dtWork.Errmsg);
                        }
                        SetUserSession("ServerUp", "True");
                        break;
                    // Identical to the corporate stocktake branch apart from the 'DP' code and the
                    // failure message.
                    case "FRMAGEPDNO":
                        if (!dtWork.ExecuteSQL("exec P_CorpAgePdFaudit 'DP', '"
                          + EscapeSqlValue(tFilterArray[0].Trim()) + "','"
                          + EscapeSqlValue(tFilterArray[1].Trim()) + "','"
                          + EscapeSqlValue(tFilterArray[5].Trim()) + "','"
                          + EscapeSqlValue(tFilterArray[2].Trim()) + "','"
                          + EscapeSqlValue(tFilterArray[4].Trim()) + "'"))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("代理商盘点审核失败！" + '\n' + dtWork.Errmsg);
                        }
                        SetUserSession("ServerUp", "True");
                        break;
                    case "FRMALLOTS":
                        // The form name doubles as the DataSet table name. The result is read back
                        // through Tables[0].
                        if (!dtWork.GetDataSet("select outstock_id,instock_id,opstatus from allots where allotlno='" + EscapeSqlValue(tFilterArray[0].Trim()) + "'", tTableName, ref dsTemp))
                        {
                            // A failed read stops before any update, so the transfer status is
                            // unchanged.
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库错误！" + '\n' + dtWork.Errmsg);
                        }
                        // No row for this transfer number means the transfer does not exist.
                        if (dsTemp.Tables[0].Rows.Count == 0)
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("该单不存在！" + '\n' + dtWork.Errmsg);
                        }
                        // Only the first row's status is checked. A transfer already marked 已完成 is
                        // refused, so it cannot be approved twice.
                        if (dsTemp.Tables[0].Rows[0]["opstatus"].ToString().Trim() == "已完成")
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("该单已完成！" + '\n' + dtWork.Errmsg);
                        }
                        // Marks the transfer complete before running the approval procedure. The
                        // check above then refuses any later call for the same number; a failed
                        // approval puts the earlier status back.
                        if (!dtWork.ExecuteSQL("update allots set opstatus='已完成' where allotlno='" + EscapeSqlValue(tFilterArray[0].Trim()) + "'"))
                        {
                            SetUserSession("ServerUp", "False");
                            // If this update fails, nothing has been changed yet and the approval
                            // procedure never runs.
                            throw CapturingError.throwErrMsg("总公司仓库调拨完成确认失败！" + '\n' + dtWork.Errmsg);
                        }
                        if (!dtWork.ExecuteSQL("exec P_CorpAllotsFaudit '"
                          + EscapeSqlValue(tFilterArray[0].Trim()) + "','"
                          + EscapeSqlValue(tFilterArray[1].Trim()) + "','"
                          + EscapeSqlValue(tFilterArray[2].Trim()) + "','"
                          + EscapeSqlValue(tFilterArray[3].Trim()) + "','"
                          + EscapeSqlValue(tFilterArray[4].Trim()) + "','"
                          + EscapeSqlValue(tFilterArray[5].Trim()) + "'"))
                        {
                            SetUserSession("ServerUp", "False");
                            // Errmsg is saved before the restoring update runs, so the reported
                            // text is the procedure's own error whatever that second call does.
                            string faultMsg = dtWork.Errmsg;
                            // The previous status comes from the row read before the update, not
                            // from the table, which now holds 已完成.
                            object prevStatus = dsTemp.Tables[0].Rows[0]["opstatus"];
                            // Writes back SQL null when the old value was a database null, and
                            // otherwise the old text escaped and quoted; for example, a status A'B
                            // is written as 'A''B'. The result of this update is not checked, and
                            // the exception below is thrown either way.
                            dtWork.ExecuteSQL("update allots set opstatus=" + (prevStatus == DBNull.Value ? "null" : "'" + EscapeSqlValue(prevStatus.ToString()) + "'") + " where allotlno='" + EscapeSqlValue(tFilterArray[0].Trim()) + "'");
                            throw CapturingError.throwErrMsg("总公司仓库调拨审核失败！" + '\n' + faultMsg);
                        }
                        // On success opstatus stays 已完成, so the check above refuses any later
                        // approval of this transfer number.
                        SetUserSession("ServerUp", "True");
                        break;
                    default:
                        SetUserSession("ServerUp", "False");
                        throw CapturingError.throwErrMsg(tTableName + "不存在.");
                }

            }
            catch (Exception er)
            {
                // A message thrown by a branch is caught here and thrown again through
                // CapturingError, so the caller gets the same text wrapped a second time.
                SetUserSession("ServerUp", "False");
                throw CapturingError.throwErrMsg(er.Message.Trim());
            }
        }
        #endregion PdVerifyOk 盘点、调拨单据审核通过

        #region PdVerifyCancel 盘点、调拨单据审核取消


        /// <summary>
        /// Cancels a stocktake or transfer approval. Stocktakes pass elements 0, 1, 5, 2, 4.
        /// Transfers pass all six in index order. Only the agent stocktake case also rebuilds the
        /// staging rows in saporderdetail.
        /// </summary>
        [WebMethod]
        public void PdVerifyCancel(string pUserLoginId, string tTableName, string[] tFilterArray)
        {
            // Same expired-login guard as the other methods, outside the try.
            if (checkUserLoginTime(pUserLoginId))
            {
                SetUserSession("ServerUp", "False");
                throw CapturingError.throwErrMsg("用户登录已过期，请重新登录" + '\n' + dtWork.Errmsg.Trim());
            }
            try
            {
                // Filled only by the FRMAGEPDNO branch.
                DataSet dsTemp = new DataSet();
                switch (tTableName.ToUpper().Trim())
                {
                    // The corporate stocktake cancel only calls the procedure. It touches no
                    // staging rows.
                    case "FRMCORPPDNO":
                        // 仓管员
                        if (!dtWork.ExecuteSQL("exec P_CorpAgePdCancel 'ZP', '"
                          + EscapeSqlValue(tFilterArray[0].Trim()) + "','"
                          + EscapeSqlValue(tFilterArray[1].Trim()) + "','"
                          + EscapeSqlValue(tFilterArray[5].Trim()) + "','"
                          + EscapeSqlValue(tFilterArray[2].Trim()) + "','"
                          + EscapeSqlValue(tFilterArray[4].Trim()) + "'"))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("总公司盘点审核取消失败！" + '\n' + dtWork.Errmsg);
                        }
                        SetUserSession("ServerUp", "True");
                        break;
                    // The agent stocktake cancel runs the procedure first and only then replaces
                    // this document's staging rows. A failure after this call leaves the cancel
                    // itself in place.
                    case "FRMAGEPDNO":
                        if (!dtWork.ExecuteSQL("exec P_CorpAgePdCancel 'DP', '"
                          + EscapeSqlValue(tFilterArray[0].Trim()) + "','"
                          + EscapeSqlValue(tFilterArray[1].Trim()) + "','"
                          + EscapeSqlValue(tFilterArray[5].Trim()) + "','"
                          + EscapeSqlValue(tFilterArray[2].Trim()) + "','"
                          + EscapeSqlValue(tFilterArray[4].Trim()) + "'"))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("代理商盘点审核取消失败！" + '\n' + dtWork.Errmsg);
                        }
                        //删除盘点暂存明细数据
                        if (!dtWork.ExecuteSQL("delete from saporderdetail where orderslno='" + EscapeSqlValue(tFilterArray[0].Trim()) + "' and BillType='盘点'"))
                        {
                            // Failure here stops before new rows are added. The cancel procedure
                            // above has already run.
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("删除盘点暂存明细数据失败！" + '\n' + dtWork.Errmsg);
                        }
                        // Reads the stocktake lines only after the cancel procedure has run, so
                        // the staging table is rebuilt from pd as it stands after cancellation. If
                        // no lines come back, the loop does nothing and the document has no
                        // staging rows.
                        if (!dtWork.GetDataSet("select product_id,itemno from pd where pdlno='" + EscapeSqlValue(tFilterArray[0].Trim()) + "'", tTableName, ref dsTemp))
                        {
                            // When this read fails, the old staging rows are already deleted and
                            // no new ones have been added.
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("下载盘点新数据失败！" + '\n' + dtWork.Errmsg);
                        }
                        //下载盘点新数据
                        for (int j = 0; j <= dsTemp.Tables[0].Rows.Count - 1; j++)
                        {
                            // Inserts one staging row per stocktake line, copying only orderslno,
                            // product_id and itemno, and marking the bill type.
                            if (!dtWork.ExecuteSQL("insert into saporderdetail(orderslno,product_id,itemno,BillType) values('" + EscapeSqlValue(tFilterArray[0].Trim()) + "','" + EscapeSqlValue(dsTemp.Tables[0].Rows[j]["product_id"].ToString().Trim()) + "','" + EscapeSqlValue(dsTemp.Tables[0].Rows[j]["itemno"].ToString().Trim()) + "','盘点')"))
                            {
                                // A failed insert stops the loop. Rows inserted for earlier lines
                                // stay in saporderdetail.
                                SetUserSession("ServerUp", "False");
                                throw CapturingError.throwErrMsg("定入盘点新数据于暂存表失败！" + '\n' + dtWork.Errmsg);
                            }
                        }
                        // For example, three pd lines for this number leave exactly three 盘点
                        // staging rows, because all earlier ones were deleted first.
                        SetUserSession("ServerUp", "True");
                        break;
                    case "FRMALLOTS":
                        // Takes the same six elements in the same order as P_CorpAllotsFaudit in
                        // PdVerifyOk.
                        if (!dtWork.ExecuteSQL("exec P_CorpAlltosCancel '"
                          + EscapeSqlValue(tFilterArray[0].Trim()) + "','"
                          + EscapeSqlValue(tFilterArray[1].Trim()) + "','"
                          + EscapeSqlValue(tFilterArray[2].Trim()) + "','"
                          + EscapeSqlValue(tFilterArray[3].Trim()) + "','"
                          + EscapeSqlValue(tFilterArray[4].Trim()) + "','"
                          + EscapeSqlValue(tFilterArray[5].Trim()) + "'"))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("总公司仓库调拨审核失败！" + '\n' + dtWork.Errmsg);
                        }
                        // Unlike PdVerifyOk, this branch neither reads nor changes
                        // allots.opstatus, so a cancelled transfer keeps whatever status it had.
                        SetUserSession("ServerUp", "True");
                        break;
                    default:
                        SetUserSession("ServerUp", "False");
                        // An unknown form name is reported as given, before trimming or
                        // upper-casing.
                        throw CapturingError.throwErrMsg(tTableName + "不存在.");
                }
            }
            catch (Exception er)
            {
                SetUserSession("ServerUp", "False");
                throw CapturingError.throwErrMsg(er.Message.Trim());
            }
        }


        #endregion PdVerifyCancel 盘点、调拨单据审核取消
    }
}
