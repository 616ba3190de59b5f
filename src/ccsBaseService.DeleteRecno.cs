/*
 * Deletes one record, chosen by a form name, after confirming the caller's login has not expired
 * and, for most forms, that no dependent rows still refer to it. DeleteRecno upper-cases and trims
 * the form name and switches on it. Each branch runs existence queries through dtWork.ExecuteSQL
 * and then one or more DELETE statements built from the elements of tFilterArray, with string
 * values passed through EscapeSqlValue. Every outcome writes the session flag "ServerUp": "True"
 * when a branch completes and "False" before any exception is thrown. The method returns true on
 * success and otherwise throws, so callers never receive false.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Services;
using AccessDataSource;
using System.Data.OleDb;
using LoginCheck;
using ConvertDataTableAndList;
using ZipSerial;
using SoapExceptionHelper;

namespace priteTor
{
    /// <summary>
    /// ccsBaseService 的摘要说明
    /// </summary>
    public partial class ccsBaseService : System.Web.Services.WebService
    {
        #region 删除数据
        /// <summary>
        /// 删除数据
        /// </summary>
        /// <param name="tFrmName">窗体名称</param>
        /// <param name="tFilterArray">字符串数组 ， 窗体遍历的参数集合</param>
        /// <returns>执行成功返回True </returns>
        [WebMethod]
        public bool DeleteRecno(string pUserLoginId, string tFrmName, string[] tFilterArray)
        {
            // A true result from checkUserLoginTime is treated as an expired login. This check
            // sits outside the try block, so its exception reaches the caller as thrown here and
            // is not rewrapped by the catch at the end of the method.
            if (checkUserLoginTime(pUserLoginId) == true)
            {
                SetUserSession("ServerUp", "False");
                throw CapturingError.throwErrMsg("用户登录已过期，请重新登录" + '\n' + dtWork.Errmsg.Trim());
            }
            // Everything from here on is inside one try. Any failure is funnelled through the
            // catch below, which sets ServerUp to False and rethrows with the trimmed message.
            // That includes the explicit throws, a null tFrmName, a tFilterArray that is too
            // short, a null element being trimmed, and int.Parse errors.
            try
            {
                // Receives the output of each existence query. Every check in the branches passes
                // only while this is null or empty, so a non-empty value means a matching row was
                // found and the delete is refused.
                string tStrMsg = "";

                // Because the name is upper-cased and trimmed, " frmBrand " and "FRMBRAND" select
                // the same branch. The default branch reports the name exactly as the caller sent
                // it, not the normalized form.
                switch (tFrmName.ToUpper().Trim())
                {
                    // Deletes an agent (compkind '代理商') whose id is in tFilterArray[0]. Before any
                    // delete, it refuses if that id appears as onecompany_id in dpatch, owns a
                    // '零售商' company through suser_id, or appears in orders.
                    case "FRMONECOMPANY":
                        // "top 1" keeps the query to at most one row, because only whether a row
                        // exists matters here. ExecuteSQL returning false means the query itself
                        // failed, which is a different case from finding no row.
                        if (dtWork.ExecuteSQL("select top 1 onecompany_id from dpatch where onecompany_id = '" + EscapeSqlValue(tFilterArray[0].Trim()) + "'", ref tStrMsg) == false)
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("查找数据失败！" + '\n' + dtWork.Errmsg);
                        }
                        // This is where a found row blocks deletion. The check is separate from
                        // the query-failure test above, so a database error and a blocking
                        // reference produce different messages.
                        if (!string.IsNullOrEmpty(tStrMsg))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("该代理商已有发货数据，不能删除");
                        }
                        // Reaching this line means the previous check left tStrMsg null or empty.
                        // The reset gives the next query a known empty string to write into.
                        tStrMsg = "";
                        // Retailers are linked to their agent by company.suser_id. One such
                        // retailer row is enough to block the delete.
                        if (dtWork.ExecuteSQL("select top 1 company_id from company where compkind='零售商' and suser_id = '" + EscapeSqlValue(tFilterArray[0].Trim()) + "'", ref tStrMsg) == false)
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("查找数据失败！" + '\n' + dtWork.Errmsg);
                        }
                        if (!string.IsNullOrEmpty(tStrMsg))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("该代理商有零售商资料，不能删除");
                        }
                        // Any order whose company_id equals the agent id blocks deletion. This is
                        // checked before any DELETE is issued, so no rows are removed when it
                        // fails.
                        tStrMsg = "";
                        //检查订单数据
                        if (dtWork.ExecuteSQL("select top 1 company_id from orders where company_id = '" + EscapeSqlValue(tFilterArray[0].Trim()) + "'", ref tStrMsg) == false)
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("查找数据失败！" + '\n' + dtWork.Errmsg);
                        }
                        if (!string.IsNullOrEmpty(tStrMsg))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("该代理商有订单资料，不能删除");
                        }
                        tStrMsg = "";
                        if (dtWork.ExecuteSQL("select top 1 company_id from company where compkind='零售商' and suser_id = '" + EscapeSqlValue(tFilterArray[0].Trim()) + "'", ref tStrMsg) == false)
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("查找数据失败！" + '\n' + dtWork.Errmsg);
                        }
                        if (!string.IsNullOrEmpty(tStrMsg))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("该代理商有零售商资料，不能删除");
                        }
                        //删除客户资料
                        if (dtWork.ExecuteSQL("delete from company where company_id = '" + EscapeSqlValue(tFilterArray[0].Trim()) + "' and compkind='代理商'") == false)
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("删除代理商资料失败！" + '\n' + dtWork.Errmsg);
                        }
                        // Removes the '区域' rows whose suser_id is the agent id, after the agent
                        // row itself has been deleted. The two deletes are separate ExecuteSQL
                        // calls. A failure here throws after the agent delete has already returned
                        // true.
                        if (dtWork.ExecuteSQL("delete from company where suser_id = '" + EscapeSqlValue(tFilterArray[0].Trim()) + "' and compkind='区域'") == false)
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("删除代理商所负责的区域失败！" + '\n' + dtWork.Errmsg);
                        }
                        // Success is recorded only after the last statement of the branch has
                        // returned true. Every branch below follows the same pattern before its
                        // break.
                        SetUserSession("ServerUp", "True");
                        break;
                    // Deletes a retailer ('零售商') by company_id in tFilterArray[0]. It is blocked
                    // if the id is a twocompany_id in dpatch or if any company hangs under the
                    // retailer through company_h.
                    case "FRMTWOCOMPANY":
                        if (dtWork.ExecuteSQL("select top 1 twocompany_id from dpatch where twocompany_id = '" + EscapeSqlValue(tFilterArray[0].Trim()) + "'", ref tStrMsg) == false)
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("查找资料失败！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        if (!string.IsNullOrEmpty(tStrMsg))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("该零售商已有发货数据，不能删除");
                        }
                        tStrMsg = "";
                        // The subquery maps the retailer id to its company_no, and the outer query
                        // looks for companies whose company_h equals that number. For example, if
                        // the retailer 'R1' has company_no 'N9', any row with company_h 'N9'
                        // blocks the delete. If the id is not a retailer, the subquery is empty
                        // and nothing is found.
                        if (dtWork.ExecuteSQL("select top 1 company_id from company where company_h in (select company_no from company where  company_id = '" + EscapeSqlValue(tFilterArray[0].Trim()) + "'  and compkind='零售商')", ref tStrMsg) == false)
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("查找资料失败！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        if (!string.IsNullOrEmpty(tStrMsg))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("该零售商有分销店数据，不能删除");
                        }

                        // The compkind filter limits the delete to a retailer row. An id belonging
                        // to another kind of company deletes nothing, and the call still succeeds
                        // as long as ExecuteSQL returns true.
                        if (dtWork.ExecuteSQL("delete from company where company_id = '" + EscapeSqlValue(tFilterArray[0].Trim()) + "' and compkind='零售商'") == false)
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("删除失败！" + '\n' + dtWork.Errmsg);
                        }

                        SetUserSession("ServerUp", "True");
                        break;
                    // Branch shops ('分销店') are deleted directly with no dependency checks. Only
                    // rows with that compkind and the given id are affected.
                    case "FRMTWOCOMPSHOP":
                        if (dtWork.ExecuteSQL("delete from company where company_id = '" + EscapeSqlValue(tFilterArray[0].Trim()) + "' and compkind='分销店'") == false)
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("删除失败！" + '\n' + dtWork.Errmsg);
                        }
                        SetUserSession("ServerUp", "True");
                        break;
                    // Uses the same dpatch.onecompany_id and suser_id retailer checks as the agent
                    // branch, without the orders check. It deletes the '代理商' row with the id and
                    // then that id's '区域' rows in the same two-step order.
                    case "FRMBUSINESS":
                        if (dtWork.ExecuteSQL("select top 1 onecompany_id from dpatch where onecompany_id = '" + EscapeSqlValue(tFilterArray[0].Trim()) + "'", ref tStrMsg) == false)
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("查找数据失败！" + '\n' + dtWork.Errmsg);
                        }
                        if (!string.IsNullOrEmpty(tStrMsg))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("该直营区已有发货数据，不能删除");
                        }
                        tStrMsg = "";
                        if (dtWork.ExecuteSQL("select top 1 company_id from company where compkind='零售商' and suser_id = '" + EscapeSqlValue(tFilterArray[0].Trim()) + "'", ref tStrMsg) == false)
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("查找数据失败！" + '\n' + dtWork.Errmsg);
                        }
                        if (!string.IsNullOrEmpty(tStrMsg))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("该直营区有直营店资料，不能删除");
                        }
                        //删除客户资料
                        if (dtWork.ExecuteSQL("delete from company where company_id = '" + EscapeSqlValue(tFilterArray[0].Trim()) + "' and compkind='代理商'") == false)
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("删除直营区失败！" + '\n' + dtWork.Errmsg);
                        }
                        // As in the agent branch, this runs after the company row's delete has
                        // already succeeded. A failure here throws, and the message names only the
                        // area step.
                        if (dtWork.ExecuteSQL("delete from company where suser_id = '" + EscapeSqlValue(tFilterArray[0].Trim()) + "' and compkind='区域'") == false)
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("删除直营区所负责的区域失败！" + '\n' + dtWork.Errmsg);
                        }
                        SetUserSession("ServerUp", "True");
                        break;
                    // Deletes a '零售商' company with the strictest checks of the retailer branches,
                    // in this order: dpatch.twocompany_id, orders, peigdno, then child companies
                    // through company_h. The first match found stops the method with its own
                    // message.
                    case "FRMBUSISHOP":
                        if (dtWork.ExecuteSQL("select top 1 twocompany_id from dpatch where twocompany_id = '" + EscapeSqlValue(tFilterArray[0].Trim()) + "'", ref tStrMsg) == false)
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("查找资料失败！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        if (!string.IsNullOrEmpty(tStrMsg))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("该零售商已有发货数据，不能删除");
                        }
                        tStrMsg = "";
                        if (dtWork.ExecuteSQL("select top 1 company_id from orders where company_id = '" + EscapeSqlValue(tFilterArray[0].Trim()) + "'", ref tStrMsg) == false)
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("查找资料失败！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        if (!string.IsNullOrEmpty(tStrMsg))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("该零售商已有订单数据，不能删除");
                        }
                        tStrMsg = "";
                        // peigdno is checked by company_id, like orders. The non-empty result test
                        // below decides, and the query-failure test above handles errors.
                        if (dtWork.ExecuteSQL("select top 1 company_id from peigdno where company_id = '" + EscapeSqlValue(tFilterArray[0].Trim()) + "'", ref tStrMsg) == false)
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("查找资料失败！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        if (!string.IsNullOrEmpty(tStrMsg))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("该零售商已有配货数据，不能删除");
                        }
                        // This is the same company_h subquery as the FRMTWOCOMPANY branch. tStrMsg
                        // is not reset before it, but it can only be null or empty at this point,
                        // because the previous check would otherwise have thrown.
                        if (dtWork.ExecuteSQL("select top 1 company_id from company where company_h in (select company_no from company where  company_id = '" + EscapeSqlValue(tFilterArray[0].Trim()) + "'  and compkind='零售商')", ref tStrMsg) == false)
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("查找资料失败！" + '\n' + dtWork.Errmsg.Trim());
                        }

                        if (!string.IsNullOrEmpty(tStrMsg))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("该客户有门店数据，不能删除");
                        }

                        if (dtWork.ExecuteSQL("delete from company where company_id = '" + EscapeSqlValue(tFilterArray[0].Trim()) + "' and compkind='零售商'") == false)
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("删除失败！" + '\n' + dtWork.Errmsg);
                        }
                        SetUserSession("ServerUp", "True");
                        break;
                    // Same as FRMTWOCOMPSHOP: a direct delete of a '分销店' row by id, with no
                    // dependency checks.
                    case "FRMBUSIBRANCH":
                        if (dtWork.ExecuteSQL("delete from company where company_id = '" + EscapeSqlValue(tFilterArray[0].Trim()) + "' and compkind='分销店'") == false)
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("删除失败！" + '\n' + dtWork.Errmsg);
                        }
                        SetUserSession("ServerUp", "True");
                        break;
                    // Refuses to delete a brand while any product row carries its brand_id. The id
                    // goes into the query through string.Format with the escaped value inside
                    // quotes.
                    case "FRMBRAND":
                        if (dtWork.ExecuteSQL(string.Format("select top 1 brand_name from product where brand_id = '{0}' ", EscapeSqlValue(tFilterArray[0].Trim())), ref tStrMsg) == false)
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("查找资料失败！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        if (!string.IsNullOrEmpty(tStrMsg))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("商品资料已存在该数据，不能删除");
                        }

                        if (dtWork.ExecuteSQL("delete from brand where brand_id = '" + EscapeSqlValue(tFilterArray[0].Trim()) + "'") == false)
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("删除失败！" + '\n' + dtWork.Errmsg);
                        }
                        SetUserSession("ServerUp", "True");
                        break;
                    // tFilterArray[0] here is a material group name, not an id. It is matched
                    // against product.materialgroup for the check and against mategrp.mategrp_name
                    // for the delete.
                    case "FRMMATEGRP":
                        if (dtWork.ExecuteSQL(string.Format("select top 1 materialgroup from product where materialgroup = '{0}' ", EscapeSqlValue(tFilterArray[0].Trim())), ref tStrMsg) == false)
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("查找资料失败！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        if (!string.IsNullOrEmpty(tStrMsg))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("产品资料已存在该数据，不能删除");
                        }

                        if (dtWork.ExecuteSQL("delete from mategrp where mategrp_name = '" + EscapeSqlValue(tFilterArray[0].Trim()) + "'") == false)
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("删除失败！" + '\n' + dtWork.Errmsg);
                        }
                        SetUserSession("ServerUp", "True");
                        break;
                    // Two elements are needed. tFilterArray[1] holds the category name checked
                    // against product.prodkind_name, and tFilterArray[0] holds the paraId deleted
                    // from SParaDictionary where paratype is '商品类别'. An array of length 1 throws
                    // IndexOutOfRangeException, which the catch rewraps.
                    case "FRMPRODKIND":
                        if (dtWork.ExecuteSQL(string.Format("select top 1 prodkind_name from product where prodkind_name = '{0}' ", EscapeSqlValue(tFilterArray[1].Trim())), ref tStrMsg) == false)
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("查找资料失败！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        if (!string.IsNullOrEmpty(tStrMsg))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("产品资料已存在该数据，不能删除");
                        }

                        if (dtWork.ExecuteSQL("delete from SParaDictionary where paraId = '" + EscapeSqlValue(tFilterArray[0].Trim()) + "' and paratype='商品类别'") == false)
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("删除失败！" + '\n' + dtWork.Errmsg);
                        }
                        SetUserSession("ServerUp", "True");
                        break;
                    // Three elements are needed. [1] is the series name checked in
                    // product.prodseries_name, and [0] and [2] are the series id and brand name
                    // that identify the brandseries row to delete.
                    case "FRMPRODSERIES":
                        if (dtWork.ExecuteSQL(string.Format("select top 1 prodseries_name from product where prodseries_name = '{0}' ", EscapeSqlValue(tFilterArray[1].Trim())), ref tStrMsg) == false)
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("查找资料失败！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        if (!string.IsNullOrEmpty(tStrMsg))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("产品资料已存在该数据，不能删除");
                        }

                        // The brandseries row is identified by series id and brand name together.
                        // A series id shared by several brands therefore loses only the row for
                        // brand [2].
                        if (dtWork.ExecuteSQL("delete from brandseries where series_id = '" + EscapeSqlValue(tFilterArray[0].Trim()) + "' and brand_name='" + EscapeSqlValue(tFilterArray[2].Trim()) + "'") == false)
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("删除失败！" + '\n' + dtWork.Errmsg);
                        }
                        SetUserSession("ServerUp", "True");
                        break;
                    // Deletes a product by product_id in [0] only when it is absent from dpatch,
                    // orderdetail and peigddetail. The three lookups run in that order, and any
                    // hit throws before the DELETE.
                    case "FRMPRODUCT":
                        if (dtWork.ExecuteSQL(string.Format("select top 1 product_id from dpatch where product_id = '{0}'", EscapeSqlValue(tFilterArray[0].Trim())), ref tStrMsg) == false)
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("查找资料失败！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        if (!string.IsNullOrEmpty(tStrMsg))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("产品资料已有交易数据中使用，不能删除");
                        }
                        //检查订单数据
                        if (dtWork.ExecuteSQL(string.Format("select top 1 product_id from orderdetail where product_id = '{0}'", EscapeSqlValue(tFilterArray[0].Trim())), ref tStrMsg) == false)
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("查找资料失败！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        // tStrMsg is not reset between these product checks. Each one can only be
                        // reached with it still null or empty, so a stale value cannot trigger a
                        // false refusal.
                        if (!string.IsNullOrEmpty(tStrMsg))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("产品资料已在交易数据中使用，不能删除");
                        }
                        //检查配货单数据
                        if (dtWork.ExecuteSQL(string.Format("select top 1 product_id from peigddetail where product_id = '{0}'", EscapeSqlValue(tFilterArray[0].Trim())), ref tStrMsg) == false)
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("查找资料失败！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        if (!string.IsNullOrEmpty(tStrMsg))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("产品资料已在交易数据中使用，不能删除");
                        }
                        // Runs only after all three reference checks have come back empty.
                        if (dtWork.ExecuteSQL("delete from product where product_id = '" + EscapeSqlValue(tFilterArray[0].Trim()) + "'") == false)
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("删除失败！" + '\n' + dtWork.Errmsg);
                        }
                        SetUserSession("ServerUp", "True");
                        break;
                    // No dependency check applies here. This removes the tnomalset rows matching
                    // company [0], product [1] and cumkind [2], so one product's standard price
                    // for one customer kind goes.
                    case "FRMCOMPANYSTANDPRICEEDIT":
                        if (dtWork.ExecuteSQL("delete from tnomalset where onecompany_id='" + EscapeSqlValue(tFilterArray[0].Trim()) + "' and product_id = '" + EscapeSqlValue(tFilterArray[1].Trim()) + "' and  cumkind = '" + EscapeSqlValue(tFilterArray[2].Trim()) + "'") == false)
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("删除失败！" + '\n' + dtWork.Errmsg);
                        }
                        SetUserSession("ServerUp", "True");
                        break;
                    // This is the wider form of the branch above. Without a product filter it
                    // removes every tnomalset row for company [0] and cumkind [1].
                    case "FRMCOMPANYSTANDARDPRICE":
                        if (dtWork.ExecuteSQL("delete from tnomalset where onecompany_id='" + EscapeSqlValue(tFilterArray[0].Trim()) + "'  and  cumkind = '" + EscapeSqlValue(tFilterArray[1].Trim()) + "'") == false)
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("删除失败！" + '\n' + dtWork.Errmsg);
                        }
                        SetUserSession("ServerUp", "True");
                        break;
                    // The contract discount number in [0] may not be deleted once an order uses it
                    // with disckind '正价'. After that, rows are removed from three tables in turn:
                    // contractdisc, contractbrandseries and ContractDiscount.
                    case "FRMCOMPANYPACTDISC":
                        if (dtWork.ExecuteSQL("select top 1 discnumber from orders where discnumber = '" + EscapeSqlValue(tFilterArray[0].Trim()) + "' and disckind='正价'", ref tStrMsg) == false)
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("查找资料失败！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        if (!string.IsNullOrEmpty(tStrMsg))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("该合同折扣编号已使用，不能删除");
                        }

                        // Only [0] is trimmed. [1] to [3] are escaped as sent, so surrounding
                        // spaces must match the stored values exactly. A null element makes
                        // EscapeSqlValue return null, which C# concatenation turns into an empty
                        // string, giving brandname=''.
                        if (dtWork.ExecuteSQL("delete from contractdisc where contractid='" + EscapeSqlValue(tFilterArray[0].Trim()) + "' and brandname='" + EscapeSqlValue(tFilterArray[1]) + "' and effstartdate='" + EscapeSqlValue(tFilterArray[2]) + "'  and effenddate='" + EscapeSqlValue(tFilterArray[3]) + "'") == false)
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("删除表头数据失败！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        // The later deletes filter by contract id and brand only and ignore the
                        // effective dates. With two date ranges for the same contract and brand,
                        // this removes the brand-series rows of both.
                        if (dtWork.ExecuteSQL("delete from contractbrandseries where contractid='" + EscapeSqlValue(tFilterArray[0].Trim()) + "' and brand_name='" + EscapeSqlValue(tFilterArray[1]) + "' ") == false)
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("删除折扣数据失败！" + '\n' + dtWork.Errmsg.Trim());
                        }

                        if (dtWork.ExecuteSQL("delete from ContractDiscount where contract_id='" + EscapeSqlValue(tFilterArray[0].Trim()) + "'  and brand='" + EscapeSqlValue(tFilterArray[1]) + "' ") == false)
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("删除合同数据失败！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        SetUserSession("ServerUp", "True");
                        break;
                    // Blocks deletion when an order uses the number with disckind '促销'. It then
                    // deletes promodisc, promobrandseries and promoareacompany rows by promoid
                    // [0], in that order, each as its own ExecuteSQL call.
                    case "FRMCOMPANYPROMODISC":
                        if (dtWork.ExecuteSQL("select top 1 discnumber from orders where discnumber = '" + EscapeSqlValue(tFilterArray[0].Trim()) + "' and disckind='促销'", ref tStrMsg) == false)
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("查找资料失败！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        if (!string.IsNullOrEmpty(tStrMsg))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("该合促销编号已使用，不能删除");
                        }
                        if (dtWork.ExecuteSQL("delete from promodisc where promoid='" + EscapeSqlValue(tFilterArray[0].Trim()) + "' ") == false)
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("删除表头数据失败！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        if (dtWork.ExecuteSQL("delete from promobrandseries where promoid='" + EscapeSqlValue(tFilterArray[0].Trim()) + "'") == false)
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("删除品牌系列数据失败！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        if (dtWork.ExecuteSQL("delete from promoareacompany where promoid='" + EscapeSqlValue(tFilterArray[0].Trim()) + "'") == false)
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("删除区域客户数据失败！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        SetUserSession("ServerUp", "True");
                        break;
                    // The value is parsed and inserted without quotes. int.Parse yields digits
                    // with an optional minus sign, so no escaping is needed. " 42 " becomes
                    // "delete from area where area_no = 42". A non-numeric or out-of-range value
                    // raises FormatException or OverflowException, and the catch turns it into the
                    // error message.
                    case "FRMAREA":
                        if (dtWork.ExecuteSQL("delete from area where area_no = " + int.Parse(tFilterArray[0].Trim())) == false)
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("删除失败！" + '\n' + dtWork.Errmsg);
                        }
                        SetUserSession("ServerUp", "True");
                        break;
                    // Deletes every creditManage row whose consumer equals [0], with no dependency
                    // check.
                    case "FRMCREDITMANAGE":
                        if (dtWork.ExecuteSQL("delete from creditManage where consumer = '" + EscapeSqlValue(tFilterArray[0].Trim()) + "'") == false)
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("删除失败！" + '\n' + dtWork.Errmsg);
                        }
                        SetUserSession("ServerUp", "True");
                        break;
                    // A supplier is kept if suppmaterialset still references it. Unlike the other
                    // branches, a query failure here reports only dtWork.Errmsg, without a leading
                    // text.
                    case "FRMSUPPLIER":
                        if (dtWork.ExecuteSQL(string.Format("select top 1 supplier_id from suppmaterialset where supplier_id = '{0}'", EscapeSqlValue(tFilterArray[0].Trim())), ref tStrMsg) == false)
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg(dtWork.Errmsg.Trim());
                        }
                        if (!string.IsNullOrEmpty(tStrMsg))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("该供应商已有交易数据，不能删除");
                        }
                        if (dtWork.ExecuteSQL("delete from supplier where supplier_id = '" + EscapeSqlValue(tFilterArray[0].Trim()) + "'") == false)
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("删除失败！" + '\n' + dtWork.Errmsg);
                        }
                        SetUserSession("ServerUp", "True");
                        break;
                    // A warehouse referenced by dpatch.stock_id is kept. Otherwise its stock row
                    // is deleted by stock_id.
                    case "FRMSTOCK":
                        if (dtWork.ExecuteSQL(string.Format("select top 1 stock_id from dpatch where stock_id = '{0}'", EscapeSqlValue(tFilterArray[0].Trim())), ref tStrMsg)==false)
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("查找资料失败！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        if (!string.IsNullOrEmpty(tStrMsg))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("该仓库已有发货数据，不能删除");
                        }
                        if (dtWork.ExecuteSQL("delete from stock where stock_id = '" + EscapeSqlValue(tFilterArray[0].Trim()) + "'") == false)
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("删除失败！" + '\n' + dtWork.Errmsg);
                        }
                         SetUserSession("ServerUp", "True");
                        break;
                    // This branch, like the area branch, deletes one row by an integer recid
                    // parsed from [0]. The same FormatException and OverflowException handling
                    // applies.
                    case "FRMEXPRESSCOMPANY":
                        if (dtWork.ExecuteSQL("delete from expresscompany where recid = " + int.Parse(tFilterArray[0].Trim())) == false)
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("删除失败！" + '\n' + dtWork.Errmsg);
                        }
                         SetUserSession("ServerUp", "True");
                        break;
                    // The table is named as captcha..mobilarea, a database-qualified name with the
                    // schema left empty. The statement therefore targets the mobilarea table in
                    // the captcha database rather than the connection's current one.
                    case "FRMMOBILAREA":
                        if (dtWork.ExecuteSQL("delete from captcha..mobilarea where recid = " + int.Parse(tFilterArray[0].Trim())) == false)
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("删除失败！" + '\n' + dtWork.Errmsg);
                        }
                         SetUserSession("ServerUp", "True");
                        break;
                    // Integer recid delete. The pattern is shared with the storage-opening,
                    // gathering-opening and commission-set branches below.
                    case "FRMDELIPERSON":
                        if (dtWork.ExecuteSQL("delete from delivery where recid = " + int.Parse(tFilterArray[0].Trim())) == false)
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("删除失败！" + '\n' + dtWork.Errmsg);
                        }
                         SetUserSession("ServerUp", "True");
                        break;
                    case "FRMSTORAGEINSOPEN":
                        if (dtWork.ExecuteSQL("delete from AccountOpenStorage where recid = " + int.Parse(tFilterArray[0].Trim())) == false)
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("删除失败！" + '\n' + dtWork.Errmsg);
                        }
                         SetUserSession("ServerUp", "True");
                        break;
                    case "FRMGATHERINGINAOPEN":
                        if (dtWork.ExecuteSQL("delete from AccountOpenGetherRecord where recid = " + int.Parse(tFilterArray[0].Trim())) == false)
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("删除失败！" + '\n' + dtWork.Errmsg);
                        }
                         SetUserSession("ServerUp", "True");
                        break;
                    // [0] is parsed as an integer and then written inside quotes, so "7" produces
                    // recid = '7'. Only the query's success is checked before the delete. tStrMsg
                    // is not tested here, so a recid with no row still proceeds to the DELETE.
                    case "FRMCONSTRACTDELETE":
                         if (dtWork.ExecuteSQL(string.Format("select * from ContractDiscount where recid = '{0}'", int.Parse(tFilterArray[0].Trim())), ref tStrMsg) == false)
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("查找资料失败！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        // The same integer recid identifies the ContractDiscount row to remove.
                        // The test uses the negated form of the == false checks elsewhere, with
                        // the same effect.
                        if (!dtWork.ExecuteSQL(string.Format("delete from ContractDiscount where recid='{0}'", int.Parse(tFilterArray[0].Trim()))))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("删除数据失败！" + '\n' + dtWork.Errmsg.Trim());
                        }
                         SetUserSession("ServerUp", "True");
                        break;
                    // Needs five elements, [0] to [4], each trimmed and escaped. The row is
                    // identified by brand, store kind, store level, standard show number and
                    // average unit price. The last two are compared as quoted strings, so their
                    // text must match what the database compares equal.
                    case "FRMCREDITBASICALLOCIT":
                        if (dtWork.ExecuteSQL("delete from CreditBasicAllocat where CooperativeBrand = '" + EscapeSqlValue(tFilterArray[0].Trim()) + "' and StoreKind = '" + EscapeSqlValue(tFilterArray[1].Trim()) + "' and StoreLevel = '" + EscapeSqlValue(tFilterArray[2].Trim()) + "' and StandardShowNum = '" + EscapeSqlValue(tFilterArray[3].Trim()) + "' and AverUnitPrice = '" + EscapeSqlValue(tFilterArray[4].Trim()) + "'") == false)
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("删除失败！" + '\n' + dtWork.Errmsg);
                        }
                         SetUserSession("ServerUp", "True");
                        break;
                    case "FRMCOMMISSIONSET":
                        if (dtWork.ExecuteSQL("delete from commissionSet where recid = " + int.Parse(tFilterArray[0].Trim())) == false)
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("删除失败！" + '\n' + dtWork.Errmsg);
                        }
                         SetUserSession("ServerUp", "True");
                        break;
                    // An unknown form name reaches this branch, sets the flag and throws. The
                    // catch below then rewraps that exception again.
                    default:
                        SetUserSession("ServerUp", "False");
                        throw CapturingError.throwErrMsg(tFrmName + "不存在.");
                }
                // Reached only through a break after a successful branch. Every failure path
                // throws, so this method does not return false.
                return true;
            }
            catch (Exception ex)
            {
                // The flag is set to False again even when the exception already set it. This
                // keeps the session consistent for exceptions raised by the runtime, such as an
                // index or parse error, which never passed through an explicit SetUserSession
                // call. Only the trimmed message is carried into the new exception.
                SetUserSession("ServerUp", "False");
                throw CapturingError.throwErrMsg(ex.Message.Trim());
            }

        }

        /// <summary>
        /// 转义SQL字符串中的单引号
        /// </summary>
        private static string EscapeSqlValue(string tValue)
        {
            // Doubles each single quote so the value stays inside its quoted SQL literal, for
            // example "O'Neil" becomes "O''Neil". Null is returned unchanged. Other characters are
            // left as they are.
            return tValue == null ? null : tValue.Replace("'", "''");
        }
        #endregion
    }
}
