/*
 * Provides web service actions that delete undeliverable records, move a rescan application
 * through its complete, cancel, delete, approve and book steps, and check an import for
 * duplicates. Each public method first refuses an expired login. It then builds SQL text in which
 * every user value passes through QuoteSqlValue, and runs it through the shared dtWork object,
 * whose Errmsg holds the last database error. LnoErrSendDelete and MenApplyUpdate set the ServerUp
 * session flag to False before each throw, and MenApplyUpdate sets it to True after each
 * successful action. CheckInputData changes the flag only when the login has expired. Inside the
 * try blocks, any failure is caught and thrown again through CapturingError carrying only its
 * trimmed message.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Services;
using AccessDataSource;
using System.Data;
using LoginCheck;
using PayWeb;

namespace priteTor
{
    public partial class ccsSaleService : System.Web.Services.WebService
    {

        #region 文塑料
        /// <summary>
        /// 删除文具塑膠无法送货数据
        /// 1 申请日
        /// 2 业务员
        /// 3 简称
        /// 4 合同号
        /// </summary>
        /// <param name="pUserLoginId"></param>
        /// <param name="tFilterArray"></param>
        [WebMethod(true)]
        public void LnoErrSendDelete(string pUserLoginId, string[] tFilterArray)
        {
            // A true result is treated as an expired login. The check sits outside the try, so no
            // SQL runs and its message is not wrapped again by the catch below.
            if (checkUserLoginTime(pUserLoginId))
            {
                SetUserSession("ServerUp", "False");
                throw CapturingError.throwErrMsg("用户登录已过期，请重新登录" + '\n' + dtWork.Errmsg.Trim());
            }
            try
            {
                // Passes elements 0 to 3 to the procedure in index order, each trimmed and quoted,
                // so the array needs at least four elements. A shorter array or a null element
                // fails on indexing or Trim, and the catch turns that into a plain error message.
                if (!dtWork.ExecuteSQL("exec P_LnoErrSendDelete '" + QuoteSqlValue(tFilterArray[0].Trim()) + "', '" + QuoteSqlValue(tFilterArray[1].Trim()) + "', '" + QuoteSqlValue(tFilterArray[2].Trim()) + "', '" + QuoteSqlValue(tFilterArray[3].Trim()) + "'"))
                {
                    SetUserSession("ServerUp", "False");
                    throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                }
            }
            catch (Exception ex)
            {
                SetUserSession("ServerUp", "False");
                // Catches the database error thrown above as well as any other exception and
                // rethrows it with only its trimmed message, so callers never see the original
                // exception type.
                throw CapturingError.throwErrMsg(ex.Message.Trim());
            }

        }
        /// <summary>
        /// 文具塑膠补扫取消/完成控制机制
        /// </summary>
        /// <param name="pUserLoginId"></param>
        /// <param name="tFilterArray"></param>
        [WebMethod]
        public void MenApplyUpdate(string pUserLoginId, string[] tFilterArray)
        {
            if (checkUserLoginTime(pUserLoginId))
            {
                SetUserSession("ServerUp", "False");
                throw CapturingError.throwErrMsg("用户登录已过期，请重新登录" + '\n' + dtWork.Errmsg.Trim());
            }
            try
            {
                string  tResult = "";
                DataSet tDs = new DataSet();

                // Element 0 names the action and element 1 is the application number in every
                // branch. 完成 and 审核 also read element 3 as the user, and 记帐 reads elements 1 to 5,
                // so that action needs six elements. The action text must match exactly after
                // trimming.
                switch (tFilterArray[0].Trim())
                {
                    case "完成":
                        // Completion is allowed only once at least one scanned barcode exists for
                        // this application in menbar. top 1 is enough because only the presence of
                        // a row is tested.
                        if (!dtWork.ExecuteSQL("select top 1 barcode from menbar where applyNo='" + QuoteSqlValue(tFilterArray[1].Trim()) + "'", ref tResult))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("查找当前申请单号扫码数据失败！" + '\n' + dtWork.Errmsg);
                        }
                        if (string.IsNullOrEmpty(tResult))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("该申请单还没有扫描数据，不能作完成动作！");
                        }
                        // The finish date is written from DateTime.Now.ToShortDateString(), so its
                        // text follows the server's current culture. Element 3 is stored as the
                        // finishing user.
                        if (!dtWork.ExecuteSQL("update menapply set finishmark=1,finishdate='" + DateTime.Now.ToShortDateString() + "',finishsuser='" + QuoteSqlValue(tFilterArray[3].Trim()) + "' where applyNo='" + QuoteSqlValue(tFilterArray[1].Trim()) + "'"))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("补扫完成失败！" + '\n' + dtWork.Errmsg);
                        }
                        SetUserSession("ServerUp", "True");
                        break;
                    case "取消":
                        // Looks for this application with chekmark=1. A non-empty result means it
                        // has been booked, and a booked application's completion may not be
                        // undone.
                        if (!dtWork.ExecuteSQL("select applyno from menapply where applyNo='" + QuoteSqlValue(tFilterArray[1].Trim()) + "' and chekmark=1", ref tResult))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("查找当前申请单号扫码数据失败！" + '\n' + dtWork.Errmsg);
                        }
                        if (!string.IsNullOrEmpty(tResult))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("该申请单已记帐，不能取消！");
                        }
                        // Undoing completion puts back the unfinished values: finishmark 0, the
                        // date 1900-01-01 and an empty user.
                        if (!dtWork.ExecuteSQL("update menapply set finishmark=0,finishdate='1900-01-01',finishsuser='' where applyNo='" + QuoteSqlValue(tFilterArray[1].Trim()) + "'"))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("补扫完成取消失败！" + '\n' + dtWork.Errmsg);
                        }
                        SetUserSession("ServerUp", "True");
                        break;
                    case "删除":
                        // The header in menapply is deleted before its scan rows in menbar, and no
                        // booked-state check is made first, unlike 取消. If the second delete fails,
                        // the header is already gone when the error is thrown.
                        if (!dtWork.ExecuteSQL("delete from menapply where applyNo='" + QuoteSqlValue(tFilterArray[1].Trim()) + "'"))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("删除当前申请单号失败！" + '\n' + dtWork.Errmsg);
                        }
                        if (!dtWork.ExecuteSQL("delete from menbar where applyNo='" + QuoteSqlValue(tFilterArray[1].Trim()) + "'"))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("删除当前申请补扫明细失败！" + '\n' + dtWork.Errmsg);
                        }
                        SetUserSession("ServerUp", "True");
                        break;
                    case "审核":
                        // Approval reads nothing first and overwrites any earlier approval date
                        // and user stored for the same application number.
                        if (!dtWork.ExecuteSQL("update menapply set verifymark=1,verifydate='" + DateTime.Now.ToShortDateString() + "',verifysuser='" + QuoteSqlValue(tFilterArray[3].Trim()) + "' where applyNo='" + QuoteSqlValue(tFilterArray[1].Trim()) + "'"))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("审核失败！" + '\n' + dtWork.Errmsg);
                        }
                        SetUserSession("ServerUp", "True");
                         break;
                    case "记帐":
                        // Booking hands elements 1 to 5 to P_FactorMenBarScanChek in index order.
                        // Element 0 only selects this branch.
                        if (!dtWork.ExecuteSQL("exec P_FactorMenBarScanChek '" + QuoteSqlValue(tFilterArray[1].Trim()) + "','" + QuoteSqlValue(tFilterArray[2].Trim()) + "','" + QuoteSqlValue(tFilterArray[3].Trim()) + "','" + QuoteSqlValue(tFilterArray[4].Trim()) + "','" + QuoteSqlValue(tFilterArray[5].Trim()) + "'"))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("记帐失败！" + '\n' + dtWork.Errmsg);
                        }
                        SetUserSession("ServerUp", "True");
                        break;



                    // Any other action text, including an empty one, is refused with a generic
                    // server error.
                    default:
                        SetUserSession("ServerUp", "False");
                        throw CapturingError.throwErrMsg("服务器发生错误！");
                }

            }
            catch (Exception ex)
            {
                SetUserSession("ServerUp", "False");
                throw CapturingError.throwErrMsg(ex.Message.Trim());
            }
        }
        /// <summary>
        /// 准备导入数据前的数据检查，主要新增
        /// </summary>
        /// <param name="pUserLoginId"></param>
        /// <param name="tFormName"></param>
        /// <param name="tValue"></param>
        [WebMethod(true)]
        public void CheckInputData(string pUserLoginId, string tFormName, string[] tValue)
        {
            if (checkUserLoginTime(pUserLoginId))
            {
                SetUserSession("ServerUp", "False");
                throw CapturingError.throwErrMsg("用户登录已过期，请重新登录" + '\n' + dtWork.Errmsg.Trim());
            }
            // The form name is matched exactly, with no trimming or case change, unlike the
            // methods that upper-case the name before matching.
            switch (tFormName)
            {
                case "FrmCorpInDetail":
                    string tResult = "";
                    // Looks up the file number, PO and product ID from elements 0, 1 and 2 in both
                    // productsummertmp and productsummer. The UNION merges matches from either
                    // table, so a record in either one counts as already imported. These values
                    // are not trimmed.
                    if (!dtWork.ExecuteSQL("SELECT fileno + po AS aa FROM productsummertmp WHERE fileno = '" + QuoteSqlValue(tValue[0]) + "' AND po = '" + QuoteSqlValue(tValue[1]) + "' AND product_id='" + QuoteSqlValue(tValue[2]) + "' UNION SELECT fileno + po AS aa FROM productsummer WHERE fileno = '" + QuoteSqlValue(tValue[0]) + "' AND po = '" + QuoteSqlValue(tValue[1]) + "' AND product_id='" + QuoteSqlValue(tValue[2]) + "'", ref tResult))
                    {
                        // No try block wraps this method, so this error and the duplicate error
                        // below reach the caller directly, and ServerUp keeps its earlier value.
                        throw CapturingError.throwErrMsg(dtWork.Errmsg);
                    }
                    // Any non-empty result is a duplicate. For example, an earlier import of the
                    // same three values into either table stops this one.
                    if (tResult != "")
                    {
                        throw CapturingError.throwErrMsg("文件号:" + tValue[0] + ":" + tValue[1] + ":" + tValue[2] + "已经存在，请不要重复导入。");
                    }
                    break;

                default:
                    // An unknown form name is reported with the name appended to the message.
                    throw CapturingError.throwErrMsg("无此接口名称" + tFormName);

            }
        }

        /// <summary>
        /// SQL 字符串常量中的单引号转义
        /// </summary>
        /// <param name="tValue"></param>
        /// <returns></returns>
        private static string QuoteSqlValue(string tValue)
        {
            // Doubles each single quote so the value stays inside one quoted literal; for example,
            // it's becomes it''s. A null comes back as null, but every caller here calls Trim
            // first, so a null element fails there before reaching this method.
            return tValue == null ? null : tValue.Replace("'", "''");
        }
        #endregion

    }
}
