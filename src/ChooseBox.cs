/*
 * Serves option lists for filter boxes through an ASMX web method. filterBoxPara checks the
 * caller's login, builds a DataSet for the requested box, then compresses the "tmpFilterData"
 * table and returns it. It asks getParaWithFormName first and falls back to getParaWithBoxName.
 * The box helpers each run one query on the company table through dtWork, using parameters in
 * which a trimmed "全部" means no filter, and add a "全部" row at the top. The user session value
 * "ServerUp" is set to "False" when a helper fails and to "True" just before compression.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Web.Services;
using System.Web.Services.Protocols;
using ConvertDataTableAndList;
using System.IO.Compression;
using AccessDataSource;


/// <summary>
/// priteTor的摘要说明
/// </summary>
namespace priteTor
{
    public partial class ChooseBox : System.Web.Services.WebService
    {
        /// <summary>
        /// Data access object shared by every helper in this instance. It is built once per service
        /// object from the trimmed values in CCS2012.Pubvar and uses the SqlClient connection type.
        /// Each helper calls GetDataSet(sql, tableName, ref dataSet) and treats a false result as
        /// failure, passing dtWork.Errmsg on as the error text.
        /// </summary>
        AccessDataSource.AccessDataSource_Win dtWork = new AccessDataSource.AccessDataSource_Win(CCS2012.Pubvar.cServerIp.Trim(), CCS2012.Pubvar.cDbfName.Trim(), CCS2012.Pubvar.cDbfId.Trim(), CCS2012.Pubvar.cDbfPass.Trim(), AccessDataSource.AccessDataSource_Win.conntype.SqlClient);
        /// <summary>
        /// Login helper behind the two wrappers below. It holds the per-user session values and the
        /// login-time check.
        /// </summary>
        LoginCheck.LoginInfoCheck loginchk = new LoginCheck.LoginInfoCheck();
        /// <summary>
        /// Writes a per-user session value. This class only writes the "ServerUp" key, setting it
        /// to "True" after a successful build and to "False" on failure.
        /// </summary>
        private void SetUserSession(string key, string value) { loginchk.set_userSession(key, value); }
        /// <summary>
        /// Returns loginchk's verdict for loginId. filterBoxPara treats a true result as an expired
        /// login and rejects the call.
        /// </summary>
        private bool checkUserLoginTime(string loginId) { return loginchk.checkUserLoginTime(loginId); }
        #region 按筛选控件名取参数
        /// <summary>
        /// Fallback dispatcher that maps a box name to its helper. Every helper fills a table named
        /// "tmpFilterData" inside a new DataSet and returns that DataSet. An unknown name returns
        /// null, which filterBoxPara reports as an invalid parameter.
        /// </summary>
        private DataSet getParaWithBoxName(string BoxName, string[] tPara)
        {
            DataRow dpNew = null;
            DataSet Result = new DataSet();
            // This name must match the table that filterBoxPara reads back before compressing.
            // Renaming one without the other makes filterBoxPara fail on a missing table.
            string pTempTableName = "tmpFilterData";

            // The box name is matched exactly and is case-sensitive, with no trimming. For
            // example, "Brand" would reach the default branch and return null.
            switch (BoxName)
            {
                case "allcompany":
                    Result = AllCorpCompanySelect(dpNew, pTempTableName, Result, tPara);
                    break;
                case "onecompany":
                    Result = OneCompanySelect(dpNew, pTempTableName, Result, tPara);
                    break;
                case "twocompany":
                    // tPara is ignored here. All three positions are forced to "全部", so
                    // TwoCompanySelect takes its unfiltered branch and lists every '零售商' row whose
                    // mothercompany_id is not empty.
                    Result = TwoCompanySelect(dpNew, pTempTableName, Result, new string[] { "全部", "全部", "全部" });
                    break;
                case "busiarea":
                    Result = BusiAreaSelect(dpNew, pTempTableName, Result, tPara);
                    break;
                case "busishop":
                    // tPara is ignored here as well. Three "全部" values send BusiCompanySelect to
                    // its first branch, which lists all '零售商' rows with busikind '直营'.
                    Result = BusiCompanySelect(dpNew, pTempTableName, Result, new string[] { "全部", "全部", "全部" });
                    break;
                case "brand":
                    Result = BrandSelect(dpNew, pTempTableName, Result, tPara);
                    break;
                case "sale":
                    // OneSaleSelect receives a one-element array holding an empty string, whatever
                    // the caller passed in tPara.
                    Result = OneSaleSelect(dpNew, pTempTableName, Result, new string[] { "" });
                    break;
                // Returning null here is distinct from returning an empty DataSet. filterBoxPara
                // checks for null to decide that no helper matched.
                default:
                    return null;
            }
            return Result;
        }
        #endregion

        #region 筛选控件通用函数（老版）
        /// <summary>
        /// 筛选控件通用函数（老版）
        /// </summary>
        /// <param name="pUserLoginId">用户身份标识</param>
        /// <param name="BoxName">筛选控件名</param>
        /// <param name="tFrmName">窗体名称</param>
        /// <param name="tPara">参数</param>
        /// <returns>返回Union的条件，并要求有Name,Value字段</returns>
        [WebMethod]
        public byte[] filterBoxPara(string pUserLoginId, string BoxName, string tFrmName, string[] tPara)
        {
            // The login check runs before any query. A true result sets ServerUp to "False" and
            // throws with the expiry text followed by dtWork.Errmsg, so no data is built for that
            // call.
            if (checkUserLoginTime(pUserLoginId))
            {
                SetUserSession("ServerUp", "False");
                throw CapturingError.throwErrMsg("用户登录已过期，请重新登录" + '\n' + dtWork.Errmsg.Trim());
            }

            DataSet Result;
            byte[] b_Compress;
            try
            {
                Result = null;
                // The form-specific lookup takes priority. Only when it returns null does the
                // generic box-name dispatch run, so one box name can give different lists on
                // different forms.
                Result = getParaWithFormName(BoxName, tFrmName, tPara);

                // Fallback: with no form-specific handling, the box name alone chooses the helper.
                if (Result == null)
                {
                    Result = getParaWithBoxName(BoxName, tPara);
                }

                // Both lookups returned null, meaning neither the form nor the box name was
                // recognised. The message names both as tFrmName-BoxName; for example, "FrmA" with
                // "xyz" yields "[FrmA-xyz]".
                if (Result == null)
                {
                    throw CapturingError.throwErrMsg("无效参数！[" + tFrmName + "-" + BoxName + "]");
                }
                // A DataSet with no tables is rejected with the same message as null, so callers
                // cannot tell the two cases apart.
                if (Result.Tables.Count == 0)
                {
                    throw CapturingError.throwErrMsg("无效参数！[" + tFrmName + "-" + BoxName + "]");
                }
                // Success is recorded before compression. If the conversion or compression below
                // throws, ServerUp stays "True" because the catch block does not reset it.
                SetUserSession("ServerUp", "True");
                // Reads the table by its literal name, so the DataSet must contain
                // "tmpFilterData". The table is turned into a list by
                // ConvertTableAndList.OleDataTableToList, and the result is compressed into the
                // returned bytes.
                b_Compress = ZipClass.BZipCompress(ConvertTableAndList.OleDataTableToList(Result.Tables["tmpFilterData"]));

            }
            catch (Exception e)
            {
                // Every failure inside the try block, including the invalid-parameter errors
                // thrown above, is rethrown with only its message. The original exception type and
                // stack are not carried on.
                throw CapturingError.throwErrMsg(e.Message);
            }

            return b_Compress;
        }
        #endregion

        #region 处理筛选控件的分公司名选择
        /// <summary>
        /// Lists the '代理商' rows with busikind '直营' as company_id/company_na pairs into
        /// pTempTableName of pDts, with a "全部" row first. pPara is not read.
        /// </summary>
        private DataSet BusiAreaSelect(DataRow dpNew, string pTempTableName, DataSet pDts, string[] pPara)
        {
            try
            {
                // A false return from GetDataSet means the query failed. ServerUp becomes "False",
                // and the error carries dtWork.Errmsg, which the catch below rethrows with its
                // message trimmed.
                if (!dtWork.GetDataSet("select company_id,company_na from company where compkind='代理商' and busikind='直营'", pTempTableName, ref pDts))
                {
                    SetUserSession("ServerUp", "False");
                    throw CapturingError.throwErrMsg(dtWork.Errmsg);
                }
                // Both branches leave the "全部" row at index 0: InsertAt puts it ahead of existing
                // rows, and Add on an empty table also lands at index 0. The row carries
                // company_id "" as its value.
                if (pDts.Tables[pTempTableName].Rows.Count > 0)
                {
                    dpNew = pDts.Tables[pTempTableName].NewRow();
                    dpNew["company_id"] = "";
                    dpNew["company_na"] = "全部";
                    pDts.Tables[pTempTableName].Rows.InsertAt(dpNew, 0);
                }
                else
                {
                    dpNew = pDts.Tables[pTempTableName].NewRow();
                    dpNew["company_id"] = "";
                    dpNew["company_na"] = "全部";
                    pDts.Tables[pTempTableName].Rows.Add(dpNew);
                }

            }
            catch (Exception e)
            {
                SetUserSession("ServerUp", "False");
                throw CapturingError.throwErrMsg(e.Message.Trim());
            }
            return pDts;
        }
        #endregion

        #region 处理区域名选择
        /// <summary>
        /// Lists '区域' rows whose area_id is '0000' and busikind is '直营' as company_no/company_na
        /// pairs. pPara[0] optionally narrows the list by suser_id. pPara must have at least one
        /// element, or the indexer throws and the catch turns that into an error.
        /// </summary>
        private DataSet BusiProviceSelect(DataRow dpNew, string pTempTableName, DataSet pDts, string[] pPara)
        {
            try
            {
                // Trim comes before the comparison, so " 全部 " also means no filter.
                if (pPara[0].Trim() == "全部")
                {
                    if (!dtWork.GetDataSet("select company_no,company_na from company where compkind='区域' and area_id='0000' and busikind='直营' ", pTempTableName, ref pDts))
                    {
                        SetUserSession("ServerUp", "False");
                        throw CapturingError.throwErrMsg(dtWork.Errmsg);
                    }
                }
                else
                {
                    // Single quotes in pPara[0] are doubled so the value stays inside the SQL
                    // literal. For example, a'b becomes 'a''b'.
                    if (!dtWork.GetDataSet("select company_no,company_na from company where compkind='区域' and area_id='0000' and suser_id='" + pPara[0].Trim().Replace("'", "''") + "' and busikind='直营'", pTempTableName, ref pDts))
                    {
                        SetUserSession("ServerUp", "False");
                        throw CapturingError.throwErrMsg(dtWork.Errmsg);
                    }
                }

                // For region lists the "全部" row uses company_no 0 instead of an empty string,
                // since these queries return company_no rather than company_id.
                if (pDts.Tables[pTempTableName].Rows.Count > 0)
                {
                    dpNew = pDts.Tables[pTempTableName].NewRow();
                    dpNew["company_no"] = 0;
                    dpNew["company_na"] = "全部";
                    pDts.Tables[pTempTableName].Rows.InsertAt(dpNew, 0);
                }
                else
                {
                    dpNew = pDts.Tables[pTempTableName].NewRow();
                    dpNew["company_no"] = 0;
                    dpNew["company_na"] = "全部";
                    pDts.Tables[pTempTableName].Rows.Add(dpNew);
                }

            }
            catch (Exception e)
            {
                SetUserSession("ServerUp", "False");
                throw CapturingError.throwErrMsg(e.Message.Trim());
            }
            return pDts;
        }
        #endregion

        #region 处理商圈名选择
        /// <summary>
        /// Lists '区域' rows whose area_id is not '0000' and busikind is '直营'. pPara[0] filters on
        /// suser_id and pPara[1] on company_h, each applied only when it is not "全部". pPara needs
        /// two elements.
        /// </summary>
        private DataSet BusiCitySelect(DataRow dpNew, string pTempTableName, DataSet pDts, string[] pPara)
        {
            try
            {
                string pWhereStr = "";

                // Each active filter adds its own busikind condition on top of the one already in
                // the base query. This repeats the condition without changing the result.
                if (pPara[0].Trim() != "全部")
                {
                    pWhereStr = " company.suser_id='" + pPara[0].Trim().Replace("'", "''") + "' and company.busikind='直营'";

                }
                // pPara[1] must be an integer string when it is not "全部". int.Parse throws a
                // FormatException otherwise, and the catch turns it into an error with ServerUp
                // set to "False".
                if (pPara[1].Trim() != "全部")
                {
                    if (string.IsNullOrEmpty(pWhereStr))
                    {
                        pWhereStr = " company.company_h=" + int.Parse(pPara[1].Trim()) + " and company.busikind='直营'";
                    }
                    else
                    {
                        pWhereStr = pWhereStr + " and company.company_h=" + int.Parse(pPara[1].Trim()) + " and company.busikind='直营'";
                    }
                }

                // The fragment is built without a leading "and", so one is prefixed here. Trace
                // for {"u1","12"}: " and  company.suser_id='u1' and company.busikind='直营' and
                // company.company_h=12 and company.busikind='直营'". For {"全部","全部"} nothing is
                // appended.
                if (!string.IsNullOrEmpty(pWhereStr))
                {
                    pWhereStr = " and " + pWhereStr;
                }

                // The base query ends without a trailing space, so the joined fragment relies on
                // the " and " prefix starting with a space.
                if (!dtWork.GetDataSet("select company_no,company_na from company where compkind='区域' and area_id<>'0000' and busikind='直营'" + pWhereStr, pTempTableName, ref pDts))
                {
                    SetUserSession("ServerUp", "False");
                    throw CapturingError.throwErrMsg(dtWork.Errmsg);
                }

                // The "全部" row with company_no 0 goes first, whether or not the query returned
                // rows.
                if (pDts.Tables[pTempTableName].Rows.Count > 0)
                {
                    dpNew = pDts.Tables[pTempTableName].NewRow();
                    dpNew["company_no"] = 0;
                    dpNew["company_na"] = "全部";
                    pDts.Tables[pTempTableName].Rows.InsertAt(dpNew, 0);
                }
                else
                {
                    dpNew = pDts.Tables[pTempTableName].NewRow();
                    dpNew["company_no"] = 0;
                    dpNew["company_na"] = "全部";
                    pDts.Tables[pTempTableName].Rows.Add(dpNew);
                }
            }
            catch (Exception e)
            {
                SetUserSession("ServerUp", "False");
                throw CapturingError.throwErrMsg(e.Message.Trim());
            }
            return pDts;
        }
        #endregion

        #region 处理筛选控件的零售商选择
        /// <summary>
        /// Lists '零售商' rows with busikind '直营'. The three trimmed parameters are checked against
        /// "全部" in eight branches, one for each combination, so exactly one query runs. Position 0
        /// is matched on suser_id, position 2 directly on company_h, and position 1 through '区域'
        /// rows whose company_h equals it. pPara needs three elements.
        /// </summary>
        private DataSet BusiCompanySelect(DataRow dpNew, string pTempTableName, DataSet pDts, string[] pPara)
        {
            try
            {
                // Branch order does not matter because the eight conditions are mutually
                // exclusive. With all three set to "全部", no filter beyond kind and busikind
                // applies.
                if (pPara[0].Trim() == "全部" && pPara[1].Trim() == "全部" && pPara[2].Trim() == "全部")
                {
                    if (!dtWork.GetDataSet("select company_id,company_na from company where compkind='零售商' and busikind='直营'", pTempTableName, ref pDts))
                    {
                        SetUserSession("ServerUp", "False");
                        throw CapturingError.throwErrMsg(dtWork.Errmsg);
                    }
                }
                else if (pPara[0].Trim() == "全部" && pPara[1].Trim() != "全部" && pPara[2].Trim() == "全部")
                {
                    // Only position 1 is set. Retailers are matched through a subquery on the '区域'
                    // rows with busikind '直营' whose company_h equals pPara[1]. For
                    // {"全部","5","全部"}, the filter becomes company_h in (select company_no ...
                    // company_h =5 ...).
                    if (!dtWork.GetDataSet("select company_id,company_na from company where compkind='零售商'  and busikind='直营' and company_h in (select company_no from  company where company_h =" + int.Parse(pPara[1].Trim()) + " and compkind='区域'  and busikind='直营')", pTempTableName, ref pDts))
                    {
                        SetUserSession("ServerUp", "False");
                        throw CapturingError.throwErrMsg(dtWork.Errmsg);
                    }
                }
                else if (pPara[0].Trim() == "全部" && pPara[1].Trim() != "全部" && pPara[2].Trim() != "全部")
                {
                    // Whenever position 2 is set, it alone supplies the company_h filter and
                    // position 1 is not used in the SQL. So {"全部","5","9"} and {"全部","全部","9"} run
                    // the same query with company_h=9.
                    if (!dtWork.GetDataSet("select company_id,company_na from company where compkind='零售商'   and busikind='直营' and company_h=" + int.Parse(pPara[2].Trim()) + " ", pTempTableName, ref pDts))
                    {
                        SetUserSession("ServerUp", "False");
                        throw CapturingError.throwErrMsg(dtWork.Errmsg);
                    }
                }
                else if (pPara[0].Trim() == "全部" && pPara[1].Trim() == "全部" && pPara[2].Trim() != "全部")
                {
                    if (!dtWork.GetDataSet("select company_id,company_na from company where compkind='零售商'   and busikind='直营' and company_h=" + int.Parse(pPara[2].Trim()) + " ", pTempTableName, ref pDts))
                    {
                        SetUserSession("ServerUp", "False");
                        throw CapturingError.throwErrMsg(dtWork.Errmsg);
                    }
                }
                else if (pPara[0].Trim() != "全部" && pPara[1].Trim() == "全部" && pPara[2].Trim() != "全部")
                {
                    // Positions 0 and 2 are combined. suser_id is quoted with its quotes doubled,
                    // and company_h is parsed as an integer, so a non-numeric pPara[2] raises an
                    // error.
                    if (!dtWork.GetDataSet("select company_id,company_na from company where compkind='零售商'   and busikind='直营' and suser_id='" + pPara[0].Trim().Replace("'", "''") + "'  and company_h=" + int.Parse(pPara[2].Trim()) + " ", pTempTableName, ref pDts))
                    {
                        SetUserSession("ServerUp", "False");
                        throw CapturingError.throwErrMsg(dtWork.Errmsg);
                    }
                }
                else if (pPara[0].Trim() != "全部" && pPara[1].Trim() != "全部" && pPara[2].Trim() != "全部")
                {
                    if (!dtWork.GetDataSet("select company_id,company_na from company where compkind='零售商'   and busikind='直营' and suser_id='" + pPara[0].Trim().Replace("'", "''") + "' and company_h=" + int.Parse(pPara[2].Trim()) + " ", pTempTableName, ref pDts))
                    {
                        SetUserSession("ServerUp", "False");
                        throw CapturingError.throwErrMsg(dtWork.Errmsg);
                    }
                }
                else if (pPara[0].Trim() != "全部" && pPara[1].Trim() != "全部" && pPara[2].Trim() == "全部")
                {
                    // Positions 0 and 1 are set. suser_id filters the '区域' rows inside the
                    // subquery, not the retailer rows themselves.
                    if (!dtWork.GetDataSet("select company_id,company_na from company where compkind='零售商'  and busikind='直营' and  company_h in (select company_no from company where company_h =" + int.Parse(pPara[1].Trim()) + " and compkind='区域' and  suser_id='" + pPara[0].Trim().Replace("'", "''") + "'  and busikind='直营')", pTempTableName, ref pDts))
                    {
                        SetUserSession("ServerUp", "False");
                        throw CapturingError.throwErrMsg(dtWork.Errmsg);
                    }
                }
                else if (pPara[0].Trim() != "全部" && pPara[1].Trim() == "全部" && pPara[2].Trim() == "全部")
                {
                    if (!dtWork.GetDataSet("select company_id,company_na from company where compkind='零售商'   and busikind='直营' and suser_id='" + pPara[0].Trim().Replace("'", "''") + "'", pTempTableName, ref pDts))
                    {
                        SetUserSession("ServerUp", "False");
                        throw CapturingError.throwErrMsg(dtWork.Errmsg);
                    }
                }

                // The placeholder row uses company_id "", matching the company_id column this
                // query returns.
                if (pDts.Tables[pTempTableName].Rows.Count > 0)
                {
                    dpNew = pDts.Tables[pTempTableName].NewRow();
                    dpNew["company_id"] = "";
                    dpNew["company_na"] = "全部";
                    pDts.Tables[pTempTableName].Rows.InsertAt(dpNew, 0);
                }
                else
                {
                    dpNew = pDts.Tables[pTempTableName].NewRow();
                    dpNew["company_id"] = "";
                    dpNew["company_na"] = "全部";
                    pDts.Tables[pTempTableName].Rows.Add(dpNew);
                }

            }
            catch (Exception e)
            {
                SetUserSession("ServerUp", "False");
                throw CapturingError.throwErrMsg(e.Message.Trim());
            }
            return pDts;
        }
        #endregion

        #region 处理筛选控件的一级公司名选择
        /// <summary>
        /// Lists '代理商' rows whose busikind is not '直营' as company_id/company_na pairs, with a "全部"
        /// row first. pPara is not read.
        /// </summary>
        private DataSet OneCompanySelect(DataRow dpNew, string pTempTableName, DataSet pDts, string[] pPara)
        {
            try
            {
                if (!dtWork.GetDataSet("select company_id,company_na from company where compkind='代理商' and busikind<>'直营'", pTempTableName, ref pDts))
                {
                    SetUserSession("ServerUp", "False");
                    throw CapturingError.throwErrMsg(dtWork.Errmsg);
                }
                if (pDts.Tables[pTempTableName].Rows.Count > 0)
                {
                    dpNew = pDts.Tables[pTempTableName].NewRow();
                    dpNew["company_id"] = "";
                    dpNew["company_na"] = "全部";
                    pDts.Tables[pTempTableName].Rows.InsertAt(dpNew, 0);
                }
                else
                {
                    dpNew = pDts.Tables[pTempTableName].NewRow();
                    dpNew["company_id"] = "";
                    dpNew["company_na"] = "全部";
                    pDts.Tables[pTempTableName].Rows.Add(dpNew);
                }

            }
            catch (Exception e)
            {
                SetUserSession("ServerUp", "False");
                throw CapturingError.throwErrMsg(e.Message.Trim());
            }
            return pDts;
        }
        #endregion

        #region 处理筛选控件的二级公司名选择
        /// <summary>
        /// Lists '零售商' rows with busikind '直营' and a non-empty mothercompany_id, with a "全部" row
        /// first. pPara is not read.
        /// </summary>
        private DataSet ZeroCompanySelect(DataRow dpNew, string pTempTableName, DataSet pDts, string[] pPara)
        {
            try
            {
                if (!dtWork.GetDataSet("select company_id,company_na from company where compkind='零售商' and busikind='直营' and mothercompany_id<>''", pTempTableName, ref pDts))
                {
                    SetUserSession("ServerUp", "False");
                    throw CapturingError.throwErrMsg(dtWork.Errmsg);
                }
                if (pDts.Tables[pTempTableName].Rows.Count > 0)
                {
                    dpNew = pDts.Tables[pTempTableName].NewRow();
                    dpNew["company_id"] = "";
                    dpNew["company_na"] = "全部";
                    pDts.Tables[pTempTableName].Rows.InsertAt(dpNew, 0);
                }
                else
                {
                    dpNew = pDts.Tables[pTempTableName].NewRow();
                    dpNew["company_id"] = "";
                    dpNew["company_na"] = "全部";
                    pDts.Tables[pTempTableName].Rows.Add(dpNew);
                }

            }
            catch (Exception e)
            {
                SetUserSession("ServerUp", "False");
                throw CapturingError.throwErrMsg(e.Message.Trim());
            }
            return pDts;
        }
        #endregion

        #region 处理区域名选择
        /// <summary>
        /// Same as BusiProviceSelect but without the busikind condition. It lists area_id '0000'
        /// '区域' rows, filtered by suser_id only when pPara[0] is not "全部".
        /// </summary>
        private DataSet OneProviceSelect(DataRow dpNew, string pTempTableName, DataSet pDts, string[] pPara)
        {
            try
            {
                if (pPara[0].Trim() == "全部")
                {
                    if (!dtWork.GetDataSet("select company_no,company_na from company where compkind='区域' and area_id='0000' ", pTempTableName, ref pDts))
                    {
                        SetUserSession("ServerUp", "False");
                        throw CapturingError.throwErrMsg(dtWork.Errmsg);
                    }
                }
                else
                {
                    if (!dtWork.GetDataSet("select company_no,company_na from company where compkind='区域' and area_id='0000' and suser_id='" + pPara[0].Trim().Replace("'", "''") + "' ", pTempTableName, ref pDts))
                    {
                        SetUserSession("ServerUp", "False");
                        throw CapturingError.throwErrMsg(dtWork.Errmsg);
                    }
                }

                if (pDts.Tables[pTempTableName].Rows.Count > 0)
                {
                    dpNew = pDts.Tables[pTempTableName].NewRow();
                    dpNew["company_no"] = 0;
                    dpNew["company_na"] = "全部";
                    pDts.Tables[pTempTableName].Rows.InsertAt(dpNew, 0);
                }
                else
                {
                    dpNew = pDts.Tables[pTempTableName].NewRow();
                    dpNew["company_no"] = 0;
                    dpNew["company_na"] = "全部";
                    pDts.Tables[pTempTableName].Rows.Add(dpNew);
                }

            }
            catch (Exception e)
            {
                SetUserSession("ServerUp", "False");
                throw CapturingError.throwErrMsg(e.Message.Trim());
            }
            return pDts;
        }
        #endregion

        #region 处理商圈名选择
        /// <summary>
        /// Same shape as BusiCitySelect but without the busikind conditions. pPara[0] filters
        /// suser_id and pPara[1] filters company_h as an integer, each skipped when it is "全部".
        /// </summary>
        private DataSet OneCitySelect(DataRow dpNew, string pTempTableName, DataSet pDts, string[] pPara)
        {
            try
            {
                string pWhereStr = "";

                if (pPara[0].Trim() != "全部")
                {
                    // The fragment has no leading "and". The prefix is added below only when at
                    // least one filter is active.
                    pWhereStr = " company.suser_id='" + pPara[0].Trim().Replace("'", "''") + "'";

                }
                if (pPara[1].Trim() != "全部")
                {
                    if (string.IsNullOrEmpty(pWhereStr))
                    {
                        pWhereStr = " company.company_h=" + int.Parse(pPara[1].Trim());
                    }
                    else
                    {
                        pWhereStr = pWhereStr + " and company.company_h=" + int.Parse(pPara[1].Trim());
                    }
                }

                if (!string.IsNullOrEmpty(pWhereStr))
                {
                    pWhereStr = " and " + pWhereStr;
                }

                // Trace for {"全部","7"}: the query ends with "area_id<>'0000'  and
                // company.company_h=7".
                if (!dtWork.GetDataSet("select company_no,company_na from company where compkind='区域' and area_id<>'0000' " + pWhereStr, pTempTableName, ref pDts))
                {
                    SetUserSession("ServerUp", "False");
                    throw CapturingError.throwErrMsg(dtWork.Errmsg);
                }
                if (pDts.Tables[pTempTableName].Rows.Count > 0)
                {
                    dpNew = pDts.Tables[pTempTableName].NewRow();
                    dpNew["company_no"] = 0;
                    dpNew["company_na"] = "全部";
                    pDts.Tables[pTempTableName].Rows.InsertAt(dpNew, 0);
                }
                else
                {
                    dpNew = pDts.Tables[pTempTableName].NewRow();
                    dpNew["company_no"] = 0;
                    dpNew["company_na"] = "全部";
                    pDts.Tables[pTempTableName].Rows.Add(dpNew);
                }
            }
            catch (Exception e)
            {
                SetUserSession("ServerUp", "False");
                throw CapturingError.throwErrMsg(e.Message.Trim());
            }
            return pDts;
        }
        #endregion

        #region 处理商圈名选择2
        /// <summary>
        /// Lists '区域' rows whose area_id is not '0000'. A single parameter, pPara[0], optionally
        /// filters company_h.
        /// </summary>
        private DataSet OneCitySelect2(DataRow dpNew, string pTempTableName, DataSet pDts, string[] pPara)
        {
            try
            {
                string p1Str = "";
                string pWhereStr = "select company_no,company_na from company where compkind='区域' and area_id!='0000' ";

                if (pPara[0].Trim() != "全部")
                {
                    // Unlike the other helpers, company_h is compared with a quoted, quote-doubled
                    // string here rather than a parsed integer. A non-numeric value therefore
                    // reaches the query instead of failing in int.Parse.
                    p1Str = " company.company_h='" + pPara[0].Trim().Replace("'", "''") + "'";

                }
                if (!string.IsNullOrEmpty(p1Str))
                {
                    p1Str = " and " + p1Str;
                }
                pWhereStr = pWhereStr + p1Str;
                // The complete statement is assembled in pWhereStr before this call. For {"12"} it
                // ends with "area_id!='0000'  and  company.company_h='12'".
                if (!dtWork.GetDataSet(pWhereStr, pTempTableName, ref pDts))
                {
                    SetUserSession("ServerUp", "False");
                    throw CapturingError.throwErrMsg(dtWork.Errmsg);
                }
                if (pDts.Tables[pTempTableName].Rows.Count > 0)
                {
                    dpNew = pDts.Tables[pTempTableName].NewRow();
                    dpNew["company_no"] = 0;
                    dpNew["company_na"] = "全部";
                    pDts.Tables[pTempTableName].Rows.InsertAt(dpNew, 0);
                }
                else
                {
                    dpNew = pDts.Tables[pTempTableName].NewRow();
                    dpNew["company_no"] = 0;
                    dpNew["company_na"] = "全部";
                    pDts.Tables[pTempTableName].Rows.Add(dpNew);
                }
            }
            catch (Exception e)
            {
                SetUserSession("ServerUp", "False");
                throw CapturingError.throwErrMsg(e.Message.Trim());
            }
            return pDts;
        }
        #endregion

        #region 处理区域名选择
        /// <summary>
        /// Lists every area_id '0000' '区域' row with no parameter filtering, with company_no 0 for
        /// the "全部" row.
        /// </summary>
        private DataSet OneProviceSelect1(DataRow dpNew, string pTempTableName, DataSet pDts, string[] pPara)
        {
            try
            {
                if (!dtWork.GetDataSet("select company_no,company_na from company where compkind='区域' and area_id='0000'", pTempTableName, ref pDts))
                {
                    SetUserSession("ServerUp", "False");
                    throw CapturingError.throwErrMsg(dtWork.Errmsg);
                }

                if (pDts.Tables[pTempTableName].Rows.Count > 0)
                {
                    dpNew = pDts.Tables[pTempTableName].NewRow();
                    dpNew["company_no"] = 0;
                    dpNew["company_na"] = "全部";
                    pDts.Tables[pTempTableName].Rows.InsertAt(dpNew, 0);
                }
                else
                {
                    dpNew = pDts.Tables[pTempTableName].NewRow();
                    dpNew["company_no"] = 0;
                    dpNew["company_na"] = "全部";
                    pDts.Tables[pTempTableName].Rows.Add(dpNew);
                }

            }
            catch (Exception e)
            {
                SetUserSession("ServerUp", "False");
                throw CapturingError.throwErrMsg(e.Message.Trim());
            }
            return pDts;
        }
        #endregion

        #region 处理商圈名选择1
        /// <summary>
        /// Lists every '区域' row whose area_id is not '0000', unfiltered, with a "全部" row first.
        /// </summary>
        private DataSet OneCitySelect1(DataRow dpNew, string pTempTableName, DataSet pDts, string[] pPara)
        {
            try
            {
                if (!dtWork.GetDataSet("select company_no,company_na from company where compkind='区域' and area_id<>'0000' ", pTempTableName, ref pDts))
                {
                    SetUserSession("ServerUp", "False");
                    throw CapturingError.throwErrMsg(dtWork.Errmsg);
                }
                if (pDts.Tables[pTempTableName].Rows.Count > 0)
                {
                    dpNew = pDts.Tables[pTempTableName].NewRow();
                    dpNew["company_no"] = 0;
                    dpNew["company_na"] = "全部";
                    pDts.Tables[pTempTableName].Rows.InsertAt(dpNew, 0);
                }
                else
                {
                    dpNew = pDts.Tables[pTempTableName].NewRow();
                    dpNew["company_no"] = 0;
                    dpNew["company_na"] = "全部";
                    pDts.Tables[pTempTableName].Rows.Add(dpNew);
                }
            }
            catch (Exception e)
            {
                SetUserSession("ServerUp", "False");
                throw CapturingError.throwErrMsg(e.Message.Trim());
            }
            return pDts;
        }
        #endregion

        #region 处理筛选控件的二级公司名选择
        /// <summary>
        /// Mirrors BusiCompanySelect's eight-way branching, but selects '零售商' rows with a non-empty
        /// mothercompany_id instead of busikind '直营'. The '区域' subqueries here also drop the
        /// busikind condition. Position 2, when set, alone supplies the company_h filter.
        /// </summary>
        private DataSet TwoCompanySelect(DataRow dpNew, string pTempTableName, DataSet pDts, string[] pPara)
        {
            try
            {
                // The getParaWithBoxName "twocompany" case always arrives here with three "全部"
                // values, so this branch is the one that case uses.
                if (pPara[0].Trim() == "全部" && pPara[1].Trim() == "全部" && pPara[2].Trim() == "全部")
                {
                    if (!dtWork.GetDataSet("select company_id,company_na from company where compkind='零售商' and mothercompany_id<>''", pTempTableName, ref pDts))
                    {
                        SetUserSession("ServerUp", "False");
                        throw CapturingError.throwErrMsg(dtWork.Errmsg);
                    }
                }
                else if (pPara[0].Trim() == "全部" && pPara[1].Trim() != "全部" && pPara[2].Trim() == "全部")
                {
                    // Only position 1 is set. Retailers are matched through '区域' rows whose
                    // company_h equals pPara[1], parsed as an integer.
                    if (!dtWork.GetDataSet("select company_id,company_na from company where compkind='零售商' and mothercompany_id<>'' and company_h in (select company_no from  company where company_h =" + int.Parse(pPara[1].Trim()) + " and compkind='区域')", pTempTableName, ref pDts))
                    {
                        SetUserSession("ServerUp", "False");
                        throw CapturingError.throwErrMsg(dtWork.Errmsg);
                    }
                }
                else if (pPara[0].Trim() == "全部" && pPara[1].Trim() != "全部" && pPara[2].Trim() != "全部")
                {
                    if (!dtWork.GetDataSet("select company_id,company_na from company where compkind='零售商'  and mothercompany_id<>'' and company_h=" + int.Parse(pPara[2].Trim()) + " ", pTempTableName, ref pDts))
                    {
                        SetUserSession("ServerUp", "False");
                        throw CapturingError.throwErrMsg(dtWork.Errmsg);
                    }
                }
                else if (pPara[0].Trim() == "全部" && pPara[1].Trim() == "全部" && pPara[2].Trim() != "全部")
                {
                    if (!dtWork.GetDataSet("select company_id,company_na from company where compkind='零售商'  and mothercompany_id<>'' and company_h=" + int.Parse(pPara[2].Trim()) + " ", pTempTableName, ref pDts))
                    {
                        SetUserSession("ServerUp", "False");
                        throw CapturingError.throwErrMsg(dtWork.Errmsg);
                    }
                }
                else if (pPara[0].Trim() != "全部" && pPara[1].Trim() == "全部" && pPara[2].Trim() != "全部")
                {
                    if (!dtWork.GetDataSet("select company_id,company_na from company where compkind='零售商'  and mothercompany_id<>'' and suser_id='" + pPara[0].Trim().Replace("'", "''") + "'  and company_h=" + int.Parse(pPara[2].Trim()) + " ", pTempTableName, ref pDts))
                    {
                        SetUserSession("ServerUp", "False");
                        throw CapturingError.throwErrMsg(dtWork.Errmsg);
                    }
                }
                else if (pPara[0].Trim() != "全部" && pPara[1].Trim() != "全部" && pPara[2].Trim() != "全部")
                {
                    if (!dtWork.GetDataSet("select company_id,company_na from company where compkind='零售商'  and mothercompany_id<>'' and suser_id='" + pPara[0].Trim().Replace("'", "''") + "' and company_h=" + int.Parse(pPara[2].Trim()) + " ", pTempTableName, ref pDts))
                    {
                        SetUserSession("ServerUp", "False");
                        throw CapturingError.throwErrMsg(dtWork.Errmsg);
                    }
                }
                else if (pPara[0].Trim() != "全部" && pPara[1].Trim() != "全部" && pPara[2].Trim() == "全部")
                {
                    // Positions 0 and 1 are set. suser_id restricts the '区域' rows in the subquery
                    // rather than the retailers.
                    if (!dtWork.GetDataSet("select company_id,company_na from company where compkind='零售商' and mothercompany_id<>'' and  company_h in (select company_no from company where company_h =" + int.Parse(pPara[1].Trim()) + " and compkind='区域' and  suser_id='" + pPara[0].Trim().Replace("'", "''") + "')", pTempTableName, ref pDts))
                    {
                        SetUserSession("ServerUp", "False");
                        throw CapturingError.throwErrMsg(dtWork.Errmsg);
                    }
                }
                else if (pPara[0].Trim() != "全部" && pPara[1].Trim() == "全部" && pPara[2].Trim() == "全部")
                {
                    if (!dtWork.GetDataSet("select company_id,company_na from company where compkind='零售商'  and mothercompany_id<>'' and suser_id='" + pPara[0].Trim().Replace("'", "''") + "'", pTempTableName, ref pDts))
                    {
                        SetUserSession("ServerUp", "False");
                        throw CapturingError.throwErrMsg(dtWork.Errmsg);
                    }
                }

                if (pDts.Tables[pTempTableName].Rows.Count > 0)
                {
                    dpNew = pDts.Tables[pTempTableName].NewRow();
                    dpNew["company_id"] = "";
                    dpNew["company_na"] = "全部";
                    pDts.Tables[pTempTableName].Rows.InsertAt(dpNew, 0);
                }
                else
                {
                    dpNew = pDts.Tables[pTempTableName].NewRow();
                    dpNew["company_id"] = "";
                    dpNew["company_na"] = "全部";
                    pDts.Tables[pTempTableName].Rows.Add(dpNew);
                }

            }
            catch (Exception e)
            {
                SetUserSession("ServerUp", "False");
                throw CapturingError.throwErrMsg(e.Message.Trim());
            }
            return pDts;
        }
        #endregion

        #region 处理筛选控件的二级公司名选择1
        /// <summary>
        /// A two-parameter variant for retailers with a non-empty mothercompany_id. pPara[0] sits
        /// above pPara[1]: with only pPara[0] set, the match goes through '区域' rows whose company_h
        /// equals it. Whenever pPara[0] is set, pPara[1] does not enter the SQL.
        /// </summary>
        private DataSet TwoCompanySelect1(DataRow dpNew, string pTempTableName, DataSet pDts, string[] pPara)
        {
            try
            {
                // For {"3","全部"}, this runs company_h in (select company_no from company where
                // company_h =3 and compkind='区域').
                if (pPara[0].Trim() != "全部" && pPara[1].Trim() == "全部")
                {
                    if (!dtWork.GetDataSet("select company_id,company_na from company where compkind='零售商' and mothercompany_id<>'' and company_h in (select company_no from  company where company_h =" + int.Parse(pPara[0].Trim()) + " and compkind='区域')", pTempTableName, ref pDts))
                    {
                        SetUserSession("ServerUp", "False");
                        throw CapturingError.throwErrMsg(dtWork.Errmsg);
                    }
                }
                else if (pPara[0].Trim() != "全部" && pPara[1].Trim() != "全部")
                {
                    // With both parameters set, only pPara[0] is used as a direct company_h match.
                    // For {"3","8"}, the filter is company_h=3.
                    if (!dtWork.GetDataSet("select company_id,company_na from company where compkind='零售商'  and mothercompany_id<>'' and company_h=" + int.Parse(pPara[0].Trim()) + " ", pTempTableName, ref pDts))
                    {
                        SetUserSession("ServerUp", "False");
                        throw CapturingError.throwErrMsg(dtWork.Errmsg);
                    }
                }
                else if (pPara[0].Trim() == "全部" && pPara[1].Trim() != "全部")
                {
                    // With only pPara[1] set, it is matched directly against company_h. For
                    // {"全部","8"}, the filter is company_h=8.
                    if (!dtWork.GetDataSet("select company_id,company_na from company where compkind='零售商'  and mothercompany_id<>'' and company_h=" + int.Parse(pPara[1].Trim()) + " ", pTempTableName, ref pDts))
                    {
                        SetUserSession("ServerUp", "False");
                        throw CapturingError.throwErrMsg(dtWork.Errmsg);
                    }
                }

                // The "全部" row with company_id "" is placed first, as in the other retailer
                // helpers.
                if (pDts.Tables[pTempTableName].Rows.Count > 0)
                {
                    dpNew = pDts.Tables[pTempTableName].NewRow();
                    dpNew["company_id"] = "";
                    dpNew["company_na"] = "全部";
                    pDts.Tables[pTempTableName].Rows.InsertAt(dpNew, 0);
                }
                else
                {
                    dpNew = pDts.Tables[pTempTableName].NewRow();
                    dpNew["company_id"] = "";
                    dpNew["company_na"] = "全部";
                    pDts.Tables[pTempTableName].Rows.Add(dpNew);
                }
            }
            catch (Exception e)
            {
                SetUserSession("ServerUp", "False");
                throw CapturingError.throwErrMsg(e.Message.Trim());
            }
            return pDts;
        }
        #endregion
    }
}
