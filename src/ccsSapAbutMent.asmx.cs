/*
 * An ASMX web service that receives DataSets and writes their rows into SQL tables, plus one query
 * that returns a day's summed transfer quantities. Each write method walks the rows of its input's
 * first table. For each row it looks up a key with a select into a scratch table of a shared local
 * DataSet, then runs an update or an insert. Every statement is built by string concatenation,
 * with text values passed through SqlText. Failures at any step raise CapturingError.throwErrMsg
 * inside the try, and the catch wraps them once more, so callers get an exception rather than
 * false.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Services;
using System.Data;
using ConvertDataTableAndList;
using AccessDataSource;
using CCS2012;
using SoapExceptionHelper;
namespace priteTor
{
    /// <summary>
    /// ASMX creates a new instance of this class for each request, so both data access fields below
    /// are built again on every call.
    /// </summary>
    [WebService(Namespace = "http://tempuri.org/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    [System.ComponentModel.ToolboxItem(false)]
    public class ccsSapAbutMent : System.Web.Services.WebService
    {

        /// <summary>
        /// Connection used by every web method: server, database, login and password all come from
        /// Pubvar, trimmed.
        /// </summary>
        private AccessDataSource_Win dtWork = new AccessDataSource_Win(Pubvar.cServerIp.Trim(),
                                                           Pubvar.cDbfName.Trim(),
                                                           Pubvar.cDbfId.Trim(),
                                                           Pubvar.cDbfPass.Trim(),
                                                           AccessDataSource_Win.conntype.SqlDataSourceEnd);


        /// <summary>
        /// Same server and credentials as dtWork, but the database name is fixed to "ccssession"
        /// rather than taken from Pubvar.
        /// </summary>
        private AccessDataSource_Win webSession = new AccessDataSource_Win(Pubvar.cServerIp.Trim(),
                                                       "ccssession",
                                                       Pubvar.cDbfId.Trim(),
                                                       Pubvar.cDbfPass.Trim(),
                                                       AccessDataSource_Win.conntype.SqlDataSourceEnd);

        /// <summary>
        /// Doubles each single quote so a value can sit inside a '...' SQL literal; for example
        /// O'Neil becomes O''Neil. Null passes through unchanged, but every caller here passes the
        /// result of ToString().Trim(), which is never null.
        /// </summary>
        private static string SqlText(string value)
        {
            return value == null ? value : value.Replace("'", "''");
        }

        /// <summary>
        /// WebMethod(true) turns on session state. Upserts products keyed by BISMT, which is stored
        /// as product_id. The method either returns true after every row succeeds or throws, so a
        /// caller never receives false.
        /// </summary>
        [WebMethod(true)]
        public Boolean CcsSapProduct(DataSet dsProduct)
        {
            try
            {
                // One scratch DataSet serves every row; each lookup asks for the table
                // "producttmp" and reads it by that name straight after.
                DataSet dsTemp = new DataSet();
                // An input table with no rows returns true without touching the database. An input
                // with no tables makes Tables[0] throw, and the catch below reports that.
                for (int i = 0; i <= dsProduct.Tables[0].Rows.Count - 1; i++)
                {
                    // Checks only whether the trimmed BISMT value is already a product_id; the row
                    // count decides the branch below.
                    if (!this.dtWork.GetDataSet("select product_id from product where product_id='" 
                           + SqlText(dsProduct.Tables[0].Rows[i]["BISMT"].ToString().Trim()) + "'",
                                                "producttmp",
                                                ref dsTemp))
                          throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + this.dtWork.Errmsg.Trim());
                    // Any matching row means the product exists and is updated in place; no match
                    // means a new product row is inserted.
                    if (dsTemp.Tables["producttmp"].Rows.Count != 0)
                    {
                        // Text fields are quoted and escaped, while ZJF, KBETR and ZKPBL go
                        // through decimal.Parse and are appended unquoted. For example, a KBETR of
                        // "12.50" becomes price=12.50. An empty or non-numeric value throws a
                        // FormatException before any SQL runs for that row; the catch turns it
                        // into the method's error.
                        if (!this.dtWork.ExecuteSQL("update product set productyear='"
                                             + SqlText(dsProduct.Tables[0].Rows[i]["WGBEZ"].ToString().Trim()) +
                                             "',product_name='" + SqlText(dsProduct.Tables[0].Rows[i]["VTEXTCP"].ToString().Trim()) +
                                             "',prodkind_name='" + SqlText(dsProduct.Tables[0].Rows[i]["VTEXTXL"].ToString().Trim()) +
                                             "',modelm='" + SqlText(dsProduct.Tables[0].Rows[i]["ZKH"].ToString().Trim()) +
                                             "',colors='" + SqlText(dsProduct.Tables[0].Rows[i]["ZSEH"].ToString().Trim()) +
                                             "',labetype='" + SqlText(dsProduct.Tables[0].Rows[i]["ZBQLX"].ToString().Trim()) +
                                             "',prodtype='" + SqlText(dsProduct.Tables[0].Rows[i]["ZCPLX"].ToString().Trim()) +
                                             "',glasskflood='" + SqlText(dsProduct.Tables[0].Rows[i]["ZJKCZ"].ToString().Trim()) +
                                             "',glasspflood='" + SqlText(dsProduct.Tables[0].Rows[i]["ZJPCZ"].ToString().Trim()) +
                                              "',winning=" + decimal.Parse(dsProduct.Tables[0].Rows[i]["ZJF"].ToString().Trim()) +
                                              ",price=" + decimal.Parse(dsProduct.Tables[0].Rows[i]["KBETR"].ToString().Trim()) +
                                              ",billingrate=" + decimal.Parse(dsProduct.Tables[0].Rows[i]["ZKPBL"].ToString().Trim()) +
                                              " where product_id='"
                                               + SqlText(dsProduct.Tables[0].Rows[i]["BISMT"].ToString().Trim()) + "'"))
                            throw CapturingError.throwErrMsg("更新产品数据失败！" + '\n' + this.dtWork.Errmsg.Trim());
                    }
                    else
                    {

                        // The column list puts billingrate before price, so the values follow in
                        // the same order: ZJF, then ZKPBL, then KBETR. This differs from the order
                        // in the update above, so keep the two lists aligned when adding a column.
                        if (!this.dtWork.ExecuteSQL("insert into product(product_id,productyear,product_name,prodkind_name,modelm,colors," +
                                                            "labetype,prodtype,glasskflood,glasspflood,winning,billingrate,price) values('" 
                                                        + SqlText(dsProduct.Tables[0].Rows[i]["BISMT"].ToString().Trim()) + "','"
                                                        + SqlText(dsProduct.Tables[0].Rows[i]["WGBEZ"].ToString().Trim()) + "','"
                                                        + SqlText(dsProduct.Tables[0].Rows[i]["VTEXTCP"].ToString().Trim()) + "','"
                                                        + SqlText(dsProduct.Tables[0].Rows[i]["VTEXTXL"].ToString().Trim()) + "','"
                                                        + SqlText(dsProduct.Tables[0].Rows[i]["ZKH"].ToString().Trim()) + "','"
                                                        + SqlText(dsProduct.Tables[0].Rows[i]["ZSEH"].ToString().Trim()) + "','"
                                                        + SqlText(dsProduct.Tables[0].Rows[i]["ZBQLX"].ToString().Trim()) + "','"
                                                        + SqlText(dsProduct.Tables[0].Rows[i]["ZCPLX"].ToString().Trim()) + "','"
                                                        + SqlText(dsProduct.Tables[0].Rows[i]["ZJKCZ"].ToString().Trim()) + "','"
                                                        + SqlText(dsProduct.Tables[0].Rows[i]["ZJPCZ"].ToString().Trim()) + "',"
                                                        + decimal.Parse(dsProduct.Tables[0].Rows[i]["ZJF"].ToString().Trim()) + ","
                                                        + decimal.Parse(dsProduct.Tables[0].Rows[i]["ZKPBL"].ToString().Trim()) + ","
                                                        + decimal.Parse(dsProduct.Tables[0].Rows[i]["KBETR"].ToString().Trim()) + ")"))
                           throw CapturingError.throwErrMsg("插入产品数据失败！" + '\n' + this.dtWork.Errmsg.Trim());
                    }

                }
                // Reached only when every row has been written; rows handled before a failing row
                // have already been sent to the database by then.
                return true;
            }
            catch (Exception e)
            {
                 // Also catches the errors thrown inside the try and wraps them again using only
                 // the trimmed message. The caller therefore sees the text, but not the original
                 // exception type or stack.
                 throw CapturingError.throwErrMsg(e.Message.Trim());
            }
        }

        /// <summary>
        /// Upserts agent companies (compkind '代理商') keyed by SORTL. It then rebuilds each company's
        /// delivery rows from dsRevInfor, matching the two inputs on KUNNR. The return and error
        /// behaviour are the same as CcsSapProduct.
        /// </summary>
        [WebMethod(true)]
        public Boolean CcsSapOneCompany(DataSet dsOneCompany,DataSet dsRevInfor)
        {
            try
            {
                DataSet dsTemp = new DataSet();
                for (int i = 0; i <= dsOneCompany.Tables[0].Rows.Count - 1; i++)
                {
                    // The lookup filters on compkind as well as company_id. A company_id that
                    // already exists under a different compkind therefore takes the insert path.
                    if (!this.dtWork.GetDataSet("select company_id from company where company_id='" 
                        + SqlText(dsOneCompany.Tables[0].Rows[i]["SORTL"].ToString().Trim()) + "' and compkind='代理商'",
                                                "custmp",
                                                ref dsTemp))
                          throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + this.dtWork.Errmsg.Trim());
                    // An existing agent is updated; a new SORTL is inserted below.
                    if (dsTemp.Tables["custmp"].Rows.Count != 0)
                    {
                        // STRAS fills both corpaddr and sdaddr, and REMARK goes into link; the
                        // where clause repeats the compkind filter, so only the agent row is
                        // changed.
                        if (!this.dtWork.ExecuteSQL("update company set company_name='" 
                                            + SqlText(dsOneCompany.Tables[0].Rows[i]["NAME1"].ToString().Trim()) +
                                             "',company_na='" + SqlText(dsOneCompany.Tables[0].Rows[i]["SORTL1"].ToString().Trim()) +
                                             "',corpaddr='" + SqlText(dsOneCompany.Tables[0].Rows[i]["STRAS"].ToString().Trim()) +
                                             "',sdaddr='" + SqlText(dsOneCompany.Tables[0].Rows[i]["STRAS"].ToString().Trim()) +
                                             "',link='" + SqlText(dsOneCompany.Tables[0].Rows[i]["REMARK"].ToString().Trim()) +
                                             "',tel='" + SqlText(dsOneCompany.Tables[0].Rows[i]["TELF1"].ToString().Trim()) +
                                             "',fax='" + SqlText(dsOneCompany.Tables[0].Rows[i]["TELFX"].ToString().Trim()) +
                                             "',mobile='" + SqlText(dsOneCompany.Tables[0].Rows[i]["TELF2"].ToString().Trim()) +
                                             "',brand_name='" + SqlText(dsOneCompany.Tables[0].Rows[i]["BRTXT"].ToString().Trim()) +
                                              "'  where company_id='"
                                               + SqlText(dsOneCompany.Tables[0].Rows[i]["SORTL"].ToString().Trim()) + "' and compkind='代理商'"))
                            throw CapturingError.throwErrMsg("更新客户数据失败！" + '\n' + this.dtWork.Errmsg.Trim());
                    }
                    else
                    {

                        // New agents get fixed values for the columns that have no input field:
                        // compkind '代理商', company_h 0, busikind empty and disc 100.
                        if (!this.dtWork.ExecuteSQL("insert into company(company_id,company_name,company_na,link,tel,fax,mobile,corpaddr,sdaddr,brand_name,compkind,company_h,busikind,disc) values('" 
                                                        + SqlText(dsOneCompany.Tables[0].Rows[i]["SORTL"].ToString().Trim()) + "','"
                                                        + SqlText(dsOneCompany.Tables[0].Rows[i]["NAME1"].ToString().Trim()) + "','"
                                                        + SqlText(dsOneCompany.Tables[0].Rows[i]["SORTL1"].ToString().Trim()) + "','"
                                                        + SqlText(dsOneCompany.Tables[0].Rows[i]["REMARK"].ToString().Trim()) + "','"
                                                        + SqlText(dsOneCompany.Tables[0].Rows[i]["TELF1"].ToString().Trim()) + "','"
                                                        + SqlText(dsOneCompany.Tables[0].Rows[i]["TELFX"].ToString().Trim()) + "','"
                                                        + SqlText(dsOneCompany.Tables[0].Rows[i]["TELF2"].ToString().Trim()) + "','"
                                                        + SqlText(dsOneCompany.Tables[0].Rows[i]["STRAS"].ToString().Trim()) + "','"
                                                        + SqlText(dsOneCompany.Tables[0].Rows[i]["STRAS"].ToString().Trim()) + "','"
                                                        + SqlText(dsOneCompany.Tables[0].Rows[i]["BRTXT"].ToString().Trim()) 
                                                        + "','代理商',0,'',100)"))
                           throw CapturingError.throwErrMsg("插入客户数据失败！" + '\n' + this.dtWork.Errmsg.Trim());
                    }

                    // Deletes every delivery row for this company_id, with no compkind filter,
                    // before re-inserting. The receiver list therefore ends up exactly as sent,
                    // and resending the same data adds no duplicates. A company with no matching
                    // receivers is left with none.
                    if (!this.dtWork.ExecuteSQL("delete from delivery  where company_id='"
                                                       + SqlText(dsOneCompany.Tables[0].Rows[i]["SORTL"].ToString().Trim())+"'"))
                        throw CapturingError.throwErrMsg("删除当前客户的收货信息失败！" + '\n' + this.dtWork.Errmsg.Trim());

                    // Scans all of dsRevInfor once per company, so the work grows with companies
                    // times receivers. The link is KUNNR, but the delivery rows are stored under
                    // the company's SORTL.
                    for (int k = 0; k <= dsRevInfor.Tables[0].Rows.Count - 1; k++)
                    {
                        // Compares the trimmed text of both KUNNR values, so matching ignores
                        // leading and trailing spaces and nothing else.
                        if (dsRevInfor.Tables[0].Rows[k]["KUNNR"].ToString().Trim() ==
                            dsOneCompany.Tables[0].Rows[i]["KUNNR"].ToString().Trim())
                        {
                            // Stores NAME1 as the receiving person, TEL_NUMBER as the contact
                            // phone and STREET as the address.
                            if (!this.dtWork.ExecuteSQL("insert into delivery(company_id,deliperson,linktel,deliaddr) values('"
                                                        + SqlText(dsOneCompany.Tables[0].Rows[i]["SORTL"].ToString().Trim()) + "','"
                                                        + SqlText(dsRevInfor.Tables[0].Rows[k]["NAME1"].ToString().Trim()) + "','"
                                                        + SqlText(dsRevInfor.Tables[0].Rows[k]["TEL_NUMBER"].ToString().Trim()) + "','"
                                                        + SqlText(dsRevInfor.Tables[0].Rows[k]["STREET"].ToString().Trim()) + "')"))
                                throw CapturingError.throwErrMsg("插入客户收货信息数据失败！" + '\n' + this.dtWork.Errmsg.Trim());
                        }
                    }
                }
                // Returns true only after every company and its receivers have been written; any
                // failure throws instead.
                return true;
            }
            catch (Exception e)
            {
                throw CapturingError.throwErrMsg(e.Message.Trim());
            }
        }

        /// <summary>
        /// Upserts retailer companies (compkind '零售商') keyed by SORTL. Existing retailers are
        /// updated; new ones must first find a parent region (compkind '区域') that matches the row's
        /// city ORT01 and the ZCCS user id. Throwing on a missing region stops the remaining rows.
        /// </summary>
        [WebMethod(true)]
        public Boolean CcsSapAssisTant(DataSet dsZyInfor)
        {
            try
            {
                DataSet dsTemp = new DataSet();
                for (int i = 0; i <= dsZyInfor.Tables[0].Rows.Count - 1; i++)
                {
                    // The same existence check as for agents, but restricted to compkind '零售商'.
                    if (!this.dtWork.GetDataSet("select company_id from company where company_id='"
                        + SqlText(dsZyInfor.Tables[0].Rows[i]["SORTL"].ToString().Trim()) + "' and compkind='零售商'",
                                                "custmp",
                                                ref dsTemp))
                        throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + this.dtWork.Errmsg.Trim());
                    // An existing retailer keeps its region links; only the contact, address and
                    // brand fields are refreshed.
                    if (dsTemp.Tables["custmp"].Rows.Count != 0)
                    {
                        // The field mapping matches the agent update, and the where clause keeps
                        // the change to the retailer row.
                        if (!this.dtWork.ExecuteSQL("update company set company_name='"
                                            + SqlText(dsZyInfor.Tables[0].Rows[i]["NAME1"].ToString().Trim()) +
                                             "',company_na='" + SqlText(dsZyInfor.Tables[0].Rows[i]["SORTL1"].ToString().Trim()) +
                                             "',corpaddr='" + SqlText(dsZyInfor.Tables[0].Rows[i]["STRAS"].ToString().Trim()) +
                                             "',sdaddr='" + SqlText(dsZyInfor.Tables[0].Rows[i]["STRAS"].ToString().Trim()) +
                                             "',link='" + SqlText(dsZyInfor.Tables[0].Rows[i]["REMARK"].ToString().Trim()) +
                                             "',tel='" + SqlText(dsZyInfor.Tables[0].Rows[i]["TELF1"].ToString().Trim()) +
                                             "',fax='" + SqlText(dsZyInfor.Tables[0].Rows[i]["TELFX"].ToString().Trim()) +
                                             "',mobile='" + SqlText(dsZyInfor.Tables[0].Rows[i]["TELF2"].ToString().Trim()) +
                                             "',brand_name='" + SqlText(dsZyInfor.Tables[0].Rows[i]["BRTXT"].ToString().Trim()) +
                                              "'  where company_id='"
                                               + SqlText(dsZyInfor.Tables[0].Rows[i]["SORTL"].ToString().Trim()) + "' and compkind='零售商'"))
                            throw CapturingError.throwErrMsg("更新直营店数据失败！" + '\n' + this.dtWork.Errmsg.Trim());
                    }
                    else
                    {
                        //根据城市，城市经理工号找到所属的op，组装insert 语句
                        if (!this.dtWork.GetDataSet("select company_id,company_no from company where company_na='"
                                   + SqlText(dsZyInfor.Tables[0].Rows[i]["ORT01"].ToString().Trim())
                                   + "' and  suser_id='"
                                   + SqlText(dsZyInfor.Tables[0].Rows[i]["ZCCS"].ToString().Trim())
                                   + "' and compkind='区域'",
                                                "custmp",
                                                ref dsTemp))
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + this.dtWork.Errmsg.Trim());
                        // With no region for this city and user id, the row cannot be linked, so
                        // the whole call fails with the SORTL code and the city in the message.
                        // When several regions match, only the first row is used below.
                        if (dsTemp.Tables["custmp"].Rows.Count == 0)
                            throw CapturingError.throwErrMsg("代号："
                                                           + dsZyInfor.Tables[0].Rows[i]["SORTL"].ToString().Trim()
                                                           + "，所属的城市："
                                                           + dsZyInfor.Tables[0].Rows[i]["ORT01"].ToString().Trim()
                                                           + "，不存在！" + '\n' + this.dtWork.Errmsg.Trim());
                        // SORTL fills both company_id and mothercompany_id. The region's
                        // company_no is parsed with int.Parse into company_h, so an empty value
                        // throws. The region's company_id becomes area_id, ORT01 fills both
                        // area_name and belarea_name, ZCCS becomes suser_id, busikind is '直营' and
                        // disc is 100.
                        if (!this.dtWork.ExecuteSQL("insert into company(company_id,mothercompany_id,company_name,company_na,link,tel,fax,mobile,corpaddr,sdaddr,brand_name,compkind,company_h,busikind,area_id,area_name,suser_id,belarea_name,disc) values('"
                                                    + SqlText(dsZyInfor.Tables[0].Rows[i]["SORTL"].ToString().Trim()) + "','"
                                                    + SqlText(dsZyInfor.Tables[0].Rows[i]["SORTL"].ToString().Trim()) + "','"
                                                    + SqlText(dsZyInfor.Tables[0].Rows[i]["NAME1"].ToString().Trim()) + "','"
                                                    + SqlText(dsZyInfor.Tables[0].Rows[i]["SORTL1"].ToString().Trim()) + "','"
                                                    + SqlText(dsZyInfor.Tables[0].Rows[i]["REMARK"].ToString().Trim()) + "','"
                                                    + SqlText(dsZyInfor.Tables[0].Rows[i]["TELF1"].ToString().Trim()) + "','"
                                                    + SqlText(dsZyInfor.Tables[0].Rows[i]["TELFX"].ToString().Trim()) + "','"
                                                    + SqlText(dsZyInfor.Tables[0].Rows[i]["TELF2"].ToString().Trim()) + "','"
                                                    + SqlText(dsZyInfor.Tables[0].Rows[i]["STRAS"].ToString().Trim()) + "','"
                                                    + SqlText(dsZyInfor.Tables[0].Rows[i]["STRAS"].ToString().Trim()) + "','"
                                                    + SqlText(dsZyInfor.Tables[0].Rows[i]["BRTXT"].ToString().Trim())
                                                    + "','零售商',"
                                                    + int.Parse(dsTemp.Tables["custmp"].Rows[0]["company_no"].ToString().Trim())
                                                    + ",'直营','"
                                                    + SqlText(dsTemp.Tables["custmp"].Rows[0]["company_id"].ToString().Trim()) + "','"
                                                    + SqlText(dsZyInfor.Tables[0].Rows[i]["ORT01"].ToString().Trim()) + "','"
                                                    + SqlText(dsZyInfor.Tables[0].Rows[i]["ZCCS"].ToString().Trim()) + "','"
                                                    + SqlText(dsZyInfor.Tables[0].Rows[i]["ORT01"].ToString().Trim())+"',100)"))
                            throw CapturingError.throwErrMsg("插入直营店数据失败！" + '\n' + this.dtWork.Errmsg.Trim());
                    }
                }
                // Returns true only when every row has been updated or inserted.
                return true;
            }
            catch (Exception e)
            {
                // Wraps any failure, including a missing region, into a single message for the
                // caller.
                throw CapturingError.throwErrMsg(e.Message.Trim());
            }
        }

        /// <summary>
        /// Returns transfer quantities for one day, summed per product, parent company and child
        /// company. The result is one DataSet whose table "tradetmp" holds rows from two transfer
        /// states.
        /// </summary>
        [WebMethod(true)]
        public DataSet CcsSapCustTrade(string pDate)
        {
            try
            {
                // A fresh DataSet is created here, so the table "tradetmp" comes only from the
                // query below.
                DataSet dsTemp = new DataSet();
                // Parsed first, so an unparsable pDate throws before any query runs; the parsed
                // value is used only to build the upper bound.
                DateTime tempDate = DateTime.Parse(pDate);
               
                // Selects trandate values from the raw pDate text up to, but not including,
                // midnight of the next day. AddDays(1) keeps any time of day, but the yyyy-MM-dd
                // format drops it. Status '1F' rows are labelled MOVE_TYPE '311' and status '2T'
                // rows are labelled '312', and the second group also skips parcompany_id '07'.
                // UNION ALL keeps both groups, even where a product appears in each.
                if (!this.dtWork.GetDataSet("select product_id as MATERIAL,parcompany_id as STGE_LOC,"+
                                                "soncompany_id as UNLOAD_PT,'311' as MOVE_TYPE,sum(tranqty) as ENTRY_QNT "+
                                                " from productsummer "+ 
                                                " where transtatus='1F' and trandate>='"+SqlText(pDate)+"' and trandate<'"+tempDate.AddDays(1).ToString("yyyy-MM-dd")+"'"+
                                                "  group by product_id,parcompany_id,soncompany_id "+
                                                " union all "+
                                                " select product_id as MATERIAL,parcompany_id as STGE_LOC,"+
                                                "soncompany_id as UNLOAD_PT,'312' as MOVE_TYPE,sum(tranqty) as ENTRY_QNT"+
                                                " from  productsummer "+
                                                " where transtatus='2T' and  trandate>='"+SqlText(pDate)+"' and trandate<'"+tempDate.AddDays(1).ToString("yyyy-MM-dd")+"'"+
                                                "  and parcompany_id<>'07' group by product_id,parcompany_id,soncompany_id "
                                                ,
                                                "tradetmp",
                                                ref dsTemp))
                    throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + this.dtWork.Errmsg.Trim());
                // Returns the whole DataSet; callers read the table "tradetmp", using the column
                // aliases from the query.
                return dsTemp;
            }
            catch (Exception e)
            {
                // The same wrapping as in the write methods; a bad date and a failed query both
                // arrive as one exception message.
                throw CapturingError.throwErrMsg(e.Message.Trim());
            }
        }

    }
}
