/*
 * Serves one web method that picks a report or list by a form key, runs the matching SQL query or
 * stored procedure, and returns the filled table as a compressed byte array. The caller's login is
 * checked first. The upper-cased, trimmed key then selects a switch case that reads positional
 * values from tFilterArray, builds WHERE fragments and calls dtWork.GetDataSet to fill a table
 * named tempTablenName. Each case records its outcome in the session value ServerUp: "True" just
 * before it returns and "False" just before it throws. A catch at the end sets "False" again and
 * rethrows every exception from the try block through CapturingError with its trimmed message.
 */
using System;
using System.Web;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Xml.Serialization;
using System.Data;
using AccessDataSource;
using ConvertDataTableAndList;
using ConvertDataTableAndList.SmsManager;

namespace priteTor
{
    public partial class ccsSmsService : System.Web.Services.WebService
    {
        /// <summary>
        /// 公用方法之下载
        /// </summary>
        [WebMethod(true)]
        public byte[] DownLoadFilter(string pUserLoginId, string tTableName,
            string tempTablenName, string[] tFilterArray)
        {
            // A true result from checkUserLoginTime is handled as an expired login. ServerUp is
            // set to False and an error asking the user to log in again is thrown. This check sits
            // before the try block, so its exception reaches the caller directly and is not
            // rewrapped by the catch at the end.
            if (loginchk.checkUserLoginTime(pUserLoginId))
            {
                loginchk.set_userSession("ServerUp", "False");
                //'抛出登录已过期
                throw CapturingError.throwErrMsg("用户登录已过期，请重新登录" + '\n' + dtWork.Errmsg.Trim());
            }

            try
            {
                // tDataSet is filled by dtWork.GetDataSet, which takes the SQL text, a table name
                // and the DataSet by reference, and reports success as a bool. Every case
                // afterwards reads back Tables[tempTablenName], so the name used for filling and
                // for reading must be the same.
                DataSet tDataSet = new DataSet();
                // tSql, tProperty and tFilter are scratch strings that the cases reuse. They start
                // empty, so cases that only append to them, such as FRMTIMEPOINTPRODUCT and
                // FRMTIMEPOINTSET, begin from nothing and add no stray text when no filter
                // applies.
                string tSql = "";
                string tProperty = "";
                string tFilter = "";

                // The key is upper-cased and trimmed, so a caller may send any letter case and
                // surrounding spaces, and an unknown key falls to the default branch and throws.
                // In most cases tFilterArray holds positional values in which the literal 全部 (all)
                // means no restriction at that position. Reading an index past the array's length
                // throws IndexOutOfRangeException, which the catch turns into an error message, so
                // each case needs at least as many elements as its highest index plus one.
                switch (tTableName.ToUpper().Trim())
                {
                    // Lists top-level agent companies (company_h=0, compkind 代理商) ordered by
                    // company_id, with a leading bChoice column fixed to false so the client
                    // starts with nothing selected. This is the one case that leaves the switch by
                    // break instead of returning, so its success path runs through the final
                    // return after the switch.
                    case "FRMAGENTWINCHANGEWAY"://代理商积分兑换方式
                        if (!dtWork.GetDataSet("select convert(bit,0) as bChoice,company_id,company_na,link,tel,corpaddr,brand_name,exchangeway,company_no "
                            + " from company where company_h=0 and compkind='代理商' order by company_id ",
                            tempTablenName, ref tDataSet))
                        {
                            loginchk.set_userSession("ServerUp", "False");
                            // The message joins a database-error text and dtWork.Errmsg with a
                            // newline. Because this throw is inside the try, the catch at the end
                            // receives it and throws again with the trimmed message.
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        // Leaving by break means ServerUp is set to True and the table is
                        // compressed by the two statements that follow the switch.
                        break;

                    case "FRMTRADERWINCHANGEWAY"://零享通积分兑换方式
                        // [0] is compared with 总公司 (head office). [1] is an optional user id whose
                        // compright area_no rows bound the result. [2] is an agent company_id and
                        // is read only outside the head-office branch, so a head-office call may
                        // send just two elements.
                        if (tFilterArray[0].Trim() == "总公司")
                        {
                            // Head office with no user: every company that is neither a retailer
                            // (零售商) nor a distribution store (分销店), plus the retailers whose
                            // mothercompany_id is not blank, ordered by company_no.
                            if (string.IsNullOrEmpty(tFilterArray[1].Trim()))
                            {
                                tSql = "select company_id,company_na,link,tel,corpaddr,brand_name,exchangeway,compkind,suser_id,company_no,company_h from  company "
                                    + " where (compkind<>'零售商' and compkind<>'分销店') or (compkind='零售商' and mothercompany_id<>'') order by company_no";
                            }
                            else
                            {
                                // Head office with a user: four UNION ALL blocks collect, for the
                                // user's compright areas, the companies two levels up (the
                                // company_h of the areas' company_h), the companies one level up,
                                // the area companies themselves, and the retailers with a
                                // non-blank mothercompany_id whose company_h is one of the areas.
                                // The final ORDER BY company_no sorts the whole union.
                                tSql = "select company_id,company_na,link,tel,corpaddr,brand_name,exchangeway,compkind,suser_id,company_no,company_h from  company "
                                + " where company_no in (select company_h from company  where company_no in  (select company_h from company where company_no in (select area_no from compright where suser_id='"
                                + SqlText(tFilterArray[1].Trim()) + "')))"
                                + " union all "
                                + " select company_id,company_na,link,tel,corpaddr,brand_name,exchangeway,compkind,suser_id,company_no,company_h from  company "
                                + " where company_no in (select company_h from company where company_no in (select area_no  from compright where suser_id='"
                                + SqlText(tFilterArray[1].Trim()) + "'))"
                                + " union all "
                                + " select company_id,company_na,link,tel,corpaddr,brand_name,exchangeway,compkind,suser_id,company_no,company_h from  company "
                                + " where company_no in (select area_no from compright where suser_id='"
                                + SqlText(tFilterArray[1].Trim()) + "')"
                                + " union all "
                                + " select company_id,company_na,link,tel,corpaddr,brand_name,exchangeway,compkind,suser_id,company_no,company_h from company "
                                + " where compkind='零售商' and mothercompany_id<>'' and company_h in (select area_no from compright where suser_id='"
                                + SqlText(tFilterArray[1].Trim()) + "') "
                                + " order by company_no";

                            }

                        }
                        else
                        {
                            // Agent with a user. The first block is the agent's own top-level row
                            // (company_id [2], company_h 0). The other three require suser_id [2]:
                            // parents of the user's areas with area_id 0000, regions (区域) that are
                            // the areas with area_id not 0000, and retailers under the areas. This
                            // branch has no ORDER BY, so the database chooses the row order.
                            if (!string.IsNullOrEmpty(tFilterArray[1].Trim()))
                            {
                                tSql = "select company_id,company_na,link,tel,corpaddr,brand_name,exchangeway,compkind,suser_id,company_no,company_h from  company "
                                      + "where (company_id='" + SqlText(tFilterArray[2].Trim()) + "' and company_h=0) "
                                      + "union all "
                                      + "select company_id,company_na,link,tel,corpaddr,brand_name,exchangeway,compkind,suser_id,company_no,company_h from company "
                                      + "where  company_no in (select company_h from company where company_no in (select area_no from compright where  suser_id='" + SqlText(tFilterArray[1].Trim()) + "')) "
                                      + "and (suser_id='" + SqlText(tFilterArray[2].Trim()) + "' and area_id='0000') "
                                      + "union all "
                                      + "select company_id,company_na,link,tel,corpaddr,brand_name,exchangeway,compkind,suser_id,company_no,company_h from company "
                                      + "where  company_no in (select area_no from compright where suser_id='" + SqlText(tFilterArray[1].Trim()) + "') and  (suser_id='" + SqlText(tFilterArray[2].Trim()) + "' and "
                                      + "area_id<>'0000' and compkind='区域') "
                                      + "union all "
                                      + "select company_id,company_na,link,tel,corpaddr,brand_name,exchangeway,compkind,suser_id,company_no,company_h from company "
                                      + "where  company_h in (select area_no from compright where suser_id='" + SqlText(tFilterArray[1].Trim()) + "') "
                                      + "and  (suser_id='" + SqlText(tFilterArray[2].Trim()) + "' and compkind='零售商') ";
                            }
                            else
                            {
                                // Agent without a user: the agent's top-level row, its regions and
                                // its retailers that have a mothercompany_id, in one OR condition
                                // ordered by company_no.
                                tSql = "select company_id,company_na,link,tel,corpaddr,brand_name,exchangeway,compkind,suser_id,company_no,company_h from  company "
                                + "where (company_id='" + SqlText(tFilterArray[2].Trim()) + "' and company_h=0) or (suser_id='" + SqlText(tFilterArray[2].Trim()) + "'  and  compkind='区域') "
                                + " or (suser_id='" + SqlText(tFilterArray[2].Trim()) + "' and compkind='零售商' and mothercompany_id<>'') order by company_no";
                            }
                        }

                        // All four branches above share this single query call. A failure sets
                        // ServerUp to False and throws with dtWork.Errmsg appended after a line
                        // break.
                        if (!dtWork.GetDataSet(tSql, tempTablenName, ref tDataSet))
                        {
                            loginchk.set_userSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }

                        loginchk.set_userSession("ServerUp", "True");
                        // OleDataTableToList turns the filled table into a list, and
                        // ZipClass.BZipCompress packs that list into the returned byte array.
                        // Every successful case ends with this pair of calls except FRMAGECLERK
                        // and FRMTIMEPOINTPRODUCT, which use a typed conversion instead.
                        return ZipClass.BZipCompress(ConvertTableAndList.OleDataTableToList(tDataSet.Tables[tempTablenName]));

                    case "FRMCONVER":
                        // Runs ClerkWinning with [0] as a quoted text argument and [1] parsed as
                        // an int. A non-numeric [1] makes int.Parse throw FormatException before
                        // the database is called, and the catch reports that message.
                        if (!dtWork.GetDataSet(string.Format("exec  ClerkWinning '{0}',{1}", SqlText(tFilterArray[0].Trim()), int.Parse(tFilterArray[1].Trim())),
                            tempTablenName, ref tDataSet))
                        {
                            loginchk.set_userSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        loginchk.set_userSession("ServerUp", "True");
                        return ZipClass.BZipCompress(ConvertTableAndList.OleDataTableToList(tDataSet.Tables[tempTablenName]));

                    // Per the inline note, [0], [1] and [2] carry the OA number, the mobile and
                    // the points to convert. The batch declares @r, lets ConvertWinning write its
                    // status into it as an output parameter, and then selects @r so the status
                    // comes back as the first cell of the result table.
                    case "CONVERPOINT"://{0} OANO,{1} MOBILE,{2} CONVERTPOINT
                        if (!dtWork.GetDataSet(string.Format(
                              @"declare @r int;exec  ConvertWinning '{0}','{1}',{2},@r output;select @r",
                              tFilterArray[0].Trim(), tFilterArray[1].Trim(), int.Parse(tFilterArray[2].Trim())),
                              tempTablenName, ref tDataSet))
                        {
                            loginchk.set_userSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }

                        // A status of 0 is treated as a refusal, with a message saying the
                        // unconverted points may not be smaller than the points of this
                        // conversion. Any other value counts as success, and the one-cell table is
                        // returned. If the result table had no rows, Rows[0] would throw and the
                        // catch would report it.
                        if (int.Parse(tDataSet.Tables[tempTablenName].Rows[0][0].ToString().Trim()) == 0)
                        {
                            loginchk.set_userSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("未兑换积分不能小于本次兑换分数！");
                        }

                        loginchk.set_userSession("ServerUp", "True");
                        return ZipClass.BZipCompress(ConvertTableAndList.OleDataTableToList(tDataSet.Tables[tempTablenName]));

                    // The condition built here is sent as one quoted string argument of
                    // P_SmsOkRegDetail. That is why every quote inside it is written doubled (''):
                    // SQL Server reads each pair as a single quote once it unpacks the outer
                    // literal. [0] and [1] bound smlook.lookdate inclusively on both ends, and
                    // each inserted value passes through SqlText twice.
                    case "FRMCLERKOKREGLOOK":
                        tSql = "smlook.lookdate>=''" + SqlText(SqlText(tFilterArray[0].Trim())) + "'' and smlook.lookdate<=''" + SqlText(SqlText(tFilterArray[1].Trim())) + "''";
                        // tProperty tells the procedure which company restriction was applied: 0
                        // for none, 1 for a single retailer from [3], 2 for all retailers owned by
                        // agent [2]. Example: [2]=全部 with [3]=R gives 1 and clerk.company_id=R.
                        // [2]=A with [3]=全部 gives 2. Both 全部 keeps 0 and adds nothing.
                        tProperty = "0";

                        // Whenever [3] is not 全部, the retailer wins, so this branch and the first
                        // inner branch produce the same condition. [2] matters only when [3] is
                        // 全部.
                        if ((tFilterArray[2].Trim() != "全部") && (tFilterArray[3].Trim() != "全部"))
                        {
                            tProperty = "1";
                            tSql = tSql + " and clerk.company_id=''" + SqlText(SqlText(tFilterArray[3].Trim())) + "'' ";
                        }
                        else
                        {
                            if ((tFilterArray[2].Trim() == "全部") && (tFilterArray[3].Trim() != "全部"))
                            {
                                tProperty = "1";
                                tSql = tSql + " and clerk.company_id=''" + SqlText(SqlText(tFilterArray[3].Trim())) + "''";
                            }
                            else if ((tFilterArray[2].Trim() != "全部") && (tFilterArray[3].Trim() == "全部"))
                            {
                                // With tProperty 2, clerks must belong to a 零售商 company whose
                                // suser_id is the agent in [2]. Example: for [2]=A, every retailer
                                // with suser_id A qualifies.
                                tProperty = "2";
                                tSql = tSql + " and clerk.company_id in (select company_id from company where suser_id=''" + SqlText(SqlText(tFilterArray[2].Trim())) + "'' and company.compkind=''零售商'')";
                            }
                        }

                        // A fifth element is optional, and a four-element array skips this block.
                        // When it is present and not blank, it is a user id, and clerks are
                        // further limited to retailers whose company_h is one of that user's
                        // compright areas. This is added on top of any retailer or agent condition
                        // above, so both must hold.
                        if (tFilterArray.Length == 5)
                        {
                            if (!string.IsNullOrEmpty(tFilterArray[4].Trim()))
                            {
                                tSql = tSql + " and clerk.company_id in (select company_id from company where compkind=''零售商'' and company_h in (select area_no from "
                                    + " compright where suser_id=''" + SqlText(SqlText(tFilterArray[4].Trim())) + "''))";
                            }
                        }
                        // Both tProperty and the built condition are passed as quoted arguments.
                        // tProperty is only ever 0, 1 or 2, so it contains no quote characters.
                        if (!dtWork.GetDataSet("exec P_SmsOkRegDetail '" + tProperty + "','" + tSql + "' ", tempTablenName, ref tDataSet))
                        {
                            loginchk.set_userSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        loginchk.set_userSession("ServerUp", "True");
                        return ZipClass.BZipCompress(ConvertTableAndList.OleDataTableToList(tDataSet.Tables[tempTablenName]));

                    // Uses the same date range, retailer-over-agent precedence, tProperty values
                    // and optional fifth-element area scope as FRMCLERKOKREGLOOK. Only the
                    // procedure differs: the summary one, P_SmsOkRegSum.
                    case "FRMCLERKOKREGSUM":
                        tSql = "smlook.lookdate>=''" + SqlText(SqlText(tFilterArray[0].Trim())) + "'' and smlook.lookdate<=''" + SqlText(SqlText(tFilterArray[1].Trim())) + "''";
                        tProperty = "0";

                        if ((tFilterArray[2].Trim() != "全部") && (tFilterArray[3].Trim() != "全部"))
                        {
                            tProperty = "1";
                            tSql = tSql + " and clerk.company_id=''" + SqlText(SqlText(tFilterArray[3].Trim())) + "'' ";
                        }
                        else
                        {
                            if ((tFilterArray[2].Trim() == "全部") && (tFilterArray[3].Trim() != "全部"))
                            {
                                tProperty = "1";
                                tSql = tSql + " and clerk.company_id=''" + SqlText(SqlText(tFilterArray[3].Trim())) + "''";
                            }
                            else if ((tFilterArray[2].Trim() != "全部") && (tFilterArray[3].Trim() == "全部"))
                            {
                                tProperty = "2";
                                tSql = tSql + " and clerk.company_id in (select company_id from company where suser_id=''" + SqlText(SqlText(tFilterArray[2].Trim())) + "'' and company.compkind=''零售商'')";
                            }
                        }

                        if (tFilterArray.Length == 5)
                        {
                            if (!string.IsNullOrEmpty(tFilterArray[4].Trim()))
                            {
                                tSql = tSql + " and clerk.company_id in (select company_id from company where compkind=''零售商'' and company_h in (select area_no from "
                                    + " compright where suser_id=''" + SqlText(SqlText(tFilterArray[4].Trim())) + "''))";
                            }
                        }

                        // The summary procedure receives exactly the same two arguments as the
                        // detail one, so both reports cover identical clerks for the same inputs.
                        if (!dtWork.GetDataSet("exec P_SmsOkRegSum '" + tProperty + "','" + tSql + "' ", tempTablenName, ref tDataSet))
                        {
                            loginchk.set_userSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        loginchk.set_userSession("ServerUp", "True");
                        return ZipClass.BZipCompress(ConvertTableAndList.OleDataTableToList(tDataSet.Tables[tempTablenName]));

                    // Builds the same filter as FRMCLERKOKREGLOOK, including the optional fifth
                    // element, and sends it to P_SmsNoRegDetail.
                    case "FRMCLERKNOREGLOOK":
                        tSql = "smlook.lookdate>=''" + SqlText(SqlText(tFilterArray[0].Trim())) + "'' and smlook.lookdate<=''" + SqlText(SqlText(tFilterArray[1].Trim())) + "''";
                        tProperty = "0";

                        if ((tFilterArray[2].Trim() != "全部") && (tFilterArray[3].Trim() != "全部"))
                        {
                            tProperty = "1";
                            tSql = tSql + " and clerk.company_id=''" + SqlText(SqlText(tFilterArray[3].Trim())) + "'' ";
                        }
                        else
                        {
                            if ((tFilterArray[2].Trim() == "全部") && (tFilterArray[3].Trim() != "全部"))
                            {
                                tProperty = "1";
                                tSql = tSql + " and clerk.company_id=''" + SqlText(SqlText(tFilterArray[3].Trim())) + "''";
                            }
                            else if ((tFilterArray[2].Trim() != "全部") && (tFilterArray[3].Trim() == "全部"))
                            {
                                tProperty = "2";
                                tSql = tSql + " and clerk.company_id in (select company_id from company where suser_id=''" + SqlText(SqlText(tFilterArray[2].Trim())) + "'' and company.compkind=''零售商'')";
                            }
                        }

                        if (tFilterArray.Length == 5)
                        {
                            if (!string.IsNullOrEmpty(tFilterArray[4].Trim()))
                            {
                                tSql = tSql + " and clerk.company_id in (select company_id from company where compkind=''零售商'' and company_h in (select area_no from "
                                 + " compright where suser_id=''" + SqlText(SqlText(tFilterArray[4].Trim())) + "''))";
                            }
                        }

                        // The tProperty/condition argument pair has the same shape as in the
                        // registered cases, so the four procedures can be switched without
                        // changing the filter code.
                        if (!dtWork.GetDataSet("exec  P_SmsNoRegDetail '" + tProperty + "','" + tSql + "' ", tempTablenName, ref tDataSet))
                        {
                            loginchk.set_userSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        loginchk.set_userSession("ServerUp", "True");
                        return ZipClass.BZipCompress(ConvertTableAndList.OleDataTableToList(tDataSet.Tables[tempTablenName]));

                    // Builds the same filter once more and sends it to P_SmsNoRegSum.
                    case "FRMCLERKNOREGSUM":
                        tSql = "smlook.lookdate>=''" + SqlText(SqlText(tFilterArray[0].Trim())) + "'' and smlook.lookdate<=''" + SqlText(SqlText(tFilterArray[1].Trim())) + "''";
                        tProperty = "0";

                        if ((tFilterArray[2].Trim() != "全部") && (tFilterArray[3].Trim() != "全部"))
                        {
                            tProperty = "1";
                            tSql = tSql + " and clerk.company_id=''" + SqlText(SqlText(tFilterArray[3].Trim())) + "'' ";
                        }
                        else
                        {
                            if ((tFilterArray[2].Trim() == "全部") && (tFilterArray[3].Trim() != "全部"))
                            {
                                tProperty = "1";
                                tSql = tSql + " and clerk.company_id=''" + SqlText(SqlText(tFilterArray[3].Trim())) + "''";
                            }
                            else if ((tFilterArray[2].Trim() != "全部") && (tFilterArray[3].Trim() == "全部"))
                            {
                                tProperty = "2";
                                tSql = tSql + " and clerk.company_id in (select company_id from company where suser_id=''" + SqlText(SqlText(tFilterArray[2].Trim())) + "'' and company.compkind=''零售商'')";
                            }
                        }
                        if (tFilterArray.Length == 5)
                        {
                            if (!string.IsNullOrEmpty(tFilterArray[4].Trim()))
                            {
                                tSql = tSql + " and clerk.company_id in (select company_id from company where compkind=''零售商'' and company_h in (select area_no from "
                                    + " compright where suser_id=''" + SqlText(SqlText(tFilterArray[4].Trim())) + "''))";
                            }
                        }
                        if (!dtWork.GetDataSet("exec P_SmsNoRegSum '" + tProperty + "','" + tSql + "' ", tempTablenName, ref tDataSet))
                        {
                            loginchk.set_userSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        loginchk.set_userSession("ServerUp", "True");
                        return ZipClass.BZipCompress(ConvertTableAndList.OleDataTableToList(tDataSet.Tables[tempTablenName]));

                    // Filters smlook rows for P_SmsDetail. [0] and [1] give an inclusive date
                    // range, [2] an agent, [3], [4] and [5] narrowing company levels, [6] a
                    // barcode, [7] an acode, [8] a phone, [9] an optional user for area scope and
                    // [10] a channel, so eleven elements are needed. Inside this quoted argument,
                    // '''' stands for an empty-string literal.
                    case "FRMMOBILEDETAIL":
                        tSql = "smlook.lookdate>=''" + SqlText(SqlText(tFilterArray[0].Trim())) + "'' and smlook.lookdate<=''" + SqlText(SqlText(tFilterArray[1].Trim())) + "''";

                        // An agent matches either through the look's retailer (a twocompany_id
                        // whose company has suser_id [2]) or directly through onecompany_id. The
                        // <>'''' guards keep looks whose id is blank out of each branch.
                        if (tFilterArray[2] != "全部")
                        {
                            tSql = tSql + " and ((smlook.twocompany_id<>'''' and smlook.twocompany_id in (select company_id from company where suser_id=''" + SqlText(SqlText(tFilterArray[2].Trim())) + "'' and "
                            + " company.compkind=''零售商'')) or (smlook.onecompany_id<>'''' and smlook.onecompany_id=''" + SqlText(SqlText(tFilterArray[2].Trim())) + "''))";
                        }

                        // Only the most specific company level is applied: a retailer in [5]
                        // overrides [4], and [4] overrides [3]. Example: [5]=全部 and [4]=12 gives
                        // retailers with company_h=12, and [3] is then ignored.
                        if (tFilterArray[5] != "全部")
                        {
                            tSql = tSql + " and smlook.twocompany_id=''" + SqlText(SqlText(tFilterArray[5].Trim())) + "''";
                        }
                        else
                        {
                            if (tFilterArray[4] != "全部")
                            {
                                // [4] goes in as a number through int.Parse, so a non-numeric
                                // value throws FormatException, which the catch reports.
                                tSql = tSql + " and smlook.twocompany_id in (select company_id from company where compkind=''零售商'' and  company_h=" + int.Parse(tFilterArray[4].Trim())
                                    + ")";
                            }
                            else
                            {
                                if (tFilterArray[3] != "全部")
                                {
                                    // [3] reaches two levels down: first the regions (区域) whose
                                    // company_h is [3], then the retailers whose company_h is one
                                    // of those regions' company_no.
                                    tSql = tSql + " and smlook.twocompany_id in (select company_id from company where compkind=''零售商'' and company_h  in (select company_no from company "
                                        + " where company_h=" + int.Parse(tFilterArray[3].Trim()) + " and compkind=''区域''))";
                                }
                            }
                        }

                        // [6], [7] and [8] each add an exact match on barcode, acode and the
                        // looking phone number.
                        if (tFilterArray[6] != "全部")
                        {
                            tSql = tSql + " and smlook.barcode=''" + SqlText(SqlText(tFilterArray[6].Trim())) + "''";
                        }

                        if (tFilterArray[7] != "全部")
                        {
                            tSql = tSql + " and smlook.acode=''" + SqlText(SqlText(tFilterArray[7].Trim())) + "''";
                        }

                        if (tFilterArray[8] != "全部")
                        {
                            tSql = tSql + " and smlook.looktel=''" + SqlText(SqlText(tFilterArray[8].Trim())) + "''";
                        }

                        // [9] is tested for blank rather than for 全部. A non-blank user id limits
                        // looks to retailers in that user's compright areas, or to looks whose
                        // onecompany_id is the suser_id of such a retailer. The group by in that
                        // subquery only removes duplicate ids.
                        if (!string.IsNullOrEmpty(tFilterArray[9].Trim()))
                        {
                            tSql = tSql + " and ((smlook.twocompany_id<>'''' and smlook.twocompany_id in (select company_id from company where compkind=''零售商'' "
                            + " and company_h in (select area_no from compright where suser_id=''" + SqlText(SqlText(tFilterArray[9].Trim())) + "''))) or (smlook.onecompany_id<>'''' "
                            + " and smlook.onecompany_id in (select suser_id from company where compkind=''零售商'' and company_h in (select area_no from "
                            + " compright where suser_id=''" + SqlText(SqlText(tFilterArray[9].Trim())) + "'') group by suser_id)))";
                        }

                        // [10] picks the channel. 短信 keeps phones that are absent from
                        // WeiXinRegInfo, 微信 keeps phones present there, 回收 keeps looks whose
                        // selectway is 回收, and any other text adds nothing.
                        if (tFilterArray[10] != "全部")
                        {
                            switch (tFilterArray[10].Trim())
                            {
                                case "短信":
                                    tSql += @" and smlook.looktel not in (select mobile from dbo.WeiXinRegInfo)";
                                    break;
                                case "微信":
                                    tSql += @" and smlook.looktel  in (select mobile from dbo.WeiXinRegInfo)";
                                    break;
                                case "回收":
                                    tSql += @" and smlook.selectway=''回收''";
                                    break;
                                default:
                                    break;
                            }
                        }

                        // The whole condition travels as the single argument of P_SmsDetail.
                        if (!dtWork.GetDataSet("exec P_SmsDetail '" + tSql + "'", tempTablenName, ref tDataSet))
                        {
                            loginchk.set_userSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }

                        loginchk.set_userSession("ServerUp", "True");
                        return ZipClass.BZipCompress(ConvertTableAndList.OleDataTableToList(tDataSet.Tables[tempTablenName]));

                    // Looks up records by acode [0], by phone [1] or by both, and at least one
                    // must be given. The first guard rejects two blank values and the second
                    // rejects two 全部 values, each with a prompt to enter a mobile number or
                    // anti-counterfeit code.
                    case "FRMACMOBDETAIL":
                        if (string.IsNullOrEmpty(tFilterArray[0].Trim()) && string.IsNullOrEmpty(tFilterArray[1].Trim()))
                        {
                            loginchk.set_userSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("请输入手机号或防伪码！");
                        }

                        //防伪码，手机
                        if (tFilterArray[0].Trim() == "全部" && tFilterArray[1].Trim() == "全部")
                        {
                            loginchk.set_userSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("请输入手机号或防伪码！");
                        }

                        // Each supplied value becomes one equality. A value that is blank or 全部 is
                        // skipped.
                        if (!string.IsNullOrEmpty(tFilterArray[0].Trim()) && tFilterArray[0].Trim() != "全部")
                        {
                            tSql = " smlook.acode=''" + SqlText(SqlText(tFilterArray[0].Trim())) + "''";
                        }

                        if (!string.IsNullOrEmpty(tFilterArray[1].Trim()) && tFilterArray[1].Trim() != "全部")
                        {
                            // tSql is still empty here when no acode was given, and that is how
                            // this branch decides whether the phone test needs a leading and. When
                            // both values are present, a record must match both.
                            if (string.IsNullOrEmpty(tSql))
                            {
                                tSql = " smlook.looktel=''" + SqlText(SqlText(tFilterArray[1].Trim())) + "''";
                            }
                            else
                            {
                                tSql = tSql + " and smlook.looktel=''" + SqlText(SqlText(tFilterArray[1].Trim())) + "''";
                            }
                        }
                        // Trim removes the leading space that each fragment starts with before the
                        // condition is sent.
                        if (!dtWork.GetDataSet("exec  P_SmsAcMobDetail '" + tSql.Trim() + "'", tempTablenName, ref tDataSet))
                        {
                            loginchk.set_userSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        loginchk.set_userSession("ServerUp", "True");
                        return ZipClass.BZipCompress(ConvertTableAndList.OleDataTableToList(tDataSet.Tables[tempTablenName]));

                    // Returns prize records only (ifprize=1) within the inclusive date range. [2]
                    // to [6] filter product year, brand, series, model and colour, and [7] and [8]
                    // filter acode and phone, so nine elements are needed.
                    case "FRMPRIZEDETAIL":
                        tSql =
                             "smlook.lookdate>=''" + SqlText(SqlText(tFilterArray[0].Trim())) + "'' and smlook.lookdate<=''" + SqlText(SqlText(tFilterArray[1].Trim())) + "''" +
                             " and  smlook.ifprize=1 ";

                        // [2] to [6] skip only 全部, so a blank value still adds an equality with an
                        // empty string. [7] and [8] below skip both blank and 全部.
                        if (tFilterArray[2].Trim() != "全部")
                        {
                            tSql = tSql + " and product.productyear=''" + SqlText(SqlText(tFilterArray[2].Trim())) + "''";
                        }

                        if (tFilterArray[3].Trim() != "全部")
                        {
                            tSql = tSql + " and product.brand_name=''" + SqlText(SqlText(tFilterArray[3].Trim())) + "''";
                        }

                        if (tFilterArray[4].Trim() != "全部")
                        {
                            tSql = tSql + " and product.prodseries_name=''" + SqlText(SqlText(tFilterArray[4].Trim())) + "''";
                        }

                        if (tFilterArray[5].Trim() != "全部")
                        {
                            tSql = tSql + " and product.modelm=''" + SqlText(SqlText(tFilterArray[5].Trim())) + "''";
                        }

                        if (tFilterArray[6].Trim() != "全部")
                        {
                            tSql = tSql + " and product.colors=''" + SqlText(SqlText(tFilterArray[6].Trim())) + "''";
                        }

                        if (!string.IsNullOrEmpty(tFilterArray[7].Trim()) && tFilterArray[7].Trim() != "全部")
                        {
                            tSql = tSql + " and smlook.acode=''" + SqlText(SqlText(tFilterArray[7].Trim())) + "''";
                        }

                        if (!string.IsNullOrEmpty(tFilterArray[8].Trim()) && tFilterArray[8].Trim() != "全部")
                        {
                            tSql = tSql + " and smlook.looktel=''" + SqlText(SqlText(tFilterArray[8].Trim())) + "''";
                        }

                        // The condition is sent to P_SmsFrizeDetail as a single quoted argument.
                        if (!dtWork.GetDataSet("exec P_SmsFrizeDetail '" + tSql + "'", tempTablenName, ref tDataSet))
                        {
                            loginchk.set_userSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        loginchk.set_userSession("ServerUp", "True");
                        return ZipClass.BZipCompress(ConvertTableAndList.OleDataTableToList(tDataSet.Tables[tempTablenName]));

                    // Uses the same date range and tProperty rule as FRMCLERKOKREGLOOK but has no
                    // optional fifth-element area scope, so the array needs only four elements.
                    case "FRMOKREGERRDETAIL":
                        tSql = "smlook.lookdate>=''" + SqlText(SqlText(tFilterArray[0].Trim())) + "'' and smlook.lookdate<=''" + SqlText(SqlText(tFilterArray[1].Trim())) + "''";
                        tProperty = "0";



                        if ((tFilterArray[2].Trim() != "全部") && (tFilterArray[3].Trim() != "全部"))
                        {
                            tProperty = "1";
                            tSql = tSql + " and clerk.company_id=''" + SqlText(SqlText(tFilterArray[3].Trim())) + "'' ";
                        }
                        else
                        {
                            if ((tFilterArray[2].Trim() == "全部") && (tFilterArray[3].Trim() != "全部"))
                            {
                                tProperty = "1";
                                tSql = tSql + " and clerk.company_id=''" + SqlText(SqlText(tFilterArray[3].Trim())) + "''";
                            }
                            else if ((tFilterArray[2].Trim() != "全部") && (tFilterArray[3].Trim() == "全部"))
                            {
                                tProperty = "2";
                                tSql = tSql + " and clerk.company_id in (select company_id from company where suser_id=''" + SqlText(SqlText(tFilterArray[2].Trim())) + "'' and company.compkind=''零售商'')";
                            }
                        }

                        // tProperty carries 0, 1 or 2 under the same rule as the registered-clerk
                        // cases.
                        if (!dtWork.GetDataSet("exec P_SmsOkRegErrDetail '" + tProperty + "','" + tSql + "' ", tempTablenName, ref tDataSet))
                        {
                            loginchk.set_userSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        loginchk.set_userSession("ServerUp", "True");
                        return ZipClass.BZipCompress(ConvertTableAndList.OleDataTableToList(tDataSet.Tables[tempTablenName]));

                    // Mirrors FRMOKREGERRDETAIL for P_SmsNoRegErrDetail: same four positions and
                    // the same tProperty rule.
                    case "FRMNOREGERRDETAIL":
                        tSql = "smlook.lookdate>=''" + SqlText(SqlText(tFilterArray[0].Trim())) + "'' and smlook.lookdate<=''" + SqlText(SqlText(tFilterArray[1].Trim())) + "''";
                        tProperty = "0";


                        if ((tFilterArray[2].Trim() != "全部") && (tFilterArray[3].Trim() != "全部"))
                        {
                            tProperty = "1";
                            tSql = tSql + " and clerk.company_id=''" + SqlText(SqlText(tFilterArray[3].Trim())) + "'' ";
                        }
                        else
                        {
                            if ((tFilterArray[2].Trim() == "全部") && (tFilterArray[3].Trim() != "全部"))
                            {
                                tProperty = "1";
                                tSql = tSql + " and clerk.company_id=''" + SqlText(SqlText(tFilterArray[3].Trim())) + "''";
                            }
                            else if ((tFilterArray[2].Trim() != "全部") && (tFilterArray[3].Trim() == "全部"))
                            {
                                tProperty = "2";
                                tSql = tSql + " and clerk.company_id in (select company_id from company where suser_id=''" + SqlText(SqlText(tFilterArray[2].Trim())) + "'' and company.compkind=''零售商'')";
                            }
                        }


                        if (!dtWork.GetDataSet("exec P_SmsNoRegErrDetail '" + tProperty + "','" + tSql + "' ", tempTablenName, ref tDataSet))
                        {
                            loginchk.set_userSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        loginchk.set_userSession("ServerUp", "True");
                        return ZipClass.BZipCompress(ConvertTableAndList.OleDataTableToList(tDataSet.Tables[tempTablenName]));

                    // Per the inline note, a blank [0] marks a call from the back end.
                    case "FRMNOREGCLERKWIN":
                        //@s1为空调用为后台调用
                        if (string.IsNullOrEmpty(tFilterArray[0].Trim()))
                        {
                            // The array element itself is overwritten, so the procedure receives
                            // 全部 rather than an empty string.
                            tFilterArray[0] = "全部";
                        }
                        if (!dtWork.GetDataSet("exec P_SmsNoRegWinning '" + SqlText(tFilterArray[0].Trim()) + "'", tempTablenName, ref tDataSet))
                        {
                            loginchk.set_userSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        loginchk.set_userSession("ServerUp", "True");
                        return ZipClass.BZipCompress(ConvertTableAndList.OleDataTableToList(tDataSet.Tables[tempTablenName]));

                    // Applies the same blank-to-全部 substitution and passes [0] to
                    // P_SmsConvertMobileWinning.
                    case "FRMCONVERLIST":
                        if (string.IsNullOrEmpty(tFilterArray[0].Trim()))
                        {
                            tFilterArray[0] = "全部";
                        }
                        if (!dtWork.GetDataSet("exec P_SmsConvertMobileWinning '" + SqlText(tFilterArray[0].Trim()) + "'", tempTablenName, ref tDataSet))
                        {
                            loginchk.set_userSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        loginchk.set_userSession("ServerUp", "True");
                        return ZipClass.BZipCompress(ConvertTableAndList.OleDataTableToList(tDataSet.Tables[tempTablenName]));

                    // Per the inline note, the five placeholders are the converting company code,
                    // the counterpart organisation type, product year, product name and model
                    // code. Positions 1 to 4 turn 全部 into an empty string before formatting, while
                    // [0] is passed as given.
                    case "FRMWINNINGCHANGE":
                        tSql = @"exec P_SmsSeekConvertList '{0}','{1}','{2}','{3}','{4}'";
                        //@{0}兑换积分公司编码{1}对方机构类型{2}产品年份{3}产品名称{4}机型编码
                        if (!dtWork.GetDataSet(
                            string.Format(tSql, tFilterArray[0].Trim(), tFilterArray[1].Trim() == "全部" ? "" : tFilterArray[1].Trim(),
                            tFilterArray[2].Trim() == "全部" ? "" : tFilterArray[2].Trim(), tFilterArray[3].Trim() == "全部" ? "" : tFilterArray[3].Trim(),
                            tFilterArray[4].Trim() == "全部" ? "" : tFilterArray[4].Trim()), tempTablenName, ref tDataSet))
                        {
                            loginchk.set_userSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        loginchk.set_userSession("ServerUp", "True");
                        return ZipClass.BZipCompress(ConvertTableAndList.OleDataTableToList(tDataSet.Tables[tempTablenName]));

                    // Per the inline note, [0] and [1] are start and end dates, [2] an agent, [3]
                    // a salesperson (oasuser_id) and [4] the managing-area user. The dates are
                    // parsed and rewritten as yyyy-MM-dd, so any DateTime.Parse-readable input
                    // works and unreadable input throws. The end date is exclusive here.
                    case "FRMONECOMPANYCVTSUM":
                        //@S1 公司开始日期，@S2  公司截止日期，@S3 营销员编码，@S4 代理商编码，@S5管辖区域
                        tSql = " convertpoint.convertdate>='"
                            + DateTime.Parse(tFilterArray[0].Trim()).ToString("yyyy-MM-dd") + "' and convertpoint.convertdate<'"
                            + DateTime.Parse(tFilterArray[1].Trim()).ToString("yyyy-MM-dd") + "'";
                        // Two separate conditions are used. tSql restricts convertpoint rows
                        // inside the subquery that collects mobiles with conversions. tFilter
                        // restricts clerk rows and starts as 1=1 so every later piece can begin
                        // with and.
                        tFilter = "1=1";
                        if (tFilterArray[2].Trim() != "全部")
                        {
                            // The agent scope works on clerk columns: either the clerk's retailer
                            // has suser_id [2], or the clerk's onecompany_id equals [2].
                            tFilter = tFilter + " and ((clerk.company_id<>'' and clerk.company_id in (select company_id from company where suser_id='" + SqlText(tFilterArray[2].Trim()) + "' and "
                            + " company.compkind='零售商')) or (clerk.onecompany_id<>'' and clerk.onecompany_id='" + SqlText(tFilterArray[2].Trim()) + "'))";
                        }

                        if (tFilterArray[3].Trim() != "全部")
                        {
                            // [3] is appended to tSql, not tFilter, so it limits which conversions
                            // put a mobile on the list rather than filtering the clerk rows
                            // directly.
                            tSql = tSql + " and convertpoint.oasuser_id='" + SqlText(tFilterArray[3].Trim()) + "'";
                        }

                        // [4] is tested for blank. A non-blank user confines clerks to retailers
                        // in that user's compright areas, or to clerks whose onecompany_id owns
                        // such a retailer.
                        if (!string.IsNullOrEmpty(tFilterArray[4].Trim()))
                        {
                            tFilter = tFilter + " and ((clerk.company_id<>'' and clerk.company_id in (select company_id from company where compkind='零售商' "
                            + " and company_h in (select area_no from compright where suser_id='" + SqlText(tFilterArray[4].Trim()) + "'))) or (clerk.onecompany_id<>'' "
                            + " and clerk.onecompany_id in (select suser_id from company where compkind='零售商' and company_h in (select area_no from "
                            + " compright where suser_id='" + SqlText(tFilterArray[4].Trim()) + "') group by suser_id)))";
                        }

                        // The inner query groups clerks by stored agent and retailer id and
                        // resolves the agent as clerk.onecompany_id when set, else the retailer's
                        // suser_id. The outer query merges rows that resolve to the same agent and
                        // joins that agent's top-level convertwinning. okconvert+noconvert equals
                        // total winning, so convertpoint is that value minus the winnings: 1000 −
                        // (300 + 200) = 500. It is 0 when the agent has no company_h=0 row.
                        if (!dtWork.GetDataSet("select a.onecompany_id,a.onecompany_na,sum(a.winning) as winning,sum(a.okconvert) as okconvert, sum(a.noconvert) as noconvert,b.convertwinning,"
                            + "case when b.convertwinning is null then 0 else b.convertwinning-sum(a.okconvert+a.noconvert) end as convertpoint "
                            + " from(select case when (clerk.onecompany_id='' or clerk.onecompany_id is null)  then (select top 1 suser_id from company where company_id=clerk.company_id and compkind='零售商') "
                            + " else clerk.onecompany_id end  as onecompany_id,case when (clerk.onecompany_id='' or clerk.onecompany_id is null)  then (select top 1 company_na from company where  compkind='代理商' and "
                            + " company_id = (select top 1 suser_id from company where company_id=clerk.company_id and compkind='零售商')) else  (select top 1 company_na from company where compkind='代理商' and company_id=clerk.onecompany_id) end as onecompany_na,sum(clerk.winning) as winning, "
                            + " sum(clerk.convertwinning) as okconvert,sum(clerk.winning-clerk.convertwinning) as noconvert from clerk join (select mobile from convertpoint "
                            + " where " + tSql + " group by mobile) as c on clerk.mobile=c.mobile where "
                            + tFilter + " group by clerk.onecompany_id,clerk.company_id) as a left join "
                            + " (select company_id,convertwinning from company where company_h=0) as b on a.onecompany_id=b.company_id group by a.onecompany_id,a.onecompany_na,b.convertwinning", tempTablenName, ref tDataSet))
                        {
                            loginchk.set_userSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        loginchk.set_userSession("ServerUp", "True");
                        return ZipClass.BZipCompress(ConvertTableAndList.OleDataTableToList(tDataSet.Tables[tempTablenName]));

                    // Lists conversions per clerk. [0] and [1] give an inclusive date range, [2]
                    // the agent, [3] to [5] the company levels with [5] most specific, [6] a
                    // mobile, [7] an operator (oasuser_id) and [8] the area user. This SQL runs
                    // directly rather than as a procedure argument, so its quotes are single.
                    case "FRMCLERKCVTWINDETAIL":
                        tSql = " convertpoint.convertdate>='"
                           + DateTime.Parse(tFilterArray[0].Trim()).ToString("yyyy-MM-dd") + "' and convertpoint.convertdate<='"
                           + DateTime.Parse(tFilterArray[1].Trim()).ToString("yyyy-MM-dd") + "'";

                        if (tFilterArray[2] != "全部")
                        {
                            tSql = tSql + " and ((clerk.company_id<>'' and clerk.company_id in (select company_id from company where suser_id='" + SqlText(tFilterArray[2].Trim()) + "' and "
                            + " company.compkind='零售商')) or (clerk.onecompany_id<>'' and clerk.onecompany_id='" + SqlText(tFilterArray[2].Trim()) + "'))";
                        }

                        // The company-level precedence works as in FRMMOBILEDETAIL but tests
                        // clerk.company_id instead of smlook.twocompany_id.
                        if (tFilterArray[5] != "全部")
                        {
                            tSql = tSql + " and clerk.company_id='" + SqlText(tFilterArray[5].Trim()) + "'";
                        }
                        else
                        {
                            if (tFilterArray[4] != "全部")
                            {
                                tSql = tSql + " and clerk.company_id in (select company_id from company where compkind='零售商' and  company_h=" + int.Parse(tFilterArray[4].Trim())
                                    + ")";
                            }
                            else
                            {
                                if (tFilterArray[3] != "全部")
                                {
                                    tSql = tSql + " and clerk.company_id in (select company_id from company where compkind='零售商' and company_h  in (select company_no from company "
                                        + " where company_h=" + int.Parse(tFilterArray[3].Trim()) + " and compkind='区域'))";
                                }
                            }
                        }

                        if (tFilterArray[6] != "全部")
                        {
                            tSql = tSql + " and clerk.mobile='" + SqlText(tFilterArray[6].Trim()) + "'";
                        }

                        if (tFilterArray[7] != "全部")
                        {
                            // [7] matches the operator who recorded the conversion, not the clerk.
                            tSql = tSql + " and convertpoint.oasuser_id='" + SqlText(tFilterArray[7].Trim()) + "'";
                        }

                        if (!string.IsNullOrEmpty(tFilterArray[8].Trim()))
                        {
                            tSql = tSql + " and ((clerk.company_id<>'' and clerk.company_id in (select company_id from company where compkind='零售商' "
                            + " and company_h in (select area_no from compright where suser_id='" + SqlText(tFilterArray[8].Trim()) + "'))) or (clerk.onecompany_id<>'' "
                            + " and clerk.onecompany_id in (select suser_id from company where compkind='零售商' and company_h in (select area_no from "
                            + " compright where suser_id='" + SqlText(tFilterArray[8].Trim()) + "') group by suser_id)))";
                        }

                        // area_name is looked up in captcha..mobilarea by the first seven
                        // characters of the mobile. oasuser_name shows 系统管理员 for SYSTEM and
                        // otherwise the suser name with showtree 0. lastdt falls back to a fixed
                        // placeholder when the left-joined order has none, and convertOrder is
                        // matched on orderNo.
                        if (!dtWork.GetDataSet("select clerk.mobile,clerk.clerk_name,convertpoint.convertdate,convertpoint.overallwinning,convertpoint.ceasewinning, "
                            + " convertpoint.convertwinning,convertpoint.subwinning,(select top 1 area_name from captcha..mobilarea where mobnum= substring(convertpoint.mobile,1,7)) "
                            + " as area_name,case when (clerk.onecompany_id='' or clerk.onecompany_id is null)  then (select top 1 company_na from company where compkind='代理商' and "
                            + " company_id = (select top 1 suser_id from company where company_id=clerk.company_id and compkind='零售商')) else (select top 1 company_na from company "
                            + " where compkind='代理商' and company_id=clerk.onecompany_id) end as sonecompany_na,(select top 1 company_na from company where company_id=clerk.company_id and "
                            + " compkind='零售商') as stwocompany_na,case when convertpoint.oasuser_id='SYSTEM' then '系统管理员' else (select top 1 suser_name from "
                            + " suser where suser_id=convertpoint.oasuser_id and showtree='0') end as oasuser_name,case when convertOrder.lastdt is null then '1900-01-01' else "
                            + " convertOrder.lastdt end as lastdt from convertpoint join clerk on convertpoint.mobile=clerk.mobile left join convertOrder on "
                            + " convertpoint.orderNo=convertOrder.orderNo where " + tSql, tempTablenName, ref tDataSet))
                        {
                            loginchk.set_userSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        loginchk.set_userSession("ServerUp", "True");
                        return ZipClass.BZipCompress(ConvertTableAndList.OleDataTableToList(tDataSet.Tables[tempTablenName]));

                    // Totals per clerk for every clerk with any conversion, with no date filter.
                    // The positions shift down by two from FRMCLERKCVTWINDETAIL: [0] agent, [1] to
                    // [3] company levels with [3] most specific, [4] mobile and [5] area user.
                    case "FRMCLERKCVTWINSUM":
                        tFilter = "1=1";
                        if (tFilterArray[0] != "全部")
                        {
                            tFilter = tFilter + " and ((clerk.company_id<>'' and clerk.company_id in (select company_id from company where suser_id='" + SqlText(tFilterArray[0].Trim()) + "' and "
                            + " company.compkind='零售商')) or (clerk.onecompany_id<>'' and clerk.onecompany_id='" + SqlText(tFilterArray[0].Trim()) + "'))";
                        }

                        if (tFilterArray[3] != "全部")
                        {
                            tFilter = tFilter + " and clerk.company_id='" + SqlText(tFilterArray[3].Trim()) + "'";
                        }
                        else
                        {
                            if (tFilterArray[2] != "全部")
                            {
                                tFilter = tFilter + " and clerk.company_id in (select company_id from company where compkind='零售商' and  company_h=" + int.Parse(tFilterArray[2].Trim())
                                    + ")";
                            }
                            else
                            {
                                if (tFilterArray[1] != "全部")
                                {
                                    tFilter = tFilter + " and clerk.company_id in (select company_id from company where compkind='零售商' and company_h  in (select company_no from company "
                                        + " where company_h=" + int.Parse(tFilterArray[1].Trim()) + " and compkind='区域'))";
                                }
                            }
                        }

                        if (tFilterArray[4] != "全部")
                        {
                            tFilter = tFilter + " and clerk.mobile='" + SqlText(tFilterArray[4].Trim()) + "'";
                        }

                        if (!string.IsNullOrEmpty(tFilterArray[5].Trim()))
                        {
                            tFilter = tFilter + " and ((clerk.company_id<>'' and clerk.company_id in (select company_id from company where compkind='零售商' "
                            + " and company_h in (select area_no from compright where suser_id='" + SqlText(tFilterArray[5].Trim()) + "'))) or (clerk.onecompany_id<>'' "
                            + " and clerk.onecompany_id in (select suser_id from company where compkind='零售商' and company_h in (select area_no from "
                            + " compright where suser_id='" + SqlText(tFilterArray[5].Trim()) + "') group by suser_id)))";
                        }
                        // Joining on the distinct convertpoint mobiles keeps only clerks who have
                        // converted at least once. okconvert and noconvert split clerk.winning
                        // into converted and remaining points; for example, winning 800 with
                        // convertwinning 300 gives 300 and 500.
                        if (!dtWork.GetDataSet("select clerk.mobile,clerk.clerk_name,(select area_name from captcha..mobilarea where mobnum= substring(clerk.mobile,1,7)) "
                            + " as area_name,clerk.winning,clerk.convertwinning as okconvert,clerk.winning-clerk.convertwinning as noconvert, "
                            + " (select top 1 company_na from company where compkind='零售商' and company_id=clerk.company_id) as twocompany_na, "
                            + " case when (clerk.onecompany_id='' or clerk.onecompany_id is null)  then (select top 1 company_na from company where compkind='代理商' and "
                            + " company_id = (select top 1 suser_id from company where company_id=clerk.company_id and compkind='零售商')) else (select top 1 company_na from company "
                            + " where compkind='代理商' and company_id=clerk.onecompany_id) end as onecompany_na from clerk join (select mobile from convertpoint group by mobile) as a on "
                            + " clerk.mobile=a.mobile where " + tFilter, tempTablenName, ref tDataSet))
                        {
                            loginchk.set_userSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        loginchk.set_userSession("ServerUp", "True");
                        return ZipClass.BZipCompress(ConvertTableAndList.OleDataTableToList(tDataSet.Tables[tempTablenName]));

                    // Passes only [0] to P_SmsClerkLookErrDetail.
                    case "FRMCLERKLOOKERRDETAIL":
                        if (!dtWork.GetDataSet("exec P_SmsClerkLookErrDetail '" + SqlText(tFilterArray[0].Trim()) + "'", tempTablenName, ref tDataSet))
                        {
                            loginchk.set_userSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        loginchk.set_userSession("ServerUp", "True");
                        return ZipClass.BZipCompress(ConvertTableAndList.OleDataTableToList(tDataSet.Tables[tempTablenName]));

                    // Counts looks and sums winnings per product and agent. [0] and [1] are parsed
                    // dates with an exclusive end, [2] to [5] are the agent and company levels,
                    // [6] to [10] are product year, brand, series, model and colour, [11] is the
                    // phone and [12] the area user. The array must therefore hold at least
                    // thirteen elements.
                    case "FRMCLERKLOOKMODELSUM":
                        tSql = " smlook.lookdate>='"
                            + DateTime.Parse(tFilterArray[0].Trim()).ToString("yyyy-MM-dd") + "' and smlook.lookdate<'"
                            + DateTime.Parse(tFilterArray[1].Trim()).ToString("yyyy-MM-dd") + "'";
                        if (tFilterArray[2] != "全部")
                        {
                            tSql = tSql + " and ((clerk.company_id<>'' and clerk.company_id in (select company_id from company where suser_id='" + SqlText(tFilterArray[2].Trim()) + "' and "
                            + " company.compkind='零售商')) or (clerk.onecompany_id<>'' and clerk.onecompany_id='" + SqlText(tFilterArray[2].Trim()) + "'))";
                        }

                        if (tFilterArray[5] != "全部")
                        {
                            tSql = tSql + " and clerk.company_id='" + SqlText(tFilterArray[5].Trim()) + "'";
                        }
                        else
                        {
                            if (tFilterArray[4] != "全部")
                            {
                                tSql = tSql + " and clerk.company_id in (select company_id from company where compkind='零售商' and  company_h=" + int.Parse(tFilterArray[4].Trim())
                                    + ")";
                            }
                            else
                            {
                                if (tFilterArray[3] != "全部")
                                {
                                    tSql = tSql + " and clerk.company_id in (select company_id from company where compkind='零售商' and company_h  in (select company_no from company "
                                        + " where company_h=" + int.Parse(tFilterArray[3].Trim()) + " and compkind='区域'))";
                                }
                            }
                        }

                        // The product filters here compare trimmed elements, whereas the
                        // company-level tests above compare the raw elements.
                        if (tFilterArray[6].Trim() != "全部")
                        {
                            tSql = tSql + " and product.productyear='" + SqlText(tFilterArray[6].Trim()) + "'";
                        }

                        if (tFilterArray[7].Trim() != "全部")
                        {
                            tSql = tSql + " and product.brand_name='" + SqlText(tFilterArray[7].Trim()) + "'";
                        }

                        if (tFilterArray[8].Trim() != "全部")
                        {
                            tSql = tSql + " and product.prodseries_name='" + SqlText(tFilterArray[8].Trim()) + "'";
                        }

                        if (tFilterArray[9].Trim() != "全部")
                        {
                            tSql = tSql + " and product.modelm='" + SqlText(tFilterArray[9].Trim()) + "'";
                        }

                        if (tFilterArray[10].Trim() != "全部")
                        {
                            tSql = tSql + " and product.colors='" + SqlText(tFilterArray[10].Trim()) + "'";
                        }

                        if (tFilterArray[11].Trim() != "全部")
                        {
                            tSql = tSql + " and smlook.looktel='" + SqlText(tFilterArray[11].Trim()) + "'";
                        }

                        if (!string.IsNullOrEmpty(tFilterArray[12].Trim()))
                        {
                            tSql = tSql + " and ((clerk.company_id<>'' and clerk.company_id in (select company_id from company where compkind='零售商' "
                            + " and company_h in (select area_no from compright where suser_id='" + SqlText(tFilterArray[12].Trim()) + "'))) or (clerk.onecompany_id<>'' "
                            + " and clerk.onecompany_id in (select suser_id from company where compkind='零售商' and company_h in (select area_no from "
                            + " compright where suser_id='" + SqlText(tFilterArray[12].Trim()) + "') group by suser_id)))";
                        }

                        // Grouping happens twice because the agent id and name are computed
                        // expressions. The inner query groups by the raw clerk.onecompany_id and
                        // clerk.company_id with the product columns. The outer query regroups by
                        // the resolved agent, so two retailers of one agent with 4 and 6 looks of
                        // a model become one row with looknub 10. smlook is read from the captcha
                        // database.
                        if (!dtWork.GetDataSet("select a.productyear,a.product_name,a.prodkind_name,a.modelm,a.colors,a.onecompany_id,a.onecompany_na, "
                            + " sum(a.looknub) as looknub,sum(a.winning) as winning from(select product.productyear,product.brand_name as product_name, "
                            + " product.prodseries_name as prodkind_name, product.modelm,product.colors,case when (clerk.onecompany_id='' or clerk.onecompany_id is null)  then "
                            + " (select top 1 suser_id from company where  company_id=clerk.company_id and compkind='零售商') else clerk.onecompany_id end as onecompany_id,"
                            + " case when (clerk.onecompany_id='' or  clerk.onecompany_id is null)  then (select top 1 company_na from company where compkind='代理商' and "
                            + " company_id = (select top 1  suser_id from company where company_id=clerk.company_id and compkind='零售商')) else (select top 1 company_na from company "
                            + " where compkind='代理商' and company_id=clerk.onecompany_id) end as onecompany_na,count(*) as looknub,sum(smlook.winning) as winning "
                            + " from captcha..smlook smlook join product on smlook.product_id=product.product_id join clerk on smlook.looktel=clerk.mobile "
                            + " where " + tSql + " group by "
                            + " clerk.onecompany_id,clerk.company_id,product.productyear,product.brand_name,product.prodseries_name, "
                            + " product.modelm,product.colors ) as a group by "
                            + " a.productyear,a.product_name,a.prodkind_name,a.modelm,a.colors,a.onecompany_id, "
                            + " a.onecompany_na order by a.modelm,a.colors", tempTablenName, ref tDataSet))
                        {
                            loginchk.set_userSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        loginchk.set_userSession("ServerUp", "True");
                        return ZipClass.BZipCompress(ConvertTableAndList.OleDataTableToList(tDataSet.Tables[tempTablenName]));

                    // Returns the agent [0] itself plus every non-agent company whose suser_id is
                    // that agent, sorted by company_no.
                    case "FRMAGECLERKCOMPANY":
                        if (!dtWork.GetDataSet("select company_id,company_na,company_h,company_no,compkind,suser_id,area_id from company where  company_id='" + SqlText(tFilterArray[0].Trim()) + "' and "
                            + " compkind='代理商'  union all "
                            + " select company_id,company_na,company_h,company_no,compkind,suser_id,area_id from company where  suser_id='" + SqlText(tFilterArray[0].Trim()) + "' and compkind<>'代理商'"
                            + " order by company_no", tempTablenName, ref tDataSet))
                        {
                            loginchk.set_userSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        loginchk.set_userSession("ServerUp", "True");
                        return ZipClass.BZipCompress(ConvertTableAndList.OleDataTableToList(tDataSet.Tables[tempTablenName]));

                    case "FRMAGECLERK":
                        // Lists the clerks of agent [0]: those of its retailers and those whose
                        // onecompany_id is the agent. age is the current year minus the birth
                        // year, so a clerk born in year Y shows 30 throughout year Y+30, before
                        // and after the birthday. A null clerk_id becomes an empty string.
                        if (!dtWork.GetDataSet("select case when clerk.clerk_id is null then '' else clerk.clerk_id end as clerk_id,clerk.clerk_name,clerk.sex, "
                            + " convert(decimal(4),convert(varchar(4),getdate(),120))-convert(decimal(4),convert(varchar(4),clerk.birthday,120)) as age, "
                            + " convert(varchar(10),clerk.birthday,120) as birthday,clerk.mobile,clerk.winning,clerk.convertwinning,(clerk.winning-clerk.convertwinning) as  "
                            + " SurplusWinning, clerk.bankdeposit,clerk.bankaccount,clerk.bankholder,clerk.addr,case when (clerk.onecompany_id='' or clerk.onecompany_id is null)  "
                            + " then  (select top 1 company_na from company where compkind='代理商' and company_id = (select top 1  suser_id from company where  company_id=clerk.company_id and compkind='零售商')) "
                            + " else (select  top 1 company_na from company  where compkind='代理商' and company_id=clerk.onecompany_id) end as onecompany_na, "
                            + " (select top 1 company.company_na from company where compkind='零售商' and company_id=clerk.company_id) as twocompany_na, "
                            + " case when clerk.soncompany_id='' then '' else (select top 1 company.company_na from company where compkind='分销店' and  company_id=clerk.soncompany_id) end as thrcompany_na,clerk.shopname,clerk.exchangeway,case when (clerk.onecompany_id='' or clerk.onecompany_id is null)   "
                            + " then (select top 1 suser_id from company where company_id=clerk.company_id and compkind='零售商') else clerk.onecompany_id end as onecompany_id, "
                            + " clerk.company_id,clerk.soncompany_id,clerk.recid from clerk where clerk.company_id in (select company_id from company where  "
                            + " compkind='零售商' and suser_id='" + SqlText(tFilterArray[0].Trim()) + "') "
                            + " or clerk.onecompany_id ='" + SqlText(tFilterArray[0].Trim()) + "'  order by clerk.clerk_id", tempTablenName, ref tDataSet))
                        {
                            loginchk.set_userSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        loginchk.set_userSession("ServerUp", "True");

                        // The table goes through ConvertTableToList<DownClerk> instead of
                        // OleDataTableToList, so the clerk rows come back as typed items.
                        return ZipClass.BZipCompress(ConvertTableAndList.ConvertTableToList<DownClerk>(tDataSet.Tables[tempTablenName]));


                    case "FRMAGEMOBILEDETAIL":
                        // The end date gets one day added and is compared with a strict <, so
                        // every look on the end day is included whatever its time. For start S and
                        // end E, the condition becomes lookdate>=S and lookdate<E+1.
                        DateTime tStart = DateTime.Parse(tFilterArray[0].Trim());
                        DateTime tEnd = DateTime.Parse(tFilterArray[1].Trim());
                        // [2] is a required agent matched on smlook.onecompany_id. The company
                        // levels [3] to [5] and the code filters [6] to [8] follow the
                        // FRMMOBILEDETAIL pattern.
                        tSql = "smlook.lookdate>=''" + tStart.ToString("yyyy-MM-dd") + "'' and smlook.lookdate<''" + tEnd.AddDays(1).ToString("yyyy-MM-dd")
                            + "'' and  smlook.onecompany_id=''" + SqlText(SqlText(tFilterArray[2].Trim())) + "''";

                        if (tFilterArray[5] != "全部")
                        {
                            tSql = tSql + " and smlook.twocompany_id=''" + SqlText(SqlText(tFilterArray[5].Trim())) + "''";
                        }
                        else
                        {
                            if (tFilterArray[4] != "全部")
                            {
                                tSql = tSql + " and smlook.twocompany_id in (select company_id from company where compkind=''零售商'' and  company_h=" + int.Parse(tFilterArray[4].Trim())
                                    + ")";
                            }
                            else
                            {
                                if (tFilterArray[3] != "全部")
                                {
                                    tSql = tSql + " and smlook.twocompany_id in (select company_id from company where compkind=''零售商'' and company_h  in (select company_no from company "
                                        + " where company_h=" + int.Parse(tFilterArray[3].Trim()) + " and compkind=''区域''))";
                                }
                            }
                        }

                        if (tFilterArray[6] != "全部")
                        {
                            tSql = tSql + " and smlook.barcode=''" + SqlText(SqlText(tFilterArray[6].Trim())) + "''";
                        }

                        if (tFilterArray[7] != "全部")
                        {
                            tSql = tSql + " and smlook.acode=''" + SqlText(SqlText(tFilterArray[7].Trim())) + "''";
                        }

                        if (tFilterArray[8] != "全部")
                        {
                            tSql = tSql + " and smlook.looktel=''" + SqlText(SqlText(tFilterArray[8].Trim())) + "''";
                        }

                        // [9] has only two outcomes besides 全部: 短信 keeps phones absent from
                        // WeiXinRegInfo, and any other value keeps phones present there.
                        if (tFilterArray[9] != "全部")
                        {
                            if (tFilterArray[9].Equals("短信"))
                            {
                                tSql += @" and smlook.looktel not in (select mobile from dbo.WeiXinRegInfo)";
                            }
                            else
                            {
                                tSql += @" and smlook.looktel  in (select mobile from dbo.WeiXinRegInfo)";
                            }
                        }

                        if (!dtWork.GetDataSet("exec P_SmsAgeDetail '" + tSql + "'", tempTablenName, ref tDataSet))
                        {
                            loginchk.set_userSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }

                        loginchk.set_userSession("ServerUp", "True");
                        return ZipClass.BZipCompress(ConvertTableAndList.OleDataTableToList(tDataSet.Tables[tempTablenName]));
                    // Registered-clerk detail scoped to one agent. [0] and [1] bound the date
                    // inclusively and [2] is the agent. A retailer in [3] restricts directly, and
                    // only a six-element array with [3]=全部 applies [5] (a company_h number) or,
                    // failing that, [4] (a region's parent).
                    case "FRMAGECLERKOKREGLOOK":
                        tSql = @"smlook.lookdate>=''" + SqlText(SqlText(tFilterArray[0].Trim())) + "'' and smlook.lookdate<=''" + tFilterArray[1].Trim() +
                            "'' and  smlook.onecompany_id=''" + SqlText(SqlText(tFilterArray[2].Trim())) + "'')";

                        if (tFilterArray[3].Trim() != "全部")
                        {
                            tSql += " and smlook.twocompany_id=''" + SqlText(SqlText(tFilterArray[3].Trim())) + "''";
                        }

                        // tFilterArray.Length == 6 switches on the extra area levels, so a
                        // five-element array skips them even when [3] is 全部.
                        if (tFilterArray.Length == 6 && tFilterArray[3].Trim() == "全部")
                        {
                            if (tFilterArray[5].Trim() != "全部")
                            {
                                tSql += " and smlook.twocompany_id in (select company_id from company where compkind=''零售商'' and  company_h=" + int.Parse(tFilterArray[5].Trim())
                                    + ")";
                            }
                            else
                            {
                                if (tFilterArray[4].Trim() != "全部")
                                {
                                    tSql += " and smlook.twocompany_id in (select company_id from company where compkind=''零售商'' and  company_h in (select company_no from company where compkind=''区域'' and company_h=" + int.Parse(tFilterArray[4].Trim())
                                        + "))";
                                }
                            }
                        }

                        // P_SmsOcOkRegDetail takes only the condition, with no tProperty argument.
                        if (!dtWork.GetDataSet("exec P_SmsOcOkRegDetail '" + tSql + "' ", tempTablenName, ref tDataSet))
                        {
                            loginchk.set_userSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        loginchk.set_userSession("ServerUp", "True");
                        return ZipClass.BZipCompress(ConvertTableAndList.OleDataTableToList(tDataSet.Tables[tempTablenName]));

                    // Has the same structure as FRMAGECLERKOKREGLOOK but scopes through
                    // clerk.company_id among the agent's retailers, and calls P_SmsOcOkRegSum.
                    case "FRMAGECLERKOKREGSUM":
                        tSql = "smlook.lookdate>=''" + SqlText(SqlText(tFilterArray[0].Trim())) + "'' and smlook.lookdate<=''" + tFilterArray[1].Trim() +
                            "'' and  clerk.company_id in (select company_id from company where compkind=''零售商'' and suser_id=''" + SqlText(SqlText(tFilterArray[2].Trim())) + "'')";

                        if (tFilterArray[3].Trim() != "全部")
                        {
                            tSql += " and clerk.company_id=''" + SqlText(SqlText(tFilterArray[3].Trim())) + "''";
                        }

                        if (tFilterArray.Length == 6 && tFilterArray[3].Trim() == "全部")
                        {
                            if (tFilterArray[5].Trim() != "全部")
                            {
                                tSql += " and clerk.company_id in (select company_id from company where compkind=''零售商'' and  company_h=" + int.Parse(tFilterArray[5].Trim())
                                    + ")";
                            }
                            else
                            {
                                if (tFilterArray[4].Trim() != "全部")
                                {
                                    tSql += " and clerk.company_id in (select company_id from company where compkind=''零售商'' and  company_h in (select company_no from company where compkind=''区域'' and company_h=" + int.Parse(tFilterArray[4].Trim())
                                        + "))";
                                }
                            }
                        }

                        if (!dtWork.GetDataSet("exec P_SmsOcOkRegSum '" + tSql + "' ", tempTablenName, ref tDataSet))
                        {
                            loginchk.set_userSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        loginchk.set_userSession("ServerUp", "True");
                        return ZipClass.BZipCompress(ConvertTableAndList.OleDataTableToList(tDataSet.Tables[tempTablenName]));

                    // Scopes clerks to the agent's retailers and applies the same optional
                    // sixth-element area levels, with both dates through SqlText. Sent to
                    // P_SmsOcNoRegDetail.
                    case "FRMAGECLERKNOREGLOOK":
                        tSql = "smlook.lookdate>=''" + SqlText(SqlText(tFilterArray[0].Trim())) + "'' and smlook.lookdate<=''" + SqlText(SqlText(tFilterArray[1].Trim())) + "''" +
                        " and  clerk.company_id in (select company_id from company where compkind=''零售商'' and suser_id=''" + SqlText(SqlText(tFilterArray[2].Trim())) + "'')";

                        if (tFilterArray[3].Trim() != "全部")
                        {
                            tSql += " and clerk.company_id=''" + SqlText(SqlText(tFilterArray[3].Trim())) + "''";
                        }

                        if (tFilterArray.Length == 6 && tFilterArray[3].Trim() == "全部")
                        {
                            if (tFilterArray[5].Trim() != "全部")
                            {
                                tSql += " and clerk.company_id in (select company_id from company where compkind=''零售商'' and  company_h=" + int.Parse(tFilterArray[5].Trim())
                                    + ")";
                            }
                            else
                            {
                                if (tFilterArray[4].Trim() != "全部")
                                {
                                    tSql += " and clerk.company_id in (select company_id from company where compkind=''零售商'' and  company_h in (select company_no from company where compkind=''区域'' and company_h=" + int.Parse(tFilterArray[4].Trim())
                                        + "))";
                                }
                            }
                        }

                        if (!dtWork.GetDataSet("exec P_SmsOcNoRegDetail '" + tSql + "' ", tempTablenName, ref tDataSet))
                        {
                            loginchk.set_userSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        loginchk.set_userSession("ServerUp", "True");
                        return ZipClass.BZipCompress(ConvertTableAndList.OleDataTableToList(tDataSet.Tables[tempTablenName]));

                    // Same filter as FRMAGECLERKNOREGLOOK, sent to P_SmsOcNoRegSum.
                    case "FRMAGECLERKNOREGSUM":
                        tSql = "smlook.lookdate>=''" + SqlText(SqlText(tFilterArray[0].Trim())) + "'' and smlook.lookdate<=''" + SqlText(SqlText(tFilterArray[1].Trim())) + "''" +
                            " and  clerk.company_id in (select company_id from company where compkind=''零售商'' and suser_id=''" + SqlText(SqlText(tFilterArray[2].Trim())) + "'')";

                        if (tFilterArray[3].Trim() != "全部")
                        {
                            tSql += " and clerk.company_id=''" + SqlText(SqlText(tFilterArray[3].Trim())) + "''";
                        }

                        if (tFilterArray.Length == 6 && tFilterArray[3].Trim() == "全部")
                        {
                            if (tFilterArray[5].Trim() != "全部")
                            {
                                tSql += " and clerk.company_id in (select company_id from company where compkind=''零售商'' and  company_h=" + int.Parse(tFilterArray[5].Trim())
                                    + ")";
                            }
                            else
                            {
                                if (tFilterArray[4].Trim() != "全部")
                                {
                                    tSql += " and clerk.company_id in (select company_id from company where compkind=''零售商'' and  company_h in (select company_no from company where compkind=''区域'' and company_h=" + int.Parse(tFilterArray[4].Trim())
                                        + "))";
                                }
                            }
                        }

                        if (!dtWork.GetDataSet("exec P_SmsOcNoRegSum '" + tSql + "' ", tempTablenName, ref tDataSet))
                        {
                            loginchk.set_userSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        loginchk.set_userSession("ServerUp", "True");
                        return ZipClass.BZipCompress(ConvertTableAndList.OleDataTableToList(tDataSet.Tables[tempTablenName]));

                    // Uses the FRMMOBILEDETAIL filters for [0] to [5]. [6] matches clerk.mobile
                    // and [7] is the optional area user. Sent to P_SmsClerkMobileSum.
                    case "FRMCLERKSMSSUM":
                        tSql = "smlook.lookdate>=''" + SqlText(SqlText(tFilterArray[0].Trim())) + "'' and smlook.lookdate<=''" + SqlText(SqlText(tFilterArray[1].Trim())) + "''";

                        if (tFilterArray[2] != "全部")
                        {
                            tSql = tSql + " and ((smlook.twocompany_id<>'''' and smlook.twocompany_id in (select company_id from company where suser_id=''" + SqlText(SqlText(tFilterArray[2].Trim())) + "'' and "
                            + " company.compkind=''零售商'')) or (smlook.onecompany_id<>'''' and smlook.onecompany_id=''" + SqlText(SqlText(tFilterArray[2].Trim())) + "''))";
                        }

                        if (tFilterArray[5] != "全部")
                        {
                            tSql = tSql + " and smlook.twocompany_id=''" + SqlText(SqlText(tFilterArray[5].Trim())) + "''";
                        }
                        else
                        {
                            if (tFilterArray[4] != "全部")
                            {
                                tSql = tSql + " and smlook.twocompany_id in (select company_id from company where compkind=''零售商'' and  company_h=" + int.Parse(tFilterArray[4].Trim())
                                    + ")";
                            }
                            else
                            {
                                if (tFilterArray[3] != "全部")
                                {
                                    tSql = tSql + " and smlook.twocompany_id in (select company_id from company where compkind=''零售商'' and company_h  in (select company_no from company "
                                        + " where company_h=" + int.Parse(tFilterArray[3].Trim()) + " and compkind=''区域''))";
                                }
                            }
                        }

                        if (tFilterArray[6] != "全部")
                        {
                            tSql = tSql + " and clerk.mobile=''" + SqlText(SqlText(tFilterArray[6].Trim())) + "''";
                        }

                        if (!string.IsNullOrEmpty(tFilterArray[7].Trim()))
                        {
                            tSql = tSql + " and ((smlook.twocompany_id<>'''' and smlook.twocompany_id in (select company_id from company where compkind=''零售商'' "
                            + " and company_h in (select area_no from compright where suser_id=''" + SqlText(SqlText(tFilterArray[7].Trim())) + "''))) or (smlook.onecompany_id<>'''' "
                            + " and smlook.onecompany_id in (select suser_id from company where compkind=''零售商'' and company_h in (select area_no from "
                            + " compright where suser_id=''" + SqlText(SqlText(tFilterArray[7].Trim())) + "'') group by suser_id)))";
                        }

                        if (!dtWork.GetDataSet("exec P_SmsClerkMobileSum '" + tSql + "' ", tempTablenName, ref tDataSet))
                        {
                            loginchk.set_userSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        loginchk.set_userSession("ServerUp", "True");
                        return ZipClass.BZipCompress(ConvertTableAndList.OleDataTableToList(tDataSet.Tables[tempTablenName]));

                    // Builds the same filter as FRMCLERKSMSSUM and sends it to
                    // P_SmsClerkMobileDetail.
                    case "FRMCLERKSMSDETAIL":
                        tSql = "smlook.lookdate>=''" + SqlText(SqlText(tFilterArray[0].Trim())) + "'' and smlook.lookdate<=''" + SqlText(SqlText(tFilterArray[1].Trim())) + "''";

                        if (tFilterArray[2] != "全部")
                        {
                            tSql = tSql + " and ((smlook.twocompany_id<>'''' and smlook.twocompany_id in (select company_id from company where suser_id=''" + SqlText(SqlText(tFilterArray[2].Trim())) + "'' and "
                            + "company.compkind=''零售商'')) or (smlook.onecompany_id<>'''' and smlook.onecompany_id=''" + SqlText(SqlText(tFilterArray[2].Trim())) + "''))";
                        }

                        if (tFilterArray[5] != "全部")
                        {
                            tSql = tSql + " and smlook.twocompany_id=''" + SqlText(SqlText(tFilterArray[5].Trim())) + "''";
                        }
                        else
                        {
                            if (tFilterArray[4] != "全部")
                            {
                                tSql = tSql + " and smlook.twocompany_id in (select company_id from company where compkind=''零售商'' and  company_h=" + int.Parse(tFilterArray[4].Trim())
                                    + ")";
                            }
                            else
                            {
                                if (tFilterArray[3] != "全部")
                                {
                                    tSql = tSql + " and smlook.twocompany_id in (select company_id from company where compkind=''零售商'' and company_h  in (select company_no from company "
                                        + " where company_h=" + int.Parse(tFilterArray[3].Trim()) + " and compkind=''区域''))";
                                }
                            }
                        }

                        if (tFilterArray[6] != "全部")
                        {
                            tSql = tSql + " and clerk.mobile=''" + SqlText(SqlText(tFilterArray[6].Trim())) + "''";
                        }

                        if (!string.IsNullOrEmpty(tFilterArray[7].Trim()))
                        {
                            tSql = tSql + " and ((smlook.twocompany_id<>'''' and smlook.twocompany_id in (select company_id from company where compkind=''零售商'' "
                            + " and company_h in (select area_no from compright where suser_id=''" + SqlText(SqlText(tFilterArray[7].Trim())) + "''))) or (smlook.onecompany_id<>'''' "
                            + " and smlook.onecompany_id in (select suser_id from company where compkind=''零售商'' and company_h in (select area_no from "
                            + " compright where suser_id=''" + SqlText(SqlText(tFilterArray[7].Trim())) + "'') group by suser_id)))";
                        }

                        if (!dtWork.GetDataSet("exec P_SmsClerkMobileDetail '" + tSql + "' ", tempTablenName, ref tDataSet))
                        {
                            loginchk.set_userSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        loginchk.set_userSession("ServerUp", "True");
                        return ZipClass.BZipCompress(ConvertTableAndList.OleDataTableToList(tDataSet.Tables[tempTablenName]));

                    // Agent-side sum. [2] compares smlook.onecompany_id directly instead of also
                    // reaching through retailers, and there is no area-user element, so seven
                    // elements suffice.
                    case "FRMAGECLERKSMSSUM":
                        tSql = "smlook.lookdate>=''" + SqlText(SqlText(tFilterArray[0].Trim())) + "'' and smlook.lookdate<=''" + SqlText(SqlText(tFilterArray[1].Trim())) + "''";

                        if (tFilterArray[2] != "全部")
                        {
                            tSql = tSql + " and smlook.onecompany_id=''" + SqlText(SqlText(tFilterArray[2].Trim())) + "''";
                        }

                        if (tFilterArray[5] != "全部")
                        {
                            tSql = tSql + " and smlook.twocompany_id=''" + SqlText(SqlText(tFilterArray[5].Trim())) + "''";
                        }
                        else
                        {
                            if (tFilterArray[4] != "全部")
                            {
                                tSql = tSql + " and smlook.twocompany_id in (select company_id from company where compkind=''零售商'' and  company_h=" + int.Parse(tFilterArray[4].Trim())
                                    + ")";
                            }
                            else
                            {
                                if (tFilterArray[3] != "全部")
                                {
                                    tSql = tSql + " and smlook.twocompany_id in (select company_id from company where compkind=''零售商'' and company_h  in (select company_no from company "
                                        + " where company_h=" + int.Parse(tFilterArray[3].Trim()) + " and compkind=''区域''))";
                                }
                            }
                        }

                        if (tFilterArray[6] != "全部")
                        {
                            tSql = tSql + " and clerk.mobile=''" + SqlText(SqlText(tFilterArray[6].Trim())) + "''";
                        }

                        if (!dtWork.GetDataSet("exec P_SmsAgeClerkMobileSum '" + tSql + "' ", tempTablenName, ref tDataSet))
                        {
                            loginchk.set_userSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        loginchk.set_userSession("ServerUp", "True");
                        return ZipClass.BZipCompress(ConvertTableAndList.OleDataTableToList(tDataSet.Tables[tempTablenName]));

                    // Calls the same P_SmsClerkMobileDetail as FRMCLERKSMSDETAIL, but every
                    // company filter tests clerk columns rather than smlook ones, so a look is
                    // placed by the clerk's current company.
                    case "FRMAGECLERKSMSDETAIL":
                        tSql = "smlook.lookdate>=''" + SqlText(SqlText(tFilterArray[0].Trim())) + "'' and smlook.lookdate<=''" + SqlText(SqlText(tFilterArray[1].Trim())) + "''";

                        if (tFilterArray[2] != "全部")
                        {
                            tSql = tSql + " and ((clerk.company_id<>'''' and clerk.company_id in (select company_id from company where suser_id=''" + SqlText(SqlText(tFilterArray[2].Trim())) + "'' and "
                            + "company.compkind=''零售商'')) or (clerk.onecompany_id<>'''' and clerk.onecompany_id=''" + SqlText(SqlText(tFilterArray[2].Trim())) + "''))";
                        }

                        if (tFilterArray[5] != "全部")
                        {
                            tSql = tSql + " and clerk.company_id=''" + SqlText(SqlText(tFilterArray[5].Trim())) + "''";
                        }
                        else
                        {
                            if (tFilterArray[4] != "全部")
                            {
                                tSql = tSql + " and clerk.company_id in (select company_id from company where compkind=''零售商'' and  company_h=" + int.Parse(tFilterArray[4].Trim())
                                    + ")";
                            }
                            else
                            {
                                if (tFilterArray[3] != "全部")
                                {
                                    tSql = tSql + " and clerk.company_id in (select company_id from company where compkind=''零售商'' and company_h  in (select company_no from company "
                                        + " where company_h=" + int.Parse(tFilterArray[3].Trim()) + " and compkind=''区域''))";
                                }
                            }
                        }

                        if (tFilterArray[6] != "全部")
                        {
                            tSql = tSql + " and clerk.mobile=''" + SqlText(SqlText(tFilterArray[6].Trim())) + "''";
                        }

                        if (!dtWork.GetDataSet("exec P_SmsClerkMobileDetail '" + tSql + "' ", tempTablenName, ref tDataSet))
                        {
                            loginchk.set_userSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        loginchk.set_userSession("ServerUp", "True");
                        return ZipClass.BZipCompress(ConvertTableAndList.OleDataTableToList(tDataSet.Tables[tempTablenName]));

                    // Lists locked clerks (iflock=1) whose lockdate lies in the range from start
                    // up to but not including end. [2] is the agent, [3] to [5] are the company
                    // levels and [6] is a mobile.
                    case "FRMCLERKUNLOCK":
                        tSql = "clerk.lockdate>='" + DateTime.Parse(tFilterArray[0].Trim()).ToString("yyyy-MM-dd") + "' and clerk.lockdate<'" +
                          DateTime.Parse(tFilterArray[1].Trim()).ToString("yyyy-MM-dd") + "' and  clerk.iflock=1";
                        if (tFilterArray[2] != "全部")
                        {
                            tSql = tSql + " and clerk.company_id in (select company_id from company where suser_id='" + SqlText(tFilterArray[2].Trim()) + "' and company.compkind='零售商')";
                        }

                        if (tFilterArray[5] != "全部")
                        {
                            tSql = tSql + " and clerk.company_id='" + SqlText(tFilterArray[5].Trim()) + "'";
                        }
                        else
                        {
                            if (tFilterArray[4] != "全部")
                            {
                                tSql = tSql + " and clerk.company_id in (select company_id from company where compkind='零售商' and  company_h=" + int.Parse(tFilterArray[4].Trim())
                                    + ")";
                            }
                            else
                            {
                                if (tFilterArray[3] != "全部")
                                {
                                    tSql = tSql + " and clerk.company_id in (select company_id from company where compkind='零售商' and company_h  in (select company_no from company "
                                        + " where company_h=" + int.Parse(tFilterArray[3].Trim()) + " and compkind='区域'))";
                                }
                            }
                        }

                        if (tFilterArray[6] != "全部")
                        {
                            tSql = tSql + " and clerk.mobile='" + SqlText(tFilterArray[6].Trim()) + "'";
                        }

                        if (!dtWork.GetDataSet("select case when clerk.clerk_id is null then '' else clerk.clerk_id end as clerk_id,clerk.clerk_name,clerk.mobile, "
                            + "(select top 1 company.company_na from company where compkind='零售商' and company_id=clerk.company_id) as twocompany_na, "
                            + "case when clerk.soncompany_id='' then '' else (select top 1 company.company_na from company where compkind='分销店' and  company_id=clerk.soncompany_id) "
                            + "end as thrcompany_na,clerk.lockdate,clerk.barcode from clerk  where " + tSql,
                            tempTablenName, ref tDataSet))
                        {
                            loginchk.set_userSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        loginchk.set_userSession("ServerUp", "True");
                        return ZipClass.BZipCompress(ConvertTableAndList.OleDataTableToList(tDataSet.Tables[tempTablenName]));

                    // Lists clerks with a blank or null company_id whose uprecndate lies in the
                    // range from start up to but not including end, optionally for one mobile [2].
                    case "FRMCLERKBELONGSET":
                        tFilter = " clerk.uprecndate>='" + DateTime.Parse(tFilterArray[0].Trim()).ToString("yyyy-MM-dd") + "' and clerk.uprecndate<'" +
                           DateTime.Parse(tFilterArray[1].Trim()).ToString("yyyy-MM-dd") + "' and  (clerk.company_id='' or clerk.company_id is null) ";
                        if (tFilterArray[2].Trim() != "全部")
                        {
                            tFilter = tFilter + " and clerk.mobile='" + SqlText(tFilterArray[2].Trim()) + "'";
                        }
                        if (!dtWork.GetDataSet("select clerk.mobile,clerk.clerk_name,clerk.addr,clerk.shopname from clerk where " + tFilter,
                            tempTablenName, ref tDataSet))
                        {
                            loginchk.set_userSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        loginchk.set_userSession("ServerUp", "True");
                        return ZipClass.BZipCompress(ConvertTableAndList.OleDataTableToList(tDataSet.Tables[tempTablenName]));

                    // [0] and [1] are joined as year-month and compared with
                    // convert(varchar(7),lookdate,120), which yields the zero-padded form yyyy-mm,
                    // so month 3 must arrive as 03 to match. ifErr=0, relook=0 and an agent
                    // company are always required, and [2] to [7] add agent and product filters.
                    case "FRMSMSDAYREPT":
                        tProperty = tFilterArray[0].Trim() + "-" + tFilterArray[1].Trim();
                        tFilter = " convert(varchar(7),smlook.lookdate,120)='" + tProperty.Trim() + "' and smlook.ifErr=0 and  " +
                            " smlook.relook =0 and company.compkind='代理商' ";
                        if (tFilterArray[2].Trim() != "全部")
                        {
                            tFilter = tFilter + " and smlook.onecompany_id='" + SqlText(tFilterArray[2].Trim()) + "'";
                        }

                        if (tFilterArray[3].Trim() != "全部")
                        {
                            tFilter = tFilter + " and product.productyear='" + SqlText(tFilterArray[3].Trim()) + "'";
                        }

                        if (tFilterArray[4].Trim() != "全部")
                        {
                            tFilter = tFilter + " and product.brand_name='" + SqlText(tFilterArray[4].Trim()) + "'";
                        }

                        if (tFilterArray[5].Trim() != "全部")
                        {
                            tFilter = tFilter + " and product.prodseries_name='" + SqlText(tFilterArray[5].Trim()) + "'";
                        }

                        if (tFilterArray[6].Trim() != "全部")
                        {
                            tFilter = tFilter + " and product.modelm='" + SqlText(tFilterArray[6].Trim()) + "'";
                        }

                        if (tFilterArray[7].Trim() != "全部")
                        {
                            tFilter = tFilter + " and product.colors='" + SqlText(tFilterArray[7].Trim()) + "'";
                        }
                        // substring(...,9,2) of the yyyy-mm-dd text is the day of the month,
                        // giving one row per day, product label name(year) and agent. count(*)
                        // counts the matching looks and is labelled winning.
                        if (!dtWork.GetDataSet("select substring(convert(varchar(10),smlook.lookdate,120),9,2) as lookdate,rtrim(product.product_name)"
                            + "+'('+ rtrim(product.productyear)+')' as product_name, smlook.onecompany_id,company.company_na as onecompany_na,company.busikind,count(*) as winning "
                            + "from captcha..smlook smlook  join product on smlook.product_id=product.product_id join company on smlook.onecompany_id=company.company_id "
                            + " where " + tFilter + " group by "
                            + "substring(convert(varchar(10),smlook.lookdate,120),9,2),rtrim(product.product_name)+'('+ rtrim(product.productyear)+')', "
                            + "smlook.onecompany_id,company.company_na,company.busikind order by substring(convert(varchar(10),smlook.lookdate,120),9,2), "
                            + "rtrim(product.product_name)+'('+ rtrim(product.productyear)+')',smlook.onecompany_id,company.company_na,company.busikind ",
                            tempTablenName, ref tDataSet))
                        {
                            loginchk.set_userSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        loginchk.set_userSession("ServerUp", "True");
                        return ZipClass.BZipCompress(ConvertTableAndList.OleDataTableToList(tDataSet.Tables[tempTablenName]));

                    // Uses the same filters as the daily report, but with a real date range that
                    // excludes the end date and grouping by the full yyyy-mm-dd day.
                    case "FRMSMSWEEKREPT":
                        tFilter = " smlook.lookdate>='" + DateTime.Parse(tFilterArray[0].Trim()).ToString("yyyy-MM-dd") + "' and smlook.lookdate<'" +
                            DateTime.Parse(tFilterArray[1].Trim()).ToString("yyyy-MM-dd") + "'  and smlook.ifErr=0 and  smlook.relook =0 and company.compkind='代理商' ";
                        if (tFilterArray[2].Trim() != "全部")
                        {
                            tFilter = tFilter + " and smlook.onecompany_id='" + SqlText(tFilterArray[2].Trim()) + "'";
                        }

                        if (tFilterArray[3].Trim() != "全部")
                        {
                            tFilter = tFilter + " and product.productyear='" + SqlText(tFilterArray[3].Trim()) + "'";
                        }

                        if (tFilterArray[4].Trim() != "全部")
                        {
                            tFilter = tFilter + " and product.brand_name='" + SqlText(tFilterArray[4].Trim()) + "'";
                        }

                        if (tFilterArray[5].Trim() != "全部")
                        {
                            tFilter = tFilter + " and product.prodseries_name='" + SqlText(tFilterArray[5].Trim()) + "'";
                        }

                        if (tFilterArray[6].Trim() != "全部")
                        {
                            tFilter = tFilter + " and product.modelm='" + SqlText(tFilterArray[6].Trim()) + "'";
                        }

                        if (tFilterArray[7].Trim() != "全部")
                        {
                            tFilter = tFilter + " and product.colors='" + SqlText(tFilterArray[7].Trim()) + "'";
                        }
                        if (!dtWork.GetDataSet("select convert(varchar(10),smlook.lookdate,120) as lookdate,rtrim(product.product_name)+'('"
                            + "+ rtrim(product.productyear)+')' as product_name, smlook.onecompany_id,company.company_na as onecompany_na,"
                            + "company.busikind,count(*)  as winning from captcha..smlook smlook  join product on smlook.product_id=product.product_id "
                            + "join company on smlook.onecompany_id=company.company_id "
                            + " where " + tFilter + " group by "
                            + "convert(varchar(10),smlook.lookdate,120),rtrim(product.product_name)+'('"
                            + "+ rtrim(product.productyear)+')', smlook.onecompany_id,company.company_na,company.busikind order by "
                            + "convert(varchar(10),smlook.lookdate,120), rtrim(product.product_name)+'('"
                            + "+ rtrim(product.productyear)+')',smlook.onecompany_id,company.company_na,company.busikind ",
                            tempTablenName, ref tDataSet))
                        {
                            loginchk.set_userSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        loginchk.set_userSession("ServerUp", "True");
                        return ZipClass.BZipCompress(ConvertTableAndList.OleDataTableToList(tDataSet.Tables[tempTablenName]));

                    // Grouping by positions 6 and 7 of yyyy-mm-dd takes the month number alone, so
                    // a range that spans two years puts the same month of both years into one row.
                    case "FRMSMSMONTHREPT":
                        tFilter = " smlook.lookdate>='" + DateTime.Parse(tFilterArray[0].Trim()).ToString("yyyy-MM-dd") + "' and smlook.lookdate<'" +
                            DateTime.Parse(tFilterArray[1].Trim()).ToString("yyyy-MM-dd") + "'  and smlook.ifErr=0 and  smlook.relook =0 and company.compkind='代理商' ";
                        if (tFilterArray[2].Trim() != "全部")
                        {
                            tFilter = tFilter + " and smlook.onecompany_id='" + SqlText(tFilterArray[2].Trim()) + "'";
                        }

                        if (tFilterArray[3].Trim() != "全部")
                        {
                            tFilter = tFilter + " and product.productyear='" + SqlText(tFilterArray[3].Trim()) + "'";
                        }

                        if (tFilterArray[4].Trim() != "全部")
                        {
                            tFilter = tFilter + " and product.brand_name='" + SqlText(tFilterArray[4].Trim()) + "'";
                        }

                        if (tFilterArray[5].Trim() != "全部")
                        {
                            tFilter = tFilter + " and product.prodseries_name='" + SqlText(tFilterArray[5].Trim()) + "'";
                        }

                        if (tFilterArray[6].Trim() != "全部")
                        {
                            tFilter = tFilter + " and product.modelm='" + SqlText(tFilterArray[6].Trim()) + "'";
                        }

                        if (tFilterArray[7].Trim() != "全部")
                        {
                            tFilter = tFilter + " and product.colors='" + SqlText(tFilterArray[7].Trim()) + "'";
                        }
                        if (!dtWork.GetDataSet("select substring(convert(varchar(10),smlook.lookdate,120),6,2) as lookdate,rtrim(product.product_name)"
                             + "+'('+ rtrim(product.productyear)+')' as product_name, smlook.onecompany_id,company.company_na as onecompany_na,"
                            + "company.busikind,count(*)  as winning  from captcha..smlook smlook join product on smlook.product_id=product.product_id "
                            + "join company on  smlook.onecompany_id=company.company_id where " + tFilter + " group by "
                            + "substring(convert(varchar(10),smlook.lookdate,120),6,2), rtrim(product.product_name)+'('"
                            + "+ rtrim(product.productyear)+')',smlook.onecompany_id,company.company_na,company.busikind order by "
                            + "substring(convert(varchar(10),smlook.lookdate,120),6,2),  rtrim(product.product_name)+'('"
                            + "+ rtrim(product.productyear)+')',smlook.onecompany_id,company.company_na,company.busikind ",
                            tempTablenName, ref tDataSet))
                        {
                            loginchk.set_userSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        loginchk.set_userSession("ServerUp", "True");
                        return ZipClass.BZipCompress(ConvertTableAndList.OleDataTableToList(tDataSet.Tables[tempTablenName]));

                    // Ranks products only: looks are grouped by name(year), model and colour
                    // across the whole range, without the agent columns.
                    case "FRMSMSRANKREPT":
                        tFilter = " smlook.lookdate>='" + DateTime.Parse(tFilterArray[0].Trim()).ToString("yyyy-MM-dd") + "' and smlook.lookdate<'" +
                            DateTime.Parse(tFilterArray[1].Trim()).ToString("yyyy-MM-dd") + "'  and smlook.ifErr=0 and  smlook.relook =0 and company.compkind='代理商' ";
                        if (tFilterArray[2].Trim() != "全部")
                        {
                            tFilter = tFilter + " and smlook.onecompany_id='" + SqlText(tFilterArray[2].Trim()) + "'";
                        }

                        if (tFilterArray[3].Trim() != "全部")
                        {
                            tFilter = tFilter + " and product.productyear='" + SqlText(tFilterArray[3].Trim()) + "'";
                        }

                        if (tFilterArray[4].Trim() != "全部")
                        {
                            tFilter = tFilter + " and product.brand_name='" + SqlText(tFilterArray[4].Trim()) + "'";
                        }

                        if (tFilterArray[5].Trim() != "全部")
                        {
                            tFilter = tFilter + " and product.prodseries_name='" + SqlText(tFilterArray[5].Trim()) + "'";
                        }

                        if (tFilterArray[6].Trim() != "全部")
                        {
                            tFilter = tFilter + " and product.modelm='" + SqlText(tFilterArray[6].Trim()) + "'";
                        }

                        if (tFilterArray[7].Trim() != "全部")
                        {
                            tFilter = tFilter + " and product.colors='" + SqlText(tFilterArray[7].Trim()) + "'";
                        }

                        if (!dtWork.GetDataSet("select rtrim(product.product_name)+'('+ rtrim(product.productyear)+')' as product_name,product.modelm,product.colors,"
                            + " count(*)  as winning from captcha..smlook smlook join product on smlook.product_id=product.product_id join company on"
                            + "  smlook.onecompany_id=company.company_id where " + tFilter + " group by "
                            + "rtrim(product.product_name)+'('+ rtrim(product.productyear)+')', product.modelm,product.colors "
                            + "order by rtrim(product.product_name)"
                            + "+'('+ rtrim(product.productyear)+')',product.modelm,product.colors ",
                            tempTablenName, ref tDataSet))
                        {
                            loginchk.set_userSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        loginchk.set_userSession("ServerUp", "True");
                        return ZipClass.BZipCompress(ConvertTableAndList.OleDataTableToList(tDataSet.Tables[tempTablenName]));

                    // Passes three text arguments to P_BarcodeLogist.
                    case "FRMWINNINGLOGIST":
                        if (!dtWork.GetDataSet("exec P_BarcodeLogist '" + SqlText(tFilterArray[0].Trim()) + "','" + SqlText(tFilterArray[1].Trim()) + "','"
                            + SqlText(tFilterArray[2].Trim()) + "'", tempTablenName, ref tDataSet))
                        {
                            loginchk.set_userSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        loginchk.set_userSession("ServerUp", "True");
                        return ZipClass.BZipCompress(ConvertTableAndList.OleDataTableToList(tDataSet.Tables[tempTablenName]));

                    // Returns the clerk rows with mobile [0], so an empty list means no clerk has
                    // that mobile.
                    case "CLERKMOBILEEXISTS":
                        if (!dtWork.GetDataSet("select mobile from clerk where mobile='" + SqlText(tFilterArray[0].Trim()) + "'", tempTablenName, ref tDataSet))
                        {
                            loginchk.set_userSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        loginchk.set_userSession("ServerUp", "True");
                        return ZipClass.BZipCompress(ConvertTableAndList.OleDataTableToList(tDataSet.Tables[tempTablenName]));

                    // Builds the condition for P_SmsClerkLottery: an inclusive date range, agent
                    // [2], company_h [4] or else region parent [3], and optional area user [7].
                    // [6] is parsed as an int and passed as the second argument, so eight elements
                    // are needed.
                    case "FRMCLERKLOTTERY":
                        tSql = @" lookdate>=''" + SqlText(SqlText(tFilterArray[0].Trim())) + "'' and lookdate<=''" +
                            tFilterArray[1].Trim() + "''";
                        if (tFilterArray[2] != "全部")
                        {
                            tSql = tSql + " and ((clerk.company_id<>'''' and clerk.company_id in (select company_id from company where suser_id=''" + SqlText(SqlText(tFilterArray[2].Trim())) + "'' and "
                            + " company.compkind=''零售商'')) or (clerk.onecompany_id<>'''' and clerk.onecompany_id=''" + SqlText(SqlText(tFilterArray[2].Trim())) + "''))";
                        }

                        if (tFilterArray[4] != "全部")
                        {
                            tSql = tSql + " and clerk.company_id in (select company_id from company where compkind=''零售商'' and  company_h=" + int.Parse(tFilterArray[4].Trim())
                                + ")";
                        }
                        else
                        {
                            if (tFilterArray[3] != "全部")
                            {
                                tSql = tSql + " and clerk.company_id in (select company_id from company where compkind=''零售商'' and company_h  in (select company_no from company "
                                    + " where company_h=" + int.Parse(tFilterArray[3].Trim()) + " and compkind=''区域''))";
                            }
                        }

                        // Unless [5] is 重复 (repeat), phones already present in clerkLottery are
                        // left out of the condition.
                        if (tFilterArray[5].Trim() != "重复")
                        {
                            tSql += " and looktel not in(select mobile from clerkLottery)";
                        }

                        if (!string.IsNullOrEmpty(tFilterArray[7].Trim()))
                        {
                            tSql = tSql + " and ((clerk.company_id<>'''' and clerk.company_id in (select company_id from company where compkind=''零售商'' "
                            + " and company_h in (select area_no from compright where suser_id=''" + SqlText(SqlText(tFilterArray[7].Trim())) + "''))) or (clerk.onecompany_id<>''''"
                            + " and clerk.onecompany_id in (select suser_id from company where compkind=''零售商'' and company_h in (select area_no from "
                            + " compright where suser_id=''" + SqlText(SqlText(tFilterArray[7].Trim())) + "'') group by suser_id)))";
                        }

                        if (!dtWork.GetDataSet("exec P_SmsClerkLottery '" + tSql + "'," + int.Parse(tFilterArray[6]) + "",
                            tempTablenName, ref tDataSet))
                        {
                            loginchk.set_userSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        loginchk.set_userSession("ServerUp", "True");
                        return ZipClass.BZipCompress(ConvertTableAndList.OleDataTableToList(tDataSet.Tables[tempTablenName]));

                    // Reads clerkLottery rows with uprecndate from start up to but not including
                    // end. [2] and [3] are substring matches (like '%...%') on mobile and clerk
                    // name.
                    case "FRMDRAW":
                        tSql = "uprecndate>='" + DateTime.Parse(tFilterArray[0].Trim()).ToString("yyyy-MM-dd") + "' and uprecndate<'" +
                            DateTime.Parse(tFilterArray[1].Trim()).ToString("yyyy-MM-dd") + "'";
                        if (tFilterArray[2] != "全部")
                        {
                            tSql = tSql + " and mobile like '%" + SqlText(tFilterArray[2].Trim()) + "%'";
                        }

                        if (tFilterArray[3] != "全部")
                        {
                            tSql = tSql + " and clerk_name like '%" + SqlText(tFilterArray[3].Trim()) + "%'";
                        }

                        if (!dtWork.GetDataSet("select * from clerkLottery where " + tSql,
                            tempTablenName, ref tDataSet))
                        {
                            loginchk.set_userSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        loginchk.set_userSession("ServerUp", "True");
                        return ZipClass.BZipCompress(ConvertTableAndList.OleDataTableToList(tDataSet.Tables[tempTablenName]));

                    case "FRMTIMEPOINTSUSER":
                        // Compared with an empty string rather than 全部: a blank [0] leaves tFilter
                        // empty and returns every agent, while a value narrows the result to one
                        // company_id. A null busikind is shown as 代理商.
                        if (tFilterArray[0].Trim() != "")
                        {
                            tFilter = " and company_id='" + SqlText(tFilterArray[0].Trim()) + "'";
                        }
                        if (!dtWork.GetDataSet("select convert(bit,1) as bchoice,company_id,company_name,company_na,link,tel,corpaddr,isnull(busikind,'代理商') as busikind "
                            + " from company  where compkind='代理商'  " + tFilter,
                            tempTablenName, ref tDataSet))
                        {
                            loginchk.set_userSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        loginchk.set_userSession("ServerUp", "True");
                        return ZipClass.BZipCompress(ConvertTableAndList.OleDataTableToList(tDataSet.Tables[tempTablenName]));

                    // Lists every clerk that has a WeiXinRegInfo row, preselected (bchoice 1),
                    // with resolved agent and retailer names and the WeChat profile fields. It
                    // reads no filter values.
                    case "FRMAUTOSYNCCLERK":
                        if (!dtWork.GetDataSet("select  convert(bit,1) as bchoice,case when clerk.clerk_id is null then '' else clerk.clerk_id end as clerk_id,clerk.clerk_name,clerk.sex,"
                            + "convert(decimal(4),convert(varchar(4),getdate(),120))-convert(decimal(4),convert(varchar(4),clerk.birthday,120)) as age, "
                            + "convert(varchar(10),clerk.birthday,120) as birthday,clerk.mobile,clerk.uprecndate,clerk.bankdeposit,clerk.bankaccount,"
                            + "clerk.bankholder,clerk.addr, case when (clerk.onecompany_id='' or clerk.onecompany_id is null)  then (select top 1 company_na "
                            + "from company where compkind='代理商' and  company_id = (select top 1 suser_id from company where company_id=clerk.company_id and "
                            + "compkind='零售商')) else (select top 1 company_na  from company  where compkind='代理商' and company_id=clerk.onecompany_id) end as "
                            + "onecompany_na,(select top 1 company.company_na from company where compkind='零售商' and company_id=clerk.company_id) as "
                            + "twocompany_na,case when clerk.soncompany_id='' then '' else (select top 1 company.company_na from company where compkind='分销店' and  "
                            + "company_id=clerk.soncompany_id) end as thrcompany_na,clerk.shopname,case when (clerk.onecompany_id='' or clerk.onecompany_id is null)   "
                            + "then (select top 1 suser_id from company where company_id=clerk.company_id and compkind='零售商') else clerk.onecompany_id end "
                            + "as onecompany_id, clerk.company_id,clerk.soncompany_id,clerk.recid,clerk.wx_nickname,clerk.wx_province,clerk.wx_city,WeiXinRegInfo.WeiXinOpenId "
                            + "from clerk   join  WeiXinRegInfo on  WeiXinRegInfo.Mobile=clerk.mobile  "
                            + " order by clerk.clerk_id", tempTablenName, ref tDataSet))
                        {
                            loginchk.set_userSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        loginchk.set_userSession("ServerUp", "True");
                        return ZipClass.BZipCompress(ConvertTableAndList.OleDataTableToList(tDataSet.Tables[tempTablenName]));

                    case "FRMTIMEPOINTPRODUCT":
                        // Each product filter is appended to the empty tFilter with a leading and,
                        // after the fixed product_id like clause in the query.
                        if (tFilterArray[0].Trim() != "全部")
                        {
                            tFilter = tFilter + " and productyear='" + SqlText(tFilterArray[0].Trim()) + "'";
                        }
                        if (tFilterArray[1].Trim() != "全部")
                        {
                            tFilter = tFilter + " and prodseries_name='" + SqlText(tFilterArray[1].Trim()) + "'";
                        }
                        if (tFilterArray[2].Trim() != "全部")
                        {
                            tFilter = tFilter + " and modelm='" + SqlText(tFilterArray[2].Trim()) + "'";
                        }
                        // [4] is tested for blank rather than for 全部 and adds an exact product_id
                        // match. [5] 参与 (participating) keeps winning<>0, and any other non-全部
                        // value keeps winning=0.
                        if (tFilterArray[4].Trim() != "")
                        {
                            tFilter = tFilter + " and product_id='" + SqlText(tFilterArray[4].Trim()) + "'";
                        }
                        if (tFilterArray[5].Trim() != "全部")
                        {
                            if (tFilterArray[5].Trim() == "参与")
                            {
                                tFilter = tFilter + " and winning<>0 ";
                            }
                            else
                            {
                                tFilter = tFilter + " and winning=0 ";
                            }
                        }

                        // [3] is a substring match on product_id, so a blank [3] gives like '%%',
                        // which matches every non-null id.
                        if (!dtWork.GetDataSet("Select convert(bit,1) as bchoice,productyear,brand_name as product_name,prodseries_name as prodkind_name,modelm, "
                         + "colors,price,product_id,winning from product where product_id like '%" + SqlText(tFilterArray[3]) + "%' " + tFilter,
                            tempTablenName, ref tDataSet))
                        {
                            loginchk.set_userSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        // The typed DownProductList conversion runs before ServerUp is set to
                        // True, so a conversion failure reaches the catch and leaves the flag
                        // False.
                        var tDownProductLists = ConvertTableAndList.ConvertTableToList<DownProductList>(tDataSet.Tables[tempTablenName]);
                        loginchk.set_userSession("ServerUp", "True");
                        return ZipClass.BZipCompress(tDownProductLists);

                    case "FRMTIMEPOINTSET":
                        // A non-blank [0] supplies the query's only WHERE clause, recId equal to
                        // the parsed int. A blank [0] returns every time-point row, newest recid
                        // first, with agent and product names from left joins falling back to
                        // empty strings.
                        if (tFilterArray[0].Trim() != "")
                        {
                            tFilter = tFilter + "where timePointSet.recId =" + int.Parse(tFilterArray[0].Trim()) + " ";
                        }
                        if (!dtWork.GetDataSet("select convert(bit,1) as bchoice,timePointSet.recId,convert(varchar(10),startTime,120) as startTime,"
                            + "convert(varchar(10),endTime,120) as endTime,onecompany_id,isnull(company.company_name,'') as onecompany_name,"
                            + "timePointSet.product_id,multiple,value,priority,number,isnull(brand_name,'') as product_name,isnull (prodseries_name,'') as prodkind_name,"
                            + " isnull(modelm,'') as modelm,isnull(colors,'') as colors from timePointSet left join product "
                            + "on product.product_id=timePointSet.product_id  left join  "
                            + "(select company_id,company_name from company  where compkind='代理商') as company on company.company_id="
                            + "timePointSet.onecompany_id " + tFilter + " order by timePointSet.recid desc "
                            , tempTablenName, ref tDataSet))
                        {
                            loginchk.set_userSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        loginchk.set_userSession("ServerUp", "True");
                        return ZipClass.BZipCompress(ConvertTableAndList.OleDataTableToList(tDataSet.Tables[tempTablenName]));

                    case "FRMACTIVITYGIFTSET":
                        // Same pattern for activityGift rows: an optional recId filter, product
                        // details from a left join, newest first.
                        if (tFilterArray[0].Trim() != "")
                        {
                            tFilter = tFilter + "where activityGift.recId =" + int.Parse(tFilterArray[0].Trim()) + " ";
                        }
                        if (!dtWork.GetDataSet("select convert(bit,1) as bchoice,activityGift.recId,activityGift.multiple,activityGift.number,"
                             + "convert(varchar(10),startTime,120) as startTime,convert(varchar(10),endTime,120) as endTime,"
                             + "activityGift.product_id,isnull(brand_name,'') as product_name,"
                             + "isnull(prodseries_name,'') as prodkind_name, isnull(modelm,'') as modelm,isnull(colors,'') as colors "
                             + "from activityGift left join product on product.product_id=activityGift.product_id " + tFilter
                             + " order by activityGift.recid desc "
                            , tempTablenName, ref tDataSet))
                        {
                            loginchk.set_userSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        loginchk.set_userSession("ServerUp", "True");
                        return ZipClass.BZipCompress(ConvertTableAndList.OleDataTableToList(tDataSet.Tables[tempTablenName]));

                    case "FRMCLERKMOBILE":
                        // Ignores tFilterArray and returns the email column of syspass.
                        if (!dtWork.GetDataSet("select email from syspass", tempTablenName, ref tDataSet))
                        {
                            loginchk.set_userSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        loginchk.set_userSession("ServerUp", "True");
                        return ZipClass.BZipCompress(ConvertTableAndList.OleDataTableToList(tDataSet.Tables[tempTablenName]));

                    default:
                        // For an unknown key, the message is the key followed by a does-not-exist
                        // text.
                        loginchk.set_userSession("ServerUp", "False");
                        throw CapturingError.throwErrMsg(tTableName + "，不存在1");
                }

                // Reached only from FRMAGENTWINCHANGEWAY, the single case that ends with break.
                loginchk.set_userSession("ServerUp", "True");
                return ZipClass.BZipCompress(ConvertTableAndList.OleDataTableToList(tDataSet.Tables[tempTablenName]));
            }
            catch (System.Exception ex)
            {
                // Every exception from inside the try lands here, including the CapturingError
                // ones thrown above and parse or index errors. ServerUp is set to False again, and
                // a new error is thrown through CapturingError with the trimmed message.
                loginchk.set_userSession("ServerUp", "False");
                throw CapturingError.throwErrMsg(ex.Message.Trim());
            }

        }
    }
}
