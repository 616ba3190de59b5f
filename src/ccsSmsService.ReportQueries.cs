/*
 * Builds and runs the SQL for a set of report queries on this web service and returns each result
 * as a DataSet. Each method reads getWhereStr() from its SeekCondition and turns it into a where
 * or and fragment. Several methods also add an area scope keyed on constant[0], then join all of
 * it onto a fixed select over smlook, clerk, company, product, convertorder, WeiXinRegInfo or
 * ReaBill. The text goes to dtWork.GetDataSet under table name "temp", and a false return becomes
 * an exception carrying dtWork.Errmsg. The methods do not depend on each other and need no call
 * order.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.Services;
using System.Data;
using System.Security.Cryptography;
using CCS2012;
using System.Data.SqlClient;
using System.Web.Services.Protocols;
using System.Web.Configuration;
namespace priteTor
{
    public partial class ccsSmsService : System.Web.Services.WebService
    {
        /// <summary>
        /// 获取中奖商品汇总数据
        /// </summary>
        /// <param name="tseekCondition"></param>
        /// <returns></returns>
        private DataSet getAgentWinningGoodSum(SeekCondition tseekCondition)
        {
            String Condition = "";
            String GroupCondition = "";
            String SqlCommand = "";
            DataSet responseData = new DataSet();
            // The getWhereStr text gets a leading " and " because it is appended after fixed
            // conditions inside the inner query's where clause. An empty result adds nothing.
            Condition = tseekCondition.getWhereStr(); Condition = string.IsNullOrEmpty(Condition) ? "" : " and " + Condition;
            // Groupfield is a comma-separated column list that becomes both the outer select list
            // and the outer group by. Its names must therefore be columns of the inner derived
            // table a, such as twocompany_na, city_name, clerk_name, product_name, modelm or
            // colors.
            GroupCondition = tseekCondition.Groupfield;
            if (string.IsNullOrEmpty(GroupCondition))
            {
                // The session value ServerUp is set to "False" through loginchk before throwing,
                // so no query is run when no summary field was chosen.
                loginchk.set_userSession("ServerUp", "False");
                throw new Exception("请选择汇总项，谢谢。");

            }
            // Each field is trimmed and checked through a SeekConditionParament with Mark "=". The
            // untrimmed GroupCondition string is what gets placed into the select and group by
            // text.
            foreach (string tField in GroupCondition.Split(',')) new SeekConditionParament { Fieldname = tField.Trim(), Mark = "=" }.checkSqlText();   //汇总项须是字段名
            // The inner query counts winning scans (smlook.winning<>0) per retail company, clerk
            // and product model and colour, limited to clerks whose agent is constant[0] and to
            // companies of kind 零售商. The outer query sums those counts over the chosen fields and
            // sorts the largest first. Example: Groupfield "city_name" with inner rows A 3, A 2
            // and B 4 gives A 5, then B 4.
            SqlCommand = "select " + GroupCondition + ",sum(a.saleqty) as saleqty from " +
                         "(select clerk.company_id as twocompany_id,company.company_na as twocompany_na, company.area_name as city_name,clerk.clerk_name,product.brand_name as product_name,product.prodseries_name as prodkind_name,"+
                         "product.modelm, product.colors,count(*) as saleqty from captcha..smlook smlook join product on smlook.product_id=product.product_id "+
                         "join clerk on  smlook.looktel=clerk.mobile join company on clerk.company_id=company.company_id where  clerk.onecompany_id='" + tseekCondition.constant[0].Trim().Replace("'", "''") + "' and company.compkind='零售商'  and smlook.winning<>0 " + Condition +
                         " group by clerk.company_id,company.company_na,company.area_name,clerk.clerk_name, product.brand_name,product.prodseries_name,product.modelm,product.colors) as a group by " + GroupCondition + " order by saleqty desc";
            // GetDataSet fills responseData under the table name "temp". On a false return the
            // method throws with dtWork.Errmsg instead of returning, so the caller sees either the
            // result or an exception.
            if (dtWork.GetDataSet(SqlCommand, "temp", ref responseData) == false)
                throw new Exception(dtWork.Errmsg);
            return responseData;
        }
        /// <summary>
        /// 获取抽奖详细数据
        /// </summary>
        /// <param name="tseekCondition"></param>
        /// <returns></returns>
        private DataSet getAgentDrawLotteryDetail(SeekCondition tseekCondition)
        {
            String Condition = "";
            String SqlCommand = "";
            DataSet responseData = new DataSet();
            // A leading " and " is added here too, because the filter follows the fixed conditions
            // on compkind, giftgroup and onecompany_id.
            Condition = tseekCondition.getWhereStr(); Condition = string.IsNullOrEmpty(Condition) ? "" : " and " + Condition;
            // Lists convertorder rows in gift group 抽奖 for retail companies under agent
            // constant[0]. Single quotes in the agent id are doubled so the value stays inside its
            // SQL string literal. No order by is given, so row order is left to the database.
            SqlCommand = "select convertorder.orderNo,convertorder.twocompany_id,company.company_na as twocompany_na,convertorder.clerk_name,convertorder.mobile, convertorder.orderdt,convertorder.itemscode,convertorder.items,convertorder.integration,convertorder.payStatus,"+
                         "convertorder.addr from convertorder  join company on convertorder.twocompany_id=company.company_id where company.compkind='零售商' and convertorder.giftgroup='抽奖' and  convertorder.onecompany_id='" + tseekCondition.constant[0].Trim().Replace("'", "''") + "' " + Condition;
            if (dtWork.GetDataSet(SqlCommand, "temp", ref responseData) == false)
                throw new Exception(dtWork.Errmsg);
            return responseData;
        }
        /// <summary>
        /// 获取扫描中奖详细数据
        /// </summary>
        /// <param name="tseekCondition"></param>
        /// <returns></returns>
        private DataSet getClerkWinningDetail(SeekCondition tseekCondition)
        {
            String Condition = "";
            String SqlCommand = "";
            DataSet responseData = new DataSet();
            // The condition is kept without a prefix here because it may later become the whole
            // where clause, or be extended with the area scope.
            Condition = tseekCondition.getWhereStr();
            // The channel choice arrives as a clerk.clerkkind term in the getWhereStr text, and
            // each branch keeps only the text before that term and appends its own smlook test.
            // The text must contain clerk.clerkkind whenever one of these words appears, or
            // IndexOf returns -1 and Substring throws. Example: "x='1' and clerk.clerkkind='短信'"
            // becomes "x='1' and  smlook.looktel not in (...)".
            if (Condition.IndexOf("短信") >= 0)   //查询功能对查询条件进行特别处理
            {
                // 短信 keeps scans whose phone number has no row in WeiXinRegInfo.
                Condition = Condition.Substring(0, Condition.IndexOf("clerk.clerkkind")) + " smlook.looktel not in (select mobile from dbo.WeiXinRegInfo)";

            }
            else if (Condition.IndexOf("微信") >= 0)   //查询功能对查询条件进行特别处理
            {
                // 微信 keeps only scans whose phone number is registered in WeiXinRegInfo.
                Condition = Condition.Substring(0, Condition.IndexOf("clerk.clerkkind")) + " smlook.looktel  in (select mobile from dbo.WeiXinRegInfo)";

            }
            else if (Condition.IndexOf("短(微)信") >= 0)   //查询功能对查询条件进行特别处理
            {
                // 短(微)信 does not contain 短信 or 微信 as a run of characters, because the parentheses
                // split them. The earlier tests therefore do not catch it, and this branch keeps
                // every scan whose selectway is not 回收.
                Condition = Condition.Substring(0, Condition.IndexOf("clerk.clerkkind")) + " smlook.selectway<>'回收'";
            }
            else if (Condition.IndexOf("回收") >= 0)   //查询功能对查询条件进行特别处理
            {//如果是已回收，则已扫描列是已回收的
                    // Every branch drops any terms written after clerk.clerkkind, so conditions
                    // placed after the channel term are lost.
                    Condition = Condition.Substring(0, Condition.IndexOf("clerk.clerkkind")) + " smlook.selectway='回收'";

            }  
            // A non-blank constant[0] adds the area scope. A blank one leaves the query limited
            // only by the search condition.
            if (!string.IsNullOrEmpty(tseekCondition.constant[0].Trim()))
            {
                // A scan is in scope if its twocompany_id is a 零售商 company whose company_h is an
                // area_no granted to constant[0] in compright, or if its onecompany_id is the
                // suser_id of such a company. "1=1 and" gives the clause a valid start when it is
                // the only condition, and the outer parentheses keep the or from escaping the
                // earlier and terms.
                if (string.IsNullOrEmpty(Condition)) Condition = " 1=1 and ((smlook.twocompany_id<>'' and smlook.twocompany_id in (select company_id from company where compkind='零售商'  and company_h in (select area_no from compright where suser_id='" +
                                                                 tseekCondition.constant[0].Trim().Replace("'", "''") + "'))) or (smlook.onecompany_id<>''  and smlook.onecompany_id in " +
                                                                 "(select suser_id from company where compkind='零售商' and company_h in (select area_no from  compright where suser_id='" + tseekCondition.constant[0].Trim().Replace("'", "''") +
                                                                 "') group by suser_id)))";
                else Condition += " and ((smlook.twocompany_id<>'' and smlook.twocompany_id in (select company_id from company where compkind='零售商'  and company_h in (select area_no from compright where suser_id='" +
                                                                 tseekCondition.constant[0].Trim().Replace("'", "''") + "'))) or (smlook.onecompany_id<>''  and smlook.onecompany_id in " +
                                                                 "(select suser_id from company where compkind='零售商' and company_h in (select area_no from  compright where suser_id='" + tseekCondition.constant[0].Trim().Replace("'", "''") +
                                                                 "') group by suser_id)))";
            }

            // " where " is added only now, after the channel rewrite and the scope clause have
            // been joined.
            Condition = string.IsNullOrEmpty(Condition) ? "" : " where " + Condition;
            // Scans are inner-joined to clerk by phone, so scans from numbers with no clerk row
            // are dropped, while product and company are left joins. When the retailer's area_name
            // is 市辖区, the area shows rtrim(provice_name)+'.'+rtrim(belarea_name). ifErr 0 shows 真,
            // relook 0 shows 否, and rows come out in lookdate order.
            SqlCommand = "select smlook.looktel,clerk.clerk_name,clerk.bankholder as bankName,clerk.shopname,clerk.addr,clerk.bankaccount,clerk.bankdeposit,smlook.acode,smlook.barcode,product.productyear,product.brand_name as product_name,product.prodseries_name as prodkind_name,product.modelm,product.colors,product.product_id,product.prodtype,case when (select top 1 area_name from company where company_id=smlook.twocompany_id) ='市辖区' then (select top 1 rtrim(provice_name)+'.'+rtrim(belarea_name) from company where company_id=smlook.twocompany_id) else (select top 1 area_name from company where company_id=smlook.twocompany_id) end as area_name,smlook.selectway,smlook.lookdate,case when smlook.ifErr=0 then '真' else '假' end as ifErr,case when smlook.relook=0 then '否' else '是' end as relook,smlook.winning,clerk.onecompany_id as sonecompany_id,case when (clerk.onecompany_id='' or clerk.onecompany_id is null)  then (select top 1 company_na from company where compkind='代理商' and company_id = (select top 1 suser_id from company where company_id=clerk.company_id and compkind='零售商')) else (select top 1 company_na from company where compkind='代理商' and  company_id=clerk.onecompany_id) end as sonecompany_na,clerk.company_id as stwocompany_id,(select top 1 company_na from company where company_id=clerk.company_id and compkind='零售商') as stwocompany_na,smlook.onecompany_id as ponecompany_id,case when smlook.onecompany_id='' then '' else (select top 1 company_na from company where company_id=smlook.onecompany_id and compkind='代理商') end as ponecompany_na,smlook.twocompany_id as ptwocompany_id,case when smlook.twocompany_id='' then '' else (select top 1 company_na from company where company_id=smlook.twocompany_id and compkind='零售商') end as ptwocompany_na,clerk.bankdeposit,clerk.bankaccount,clerk.bankholder as bankName,clerk.addr,case when smlook.twocompany_id='' then '' else (select top 1 exchangeway from company where company_id=smlook.twocompany_id and compkind='零售商') end as exchangeway  "+
                         "from captcha..smlook smlook join clerk on smlook.looktel=clerk.mobile left join product on smlook.product_id=product.product_id left join company on smlook.twocompany_id=company.company_id " + Condition + " order by smlook.lookdate";
            if (dtWork.GetDataSet(SqlCommand, "temp", ref responseData) == false)
                throw new Exception(dtWork.Errmsg);
            return responseData;
        }
        /// <summary>
        /// 获取扫描详细数据
        /// </summary>
        /// <param name="tseekCondition"></param>
        /// <returns></returns>
        private DataSet getClerkScanDetail(SeekCondition tseekCondition)
        {
            String Condition = "";
            String SqlCommand = "";
            DataSet responseData = new DataSet();
            // No channel rewrite happens here; the getWhereStr text is used as is, then extended
            // with the scope clause below.
            Condition = tseekCondition.getWhereStr();
            // This is the same area scope as the winning detail, keyed on constant[0] with quotes
            // doubled.
            if (!string.IsNullOrEmpty(tseekCondition.constant[0].Trim()))
            {
                if (string.IsNullOrEmpty(Condition)) Condition = " 1=1 and ((smlook.twocompany_id<>'' and smlook.twocompany_id in (select company_id from company where compkind='零售商'  and company_h in (select area_no from compright where suser_id='" +
                                                                 tseekCondition.constant[0].Trim().Replace("'", "''") + "'))) or (smlook.onecompany_id<>''  and smlook.onecompany_id in " +
                                                                 "(select suser_id from company where compkind='零售商' and company_h in (select area_no from  compright where suser_id='" + tseekCondition.constant[0].Trim().Replace("'", "''") +
                                                                 "') group by suser_id)))";
                else Condition += " and ((smlook.twocompany_id<>'' and smlook.twocompany_id in (select company_id from company where compkind='零售商'  and company_h in (select area_no from compright where suser_id='" +
                                                                 tseekCondition.constant[0].Trim().Replace("'", "''") + "'))) or (smlook.onecompany_id<>''  and smlook.onecompany_id in " +
                                                                 "(select suser_id from company where compkind='零售商' and company_h in (select area_no from  compright where suser_id='" + tseekCondition.constant[0].Trim().Replace("'", "''") +
                                                                 "') group by suser_id)))";
            }
            // RedPoint<>0 is always applied. Even with an empty condition and a blank constant[0],
            // only scans that carry red points are returned.
            Condition = string.IsNullOrEmpty(Condition) ? " where RedPoint<>0 " : " where RedPoint<>0 and " + Condition;
            // smlook is not joined to clerk here, so scans from any phone appear. The left join to
            // product keeps scans with an unknown product_id, with null product columns. Company
            // names are read from company_name, and rows come out in lookdate order.
            SqlCommand = "select smlook.looktel,smlook.acode,smlook.barcode,product.productyear,product.brand_name as product_name, "+
                         "product.prodseries_name as prodkind_name,product.modelm,product.colors,  case when (select top 1 area_name from company where company_id=smlook.twocompany_id) ='市辖区' then   "+
                         "(select top 1 rtrim(provice_name)+'.'+rtrim(belarea_name) from company where company_id=smlook.twocompany_id) else   "+
                         "(select top 1 area_name from company where company_id=smlook.twocompany_id) end as area_name,smlook.lookdate,  "+
                         "smlook.RedPoint,smlook.onecompany_id as ponecompany_id,case when smlook.onecompany_id='' then '' else   "+
                         "(select top 1 company_name from company where company_id=smlook.onecompany_id and compkind='代理商') end as ponecompany_na,  "+
                         "smlook.twocompany_id as ptwocompany_id,case when smlook.twocompany_id='' then '' else (select top 1 company_name from company where   "+
                         "company_id=smlook.twocompany_id and compkind='零售商') end as ptwocompany_na from captcha..smlook smlook   left join product on "+
                         "smlook.product_id=product.product_id " + Condition + " order by smlook.lookdate";
            if (dtWork.GetDataSet(SqlCommand, "temp", ref responseData) == false)
                throw new Exception(dtWork.Errmsg);
            return responseData;
        }
        /// <summary>
        /// 获取门店用户注册
        /// </summary>
        /// <param name="tseekCondition"></param>
        /// <returns></returns>
        private DataSet getClerkReg(SeekCondition tseekCondition)
        {
            String Condition = "";
            String SqlCommand = "";
            DataSet responseData = new DataSet();
            // The whole filter becomes the where clause of a query over clerk alone. An empty
            // filter returns every clerk.
            Condition = tseekCondition.getWhereStr(); Condition = string.IsNullOrEmpty(Condition) ? "" : " where " + Condition;
            // age subtracts only the four-digit years of getdate() and birthday, taken with
            // convert style 120, so month and day are ignored and a null birthday gives a null
            // age. SurplusWinning is winning minus convertwinning; for example 500 and 120 give
            // 380. When the clerk's own onecompany_id is empty or null, the agent is looked up
            // through the suser_id of the clerk's 零售商 company.
            SqlCommand = "select case when clerk.clerk_id is null then '' else clerk.clerk_id end as clerk_id,clerk.clerk_name,clerk.sex, convert(decimal(4),convert(varchar(4),getdate(),120))-convert(decimal(4),convert(varchar(4),clerk.birthday,120)) as age, convert(varchar(10),clerk.birthday,120) as birthday,clerk.mobile,clerk.winning,clerk.convertwinning, (clerk.winning-clerk.convertwinning) as "+
                         "SurplusWinning,clerk.uprecndate, clerk.bankdeposit,clerk.bankaccount,clerk.bankholder,clerk.addr,case when (clerk.onecompany_id='' or clerk.onecompany_id is "+
                         "null)  then (select top 1 company_na from company where compkind='代理商' and company_id = (select top 1 suser_id from  company where "+
                         "company_id=clerk.company_id and compkind='零售商')) else (select top 1 company_na  from company  where compkind='代理商' and "+
                         "company_id=clerk.onecompany_id) end as onecompany_na, (select top 1 company.company_na from company where compkind='零售商' and "+
                         "company_id=clerk.company_id) as twocompany_na, case when clerk.soncompany_id='' then '' else (select top 1 company.company_na from "+
                         "company where compkind='分销店' and  company_id=clerk.soncompany_id) end as thrcompany_na,clerk.shopname,clerk.exchangeway,case when "+
                         "(clerk.onecompany_id='' or clerk.onecompany_id is null)   then (select top 1 suser_id from company where company_id=clerk.company_id and "+
                         "compkind='零售商') else clerk.onecompany_id end as onecompany_id, clerk.company_id,clerk.soncompany_id,clerk.recid from clerk " + Condition + " order by clerk.clerk_id";
                        
            if (dtWork.GetDataSet(SqlCommand, "temp", ref responseData) == false)
                throw new Exception(dtWork.Errmsg);
            return responseData;
        }
        /// <summary>
        /// 获取门店用户注册
        /// </summary>
        /// <param name="tseekCondition"></param>
        /// <returns></returns>
        private DataSet getWxClerkReg(SeekCondition tseekCondition)
        {
            String Condition = "";
            String SqlCommand = "";
            DataSet responseData = new DataSet();
            // The filter is applied after the right join below, so a term on a clerk column
            // removes registrations with no matching clerk, because those columns are null.
            Condition = tseekCondition.getWhereStr(); Condition = string.IsNullOrEmpty(Condition) ? "" : " where " + Condition;
            // The right join starts from WeiXinRegInfo rows with GroupKind 导购员, so a registration
            // with no clerk row still appears, with clerk_id '' and null clerk data. Mobile and
            // uprecndate come from the registration rather than clerk, and the newest RegTime
            // comes first.
            SqlCommand = "select case when clerk.clerk_id is null then '' else clerk.clerk_id end as clerk_id,clerk.clerk_name,clerk.sex, convert(decimal(4),convert(varchar(4),getdate(),120))-convert(decimal(4),convert(varchar(4),clerk.birthday,120)) as age, convert(varchar(10),clerk.birthday,120) as birthday,clerk.winning,clerk.convertwinning,(clerk.winning-clerk.convertwinning)  as SurplusWinning,WeiXinRegInfo.RegTime as uprecndate,WeiXinRegInfo.Mobile, clerk.bankdeposit,clerk.bankaccount,clerk.bankholder,clerk.addr,case when (clerk.onecompany_id='' or clerk.onecompany_id is  null)  then (select top 1 company_na from company where compkind='代理商' and company_id = (select top 1 suser_id from  company where company_id=clerk.company_id and compkind='零售商')) else (select top 1 company_na  from company  where compkind='代理商' and "+
"company_id=clerk.onecompany_id) end as onecompany_na, (select top 1 company.company_na from company where compkind='零售商' and "+
                         "company_id=clerk.company_id) as twocompany_na, case when clerk.soncompany_id='' then '' else (select top 1 company.company_na from "+
                         "company where compkind='分销店' and  company_id=clerk.soncompany_id) end as thrcompany_na,clerk.shopname,case when (clerk.onecompany_id='' or clerk.onecompany_id is null)   then (select top 1 suser_id from company where company_id=clerk.company_id and compkind='零售商') else clerk.onecompany_id"+
" end  as onecompany_id,clerk.company_id,clerk.soncompany_id,clerk.recid from clerk  right join (select Mobile,RegTime from WeiXinRegInfo "+
" where GroupKind='导购员') as WeiXinRegInfo  on WeiXinRegInfo.Mobile=clerk.mobile " + Condition + " order by WeiXinRegInfo.RegTime desc";

            if (dtWork.GetDataSet(SqlCommand, "temp", ref responseData) == false)
                throw new Exception(dtWork.Errmsg);
            return responseData;
        }
        /// <summary>
        /// 获取兑奖批次
        /// </summary>
        /// <param name="tseekCondition"></param>
        /// <returns></returns>
        private DataSet getReaBill(SeekCondition tseekCondition)
        {
            String Condition = "";
            String SqlCommand = "";
            DataSet responseData = new DataSet();
            // An empty filter returns every ReaBill row.
            Condition = tseekCondition.getWhereStr(); Condition = string.IsNullOrEmpty(Condition) ? "" : " where "+Condition;
            // Convert style 120 into varchar(10) keeps the yyyy-mm-dd part, so the four date
            // columns come back as text with no time.
            SqlCommand = " select ReaNo,reaName,convert(varchar(10),CorpSendStartDate,120) as CorpSendStartDate,convert(varchar(10),CorpSendEndDate,120) as CorpSendEndDate,convert(varchar(10),StartDate,120) as StartDate,convert(varchar(10),EndDate,120) as EndDate from ReaBill "+Condition;
            if (dtWork.GetDataSet(SqlCommand, "temp", ref responseData) == false)
                throw new Exception(dtWork.Errmsg);
            return responseData;
        }
        /// <summary>
        /// 获取门店订货UserType（短信、微信、回收）
        /// </summary>
        /// <param name="tseekCondition"></param>
        /// <returns></returns>
        private DataSet getClerkUserType(SeekCondition tseekCondition)
        {
            String Condition = "";
            String SqlCommand = "";
            DataSet responseData = new DataSet();
            // The condition may refer to the derived table smlook below, which only has looktel,
            // winning, lookdate, selectway, onecompany_id and twocompany_id.
            Condition = tseekCondition.getWhereStr();
            // A non-blank constant[0] adds the area scope, with its quotes doubled in both
            // subqueries.
            if (!string.IsNullOrEmpty(tseekCondition.constant[0].Trim()))
            {
                if (string.IsNullOrEmpty(Condition)) Condition = " 1=1 and ((smlook.twocompany_id<>'' and smlook.twocompany_id in (select company_id from company where compkind='零售商'  and company_h in (select area_no from compright where suser_id='" +
                                                                 tseekCondition.constant[0].Trim().Replace("'", "''") + "'))) or (smlook.onecompany_id<>''  and smlook.onecompany_id in " +
                                                                 "(select suser_id from company where compkind='零售商' and company_h in (select area_no from  compright where suser_id='" + tseekCondition.constant[0].Trim().Replace("'", "''") +
                                                                 "') group by suser_id)))";
                else Condition += " and ((smlook.twocompany_id<>'' and smlook.twocompany_id in (select company_id from company where compkind='零售商'  and company_h in (select area_no from compright where suser_id='" +
                                                                 tseekCondition.constant[0].Trim().Replace("'", "''") + "'))) or (clerk.onecompany_id<>''  and clerk.onecompany_id in " +
                                                                 "(select suser_id from company where compkind='零售商' and company_h in (select area_no from  compright where suser_id='" + tseekCondition.constant[0].Trim().Replace("'", "''") +
                                                                 "') group by suser_id)))";
            }

            // " where " is added only when some condition exists, so an empty filter with a blank
            // constant[0] summarises every scan.
            Condition = string.IsNullOrEmpty(Condition) ? "" : " where " + Condition;
            // The derived smlook joins 微信 scans to 短信 scans, and an 短信 scan whose phone appears in
            // WeiXinRegInfo is relabelled 微信. union removes rows that are fully identical across
            // the six columns. The right join to clerk keeps scans with no clerk, with null clerk
            // columns. Grouping by selectway and clerk fields gives, per clerk and channel, aNum
            // as the scan count and SumWinning as the total winning.
            SqlCommand = "select selectway,COUNT(smlook.looktel) as aNum,Sum(smlook.winning) as SumWinning,clerk.clerk_name,clerk.mobile,clerk.uprecndate,  clerk.winning,clerk.convertwinning,(clerk.winning-clerk.convertwinning) as surpluswinning,clerk.bankdeposit,  clerk.bankaccount,clerk.bankholder,clerk.addr,clerk.onecompany_id as sonecompany_id,case when (clerk.onecompany_id=''   or clerk.onecompany_id is null) then (select top 1 company_name from company where compkind='代理商'   and company_id = (select top 1 suser_id from company where company_id=clerk.company_id   and compkind='零售商')) else (select top 1 company_name from company where compkind='代理商' and   company_id=clerk.onecompany_id) end  as sonecompany_na,clerk.company_id as stwocompany_id,(   select top 1 company_name from company where company_id=clerk.company_id and compkind='零售商') as   stwocompany_na,clerk.soncompany_id as sthreecompany_id,(select top 1 company_name from company   where company_id=clerk.soncompany_id  and compkind='分销店') as sthreecompany_na from clerk   left join company on clerk.company_id=company.company_id right join (select * from (  select looktel,winning,lookdate,selectway,onecompany_id,twocompany_id from captcha..smlook where selectway='微信'  union select * from ((select looktel,winning,lookdate,case when(WeiXinRegInfo.Mobile IS null) then '短信' else    '微信' end as selectway,onecompany_id,twocompany_id  from captcha..smlook left join (select distinct mobile  from WeiXinRegInfo) as WeiXinRegInfo on WeiXinRegInfo.Mobile= captcha..smlook.looktel where selectway='短信'))   as smlook) as aa) as smlook on smlook.looktel=clerk.mobile " + Condition + " group by selectway,clerk_name,clerk.mobile,  clerk.uprecndate,clerk.winning,clerk.convertwinning,clerk.bankdeposit,clerk.bankdeposit,clerk.bankaccount,  clerk.bankholder,clerk.addr,clerk.onecompany_id,clerk.company_id,clerk.soncompany_id ";
            if (dtWork.GetDataSet(SqlCommand, "temp", ref responseData) == false)
                throw new Exception(dtWork.Errmsg);
            return responseData;
        }
        /// <summary>
        /// 获取门店用户锁定
        /// </summary>
        /// <param name="tseekCondition"></param>
        /// <returns></returns>
        private DataSet getClerkUnlock(SeekCondition tseekCondition)
        {
            String Condition = "";
            String SqlCommand = "";
            DataSet responseData = new DataSet();
            // The lock-state choice arrives as a clerk.iflock term in the getWhereStr text and is
            // rewritten below.
            Condition = tseekCondition.getWhereStr();
            // 已锁定 is tested first; the two words do not contain each other. The text must contain
            // clerk.iflock when either appears, or Substring receives -1 and throws. Everything
            // after clerk.iflock is dropped.
            if (Condition.IndexOf("已锁定") >= 0)   //查询功能对查询条件进行特别处理
            { //如果是已锁定则为1
                // 已锁定 becomes iflock=1.
                Condition = Condition.Substring(0, Condition.IndexOf("clerk.iflock")) + " clerk.iflock=1";

            }
            else if (Condition.IndexOf("未锁定") >= 0)   //查询功能对查询条件进行特别处理
            { //如果是未锁定则不为1
                // 未锁定 becomes iflock<>1, which matches every row whose iflock is not 1.
                Condition = Condition.Substring(0, Condition.IndexOf("clerk.iflock")) + " clerk.iflock<>1";

            }
            // This scope is tested on clerk.company_id and clerk.onecompany_id rather than smlook,
            // because only clerk is queried here.
            if (!string.IsNullOrEmpty(tseekCondition.constant[0].Trim()))
            {
                // "1=1 and" gives a valid start when the scope is the only condition, and the
                // outer parentheses keep its or grouped.
                if (string.IsNullOrEmpty(Condition)) Condition = " 1=1 and ((clerk.company_id<>'' and clerk.company_id in (select company_id from company where compkind='零售商'  and company_h in (select area_no from compright where suser_id='" +
                                                                 tseekCondition.constant[0].Trim().Replace("'", "''") + "'))) or (clerk.onecompany_id<>''  and clerk.onecompany_id in " +
                                                                 "(select suser_id from company where compkind='零售商' and company_h in (select area_no from  compright where suser_id='" + tseekCondition.constant[0].Trim().Replace("'", "''") +
                                                                 "') group by suser_id)))";
                else Condition += " and ((clerk.company_id<>'' and clerk.company_id in (select company_id from company where compkind='零售商'  and company_h in (select area_no from compright where suser_id='" +
                                                                 tseekCondition.constant[0].Trim().Replace("'", "''") + "'))) or (clerk.onecompany_id<>''  and clerk.onecompany_id in " +
                                                                 "(select suser_id from company where compkind='零售商' and company_h in (select area_no from  compright where suser_id='" + tseekCondition.constant[0].Trim().Replace("'", "''") +
                                                                 "') group by suser_id)))";
            }
            // The where prefix is added before the lockdate rewrite, and Replace runs over the
            // whole clause.
            Condition = string.IsNullOrEmpty(Condition) ? "" : " where " + Condition;
            // Every occurrence of clerk.lockdate is cast to date, so a comparison with a plain day
            // matches any time on that day.
            if (Condition.Contains("clerk.lockdate"))
            {
                // Replace changes every occurrence, including one inside a range pair such as >=
                // and <=.
                Condition = Condition.Replace("clerk.lockdate", "CAST(clerk.lockdate as date)");
            }
            // Lists clerks with their retail company and 分销店 names, shows iflock 1 as 是 and
            // anything else as 否, and returns lockdate and barcode. No order by is given.
            SqlCommand = "select case when clerk.clerk_id is null then '' else clerk.clerk_id end as clerk_id,clerk.clerk_name,clerk.mobile, (select top 1 company.company_na from company where compkind='零售商' and company_id=clerk.company_id) as twocompany_na, case when clerk.soncompany_id='' then '' else (select top 1 company.company_na from company where compkind='分销店' and  company_id=clerk.soncompany_id) end as thrcompany_na,case when clerk.iflock=1 then '是' else '否' end iflock, clerk.lockdate,clerk.barcode from clerk left join company on clerk.company_id=company.company_id " + Condition;
            if (dtWork.GetDataSet(SqlCommand, "temp", ref responseData) == false)
                throw new Exception(dtWork.Errmsg);
            return responseData;
        }
        
    }
}
