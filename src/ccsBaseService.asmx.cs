/*
 * Returns lookup data for a named client form. It checks the caller's login and doubles single
 * quotes in every filter value. It then picks a SQL statement by the upper-cased form name and
 * runs it through dtWork.GetDataSet into a DataSet table named after the form. The table is
 * converted by ConvertTableAndList.OleDataTableToList and compressed by ZipClass.BZipCompress
 * before it is returned. Filter values are positional, and their meaning and required count differ
 * per form name. Every failure path sets the ServerUp value to "False" through SetUserSession and
 * throws an error from CapturingError.throwErrMsg, and most successful paths set it to "True".
 */
using System;
using System.Data;
using System.Linq;
using System.Runtime.Remoting.Lifetime;
using System.Security.Principal;
using System.Web;
using System.Web.Services;
using AccessDataSource;
using ConvertDataTableAndList;
using LoginCheck;
using PayWeb;
using SendSMS;
using SoapExceptionHelper;
using ZipSerial;
namespace priteTor
{
    public partial class ccsBaseService : System.Web.Services.WebService
    {
        /// <summary>
        /// Web method with ASP.NET session state enabled, which session access inside the call
        /// needs. It takes the login id for the expiry check, the form name that selects the query,
        /// and a positional filter array. It returns a compressed byte array of the selected rows,
        /// or throws. A null or too-short filter array makes any case that indexes it throw inside
        /// the try block, so the caller gets that runtime message through the catch block and not a
        /// database error.
        /// </summary>
        [WebMethod(EnableSession = true)]

