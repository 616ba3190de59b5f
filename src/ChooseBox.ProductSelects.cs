/*
 * Builds the option lists for drop-downs of companies, product years, kinds, brands, series and
 * models. Each list method fills a table named by pTempTableName in the caller's DataSet through
 * dtWork.GetDataSet and returns that DataSet. The product methods read filter values from pPara,
 * where what each position filters depends on the array length. Every value other than "全部", "00"
 * or blank becomes an equality test on a product column, quoted through SqlText. All list methods
 * except BrandAddSelect then put a "全部" (all) row first. Each failure sets the session value
 * ServerUp to "False" and leaves as an exception built by CapturingError.throwErrMsg.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Services;
using System.Web.Caching;
using System.Data;
using System.Web.Security;
using AccessDataSource;




namespace priteTor
{
    public partial class ChooseBox : System.Web.Services.WebService
    {

        //转义SQL字符串值中的单引号
        private static string SqlText(string pValue)
        {
            // Trims surrounding spaces, then doubles every single quote so the value can be placed
            // between quotes in the SQL text; for example " ab'c " becomes ab''c. A null pValue
            // throws NullReferenceException at Trim.
            return pValue.Trim().Replace("'", "''");
        }

        /// <summary>
        /// 所有的公司名下拉列表控件(过滤掉即不属于代理商也不属于零售商的公司)
        /// </summary>
        /// <param name="pTempTableName">临时表名</param>
        /// <returns></returns>
        private DataSet AllCorpCompanySelect(DataRow dpNew, string pTempTableName,
                            DataSet pDts, string[] pPara)
        {
            try
            {
                // Keeps agents (代理商) that are not directly operated (直营) and retailers (零售商) that
                // are directly operated; any other compkind is left out. Rows come back ordered by
                // company_id.
                if (!dtWork.GetDataSet(@"select company_id,company_na from company
                                        where (compkind='代理商' and busikind<>'直营')
                                        or (compkind='零售商' and busikind='直营') 
                                        order by company_id ", pTempTableName, ref pDts))
                {
                    // A false return from GetDataSet is taken as a failed query: ServerUp is set
                    // to "False" and dtWork.Errmsg becomes the thrown exception, which the catch
                    // below then also receives.
                    SetUserSession("ServerUp", "False");
                    throw CapturingError.throwErrMsg(dtWork.Errmsg);
                }

                if (pDts.Tables[pTempTableName].Rows.Count != 0)//原来是<>9999,现在换成不等于0：解决假如有个别公司事件没有填登陆时间而被过滤掉时，列表不能显示的问题.
                {
                    // Both branches leave the 全部 row in first place: a filled table gets it
                    // through InsertAt at index 0, and an empty one gets it as its only row
                    // through Add. The row carries an empty company_id next to the 全部 name.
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
            catch (Exception ex)
            {
                // This catch also receives the exceptions thrown inside the try, so a GetDataSet
                // failure passes through throwErrMsg a second time, now with its message trimmed,
                // and ServerUp is set again.
                SetUserSession("ServerUp", "False");
                throw CapturingError.throwErrMsg(ex.Message.Trim());
            }
            // pDts was passed by ref to GetDataSet, so what is returned is whatever that call left
            // in pDts, plus the 全部 row.
            return pDts;
        }

        /// <summary>
        /// 所有的公司名下拉列表控件(过滤掉即不属于代理商也不属于零售商的公司)
        /// </summary>
        /// <param name="pTempTableName">临时表名</param>
        /// <returns></returns>
        private DataSet AllCorpCompanyAndatentSelect(DataRow dpNew, string pTempTableName,
                            DataSet pDts, string[] pPara)
        {
            try
            {
                // Same agent and retailer filter as AllCorpCompanySelect, combined by UNION with
                // every row of latentcompany. UNION drops id and name pairs that occur in both
                // sources. With no ORDER BY, the row order is left to the database; only the 全部
                // row's first place is fixed by the code below.
                if (!dtWork.GetDataSet(@"select company_id,company_na from company
                                        where (compkind='代理商' and busikind<>'直营')
                                        or (compkind='零售商' and busikind='直营') 
                                        union  select company_id,company_na from latentcompany ", pTempTableName, ref pDts))
                {
                    // Same failure path as the other lists: ServerUp is set to "False", and the
                    // message from dtWork ends up rethrown through the catch.
                    SetUserSession("ServerUp", "False");
                    throw CapturingError.throwErrMsg(dtWork.Errmsg);
                }

                if (pDts.Tables[pTempTableName].Rows.Count != 0)//原来是<>9999,现在换成不等于0：解决假如有个别公司事件没有填登陆时间而被过滤掉时，列表不能显示的问题.
                {
                    // The column names set here come from the first select of the union, which
                    // names the result columns company_id and company_na.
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
            catch (Exception ex)
            {
                // ServerUp is set here for any failure, including one already thrown above.
                SetUserSession("ServerUp", "False");
                throw CapturingError.throwErrMsg(ex.Message.Trim());
            }
            return pDts;
        }


        //产品年份下拉列表控件
        private DataSet YearSelect(DataRow dpNew, string pTempTableName,
                            DataSet pDts, string[] pPara)
        {
            try
            {
                // GROUP BY returns each distinct productyear once. There is no ORDER BY, so the
                // year order is left to the database; pPara is not read.
                if (!dtWork.GetDataSet(@"select productyear from product group by productyear ", pTempTableName, ref pDts))
                {
                    SetUserSession("ServerUp", "False");
                    throw CapturingError.throwErrMsg(dtWork.Errmsg);
                }

                if (pDts.Tables[pTempTableName].Rows.Count != 0)
                {
                    // Only productyear is set on the 全部 row, since it is the query's only column.
                    dpNew = pDts.Tables[pTempTableName].NewRow();
                    dpNew["productyear"] = "全部";
                    pDts.Tables[pTempTableName].Rows.InsertAt(dpNew, 0);
                }
                else
                {
                    dpNew = pDts.Tables[pTempTableName].NewRow();
                    dpNew["productyear"] = "全部";
                    pDts.Tables[pTempTableName].Rows.Add(dpNew);
                }

            }
            catch (Exception ex)
            {
                // Errors of any kind, including the one thrown for a failed query, are rethrown
                // here with a trimmed message.
                SetUserSession("ServerUp", "False");
                throw CapturingError.throwErrMsg(ex.Message.Trim());
            }
            return pDts;
        }

        //产品年份下拉列表  基于年份订货记载
        private DataSet YearSelect1(DataRow dpNew, string pTempTableName,
                             DataSet pDts, string[] pPara)
        {
            try
            {
                // Keeps only the first four characters of each productyear and then removes
                // duplicates. For example, values "2015-1" and "2015-2" both give one row "2015".
                // The alias keeps the column name productyear, so callers see the same column as
                // in YearSelect.
                if (!dtWork.GetDataSet(@"select distinct productyear from (select SUBSTRING(productyear,1,4) as productyear from  product
 ) aa order by productyear ", pTempTableName, ref pDts))
                {
                    SetUserSession("ServerUp", "False");
                    throw CapturingError.throwErrMsg(dtWork.Errmsg);
                }

                if (pDts.Tables[pTempTableName].Rows.Count != 0)
                {
                    // The 全部 row goes above the ascending year list produced by the ORDER BY.
                    dpNew = pDts.Tables[pTempTableName].NewRow();
                    dpNew["productyear"] = "全部";
                    pDts.Tables[pTempTableName].Rows.InsertAt(dpNew, 0);
                }
                else
                {
                    dpNew = pDts.Tables[pTempTableName].NewRow();
                    dpNew["productyear"] = "全部";
                    pDts.Tables[pTempTableName].Rows.Add(dpNew);
                }

            }
            catch (Exception ex)
            {
                SetUserSession("ServerUp", "False");
                throw CapturingError.throwErrMsg(ex.Message.Trim());
            }
            return pDts;
        }

        //产品类别
        private DataSet ProdKindSelect(DataRow dpNew, string pTempTableName,
                              DataSet pDts, string[] pPara)
        {
            try
            {

                string sqlwhere = "";
                // A null array, or a first value that is "全部", "00" or blank after trimming, means
                // no year filter. A non-null empty array fails at pPara[0] and leaves through the
                // catch below. Only pPara[0] is read; other elements are ignored.
                if (pPara == null || pPara[0].Trim() == "全部" || pPara[0].Trim() == "00" || string.IsNullOrEmpty(pPara[0].Trim()))
                {
                    sqlwhere = "1=1";
                }
                else
                {
                    // For example pPara {" 2015 "} gives product.productyear='2015', because
                    // SqlText trims the value and doubles any quote in it.
                    sqlwhere = "  product.productyear='" + SqlText(pPara[0]) + "'";
                }
                // The WHERE keyword is always present, so "1=1" is needed when there is no year
                // filter. GROUP BY returns each prodkind_name once.
                if (!dtWork.GetDataSet(@"select prodkind_name from product
                                         where " + sqlwhere + @" group by prodkind_name",
                                         pTempTableName, ref pDts))
                {
                    SetUserSession("ServerUp", "False");
                    throw CapturingError.throwErrMsg(dtWork.Errmsg);
                }

                if (pDts.Tables[pTempTableName].Rows.Count != 0)
                {
                    // prodkind_name is the only column of the result, so it is the only field set
                    // on the 全部 row.
                    dpNew = pDts.Tables[pTempTableName].NewRow();
                    dpNew["prodkind_name"] = "全部";
                    pDts.Tables[pTempTableName].Rows.InsertAt(dpNew, 0);
                }
                else
                {
                    dpNew = pDts.Tables[pTempTableName].NewRow();
                    dpNew["prodkind_name"] = "全部";
                    pDts.Tables[pTempTableName].Rows.Add(dpNew);
                }

            }
            catch (Exception ex)
            {
                SetUserSession("ServerUp", "False");
                throw CapturingError.throwErrMsg(ex.Message.Trim());
            }
            return pDts;
        }

        //产品类别  基于参数表信息
        private DataSet ProdKindSelect1(DataRow dpNew, string pTempTableName,
                              DataSet pDts, string[] pPara)
        {
            try
            {

                // Lists product kinds from the parameter table entries whose paratype is 商品类别
                // (product category) instead of from product rows. The alias prodkind_name gives
                // the same column name as ProdKindSelect. There is no grouping, so repeated
                // entries stay separate rows, and pPara is not read.
                if (!dtWork.GetDataSet(@"select parament as prodkind_name  from SParaDictionary  where paratype ='商品类别'",
                                         pTempTableName, ref pDts))
                {
                    SetUserSession("ServerUp", "False");
                    throw CapturingError.throwErrMsg(dtWork.Errmsg);
                }

                if (pDts.Tables[pTempTableName].Rows.Count != 0)
                {
                    // The 全部 row is placed above the kind names as in ProdKindSelect.
                    dpNew = pDts.Tables[pTempTableName].NewRow();
                    dpNew["prodkind_name"] = "全部";
                    pDts.Tables[pTempTableName].Rows.InsertAt(dpNew, 0);
                }
                else
                {
                    dpNew = pDts.Tables[pTempTableName].NewRow();
                    dpNew["prodkind_name"] = "全部";
                    pDts.Tables[pTempTableName].Rows.Add(dpNew);
                }

            }
            catch (Exception ex)
            {
                SetUserSession("ServerUp", "False");
                throw CapturingError.throwErrMsg(ex.Message.Trim());
            }
            return pDts;
        }

        //品牌系列
        private DataSet BrandSelect(DataRow dpNew, string pTempTableName,
                             DataSet pDts, string[] pPara)
        {
            try
            {

                string sqlwhere = "";
                // With a null pPara the brand table is queried first. Because sqlwhere stays
                // empty, the code then continues to the product query below, which uses the same
                // pTempTableName.
                if (pPara == null)
                {
                    if (!dtWork.GetDataSet(@"select brand_name from brand ",
                                       pTempTableName, ref pDts))
                    {
                        SetUserSession("ServerUp", "False");
                        throw CapturingError.throwErrMsg(dtWork.Errmsg);
                    }
                }
                else
                {
                    // The array length decides what each position filters: length 1 means {year}
                    // and length 2 means {year, kind}. Any other length, including 0, matches no
                    // case and leaves sqlwhere empty.
                    switch (pPara.Length)
                    {
                        case 1:
                            // "全部", "00" and blank each mean no filter on that position; trimming
                            // happens before each comparison.
                            if (pPara[0].Trim() == "全部" || pPara[0].Trim() == "00" || string.IsNullOrEmpty(pPara[0].Trim()))
                            {
                                sqlwhere = "1=1";
                            }
                            else
                            {
                                sqlwhere = " product.productyear='" + SqlText(pPara[0]) + "'";
                            }
                            break;
                        case 2:
                            if (pPara[0].Trim() == "全部" || pPara[0].Trim() == "00" || string.IsNullOrEmpty(pPara[0].Trim()))
                            {
                                sqlwhere = "1=1";
                            }
                            else
                            {
                                sqlwhere = "product.productyear='" + SqlText(pPara[0]) + "'";
                            }

                            // The "and 1=1" keeps the built text valid when only the kind is
                            // skipped. For example {"2015","全部"} gives product.productyear='2015'
                            // and 1=1.
                            if (pPara[1].Trim() == "全部" || pPara[1].Trim() == "00" || string.IsNullOrEmpty(pPara[1].Trim()))
                            {
                                sqlwhere = sqlwhere + " and 1=1";
                            }
                            else
                            {
                                sqlwhere = sqlwhere + " and product.prodkind_name='" + SqlText(pPara[1]) + "'";
                            }
                            break;
                    }
                }

                // Reached with an empty sqlwhere when pPara is null or has a length other than 1
                // or 2, so the product query then runs unfiltered.
                if (string.IsNullOrEmpty(sqlwhere))
                    sqlwhere = "1=1";
                // Brand names come from product rows matching the filter, each once because of
                // GROUP BY, not from the brand table.
                if (!dtWork.GetDataSet(@"select brand_name from product
                                         where " + sqlwhere + @" group by brand_name",
                                         pTempTableName, ref pDts))
                {
                    SetUserSession("ServerUp", "False");
                    throw CapturingError.throwErrMsg(dtWork.Errmsg);
                }

                if (pDts.Tables[pTempTableName].Rows.Count != 0)
                {
                    // The 全部 row leads the list whether or not any brand matched.
                    dpNew = pDts.Tables[pTempTableName].NewRow();
                    dpNew["brand_name"] = "全部";
                    pDts.Tables[pTempTableName].Rows.InsertAt(dpNew, 0);
                }
                else
                {
                    dpNew = pDts.Tables[pTempTableName].NewRow();
                    dpNew["brand_name"] = "全部";
                    pDts.Tables[pTempTableName].Rows.Add(dpNew);
                }

            }
            catch (Exception ex)
            {
                // Any failure above, including the IndexOutOfRange from reading an element that is
                // absent, is rethrown from here after ServerUp is set to "False".
                SetUserSession("ServerUp", "False");
                throw CapturingError.throwErrMsg(ex.Message.Trim());
            }
            return pDts;
        }

        #region 增加品牌Brand_id下拉列表
        /// <summary>
        /// Builds the same year and kind filter as BrandSelect, but returns distinct brand_id
        /// values only and adds no 全部 row. The result holds just the ids from the query.
        /// </summary>
        private DataSet BrandAddSelect(DataRow dpNew, string pTempTableName,
                       DataSet pDts, string[] pPara)
        {
            try
            {

                string sqlwhere = "";
                if (pPara == null)
                {
                    // A null pPara reads ids from the brand table, then the product query below
                    // still runs with "1=1" into the same table name.
                    if (!dtWork.GetDataSet(@"select brand_id from brand ",
                                       pTempTableName, ref pDts))
                    {
                        SetUserSession("ServerUp", "False");
                        throw CapturingError.throwErrMsg(dtWork.Errmsg);
                    }
                }
                else
                {
                    // Length 1 filters on year and length 2 on year and kind. Other lengths leave
                    // sqlwhere empty, so no filter is applied.
                    switch (pPara.Length)
                    {
                        case 1:
                            if (pPara[0].Trim() == "全部" || pPara[0].Trim() == "00" || string.IsNullOrEmpty(pPara[0].Trim()))
                            {
                                sqlwhere = "1=1";
                            }
                            else
                            {
                                sqlwhere = " product.productyear='" + SqlText(pPara[0]) + "'";
                            }
                            break;
                        case 2:
                            if (pPara[0].Trim() == "全部" || pPara[0].Trim() == "00" || string.IsNullOrEmpty(pPara[0].Trim()))
                            {
                                sqlwhere = "1=1";
                            }
                            else
                            {
                                sqlwhere = "product.productyear='" + SqlText(pPara[0]) + "'";
                            }

                            // For example {"全部","K1"} gives 1=1 and product.prodkind_name='K1'.
                            if (pPara[1].Trim() == "全部" || pPara[1].Trim() == "00" || string.IsNullOrEmpty(pPara[1].Trim()))
                            {
                                sqlwhere = sqlwhere + " and 1=1";
                            }
                            else
                            {
                                sqlwhere = sqlwhere + " and product.prodkind_name='" + SqlText(pPara[1]) + "'";
                            }
                            break;
                    }
                }

                if (string.IsNullOrEmpty(sqlwhere))
                    sqlwhere = "1=1";
                // Each brand_id from the matching product rows appears once.
                if (!dtWork.GetDataSet(@"select brand_id from product
                                         where " + sqlwhere + @" group by brand_id",
                                         pTempTableName, ref pDts))
                {
                    SetUserSession("ServerUp", "False");
                    throw CapturingError.throwErrMsg(dtWork.Errmsg);
                }

            }
            catch (Exception ex)
            {
                // Failures from the query and from reading pPara both end here.
                SetUserSession("ServerUp", "False");
                throw CapturingError.throwErrMsg(ex.Message.Trim());
            }
            return pDts;
        }
        #endregion 增加品牌Brand_id下拉列表

        //品牌系列 ,add  brand_id
        private DataSet BrandSelectAll(DataRow dpNew, string pTempTableName,
                          DataSet pDts, string[] pPara)
        {
            try
            {

                string sqlwhere = "";
                if (pPara == null)
                {
                    // A null pPara first reads id and name pairs from the brand table. The product
                    // query below still follows with "1=1" into the same table name.
                    if (!dtWork.GetDataSet(@"select brand_id,brand_name from brand ",
                                       pTempTableName, ref pDts))
                    {
                        SetUserSession("ServerUp", "False");
                        throw CapturingError.throwErrMsg(dtWork.Errmsg);
                    }
                }
                else
                {
                    // Positions follow BrandSelect: length 1 is {year} and length 2 is {year,
                    // kind}. Other lengths give no filter.
                    switch (pPara.Length)
                    {
                        case 1:
                            if (pPara[0].Trim() == "全部" || pPara[0].Trim() == "00" || string.IsNullOrEmpty(pPara[0].Trim()))
                            {
                                sqlwhere = "1=1";
                            }
                            else
                            {
                                sqlwhere = " product.productyear='" + SqlText(pPara[0]) + "'";
                            }
                            break;
                        case 2:
                            if (pPara[0].Trim() == "全部" || pPara[0].Trim() == "00" || string.IsNullOrEmpty(pPara[0].Trim()))
                            {
                                sqlwhere = "1=1";
                            }
                            else
                            {
                                sqlwhere = "product.productyear='" + SqlText(pPara[0]) + "'";
                            }

                            if (pPara[1].Trim() == "全部" || pPara[1].Trim() == "00" || string.IsNullOrEmpty(pPara[1].Trim()))
                            {
                                sqlwhere = sqlwhere + " and 1=1";
                            }
                            else
                            {
                                sqlwhere = sqlwhere + " and product.prodkind_name='" + SqlText(pPara[1]) + "'";
                            }
                            break;
                    }
                }

                if (string.IsNullOrEmpty(sqlwhere))
                    sqlwhere = "1=1";
                // Grouping by both columns gives one row for each distinct id and name pair, so an
                // id found with two names yields two rows.
                if (!dtWork.GetDataSet(@"select brand_id,brand_name from product
                                         where " + sqlwhere + @" group by brand_id,brand_name",
                                         pTempTableName, ref pDts))
                {
                    SetUserSession("ServerUp", "False");
                    throw CapturingError.throwErrMsg(dtWork.Errmsg);
                }

                if (pDts.Tables[pTempTableName].Rows.Count != 0)
                {
                    // The 全部 row carries an empty brand_id so both columns of the first row are
                    // filled.
                    dpNew = pDts.Tables[pTempTableName].NewRow();
                    dpNew["brand_name"] = "全部";
                    dpNew["brand_id"] = "";
                    pDts.Tables[pTempTableName].Rows.InsertAt(dpNew, 0);
                }
                else
                {
                    dpNew = pDts.Tables[pTempTableName].NewRow();
                    dpNew["brand_name"] = "全部";
                    dpNew["brand_id"] = "";
                    pDts.Tables[pTempTableName].Rows.Add(dpNew);
                }

            }
            catch (Exception ex)
            {
                SetUserSession("ServerUp", "False");
                throw CapturingError.throwErrMsg(ex.Message.Trim());
            }
            return pDts;
        }

        //系列
        private DataSet SeriesSelect(DataRow dpNew, string pTempTableName,
                             DataSet pDts, string[] pPara)
        {
            try
            {

                string sqlwhere = "";
                if (pPara == null)
                {
                    // Series names from brandseries are renamed to prodseries_name so they share a
                    // column name with the product query below. That product query also runs
                    // afterwards with "1=1" into the same table name.
                    if (!dtWork.GetDataSet(@"select series_name as prodseries_name from brandseries group by series_name",
                                       pTempTableName, ref pDts))
                    {
                        SetUserSession("ServerUp", "False");
                        throw CapturingError.throwErrMsg(dtWork.Errmsg);
                    }
                }
                else
                {
                    // Meaning depends on length: 1 is {year}, 2 is {year, brand}, and 3 is {year,
                    // kind, brand}. Other lengths leave the list unfiltered.
                    switch (pPara.Length)
                    {
                        case 1:
                            if (pPara[0].Trim() == "全部" || pPara[0].Trim() == "00" || string.IsNullOrEmpty(pPara[0].Trim()))
                            {
                                sqlwhere = "1=1";
                            }
                            else
                            {
                                sqlwhere = " product.productyear='" + SqlText(pPara[0]) + "'";
                            }
                            break;
                        case 2:
                            if (pPara[0].Trim() == "全部" || pPara[0].Trim() == "00" || string.IsNullOrEmpty(pPara[0].Trim()))
                            {
                                sqlwhere = "1=1";
                            }
                            else
                            {
                                sqlwhere = "product.productyear='" + SqlText(pPara[0]) + "'";
                            }

                            if (pPara[1].Trim() == "全部" || pPara[1].Trim() == "00" || string.IsNullOrEmpty(pPara[1].Trim()))
                            {
                                sqlwhere = sqlwhere + " and 1=1";
                            }
                            else
                            {
                                // In the length-2 form the second value filters brand_name, while
                                // in the length-3 form the second value filters prodkind_name.
                                sqlwhere = sqlwhere + " and product.brand_name='" + SqlText(pPara[1]) + "'";
                            }
                            break;
                        case 3:
                            if (pPara[0].Trim() == "全部" || pPara[0].Trim() == "00" || string.IsNullOrEmpty(pPara[0].Trim()))
                            {
                                sqlwhere = "1=1";
                            }
                            else
                            {
                                sqlwhere = "product.productyear='" + SqlText(pPara[0]) + "'";
                            }

                            if (pPara[1].Trim() == "全部" || pPara[1].Trim() == "00" || string.IsNullOrEmpty(pPara[1].Trim()))
                            {
                                sqlwhere = sqlwhere + " and 1=1";
                            }
                            else
                            {
                                sqlwhere = sqlwhere + " and product.prodkind_name='" + SqlText(pPara[1]) + "'";
                            }

                            // For example {"2015","全部","B1"} gives product.productyear='2015' and
                            // 1=1 and product.brand_name='B1'.
                            if (pPara[2].Trim() == "全部" || pPara[2].Trim() == "00" || string.IsNullOrEmpty(pPara[2].Trim()))
                            {
                                sqlwhere = sqlwhere + " and 1=1";
                            }
                            else
                            {
                                sqlwhere = sqlwhere + " and product.brand_name='" + SqlText(pPara[2]) + "'";
                            }
                            break;
                    }
                }

                if (string.IsNullOrEmpty(sqlwhere))
                    sqlwhere = "1=1";
                // Each prodseries_name of the matching products appears once, including an empty
                // name if products have one.
                if (!dtWork.GetDataSet(@"select prodseries_name from product
                                         where " + sqlwhere + @" group by prodseries_name",
                                         pTempTableName, ref pDts))
                {
                    SetUserSession("ServerUp", "False");
                    throw CapturingError.throwErrMsg(dtWork.Errmsg);
                }

                if (pDts.Tables[pTempTableName].Rows.Count != 0)
                {
                    // The 全部 row goes first, above every series name.
                    dpNew = pDts.Tables[pTempTableName].NewRow();
                    dpNew["prodseries_name"] = "全部";
                    pDts.Tables[pTempTableName].Rows.InsertAt(dpNew, 0);
                }
                else
                {
                    dpNew = pDts.Tables[pTempTableName].NewRow();
                    dpNew["prodseries_name"] = "全部";
                    pDts.Tables[pTempTableName].Rows.Add(dpNew);
                }

            }
            catch (Exception ex)
            {
                SetUserSession("ServerUp", "False");
                throw CapturingError.throwErrMsg(ex.Message.Trim());
            }
            return pDts;
        }

        //系列 2 不为空时 不显示 为空时显示 不适用
        private DataSet SeriesSelect2(DataRow dpNew, string pTempTableName,
                            DataSet pDts, string[] pPara)
        {
            try
            {

                string sqlwhere = "";

                if (pPara == null)
                {
                    // The null path is the same brandseries read as SeriesSelect. The CASE
                    // relabelling below applies only to the product query.
                    if (!dtWork.GetDataSet(@"select series_name as prodseries_name from brandseries group by series_name",
                                       pTempTableName, ref pDts))
                    {
                        SetUserSession("ServerUp", "False");
                        throw CapturingError.throwErrMsg(dtWork.Errmsg);
                    }
                }
                else
                {
                    // Uses the same position layout as SeriesSelect: {year}, {year, brand} or
                    // {year, kind, brand}.
                    switch (pPara.Length)
                    {
                        case 1:
                            if (pPara[0].Trim() == "全部" || pPara[0].Trim() == "00" || string.IsNullOrEmpty(pPara[0].Trim()))
                            {
                                sqlwhere = "1=1";
                            }
                            else
                            {
                                sqlwhere = " product.productyear='" + SqlText(pPara[0]) + "'";
                            }
                            break;
                        case 2:
                            if (pPara[0].Trim() == "全部" || pPara[0].Trim() == "00" || string.IsNullOrEmpty(pPara[0].Trim()))
                            {
                                sqlwhere = "1=1";
                            }
                            else
                            {
                                sqlwhere = "product.productyear='" + SqlText(pPara[0]) + "'";
                            }

                            if (pPara[1].Trim() == "全部" || pPara[1].Trim() == "00" || string.IsNullOrEmpty(pPara[1].Trim()))
                            {
                                sqlwhere = sqlwhere + " and 1=1";
                            }
                            else
                            {
                                // Here too the second value filters brand_name only when the array
                                // has exactly two elements.
                                sqlwhere = sqlwhere + " and product.brand_name='" + SqlText(pPara[1]) + "'";
                            }
                            break;
                        case 3:
                            if (pPara[0].Trim() == "全部" || pPara[0].Trim() == "00" || string.IsNullOrEmpty(pPara[0].Trim()))
                            {
                                sqlwhere = "1=1";
                            }
                            else
                            {
                                sqlwhere = "product.productyear='" + SqlText(pPara[0]) + "'";
                            }

                            if (pPara[1].Trim() == "全部" || pPara[1].Trim() == "00" || string.IsNullOrEmpty(pPara[1].Trim()))
                            {
                                sqlwhere = sqlwhere + " and 1=1";
                            }
                            else
                            {
                                sqlwhere = sqlwhere + " and product.prodkind_name='" + SqlText(pPara[1]) + "'";
                            }

                            if (pPara[2].Trim() == "全部" || pPara[2].Trim() == "00" || string.IsNullOrEmpty(pPara[2].Trim()))
                            {
                                sqlwhere = sqlwhere + " and 1=1";
                            }
                            else
                            {
                                sqlwhere = sqlwhere + " and product.brand_name='" + SqlText(pPara[2]) + "'";
                            }
                            break;
                    }
                }

                if (string.IsNullOrEmpty(sqlwhere))
                    sqlwhere = "1=1";
                // Grouping runs on the stored prodseries_name, and an empty name is then shown as
                // 不适用 (not applicable). For example, products with series '' and 'S1' give rows
                // 不适用 and S1. A NULL name does not match the '' case and stays NULL.
                if (!dtWork.GetDataSet(@"select prodseries_name=(case prodseries_name when '' then '不适用' else prodseries_name end) from product
                                         where " + sqlwhere + @" group by prodseries_name",
                                         pTempTableName, ref pDts))
                {
                    SetUserSession("ServerUp", "False");
                    throw CapturingError.throwErrMsg(dtWork.Errmsg);
                }

                if (pDts.Tables[pTempTableName].Rows.Count != 0)
                {
                    // The 全部 row is added above the relabelled list as in SeriesSelect.
                    dpNew = pDts.Tables[pTempTableName].NewRow();
                    dpNew["prodseries_name"] = "全部";
                    pDts.Tables[pTempTableName].Rows.InsertAt(dpNew, 0);
                }
                else
                {
                    dpNew = pDts.Tables[pTempTableName].NewRow();
                    dpNew["prodseries_name"] = "全部";
                    pDts.Tables[pTempTableName].Rows.Add(dpNew);
                }

            }
            catch (Exception ex)
            {
                SetUserSession("ServerUp", "False");
                throw CapturingError.throwErrMsg(ex.Message.Trim());
            }
            return pDts;
        }

        //型号
        private DataSet ModelSelect(DataRow dpNew, string pTempTableName,
                            DataSet pDts, string[] pPara)
        {
            try
            {

                string sqlwhere = "";

                if (pPara == null)
                {
                    // A null pPara first lists every model from product. The filtered query below
                    // then also runs with "1=1" into the same table name.
                    if (!dtWork.GetDataSet(@"select modelm  from product group by modelm",
                                       pTempTableName, ref pDts))
                    {
                        SetUserSession("ServerUp", "False");
                        throw CapturingError.throwErrMsg(dtWork.Errmsg);
                    }
                }
                else
                {
                    // Positions by length: 1 is {year}; 2 is {year, kind}; 3 is {year, brand,
                    // series}; 4 is {year, kind, brand, series}. Other lengths leave sqlwhere
                    // empty and the list unfiltered.
                    switch (pPara.Length)
                    {
                        case 1:
                            if (pPara[0].Trim() == "全部" || pPara[0].Trim() == "00" || string.IsNullOrEmpty(pPara[0].Trim()))
                            {
                                sqlwhere = "1=1";
                            }
                            else
                            {
                                sqlwhere = " product.productyear='" + SqlText(pPara[0]) + "'";
                            }
                            break;
                        case 2:
                            if (pPara[0].Trim() == "全部" || pPara[0].Trim() == "00" || string.IsNullOrEmpty(pPara[0].Trim()))
                            {
                                sqlwhere = "1=1";
                            }
                            else
                            {
                                sqlwhere = "product.productyear='" + SqlText(pPara[0]) + "'";
                            }

                            if (pPara[1].Trim() == "全部" || pPara[1].Trim() == "00" || string.IsNullOrEmpty(pPara[1].Trim()))
                            {
                                sqlwhere = sqlwhere + " and 1=1";
                            }
                            else
                            {
                                sqlwhere = sqlwhere + " and product.prodkind_name='" + SqlText(pPara[1]) + "'";
                            }
                            break;
                        case 3:
                            if (pPara[0].Trim() == "全部" || pPara[0].Trim() == "00" || string.IsNullOrEmpty(pPara[0].Trim()))
                            {
                                sqlwhere = "1=1";
                            }
                            else
                            {
                                sqlwhere = "product.productyear='" + SqlText(pPara[0]) + "'";
                            }

                            if (pPara[1].Trim() == "全部" || pPara[1].Trim() == "00" || string.IsNullOrEmpty(pPara[1].Trim()))
                            {
                                sqlwhere = sqlwhere + " and 1=1";
                            }
                            else
                            {
                                // With three values the second one filters brand_name, unlike the
                                // two- and four-value forms where it filters prodkind_name.
                                sqlwhere = sqlwhere + " and product.brand_name='" + SqlText(pPara[1]) + "'";
                            }

                            if (pPara[2].Trim() == "全部" || pPara[2].Trim() == "00" || string.IsNullOrEmpty(pPara[2].Trim()))
                            {
                                sqlwhere = sqlwhere + " and 1=1";
                            }
                            else
                            {
                                // For example {"2015","B1","S1"} gives product.productyear='2015'
                                // and product.brand_name='B1' and product.prodseries_name='S1'.
                                sqlwhere = sqlwhere + " and product.prodseries_name='" + SqlText(pPara[2]) + "'";
                            }
                            break;
                        case 4:
                            if (pPara[0].Trim() == "全部" || pPara[0].Trim() == "00" || string.IsNullOrEmpty(pPara[0].Trim()))
                            {
                                sqlwhere = "1=1";
                            }
                            else
                            {
                                sqlwhere = "product.productyear='" + SqlText(pPara[0]) + "'";
                            }

                            if (pPara[1].Trim() == "全部" || pPara[1].Trim() == "00" || string.IsNullOrEmpty(pPara[1].Trim()))
                            {
                                sqlwhere = sqlwhere + " and 1=1";
                            }
                            else
                            {
                                sqlwhere = sqlwhere + " and product.prodkind_name='" + SqlText(pPara[1]) + "'";
                            }

                            if (pPara[2].Trim() == "全部" || pPara[2].Trim() == "00" || string.IsNullOrEmpty(pPara[2].Trim()))
                            {
                                sqlwhere = sqlwhere + " and 1=1";
                            }
                            else
                            {
                                sqlwhere = sqlwhere + " and product.brand_name='" + SqlText(pPara[2]) + "'";
                            }

                            // The fourth value narrows by series after year, kind and brand;
                            // skipped values add "and 1=1" so the chain of "and" stays valid.
                            if (pPara[3].Trim() == "全部" || pPara[3].Trim() == "00" || string.IsNullOrEmpty(pPara[3].Trim()))
                            {
                                sqlwhere = sqlwhere + " and 1=1";
                            }
                            else
                            {
                                sqlwhere = sqlwhere + " and product.prodseries_name='" + SqlText(pPara[3]) + "'";
                            }
                            break;
                    }
                }

                if (string.IsNullOrEmpty(sqlwhere))
                    sqlwhere = "1=1";
                // Each modelm of the matching products appears once; there is no ORDER BY.
                if (!dtWork.GetDataSet(@"select modelm from product
                                         where " + sqlwhere + @" group by modelm ",
                                         pTempTableName, ref pDts))
                {
                    SetUserSession("ServerUp", "False");
                    throw CapturingError.throwErrMsg(dtWork.Errmsg);
                }

                if (pDts.Tables[pTempTableName].Rows.Count != 0)
                {
                    // The 全部 row is placed first so a caller can offer all models ahead of the
                    // specific ones.
                    dpNew = pDts.Tables[pTempTableName].NewRow();
                    dpNew["modelm"] = "全部";
                    pDts.Tables[pTempTableName].Rows.InsertAt(dpNew, 0);
                }
                else
                {
                    dpNew = pDts.Tables[pTempTableName].NewRow();
                    dpNew["modelm"] = "全部";
                    pDts.Tables[pTempTableName].Rows.Add(dpNew);
                }

            }
            catch (Exception ex)
            {
                // Query failures and index errors from a short pPara both set ServerUp to "False"
                // here and are rethrown with a trimmed message.
                SetUserSession("ServerUp", "False");
                throw CapturingError.throwErrMsg(ex.Message.Trim());
            }
            // Returns pDts as GetDataSet left it, with the 全部 row added.
            return pDts;
        }

    }
}
