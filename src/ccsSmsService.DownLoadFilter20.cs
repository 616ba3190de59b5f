/*
 * Serves read-only downloads for client forms, each selected by a form name. BaseDownLoadFull runs
 * a fixed query per name and returns a bzip-compressed list of typed rows. DownLoladArry and
 * DownLoadFilter20 fill a DataSet and hand it to SaveDataSet.Save with the site root and the user
 * id. When Save returns a non-empty name, the client gets an empty DataSet plus that name through
 * the ref parameter. DownLoadFilter20 decompresses a SeekCondition and passes it to private
 * builders, which splice its where text, a user-based company restriction and grouping fields into
 * SQL. Every public method checks the login first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Services;
using System.Data;


using AccessDataSource;
using LoginCheck;
using ZipSerial;
using ConvertDataTableAndList;
using ConvertDataTableAndList.SmsManager;
using CCS2012;

namespace priteTor
{
    /// <summary>
    /// ccsSmsService 的摘要说明
    /// </summary>
    public partial class ccsSmsService : System.Web.Services.WebService
    {
        /// <summary>
        /// WebMethod(true) turns on ASP.NET session state, which the loginchk session calls depend
        /// on. tTableName picks the query, and tempTablenName names the result table inside the
        /// DataSet. Most cases return their compressed list directly.
        /// </summary>
        [WebMethod(true)]
        public byte[] BaseDownLoadFull(string pUserLoginId, string tTableName, string tempTablenName)
        {

            // A true result means the login has expired; nothing is queried and the caller gets
            // the error.
            if (loginchk.checkUserLoginTime(pUserLoginId))
            {
                loginchk.set_userSession("ServerUp", "False");
                throw CapturingError.throwErrMsg("用户登录已过期，请重新登录" + "\n" + dtWork.Errmsg.Trim());
            }
            try
            {
                DataSet tds = new DataSet();
                // The key is upper-cased and trimmed before matching. An unknown key hits the
                // default case and throws with its name.
                switch (tTableName.ToUpper().Trim())
                {
                    // The only case that breaks instead of returning. Its company rows are
                    // converted later by the generic OleDataTableToList path after the switch.
                    case "FRMCLERKONECOMPANY":
                        if (dtWork.GetDataSet("select company_id,company_na,company_h,company_no,compkind,suser_id,area_id from company order by company_no", tempTablenName, ref tds) == false)
                        {
                            loginchk.set_userSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + "\n" + dtWork.Errmsg.Trim());
                        }
                        break;
                    case "FRMCLERK":
                        // Builds one row per clerk. Age subtracts the year part of birthday from
                        // the current year, ignoring month and day. SurplusWinning is winning
                        // minus convertwinning, for example 500 - 120 = 380. The onecompany_na and
                        // onecompany_id columns use the stored onecompany_id when present. When it
                        // is empty or null, the agent ('代理商') is found through the suser_id of the
                        // clerk's retailer ('零售商'). thrcompany_na is '' when soncompany_id is ''.
                        if (dtWork.GetDataSet("select case when clerk.clerk_id is null then '' else clerk.clerk_id end as clerk_id,clerk.clerk_name,clerk.sex, convert(decimal(4),convert(varchar(4),getdate(),120))-convert(decimal(4),convert(varchar(4),clerk.birthday,120)) as age, convert(varchar(10),clerk.birthday,120) as birthday,clerk.mobile,clerk.winning,clerk.convertwinning, (clerk.winning-clerk.convertwinning) as   SurplusWinning,clerk.uprecndate, clerk.bankdeposit,clerk.bankaccount,clerk.bankholder,clerk.addr,case when (clerk.onecompany_id=''" + " or clerk.onecompany_id is  null)  then (select top 1 company_na from company where compkind='代理商' and company_id = (select top 1 suser_id from  company where company_id=clerk.company_id and compkind='零售商')) else (select top 1 company_na  from company  where compkind='代理商' and company_id=clerk.onecompany_id) end as onecompany_na,(select top 1 company.company_na from company where compkind='零售商' and company_id=clerk.company_id) as twocompany_na,case when clerk.soncompany_id=''"
    + " then '' else (select top 1 company.company_na from company where compkind='分销店' and  company_id=clerk.soncompany_id) end as thrcompany_na,clerk.shopname,clerk.exchangeway,case when (clerk.onecompany_id='' or clerk.onecompany_id is null)"
    + "   then (select top 1 suser_id from company where company_id=clerk.company_id and compkind='零售商') else clerk.onecompany_id end as onecompany_id, clerk.company_id,clerk.soncompany_id,clerk.recid from clerk order by clerk.clerk_id", tempTablenName, ref tds) == false)
                        {
                            loginchk.set_userSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + "\n" + dtWork.Errmsg.Trim());
                        }
                        // Rows of the table named tempTablenName become DownClerk objects, which
                        // are compressed as the response body.
                        List<ConvertDataTableAndList.SmsManager.DownClerk> tClerk = ConvertTableAndList.ConvertTableToList<ConvertDataTableAndList.SmsManager.DownClerk>(tds.Tables[tempTablenName]);
                        loginchk.set_userSession("ServerUp", "True");
                        return ZipClass.BZipCompress(tClerk);
                    case "FRMWXCLERK":
                        // The right join makes WeiXinRegInfo rows with GroupKind '导购员' drive the
                        // result. "recid is not null" then drops registrations that have no
                        // matching clerk. Mobile and uprecndate come from the registration, and
                        // rows are ordered newest RegTime first.
                        if (dtWork.GetDataSet(
                            @"select case when clerk.clerk_id is null then '' else clerk.clerk_id end as clerk_id,clerk.clerk_name,clerk.sex,
                         convert(decimal(4),convert(varchar(4),getdate(),120))-convert(decimal(4),convert(varchar(4),clerk.birthday,120)) as age,
                         convert(varchar(10),clerk.birthday,120) as birthday,clerk.winning,clerk.convertwinning,(clerk.winning-clerk.convertwinning) as SurplusWinning,
                         WeiXinRegInfo.RegTime as uprecndate,WeiXinRegInfo.Mobile,
                         clerk.bankdeposit,clerk.bankaccount,clerk.bankholder,clerk.addr,case when (clerk.onecompany_id='' or clerk.onecompany_id is 
                         null)  then (select top 1 company_na from company where compkind='代理商' and company_id = (select top 1 suser_id from 
                         company where company_id=clerk.company_id and compkind='零售商')) else (select top 1 company_na 
                         from company  where compkind='代理商' and company_id=clerk.onecompany_id) end as onecompany_na,
                         (select top 1 company.company_na from company where compkind='零售商' and company_id=clerk.company_id) as twocompany_na,
                         case when clerk.soncompany_id='' then '' else (select top 1 company.company_na from company where compkind='分销店' and 
                         company_id=clerk.soncompany_id) end as thrcompany_na,clerk.shopname,case when (clerk.onecompany_id='' or clerk.onecompany_id is null)  
                         then (select top 1 suser_id from company where company_id=clerk.company_id and compkind='零售商') else clerk.onecompany_id end as onecompany_id,
                         clerk.company_id,clerk.soncompany_id,clerk.recid from clerk
                         right join (select Mobile,RegTime from WeiXinRegInfo  where GroupKind='导购员') as WeiXinRegInfo  on WeiXinRegInfo.Mobile=clerk.mobile
                         where recid is not null order by WeiXinRegInfo.RegTime desc",
                            tempTablenName, ref tds) == false)
                        {
                            loginchk.set_userSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + "\n" + dtWork.Errmsg.Trim());
                        }
                        List<ConvertDataTableAndList.SmsManager.DownClerk> tWxClerk = ConvertTableAndList.ConvertTableToList<ConvertDataTableAndList.SmsManager.DownClerk>(tds.Tables[tempTablenName]);
                        loginchk.set_userSession("ServerUp", "True");
                        return ZipClass.BZipCompress(tWxClerk);
                    case "FRMONECOMPRECHARGESET":
                        // Limited to '代理商' rows with company_h = 0, ordered by company_id, and
                        // mapped to DownOneCompRecharge.
                        if (dtWork.GetDataSet(@"select company_id,company_na,link,tel,corpaddr,brand_name,convertwinning,company_no from company where compkind='代理商' and company_h=0 order by company_id", tempTablenName, ref tds) == false)
                        {
                            loginchk.set_userSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + "\n" + dtWork.Errmsg.Trim());
                        }
                        List<ConvertDataTableAndList.SmsManager.DownOneCompRecharge> tOneCompRechargeSet = ConvertTableAndList.ConvertTableToList<ConvertDataTableAndList.SmsManager.DownOneCompRecharge>(tds.Tables[tempTablenName]);
                        loginchk.set_userSession("ServerUp", "True");
                        return ZipClass.BZipCompress(tOneCompRechargeSet);
                    case "FRMTWOCOMPANYPOINTSET":
                        // Every company except '分销店' rows, ordered by company_no, with ifwinning
                        // and convertwinning for the point settings.
                        if (dtWork.GetDataSet(@"select company_id,company_na,link,tel,corpaddr,brand_name,ifwinning,convertwinning,compkind,suser_id,company_no,company_h from company where compkind<>'分销店' order by company_no", tempTablenName, ref tds) == false)
                        {
                            loginchk.set_userSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + "\n" + dtWork.Errmsg.Trim());
                        }
                        List<ConvertDataTableAndList.SmsManager.DownTwoCompPointSet> tTwoCompanyPointSet = ConvertTableAndList.ConvertTableToList<ConvertDataTableAndList.SmsManager.DownTwoCompPointSet>(tds.Tables[tempTablenName]);
                        loginchk.set_userSession("ServerUp", "True");
                        return ZipClass.BZipCompress(tTwoCompanyPointSet);
                    case "FRMSTEPINFO":
                        // Step rows ordered by UpNum ascending, so the client receives the ranges
                        // in upper-bound order.
                        if (dtWork.GetDataSet(@"select Stepkind,StepRade,DownNum,UpNum,RecId from StepInfo order by UpNum", tempTablenName, ref tds) == false)
                        {
                            loginchk.set_userSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + "\n" + dtWork.Errmsg.Trim());
                        }
                        List<ConvertDataTableAndList.SmsManager.StepInfo> tStepInfo = ConvertTableAndList.ConvertTableToList<ConvertDataTableAndList.SmsManager.StepInfo>(tds.Tables[tempTablenName]);
                        loginchk.set_userSession("ServerUp", "True");
                        return ZipClass.BZipCompress(tStepInfo);
                    case "FRMMODEL":
                        // GROUP BY on a single column yields each distinct modelm once; the
                        // productyear case below works the same way.
                        if (dtWork.GetDataSet(@"select modelm from product group by modelm", tempTablenName, ref tds) == false)
                        {
                            loginchk.set_userSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + "\n" + dtWork.Errmsg.Trim());
                        }
                        List<ConvertDataTableAndList.SmsManager.DownModelm> tDownModelm = ConvertTableAndList.ConvertTableToList<ConvertDataTableAndList.SmsManager.DownModelm>(tds.Tables[tempTablenName]);
                        loginchk.set_userSession("ServerUp", "True");
                        return ZipClass.BZipCompress(tDownModelm);
                    case "FRMPRODUCTYEAR":
                        if (dtWork.GetDataSet(@"select productyear from product group by productyear", tempTablenName, ref tds) == false)
                        {
                            loginchk.set_userSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + "\n" + dtWork.Errmsg.Trim());
                        }
                        List<ConvertDataTableAndList.SmsManager.DownProductyear> tDownProductyear = ConvertTableAndList.ConvertTableToList<ConvertDataTableAndList.SmsManager.DownProductyear>(tds.Tables[tempTablenName]);
                        loginchk.set_userSession("ServerUp", "True");
                        return ZipClass.BZipCompress(tDownProductyear);
                    default:
                        loginchk.set_userSession("ServerUp", "False");
                        throw CapturingError.throwErrMsg(tTableName + "，-不存在");
                }

                // Reached only from FRMCLERKONECOMPANY. The table is converted without a typed
                // target class and then compressed.
                loginchk.set_userSession("ServerUp", "True");
                return ConvertDataTableAndList.ZipClass.BZipCompress(ConvertDataTableAndList.ConvertTableAndList.OleDataTableToList(tds.Tables[tempTablenName]));
            }
            catch (Exception exp)
            {
                // Database and conversion errors both end here; ServerUp is set to "False" and the
                // trimmed message is rethrown.
                loginchk.set_userSession("ServerUp", "False");
                throw CapturingError.throwErrMsg(exp.Message.Trim());
            }
        }
        /// <summary>
        /// tFrmName is matched in lower case, but the result table is named with tFrmName as sent.
        /// tFilter[0] is read only by frmreagoods and frmreacust, so those two need at least one
        /// element. A name with no case runs no query, and the empty DataSet still goes through
        /// SaveDataSet.Save.
        /// </summary>
        [WebMethod(true)]
        public DataSet DownLoladArry(string pUserLoginId, string tFrmName, string[] tFilter, ref string tFileName)
        {
            if (loginchk.checkUserLoginTime(pUserLoginId))
            {
                loginchk.set_userSession("ServerUp", "False");
                throw CapturingError.throwErrMsg("用户登录已过期，请重新登录" + "\n" + dtWork.Errmsg.Trim());
            }
            DataSet tds = new DataSet();
            try
            {
                switch (tFrmName.ToLower().Trim())
                {
                    case "frmtwocompanypointset":
                        // Same company listing as FRMTWOCOMPANYPOINTSET above, returned as a
                        // DataSet instead of a compressed list.
                        if (dtWork.GetDataSet(@"select company_id,company_na,link,tel,corpaddr,brand_name,ifwinning,convertwinning,compkind,suser_id,company_no,company_h from company where compkind<>'分销店' order by company_no", tFrmName, ref tds) == false)
                        {
                            loginchk.set_userSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + "\n" + dtWork.Errmsg.Trim());
                        }
                        break;
                    case "frmretailerredenvelopeset":
                        if (dtWork.GetDataSet(@"select company_id,company_na,link,tel,corpaddr,brand_name,RedEnvelope,RedPoint,compkind,suser_id,company_no,company_h from company where compkind<>'分销店' order by company_no", tFrmName, ref tds) == false)
                        {
                            loginchk.set_userSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + "\n" + dtWork.Errmsg.Trim());
                        }
                        break;
                    case "frmreagoods":
                        // Goods of one activity, selected by ReaNo from tFilter[0] with quotes
                        // doubled.
                        if (dtWork.GetDataSet("select BrandName,FrameClass,SeriesName,Modelm,GoodsId,RedAmount,Wining,ReaNo from ReaGoods " +
                                          " where ReaNo='" + tFilter[0].Trim().Replace("'", "''") + "' ", tFrmName, ref tds) == false)
                        {
                            loginchk.set_userSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + "\n" + dtWork.Errmsg.Trim());
                        }
                        break;
                    case "frmreacust":
                        // Customers of one activity. A RetaId of '全部' marks a row that covers all
                        // retailers, so the retailer name, link, tel, mobile and corpaddr come
                        // back as ''. Otherwise each field is looked up from the '零售商' company
                        // row.
                        if (dtWork.GetDataSet("select AgentId,(select top 1 company_na from company where company_id=ReaCust.AgentId " +
                            " and compkind='代理商') as AgentName,ProviceName,CityName,RetaId,case when RetaId<>'全部' then " +
                            " (select top 1 company_na from company where company_id=ReaCust.RetaId " +
                            " and compkind='零售商') else '' end as RetaName,case when RetaId<>'全部' then " +
                            "(select top 1 link from company where company_id=ReaCust.RetaId " +
                            " and compkind='零售商') else '' end as link,case when RetaId<>'全部' then " +
                            " (select top 1 tel from company where company_id=ReaCust.RetaId " +
                            " and compkind='零售商') else '' end as tel,case when RetaId<>'全部' then " +
                            " (select top 1 mobile from company where company_id=ReaCust.RetaId " +
                            " and compkind='零售商') else '' end as mobile,case when RetaId<>'全部' then " +
                            " (select top 1 corpaddr from company where company_id=ReaCust.RetaId " +
                            " and compkind='零售商') else '' end as corpaddr,ReaNo from ReaCust" +
                                          " where ReaNo='" + tFilter[0].Trim().Replace("'", "''") + "' ", tFrmName, ref tds) == false)
                        {
                            loginchk.set_userSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + "\n" + dtWork.Errmsg.Trim());
                        }
                        break;
                    case "frmbrand":
                        if (dtWork.GetDataSet(@"select brand_name as BrandName from product group by brand_name order by brand_name", tFrmName, ref tds) == false)
                        {
                            loginchk.set_userSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + "\n" + dtWork.Errmsg.Trim());
                        }
                        break;
                    case "frmframeclass":
                        // Rows with an empty glasspflood are skipped; GROUP BY yields each brand
                        // and frame-class pair once.
                        if (dtWork.GetDataSet(@"select brand_name as BrandName,glasspflood as FrameClass from product "
                                                             + " where glasspflood<>'' "
                                                             + " group by brand_name,glasspflood order by brand_name,glasspflood", tFrmName, ref tds) == false)
                        {
                            loginchk.set_userSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + "\n" + dtWork.Errmsg.Trim());
                        }
                        break;
                    case "frmseries":
                        if (dtWork.GetDataSet(@"select brand_name as BrandName,glasspflood as FrameClass,prodseries_name as SeriesName from product "
                                                             + " where prodseries_name<>'' "
                                                             + " group by brand_name,glasspflood,prodseries_name order by prodseries_name", tFrmName, ref tds) == false)
                        {
                            loginchk.set_userSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + "\n" + dtWork.Errmsg.Trim());
                        }
                        break;
                    case "frmmodelm":
                        // Distinct brand, frame class, series and model combinations whose modelm
                        // is not empty, ordered by model.
                        if (dtWork.GetDataSet(@"select brand_name as BrandName,glasspflood as FrameClass,prodseries_name as SeriesName,modelm as Modelm " +
                            " from product where modelm<>'' group by glasspflood,brand_name,prodseries_name,modelm order by modelm", tFrmName, ref tds) == false)
                        {
                            loginchk.set_userSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + "\n" + dtWork.Errmsg.Trim());
                        }
                        break;
                    case "frmgoods":
                        if (dtWork.GetDataSet(@"select brand_name as BrandName,glasspflood as FrameClass,prodseries_name as SeriesName,modelm as Modelm," +
                                "product_id as GoodsId from product " +
                    " group by glasspflood,brand_name,prodseries_name,modelm,product_id order by product_id", tFrmName, ref tds) == false)
                        {
                            loginchk.set_userSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + "\n" + dtWork.Errmsg.Trim());
                        }
                        break;
                    case "frmprovice":
                        // Lists agents with company_h = 0 that have at least one '零售商' with
                        // RedEnvelope = 1. They are joined to '区域' rows with area_id '0000' under
                        // the same suser_id. DISTINCT removes duplicate pairs.
                        if (dtWork.GetDataSet(@" select distinct a.AgentId,a.AgentName,b.ProviceName,a.busikind from (select company_id as AgentId,company_na as AgentName,busikind "
                        + "  from company where company_h=0 " +
                        "and company_id in  (select suser_id from company where compkind='零售商' and RedEnvelope =1 group by suser_id) ) as a" +
                        " join (select suser_id,company_na as ProviceName from company where compkind='区域' and area_id='0000'" +
                        "  and suser_id  in (select suser_id from company where compkind='零售商' and RedEnvelope =1 group by suser_id)) as b"
+ " on a.AgentId=b.suser_id order by a.AgentId", tFrmName, ref tds) == false)
                        {
                            loginchk.set_userSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + "\n" + dtWork.Errmsg.Trim());
                        }
                        break;
                    case "frmcity":
                        // Union of the same qualifying agents with all '区域' rows whose suser_id
                        // belongs to such an agent; UNION ALL keeps duplicates.
                        if (dtWork.GetDataSet(@"select company_id,company_na,company_no,company_h,compkind,SUSER_ID,busikind from company where company_h=0 "
                            + "and  company_id in (select suser_id from company where compkind='零售商'" +
                            " and RedEnvelope =1 group by suser_id) "
                            + " union all "
                            + " select company_id,company_na,company_no,company_h,compkind,SUSER_ID,busikind from company where "
                               + " compkind='区域' and suser_id  in (select suser_id from company where compkind='零售商' and " +
                               " RedEnvelope =1 group by suser_id)", tFrmName, ref tds) == false)
                        {
                            loginchk.set_userSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + "\n" + dtWork.Errmsg.Trim());
                        }
                        break;
                    case "frmshop":
                        // Three-level union: qualifying agents, their regions, and retailers with
                        // RedEnvelope = 1.
                        if (dtWork.GetDataSet("select  company_id ,company_na,link,tel,mobile,corpaddr,company_no,company_h,compkind,suser_id,"
                            + "busikind,provice_name,area_name from company where company_h=0 and "
                            + " company_id in (select suser_id from company where compkind='零售商' and RedEnvelope =1 group by suser_id) "
                            + " union all "
                            + " select  company_id ,company_na,link,tel,mobile,corpaddr,company_no,company_h,compkind,suser_id, busikind,provice_name,"
                            + " area_name  from company where compkind='区域' and "
                            + " suser_id  in (select suser_id from company where compkind='零售商' and RedEnvelope =1 group by suser_id) "
                            + " union all "
                            + " select company_id ,company_na,link,tel,mobile,corpaddr,company_no,company_h,compkind,suser_id, busikind,provice_name,"
                            + "  area_name  from company where compkind='零售商' and RedEnvelope =1 ", tFrmName, ref tds) == false)
                        {
                            loginchk.set_userSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + "\n" + dtWork.Errmsg.Trim());
                        }
                        // A second query into the same table name and DataSet, listing every
                        // company except '分销店'. How its rows combine with the first result depends
                        // on GetDataSet.
                        if (dtWork.GetDataSet("select company_id ,company_na,link,tel,mobile,corpaddr,company_no,company_h,compkind,"
                            + " suser_id,busikind,provice_name,area_name "
                            + " from company where compkind<>'分销店' ", tFrmName, ref tds) == false)
                        {
                            loginchk.set_userSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + "\n" + dtWork.Errmsg.Trim());
                        }
                        break;
                    case "frmactivityshop":
                        // The left join keeps companies with no activityShopSet row. For them,
                        // isGift defaults to '是' and winning to 0.
                        if (dtWork.GetDataSet("select company.company_id ,company_na,isnull(isGift,'是') as "
                                              + " isGift,isnull(winning,0) as winning,link, "
                                              + " tel,mobile,corpaddr,company_no,company_h,compkind,suser_id,"
                                              + " busikind,provice_name,area_name "
                                              + " from company left join activityShopSet  "
                                              + " on activityShopSet.company_id= company.company_id where compkind<>'分销店' ", tFrmName, ref tds) == false)
                        {
                            loginchk.set_userSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + "\n" + dtWork.Errmsg.Trim());
                        }
                        break;
                }
                // Save gets the DataSet, the site root path and the user id. A non-empty file name
                // means the data is handed over by file, so an empty DataSet is returned. An empty
                // name means the full DataSet is returned.
                tFileName = SaveDataSet.Save(tds, Server.MapPath("/"), pUserLoginId);
                if (tFileName != "")
                {
                    tds = new DataSet();
                }
                return tds;
            }
            catch (Exception exp)
            {
                // Unlike the other methods, this catch leaves ServerUp untouched before
                // rethrowing.
                throw CapturingError.throwErrMsg(exp.Message.Trim());
            }
        }
        /// <summary>
        /// tFilter is a compressed serialized SeekCondition, not a string array. An unknown form
        /// name returns an empty DataSet and leaves tFilename as the client sent it.
        /// </summary>
        [WebMethod(true)]
        public DataSet DownLoadFilter20(string pUserLoginId, string tFrmName, byte[] tFilter, ref string tFilename)
        {
            if (loginchk.checkUserLoginTime(pUserLoginId))
            {
                loginchk.set_userSession("ServerUp", "False");
                throw CapturingError.throwErrMsg("用户登录已过期，请重新登录" + "\n" + dtWork.Errmsg.Trim());
            }
            try
            {
                // The cast throws an InvalidCastException if the payload holds another type; the
                // catch below turns that into the service error.
                SeekCondition tseekCondition = (SeekCondition)_zip.DeCompress(tFilter);
                DataSet tds1 = new DataSet();
                switch (tFrmName.ToLower().Trim())
                {
                    case "frmcorpwinninggoodsum":
                        // Each case calls its query builder and then applies the same save rule as
                        // DownLoladArry: a non-empty file name replaces the result with an empty
                        // DataSet.
                        tds1 = getCorpWinningGoodSum(tseekCondition);
                        tFilename = SaveDataSet.Save(tds1, Server.MapPath("/"), pUserLoginId);
                        if (tFilename != "")
                        {
                            tds1 = new DataSet();
                        }
                        break;
                    case "frmcorpdrawlotterydetail":
                        tds1 = getCorpDrawLotteryDetail(tseekCondition);
                        tFilename = SaveDataSet.Save(tds1, Server.MapPath("/"), pUserLoginId);
                        if (tFilename != "")
                        {
                            tds1 = new DataSet();
                        }
                        break;
                    case "frmagentwinninggoodsum":
                        tds1 = getAgentWinningGoodSum(tseekCondition);
                        tFilename = SaveDataSet.Save(tds1, Server.MapPath("/"), pUserLoginId);
                        if (tFilename != "")
                        {
                            tds1 = new DataSet();
                        }
                        break;
                    case "frmagentdrawlotterydetail":
                        tds1 = getAgentDrawLotteryDetail(tseekCondition);
                        tFilename = SaveDataSet.Save(tds1, Server.MapPath("/"), pUserLoginId);
                        if (tFilename != "")
                        {
                            tds1 = new DataSet();
                        }
                        break;
                    case "frmmobiledetail":
                        tds1 = getClerkWinningDetail(tseekCondition);
                        tFilename = SaveDataSet.Save(tds1, Server.MapPath("/"), pUserLoginId);
                        if (tFilename != "")
                        {
                            tds1 = new DataSet();
                        }
                        break;
                    case "frmscandetail":
                        tds1 = getClerkScanDetail(tseekCondition);
                        tFilename = SaveDataSet.Save(tds1, Server.MapPath("/"), pUserLoginId);
                        if (tFilename != "")
                        {
                            tds1 = new DataSet();
                        }
                        break;
                    case "frmclerk":
                        tds1 = getClerkReg(tseekCondition);
                        tFilename = SaveDataSet.Save(tds1, Server.MapPath("/"), pUserLoginId);
                        if (tFilename != "")
                        {
                            tds1 = new DataSet();
                        }
                        break;
                    case "frmwxclerk":
                        tds1 = getWxClerkReg(tseekCondition);
                        tFilename = SaveDataSet.Save(tds1, Server.MapPath("/"), pUserLoginId);
                        if (tFilename != "")
                        {
                            tds1 = new DataSet();
                        }
                        break;
                    case "frmreabill":
                        tds1 = getReaBill(tseekCondition);
                        tFilename = SaveDataSet.Save(tds1, Server.MapPath("/"), pUserLoginId);
                        if (tFilename != "")
                        {
                            tds1 = new DataSet();
                        }
                        break;
                    case "frmclerkusertype":
                        tds1 = getClerkUserType(tseekCondition);
                        tFilename = SaveDataSet.Save(tds1, Server.MapPath("/"), pUserLoginId);
                        if (tFilename != "")
                        {
                            tds1 = new DataSet();
                        }
                        break;
                    case "frmclerkunlock":
                        tds1 = getClerkUnlock(tseekCondition);
                        tFilename = SaveDataSet.Save(tds1, Server.MapPath("/"), pUserLoginId);
                        if (tFilename != "")
                        {
                            tds1 = new DataSet();
                        }
                        break;

                }
                return tds1;
            }
            catch (Exception exp)
            {
                loginchk.set_userSession("ServerUp", "False");
                throw CapturingError.throwErrMsg(exp.Message.Trim());
            }
        }
        /// <summary>
        /// Builds a sales and winnings summary grouped by the client's chosen fields. The filter
        /// text, a channel choice and an optional user restriction are merged into one WHERE
        /// fragment, which is appended to a fixed nested query.
        /// </summary>
        private DataSet getCorpWinningGoodSum(SeekCondition tseekCondition)
        {
            string sqlstr = "";
            string tGroup = "";
            DataSet tds = new DataSet();
            // getWhereStr supplies the where text. The channel branches below need it to contain
            // "clerk.clerkkind" whenever a channel word appears, because Substring(0, -1) throws
            // an ArgumentOutOfRangeException.
            sqlstr = tseekCondition.getWhereStr();
            // The channel marker replaces everything from "clerk.clerkkind" onward, so any
            // conditions after it are dropped. "短(微)信" contains neither "短信" nor "微信" as a
            // substring, so it reaches its own branch. That branch excludes selectway '回收', and
            // the last branch keeps only '回收'.
            if (sqlstr.IndexOf("短信") >= 0)
            {
                sqlstr = sqlstr.Substring(0, sqlstr.IndexOf("clerk.clerkkind")) + " smlook.looktel not in (select mobile from dbo.WeiXinRegInfo)";
            }
            else if (sqlstr.IndexOf("微信") >= 0)
            {
                sqlstr = sqlstr.Substring(0, sqlstr.IndexOf("clerk.clerkkind")) + " smlook.looktel  in (select mobile from dbo.WeiXinRegInfo)";
            }
            else if (sqlstr.IndexOf("短(微)信") >= 0)
            {
                sqlstr = sqlstr.Substring(0, sqlstr.IndexOf("clerk.clerkkind")) + " smlook.selectway<>'回收'";
            }
            else if (sqlstr.IndexOf("回收") >= 0)
            {
                sqlstr = sqlstr.Substring(0, sqlstr.IndexOf("clerk.clerkkind")) + " smlook.selectway='回收'";
            }
            // A non-empty constant[0] is a user id. It limits the agents to those found by
            // climbing from the compright area_no rows through two company_h levels to a company
            // with company_h = 0. The constant array must have at least one element, because a
            // null first element throws on Trim.
            if (!string.IsNullOrEmpty(tseekCondition.constant[0].Trim()))
            {
                if (string.IsNullOrEmpty(sqlstr))
                {
                    sqlstr = " smlook.onecompany_id in (select company_id from company where company_h=0 and " +
                         " company_no in " +
                         " (select company_h from company where company_no in " +
                        " (select company_h from company where company_no in " +
                        " (select area_no from " +
                         " compright where suser_id='" + tseekCondition.constant[0].Trim().Replace("'", "''") + "')))) ";
                }
                else
                {
                    sqlstr = sqlstr + " and smlook.onecompany_id in (select company_id from company where company_h=0 and " +
                        " company_no in " +
                        " (select company_h from company where company_no in " +
                        " (select company_h from company where company_no in " +
                        " (select area_no from " +
                        " compright where suser_id='" + tseekCondition.constant[0].Trim().Replace("'", "''") + "'))))";
                }
            }
            // The fragment is appended after a WHERE that already has a condition, so it gets a
            // leading " and ", or nothing when empty.
            sqlstr = string.IsNullOrEmpty(sqlstr) ? "" : " and " + sqlstr;
            tGroup = tseekCondition.Groupfield;
            // Without group fields there is no outer GROUP BY, so the request is refused here.
            // ServerUp is set to "False" before the throw.
            if (string.IsNullOrEmpty(tGroup))
            {
                loginchk.set_userSession("ServerUp", "False");
                throw new Exception("请选择汇总项，谢谢。");
            }
            foreach (string tField in tGroup.Split(',')) new SeekConditionParament { Fieldname = tField.Trim(), Mark = "=" }.checkSqlText();   //汇总项须是字段名
            // The inner query counts sales and sums winnings per agent, retailer, clerk, product
            // and lookdate. The outer query regroups by the chosen fields, which must be inner
            // column names such as onecompany_na or WinngMonth. WinngMonth pads the month to two
            // digits: 3 gives right('03',2) = '03', and 11 gives right('011',2) = '11'. city_name
            // uses province plus belarea_name when area_name is '市辖区'. Results are ordered by
            // saleqty descending.
            tGroup = "select " + tGroup + ",sum(a.saleqty) as saleqty,sum(winning) as winning from " +
               "(select smlook.onecompany_id,(select top 1 company_na from company where  compkind='代理商' " +
               " and company_id=smlook.onecompany_id) as onecompany_na,smlook.twocompany_id," +
               " (select top 1 company_na from company where " +
               " compkind='零售商' and company_id=smlook.twocompany_id) as twocompany_na,case when  " +
               " (select top 1 area_name from company where company_id=smlook.twocompany_id) ='市辖区' then  " +
               " (select top 1 rtrim(provice_name)+'.'+rtrim(belarea_name) from company " +
               " where company_id=smlook.twocompany_id) else  " +
               " (select top 1 area_name from company where company_id=smlook.twocompany_id) end as city_name," +
               " right('0'+convert(varchar(2),MONTH(smlook.lookdate)),2) as WinngMonth," +
               " clerk.clerk_name,product.brand_name as product_name,product.prodseries_name as prodkind_name," +
               " product.modelm,product.colors,count(*) as saleqty,sum(smlook.winning) as winning from " +
               " captcha..smlook smlook left join product on " +
               " smlook.product_id=product.product_id join clerk on smlook.looktel=clerk.mobile join company on " +
               " smlook.onecompany_id=company.company_id where company.compkind='代理商'  "
                 + sqlstr
               + " group by smlook.onecompany_id, smlook.twocompany_id,clerk.clerk_name,product.brand_name,"
               + " product.prodseries_name,product.modelm, product.colors,smlook.lookdate) as a group by " + tGroup + " order by saleqty desc";
            // The result table is named "temp"; a failure throws dtWork.Errmsg to the caller,
            // whose catch sets ServerUp.
            if (dtWork.GetDataSet(tGroup, "temp", ref tds) == false)
            {
                throw new Exception(dtWork.Errmsg);
            }
            return tds;
        }
        /// <summary>
        /// Lists '抽奖' orders from convertorder using the client filter plus the same optional user
        /// restriction as the summary above, this time applied to convertorder.onecompany_id.
        /// </summary>
        private DataSet getCorpDrawLotteryDetail(SeekCondition tseekCondition)
        {
            string tempsqlstr = "";
            string sqlstr = "";
            DataSet tds = new DataSet();
            tempsqlstr = tseekCondition.getWhereStr();
            if (!string.IsNullOrEmpty(tseekCondition.constant[0].Trim()))
            {
                if (string.IsNullOrEmpty(tempsqlstr))
                {
                    tempsqlstr = " convertorder.onecompany_id in (select company_id from company where company_h=0 and " +
                         " company_no in " +
                         " (select company_h from company where company_no in " +
                        " (select company_h from company where company_no in " +
                        " (select area_no from " +
                         " compright where suser_id='" + tseekCondition.constant[0].Trim().Replace("'", "''") + "')))) ";
                }
                else
                {
                    tempsqlstr = tempsqlstr + " and convertorder.onecompany_id in (select company_id from company where company_h=0 and " +
                        " company_no in " +
                        " (select company_h from company where company_no in " +
                        " (select company_h from company where company_no in " +
                        " (select area_no from " +
                        " compright where suser_id='" + tseekCondition.constant[0].Trim().Replace("'", "''") + "'))))";
                }
            }
            tempsqlstr = string.IsNullOrEmpty(tempsqlstr) ? "" : " and " + tempsqlstr;
            // The retailer name comes from a left join and the agent name from a subquery. Both
            // are wrapped in isnull(...,'') so that orders without a matching company still appear
            // with empty names.
            sqlstr = " select convertorder.orderNo,convertorder.onecompany_id,isnull((select company_na from company where compkind='代理商' and " +
                " company_id=convertorder.onecompany_id), '') as onecompany_na ,convertorder.twocompany_id,isnull(company.company_na,'')" +
                "  as twocompany_na,convertorder.clerk_name,convertorder.mobile,convertorder.orderdt,convertorder.itemscode," +
                "  convertorder.items,convertorder.integration,convertorder.payStatus,convertorder.addr from convertorder " +
                "   left join company on convertorder.twocompany_id=company.company_id where convertorder.giftgroup='抽奖'  " + tempsqlstr;
            if (dtWork.GetDataSet(sqlstr, "temp", ref tds) == false)
            {
                throw new Exception(dtWork.Errmsg);
            }
            return tds;
        }
    }
}
