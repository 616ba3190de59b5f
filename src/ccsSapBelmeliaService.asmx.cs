/*
 * Receives lists of master records (products with their brands and series, agent companies,
 * direct-run stores, suppliers, warehouses) and of documents (purchase receipts and returns,
 * distribution and return orders, stock transfers) as web methods, and writes them into the
 * database through the dtWork connection by building SQL text. The master-data methods check each
 * item's required fields, look the item up by its key and then insert or update it, answering "0"
 * or an error text. The document methods turn the list into a DataTable, take header values from
 * its first row, and check that the referenced records exist. They then either overwrite the
 * document already stored under the same caller number or number a new one, writing detail rows
 * before the summary row. They answer a two-element array of status and document number or
 * message. Every literal passes through sqlString, short names are cut by getString, and any
 * exception is turned into its message.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Reflection;
using System.Web;
using System.Web.Services;
using CCS2012;

namespace priteTor
{
    /// <summary>
    /// ccsSapBelmeliaService 的摘要说明
    /// </summary>
    [System.ComponentModel.ToolboxItem(false)]
    [WebService(Namespace = "http://tempuri.org/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    public class ccsSapBelmeliaService : System.Web.Services.WebService
    {

        //CCS数据库的连接信息存与此
        /// <summary>
        /// 数据库连接信息变量声明
        /// </summary>
        AccessDataSource.AccessDataSource_Win dtWork = new AccessDataSource.AccessDataSource_Win(Pubvar.cServerIp.Trim()
             , Pubvar.cDbfName.Trim(), Pubvar.cDbfId.Trim(), Pubvar.cDbfPass.Trim(),
             AccessDataSource.AccessDataSource_Win.conntype.sqlClient);


        /// <summary>
        /// A second connection, built from the same server, user id and password values as dtWork
        /// but opened on the database named "ccssession" with the same SqlClient connection type.
        /// </summary>
        AccessDataSource.AccessDataSource_Win webSession = new AccessDataSource.AccessDataSource_Win(Pubvar.cServerIp.Trim()
             , "ccssession", Pubvar.cDbfId.Trim(), Pubvar.cDbfPass.Trim(),
             AccessDataSource.AccessDataSource_Win.conntype.sqlClient);

        /// <summary>
        /// Inserts or updates each product, first adding its brand and series to their lookup
        /// tables when they are missing. Passing true to WebMethod enables ASP.NET session state
        /// for the call. The answer is "0" after every item is written; otherwise it is the text
        /// for the first failing check or the exception message, so callers must treat any value
        /// other than "0" as failure.
        /// </summary>
        [WebMethod(true)]
        public string CcsSapProductChange(List<ProductList> pListProduct)
        {

            // One DataSet is reused for every lookup; the code reads the "tmpExist" table right
            // after each GetDataSet call as the result of the query just run.
            DataSet tempDs;
            string result;
            try
            {
                //Get ProductList
                tempDs = new DataSet();
                // Items are handled in list order and each item's writes finish before the next
                // item is validated, so an empty list answers "0" without any query. A failure on
                // the third item returns at once with the first two items' rows already written.
                foreach (ProductList pr in pListProduct)
                {
                    // Only these five fields are required. colors and the two glass fields may be
                    // null: sqlString returns null for them, and C# string concatenation turns a
                    // null into nothing, so the SQL literal becomes ''.
                    if (string.IsNullOrEmpty(pr.product_id))
                    {
                        return "产品代号不能为空！";
                    }
                    if (string.IsNullOrEmpty(pr.productyear))
                    {
                        return "产品年份不能为空！";
                    }
                    if (string.IsNullOrEmpty(pr.product_name))
                    {
                        return "产品品牌不能为空！";
                    }
                    if (string.IsNullOrEmpty(pr.prodkind_name))
                    {
                        return "产品系列不能为空！";
                    }
                    if (string.IsNullOrEmpty(pr.modelm))
                    {
                        return "产品型号不能为空！";
                    }
                    //先判断品牌是否存在?不存在就新增
                    if (dtWork.GetDataSet("select brand_name from brand where brand_name='" +
                        sqlString(pr.product_name) + "'", "tmpExist", ref tempDs) == false)
                    {
                        return "查找品牌数据失败！";
                    }
                    // The brand table is matched on product_name, so the product's brand text is
                    // what is searched for and inserted when absent. The new brand row gets empty
                    // brandeglish and lnoprefix; with an empty lnoprefix, CcsSapPeiGoodChange
                    // falls back to its "PE-" number prefix for this brand.
                    if (tempDs.Tables["tmpExist"].Rows.Count == 0)
                    {
                        if (dtWork.ExecuteSQL("insert into brand(brand_name,brandeglish,lnoprefix)  values('" + sqlString(pr.product_name) +
                      "','','')") == false)
                        {
                            return "新增写入品牌数据失败！";
                        }
                    }
                    //先判断系列是否存在，不存在则新增
                    if (dtWork.GetDataSet("select prodkind_name from prodkind where prodkind_name='" +
                        sqlString(pr.prodkind_name) + "'", "tmpExist", ref tempDs) == false)
                    {
                        return "查找系列数据失败！";
                    }
                    // Same pattern for the series: when no prodkind row carries this
                    // prodkind_name, a row holding only the name is inserted before the product
                    // row that refers to it is written.
                    if (tempDs.Tables["tmpExist"].Rows.Count == 0)
                    {
                        if (dtWork.ExecuteSQL("insert into prodkind(prodkind_name)  values('" + sqlString(pr.prodkind_name) +
                      "')") == false)
                        {
                            return "新增写入系列数据失败！";
                        }
                    }
                    // The product's existence is decided by product_id alone; a found row leads to
                    // the update branch and no row leads to the insert.
                    if (dtWork.GetDataSet("select product_id from product where product_id='" +
                        sqlString(pr.product_id) + "'", "tmpExist", ref tempDs) == false)
                    {
                        return "查找数据失败！";
                    }
                    if (tempDs.Tables["tmpExist"].Rows.Count == 0)
                    {
                        // price is a decimal and is appended without quotes as its ToString text,
                        // while every other value is quoted. uprecndate is not set on insert.
                        if (dtWork.ExecuteSQL("insert into product(productyear,product_id,product_name,prodkind_name,modelm,colors,price,glasskflood,glasspflood" +
                            ")  values('" + sqlString(pr.productyear) + "','" + sqlString(pr.product_id) + "','" + sqlString(pr.product_name) + "','" + sqlString(pr.prodkind_name) +
                           "','" + sqlString(pr.modelm) + "','" + sqlString(pr.colors) + "'," + pr.price + ",'"
                            + sqlString(pr.glasskflood) + "','" + sqlString(pr.glasspflood) + "')") == false)
                        {
                            return "新增写入CCS数据失败！";
                        }
                    }
                    else
                    {
                        // The update rewrites every descriptive field from the item, so a field
                        // left null in the item becomes ''. product_id stays as the key, and
                        // uprecndate is stamped with the server's current time in
                        // DateTime.ToString format.
                        if (dtWork.ExecuteSQL("update product set productyear='" + sqlString(pr.productyear) + "',product_name='" + sqlString(pr.product_name)
                            + "',prodkind_name='" + sqlString(pr.prodkind_name) + "',modelm='" + sqlString(pr.modelm) + "',colors='" + sqlString(pr.colors) + "',price=" + pr.price
                            + ",glasskflood='" + sqlString(pr.glasskflood) + "',glasspflood='" + sqlString(pr.glasspflood) + "', uprecndate='" + DateTime.Now.ToString()
                            + "' where product_id = '" + sqlString(pr.product_id) + "' ") == false)
                        {
                            return "新增修改CCS数据失败！";
                        }
                    }
                }
                // "0" is the only success value; it is reached only after every item passed all
                // checks and writes.
                result = "0";
            }
            catch (Exception ex)
            {
                // An exception from any step, such as a failed connection inside dtWork, ends the
                // loop and its trimmed message becomes the answer in place of "0".
                result = ex.Message.ToString().Trim();
            }
            return result;
        }

        /// <summary>
        /// Inserts or updates agent companies, meaning company rows with compkind '代理商'. Each item
        /// must carry id, name and brand; the short name is derived with getString. The answer
        /// follows the same "0" or error-text convention as CcsSapProductChange.
        /// </summary>
        [WebMethod(true)]
        public string CcsSapCompanyChange(List<CompanyList> pListCompany)
        {
            DataSet tempDs;
            string result;
            string tempNa;
            try
            {
                //Get CompanyList
                tempDs = new DataSet();
                tempNa = "";
                // As with products, items are written one by one, and a failure leaves the rows
                // for earlier items in place.
                foreach (CompanyList cp in pListCompany)
                {
                    if (string.IsNullOrEmpty(cp.company_id))
                    {
                        return "代号不能为空！";
                    }
                    if (string.IsNullOrEmpty(cp.company_name))
                    {
                        return "名称不能为空！";
                    }
                    if (string.IsNullOrEmpty(cp.brand_name))
                    {
                        return "经营品牌不能为空！";
                    }

                    // The id is looked up only among '代理商' rows, so a company row with the same
                    // company_id but another compkind is not found here, and the insert branch
                    // runs.
                    if (dtWork.GetDataSet("select company_id from company where company_id='" +
                        sqlString(cp.company_id) + "' and compkind='代理商'", "tmpExist", ref tempDs) == false)
                    {
                        return "查找数据失败！";
                    }
                    // company_na is a display-width-limited copy of the name: getString keeps at
                    // most 12 width units, counting ASCII characters as 1 and others as 2, so a
                    // name of eight Chinese characters keeps its first six.
                    tempNa = getString(cp.company_name, 12);
                    if (tempDs.Tables["tmpExist"].Rows.Count == 0)
                    {
                        // New agents get sdaddr copied from corpaddr, disc appended unquoted from
                        // the decimal item value, compkind '代理商' and company_h 0, which places
                        // them at the top of the company_h hierarchy.
                        if (dtWork.ExecuteSQL("insert into company(company_id,company_name,company_na,link,tel,fax,mobile,corpaddr,sdaddr,disc," +
                                   "brand_name,compkind,company_h)  values('" + sqlString(cp.company_id) + "','" + sqlString(cp.company_name) + "','" + sqlString(tempNa) + "','" + sqlString(cp.link) +
                                  "','" + sqlString(cp.tel) + "','" + sqlString(cp.fax) + "','" + sqlString(cp.mobile) + "','" + sqlString(cp.corpaddr) + "','" + sqlString(cp.corpaddr) + "'," + cp.disc +
                                   ",'" + sqlString(cp.brand_name) + "','代理商',0)") == false)
                        {
                            return "新增写入CCS数据失败！";
                        }
                    }
                    else
                    {
                        // The update is keyed on both company_id and compkind '代理商', matching the
                        // lookup above; compkind and company_h are not changed, and uprecndate
                        // gets the current server time.
                        if (dtWork.ExecuteSQL("update company set company_name='" + sqlString(cp.company_name) + "',company_na='" + sqlString(tempNa)
                            + "',link='" + sqlString(cp.link) + "',tel='" + sqlString(cp.tel) + "',fax='" + sqlString(cp.fax) + "',mobile='" + sqlString(cp.mobile) + "',corpaddr='"
                            + sqlString(cp.corpaddr) + "',sdaddr='" + sqlString(cp.corpaddr) + "',disc=" + cp.disc + ",brand_name='" + sqlString(cp.brand_name)
                            + "',uprecndate='" + DateTime.Now.ToString() + "' where  company_id = '" + sqlString(cp.company_id) + "' and compkind='代理商' ") == false)
                        {
                            return "新增修改CCS数据失败！";
                        }
                    }
                }
                result = "0";
            }
            catch (Exception ex)
            {
                result = ex.Message.ToString().Trim();
            }

            return result;
        }


        /// <summary>
        /// Files direct-run stores (compkind '零售商', busikind '直营') under a three-level tree of
        /// company rows with busikind '直营': sales area ('代理商'), then province and city ('区域').
        /// Missing levels are created on the way down, using area-table codes for province and city
        /// ids. Each child row stores its parent's company_no in company_h, and the area's
        /// company_id in suser_id. A store under an already known city is updated or inserted and
        /// the iteration ends early; under a newly created city, the store id must be unused.
        /// </summary>
        [WebMethod(true)]
        public string CcsSapStraightChange(List<StraightList> pListStraight)
        {
            DataSet tempDs, tempDsMax;
            string result;
            string tempNa;
            //1.直营店所属的直营经销区不存在时，自动新增经销区
            //2.经销区下的省份、地级市不存在时，先从行政区域表取代号，再新增到公司表
            //3.直营店在已有的地级市下存在则修改，否则新增
            string tempDs_guid;
            // Ids (company_id values) of the area, province and city rows for the current store.
            // They are declared outside the loop, and each path through an iteration assigns the
            // ones it later reads before reading them.
            string tempDsp_guid;
            string tempDsc_guid;
            int tempDs_no;
            // company_no values of the area, province and city rows; each is read back after a
            // lookup or insert and becomes company_h of the next level down (area → province →
            // city → store).
            int tempDsp_no;
            int tempDsc_no;
            // True when the sales area had to be created in this iteration; it also selects which
            // area-table query finds the city code.
            bool tempNewBeat;
            // Set only when an existing sales area already has a province row with this name; a
            // new area never has one, so it always goes through province creation.
            bool tempHasProvince;
            // Holds one of two area-table queries for the city code, chosen by tempNewBeat further
            // down.
            string tempAreaSql;

            try
            {
                tempDs = new DataSet();
                tempDsMax = new DataSet();
                tempNa = "";
                tempDs_guid = "";
                tempDsp_guid = "";
                tempDsc_guid = "";
                tempDs_no = 0;
                tempDsp_no = 0;
                tempDsc_no = 0;
                // Stores are handled one at a time in list order. The id and number variables
                // above are overwritten per iteration, so nothing from one store's tree is reused
                // by the next store.
                foreach (StraightList cp in pListStraight)
                {
                    // company_name is not among the required fields; if it is empty, getString
                    // returns "" and the short name is written as ''.
                    if (string.IsNullOrEmpty(cp.company_id))
                    {
                        return "直营店代号不能为空！";
                    }
                    if (string.IsNullOrEmpty(cp.city))
                    {
                        return "直营店所属城市不能为空！";
                    }
                    if (string.IsNullOrEmpty(cp.province))
                    {
                        return "直营店所属省份不能为空！";
                    }
                    if (string.IsNullOrEmpty(cp.beat_name))
                    {
                        return "直营店所属经销区域不能为空！";
                    }
                    if (string.IsNullOrEmpty(cp.brand_name))
                    {
                        return "直营店经营品牌不能为空！";
                    }

                    //判断该直营店所属的经销区是否存在，不存在则新增
                    if (dtWork.GetDataSet("select company_id,company_no from company where company_na='" +
                     sqlString(cp.beat_name.Trim()) + "' and compkind='代理商' and busikind='直营'", "tmpExist", ref tempDs) == false)
                    {
                        return "服务器查找当前直营店所属经销区失败！";
                    }

                    // The short name is computed up front because both the update and the insert
                    // paths for the store use it.
                    tempNa = getString(cp.company_name, 12);
                    // The sales area is found by its short name company_na equal to beat_name, not
                    // by id. If several rows match, the first row returned is the one used.
                    tempNewBeat = (tempDs.Tables["tmpExist"].Rows.Count == 0);
                    tempHasProvince = false;
                    // A new sales area is created with a generated id of the form "Zy" plus three
                    // digits.
                    if (tempNewBeat)
                    {
                        //自动新增经销区
                        if (dtWork.GetDataSet("select max(company_id) as company_id from company where busikind='直营' and compkind='代理商' " +
                            "and company_id like 'Zy%' and len(rtrim(company_id))=5 ", "tmpMax", ref tempDsMax) == false)
                        {
                            // Reached when the max query itself fails. A max over no rows still
                            // returns one row holding DBNull, which the next check relies on: it
                            // indexes Rows[0] without a count check.
                            return "获取经销区最大代号失败！";
                        }
                        // The max is taken only over 5-character ids starting with "Zy", so other
                        // company ids do not disturb the sequence; with none yet, numbering starts
                        // at "Zy001".
                        if (tempDsMax.Tables["tmpMax"].Rows[0]["company_id"] is System.DBNull)
                        {
                            tempDs_guid = "Zy001";
                        }
                        else
                        {
                            // Example: a current max of "Zy007" gives Substring(2, 3) = "007",
                            // which parses to 7, so tempDs_no is 8 and the new id is "Zy008". A
                            // max whose last three characters are not digits throws here, and the
                            // message becomes the answer.
                            tempDs_no = int.Parse(tempDsMax.Tables["tmpMax"].Rows[0]["company_id"].ToString().Trim().Substring(2, 3)) + 1;
                            tempDs_guid = "Zy" + tempDs_no.ToString("D3");
                        }
                        // The area row takes beat_name as both full and short name, without the
                        // getString cut. It borrows the store item's contact fields, gets disc
                        // 100, and uses company_h 0 and an empty suser_id to mark it as a top
                        // level.
                        if (dtWork.ExecuteSQL("insert into company(company_id,company_name,company_na,link,tel,fax,mobile,corpaddr,sdaddr,disc"
                            + ",brand_name,compkind,busikind,company_h,suser_id)  values('" + sqlString(tempDs_guid) + "','" + sqlString(cp.beat_name) + "','" + sqlString(cp.beat_name) + "','" + sqlString(cp.link) +
                            "','" + sqlString(cp.tel) + "','" + sqlString(cp.fax) + "','" + sqlString(cp.mobile) + "','" + sqlString(cp.corpaddr) + "','" + sqlString(cp.corpaddr) + "',100,'" + sqlString(cp.brand_name)
                            + "','代理商','直营',0,'')") == false)
                        {
                            return "新增写入CCS直营区数据失败！";
                        }

                        // company_no is not in the insert's column list, so the value the database
                        // assigned to the new row is read back by the generated id.
                        if (dtWork.GetDataSet("select company_no from company where company_id='" +
                          sqlString(tempDs_guid) + "' and compkind='代理商' and busikind='直营'", "tmpExist", ref tempDs) == false)
                        {
                            return "服务器查找当前新增直营区的流水号失败！";
                        }
                        if (tempDs.Tables["tmpExist"].Rows.Count == 0)
                        {
                            return "当前新增直营区未成功！";
                        }
                        // tempDs_no, which briefly held the numeric part of the id, is overwritten
                        // with the area's company_no. That number becomes company_h of the
                        // province row.
                        tempDs_no = int.Parse(tempDs.Tables["tmpExist"].Rows[0]["company_no"].ToString().Trim());
                    }
                    else
                    {
                        //不用新增则直接获取此经销区代码
                        tempDs_guid = tempDs.Tables["tmpExist"].Rows[0]["company_id"].ToString().Trim();
                        // For an existing area, its id and company_no come from the first matching
                        // row; int.Parse throws if company_no is empty.
                        tempDs_no = int.Parse(tempDs.Tables["tmpExist"].Rows[0]["company_no"].ToString().Trim());

                        //判断该经销区下的省份是否已存在
                        if (dtWork.GetDataSet("select company_id,company_no from company where company_na='" + sqlString(cp.province.Trim())
                            + "' and  compkind='区域' and busikind='直营' and suser_id='" + sqlString(tempDs_guid) + "' and area_id='0000' ", "tmpExist", ref tempDs) == false)
                        {
                            return "服务器查找当前直营店所属的省份资料失败！";
                        }
                        // A province row is recognised by compkind '区域', suser_id equal to the
                        // area id and area_id '0000'; cities use area_id '' instead, which keeps
                        // the two levels apart under one area.
                        if (tempDs.Tables["tmpExist"].Rows.Count != 0)
                        {
                            tempDsp_guid = tempDs.Tables["tmpExist"].Rows[0]["company_id"].ToString().Trim();
                            tempDsp_no = int.Parse(tempDs.Tables["tmpExist"].Rows[0]["company_no"].ToString().Trim());
                            tempHasProvince = true;
                        }
                    }

                    // With a known province, a city row under the same area is searched by name
                    // with area_id ''. The province row's own number is not part of this search.
                    if (tempHasProvince)
                    {
                        //判断该经销区下的地级市是否已存在
                        if (dtWork.GetDataSet("select company_id,company_no from company where company_na='" + sqlString(cp.city.Trim())
                            + "' and  compkind='区域' and busikind='直营' and suser_id='" + sqlString(tempDs_guid) + "' and area_id='' ", "tmpExist", ref tempDs) == false)
                        {
                            return "服务器查找当前直营店所属的城市资料失败！";
                        }
                        // When the city exists, the store is written directly under it and the
                        // iteration ends; when it does not, control falls through to city creation
                        // below, reusing the province number found above.
                        if (tempDs.Tables["tmpExist"].Rows.Count != 0)
                        {
                            tempDsc_guid = tempDs.Tables["tmpExist"].Rows[0]["company_id"].ToString().Trim();
                            tempDsc_no = int.Parse(tempDs.Tables["tmpExist"].Rows[0]["company_no"].ToString().Trim());

                            // The store id is checked across all '零售商' rows, whatever their
                            // busikind.
                            if (dtWork.GetDataSet("select company_id from company where company_id='" + sqlString(cp.company_id.Trim()) + "' and compkind='零售商'",
                                "tmpExist", ref tempDs) == false)
                            {
                                return "服务器查找当前新增直营店失败！";
                            }
                            if (tempDs.Tables["tmpExist"].Rows.Count != 0)
                            {
                                // The update refreshes names, contacts, disc 100, brand and
                                // uprecndate only. company_h, suser_id and the area fields are
                                // left as they are, so an existing store is not re-parented by
                                // this call.
                                if (dtWork.ExecuteSQL("update company set company_name='" + sqlString(cp.company_name) + "'," +
                                    "company_na='" + sqlString(tempNa) + "',link='" + sqlString(cp.link) + "',tel='" + sqlString(cp.tel) + "',fax='" + sqlString(cp.fax) + "',"
                                    + "mobile='" + sqlString(cp.mobile) + "',corpaddr='" + sqlString(cp.corpaddr) + "',sdaddr='" + sqlString(cp.corpaddr) + "',disc=100,"
                                    + "brand_name='" + sqlString(cp.brand_name) + "',uprecndate='" + DateTime.Now.ToString() + "'"
                                    + " where company_id = '" + sqlString(cp.company_id) + "' and compkind='零售商' and busikind='直营' ") == false)
                                {
                                    return "修改CCS直营店数据失败！";
                                }
                            }
                            else
                            {
                                // A store not yet known is inserted under the found city, using
                                // its company_no as parent and its company_id as the store's
                                // area_id.
                                if (dtWork.ExecuteSQL(getStraightStoreSql(cp, tempNa, tempDsc_no, tempDs_guid, tempDsc_guid)) == false)
                                {
                                    return "新增写入CCS直营店数据失败！";
                                }
                            }
                            // Skips the province and city creation steps below, which are only for
                            // trees missing a level.
                            continue;
                        }
                    }
                    else
                    {
                        //获取省份代码
                        if (dtWork.GetDataSet("select area_id from area where area_name='" +
                            sqlString(cp.province.Trim()) + "' and area_h=0", "tmpExist", ref tempDs) == false)
                        {
                            return "服务器查找当前直营店所属的省份行政区域资料失败！";
                        }
                        if (tempDs.Tables["tmpExist"].Rows.Count == 0)
                        {
                            return "当前直营店所属省份在行政区域表中不存在！";
                        }
                        // The province row's company_id is the area table's area_id for a
                        // top-level area (area_h 0) with this name. Each sales area gets its own
                        // province row with that same id, told apart by suser_id.
                        tempDsp_guid = tempDs.Tables["tmpExist"].Rows[0]["area_id"].ToString().Trim();

                        // Inserts the province with company_h = the area's company_no, suser_id =
                        // the area id and area_id '0000'.
                        if (dtWork.ExecuteSQL(getStraightAreaSql(tempDsp_guid, cp.province, cp, tempDs_no, tempDs_guid, "0000")) == false)
                        {
                            return "新增写入CCS省份数据失败！";
                        }

                        // Reads back the province's company_no by id, area, name and '0000', to
                        // serve as company_h of the city.
                        if (dtWork.GetDataSet("select company_no from company where company_id='" +
                          sqlString(tempDsp_guid) + "' and compkind='区域' and suser_id='" + sqlString(tempDs_guid) + "'  and company_na='"
                          + sqlString(cp.province.Trim()) + "' and area_id='0000' ", "tmpExist", ref tempDs) == false)
                        {
                            return "服务器查找当前新增省份的流水号失败！";
                        }
                        if (tempDs.Tables["tmpExist"].Rows.Count == 0)
                        {
                            return "当前新增省份未成功！";
                        }
                        // Both paths that reach city creation have set tempDsp_no by here: from
                        // the existing province row, or from this freshly inserted one.
                        tempDsp_no = int.Parse(tempDs.Tables["tmpExist"].Rows[0]["company_no"].ToString().Trim());
                    }

                    //获取地级市代码
                    if (tempNewBeat)
                    {
                        // For a new area, the first area row with the city's name whose parent is
                        // a top-level area is taken. For an existing area, any non-top-level row
                        // with that name is used, and the first row returned is read.
                        tempAreaSql = "select top 1 area_id from area where area_name='" + sqlString(cp.city.Trim())
                            + "' and area_h in (select area_no from area where area_h=0)";
                    }
                    else
                    {
                        tempAreaSql = "select area_id from area where area_name='" + sqlString(cp.city.Trim()) + "' and area_h<>0";
                    }
                    if (dtWork.GetDataSet(tempAreaSql, "tmpExist", ref tempDs) == false)
                    {
                        return "服务器查找当前直营店所属的地级市行政区域资料失败！";
                    }
                    if (tempDs.Tables["tmpExist"].Rows.Count == 0)
                    {
                        return "当前直营店所属地级市在行政区域表中不存在！";
                    }
                    // The city's company_id is this area code, the same scheme the province row
                    // uses.
                    tempDsc_guid = tempDs.Tables["tmpExist"].Rows[0]["area_id"].ToString().Trim();

                    // Inserts the city with company_h = the province's company_no and area_id '',
                    // the marker the city lookup above searches for.
                    if (dtWork.ExecuteSQL(getStraightAreaSql(tempDsc_guid, cp.city, cp, tempDsp_no, tempDs_guid, "")) == false)
                    {
                        return "新增写入CCS地级市数据失败！";
                    }

                    // Reads back the new city's company_no; it becomes company_h of the store row.
                    if (dtWork.GetDataSet("select company_no from company where company_id='" +
                      sqlString(tempDsc_guid) + "' and compkind='区域' and suser_id='" + sqlString(tempDs_guid) + "'  and company_na='"
                      + sqlString(cp.city.Trim()) + "' and area_id='' ", "tmpExist", ref tempDs) == false)
                    {
                        return "服务器查找当前新增地级市的流水号失败！";
                    }
                    if (tempDs.Tables["tmpExist"].Rows.Count == 0)
                    {
                        return "当前新增省份未成功！";
                    }
                    tempDsc_no = int.Parse(tempDs.Tables["tmpExist"].Rows[0]["company_no"].ToString().Trim());

                    //新的地级市下不允许直营店代号已被占用
                    if (dtWork.GetDataSet("select company_id from company where company_id='" + sqlString(cp.company_id.Trim()) + "' and compkind='零售商'",
                        "tmpExist", ref tempDs) == false)
                    {
                        return "服务器查找当前新增直营店失败！";
                    }
                    // Under a newly created city, an existing '零售商' row with this id is an error
                    // rather than an update. This differs from the known-city path, where the same
                    // id leads to an update.
                    if (tempDs.Tables["tmpExist"].Rows.Count != 0)
                    {
                        return "当前直营店代号已被其他店占用！";
                    }
                    // Inserts the store under the city just created.
                    if (dtWork.ExecuteSQL(getStraightStoreSql(cp, tempNa, tempDsc_no, tempDs_guid, tempDsc_guid)) == false)
                    {
                        return "新增写入CCS直营店数据失败！";
                    }
                }
                // "0" means every store was placed; earlier stores and any levels created for them
                // remain written if a later one fails.
                result = "0";
            }
            catch (Exception ex)
            {
                result = ex.Message.ToString().Trim();
            }

            return result;
        }

        /// <summary>
        /// Builds the insert for a province or city row. pCompanyId is the area code, pName is used
        /// untruncated as both names, contact fields come from the store item, and disc is 100.
        /// compkind is '区域' and busikind '直营'; company_h is pParentNo, suser_id is the area id, and
        /// area_id is pAreaId ('0000' for a province, '' for a city).
        /// </summary>
        private string getStraightAreaSql(string pCompanyId, string pName, StraightList pStraight, int pParentNo, string pBeatId, string pAreaId)
        {
            return "insert into company(company_id,company_name,company_na,link,tel,fax,mobile,corpaddr,sdaddr,disc,"
                 + "brand_name,compkind, busikind,company_h,suser_id,area_id) values('" + sqlString(pCompanyId) +
               "','" + sqlString(pName) + "','" + sqlString(pName) + "','" + sqlString(pStraight.link) + "','" + sqlString(pStraight.tel) + "','" + sqlString(pStraight.fax) + "','" + sqlString(pStraight.mobile) + "','" +
                   sqlString(pStraight.corpaddr) + "','" + sqlString(pStraight.corpaddr) + "',100,'" + sqlString(pStraight.brand_name)
                   + "','区域','直营'," + pParentNo + " ,'" + sqlString(pBeatId) + "','" + sqlString(pAreaId) + "')";
        }

        /// <summary>
        /// Builds the insert for a direct-run store. mothercompany_id repeats the store's own id,
        /// company_h is the city's company_no and suser_id the area id. area_id is the city's area
        /// code, and area_name and belarea_name both hold the city name. The row gets disc 100 and
        /// pricgrade '一级'.
        /// </summary>
        private string getStraightStoreSql(StraightList pStraight, string pCompanyNa, int pCityNo, string pBeatId, string pCityId)
        {
            return "insert into company(company_id,mothercompany_id,company_name,company_na,link,tel,fax,mobile,corpaddr"
                + ",sdaddr,disc, brand_name,compkind,busikind,company_h,suser_id,area_name"
                + ",area_id,belarea_name,pricgrade) values('" + sqlString(pStraight.company_id) + "','" + sqlString(pStraight.company_id) +
                "','" + sqlString(pStraight.company_name) + "','" + sqlString(pCompanyNa) + "','" + sqlString(pStraight.link) + "','" + sqlString(pStraight.tel) + "','" + sqlString(pStraight.fax)
                + "','" + sqlString(pStraight.mobile) + "','" + sqlString(pStraight.corpaddr) + "','" + sqlString(pStraight.corpaddr) + "',100,'" + sqlString(pStraight.brand_name)
                + "','零售商','直营'," + pCityNo + " ,'" + sqlString(pBeatId) + "','" + sqlString(pStraight.city)
                + "','" + sqlString(pCityId) + "','" + sqlString(pStraight.city) + "','一级')";
        }

        /// <summary>
        /// Inserts or updates suppliers keyed by supplier_id, with the short name derived by
        /// getString; the "0" or error-text answer matches the other master-data methods.
        /// </summary>
        [WebMethod(true)]
        public string CcsSapSupplierChange(List<SupplierList> pListSupplier)
        {
            DataSet tempDs;
            string result;
            string tempNa;
            try
            {
                //Get SupplierList
                tempDs = new DataSet();
                tempNa = "";
                // Suppliers are written one by one; a failing item returns at once and leaves
                // earlier suppliers stored.
                foreach (SupplierList sp in pListSupplier)
                {
                    if (string.IsNullOrEmpty(sp.supplier_id))
                    {
                        return "供应商代号不能为空！";
                    }
                    if (string.IsNullOrEmpty(sp.supplier_name))
                    {
                        return "供应商名称不能为空！";
                    }
                    // Existence is checked by supplier_id only, which decides between the insert
                    // and update branches below.
                    if (dtWork.GetDataSet("select supplier_id from supplier where supplier_id='" +
                        sqlString(sp.supplier_id) + "'", "tmpExist", ref tempDs) == false)
                    {
                        return "查找数据失败！";
                    }
                    // supplier_na is the name cut to 12 width units by getString, so an ASCII name
                    // keeps its first 12 characters.
                    tempNa = getString(sp.supplier_name, 12);
                    if (tempDs.Tables["tmpExist"].Rows.Count == 0)
                    {
                        // A new supplier row gets only the id, names and contact fields;
                        // uprecndate is not set on insert.
                        if (dtWork.ExecuteSQL("insert into supplier(supplier_id,supplier_name,supplier_na,link,tel,fax,mobile,corpaddr" +
                            ")  values('" + sqlString(sp.supplier_id) + "','" + sqlString(sp.supplier_name) + "','" + sqlString(tempNa) + "','" + sqlString(sp.link) +
                          "','" + sqlString(sp.tel) + "','" + sqlString(sp.fax) + "','" + sqlString(sp.mobile) + "','" + sqlString(sp.corpaddr) + "')") == false)
                        {
                            return "新增写入CCS数据失败！";
                        }
                    }
                    else
                    {
                        // The update rewrites names and contacts from the item and stamps
                        // uprecndate with the current server time.
                        if (dtWork.ExecuteSQL("update supplier set supplier_name='" + sqlString(sp.supplier_name) + "',supplier_na='" + sqlString(tempNa)
                            + "',link='" + sqlString(sp.link) + "',tel='" + sqlString(sp.tel) + "',fax='" + sqlString(sp.fax) + "',mobile='" + sqlString(sp.mobile) + "',corpaddr='"
                            + sqlString(sp.corpaddr) + "',uprecndate='" + DateTime.Now.ToString() + "' where  supplier_id = '" + sqlString(sp.supplier_id) + "' ") == false)
                        {
                            return "新增修改CCS数据失败！";
                        }
                    }
                }
                result = "0";
            }
            catch (Exception ex)
            {
                result = ex.Message.ToString().Trim();
            }

            return result;
        }


        /// <summary>
        /// Inserts or updates warehouses keyed by stock_id; only the name is stored besides the
        /// key. The other document methods later require these ids to exist.
        /// </summary>
        [WebMethod(true)]
        public string CcsSapStockChange(List<StockList> pListStock)
        {
            DataSet tempDs;
            string result;
            try
            {
                //Get StockList
                tempDs = new DataSet();
                foreach (StockList st in pListStock)
                {
                    if (string.IsNullOrEmpty(st.stock_id))
                    {
                        return "仓库代号不能为空！";
                    }
                    if (string.IsNullOrEmpty(st.stock_name))
                    {
                        return "仓库名称不能为空！";
                    }
                    if (dtWork.GetDataSet("select stock_id from stock where stock_id='" +
                        sqlString(st.stock_id) + "'", "tmpExist", ref tempDs) == false)
                    {
                        return "查找数据失败！";
                    }
                    // No existing row leads to an insert of id and name; an existing row gets its
                    // name replaced and uprecndate stamped.
                    if (tempDs.Tables["tmpExist"].Rows.Count == 0)
                    {
                        if (dtWork.ExecuteSQL("insert into stock(stock_id,stock_name)" +
                            "  values('" + sqlString(st.stock_id) + "','" + sqlString(st.stock_name) + "')") == false)
                        {
                            return "新增写入CCS数据失败！";
                        }
                    }
                    else
                    {
                        if (dtWork.ExecuteSQL("update stock set stock_name='" + sqlString(st.stock_name) + "', uprecndate='" + DateTime.Now.ToString()
                            + "' where  stock_id = '" + sqlString(st.stock_id) + "' ") == false)
                        {
                            return "新增修改CCS数据失败！";
                        }
                    }
                }
                result = "0";
            }
            catch (Exception ex)
            {
                result = ex.Message.ToString().Trim();
            }
            return result;
        }

        /// <summary>
        /// Imports one purchase receipt or purchase return. Every list item is one detail line, and
        /// the first item supplies the header fields. The answer is ["0", document number] on
        /// success, ["0", ""] for an empty list and ["-1", message] on any failure. A document
        /// already stored under the same saplno and kind is overwritten only while its status is
        /// still the initial one. Otherwise a new number is generated.
        /// </summary>
        [WebMethod(true)]
        public string[] CcsSapPurChange(List<PurList> pListPur)
        {
            string[] tempReturnArray = null;
            DataTable tempPurList;
            DataSet tempDs;
            decimal tempPrice;
            int tempCase;
            string tempLnoKind, tempSapLno, tempPurchecklNo, tempSolno, tempCompany_id, tempStock_id, tempOpStatus;
            decimal tempSumQty;
            DataRow[] tempDetailRow;
            string tempPrex;
            int tempi;
            int tempj, tempk;
            string[] PostStr;
            try
            {

                tempPurList = new DataTable("PurCheck");
                // The table's columns are named after the PurList properties, so the string column
                // names read below ("purchecklno", "lnokind", "checkqty" …) depend on those
                // property names.
                tempPurList = ConvertListToDataTable(pListPur, "PurCheck");
                tempDs = new DataSet();
                tempPrice = 0;
                tempCase = 0;
                tempSapLno = "";
                tempPurchecklNo = "";
                tempSolno = "";
                tempLnoKind = "";
                tempCompany_id = "";
                tempStock_id = "";
                tempOpStatus = "";
                tempSumQty = 0;
                tempDetailRow = null;
                tempPrex = "";
                tempi = 0;

                // An empty list is answered as success with an empty document number, before any
                // database access.
                if (tempPurList.Rows.Count == 0)
                {
                    PostStr = new string[2];
                    PostStr[0] = "0";
                    PostStr[1] = tempPurchecklNo;
                    tempReturnArray = PostStr;
                    return tempReturnArray;
                }

                //检测外键是否正确
                tempSapLno = tempPurList.Rows[0]["purchecklno"].ToString().Trim();
                // Header values come only from the first row; differing supplier_id, stock_id or
                // purchecklno values on later rows are ignored. solno is an int, so its text is
                // never empty.
                tempSolno = tempPurList.Rows[0]["solno"].ToString().Trim();
                tempCompany_id = tempPurList.Rows[0]["supplier_id"].ToString().Trim();
                tempStock_id = tempPurList.Rows[0]["stock_id"].ToString().Trim();

                //厂商
                if (dtWork.GetDataSet("select supplier_id from supplier where supplier_id='" +
                   sqlString(tempCompany_id) + "'", "tmpExist", ref tempDs) == false)
                {
                    PostStr = new string[2];
                    PostStr[0] = "-1";
                    PostStr[1] = "查找CCS供应商资料失败！";
                    tempReturnArray = PostStr;
                    return tempReturnArray;
                }
                // The supplier and the warehouse must already exist, so suppliers and warehouses
                // have to be imported first.
                if (tempDs.Tables["tmpExist"].Rows.Count == 0)
                {
                    PostStr = new string[2];
                    PostStr[0] = "-1";
                    PostStr[1] = "当前供应商在CCS中不存在！";
                    tempReturnArray = PostStr;
                    return tempReturnArray;
                }
                //仓库
                if (dtWork.GetDataSet("select stock_id from stock where stock_id='" +
                  sqlString(tempStock_id) + "'", "tmpExist", ref tempDs) == false)
                {
                    PostStr = new string[2];
                    PostStr[0] = "-1";
                    PostStr[1] = "查找CCS仓库资料失败！";
                    tempReturnArray = PostStr;
                    return tempReturnArray;
                }
                if (tempDs.Tables["tmpExist"].Rows.Count == 0)
                {
                    PostStr = new string[2];
                    PostStr[0] = "-1";
                    PostStr[1] = "当前仓库在CCS中不存在！";
                    tempReturnArray = PostStr;
                    return tempReturnArray;
                }

                //Sap单号不能为空
                if (string.IsNullOrEmpty(tempSapLno))
                {
                    // This check runs after the two lookups, so a request with both an empty
                    // number and an unknown supplier reports the supplier.
                    PostStr = new string[2];
                    PostStr[0] = "-1";
                    PostStr[1] = "Sap单号不能为空！";
                    tempReturnArray = PostStr;
                    return tempReturnArray;
                }
                //2.判断是检验还是退货? 采购到货单(验收IN;退货OT)
                if (tempPurList.Rows[0]["lnokind"].ToString().Trim() == "10")
                {
                    // lnokind "10" selects a receipt ('验收单'); every other value, including empty,
                    // is treated as a return ('退货单').
                    tempLnoKind = "验收单";
                    // The existing document is found by saplno together with lnokind, so one
                    // caller number can exist once as a receipt and once as a return.
                    if (dtWork.GetDataSet("select purchecklno,opstatus from purcheck where saplno='" + sqlString(tempSapLno) +
                        "' and lnokind='验收单'", "tmpExist", ref tempDs) == false)
                    {
                        PostStr = new string[2];
                        PostStr[0] = "-1";
                        PostStr[1] = "查找CCS数据库中品检单号失败！";
                        tempReturnArray = PostStr;
                        return tempReturnArray;
                    }
                    if (tempDs.Tables["tmpExist"].Rows.Count != 0)
                    {
                        // Only a receipt still in status '未入库' may be rewritten; any other status
                        // returns -1 with the status named in brackets.
                        if (tempDs.Tables["tmpExist"].Rows[0]["opstatus"].ToString().Trim() != "未入库")
                        {
                            PostStr = new string[2];
                            PostStr[0] = "-1";
                            PostStr[1] = "该品检单[" + tempDs.Tables["tmpExist"].Rows[0]["opstatus"].ToString().Trim() + "],不能再修改！";
                            tempReturnArray = PostStr;
                            return tempReturnArray;
                        }
                        tempPurchecklNo = tempDs.Tables["tmpExist"].Rows[0]["purchecklno"].ToString().Trim();
                        // Case 2 means overwrite: details are merged into the existing document's
                        // number.
                        tempCase = 2;
                    }
                    else
                    {
                        //自动获取新单号
                        tempPrex = "PC-" + "00" + DateTime.Now.Year.ToString("D4").Substring(2, 2);
                        // The prefix is "PC-00" plus the last two digits of the current year, for
                        // example "PC-0024" in 2024; the highest number with that prefix is taken
                        // as the base.
                        if (dtWork.GetDataSet("select max(purchecklno) as purchecklno from purcheck where purchecklno like '" + sqlString(tempPrex) + "%'",
                          "tmpMaxLno", ref tempDs) == false)
                        {
                            PostStr = new string[2];
                            PostStr[0] = "-1";
                            PostStr[1] = "获取最大品检单号失败！";
                            tempReturnArray = PostStr;
                            return tempReturnArray;
                        }
                        // No numbers with this prefix yet, for example the first document of a
                        // year, starts at sequence 000001.
                        if (tempDs.Tables["tmpMaxLno"].Rows[0]["purchecklno"] is System.DBNull)
                        {
                            tempPurchecklNo = tempPrex.Trim() + "000001";
                        }
                        else
                        {
                            // Example: a max of "PC-0024000041" yields the six characters after
                            // the 7-character prefix, "000041", which parses to 41, so the new
                            // number is "PC-0024000042".
                            tempi = (int.Parse(tempDs.Tables["tmpMaxLno"].Rows[0]["purchecklno"].ToString().Trim().Substring(tempPrex.Trim().Length, 6)) + 1);
                            tempPurchecklNo = tempPrex.Trim() + tempi.ToString("D6");
                        }
                        // Case 1 means a brand-new document whose summary row is written with this
                        // initial status.
                        tempOpStatus = "未入库";
                        tempCase = 1;
                    }
                }
                else
                {
                    //退货
                    tempLnoKind = "退货单";
                    // Returns are matched the same way, by saplno together with kind '退货单'.
                    if (dtWork.GetDataSet("select purchecklno,opstatus from purcheck where saplno='" + sqlString(tempSapLno) +
                        "' and lnokind='退货单'", "tmpExist", ref tempDs) == false)
                    {
                        PostStr = new string[2];
                        PostStr[0] = "-1";
                        PostStr[1] = "查找CCS数据库中品检单号失败！";
                        tempReturnArray = PostStr;
                        return tempReturnArray;
                    }
                    if (tempDs.Tables["tmpExist"].Rows.Count != 0)
                    {
                        // A return is editable only while in status '未退货'.
                        if (tempDs.Tables["tmpExist"].Rows[0]["opstatus"].ToString().Trim() != "未退货")
                        {
                            PostStr = new string[2];
                            PostStr[0] = "-1";
                            PostStr[1] = "该退货单[" + tempDs.Tables["tmpExist"].Rows[0]["opstatus"].ToString().Trim() + "],不能再修改！";
                            tempReturnArray = PostStr;
                            return tempReturnArray;
                        }
                        tempPurchecklNo = tempDs.Tables["tmpExist"].Rows[0]["purchecklno"].ToString().Trim();
                        tempCase = 2;
                    }
                    else
                    {
                        //自动获取新单号
                        tempPrex = "0T-" + "00" + DateTime.Now.Year.ToString("D4").Substring(2, 2);
                        // Return numbers use "0T-00" plus the two-digit year and the same
                        // six-digit sequence, counted separately from the receipt prefix.
                        if (dtWork.GetDataSet("select max(purchecklno) as purchecklno from purcheck where purchecklno like '" + sqlString(tempPrex) + "%'",
                          "tmpMaxLno", ref tempDs) == false)
                        {
                            PostStr = new string[2];
                            PostStr[0] = "-1";
                            PostStr[1] = "获取最大品检退货单号失败！";
                            tempReturnArray = PostStr;
                            return tempReturnArray;
                        }
                        if (tempDs.Tables["tmpMaxLno"].Rows[0]["purchecklno"] is System.DBNull)
                        {
                            tempPurchecklNo = tempPrex.Trim() + "000001";
                        }
                        else
                        {
                            tempi = (int.Parse(tempDs.Tables["tmpMaxLno"].Rows[0]["purchecklno"].ToString().Trim().Substring(tempPrex.Trim().Length, 6)) + 1);
                            tempPurchecklNo = tempPrex.Trim() + tempi.ToString("D6");
                        }
                        tempOpStatus = "未退货";
                        tempCase = 1;
                    }

                }
                //3.汇总表和明细表写入
                //新增的时候需要先写明细表，再写汇总表,这样计算合计数量才真实
                if (tempCase == 1)
                {
                    // New document: each input line is written as a detail, and the running total
                    // becomes the quantity of the summary row inserted after the loop.
                    for (tempj = 0; tempj <= (tempPurList.Rows.Count - 1); tempj++)
                    {
                        //是否已经存在，覆盖本单则更新，否则写入
                        if (dtWork.GetDataSet("select product_id from purcheckdetail where product_id='" +
                           sqlString(tempPurList.Rows[tempj]["product_id"].ToString().Trim()) + "' and  purchecklno='" + sqlString(tempPurchecklNo) + "'", "tmpExist",
                           ref tempDs) == false)
                        {
                            PostStr = new string[2];
                            PostStr[0] = "-1";
                            PostStr[1] = "查找明细失败！";
                            tempReturnArray = PostStr;
                            return tempReturnArray;
                        }
                        // For a freshly numbered document, a detail can already exist only when
                        // the same product_id appears twice in the input; the repeat is skipped,
                        // so only its first quantity is written and counted.
                        if (tempDs.Tables["tmpExist"].Rows.Count == 0)
                        {
                            //获取单价
                            if (dtWork.GetDataSet(" select price from product where product_id='" +
                                  sqlString(tempPurList.Rows[tempj]["product_id"].ToString().Trim()) + "'", "tmpPrice", ref tempDs) == false)
                            {
                                PostStr = new string[2];
                                PostStr[0] = "-1";
                                PostStr[1] = "取产品单价失败！";
                                tempReturnArray = PostStr;
                                return tempReturnArray;
                            }
                            // The detail price is the product table's price, or 0 when the product
                            // id is not found there.
                            if (tempDs.Tables["tmpPrice"].Rows.Count != 0)
                            {
                                tempPrice = decimal.Parse(tempDs.Tables["tmpPrice"].Rows[0]["price"].ToString().Trim());
                            }
                            else
                            {
                                tempPrice = 0;
                            }
                            // Details start with disc 1 and okingoodqty 0. The quantity is
                            // re-parsed from the row text and appended unquoted.
                            if (dtWork.ExecuteSQL("insert into purcheckdetail(purchecklno,product_id,checkqty,price,disc,okingoodqty)" +
                                "  values('" + sqlString(tempPurchecklNo) + "','" + sqlString(tempPurList.Rows[tempj]["product_id"].ToString().Trim()) + "'," +
                                decimal.Parse(tempPurList.Rows[tempj]["checkqty"].ToString().Trim()) + "," + tempPrice + ",1,0)") == false)
                            {
                                PostStr = new string[2];
                                PostStr[0] = "-1";
                                PostStr[1] = "写入CCS品检明细表中失败！";
                                tempReturnArray = PostStr;
                                return tempReturnArray;
                            }
                            // The total feeds the summary insert, which records today's short date
                            // as purcheckdate, tokinstockqty 0, gmethod 0, the user 'system',
                            // fauditdate '1900-01-01', the chosen status and kind, and the
                            // caller's number in saplno.
                            tempSumQty = (tempSumQty + decimal.Parse(tempPurList.Rows[tempj]["checkqty"].ToString().Trim()));
                        }
                    }
                    //写入品检退货汇总表
                    if (dtWork.ExecuteSQL("insert into purcheck(purchecklno,supplier_id,purcheckdate,stock_id,tpurcheckqty,tokinstockqty,solno,gmethod, " +
                        "purchecksuser_id" +
                        ",memo1,fauditstatus,fauditdate,fauditsuser_id,fauditmemo,opstatus,lnostatus,lnokind,saplno)  values('" + sqlString(tempPurchecklNo) +
                         "','" + sqlString(tempCompany_id) + "','" + DateTime.Now.ToShortDateString() + "','" + sqlString(tempStock_id) + "'," + tempSumQty + ",0,'" +
                         sqlString(tempSolno) + "',0,'system','由SAP写入','已提交','1900-01-01','','','" + tempOpStatus +
                         "','交易','" + tempLnoKind + "','" + sqlString(tempSapLno) + "')") == false)
                    {
                        PostStr = new string[2];
                        PostStr[0] = "-1";
                        PostStr[1] = "写入CCS品检汇总表中失败！";
                        tempReturnArray = PostStr;
                        return tempReturnArray;
                    }

                }
                else if (tempCase == 2)
                {
                    //覆盖
                    for (tempj = 0; tempj <= (tempPurList.Rows.Count - 1); tempj++)
                    {
                        //是否已经存在，覆盖本单则更新，否则写入
                        if (dtWork.GetDataSet("select product_id from purcheckdetail where product_id='" +
                           sqlString(tempPurList.Rows[tempj]["product_id"].ToString().Trim()) + "' and  purchecklno='" + sqlString(tempPurchecklNo) + "'", "tmpExist",
                           ref tempDs) == false)
                        {
                            PostStr = new string[2];
                            PostStr[0] = "-1";
                            PostStr[1] = "查找明细失败！";
                            tempReturnArray = PostStr;
                            return tempReturnArray;
                        }

                        // Overwrite: a product already on the document only has its checkqty
                        // replaced, keeping its stored price. A product new to the document is
                        // inserted with the product table's price.
                        if (tempDs.Tables["tmpExist"].Rows.Count == 0)
                        {
                            //获取单价
                            if (dtWork.GetDataSet(" select price from product where product_id='" +
                             sqlString(tempPurList.Rows[tempj]["product_id"].ToString().Trim()) + "'", "tmpPrice", ref tempDs) == false)
                            {
                                PostStr = new string[2];
                                PostStr[0] = "-1";
                                PostStr[1] = "取产品单价失败！";
                                tempReturnArray = PostStr;
                                return tempReturnArray;
                            }
                            if (tempDs.Tables["tmpPrice"].Rows.Count != 0)
                            {
                                tempPrice = decimal.Parse(tempDs.Tables["tmpPrice"].Rows[0]["price"].ToString().Trim());
                            }
                            else
                            {
                                tempPrice = 0;
                            }
                            if (dtWork.ExecuteSQL("insert into purcheckdetail(purchecklno,product_id,checkqty,price,disc,okingoodqty)" +
                                "  values('" + sqlString(tempPurchecklNo) + "','" + sqlString(tempPurList.Rows[tempj]["product_id"].ToString().Trim()) + "'," +
                                decimal.Parse(tempPurList.Rows[tempj]["checkqty"].ToString().Trim()) + "," + tempPrice + ",1,0)") == false)
                            {
                                PostStr = new string[2];
                                PostStr[0] = "-1";
                                PostStr[1] = "写入CCS品检明细表中失败！";
                                tempReturnArray = PostStr;
                                return tempReturnArray;
                            }
                        }
                        else
                        {
                            // Only checkqty changes; price, disc and okingoodqty of the existing
                            // detail stay as stored.
                            if (dtWork.ExecuteSQL("update purcheckdetail set checkqty=" + decimal.Parse(tempPurList.Rows[tempj]["checkqty"].ToString().Trim())
                                + " where  product_id='" + sqlString(tempPurList.Rows[tempj]["product_id"].ToString().Trim()) +
                                "' and purchecklno='" + sqlString(tempPurchecklNo) + "'") == false)
                            {
                                PostStr = new string[2];
                                PostStr[0] = "-1";
                                PostStr[1] = "更新CCS品检明细表中失败！";
                                tempReturnArray = PostStr;
                                return tempReturnArray;
                            }
                        }
                        // Every input row adds its quantity here. If a product_id repeats, the
                        // second row updates the line to its own quantity, while both quantities
                        // are added to the total.
                        tempSumQty = (tempSumQty + decimal.Parse(tempPurList.Rows[tempj]["checkqty"].ToString().Trim()));
                    }
                    //本次未传入的旧明细：已入库的计入合计，未入库的删除
                    if (dtWork.GetDataSet("select product_id,checkqty,okingoodqty from purcheckdetail where purchecklno='" +
                            sqlString(tempPurchecklNo) + "'", "tmpOldDetail", ref tempDs) == false)
                    {
                        PostStr = new string[2];
                        PostStr[0] = "-1";
                        PostStr[1] = "查找明细失败！";
                        tempReturnArray = PostStr;
                        return tempReturnArray;
                    }
                    // The stored details are read after the writes above, so they include the
                    // lines just written. Those match an input row in the Select below and are
                    // left alone.
                    for (tempk = 0; tempk <= (tempDs.Tables["tmpOldDetail"].Rows.Count - 1); tempk++)
                    {
                        // DataTable.Select uses the same doubled-quote escape as SQL, so sqlString
                        // also keeps product ids containing a quote valid in this filter.
                        tempDetailRow = tempPurList.Select("product_id='" + sqlString(tempDs.Tables["tmpOldDetail"].Rows[tempk]["product_id"].ToString().Trim()) + "'");
                        if (tempDetailRow.Length == 0)
                        {
                            // A stored line missing from the input is kept and added to the total
                            // if anything was already received (okingoodqty not 0), and deleted
                            // otherwise. Example: old lines A (5, received 2) and B (3, received
                            // 0) with input C=4 give C inserted, A kept, B deleted, total 9. That
                            // total then replaces tpurcheckqty along with supplier and stock.
                            if (decimal.Parse(tempDs.Tables["tmpOldDetail"].Rows[tempk]["okingoodqty"].ToString().Trim()) != 0)
                            {
                                tempSumQty += decimal.Parse(tempDs.Tables["tmpOldDetail"].Rows[tempk]["checkqty"].ToString().Trim());
                            }
                            else
                            {
                                if (dtWork.ExecuteSQL("delete from purcheckdetail where product_id='" + sqlString(tempDs.Tables["tmpOldDetail"].Rows[tempk]["product_id"].ToString().Trim())
                                    + "' and  purchecklno='" + sqlString(tempPurchecklNo) + "'") == false)
                                {
                                    PostStr = new string[2];
                                    PostStr[0] = "-1";
                                    PostStr[1] = "删除明细失败！";
                                    tempReturnArray = PostStr;
                                    return tempReturnArray;
                                }
                            }
                        }
                    }

                    //更新汇总表
                    if (dtWork.ExecuteSQL("update purcheck set tpurcheckqty=" + tempSumQty + ",supplier_id='" + sqlString(tempCompany_id.Trim()) + "',stock_id='" + sqlString(tempStock_id.Trim()) +
                                "' where purchecklno='" + sqlString(tempPurchecklNo) + "'") == false)
                    {
                        PostStr = new string[2];
                        PostStr[0] = "-1";
                        PostStr[1] = "更新品检退货汇总表失败！";
                        tempReturnArray = PostStr;
                        return tempReturnArray;
                    }
                }

                // Success returns "0" and the document number, the existing one for an overwrite
                // or the generated one for a new document.
                PostStr = new string[2];
                PostStr[0] = "0";
                PostStr[1] = tempPurchecklNo;
                tempReturnArray = PostStr;
            }
            catch (Exception ex)
            {
                // Any exception, such as a date-free but malformed max number failing int.Parse,
                // is answered as -1 with its message; detail rows written before the exception
                // stay written.
                PostStr = new string[2];
                PostStr[0] = "-1";
                PostStr[1] = ex.Message.ToString().Trim();
                tempReturnArray = PostStr;
            }

            return tempReturnArray;
        }

        /// <summary>
        /// 配货单导入
        /// </summary>
        /// <param name="pListPeiGood"></param>
        /// <returns></returns>
        [WebMethod(true)]
        public string[] CcsSapPeiGoodChange(List<PeiGoodList> pListPeiGood)
        {
            // Imports one distribution document (lnokind "30", '交货单') or distribution return
            // ('退货单'). The steps and answer match CcsSapPurChange, with three differences: the
            // brand and the company, either agent or retailer, must also exist, and the header
            // date comes from the input. New numbers for distribution documents use the brand's
            // own lnoprefix, and each new line may take price and discount from tnomalset.
            string[] tempReturnArray = null;
            DataTable tempPeiGoodList;
            DataSet tempDs;
            decimal tempPrice;
            int tempCase;
            string tempLnoKind, tempSapLno, tempPeiGoodLNo, tempCompany_id,
             tempStock_id, tempOpStatus;
            decimal tempSumQty;
            DataRow[] tempDetailRow;
            string tempPrex;
            int tempi;
            int tempj, tempk;
            string[] PostStr;
            string tempSapDate;
            string tempBrand;
            decimal tempDisc;
            try
            {
                tempPeiGoodList = new DataTable("PeiGood");
                // Columns are named after the PeiGoodList properties, which the string column
                // names below depend on.
                tempPeiGoodList = ConvertListToDataTable(pListPeiGood, "PeiGood");
                tempDs = new DataSet();
                tempPrice = 0;
                tempCase = 0;
                tempSapLno = "";
                tempPeiGoodLNo = "";
                tempLnoKind = "";
                tempCompany_id = "";
                tempStock_id = "";
                tempOpStatus = "";
                tempBrand = "";
                tempSapDate = "";
                tempSumQty = 0;
                tempDetailRow = null;
                tempPrex = "";
                tempi = 0;
                // disc is a fraction of the price: 1 means full price, and it stays 1 unless a
                // tnomalset row supplies a value.
                tempDisc = 1;

                // An empty list is answered as ["0", ""] without database access.
                if (tempPeiGoodList.Rows.Count == 0)
                {
                    PostStr = new string[2];
                    PostStr[0] = "0";
                    PostStr[1] = tempPeiGoodLNo;
                    tempReturnArray = PostStr;
                    return tempReturnArray;
                }

                //检测外键是否正确
                tempSapLno = tempPeiGoodList.Rows[0]["peigoodlno"].ToString().Trim();
                // brand_name, date, company and warehouse are taken only from the first row.
                tempBrand = tempPeiGoodList.Rows[0]["brand_name"].ToString().Trim();
                // peigooddate must be at least eight characters in yyyyMMdd order: "20240315"
                // becomes "2024-03-15". A shorter value, including empty, throws in Substring and
                // comes back as -1 with the exception message.
                tempSapDate = tempPeiGoodList.Rows[0]["peigooddate"].ToString().Trim().Substring(0, 4) + "-" +
                    tempPeiGoodList.Rows[0]["peigooddate"].ToString().Trim().Substring(4, 2) + "-" +
                    tempPeiGoodList.Rows[0]["peigooddate"].ToString().Trim().Substring(6, 2);
                tempCompany_id = tempPeiGoodList.Rows[0]["company_id"].ToString().Trim();
                tempStock_id = tempPeiGoodList.Rows[0]["stock_id"].ToString().Trim();

                //判断外键是否存在
                //品牌
                if (dtWork.GetDataSet("select brand_name from brand where brand_name='" +
                   sqlString(tempBrand) + "'", "tmpExist", ref tempDs) == false)
                {
                    PostStr = new string[2];
                    PostStr[0] = "-1";
                    PostStr[1] = "查找CCS品牌资料失败！";
                    tempReturnArray = PostStr;
                    return tempReturnArray;
                }
                // Unlike CcsSapProductChange, this method does not create a missing brand; the
                // document is refused.
                if (tempDs.Tables["tmpExist"].Rows.Count == 0)
                {
                    PostStr = new string[2];
                    PostStr[0] = "-1";
                    PostStr[1] = "当前品牌资料在CCS中不存在！";
                    tempReturnArray = PostStr;
                    return tempReturnArray;
                }

                //代理商
                if (dtWork.GetDataSet("select company_id from company where company_id='" +
                   sqlString(tempCompany_id) + "' and (compkind='代理商' or compkind='零售商')", "tmpExist", ref tempDs) == false)
                {
                    PostStr = new string[2];
                    PostStr[0] = "-1";
                    PostStr[1] = "查找CCS代理商资料失败！";
                    tempReturnArray = PostStr;
                    return tempReturnArray;
                }
                // The company may be an agent ('代理商') or a retailer ('零售商'); rows of any other
                // compkind do not satisfy the check.
                if (tempDs.Tables["tmpExist"].Rows.Count == 0)
                {
                    PostStr = new string[2];
                    PostStr[0] = "-1";
                    PostStr[1] = "当前代理商在CCS中不存在！";
                    tempReturnArray = PostStr;
                    return tempReturnArray;
                }

                //仓库
                if (dtWork.GetDataSet("select stock_id from stock where stock_id='" +
                  sqlString(tempStock_id) + "'", "tmpExist", ref tempDs) == false)
                {
                    PostStr = new string[2];
                    PostStr[0] = "-1";
                    PostStr[1] = "查找CCS仓库资料失败！";
                    tempReturnArray = PostStr;
                    return tempReturnArray;
                }
                if (tempDs.Tables["tmpExist"].Rows.Count == 0)
                {
                    PostStr = new string[2];
                    PostStr[0] = "-1";
                    PostStr[1] = "当前仓库在CCS中不存在！";
                    tempReturnArray = PostStr;
                    return tempReturnArray;
                }

                //Sap单号不能为空
                if (string.IsNullOrEmpty(tempSapLno))
                {
                    // The caller's number is checked only after the brand, company and warehouse
                    // lookups have passed.
                    PostStr = new string[2];
                    PostStr[0] = "-1";
                    PostStr[1] = "Sap单号不能为空！";
                    tempReturnArray = PostStr;
                    return tempReturnArray;
                }

                // Only "30" selects '交货单'; any other lnokind value files the document as a return.
                if (tempPeiGoodList.Rows[0]["lnokind"].ToString().Trim() == "30")
                {
                    //交货单
                    tempLnoKind = "交货单";
                    if (dtWork.GetDataSet("select peigoodlno,opstatus from peigdno where saplno='" + sqlString(tempSapLno) + "' and lnokind='交货单' ",
                        "tmpExist", ref tempDs) == false)
                    {
                        PostStr = new string[2];
                        PostStr[0] = "-1";
                        PostStr[1] = "查找CCS数据库中配货单号失败！";
                        tempReturnArray = PostStr;
                        return tempReturnArray;
                    }
                    if (tempDs.Tables["tmpExist"].Rows.Count != 0)
                    {
                        // A distribution document is editable only in status '未发货'.
                        if (tempDs.Tables["tmpExist"].Rows[0]["opstatus"].ToString().Trim() != "未发货")
                        {
                            PostStr = new string[2];
                            PostStr[0] = "-1";
                            PostStr[1] = "该配货单[" + tempDs.Tables["tmpExist"].Rows[0]["opstatus"].ToString().Trim() + "],不能再修改！";
                            tempReturnArray = PostStr;
                            return tempReturnArray;
                        }
                        tempPeiGoodLNo = tempDs.Tables["tmpExist"].Rows[0]["peigoodlno"].ToString().Trim();
                        tempCase = 2;
                    }
                    else
                    {
                        //自动获取新单号
                        if (dtWork.GetDataSet("select lnoprefix from brand where brand_name='" +
                                sqlString(tempBrand) + "'",
                              "tmpBrandQianZhui", ref tempDs) == false)
                        {
                            PostStr = new string[2];
                            PostStr[0] = "-1";
                            PostStr[1] = "从品牌资料中获取配货单号前缀失败！";
                            tempReturnArray = PostStr;
                            return tempReturnArray;
                        }
                        // The number prefix is the brand's lnoprefix. When the brand row is
                        // missing or its prefix is empty, it falls back to "PE-00" plus the
                        // two-digit year, for example "PE-0024".
                        if (tempDs.Tables["tmpBrandQianZhui"].Rows.Count == 0)
                        {
                            tempPrex = "PE-" + "00" + DateTime.Now.Year.ToString("D4").Substring(2, 2);
                        }
                        else
                        {
                            tempPrex = tempDs.Tables["tmpBrandQianZhui"].Rows[0]["lnoprefix"].ToString().Trim();

                            if (string.IsNullOrEmpty(tempPrex))
                            {
                                tempPrex = "PE-" + "00" + DateTime.Now.Year.ToString("D4").Substring(2, 2);
                            }
                        }

                        if (dtWork.GetDataSet("select max(peigoodlno) as peigoodlno from peigdno where peigoodlno like '" + sqlString(tempPrex) + "%'",
                          "tmpMaxLno", ref tempDs) == false)
                        {
                            PostStr = new string[2];
                            PostStr[0] = "-1";
                            PostStr[1] = "获取最大配货单号失败！";
                            tempReturnArray = PostStr;
                            return tempReturnArray;
                        }
                        // No number with the prefix yet starts the five-digit sequence at 00001.
                        if (tempDs.Tables["tmpMaxLno"].Rows[0]["peigoodlno"] is System.DBNull)
                        {
                            tempPeiGoodLNo = tempPrex.Trim() + "00001";
                        }
                        else
                        {
                            // Example: prefix "PE-0024" and max "PE-002400123" give the five
                            // characters after position 7, "00123", so the new number is
                            // "PE-002400124". A brand prefix of any length works the same way,
                            // since the offset is the prefix length.
                            tempi = (int.Parse(tempDs.Tables["tmpMaxLno"].Rows[0]["peigoodlno"].ToString().Trim().Substring(tempPrex.Trim().Length, 5)) + 1);
                            tempPeiGoodLNo = tempPrex.Trim() + tempi.ToString("D5");
                        }
                        tempOpStatus = "未发货";
                        tempCase = 1;
                    }
                }
                else
                {
                    //退货单
                    tempLnoKind = "退货单";

                    if (dtWork.GetDataSet("select peigoodlno,opstatus from peigdno where saplno='" + sqlString(tempSapLno) + "' and lnokind='退货单' ",
                        "tmpExist", ref tempDs) == false)
                    {
                        PostStr = new string[2];
                        PostStr[0] = "-1";
                        PostStr[1] = "查找CCS数据库中配货单号失败！";
                        tempReturnArray = PostStr;
                        return tempReturnArray;
                    }
                    if (tempDs.Tables["tmpExist"].Rows.Count != 0)
                    {
                        if (tempDs.Tables["tmpExist"].Rows[0]["opstatus"].ToString().Trim() != "未退货")
                        {
                            PostStr = new string[2];
                            PostStr[0] = "-1";
                            PostStr[1] = "该退货单[" + tempDs.Tables["tmpExist"].Rows[0]["opstatus"].ToString().Trim() + "],不能再修改！";
                            tempReturnArray = PostStr;
                            return tempReturnArray;
                        }
                        tempPeiGoodLNo = tempDs.Tables["tmpExist"].Rows[0]["peigoodlno"].ToString().Trim();
                        tempCase = 2;
                    }
                    else
                    {
                        //自动获取新单号
                        tempPrex = "PT-" + "00" + DateTime.Now.Year.ToString("D4").Substring(2, 2);
                        // Distribution returns always use "PT-00" plus the two-digit year,
                        // regardless of the brand's prefix.
                        if (dtWork.GetDataSet("select max(peigoodlno) as peigoodlno from peigdno where peigoodlno like '" + sqlString(tempPrex) + "%'",
                          "tmpMaxLno", ref tempDs) == false)
                        {
                            PostStr = new string[2];
                            PostStr[0] = "-1";
                            PostStr[1] = "获取最大退货单号失败！";
                            tempReturnArray = PostStr;
                            return tempReturnArray;
                        }
                        if (tempDs.Tables["tmpMaxLno"].Rows[0]["peigoodlno"] is System.DBNull)
                        {
                            tempPeiGoodLNo = tempPrex.Trim() + "00001";
                        }
                        else
                        {
                            tempi = (int.Parse(tempDs.Tables["tmpMaxLno"].Rows[0]["peigoodlno"].ToString().Trim().Substring(tempPrex.Trim().Length, 5)) + 1);
                            tempPeiGoodLNo = tempPrex.Trim() + tempi.ToString("D5");
                        }
                        tempOpStatus = "未退货";
                        tempCase = 1;
                    }

                }

                //新增的时候需要先写明细表，再写汇总表
                if (tempCase == 1)
                {
                    // New document: details are written first and their quantities summed for the
                    // summary row inserted after the loop.
                    for (tempj = 0; tempj <= (tempPeiGoodList.Rows.Count - 1); tempj++)
                    {

                        if (dtWork.GetDataSet(" select product_id from peigddetail where product_id='" +
                            sqlString(tempPeiGoodList.Rows[tempj]["product_id"].ToString().Trim()) + "' and  peigoodlno='" + sqlString(tempPeiGoodLNo) + "'",
                            "tmpExist",
                            ref tempDs) == false)
                        {
                            PostStr = new string[2];
                            PostStr[0] = "-1";
                            PostStr[1] = "查找明细失败！";
                            tempReturnArray = PostStr;
                            return tempReturnArray;
                        }

                        // As in the purchase import, a repeated product_id in a new document finds
                        // its own first insert and is skipped.
                        if (tempDs.Tables["tmpExist"].Rows.Count == 0)
                        {
                            //获取单价
                            if (dtWork.GetDataSet(" select price from product where product_id='" +
                                  sqlString(tempPeiGoodList.Rows[tempj]["product_id"].ToString().Trim()) + "'", "tmpPrice", ref tempDs) == false)
                            {
                                PostStr = new string[2];
                                PostStr[0] = "-1";
                                PostStr[1] = "取产品单价失败！";
                                tempReturnArray = PostStr;
                                return tempReturnArray;
                            }
                            if (tempDs.Tables["tmpPrice"].Rows.Count != 0)
                            {
                                tempPrice = decimal.Parse(tempDs.Tables["tmpPrice"].Rows[0]["price"].ToString().Trim());
                            }
                            else
                            {
                                tempPrice = 0;
                            }

                            // Reset per line so that a discount found for an earlier product is
                            // not carried over to this one.
                            tempDisc = 1;
                            //总公司设置了价格和折扣时取总公司的设置
                            if (dtWork.GetDataSet(" select price,disc from tnomalset where product_id='" +
                          sqlString(tempPeiGoodList.Rows[tempj]["product_id"].ToString().Trim()) + "' and  onecompany_id='" + sqlString(tempCompany_id) + "' ", "tmpPrice",
                          ref tempDs) == false)
                            {
                                PostStr = new string[2];
                                PostStr[0] = "-1";
                                PostStr[1] = "取总公司发货单价失败！";
                                tempReturnArray = PostStr;
                                return tempReturnArray;

                            }
                            // A tnomalset row for this product and onecompany_id equal to the
                            // document's company replaces the product price, and its disc, stored
                            // as a percentage, is divided by 100: 85 becomes 0.85. The lookup
                            // reuses the "tmpPrice" table name, so the count read here is that of
                            // the override query.
                            if (tempDs.Tables["tmpPrice"].Rows.Count != 0)
                            {
                                tempPrice = decimal.Parse(tempDs.Tables["tmpPrice"].Rows[0]["price"].ToString().Trim());
                                tempDisc = decimal.Parse(tempDs.Tables["tmpPrice"].Rows[0]["disc"].ToString().Trim()) / 100;
                            }


                            // New details start with oksendqty 0; quantity, price and disc are
                            // appended unquoted as decimal text.
                            if (dtWork.ExecuteSQL("insert into peigddetail(peigoodlno,product_id,peigoodqty,price,disc,oksendqty) " +
                                " values('" + sqlString(tempPeiGoodLNo) + "','" + sqlString(tempPeiGoodList.Rows[tempj]["product_id"].ToString().Trim()) + "'," +
                                decimal.Parse(tempPeiGoodList.Rows[tempj]["peigoodqty"].ToString().Trim())
                            + "," + tempPrice + "," + tempDisc + ",0)") == false)
                            {
                                PostStr = new string[2];
                                PostStr[0] = "-1";
                                PostStr[1] = "写入CCS配货明细表中失败！";
                                tempReturnArray = PostStr;
                                return tempReturnArray;
                            }

                            // The total becomes sumpeigoodqty of the summary row. That row uses
                            // the caller's date as peigooddate and stores the brand and company.
                            // It gets sumoksendqty 0, an empty solno, user 'system', the initial
                            // status and kind, and the caller's number in saplno.
                            tempSumQty = (tempSumQty + decimal.Parse(tempPeiGoodList.Rows[tempj]["peigoodqty"].ToString().Trim()));

                        }

                    }
                    //写入配货汇总表
                    if (dtWork.ExecuteSQL("insert into peigdno(peigoodlno,company_id,peigooddate,stock_id,brand_name,sumpeigoodqty,sumoksendqty,solno,gmethod, " +
                        "peigoodsuser_id" +
                        ",memo1,fauditstatus,fauditdate,fauditsuser_id,fauditmemo,opstatus,lnostatus,lnokind,saplno)  values('" + sqlString(tempPeiGoodLNo) +
                         "','" + sqlString(tempCompany_id) + "','" + sqlString(tempSapDate)
                          + "','" + sqlString(tempStock_id) + "','" + sqlString(tempBrand) + "'," + tempSumQty + ",0,'',0,'system','由SAP写入','已提交'" +
                          ",'1900-01-01','','','" + tempOpStatus + "','交易','" + tempLnoKind + "','" + sqlString(tempSapLno) + "')") == false)
                    {
                        PostStr = new string[2];
                        PostStr[0] = "-1";
                        PostStr[1] = "写入CCS配货汇总表中失败！";
                        tempReturnArray = PostStr;
                        return tempReturnArray;
                    }

                }
                else if (tempCase == 2)
                {
                    //覆盖
                    for (tempj = 0; tempj <= (tempPeiGoodList.Rows.Count - 1); tempj++)
                    {
                        //是否已经存在，覆盖本单则更新，否则写入
                        if (dtWork.GetDataSet("select product_id from peigddetail where product_id='" +
                              sqlString(tempPeiGoodList.Rows[tempj]["product_id"].ToString().Trim()) + "' and  peigoodlno='" + sqlString(tempPeiGoodLNo) + "'", "tmpExist",
                              ref tempDs) == false)
                        {
                            PostStr = new string[2];
                            PostStr[0] = "-1";
                            PostStr[1] = "查找明细失败！";
                            tempReturnArray = PostStr;
                            return tempReturnArray;
                        }

                        // A product new to an existing document gets the same price and tnomalset
                        // override lookup as in a new document.
                        if (tempDs.Tables["tmpExist"].Rows.Count == 0)
                        {
                            //获取单价
                            if (dtWork.GetDataSet(" select price from product where product_id='" +
                              sqlString(tempPeiGoodList.Rows[tempj]["product_id"].ToString().Trim()) + "'", "tmpPrice", ref tempDs) == false)
                            {
                                PostStr = new string[2];
                                PostStr[0] = "-1";
                                PostStr[1] = "取产品单价失败！";
                                tempReturnArray = PostStr;
                                return tempReturnArray;
                            }
                            if (tempDs.Tables["tmpPrice"].Rows.Count != 0)
                            {
                                tempPrice = decimal.Parse(tempDs.Tables["tmpPrice"].Rows[0]["price"].ToString().Trim());
                            }
                            else
                            {
                                tempPrice = 0;
                            }

                            tempDisc = 1;
                            //总公司设置了价格和折扣时取总公司的设置
                            if (dtWork.GetDataSet(" select price,disc from tnomalset where product_id='" +
                          sqlString(tempPeiGoodList.Rows[tempj]["product_id"].ToString().Trim()) + "' and  onecompany_id='" + sqlString(tempCompany_id) + "' ", "tmpPrice",
                          ref tempDs) == false)
                            {
                                PostStr = new string[2];
                                PostStr[0] = "-1";
                                PostStr[1] = "取总公司发货单价失败！";
                                tempReturnArray = PostStr;
                                return tempReturnArray;

                            }
                            if (tempDs.Tables["tmpPrice"].Rows.Count != 0)
                            {
                                tempPrice = decimal.Parse(tempDs.Tables["tmpPrice"].Rows[0]["price"].ToString().Trim());
                                tempDisc = decimal.Parse(tempDs.Tables["tmpPrice"].Rows[0]["disc"].ToString().Trim()) / 100;
                            }


                            if (dtWork.ExecuteSQL("insert into peigddetail(peigoodlno,product_id,peigoodqty,price,disc,oksendqty) " +
                                 " values('" + sqlString(tempPeiGoodLNo) + "','" + sqlString(tempPeiGoodList.Rows[tempj]["product_id"].ToString().Trim()) + "'," +
                                 decimal.Parse(tempPeiGoodList.Rows[tempj]["peigoodqty"].ToString().Trim())
                             + "," + tempPrice + "," + tempDisc + ",0)") == false)
                            {
                                PostStr = new string[2];
                                PostStr[0] = "-1";
                                PostStr[1] = "写入CCS配货明细表中失败！";
                                tempReturnArray = PostStr;
                                return tempReturnArray;
                            }
                        }
                        else
                        {
                            // An existing line only has peigoodqty replaced; its stored price and
                            // disc are kept.
                            if (dtWork.ExecuteSQL("update peigddetail set peigoodqty=" + decimal.Parse(tempPeiGoodList.Rows[tempj]["peigoodqty"].ToString().Trim())
                                + " where  product_id='" + sqlString(tempPeiGoodList.Rows[tempj]["product_id"].ToString().Trim()) +
                                "' and peigoodlno='" + sqlString(tempPeiGoodLNo) + "'") == false)
                            {
                                PostStr = new string[2];
                                PostStr[0] = "-1";
                                PostStr[1] = "更新CCS配货明细表中失败！";
                                tempReturnArray = PostStr;
                                return tempReturnArray;
                            }
                        }

                        // Every input row is added, so the total covers updated and newly inserted
                        // lines alike.
                        tempSumQty = (tempSumQty + decimal.Parse(tempPeiGoodList.Rows[tempj]["peigoodqty"].ToString().Trim()));

                    }
                    //本次未传入的旧明细：已发货的计入合计，未发货的删除
                    if (dtWork.GetDataSet("select product_id,peigoodqty,oksendqty from peigddetail where peigoodlno='" +
                            sqlString(tempPeiGoodLNo) + "'", "tmpOldDetail", ref tempDs) == false)
                    {
                        PostStr = new string[2];
                        PostStr[0] = "-1";
                        PostStr[1] = "查找明细失败！";
                        tempReturnArray = PostStr;
                        return tempReturnArray;
                    }
                    // Stored lines not in the input are kept and counted if anything was already
                    // shipped (oksendqty not 0), and deleted otherwise. The summary then gets the
                    // new total, brand, company and warehouse.
                    for (tempk = 0; tempk <= (tempDs.Tables["tmpOldDetail"].Rows.Count - 1); tempk++)
                    {
                        tempDetailRow = tempPeiGoodList.Select("product_id='" + sqlString(tempDs.Tables["tmpOldDetail"].Rows[tempk]["product_id"].ToString().Trim()) + "'");
                        if (tempDetailRow.Length == 0)
                        {
                            if (decimal.Parse(tempDs.Tables["tmpOldDetail"].Rows[tempk]["oksendqty"].ToString().Trim()) != 0)
                            {
                                tempSumQty += decimal.Parse(tempDs.Tables["tmpOldDetail"].Rows[tempk]["peigoodqty"].ToString().Trim());
                            }
                            else
                            {
                                if (dtWork.ExecuteSQL("delete from peigddetail where product_id='" + sqlString(tempDs.Tables["tmpOldDetail"].Rows[tempk]["product_id"].ToString().Trim())
                                    + "' and  peigoodlno='" + sqlString(tempPeiGoodLNo) + "'") == false)
                                {
                                    PostStr = new string[2];
                                    PostStr[0] = "-1";
                                    PostStr[1] = "删除明细失败！";
                                    tempReturnArray = PostStr;
                                    return tempReturnArray;
                                }
                            }
                        }
                    }

                    //更新汇总表
                    if (dtWork.ExecuteSQL("update peigdno set sumpeigoodqty=" + tempSumQty + ", brand_name='" + sqlString(tempBrand.Trim()) +
                        "', company_id='" + sqlString(tempCompany_id.Trim()) + "',stock_id='" + sqlString(tempStock_id.Trim()) +
                                "' where peigoodlno='" + sqlString(tempPeiGoodLNo) + "'") == false)
                    {
                        PostStr = new string[2];
                        PostStr[0] = "-1";
                        PostStr[1] = "更新配货汇总表失败！";
                        tempReturnArray = PostStr;
                        return tempReturnArray;
                    }
                }

                // Success returns "0" with the existing or newly generated document number.
                PostStr = new string[2];
                PostStr[0] = "0";
                PostStr[1] = tempPeiGoodLNo;
                tempReturnArray = PostStr;
            }
            catch (Exception ex)
            {
                PostStr = new string[2];
                PostStr[0] = "-1";
                PostStr[1] = ex.Message.ToString().Trim();
                tempReturnArray = PostStr;
            }

            return tempReturnArray;
        }


        [WebMethod(true)]
        public string[] CcsSapAllotsChange(List<AllotsList> pListAllots)
        {
            // Imports one stock transfer between two warehouses. It follows the same
            // header-from-first-row, find-or-number, details-then-summary flow as the purchase
            // import. One allots row per caller number is kept regardless of kind, and new
            // transfers are numbered "SD-00" plus the two-digit year with five digits. The answer
            // is the same two-element array.
            string[] tempReturnArray = null;
            DataTable tempAllotsList;
            DataSet tempDs;
            int tempCase;
            string tempSapLno, tempAllotsLNo, tempOutStock_id, tempInStock_id,
                tempSapDate, tempOpStatus;
            decimal tempPrice;
            decimal tempSumQty;
            DataRow[] tempDetailRow;
            string tempPrex;
            int tempi;
            int tempj, tempk;
            string[] PostStr;
            try
            {
                tempAllotsList = new DataTable("Allots");
                // Columns are named after the AllotsList properties: allotlno, outstock_id,
                // instock_id, allotdate, product_id, allotqty.
                tempAllotsList = ConvertListToDataTable(pListAllots, "Allots");
                tempDs = new DataSet();
                tempCase = 0;
                tempSapLno = "";
                tempAllotsLNo = "";
                tempOutStock_id = "";
                tempInStock_id = "";
                tempSapDate = "";
                tempOpStatus = "";
                tempPrice = 0;

                tempSumQty = 0;
                tempDetailRow = null;
                tempPrex = "";
                tempi = 0;

                // An empty list is answered as ["0", ""] before any query.
                if (tempAllotsList.Rows.Count == 0)
                {
                    PostStr = new string[2];
                    PostStr[0] = "0";
                    PostStr[1] = tempAllotsLNo;
                    tempReturnArray = PostStr;
                    return tempReturnArray;
                }

                //检测外键是否正确
                tempSapLno = tempAllotsList.Rows[0]["allotlno"].ToString().Trim();
                // The two warehouse ids and the date are read only from the first row.
                tempOutStock_id = tempAllotsList.Rows[0]["outstock_id"].ToString().Trim();
                tempInStock_id = tempAllotsList.Rows[0]["instock_id"].ToString().Trim();
                // allotdate must be at least eight characters, yyyyMMdd: "20240315" becomes
                // "2024-03-15"; anything shorter throws and is answered as -1 with the message.
                tempSapDate = tempAllotsList.Rows[0]["allotdate"].ToString().Trim().Substring(0, 4) + "-" +
                    tempAllotsList.Rows[0]["allotdate"].ToString().Trim().Substring(4, 2) + "-" +
                    tempAllotsList.Rows[0]["allotdate"].ToString().Trim().Substring(6, 2);

                //调出仓
                if (dtWork.GetDataSet("select stock_id from stock where stock_id='" +
                  sqlString(tempOutStock_id) + "'", "tmpExist", ref tempDs) == false)
                {
                    PostStr = new string[2];
                    PostStr[0] = "-1";
                    PostStr[1] = "查找CCS调出仓资料失败！";
                    tempReturnArray = PostStr;
                    return tempReturnArray;
                }
                // Both the source and the target warehouse must exist in stock.
                if (tempDs.Tables["tmpExist"].Rows.Count == 0)
                {
                    PostStr = new string[2];
                    PostStr[0] = "-1";
                    PostStr[1] = "当前调出仓在CCS中不存在！";
                    tempReturnArray = PostStr;
                    return tempReturnArray;
                }
                //调入仓
                if (dtWork.GetDataSet("select stock_id from stock where stock_id='" +
                 sqlString(tempInStock_id) + "'", "tmpExist", ref tempDs) == false)
                {
                    PostStr = new string[2];
                    PostStr[0] = "-1";
                    PostStr[1] = "查找CCS调入仓资料失败！";
                    tempReturnArray = PostStr;
                    return tempReturnArray;
                }
                if (tempDs.Tables["tmpExist"].Rows.Count == 0)
                {
                    PostStr = new string[2];
                    PostStr[0] = "-1";
                    PostStr[1] = "当前调入仓在CCS中不存在！";
                    tempReturnArray = PostStr;
                    return tempReturnArray;
                }

                //Sap单号不能为空
                if (string.IsNullOrEmpty(tempSapLno))
                {
                    PostStr = new string[2];
                    PostStr[0] = "-1";
                    PostStr[1] = "Sap单号不能为空！";
                    tempReturnArray = PostStr;
                    return tempReturnArray;
                }

                //是否存在
                if (dtWork.GetDataSet("select allotlno,opstatus from allots where saplno='" + sqlString(tempSapLno) + "'", "tmpExist", ref tempDs) == false)
                {
                    PostStr = new string[2];
                    PostStr[0] = "-1";
                    PostStr[1] = "查找CCS数据库中调拨单号失败！";
                    tempReturnArray = PostStr;
                    return tempReturnArray;
                }
                // The transfer is found by saplno alone, as transfers have no kind column in this
                // lookup.
                if (tempDs.Tables["tmpExist"].Rows.Count != 0)
                {
                    // Only a transfer in status '未调拨' may be rewritten.
                    if (tempDs.Tables["tmpExist"].Rows[0]["opstatus"].ToString().Trim() != "未调拨")
                    {
                        PostStr = new string[2];
                        PostStr[0] = "-1";
                        PostStr[1] = "该调拨单[" + tempDs.Tables["tmpExist"].Rows[0]["opstatus"].ToString().Trim() + "],不能再修改！";
                        tempReturnArray = PostStr;
                        return tempReturnArray;
                    }
                    tempAllotsLNo = tempDs.Tables["tmpExist"].Rows[0]["allotlno"].ToString().Trim();
                    tempCase = 2;
                }
                else
                {
                    //自动获取新单号
                    tempPrex = "SD-" + "00" + DateTime.Now.Year.ToString("D4").Substring(2, 2);
                    // Example: in 2024 the prefix is "SD-0024"; a max of "SD-002400009" yields
                    // "00009", giving the next number "SD-002400010", and no existing number
                    // yields "SD-002400001".
                    if (dtWork.GetDataSet("select max(allotlno) as allotlno from allots where allotlno like '" + sqlString(tempPrex) + "%'",
                      "tmpMaxLno", ref tempDs) == false)
                    {
                        PostStr = new string[2];
                        PostStr[0] = "-1";
                        PostStr[1] = "获取最大调拨单号失败！";
                        tempReturnArray = PostStr;
                        return tempReturnArray;
                    }
                    if (tempDs.Tables["tmpMaxLno"].Rows[0]["allotlno"] is System.DBNull)
                    {
                        tempAllotsLNo = tempPrex.Trim() + "00001";
                    }
                    else
                    {
                        tempi = (int.Parse(tempDs.Tables["tmpMaxLno"].Rows[0]["allotlno"].ToString().Trim().Substring(tempPrex.Trim().Length, 5)) + 1);
                        tempAllotsLNo = tempPrex.Trim() + tempi.ToString("D5");
                    }
                    tempOpStatus = "未调拨";
                    tempCase = 1;
                }

                //新增的时候需要先写明细表，再写汇总表
                if (tempCase == 1)
                {

                    // New transfer: details are inserted and summed, a repeated product_id is
                    // skipped after its first row, and the summary follows.
                    for (tempj = 0; tempj <= (tempAllotsList.Rows.Count - 1); tempj++)
                    {
                        //是否已经存在，覆盖本单则更新，否则写入
                        if (dtWork.GetDataSet("select product_id from allotdetail where product_id='" +
                           sqlString(tempAllotsList.Rows[tempj]["product_id"].ToString().Trim()) + "' and  allotlno='" + sqlString(tempAllotsLNo) + "'", "tmpExist",
                           ref tempDs) == false)
                        {
                            PostStr = new string[2];
                            PostStr[0] = "-1";
                            PostStr[1] = "查找明细失败！";
                            tempReturnArray = PostStr;
                            return tempReturnArray;
                        }

                        if (tempDs.Tables["tmpExist"].Rows.Count == 0)
                        {
                            //获取单价
                            if (dtWork.GetDataSet(" select price from product where product_id='" +
                                  sqlString(tempAllotsList.Rows[tempj]["product_id"].ToString().Trim()) + "'", "tmpPrice", ref tempDs) == false)
                            {
                                PostStr = new string[2];
                                PostStr[0] = "-1";
                                PostStr[1] = "取产品单价失败！";
                                tempReturnArray = PostStr;
                                return tempReturnArray;
                            }
                            if (tempDs.Tables["tmpPrice"].Rows.Count != 0)
                            {
                                tempPrice = decimal.Parse(tempDs.Tables["tmpPrice"].Rows[0]["price"].ToString().Trim());
                            }
                            else
                            {
                                tempPrice = 0;
                            }
                            // Transfer details hold only number, product and quantity, with okqty
                            // starting at 0.
                            if (dtWork.ExecuteSQL("insert into allotdetail(allotlno,product_id,allotqty,okqty)" +
                                "  values('" + sqlString(tempAllotsLNo) + "','" + sqlString(tempAllotsList.Rows[tempj]["product_id"].ToString().Trim()) + "'," +
                                decimal.Parse(tempAllotsList.Rows[tempj]["allotqty"].ToString().Trim()) + ",0)") == false)
                            {
                                PostStr = new string[2];
                                PostStr[0] = "-1";
                                PostStr[1] = "写入CCS调拨明细表中失败！";
                                tempReturnArray = PostStr;
                                return tempReturnArray;
                            }
                            // The total becomes tallotqty of the summary row. That row takes the
                            // caller's date, tokqty 0, user 'system', fauditdate '1900-01-01' and
                            // the caller's number in saplno.
                            tempSumQty = (tempSumQty + decimal.Parse(tempAllotsList.Rows[tempj]["allotqty"].ToString().Trim()));
                        }
                    }
                    //写入调拨汇总表
                    if (dtWork.ExecuteSQL("insert into allots(allotlno,allotdate,outstock_id,instock_id,tallotqty,tokqty,gmethod,opstatus,memo1,allotsuser_id" +
                        ",fauditstatus,fauditdate,fauditsuser_id,fauditmemo,saplno)  values('" + sqlString(tempAllotsLNo)
                         + "','" + sqlString(tempSapDate) + "','" + sqlString(tempOutStock_id) + "','" + sqlString(tempInStock_id) + "'," + tempSumQty + ",0,0,'" + tempOpStatus +
                         "','由SAP写入','system'," +
                          "'已提交','1900-01-01','','','" + sqlString(tempSapLno) + "')") == false)
                    {
                        PostStr = new string[2];
                        PostStr[0] = "-1";
                        PostStr[1] = "写入CCS调拨汇总表中失败！";
                        tempReturnArray = PostStr;
                        return tempReturnArray;
                    }

                }
                else if (tempCase == 2)
                {

                    // Overwrite: lines already on the transfer have their quantity replaced and
                    // new ones are inserted.
                    for (tempj = 0; tempj <= (tempAllotsList.Rows.Count - 1); tempj++)
                    {
                        //是否已经存在，覆盖本单则更新，否则写入
                        if (dtWork.GetDataSet("select product_id from allotdetail where product_id='" +
                           sqlString(tempAllotsList.Rows[tempj]["product_id"].ToString().Trim()) + "' and  allotlno='" + sqlString(tempAllotsLNo) + "'", "tmpExist",
                           ref tempDs) == false)
                        {
                            PostStr = new string[2];
                            PostStr[0] = "-1";
                            PostStr[1] = "查找明细失败！";
                            tempReturnArray = PostStr;
                            return tempReturnArray;
                        }

                        if (tempDs.Tables["tmpExist"].Rows.Count == 0)
                        {
                            //获取单价
                            if (dtWork.GetDataSet(" select price from product where product_id='" +
                             sqlString(tempAllotsList.Rows[tempj]["product_id"].ToString().Trim()) + "'", "tmpPrice", ref tempDs) == false)
                            {
                                PostStr = new string[2];
                                PostStr[0] = "-1";
                                PostStr[1] = "取产品单价失败！";
                                tempReturnArray = PostStr;
                                return tempReturnArray;
                            }
                            if (tempDs.Tables["tmpPrice"].Rows.Count != 0)
                            {
                                tempPrice = decimal.Parse(tempDs.Tables["tmpPrice"].Rows[0]["price"].ToString().Trim());
                            }
                            else
                            {
                                tempPrice = 0;
                            }

                            if (dtWork.ExecuteSQL("insert into allotdetail(allotlno,product_id,allotqty,okqty)" +
                                "  values('" + sqlString(tempAllotsLNo) + "','" + sqlString(tempAllotsList.Rows[tempj]["product_id"].ToString().Trim()) + "'," +
                                decimal.Parse(tempAllotsList.Rows[tempj]["allotqty"].ToString().Trim()) + ",0)") == false)
                            {
                                PostStr = new string[2];
                                PostStr[0] = "-1";
                                PostStr[1] = "写入CCS调拨明细表中失败！";
                                tempReturnArray = PostStr;
                                return tempReturnArray;
                            }
                        }
                        else
                        {
                            // Only allotqty changes on an existing line; okqty is left as stored.
                            if (dtWork.ExecuteSQL("update allotdetail set allotqty=" + decimal.Parse(tempAllotsList.Rows[tempj]["allotqty"].ToString().Trim())
                                + " where  product_id='" + sqlString(tempAllotsList.Rows[tempj]["product_id"].ToString().Trim()) +
                                "' and allotlno='" + sqlString(tempAllotsLNo) + "'") == false)
                            {
                                PostStr = new string[2];
                                PostStr[0] = "-1";
                                PostStr[1] = "更新CCS调拨明细表中失败！";
                                tempReturnArray = PostStr;
                                return tempReturnArray;
                            }
                        }
                        // Each input row adds its quantity, whether it was inserted or updated.
                        tempSumQty = (tempSumQty + decimal.Parse(tempAllotsList.Rows[tempj]["allotqty"].ToString().Trim()));
                    }
                    //本次未传入的旧明细：已调拨的计入合计，未调拨的删除
                    if (dtWork.GetDataSet("select product_id,allotqty,okqty from allotdetail where allotlno='" +
                            sqlString(tempAllotsLNo) + "'", "tmpOldDetail", ref tempDs) == false)
                    {
                        PostStr = new string[2];
                        PostStr[0] = "-1";
                        PostStr[1] = "查找明细失败！";
                        tempReturnArray = PostStr;
                        return tempReturnArray;
                    }
                    // Stored lines absent from the input are kept and counted when okqty is not 0,
                    // and deleted otherwise. The total and both warehouse ids then replace the
                    // summary's values.
                    for (tempk = 0; tempk <= (tempDs.Tables["tmpOldDetail"].Rows.Count - 1); tempk++)
                    {
                        tempDetailRow = tempAllotsList.Select("product_id='" + sqlString(tempDs.Tables["tmpOldDetail"].Rows[tempk]["product_id"].ToString().Trim()) + "'");
                        if (tempDetailRow.Length == 0)
                        {
                            if (decimal.Parse(tempDs.Tables["tmpOldDetail"].Rows[tempk]["okqty"].ToString().Trim()) != 0)
                            {
                                tempSumQty += decimal.Parse(tempDs.Tables["tmpOldDetail"].Rows[tempk]["allotqty"].ToString().Trim());
                            }
                            else
                            {
                                if (dtWork.ExecuteSQL("delete from allotdetail where product_id='" + sqlString(tempDs.Tables["tmpOldDetail"].Rows[tempk]["product_id"].ToString().Trim())
                                    + "' and  allotlno='" + sqlString(tempAllotsLNo) + "'") == false)
                                {
                                    PostStr = new string[2];
                                    PostStr[0] = "-1";
                                    PostStr[1] = "删除明细失败！";
                                    tempReturnArray = PostStr;
                                    return tempReturnArray;
                                }
                            }
                        }
                    }


                    //更新汇总表
                    if (dtWork.ExecuteSQL("update allots set tallotqty=" + tempSumQty + ",outstock_id='" + sqlString(tempOutStock_id.Trim()) + "',instock_id='" + sqlString(tempInStock_id.Trim()) +
                                "' where allotlno='" + sqlString(tempAllotsLNo) + "'") == false)
                    {
                        PostStr = new string[2];
                        PostStr[0] = "-1";
                        PostStr[1] = "更新调拨汇总表失败！";
                        tempReturnArray = PostStr;
                        return tempReturnArray;
                    }
                }

                // Success returns "0" with the existing or generated transfer number.
                PostStr = new string[2];
                PostStr[0] = "0";
                PostStr[1] = tempAllotsLNo;
                tempReturnArray = PostStr;
            }
            catch (Exception ex)
            {
                PostStr = new string[2];
                PostStr[0] = "-1";
                PostStr[1] = ex.Message.ToString().Trim();
                tempReturnArray = PostStr;
            }

            return tempReturnArray;
        }

        /// <summary>
        /// Doubles every single quote so that a value placed between quotes in SQL text or a
        /// DataTable filter stays one literal: "O'Neil" becomes "O''Neil". A null stays null, which
        /// string concatenation turns into an empty literal ''.
        /// </summary>
        private static string sqlString(string pValue)
        {
            if (pValue == null)
            {
                return null;
            }
            return pValue.Replace("'", "''");
        }

        /// <summary>
        /// Cuts a string to a display width of pLen, counting a character below code 128 as 1 unit
        /// and any other as 2. Example with pLen 5: "AB中文CD" counts A=1, B=2, 中=4, 文=6, so the
        /// result is "AB中". null or empty returns "".
        /// </summary>
        private string getString(string pStrValue, int pLen)
        {
            if (string.IsNullOrEmpty(pStrValue))
            {
                return "";
            }
            int tempLen = 0;
            string tempReturn = "";
            //判断ASCII 128为转折点，左边为英文
            for (int i = 0; i <= (pStrValue.Length - 1); i++)
            {
                // Each character is compared by its code with 128, so ASCII letters, digits and
                // punctuation count as narrow and every other character counts as wide.
                if (Convert.ToInt32(Convert.ToChar(pStrValue.Substring(i, 1))) < Convert.ToInt32(Convert.ToChar(128)))
                {
                    tempLen++;
                }
                else
                {
                    tempLen = tempLen + 2;
                }
                // tempLen only grows, so once a character pushes it past pLen no later character
                // is kept, even though the loop runs on to the end.
                if (tempLen <= pLen)
                {
                    tempReturn = tempReturn + pStrValue.Substring(i, 1);
                }
            }
            return tempReturn;
        }

        /// <summary>
        /// Turns a list of objects into a DataTable whose columns are the public properties of the
        /// first item's type, in reflection order and with their property types. An empty list
        /// yields a table with no columns and no rows, which the import methods detect through
        /// Rows.Count.
        /// </summary>
        public static DataTable ConvertListToDataTable(IList list, string cTableName)
        {
            //需要实例化一个DataTable
            DataTable dt = new DataTable(cTableName);
            //获取列名
            if (list.Count > 0)
            {
                //需要根据列名来增加Datatable的列数
                PropertyInfo[] pInfo = list[0].GetType().GetProperties();
                foreach (PropertyInfo p in pInfo)
                {
                    // Column names equal property names, so callers read values by those names,
                    // for example Rows[0]["purchecklno"].
                    dt.Columns.Add(p.Name, p.PropertyType);
                }
            }
            foreach (var item in list)
            {
                System.Collections.ArrayList columns = new System.Collections.ArrayList();
                // Each item's values are read through the first item's property list, in the same
                // order as the columns added above.
                PropertyInfo[] pInfo = list[0].GetType().GetProperties();
                foreach (PropertyInfo p in pInfo)
                {
                    var column = p.GetValue(item, null);
                    columns.Add(column);
                }
                //将某一类型的数组转化为object[],增加进Datatable中
                object[] newColumns = columns.ToArray();
                // The table has no primary key, so LoadDataRow adds every item as a new row in
                // list order; true marks the rows as unchanged.
                dt.LoadDataRow(newColumns, true);
            }
            return dt;
        }

        /// <summary>
        /// One product item for CcsSapProductChange; price is a decimal and is written into SQL
        /// without quotes, while the other members are strings.
        /// </summary>
        public class ProductList
        {
            public string productyear { get; set; }
            public string product_id { get; set; }
            public string product_name { get; set; }
            public string prodkind_name { get; set; }
            public string modelm { get; set; }
            public string colors { get; set; }
            public decimal price { get; set; }
            public string glasskflood { get; set; }
            public string glasspflood { get; set; }
        }

        /// <summary>
        /// One agent item for CcsSapCompanyChange; disc is a decimal stored as given, and corpaddr
        /// fills both corpaddr and sdaddr.
        /// </summary>
        public class CompanyList
        {
            public string company_id { get; set; }
            public string company_name { get; set; }
            public string link { get; set; }
            public string tel { get; set; }
            public string fax { get; set; }
            public string mobile { get; set; }
            public string corpaddr { get; set; }
            public decimal disc { get; set; }
            public string brand_name { get; set; }
        }

        /// <summary>
        /// One supplier item for CcsSapSupplierChange; supplier_id is the key and the name also
        /// yields the short name.
        /// </summary>
        public class SupplierList
        {
            public string supplier_id { get; set; }
            public string supplier_name { get; set; }
            public string link { get; set; }
            public string tel { get; set; }
            public string fax { get; set; }
            public string mobile { get; set; }
            public string corpaddr { get; set; }
        }

        /// <summary>
        /// One warehouse item for CcsSapStockChange: the key and the name.
        /// </summary>
        public class StockList
        {
            public string stock_id { get; set; }
            public string stock_name { get; set; }
        }

        /// <summary>
        /// One direct-run store item for CcsSapStraightChange. province, city and beat_name are
        /// matched by name against company and area rows, and the contact fields are copied onto
        /// any area, province or city row created for it.
        /// </summary>
        public class StraightList
        {
            public string company_id { get; set; }
            public string company_name { get; set; }
            public string city { get; set; }
            public string province { get; set; }
            public string beat_name { get; set; }
            public string brand_name { get; set; }
            public string link { get; set; }
            public string tel { get; set; }
            public string fax { get; set; }
            public string mobile { get; set; }
            public string corpaddr { get; set; }
        }

        /// <summary>
        /// One detail line of a purchase document. These property names become the DataTable
        /// columns read by CcsSapPurChange, so renaming one makes that lookup throw, and the call
        /// is answered as -1.
        /// </summary>
        public class PurList
        {
            public string lnokind { get; set; }
            public string purchecklno { get; set; }
            public int solno { get; set; }
            public string supplier_id { get; set; }
            public string stock_id { get; set; }
            public string product_id { get; set; }
            public decimal checkqty { get; set; }
        }

        /// <summary>
        /// One detail line of a distribution document; peigooddate is a yyyyMMdd string, and the
        /// header fields are taken from the first line only.
        /// </summary>
        public class PeiGoodList
        {
            public string lnokind { get; set; }
            public string peigoodlno { get; set; }
            public string company_id { get; set; }
            public string brand_name { get; set; }
            public string stock_id { get; set; }
            public string peigooddate { get; set; }
            public string product_id { get; set; }
            public decimal peigoodqty { get; set; }
        }

        /// <summary>
        /// One detail line of a transfer; allotdate is a yyyyMMdd string, and the warehouse ids are
        /// taken from the first line only.
        /// </summary>
        public class AllotsList
        {
            public string allotlno { get; set; }
            public string outstock_id { get; set; }
            public string instock_id { get; set; }
            public string allotdate { get; set; }
            public string product_id { get; set; }
            public decimal allotqty { get; set; }
        }

        /// <summary>
        /// A pair of strings, code and msg.
        /// </summary>
        public class ReturList
        {
            public string code { get; set; }
            public string msg { get; set; }
        }

        /// <summary>
        /// Item id, name and a price held as a string, unlike the decimal price of ProductList.
        /// </summary>
        public class InvWriteList
        {
            public string inv_id { get; set; }
            public string inv_name { get; set; }
            public string price { get; set; }
        }

        /// <summary>
        /// Same three string members as InvWriteList: id, name and price as text.
        /// </summary>
        public class InvReturnList
        {
            public string inv_id { get; set; }
            public string inv_name { get; set; }
            public string price { get; set; }
        }
    }
}