        public byte[] DownLoadFilter(string pUserLoginId, string tFrmName, string[] tFilterArray)
        {
            // The login check runs before the try block, so the error thrown here is not wrapped a
            // second time by the catch at the end. A true result from checkUserLoginTime ends the
            // call before any query is built or run.
            if (checkUserLoginTime(pUserLoginId))

            {
                SetUserSession("ServerUp", "False");
                // No query has run yet in this call, so the appended dtWork.Errmsg text is
                // whatever that object holds at this point.
                throw CapturingError.throwErrMsg("用户登录已过期，请重新登录" + '\n' +dtWork.Errmsg.Trim());
            }
            // Declared outside the try block and filled by exactly one case per call; every return
            // reads the table stored under tFrmName from it.
            System.Data.DataSet tDs;
            try
            {
                // A new DataSet per call keeps tables from earlier calls out of the result.
                tDs = new DataSet();
                // Reused by several cases, either as a whole statement or as a WHERE fragment;
                // cases that append to it always assign it first, so the empty start value never
                // reaches the database.
                string tStrSql = "";

                // The null check lets a null array through for forms whose queries read no filter
                // values; forms that do read them throw when indexing, and the catch block reports
                // that.
                if (tFilterArray != null)
                {
                    // Doubles every single quote in place before any case runs, so every later
                    // read of an element sees the doubled form; for example O'Hara becomes
                    // O''Hara. Null elements stay null and fail only where a case calls Trim or
                    // ToUpper on them.
                    for (int tIdx = 0; tIdx < tFilterArray.Length; tIdx++)
                    {
                        if (tFilterArray[tIdx] != null)
                            tFilterArray[tIdx] = tFilterArray[tIdx].Replace("'", "''");
                    }
                }

                // The switch compares the trimmed, upper-cased name, so "frmArea " selects
                // FRMAREA, while GetDataSet and tDs.Tables still receive the untouched tFrmName;
                // the table is stored and read under that same string, so the two stay consistent.
                // A null form name throws here and is reported through the catch block.
                switch (tFrmName.ToUpper().Trim())
                {
                   
                        // Reads the rights rows of one user (filter 0) for one function found by
                        // its display name (filter 1). The FunCode subquery is compared with =, so
                        // SQL Server raises an error if more than one FunctionList row carries
                        // that name, and the query matches nothing when none does.
                        case "FRMRIGHTS":
                        if (!dtWork.GetDataSet("Select * from rights where suser_id=\'" + EscapeSqlValue(tFilterArray[0].Trim()) + "\'"
                        + " and FunCode=(select FunCode from FunctionList where FunNameChs=\'" + EscapeSqlValue(tFilterArray[1].Trim()) + "\') ", tFrmName, ref tDs))
                        {
                            // Each failure path in the switch follows this pattern: ServerUp
                            // becomes "False" first, then the error carries a fixed prefix plus
                            // the trimmed dtWork.Errmsg after a newline, so the client sees the
                            // database's own text.
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        // FRMRIGHTS is the only case that leaves the switch with break; every
                        // other case returns or throws, so the shared success return after the
                        // switch serves this case alone.
                        break;
                    // Lists '零售商' companies below a company given by its numeric company_no in
                    // filter 0, going one or two levels down depending on that company's area_id.
                    case "FRMONECOMPANYSON":
                        {
                            string tStrOut = "";
                            // decimal.Parse rejects non-numeric text with a FormatException, which
                            // the catch block reports. Only the parsed number, not the raw filter
                            // text, is written into the SQL that follows.
                            decimal tCompanyNo = decimal.Parse(tFilterArray[0].Trim());
                            tStrSql = string.Format("select area_id from company where company_no = {0}", tCompanyNo);
                            // ExecuteSQL hands its single value back through tStrOut. The next
                            // test compares it with "0000", so any other value, including empty
                            // text, takes the one-level branch.
                            if (!dtWork.ExecuteSQL(tStrSql, ref tStrOut))
                            {
                                SetUserSession("ServerUp", "False");
                                throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                            }
                            // An area_id of "0000" selects the two-level search. Example: for
                            // company_no 7, the query takes '零售商' rows whose company_h is the
                            // company_no of any company whose own company_h is 7.
                            if (tStrOut.Trim() == "0000")
                            {
                                if (!dtWork.GetDataSet("select company_id,compkind,company_no from company where compkind=\'零售商\' and company_h in (select company_no from company where company_h=" + tCompanyNo + ")", tFrmName, ref tDs))
                                {
                                    SetUserSession("ServerUp", "False");
                                    throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                                }
                            }
                            else
                            {
                                // Any other area_id returns only the '零售商' rows whose company_h
                                // equals the given company_no.
                                if (!dtWork.GetDataSet("select company_id,compkind,company_no from company where compkind=\'零售商\' and company_h=" + tCompanyNo + "", tFrmName, ref tDs))
                                {
                                    SetUserSession("ServerUp", "False");
                                    throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                                }
                            }
                            // ServerUp becomes "True" only after the query has succeeded, just
                            // before conversion and compression; an exception from either step
                            // still reaches the catch block, which sets it back to "False".
                            SetUserSession("ServerUp", "True");
                            // Returning inside the braces keeps control from reaching the next
                            // case label, which C# does not allow to happen implicitly anyway.
                            return ZipClass.BZipCompress(ConvertTableAndList.OleDataTableToList(tDs.Tables[tFrmName]));
                        }
                    case "FRMCREDITMANAGEADD_CUS":
                        // Candidates for credit management: '代理商' companies whose busikind is not
                        // '直营', plus '零售商' companies whose busikind is '直营', ordered by
                        // company_id. A NULL busikind fails both the <> and the = test in SQL, so
                        // such rows never appear.
                        if (!dtWork.GetDataSet("select company_id,company_na from company where (compkind=\'代理商\' and busikind<>\'直营\') or (compkind=\'零售商\' and busikind=\'直营\') order by company_id", tFrmName, ref tDs))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        SetUserSession("ServerUp", "True");
                        return ZipClass.BZipCompress(ConvertTableAndList.OleDataTableToList(tDs.Tables[tFrmName]));
                    // Matches company_id with LIKE but adds no wildcard, so filter 0 acts as an
                    // exact match unless the caller puts % or _ into it. GROUP BY over both
                    // selected columns returns each company_id and salstatus pair once.
                    case "FRMCREDITCOMPANYKEY":
                        if (!dtWork.GetDataSet("select company_id,salstatus from company where (compkind=\'零售商\'and company_id like \'" + tFilterArray[0] + "\')  group by company_id,salstatus  order by company_id ", tFrmName, ref tDs))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        SetUserSession("ServerUp", "True");
                        return ZipClass.BZipCompress(ConvertTableAndList.OleDataTableToList(tDs.Tables[tFrmName]));
                    // Same shape for '分销店' companies, but the appended % turns filter 0 into a
                    // prefix, so "SH01" matches "SH01", "SH0101" and so on. The grouping again
                    // returns each combination of the five columns once.
                    case "FRMCREDITCOMPANY":
                        if (!dtWork.GetDataSet("select company_id,company_name,coperadeBrand_name,storeLevel,salstatus from company where (compkind=\'分销店\'and company_id like \'" + tFilterArray[0] + "%\')  group by company_id,company_name,coperadeBrand_name,storeLevel,salstatus  order by company_id ", tFrmName, ref tDs))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        SetUserSession("ServerUp", "True");
                        return ZipClass.BZipCompress(ConvertTableAndList.OleDataTableToList(tDs.Tables[tFrmName]));
                    // Base credit allocation for a brand (filter 0) and a store level (filter 1),
                    // computed as StandardShowNum times AverUnitPrice; for example, 12 shown
                    // pieces at an average price of 300 give 3600. The product column has no
                    // alias. The table is named with database and schema, so it is read from that
                    // database whatever the connection's default one is.
                    case "FRMCREDITBASICALLOCAT":
                        if (!dtWork.GetDataSet("  select StandardShowNum * AverUnitPrice  FROM [ccs2015].[dbo].[CreditBasicAllocat] where CooperativeBrand='" + tFilterArray[0] + "' and StoreLevel=\'" + tFilterArray[1] + "\'", tFrmName, ref tDs))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        SetUserSession("ServerUp", "True");
                        return ZipClass.BZipCompress(ConvertTableAndList.OleDataTableToList(tDs.Tables[tFrmName]));

                    // Salesman list: suser rows with showtree '0', remark '总公司' and parentna '业务',
                    // returned by id and name.
                    case "FRMCUMSALE": //业务员
                        if (!dtWork.GetDataSet("Select suser_id,suser_name from suser where showtree='0' and remark='总公司' and parentna='业务'", tFrmName, ref tDs))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        SetUserSession("ServerUp", "True");
                        return ZipClass.BZipCompress(ConvertTableAndList.OleDataTableToList(tDs.Tables[tFrmName]));
                    // All users by id and name, with no filter and no ORDER BY, so the row order
                    // is left to the database.
                    case "FRMSUSER":
                        if (!dtWork.GetDataSet("Select suser_id,suser_name from suser ", tFrmName, ref tDs))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        SetUserSession("ServerUp", "True");
                        return ZipClass.BZipCompress(ConvertTableAndList.OleDataTableToList(tDs.Tables[tFrmName]));
                    // The whole area table. area_h holds the area_no of the parent row, which is
                    // how FRMTWOCOMPANYAREA walks from an area to its children.
                    case "FRMAREA": //行政资料
                        if (!dtWork.GetDataSet("Select area_id,area_name,area_h,area_no from area", tFrmName, ref tDs))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        SetUserSession("ServerUp", "True");
                        return ZipClass.BZipCompress(ConvertTableAndList.OleDataTableToList(tDs.Tables[tFrmName]));
                    case "FRMUSER":
                        // Full user records for maintenance; rtrim strips trailing spaces from
                        // suser_name before the value reaches the client.
                        if (!dtWork.GetDataSet("SELECT suser_id,rtrim(suser_name) as suser_name,suser_pass,sex,birthday,tel,addr,suser_no,suser_h,parentna,remark,showtree,parentid,upstatus  FROM suser", tFrmName, ref tDs))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        SetUserSession("ServerUp", "True");
                        return ZipClass.BZipCompress(ConvertTableAndList.OleDataTableToList(tDs.Tables[tFrmName]));
                    // Dictionary entries for one or more parameter types, given as a
                    // comma-separated list in filter 0, ordered by recid.
                    case "FRMPARA":
                        {
                            // Split produces one OR term per item, each trimmed. For example, "A,
                            // B" gives paratype='A' or paratype='B'. An empty filter still yields
                            // one empty item and so the single condition paratype=''.
                            string[] RsultArray = tFilterArray[0].Trim().Split(',');
                            for (int i = 0; i <= RsultArray.Length - 1; i++)
                            { if (i == 0)
                                {
                                    tStrSql = "paratype='" + RsultArray[i].Trim() + "'";
                                }
                                else
                                {
                                    tStrSql = tStrSql + " or " + "paratype='" + RsultArray[i].Trim() + "'";
                                }

                            }
                            // The OR chain follows WHERE with no other condition, so it needs no
                            // parentheses, unlike the product-name lists further down that are
                            // combined with AND.
                            if (!dtWork.GetDataSet("select paraId,parament,paratype,recId from sparadictionary where " + tStrSql + "  order by recid ", tFrmName, ref tDs))
                            {
                                SetUserSession("ServerUp", "False");
                                throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                            }
                            SetUserSession("ServerUp", "True");
                            return ZipClass.BZipCompress(ConvertTableAndList.OleDataTableToList(tDs.Tables[tFrmName]));
                        }
                    // Area lookup with three modes chosen by the number of filter values. Two
                    // values return an area and its direct children, and three values resolve a
                    // city by name and return its children. Any other count returns a single area
                    // by id.
                    case "FRMTWOCOMPANYAREA":
                        if (tFilterArray.Length == 2)
                        {
                            // The first half matches the area by both id and name. The UNION half
                            // returns the areas whose area_h equals that area's area_no, and
                            // UNION, not UNION ALL, drops rows repeated between the halves.
                            if (!dtWork.GetDataSet("select area_name,area_id from area where area_id=\'" + EscapeSqlValue(tFilterArray[0].Trim()) + "\' and area_name=\'" + EscapeSqlValue(tFilterArray[1].Trim()) + "\'" +
                                "  union select area_name,area_id from area where area_h in (select area_no from area where area_id=\'" + tFilterArray[0].Trim()+
                                "\' and  area_name=\'" + EscapeSqlValue(tFilterArray[1].Trim()) + "\') ", tFrmName, ref tDs))
                            {
                                SetUserSession("ServerUp", "False");
                                throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                            }
                            // When nothing matches, a row is built from the two input values so
                            // the client still receives the area it asked for instead of an empty
                            // list.
                            if (tDs.Tables[0].Rows.Count == 0)
                            {
                                DataRow tRow = null;
                                tRow = tDs.Tables[0].NewRow();
                                tRow["area_id"] = tFilterArray[0].Trim();
                                tRow["area_name"] = tFilterArray[1].Trim();
                                tDs.Tables[0].Rows.Add(tRow);
                            }
                        }
                        else if (tFilterArray.Length == 3)
                        {
                            // Filter 0 is taken as a province name and filter 1 as a city name.
                            // The two scratch DataSets keep the intermediate lookups out of tDs,
                            // which receives only the final child list.
                            DataSet tBasDs = new DataSet();
                            DataSet tProvDs = new DataSet();

                            string tProvinceno = "";
                            string tCityNo = "";
                            // Finds every area whose name starts with the city name. A prefix
                            // match can return the city together with other areas sharing that
                            // prefix, or the same name under several provinces.
                            if (!dtWork.GetDataSet("select area_name,area_id,area_no,area_h from area where area_name like \'" + EscapeSqlValue(tFilterArray[1].Trim()) + "%\'", tFrmName, ref tBasDs))
                            {
                                SetUserSession("ServerUp", "False");
                                throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                            }
                            // More than one candidate: the province narrows the choice.
                            if (tBasDs.Tables[0].Rows.Count > 1)
                            {
                                // Provinces are the rows with area_h 0, matched by a name prefix
                                // from filter 0.
                                if (!dtWork.GetDataSet("select area_name,area_id,area_no,area_h from area where area_h=0 and area_name like \'" + EscapeSqlValue(tFilterArray[0].Trim()) + "%\'", tFrmName, ref tProvDs))
                                {
                                    SetUserSession("ServerUp", "False");
                                    throw CapturingError.throwErrMsg("查找省份时,数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                                }
                                // Only the first province row is used. Without one, tProvinceno
                                // stays empty, and below only a candidate whose area_h reads as
                                // empty text could match it.
                                if (tProvDs.Tables[0].Rows.Count != 0)
                                    tProvinceno = tProvDs.Tables[0].Rows[0]["area_no"].ToString();
                                // The loop overwrites tCityNo on every hit, so when several
                                // candidates sit under the same province the last one in row order
                                // wins. If none does, tCityNo stays empty and the call fails
                                // below.
                                for (int i = 0; i < tBasDs.Tables[0].Rows.Count; i++)
                                {
                                    if (tBasDs.Tables[0].Rows[i]["area_h"].ToString() == tProvinceno)
                                        tCityNo = tBasDs.Tables[0].Rows[i]["area_no"].ToString();
                                }
 
                            }
                            else if (tBasDs.Tables[0].Rows.Count == 1)
                            {
                                // A single candidate is taken as the city without checking the
                                // province.
                                tCityNo = tBasDs.Tables[0].Rows[0]["area_no"].ToString();
                            }
                            // Zero candidates, or several with no match under the province, leave
                            // tCityNo empty and lead to the error branch.
                            if (tCityNo != "")
                            {
                                // tCityNo is written without quotes, so area_no has to hold
                                // numeric text. For example, a city with area_no 42 returns every
                                // area whose area_h is 42.
                                if (!dtWork.GetDataSet("select area_name,area_id from area where area_h = " + tCityNo + "", tFrmName, ref tDs))
                                {
                                    SetUserSession("ServerUp", "False");
                                    throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                                }
                            }
                            else
                            {
                                SetUserSession("ServerUp", "False");
                                // Raised when the city cannot be pinned down; the text is shown to
                                // the user with dtWork.Errmsg appended.
                                throw CapturingError.throwErrMsg("无法定位到市级行政资料！" + '\n' + dtWork.Errmsg.Trim());
                            }

                        }
                        else
                        {
                            // One value, or four and more, returns just the area with that id. An
                            // empty array throws on index 0, and the catch block reports it.
                            if (!dtWork.GetDataSet("select area_name,area_id from area where area_id=\'" + EscapeSqlValue(tFilterArray[0].Trim()) + "\'", tFrmName, ref tDs))
                            {
                                SetUserSession("ServerUp", "False");
                                throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                            }
                        }
                        // All three modes share this return; in the two-value mode it may carry
                        // the row added by hand.
                        SetUserSession("ServerUp", "True");
                        return ZipClass.BZipCompress(ConvertTableAndList.OleDataTableToList(tDs.Tables[tFrmName]));
                    // '代理商' companies whose busikind is '直营', by name and id, in database order.
                    case "FRMBRANCHSALEAREA":
                        if (!dtWork.GetDataSet("select company_na,company_id from company where compkind=\'代理商\' and busikind=\'直营\'", tFrmName, ref tDs))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        SetUserSession("ServerUp", "True");
                        return ZipClass.BZipCompress(ConvertTableAndList.OleDataTableToList(tDs.Tables[tFrmName]));
                    case "FRMBRANCHSALEAREASUB":
                        // An empty filter 0 returns the '区域' companies with area_id '0000'.
                        // Otherwise it returns the '区域' companies whose company_h equals filter 0,
                        // excluding area_id '0000'. Both sets are limited to busikind '直营'.
                        if (tFilterArray[0].Trim() != "")
                        {
                            if (!dtWork.GetDataSet("select company_no,company_na from company where compkind=\'区域\' and area_id<>\'0000\' and busikind=\'直营\' and company_h =\'" + EscapeSqlValue(tFilterArray[0].Trim()) + "\'", tFrmName, ref tDs))
                            {
                                SetUserSession("ServerUp", "False");
                                throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                            }
                        }
                        else
                        {
                            if (!dtWork.GetDataSet("select company_no,company_na from company where compkind=\'区域\' and area_id=\'0000\' and busikind=\'直营\'", tFrmName, ref tDs))
                            {
                                SetUserSession("ServerUp", "False");
                                throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                            }
                        }
                        SetUserSession("ServerUp", "True");
                        return ZipClass.BZipCompress(ConvertTableAndList.OleDataTableToList(tDs.Tables[tFrmName]));
                    // Full maintenance records for companies that are not '直营' and not '零售商' or
                    // '分销店', ordered by company_no. A NULL busikind or compkind fails the <> tests
                    // in SQL and drops the row.
                    case "FRMONECOMPANY": //代理商厂商资料
                        if (!dtWork.GetDataSet("select company_id,company_na,accountdate,sale_name,intercondition,cumspec,representative,registercapital,registeraddr,depositbank," +
                            "bankaccount,invoicekind,dutyparagraph,tel,fax,link,job,mobile,DeliveryFormat,DeliveryPrintFormat,ReturnFormat,EmailSend,EmailSend1,MobileSend,EnableEmailSend,EnableEmailSend1,EnableMobileSend," +
                            "evaluate,creditLevel,CompanyType,empLast,deliverypriority,searchkeywords,ifwinning,disc,brand_name,corpaddr,memo1,beat_name,beat_id,compkind,company_h,company_no," +
                            "belarea_name,area_id,area_name,provice_id,provice_name,suser_id,sale_id,Collect,Mailingname,IisSelfPackage from company " +
                            " where busikind<>\'直营\' and compkind<>\'零售商\' and compkind<>\'分销店\' order by company_no", tFrmName, ref tDs))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        SetUserSession("ServerUp", "True");
                        return ZipClass.BZipCompress(ConvertTableAndList.OleDataTableToList(tDs.Tables[tFrmName]));

                    // Company list over rows whose busikind is empty. Filter 0 chooses the '总公司'
                    // path or the other one, and filter 1 is a suser_id looked up in compright.
                    // Filter 2 is a company id read only outside the '总公司' path.
                    case "FRMTWOCOMPANY":
                        // The comparison is exact after trimming, so any other text, including an
                        // empty one, takes the second path.
                        if (tFilterArray[0].Trim() == "总公司")
                        {
                            // A non-empty filter 1 limits the list to what compright grants that
                            // user; an empty one skips compright altogether.
                            if (!string.IsNullOrEmpty(tFilterArray[1].Trim()))
                            {
                                // The union has four UNION ALL parts, all with busikind empty.
                                // They return '代理商' rows whose company_id is the suser_id of a
                                // reachable '零售商', '区域' rows one level above reachable regions,
                                // the reachable '区域' rows, and the reachable '零售商'. A compright
                                // row with ifshop 0 grants a company_no, and one with ifshop 1
                                // grants a single retailer's company_id. Each inner UNION ALL is
                                // grouped before IN, and the final ORDER BY sorts the whole union.
                                tStrSql = "select company_id,company_na,latentcompany_id,latentcompany_name,mothercompany_id,accountdate,sale_name,intercondition " +
                                    ",businessLicense,businessLicenseName,MEmail" +
                                    ", cumspec,representative,registercapital,registeraddr," +
                                    "depositbank,bankaccount,invoicekind,dutyparagraph,tel,fax,link,job,mobile, " +
                                    "deliverypriority,searchkeywords,storesnub,cumtype,kacum,ifwinning,salstatus,salesgrade,blacklist,jindu,weidu,disc,convert(bit,0) as ifrealname, " +
                                    "askno,brand_name,corpaddr,memo1,firstsenddate,compkind,company_h,company_no,suser_id,provice_id,provice_name,area_id,area_name,shoptype1,isLablePeiN, belarea_name,sale_id from company " +
                                     "where busikind=\'\'and compkind=\'代理商\' and company_id in (select a.suser_id from(select suser_id  from company where compkind=\'零售商\' and company_h in(select company_no from " +
                                     "compright where suser_id=\'" + EscapeSqlValue(tFilterArray[1].Trim()) + "\' and ifshop=0)  union all select suser_id from company where compkind=\'零售商\' " +
                                     "and company_id in (select company_id from compright where  suser_id=\'" + EscapeSqlValue(tFilterArray[1].Trim()) + "\' and ifshop=1)) as a group by a.suser_id )" +
                                     " union all  " +
                                     "select company_id,company_na,latentcompany_id,latentcompany_name,mothercompany_id,accountdate,sale_name,intercondition " +
                                    ",businessLicense,businessLicenseName,MEmail" +
                                    ", cumspec,representative,registercapital,registeraddr," +
                                    "depositbank,bankaccount,invoicekind,dutyparagraph,tel,fax,link,job,mobile, " +
                                    "deliverypriority,searchkeywords,storesnub,cumtype,kacum,ifwinning,salstatus,salesgrade,blacklist,jindu,weidu,disc,convert(bit,0) as ifrealname, " +
                                    "askno,brand_name,corpaddr,memo1,firstsenddate,compkind,company_h,company_no,suser_id,provice_id,provice_name,area_id,area_name,shoptype1,isLablePeiN, belarea_name,sale_id  from company " +
                                     "where busikind=\'\'and compkind=\'区域\'" +
                                    "and company_no in (select a.company_h from(select company_h from company  where compkind=\'区域\' and company_no in(select company_no from compright" +
                                    " where suser_id=\'" + EscapeSqlValue(tFilterArray[1].Trim()) + "\' and ifshop=0)  union all select company_h from company where compkind=\'区域\' " +
                                    "and company_no in(select company_h from company where compkind=\'零售商\' and  company_id in (select company_id from compright where suser_id=\'" + EscapeSqlValue(tFilterArray[1].Trim()) + "\' and ifshop=1))) as a group by a.company_h) " +
                                     " union all  " +
                                     "select company_id,company_na,latentcompany_id,latentcompany_name,mothercompany_id,accountdate,sale_name,intercondition " +
                                    ",businessLicense,businessLicenseName,MEmail" +
                                    ", cumspec,representative,registercapital,registeraddr," +
                                    "depositbank,bankaccount,invoicekind,dutyparagraph,tel,fax,link,job,mobile, " +
                                    "deliverypriority,searchkeywords,storesnub,cumtype,kacum,ifwinning,salstatus,salesgrade,blacklist,jindu,weidu,disc,convert(bit,0) as ifrealname, " +
                                    "askno,brand_name,corpaddr,memo1,firstsenddate,compkind,company_h,company_no,suser_id,provice_id,provice_name,area_id,area_name,shoptype1,isLablePeiN, belarea_name,sale_id  from company " +
                                     "where busikind=\'\'and compkind=\'区域\'" +
                                     "and company_no in (select a.company_no from(select company_no from compright where  suser_id=\'" + EscapeSqlValue(tFilterArray[1].Trim()) + "\' and ifshop=0 union all select company_h as company_no from company " +
                                        "where compkind=\'零售商\' and company_id in  (select company_id from compright where suser_id=\'" + EscapeSqlValue(tFilterArray[1].Trim()) + "\' and ifshop=1)) as a group by a.company_no) " +
                                     " union all  " +
                                     "select company_id,company_na,latentcompany_id,latentcompany_name,mothercompany_id,accountdate,sale_name,intercondition " +
                                    ",businessLicense,businessLicenseName,MEmail" +
                                    ", cumspec,representative,registercapital,registeraddr," +
                                    "depositbank,bankaccount,invoicekind,dutyparagraph,tel,fax,link,job,mobile, " +
                                    "deliverypriority,searchkeywords,storesnub,cumtype,kacum,ifwinning,salstatus,salesgrade,blacklist,jindu,weidu,disc,convert(bit,0) as ifrealname, " +
                                    "askno,brand_name,corpaddr,memo1,firstsenddate,compkind,company_h,company_no,suser_id,provice_id,provice_name,area_id,area_name,shoptype1,isLablePeiN, belarea_name,sale_id from company  " +
                                     "where busikind=\'\'and compkind=\'零售商\' and company_id in (select a.company_id from( select company_id from company where compkind=\'零售商\' " +
                                    "and company_h in(select company_no from compright where  suser_id=\'" + EscapeSqlValue(tFilterArray[1].Trim()) + "\' and ifshop=0) union all select company_id from company where compkind=\'零售商\' and " +
                                     " company_id in (select company_id from compright where suser_id=\'" + EscapeSqlValue(tFilterArray[1].Trim()) + "\' and ifshop=1)) as a group by a.company_id)" +
                                    "  order by company_no";
                            }
                            else
                            {
                                // Without a user id, the '总公司' path returns every company with an
                                // empty busikind except '分销店' ones, ordered by company_no.
                                tStrSql = "select company_id,company_na,latentcompany_id,latentcompany_name,mothercompany_id,accountdate,sale_name,intercondition " +
                                    ",businessLicense,businessLicenseName,MEmail" +
                                    ", cumspec,representative,registercapital,registeraddr," +
                                    "depositbank,bankaccount,invoicekind,dutyparagraph,tel,fax,link,job,mobile, " +
                                    "deliverypriority,searchkeywords,storesnub,cumtype,kacum,ifwinning,salstatus,salesgrade,blacklist,jindu,weidu,disc,convert(bit,0) as ifrealname, " +
                                    "askno,brand_name,corpaddr,memo1,firstsenddate,compkind,company_h,company_no,suser_id,provice_id,provice_name,area_id,area_name,shoptype1,isLablePeiN, belarea_name,sale_id from company " +
                                    " where busikind=\'\' and compkind<>\'分销店\' order by company_no";
                            }
                        }
                        else
                        {
                            // Outside '总公司', both branches read filter 2, so an array shorter than
                            // three throws here and is reported through the catch block.
                            if (!string.IsNullOrEmpty(tFilterArray[1].Trim()))
                            {
                                // Same parts as the '总公司' union, except that the first part is the
                                // company whose company_id is filter 2 and whose company_h is 0.
                                // The later parts keep only rows whose suser_id is filter 2, with
                                // regions split between area_id '0000' and other values. This
                                // union carries no ORDER BY, so the row order is left to the
                                // database.
                                tStrSql = "select company_id,company_na,latentcompany_id,latentcompany_name,mothercompany_id,accountdate,sale_name,intercondition " +
                                    ",businessLicense,businessLicenseName,MEmail" +
                                    ", cumspec,representative,registercapital,registeraddr," +
                                    "depositbank,bankaccount,invoicekind,dutyparagraph,tel,fax,link,job,mobile, " +
                                    "deliverypriority,searchkeywords,storesnub,cumtype,kacum,ifwinning,salstatus,salesgrade,blacklist,jindu,weidu,disc,convert(bit,0) as ifrealname, " +
                                    "askno,brand_name,corpaddr,memo1,firstsenddate,compkind,company_h,company_no,suser_id,provice_id,provice_name,area_id,area_name,shoptype1,isLablePeiN, belarea_name,sale_id from company " +
                                    " where busikind=\'\'and (company_id=\'" + EscapeSqlValue(tFilterArray[2].Trim()) + "\' and company_h=0)  union all " +
                                    "select company_id,company_na,latentcompany_id,latentcompany_name,mothercompany_id,accountdate,sale_name,intercondition " +
                                    ",businessLicense,businessLicenseName,MEmail" +
                                    ", cumspec,representative,registercapital,registeraddr," +
                                    "depositbank,bankaccount,invoicekind,dutyparagraph,tel,fax,link,job,mobile, " +
                                    "deliverypriority,searchkeywords,storesnub,cumtype,kacum,ifwinning,salstatus,salesgrade,blacklist,jindu,weidu,disc,convert(bit,0) as ifrealname, " +
                                    "askno,brand_name,corpaddr,memo1,firstsenddate,compkind,company_h,company_no,suser_id,provice_id,provice_name,area_id,area_name,shoptype1,isLablePeiN, belarea_name,sale_id from company " +
                                     "where busikind=\'\'and compkind=\'区域\'" +
                                    "and company_no in (select a.company_h from(select company_h from company  where compkind=\'区域\' and company_no in(select company_no from compright" +
                                    " where suser_id=\'" + EscapeSqlValue(tFilterArray[1].Trim()) + "\' and ifshop=0)  union all select company_h from company where compkind=\'区域\' " +
                                    "and company_no in(select company_h from company where compkind=\'零售商\' and  company_id in (select company_id from compright where suser_id=\'" + EscapeSqlValue(tFilterArray[1].Trim()) + "\' and ifshop=1))) as a group by a.company_h) " +
                                     " and (suser_id=\'" + EscapeSqlValue(tFilterArray[2].Trim()) + "\' and area_id=\'0000\')  union all " +
                                     "select company_id,company_na,latentcompany_id,latentcompany_name,mothercompany_id,accountdate,sale_name,intercondition " +
                                    ",businessLicense,businessLicenseName,MEmail" +
                                    ", cumspec,representative,registercapital,registeraddr," +
                                    "depositbank,bankaccount,invoicekind,dutyparagraph,tel,fax,link,job,mobile, " +
                                    "deliverypriority,searchkeywords,storesnub,cumtype,kacum,ifwinning,salstatus,salesgrade,blacklist,jindu,weidu,disc,convert(bit,0) as ifrealname, " +
                                    "askno,brand_name,corpaddr,memo1,firstsenddate,compkind,company_h,company_no,suser_id,provice_id,provice_name,area_id,area_name,shoptype1,isLablePeiN, belarea_name,sale_id from company " +
                                     "where busikind=\'\'and compkind=\'区域\'" +
                                     "and company_no in (select a.company_no from(select company_no from compright where  suser_id=\'" + EscapeSqlValue(tFilterArray[1].Trim()) + "\' and ifshop=0 union all select company_h as company_no from company " +
                                        "where compkind=\'零售商\' and company_id in  (select company_id from compright where suser_id=\'" + EscapeSqlValue(tFilterArray[1].Trim()) + "\' and ifshop=1)) as a group by a.company_no) " +
                                     " and (suser_id=\'" + EscapeSqlValue(tFilterArray[2].Trim()) + "\' and area_id<>\'0000\' and compkind=\'区域\')  union all " +
                                     "select company_id,company_na,latentcompany_id,latentcompany_name,mothercompany_id,accountdate,sale_name,intercondition " +
                                    ",businessLicense,businessLicenseName,MEmail" +
                                    ", cumspec,representative,registercapital,registeraddr," +
                                    "depositbank,bankaccount,invoicekind,dutyparagraph,tel,fax,link,job,mobile, " +
                                    "deliverypriority,searchkeywords,storesnub,cumtype,kacum,ifwinning,salstatus,salesgrade,blacklist,jindu,weidu,disc,convert(bit,0) as ifrealname, " +
                                    "askno,brand_name,corpaddr,memo1,firstsenddate,compkind,company_h,company_no,suser_id,provice_id,provice_name,area_id,area_name,shoptype1,isLablePeiN, belarea_name,sale_id from company  " +
                                     "where busikind=\'\'and compkind=\'零售商\' and company_id in (select a.company_id from( select company_id from company where compkind=\'零售商\' " +
                                    "and company_h in(select company_no from compright where  suser_id=\'" + EscapeSqlValue(tFilterArray[1].Trim()) + "\' and ifshop=0) union all select company_id from company where compkind=\'零售商\' and " +
                                     " company_id in (select company_id from compright where suser_id=\'" + EscapeSqlValue(tFilterArray[1].Trim()) + "\' and ifshop=1)) as a group by a.company_id)" +
                                    " and (suser_id=\'" + EscapeSqlValue(tFilterArray[2].Trim()) + "\' and compkind=\'零售商\') ";
                            }
                            else
                            {
                                // Without a user id, this takes the top-level company with
                                // company_id filter 2, or rows whose suser_id is filter 2 that are
                                // neither '代理商' nor '分销店'. SQL evaluates AND before OR, so the
                                // condition reads as (busikind empty and first group) or second
                                // group.
                                tStrSql = "select company_id,company_na,latentcompany_id,latentcompany_name,mothercompany_id,accountdate,sale_name,intercondition " +
                                    ",businessLicense,businessLicenseName,MEmail" +
                                    ", cumspec,representative,registercapital,registeraddr," +
                                    "depositbank,bankaccount,invoicekind,dutyparagraph,tel,fax,link,job,mobile, " +
                                    "deliverypriority,searchkeywords,storesnub,cumtype,kacum,ifwinning,salstatus,salesgrade,blacklist,jindu,weidu,disc,convert(bit,0) as ifrealname, " +
                                    "askno,brand_name,corpaddr,memo1,firstsenddate,compkind,company_h,company_no,suser_id,provice_id,provice_name,area_id,area_name,shoptype1,isLablePeiN, belarea_name,sale_id from company" +
                                    " where busikind=\'\' and (company_id=\'" + EscapeSqlValue(tFilterArray[2].Trim()) + "\' and company_h=0) or " +
                                    " (suser_id='" + tFilterArray[2].Trim() + "\' and compkind<>\'代理商\' and compkind<>\'分销店\') order by company_no";
                            }
                        }

                        // All four FRMTWOCOMPANY variants end in this one execution, so a change
                        // to error handling or conversion here applies to each of them.
                        if (!dtWork.GetDataSet(tStrSql, tFrmName, ref tDs))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        SetUserSession("ServerUp", "True");
                        return ZipClass.BZipCompress(ConvertTableAndList.OleDataTableToList(tDs.Tables[tFrmName]));
                    case "FRMTWOCOMPSHOP"://分销店信息
                        // '分销店' shops whose parent company_no is filter 0, ordered by company_no.
                        // decimal.Parse turns bad text into a FormatException before any SQL runs,
                        // and only the parsed number is written into the statement.
                        tStrSql = "select company_id,company_na,whetheroffice,district,tel,fax,link,job,mobile,shoparea,salesmoney,salesgrade,mktgrade,otherbrand, " +
                        "cooperation,lightbrand,vmchance,shoplocation,thefloor,brand_name,brandbar,brandadvert,corpaddr,memo1,company_h,company_no,suser_id, " +
                        "provice_id,provice_name,area_id,area_name,belarea_name,shoptype from company where busikind='' and compkind='分销店' and " +
                        " company_h=" + decimal.Parse(tFilterArray[0].Trim()) + " order by company_no";
                        if (!dtWork.GetDataSet(tStrSql, tFrmName, ref tDs))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        SetUserSession("ServerUp", "True");
                        return ZipClass.BZipCompress(ConvertTableAndList.OleDataTableToList(tDs.Tables[tFrmName]));
                    // '代理商' companies outside '直营', by id and name, ordered by company_id.
                    case "FRMRECEIVEONECOMPANY"://退货下户选择开票客户
                        if (!dtWork.GetDataSet("select company_id,company_na from company where busikind<>\'直营\' and compkind=\'代理商\'  order by company_id", tFrmName, ref tDs))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        SetUserSession("ServerUp", "True");
                        return ZipClass.BZipCompress(ConvertTableAndList.OleDataTableToList(tDs.Tables[tFrmName]));
                    case "FRMDELIPERSON":  //收货人
                        // Every delivery contact row with its company_id, unfiltered;
                        // FRMBUSISHOPDELI returns the same columns for one company.
                        if (!dtWork.GetDataSet("Select deliperson,linktel,deliaddr,company_id,recid from delivery ", tFrmName, ref tDs))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        SetUserSession("ServerUp", "True");
                        return ZipClass.BZipCompress(ConvertTableAndList.OleDataTableToList(tDs.Tables[tFrmName]));
                    case "FRMBUSINESS": //业务客户
                        // Counterpart of FRMONECOMPANY for busikind '直营' with a shorter column
                        // list, still excluding '零售商' and '分销店' and ordered by company_no.
                        if (!dtWork.GetDataSet("select company_id,company_na,accountdate,sale_name,intercondition,cumspec,representative,registercapital,registeraddr,depositbank," +
                           "bankaccount,invoicekind,dutyparagraph,tel,fax,link,job,mobile,deliverypriority,searchkeywords,ifwinning,disc,brand_name,corpaddr,memo1," +
                           "compkind,company_h,company_no,area_id,area_name,provice_id,provice_name,suser_id,sale_id from company " +
                           " where busikind=\'直营\' and compkind<>\'零售商\' and compkind<>\'分销店\' order by company_no", tFrmName, ref tDs))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        SetUserSession("ServerUp", "True");
                        return ZipClass.BZipCompress(ConvertTableAndList.OleDataTableToList(tDs.Tables[tFrmName]));
                    // Mirror of FRMTWOCOMPANY for busikind '直营', with a longer column list that
                    // adds payer, delivery and print formats, the mail and mobile sending settings
                    // and grouping fields. Filters have the same meaning and the same required
                    // counts.
                    case "FRMBUSISHOP"://终端客户
                        if (tFilterArray[0].Trim() == "总公司")
                        {
                            if (!string.IsNullOrEmpty(tFilterArray[1].Trim()))
                            {
                                // Same four-part union as the version for an empty busikind, here
                                // over '直营' companies. UNION ALL matches columns by position, so
                                // every part must list the same number of columns in the same
                                // order; a new column has to go into all four parts.
                                tStrSql = "select company_id,company_na,payer,latentcompany_id,latentcompany_name,mothercompany_id,accountdate,sale_name,intercondition, " +
                                    "cumspec,representative,registercapital,registeraddr,depositbank,bankaccount,invoicekind,dutyparagraph,tel,fax,link,job,mobile, " +
                                    "DeliveryFormat, DeliveryPrintFormat,ReturnFormat,EmailSend,EmailSend1,MobileSend,EnableEmailSend,EnableEmailSend1,EnableMobileSend,evaluate,creditLevel,CompanyType,empLast, " +
                                    "deliverypriority,searchkeywords,storesnub,cumtype,kacum,ifwinning,salstatus,salesgrade,blacklist,jindu,weidu,disc,convert(bit,0) as ifrealname, " +
                                    "askno,brand_name,corpaddr,memo1,firstsenddate,compkind,company_h,company_no,suser_id,provice_id,provice_name,area_id,area_name, " +
                                    "belarea_name,sale_id,beat_id,beat_name,busikind,companyclass,isMergePrint,isLablePeiN,Collect,Mailingname,IisSelfPackage  from company where busikind=\'直营\'and  compkind=\'代理商\' and company_id in (select a.suser_id from(select suser_id" +
                                    "  from company where compkind=\'零售商\' and company_h in(select company_no from compright where suser_id=\'" + EscapeSqlValue(tFilterArray[1].Trim()) + "\' and ifshop=0)  union all select suser_id " +
                                    "from company where compkind=\'零售商\' and company_id in (select company_id from compright where  suser_id=\'" + EscapeSqlValue(tFilterArray[1].Trim()) + "\' and ifshop=1)) as a group by a.suser_id )" +
                                    " union all " +

                                 "select company_id,company_na,payer,latentcompany_id,latentcompany_name,mothercompany_id,accountdate,sale_name,intercondition, " +
                                    "cumspec,representative,registercapital,registeraddr,depositbank,bankaccount,invoicekind,dutyparagraph,tel,fax,link,job,mobile," +
                                    "DeliveryFormat, DeliveryPrintFormat,ReturnFormat,EmailSend,EmailSend1,MobileSend,EnableEmailSend,EnableEmailSend1,EnableMobileSend,evaluate,creditLevel,CompanyType,empLast, " +
                                    "deliverypriority,searchkeywords,storesnub,cumtype,kacum,ifwinning,salstatus,salesgrade,blacklist,jindu,weidu,disc,convert(bit,0) as ifrealname, " +
                                    "askno,brand_name,corpaddr,memo1,firstsenddate,compkind,company_h,company_no,suser_id,provice_id,provice_name,area_id,area_name, " +
                                   "belarea_name,sale_id,beat_id,beat_name,busikind,companyclass,isMergePrint,isLablePeiN,Collect,Mailingname,IisSelfPackage   from company where busikind=\'直营\' and compkind=\'区域\'" +
                                   "and company_no in (select a.company_h from(select company_h from company  where compkind=\'区域\' and company_no in(select company_no from compright" +
                                   " where suser_id=\'" + EscapeSqlValue(tFilterArray[1].Trim()) + "\' and ifshop=0)  union all select company_h from company where compkind=\'区域\' " +
                                   "and company_no in(select company_h from company where compkind=\'零售商\' and  company_id in (select company_id from compright where suser_id=\'" + EscapeSqlValue(tFilterArray[1].Trim()) + "\' and ifshop=1))) as a group by a.company_h) " +
                                    " union all  " +

                                    "select company_id,company_na,payer,latentcompany_id,latentcompany_name,mothercompany_id,accountdate,sale_name,intercondition, " +
                                    "cumspec,representative,registercapital,registeraddr,depositbank,bankaccount,invoicekind,dutyparagraph,tel,fax,link,job,mobile,DeliveryFormat, " +
                                    "DeliveryPrintFormat,ReturnFormat,EmailSend,EmailSend1,MobileSend,EnableEmailSend,EnableEmailSend1,EnableMobileSend,evaluate,creditLevel,CompanyType,empLast, " +
                                    "deliverypriority,searchkeywords,storesnub,cumtype,kacum,ifwinning,salstatus,salesgrade,blacklist,jindu,weidu,disc,convert(bit,0) as ifrealname, " +
                                    "askno,brand_name,corpaddr,memo1,firstsenddate,compkind,company_h,company_no,suser_id,provice_id,provice_name,area_id,area_name, " +
                                   "belarea_name,sale_id,beat_id,beat_name,busikind,companyclass,isMergePrint,isLablePeiN,Collect,Mailingname,IisSelfPackage   from company where busikind=\'直营\' and compkind=\'区域\'" +
                                    "and company_no in (select a.company_no from(select company_no from compright where  suser_id=\'" + EscapeSqlValue(tFilterArray[1].Trim()) + "\' and ifshop=0 union all select company_h as company_no from company " +
                                       "where compkind=\'零售商\' and company_id in  (select company_id from compright where suser_id=\'" + EscapeSqlValue(tFilterArray[1].Trim()) + "\' and ifshop=1)) as a group by a.company_no) " +
                                    " union all " +
                                    " " +

                                    " select company_id,company_na,payer,latentcompany_id,latentcompany_name,mothercompany_id,accountdate,sale_name,intercondition," +
                                    "cumspec,representative,registercapital,registeraddr,depositbank,bankaccount,invoicekind,dutyparagraph,tel,fax,link,job,mobile,DeliveryFormat," +
                                    "DeliveryPrintFormat,ReturnFormat,EmailSend,EmailSend1,MobileSend,EnableEmailSend,EnableEmailSend1,EnableMobileSend,evaluate,creditLevel,CompanyType,empLast, " +
                                    "deliverypriority,searchkeywords,storesnub,cumtype,kacum,ifwinning,salstatus,salesgrade,blacklist,jindu,weidu,disc,convert(bit,0) as ifrealname, " +
                                    "askno,brand_name,corpaddr,memo1,firstsenddate,compkind,company_h,company_no,suser_id,provice_id,provice_name,area_id,area_name, " +
                                    "belarea_name,sale_id,beat_id,beat_name,busikind,companyclass,isMergePrint,isLablePeiN,Collect,Mailingname,IisSelfPackage   from company where busikind=\'直营\' " +
                                     " and compkind=\'零售商\' and company_id in (select a.company_id from( select company_id from company where compkind=\'零售商\' " +
                                    "and company_h in(select company_no from compright where  suser_id=\'" + EscapeSqlValue(tFilterArray[1].Trim()) + "\' and ifshop=0) union all select company_id from company where compkind=\'零售商\' and " +
                                     " company_id in (select company_id from compright where suser_id=\'" + EscapeSqlValue(tFilterArray[1].Trim()) + "\' and ifshop=1)) as a group by a.company_id)" +
                                    "  order by company_no";
                            }
                            else
                            {
                                // No user id: every '直营' company except '分销店' ones, ordered by
                                // company_no.
                                tStrSql = "select company_id,company_na,payer,latentcompany_id,latentcompany_name,mothercompany_id,accountdate,sale_name,intercondition, " +
                                  "cumspec,representative,registercapital,registeraddr,depositbank,bankaccount,invoicekind,dutyparagraph,tel,fax,link,job,mobile," +
                                  "DeliveryFormat, DeliveryPrintFormat,ReturnFormat,EmailSend,EmailSend1,MobileSend,EnableEmailSend,EnableEmailSend1,EnableMobileSend,evaluate,creditLevel,CompanyType,empLast, " +
                                  "deliverypriority,searchkeywords,storesnub,cumtype,kacum,ifwinning,salstatus,salesgrade,blacklist,jindu,weidu,disc,convert(bit,0) as ifrealname, " +
                                  "askno,brand_name,corpaddr,memo1,firstsenddate,compkind,company_h,company_no,suser_id,provice_id,provice_name,area_id,area_name, " +
                                  "belarea_name,sale_id,beat_id,beat_name,busikind,companyclass,isMergePrint,isLablePeiN,Collect,Mailingname,IisSelfPackage   from company where busikind=\'直营\'  and compkind<>\'分销店\' order by company_no";
                            }
                        }
                        else
                        {
                            if (!string.IsNullOrEmpty(tFilterArray[1].Trim()))
                            {
                                // Four parts keyed on filter 2 as in FRMTWOCOMPANY. The select
                                // lists here match each other, as UNION ALL requires, but they
                                // include salstatus a second time after sale_id, which the other
                                // FRMBUSISHOP branches do not. The client therefore receives a
                                // different column set on this path.
                                tStrSql = "select company_id,company_na,payer,latentcompany_id,latentcompany_name,mothercompany_id,accountdate,sale_name,intercondition, " +
                                    "cumspec,representative,registercapital,registeraddr,depositbank,bankaccount,invoicekind,dutyparagraph,tel,fax,link,job,mobile,DeliveryFormat, " +
                                    "DeliveryPrintFormat,ReturnFormat,EmailSend,EmailSend1,MobileSend,EnableEmailSend,EnableEmailSend1,EnableMobileSend,evaluate,creditLevel,CompanyType,empLast, " +
                                    "deliverypriority,searchkeywords,storesnub,cumtype,kacum,ifwinning,salstatus,salesgrade,blacklist,jindu,weidu,disc,convert(bit,0) as ifrealname, " +
                                    "askno,brand_name,corpaddr,memo1,firstsenddate,compkind,company_h,company_no,suser_id,provice_id,provice_name,area_id,area_name, " +
                                    "belarea_name,sale_id,salstatus,beat_id,beat_name,busikind,companyclass,isMergePrint,isLablePeiN,Collect,Mailingname,IisSelfPackage from company " +
                                    " where busikind=\'直营\'and (company_id=\'" + EscapeSqlValue(tFilterArray[2].Trim()) + "\' and company_h=0)  union all " +
                                    "select company_id,company_na,payer,latentcompany_id,latentcompany_name,mothercompany_id,accountdate,sale_name,intercondition, " +
                                    "cumspec,representative,registercapital,registeraddr,depositbank,bankaccount,invoicekind,dutyparagraph,tel,fax,link,job,mobile,DeliveryFormat, " +
                                    "DeliveryPrintFormat,ReturnFormat,EmailSend,EmailSend1,MobileSend,EnableEmailSend,EnableEmailSend1,EnableMobileSend,evaluate,creditLevel,CompanyType,empLast, " +
                                    "deliverypriority,searchkeywords,storesnub,cumtype,kacum,ifwinning,salstatus,salesgrade,blacklist,jindu,weidu,disc,convert(bit,0) as ifrealname, " +
                                    "askno,brand_name,corpaddr,memo1,firstsenddate,compkind,company_h,company_no,suser_id,provice_id,provice_name,area_id,area_name, " +
                                    "belarea_name,sale_id,salstatus,beat_id,beat_name,busikind,companyclass,isMergePrint,isLablePeiN,Collect,Mailingname,IisSelfPackage   from company where  busikind=\'直营\'and compkind=\'区域\'" +
                                    "and company_no in (select a.company_h from(select company_h from company  where compkind=\'区域\' and company_no in(select company_no from compright" +
                                    " where suser_id=\'" + EscapeSqlValue(tFilterArray[1].Trim()) + "\' and ifshop=0)  union all select company_h from company where compkind=\'区域\' " +
                                    "and company_no in(select company_h from company where compkind=\'零售商\' and  company_id in (select company_id from compright where suser_id=\'" + EscapeSqlValue(tFilterArray[1].Trim()) + "\' and ifshop=1))) as a group by a.company_h) " +
                                    " and (suser_id=\'" + EscapeSqlValue(tFilterArray[2].Trim()) + "\' and area_id=\'0000\')  union all " +
                                    "select company_id,company_na,payer,latentcompany_id,latentcompany_name,mothercompany_id,accountdate,sale_name,intercondition, " +
                                    "cumspec,representative,registercapital,registeraddr,depositbank,bankaccount,invoicekind,dutyparagraph,tel,fax,link,job,mobile,DeliveryFormat, " +
                                    "DeliveryPrintFormat,ReturnFormat,EmailSend,EmailSend1,MobileSend,EnableEmailSend,EnableEmailSend1,EnableMobileSend,evaluate,creditLevel,CompanyType,empLast, " +
                                    "deliverypriority,searchkeywords,storesnub,cumtype,kacum,ifwinning,salstatus,salesgrade,blacklist,jindu,weidu,disc,convert(bit,0) as ifrealname, " +
                                    "askno,brand_name,corpaddr,memo1,firstsenddate,compkind,company_h,company_no,suser_id,provice_id,provice_name,area_id,area_name, " +
                                    "belarea_name,sale_id,salstatus ,beat_id,beat_name,busikind,companyclass,isMergePrint,isLablePeiN,Collect,Mailingname,IisSelfPackage  from company where busikind=\'直营\'  and compkind=\'区域\'" +
                                     "and company_no in (select a.company_no from(select company_no from compright where  suser_id=\'" + EscapeSqlValue(tFilterArray[1].Trim()) + "\' and ifshop=0 union all select company_h as company_no from company " +
                                        "where compkind=\'零售商\' and company_id in  (select company_id from compright where suser_id=\'" + EscapeSqlValue(tFilterArray[1].Trim()) + "\' and ifshop=1)) as a group by a.company_no) " +
                                     " and (suser_id=\'" + EscapeSqlValue(tFilterArray[2].Trim()) + "\' and area_id<>\'0000\' and compkind=\'区域\')  union all " +
                                     " " +

                                     " select company_id,company_na,payer,latentcompany_id,latentcompany_name,mothercompany_id,accountdate,sale_name,intercondition, " +
                                    "cumspec,representative,registercapital,registeraddr,depositbank,bankaccount,invoicekind,dutyparagraph,tel,fax,link,job,mobile,DeliveryFormat," +
                                    "DeliveryPrintFormat,ReturnFormat,EmailSend,EmailSend1,MobileSend,EnableEmailSend,EnableEmailSend1,EnableMobileSend,evaluate,creditLevel,CompanyType,empLast, " +
                                    "deliverypriority,searchkeywords,storesnub,cumtype,kacum,ifwinning,salstatus,salesgrade,blacklist,jindu,weidu,disc,convert(bit,0) as ifrealname, " +
                                    "askno,brand_name,corpaddr,memo1,firstsenddate,compkind,company_h,company_no,suser_id,provice_id,provice_name,area_id,area_name, " +
                                    "belarea_name,sale_id,salstatus,beat_id,beat_name,busikind,companyclass,isMergePrint,isLablePeiN,Collect,Mailingname,IisSelfPackage   from company where busikind=\'直营\'  and compkind=\'零售商\' and company_id in (select a.company_id from( select company_id from company where compkind=\'零售商\' " +
                                    "and company_h in(select company_no from compright where  suser_id=\'" + EscapeSqlValue(tFilterArray[1].Trim()) + "\' and ifshop=0) union all select company_id from company where compkind=\'零售商\' and " +
                                     " company_id in (select company_id from compright where suser_id=\'" + EscapeSqlValue(tFilterArray[1].Trim()) + "\' and ifshop=1)) as a group by a.company_id)" +
                                    " and (suser_id=\'" + EscapeSqlValue(tFilterArray[2].Trim()) + "\' and compkind=\'零售商\') ";
                            }
                            else
                            {
                                // No user id outside '总公司': the company with company_id filter 2
                                // at company_h 0, or rows whose suser_id is filter 2 other than
                                // '代理商' and '分销店'. The condition has the same AND-before-OR
                                // reading as the matching FRMTWOCOMPANY branch.
                                tStrSql = "select company_id,company_na,payer,latentcompany_id,latentcompany_name,mothercompany_id,accountdate,sale_name,intercondition, " +
                                    "cumspec,representative,registercapital,registeraddr,depositbank,bankaccount,invoicekind,dutyparagraph,tel,fax,link,job,mobile,DeliveryFormat, " +
                                    "DeliveryPrintFormat,ReturnFormat,EmailSend,EmailSend1,MobileSend,EnableEmailSend,EnableEmailSend1,EnableMobileSend,evaluate,creditLevel,CompanyType,empLast, " +
                                    "deliverypriority,searchkeywords,storesnub,cumtype,kacum,ifwinning,salstatus,salesgrade,blacklist,jindu,weidu,disc,convert(bit,0) as ifrealname, " +
                                    "askno,brand_name,corpaddr,memo1,firstsenddate,compkind,company_h,company_no,suser_id,provice_id,provice_name,area_id,area_name, " +
                                    "belarea_name,sale_id,beat_id,beat_name,busikind,companyclass,isMergePrint,isLablePeiN,Collect,Mailingname,IisSelfPackage  from company where busikind=\'直营\'and " +
                                    " (company_id=\'" + EscapeSqlValue(tFilterArray[2].Trim()) + "\' and company_h=0) or  (suser_id=\'" + EscapeSqlValue(tFilterArray[2].Trim()) + "\' and compkind<>\'代理商\' and compkind<>\'分销店\') " +
                                    "order by company_no";
                            }
                        }
                        // Shared execution for the four FRMBUSISHOP variants.
                        if (!dtWork.GetDataSet(tStrSql, tFrmName, ref tDs))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        SetUserSession("ServerUp", "True");
                        return ZipClass.BZipCompress(ConvertTableAndList.OleDataTableToList(tDs.Tables[tFrmName]));
                    case "FRMBUSIBRANCH": //分销店
                        // '直营' '分销店' shops under the numeric parent in filter 0. The aliases
                        // rename EmailSend, MobileSend and their Enable flags with a 1 suffix, so
                        // the client sees those columns under the suffixed names.
                        tStrSql = "select company_id,company_na,whetheroffice,district,tel,fax,link,job,mobile,EmailSend as EmailSend1,MobileSend as MobileSend1,EnableEmailSend as EnableEmailSend1,EnableMobileSend as EnableMobileSend1,shoparea,salesmoney,salesgrade,mktgrade,otherbrand, " +
                        "cooperation,lightbrand,vmchance,shoplocation,thefloor,brand_name,brandbar,brandadvert,corpaddr,memo1,company_h,company_no,suser_id, " +
                        "provice_id,provice_name,area_id,area_name,belarea_name,coperadeBrand_name,salstatus ,storeLevel from company where busikind=\'直营\' and compkind=\'分销店\' and " +
                        " company_h=" + decimal.Parse(tFilterArray[0].Trim()) + " order by company_no";
                        if (!dtWork.GetDataSet(tStrSql, tFrmName, ref tDs))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        SetUserSession("ServerUp", "True");
                        return ZipClass.BZipCompress(ConvertTableAndList.OleDataTableToList(tDs.Tables[tFrmName]));
                    // Customer information search over '直营' companies. It uses the same filter
                    // meanings and the same four-part scoping as FRMBUSISHOP, with a short contact
                    // column list.
                    case "FRMBUSISHOPINFOR": //客户信息查询
                        if (tFilterArray[0].Trim() == "总公司")
                        {
                            if (!string.IsNullOrEmpty(tFilterArray[1].Trim()))
                            {
                                // The four parts return '代理商' rows behind reachable retailers,
                                // regions one level above reachable regions, reachable regions and
                                // reachable retailers, ordered by company_no at the end.
                                tStrSql = "select company_id,company_na,accountdate,sale_name,intercondition,cumspec,tel,fax,link,job,mobile,brand_name,corpaddr, " +
                                    "compkind,company_h,company_no,suser_id,area_id from company where busikind=\'直营\'and compkind=\'代理商\' and company_id in (select a.suser_id from(select suser_id" +
                                    "  from company where compkind=\'零售商\' and company_h in(select company_no from compright where suser_id=\'" + tFilterArray[1].Trim() +
                                    "\' and ifshop=0)  union all select suser_id " +
                                    "from company where compkind=\'零售商\' and company_id in (select company_id from compright where  suser_id=\'" + tFilterArray[1].Trim() +
                                    "\' and ifshop=1)) as a group by a.suser_id )" +
                                    " union all " +
                                 "select company_id,company_na,accountdate,sale_name,intercondition,cumspec,tel,fax,link,job,mobile,brand_name,corpaddr, " +
                                    "compkind,company_h,company_no,suser_id,area_id from company where busikind=\'直营\'and compkind=\'区域\'" +
                                   "and company_no in (select a.company_h from(select company_h from company  where compkind=\'区域\' and company_no in(select company_no from compright" +
                                   " where suser_id=\'" + EscapeSqlValue(tFilterArray[1].Trim()) + "\' and ifshop=0)  union all select company_h from company where compkind=\'区域\' " +
                                   "and company_no in(select company_h from company where compkind=\'零售商\' and  company_id in (select company_id from compright where suser_id=\'" + EscapeSqlValue(tFilterArray[1].Trim()) + "\' and ifshop=1))) as a group by a.company_h) " +
                                    " union all  " +

                                    "select company_id,company_na,accountdate,sale_name,intercondition,cumspec,tel,fax,link,job,mobile,brand_name,corpaddr, " +
                                    "compkind,company_h,company_no,suser_id,area_id from company where busikind=\'直营\'and compkind=\'区域\'" +
                                    "and company_no in (select a.company_no from(select company_no from compright where  suser_id=\'" + EscapeSqlValue(tFilterArray[1].Trim()) + "\' and ifshop=0 union all select company_h as company_no from company " +
                                       "where compkind=\'零售商\' and company_id in  (select company_id from compright where suser_id=\'" + EscapeSqlValue(tFilterArray[1].Trim()) + "\' and ifshop=1)) as a group by a.company_no) " +
                                    " union all " +

                                 "select company_id,company_na,accountdate,sale_name,intercondition,cumspec,tel,fax,link,job,mobile,brand_name,corpaddr, " +
                                    "compkind,company_h,company_no,suser_id,area_id from company where busikind=\'直营\'and compkind=\'零售商\'" +
                                     " and company_id in (select a.company_id from( select company_id from company where compkind=\'零售商\' " +
                                    "and company_h in(select company_no from compright where  suser_id=\'" + EscapeSqlValue(tFilterArray[1].Trim()) + "\' and ifshop=0) union all select company_id from company where compkind=\'零售商\' and " +
                                     " company_id in (select company_id from compright where suser_id=\'" + EscapeSqlValue(tFilterArray[1].Trim()) + "\' and ifshop=1)) as a group by a.company_id)" +
                                    "  order by company_no";
                            }
                            else
                            {
                                // Without a user id on the '总公司' path: all '直营' companies except
                                // '分销店', ordered by company_no.
                                tStrSql = "select company_id,company_na,accountdate,sale_name,intercondition,cumspec,tel,fax,link,job,mobile,brand_name,corpaddr, " +
                                    "compkind,company_h,company_no,suser_id,area_id from company where busikind=\'直营\' and compkind<>\'分销店\' order by company_no";
                            }
                        }
                        else
                        {
                            // Outside '总公司', filter 2 is read in both branches, so three values
                            // are required.
                            if (!string.IsNullOrEmpty(tFilterArray[1].Trim()))
                            {
                                // The company itself as the top-level row for filter 2, then the
                                // scoped regions and retailers whose suser_id is filter 2, with no
                                // final ORDER BY.
                                tStrSql = "select company_id,company_na,accountdate,sale_name,intercondition,cumspec,tel,fax,link,job,mobile,brand_name,corpaddr, " +
                                    "compkind,company_h,company_no,suser_id,area_id from company where busikind=\'直营\'and (company_id=\'" + EscapeSqlValue(tFilterArray[2].Trim()) + "\' and company_h=0) " +
                                    " union all " +
                                    "select company_id,company_na,accountdate,sale_name,intercondition,cumspec,tel,fax,link,job,mobile,brand_name,corpaddr, " +
                                    "compkind,company_h,company_no,suser_id,area_id from company where busikind=\'直营\'and compkind=\'区域\'" +
                                   "and company_no in (select a.company_h from(select company_h from company  where compkind=\'区域\' and company_no in(select company_no from compright" +
                                   " where suser_id=\'" + EscapeSqlValue(tFilterArray[1].Trim()) + "\' and ifshop=0)  union all select company_h from company where compkind=\'区域\' " +
                                   "and company_no in(select company_h from company where compkind=\'零售商\' and  company_id in (select company_id from compright where suser_id=\'" + EscapeSqlValue(tFilterArray[1].Trim()) + "\' and ifshop=1))) " +
                                   "as a group by a.company_h) " +
                                    " and (suser_id=\'" + EscapeSqlValue(tFilterArray[2].Trim()) + "\' and area_id=\'0000\')  union all " +
                                    "select company_id,company_na,accountdate,sale_name,intercondition,cumspec,tel,fax,link,job,mobile,brand_name,corpaddr, " +
                                    "compkind,company_h,company_no,suser_id,area_id from company where busikind=\'直营\'and compkind=\'区域\'" +
                                    "and company_no in (select a.company_no from(select company_no from compright where  suser_id=\'" + EscapeSqlValue(tFilterArray[1].Trim()) + "\' and ifshop=0 union all select company_h as company_no from company " +
                                       "where compkind=\'零售商\' and company_id in  (select company_id from compright where suser_id=\'" + EscapeSqlValue(tFilterArray[1].Trim()) + "\' and ifshop=1)) as a group by a.company_no) " +
                                    " and (suser_id=\'" + EscapeSqlValue(tFilterArray[2].Trim()) + "\' and area_id<>\'0000\' and compkind=\'区域\')  union all " +
                                    " " +

                                 "select company_id,company_na,accountdate,sale_name,intercondition,cumspec,tel,fax,link,job,mobile,brand_name,corpaddr, " +
                                    "compkind,company_h,company_no,suser_id,area_id from company where busikind=\'直营\'and compkind=\'零售商\'" +
                                     " and company_id in (select a.company_id from( select company_id from company where compkind=\'零售商\' " +
                                    "and company_h in(select company_no from compright where  suser_id=\'" + EscapeSqlValue(tFilterArray[1].Trim()) + "\' and ifshop=0) union all select company_id from company where compkind=\'零售商\' and " +
                                     " company_id in (select company_id from compright where suser_id=\'" + EscapeSqlValue(tFilterArray[1].Trim()) + "\' and ifshop=1)) as a group by a.company_id)" +
                                    " and (suser_id=\'" + EscapeSqlValue(tFilterArray[2].Trim()) + "\' and compkind=\'零售商\') ";
                            }
                            else
                            {
                                // Company filter 2 at company_h 0, or any non-'代理商', non-'分销店' row
                                // whose suser_id is filter 2, ordered by company_no.
                                tStrSql = "select company_id,company_na,accountdate,sale_name,intercondition,cumspec,tel,fax,link,job,mobile,brand_name,corpaddr, " +
                                    "compkind,company_h,company_no,suser_id,area_id from company where busikind=\'直营\'and " +
                                    " (company_id=\'" + EscapeSqlValue(tFilterArray[2].Trim()) + "\' and company_h=0) or " +
                                    " (suser_id=\'" + EscapeSqlValue(tFilterArray[2].Trim()) + "\' and compkind<>\'代理商\' and compkind<>\'分销店\') order by company_no";
                            }
                        }
                        // Shared execution for the four FRMBUSISHOPINFOR variants.
                        if (!dtWork.GetDataSet(tStrSql, tFrmName, ref tDs))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        SetUserSession("ServerUp", "True");
                        return ZipClass.BZipCompress(ConvertTableAndList.OleDataTableToList(tDs.Tables[tFrmName]));

                    // Brands with display order and show flag, ordered by brand_id.
                    case "FRMBRAND"://品牌资料
                        if (!dtWork.GetDataSet("select brand_name,brand_id,showorder,ifshow,recid from brand order by brand_id", tFrmName, ref tDs))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        SetUserSession("ServerUp", "True");
                        return ZipClass.BZipCompress(ConvertTableAndList.OleDataTableToList(tDs.Tables[tFrmName]));
                    // Every column of AreaReturnLimit, so the columns the client receives follow
                    // the table definition.
                    case "FRMAREARETURNLIMIT":
                        if (!dtWork.GetDataSet("select * from AreaReturnLimit", tFrmName, ref tDs))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        SetUserSession("ServerUp", "True");
                        return ZipClass.BZipCompress(ConvertTableAndList.OleDataTableToList(tDs.Tables[tFrmName]));
                    case "FRMAREARETURNLIMITAREA":
                        // Distinct beat id and name pairs used on company rows. beat_id != '' also
                        // drops rows with a NULL beat_id, because that comparison is unknown for
                        // NULL.
                        if (!dtWork.GetDataSet("select beat_id,beat_name from company where beat_id!=\'\' group by beat_id,beat_name  order by beat_id", tFrmName, ref tDs))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        SetUserSession("ServerUp", "True");
                        return ZipClass.BZipCompress(ConvertTableAndList.OleDataTableToList(tDs.Tables[tFrmName]));
                    case "FRMMATEGRP":
                        // Material groups with their recid, unfiltered.
                        if (!dtWork.GetDataSet("select mategrp_id,mategrp_name,recid from mategrp", tFrmName, ref tDs))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        SetUserSession("ServerUp", "True");
                        return ZipClass.BZipCompress(ConvertTableAndList.OleDataTableToList(tDs.Tables[tFrmName]));
                    case "FRMPRODKIND":
                        // Product kinds are stored in sparadictionary; the aliases present paraId
                        // and parament as prodkind_id and prodkind_name for the single paratype in
                        // filter 0.
                        if (!dtWork.GetDataSet("select paraId as prodkind_id,parament as prodkind_name,recid from sparadictionary where paratype=\'" + EscapeSqlValue(tFilterArray[0].Trim()) + "\'", tFrmName, ref tDs))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        SetUserSession("ServerUp", "True");
                        return ZipClass.BZipCompress(ConvertTableAndList.OleDataTableToList(tDs.Tables[tFrmName]));
                    case "FRMSHOPTYPE":
                        // Distinct non-null shoptype values across all companies.
                        if (!dtWork.GetDataSet("select distinct shoptype from company where shoptype is not null ", tFrmName, ref tDs))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        SetUserSession("ServerUp", "True");
                        return ZipClass.BZipCompress(ConvertTableAndList.OleDataTableToList(tDs.Tables[tFrmName]));
                    case "FRMPRODSERIES": //产品类别
                        // Brand series ordered by brand name and then series name.
                        if (!dtWork.GetDataSet("select series_id,series_name,brand_name,brand_id,recid from brandseries order by brand_name,series_name", tFrmName, ref tDs))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        SetUserSession("ServerUp", "True");
                        return ZipClass.BZipCompress(ConvertTableAndList.OleDataTableToList(tDs.Tables[tFrmName]));
                    case "FRMPRODUCTTYPE1HISQUERYFORID":
                        // History rows for one product id. Filter 0 is upper-cased first, so this
                        // matches stored ids only if they are upper case or the column collation
                        // ignores case.
                        tStrSql = "select * from productType1History where productID=" + "'" + tFilterArray[0].ToUpper() + "'";
                        if (!dtWork.GetDataSet(tStrSql, tFrmName, ref tDs))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        SetUserSession("ServerUp", "True");
                        return ZipClass.BZipCompress(ConvertTableAndList.OleDataTableToList(tDs.Tables[tFrmName]));
                    // Product list with up to eight positional filters. "INIT" in filter 0, in any
                    // case, returns only unlocked products. Otherwise filters 0 to 7 each narrow
                    // the result unless they read '全部', and all eight must be present.
                    case "FRMPRODUCT"://产品资料
                        {
                            // "1=1" lets every later condition start with " and " whatever
                            // combination is active. Example: filters '全部', 'B1', '全部', '已维护',
                            // '全部', '是', '全部', '全部' give 1=1 and product.brand_name='B1' and
                            // product.mirrorboxid <>'' and product.iislock =1.
                            tStrSql = "1=1";
                            // The INIT test upper-cases without trimming, so " init" with a space
                            // takes the filtered path and needs all eight values.
                            if (tFilterArray[0].ToUpper() != "INIT")
                            {
                                if (tFilterArray[0].Trim() != "全部")
                                {
                                    tStrSql = tStrSql + " and product.prodkind_name=" + "\'" + EscapeSqlValue(tFilterArray[0].Trim()) + "\'";
                                }
                                if (tFilterArray[1].Trim() != "全部")
                                {
                                    tStrSql = tStrSql + " and product.brand_name=" + "\'" + EscapeSqlValue(tFilterArray[1].Trim()) + "\'";
                                }
                                if (tFilterArray[2].Trim() != "全部")
                                {
                                    tStrSql = tStrSql + " and product.prodseries_name=" + "\'" + EscapeSqlValue(tFilterArray[2].Trim()) + "\'";
                                }
                                if (tFilterArray[3].Trim() != "全部")
                                {
                                    // Filter 3: '已维护' keeps products with a non-empty mirrorboxid,
                                    // and any other value except '全部' keeps those with an empty
                                    // one. A NULL mirrorboxid matches neither test.
                                    if (tFilterArray[3].Trim() == "已维护")
                                    {
                                        tStrSql = tStrSql + " and product.mirrorboxid " + " <>" + "\'\'";
                                    }
                                    else
                                    {
                                        tStrSql = tStrSql + " and product.mirrorboxid " + " =" + "\'\'";
                                    }
                                }
                                //新增成本维护查询
                                if (tFilterArray[4].Trim() != "全部")
                                {
                                    // Filter 4 works the same way on costprice: '已维护' means
                                    // greater than 0 and any other value means exactly 0, so
                                    // negative and NULL prices match neither.
                                    if (tFilterArray[4].Trim() == "已维护")
                                    {
                                        tStrSql = tStrSql + " and product.costprice " + " >" + "0 ";
                                    }
                                    else
                                    {
                                        tStrSql = tStrSql + " and product.costprice " + " =" + "0";
                                    }
                                }
                                if (tFilterArray[5].Trim() != "全部")
                                {
                                    // Filter 5: '是' selects iislock 1 and any other value selects
                                    // iislock 0.
                                    if (tFilterArray[5].Trim() == "是")
                                    {
                                        tStrSql = tStrSql + " and product.iislock " + " =" + "1";
                                    }
                                    else
                                    {
                                        tStrSql = tStrSql + " and product.iislock " + " =" + "0";
                                    }
                                }
                                if (tFilterArray[6].Trim() != "全部")
                                {
                                    // Filter 6 is compared with the first four characters of
                                    // productyear, so it matches every productyear that starts
                                    // with those four characters.
                                    tStrSql = tStrSql + " and SUBSTRING(product.productyear,1,4) = " + "\'" + EscapeSqlValue(tFilterArray[6].Trim()) + "\'";
                                }
                                // Filter 7 must equal glasspflood exactly.
                                if (tFilterArray[7].Trim() != "全部")
                                {
                                    tStrSql = tStrSql + " and product.glasspflood = " + "\'" + EscapeSqlValue(tFilterArray[7].Trim()) + "\'";
                                }
                            }
                            else
                            {
                                // INIT hides locked products and applies no other filter.
                                tStrSql = tStrSql + " and product.iislock " + " =" + "0";
                            }


                            // isnull replaces NULLs in the optional columns with '' or 0, so the
                            // client gets values instead of DBNull there. The WHERE fragment built
                            // above is appended as it stands.
                            if (!dtWork.GetDataSet("Select productyear,prodkind_name,brand_id,brand_name,prodseries_name,product_id,product_name,englishname,modelm,colors,sizes," +
                                "price,costprice,prodstyles,units,glasskflood,glasspflood,winning,factorystyle,saleorganization,prodtype,labetype,colordescrip,proddescrip,salechannel,subbrand,brandlevel," +
                                "materialgroup,priceunit,currencycode,glasskcolor,glasspcolor,iislock,mirrorboxid,billingrate,webaddr,picfilepatch,recid," +
                                "isnull(producttype,'') as producttype, " +
                                "isnull(designrt,'') as designrt,isnull(profitrt,'') as profitrt,isnull(productgrade,'') as productgrade," +
                                "isnull(Mirrorboxid2,'') as Mirrorboxid2," +
                                "isnull(Mirrorboxid3,'') as Mirrorboxid3," +
                                "isnull(PeiJian,'') as PeiJian," +
                                "isnull(PeiJian2,'') as PeiJian2," +
                                "isnull(PeiJian3,'') as PeiJian3," +
                                "isnull(PJTongHe,0)as PJTongHe," +
                                "isnull(PJTongHe2,0) as PJTongHe2," +
                                "isnull(PJTongHe3,0) as PJTongHe3," +
                                "ProductType1,GlassFrameShape,SizeBS,BabyTitle" +
                                "  from product  where " + tStrSql, tFrmName, ref tDs))
                            {
                                SetUserSession("ServerUp", "False");
                                throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                            }
                            SetUserSession("ServerUp", "True");
                            return ZipClass.BZipCompress(ConvertTableAndList.OleDataTableToList(tDs.Tables[tFrmName]));
                        }
                    case "FRMALLPRODUCT"://所有产品资料
                        // Minimal rows for every product, locked or not.
                        if (!dtWork.GetDataSet("Select product_id,producttype,designrt,profitrt,recid from product ", tFrmName, ref tDs))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        SetUserSession("ServerUp", "True");
                        return ZipClass.BZipCompress(ConvertTableAndList.OleDataTableToList(tDs.Tables[tFrmName]));
                    case "FRMPRODUCT_PICTURE"://产品照片
                        // Left join from product to ProductPicture on product_id with every '/'
                        // removed, so 'AB/12' looks for the file name 'AB12'. With no picture row,
                        // FileName falls back to 'NoPicShow' and Document to the Document stored
                        // under that name, so a known product always yields one row; an unknown
                        // product id yields none.
                        if (!dtWork.GetDataSet((" Select  isnull(FileName,'NoPicShow') as FileName" +
                            ",isnull(Document,(select Document from ProductPicture where FileName ='NoPicShow')) as Document from product " +
                            " left join ProductPicture on replace(product.product_id,'/','')=ProductPicture.[FileName] where product_id=\'" + tFilterArray[0].ToUpper() + "\'"), tFrmName, ref tDs))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        SetUserSession("ServerUp", "True");
                        return ZipClass.BZipCompress(ConvertTableAndList.OleDataTableToList(tDs.Tables[tFrmName]));
                    // '代理商' companies outside '直营'. Filter 0 picks a single company by id. When it
                    // is empty, filter 1, as a user id, limits the list to companies reachable
                    // through compright, and when both are empty all such companies are returned.
                    case "FRMBASEAGENT":
                        if (string.IsNullOrEmpty(tFilterArray[0].Trim()))
                        {
                            if (string.IsNullOrEmpty(tFilterArray[1].Trim()))
                            {
                                if (!dtWork.GetDataSet("select company_id,company_na,accountdate,sale_name,deliverypriority,intercondition,tel,fax,link,job,mobile,brand_name, " +
                                     "corpaddr,sale_id from company where compkind=\'代理商\' and busikind<>\'直营\' order by company_id", tFrmName, ref tDs))
                                {
                                    SetUserSession("ServerUp", "False");
                                    throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                                }
                            }
                            else
                            {
                                // Reachable here means being the suser_id of a '区域' granted by
                                // company_no (ifshop 0) or of a '零售商' granted by company_id
                                // (ifshop 1). The grouping drops repeats before IN.
                                if (!dtWork.GetDataSet("select company_id,company_na,accountdate,sale_name,deliverypriority,intercondition,tel,fax,link,job,mobile,brand_name, " +
                                    "corpaddr,sale_id from company where compkind=\'代理商\'  and company.busikind<>\'直营\' and company.company_id in " +
                                    " (select a.company_id from(select suser_id as company_id from company where compkind=\'区域\' and company_no in(select company_no from " +
                                    " compright where suser_id=\'" + EscapeSqlValue(tFilterArray[1].Trim()) + "\' and ifshop=0)" +
                                    " union all select suser_id as company_id from company where compkind=\'零售商\' and company_id in (select company_id from compright where suser_id=\'" + EscapeSqlValue(tFilterArray[1].Trim()) + "\'" +
                                    "  and ifshop=1)) as a group by a.company_id) " +

                                    " order by company_id", tFrmName, ref tDs))
                                {
                                    SetUserSession("ServerUp", "False");
                                    throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                                }
                            }

                        }
                        else
                        {
                            // A single company by id, still only when it is a '代理商' outside '直营';
                            // any other id returns an empty table.
                            if (!dtWork.GetDataSet("select company_id,company_na,accountdate,sale_name,deliverypriority,intercondition,tel,fax,link,job,mobile,brand_name, " +
                                "corpaddr,sale_id from company where compkind=\'代理商\' and company_id=\'" + EscapeSqlValue(tFilterArray[0].Trim()) + "\'  and busikind<>\'直营\' order by company_id", tFrmName, ref tDs))
                            {
                                SetUserSession("ServerUp", "False");
                                throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                            }
                        }
                        SetUserSession("ServerUp", "True");
                        return ZipClass.BZipCompress(ConvertTableAndList.OleDataTableToList(tDs.Tables[tFrmName]));
                    case "FRMCOMPANYSTANDPRICEEDIT":
                        // Standard prices in tnomalset for one company (filter 0), joined to
                        // product for descriptions, skipping locked products and ordered by
                        // product_id.
                        if (!dtWork.GetDataSet("Select product.brand_name,product.prodseries_name,product.product_id,product.product_name,product.modelm,product.colors,product.sizes,tnomalset.price" +
                            ",tnomalset.onecompany_id,tnomalset.cumkind from tnomalset join product on tnomalset.product_id=product.product_id " +
                            " where tnomalset.onecompany_id=\'" + EscapeSqlValue(tFilterArray[0].Trim()) + "\' and product.iislock=0 order by  product.product_id", tFrmName, ref tDs))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        SetUserSession("ServerUp", "True");
                        return ZipClass.BZipCompress(ConvertTableAndList.OleDataTableToList(tDs.Tables[tFrmName]));
                    case "FRMSELLPRODSELECT":
                        // First probes initialdisc for any brand under this company (filter 0) and
                        // cumkind (filter 1). Only whether this probe returns a row decides which
                        // product query follows.
                        if (!dtWork.GetDataSet("select top 1 brand_name from initialdisc where  company_id=\'" + EscapeSqlValue(tFilterArray[0].Trim()) + "\'" +
                            " and  cumkind=\'" + EscapeSqlValue(tFilterArray[1].Trim()) + "\' ", tFrmName, ref tDs))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        if (tDs.Tables[tFrmName].Rows.Count != 0)
                        {
                            // With initialdisc rows: unlocked products of those brands that are
                            // not yet in the company's tnomalset, each with choicestatus fixed at
                            // 1.
                            if (!dtWork.GetDataSet("select convert(bit,1) as choicestatus,brand_name,prodseries_name,product_id,product_name,modelm,colors,sizes,price,prodkind_name " +
                                " from product where iislock=0 and brand_name in (select brand_name from initialdisc where  company_id=\'" + EscapeSqlValue(tFilterArray[0].Trim()) + "\'" +
                                " and  cumkind=\'" + EscapeSqlValue(tFilterArray[1].Trim()) + "\' group by brand_name) and product_id not in (select product_id from tnomalset where " +
                                " onecompany_id=\'" + EscapeSqlValue(tFilterArray[0].Trim()) + "\')", tFrmName, ref tDs))
                            {
                                SetUserSession("ServerUp", "False");
                                throw CapturingError.throwErrMsg("数据库发生错误！！" + '\n' + dtWork.Errmsg.Trim());
                            }
                        }
                        else
                        {
                            // Without initialdisc rows: every unlocked product not yet in the
                            // company's tnomalset, whatever its brand.
                            if (!dtWork.GetDataSet("select convert(bit,1) as choicestatus,brand_name,prodseries_name,product_id,product_name,modelm,colors,sizes,price,prodkind_name " +
                                " from product where  iislock=0 and product_id not in (select product_id from tnomalset where onecompany_id=\'" + EscapeSqlValue(tFilterArray[0].Trim()) + "\')", tFrmName, ref tDs))
                            {
                                SetUserSession("ServerUp", "False");
                                throw CapturingError.throwErrMsg("数据库发生错误！！" + '\n' + dtWork.Errmsg.Trim());
                            }
                        }
                        SetUserSession("ServerUp", "True");
                        return ZipClass.BZipCompress(ConvertTableAndList.OleDataTableToList(tDs.Tables[tFrmName]));

                    // Discount contracts joined to their companies.
                    case "FRMCOMPANYPACTDISC":
                        // "INIT" in any case, or '全部', lists contracts of both kinds. '代理商' lists
                        // cumkind '1' contracts of '代理商' companies, and any other value lists
                        // cumkind '2' contracts of '零售商'. A non-empty filter 1 further limits each
                        // list to companies reachable through compright by that user.
                        if (tFilterArray[0].ToUpper() == "INIT" || tFilterArray[0].Trim()=="全部")
                        {
                            if (string.IsNullOrEmpty(tFilterArray[1].Trim()))
                            {
                                // Unscoped: every contract whose company is not a '区域', ordered by
                                // contractid.
                                if (!dtWork.GetDataSet("Select contractdisc.contractid,contractdisc.contractname,company.company_id,company.company_na,contractdisc.contractkind,contractdisc.effstartdate" +
                                   ",contractdisc.effenddate,contractdisc.cumkind from contractdisc join company on contractdisc.company_id=company.company_id " +
                                   " where company.compkind<>\'区域\' order by contractdisc.contractid", tFrmName, ref tDs))
                                {
                                    SetUserSession("ServerUp", "False");
                                    throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                                }
                            }
                            else
                            {
                                // Scoped: cumkind '2' contracts of reachable '零售商' followed by
                                // cumkind '1' contracts of '代理商' companies that are the suser_id
                                // of granted regions or retailers. The ORDER BY at the end sorts
                                // the combined result.
                                if (!dtWork.GetDataSet("Select contractdisc.contractid,contractdisc.contractname,company.company_id,company.company_na,contractdisc.contractkind" +
                                  ",contractdisc.effstartdate" +
                                   ",contractdisc.effenddate,contractdisc.cumkind from contractdisc join company on contractdisc.company_id=company.company_id " +
                                    " where contractdisc.cumkind='2' and company.compkind=\'零售商\' and company.company_id in " +
                                " (select a.company_id from(select company_id from company where compkind=\'零售商\' " +
                                " and company_h in(select company_no from compright where suser_id=\'" + EscapeSqlValue(tFilterArray[1].Trim()) + "\'" +
                                 " and ifshop=0) union all select company_id from company where compkind=\'零售商\' and " +
                                " company_id in (select company_id from compright where suser_id=\'" + EscapeSqlValue(tFilterArray[1].Trim()) + "\'  " +
                                " and ifshop=1)) as a group by a.company_id)" +

                                " union all " +

                                "Select contractdisc.contractid,contractdisc.contractname,company.company_id,company.company_na,contractdisc.contractkind" +
                                  ",contractdisc.effstartdate" +
                                   ",contractdisc.effenddate,contractdisc.cumkind from contractdisc join company on contractdisc.company_id=company.company_id " +
                                    " where contractdisc.cumkind='1' and company.compkind=\'代理商\' and company.company_id in " +
                                "(select a.company_id from(select suser_id as company_id " +
                                 " from company where compkind=\'区域\' and company_no in(select company_no from compright" +
                                " where suser_id=\'" + EscapeSqlValue(tFilterArray[1].Trim()) + "\' and ifshop=0)" +
                                 " union all select suser_id as company_id from company where compkind=\'零售商\' and company_id in (select company_id from compright " +
                                 " where suser_id=\'" + EscapeSqlValue(tFilterArray[1].Trim()) + "\' and ifshop=1)) as a group by a.company_id) " +
                                 "  order by contractdisc.contractid ", tFrmName, ref tDs))
                                {
                                    SetUserSession("ServerUp", "False");
                                    throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                                }
                            }


                        }
                        else
                        {
                            if (tFilterArray[0].Trim() == "代理商")
                            {
                                if (string.IsNullOrEmpty(tFilterArray[1].Trim()))
                                {
                                    // Every cumkind '1' contract of a '代理商' company, unscoped.
                                    if (!dtWork.GetDataSet("Select contractdisc.contractid,contractdisc.contractname,company.company_id,company.company_na,contractdisc.contractkind,contractdisc.effstartdate" +
                                        ",contractdisc.effenddate,contractdisc.cumkind from contractdisc join company on contractdisc.company_id=company.company_id " +
                                        " where contractdisc.cumkind='1' and company.compkind=\'代理商\' order by contractdisc.contractid", tFrmName, ref tDs))
                                    {
                                        SetUserSession("ServerUp", "False");
                                        throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                                    }
                                }
                                else
                                {
                                    // The same contracts limited to '代理商' companies reachable
                                    // through compright by the user in filter 1.
                                    if (!dtWork.GetDataSet("Select contractdisc.contractid,contractdisc.contractname,company.company_id,company.company_na,contractdisc.contractkind" +
                                  ",contractdisc.effstartdate" +
                                  ",contractdisc.effenddate,contractdisc.cumkind from contractdisc join company on contractdisc.company_id=company.company_id " +
                                  " where contractdisc.cumkind='1' and company.compkind=\'代理商\' and company.company_id in " +
                                  "(select a.company_id from(select suser_id as company_id " +
                                   " from company where compkind=\'区域\' and company_no in(select company_no from compright" +
                                  " where suser_id=\'" + EscapeSqlValue(tFilterArray[1].Trim()) + "\' and ifshop=0)" +
                                   " union all select suser_id as company_id from company where compkind=\'零售商\' and company_id in (select company_id from compright " +
                                   " where suser_id=\'" + EscapeSqlValue(tFilterArray[1].Trim()) + "\' and ifshop=1)) as a group by a.company_id) " +
                                   "  order by contractdisc.contractid ", tFrmName, ref tDs))
                                    {
                                        SetUserSession("ServerUp", "False");
                                        throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                                    }
                                }

                            }
                            else
                            {
                                if (string.IsNullOrEmpty(tFilterArray[1].Trim()))
                                {
                                    // Every cumkind '2' contract of a '零售商' company, unscoped.
                                    if (!dtWork.GetDataSet("Select contractdisc.contractid,contractdisc.contractname,company.company_id,company.company_na,contractdisc.contractkind,contractdisc.effstartdate" +
                                        ",contractdisc.effenddate,contractdisc.cumkind from contractdisc join company on contractdisc.company_id=company.company_id " +
                                        " where contractdisc.cumkind='2' and company.compkind=\'零售商\' order by contractdisc.contractid", tFrmName, ref tDs))
                                    {
                                        SetUserSession("ServerUp", "False");
                                        throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                                    }
                                }
                                else
                                {
                                    // The same contracts limited to '零售商' reachable by the user in
                                    // filter 1, either under a granted company_no or granted
                                    // directly by company_id.
                                    if (!dtWork.GetDataSet("Select contractdisc.contractid,contractdisc.contractname,company.company_id,company.company_na,contractdisc.contractkind" +
                                  ",contractdisc.effstartdate" +
                                   ",contractdisc.effenddate,contractdisc.cumkind from contractdisc join company on contractdisc.company_id=company.company_id " +
                                    " where contractdisc.cumkind='2' and company.compkind=\'零售商\' and company.company_id in " +
                                "(select a.company_id from(select company_id from company where compkind=\'零售商\' " +
                                " and company_h in(select company_no from compright where suser_id=\'" + EscapeSqlValue(tFilterArray[1].Trim()) + "\'" +
                                 " and ifshop=0) union all select company_id from company where compkind=\'零售商\' and " +
                                " company_id in (select company_id from compright where suser_id=\'" + EscapeSqlValue(tFilterArray[1].Trim()) + "\'  " +
                                " and ifshop=1)) as a group by a.company_id) order by contractdisc.contractid ", tFrmName, ref tDs))
                                    {
                                        SetUserSession("ServerUp", "False");
                                        throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                                    }
                                }

                            }
                        }
                        // All six FRMCOMPANYPACTDISC paths return here.
                        SetUserSession("ServerUp", "True");
                        return ZipClass.BZipCompress(ConvertTableAndList.OleDataTableToList(tDs.Tables[tFrmName]));
                    case "FRMCOMPANYPACTDISCEDIT":
                        // Brand and series lines of one contract (filter 0) for one brand (filter
                        // 1), ordered by brand and series.
                        if (!dtWork.GetDataSet("Select brand_name,prodseries_name,product_id,contractkind,pricedisc from contractbrandseries where  contractid=\'" + EscapeSqlValue(tFilterArray[0].Trim()) + "\'" +
                             " and brand_name=\'" + EscapeSqlValue(tFilterArray[1].Trim()) + "\'  order by brand_name,prodseries_name", tFrmName, ref tDs))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        SetUserSession("ServerUp", "True");
                        return ZipClass.BZipCompress(ConvertTableAndList.OleDataTableToList(tDs.Tables[tFrmName]));
                    case "FRMCOMPANYPACTDISCALL":
                        // Flattens every contract with each of its contractbrandseries lines and
                        // the company name. The line's contractkind is renamed contractkindDisp to
                        // keep it apart from the header's contractkind brought in by
                        // contractdisc.*, and NULL dates become empty strings.
                        if (!dtWork.GetDataSet("select b.contractid,b.contractname,b.company_id,company.company_na,isnull(b.effstartdate,'')as effstartdate,isnull(b.effenddate,'') as effenddate," +
                            " b.brand_name,b.prodseries_name,b.product_id,b.contractkindDisp,b.pricedisc from ( " +
                            " select contractdisc.*,a.contractkind as contractkindDisp , a.brand_name,a.prodseries_name,a.product_id,a.pricedisc from contractdisc join contractbrandseries as a on contractdisc.contractid=a.contractid " +
                            " ) as b join company on b.company_id=company.company_id", tFrmName, ref tDs))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        SetUserSession("ServerUp", "True");
                        return ZipClass.BZipCompress(ConvertTableAndList.OleDataTableToList(tDs.Tables[tFrmName]));

                    case "FRMPACTBRANDSERIES":
                        // Probes initialdisc for this company (filter 0) and brand (filter 1);
                        // only whether a row comes back decides the next query.
                        if (!dtWork.GetDataSet("select top 1 brand_name from initialdisc where company_id=\'" + EscapeSqlValue(tFilterArray[0].Trim()) + "\' and brand_name=\'" + EscapeSqlValue(tFilterArray[1].Trim()) + "\'", tFrmName, ref tDs))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        if (tDs.Tables[tFrmName].Rows.Count != 0)
                        {
                            // With a match: each brand and series pair found on products of that
                            // brand, once per pair.
                            if (!dtWork.GetDataSet("Select brand_name,prodseries_name from product where " +
                                " brand_name in (select brand_name from initialdisc where  company_id=\'" +
                                tFilterArray[0].Trim() + "\'  and brand_name=\'" + EscapeSqlValue(tFilterArray[1].Trim()) + "\' group by brand_name) " +
                                " group by brand_name,prodseries_name", tFrmName, ref tDs))
                            {
                                SetUserSession("ServerUp", "False");
                                throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                            }
                        }
                        else
                        {
                            // Without one: every series from brandseries, plus each brand with no
                            // series as a row with an empty series name. UNION removes duplicate
                            // pairs. NOT IN returns no brand rows at all if any
                            // brandseries.brand_name is NULL.
                            if (!dtWork.GetDataSet("Select brand_name,series_name as prodseries_name from brandseries " +
                            " union " +
                            " select brand_name,'' as series_name from brand where brand_name not in " +
                            " (Select brand_name as prodseries_name from brandseries group by brand_name)", tFrmName, ref tDs))
                            {
                                SetUserSession("ServerUp", "False");
                                throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                            }
                        }
                        SetUserSession("ServerUp", "True");
                        return ZipClass.BZipCompress(ConvertTableAndList.OleDataTableToList(tDs.Tables[tFrmName]));

                    case "FRMPACTPRODSELECT":
                        // Every product, locked ones included, with choicestatus fixed at 1; this
                        // query is identical to the one for FRMPROMOPRODSELECT.
                        if (!dtWork.GetDataSet("select convert(bit,1) as choicestatus,brand_name,prodseries_name,product_id,product_name,modelm,colors,sizes,price,prodkind_name " +
                            " from product", tFrmName, ref tDs))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        SetUserSession("ServerUp", "True");
                        return ZipClass.BZipCompress(ConvertTableAndList.OleDataTableToList(tDs.Tables[tFrmName]));
                    case "FRMCOMPANYPROMODISC":
                        // Promotion list from a derived table. promodisc is right-joined with
                        // promoareacompany, so promotions without area rows still appear with NULL
                        // area fields. DISTINCT on the outer columns collapses the
                        // one-row-per-area result to one row per promotion header.
                        tStrSql = "select distinct promoid,promoname,promokind,effstartdate,effenddate,contractid,cumkind from (";
                        // coid and cona take the id and name of one company whose company_no is
                        // the parent of the city's company; TOP 1 keeps each scalar subquery to
                        // one value when several match.
                        tStrSql += "select coid=(select top 1 company_id from company where company_no in (select company_h from company where company_id=a.city_id)),";
                        tStrSql += "cona=(select top 1 company_na from company where company_no in (select company_h from company where company_id=a.city_id)),";
                        tStrSql += "saleid=(select sale_id from company where company_id=a.company_id),";
                        tStrSql += "b.promoid,promoname,promokind,effstartdate,effenddate,contractid,cumkind,a.city_id,a.company_id,a.belonecompany_id from promoareacompany as a right join promodisc as b on a.promoid=b.promoid ) as  bb";
                        // The && stops at the first test, so GetDataSet runs only when filter 0
                        // reads "INIT" in any case; for any other value no query runs before the
                        // return.
                        if(tFilterArray[0].ToUpper() == "INIT" && !dtWork.GetDataSet(tStrSql, tFrmName, ref tDs))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        SetUserSession("ServerUp", "True");
                        return ZipClass.BZipCompress(ConvertTableAndList.OleDataTableToList(tDs.Tables[tFrmName]));
                    case "FRMPROMOBRANDSERIES":
                        // Brand, series and product lines with price discount for one promotion
                        // (filter 0).
                        if (!dtWork.GetDataSet("Select brand_name,prodseries_name,product_id,pricedisc from promobrandseries where promoid=\'" + EscapeSqlValue(tFilterArray[0].Trim()) + "\'", tFrmName, ref tDs))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        SetUserSession("ServerUp", "True");
                        return ZipClass.BZipCompress(ConvertTableAndList.OleDataTableToList(tDs.Tables[tFrmName]));
                    case "FRMPROMOAREACOMPANY":
                        // Cities and companies attached to one promotion. company_na is looked up
                        // per row and comes back NULL when the company is a '区域' or has no company
                        // row.
                        if (!dtWork.GetDataSet("Select city_id,city_name,company_id,(select company_na from company where company_id=promoareacompany.company_id and " +
                            " compkind<>\'区域\') as company_na,city_no,belonecompany_id from promoareacompany where promoid=\'" + EscapeSqlValue(tFilterArray[0].Trim()) + "\'", tFrmName, ref tDs))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        SetUserSession("ServerUp", "True");
                        return ZipClass.BZipCompress(ConvertTableAndList.OleDataTableToList(tDs.Tables[tFrmName]));
                    case "FRMBRANDSERIES":
                        // Same brand and series list as the fallback in FRMPACTBRANDSERIES, with
                        // the same NULL behaviour of NOT IN.
                        if (!dtWork.GetDataSet("Select brand_name,series_name as prodseries_name from brandseries " +
                            " union " +
                            " select brand_name,'' as series_name from brand where brand_name not in " +
                            " (Select brand_name as prodseries_name from brandseries group by brand_name)", tFrmName, ref tDs))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        SetUserSession("ServerUp", "True");
                        return ZipClass.BZipCompress(ConvertTableAndList.OleDataTableToList(tDs.Tables[tFrmName]));
                    case "FRMPROMOPRODSELECT":
                        // Every product with choicestatus fixed at 1, locked products included.
                        if (!dtWork.GetDataSet("select convert(bit,1) as choicestatus,brand_name,prodseries_name,product_id,product_name,modelm,colors,sizes,price,prodkind_name " +
                            " from product", tFrmName, ref tDs))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        SetUserSession("ServerUp", "True");
                        return ZipClass.BZipCompress(ConvertTableAndList.OleDataTableToList(tDs.Tables[tFrmName]));
                    case "FRMCOMPANYPROMODISCIMPORT1":
                        // Promotion headers with their lines; the inner join leaves out promotions
                        // that have no lines.
                        if (!dtWork.GetDataSet("select a.promoid,a.promoname,a.promokind,a.effstartdate,a.effenddate,b.brand_name,b.prodseries_name,b.product_id," +
                            "b.pricedisc from promodisc as a join promobrandseries as b on a.promoid=b.promoid", tFrmName, ref tDs))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        SetUserSession("ServerUp", "True");
                        return ZipClass.BZipCompress(ConvertTableAndList.OleDataTableToList(tDs.Tables[tFrmName]));
                    case "FRMCOMPANYPROMODISCIMPORT2":
                        // Promotion areas with company names; the inner join drops rows whose
                        // company_id has no company.
                        if (!dtWork.GetDataSet("select a.promoid,a.city_id,a.city_name,b.company_na from promoareacompany as a join company as b on a.company_id=b.company_id", tFrmName, ref tDs))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        SetUserSession("ServerUp", "True");
                        return ZipClass.BZipCompress(ConvertTableAndList.OleDataTableToList(tDs.Tables[tFrmName]));
                    case "FRMSUPPLIER":
                        // Suppliers with contact fields, unfiltered.
                        if (!dtWork.GetDataSet("select supplier_id,supplier_na,link,job,tel,mobile,fax,corpaddr,recid from supplier", tFrmName, ref tDs))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        SetUserSession("ServerUp", "True");
                        return ZipClass.BZipCompress(ConvertTableAndList.OleDataTableToList(tDs.Tables[tFrmName]));
                    case "FRMSTOCK":
                        // Stock locations with the ifcalculate flag, unfiltered.
                        if (!dtWork.GetDataSet("select stock_id,stock_name,ifcalculate,tel,addr,recid from stock", tFrmName, ref tDs))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        SetUserSession("ServerUp", "True");
                        return ZipClass.BZipCompress(ConvertTableAndList.OleDataTableToList(tDs.Tables[tFrmName]));
                    case "FRMEXPRESSCOMPANY":
                        // Express companies, unfiltered.
                        if (!dtWork.GetDataSet("select expressname,expresstel,expressman,recid from expresscompany", tFrmName, ref tDs))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        SetUserSession("ServerUp", "True");
                        return ZipClass.BZipCompress(ConvertTableAndList.OleDataTableToList(tDs.Tables[tFrmName]));
                    case "FRMMOBILAREA":
                        // captcha..mobilarea names the mobilarea table of the captcha database
                        // under its default schema, so this query reaches outside the connection's
                        // default database.
                        if (!dtWork.GetDataSet("select mobnum,area_id,area_name,recid from captcha..mobilarea", tFrmName, ref tDs))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        SetUserSession("ServerUp", "True");
                        return ZipClass.BZipCompress(ConvertTableAndList.OleDataTableToList(tDs.Tables[tFrmName]));
                    // Products for cost-price maintenance, filtered on productyear, prodkind_name,
                    // brand_name, prodseries_name and modelm, each skipped when it reads '全部'.
                    // Unlike FRMPRODUCT, productyear is compared whole, there is no INIT shortcut,
                    // and locked products are included.
                    case "FRMPRODCOSTPRICE":
                        {
                            // The same "1=1" start lets each active filter append " and " without
                            // checking whether it is the first one.
                            tStrSql = "1=1";
                            if (tFilterArray[0].Trim() != "全部")
                            {
                                tStrSql = tStrSql + " and product.productyear=" + "\'" + EscapeSqlValue(tFilterArray[0].Trim()) + "\'";
                            }
                            if (tFilterArray[1].Trim() != "全部")
                            {
                                tStrSql = tStrSql + " and product.prodkind_name=" + "\'" + EscapeSqlValue(tFilterArray[1].Trim()) + "\'";
                            }
                            if (tFilterArray[2].Trim() != "全部")
                            {
                                tStrSql = tStrSql + " and product.brand_name=" + "\'" + EscapeSqlValue(tFilterArray[2].Trim()) + "\'";
                            }
                            if (tFilterArray[3].Trim() != "全部")
                            {
                                tStrSql = tStrSql + " and product.prodseries_name=" + "\'" + EscapeSqlValue(tFilterArray[3].Trim()) + "\'";
                            }
                            if (tFilterArray[4].Trim() != "全部")
                            {
                                tStrSql = tStrSql + " and product.modelm=" + "\'" + EscapeSqlValue(tFilterArray[4].Trim()) + "\'";
                            }
                            // All five filter values are required even when they read '全部',
                            // because each one is trimmed before the comparison.
                            if (!dtWork.GetDataSet("Select productyear,prodkind_name,brand_id,brand_name,prodseries_name,product_id,product_name,englishname,modelm," +
                                "colors,sizes,price,costprice,prodstyles,units,glasskflood,glasspflood,winning,factorystyle,saleorganization,prodtype,labetype,colordescrip," +
                                "salechannel,subbrand,brandlevel,materialgroup,priceunit,currencycode,glasskcolor,glasspcolor,iislock,mirrorboxid,billingrate,webaddr,picfilepatch,recid from product where " + tStrSql, tFrmName, ref tDs))
                            {
                                SetUserSession("ServerUp", "False");
                                throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                            }
                            SetUserSession("ServerUp", "True");
                            return ZipClass.BZipCompress(ConvertTableAndList.OleDataTableToList(tDs.Tables[tFrmName]));
                        }
                    // Products from the general settings of one company (tgeneralset for filter 0)
                    // whose names appear in the comma list in filter 1, excluding products already
                    // in the special set of the company in filter 2.
                    case "SELLPRODSPECT":
                        {
                            // Each item becomes one name test. For example, "P1,P2" gives
                            // product.product_name='P1' or product.product_name='P2'.
                            string[] RsultArray = tFilterArray[1].Trim().Split(',');
                            for (int i = 0; i <= RsultArray.Length - 1; i++)
                            {
                                if (i == 0)
                                {
                                    tStrSql = " product.product_name=" + "\'" + RsultArray[i].Trim() + "\'";
                                }
                                else
                                {
                                    tStrSql = tStrSql + " or product.product_name=" + "\'" + RsultArray[i].Trim() + "\'";
                                }
                            }
                            // The name tests are wrapped in parentheses because they are joined
                            // with OR and then combined with AND; without them the AND conditions
                            // would bind to the last name only.
                            if (!dtWork.GetDataSet("select convert(bit,1) as choicestatus,product.productyear,tgeneralset.product_id,product.prodkind_name," +
                                " product.modelm,product.colors,tgeneralset.saleway,tgeneralset.pricgrade,tgeneralset.disc,tgeneralset.price,tgeneralset.arrate," +
                                " tgeneralset.askno,tgeneralset.ifwinning,tgeneralset.winning from tgeneralset join product on tgeneralset.product_id=product.product_id " +
                                " where (" + tStrSql + ") and tgeneralset.onecompany_id=\'" + EscapeSqlValue(tFilterArray[0].Trim()) + "\' and tgeneralset.product_id not in " +
                                " (select product_id from tspectset where twocompany_id=\'" + EscapeSqlValue(tFilterArray[2].Trim()) + "\') ", tFrmName, ref tDs))
                            {
                                SetUserSession("ServerUp", "False");
                                throw CapturingError.throwErrMsg("数据库发生错误！！" + '\n' + dtWork.Errmsg.Trim());
                            }
                            SetUserSession("ServerUp", "True");
                            return ZipClass.BZipCompress(ConvertTableAndList.OleDataTableToList(tDs.Tables[tFrmName]));
                        }
                    case "FRMSELLPRODNORMALSET":
                        // An empty filter 0 returns the normal set of every company, each row
                        // carrying its onecompany_id so the client can tell the companies apart.
                        if (string.IsNullOrEmpty(tFilterArray[0].Trim()))
                        {
                            if (!dtWork.GetDataSet("select tnomalset.product_id,product.prodkind_name,product.modelm,product.colors,tnomalset.saleway, " +
                                "tnomalset.pricgrade,tnomalset.disc,tnomalset.price,tnomalset.arrate,tnomalset.askno,tnomalset.ifwinning,tnomalset.winning,  " +
                                "tnomalset.onecompany_id from tnomalset join product on tnomalset.product_id=product.product_id ", tFrmName, ref tDs))
                            {
                                SetUserSession("ServerUp", "False");
                                throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                            }
                        }
                        else
                        {
                            // Otherwise only the rows of the company in filter 0 come back.
                            if (!dtWork.GetDataSet("select tnomalset.product_id,product.prodkind_name,product.modelm,product.colors,tnomalset.saleway, " +
                                "tnomalset.pricgrade,tnomalset.disc,tnomalset.price,tnomalset.arrate,tnomalset.askno,tnomalset.ifwinning,tnomalset.winning,  " +
                                "tnomalset.onecompany_id from tnomalset join product on tnomalset.product_id=product.product_id  where  tnomalset.onecompany_id=" + "\'" + EscapeSqlValue(tFilterArray[0].Trim()) + "\'", tFrmName, ref tDs))
                            {
                                SetUserSession("ServerUp", "False");
                                throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                            }
                        }
                        SetUserSession("ServerUp", "True");
                        return ZipClass.BZipCompress(ConvertTableAndList.OleDataTableToList(tDs.Tables[tFrmName]));

                    case "FRMONECOMPANYSALEPRICESET":
                        // General-set rows of one company (filter 0) with product kind, model and
                        // colour from product.
                        if (!dtWork.GetDataSet("select tgeneralset.product_id,product.prodkind_name,product.modelm,product.colors,tgeneralset.saleway, " +
                            "tgeneralset.pricgrade,tgeneralset.disc,tgeneralset.price,tgeneralset.arrate,tgeneralset.askno,tgeneralset.ifwinning,tgeneralset.winning,  " +
                            "tgeneralset.onecompany_id from tgeneralset join product on tgeneralset.product_id=product.product_id  where  tgeneralset.onecompany_id=" + "\'" + EscapeSqlValue(tFilterArray[0].Trim()) + "\'", tFrmName, ref tDs))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        SetUserSession("ServerUp", "True");
                        return ZipClass.BZipCompress(ConvertTableAndList.OleDataTableToList(tDs.Tables[tFrmName]));

                    case "FRMSELLPRODSPECTSET":
                        // Special-set rows of one second-level company (filter 0), in the same
                        // column layout as the general set.
                        if (!dtWork.GetDataSet("select tspectset.product_id,product.prodkind_name,product.modelm,product.colors,tspectset.saleway, " +
                            "tspectset.pricgrade,tspectset.disc,tspectset.price,tspectset.arrate,tspectset.askno,tspectset.ifwinning,tspectset.winning,  " +
                            "tspectset.twocompany_id from tspectset join product on tspectset.product_id=product.product_id  where  tspectset.twocompany_id=" + "\'" + EscapeSqlValue(tFilterArray[0].Trim()) + "\'", tFrmName, ref tDs))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        SetUserSession("ServerUp", "True");
                        return ZipClass.BZipCompress(ConvertTableAndList.OleDataTableToList(tDs.Tables[tFrmName]));

                    case "FRMBUSISHOPDELI":
                        // Delivery contacts of one company (filter 0).
                        if (!dtWork.GetDataSet("Select deliperson,linktel,deliaddr,company_id,recid from delivery  where company_id=\'" + EscapeSqlValue(tFilterArray[0].Trim()) + "\'", tFrmName, ref tDs))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        SetUserSession("ServerUp", "True");
                        return ZipClass.BZipCompress(ConvertTableAndList.OleDataTableToList(tDs.Tables[tFrmName]));
                    // Builds default normal-set rows by product name for the company in filter 0.
                    // Names already in its tnomalset come back with their stored saleway and fixed
                    // defaults. Names from the list in filter 1 that are not yet there are added
                    // with saleway '代销' and pricgrade '一级'.
                    case "FRMBSELLNORMALSET":
                        {
                            string[] RsultArray = tFilterArray[1].Trim().Split(',');
                            for (int i = 0; i <= RsultArray.Length - 1; i++)
                            {
                                if (i == 0)
                                {
                                    tStrSql = " product.product_name=" + "\'" + RsultArray[i].Trim() + "\'";
                                }
                                else
                                {
                                    tStrSql = tStrSql + " or product.product_name=" + "\'" + RsultArray[i].Trim() + "\'";
                                }
                            }
                            // Parenthesised here, once for the whole list, because it is appended
                            // after "and" below.
                            tStrSql = "(" + tStrSql + ")";
                            // Both halves select constants for everything but product_name and
                            // saleway. UNION then collapses rows that become identical after the
                            // constants, so each name and saleway pair appears once. The name list
                            // narrows only the second half.
                            if (!dtWork.GetDataSet("select product.product_name,tnomalset.saleway,\'\' as pricgrade,100 as disc,0 as price,0 as arrate, " +
                                "0 as askno,convert(bit,1) as ifwinning,0 as winning from tnomalset join product on tnomalset.product_id=product.product_id  where " +
                                "onecompany_id=\'" + EscapeSqlValue(tFilterArray[0].Trim()) + "\' group by product.product_name,tnomalset.saleway,tnomalset.pricgrade, " +
                                "tnomalset.disc,tnomalset.price,tnomalset.arrate,tnomalset.askno,tnomalset.ifwinning,tnomalset.winning" +
                                " union " +
                                " select product_name,\'代销\' as saleway,\'一级\' as pricgrade,100 as disc,0 as price,0 as arrate,0 as askno,convert(bit,1) as ifwinning,0 as winning from " +
                                "product where product_name not in (select product.product_name from tnomalset join product on tnomalset.product_id=product.product_id  where onecompany_id=\'" +
                                tFilterArray[0].Trim() + "\' group by product.product_name) and " + tStrSql, tFrmName, ref tDs))
                            {
                                SetUserSession("ServerUp", "False");
                                throw CapturingError.throwErrMsg("数据库发生错误！！" + '\n' + dtWork.Errmsg.Trim());
                            }
                            SetUserSession("ServerUp", "True");
                            return ZipClass.BZipCompress(ConvertTableAndList.OleDataTableToList(tDs.Tables[tFrmName]));
                        }
                    // Products named in filter 1 that belong to the normal set of the company in
                    // filter 0 and are not yet, by name, in the special set of the company in
                    // filter 2.
                    case "BSELLPRODSPECT":
                        {
                            string[] RsultArray = tFilterArray[1].Trim().Split(',');
                            for (int i = 0; i <= RsultArray.Length - 1; i++)
                            {
                                if (i == 0)
                                {
                                    tStrSql = " product.product_name=" + "\'" + RsultArray[i].Trim() + "\'";
                                }
                                else
                                {
                                    tStrSql = tStrSql + " or product.product_name=" + "\'" + RsultArray[i].Trim() + "\'";
                                }
                            }
                            // Grouping over the tnomalset columns yields one row per distinct
                            // setting, but the select replaces those values with the constant
                            // '一级', 100 and zeros. Rows that differ only in stored settings
                            // therefore look alike to the client.
                            if (!dtWork.GetDataSet("select convert(bit,1) as choicestatus,product.product_name,tnomalset.saleway,\'一级\' as pricgrade,100 as disc," +
                                " 0 as price,0 as arrate,0 as askno,convert(bit,1) as ifwinning,0 as winning from tnomalset join product on " +
                                " tnomalset.product_id=product.product_id where (" + tStrSql + ")  and tnomalset.onecompany_id=\'" + EscapeSqlValue(tFilterArray[0].Trim()) +
                                "\' and  product.product_name not in (select product.product_name from tspectset join product on tspectset.product_id=product.product_id  where twocompany_id=\'" +
                                EscapeSqlValue(tFilterArray[2].Trim()) + "\' group by product.product_name)  group by " +
                                " product.product_name, tnomalset.saleway,tnomalset.pricgrade,tnomalset.disc,tnomalset.price,tnomalset.arrate,tnomalset.askno,tnomalset.ifwinning, " +
                                " tnomalset.winning", tFrmName, ref tDs))
                            {
                                SetUserSession("ServerUp", "False");
                                throw CapturingError.throwErrMsg("数据库发生错误！！" + '\n' + dtWork.Errmsg.Trim());
                            }
                            SetUserSession("ServerUp", "True");
                            return ZipClass.BZipCompress(ConvertTableAndList.OleDataTableToList(tDs.Tables[tFrmName]));
                        }
                    case "FRMBSELLPRODSPECTSET":
                        // Special-set rows of the company in filter 0, collapsed by product name
                        // and setting values, so a name whose products share the same settings
                        // appears once.
                        if (!dtWork.GetDataSet("select product.product_name,tspectset.saleway,tspectset.pricgrade,tspectset.disc,tspectset.price,tspectset.arrate, " +
                            "tspectset.askno,tspectset.ifwinning,tspectset.winning from tspectset join product on  tspectset.product_id=product.product_id " +
                            " where tspectset.twocompany_id=\'" + EscapeSqlValue(tFilterArray[0].Trim()) + "\' group by  product.product_name,tspectset.saleway,tspectset.pricgrade, " +
                            "tspectset.disc,tspectset.price,tspectset.arrate, tspectset.askno,tspectset.ifwinning,tspectset.winning", tFrmName, ref tDs))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        SetUserSession("ServerUp", "True");
                        return ZipClass.BZipCompress(ConvertTableAndList.OleDataTableToList(tDs.Tables[tFrmName]));
                    case "FRMMOTHERTWOCOMPANY":
                        // int.Parse keeps only a number in the SQL; non-numeric text throws a
                        // FormatException that the catch block reports.
                        if (!dtWork.GetDataSet("select twocompany_id from twocompany where recid=" + int.Parse(tFilterArray[0].Trim()) + " ", tFrmName, ref tDs))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        SetUserSession("ServerUp", "True");
                        return ZipClass.BZipCompress(ConvertTableAndList.OleDataTableToList(tDs.Tables[tFrmName]));
                    case "FRMTWOCOMPANYIDENTCODE":
                        // Every twocompany column for one twocompany_id, so the returned columns
                        // follow the table definition.
                        if (!dtWork.GetDataSet("select * from twocompany where twocompany_id='" + EscapeSqlValue(tFilterArray[0].Trim()) + "' ", tFrmName, ref tDs))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        SetUserSession("ServerUp", "True");
                        return ZipClass.BZipCompress(ConvertTableAndList.OleDataTableToList(tDs.Tables[tFrmName]));
                    case "FRMTWOCOMPANYID":
                        // mothercompany_id of one '零售商' by company_id; an empty table means the id
                        // is unknown or not a '零售商'.
                        if (!dtWork.GetDataSet("select mothercompany_id from company where company_id=\'" + EscapeSqlValue(tFilterArray[0].Trim()) + "\' and compkind=\'零售商\'", tFrmName, ref tDs))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        SetUserSession("ServerUp", "True");
                        return ZipClass.BZipCompress(ConvertTableAndList.OleDataTableToList(tDs.Tables[tFrmName]));
                    // Check before saving a '零售商' with a mother company id (filter 0). It finds
                    // the '区域' names that are parents of retailers carrying that id and refuses
                    // when the first of them differs from filter 1.
                    case "MOTHERIDAREA":
                        if (!dtWork.GetDataSet("select company_na from company where compkind=\'区域\' and company_no " +
                           "in (select company_h from company where  mothercompany_id=\'" + EscapeSqlValue(tFilterArray[0].Trim()) + "\' and compkind=\'零售商\')", tFrmName, ref tDs))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        // No existing retailer with that mother id means nothing to compare, so
                        // the empty table is returned as success.
                        if (tDs.Tables[tFrmName].Rows.Count != 0)
                        {
                            // Only the first row is compared, with both sides trimmed; the message
                            // names that region so the user sees where the retailer already
                            // belongs.
                            if (tDs.Tables[tFrmName].Rows[0]["company_na"].ToString().Trim() != tFilterArray[1].Trim())
                            {
                                SetUserSession("ServerUp", "False");
                                throw CapturingError.throwErrMsg("抱歉：该实名制零售商已属于[" + tDs.Tables[tFrmName].Rows[0]["company_na"].ToString().Trim() + "]，不在您当前城市，不能保存！" + '\n' + dtWork.Errmsg.Trim());
                            }
                        }
                        SetUserSession("ServerUp", "True");
                        return ZipClass.BZipCompress(ConvertTableAndList.OleDataTableToList(tDs.Tables[tFrmName]));
                    // Two uniqueness checks before saving: the store name in filter 0 and then the
                    // address in filter 1 must not exist in twocompany yet. The name is checked
                    // first, so when both are taken the name is reported.
                    case "MOTHERNAMEADDR":
                        if (!dtWork.GetDataSet("select twocompany_name from twocompany where twocompany_name=\'" + EscapeSqlValue(tFilterArray[0].Trim()) + "\'", tFrmName, ref tDs))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        // Any matching row, even one for the record being edited, counts as taken,
                        // because the query does not exclude an id.
                        if (tDs.Tables[tFrmName].Rows.Count != 0)
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("抱歉：该店名已被其他实名制占用，不能保存！" + '\n' + dtWork.Errmsg.Trim());
                        }

                        // Reached only when the name is free; the address check reuses tDs and the
                        // same table name.
                        if (!dtWork.GetDataSet("select corpaddr from twocompany where corpaddr=\'" + EscapeSqlValue(tFilterArray[1].Trim()) + "\'", tFrmName, ref tDs))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        if (tDs.Tables[tFrmName].Rows.Count != 0)
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("抱歉：该地址已被其他实名制占用，不能保存！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        SetUserSession("ServerUp", "True");
                        return ZipClass.BZipCompress(ConvertTableAndList.OleDataTableToList(tDs.Tables[tFrmName]));
                    case "FRMSONCOMPANYINFOR":
                        // For a mother company id (filter 0), returns each retailer's company_id
                        // with its '代理商' name, a province and a city name. The '代理商' is the
                        // company whose company_id is the retailer's suser_id. Cities are '区域'
                        // parents of those retailers, and provinces are '区域' parents of those
                        // cities. The four derived tables are joined on suser_id, so a retailer
                        // appears once per matching province and city pair with that suser_id.
                        if (!dtWork.GetDataSet("select a.company_id,b.company_na,c.provice,d.city " +
                            "from ((select company_id,suser_id from company where  compkind=\'零售商\' and mothercompany_id=\'" + EscapeSqlValue(tFilterArray[0].Trim()) + "\') as a " +
                            "join (select company_na,company_id as suser_id from company where  compkind=\'代理商\' and company_id in " +
                            "(select suser_id from company where compkind=\'零售商\' and mothercompany_id=\'" + EscapeSqlValue(tFilterArray[0].Trim()) + "\')) as b  on a.suser_id=b.suser_id " +
                            "join (select company_na as provice,suser_id from company where compkind=\'区域\' and company_no in " +
                            "(  select company_h from company where compkind=\'区域\' and company_no in (select company_h from company where compkind=\'零售商\' and  " +
                            "mothercompany_id=\'" + EscapeSqlValue(tFilterArray[0].Trim()) + "\'))) as c on b.suser_id=c.suser_id " +
                            "join (select company_na as city,suser_id from company where compkind=\'区域\' " +
                            " and company_no in (select company_h from company where compkind=\'零售商\' and mothercompany_id=\'" + EscapeSqlValue(tFilterArray[0].Trim()) + "\')) as d on c.suser_id=d.suser_id)",
                            tFrmName, ref tDs))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        SetUserSession("ServerUp", "True");
                        return ZipClass.BZipCompress(ConvertTableAndList.OleDataTableToList(tDs.Tables[tFrmName]));
                    // Company list for moving customers between beats, over '直营' companies. It
                    // uses the same filter meanings and the same four-part scoping as
                    // FRMBUSISHOPINFOR, and every row carries a constant movemark of '0'.
                    case "FRMCUSTCHANGEBEAT": //小区移动
                        if (tFilterArray[0].Trim() == "总公司")
                        {
                            if (!string.IsNullOrEmpty(tFilterArray[1].Trim()))
                            {
                                // Four parts: '代理商' behind reachable retailers, regions one level
                                // above reachable regions, reachable regions and reachable
                                // retailers, ordered by company_no.
                                tStrSql = "select company_id,company_na,accountdate,sale_name,intercondition,corpaddr,compkind,company_h,company_no,suser_id, " +
                                    "provice_id,provice_name,area_id,area_name, belarea_name,'0' as movemark from company " +
                                    "where busikind='直营'and compkind='代理商' and company_id in (select a.suser_id from(select suser_id" +
                                    "  from company where compkind=\'零售商\' and company_h in(select company_no from compright where suser_id=\'" + tFilterArray[1].Trim() +
                                    "\' and ifshop=0)  union all select suser_id " +
                                    "from company where compkind=\'零售商\' and company_id in (select company_id from compright where  suser_id=\'" + tFilterArray[1].Trim() +
                                    "\' and ifshop=1)) as a group by a.suser_id )" +
                                    " union all " +
                                 "select company_id,company_na,accountdate,sale_name,intercondition,corpaddr,compkind,company_h,company_no,suser_id, " +
                                    "provice_id,provice_name,area_id,area_name, belarea_name,'0' as movemark from company " +
                                    "where busikind='直营'and compkind='区域'" +
                                   "and company_no in (select a.company_h from(select company_h from company  where compkind=\'区域\' and company_no in(select company_no from compright" +
                                   " where suser_id=\'" + EscapeSqlValue(tFilterArray[1].Trim()) + "\' and ifshop=0)  union all select company_h from company where compkind=\'区域\' " +
                                   "and company_no in(select company_h from company where compkind=\'零售商\' and  company_id in (select company_id from compright where suser_id=\'" + EscapeSqlValue(tFilterArray[1].Trim()) + "\' and ifshop=1))) as a group by a.company_h) " +
                                    " union all  " +

                                    "select company_id,company_na,accountdate,sale_name,intercondition,corpaddr,compkind,company_h,company_no,suser_id, " +
                                    "provice_id,provice_name,area_id,area_name, belarea_name,'0' as movemark from company " +
                                    "where busikind='直营'and compkind='区域'" +
                                     "and company_no in (select a.company_no from(select company_no from compright where  suser_id=\'" + EscapeSqlValue(tFilterArray[1].Trim()) + "\' and ifshop=0 union all select company_h as company_no from company " +
                                        "where compkind=\'零售商\' and company_id in  (select company_id from compright where suser_id=\'" + EscapeSqlValue(tFilterArray[1].Trim()) + "\' and ifshop=1)) as a group by a.company_no) " +
                                     " union all  select company_id,company_na,accountdate,sale_name,intercondition,corpaddr,compkind,company_h,company_no,suser_id, " +
                                    "provice_id,provice_name,area_id,area_name, belarea_name,'0' as movemark from company " +
                                        "where busikind='直营'and compkind='零售商'" +
                                     " and company_id in (select a.company_id from( select company_id from company where compkind=\'零售商\' " +
                                    "and company_h in(select company_no from compright where  suser_id=\'" + EscapeSqlValue(tFilterArray[1].Trim()) + "\' and ifshop=0) union all select company_id from company where compkind=\'零售商\' and " +
                                     " company_id in (select company_id from compright where suser_id=\'" + EscapeSqlValue(tFilterArray[1].Trim()) + "\' and ifshop=1)) as a group by a.company_id)" +
                                    "  order by company_no";
                            }
                            else
                            {
                                // No user id on the '总公司' path: all '直营' companies except '分销店'.
                                tStrSql = "select company_id,company_na,accountdate,sale_name,intercondition,corpaddr,compkind,company_h,company_no,suser_id, " +
                                    "provice_id,provice_name,area_id,area_name, belarea_name,'0' as movemark from company " +
                                    " where busikind=\'直营\' and compkind<>\'分销店\' order by company_no";
                            }
                        }
                        else
                        {
                            if (!string.IsNullOrEmpty(tFilterArray[1].Trim()))
                            {
                                // Outside '总公司' with a user id: the top-level company for filter
                                // 2, then the scoped regions and retailers whose suser_id is
                                // filter 2, with no final ORDER BY.
                                tStrSql = "select company_id,company_na,accountdate,sale_name,intercondition,corpaddr,compkind,company_h,company_no,suser_id, " +
                                    "provice_id,provice_name,area_id,area_name, belarea_name,'0' as movemark from company " +
                                    "where busikind='直营'and (company_id=\'" + EscapeSqlValue(tFilterArray[2].Trim()) + "\' and company_h=0)  union all " +

                                "select company_id,company_na,accountdate,sale_name,intercondition,corpaddr,compkind,company_h,company_no,suser_id, " +
                                "provice_id,provice_name,area_id,area_name, belarea_name,'0' as movemark from company " +
                                "where busikind='直营'and compkind='区域'" +
                               "and company_no in (select a.company_h from(select company_h from company  where compkind=\'区域\' and company_no in(select company_no from compright" +
                               " where suser_id=\'" + EscapeSqlValue(tFilterArray[1].Trim()) + "\' and ifshop=0)  union all select company_h from company where compkind=\'区域\' " +
                               "and company_no in(select company_h from company where compkind=\'零售商\' and  company_id in (select company_id from compright where suser_id=\'" + EscapeSqlValue(tFilterArray[1].Trim()) + "\' and ifshop=1))) as a group by a.company_h) " +
                                " and (suser_id=\'" + EscapeSqlValue(tFilterArray[2].Trim()) + "\' and area_id=\'0000\')  union all " +
                                "select company_id,company_na,accountdate,sale_name,intercondition,corpaddr,compkind,company_h,company_no,suser_id, " +
                                "provice_id,provice_name,area_id,area_name, belarea_name,'0' as movemark from company " +
                                "where busikind='直营'and compkind='区域'" +
                                "and company_no in (select a.company_no from(select company_no from compright where  suser_id=\'" + EscapeSqlValue(tFilterArray[1].Trim()) + "\' and ifshop=0 union all select company_h as company_no from company " +
                                   "where compkind=\'零售商\' and company_id in  (select company_id from compright where suser_id=\'" + EscapeSqlValue(tFilterArray[1].Trim()) + "\' and ifshop=1)) as a group by a.company_no) " +
                                " and (suser_id=\'" + EscapeSqlValue(tFilterArray[2].Trim()) + "\' and area_id<>\'0000\' and compkind=\'区域\')  union all " +

                                "select company_id,company_na,accountdate,sale_name,intercondition,corpaddr,compkind,company_h,company_no,suser_id, " +
                                "provice_id,provice_name,area_id,area_name, belarea_name,'0' as movemark from company " +
                                    "where busikind='直营'and compkind='零售商'" +
                                 " and company_id in (select a.company_id from( select company_id from company where compkind=\'零售商\' " +
                                "and company_h in(select company_no from compright where  suser_id=\'" + EscapeSqlValue(tFilterArray[1].Trim()) + "\' and ifshop=0) union all select company_id from company where compkind=\'零售商\' and " +
                                 " company_id in (select company_id from compright where suser_id=\'" + EscapeSqlValue(tFilterArray[1].Trim()) + "\' and ifshop=1)) as a group by a.company_id)" +
                                " and (suser_id=\'" + EscapeSqlValue(tFilterArray[2].Trim()) + "\' and compkind=\'零售商\') ";

                            }
                            else
                            {
                                // No user id outside '总公司': company filter 2 at company_h 0, or
                                // non-'代理商', non-'分销店' rows whose suser_id is filter 2, ordered by
                                // company_no.
                                tStrSql = "select company_id,company_na,accountdate,sale_name,intercondition,corpaddr,compkind,company_h,company_no,suser_id, " +
                                    "provice_id,provice_name,area_id,area_name, belarea_name,'0' as movemark from company " +
                                    " where busikind='直营'and (company_id=\'" + EscapeSqlValue(tFilterArray[2].Trim()) + "\' and company_h=0) or " +
                                    " (suser_id=\'" + EscapeSqlValue(tFilterArray[2].Trim()) + "\' and compkind<>\'代理商\' and compkind<>\'分销店\') order by company_no";
                            }
                        }
                        // Shared execution for the four FRMCUSTCHANGEBEAT variants.
                        if (!dtWork.GetDataSet(tStrSql, tFrmName, ref tDs))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        SetUserSession("ServerUp", "True");
                        return ZipClass.BZipCompress(ConvertTableAndList.OleDataTableToList(tDs.Tables[tFrmName]));
                    case "FRMAGENTSALEAREA":
                        // Top-level (company_h 0) '直营' '代理商' companies, renamed to beat_name and
                        // beat_id, the same column names FRMAREARETURNLIMITAREA returns.
                        if (!dtWork.GetDataSet("select company_na as beat_name,company_id as beat_id from company where company_h=0 and compkind=\'代理商\' and busikind=\'直营\'", tFrmName, ref tDs))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        SetUserSession("ServerUp", "True");
                        return ZipClass.BZipCompress(ConvertTableAndList.OleDataTableToList(tDs.Tables[tFrmName]));
                    case "FRMCONTROCTDISCOUNT":
                        // Discount terms of one contract (filter 0) for one brand (filter 1),
                        // including rebate and return-rate fields.
                        if (!dtWork.GetDataSet("select brand,frame_type,account_type,payment_term,rebate_index,rebate_amount,return_rate,special_clause,discount,remark,recid from " +
                            "ContractDiscount where contract_id=\'" + EscapeSqlValue(tFilterArray[0].Trim()) + "\' and brand=\'" + EscapeSqlValue(tFilterArray[1].Trim()) + "\'", tFrmName, ref tDs))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        SetUserSession("ServerUp", "True");
                        return ZipClass.BZipCompress(ConvertTableAndList.OleDataTableToList(tDs.Tables[tFrmName]));

                    case "FRMCONTROCTDISCOUNT1":
                        // Distinct non-empty account types of one customer (filter 0) for one
                        // brand (filter 1). != '' also drops NULL values.
                        if (!dtWork.GetDataSet("select distinct account_type  from ContractDiscount where account_type!=''" +
                            " and customer_id=\'" + EscapeSqlValue(tFilterArray[0].Trim()) + "\' and brand=\'" + EscapeSqlValue(tFilterArray[1].Trim()) + "\'", tFrmName, ref tDs))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        SetUserSession("ServerUp", "True");
                        return ZipClass.BZipCompress(ConvertTableAndList.OleDataTableToList(tDs.Tables[tFrmName]));
                    case "FRMCREDITBASICALLOCIT":
                        // The whole CreditBasicAllocat table for maintenance. The name differs by
                        // one letter from FRMCREDITBASICALLOCAT, which returns a single computed
                        // amount instead.
                        if (!dtWork.GetDataSet("select CooperativeBrand,StoreKind,StoreLevel,StandardShowNum,AverUnitPrice,recid from " +
                            "CreditBasicAllocat", tFrmName, ref tDs))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        SetUserSession("ServerUp", "True");
                        return ZipClass.BZipCompress(ConvertTableAndList.OleDataTableToList(tDs.Tables[tFrmName]));
                    case "FRMPRODUCTGLASSPFLOOD":
                        // glasspflood of one product, with the id in filter 0 used without
                        // trimming.
                        if (!dtWork.GetDataSet("Select glasspflood from product  where product_id=" + "\'" + tFilterArray[0] + "\'", tFrmName, ref tDs))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        SetUserSession("ServerUp", "True");
                        return ZipClass.BZipCompress(ConvertTableAndList.OleDataTableToList(tDs.Tables[tFrmName]));
                    case "FRMNEWBRANDSERIES":
                        // Series names of one brand, with filter 0 used without trimming.
                        if (!dtWork.GetDataSet("Select series_name from brandseries  where brand_name=" + "\'" + tFilterArray[0] + "\'", tFrmName, ref tDs))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        SetUserSession("ServerUp", "True");
                        return ZipClass.BZipCompress(ConvertTableAndList.OleDataTableToList(tDs.Tables[tFrmName]));
                    case "FRMRETURNRATEINIT":
                        // Runs the stored procedure P_CompanyBrandSalesData with no parameters;
                        // its first result set becomes the returned table.
                        if (!dtWork.GetDataSet("Exec P_CompanyBrandSalesData", tFrmName, ref tDs))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        SetUserSession("ServerUp", "False");
                        return ZipClass.BZipCompress(ConvertTableAndList.OleDataTableToList(tDs.Tables[tFrmName]));
                    case "FRMTWOCOMPANYCLASS":
                        // Distinct companyclass values of all companies; DISTINCT treats NULLs as
                        // equal, so a NULL class shows up at most once.
                        if (!dtWork.GetDataSet("Select distinct companyclass from company  ", tFrmName, ref tDs))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        SetUserSession("ServerUp", "False");
                        return ZipClass.BZipCompress(ConvertTableAndList.OleDataTableToList(tDs.Tables[tFrmName]));

                    case "DAWNLOADTABLE":
                        // Three-level hierarchy under '直营' '代理商' companies: a is the top, b its
                        // children by company_h and c the grandchildren. The inner joins drop top
                        // rows that have no two levels below them.
                        if (!dtWork.GetDataSet("Select  a.company_id,a.company_na,b.company_id as Subid,b.company_na as subna,c.company_id as mid,c.company_na as mna,c.company_no from company as a " +
                            " join company as b on a.company_no=b.company_h " +
                            " join company as c on b.company_no =c.company_h " +
                            "  where a.compkind =\'代理商\' and a.busikind =\'直营\' ", tFrmName, ref tDs))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        SetUserSession("ServerUp", "True");
                        return ZipClass.BZipCompress(ConvertTableAndList.OleDataTableToList(tDs.Tables[tFrmName]));

                    case "FRMDOWNLOADCOMPANYDH":
                        // company_no of the company identified by beat name, province name, area
                        // name and company id, in filters 0 to 3. All four must match, and none of
                        // them is trimmed.
                        if (!dtWork.GetDataSet("Select company_no from company " +
                            " where beat_name =\'" + tFilterArray[0] + "\' and provice_name =\'" + tFilterArray[1] + "\' and area_name =\'" + tFilterArray[2] + "\'" +
                             "and company_id =\'" + tFilterArray[3] + "\'"
                            , tFrmName, ref tDs))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        SetUserSession("ServerUp", "True");
                        return ZipClass.BZipCompress(ConvertTableAndList.OleDataTableToList(tDs.Tables[tFrmName]));
                    case "FRMPRODUCTOFCASE":
                        // Ids of products whose materialgroup is '眼镜盒'.
                        if (!dtWork.GetDataSet("Select product_id from product " +
                            " where materialgroup = \'眼镜盒\'", tFrmName, ref tDs))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        SetUserSession("ServerUp", "True");
                        return ZipClass.BZipCompress(ConvertTableAndList.OleDataTableToList(tDs.Tables[tFrmName]));
                    case "FRMPRODUCTOFPEIJIAN":
                        // Ids of products whose materialgroup is '面架成品'.
                        if (!dtWork.GetDataSet("Select product_id from product " +
                            " where materialgroup = \'面架成品\'", tFrmName, ref tDs))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        SetUserSession("ServerUp", "True");
                        return ZipClass.BZipCompress(ConvertTableAndList.OleDataTableToList(tDs.Tables[tFrmName]));
                    default:
                        // Any name without a case ends here. The message repeats tFrmName as it
                        // was sent, before trimming and upper-casing.
                        SetUserSession("ServerUp", "False");
                        throw CapturingError.throwErrMsg(string.Format("{0}，不存在", tFrmName));
                }
                SetUserSession("ServerUp", "True");
                return ZipClass.BZipCompress(ConvertTableAndList.OleDataTableToList(tDs.Tables[tFrmName]));
            }

            catch (Exception tE)
            {
                // Catches everything from the try block, including the errors thrown on purpose
                // above, and sets ServerUp to "False" once more. It then throws a new error built
                // from the trimmed message alone, so only the text of the original exception is
                // passed on.
                SetUserSession("ServerUp", "False");
                throw CapturingError.throwErrMsg(tE.Message.Trim());
            }
        }
    }
}
