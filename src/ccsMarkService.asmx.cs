/*
 * Serves report and lookup data as compressed bytes through one web method. The method takes a
 * login id, a form key and an array of filter strings; it checks the login, strips single quotes
 * from the filters and picks a case by the upper-cased, trimmed key. Each case builds SQL text or
 * a stored-procedure call from the filter elements by position and fills a fresh DataSet through
 * the shared data-access field. The whole DataSet is compressed on the way out, except in two
 * cases that return one table in another compressed form. The session value "ServerUp" is set to
 * "False" before every error is thrown and to "True" before every result is returned.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.SessionState;
using System.Web.Hosting;
using System.Net.Mail;
using System.Web.Services;

using System.Security.Cryptography.X509Certificates;
using System.Net.Security;
using AccessDataSource;
using ZipSerial;
using LoginCheck;
using SendSMS;
using ConvertDataTableAndList;
using PayWeb;


namespace priteTor
{
    [WebService(Namespace = "http://tempuri.org/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    [System.ComponentModel.ToolboxItem(false)]
    public partial class ccsMarkService : System.Web.Services.WebService
    {
        /// <summary>
        /// Data-access object that every case below uses. It is built from the connection settings
        /// in CCS2012.Pubvar (server, database, id and password, each trimmed), with the SqlClient
        /// connection type. Its GetDataSet returns false on failure, and each failure branch then
        /// appends its Errmsg text to the exception it throws. As a field initializer, it runs for
        /// each instance of the service class.
        /// </summary>
        AccessDataSource.AccessDataSource_Win dtWork = new AccessDataSource.AccessDataSource_Win(CCS2012.Pubvar.cServerIp.Trim(), CCS2012.Pubvar.cDbfName.Trim(), CCS2012.Pubvar.cDbfId.Trim(), CCS2012.Pubvar.cDbfPass.Trim(), AccessDataSource.AccessDataSource_Win.conntype.SqlClient);
        /// <summary>
        /// Login helper, reached only through the two private wrappers below. One of them writes
        /// session values and the other decides whether a login id counts as expired.
        /// </summary>
        LoginCheck.LoginInfoCheck loginchk = new LoginCheck.LoginInfoCheck();
        /// <summary>
        /// Compressor for the final DataSet after the switch. The two cases that return early use
        /// ZipClass.BZipCompress instead, so their payload has a different shape from every other
        /// case.
        /// </summary>
        ZipSerial.Zip _zip = new ZipSerial.Zip();
        /// <summary>
        /// DownLoadFilter calls this only with the key "ServerUp". It passes "False" on each error
        /// path and "True" just before a result is returned, so the session value follows the
        /// outcome of the latest call.
        /// </summary>
        private void SetUserSession(string key, string value) { loginchk.set_userSession(key, value); }
        /// <summary>
        /// A true result means the login for this id is treated as expired. DownLoadFilter then
        /// throws at once, before any filter is read or any query runs.
        /// </summary>
        private bool checkUserLoginTime(string loginId) { return loginchk.checkUserLoginTime(loginId); }
        #region 下载过滤条件和数据

        /// <summary>
        /// Passing true to WebMethod turns on ASP.NET session state for this method. The method
        /// returns the compressed result of the case chosen by tFrmName. Every failure, including a
        /// missing, null or unparsable filter element, leaves the method as an exception built by
        /// CapturingError.throwErrMsg.
        /// </summary>
        [WebMethod(true)]
        public Byte[] DownLoadFilter(string pUserLoginId, string tFrmName, string[] tFilterArray)
        {
            // This check sits outside the try block. So the login-expired exception reaches the
            // caller as built here, without the "E" prefix that the catch at the end adds to all
            // other errors.
            if (checkUserLoginTime(pUserLoginId) == true)
            {
                // ServerUp is set to False before the throw, as on every other error path. The
                // message is the expiry text, a newline, then whatever Errmsg the data layer last
                // held.
                SetUserSession("ServerUp", "False");
                throw CapturingError.throwErrMsg("用户登录已过期，请重新登录" + '\n' + dtWork.Errmsg.Trim());
            }

            // ds is created new inside the try for every call. So each case starts from an empty
            // DataSet, and any table it holds at the end came from that case's own query.
            DataSet ds;
            // tSql and tSql2 collect WHERE-clause text piece by piece. Several cases keep two or
            // three such strings in parallel, so that the live-data and history branches of one
            // query see the same filters. In some cases tSql3 to tSql5 and tSql7 carry procedure
            // arguments, a next-month bound or a whole statement.
            string tSql = "", tSql2 = "", tSql3 = "", tSql4 = "";
            string tSql5 = "", tSql6 = "", tSql7 = "", tSql8 = "";
            // sqlKey receives the comma-split pieces of the parameter-type filter in the
            // FRMSALEPARA case.
            string[] sqlKey;
            // i is the loop index over the filter array. xj holds the next year or the next month
            // number when the day-range cases work out the first day of the following month.
            int i, xj;
            // Assigned on every successful path: by the two early returns inside the switch, or by
            // the _zip compression after it.
            byte[] bytes;
            try
            {
                ds = new DataSet();
                tSql = "";
                tSql2 = "";
                tSql3 = "";
                tSql4 = "";
                tSql5 = "";
                tSql6 = "";
                tSql7 = "";
                tSql8 = "";
                // Removes every single quote from each non-null filter element, changing the
                // passed array in place. A null array skips this step. Any case that then indexes
                // the array throws inside the try, and the catch reports that as an "E" message.
                if (tFilterArray != null)
                {
                    for (i = 0; i < tFilterArray.Length; i++)
                    {
                        if (tFilterArray[i] != null)
                        {
                            // Example: an element O'Neil becomes ONeil before any case reads it. A
                            // null element is left null. The first Trim a case calls on it throws
                            // NullReferenceException, and the catch turns that into an "E"
                            // message.
                            tFilterArray[i] = tFilterArray[i].Replace("'", "");
                        }
                    }
                }
                // Upper-casing and trimming makes the match case-insensitive: "lset " and "LSET"
                // choose the same branch. The table each case fills is still named by the original
                // tFrmName, which the two early returns rely on. A null key throws here and is
                // reported by the catch.
                switch (tFrmName.ToUpper().Trim())
                {
                    //1.frmOutstandingReptFilter  2.frmCompanySaleAnalyseReptFilter 3. frmBrandSaleRankReptFilter  4.frmBrandSaleAdvanceReptFilter  
                    //5.FrmSalePlanYear-6.FrmSalePlanMonth-7. FrmFiscalYear- 8FrmSaleBudgetTarget   9.FrmCheckAccountQuery-10FrmCheckAccountQuery1  
                    //11.FrmCompanyQuery   12. FrmSaleInfor  13. FrmBrandInfor  14. FrmCompanyInfor  15. FrmSalePara  16FrmSaleArea
                    //17FrmDataFilter[budget ][FrmBudgetTarget]  17.1---FrmDataFilter[SaleBrandBudget]   18.FrmDataFilter[SaleBrandTarget] 
                    //19FrmBudgetDifferReptFilter   20 FrmTargetDifferReptFilter
                    //21.FrmCorpProdStorageSumProducting[Filter023]，22. FrmInvoiceQueryDetail[Filter024]
                    //23FrmTagRecoverDetail[Filter027]  24FrmTagRecovProdSum[Filter028]  25FrmTagRecvrProdDetail[Filter029]
                    //26FrmAgeSaleSum[Filter030]  27FrmAgeSaleProdDetail[Filter031]  28FrmAgeSaleAgeDetail[Filter032]
                    //29FrmAgeRetaSaleSum[Filter033]  30FrmRetaSaleSum[Filter034]  31FrmAgeRetaSaleProdDetail[Filter035]
                    //32FrmRetaSaleProdDetail[Filter036]  33FrmAgeRetaSaleRetaDetail[Filter037]  34FrmRetaSaleRetaDetail[Filter038]
                    //35FrmAgeSSMonth[Filter041]  36FrmAgeSaleMonth[Filter042]  37FrmAgeSaleDay[Filter043]
                    //38FrmAgeRetaSaleMonth[Filter044]  39FrmRetaSaleMonth[Filter045]  40FrmAgeRetaSaleDay[Filter046]
                    //41FrmRetaSaleDay[Filter047]  42FrmTagAgeReBateSum[Filter048]  43FrmTagRetaReBateSum[Filter049]
                    //44lset  45. FrmSaleTargetDetail [Filter069]  46. FrmSaleTargetDetail_role [Filter073]
                    case "FRMOUTSTANDINGREPT":
                        //0交货主题1战区2业务员
                        tSql = "outstanding.deliverymonth<>''"; //为0不显示
                        // From here on, a filter element equal to "全部" (all) turns its filter off,
                        // and any other text is added as a test. Elements are read by position. A
                        // case that indexes past the end of a shorter array throws
                        // IndexOutOfRangeException, which the catch reports.
                        if (tFilterArray[0].Trim() != "全部")
                        {
                            // Each active filter is appended as " and column='value' ". The base
                            // condition comes first, so every later piece can start with "and"
                            // without further checks.
                            tSql = tSql + " and outstanding.deliverypriority='" + SqlText(tFilterArray[0].Trim()) + "' ";
                        }
                        if (tFilterArray[1].Trim() != "全部")
                        {
                            tSql = tSql + " and outstanding.saleareaname='" + SqlText(tFilterArray[1].Trim()) + "' ";
                        }
                        // An empty user id means no company restriction. Otherwise, a row is kept
                        // when its company_id is a retailer ('零售商') reachable from that user's
                        // compright rows: with ifshop=0 through company_h matching
                        // compright.company_no, and with ifshop=1 through company_id directly. A
                        // row also passes when its company_id equals the suser_id column of such a
                        // retailer. The GROUP BY only removes duplicates left by UNION ALL.
                        if (!string.IsNullOrEmpty(tFilterArray[2].Trim()))
                        {
                            tSql = tSql + " and (outstanding.company_id in (select a.company_id from(select company_id from company where compkind='零售商'  and company_h in(select company_no from compright where suser_id='" + SqlText(tFilterArray[2].Trim()) + "' and ifshop=0) " +
                                       " union all select  company_id from company where compkind='零售商' and company_id in (select company_id from compright where  suser_id='" + SqlText(tFilterArray[2].Trim()) + "' and ifshop=1)) " +
                                       " as a group by a.company_id) or outstanding.company_id in (select a.suser_id from(select suser_id  from company where compkind='零售商' and company_h in(select company_no from compright where suser_id='" + SqlText(tFilterArray[2].Trim()) + "' and ifshop=0)  " +
                                       " union all select suser_id from company where compkind='零售商' and company_id in (select company_id from compright where  suser_id='" + SqlText(tFilterArray[2].Trim()) + "' and ifshop=1)) " +
                                       " as a group by a.suser_id ))";
                        }
                        // Returns every outstanding column for the rows passing the clause built
                        // above. The base condition alone already drops rows whose deliverymonth
                        // is empty.
                        if (!dtWork.GetDataSet("select * from outstanding where " + tSql, tFrmName, ref ds))
                        {
                            // Every failed query follows this pattern: ServerUp is set to False,
                            // then an exception is thrown carrying '数据库发生错误！' (database error), a
                            // newline and the data layer's Errmsg. It is thrown inside the try, so
                            // the catch at the end catches it again and re-wraps its message with
                            // the "E" prefix.
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        break;
                    // Order analysis. Elements 0 and 1 bound the order date and elements 2 and 3
                    // the audit date. Elements 4 to 8 are company group, sale area, company id,
                    // brand and product series. Element 9 is the user id for the company
                    // restriction.
                    case "FRMCOMPANYSALEANALYSEREPT":
                        //0开始报单日期Ll1结束报单日期1开始审核日期Lr1结束审核日期
                        DateTime yDate1, yDate2;
                        // DateTime.Parse uses the server's current culture and throws
                        // FormatException on text it cannot read. The range is half-open, with the
                        // end moved forward one day so the whole end day counts. Example:
                        // 2024-03-01 to 2024-03-31 gives orderdate >= '2024-03-01' and orderdate <
                        // '2024-04-01'.
                        yDate1 = DateTime.Parse(tFilterArray[0].Trim()); yDate2 = DateTime.Parse(tFilterArray[1].Trim());
                        // Only orders outside consignment ('寄卖'), with audit status '审核通过' and a
                        // regular or promotion price kind ('正价' or '促销'), are counted.
                        tSql = "orders.accountkind<>'寄卖' and orders.fauditstatus='审核通过' and (orders.disckind='正价' or orders.disckind='促销') and orders.orderdate>='" + yDate1.ToString("yyyy-MM-dd") + "' and " +
                               " orders.orderdate<'" + yDate2.AddDays(1).ToString("yyyy-MM-dd") + "'";
                        // The audit-date range from elements 2 and 3 follows the same half-open
                        // rule. Formatting with yyyy-MM-dd drops any time of day given in the
                        // inputs.
                        yDate1 = DateTime.Parse(tFilterArray[2].Trim());
                        yDate2 = DateTime.Parse(tFilterArray[3].Trim());
                        tSql = tSql + " and orders.fauditdate>='" + yDate1.ToString("yyyy-MM-dd") + "' and orders.fauditdate<'" + yDate2.AddDays(1).ToString("yyyy-MM-dd") + "'";
                        if (tFilterArray[4].Trim() != "全部")
                        {
                            tSql = tSql + " and orders.companygroupname='" + SqlText(tFilterArray[4].Trim()) + "' ";
                        }
                        if (tFilterArray[5].Trim() != "全部")
                        {
                            tSql = tSql + " and orders.saleareaname='" + SqlText(tFilterArray[5].Trim()) + "' ";
                        }
                        if (tFilterArray[6].Trim() != "全部")
                        {
                            tSql = tSql + " and orders.company_id='" + SqlText(tFilterArray[6].Trim()) + "' ";
                        }
                        if (tFilterArray[7].Trim() != "全部")
                        {
                            tSql = tSql + " and orders.brand_name='" + SqlText(tFilterArray[7].Trim()) + "' ";
                        }
                        if (tFilterArray[8].Trim() != "全部")
                        {
                            // The series filter tests product.prodseries_name. It works because
                            // the query below joins product into the same derived table where this
                            // clause is placed.
                            tSql = tSql + " and product.prodseries_name='" + SqlText(tFilterArray[8].Trim()) + "' ";
                        }
                        if (!string.IsNullOrEmpty(tFilterArray[9].Trim()))
                        {
                            tSql = tSql + " and (orders.company_id in (select a.company_id from(select company_id from company where compkind='零售商'  and company_h in(select company_no from compright where suser_id='" + SqlText(tFilterArray[9].Trim()) + "' and ifshop=0) " +
                                       " union all select  company_id from company where compkind='零售商' and company_id in (select company_id from compright where  suser_id='" + SqlText(tFilterArray[9].Trim()) + "' and ifshop=1)) " +
                                       " as a group by a.company_id) or orders.company_id in (select a.suser_id from(select suser_id  from company where compkind='零售商' and company_h in(select company_no from compright where suser_id='" + SqlText(tFilterArray[9].Trim()) + "' and ifshop=0)  " +
                                       " union all select suser_id from company where compkind='零售商' and company_id in (select company_id from compright where  suser_id='" + SqlText(tFilterArray[9].Trim()) + "' and ifshop=1)) " +
                                       " as a group by a.suser_id ))";
                        }
                        // Joins each order line to its company and product, drops region companies
                        // ('区域'), and sums affirmqty as orderqty. The grouping is by year, month,
                        // audit day, company, order, series, brand, glasskflood and product. Style
                        // 120 prints dates as yyyy-mm-dd, so characters 1-4 are the year and 6-7
                        // the month: 2024-03-15 gives orderyear '2024' and ordermonth '03'.
                        if (!dtWork.GetDataSet("select a.orderyear,a.ordermonth,a.fauditdate,a.company_id,a.company_na,a.orderslno,a.prodseries_name,a.brand_name," +
                                                                    " a.glasskflood,a.product_id,sum(a.affirmqty) as orderqty from(select substring(convert(" +
                                                                    " varchar(10),orders.orderdate,120),1,4) as orderyear, substring(convert(" +
                                                                    " varchar(10),orders.orderdate,120),6,2) as ordermonth,convert(" +
                                                                    " varchar(10),orders.fauditdate,120) as fauditdate,"
                                                                    + " orders.company_id,company.company_na,orders.orderslno,product.prodseries_name,product.brand_name," +
                                                                   " product.glasskflood,product.product_id," +
                                                                   " orderdetail.affirmqty" +
                                                                   " from orders join orderdetail on orders.orderslno=orderdetail.orderslno " +
                                                                   " join company on  orders.company_id=company.company_id  join product on orderdetail.product_id=product.product_id " +
                                                                   " where company.compkind<>'区域' and " + tSql + ") as a" +
                                                                   "   group by" +
                                                                   " a.orderyear,a.ordermonth,a.fauditdate,a.company_id,a.company_na,a.orderslno,a.prodseries_name,a.brand_name,a.glasskflood," +
                                                                   " a.product_id "
                                                                   , tFrmName, ref ds))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        break;
                    // Company sales ranking. tSql filters the live shipment tables peigdno and
                    // peigddetail, while tSql2 filters the HistSaleData history table. Each filter
                    // below is added to both strings, so all three branches of the union see the
                    // same conditions.
                    case "FRMBRANDSALERANKREPT":
                        tSql = "peigdno.accountkind<>'寄卖' and peigdno.opstatus='已完成' and (peigdno.disckind='正价' or peigdno.disckind='促销')";
                        tSql2 = "HistSaleData.accountkind<>'寄卖' and (HistSaleData.disckind='正价' or HistSaleData.disckind='促销')";
                        // Year and month go through int.Parse for live data, where they are
                        // compared with DATEPART numbers. For the history columns bill_year and
                        // bill_month they stay quoted text. Example: month "03" becomes
                        // DATEPART(mm, ...)=3 on live data and bill_month='03' on history.
                        // Non-numeric text throws FormatException.
                        if (tFilterArray[0].Trim() != "全部")
                        {
                            tSql = tSql + " and DATEPART(yy,peigdno.completedate)=" + int.Parse(tFilterArray[0].Trim()) + " ";
                            tSql2 = tSql2 + " and HistSaleData.bill_year='" + SqlText(tFilterArray[0].Trim()) + "' ";
                        }
                        if (tFilterArray[1].Trim() != "全部")
                        {
                            tSql = tSql + " and DATEPART(mm,peigdno.completedate)=" + int.Parse(tFilterArray[1].Trim()) + " ";
                            tSql2 = tSql2 + " and HistSaleData.bill_month='" + SqlText(tFilterArray[1].Trim()) + "' ";
                        }
                        if (tFilterArray[2].Trim() != "全部")
                        {
                            // Element 2 is compared with companygroupname on live data and with
                            // the ditch column on history. Those two columns carry the same filter
                            // value.
                            tSql = tSql + " and peigdno.companygroupname='" + SqlText(tFilterArray[2].Trim()) + "' ";
                            tSql2 = tSql2 + " and HistSaleData.ditch='" + SqlText(tFilterArray[2].Trim()) + "' ";
                        }
                        if (tFilterArray[3].Trim() != "全部")
                        {
                            tSql = tSql + " and peigdno.saleareaname='" + SqlText(tFilterArray[3].Trim()) + "' ";
                            tSql2 = tSql2 + " and HistSaleData.saleareaname='" + SqlText(tFilterArray[3].Trim()) + "' ";
                        }
                        if (tFilterArray[4].Trim() != "全部")
                        {
                            tSql = tSql + " and peigdno.company_id='" + SqlText(tFilterArray[4].Trim()) + "' ";
                            tSql2 = tSql2 + " and HistSaleData.company_id='" + SqlText(tFilterArray[4].Trim()) + "' ";
                        }
                        if (tFilterArray[5].Trim() != "全部")
                        {
                            tSql = tSql + " and peigdno.brand_name='" + SqlText(tFilterArray[5].Trim()) + "' ";
                            tSql2 = tSql2 + " and HistSaleData.brand_name='" + SqlText(tFilterArray[5].Trim()) + "' ";
                        }
                        if (tFilterArray[6].Trim() != "全部")
                        {
                            tSql = tSql + " and product.prodseries_name='" + SqlText(tFilterArray[6].Trim()) + "' ";
                            tSql2 = tSql2 + " and product.prodseries_name='" + SqlText(tFilterArray[6].Trim()) + "' ";
                        }
                        if (tFilterArray[7].Trim() != "全部")
                        {
                            tSql = tSql + " and product.glasspflood='" + SqlText(tFilterArray[7].Trim()) + "' ";
                            tSql2 = tSql2 + " and product.glasspflood='" + SqlText(tFilterArray[7].Trim()) + "' ";
                        }
                        if (tFilterArray[8].Trim() != "全部")
                        {
                            tSql = tSql + " and peigddetail.product_id='" + SqlText(tFilterArray[8].Trim()) + "' ";
                            tSql2 = tSql2 + " and HistSaleData.product_id='" + SqlText(tFilterArray[8].Trim()) + "' ";
                        }
                        // The company restriction is built twice from element 9, once with the
                        // peigdno prefix and once with the HistSaleData prefix. This keeps live
                        // and history rows limited to the same companies.
                        if (!string.IsNullOrEmpty(tFilterArray[9].Trim()))
                        {
                            tSql = tSql + " and (peigdno.company_id in (select a.company_id from(select company_id from company where compkind='零售商'  and company_h in(select company_no from compright where suser_id='" + SqlText(tFilterArray[9].Trim()) + "' and ifshop=0) " +
                                       " union all select  company_id from company where compkind='零售商' and company_id in (select company_id from compright where  suser_id='" + SqlText(tFilterArray[9].Trim()) + "' and ifshop=1)) " +
                                       " as a group by a.company_id) or peigdno.company_id in (select a.suser_id from(select suser_id  from company where compkind='零售商' and company_h in(select company_no from compright where suser_id='" + SqlText(tFilterArray[9].Trim()) + "' and ifshop=0)  " +
                                       " union all select suser_id from company where compkind='零售商' and company_id in (select company_id from compright where  suser_id='" + SqlText(tFilterArray[9].Trim()) + "' and ifshop=1)) " +
                                       " as a group by a.suser_id ))";
                            tSql2 = tSql2 + " and (HistSaleData.company_id in (select a.company_id from(select company_id from company where compkind='零售商'  and company_h in(select company_no from compright where suser_id='" + SqlText(tFilterArray[9].Trim()) + "' and ifshop=0) " +
                                       " union all select  company_id from company where compkind='零售商' and company_id in (select company_id from compright where  suser_id='" + SqlText(tFilterArray[9].Trim()) + "' and ifshop=1)) " +
                                       " as a group by a.company_id) or HistSaleData.company_id in (select a.suser_id from(select suser_id  from company where compkind='零售商' and company_h in(select company_no from compright where suser_id='" + SqlText(tFilterArray[9].Trim()) + "' and ifshop=0)  " +
                                       " union all select suser_id from company where compkind='零售商' and company_id in (select company_id from compright where  suser_id='" + SqlText(tFilterArray[9].Trim()) + "' and ifshop=1)) " +
                                       " as a group by a.suser_id ))";
                        }
                        // Three branches feed the outer sum. Shipments ('发货配货') and return
                        // cancellations ('退货撤消') count positive, return receipts ('退货验收') and
                        // shipment cancellations ('发货撤消') count negative, and history rows count
                        // positive. The amount is oksendqty × discprice. Example: 10 shipped at 50
                        // and 2 returned at 50 give saleqty 8 and saleamt 400. Sorting by saleqty
                        // descending produces the ranking.
                        if (!dtWork.GetDataSet("select a.company_id,a.company_na,sum(a.saleqty) as saleqty,sum(saleamt) as saleamt from " +
                            " (select peigdno.company_id, company.company_na,sum(peigddetail.oksendqty) as saleqty,sum(peigddetail.oksendqty*peigddetail.discprice) as saleamt " +
                            " from peigdno join peigddetail on peigdno.peigoodlno=peigddetail.peigoodlno " +
                            " join company on peigdno.company_id=company.company_id " +
                            " join product on peigddetail.product_id=product.product_id where (peigdno.lnokind='发货配货' or " +
                            " peigdno.lnokind='退货撤消') and " +
                            " company.compkind<>'区域' and " + tSql +
                            " group by peigdno.company_id,company.company_na " +
                            " union all " +
                            " select peigdno.company_id,company.company_na,-sum(peigddetail.oksendqty) as saleqty," +
                            " -sum(peigddetail.oksendqty*peigddetail.discprice) as saleamt" +
                            " from peigdno join peigddetail on  peigdno.peigoodlno=peigddetail.peigoodlno " +
                            " join company on peigdno.company_id=company.company_id " +
                            " join product on peigddetail.product_id=product.product_id where  (peigdno.lnokind='退货验收' or " +
                            " peigdno.lnokind='发货撤消') and company.compkind<>'区域' and " + tSql +
                            " group by peigdno.company_id,company.company_na " +
                            " union all " +
                            " select HistSaleData.company_id,company.company_na,sum(HistSaleData.qty) as saleqty,sum(HistSaleData.summer) as saleamt " +
                            " from  HistSaleData join company on HistSaleData.company_id=company.company_id " +
                            " join product on HistSaleData.product_id=product.product_id " +
                            " where company.compkind<>'区域' and " + tSql2 +
                            " group by  HistSaleData.company_id,company.company_na " +
                            " )  as a group by a.company_id,a.company_na order by saleqty desc"
                            , tFrmName, ref ds))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        break;
                    // Detailed sales over a date range. Elements 0 and 1 are the start and end,
                    // compared inclusively with completedate on live data and with peigooddate on
                    // history. Elements 2 to 5 are group, sale area, company and brand, and
                    // element 6 is the user id.
                    case "FRMBRANDSALEADVANCEREPT":
                        tSql = " peigdno.accountkind<>'寄卖' and peigdno.opstatus='已完成' and (peigdno.disckind='正价' or peigdno.disckind='促销') ";
                        tSql2 = " HistSaleData.accountkind<>'寄卖' and (HistSaleData.disckind='正价' or HistSaleData.disckind='促销') ";
                        // The dates go into the SQL as quoted text, so the database converts them
                        // when it compares them with the date columns.
                        tSql = tSql + " and peigdno.completedate >= '" + SqlText(tFilterArray[0].Trim()) + "' ";
                        tSql2 = tSql2 + " and HistSaleData.peigooddate >= '" + SqlText(tFilterArray[0].Trim()) + "' ";
                        tSql = tSql + " and peigdno.completedate <='" + SqlText(tFilterArray[1].Trim()) + "' ";
                        tSql2 = tSql2 + " and HistSaleData.peigooddate <='" + SqlText(tFilterArray[1].Trim()) + "'";
                        if (tFilterArray[2].Trim() != "全部")
                        {
                            tSql = tSql + " and peigdno.companygroupname='" + SqlText(tFilterArray[2].Trim()) + "' ";
                            tSql2 = tSql2 + " and HistSaleData.ditch='" + SqlText(tFilterArray[2].Trim()) + "' ";
                        }
                        if (tFilterArray[3].Trim() != "全部")
                        {
                            tSql = tSql + " and peigdno.saleareaname='" + SqlText(tFilterArray[3].Trim()) + "' ";
                            tSql2 = tSql2 + " and HistSaleData.saleareaname='" + SqlText(tFilterArray[3].Trim()) + "' ";
                        }
                        if (tFilterArray[4].Trim() != "全部")
                        {
                            tSql = tSql + " and peigdno.company_id='" + SqlText(tFilterArray[4].Trim()) + "' ";
                            tSql2 = tSql2 + " and HistSaleData.company_id='" + SqlText(tFilterArray[4].Trim()) + "' ";
                        }
                        if (tFilterArray[5].Trim() != "全部")
                        {
                            tSql = tSql + " and peigdno.brand_name='" + SqlText(tFilterArray[5].Trim()) + "' ";
                            tSql2 = tSql2 + " and HistSaleData.brand_name='" + SqlText(tFilterArray[5].Trim()) + "' ";
                        }

                        // The company restriction from element 6 is built for both the live and
                        // the history condition, as in the ranking report.
                        if (!string.IsNullOrEmpty(tFilterArray[6].Trim()))
                        {
                            tSql = tSql + " and (peigdno.company_id in (select a.company_id from(select company_id from company where compkind='零售商'  and company_h in(select company_no from compright where suser_id='" + SqlText(tFilterArray[6].Trim()) + "' and ifshop=0) " +
                                       " union all select  company_id from company where compkind='零售商' and company_id in (select company_id from compright where  suser_id='" + SqlText(tFilterArray[6].Trim()) + "' and ifshop=1)) " +
                                       " as a group by a.company_id) or peigdno.company_id in (select a.suser_id from(select suser_id  from company where compkind='零售商' and company_h in(select company_no from compright where suser_id='" + SqlText(tFilterArray[6].Trim()) + "' and ifshop=0)  " +
                                       " union all select suser_id from company where compkind='零售商' and company_id in (select company_id from compright where  suser_id='" + SqlText(tFilterArray[6].Trim()) + "' and ifshop=1)) " +
                                       " as a group by a.suser_id ))";
                            tSql2 = tSql2 + " and (HistSaleData.company_id in (select a.company_id from(select company_id from company where compkind='零售商'  and company_h in(select company_no from compright where suser_id='" + SqlText(tFilterArray[6].Trim()) + "' and ifshop=0) " +
                                       " union all select  company_id from company where compkind='零售商' and company_id in (select company_id from compright where  suser_id='" + SqlText(tFilterArray[6].Trim()) + "' and ifshop=1)) " +
                                       " as a group by a.company_id) or HistSaleData.company_id in (select a.suser_id from(select suser_id  from company where compkind='零售商' and company_h in(select company_no from compright where suser_id='" + SqlText(tFilterArray[6].Trim()) + "' and ifshop=0)  " +
                                       " union all select suser_id from company where compkind='零售商' and company_id in (select company_id from compright where  suser_id='" + SqlText(tFilterArray[6].Trim()) + "' and ifshop=1)) " +
                                       " as a group by a.suser_id ))";
                        }
                        // The provice column comes from a subquery: the name of the first region
                        // company ('区域') whose company_no equals the company_h of the row's own
                        // non-region company. Live lines with oksendqty equal to zero are skipped.
                        // Signs follow the ranking report. The outer query sums quantity and
                        // amount per brand, price kind, sale area, provice and company.
                        if (!dtWork.GetDataSet("select a.brand_name,a.disckind,a.salearea,a.provice,a.company_id,a.company_na,sum(a.saleqty) as saleqty, sum(a.saleamt) as saleamt" +
                                                                   " from( select peigdno.brand_name,peigdno.disckind,peigdno.peigoodlno,peigdno.saleareaname as salearea,"
                                                                   + " (select top 1 company_na from company where compkind='区域' " +
                                                                   " and company_no=(select company_h from company where  company_id=peigdno.company_id and compkind<>'区域')) as provice,peigdno.company_id,company.company_na, " +
                                                                       " peigddetail.oksendqty as saleqty,peigddetail.oksendqty*peigddetail.discprice as saleamt" +
                                                                   " from  peigdno" +
                                                                   " join peigddetail on peigdno.peigoodlno =peigddetail.peigoodlno join company on  peigdno.company_id =company.company_id" +
                                                                   " where company.compkind<>'区域' and " +
                                                                   " (peigdno.lnokind='发货配货' or peigdno.lnokind ='退货撤消') and peigddetail.oksendqty<>0 and " + tSql +
                                                                   " union all " +
                                                                   " select peigdno.brand_name,peigdno.disckind,peigdno.peigoodlno,peigdno.saleareaname as salearea," +
                                                                   " (select top 1 company_na from company where compkind='区域' " +
                                                                   " and company_no=(select company_h from company where  company_id=peigdno.company_id and compkind<>'区域')) as provice,peigdno.company_id,company.company_na, " +
                                                                       " -peigddetail.oksendqty as saleqty,-peigddetail.oksendqty*peigddetail.discprice as saleamt" +
                                                                   " from  peigdno" +
                                                                   " join peigddetail on peigdno.peigoodlno =peigddetail.peigoodlno join company on  peigdno.company_id =company.company_id" +
                                                                   " where company.compkind<>'区域' and " +
                                                                   " (peigdno.lnokind='退货验收' or peigdno.lnokind ='发货撤消') and peigddetail.oksendqty<>0 and " + tSql +
                                                                   " union all " +
                                                                   " select HistSaleData.brand_name,HistSaleData.disckind,HistSaleData.peigoodlno,HistSaleData.saleareaname as salearea," +
                                                                   " (select top 1 company_na from company where compkind='区域' " +
                                                                   " and company_no=(select company_h from company where  company_id=HistSaleData.company_id and compkind<>'区域')) as provice,HistSaleData.company_id,company.company_na, " +
                                                                   " HistSaleData.qty as saleqty,HistSaleData.summer as saleamt" +
                                                                   " from  HistSaleData" +
                                                                   " join company on  HistSaleData.company_id =company.company_id" +
                                                                   " where company.compkind<>'区域' and " + tSql2 +
                                                                   " ) as a" +
                                                                   " group by a.brand_name, a.disckind,a.salearea,a.provice,a.company_id,a.company_na"
                                                                   , tFrmName, ref ds))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        break;
                    // Yearly plan rows with no filters. Each row's brand name is looked up in
                    // brand by its brand_id.
                    case "FRMSALEPLANYEAR":
                        if (!dtWork.GetDataSet("select SaleplanYear.planyear,(select brand_name from brand where brand_id=SaleplanYear.brand_id) as brand_name," +
                            " SaleplanYear.company_id,SaleplanYear.planShopNum,SaleplanYear.planSaleNum,SaleplanYear.planSum " +
                            " from SaleplanYear ", tFrmName, ref ds))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        break;
                    // Monthly plan rows with no filters. Besides year, month, brand and company,
                    // only ShopNum is returned.
                    case "FRMSALEPLANMONTH":
                        if (!dtWork.GetDataSet("select SaleplanMonth.planyear,SaleplanMonth.planmonth,(select brand_name from brand where brand_id=SaleplanMonth.brand_id) as brand_name,"
                            + " SaleplanMonth.company_id,SaleplanMonth.ShopNum from SaleplanMonth ", tFrmName, ref ds))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        break;
                    // Returns the whole fiscalyear table. No filter element is read, so this case
                    // also works with an empty or null array.
                    case "FRMFISCALYEAR":
                        if (!dtWork.GetDataSet("select * from fiscalyear ", tFrmName, ref ds))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        break;
                    // 1目标年份
                    case "FRMSALEBUDGETTARGET":
                        // Element 0 is the year. Each budget and target row is returned with the
                        // name from the first brand row matching its brand_id, and recid is
                        // included so that rows can be told apart.
                        if (!dtWork.GetDataSet("select saleyear,salemonth,ditch,brand_id,(select top 1 brand_name from brand where brand_id=salesbudgettarget.brand_id)" +
                            " as brand_name,sale_id,sale_name,budgetqty,budgetmoney,targetqty,targetmoney,recid from salesbudgettarget where saleyear='" + SqlText(tFilterArray[0].Trim()) + "'", tFrmName, ref ds))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }

                        break;
                    // The literal "init" loads every check-account record. Any other value is
                    // taken as the customerID to match.
                    case "FRMCHECKACCOUNTQUERY":
                        //0代理商id   init时初始化
                        if (tFilterArray[0].Trim() == "init")
                        {
                            if (!dtWork.GetDataSet("select * from checkAccountRecords", tFrmName, ref ds))
                            {
                                SetUserSession("ServerUp", "False");
                                throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                            }
                        }
                        else
                        {
                            if (!dtWork.GetDataSet("select * from checkAccountRecords where customerID='" + SqlText(tFilterArray[0].Trim()) + "'", tFrmName, ref ds))
                            {
                                SetUserSession("ServerUp", "False");
                                throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                            }
                        }
                        break;
                    // Uses the same "init" rule over CheckAccountPromotion joined to company for
                    // the name. The init form is sorted by company_id, while the filtered form
                    // keeps the database's order.
                    case "FRMCHECKACCOUNTQUERY1":
                        if (tFilterArray[0].Trim() == "init")
                        {
                            if (!dtWork.GetDataSet("select CheckAccountPromotion.*,company.company_na from CheckAccountPromotion,company where CheckAccountPromotion.company_id=company.company_id " +
                                                                 " order by company_id", tFrmName, ref ds))
                            {
                                SetUserSession("ServerUp", "False");
                                throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                            }
                        }
                        else
                        {
                            if (!dtWork.GetDataSet("select CheckAccountPromotion.*,company.company_na from CheckAccountPromotion,company where " +
                                                                 " CheckAccountPromotion.company_id=company.company_id and CheckAccountPromotion.company_id='" + SqlText(tFilterArray[0].Trim()) + "'", tFrmName, ref ds))
                            {
                                SetUserSession("ServerUp", "False");
                                throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                            }
                        }


                        break;
                    // Runs a query only when element 0 is "init". Any other value leaves ds
                    // without tables, so an empty DataSet is compressed and returned.
                    case "FRMCOMPANYQUERY":
                        //0 init 
                        if (tFilterArray[0].Trim() == "init")
                        {
                            if (!dtWork.GetDataSet("select company_id,company_na from company", tFrmName, ref ds))
                            {
                                SetUserSession("ServerUp", "False");
                                throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                            }
                        }
                        break;
                    // Salesperson list: users whose remark is '总公司' and whose parentna is '业务'.
                    // When element 0 is empty, the whole list is returned.
                    case "FRMSALEINFOR":
                        tSql = "suser.remark='总公司' and suser.parentna='业务'";
                        //0当前登陆账户
                        if (!string.IsNullOrEmpty(tFilterArray[0].Trim()))
                        {
                            // With a user id, a salesperson is kept in two cases. The first is
                            // being the sale_id of a retailer reachable from the user's compright
                            // rows (ifshop 0 through company_h, ifshop 1 through company_id). The
                            // second is being the sale_id of an agent ('代理商') whose company_id is
                            // the suser_id of such a retailer.
                            tSql = tSql + " and  (suser.suser_id in (select a.sale_id from" +
                                       " (select sale_id from company where compkind='零售商'  and company_h in(select company_no from compright where suser_id='" + SqlText(tFilterArray[0].Trim()) + "' and ifshop=0) " +
                                       " union all " +
                                       " select sale_id from company where compkind='零售商' and company_id in " +
                                       " (select company_id from compright where  suser_id='" + SqlText(tFilterArray[0].Trim()) + "' and ifshop=1)) " +
                                       " as a group by a.sale_id) " +
                                       " or  suser.suser_id in (select a.sale_id from" +
                                       " (select sale_id from company where compkind='代理商' and company_id in (select suser_id  from company where compkind='零售商' and company_h in(select company_no from compright where suser_id='" + SqlText(tFilterArray[0].Trim()) + "' and ifshop=0)) " +
                                       " union all " +
                                       " select sale_id from company where compkind='代理商' and company_id in (select suser_id from company where compkind='零售商' and company_id in " +
                                       " (select company_id from compright where suser_id='" + SqlText(tFilterArray[0].Trim()) + "' and ifshop=1))) as a group by a.sale_id ))";

                        }
                        // Grouping on id and name returns each salesperson once, even when they
                        // are reached by more than one route above.
                        if (!dtWork.GetDataSet("select suser.suser_id as sale_id,suser.suser_name as sale_name from suser where " + tSql + " group by suser.suser_id,suser.suser_name", tFrmName, ref ds))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        break;
                    // Full brand list as id and name, with no filter elements read.
                    case "FRMBRANDINFOR":
                        if (!dtWork.GetDataSet("select brand_id,brand_name from brand", tFrmName, ref ds))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        break;
                    case "FRMCOMPANYINFOR":
                        // Lists non-direct agents ('代理商' whose busikind is not '直营') with ctype
                        // '1', and direct retailers ('零售商' with '直营') with ctype '2'. company_name
                        // converts company_id to char(40), which pads it with spaces, keeps the
                        // first 15 characters and appends the name. So id A01 gives A01, twelve
                        // spaces and then the name, which puts every name at the same offset.
                        if (!dtWork.GetDataSet("select company_id,company_na,left(CONVERT(char(40),company_id),15)+company_na as company_name,ctype=(case when compkind='代理商' and busikind<>'直营' then '1' when compkind='零售商' and busikind='直营' then '2' else '' end ),sale_id,sale_name from company where (compkind='代理商' and busikind<>'直营') or (compkind='零售商' and busikind='直营')", tFrmName, ref ds))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        break;
                    case "FRMSALEPARA":
                        //0参数类型 
                        sqlKey = tFilterArray[0].Trim().Split(new char[1] { ',' });
                        for (i = 0; i <= sqlKey.Length - 1; i++)
                        {
                            if (i == 0)
                            {
                                tSql = "paratype='" + sqlKey[i].Trim() + "'";
                            }
                            else
                            {
                                tSql = tSql + " or paratype='" + sqlKey[i].Trim() + "'";
                            }
                        }
                        // Returns paraId, parament, paratype and recId from sparadictionary where
                        // paratype equals the trimmed element 0.
                        if (!dtWork.GetDataSet("select paraId,parament,paratype,recId from sparadictionary where paratype='" + SqlText(tFilterArray[0].Trim()) + "'", tFrmName, ref ds))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        break;
                    case "FRMSALEAREA":
                        // Directly operated companies ('直营') at the top level of the hierarchy,
                        // where company_h is 0.
                        if (!dtWork.GetDataSet("select company_id,company_na from company where company_h=0 and busikind='直营'", tFrmName, ref ds))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        };
                        break;
                    // Budget and target totals for one year (element 0) and a month range from
                    // element 1 to element 2, both ends inclusive. Element 3 can narrow the result
                    // to one brand.
                    case "FRMBUDGETTARGET":
                        tSql = " salesbudgettarget.saleyear='" + SqlText(tFilterArray[0].Trim()) + "' and " +
                               " salesbudgettarget.salemonth>='" + SqlText(tFilterArray[1].Trim()) + "' and " +
                               " salesbudgettarget.salemonth<='" + SqlText(tFilterArray[2].Trim()) + "'";
                        if (tFilterArray[3].Trim() != "全部")
                        {
                            tSql = tSql + " and salesbudgettarget.brand_name='" + SqlText(tFilterArray[3].Trim()) + "'";
                        }
                        // Sums budget and target quantities and money per channel (ditch),
                        // salesperson and brand_id. The brand name is added from the first brand
                        // row with that id.
                        if (!dtWork.GetDataSet("select salesbudgettarget.ditch,salesbudgettarget.sale_id,salesbudgettarget.sale_name,salesbudgettarget.brand_id, " +
                                                                   " (select top 1 brand_name from brand where brand_id=salesbudgettarget.brand_id) as brand_name,sum(salesbudgettarget.budgetqty) as budgetqty, " +
                                                                   " sum(salesbudgettarget.budgetmoney) as budgetmoney,sum(salesbudgettarget.targetqty) as targetqty,sum(salesbudgettarget.targetmoney) as targetmoney " +
                                                                   " from salesbudgettarget where " + tSql + " group by salesbudgettarget.ditch,salesbudgettarget.sale_id,salesbudgettarget.sale_name, " +
                                                                   " salesbudgettarget.brand_id", tFrmName, ref ds))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        break;
                    // Sales per area, salesperson and brand for one year and an inclusive month
                    // range. Elements 0 to 2 go through int.Parse: year 2024 with months 1 and 3
                    // gives DATEPART(yy)=2024 and months 1 through 3. Text that is not a whole
                    // number throws FormatException.
                    case "FRMSALEBRANDBUDGETREPT":
                        // Counts only completed documents ('已完成') outside consignment, at regular
                        // or promotion price kinds.
                        tSql = "peigdno.opstatus='已完成' and peigdno.accountkind<>'寄卖' and (peigdno.disckind='正价' or peigdno.disckind='促销')";
                        tSql = tSql + " and DATEPART(yy,peigdno.completedate)=" + int.Parse(tFilterArray[0].Trim()) + " ";
                        tSql = tSql + " and DATEPART(mm,peigdno.completedate)>=" + int.Parse(tFilterArray[1].Trim()) + " ";
                        tSql = tSql + " and DATEPART(mm,peigdno.completedate)<=" + int.Parse(tFilterArray[2].Trim()) + " ";
                        if (tFilterArray[3].Trim() != "全部")
                        {
                            tSql = tSql + " and peigdno.saleareaname='" + SqlText(tFilterArray[3].Trim()) + "'";
                        }
                        if (tFilterArray[4].Trim() != "全部")
                        {
                            tSql = tSql + " and peigdno.brand_name='" + SqlText(tFilterArray[4].Trim()) + "'";
                        }
                        // Element 5 is the user id for the shared company restriction. When it is
                        // empty, every company passes.
                        if (!string.IsNullOrEmpty(tFilterArray[5].Trim()))
                        {
                            tSql = tSql + " and (peigdno.company_id in (select a.company_id from(select company_id from company where compkind='零售商'  and company_h in(select company_no from compright where suser_id='" + SqlText(tFilterArray[5].Trim()) + "' and ifshop=0) " +
                                                   " union all select  company_id from company where compkind='零售商' and company_id in (select company_id from compright where  suser_id='" + SqlText(tFilterArray[5].Trim()) + "' and ifshop=1)) " +
                                                   " as a group by a.company_id) or peigdno.company_id in (select a.suser_id from(select suser_id  from company where compkind='零售商' and company_h in(select company_no from compright where suser_id='" + SqlText(tFilterArray[5].Trim()) + "' and ifshop=0)  " +
                                                   " union all select suser_id from company where compkind='零售商' and company_id in (select company_id from compright where  suser_id='" + SqlText(tFilterArray[5].Trim()) + "' and ifshop=1)) " +
                                                   " as a group by a.suser_id ))";
                        }
                        // The line amount is oksendqty × price × disc, negated for return receipts
                        // and shipment cancellations. The total is converted to decimal(10,2)
                        // after summing. Example: 5 units at price 200 with disc 0.6 give 600.
                        // sale_name comes from the first head-office sales user with that sale_id.
                        if (!dtWork.GetDataSet("select a.saleareaname,a.sale_id,a.sale_name,a.brand_name,sum(a.saleqty) as saleqty,convert(decimal(10,2),sum(a.saleamt)) as saleamt " +
                                                                   " from(" +
                                                                   " select peigdno.saleareaname,peigdno.sale_id,(select top 1 suser_name from suser where suser_id=peigdno.sale_id and suser.remark='总公司' " +
                                                                   " and suser.parentna='业务') as sale_name,peigdno.brand_name,peigddetail.oksendqty as saleqty,peigddetail.oksendqty*peigddetail.price*peigddetail.disc as saleamt " +
                                                                   " from peigdno join peigddetail on peigdno.peigoodlno=peigddetail.peigoodlno where (peigdno.lnokind='发货配货' or peigdno.lnokind='退货撤消') and " + tSql +
                                                                   " union all " +
                                                                   " select peigdno.saleareaname,peigdno.sale_id,(select top 1 suser_name from suser where suser_id=peigdno.sale_id and suser.remark='总公司' " +
                                                                   " and suser.parentna='业务') as sale_name,peigdno.brand_name,-peigddetail.oksendqty as saleqty,-peigddetail.oksendqty*peigddetail.price*peigddetail.disc as saleamt " +
                                                                   " from peigdno join peigddetail on peigdno.peigoodlno=peigddetail.peigoodlno where (peigdno.lnokind='退货验收' or peigdno.lnokind='发货撤消')  and " + tSql +
                                                                   " ) as a group by a.saleareaname,a.sale_id,a.sale_name,a.brand_name"
                                                                   , tFrmName, ref ds))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        break;
                    // Builds the same filters and runs the same query as the budget report above,
                    // so both form keys return tables of the same shape.
                    case "FRMSALEBRANDTARGETREPT":
                        tSql = "peigdno.opstatus='已完成' and peigdno.accountkind<>'寄卖' and (peigdno.disckind='正价' or peigdno.disckind='促销')";
                        tSql = tSql + " and DATEPART(yy,peigdno.completedate)=" + int.Parse(tFilterArray[0].Trim()) + " ";
                        tSql = tSql + " and DATEPART(mm,peigdno.completedate)>=" + int.Parse(tFilterArray[1].Trim()) + " ";
                        tSql = tSql + " and DATEPART(mm,peigdno.completedate)<=" + int.Parse(tFilterArray[2].Trim()) + " ";
                        if (tFilterArray[3].Trim() != "全部")
                        {
                            tSql = tSql + " and peigdno.saleareaname='" + SqlText(tFilterArray[3].Trim()) + "'";
                        }
                        if (tFilterArray[4].Trim() != "全部")
                        {
                            tSql = tSql + " and peigdno.brand_name='" + SqlText(tFilterArray[4].Trim()) + "'";
                        }
                        if (!string.IsNullOrEmpty(tFilterArray[5].Trim()))
                        {
                            tSql = tSql + " and (peigdno.company_id in (select a.company_id from(select company_id from company where compkind='零售商'  and company_h in(select company_no from compright where suser_id='" + SqlText(tFilterArray[5].Trim()) + "' and ifshop=0) " +
                                                   " union all select  company_id from company where compkind='零售商' and company_id in (select company_id from compright where  suser_id='" + SqlText(tFilterArray[5].Trim()) + "' and ifshop=1)) " +
                                                   " as a group by a.company_id) or peigdno.company_id in (select a.suser_id from(select suser_id  from company where compkind='零售商' and company_h in(select company_no from compright where suser_id='" + SqlText(tFilterArray[5].Trim()) + "' and ifshop=0)  " +
                                                   " union all select suser_id from company where compkind='零售商' and company_id in (select company_id from compright where  suser_id='" + SqlText(tFilterArray[5].Trim()) + "' and ifshop=1)) " +
                                                   " as a group by a.suser_id ))";
                        }
                        if (!dtWork.GetDataSet("select a.saleareaname,a.sale_id,a.sale_name,a.brand_name,sum(a.saleqty) as saleqty,convert(decimal(10,2),sum(a.saleamt)) as saleamt " +
                                                                   " from( select peigdno.saleareaname,peigdno.sale_id,(select top 1 suser_name from suser where suser_id=peigdno.sale_id and suser.remark='总公司' " +
                                                                   " and suser.parentna='业务') as sale_name,peigdno.brand_name,peigddetail.oksendqty as saleqty,peigddetail.oksendqty*peigddetail.price*peigddetail.disc as saleamt " +
                                                                   " from peigdno join peigddetail on peigdno.peigoodlno=peigddetail.peigoodlno where (peigdno.lnokind='发货配货' or peigdno.lnokind='退货撤消') and " + tSql +
                                                                   " union all " +
                                                                   " select peigdno.saleareaname,peigdno.sale_id,(select top 1 suser_name from suser where suser_id=peigdno.sale_id and suser.remark='总公司' " +
                                                                   " and suser.parentna='业务') as sale_name,peigdno.brand_name,-peigddetail.oksendqty as saleqty,-peigddetail.oksendqty*peigddetail.price*peigddetail.disc as saleamt " +
                                                                   " from peigdno join peigddetail on peigdno.peigoodlno=peigddetail.peigoodlno where (peigdno.lnokind='退货验收' or peigdno.lnokind='发货撤消')  and " + tSql +
                                                                   " ) as a group by a.saleareaname,a.sale_id,a.sale_name,a.brand_name"
                                                                   , tFrmName, ref ds))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }

                        break;
                    // Works like the budget report, but also carries companygroupname as ditch and
                    // groups by it. Totals are therefore split by channel as well.
                    case "FRMBUDGETDIFFEREPT":
                        tSql = "peigdno.opstatus='已完成' and peigdno.accountkind<>'寄卖' and (peigdno.disckind='正价' or peigdno.disckind='促销')";
                        tSql = tSql + " and DATEPART(yy,peigdno.completedate)=" + int.Parse(tFilterArray[0].Trim()) + " ";
                        tSql = tSql + " and DATEPART(mm,peigdno.completedate)>=" + int.Parse(tFilterArray[1].Trim()) + " ";
                        tSql = tSql + " and DATEPART(mm,peigdno.completedate)<=" + int.Parse(tFilterArray[2].Trim()) + " ";
                        if (tFilterArray[3].Trim() != "全部")
                        {
                            tSql = tSql + " and peigdno.saleareaname='" + SqlText(tFilterArray[3].Trim()) + "'";
                        }
                        if (tFilterArray[4].Trim() != "全部")
                        {
                            tSql = tSql + " and peigdno.brand_name='" + SqlText(tFilterArray[4].Trim()) + "'";
                        }
                        if (!string.IsNullOrEmpty(tFilterArray[5].Trim()))
                        {
                            tSql = tSql + " and (peigdno.company_id in (select a.company_id from(select company_id from company where compkind='零售商'  and company_h in(select company_no from compright where suser_id='" + SqlText(tFilterArray[5].Trim()) + "' and ifshop=0) " +
                                                   " union all select  company_id from company where compkind='零售商' and company_id in (select company_id from compright where  suser_id='" + SqlText(tFilterArray[5].Trim()) + "' and ifshop=1)) " +
                                                   " as a group by a.company_id) or peigdno.company_id in (select a.suser_id from(select suser_id  from company where compkind='零售商' and company_h in(select company_no from compright where suser_id='" + SqlText(tFilterArray[5].Trim()) + "' and ifshop=0)  " +
                                                   " union all select suser_id from company where compkind='零售商' and company_id in (select company_id from compright where  suser_id='" + SqlText(tFilterArray[5].Trim()) + "' and ifshop=1)) " +
                                                   " as a group by a.suser_id ))";
                        }
                        if (!dtWork.GetDataSet("select a.ditch,a.saleareaname,a.sale_id,a.sale_name,a.brand_name,sum(a.saleqty) as saleqty,convert(decimal(10,2),sum(a.saleamt)) as saleamt " +
                                                                   " from( select peigdno.companygroupname as ditch,peigdno.saleareaname,peigdno.sale_id,(select top 1 suser_name from suser where suser_id=peigdno.sale_id and suser.remark='总公司' " +
                                                                   " and suser.parentna='业务') as sale_name,peigdno.brand_name,peigddetail.oksendqty as saleqty,peigddetail.oksendqty*peigddetail.price*peigddetail.disc as saleamt " +
                                                                   " from peigdno join peigddetail on peigdno.peigoodlno=peigddetail.peigoodlno where (peigdno.lnokind='发货配货' or peigdno.lnokind='退货撤消') and " + tSql +
                                                                   " union all " +
                                                                   " select peigdno.companygroupname as ditch,peigdno.saleareaname,peigdno.sale_id,(select top 1 suser_name from suser where suser_id=peigdno.sale_id and suser.remark='总公司' " +
                                                                   " and suser.parentna='业务') as sale_name,peigdno.brand_name,-peigddetail.oksendqty as saleqty,-peigddetail.oksendqty*peigddetail.price*peigddetail.disc as saleamt " +
                                                                   " from peigdno join peigddetail on peigdno.peigoodlno=peigddetail.peigoodlno where (peigdno.lnokind='退货验收' or peigdno.lnokind='发货撤消')  and " + tSql +
                                                                   " ) as a group by a.ditch,a.saleareaname,a.sale_id,a.sale_name,a.brand_name"
                                                                   , tFrmName, ref ds))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        break;
                    // Runs the same query as the budget-difference case, under the
                    // target-difference key.
                    case "FRMTARGETDIFFEREPT":
                        tSql = "peigdno.opstatus='已完成' and peigdno.accountkind<>'寄卖' and (peigdno.disckind='正价' or peigdno.disckind='促销')";
                        tSql = tSql + " and DATEPART(yy,peigdno.completedate)=" + int.Parse(tFilterArray[0].Trim()) + " ";
                        tSql = tSql + " and DATEPART(mm,peigdno.completedate)>=" + int.Parse(tFilterArray[1].Trim()) + " ";
                        tSql = tSql + " and DATEPART(mm,peigdno.completedate)<=" + int.Parse(tFilterArray[2].Trim()) + " ";
                        if (tFilterArray[3].Trim() != "全部")
                        {
                            tSql = tSql + " and peigdno.saleareaname='" + SqlText(tFilterArray[3].Trim()) + "'";
                        }
                        if (tFilterArray[4].Trim() != "全部")
                        {
                            tSql = tSql + " and peigdno.brand_name='" + SqlText(tFilterArray[4].Trim()) + "'";
                        }
                        if (!string.IsNullOrEmpty(tFilterArray[5].Trim()))
                        {
                            tSql = tSql + " and (peigdno.company_id in (select a.company_id from(select company_id from company where compkind='零售商'  and company_h in(select company_no from compright where suser_id='" + SqlText(tFilterArray[5].Trim()) + "' and ifshop=0) " +
                                                   " union all select  company_id from company where compkind='零售商' and company_id in (select company_id from compright where  suser_id='" + SqlText(tFilterArray[5].Trim()) + "' and ifshop=1)) " +
                                                   " as a group by a.company_id) or peigdno.company_id in (select a.suser_id from(select suser_id  from company where compkind='零售商' and company_h in(select company_no from compright where suser_id='" + SqlText(tFilterArray[5].Trim()) + "' and ifshop=0)  " +
                                                   " union all select suser_id from company where compkind='零售商' and company_id in (select company_id from compright where  suser_id='" + SqlText(tFilterArray[5].Trim()) + "' and ifshop=1)) " +
                                                   " as a group by a.suser_id ))";

                        }
                        if (!dtWork.GetDataSet("select a.ditch,a.saleareaname,a.sale_id,a.sale_name,a.brand_name,sum(a.saleqty) as saleqty,convert(decimal(10,2),sum(a.saleamt)) as saleamt " +
                                                                   " from( select peigdno.companygroupname as ditch,peigdno.saleareaname,peigdno.sale_id,(select top 1 suser_name from suser where suser_id=peigdno.sale_id and suser.remark='总公司' " +
                                                                   " and suser.parentna='业务') as sale_name,peigdno.brand_name,peigddetail.oksendqty as saleqty,peigddetail.oksendqty*peigddetail.price*peigddetail.disc as saleamt " +
                                                                   " from peigdno join peigddetail on peigdno.peigoodlno=peigddetail.peigoodlno where (peigdno.lnokind='发货配货' or peigdno.lnokind='退货撤消') and " + tSql +
                                                                   " union all " +
                                                                   " select peigdno.companygroupname as ditch,peigdno.saleareaname,peigdno.sale_id,(select top 1 suser_name from suser where suser_id=peigdno.sale_id and suser.remark='总公司' " +
                                                                   " and suser.parentna='业务') as sale_name,peigdno.brand_name,-peigddetail.oksendqty as saleqty,-peigddetail.oksendqty*peigddetail.price*peigddetail.disc as saleamt " +
                                                                   " from peigdno join peigddetail on peigdno.peigoodlno=peigddetail.peigoodlno where (peigdno.lnokind='退货验收' or peigdno.lnokind='发货撤消')  and " + tSql +
                                                                   " ) as a group by a.ditch,a.saleareaname,a.sale_id,a.sale_name,a.brand_name"
                                                                   , tFrmName, ref ds))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        break;
                    case "FRMCORPPRODSTORAGESUMPRODUCTING":
                        // Production detail rows from the V_ProductDetail view for the product id
                        // in element 0.
                        if (!dtWork.GetDataSet("select PoDate,qty,qtyshow,PoCertificate from V_ProductDetail where product_id = '" + SqlText(tFilterArray[0].Trim()) + "'", tFrmName, ref ds))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        break;
                    case "FRMINVOICEQUERYDETAIL":
                        // Invoice lines for the reference certificate in element 0. Model, colour
                        // and series come from the product whose product_id equals each line's
                        // Material.
                        if (!dtWork.GetDataSet("select Material,modelm,colors,prodseries_name,INV_QTY,NET_VALUE,SUM1 from BillList,product where BillList.Material=product.product_id and RefCertificate='" + SqlText(tFilterArray[0].Trim()) + "'", tFrmName, ref ds))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        break;
                    // Cases that call stored procedures pass the whole condition as one quoted
                    // argument, so each quote inside it is written twice. In T-SQL, two quotes
                    // inside a string literal stand for one. Example: dates 2024-05-01 and
                    // 2024-05-31 reach the procedure as recoverdate>='2024-05-01 00:00:00 ' and
                    // recoverdate<='2024-05-31 23:59:59 ', which covers both whole days.
                    case "FRMTAGRECOVERDETAIL"://023
                        tSql = "tagrecover.recoverdate>=''" + tFilterArray[0].Trim() + " 00:00:00 '' and tagrecover.recoverdate<=''" + tFilterArray[1].Trim() + " 23:59:59 ''"; //0开始日期1截止日期
                        if (tFilterArray[2].Trim() != "全部")
                        {
                            // Values placed inside the doubled-quote argument go through SqlText
                            // twice. Elements 2 to 9 are compared with onecompany_id,
                            // twocompany_id, productyear, product_name, prodkind_name, modelm,
                            // colors and recoversuser_id, in that order.
                            tSql = tSql + " and tagrecover.onecompany_id=''" + SqlText(SqlText(tFilterArray[2].Trim())) + "''";
                        }
                        if (tFilterArray[3].Trim() != "全部")
                        {
                            tSql = tSql + " and tagrecover.twocompany_id=''" + SqlText(SqlText(tFilterArray[3].Trim())) + "''";
                        }
                        if (tFilterArray[4].Trim() != "全部")
                        {
                            tSql = tSql + " and product.productyear=''" + SqlText(SqlText(tFilterArray[4].Trim())) + "''";
                        }
                        if (tFilterArray[5].Trim() != "全部")
                        {
                            tSql = tSql + " and product.product_name=''" + SqlText(SqlText(tFilterArray[5].Trim())) + "'' ";
                        }
                        if (tFilterArray[6].Trim() != "全部")
                        {
                            tSql = tSql + " and product.prodkind_name=''" + SqlText(SqlText(tFilterArray[6].Trim())) + "'' ";
                        }
                        if (tFilterArray[7].Trim() != "全部")
                        {
                            tSql = tSql + " and product.modelm=''" + SqlText(SqlText(tFilterArray[7].Trim())) + "'' ";
                        }
                        if (tFilterArray[8].Trim() != "全部")
                        {
                            tSql = tSql + " and product.colors=''" + SqlText(SqlText(tFilterArray[8].Trim())) + "'' ";
                        }
                        if (tFilterArray[9].Trim() != "全部")
                        {
                            tSql = tSql + " and tagrecover.recoversuser_id=''" + SqlText(SqlText(tFilterArray[9].Trim())) + "''";
                        }
                        // The finished condition is wrapped in one pair of single quotes and
                        // passed to P_MarkTagReCovrDetail. The procedure's result set fills the
                        // table named by tFrmName.
                        if (!dtWork.GetDataSet("exec P_MarkTagReCovrDetail '" + tSql + "'", tFrmName, ref ds))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        break;
                    // Summary form of the tag-recovery report. It builds the same date, company
                    // and product conditions without the user filter and passes them to
                    // P_MarkTagReCovrSum.
                    case "FRMTAGRECOVERPRODSUM"://028
                        tSql = "tagrecover.recoverdate>=''" + tFilterArray[0].Trim() + " 00:00:00 '' and tagrecover.recoverdate<=''" + tFilterArray[1].Trim() + " 23:59:59 ''"; //0开始日期1截止日期
                        if (tFilterArray[2].Trim() != "全部")
                        {
                            tSql = tSql + " and tagrecover.onecompany_id=''" + SqlText(SqlText(tFilterArray[2].Trim())) + "''";
                        }
                        if (tFilterArray[3].Trim() != "全部")
                        {
                            tSql = tSql + " and tagrecover.twocompany_id=''" + SqlText(SqlText(tFilterArray[3].Trim())) + "''";
                        }
                        if (tFilterArray[4].Trim() != "全部")
                        {
                            tSql = tSql + " and product.productyear=''" + SqlText(SqlText(tFilterArray[4].Trim())) + "''";
                        }
                        if (tFilterArray[5].Trim() != "全部")
                        {
                            tSql = tSql + " and product.product_name=''" + SqlText(SqlText(tFilterArray[5].Trim())) + "'' ";
                        }
                        if (tFilterArray[6].Trim() != "全部")
                        {
                            tSql = tSql + " and product.prodkind_name=''" + SqlText(SqlText(tFilterArray[6].Trim())) + "'' ";
                        }
                        if (tFilterArray[7].Trim() != "全部")
                        {
                            tSql = tSql + " and product.modelm=''" + SqlText(SqlText(tFilterArray[7].Trim())) + "'' ";
                        }
                        if (tFilterArray[8].Trim() != "全部")
                        {
                            tSql = tSql + " and product.colors=''" + SqlText(SqlText(tFilterArray[8].Trim())) + "'' ";
                        }
                        if (!dtWork.GetDataSet("exec P_MarkTagReCovrSum '" + tSql + "'", tFrmName, ref ds))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        break;
                    // Calls the same detail procedure as the tag-recovery detail case, but narrows
                    // by one product id from element 4 instead of the product attribute filters.
                    case "FRMTAGRECVRPRODDETAIL"://029
                        tSql = "tagrecover.recoverdate>=''" + tFilterArray[0].Trim() + " 00:00:00 '' and tagrecover.recoverdate<=''" + tFilterArray[1].Trim() + " 23:59:59 ''"; //0开始日期1截止日期
                        if (tFilterArray[2].Trim() != "全部")
                        {
                            tSql = tSql + " and tagrecover.onecompany_id=''" + SqlText(SqlText(tFilterArray[2].Trim())) + "''";
                        }
                        if (tFilterArray[3].Trim() != "全部")
                        {
                            tSql = tSql + " and tagrecover.twocompany_id=''" + SqlText(SqlText(tFilterArray[3].Trim())) + "''";
                        }
                        //4产品编号
                        if (tFilterArray[4].Trim() != "全部")
                        {
                            tSql = tSql + " and product.product_id=''" + SqlText(SqlText(tFilterArray[4].Trim())) + "''";
                        }
                        if (!dtWork.GetDataSet("exec P_MarkTagReCovrDetail '" + tSql + "'", tFrmName, ref ds))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        break;
                    // Sums over salecollect by sale date. Elements 2 to 7 are onecompany_id and
                    // the product attributes, and element 8 chooses the procedure.
                    case "FRMAGESALESUM"://030
                        tSql = "salecollect.saledate>=''" + tFilterArray[0].Trim() + " 00:00:00 '' and salecollect.saledate<=''" + tFilterArray[1].Trim() + " 23:59:59 ''"; //0开始日期1截止日期
                        if (tFilterArray[2].Trim() != "全部")
                        {
                            tSql = tSql + " and salecollect.onecompany_id=''" + SqlText(SqlText(tFilterArray[2].Trim())) + "''";
                        }
                        if (tFilterArray[3].Trim() != "全部")
                        {
                            tSql = tSql + " and product.productyear=''" + SqlText(SqlText(tFilterArray[3].Trim())) + "''";
                        }
                        if (tFilterArray[4].Trim() != "全部")
                        {
                            tSql = tSql + " and product.product_name=''" + SqlText(SqlText(tFilterArray[4].Trim())) + "'' ";
                        }
                        if (tFilterArray[5].Trim() != "全部")
                        {
                            tSql = tSql + " and product.prodkind_name=''" + SqlText(SqlText(tFilterArray[5].Trim())) + "'' ";
                        }
                        if (tFilterArray[6].Trim() != "全部")
                        {
                            tSql = tSql + " and product.modelm=''" + SqlText(SqlText(tFilterArray[6].Trim())) + "'' ";
                        }
                        if (tFilterArray[7].Trim() != "全部")
                        {
                            tSql = tSql + " and product.colors=''" + SqlText(SqlText(tFilterArray[7].Trim())) + "'' ";
                        }

                        // When element 8 is "1", P_MarkAgeSaleAgeSum runs. Any other value, "全部"
                        // included, runs P_MarkAgeSaleProdSum with the same condition.
                        if (tFilterArray[8].Trim() == "1")
                        {
                            if (!dtWork.GetDataSet("exec P_MarkAgeSaleAgeSum '" + tSql + "'", tFrmName, ref ds))
                            {
                                SetUserSession("ServerUp", "False");
                                throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                            }
                        }
                        else
                        {
                            if (!dtWork.GetDataSet("exec P_MarkAgeSaleProdSum '" + tSql + "'", tFrmName, ref ds))
                            {
                                SetUserSession("ServerUp", "False");
                                throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                            }
                        }
                        break;
                    // Adds a second-company filter in element 3. When that is "全部", elements 11
                    // and 10 can narrow the result by hierarchy instead. Element 9 chooses the
                    // procedure.
                    case "FRMAGERETASALESUM"://033
                        tSql = "salecollect.saledate>=''" + tFilterArray[0].Trim() + " 00:00:00 '' and salecollect.saledate<=''" + tFilterArray[1].Trim() + " 23:59:59 ''"; //0开始日期1截止日期
                        if (tFilterArray[2].Trim() != "全部")
                        {
                            tSql = tSql + " and salecollect.onecompany_id=''" + SqlText(SqlText(tFilterArray[2].Trim())) + "''";
                        }
                        if (tFilterArray[3].Trim() != "全部")
                        {
                            tSql = tSql + " and salecollect.twocompany_id= ''" + SqlText(SqlText(tFilterArray[3].Trim())) + "''";
                        }
                        if (tFilterArray[4].Trim() != "全部")
                        {
                            tSql = tSql + " and product.productyear=''" + SqlText(SqlText(tFilterArray[4].Trim())) + "''";
                        }
                        if (tFilterArray[5].Trim() != "全部")
                        {
                            tSql = tSql + " and product.product_name=''" + SqlText(SqlText(tFilterArray[5].Trim())) + "'' ";
                        }
                        if (tFilterArray[6].Trim() != "全部")
                        {
                            tSql = tSql + " and product.prodkind_name=''" + SqlText(SqlText(tFilterArray[6].Trim())) + "'' ";
                        }
                        if (tFilterArray[7].Trim() != "全部")
                        {
                            tSql = tSql + " and product.modelm=''" + SqlText(SqlText(tFilterArray[7].Trim())) + "'' ";
                        }
                        if (tFilterArray[8].Trim() != "全部")
                        {
                            tSql = tSql + " and product.colors=''" + SqlText(SqlText(tFilterArray[8].Trim())) + "'' ";
                        }

                        // Element 11 takes priority over element 10. With 11 set, second companies
                        // must be retailers whose company_h equals it. With only 10 set, they must
                        // be retailers whose company_h is the company_no of a region company whose
                        // own company_h equals 10. Both values go through int.Parse and are
                        // inserted as bare numbers.
                        if (tFilterArray[3].Trim() == "全部")
                        {
                            if (tFilterArray[11].Trim() != "全部")
                            {
                                tSql = tSql + " and salecollect.twocompany_id in (select company_id from company where compkind=''零售商'' and " +
                                         " company_h=" + int.Parse(tFilterArray[11].Trim()) + ")";
                            }
                            else if (tFilterArray[10].Trim() != "全部")
                            {
                                tSql = tSql + " and salecollect.twocompany_id in (select company_id from company where compkind=''零售商'' and " +
                                         " company_h in (select company_no from company where compkind=''区域'' and company_h=" + int.Parse(tFilterArray[10].Trim()) + "))";
                            }
                        }
                        // When element 9 is "1", P_MarkAgeRetaSaleRetaSum runs. Otherwise
                        // P_MarkAgeRetaSaleProdSum receives the same single quoted condition.
                        if (tFilterArray[9].Trim() == "1")
                        {
                            if (!dtWork.GetDataSet("exec P_MarkAgeRetaSaleRetaSum '" + tSql + "'", tFrmName, ref ds))
                            {
                                SetUserSession("ServerUp", "False");
                                throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                            }
                        }
                        else
                        {
                            if (!dtWork.GetDataSet("exec P_MarkAgeRetaSaleProdSum '" + tSql + "'", tFrmName, ref ds))
                            {
                                SetUserSession("ServerUp", "False");
                                throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                            }
                        }
                        break;
                    // Works like the previous report, except that element 3 widens to every
                    // retailer sharing a mothercompany_id with the given company. Choosing one
                    // company therefore brings in its whole mother group.
                    case "FRMRETASALESUM"://034
                        tSql = "salecollect.saledate>=''" + tFilterArray[0].Trim() + " 00:00:00 '' and salecollect.saledate<=''" + tFilterArray[1].Trim() + " 23:59:59 ''"; //0开始日期1截止日期
                        if (tFilterArray[2].Trim() != "全部")
                        {
                            tSql = tSql + " and salecollect.onecompany_id=''" + SqlText(SqlText(tFilterArray[2].Trim())) + "''";
                        }
                        if (tFilterArray[3].Trim() != "全部")
                        {
                            tSql = tSql + " and salecollect.twocompany_id in (select company_id from company where compkind=''零售商'' and  mothercompany_id in " +
                                     " (select mothercompany_id from company where compkind=''零售商'' and company_id=''" + SqlText(SqlText(tFilterArray[3].Trim())) + "''))";
                        }
                        if (tFilterArray[4].Trim() != "全部")
                        {
                            tSql = tSql + " and product.productyear=''" + SqlText(SqlText(tFilterArray[4].Trim())) + "''";
                        }
                        if (tFilterArray[5].Trim() != "全部")
                        {
                            tSql = tSql + " and product.product_name=''" + SqlText(SqlText(tFilterArray[5].Trim())) + "'' ";
                        }
                        if (tFilterArray[6].Trim() != "全部")
                        {
                            tSql = tSql + " and product.prodkind_name=''" + SqlText(SqlText(tFilterArray[6].Trim())) + "'' ";
                        }
                        if (tFilterArray[7].Trim() != "全部")
                        {
                            tSql = tSql + " and product.modelm=''" + SqlText(SqlText(tFilterArray[7].Trim())) + "'' ";
                        }
                        if (tFilterArray[8].Trim() != "全部")
                        {
                            tSql = tSql + " and product.colors=''" + SqlText(SqlText(tFilterArray[8].Trim())) + "'' ";
                        }

                        // The hierarchy fallback also goes through mothercompany_id. It picks the
                        // retailers in the same mother groups as the retailers under company_h
                        // from element 11, or under the regions found from element 10.
                        if (tFilterArray[3].Trim() == "全部")
                        {
                            if (tFilterArray[11].Trim() != "全部")
                            {
                                tSql = tSql + " and salecollect.twocompany_id in (select company_id from company where compkind=''零售商'' and  " +
                                         " mothercompany_id in (select mothercompany_id from company where compkind=''零售商'' and " +
                                         " company_h=" + int.Parse(tFilterArray[11].Trim()) + "))";
                            }
                            else if (tFilterArray[10].Trim() != "全部")
                            {
                                tSql = tSql + " and salecollect.twocompany_id in (select company_id from company where compkind=''零售商'' and " +
                                         " mothercompany_id in (select mothercompany_id from company where compkind=''零售商'' and company_h in " +
                                         " (select company_no  from company where compkind=''区域'' and company_h=" + int.Parse(tFilterArray[10].Trim()) + ")))";
                            }
                        }
                        // Element 9 chooses between P_MarkRetaSaleRetaSum for "1" and
                        // P_MarkRetaSaleProdSum for anything else.
                        if (tFilterArray[9].Trim() == "1")
                        {
                            if (!dtWork.GetDataSet("exec P_MarkRetaSaleRetaSum '" + tSql + "'", tFrmName, ref ds))
                            {
                                SetUserSession("ServerUp", "False");
                                throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                            }
                        }
                        else
                        {
                            if (!dtWork.GetDataSet("exec P_MarkRetaSaleProdSum '" + tSql + "'", tFrmName, ref ds))
                            {
                                SetUserSession("ServerUp", "False");
                                throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                            }
                        }
                        break;

                    case "FRMAGESALEPRODDETAIL"://031
                        // Detail over ssdetail, with whole-day bounds from elements 0 and 1, one
                        // company from element 2 and one product id from element 3.
                        tSql = "ssdetail.saledate>=''" + tFilterArray[0].Trim() + " 00:00:00 '' and ssdetail.saledate<=''" + tFilterArray[1].Trim() + " 23:59:59 ''"; //0开始日期1截止日期
                        if (tFilterArray[2].Trim() != "全部")
                        {
                            tSql = tSql + " and ssdetail.onecompany_id=''" + SqlText(SqlText(tFilterArray[2].Trim())) + "''";
                        }
                        if (tFilterArray[3].Trim() != "全部")
                        {
                            tSql = tSql + " and product.product_id=''" + SqlText(SqlText(tFilterArray[3].Trim())) + "''";
                        }
                        // The condition is trimmed before it is quoted as the argument. This only
                        // affects spaces at the ends, not the doubled quotes inside.
                        if (!dtWork.GetDataSet("exec P_MarkAgeSaleProdDetail '" + tSql.Trim() + "'", tFrmName, ref ds))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        break;
                    // Detail over ssdetail through P_MarkAgeSaleAgeDetail, with onecompany_id in
                    // element 2 and the product attribute filters in elements 3 to 7.
                    case "FRMAGESALEAGEDETAIL"://032
                        tSql = "ssdetail.saledate>=''" + tFilterArray[0].Trim() + " 00:00:00 '' and ssdetail.saledate<=''" + tFilterArray[1].Trim() + " 23:59:59 ''"; //0开始日期1截止日期
                        if (tFilterArray[2].Trim() != "全部")
                        {
                            tSql = tSql + " and ssdetail.onecompany_id=''" + SqlText(SqlText(tFilterArray[2].Trim())) + "''";
                        }
                        if (tFilterArray[3].Trim() != "全部")
                        {
                            tSql = tSql + " and product.productyear=''" + SqlText(SqlText(tFilterArray[3].Trim())) + "''";
                        }
                        if (tFilterArray[4].Trim() != "全部")
                        {
                            tSql = tSql + " and product.product_name=''" + SqlText(SqlText(tFilterArray[4].Trim())) + "''";
                        }
                        if (tFilterArray[5].Trim() != "全部")
                        {
                            tSql = tSql + " and product.prodkind_name=''" + SqlText(SqlText(tFilterArray[5].Trim())) + "''";
                        }
                        if (tFilterArray[6].Trim() != "全部")
                        {
                            tSql = tSql + " and product.modelm=''" + SqlText(SqlText(tFilterArray[6].Trim())) + "''";
                        }
                        if (tFilterArray[7].Trim() != "全部")
                        {
                            tSql = tSql + " and product.colors=''" + SqlText(SqlText(tFilterArray[7].Trim())) + "''";
                        }
                        tSql2 = "";


                        if (!dtWork.GetDataSet("exec P_MarkAgeSaleAgeDetail '" + tSql.Trim() + "'", tFrmName, ref ds))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        break;
                    // Element 3 widens to all retailers sharing the given company's
                    // mothercompany_id, as in the summary report. Element 4 is a product id.
                    case "FRMRETASALEPRODDETAIL"://036
                        tSql = "ssdetail.saledate>=''" + tFilterArray[0].Trim() + " 00:00:00 '' and ssdetail.saledate<=''" + tFilterArray[1].Trim() + " 23:59:59 ''"; //0开始日期1截止日期
                        if (tFilterArray[2].Trim() != "全部")
                        {
                            tSql = tSql + " and ssdetail.onecompany_id=''" + SqlText(SqlText(tFilterArray[2].Trim())) + "''";
                        }
                        if (tFilterArray[3].Trim() != "全部")
                        {
                            tSql = tSql + " and ssdetail.twocompany_id in (select company_id from company where compkind=''零售商'' and  mothercompany_id in " +
                                     " (select mothercompany_id from company where compkind=''零售商'' and company_id=''" + SqlText(SqlText(tFilterArray[3].Trim())) + "''))";
                        }
                        if (tFilterArray[4].Trim() != "全部")
                        {
                            tSql = tSql + " and product.product_id=''" + SqlText(SqlText(tFilterArray[4].Trim())) + "''";
                        }
                        if (!dtWork.GetDataSet("exec P_MarkRetaSaleProdDetail '" + tSql.Trim() + "'", tFrmName, ref ds))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        break;
                    // Calls the same procedure as the previous case, but element 3 matches one
                    // second company exactly instead of its mother group.
                    case "FRMAGERETASALEPRODDETAIL"://035
                        tSql = "ssdetail.saledate>=''" + tFilterArray[0].Trim() + " 00:00:00 '' and ssdetail.saledate<=''" + tFilterArray[1].Trim() + " 23:59:59 ''"; //0开始日期1截止日期
                        if (tFilterArray[2].Trim() != "全部")
                        {
                            tSql = tSql + " and ssdetail.onecompany_id=''" + SqlText(SqlText(tFilterArray[2].Trim())) + "''";
                        }
                        if (tFilterArray[3].Trim() != "全部")
                        {
                            tSql = tSql + " and ssdetail.twocompany_id=''" + SqlText(SqlText(tFilterArray[3].Trim())) + "''";
                        }
                        if (tFilterArray[4].Trim() != "全部")
                        {
                            tSql = tSql + " and product.product_id=''" + SqlText(SqlText(tFilterArray[4].Trim())) + "''";
                        }
                        if (!dtWork.GetDataSet("exec P_MarkRetaSaleProdDetail '" + tSql.Trim() + "'", tFrmName, ref ds))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        break;
                    // Detail with an exact second company in element 3 and product attribute
                    // filters in elements 4 to 8. Unlike most cases, it returns from inside the
                    // switch.
                    case "FRMAGERETASALERETADETAIL"://037
                        tSql = "ssdetail.saledate>=''" + tFilterArray[0].Trim() + " 00:00:00 '' and ssdetail.saledate<=''" + tFilterArray[1].Trim() + " 23:59:59 ''"; //0开始日期1截止日期
                        if (tFilterArray[2].Trim() != "全部")
                        {
                            tSql = tSql + " and ssdetail.onecompany_id=''" + SqlText(SqlText(tFilterArray[2].Trim())) + "''";
                        }
                        if (tFilterArray[3].Trim() != "全部")
                        {
                            tSql = tSql + " and ssdetail.twocompany_id =''" + SqlText(SqlText(tFilterArray[3].Trim())) + "''";
                        }

                        if (tFilterArray[4].Trim() != "全部")
                        {
                            tSql = tSql + " and product.productyear=''" + SqlText(SqlText(tFilterArray[4].Trim())) + "''";
                        }
                        if (tFilterArray[5].Trim() != "全部")
                        {
                            tSql = tSql + " and product.product_name=''" + SqlText(SqlText(tFilterArray[5].Trim())) + "''";
                        }
                        if (tFilterArray[6].Trim() != "全部")
                        {
                            tSql = tSql + " and product.prodkind_name=''" + SqlText(SqlText(tFilterArray[6].Trim())) + "''";
                        }
                        if (tFilterArray[7].Trim() != "全部")
                        {
                            tSql = tSql + " and product.modelm=''" + SqlText(SqlText(tFilterArray[7].Trim())) + "''";
                        }
                        if (tFilterArray[8].Trim() != "全部")
                        {
                            tSql = tSql + " and product.colors=''" + SqlText(SqlText(tFilterArray[8].Trim())) + "''";
                        }
                        if (!dtWork.GetDataSet("exec P_MarkRetaSaleRetaDetail '" + tSql.Trim() + "'", tFrmName, ref ds))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        // Early return that skips the compression after the switch. It marks
                        // success, takes only the table named tFrmName, converts it with
                        // ConvertTableAndList.OleDataTableToList and compresses that with
                        // ZipClass.BZipCompress. A client of this key must therefore decode a
                        // different payload from the other keys.
                        SetUserSession("ServerUp", "True");
                        bytes = ZipClass.BZipCompress(ConvertTableAndList.OleDataTableToList(ds.Tables[tFrmName]));
                        return bytes;
                    // Here element 3 is itself a mothercompany_id: second companies must be
                    // retailers whose mothercompany_id equals it.
                    case "FRMRETASALERETADETAIL"://038
                        tSql = "ssdetail.saledate>=''" + tFilterArray[0].Trim() + " 00:00:00 '' and ssdetail.saledate<=''" + tFilterArray[1].Trim() + " 23:59:59 ''"; //0开始日期1截止日期
                        if (tFilterArray[2].Trim() != "全部")
                        {
                            tSql = tSql + " and ssdetail.onecompany_id=''" + SqlText(SqlText(tFilterArray[2].Trim())) + "''";
                        }
                        if (tFilterArray[3].Trim() != "全部")
                        {
                            tSql = tSql + " and ssdetail.twocompany_id in (select company_id from company where compkind=''零售商'' and " +
                                    " mothercompany_id=''" + SqlText(SqlText(tFilterArray[3].Trim())) + "'')";
                        }
                        if (tFilterArray[4].Trim() != "全部")
                        {
                            tSql = tSql + " and product.productyear=''" + SqlText(SqlText(tFilterArray[4].Trim())) + "''";
                        }
                        if (tFilterArray[5].Trim() != "全部")
                        {
                            tSql = tSql + " and product.product_name=''" + SqlText(SqlText(tFilterArray[5].Trim())) + "''";
                        }
                        if (tFilterArray[6].Trim() != "全部")
                        {
                            tSql = tSql + " and product.prodkind_name=''" + SqlText(SqlText(tFilterArray[6].Trim())) + "''";
                        }
                        if (tFilterArray[7].Trim() != "全部")
                        {
                            tSql = tSql + " and product.modelm=''" + SqlText(SqlText(tFilterArray[7].Trim())) + "''";
                        }
                        if (tFilterArray[8].Trim() != "全部")
                        {
                            tSql = tSql + " and product.colors=''" + SqlText(SqlText(tFilterArray[8].Trim())) + "''";
                        }
                        if (!dtWork.GetDataSet("exec P_MarkRetaSaleRetaDetail '" + tSql.Trim() + "'", tFrmName, ref ds))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        break;

                    case "FRMAGESSMONTH"://035
                        // Builds three parallel conditions. tSql covers productsummer and tSql2
                        // covers productsummertmp, both over the full date range and limited to
                        // transtatus 'ZF' or '1T'. tSql3 covers salecollect and uses only the
                        // start date.
                        tSql = "productsummer.trandate>=''" + tFilterArray[0].Trim() + " 00:00:00 '' and productsummer.trandate<=''" + tFilterArray[1].Trim() + " 23:59:59 '' and  (productsummer.transtatus=''ZF'' or productsummer.transtatus=''1T'')"; //0开始日期1截止日期

                        tSql2 = "productsummertmp.trandate>=''" + tFilterArray[0].Trim() + " 00:00:00 '' and productsummertmp.trandate<=''" + tFilterArray[1].Trim() + " 23:59:59 '' and  (productsummertmp.transtatus=''ZF'' or productsummertmp.transtatus=''1T'')"; //0开始日期1截止日期

                        tSql3 = "salecollect.saledate>=''" + tFilterArray[0].Trim() + " 00:00:00 ''"; //0开始日期
                        if (tFilterArray[2].Trim() != "全部")
                        {
                            // The company in element 2 matches parcompany_id or soncompany_id in
                            // the two summary tables, but onecompany_id in salecollect. The
                            // product filters after it are added to all three conditions alike.
                            tSql = tSql + " and (productsummer.parcompany_id=''" + SqlText(SqlText(tFilterArray[2].Trim())) + "''  or productsummer.soncompany_id=''" + SqlText(SqlText(tFilterArray[2].Trim())) + "'')";
                            tSql2 = tSql2 + " and (productsummertmp.parcompany_id=''" + SqlText(SqlText(tFilterArray[2].Trim())) + "''  or productsummertmp.soncompany_id=''" + SqlText(SqlText(tFilterArray[2].Trim())) + "'')";
                            tSql3 = tSql3 + " and salecollect.onecompany_id=''" + SqlText(SqlText(tFilterArray[2].Trim())) + "''";
                        }
                        if (tFilterArray[3].Trim() != "全部")
                        {
                            tSql = tSql + " and product.productyear=''" + SqlText(SqlText(tFilterArray[3].Trim())) + "''";
                            tSql2 = tSql2 + " and product.productyear=''" + SqlText(SqlText(tFilterArray[3].Trim())) + "''";
                            tSql3 = tSql3 + " and product.productyear=''" + SqlText(SqlText(tFilterArray[3].Trim())) + "''";
                        }
                        if (tFilterArray[4].Trim() != "全部")
                        {
                            tSql = tSql + " and product.product_name=''" + SqlText(SqlText(tFilterArray[4].Trim())) + "''";
                            tSql2 = tSql2 + " and product.product_name=''" + SqlText(SqlText(tFilterArray[4].Trim())) + "''";
                            tSql3 = tSql3 + " and product.product_name=''" + SqlText(SqlText(tFilterArray[4].Trim())) + "''";
                        }
                        if (tFilterArray[5].Trim() != "全部")
                        {
                            tSql = tSql + " and product.prodkind_name=''" + SqlText(SqlText(tFilterArray[5].Trim())) + "''";
                            tSql2 = tSql2 + " and product.prodkind_name=''" + SqlText(SqlText(tFilterArray[5].Trim())) + "''";
                            tSql3 = tSql3 + " and product.prodkind_name=''" + SqlText(SqlText(tFilterArray[5].Trim())) + "''";
                        }
                        if (tFilterArray[6].Trim() != "全部")
                        {
                            tSql = tSql + " and product.modelm=''" + SqlText(SqlText(tFilterArray[6].Trim())) + "''";
                            tSql2 = tSql2 + " and product.modelm=''" + SqlText(SqlText(tFilterArray[6].Trim())) + "''";
                            tSql3 = tSql3 + " and product.modelm=''" + SqlText(SqlText(tFilterArray[6].Trim())) + "''";
                        }
                        if (tFilterArray[7].Trim() != "全部")
                        {
                            tSql = tSql + " and product.colors=''" + SqlText(SqlText(tFilterArray[7].Trim())) + "''";
                            tSql2 = tSql2 + " and product.colors=''" + SqlText(SqlText(tFilterArray[7].Trim())) + "''";
                            tSql3 = tSql3 + " and product.colors=''" + SqlText(SqlText(tFilterArray[7].Trim())) + "''";
                        }
                        // The three conditions travel as three quoted arguments in the order tSql,
                        // tSql2, tSql3. When element 8 is "1", P_MarkAgeSSAgeMonth runs; otherwise
                        // P_MarkAgeSSProdMonth does.
                        if (tFilterArray[8].Trim() == "1")
                        {
                            if (!dtWork.GetDataSet("exec P_MarkAgeSSAgeMonth '" + tSql + "','" + tSql2.Trim() + "','" + tSql3.Trim() + "'", tFrmName, ref ds))
                            {
                                SetUserSession("ServerUp", "False");
                                throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                            }
                        }
                        else
                        {
                            if (!dtWork.GetDataSet("exec P_MarkAgeSSProdMonth '" + tSql + "','" + tSql2.Trim() + "','" + tSql3.Trim() + "'", tFrmName, ref ds))
                            {
                                SetUserSession("ServerUp", "False");
                                throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                            }
                        }
                        break;
                    case "FRMAGESALEMONTH"://036
                        // Filters one calendar year. Style 120 starts with the four-digit year, so
                        // element 0 of 2024 keeps sales from 2024-01-01 through 2024-12-31.
                        tSql = "substring(convert(varchar(10),salecollect.saledate,120),1,4)=''" + SqlText(SqlText(tFilterArray[0].Trim())) + "'' ";
                        if (tFilterArray[1].Trim() != "全部")
                        {
                            tSql = tSql + " and salecollect.onecompany_id=''" + SqlText(SqlText(tFilterArray[1].Trim())) + "''";
                        }
                        if (tFilterArray[2].Trim() != "全部")
                        {
                            tSql = tSql + " and product.productyear=''" + SqlText(SqlText(tFilterArray[2].Trim())) + "''";
                        }
                        if (tFilterArray[3].Trim() != "全部")
                        {
                            tSql = tSql + " and product.product_name=''" + SqlText(SqlText(tFilterArray[3].Trim())) + "''";
                        }
                        if (tFilterArray[4].Trim() != "全部")
                        {
                            tSql = tSql + " and product.prodkind_name=''" + SqlText(SqlText(tFilterArray[4].Trim())) + "''";
                        }
                        if (tFilterArray[5].Trim() != "全部")
                        {
                            tSql = tSql + " and product.modelm=''" + SqlText(SqlText(tFilterArray[5].Trim())) + "''";
                        }
                        if (tFilterArray[6].Trim() != "全部")
                        {
                            tSql = tSql + " and product.colors=''" + SqlText(SqlText(tFilterArray[6].Trim())) + "''";
                        }
                        // Element 7 chooses the procedure here because this yearly case has one
                        // filter fewer than the range summaries: "1" runs P_MarkAgeSaleAgeMonth.
                        if (tFilterArray[7].Trim() == "1")
                        {
                            if (!dtWork.GetDataSet("exec P_MarkAgeSaleAgeMonth '" + tSql + "'", tFrmName, ref ds))
                            {
                                SetUserSession("ServerUp", "False");
                                throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                            }
                        }
                        else
                        {
                            if (!dtWork.GetDataSet("exec P_MarkAgeSaleProdMonth '" + tSql + "'", tFrmName, ref ds))
                            {
                                SetUserSession("ServerUp", "False");
                                throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                            }
                        }
                        break;
                    // Element 0 is a month in yyyy-MM form. The code builds the first day of the
                    // next month to use as an exclusive upper bound.
                    case "FRMAGESALEDAY"://037
                        // Substring(5, 2) reads the month and Substring(0, 4) reads the year from
                        // the untrimmed element, so text shorter than 7 characters throws
                        // ArgumentOutOfRangeException. Example: 2024-12 rolls over to 2025-01-01
                        // 00:00:00.
                        if (int.Parse(tFilterArray[0].Substring(5, 2)) == 12)
                        {
                            xj = int.Parse(tFilterArray[0].Substring(0, 4)) + 1;
                            tSql7 = xj.ToString("D4") + "-01-01 00:00:00";
                        }
                        else
                        {
                            // For any other month, the next month number is padded to two digits
                            // with D2: 2024-03 gives 2024-04-01 00:00:00.
                            xj = int.Parse(tFilterArray[0].Substring(5, 2)) + 1;
                            tSql7 = tFilterArray[0].Substring(0, 4) + "-" + xj.ToString("D2") + "-01 00:00:00";
                        }
                        // The lower bound appends -01 00:00:00 to the trimmed month. So 2024-03
                        // covers saledate >= 2024-03-01 00:00:00 and < 2024-04-01 00:00:00,
                        // whatever the month's length.
                        tSql = "salecollect.saledate>=''" + tFilterArray[0].Trim() + "-01 00:00:00 '' and salecollect.saledate<''" + tSql7 + "''";
                        if (tFilterArray[1].Trim() != "全部")
                        {
                            tSql = tSql + " and salecollect.onecompany_id=''" + SqlText(SqlText(tFilterArray[1].Trim())) + "''";
                        }
                        if (tFilterArray[2].Trim() != "全部")
                        {
                            tSql = tSql + " and product.productyear=''" + SqlText(SqlText(tFilterArray[2].Trim())) + "''";
                        }
                        if (tFilterArray[3].Trim() != "全部")
                        {
                            tSql = tSql + " and product.product_name=''" + SqlText(SqlText(tFilterArray[3].Trim())) + "''";
                        }
                        if (tFilterArray[4].Trim() != "全部")
                        {
                            tSql = tSql + " and product.prodkind_name=''" + SqlText(SqlText(tFilterArray[4].Trim())) + "''";
                        }
                        if (tFilterArray[5].Trim() != "全部")
                        {
                            tSql = tSql + " and product.modelm=''" + SqlText(SqlText(tFilterArray[5].Trim())) + "''";
                        }
                        if (tFilterArray[6].Trim() != "全部")
                        {
                            tSql = tSql + " and product.colors=''" + SqlText(SqlText(tFilterArray[6].Trim())) + "''";
                        }
                        // When element 7 is "1", P_MarkAgeSaleAgeDay runs. Any other value runs
                        // P_MarkAgeSaleProdDay with the same condition.
                        if (tFilterArray[7].Trim() == "1")
                        {
                            if (!dtWork.GetDataSet("exec P_MarkAgeSaleAgeDay '" + tSql + "'", tFrmName, ref ds))
                            {
                                SetUserSession("ServerUp", "False");
                                throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                            }
                        }
                        else
                        {
                            if (!dtWork.GetDataSet("exec P_MarkAgeSaleProdDay '" + tSql + "'", tFrmName, ref ds))
                            {
                                SetUserSession("ServerUp", "False");
                                throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                            }
                        }
                        break;
                    // Yearly report with an exact second company in element 2. When that is "全部",
                    // element 10 and then element 9 narrow by company_h or by region. Element 8
                    // chooses the procedure.
                    case "FRMAGERETASALEMONTH"://038
                        tSql = "substring(convert(varchar(10),salecollect.saledate,120),1,4)=''" + SqlText(SqlText(tFilterArray[0].Trim())) + "'' ";
                        if (tFilterArray[1].Trim() != "全部")
                        {
                            tSql = tSql + " and salecollect.onecompany_id=''" + SqlText(SqlText(tFilterArray[1].Trim())) + "''";
                        }
                        if (tFilterArray[2].Trim() != "全部")
                        {
                            tSql = tSql + " and salecollect.twocompany_id=''" + SqlText(SqlText(tFilterArray[2].Trim())) + "''";
                        }
                        if (tFilterArray[3].Trim() != "全部")
                        {
                            tSql = tSql + " and product.productyear=''" + SqlText(SqlText(tFilterArray[3].Trim())) + "''";
                        }
                        if (tFilterArray[4].Trim() != "全部")
                        {
                            tSql = tSql + " and product.product_name=''" + SqlText(SqlText(tFilterArray[4].Trim())) + "''";
                        }
                        if (tFilterArray[5].Trim() != "全部")
                        {
                            tSql = tSql + " and product.prodkind_name=''" + SqlText(SqlText(tFilterArray[5].Trim())) + "''";
                        }
                        if (tFilterArray[6].Trim() != "全部")
                        {
                            tSql = tSql + " and product.modelm=''" + SqlText(SqlText(tFilterArray[6].Trim())) + "''";
                        }
                        if (tFilterArray[7].Trim() != "全部")
                        {
                            tSql = tSql + " and product.colors=''" + SqlText(SqlText(tFilterArray[7].Trim())) + "''";
                        }
                        // This fallback is checked only after the product filters, and only when
                        // no second company was chosen. Element 10 wins over element 9.
                        if (tFilterArray[2].Trim() == "全部")
                        {
                            if (tFilterArray[10].Trim() != "全部")
                            {
                                tSql = tSql + " and salecollect.twocompany_id in (select company_id from company where compkind=''零售商'' and " +
                                         " company_h=" + int.Parse(tFilterArray[10].Trim()) + ")";
                            }
                            else if (tFilterArray[9].Trim() != "全部")
                            {
                                tSql = tSql + " and salecollect.twocompany_id in (select company_id from company where compkind=''零售商'' and " +
                                         " company_h in (select company_no from company where compkind=''区域'' and company_h=" + int.Parse(tFilterArray[9].Trim()) + "))";
                            }
                        }
                        if (tFilterArray[8].Trim() == "1")
                        {
                            if (!dtWork.GetDataSet("exec P_MarkAgeRetaSaleRetaMonth '" + tSql + "'", tFrmName, ref ds))
                            {
                                SetUserSession("ServerUp", "False");
                                throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                            }
                        }
                        else
                        {
                            if (!dtWork.GetDataSet("exec P_MarkAgeRetaSaleProdMonth '" + tSql + "'", tFrmName, ref ds))
                            {
                                SetUserSession("ServerUp", "False");
                                throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                            }
                        }
                        break;
                    // Group form of the yearly report. Element 2 brings in every retailer sharing
                    // the chosen company's mothercompany_id, and the 10/9 fallback also resolves
                    // through mother groups.
                    case "FRMRETASALEMONTH"://039
                        tSql = "substring(convert(varchar(10),salecollect.saledate,120),1,4)=''" + SqlText(SqlText(tFilterArray[0].Trim())) + "'' ";
                        if (tFilterArray[1].Trim() != "全部")
                        {
                            tSql = tSql + " and salecollect.onecompany_id=''" + SqlText(SqlText(tFilterArray[1].Trim())) + "''";
                        }
                        if (tFilterArray[2].Trim() != "全部")
                        {
                            tSql = tSql + " and salecollect.twocompany_id in (select company_id from company where compkind=''零售商'' and " +
                                     " mothercompany_id in (select mothercompany_id from company where compkind=''零售商'' and company_id=''" + SqlText(SqlText(tFilterArray[2].Trim())) + "''))";
                        }
                        if (tFilterArray[3].Trim() != "全部")
                        {
                            tSql = tSql + " and product.productyear=''" + SqlText(SqlText(tFilterArray[3].Trim())) + "''";
                        }
                        if (tFilterArray[4].Trim() != "全部")
                        {
                            tSql = tSql + " and product.product_name=''" + SqlText(SqlText(tFilterArray[4].Trim())) + "''";
                        }
                        if (tFilterArray[5].Trim() != "全部")
                        {
                            tSql = tSql + " and product.prodkind_name=''" + SqlText(SqlText(tFilterArray[5].Trim())) + "''";
                        }
                        if (tFilterArray[6].Trim() != "全部")
                        {
                            tSql = tSql + " and product.modelm=''" + SqlText(SqlText(tFilterArray[6].Trim())) + "''";
                        }
                        if (tFilterArray[7].Trim() != "全部")
                        {
                            tSql = tSql + " and product.colors=''" + SqlText(SqlText(tFilterArray[7].Trim())) + "''";
                        }
                        if (tFilterArray[2].Trim() == "全部")
                        {
                            if (tFilterArray[10].Trim() != "全部")
                            {
                                tSql = tSql + " and salecollect.twocompany_id in (select company_id from company where compkind=''零售商'' and " +
                                         " mothercompany_id in (select mothercompany_id from company where compkind=''零售商'' and " +
                                         " company_h=" + int.Parse(tFilterArray[10].Trim()) + "))";
                            }
                            else if (tFilterArray[9].Trim() != "全部")
                            {
                                tSql = tSql + " and salecollect.twocompany_id in (select company_id from company where compkind=''零售商'' and " +
                                         " mothercompany_id in (select mothercompany_id from company where compkind=''零售商'' and company_h in " +
                                         " (select company_no from company where compkind=''区域'' and company_h=" + int.Parse(tFilterArray[9].Trim()) + ")))";
                            }
                        }
                        if (tFilterArray[8].Trim() == "1")
                        {
                            if (!dtWork.GetDataSet("exec P_MarkRetaSaleRetaMonth '" + tSql + "'", tFrmName, ref ds))
                            {
                                SetUserSession("ServerUp", "False");
                                throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                            }
                        }
                        else
                        {
                            if (!dtWork.GetDataSet("exec P_MarkRetaSaleProdMonth '" + tSql + "'", tFrmName, ref ds))
                            {
                                SetUserSession("ServerUp", "False");
                                throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                            }
                        }
                        // Second early return. It uses the same single-table conversion and
                        // ZipClass compression as the earlier one, so it also bypasses
                        // _zip.Compress.
                        SetUserSession("ServerUp", "True");
                        bytes = ZipClass.BZipCompress(ConvertTableAndList.OleDataTableToList(ds.Tables[tFrmName]));
                        return bytes;
                    // Daily report for the month in element 0, using the same next-month bound
                    // rule as the day case above. It adds an exact second company and the 10/9
                    // fallback, and element 8 chooses the procedure.
                    case "FRMAGERETASALEDAY"://040
                        if (int.Parse(tFilterArray[0].Substring(5, 2)) == 12)
                        {
                            xj = int.Parse(tFilterArray[0].Substring(0, 4)) + 1;
                            tSql7 = xj.ToString("D4") + "-01-01 00:00:00";
                        }
                        else
                        {
                            xj = int.Parse(tFilterArray[0].Substring(5, 2)) + 1;
                            tSql7 = tFilterArray[0].Substring(0, 4) + "-" + xj.ToString("D2") + "-01 00:00:00";
                        }
                        tSql = "salecollect.saledate>=''" + tFilterArray[0].Trim() + "-01 00:00:00 '' " +
                               " and  salecollect.saledate<''" + tSql7 + "''";
                        if (tFilterArray[1].Trim() != "全部")
                        {
                            tSql = tSql + " and salecollect.onecompany_id=''" + SqlText(SqlText(tFilterArray[1].Trim())) + "''";
                        }
                        if (tFilterArray[2].Trim() != "全部")
                        {
                            tSql = tSql + " and salecollect.twocompany_id=''" + SqlText(SqlText(tFilterArray[2].Trim())) + "''";
                        }
                        if (tFilterArray[3].Trim() != "全部")
                        {
                            tSql = tSql + " and product.productyear=''" + SqlText(SqlText(tFilterArray[3].Trim())) + "''";
                        }
                        if (tFilterArray[4].Trim() != "全部")
                        {
                            tSql = tSql + " and product.product_name=''" + SqlText(SqlText(tFilterArray[4].Trim())) + "''";
                        }
                        if (tFilterArray[5].Trim() != "全部")
                        {
                            tSql = tSql + " and product.prodkind_name=''" + SqlText(SqlText(tFilterArray[5].Trim())) + "''";
                        }
                        if (tFilterArray[6].Trim() != "全部")
                        {
                            tSql = tSql + " and product.modelm=''" + SqlText(SqlText(tFilterArray[6].Trim())) + "''";
                        }
                        if (tFilterArray[7].Trim() != "全部")
                        {
                            tSql = tSql + " and product.colors=''" + SqlText(SqlText(tFilterArray[7].Trim())) + "''";
                        }
                        if (tFilterArray[2].Trim() == "全部")
                        {
                            if (tFilterArray[10].Trim() != "全部")
                            {
                                tSql = tSql + " and salecollect.twocompany_id in (select company_id from company where compkind=''零售商'' and " +
                                         " company_h=" + int.Parse(tFilterArray[10].Trim()) + ")";
                            }
                            else if (tFilterArray[9].Trim() != "全部")
                            {
                                tSql = tSql + " and salecollect.twocompany_id in (select company_id from company where compkind=''零售商'' and " +
                                         " company_h in (select company_no from company where compkind=''区域'' and company_h=" + int.Parse(tFilterArray[9].Trim()) + "))";
                            }
                        }
                        // When element 8 is "1", P_MarkAgeRetaSaleRetaDay runs. Otherwise
                        // P_MarkAgeRetaSaleProdDay runs.
                        if (tFilterArray[8].Trim() == "1")
                        {
                            if (!dtWork.GetDataSet("exec P_MarkAgeRetaSaleRetaDay '" + tSql + "'", tFrmName, ref ds))
                            {
                                SetUserSession("ServerUp", "False");
                                throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                            }
                        }
                        else
                        {
                            if (!dtWork.GetDataSet("exec P_MarkAgeRetaSaleProdDay '" + tSql + "'", tFrmName, ref ds))
                            {
                                SetUserSession("ServerUp", "False");
                                throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                            }
                        }
                        break;
                    // Group form of the daily report. Element 2 and the 10/9 fallback both expand
                    // through mothercompany_id, as in the yearly group report.
                    case "FRMRETASALEDAY"://041
                        if (int.Parse(tFilterArray[0].Substring(5, 2)) == 12)
                        {
                            xj = int.Parse(tFilterArray[0].Substring(0, 4)) + 1;
                            tSql7 = xj.ToString("D4") + "-01-01 00:00:00";
                        }
                        else
                        {
                            xj = int.Parse(tFilterArray[0].Substring(5, 2)) + 1;
                            tSql7 = tFilterArray[0].Substring(0, 4) + "-" + xj.ToString("D2") + "-01 00:00:00";
                        }
                        tSql = "salecollect.saledate>=''" + tFilterArray[0].Trim() + "-01 00:00:00 '' " +
                               " and  salecollect.saledate<''" + tSql7 + "''";
                        if (tFilterArray[1].Trim() != "全部")
                        {
                            tSql = tSql + " and salecollect.onecompany_id=''" + SqlText(SqlText(tFilterArray[1].Trim())) + "''";
                        }
                        if (tFilterArray[2].Trim() != "全部")
                        {
                            tSql = tSql + " and salecollect.twocompany_id in (select company_id from company where compkind=''零售商'' and " +
                                     " mothercompany_id in (select mothercompany_id from company where compkind=''零售商'' and company_id=''" + SqlText(SqlText(tFilterArray[2].Trim())) + "''))";
                        }
                        if (tFilterArray[3].Trim() != "全部")
                        {
                            tSql = tSql + " and product.productyear=''" + SqlText(SqlText(tFilterArray[3].Trim())) + "''";
                        }
                        if (tFilterArray[4].Trim() != "全部")
                        {
                            tSql = tSql + " and product.product_name=''" + SqlText(SqlText(tFilterArray[4].Trim())) + "''";
                        }
                        if (tFilterArray[5].Trim() != "全部")
                        {
                            tSql = tSql + " and product.prodkind_name=''" + SqlText(SqlText(tFilterArray[5].Trim())) + "''";
                        }
                        if (tFilterArray[6].Trim() != "全部")
                        {
                            tSql = tSql + " and product.modelm=''" + SqlText(SqlText(tFilterArray[6].Trim())) + "''";
                        }
                        if (tFilterArray[7].Trim() != "全部")
                        {
                            tSql = tSql + " and product.colors=''" + SqlText(SqlText(tFilterArray[7].Trim())) + "''";
                        }
                        if (tFilterArray[2].Trim() == "全部")
                        {
                            if (tFilterArray[10].Trim() != "全部")
                            {
                                tSql = tSql + " and salecollect.twocompany_id in (select company_id from company where compkind=''零售商'' and " +
                                         " mothercompany_id in (select mothercompany_id from company where compkind=''零售商'' and " +
                                         " company_h=" + int.Parse(tFilterArray[10].Trim()) + "))";
                            }
                            else if (tFilterArray[9].Trim() != "全部")
                            {
                                tSql = tSql + " and salecollect.twocompany_id in (select company_id from company where compkind=''零售商'' and " +
                                         " mothercompany_id in (select mothercompany_id from company where compkind=''零售商'' and company_h in " +
                                         " (select company_no from company where compkind=''区域'' and company_h=" + int.Parse(tFilterArray[9].Trim()) + ")))";
                            }
                        }
                        // Element 8 chooses P_MarkRetaSaleRetaDay for "1" and
                        // P_MarkRetaSaleProdDay otherwise.
                        if (tFilterArray[8].Trim() == "1")
                        {
                            if (!dtWork.GetDataSet("exec P_MarkRetaSaleRetaDay '" + tSql + "'", tFrmName, ref ds))
                            {
                                SetUserSession("ServerUp", "False");
                                throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                            }
                        }
                        else
                        {
                            if (!dtWork.GetDataSet("exec P_MarkRetaSaleProdDay '" + tSql + "'", tFrmName, ref ds))
                            {
                                SetUserSession("ServerUp", "False");
                                throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                            }
                        }
                        break;
                    // Rebate sums from tagrecover over whole days from element 0 through element
                    // 1. A company filter comes from element 2 and product attribute filters from
                    // elements 3 to 7.
                    case "FRMTAGAGEREBATESUM"://042
                        tSql = "tagrecover.recoverdate>=''" + tFilterArray[0].Trim() + " 00:00:00 '' and tagrecover.recoverdate<=''" + tFilterArray[1].Trim() + " 23:59:59 ''"; //0开始日期1截止日期
                        if (tFilterArray[2].Trim() != "全部")
                        {
                            tSql = tSql + " and tagrecover.onecompany_id=''" + SqlText(SqlText(tFilterArray[2].Trim())) + "''";
                        }
                        if (tFilterArray[3].Trim() != "全部")
                        {
                            tSql = tSql + " and product.productyear=''" + SqlText(SqlText(tFilterArray[3].Trim())) + "''";
                        }
                        if (tFilterArray[4].Trim() != "全部")
                        {
                            tSql = tSql + " and product.product_name=''" + SqlText(SqlText(tFilterArray[4].Trim())) + "'' ";
                        }
                        if (tFilterArray[5].Trim() != "全部")
                        {
                            tSql = tSql + " and product.prodkind_name=''" + SqlText(SqlText(tFilterArray[5].Trim())) + "'' ";
                        }
                        if (tFilterArray[6].Trim() != "全部")
                        {
                            tSql = tSql + " and product.modelm=''" + SqlText(SqlText(tFilterArray[6].Trim())) + "'' ";
                        }
                        if (tFilterArray[7].Trim() != "全部")
                        {
                            tSql = tSql + " and product.colors=''" + SqlText(SqlText(tFilterArray[7].Trim())) + "'' ";
                        }
                        if (!dtWork.GetDataSet("exec P_MarkTagAgeReBateSum '" + tSql + "'", tFrmName, ref ds))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        break;
                    // Rebate sums from tagrecover_d. Element 3 is the second company, and the 10/9
                    // hierarchy fallback is used only when it is "全部".
                    case "FRMTAGRETAREBATESUM"://043
                        tSql = "tagrecover_d.recoverdate>=''" + tFilterArray[0].Trim() + " 00:00:00 '' and tagrecover_d.recoverdate<=''" + tFilterArray[1].Trim() + " 23:59:59 ''"; //0开始日期1截止日期
                        if (tFilterArray[2].Trim() != "全部")
                        {
                            tSql = tSql + " and tagrecover_d.onecompany_id=''" + SqlText(SqlText(tFilterArray[2].Trim())) + "''";
                        }
                        if (tFilterArray[3].Trim() != "全部")
                        {
                            tSql = tSql + " and tagrecover_d.twocompany_id=''" + SqlText(SqlText(tFilterArray[3].Trim())) + "''";
                        }
                        if (tFilterArray[4].Trim() != "全部")
                        {
                            tSql = tSql + " and product.productyear=''" + SqlText(SqlText(tFilterArray[4].Trim())) + "''";
                        }
                        if (tFilterArray[5].Trim() != "全部")
                        {
                            tSql = tSql + " and product.product_name=''" + SqlText(SqlText(tFilterArray[5].Trim())) + "'' ";
                        }
                        if (tFilterArray[6].Trim() != "全部")
                        {
                            tSql = tSql + " and product.prodkind_name=''" + SqlText(SqlText(tFilterArray[6].Trim())) + "'' ";
                        }
                        if (tFilterArray[7].Trim() != "全部")
                        {
                            tSql = tSql + " and product.modelm=''" + SqlText(SqlText(tFilterArray[7].Trim())) + "'' ";
                        }
                        if (tFilterArray[8].Trim() != "全部")
                        {
                            tSql = tSql + " and product.colors=''" + SqlText(SqlText(tFilterArray[8].Trim())) + "'' ";
                        }
                        if (tFilterArray[3].Trim() == "全部")
                        {
                            if (tFilterArray[10].Trim() != "全部")
                            {
                                tSql = tSql + " and tagrecover_d.twocompany_id in (select company_id from company where compkind=''零售商'' and " +
                                         " company_h=" + int.Parse(tFilterArray[10].Trim()) + ")";
                            }
                            else if (tFilterArray[9].Trim() != "全部")
                            {
                                tSql = tSql + " and tagrecover_d.twocompany_id in (select company_id from company where compkind=''零售商'' and " +
                                         " company_h in (select company_no from company where compkind=''区域'' and company_h=" + int.Parse(tFilterArray[9].Trim()) + "))";
                            }
                        }
                        if (!dtWork.GetDataSet("exec P_MarkTagRetaReBateSum '" + tSql + "'", tFrmName, ref ds))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        break;
                    case "LSET"://044
                        // Returns the whole lset table; no filter element is read.
                        if (!dtWork.GetDataSet("Select * from lset", tFrmName, ref ds))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        break;
                    // Looks up one price in PriceConfig. The company's compkind is mapped first:
                    // '零售商' to '零售', '代理商' to '批发', anything else to empty text. PriceConfig.KA
                    // must equal 'KA' when the company's beat_name is 'KA', and empty text
                    // otherwise.
                    case "FRMSALETARGETDETAIL":
                        //customer，brand, glasspflood, Year
                        if (!dtWork.GetDataSet("select price from  PriceConfig  where " +
                            " compkind=(select top 1 compkind=(case compkind when '零售商' then '零售' when '代理商' then '批发' else '' end) from company where  company_id ='"
                            + tFilterArray[0].Trim() + "') and brand_id =(select brand_name from brand where brand_id= '" + SqlText(tFilterArray[1].Trim()) + "') and " +
                            " glasspflood = '" + SqlText(tFilterArray[2].Trim()) + "' and year = '" + SqlText(tFilterArray[3].Trim()) + "' and " +
                            " (select (case when beat_name='KA'then 'KA' else '' end) from company where company_id='" + SqlText(tFilterArray[0].Trim()) + "')=PriceConfig.KA",
                                                                              tFrmName, ref ds))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        break;

                    case "FRMSALETARGETDETAIL_ROLE":

                        // Role rows for the user id in element 0.
                        if (!dtWork.GetDataSet("select suser_role from  suser_role  where suser_id= '" + SqlText(tFilterArray[0].Trim()) + "'",
                                                                              tFrmName, ref ds))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        break;

                    // Opening storage per brand for the company in element 2. Element 0 is parsed
                    // as a date, and its year decides which query is used.
                    case "FRMCHECKACCOUNT":
                        DateTime ttt;
                        ttt = DateTime.Parse(tFilterArray[0].Trim());
                        // Up to 2015, only the opening storage counts. Each line's quantity is
                        // Jqty plus JqtyPD, priced at Pprice, taken from rows completed in 2014 or
                        // earlier, skipping product ids that start with 'case'. The totals are
                        // grouped per brand and kept only where the quantity is not zero.
                        if ((ttt.Year <= 2015))
                        {
                            if (!dtWork.GetDataSet("select * from (select brand_id,sum(Jqty) as sqty,SUM(Pprice) as sprice from  " +
                             " (select Jqty+JqtyPD as Jqty ,(Jqty+JqtyPD) *Pprice as Pprice,brand_id from AccountOpenStorage_detail where company_id ='" + SqlText(tFilterArray[2].Trim()) + "' and " +
                             " datepart(year,completedate)<='2014' and product_id  not like 'case%') as aa group by brand_id) as kk " +
                             " where sqty<>0",
                                                                              tFrmName, ref ds))
                            {
                                SetUserSession("ServerUp", "False");
                                throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                            }
                        }
                        else
                        {
                            // Later years add consignment movement from 2015-01-01 to the end of
                            // the previous year onto that opening storage: shipments positive,
                            // return receipts negative. Each line's value is peimoney when it is
                            // above 0, otherwise oksendqty × discprice. Example: element 0 of
                            // 2024-06-30 gives completedate < dateadd(day,1,'2023/12/31'), which
                            // covers all of 2023.
                            if (!dtWork.GetDataSet("select brand_id,sum(sqty) as sqty,sum(sprice) as sprice from (select brand_id=(select brand_id from brand where brand_name=peigdno.brand_name),sum(oksendqty) as sqty,sum(convert(decimal(18,2),(case when peimoney>0 then peimoney else oksendqty*discprice end))) as sprice from peigdno,peigddetail  where peigdno.peigoodlno=peigddetail.peigoodlno and  lnokind='发货配货' and opstatus='已完成' and accountkind ='寄卖'  and company_id ='" + SqlText(tFilterArray[2].Trim()) + "' and completedate>='2015/01/01' and completedate<dateadd(day,1,'"
                                 + (Convert.ToDateTime(tFilterArray[0].Trim()).AddYears(-1)).Year.ToString() + "/12/31') group by company_id,DATEPART(month,completedate),brand_name union all select brand_id=(select brand_id from brand where brand_name=peigdno.brand_name),-sum(oksendqty) as sqty,-sum(convert(decimal(18,2),(case when peimoney>0 then peimoney else oksendqty*discprice end))) as sprice from peigdno,peigddetail  where peigdno.peigoodlno=peigddetail.peigoodlno and   lnokind='退货验收' and opstatus='已完成' and accountkind ='寄卖' and company_id ='" + SqlText(tFilterArray[2].Trim()) + "' and completedate>='2015/01/01' and completedate<dateadd(day,1,'" +
                                   (Convert.ToDateTime(tFilterArray[0].Trim()).AddYears(-1)).Year.ToString() + "/12/31') group by company_id,DATEPART(month,completedate),brand_name union all select * from (select brand_id,sum(Jqty) as sqty,SUM(Pprice) as sprice from  " +
                                   " (select Jqty+JqtyPD as Jqty ,(Jqty+JqtyPD) *Pprice as Pprice,brand_id from AccountOpenStorage_detail where company_id ='" + SqlText(tFilterArray[2].Trim()) + "' and " +
                                   " datepart(year,completedate)<='2014' and product_id  not like 'case%') as aa group by brand_id) as kk " +
                                   " where sqty<>0 ) as aa group by brand_id",
                                                                             tFrmName, ref ds))
                            {
                                SetUserSession("ServerUp", "False");
                                throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                            }
                        }
                        break;
                    // Consignment shipments minus return receipts per brand, for the company in
                    // element 2, between elements 0 and 1 inclusive. The '镜盒' price kind is left
                    // out.
                    case "FRMCHECKACCOUNTJMSEND":
                        if (!dtWork.GetDataSet("select brand_id,brand_name,sum(oksendqty) as oksendqty,sum(discprice) as discprice from " +
                            " (SELECT brand_id=(select brand_id from brand where brand_name =peigdno.brand_name),brand_name,sum(oksendqty) as oksendqty" +
                            ",sum(convert(decimal(18,2),(case when peimoney>0 then peimoney else oksendqty*discprice end))) as discprice from peigddetail,peigdno " +
                            " where peigddetail.peigoodlno=peigdno.peigoodlno and  accountkind ='寄卖'AND lnokind='发货配货' and opstatus ='已完成' " +
                            " and disckind<>'镜盒' and  company_id='" + SqlText(tFilterArray[2].Trim()) + "' and completedate >=  '" + tFilterArray[0].Trim()
                            + "' and completedate <= '" + SqlText(tFilterArray[1].Trim()) + "'" +
                            "  group by brand_name union all " +
                            "SELECT brand_id=(select brand_id from brand where brand_name =peigdno.brand_name),brand_name,-sum(oksendqty) as oksendqty" +
                            ",-sum(convert(decimal(18,2),(case when peimoney>0 then peimoney else oksendqty*discprice end))) as discprice from peigddetail,peigdno " +
                            " where peigddetail.peigoodlno=peigdno.peigoodlno and  accountkind ='寄卖'AND lnokind='退货验收' and opstatus ='已完成' " +
                            " and disckind<>'镜盒' and  company_id='" + SqlText(tFilterArray[2].Trim()) + "' and completedate >=  '" + tFilterArray[0].Trim()
                            + "' and completedate <=  '" + SqlText(tFilterArray[1].Trim()) + "'" +
                             "  group by brand_name)" +
                             " as aa group by brand_id,brand_name order by brand_id",
                                                                             tFrmName, ref ds))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        break;
                    // Same shape as the consignment-shipment case, but for '寄卖销售' documents, with
                    // the outer amount converted to decimal(18,2).
                    case "FRMCHECKACCOUNTJMSELL":
                        if (!dtWork.GetDataSet("select brand_id,brand_name,sum(oksendqty) as oksendqty" +
                            ",convert(decimal(18,2), sum(discprice)) as discprice from " +
                            " (SELECT brand_id=(select brand_id from brand where brand_name =peigdno.brand_name),brand_name,sum(oksendqty) as oksendqty" +
                            ",sum(convert(decimal(18,2),(case when peimoney>0 then peimoney else oksendqty*discprice end))) as discprice from peigddetail,peigdno " +
                            " where peigddetail.peigoodlno=peigdno.peigoodlno and  accountkind ='寄卖销售'AND lnokind='发货配货' and opstatus ='已完成' " +
                            " and disckind<>'镜盒' and  company_id='" + SqlText(tFilterArray[2].Trim()) + "' and completedate >=   '" + tFilterArray[0].Trim()
                            + "' and completedate <= '" + SqlText(tFilterArray[1].Trim()) + "'" +
                            "  group by brand_name union all " +
                            " SELECT brand_id=(select brand_id from brand where brand_name =peigdno.brand_name),brand_name,-sum(oksendqty) as oksendqty" +
                            ",-sum(convert(decimal(18,2),(case when peimoney>0 then peimoney else oksendqty*discprice end))) as discprice from peigddetail,peigdno " +
                            " where peigddetail.peigoodlno=peigdno.peigoodlno and  accountkind ='寄卖销售'AND lnokind='退货验收' and opstatus ='已完成' " +
                            " and disckind<>'镜盒' and  company_id='" + SqlText(tFilterArray[2].Trim()) + "' and completedate >=   '" + tFilterArray[0].Trim()
                            + "' and completedate <=  '" + SqlText(tFilterArray[1].Trim()) + "'" +
                             "  group by brand_name) as aa group by brand_id,brand_name order by brand_id",
                                                                             tFrmName, ref ds))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        break;
                    // Passes start, end and company to p_CustomerJMS as three quoted arguments.
                    // The next two cases send the same arguments to p_CustomerJMS_detail and
                    // p_CustomerJMS_detail2.
                    case "FRMCHECKACCOUNTJMSTORAGESUM":
                        if (!dtWork.GetDataSet("exec p_CustomerJMS '" + tFilterArray[0].Trim()
                            + "','" + tFilterArray[1].Trim()
                            + "','" + SqlText(tFilterArray[2].Trim()) + "'",
                                                                             tFrmName, ref ds))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        break;
                    case "FRMCHECKACCOUNTJMSTORAGESUMDETAIL":
                        if (!dtWork.GetDataSet("exec p_CustomerJMS_detail '" + tFilterArray[0].Trim()
                            + "','" + tFilterArray[1].Trim()
                            + "','" + SqlText(tFilterArray[2].Trim()) + "'",
                                                                             tFrmName, ref ds))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        break;
                    case "FRMCHECKACCOUNTJMSTORAGESUMDETAIL2":
                        if (!dtWork.GetDataSet("exec p_CustomerJMS_detail2 '" + tFilterArray[0].Trim()
                            + "','" + tFilterArray[1].Trim()
                            + "','" + SqlText(tFilterArray[2].Trim()) + "'",
                                                                             tFrmName, ref ds))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        break;
                    case "FRMCHECKACCOUNTSUM":
                        // Start balance (startprice, returned as sprice) for the company in
                        // element 2.
                        if (!dtWork.GetDataSet("select startprice as sprice  from recvbStartprice where company_id='" + SqlText(tFilterArray[2].Trim()) + "'",
                                                                             tFrmName, ref ds))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        break;
                    // Same shape as the consignment-shipment case, for credit-term or cash
                    // documents ('账期' or '现金').
                    case "FRMCHECKACCOUNTJMCASH":
                        if (!dtWork.GetDataSet("select brand_id,brand_name,sum(oksendqty) as oksendqty" +
                            ",sum(discprice) as discprice from " +
                            " (SELECT brand_id=(select brand_id from brand where brand_name =peigdno.brand_name),brand_name,sum(oksendqty) as oksendqty" +
                            ",sum(convert(decimal(18,2),(case when peimoney>0 then peimoney else oksendqty*discprice end))) as discprice from peigddetail,peigdno " +
                            " where peigddetail.peigoodlno=peigdno.peigoodlno and  (accountkind ='账期' or accountkind ='现金') AND lnokind='发货配货' and opstatus ='已完成' " +
                            " and disckind<>'镜盒' and  company_id='" + SqlText(tFilterArray[2].Trim()) + "' and completedate >=  '" + tFilterArray[0].Trim()
                            + "' and completedate <=  '" + SqlText(tFilterArray[1].Trim()) + "'" +
                            " group by brand_name " +
                            " union all SELECT brand_id=(select brand_id from brand where brand_name =peigdno.brand_name),brand_name,-sum(oksendqty) as oksendqty" +
                            ",-sum(convert(decimal(18,2),(case when peimoney>0 then peimoney else oksendqty*discprice end))) as discprice from peigddetail,peigdno " +
                            " where peigddetail.peigoodlno=peigdno.peigoodlno and  (accountkind ='账期' or accountkind ='现金') AND lnokind='退货验收' and opstatus ='已完成' " +
                            " and disckind<>'镜盒' and company_id='" + SqlText(tFilterArray[2].Trim()) + "' and completedate >=   '" + tFilterArray[0].Trim()
                            + "' and completedate <=  '" + SqlText(tFilterArray[1].Trim()) + "'" +
                             "  group by brand_name) as aa" +
                             " group by brand_id,brand_name",
                                                                             tFrmName, ref ds))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        break;
                    case "FRMCHECKACCOUNTGATHER":
                        // Collections total: the negated sum of price for the listed pk codes.
                        // ctfNo values starting with 160 or 0160 are skipped, and paydate must
                        // fall between elements 0 and 1 inclusive.
                        if (!dtWork.GetDataSet("select -sum(price) as gprice from recvbBasicData where  pk in ('4','5','6','7','8','9','14','15','16','17','19') and company_id ='" + tFilterArray[2].Trim()
                                                                   + "' and  ctfNo not like '160%'  and  ctfNo not like '0160%' and convert(smalldatetime,paydate) between '" + tFilterArray[0].Trim()
                                                                   + "' and '" + SqlText(tFilterArray[1].Trim()) + "'",
                                                                             tFrmName, ref ds))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        break;
                    case "FRMCHECKACCOUNTANALYSIS":




                        // Ages each open item by the DATEDIFF in days from paydate to the cutoff
                        // date in element 1. Items 0-30 days old go into overdue0, 31-60 into
                        // overdue1, 61-90 into overdue2 and 91-90000 into overdue3. Example:
                        // paydate 2024-01-15 and cutoff 2024-03-31 give 76 days, so the item lands
                        // in overdue2.
                        tSql = "select * from ( select company_id,SUM(price0) as overdue0,SUM(price1) as overdue1,SUM(price2) as overdue2,SUM(price3) as overdue3 from " +
                            " (select company_id,YEAR,month,price0=(case when DATEDIFF(DAY,paydate,'" +
                            DateTime.Parse(tFilterArray[1]).ToString("yyyy-MM-dd") + "')between 0 and 30 then price else 0 end)," +
                            "price1=(case when DATEDIFF(DAY,paydate,'" + DateTime.Parse(tFilterArray[1]).ToString("yyyy-MM-dd") +
                            "') between 31 and 60 then price else 0 end)," +
                            "price2=(case when DATEDIFF(DAY,paydate,'" + DateTime.Parse(tFilterArray[1]).ToString("yyyy-MM-dd") +
                            "') between 61 and 90 then price else 0 end)," +
                            "price3=(case when DATEDIFF(DAY,paydate,'" + DateTime.Parse(tFilterArray[1]).ToString("yyyy-MM-dd") +
                            "') between 91 and 90000 then price else 0 end) " +
                            " from recvbBasicData where paydate  is not null and paydate<>'' and  (sqDate is null or sqDate='' or convert(smalldatetime,sqDate)>'" +
                            DateTime.Parse(tFilterArray[1]).ToString("yyyy-MM-dd") + "') and company_id ='" + SqlText(tFilterArray[2].Trim()) + "' and convert(smalldatetime,accDate) <='" +
                            DateTime.Parse(tFilterArray[1]).ToString("yyyy-MM-dd") + "') as aa group by company_id ) as kk " +
                            " where overdue0+overdue1+overdue2+overdue3>=0 ";


                        // Items count only with a non-empty paydate, an accDate on or before the
                        // cutoff, and either no sqDate or one after it. The outer filter keeps the
                        // company when its four buckets add up to zero or more.
                        if (!dtWork.GetDataSet(tSql,
                                                                             tFrmName, ref ds))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        break;
                    case "FRMCHECKACCOUNTPEID":
                        // Consignment lines per brand, completion date and document. Return
                        // receipts are negated in both quantity and amount. Lines whose oksendqty
                        // and discprice are both zero are left out.
                        if (!dtWork.GetDataSet("select brand_id,brand_name,completedate,peigoodlno,sum(oksendqty) as oksendqty" +
                            ",sum(discprice) as discprice from " +
                            " ( SELECT brand_id=(select brand_id from brand where brand_name =peigdno.brand_name),brand_name,completedate,peigdno.peigoodlno " +
                            " ,(case when lnokind='退货验收' then -oksendqty else oksendqty end) as oksendqty " +
                            " ,(case when lnokind='退货验收' then   convert(decimal(18,2),-(case when peimoney>0 then peimoney else oksendqty*discprice end))" +
                            " else convert(decimal(18,2),(case when peimoney>0 then peimoney else oksendqty*discprice end)) end)  as discprice" +
                            " from peigddetail,peigdno " +
                            " where peigddetail.peigoodlno=peigdno.peigoodlno and  accountkind ='寄卖' and " +
                            " opstatus ='已完成' and  company_id='" + SqlText(tFilterArray[2].Trim()) + "'" +
                            " and disckind<>'镜盒' and (oksendqty<>0 or discprice<>0) and completedate >=  '" + tFilterArray[0].Trim()
                            + "' and completedate <= '" + SqlText(tFilterArray[1].Trim()) + "') as aa" +
                             " group by brand_id,brand_name,completedate,peigoodlno" +
                             " order by  brand_name,completedate ",
                                                                             tFrmName, ref ds))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        break;
                    case "FRMCHECKACCOUNTPEID2":
                        // Covers consignment-sale, credit-term and cash documents. rebprice is the
                        // actual amount (peimoney, or quantity × discprice). For shipments,
                        // discprice is price × oridisc × quantity; for return receipts it is the
                        // negated actual amount. glasspflood comes from each line's product.
                        if (!dtWork.GetDataSet(" SELECT accountkind,solno,brand_id,brand_name,glasspflood,completedate,peigoodlno" +
                            " ,sum(oksendqty) as oksendqty,sum(discprice) as discprice,sum(rebprice) as rebprice " +
                            " FROM " +
                            " ( SELECT accountkind,solno,brand_id=(select brand_id from brand where brand_name =peigdno.brand_name),brand_name,glasspflood=(select glasspflood " +
                            " from product where product_id=peigddetail.product_id),completedate,peigdno.peigoodlno " +
                            " ,(case when lnokind='退货验收' then   -oksendqty else oksendqty end) as oksendqty " +
                            " ,(case when lnokind='退货验收' then   convert(decimal(18,2),-(case when peimoney>0 then peimoney else oksendqty*discprice end)) else convert(decimal(18,2),(case when peimoney>0 then peimoney else oksendqty*discprice end)) end) as rebprice " +
                            " ,discprice=(case when lnokind='退货验收' then   -convert(decimal(18,2),(case when peimoney>0 then peimoney else oksendqty*discprice end)) else convert(decimal(18,2),price*oridisc*oksendqty) end) " +
                            " from peigddetail,peigdno " +
                            " where peigddetail.peigoodlno=peigdno.peigoodlno and  accountkind in ('寄卖销售','账期','现金') and opstatus ='已完成' " +
                            " and  company_id='" + SqlText(tFilterArray[2].Trim()) + "'" +
                            "and disckind<>'镜盒' and (oksendqty<>0 or discprice<>0) and completedate >=  '" +
                                   tFilterArray[0].Trim() + "' and completedate <= '" + SqlText(tFilterArray[1].Trim()) + "' " +
                             " ) as aa " +
                             " group by accountkind,solno,brand_id,brand_name,completedate,peigoodlno,glasspflood" +
                             " order by accountkind,brand_name,glasspflood,completedate",
                                                                             tFrmName, ref ds))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        break;

                    case "FRMCHECKACCOUNTGETHERDETAIL":
                        // Lists every collection for the company in element 2 with paydate up to
                        // element 1, ordered by date, with the amount negated.
                        if (!dtWork.GetDataSet("select company_id,paydate as getherdate,-Price as getherprice from recvbBasicData where pk in " +
                                    " ('4','5','6','7','8','9','14','15','16','17','19') and company_id='" + SqlText(tFilterArray[2].Trim()) + "'  and  ctfNo not like '160%'  and " +
                                    " ctfNo not like '0160%' and convert(smalldatetime,paydate) <= '" + SqlText(tFilterArray[1].Trim()) + "' order by paydate",
                                                                             tFrmName, ref ds))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        break;
                    case "FRMCHECKACCOUNTDOWNPDF":
                        // Returns the AccountFile rows whose filename equals element 0.
                        if (!dtWork.GetDataSet("SELECT * FROM AccountFile where filename = '" + SqlText(tFilterArray[0].Trim()) + "'",
                                                                             tFrmName, ref ds))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        break;
                    // Statement file listing. Elements 0 and 1 are a date range, element 2 a
                    // company, element 3 a status text and element 4 a login id. Each element
                    // counts as unset when it is "全部" or empty.
                    case "FRMCHECKACCOUNTDOWN":
                        tSql = "";
                        //0startdate1 enddate2 company_id3status4登陆id

                        tSql7 = "select recid,company_id,company_name,convert(nvarchar(10),datepart(year,AccountDate))+' 年 '+convert(nvarchar(10),datepart(MONTH,AccountDate))+ ' 月' " +
                                            " as AccountDate,filename,objFile,opdatetime,[status] " +
                                            " from (select recid,company_id,company_name=(select company_na from company where company.company_id=AccountFile.company_id), " +
                                            " AccountDate,filename,objFile,opdatetime,[status]=(case when otype='5' then 'PDF已处理' when otype='4' then '财务已审核' when otype='3' then '邮件已发送' " +
                                            " when otype= '2'  then '邮件待发送' when otype='1' then '档案已处理' else '' end)  from AccountFile ) as aa " +
                                            " where (right(filename,3)='xls' or right(filename,4)='xlsx') ";

                        // tSql collects filters for the spreadsheet listing and tSql2 for the PDF
                        // listing. Both pieces start with " and" because each base query already
                        // ends in a WHERE clause. The base spreadsheet query keeps filenames
                        // ending in xls or xlsx and turns otype codes 1 to 5 into status texts.
                        if ((tFilterArray[0].Trim() != "全部") && (tFilterArray[0].Trim() != ""))
                        {
                            // The AccountDate range uses BETWEEN, so both ends are inclusive. It
                            // is added to both listings.
                            tSql = tSql + " and AccountDate between '" + SqlText(tFilterArray[0].Trim()) + "' and '" + SqlText(tFilterArray[1].Trim()) + "'";
                            tSql2 = tSql2 + " and AccountDate between '" + SqlText(tFilterArray[0].Trim()) + "' and '" + SqlText(tFilterArray[1].Trim()) + "'";
                        }
                        // The company filter is added to both listings as well.
                        if ((tFilterArray[2].Trim() != "全部") && (tFilterArray[2].Trim() != ""))
                        {
                            tSql = tSql + " and company_id = '" + SqlText(tFilterArray[2].Trim()) + "'"; tSql2 = tSql2 + " and company_id = '" + SqlText(tFilterArray[2].Trim()) + "'";
                        }
                        // The status filter goes only into tSql, so it applies to the spreadsheet
                        // listing alone.
                        if ((tFilterArray[3].Trim() != "全部") && (tFilterArray[3].Trim() != ""))
                        {
                            tSql = tSql + " and [status] = '" + SqlText(tFilterArray[3].Trim()) + "'";
                        }

                        // With a login id, the PDF listing is used. It keeps PDF files only,
                        // applies the usual company restriction for that user, and takes
                        // opdatetime from the first spreadsheet row with the same company and
                        // AccountDate. Without a login id, the spreadsheet listing gets the tSql
                        // filters.
                        if ((tFilterArray[4].Trim() != "全部") && (tFilterArray[4].Trim() != ""))
                        {
                            tSql2 = tSql2 + " and (company_id in (select a.company_id from(select company_id from company where compkind='零售商'  and company_h in(select company_no from compright where suser_id='" + SqlText(tFilterArray[4].Trim()) + "' and ifshop=0) " +
                                       " union all select  company_id from company where compkind='零售商' and company_id in (select company_id from compright where  suser_id='" + SqlText(tFilterArray[4].Trim()) + "' and ifshop=1)) " +
                                       " as a group by a.company_id) or company_id in (select a.suser_id from(select suser_id  from company where compkind='零售商' and company_h in(select company_no from compright where suser_id='" + SqlText(tFilterArray[4].Trim()) + "' and ifshop=0)  " +
                                       " union all select suser_id from company where compkind='零售商' and company_id in (select company_id from compright where  suser_id='" + SqlText(tFilterArray[4].Trim()) + "' and ifshop=1)) " +
                                       " as a group by a.suser_id ))";

                            tSql7 = "select recid,company_id,company_name=(select company_na from company where company.company_id=AccountFile.company_id),convert(nvarchar(10),datepart(year,AccountDate))+' 年 '+convert(nvarchar(10),datepart(MONTH,AccountDate))+ ' 月' as AccountDate,filename,objFile," +
                                    "opdatetime=(select top 1 opdatetime from AccountFile as a where a.company_id=AccountFile.company_id and a.AccountDate=AccountFile.AccountDate and a.filename like '%xls%'), " +
                                    "[status]=(case when otype='5' then 'PDF已处理' when otype='4' then '财务已审核' when otype='3' then '邮件已发送' when otype= '2'  then '邮件待发送' when otype='1' then '档案已处理' else '' end) " +
                                    "from AccountFile where 1=1  and  right(filename,3)='pdf'";
                            // The PDF query ends with WHERE 1=1 and the pdf suffix test, so the
                            // tSql2 pieces can be appended exactly as built.
                            tSql7 = tSql7 + tSql2;
                        }
                        else
                        {
                            tSql7 = tSql7 + tSql;
                        }


                        // Both listings are sorted by company, then AccountDate.
                        tSql7 = tSql7 + " order by company_id,AccountDate";

                        if (!dtWork.GetDataSet(tSql7, tFrmName, ref ds))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        break;
                    case "FRMCHECKACCOUNTLOGS":
                        // Returns log lines of type CheckAccount whose ConnectionNo contains
                        // element 0 with any .pdf removed, and whose recordname ends with element
                        // 1. Example: A01.pdf searches ConnectionNo LIKE '%A01%'. A content3 value
                        // of mail is shown as '邮件'.
                        if (!dtWork.GetDataSet("select RecordName,RecordDateTime,content3=(case when content3='mail' then '邮件' else content3 end),ConnectionNo," +
                            " [State] from logs where TypeNo ='CheckAccount' and ConnectionNo like '%" + tFilterArray[0].Trim().Replace(".pdf", "") + "%' and " +
                 "recordname like '%" + SqlText(tFilterArray[1].Trim()) + "' order by RecordDateTime desc ",
                                                                             tFrmName, ref ds))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        break;
                    case "FRMCHECKACCOUNTALLOWMAIL":
                        // Returns all rows of AccountAllowbatch, with no filter element read.
                        if (!dtWork.GetDataSet("select * from AccountAllowbatch",
                                                                             tFrmName, ref ds))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        break;
                    case "FRMCHECKACCOUNTPDF":
                        // Returns the AccountFile row for element 0, but only when its filename
                        // ends in .pdf.
                        if (!dtWork.GetDataSet("select * from AccountFile where filename='" + SqlText(tFilterArray[0].Trim()) + "' and filename like '%.pdf' ",
                                                                             tFrmName, ref ds))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        break;
                    case "FRMRECEIVABLESREPTFILTER":
                        // Returns the userdefine rows for FrmReceivablesRept whose FieldType
                        // matches element 0.
                        if (!dtWork.GetDataSet("select * from userdefine where tabName='FrmReceivablesRept' and FieldType='" + SqlText(tFilterArray[0].Trim()) + "'",
                                                                             tFrmName, ref ds))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        break;
                    case "AREASELECT":
                        // Directly operated agent companies for a pick list. On success, a row
                        // with an empty id and the name "全部" is inserted at index 0 of the first
                        // table, so the list opens with an all entry.
                        if (!dtWork.GetDataSet("select company_id,company_na from company where compkind='代理商' and busikind='直营'", tFrmName, ref ds))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        else
                        {
                            // NewRow takes the columns of the table the query filled. Only the two
                            // listed fields are set, and InsertAt 0 puts the row ahead of all
                            // query rows.
                            DataRow dr2 = ds.Tables[0].NewRow();
                            dr2["company_id"] = "";
                            dr2["company_na"] = "全部";
                            ds.Tables[0].Rows.InsertAt(dr2, 0);
                        }

                        break;
                    case "SALESSELECT":
                        // Head-office sales users, with trailing spaces trimmed from the ids,
                        // followed by the same leading "全部" row.
                        if (!dtWork.GetDataSet("select rtrim(suser.suser_id) as suser_id,suser.suser_name from suser where (parentna='业务' and remark='总公司') ", tFrmName, ref ds))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        else
                        {
                            DataRow dr2 = ds.Tables[0].NewRow();
                            dr2["suser_id"] = "";
                            dr2["suser_name"] = "全部";
                            ds.Tables[0].Rows.InsertAt(dr2, 0);
                        }
                        break;
                    case "AREAMANAGER":
                        // Users holding the role '大区经理'. Here the leading row has both id and name
                        // empty instead of "全部".
                        if (!dtWork.GetDataSet("select rtrim(suser_role.suser_id) as suser_id,rtrim(suser.suser_name) as suser_name from suser_role,suser  where suser_role.suser_id=suser.suser_id and  suser_role='大区经理' ", tFrmName, ref ds))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        else
                        {
                            DataRow dr2 = ds.Tables[0].NewRow();
                            dr2["suser_id"] = "";
                            dr2["suser_name"] = "";
                            ds.Tables[0].Rows.InsertAt(dr2, 0);
                        }
                        break;
                    case "EMPLAST":
                        // Distinct non-null empLast values from company and receivalbes combined.
                        // The GROUP BY removes duplicates across the two sources before "全部" is
                        // inserted first.
                        if (!dtWork.GetDataSet("select empLast from (select empLast from company where empLast is not null union all select empLast from receivalbes where empLast is not null) as aa group by empLast", tFrmName, ref ds))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        else
                        {
                            DataRow dr2 = ds.Tables[0].NewRow();
                            dr2["empLast"] = "全部";
                            ds.Tables[0].Rows.InsertAt(dr2, 0);
                        }
                        break;
                    case "COMPANYTYPE":
                        // Distinct non-null CompanyType values from the same two tables, with "全部"
                        // inserted first.
                        if (!dtWork.GetDataSet("select CompanyType from (select  CompanyType from company where CompanyType  is not null union all select CompanyType  from receivalbes where CompanyType is not null) as a group by CompanyType ", tFrmName, ref ds))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        else
                        {
                            DataRow dr2 = ds.Tables[0].NewRow();
                            dr2["CompanyType"] = "全部";
                            ds.Tables[0].Rows.InsertAt(dr2, 0);
                        }
                        break;
                    // Elements 1 to 3 are comma lists that become pipe lists, e.g. A,B,C becomes
                    // A|B|C. An empty element stays empty text.
                    case "FRMRECEIVABLESREPT":
                        if ((tFilterArray[1].Trim() != ""))
                        {
                            tSql3 = tFilterArray[1].Trim().Replace(",", "|").Replace("'", "");
                        }
                        if ((tFilterArray[2].Trim() != ""))
                        {
                            tSql4 = tFilterArray[2].Trim().Replace(",", "|").Replace("'", "");
                        }
                        if ((tFilterArray[3].Trim() != ""))
                        {
                            tSql5 = tFilterArray[3].Trim().Replace(",", "|").Replace("'", "");
                        }

                        // The six values go to P_receivalbes in order: element 0, the three pipe
                        // lists, then elements 4 and 5.
                        tSql = "exec P_receivalbes '" + tFilterArray[0].Trim()
                               + "','" + tSql3 + "','" + tSql4 + "','" + tSql5
                               + "','" + SqlText(tFilterArray[4].Trim()) + "','" + SqlText(tFilterArray[5].Trim()) + "'";

                        if (!dtWork.GetDataSet(tSql, tFrmName, ref ds))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        break;
                    case "FRMINDEXDUEDATE":
                        // Returns every role row for the user id in element 0.
                        tSql = "select * from suser_role where suser_id = '"+tFilterArray[0].Trim()+"'";

                        if (!dtWork.GetDataSet(tSql, tFrmName, ref ds))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        break;
                    case "FRMCOMMISSIONLIST": //CommissionLog
                        // Commission log rows for the reference certificate in element 0, newest
                        // first by RecordTime.
                        tSql = "select * from CommissionLog where RefCertificate = '" + SqlText(tFilterArray[0].Trim()) + "' order by RecordTime desc";

                        if (!dtWork.GetDataSet(tSql, tFrmName, ref ds))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        break;
                    // Any other form key fails with the key followed by '，不存在' (does not exist).
                    // The catch below then adds its "E" prefix.
                    default:
                        SetUserSession("ServerUp", "False");
                        throw CapturingError.throwErrMsg(tFrmName + "，不存在");
                }

                // Reached by every case that breaks out of the switch. It marks success before
                // compressing the whole DataSet with _zip, so a case that left no tables still
                // returns bytes.
                SetUserSession("ServerUp", "True");
                bytes = _zip.Compress(ds);
            }
            catch (System.Exception e)
            {
                // Every exception in the try ends here, including the ones the cases throw
                // themselves. ServerUp is set to False again, and a new exception carries "E" plus
                // the trimmed message, so case errors reach the caller with that prefix.
                SetUserSession("ServerUp", "False");
                throw CapturingError.throwErrMsg("E" + e.Message.Trim());
            }

            // Reached only after a successful compression, since every failure path above throws
            // instead.
            return bytes;
        }

        #endregion
    }
}
