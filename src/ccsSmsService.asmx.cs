/*
 * Generates the next clerk ID for the current day. The caller's login is checked first. The
 * highest existing clerk_id starting with the date prefix plus "-66" is then read, and that number
 * plus one is returned as a four-digit sequence. Every outcome writes "ServerUp" to the session:
 * "True" on success, and "False" before any error is thrown through CapturingError.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Services;
using System.Data;
using AccessDataSource;
using ConvertDataTableAndList;
using PayWeb;
using ZipSerial;
using LoginCheck;
using SendSMS;

namespace priteTor
{
    /// <summary>
    /// ccsSmsService 的摘要说明
    /// </summary>
    [WebService(Namespace = "http://tempuri.org/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    [System.ComponentModel.ToolboxItem(false)]
    public partial class ccsSmsService : System.Web.Services.WebService
    {
        /// <summary>
        /// Reads the client address from the current HTTP request, so it needs an active
        /// HttpContext.
        /// </summary>
        private string getUserIp()
        {
            return System.Web.HttpContext.Current.Request.UserHostAddress;
        }

        /// <summary>
        /// The true argument enables session state, which the loginchk session calls here rely on.
        /// </summary>
        [WebMethod(true)]
        public string BaseDownFilterMaxId(string pUserLoginId, string tTableName, string tempTablenName, string[] tFilterArray)
        {
            // A true result is treated as an expired login, so the call fails before any query
            // runs.
            if (loginchk.checkUserLoginTime(pUserLoginId) == true)
            {
                loginchk.set_userSession("ServerUp", "False");
                throw CapturingError.throwErrMsg("用户登录已过期，请重新登录" + '\n' + dtWork.Errmsg.Trim());
            }
            DataSet tDataSet;
            string tMaxid;
            int tint;
            string tMakeID;
            try
            {
                tDataSet = new DataSet();
                tMaxid = "";
                tint = 0;
                tMakeID = "";
                #region 开始处理，获取下载的最大ID
                // The table name is trimmed and upper-cased before matching, so "frmClerk " also
                // hits the first case.
                switch (tTableName.ToUpper().Trim())
                {
                    case "FRMCLERK":
                        // The prefix is the date as yyyyMMdd plus "-66", eleven characters, so IDs
                        // restart at 0001 each day.
                        tMakeID = System.DateTime.Now.ToString("yyyyMMdd") + "-66";
                        if (!dtWork.GetDataSet("select max(clerk_id) as clerk_id from clerk where clerk_id like '" + tMakeID + "%' ", tempTablenName, ref tDataSet))
                        {
                            loginchk.set_userSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        // MAX over no matching rows still yields one row holding DBNull, so
                        // Rows[0] exists even on the day's first ID.
                        if (tDataSet.Tables[tempTablenName].Rows[0]["clerk_id"] is DBNull)
                        {
                            tMaxid = tMakeID.Trim() + "0001";
                        }
                        else
                        {
                            // For a max ending in "0041", Substring(11, 4) gives "0041", which
                            // parses to 41, adds one, and formats as "0042".
                            tint = int.Parse(tDataSet.Tables[tempTablenName].Rows[0]["clerk_id"].ToString().Trim().Substring(tMakeID.Trim().Length, 4)) + 1;
                            tMaxid = tMakeID.Trim() + tint.ToString("D4");
                        }
                        loginchk.set_userSession("ServerUp", "True");
                        return tMaxid;
                    // Builds the ID from the same clerk table and prefix as FRMCLERK.
                    case "FRMAGECLERK":
                        tMakeID = System.DateTime.Now.ToString("yyyyMMdd") + "-66";
                        if (!dtWork.GetDataSet("select max(clerk_id) as clerk_id from clerk where clerk_id like '" + tMakeID.Trim() + "%' ", tempTablenName, ref tDataSet))
                        {
                            loginchk.set_userSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        if (tDataSet.Tables[tempTablenName].Rows[0]["clerk_id"] is DBNull)
                        {
                            tMaxid = tMakeID.Trim() + "0001";
                        }
                        else
                        {
                            tint = int.Parse(tDataSet.Tables[tempTablenName].Rows[0]["clerk_id"].ToString().Trim().Substring(tMakeID.Trim().Length, 4)) + 1;
                            tMaxid = tMakeID.Trim() + tint.ToString("D4");
                        }
                        loginchk.set_userSession("ServerUp", "True");
                        return tMaxid;
                }
                #endregion
                // Reached only when the name matches neither case.
                loginchk.set_userSession("ServerUp", "False");
                throw CapturingError.throwErrMsg(tTableName + "，不存在");
            }
            catch (Exception er)
            {
                // This also catches the errors thrown inside the try block and rethrows them with
                // their message trimmed.
                loginchk.set_userSession("ServerUp", "False");
                throw CapturingError.throwErrMsg(er.Message.Trim());
            }
        }

    }
}
