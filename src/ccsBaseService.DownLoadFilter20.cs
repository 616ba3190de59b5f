/*
 * Serves a filtered download of form data. The client sends a compressed SeekCondition and a form
 * name, and gets back a compressed DataSet. After a login check, the method decompresses the
 * filter and branches on the form name. Each branch builds SQL text from the caller's role scope,
 * the listed conditions or getWhereStr. It runs the text through dtWork and compresses the result.
 * Every failure path sets the session value ServerUp to "False" before throwing, and success sets
 * it to "True". The price-config branch also inserts any missing PriceConfig rows before it reads
 * the table back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Services;
using System.Data;

using CCS2012;
using LoginCheck;
using PayWeb;

using SendSMS;

using ConvertDataTableAndList;
using AccessDataSource;
using ZipSerial;
using SoapExceptionHelper;

namespace priteTor
{
    public partial class ccsBaseService : System.Web.Services.WebService
    {
        /// <summary>
        /// Exposed as a session-enabled web method so that SetUserSession can record the ServerUp
        /// flag for this caller.
        /// </summary>
        [WebMethod(EnableSession = true)]
        public byte[] DownLoadFilter20(String pUserLoginId, String tFrmName, byte[] tFilter)
        {

            // A true result from checkUserLoginTime refuses the request before any filter is read.
            // This check sits outside the try, so its exception reaches the client without being
            // rewrapped by the catch below.
            if (checkUserLoginTime(pUserLoginId))
            {
                //增加客户端是否关闭判断标志
                SetUserSession("ServerUp", "False");
                throw priteTor.CapturingError.throwErrMsg("用户登录已过期，请重新登录" + '\n' + dtWork.Errmsg.Trim());
            }

            // Every exception raised inside this block, including the throwErrMsg ones, lands in
            // the catch at the end. There it is rewrapped with only its trimmed message.
            try
            {

                string whereStr = "";
                String tFilterStr = null;

                // The byte array must decompress to a CCS2012.SeekCondition. Any other object
                // makes the cast throw, and the catch reports that as the error.
                CCS2012.SeekCondition tSeekCondition = (CCS2012.SeekCondition)_zip.DeCompress(tFilter);
                DataSet tOutDataSet = new DataSet();
                whereStr = "";
                String sqlStr = "";
                // Form names match case-insensitively and ignore surrounding spaces, so "
                // frmSalary" selects the FRMSALARY branch. A null tFrmName throws here and goes to
                // the catch.
                switch (tFrmName.ToUpper().Trim())
                {
                    #region 促销折扣
                    case "FRMCOMPANYPROMODISC":
                        // The outer distinct keeps only the promotion columns. A promotion linked
                        // to several areas or companies therefore comes back as one row unless a
                        // filter removes some of those links.
                        sqlStr = "select distinct promoid,promoname,promokind,effstartdate,effenddate,contractid,cumkind from (";
                        // coid and cona take the top company whose company_no equals the company_h
                        // of the row's city company. The later coid and city_id filters match
                        // against these derived ids.
                        sqlStr += "select coid=(select top 1 company_id from company where company_no in (select company_h from company where company_id=a.city_id)),";
                        sqlStr += "cona=(select top 1 company_na from company where company_no in (select company_h from company where company_id=a.city_id)),";
                        sqlStr+="saleid=(select sale_id from company where company_id=a.company_id),";
                        // The right join keeps promotions with no promoareacompany row. Their
                        // company_id, city_id and saleid are then null, so any filter on those
                        // columns drops them. The trailing "where 1=1 " lets each later filter
                        // start with "and".
                        sqlStr += "b.promoid,promoname,promokind,effstartdate,effenddate,contractid,cumkind,a.city_id,a.company_id,a.belonecompany_id from promoareacompany as a right join promodisc as b on a.promoid=b.promoid ) as  bb where 1=1 ";
                        // constant[0] carries a user id that scopes the rows. When it is empty or
                        // blank, no scoping clause is added and only the Condlist filters apply.
                        if (!string.IsNullOrEmpty(tSeekCondition.constant[0].Trim()))
                        {
                            DataSet tempSet = new System.Data.DataSet();
                            // The role lookup reads suser_role for that user. Quotes in the id are
                            // doubled so the literal stays closed.
                            if (!dtWork.GetDataSet("select suser_id,suser_role from suser_role where suser_id='" + tSeekCondition.constant[0].Trim().Replace("'", "''") + "'", tFrmName, ref tempSet))
                            {
                                SetUserSession("ServerUp", "False");
                                throw priteTor.CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                            }

                            // Only the first role row is checked. A user with several role rows is
                            // scoped by whichever row the query returns first.
                            if (tempSet.Tables[0].Rows.Count > 0)
                            {
                                // Users in either of these two roles see the companies listed for
                                // them in compright. Everyone else is limited to rows whose saleid
                                // equals their id.
                                if (tempSet.Tables[0].Rows[0]["suser_role"].ToString() == "大区经理" || tempSet.Tables[0].Rows[0]["suser_role"].ToString() == "销售主管")
                                {
                                    sqlStr += " and company_id in ( select company_id from compright where suser_id='" + tSeekCondition.constant[0].Trim().Replace("'", "''") + "' )";
                                }
                                else
                                {
                                    sqlStr += "and saleid='" + tSeekCondition.constant[0].Trim().Replace("'", "''") + "'";
                                }
                            }
                            else
                            {
                                // A user with no suser_role row is scoped the same way as an
                                // ordinary salesperson, by saleid.
                                sqlStr += "and saleid='" + tSeekCondition.constant[0].Trim().Replace("'", "''") + "'";
                            }
                        }
                        // Each condition adds one more "and" clause, so two conditions on the same
                        // field must both hold. Field names match exactly and case-sensitively,
                        // and unknown names are ignored.
                        foreach (SeekConditionParament tcondition in tSeekCondition.Condlist)
                        {
                            // A value of "全部" or an empty value means no restriction on that
                            // field, so the condition is skipped.
                            if (!tcondition.Value.Equals("全部") && !string.IsNullOrEmpty(tcondition.Value))
                            {
                                if (tcondition.Fieldname == "company_id")
                                {
                                    // The operator and value come from ConditionText. For example,
                                    // Mark "in" with Value "'C01','C02'" yields " and company_id
                                    // in('C01','C02')".
                                    sqlStr = sqlStr + " and company_id " + ConditionText(tcondition);
                                }
                                if (tcondition.Fieldname == "saleid")
                                {
                                    sqlStr = sqlStr + " and saleid " + ConditionText(tcondition);
                                }
                                if (tcondition.Fieldname == "belonecompany_id")
                                {
                                    sqlStr = sqlStr + " and belonecompany_id " + ConditionText(tcondition);
                                }
                                if (tcondition.Fieldname == "coid")
                                {
                                    // The client sends a company_no here. The subquery turns it
                                    // into company_id values, which are compared with the derived
                                    // coid.
                                    sqlStr = sqlStr + " and coid in(select company_id from company where company_no=" + dtWork.addPara(tcondition.Value) + ")";
                                }
                                if (tcondition.Fieldname == "city_id")
                                {
                                    sqlStr = sqlStr + " and city_id in (select company_id from company where company_no=" + dtWork.addPara(tcondition.Value) + ")";
                                }
                            }
                        }
                        // Failure text from dtWork is appended after a newline. The catch then
                        // rewraps the exception that is thrown here.
                        if (!dtWork.GetDataSet(sqlStr, tFrmName, ref tOutDataSet))
                        {
                            SetUserSession("ServerUp", "False");
                            throw priteTor.CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        };
                        break;
                    #endregion
                    #region 合同折扣
                    case "FRMCOMPANYPACTDISC":
                        string opstatus = "";
                        // company_C is the company's own company_h. company_P is the company_h of
                        // the company whose company_no equals that value, one level further up.
                        sqlStr = "Select suser_id,sale_id,area_id,provice_id,company_h as company_C,company_P=(select company_h from company as b where b.company_no=company.company_h),contractdisc.contractid,contractdisc.contractname,company.company_id,company.company_na,contractdisc.contractkind, contractdisc.effstartdate,contractdisc.effenddate,contractdisc.cumkind,contractdisc.brandname,contractdisc.contractstart,contractdisc.contractend,contractdisc.recid from contractdisc";
                        // Companies whose compkind is '区域' are left out.
                        sqlStr += " join company on  contractdisc.company_id=company.company_id where company.compkind!='区域' ";
                        // This uses the same role scoping as the promotion branch, but against
                        // company.company_id and company.sale_id.
                        if (!string.IsNullOrEmpty(tSeekCondition.constant[0].Trim()))
                        {
                            DataSet tempSet = new System.Data.DataSet();
                            if (!dtWork.GetDataSet("select suser_id,suser_role from suser_role where suser_id='" + tSeekCondition.constant[0].Trim().Replace("'", "''") + "'", tFrmName, ref tempSet))
                            {
                                SetUserSession("ServerUp", "False");
                                throw priteTor.CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                            }
                            if (tempSet.Tables[0].Rows.Count > 0)
                            {
                                if (tempSet.Tables[0].Rows[0]["suser_role"].ToString() == "大区经理" || tempSet.Tables[0].Rows[0]["suser_role"].ToString() == "销售主管")
                                {
                                    sqlStr += " and company.company_id in ( select company_id from compright where suser_id='" + tSeekCondition.constant[0].Trim().Replace("'", "''") + "' )";
                                }
                                else
                                {
                                    sqlStr += "and company.sale_id='" + tSeekCondition.constant[0].Trim().Replace("'", "''") + "'";
                                }
                            }
                            else
                            {
                                sqlStr += "and company.sale_id='" + tSeekCondition.constant[0].Trim().Replace("'", "''") + "'";
                            }

                        }
                        foreach (SeekConditionParament tcondition in tSeekCondition.Condlist)
                        {
                            if (!tcondition.Value.Equals("全部") && !string.IsNullOrEmpty(tcondition.Value))
                            {
                                if (tcondition.Fieldname == "company_id")
                                {
                                    sqlStr = sqlStr + " and company.company_id " + ConditionText(tcondition);
                                }
                                if (tcondition.Fieldname == "sale_id")
                                {
                                    sqlStr = sqlStr + " and company.sale_id " + ConditionText(tcondition);
                                }
                                if (tcondition.Fieldname == "suser_id")
                                {
                                    sqlStr = sqlStr + " and company.suser_id " + ConditionText(tcondition);
                                }
                                // Field names are matched case-sensitively: "company_p" (lower
                                // case) filters provice_id and "company_C" filters area_id. In
                                // both, a company_no is first mapped to company ids.
                                if (tcondition.Fieldname == "company_p")
                                {
                                    sqlStr = sqlStr + " and provice_id in(select company_id from company where company_no=" + dtWork.addPara(tcondition.Value) + ")";
                                }
                                if (tcondition.Fieldname == "company_C")
                                {
                                    sqlStr = sqlStr + " and area_id in (select company_id from company where company_no=" + dtWork.addPara(tcondition.Value) + ")";
                                }
                                // opstatus adds no SQL clause in the loop. It is kept and decides
                                // below whether the query is wrapped in a date filter.
                                if (tcondition.Fieldname == "opstatus")
                                {
                                    opstatus = tcondition.Value.ToString().Trim();
                                }
                            }
                        }
                        // Only the unwrapped query gets its order by here. The wrapped forms add
                        // order by on the outer select instead, because the inner text must not
                        // already end with one. Any other opstatus value leaves the result
                        // unordered.
                        if (string.IsNullOrEmpty(opstatus))
                        {
                            sqlStr += "  order by contractid asc";
                        }
                        if (opstatus == "生效")
                        {
                            // Rows whose effective period contains today are kept. The date is
                            // formatted with the server's current culture and compared by the
                            // database as a string literal. For example, today between
                            // effstartdate and effenddate keeps a contract running this month.
                            sqlStr = "select * from (" + sqlStr + ") as a  where '" + DateTime.Now.ToShortDateString() + "'  between effstartdate and  effenddate   order by contractid asc";
                        }
                        // This is the complement of the branch above: rows whose effective period
                        // does not contain today.
                        if (opstatus == "失效")
                        {
                            sqlStr = "select * from (" + sqlStr + ") as a  where   '" + DateTime.Now.ToShortDateString() + "'  not between effstartdate and  effenddate   order by contractid asc";
                        }
                        if (!dtWork.GetDataSet(sqlStr, tFrmName, ref tOutDataSet))
                        {
                            SetUserSession("ServerUp", "False");
                            throw priteTor.CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        };
                        break;
                    #endregion
                    #region 标准价格
                    case "FRMCOMPANYSTANDARDPRICE":
                        // This has the same company hierarchy columns as the contract branch, plus
                        // contact and brand details from company.
                        sqlStr = "Select suser_id,sale_id,area_id,provice_id,company_h as company_C,company_P=(select company_h from company as b where b.company_no=company.company_h), company.company_id,company.company_na,company.sale_name,company.tel,company.link,company.brand_name,company.corpaddr,a.cumkind from company ";
                        // The grouped tnomalset subquery yields one row per (company, cumkind)
                        // pair. A company with two cumkind values therefore appears twice.
                        sqlStr += "join (select onecompany_id as company_id,cumkind from tnomalset  group by  onecompany_id,cumkind) as a on company.company_id=a.company_id where company.compkind!='区域'";
                        // The role scoping here mirrors the contract branch.
                        if (!string.IsNullOrEmpty(tSeekCondition.constant[0].Trim()))
                        {

                            DataSet tempSet = new System.Data.DataSet();
                            if (!dtWork.GetDataSet(" select suser_id,suser_role from suser_role where suser_id='" + tSeekCondition.constant[0].Trim().Replace("'", "''") + "'", tFrmName, ref tempSet))
                            {
                                SetUserSession("ServerUp", "False");
                                throw priteTor.CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                            }
                            if (tempSet.Tables[0].Rows.Count > 0)
                            {
                                if (tempSet.Tables[0].Rows[0]["suser_role"].ToString() == "大区经理" || tempSet.Tables[0].Rows[0]["suser_role"].ToString() == "销售主管")
                                {
                                    sqlStr += " and company.company_id in ( select company_id from compright where suser_id='" + tSeekCondition.constant[0].Trim().Replace("'", "''") + "' )";
                                }
                                else
                                {
                                    sqlStr += "and company.sale_id='" + tSeekCondition.constant[0].Trim().Replace("'", "''") + "'";
                                }
                            }
                            else
                            {
                                sqlStr += "and company.sale_id='" + tSeekCondition.constant[0].Trim().Replace("'", "''") + "'";
                            }

                        }
                        // This runs the same condition mapping as the contract branch, without
                        // opstatus.
                        foreach (SeekConditionParament tcondition in tSeekCondition.Condlist)
                        {
                            if (!tcondition.Value.Equals("全部") && !string.IsNullOrEmpty(tcondition.Value))
                            {
                                if (tcondition.Fieldname == "company_id")
                                {
                                    sqlStr = sqlStr + " and company.company_id " + ConditionText(tcondition);
                                }
                                if (tcondition.Fieldname == "sale_id")
                                {
                                    sqlStr = sqlStr + " and company.sale_id " + ConditionText(tcondition);
                                }
                                if (tcondition.Fieldname == "suser_id")
                                {
                                    sqlStr = sqlStr + " and company.suser_id " + ConditionText(tcondition);
                                }
                                if (tcondition.Fieldname == "company_p")
                                {
                                    sqlStr = sqlStr + " and provice_id in(select company_id from company where company_no=" + dtWork.addPara(tcondition.Value) + ")";
                                }
                                if (tcondition.Fieldname == "company_C")
                                {
                                    sqlStr = sqlStr + " and area_id in (select company_id from company where company_no=" + dtWork.addPara(tcondition.Value) + ")";
                                }
                            }
                        }
                        if (!dtWork.GetDataSet(sqlStr, tFrmName, ref tOutDataSet))
                        {
                            SetUserSession("ServerUp", "False");
                            throw priteTor.CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        };
                        break;
                    #endregion
                    #region 价格配置
                    // Condlist is read by position: [0] year, [1] compkind, [2] brand, [3] glass
                    // type. At least four entries are needed, or indexing throws into the catch.
                    case "FRMPRICECONFIG":
                        string[] arrKA = null;
                        string[] arrCompkind = null;
                        string[] arrBrand_id = null;
                        string[] arrGlass = null;
                        string sqlExc = "";
                        // Only the year has its quotes doubled here. It is wrapped in quotes where
                        // it is used.
                        string year = tSeekCondition.Condlist[0].Value.ToString().Replace("'", "''");
                        // Every value in these arrays is already a quoted SQL literal, ready to be
                        // pasted into the statements below.
                        arrKA = new string[] { "'KA'", "''" };
                        // An empty value, "全部" or the quoted "'全部'" all select both default
                        // compkind literals. Any other value becomes a single quoted literal.
                        if (tSeekCondition.Condlist[1].Value == "" || tSeekCondition.Condlist[1].Value == "'全部'" || tSeekCondition.Condlist[1].Value == "全部")
                        {
                            arrCompkind = new string[] { "'批发'", "'零售'" };
                        }
                        else
                        {
                            arrCompkind = new string[] { "'" + tSeekCondition.Condlist[1].Value.Replace("'", "''") + "'" };
                        }
                        if (tSeekCondition.Condlist[2].Value == "" || tSeekCondition.Condlist[2].Value == "'全部'" || tSeekCondition.Condlist[2].Value == "全部")
                        {
                            // With no brand chosen, every brand_name in the brand table is used.
                            // This query fills tOutDataSet, which the final select below refills.
                            if (!dtWork.GetDataSet("select brand_name from brand ", tFrmName, ref tOutDataSet))
                            {
                                SetUserSession("ServerUp", "False");
                                throw priteTor.CapturingError.throwErrMsg(dtWork.Errmsg);
                            }
                            List<string> list = new List<string>();
                            if (tOutDataSet.Tables[0].Rows.Count > 0)
                            {
                                foreach (System.Data.DataRow dr in tOutDataSet.Tables[0].Rows)
                                {
                                    // Brand names are wrapped in quotes to match the quoted form
                                    // of the other arrays. Their inner quotes are not doubled.
                                    list.Add("'" + dr["brand_name"].ToString() + "'");
                                }
                                // When the brand table has no rows, arrBrand_id stays null. The
                                // loops below then throw, and the catch reports that as the error.
                                arrBrand_id = list.ToArray();
                            }
                        }
                        else
                        {
                            // Chosen brands are split on commas and used as given, so each piece
                            // must already be a quoted literal such as 'B1'.
                            arrBrand_id = tSeekCondition.Condlist[2].Value.Split(',');
                        }
                        // With the glass type empty or "全部", both default glass literals are used.
                        if (tSeekCondition.Condlist[3].Value == "" || tSeekCondition.Condlist[3].Value == "'全部'" || tSeekCondition.Condlist[3].Value == "全部")
                        {
                            arrGlass = new string[] { "'太阳架'", "'光学架'" };
                        }
                        else
                        {
                            arrGlass = new string[] { "'" + tSeekCondition.Condlist[3].Value.Replace("'", "''") + "'" };
                        }
                        // Rows are seeded for each combination so that the final read can show
                        // them. With defaults and 3 brands, this is 2 KA × (3 brands × 2 glass for
                        // 批发 + 3 brands for 零售) = 18 checks.
                        for (int i = 0; i < arrKA.Length; i++)
                        {
                            for (int n = 0; n < arrCompkind.Length; n++)
                            {
                                for (int j = 0; j < arrBrand_id.Length; j++)
                                {
                                    // Only the 批发 compkind is keyed by glass type. Other compkinds
                                    // get one row per KA, brand and year, without glasspflood.
                                    if (arrCompkind[n].ToString() == "'批发'")
                                    {
                                        for (int x = 0; x < arrGlass.Length; x++)
                                        {
                                            // An existing row with these exact keys is looked for
                                            // first. An insert happens only when none is found, so
                                            // repeated calls add no duplicates.
                                            if (!dtWork.GetDataSet("select * from  PriceConfig  where KA=" + arrKA[i].ToString() + "and compkind=" + arrCompkind[n].ToString() + " and brand_id = " + arrBrand_id[j].ToString() + " and glasspflood = " + arrGlass[x].ToString() + " and year = '" + year + "'", tFrmName, ref tOutDataSet))
                                            {
                                                SetUserSession("ServerUp", "False");
                                                throw priteTor.CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                                            }
                                            // The existence test reads Tables[0] of tOutDataSet as
                                            // just refilled by the select above.
                                            if (tOutDataSet.Tables[0].Rows.Count == 0)
                                            {
                                                sqlExc = "INSERT INTO PriceConfig (KA,compkind,brand_id,glasspflood,year) VALUES (" + arrKA[i].ToString() + "," + arrCompkind[n].ToString() + "," + arrBrand_id[j].ToString() + "," + arrGlass[x].ToString() + ",'" + year + "')";
                                                if (!dtWork.ExecuteSQL(sqlExc))
                                                {
                                                    SetUserSession("ServerUp", "False");
                                                    throw priteTor.CapturingError.throwErrMsg("删除数据失败！" + '\n' + dtWork.Errmsg);
                                                }
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // This is the non-glass form of the same
                                        // check-then-insert.
                                        if (!dtWork.GetDataSet("select * from  PriceConfig  where  KA=" + arrKA[i].ToString() + "and compkind=" + arrCompkind[n].ToString() + " and brand_id = " + arrBrand_id[j].ToString() + " and year = '" + year + "'", tFrmName, ref tOutDataSet))
                                        {
                                            SetUserSession("ServerUp", "False");
                                            throw priteTor.CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                                        }
                                        if (tOutDataSet.Tables[0].Rows.Count == 0)
                                        {
                                            sqlExc = "INSERT INTO PriceConfig (KA,compkind,brand_id,year) VALUES (" + arrKA[i].ToString() + "," + arrCompkind[n].ToString() + "," + arrBrand_id[j].ToString() + ",'" + year + "')";
                                            if (!dtWork.ExecuteSQL(sqlExc))
                                            {
                                                SetUserSession("ServerUp", "False");
                                                throw priteTor.CapturingError.throwErrMsg("删除数据失败！" + '\n' + dtWork.Errmsg);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        // The seeding above does not narrow the read. The rows returned are chosen
                        // only by getWhereStr, or are all rows of PriceConfig when it yields
                        // nothing.
                        whereStr = getWhereStr(tSeekCondition);
                        if (string.IsNullOrEmpty(whereStr))
                        {
                            sqlStr = "select * from PriceConfig  where 1=1";
                        }
                        else
                        {
                            sqlStr = "select * from PriceConfig  where " + whereStr;
                        }
                        if (!dtWork.GetDataSet(sqlStr, tFrmName, ref tOutDataSet))
                        {
                            SetUserSession("ServerUp", "False");
                            throw priteTor.CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }

                        break;
                    #endregion

                    #region 日志分页
                    // Salary entries are read from Logs where TypeNo is 'Salary'.
                    case "FRMSALARY"://工资及
                        whereStr = getWhereStr(tSeekCondition);
                        if (string.IsNullOrEmpty(whereStr))
                        {
                            // Logs rows are matched to users through content5 equal to
                            // suser_employeeNo. The left joins keep log rows with no matching
                            // user, and for those suser_id and suser_name are null.
                            sqlStr = " select a.*,rtrim(LTrim(c.suser_id))as suser_id,rtrim(ltrim(c.suser_name)) as suser_name from Logs as a left join suser_role as b on a.content5=b.suser_employeeNo  left join suser as c on b.suser_id=c.suser_id where a.TypeNo='Salary'  ";
                        }
                        else
                        {
                            // Any getWhereStr text is added after the TypeNo test with "and", so
                            // it can use the Logs columns under alias a.
                            sqlStr = " select a.*,rtrim(LTrim(c.suser_id))as suser_id,rtrim(ltrim(c.suser_name)) as suser_name from Logs as a left join suser_role as b on a.content5=b.suser_employeeNo  left join suser as c on b.suser_id=c.suser_id where a.TypeNo='Salary' and " + whereStr;
                        }
                        if (!dtWork.GetDataSet(sqlStr, tFrmName, ref tOutDataSet))
                        {
                            SetUserSession("ServerUp", "False");
                            throw priteTor.CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        break;
                    #endregion
                    #region 返点设置
                    // The three filters are passed as strings to the stored procedure
                    // P_CompanyBrandSalesData. A field that is absent from Condlist is passed as
                    // an empty string.
                    case "FRMRETURNRATEINIT"://返点配置
                        string company_id = "";
                        string brand_id = "";
                        string glasspflood = "";

                        foreach (SeekConditionParament tcondition in tSeekCondition.Condlist)
                        {
                            if (tcondition.Fieldname == "company_id")
                            {
                                // Commas become pipes, quotes are removed and "全部" is erased. For
                                // example, "'C01','C02'" becomes "C01|C02", and "全部" becomes an
                                // empty string.
                                company_id = tcondition.Value.Replace(",", "|").Replace("'", "").Replace("全部", "");
                            }
                            if (tcondition.Fieldname == "brand_id")
                            {
                                brand_id = tcondition.Value.Replace(",", "|").Replace("'", "").Replace("全部", "");
                            }
                            if (tcondition.Fieldname == "glasspflood")
                            {
                                glasspflood = tcondition.Value.Replace(",", "|").Replace("'", "").Replace("全部", "");
                            }
                        }
                        // Each argument is wrapped in single quotes. The quotes were already
                        // removed above, so the literals stay closed.
                        string sql = "exec P_CompanyBrandSalesData '" + company_id + "','" + brand_id + "','" + glasspflood + "'";
                        if (!dtWork.GetDataSet(sql, tFrmName, ref tOutDataSet))
                        {
                            SetUserSession("ServerUp", "False");
                            throw priteTor.CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        break;
                    #endregion
                    #region 佣金设置
                    // Commission settings are read with brand, sales-type and salesperson names
                    // resolved by subqueries.
                    case "FRMCOMMISSIONSET":

                        whereStr = getWhereStr(tSeekCondition);
                        if (string.IsNullOrEmpty(whereStr))
                        {
                            sqlStr = " select recid,startdate,enddate,companyType,IsNewArea,areaName,brand_name=(select brand_name from brand where brand_id=brand),brand,glassName,salesType=(SELECT parament FROM SParaDictionary WHERE paratype='佣金所属' and paraid=commissionSet.salestype),salesID,salesName=(select suser_name from suser where suser_id=commissionSet.salesID),saleSbalance from commissionSet ";
                        }
                        else
                        {
                            // With a filter, the select is wrapped as derived table aa. This lets
                            // whereStr refer to computed columns such as brand_name, salesType and
                            // salesName, which are not visible in a plain where clause.
                            sqlStr = "select * from ( select recid,startdate,enddate,companyType,IsNewArea,areaName,brand_name=(select brand_name from brand where brand_id=brand),brand,glassName,salesType=(SELECT parament FROM SParaDictionary WHERE paratype='佣金所属' and paraid=commissionSet.salestype),salesID,salesName=(select suser_name from suser where suser_id=commissionSet.salesID),saleSbalance from commissionSet) as aa where 1=1 and " + whereStr;
                        }
                        if (!dtWork.GetDataSet(sqlStr, tFrmName, ref tOutDataSet))
                        {
                            SetUserSession("ServerUp", "False");
                            throw priteTor.CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());

                        }
                        break;
                    #endregion

                    #region 
                    // An unknown form name is refused. The exception here is caught below and
                    // rethrown with the same message.
                    default:
                        SetUserSession("ServerUp", "False");
                        throw priteTor.CapturingError.throwErrMsg(tFrmName + "，不存在");
                        #endregion 
                }
                // ServerUp is marked "True" only after a branch completes without throwing.
                SetUserSession("ServerUp", "True");
                // The whole DataSet, with all the tables it holds, is compressed back into bytes
                // for the client.
                return _zip.Compress(tOutDataSet);
            }
            catch (Exception e)
            {
                // The flag is reset to "False" on any failure. Only the trimmed message survives
                // into the rethrown exception, so stack details are not passed on.
                SetUserSession("ServerUp", "False");
                throw priteTor.CapturingError.throwErrMsg(e.Message.Trim());
            }
        }

        /// <summary>A condition's operator and value for " and field …": checked by checkSqlText; an in-list as it is, a single value as a parameter of dtWork's next command.</summary>
        private string ConditionText(SeekConditionParament tcondition)
        {
            // checkSqlText runs before Mark or Value is read, so whatever it checks or throws
            // happens before any SQL text is built.
            tcondition.checkSqlText();
            // The Mark test ignores case, so "IN" also passes the value through as it is. For
            // example, Mark "=" with Value "C01" gives "=(" plus addPara("C01") plus ")", while
            // Mark "in" with Value "'A','B'" gives "in('A','B')".
            return tcondition.Mark + "(" + (tcondition.Mark.ToLower().Equals("in") ? tcondition.Value : dtWork.addPara(tcondition.Value)) + ")";
        }

    }
}
