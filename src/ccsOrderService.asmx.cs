/*
 * Serves one web method that turns a form name and a compressed filter object into a DataSet read
 * from the order database. The caller's login is checked first. The filter bytes are then
 * decompressed into a SeekCondition, and a switch on the upper-cased form name picks a hand-built
 * SQL text for posters, orders, peigdno bills, return bills, pick notes and related reports. Most
 * branches add a company-rights condition from getCompRightWhere, using the id in constant[0] as
 * the user, then the caller's conditions from getWhereStr, quoting embedded values through
 * getSqlValue. The finished text goes to dtWork.GetDataSet, and the session flag ServerUp is set
 * to True on success or to False on each failure path before an error is raised.
 */
using System;
using System.Web;
using System.Web.Services;
using System.Data;

using ConvertDataTableAndList;
using ZipSerial;
using LoginCheck;
using CCS2012;
using PayWeb;
using SendSMS;
using SoapExceptionHelper;

namespace priteTor
{    
    public partial class ccsOrderService : System.Web.Services.WebService
    {
        /// <summary>
        /// Returns the rows for the form named by tFrmName, filtered by the compressed
        /// SeekCondition in tFilter. WebMethod(true) enables session state for this call. The login
        /// check runs before the try block, so its error reaches the caller directly. Everything
        /// thrown inside the try, including the unknown-form error and the database error, is
        /// caught at the end and raised again.
        /// </summary>
        [WebMethod(true)]
        public DataSet DownLoadFilter20(string pUserLoginId, String tFrmName, byte[] tFilter)//文件获取
        {
            //判断用户登录是否过期
            if (checkUserLoginTime(pUserLoginId))//已过期
            {
                //更新用户状态
                SetUserSession("ServerUp", "False");
                // This error is raised outside the try, so it does not pass through the catch at
                // the end of the method. The text of dtWork.Errmsg is appended after a line break.
                throw CapturingError.throwErrMsg("用户登录已过期，请重新登录" + '\n' + dtWork.Errmsg.Trim());
            }

            // Declared outside the try but assigned only inside it. Every branch of the switch
            // reads it, and they can only run once decompression has succeeded.
            SeekCondition tJson;
            try
            {
            // Decompresses the filter bytes and casts the result. If the payload is not a
            // SeekCondition, the cast throws and the catch reports the exception message.
            tJson = (SeekCondition)_zip.DeCompress(tFilter);
            // Filled by reference in dtWork.GetDataSet after the switch. It is only returned once
            // that call reports success.
            DataSet dsDown = new DataSet();
            // Holds the condition text from getWhereStr. Several branches rewrite or extend it
            // before it joins the query.
            string strName = "";
            // Each case must leave one complete statement or batch here. The default case throws
            // instead.
            string tSql = "";        
            // Upper-casing and trimming make the match ignore case and surrounding spaces, so "
            // frmOrders" selects FRMORDERS. FRMAGEORDERS and FRMFACORDER fall into one shared
            // branch.
            switch (tFrmName.ToUpper().Trim())
            {
                // Lists every poster joined to its company, except companies whose compkind is
                // '区域'. stock_id is the fixed literal '6003', and stock_name is looked up for that
                // literal. sale_name is empty when sale_id is empty, ordersuser_name is '系统管理员'
                // for SYSTEM, and gmethod 0 reads '系统制单' while any other value reads '手工制单'.
                case "FRMPOSTER"://海报数据显示
                    //构建SQL语句
                    tSql = "select poster.orderslno,poster.cumkind,poster.orderdate,company.company_na,poster.deliverypriority,poster.intercondition,poster.saplno,poster.opstatus,'6003' as stock_id, "
                        + "(select top 1 stock_name from stock where stock_id='6003') as stock_name,poster.brand_name,poster.disckind,poster.accountkind,"
                        + "case when poster.sale_id='' then '' else  (select top 1 suser_name from suser where suser_id=poster.sale_id and showtree='0') end as sale_name,poster.completedate, "
                        + "poster.torderqty,poster.taffirmqty,poster.tordermoney,case poster.gmethod when 0 then '系统制单' else '手工制单' end as gmethod,poster.solno, "
                        + "case when poster.ordersuser_id='SYSTEM' then '系统管理员' else  (select top 1 suser_name from suser where suser_id=poster.ordersuser_id and showtree='0') end as ordersuser_name,poster.ordersmemo, "
                        + "poster.mailingdate,poster.mailingnumber,poster.mailingname, poster.deliperson,poster.linktel,poster.deliaddr,poster.saleareaname,poster.companygroupname,poster.branch_name,poster.saleareaid,poster.companygroupid, "
                        + "poster.branch_id,poster.company_id,poster.ordersuser_id,poster.sale_id,poster.deliveryid,poster.interid,poster.recid from poster  join company on poster.company_id=company.company_id where company.compkind<>'区域' ";

                    // constant[0] is handed to getCompRightWhere as the user id. When it is empty
                    // or blank, no rights filter is added, and only the fixed conditions and the
                    // caller's conditions limit the rows.
                    if (!string.IsNullOrEmpty(tJson.constant[0].Trim()))
                    {
                        // The rights condition is an OR of two IN tests, so it is wrapped in
                        // parentheses. Without them the OR would bind against the preceding 'and'
                        // terms, and rows matching only the second IN would ignore the compkind
                        // test.
                        tSql += " and (" + getCompRightWhere("poster.company_id", "poster.company_id", tJson.constant[0].Trim()) + ")";
                    }

                    //构建条件
                    strName = getWhereStr(tJson);
                    // Wrapping the query as derived table a lets the caller's condition refer to
                    // computed columns such as sale_name or gmethod by their aliases. When the
                    // condition is empty, no where clause is written.
                    tSql = "select * from (" + tSql + ") as a " + (strName == "" ? "" : "where " + strName);
                    break;
                // Uses the same column list and joins as the poster list, restricted to posters
                // whose opstatus is '确认中'.
                case "FRMPOSTERAFFIRM"://海报客户确认中数据
                    //构建SQL语句
                    tSql = "select poster.orderslno,poster.cumkind,poster.orderdate,company.company_na,poster.deliverypriority,poster.intercondition,poster.saplno,poster.opstatus,'6003' as stock_id, "
                        + "(select top 1 stock_name from stock where stock_id='6003') as stock_name,poster.brand_name,poster.disckind,poster.accountkind,"
                        + "case when poster.sale_id='' then '' else  (select top 1 suser_name from suser where suser_id=poster.sale_id and showtree='0') end as sale_name,poster.completedate, "
                        + "poster.torderqty,poster.taffirmqty,poster.tordermoney,case poster.gmethod when 0 then '系统制单' else '手工制单' end as gmethod,poster.solno, "
                        + "case when poster.ordersuser_id='SYSTEM' then '系统管理员' else  (select top 1 suser_name from suser where suser_id=poster.ordersuser_id and showtree='0') end as ordersuser_name,poster.ordersmemo, "
                        + "poster.mailingdate,poster.mailingnumber,poster.mailingname, poster.deliperson,poster.linktel,poster.deliaddr,poster.saleareaname,poster.companygroupname,poster.branch_name,poster.saleareaid,poster.companygroupid, "
                        + "poster.branch_id,poster.company_id,poster.ordersuser_id,poster.sale_id,poster.deliveryid,poster.interid,poster.recid from poster  join company on poster.company_id=company.company_id where company.compkind<>'区域' and opstatus='确认中' ";

                    // This is the same optional rights filter as in the poster list, applied to
                    // poster.company_id in both positions of getCompRightWhere.
                    if (!string.IsNullOrEmpty(tJson.constant[0].Trim()))
                    {
                        tSql += " and (" + getCompRightWhere("poster.company_id", "poster.company_id", tJson.constant[0].Trim()) + ")";
                    }

                    //构建条件
                    strName = getWhereStr(tJson);
                    // The caller's condition again runs on the wrapped result, after the fixed
                    // '确认中' and rights tests.
                    tSql = "select * from (" + tSql + ") as a " + (strName == "" ? "" : "where " + strName);
                    break;
                // Uses the same column list as the poster list, restricted to opstatus '待发货'.
                case "FRMPOSTERSEND"://海报客户待发货数据显示
                    //构建SQL语句
                    tSql = "select poster.orderslno,poster.cumkind,poster.orderdate,company.company_na,poster.deliverypriority,poster.intercondition,poster.saplno,poster.opstatus,'6003' as stock_id, "
                        + "(select top 1 stock_name from stock where stock_id='6003') as stock_name,poster.brand_name,poster.disckind,poster.accountkind,"
                        + "case when poster.sale_id='' then '' else  (select top 1 suser_name from suser where suser_id=poster.sale_id and showtree='0') end as sale_name,poster.completedate, "
                        + "poster.torderqty,poster.taffirmqty,poster.tordermoney,case poster.gmethod when 0 then '系统制单' else '手工制单' end as gmethod,poster.solno, "
                        + "case when poster.ordersuser_id='SYSTEM' then '系统管理员' else  (select top 1 suser_name from suser where suser_id=poster.ordersuser_id and showtree='0') end as ordersuser_name,poster.ordersmemo, "
                        + "poster.mailingdate,poster.mailingnumber,poster.mailingname, poster.deliperson,poster.linktel,poster.deliaddr,poster.saleareaname,poster.companygroupname,poster.branch_name,poster.saleareaid,poster.companygroupid, "
                        + "poster.branch_id,poster.company_id,poster.ordersuser_id,poster.sale_id,poster.deliveryid,poster.interid,poster.recid from poster  join company on poster.company_id=company.company_id where company.compkind<>'区域' and opstatus='待发货' ";

                    if (!string.IsNullOrEmpty(tJson.constant[0].Trim()))
                    {
                        // With poster.company_id in both positions, a row passes when that value
                        // appears either among the permitted company ids or among the permitted
                        // suser ids.
                        tSql += " and (" + getCompRightWhere("poster.company_id", "poster.company_id", tJson.constant[0].Trim()) + ")";
                    }

                    //构建条件
                    strName = getWhereStr(tJson);
                    tSql = "select * from (" + tSql + ") as a " + (strName == "" ? "" : "where " + strName);
                    break;
                // Returns one row per order. Subquery a sums peigdqty*discprice per orderslno as
                // tpeigdamt, rounded to decimal(18,2) in this branch. It is an inner join, so
                // orders without any orderdetail row are left out. tnopeigdqty and tnopeigdamt are
                // what remains: taffirmqty 10 and tpeigdqty 4 give 6, and tordermoney 100 with
                // tpeigdamt 60 give 40.
                case "FRMORDERS":
                    //构建SQL语句
                    tSql = "select orders.orderslno,orders.cumkind,orders.orderdate,orders.payer,orders.VOL,orders.PurchaseNote,company.company_na,orders.deliverypriority,orders.intercondition, "
                        + "orders.brand_name,orders.disckind,orders.discnumber,orders.contractid,orders.accountkind,"
                        + "case when orders.sale_id='' then '' else  (select top 1 suser_name from suser where suser_id=orders.sale_id and showtree='0') end as sale_name,orders.delivdate, "
                        + "orders.discount,orders.discountType,orders.lnodisc,orders.torderqty,orders.taffirmqty,orders.tordermoney,orders.tpeigdqty,a.tpeigdamt, "
                        + "orders.taffirmqty-orders.tpeigdqty as tnopeigdqty,orders.tordermoney-a.tpeigdamt as tnopeigdamt,orders.solno,case orders.gmethod when 0  then '系统制单' else '手工制单' end as gmethod,"
                        + "case when orders.ordersuser_id='SYSTEM' then '系统管理员' else  (select top 1 suser_name from suser where suser_id=orders.ordersuser_id and showtree='0') end as ordersuser_name,orders.ordersmemo, "
                        + "orders.fauditstatus,orders.fauditdate,case when orders.fauditsuser_id='SYSTEM' then '系统管理员'  else (select top 1 suser_name from suser where suser_id=orders.fauditsuser_id and showtree='0') end as fauditsuser_name,orders.fauditmemo, "
                        + "case orders.tpeigdqty when 0 then opstatus else case orders.taffirmqty-orders.tpeigdqty when 0 then '已完成' else '配货中' end end as opstatus, "
                        + "orders.onoff,orders.deliperson,orders.linktel,orders.deliaddr,orders.saleareaname,orders.companygroupname,orders.branch_name,orders.saleareaid, "
                        + "orders.companygroupid,orders.branch_id,case when orders.iisglassbox=1 then '是' else '否' end as iisglassbox, "
                        + "orders.company_id,orders.ordersuser_id,orders.fauditsuser_id,orders.sale_id,orders.deliveryid,orders.interid,orders.recid,orders.salesMaintionid, "
                        + "orders.salesMaintionname,orders.peigoodlno,orderCGropConfig,glassFrame,case when orders.ifxdpeigd=1 then '是' else '否' end as ifxdpeigd, "
                        + "orders.IisSelfPackage,ShippingRemark,orders.Collect,orders.BuyerNickname,orders.Carriage,orders.FullReward,orders.BuyerMessage, "
                        + "orders.SellerComments,orders.SellerWangwang,orders.FriendlyTips from orders join (select orderdetail.orderslno,sum(convert(decimal(18,2),peigdqty*discprice)) as tpeigdamt   "
                        + "from orderdetail group by orderdetail.orderslno) as a on orders.orderslno =a.orderslno join company on orders.company_id=company.company_id where company.compkind<>'区域' ";

                    // In the orders branches the rights test uses orders.company_id in both
                    // positions. It is therefore matched against both the company ids and the
                    // suser ids that getCompRightWhere collects.
                    if (!string.IsNullOrEmpty(tJson.constant[0].Trim()))
                    {
                        tSql += " and (" + getCompRightWhere("orders.company_id", "orders.company_id", tJson.constant[0].Trim()) + ")";
                    }

                    //构建条件
                    strName = getWhereStr(tJson);
                    // Because the condition is applied outside the wrapper, a filter on opstatus
                    // sees the derived value. A tpeigdqty of 0 keeps the stored opstatus, a
                    // taffirmqty equal to tpeigdqty gives '已完成', and any other gap, such as 10
                    // against 4, gives '配货中'.
                    tSql = "select * from (" + tSql + ") as a " + (strName == "" ? "" : "where " + strName);
                    break;
                // Returns the same columns as the order list, but tpeigdamt is summed without the
                // decimal(18,2) conversion. Only orders whose onoff is '打开' are kept.
                case "FRMORDERVERIFY":
                    //构建SQL语句
                    tSql = "select orders.orderslno,orders.cumkind,orders.orderdate,orders.payer,orders.VOL,orders.PurchaseNote,company.company_na,orders.deliverypriority,orders.intercondition, "
                        + "orders.brand_name,orders.disckind,orders.discnumber,orders.contractid,orders.accountkind,"
                        + "case when orders.sale_id='' then '' else  (select top 1 suser_name from suser where suser_id=orders.sale_id and showtree='0') end as sale_name,orders.delivdate, "
                        + "orders.discount,orders.discountType,orders.lnodisc,orders.torderqty,orders.taffirmqty,orders.tordermoney,orders.tpeigdqty,a.tpeigdamt, "
                        + "orders.taffirmqty-orders.tpeigdqty as tnopeigdqty,orders.tordermoney-a.tpeigdamt as tnopeigdamt,orders.solno,case orders.gmethod when 0  then '系统制单' else '手工制单' end as gmethod,"
                        + "case when orders.ordersuser_id='SYSTEM' then '系统管理员' else  (select top 1 suser_name from suser where suser_id=orders.ordersuser_id and showtree='0') end as ordersuser_name,orders.ordersmemo, "
                        + "orders.fauditstatus,orders.fauditdate,case when orders.fauditsuser_id='SYSTEM' then '系统管理员'  else (select top 1 suser_name from suser where suser_id=orders.fauditsuser_id and showtree='0') end as fauditsuser_name,orders.fauditmemo, "
                        + "case orders.tpeigdqty when 0 then opstatus else case orders.taffirmqty-orders.tpeigdqty when 0 then '已完成' else '配货中' end end as opstatus, "
                        + "orders.onoff,orders.deliperson,orders.linktel,orders.deliaddr,orders.saleareaname,orders.companygroupname,orders.branch_name,orders.saleareaid, "
                        + "orders.companygroupid,orders.branch_id,case when orders.iisglassbox=1 then '是' else '否' end as iisglassbox, "
                        + "orders.company_id,orders.ordersuser_id,orders.fauditsuser_id,orders.sale_id,orders.deliveryid,orders.interid,orders.salesMaintionid, "
                        + "orders.salesMaintionname,orders.peigoodlno,orders.recid,orderCGropConfig,glassFrame,case when orders.ifxdpeigd=1 then '是' else '否' end as ifxdpeigd, "
                        + "orders.IisSelfPackage,ShippingRemark,orders.Collect,orders.BuyerNickname,orders.Carriage,orders.FullReward,orders.BuyerMessage, "
                        + "orders.SellerComments,orders.SellerWangwang,orders.FriendlyTips from orders join (select orderdetail.orderslno,sum(peigdqty*discprice) as tpeigdamt  "
                        + "from orderdetail group by  orderdetail.orderslno) as a on orders.orderslno =a.orderslno join company on orders.company_id=company.company_id where company.compkind<>'区域' and orders.onoff='打开' ";

                    if (!string.IsNullOrEmpty(tJson.constant[0].Trim()))
                    {
                        // The rights filter is appended after the onoff test and joined with
                        // 'and', so both must hold.
                        tSql += " and (" + getCompRightWhere("orders.company_id", "orders.company_id", tJson.constant[0].Trim()) + ")";
                    }

                    //构建条件
                    strName = getWhereStr(tJson);
                    // Conditions on derived columns such as tnopeigdqty work here for the same
                    // reason as in the order list.
                    tSql = "select * from (" + tSql + ") as a " + (strName == "" ? "" : "where " + strName);
                    break;
                // Reads creditManage rows for one consumer. No rights filter and no getWhereStr
                // condition apply in this branch.
                case "CREDITMANAGE":
                    // The consumer value is taken from the Fieldname of the first condition, not
                    // its Value. getSqlValue doubles any single quote in it, so the value stays
                    // inside the quoted literal.
                    tSql = "Select * from creditManage where consumer='" + getSqlValue(tJson.Condlist[0].Fieldname) + "'";
                    break;
                // Returns orders whose fauditstatus is '审核通过' and whose onoff is '打开', and only
                // while some confirmed quantity is not yet in tpeigdqty (taffirmqty-tpeigdqty not
                // 0). Compared with the order list, the columns add company.Mailingname and drop
                // discountType, orderCGropConfig and glassFrame.
                case "FRMCVTORTOPEI":
                    //构建SQL语句
                    tSql = "select orders.orderslno,orders.cumkind,orders.orderdate,company.company_na,orders.deliverypriority,orders.intercondition, "
                        + "orders.brand_name,orders.disckind,orders.discnumber,orders.contractid,orders.accountkind,"
                        + "case when orders.sale_id='' then '' else  (select top 1 suser_name from suser where suser_id=orders.sale_id and showtree='0') end as sale_name,orders.delivdate, "
                        + "orders.discount,orders.lnodisc,orders.torderqty,orders.taffirmqty,orders.tordermoney,orders.tpeigdqty,a.tpeigdamt, "
                        + "orders.taffirmqty-orders.tpeigdqty as tnopeigdqty,orders.tordermoney-a.tpeigdamt as tnopeigdamt,orders.solno,case orders.gmethod when 0  then '系统制单' else '手工制单' end as gmethod,"
                        + "case when orders.ordersuser_id='SYSTEM' then '系统管理员' else  (select top 1 suser_name from suser where suser_id=orders.ordersuser_id and showtree='0') end as ordersuser_name,orders.ordersmemo, "
                        + "orders.fauditstatus,orders.fauditdate,case when orders.fauditsuser_id='SYSTEM' then '系统管理员'  else (select top 1 suser_name from suser where suser_id=orders.fauditsuser_id and showtree='0') end as fauditsuser_name,orders.fauditmemo, "
                        + "case orders.tpeigdqty when 0 then opstatus else case orders.taffirmqty-orders.tpeigdqty when 0 then '已完成' else '配货中' end end as opstatus, "
                        + "orders.onoff,orders.deliperson,orders.linktel,orders.deliaddr,orders.saleareaname,orders.companygroupname,orders.branch_name,orders.saleareaid, "
                        + "orders.companygroupid,orders.branch_id,case when orders.iisglassbox=1 then '是' else '否' end as iisglassbox, "
                        + "orders.company_id,orders.ordersuser_id,orders.fauditsuser_id,orders.sale_id,orders.deliveryid,orders.interid,orders.salesMaintionid, "
                        + "orders.salesMaintionname,orders.peigoodlno,orders.recid,case when orders.ifxdpeigd=1 then '是' else '否' end as ifxdpeigd,orders.IisSelfPackage, "
                        + "ShippingRemark,orders.Collect,company.Mailingname,orders.Payer,orders.VOL,orders.PurchaseNote,orders.BuyerNickname,orders.Carriage,orders.FullReward,orders.BuyerMessage, "
                        + "orders.SellerComments,orders.SellerWangwang,orders.FriendlyTips from orders join (select orderdetail.orderslno, sum(peigdqty*discprice) as tpeigdamt from orderdetail group by orderdetail.orderslno) as a "
                        + "on orders.orderslno =a.orderslno join company  on orders.company_id=company.company_id where company.compkind<>'区域' and orders.fauditstatus='审核通过' and orders.taffirmqty-orders.tpeigdqty <> 0   and orders.onoff='打开' ";

                    if (!string.IsNullOrEmpty(tJson.constant[0].Trim()))
                    {
                        // The rights filter joins the fixed audit, open and remaining-quantity
                        // tests with 'and'.
                        tSql += " and (" + getCompRightWhere("orders.company_id", "orders.company_id", tJson.constant[0].Trim()) + ")";
                    }

                    //构建条件
                    strName = getWhereStr(tJson);
                    // A caller condition on tnopeigdqty is checked against the computed remainder,
                    // after rows with a remainder of 0 are already gone.
                    tSql = "select * from (" + tSql + ") as a " + (strName == "" ? "" : "where " + strName);
                    break;
                // Adds switchdate and closeperson to the order columns. It admits orders that are
                // '审核通过', and orders that are not, provided their orderslno has at least one
                // saporderdetail row whose BillType is '订单'.
                case "FRMORDERONOFF":
                    //构建SQL语句
                    tSql = "select orders.orderslno,orders.cumkind,orders.orderdate,orders.payer,orders.VOL,orders.PurchaseNote,company.company_na,orders.deliverypriority,orders.intercondition,orders.switchdate,closeperson, "
                        + "orders.brand_name,orders.disckind,orders.discnumber,orders.contractid,orders.accountkind,"
                        + "case when orders.sale_id='' then '' else  (select top 1 suser_name from suser where suser_id=orders.sale_id and showtree='0') end as sale_name,orders.delivdate, "
                        + "orders.discount,orders.discountType,orders.lnodisc,orders.torderqty,orders.taffirmqty,orders.tordermoney,orders.tpeigdqty,a.tpeigdamt, "
                        + "orders.taffirmqty-orders.tpeigdqty as tnopeigdqty,orders.tordermoney-a.tpeigdamt as tnopeigdamt,orders.solno,case orders.gmethod when 0  then '系统制单' else '手工制单' end as gmethod,"
                        + "case when orders.ordersuser_id='SYSTEM' then '系统管理员' else  (select top 1 suser_name from suser where suser_id=orders.ordersuser_id and showtree='0') end as ordersuser_name,orders.ordersmemo, "
                        + "orders.fauditstatus,orders.fauditdate,case when orders.fauditsuser_id='SYSTEM' then '系统管理员'  else (select top 1 suser_name from suser where suser_id=orders.fauditsuser_id and showtree='0') end as fauditsuser_name,orders.fauditmemo, "
                        + "case orders.tpeigdqty when 0 then opstatus else case orders.taffirmqty-orders.tpeigdqty when 0 then '已完成' else '配货中' end end as opstatus, "
                        + "orders.onoff,orders.deliperson,orders.linktel,orders.deliaddr,orders.saleareaname,orders.companygroupname,orders.branch_name,orders.saleareaid, "
                        + "orders.companygroupid,orders.branch_id,case when orders.iisglassbox=1 then '是' else '否' end as iisglassbox, "
                        + "orders.company_id,orders.ordersuser_id,orders.fauditsuser_id,orders.sale_id,orders.deliveryid,orders.interid,orders.salesMaintionid,orders.salesMaintionname,orders.peigoodlno,orders.recid,"
                        + "orderCGropConfig,glassFrame,case when orders.ifxdpeigd=1 then '是' else '否' end as ifxdpeigd from orders  join (select orderdetail.orderslno,sum(peigdqty*discprice) as tpeigdamt  "
                        + "from orderdetail group by orderdetail.orderslno) as a on  orders.orderslno =a.orderslno join company on orders.company_id=company.company_id where company.compkind <>'区域' and  "
                        + "(orders.fauditstatus='审核通过' or (orders.fauditstatus <>'审核通过' and orders.orderslno in  (select orderslno from saporderdetail where BillType='订单' group by orderslno )))";

                    if (!string.IsNullOrEmpty(tJson.constant[0].Trim()))
                    {
                        // The fixed condition ends in one parenthesised OR, so the rights filter
                        // appended with 'and' applies to both of its alternatives.
                        tSql += " and (" + getCompRightWhere("orders.company_id", "orders.company_id", tJson.constant[0].Trim()) + ")";
                    }

                    //构建条件
                    strName = getWhereStr(tJson);
                    tSql = "select * from (" + tSql + ") as a  " + (strName == "" ? "" : "where " + strName);
                    break;
                // Detail report with one row per orderdetail line joined to its product.
                // company_na comes from a subquery that skips '区域' companies, so it is null when
                // the order's company has that compkind. The base query ends in 'where 1=1' so
                // that the optional rights filter can always be appended with 'and'.
                case "FRMORDERDETAILREPT":
                    //构建SQL语句
                    tSql = "select orders.orderslno,orders.orderdate,orders.company_id,product.product_id,(select top 1 company_na from company where compkind<>'区域'  and company_id=orders.company_id) as company_na,"
                        + "orders.disckind,orders.discnumber,orders.accountkind,  orders.discount,orders.lnodisc,orders.deliverypriority,orders.interid,orders.intercondition,orders.sale_id,  "
                        + "(select top 1 suser_name from suser where suser_id=orders.sale_id and showtree ='0') as sale_name,  "
                        + "orders.companygroupname,orders.saleareaname,orders.payer,orders.vol,orders.PurchaseNote,product.prodkind_name,product.brand_name,  "
                        + "product.prodseries_name,product.modelm,product.colors,product.sizes,product.glasspflood,orderdetail.orderqty,  "
                        + "orderdetail.affirmqty,orderdetail.price,orderdetail.disc,orderdetail.actdisc,orderdetail.discprice,  "
                        + "orderdetail.ordermoney,orderdetail.peigdqty,case when orders.iisglassbox=1 then '是' else '否' end as iisglassbox  "
                        + "from orders join orderdetail on orders.orderslno =orderdetail.orderslno  join product on orderdetail.product_id =product.product_id where 1=1 ";

                    if (!string.IsNullOrEmpty(tJson.constant[0].Trim()))
                    {
                        // Unlike the list branches, this report does not exclude '区域' orders in
                        // its fixed conditions, so without a rights filter or caller condition it
                        // covers every order line.
                        tSql += " and (" + getCompRightWhere("orders.company_id", "orders.company_id", tJson.constant[0].Trim()) + ")";
                    }

                    //构建条件
                    strName = getWhereStr(tJson);
                    tSql = "select * from (" + tSql + ") as a " + (strName == "" ? "" : "where " + strName);
                    break;
                // Delivery peigdno bills (lnokind '发货配货'), with bank data from V_BillList matched
                // on saplno and price totals from V_PeigdPrice. Unlike most branches this query is
                // not wrapped, so the condition text is rewritten first to fit the raw joined
                // columns.
                case "FRMPAIGOOD":
                    //将中文条件替换后，便于增加表前缀。
                    strName = getWhereStr(tJson);
                    // An unqualified peigoodlno would be ambiguous between peigdno and
                    // V_PeigdPrice, so it is prefixed. The check for 'peigdno' keeps an already
                    // prefixed condition from being prefixed twice. It also skips the rewrite
                    // whenever any other part of the text mentions peigdno.
                    if (strName.IndexOf("peigoodlno") >= 0 && strName.IndexOf("peigdno") < 0)
                    {
                        strName = strName.Replace("peigoodlno", "peigdno.peigoodlno");
                    }
                    // The result column shows ifxdpeigd 1 as '是' and other values as '否', but the
                    // condition runs against the raw column, so the displayed values are mapped
                    // back to '1' and '0'. Only the exact spacing "ifxdpeigd = '是'" or "ifxdpeigd
                    // = '否'" is matched.
                    strName = strName.Replace("ifxdpeigd = '是'", "ifxdpeigd = '1'").Replace("ifxdpeigd = '否'", "ifxdpeigd = '0'");

                    //构建SQL语句
                    tSql = " select peigdno.peigoodlno,peigdno.picknub,peigdno.lnokind,(select top 1 stock_name from stock where stock_id=peigdno.stock_id) as stock_name, "
                        + "peigdno.peigooddate,peigdno.cumkind,company.company_na,peigdno.deliverypriority,peigdno.intercondition,peigdno.branch_name,peigdno.saleareaname, "
                        + "peigdno.companygroupname,peigdno.brand_name,peigdno.disckind,peigdno.discnumber,peigdno.accountkind,"
                        + "case when peigdno.sale_id='' then ''  else (select top 1 suser_name from suser where suser_id=peigdno.sale_id and showtree='0') end as sale_name,peigdno.sumpeigoodqty, "
                        + "peigdno.sumoksendqty,peigdno.solno,peigdno.saplno,peigdno.sopeigdno,case peigdno.gmethod when 0 then '系统制单' else '手工制单' end  as gmethod,"
                        + "case peigdno.peigoodsuser_id when 'SYSTEM' then '系统管理员' when '' then '' else (select top 1 suser_name from suser  where suser_id=peigdno.peigoodsuser_id and showtree='0') end as peigoodsuser_name,peigdno.memo1,"
                        + "case when peigdno.opstatus='已完成' then  peigdno.opstatus else case when peigdno.sumoksendqty=0 then '未进行' else '进行中' end end as opstatus,peigdno.completedate,peigdno.lnostatus, "
                        + "peigdno.deliperson,peigdno.linktel,peigdno.DeliveryFormat,peigdno.DeliveryPrintFormat,peigdno.EmailSend,peigdno.MobileSend,peigdno.EnableEmailSend, "
                        + "peigdno.EnableMobileSend,peigdno.deliaddr,peigdno.mailingdate,peigdno.mailingnumber,peigdno.mailingname,peigdno.company_id,peigdno.printStatus, "
                        + "unlocked,case when ifxdpeigd=1 then '是' else '否' end as ifxdpeigd,peigdno.peigoodsuser_id,peigdno.stock_id,peigdno.sale_id,peigdno.branch_id, "
                        + "peigdno.saleareaid,peigdno.companygroupid,peigdno.deliveryid,peigdno.interid,peigdno.recid,V_BillList.BankCertificate,V_BillList.BankDate, "
                        + "isnull(V_BillList.Amount,0) as Amount ,V_PeigdPrice.sumPrice,V_PeigdPrice.sendPrice,isnull(V_PeigdPrice.otherdisc,0) as otherdisc, "
                        + "V_PeigdPrice.difPrice,salesMaintion,bkgoodlno=(select peigoodlno from orders where orders.orderslno=peigdno.solno),PoLno, "
                        + "peigdno.IisSelfPackage,ShippingRemark,peigdno.Collect,peigdno.payer,peigdno.vol,peigdno.purchaseNote,peigdno.BuyerNickname,peigdno.Carriage, "
                        + "peigdno.FullReward,peigdno.BuyerMessage,peigdno.SellerComments,peigdno.SellerWangwang,peigdno.FriendlyTips,peigdno.ProviceName, "
                        + "peigdno.CityName,peigdno.CountyName from peigdno join company on peigdno.company_id=company.company_id left join V_BillList  on peigdno.saplno=V_BillList.RefCertificate "
                        + "left join V_PeigdPrice  on peigdno.peigoodlno=V_PeigdPrice.peigoodlno where company.compkind<>'区域' and peigdno.lnokind='发货配货' ";

                    if (!string.IsNullOrEmpty(tJson.constant[0].Trim()))
                    {
                        // Here the rights filter goes in before the caller's condition, because
                        // both are appended straight onto the base where clause.
                        tSql += " and (" + getCompRightWhere("peigdno.company_id", "peigdno.company_id", tJson.constant[0].Trim()) + ")";
                    }

                    if (!string.IsNullOrEmpty(strName))
                    {
                        // The caller's condition is joined with 'and' only when it is non-empty.
                        // It sees raw table columns, not the aliases defined in the select list.
                        tSql = tSql + " and " + strName;
                    }
                    break;
                // Links orders to delivery peigdno bills through solno and returns their
                // PurchaseNote and VOL.
                case "FRMPAIGOODVOL":
                    strName = getWhereStr(tJson);
                    // The condition follows 'and' with no empty check, so the caller must send at
                    // least one condition for the statement to be complete.
                    tSql = "select orderslno,peigdno.peigoodlno, orders.company_id,orders.PurchaseNote,orders.VOL from orders,peigdno where orders.orderslno=peigdno.solno and peigdno.lnokind='发货配货' and " + strName;
                    break;
                case "FRMPICKNOVOL":
                    strName = getWhereStr(tJson);
                    // As in the previous branch, 'where' is always written, so this form also
                    // needs at least one condition. No rights filter is applied.
                    tSql = "select orderslno,company_id,PurchaseNote,VOL from orders where " + strName;
                    break;
                // Delivery bills with lnostatus '交易' that are not yet '已完成'. A bill whose disckind
                // is not '镜盒' qualifies only when fully sent, for example sumpeigoodqty 5 and
                // sumoksendqty 5. '镜盒' bills qualify at any sent quantity.
                case "FRMPEIGDFINISH":
                    //构建SQL语句
                    tSql = "select peigdno.peigoodlno,peigdno.picknub,peigdno.lnokind,(select top 1 stock_name from stock where stock_id=peigdno.stock_id) as stock_name, "
                        + "peigdno.peigooddate,peigdno.cumkind,company.company_na,peigdno.deliverypriority,peigdno.intercondition,peigdno.branch_name,peigdno.saleareaname, "
                        + "peigdno.companygroupname,peigdno.brand_name,peigdno.disckind,peigdno.discnumber,peigdno.accountkind,"
                        + "case when peigdno.sale_id='' then ''  else (select top 1 suser_name from suser where suser_id=peigdno.sale_id and showtree='0') end as sale_name,peigdno.sumpeigoodqty, "
                        + "peigdno.sumoksendqty,peigdno.solno,peigdno.saplno,peigdno.sopeigdno,case peigdno.gmethod when 0 then '系统制单' else '手工制单' end  as gmethod,"
                        + "case peigdno.peigoodsuser_id when 'SYSTEM' then '系统管理员' when '' then '' else (select top 1 suser_name from suser  where suser_id=peigdno.peigoodsuser_id and showtree='0') end as peigoodsuser_name,peigdno.memo1,"
                        + "case when peigdno.opstatus='已完成' then  peigdno.opstatus else case when peigdno.sumoksendqty=0 then '未进行' else '进行中' end end as opstatus,peigdno.completedate,peigdno.lnostatus, "
                        + "peigdno.deliperson,peigdno.linktel,peigdno.DeliveryFormat,peigdno.DeliveryPrintFormat,peigdno.EmailSend,peigdno.MobileSend, "
                        + "peigdno.EnableEmailSend,peigdno.EnableMobileSend,peigdno.deliaddr,peigdno.mailingdate,peigdno.mailingnumber,peigdno.mailingname,peigdno.company_id, "
                        + "peigdno.peigoodsuser_id,peigdno.stock_id,peigdno.sale_id,peigdno.branch_id,peigdno.saleareaid,peigdno.companygroupid,peigdno.deliveryid, "
                        + "case when peigdno.ifxdpeigd=1 then '是' else '否' end as ifxdpeigd, "
                        + "peigdno.interid,peigdno.recid,V_BillList.BankCertificate,V_BillList.BankDate,V_BillList.Amount,V_PeigdPrice.sumPrice,V_PeigdPrice.sendPrice, "
                        + "V_PeigdPrice.difPrice,salesMaintion,bkgoodlno=(select peigoodlno from orders where orders.orderslno=peigdno.solno), "
                        + "peigdno.payer,peigdno.vol,peigdno.purchaseNote,peigdno.BuyerNickname,peigdno.Carriage, "
                        + "peigdno.FullReward,peigdno.BuyerMessage,peigdno.SellerComments,peigdno.SellerWangwang,peigdno.FriendlyTips,peigdno.ProviceName, "
                        + "peigdno.CityName,peigdno.CountyName from peigdno join company on peigdno.company_id=company.company_id  left join V_BillList on V_BillList.RefCertificate = peigdno.saplno "
                        + "left join V_PeigdPrice on V_PeigdPrice.peigoodlno = peigdno.peigoodlno   where company.compkind<>'区域' and peigdno.lnokind='发货配货' and  peigdno.lnostatus='交易' and  peigdno.opstatus<>'已完成'   "
                        + "and ((disckind<>'镜盒' and peigdno.sumpeigoodqty-peigdno.sumoksendqty=0) or disckind='镜盒')";

                    if (!string.IsNullOrEmpty(tJson.constant[0].Trim()))
                    {
                        // The rights filter uses peigdno.company_id inside the inner query, where
                        // that prefix still resolves, before the wrapper hides it.
                        tSql += " and (" + getCompRightWhere("peigdno.company_id", "peigdno.company_id", tJson.constant[0].Trim()) + ")";
                    }

                    //构建条件
                    strName = getWhereStr(tJson);
                    tSql = "select * from (" + tSql + ") as a " + (strName == "" ? "" : "where " + strName);
                    break;
                // Delivery bills already '已完成' with lnostatus '交易'. The left joins keep bills that
                // have no matching V_BillList or V_PeigdPrice row, returning nulls in those
                // columns.
                case "FRMPEIGDSENDCANCEL":
                    //构建SQL语句
                    tSql = "select peigdno.peigoodlno,peigdno.picknub,peigdno.lnokind,(select top 1 stock_name from stock where stock_id=peigdno.stock_id) as stock_name, "
                        + "peigdno.peigooddate,peigdno.cumkind,company.company_na,peigdno.deliverypriority,peigdno.intercondition,peigdno.branch_name,peigdno.saleareaname, "
                        + "peigdno.companygroupname,peigdno.brand_name,peigdno.disckind,peigdno.discnumber,peigdno.accountkind,"
                        + "case when peigdno.sale_id='' then ''  else (select top 1 suser_name from suser where suser_id=peigdno.sale_id and showtree='0') end as sale_name,peigdno.sumpeigoodqty, "
                        + "peigdno.sumoksendqty,peigdno.solno,peigdno.saplno,peigdno.sopeigdno,case peigdno.gmethod when 0 then '系统制单' else '手工制单' end  as gmethod,"
                        + "case peigdno.peigoodsuser_id when 'SYSTEM' then '系统管理员' when '' then '' else (select top 1 suser_name from suser  where suser_id=peigdno.peigoodsuser_id and showtree='0') end as peigoodsuser_name,peigdno.memo1,"
                        + "case when peigdno.opstatus='已完成' then  peigdno.opstatus else case when peigdno.sumoksendqty=0 then '未进行' else '进行中' end end as opstatus,peigdno.completedate,peigdno.lnostatus, "
                        + "peigdno.deliperson,peigdno.linktel,peigdno.DeliveryFormat,peigdno.DeliveryPrintFormat,peigdno.EmailSend,peigdno.MobileSend, "
                        + "peigdno.EnableEmailSend,peigdno.EnableMobileSend,peigdno.deliaddr,peigdno.mailingdate,peigdno.mailingnumber,peigdno.mailingname,peigdno.company_id, "
                        + "peigdno.peigoodsuser_id,peigdno.stock_id,peigdno.sale_id,peigdno.branch_id,peigdno.saleareaid,peigdno.companygroupid,peigdno.deliveryid, "
                        + "peigdno.interid,peigdno.recid,V_BillList.BankCertificate,V_BillList.BankDate,V_BillList.Amount,V_PeigdPrice.sumPrice,V_PeigdPrice.sendPrice, "
                        + "V_PeigdPrice.difPrice,peigdno.payer,peigdno.vol,peigdno.purchaseNote from  peigdno join company on peigdno.company_id=company.company_id "
                        + "left join V_BillList on V_BillList.RefCertificate = peigdno.saplno  left join V_PeigdPrice on V_PeigdPrice.peigoodlno = peigdno.peigoodlno "
                        + "where company.compkind<>'区域' and  peigdno.lnokind='发货配货' and  peigdno.lnostatus='交易' and  peigdno.opstatus='已完成' ";

                    if (!string.IsNullOrEmpty(tJson.constant[0].Trim()))
                    {
                        tSql += " and (" + getCompRightWhere("peigdno.company_id", "peigdno.company_id", tJson.constant[0].Trim()) + ")";
                    }

                    //构建条件
                    strName = getWhereStr(tJson);
                    // Conditions on opstatus here always see '已完成', since the fixed filter admits
                    // nothing else and the case expression returns that stored value unchanged.
                    tSql = "select * from (" + tSql + ") as a " + (strName == "" ? "" : "where " + strName);
                    break;
                // Selects the same bills as the send-cancel list, with a column set that drops
                // picknub and adds salesMaintion and bkgoodlno. bkgoodlno is the peigoodlno of the
                // source order, found through solno.
                case "FRMPEIGDCOMPLETEEXPRESS":
                    //构建SQL语句
                    tSql = "select peigdno.peigoodlno,peigdno.lnokind,(select top 1 stock_name from stock where stock_id=peigdno.stock_id) as stock_name, "
                        + "peigdno.peigooddate,peigdno.cumkind,company.company_na,peigdno.deliverypriority,peigdno.intercondition,peigdno.branch_name,peigdno.saleareaname, "
                        + "peigdno.companygroupname,peigdno.brand_name,peigdno.disckind,peigdno.discnumber,peigdno.accountkind,"
                        + "case when peigdno.sale_id='' then ''  else (select top 1 suser_name from suser where suser_id=peigdno.sale_id and showtree='0') end as sale_name,peigdno.sumpeigoodqty, "
                        + "peigdno.sumoksendqty,peigdno.solno,peigdno.saplno,peigdno.sopeigdno,case peigdno.gmethod when 0 then '系统制单' else '手工制单' end  as gmethod,"
                        + "case peigdno.peigoodsuser_id when 'SYSTEM' then '系统管理员' when '' then '' else (select top 1 suser_name from suser  where suser_id=peigdno.peigoodsuser_id and showtree='0') end as peigoodsuser_name,peigdno.memo1,"
                        + "case when peigdno.opstatus='已完成' then  peigdno.opstatus else case when peigdno.sumoksendqty=0 then '未进行' else '进行中' end end as opstatus,peigdno.completedate,peigdno.lnostatus, "
                        + "peigdno.deliperson,peigdno.linktel,peigdno.DeliveryFormat,peigdno.DeliveryPrintFormat,peigdno.EmailSend,peigdno.MobileSend, "
                        + "peigdno.EnableEmailSend,peigdno.EnableMobileSend,peigdno.deliaddr,peigdno.mailingdate,peigdno.mailingnumber,peigdno.mailingname,peigdno.company_id, "
                        + "peigdno.peigoodsuser_id,peigdno.stock_id,peigdno.sale_id,peigdno.branch_id,peigdno.saleareaid,peigdno.companygroupid,peigdno.deliveryid, "
                        + "peigdno.interid,peigdno.salesMaintion,bkgoodlno=(select peigoodlno from orders where orders.orderslno=peigdno.solno),peigdno.recid, "
                        + "V_BillList.BankCertificate,V_BillList.BankDate,V_BillList.Amount,V_PeigdPrice.sumPrice,V_PeigdPrice.sendPrice,V_PeigdPrice.difPrice, "
                        + "peigdno.payer,peigdno.vol,peigdno.purchaseNote from  peigdno join company on peigdno.company_id=company.company_id "
                        + "left join V_BillList on V_BillList.RefCertificate = peigdno.saplno  left join V_PeigdPrice on V_PeigdPrice.peigoodlno = peigdno.peigoodlno  "
                        + "where company.compkind<>'区域' and  peigdno.lnokind='发货配货' and  peigdno.lnostatus='交易' and  peigdno.opstatus='已完成' ";

                    if (!string.IsNullOrEmpty(tJson.constant[0].Trim()))
                    {
                        // As in the other peigdno branches, the rights test runs on the bill's own
                        // company_id rather than on the joined company row.
                        tSql += " and (" + getCompRightWhere("peigdno.company_id", "peigdno.company_id", tJson.constant[0].Trim()) + ")";
                    }

                    //构建条件
                    strName = getWhereStr(tJson);
                    tSql = "select * from (" + tSql + ") as a " + (strName == "" ? "" : "where " + strName);
                    break;
                // Line report over peigddetail for every peigdno bill whose lnostatus is not '作废'.
                // Amounts are quantity times discprice: peigoodqty 5, oksendqty 3 and discprice 20
                // give peigdamt 100, oksendamt 60, nosendqty 2 and nosendamt 40. glasspflood shows
                // '不适用' when empty, otherwise its first three characters.
                case "FRMPEIGDDETAILREPT":
                    //构建SQL语句
                    tSql = "select peigdno.peigoodlno,peigdno.peigooddate,peigdno.fauditdate,peigdno.completedate,peigdno.stock_id,(select top 1 stock_name from stock where stock_id=peigdno.stock_id) as stock_name, "
                        + "peigdno.company_id,(select top 1 company_na from company where compkind != '区域'  and company_id=peigdno.company_id) as company_na,peigdno.disckind,peigdno.discnumber,peigdno.accountkind,  "
                        + "peigdno.solno,peigdno.saplno,peigdno.deliverypriority,peigdno.interid,peigdno.intercondition,peigdno.sale_id, "
                        + "(select top 1 suser_name from suser where suser_id=peigdno.sale_id and showtree ='0') as sale_name,  "
                        + "peigdno.companygroupname,peigdno.saleareaname,peigdno.payer,peigdno.vol,peigdno.PurchaseNote,product.product_id,product.prodkind_name,product.brand_name,  "
                        + "product.prodseries_name,product.modelm,product.colors,product.sizes,case product.glasspflood when '' then '不适用' else left(product.glasspflood,3) end as glasspflood,peigddetail.peigoodqty,  "
                        + "peigddetail.price,peigddetail.oridisc,peigddetail.disc,peigddetail.discprice, peigddetail.peigoodqty*peigddetail.discprice as peigdamt,peigddetail.oksendqty, "
                        + "peigddetail.oksendqty*peigddetail.discprice as oksendamt,peigddetail.peigoodqty-peigddetail.oksendqty as nosendqty, "
                        + "(peigddetail.peigoodqty-peigddetail.oksendqty)*peigddetail.discprice as nosendamt,lnokind from peigdno join peigddetail on peigdno.peigoodlno =peigddetail.peigoodlno   "
                        + "join product on peigddetail.product_id =product.product_id and peigdno.lnostatus != '作废' ";

                    if (!string.IsNullOrEmpty(tJson.constant[0].Trim()))
                    {
                        // The base text ends in a join condition rather than a where clause, so
                        // the rights filter appended with 'and' becomes part of the product join.
                        // Because that join is inner, it still removes rows.
                        tSql += " and (" + getCompRightWhere("peigdno.company_id", "peigdno.company_id", tJson.constant[0].Trim()) + ")";
                    }

                    //构建条件
                    strName = getWhereStr(tJson);
                    // The order by oksendqty is added only together with a where clause. Without
                    // conditions, the rows come back in no set order.
                    tSql = "select * from (" + tSql + ") as a " + (strName == "" ? "" : "where " + strName + " order by oksendqty");
                    break;
                // Return bills (lnokind '退货验收', not '作废') broken down by detail line, keeping only
                // lines whose oksendqty is above zero. peigdamt is oksendqty*discprice rounded to
                // decimal(18,2).
                case "FRMRETURNDETAILREPT":
                    //构建SQL语句
                    tSql = "select peigdno.peigoodlno,peigdno.peigooddate,peigdno.stock_id,(select top 1 stock_name from stock where stock_id=peigdno.stock_id) as stock_name, "
                        + "peigdno.company_id,(select top 1 company_na from company where compkind<>'区域'  and company_id=peigdno.company_id) as company_na,peigdno.disckind,peigdno.accountkind ,"
                        + "peigdno.deliverypriority,peigdno.interid,peigdno.intercondition,peigdno.sale_id, "
                        + "(select top 1 suser_name from suser where suser_id=peigdno.sale_id and showtree ='0') as sale_name,  "
                        + "peigdno.companygroupname,peigdno.saleareaname,product.product_id,product.prodkind_name,product.brand_name, "
                        + "product.prodseries_name,product.modelm,product.colors,product.sizes,product.glasspflood, "
                        + "peigddetail.price,peigddetail.oridisc,peigddetail.disc,peigddetail.discprice,peigddetail.oksendqty, "
                        + "convert(decimal(18,2),peigddetail.oksendqty*peigddetail.discprice) as peigdamt,peigdno.completedate  "
                        + "from peigdno join peigddetail on peigdno.peigoodlno =peigddetail.peigoodlno and peigddetail.oksendqty >0 join product on peigddetail.product_id =product.product_id and  "
                        + "lnokind='退货验收' and peigdno.lnostatus<>'作废' ";

                    if (!string.IsNullOrEmpty(tJson.constant[0].Trim()))
                    {
                        // Like the delivery line report, this appends the rights filter to the
                        // trailing join condition instead of a where clause.
                        tSql += " and (" + getCompRightWhere("peigdno.company_id", "peigdno.company_id", tJson.constant[0].Trim()) + ")";
                    }

                    //构建条件
                    strName = getWhereStr(tJson);
                    tSql = "select * from (" + tSql + ") as a " + (strName == "" ? "" : "where " + strName);
                    break;
                // Both form names share this order list, which has no discountType, glass-frame or
                // online-order columns.
                case "FRMAGEORDERS":
                case "FRMFACORDER":
                    //构建SQL语句
                    tSql = "select orders.orderslno,orders.cumkind,orders.orderdate,company.company_na,orders.deliverypriority,orders.intercondition, "
                        + "orders.brand_name,orders.disckind,orders.discnumber,orders.contractid,orders.accountkind,"
                        + "case when orders.sale_id='' then '' else  (select top 1 suser_name from suser where suser_id=orders.sale_id and showtree='0') end as sale_name,orders.delivdate, "
                        + "orders.discount,orders.lnodisc,orders.torderqty,orders.taffirmqty,orders.tordermoney,orders.tpeigdqty,a.tpeigdamt, "
                        + "orders.taffirmqty-orders.tpeigdqty as tnopeigdqty,orders.tordermoney-a.tpeigdamt as tnopeigdamt,orders.solno,case orders.gmethod when 0  then '系统制单' else '手工制单' end as gmethod,"
                        + "case when orders.ordersuser_id='SYSTEM' then '系统管理员' else  (select top 1 suser_name from suser where suser_id=orders.ordersuser_id and showtree='0') end as ordersuser_name,orders.ordersmemo, "
                        + "orders.fauditstatus,orders.fauditdate,case when orders.fauditsuser_id='SYSTEM' then '系统管理员'  else (select top 1 suser_name from suser where suser_id=orders.fauditsuser_id and showtree='0') end as fauditsuser_name,orders.fauditmemo, "
                        + "case orders.tpeigdqty when 0 then opstatus else case orders.taffirmqty-orders.tpeigdqty when 0 then '已完成' else '配货中' end end as opstatus, "
                        + "orders.onoff,orders.deliperson,orders.linktel,orders.deliaddr,orders.saleareaname,orders.companygroupname,orders.branch_name,orders.saleareaid, "
                        + "orders.companygroupid,orders.branch_id,case when orders.iisglassbox=1 then '是' else '否' end as iisglassbox, "
                        + "orders.company_id,orders.ordersuser_id,orders.fauditsuser_id,orders.sale_id,orders.deliveryid,orders.interid,orders.recid from orders  "
                        + "join (select orderdetail.orderslno,sum(peigdqty*discprice) as tpeigdamt  from orderdetail group by orderdetail.orderslno) as a on  orders.orderslno =a.orderslno "
                        + "join company on orders.company_id=company.company_id where company.compkind<>'区域' ";

                    if (!string.IsNullOrEmpty(tJson.constant[0].Trim()))
                    {
                        // These two forms restrict by exact company_id equality with constant[0]
                        // instead of through getCompRightWhere, so here constant[0] is treated as
                        // a company id.
                        tSql += " and orders.company_id='" + getSqlValue(tJson.constant[0].Trim()) + "'";
                    }

                    //构建条件
                    strName = getWhereStr(tJson);
                    tSql = "select * from (" + tSql + ") as a " + (strName == "" ? "" : "where " + strName);
                    break;
                // Return bills (lnokind '退货验收') with bank data from V_BillList matched on
                // peigoodlno itself. peiqty and returnqty come back null, and peiMoney and
                // returnMoney come back as decimal zero. price is the bill's sum of
                // oksendqty*discprice rounded to decimal(18,2), with isnull turning a null sum
                // into 0.
                case "FRMBACKGOOD"://退货验收
                    //构建SQL语句
                    tSql = "select peigdno.peigoodlno,peigdno.framelno,peigdno.BackRateInfo,peigdno.lnokind,peigdno.payer,V_BillList.BankCertificate,V_BillList.BankDate,V_BillList.Amount,"
                        + "(select top 1 stock_name from stock where stock_id=peigdno.stock_id) as stock_name, "
                        + "peigdno.peigooddate,peigdno.cumkind,company.company_na,peigdno.deliverypriority,peigdno.intercondition,peigdno.branch_name,null as peiqty,null as returnqty,"
                        + "convert(decimal(18,2),0) as peiMoney,convert(decimal(18,2),0) as returnMoney, "
                        + "peigdno.saleareaname,peigdno.companygroupname,peigdno.brand_name,peigdno.disckind,peigdno.discnumber,peigdno.accountkind, "
                        + "case when peigdno.sale_id='' then '' else (select top 1 suser_name from suser where suser_id=peigdno.sale_id and showtree='0') end  as sale_name,peigdno.sumpeigoodqty,peigdno.sumoksendqty,peigdno.solno, "
                        + "peigdno.saplno,peigdno.sopeigdno,case peigdno.gmethod when 0  then '系统制单' else '手工制单' end as gmethod,"
                        + "case peigdno.peigoodsuser_id when 'SYSTEM' then '系统管理员' when '' then '' else  (select top 1 suser_name from suser where suser_id=peigdno.peigoodsuser_id and showtree='0') end as peigoodsuser_name,peigdno.memo1, "
                        + "case when peigdno.iisscan=0 then '否' else '是' end as iisscan, peigdno.opstatus,peigdno.completedate,peigdno.lnostatus,peigdno.deliperson, "
                        + "peigdno.linktel,peigdno.ReturnFormat,peigdno.EmailSend,peigdno.EnableEmailSend,peigdno.deliaddr,peigdno.mailingdate,peigdno.mailingnumber,peigdno.mailingname,"
                        + "peigdno.mailingqty,peigdno.salesMaintion,peigdno.salesMaintionSubkey,peigdno.confirmDate,peigdno.receiveDate,peigdno.company_id,peigdno.peigoodsuser_id,peigdno.backlno, "
                        + "peigdno.stock_id,peigdno.sale_id,peigdno.branch_id,peigdno.saleareaid,peigdno.companygroupid,peigdno.deliveryid,peigdno.interid, "
                        + "peigdno.recid,peigdno.isred,PeiNum1,PeiNum2,PeiNum3,ReceivingMoney,overProtectionNum1,overProtectionNum2,overProtectionNum3,ldrno, "
                        + "price=(select isnull(sum(convert(decimal(18,2),oksendqty*discprice)),0)  from peigddetail where peigddetail.peigoodlno=peigdno.peigoodlno  group by peigoodlno ) "
                        + "from peigdno join company on peigdno.company_id=company.company_id  left join V_BillList on V_BillList.RefCertificate = peigdno.peigoodlno  "
                        + "where company.compkind<>'区域' and peigdno.lnokind='退货验收' ";

                    if (!string.IsNullOrEmpty(tJson.constant[0].Trim()))
                    {
                        // Filtering by rights happens inside the inner query before the V_BillList
                        // rename, which does not touch company columns.
                        tSql += " and (" + getCompRightWhere("peigdno.company_id", "peigdno.company_id", tJson.constant[0].Trim()) + ")";
                    }

                    //构建条件
                    strName = getWhereStr(tJson);

                    // The first two peigooddate conditions, in list order, become the lower and
                    // upper BankDate bounds of the temporary copy. A third such condition would
                    // index past the two-slot array and throw. A slot with no matching condition
                    // stays empty.
                    string[] sFilter = new string[2] { "", "" };
                    int iFilterIndex = 0;
                    foreach (SeekConditionParament klist in tJson.Condlist)
                    {
                        if (klist.Fieldname == "peigooddate")
                        {
                            // Only the Value is taken here. Any comparison operator the condition
                            // carries is ignored, so the order of the two conditions in Condlist
                            // decides which is the lower bound.
                            sFilter[iFilterIndex] = klist.Value;
                            iFilterIndex++;
                        }
                    }

                    //创建临时表
                    string sTempBill = "select * into #tmpV_BillList from V_BillList where BankDate>='" + getSqlValue(sFilter[0]) + "' and BankDate<='" + getSqlValue(sFilter[1]) + "'  ";

                    // The outer wrapper is built before the rename so that the replacement below
                    // covers the whole statement, including the caller's condition.
                    tSql = "  select * from (" + tSql + ") as a " + (strName == "" ? "" : "where " + strName);
                    // Every V_BillList in the query, here only the left join, now reads the
                    // temporary copy limited to the BankDate range. Bills whose bank row lies
                    // outside that range get null bank columns.
                    tSql = tSql.Replace("V_BillList", "#tmpV_BillList");
                    // The creation text is prefixed after the rename, so its own 'from V_BillList'
                    // still reads the view. Create, select and drop travel as one batch, so the
                    // table exists for the select and is dropped after it.
                    tSql = sTempBill + tSql + "    drop table #tmpV_BillList";
                    break;
                // Return bills whose opstatus is still '确认中', with no bank join. price is the same
                // per-bill sum of oksendqty*discprice as in the previous branch.
                case "FRMBACKGOODSTART":
                    //构建SQL语句
                    tSql = "select peigdno.framelno,peigdno.BackRateInfo,peigdno.RetuRateStatus,peigdno.backlno, peigdno.peigoodlno,peigdno.lnokind,peigdno.payer,"
                        + "(select top 1 stock_name from stock where stock_id=peigdno.stock_id) as stock_name, "
                        + "peigdno.peigooddate,peigdno.cumkind,company.company_na,peigdno.deliverypriority,peigdno.intercondition,peigdno.branch_name, "
                        + "peigdno.saleareaname,peigdno.companygroupname,peigdno.brand_name,peigdno.disckind,peigdno.discnumber,peigdno.accountkind, "
                        + "case when peigdno.sale_id='' then '' else (select top 1 suser_name from suser where suser_id=peigdno.sale_id and showtree='0') end  as sale_name,peigdno.sumpeigoodqty,peigdno.sumoksendqty,peigdno.solno, "
                        + "peigdno.saplno,peigdno.sopeigdno,case peigdno.gmethod when 0  then '系统制单' else '手工制单' end as gmethod,"
                        + "case peigdno.peigoodsuser_id when 'SYSTEM' then '系统管理员' when '' then '' else  (select top 1 suser_name from suser where suser_id=peigdno.peigoodsuser_id and showtree='0') end as peigoodsuser_name,peigdno.memo1, "
                        + "case when peigdno.iisscan=0 then '否' else '是' end as iisscan,peigdno.opstatus,peigdno.completedate,peigdno.lnostatus,peigdno.deliperson, "
                        + "peigdno.linktel,peigdno.ReturnFormat,peigdno.EmailSend,peigdno.EnableEmailSend,peigdno.deliaddr,peigdno.mailingdate,peigdno.mailingnumber, "
                        + "peigdno.mailingname,peigdno.mailingqty,peigdno.salesMaintion,peigdno.salesMaintionSubkey,peigdno.confirmDate,peigdno.receiveDate,peigdno.company_id,peigdno.peigoodsuser_id, "
                        + "peigdno.stock_id,peigdno.sale_id,peigdno.branch_id,peigdno.saleareaid,peigdno.companygroupid,peigdno.deliveryid,peigdno.interid, "
                        + "peigdno.PeiNum1,peigdno.PeiNum2,peigdno.PeiNum3,peigdno.ReceivingMoney,peigdno.overProtectionNum1,peigdno.overProtectionNum2,peigdno.overProtectionNum3,peigdno.ldrno, "
                        + "peigdno.recid,price=(select isnull(sum(convert(decimal(18,2),oksendqty*discprice)),0)  from peigddetail where peigddetail.peigoodlno=peigdno.peigoodlno  group by peigoodlno ) "
                        + "from  peigdno join company on peigdno.company_id=company.company_id where company.compkind != '区域' and peigdno.lnokind='退货验收' and ( opstatus='确认中') ";

                    if (!string.IsNullOrEmpty(tJson.constant[0].Trim()))
                    {
                        // The rights filter is placed after the parenthesised opstatus test,
                        // joined with 'and'.
                        tSql += " and (" + getCompRightWhere("peigdno.company_id", "peigdno.company_id", tJson.constant[0].Trim()) + ")";
                    }

                    //构建条件
                    if (getWhereStr(tJson).IndexOf("peigooddate <=") >= 0)
                    {
                        // A condition of the form peigooddate >= 'A' and peigooddate <= 'B'
                        // becomes peigooddate between 'A' and  'B'. Every >= in the text becomes
                        // between, not only the date's, and getWhereStr is called again here
                        // rather than reused.
                        strName = getWhereStr(tJson).Replace(">=", "between").Replace("peigooddate <=", "");
                    }
                    else
                    {
                        // The same rewrite is used when the upper bound is strict: peigooddate >=
                        // 'A' and peigooddate < 'B' becomes peigooddate between 'A' and  'B', and
                        // between then also includes B itself.
                        strName = getWhereStr(tJson).Replace(">=", "between").Replace("peigooddate <", "");
                    }

                    tSql = "select * from (" + tSql + ") as a " + (strName == "" ? "" : "where " + strName);
                    break;
                // Return bills with lnostatus '交易' whose opstatus is either '进行中' or '操作中'.
                case "FRMBACKGOODFINISH":
                    //构建SQL语句
                    tSql = "select peigdno.framelno,peigdno.BackRateInfo,peigdno.backlno, peigdno.peigoodlno,peigdno.lnokind,peigdno.payer,"
                        + "(select top 1 stock_name from stock where stock_id=peigdno.stock_id) as stock_name, "
                        + "peigdno.peigooddate,peigdno.cumkind,company.company_na,peigdno.deliverypriority,peigdno.intercondition,peigdno.branch_name, "
                        + "peigdno.saleareaname,peigdno.companygroupname,peigdno.brand_name,peigdno.disckind,peigdno.discnumber,peigdno.accountkind,"
                        + "case when  peigdno.sale_id='' then '' else (select top 1 suser_name from suser where suser_id=peigdno.sale_id and showtree='0') end as sale_name, "
                        + "peigdno.sumpeigoodqty,peigdno.sumoksendqty,peigdno.solno, peigdno.saplno,peigdno.sopeigdno,case peigdno.gmethod when 0 then '系统制单' else '手工制单' end  as gmethod,"
                        + "case peigdno.peigoodsuser_id when 'SYSTEM' then '系统管理员' when '' then '' else (select top 1 suser_name from suser  where suser_id=peigdno.peigoodsuser_id and showtree='0') end as peigoodsuser_name,peigdno.memo1, "
                        + "case when peigdno.iisscan=0 then '否' else '是' end as iisscan,peigdno.opstatus as opstatus,peigdno.completedate,peigdno.lnostatus, "
                        + "peigdno.deliperson,peigdno.linktel,peigdno.ReturnFormat,peigdno.EmailSend,peigdno.EnableEmailSend,peigdno.deliaddr,peigdno.mailingdate,peigdno.mailingnumber,peigdno.mailingname,peigdno.company_id, "
                        + "peigdno.peigoodsuser_id,peigdno.stock_id,peigdno.sale_id,peigdno.branch_id,peigdno.saleareaid,peigdno.companygroupid,peigdno.deliveryid, "
                        + "peigdno.interid,peigdno.mailingqty,peigdno.salesMaintion,peigdno.salesMaintionSubkey,peigdno.confirmDate,peigdno.receiveDate,peigdno.PeiNum1,peigdno.PeiNum2,peigdno.PeiNum3,peigdno.ReceivingMoney, "
                        + "peigdno.overProtectionNum1,peigdno.overProtectionNum2,peigdno.overProtectionNum3,peigdno.ldrno,peigdno.recid,"
                        + "price=(select isnull(sum(convert(decimal(18,2),oksendqty*discprice)),0)  from peigddetail where peigddetail.peigoodlno=peigdno.peigoodlno  group by peigoodlno ) "
                        + "from peigdno join company on peigdno.company_id=company.company_id where company.compkind<>'区域' and  peigdno.lnokind='退货验收' and  peigdno.lnostatus='交易' and  "
                        + "(peigdno.opstatus='进行中' or peigdno.opstatus='操作中') ";

                    if (!string.IsNullOrEmpty(tJson.constant[0].Trim()))
                    {
                        // The rights test is appended after the parenthesised opstatus pair, so
                        // the OR inside it stays grouped.
                        tSql += " and (" + getCompRightWhere("peigdno.company_id", "peigdno.company_id", tJson.constant[0].Trim()) + ")";
                    }

                    //构建条件
                    strName = getWhereStr(tJson);
                    tSql = "select * from (" + tSql + ") as a " + (strName == "" ? "" : "where " + strName);
                    break;
                // Completed return bills ('已完成', '交易'). opstatus passes through the same case
                // expression as for delivery bills, which here always yields the stored '已完成'
                // because only such rows pass the filter.
                case "FRMBACKGDCHECKCANCEL":
                    //构建SQL语句
                    tSql = "select peigdno.peigoodlno,peigdno.lnokind,peigdno.payer,(select top 1 stock_name from stock where stock_id=peigdno.stock_id) as stock_name, "
                        + "peigdno.peigooddate,peigdno.cumkind,company.company_na,peigdno.deliverypriority,peigdno.intercondition,peigdno.branch_name, "
                        + "peigdno.saleareaname,peigdno.companygroupname,peigdno.brand_name,peigdno.disckind,peigdno.discnumber,peigdno.accountkind,"
                        + "case when  peigdno.sale_id='' then '' else (select top 1 suser_name from suser where suser_id=peigdno.sale_id and showtree='0') end as sale_name, "
                        + "peigdno.sumpeigoodqty,peigdno.sumoksendqty,peigdno.solno, peigdno.saplno,peigdno.sopeigdno,case peigdno.gmethod when 0 then '系统制单' else '手工制单' end  as gmethod,"
                        + "case peigdno.peigoodsuser_id when 'SYSTEM' then '系统管理员' when '' then '' else (select top 1 suser_name from suser  where suser_id=peigdno.peigoodsuser_id and showtree='0') end as peigoodsuser_name,peigdno.memo1, "
                        + "case when peigdno.iisscan=0 then '否' else '是' end as iisscan,"
                        + "case when peigdno.opstatus='已完成' then  peigdno.opstatus else case when peigdno.sumoksendqty=0 then '未进行' else '进行中' end end as opstatus,peigdno.completedate,peigdno.lnostatus, "
                        + "peigdno.deliperson,peigdno.linktel,peigdno.deliaddr,peigdno.mailingdate,peigdno.mailingnumber,peigdno.mailingname,peigdno.company_id, "
                        + "peigdno.peigoodsuser_id,peigdno.stock_id,peigdno.sale_id,peigdno.branch_id,peigdno.saleareaid,peigdno.companygroupid,peigdno.deliveryid, "
                        + "peigdno.interid,peigdno.recid from peigdno join company on peigdno.company_id=company.company_id where company.compkind<>'区域' and  "
                        + "peigdno.lnokind='退货验收' and  peigdno.lnostatus='交易' and  peigdno.opstatus='已完成' ";

                    if (!string.IsNullOrEmpty(tJson.constant[0].Trim()))
                    {
                        tSql += " and (" + getCompRightWhere("peigdno.company_id", "peigdno.company_id", tJson.constant[0].Trim()) + ")";
                    }

                    //构建条件
                    strName = getWhereStr(tJson);
                    tSql = "select * from (" + tSql + ") as a " + (strName == "" ? "" : "where " + strName);
                    break;
                // Runs P_ComputerReturnrate with three strings built from the conditions rather
                // than returning a query.
                case "BACKGOODRETURNRATE":
                    string paraCompany_Id = "";
                    string paraBrand_Id = "";
                    string paraGlasspflood = "";
                    // A later condition on the same field replaces an earlier one. A field with no
                    // condition leaves its string empty.
                    foreach (SeekConditionParament para in tJson.Condlist)
                    {
                        if (para.Fieldname == "company_id")
                        {
                            // Commas become '|' and single quotes are dropped, so "'A','B'" turns
                            // into A|B. The text '全部' is then removed, for the brand as well as
                            // for the company.
                            paraCompany_Id = para.Value.Replace(",", "|").Replace("'", "").Replace("全部", "");
                        }
                        if (para.Fieldname == "brand_id")
                        {
                            paraBrand_Id = para.Value.Replace(",", "|").Replace("'", "").Replace("全部", "");
                        }
                        if (para.Fieldname == "glasspflood")
                        {
                            // A blank glasspflood is sent as '全部' rather than as an empty string.
                            // Unlike company and brand, '全部' is not stripped from a non-blank
                            // value.
                            if (para.Value.ToString().Trim() == "")
                            {
                                paraGlasspflood = "全部";
                            }
                            else
                            {
                                paraGlasspflood = para.Value.Replace(",", "|").Replace("'", "");
                            }
                        }
                    }
                    // The three strings go into quoted arguments without getSqlValue. The earlier
                    // removal of every single quote is what keeps each value inside its literal.
                    tSql = "exec P_ComputerReturnrate '" + paraCompany_Id + "','" + paraBrand_Id + "','" + paraGlasspflood + "'";
                    break;
                // Returns the company row for one id, processed as in BACKGOODRETURNRATE and then
                // trimmed. Several ids would be joined with '|' into one string, which is then
                // compared with company_id.
                case "COMPRATESTARTVALUE":
                    string paraRateCompany_Id = "";
                    foreach (SeekConditionParament ratePara in tJson.Condlist)
                    {
                        if (ratePara.Fieldname == "company_id")
                        {
                            // The last company_id condition wins if several are present.
                            paraRateCompany_Id = ratePara.Value.Replace(",", "|").Replace("'", "").Replace("全部", "");
                        }
                    }
                    tSql = "select * from company  where company_id='" + paraRateCompany_Id.Trim() + "'";
                    break;
                case "FRMPICKNOTE"://拣货单获取
                    //构建条件
                    strName = getWhereStr(tJson);
                    // The rights filter uses the bare company_id of grouped result c, because the
                    // condition is applied outside the grouping. With no caller condition it
                    // stands alone without parentheses, since it is then the whole where clause.
                    if (!string.IsNullOrEmpty(tJson.constant[0].Trim()))
                    {
                        if (string.IsNullOrEmpty(strName))
                        {
                            strName = " " + getCompRightWhere("company_id", "company_id", tJson.constant[0].Trim());
                        }
                        else
                        {
                            strName = strName + " and (" + getCompRightWhere("company_id", "company_id", tJson.constant[0].Trim()) + ")";
                        }
                    }
                    // Result c groups peigdno rows by pick note and delivery fields and sums
                    // quantities and amounts from peigddetail. nosendqty and nosendamt are the
                    // differences: for example, peigoodqty 8 and oksendqty 5 give 3. memo1 joins
                    // each bill as 'peigoodlno memo1' separated by ';', and stuff drops the
                    // leading ';', so two bills give 'P1 a;P2 b'.
                    strName = strName == "" ? "" : "where " + strName;

                    //构建SQL语句
                    tSql = "select * from (select b.picknub,b.pickdate,b.company_id,b.company_na,b.isMergePrint,b.brand_name,sum(b.peigoodqty) as peigoodqty,sum(b.oksendqty) as oksendqty, "
                        + "sum(b.peigoodqty-b.oksendqty) as nosendqty,sum(b.peigoodamt) as peigoodamt,sum(b.oksendamt) as oksendamt,  "
                        + "sum(b.peigoodamt-b.oksendamt) as nosendamt,b.solno,b.disckind,b.branch_name,b.deliperson,b.linktel,b.deliaddr, "
                        + "b.mailingdate,b.mailingname,b.mailingnumber,b.completedate,b.MobileSend,b.EnableMobileSend,b.EmailSend,b.EnableEmailSend, "
                        + "b.DeliveryFormat,b.DeliveryPrintFormat,b.printStatus,b.remark,b.printStatus1,"
                        + "(select top 1 unlocked  from (select picknub,unlocked from peigdno where picknub<>'' group by picknub,unlocked) as un  where un.picknub=b.picknub) as unlocked,"
                        + "(select top 1 case when opstatus<>'已完成' then '未完成' else opstatus end as opstatus  from (select picknub,opstatus from peigdno where picknub<>'' group by picknub,opstatus) as op where op.picknub=b.picknub) as opstatus,  "
                        + "stuff((select ';'+memo1 from (select (peigoodlno+' '+cast(memo1 as nvarchar(max))) as memo1 from  (select picknub,peigoodlno,memo1 from peigdno where picknub<>'') as me where me.picknub=b.picknub) as memo1 for xml path('')) , 1 , 1 , '') as memo1  "
                        + "from (Select picknote.picknub,picknote.pickdate,peigdno.company_id, (select top 1 company_na from company where compkind<>'区域' and company_id=peigdno.company_id) as company_na,"
                        + "(select top 1 isMergePrint from company where company_id=peigdno.company_id) as isMergePrint,peigdno.brand_name,peigdno.disckind, "
                        + "a.peigoodqty,a.oksendqty,a.peigoodamt,a.oksendamt,peigdno.solno,peigdno.branch_name,peigdno.deliperson,peigdno.linktel,peigdno.deliaddr, "
                        + "peigdno.mailingdate,peigdno.mailingnumber,peigdno.mailingname,picknote.completedate,peigdno.MobileSend,peigdno.EnableMobileSend, "
                        + "peigdno.EmailSend,peigdno.EnableEmailSend,peigdno.DeliveryFormat,peigdno.DeliveryPrintFormat,peigdno.printStatus,picknote.remark,peigdno.printStatus1  "
                        + "FROM picknote INNER JOIN peigdno ON picknote.picknub = peigdno.picknub join (select peigoodlno,sum(peigoodqty) as peigoodqty, "
                        + "sum(oksendqty) as oksendqty,sum(peigoodqty*discprice) as peigoodamt,sum(oksendqty*discprice) as oksendamt from peigddetail  group by peigoodlno) as a "
                        + "on peigdno.peigoodlno =a.peigoodlno ) as b group by b.picknub,b.pickdate,b.company_id,b.company_na, "
                        + "b.brand_name,b.solno,b.disckind,b.branch_name,b.deliperson,b.linktel,b.deliaddr,b.mailingdate,b.mailingname,b.mailingnumber,b.completedate,b.MobileSend, "
                        + "b.EnableMobileSend,b.EmailSend,b.EnableEmailSend,b.DeliveryFormat,b.DeliveryPrintFormat,b.printStatus,b.remark,b.printStatus1,b.isMergePrint) as c "
                        + strName + " order by picknub";

                    string tPickNotedate;
                    tPickNotedate = "";
                    // pickdate conditions are collected as in FRMBACKGOOD. The first, in list
                    // order, is the lower bound and the second the upper bound of the temporary
                    // pick note copy, and a third would overflow the array.
                    string[] sFilter2 = new string[2] { "", "" };
                    int iFilterIndex2 = 0;
                    foreach (SeekConditionParament klist2 in tJson.Condlist)
                    {
                        if (klist2.Fieldname == "pickdate")
                        {
                            sFilter2[iFilterIndex2] = klist2.Value;
                            iFilterIndex2++;
                        }
                    }

                    //创建临时表
                    tPickNotedate += "select * into #tmpPickNote from picknote where pickdate >= '" + getSqlValue(sFilter2[0]) + " ' and pickdate <= '" + getSqlValue(sFilter2[1]) + "'  ";
                    // Only peigdno bills whose picknub belongs to the copied pick notes are
                    // copied. The grouped query therefore reads a date-limited subset of both
                    // tables.
                    tPickNotedate += "  select * into #tmpPeigdno from peigdno where picknub in(select picknub from #tmpPickNote)   ";

                    // The rename happens before the creation text is prefixed, so the selects that
                    // fill the temporary tables still read picknote and peigdno. It is a plain
                    // text replace, so the names in the caller's condition and in every subquery
                    // are renamed as well.
                    tSql = tSql.Replace("picknote", "#tmpPickNote").Replace("peigdno", "#tmpPeigdno");
                    // Both temporary tables are created, queried and dropped in the one batch
                    // handed to GetDataSet.
                    tSql = tPickNotedate + tSql + " drop table #tmpPickNote      drop table #tmpPeigdno";
                    break;
                // Delivery bills with an empty picknub and lnostatus '交易' that are not '已完成'. The
                // first union part takes '镜盒' bills at any sent quantity, and the second takes
                // other disckind only when sumoksendqty is 0. The union is aliased peigdno, so the
                // prefixed names in the rights filter and in the caller's condition refer to its
                // columns.
                case "FRMPICKGROUP"://集合发货单获取
                    //构建SQL语句
                    tSql = "select * from( select peigdno.peigoodlno,peigdno.lnokind,(select top 1 stock_name from stock where stock_id=peigdno.stock_id) as stock_name, "
                        + "peigdno.peigooddate,peigdno.cumkind,peigdno.company_id,company.company_na,peigdno.deliverypriority, "
                        + "case when peigdno.ifxdpeigd=1 then '是' else '否' end as ifxdpeigd,peigdno.intercondition,peigdno.branch_name,peigdno.saleareaname, "
                        + "peigdno.companygroupname,peigdno.brand_name,peigdno.disckind,peigdno.discnumber,peigdno.accountkind,"
                        + "case when peigdno.sale_id='' then ''  else (select top 1 suser_name from suser where suser_id=peigdno.sale_id and showtree='0') end as sale_name,peigdno.sumpeigoodqty, "
                        + "peigdno.sumoksendqty,V_PeigdPrice.sumPrice as sumpeigdamt,V_PeigdPrice.sendPrice as sumoksendamt,peigdno.solno,peigdno.saplno, "
                        + "peigdno.sopeigdno,case peigdno.gmethod when 0 then '系统制单' else '手工制单' end as gmethod, "
                        + "case peigdno.peigoodsuser_id when 'SYSTEM' then '系统管理员' when '' then '' else (select top 1 suser_name from suser  where suser_id=peigdno.peigoodsuser_id and showtree='0') end as peigoodsuser_name,peigdno.memo1,peigdno.completedate, "
                        + "peigdno.deliperson,peigdno.linktel,peigdno.deliaddr,peigdno.mailingdate,peigdno.mailingnumber,peigdno.mailingname, "
                        + "peigdno.MobileSend,peigdno.EnableMobileSend,peigdno.EmailSend,peigdno.EnableEmailSend,peigdno.DeliveryFormat, "
                        + "peigdno.DeliveryPrintFormat,peigdno.printStatus,peigdno.peigoodsuser_id,peigdno.stock_id,peigdno.sale_id,peigdno.branch_id, "
                        + "peigdno.saleareaid,peigdno.companygroupid,peigdno.deliveryid,peigdno.interid,peigdno.recid from peigdno join company on  "
                        + "peigdno.company_id=company.company_id left join V_PeigdPrice on V_PeigdPrice.peigoodlno = peigdno.peigoodlno where  "
                        + "company.compkind<>'区域' and peigdno.lnokind='发货配货' and peigdno.picknub='' and  peigdno.lnostatus='交易' and peigdno.disckind='镜盒' and peigdno.opstatus<>'已完成'  "
                        + "union all select peigdno.peigoodlno,peigdno.lnokind,(select top 1 stock_name from stock where stock_id=peigdno.stock_id) as stock_name, "
                        + "peigdno.peigooddate,peigdno.cumkind,peigdno.company_id,company.company_na,peigdno.deliverypriority, "
                        + "case when peigdno.ifxdpeigd=1 then '是' else '否' end as ifxdpeigd,peigdno.intercondition,peigdno.branch_name,peigdno.saleareaname, "
                        + "peigdno.companygroupname,peigdno.brand_name,peigdno.disckind,peigdno.discnumber,peigdno.accountkind,"
                        + "case when peigdno.sale_id='' then ''  else (select top 1 suser_name from suser where suser_id=peigdno.sale_id and showtree='0') end as sale_name,peigdno.sumpeigoodqty, "
                        + "peigdno.sumoksendqty,V_PeigdPrice.sumPrice as sumpeigdamt,V_PeigdPrice.sendPrice as sumoksendamt,peigdno.solno,peigdno.saplno, "
                        + "peigdno.sopeigdno,case peigdno.gmethod when 0 then '系统制单' else '手工制单' end as gmethod, "
                        + "case peigdno.peigoodsuser_id when 'SYSTEM' then '系统管理员' when '' then '' else (select top 1 suser_name from suser  where suser_id=peigdno.peigoodsuser_id and showtree='0') end as peigoodsuser_name,peigdno.memo1,peigdno.completedate, "
                        + "peigdno.deliperson,peigdno.linktel,peigdno.deliaddr,peigdno.mailingdate,peigdno.mailingnumber,peigdno.mailingname, "
                        + "peigdno.MobileSend,peigdno.EnableMobileSend,peigdno.EmailSend,peigdno.EnableEmailSend,peigdno.DeliveryFormat, "
                        + "peigdno.DeliveryPrintFormat,peigdno.printStatus,peigdno.peigoodsuser_id,peigdno.stock_id,peigdno.sale_id,peigdno.branch_id, "
                        + "peigdno.saleareaid,peigdno.companygroupid,peigdno.deliveryid,peigdno.interid,peigdno.recid from peigdno join company on  "
                        + "peigdno.company_id=company.company_id left join V_PeigdPrice on V_PeigdPrice.peigoodlno = peigdno.peigoodlno where  "
                        + "company.compkind<>'区域' and peigdno.lnokind='发货配货' and peigdno.picknub='' and  peigdno.lnostatus='交易' and peigdno.disckind <> '镜盒' and peigdno.sumoksendqty=0 and peigdno.opstatus<>'已完成' ) as peigdno where 1=1";

                    if (!string.IsNullOrEmpty(tJson.constant[0].Trim()))
                    {
                        // Like the caller's condition, this is appended after 'where 1=1' on the
                        // outer select. It therefore filters the combined union rows, not each
                        // part separately.
                        tSql += " and (" + getCompRightWhere("peigdno.company_id", "peigdno.company_id", tJson.constant[0].Trim()) + ")";
                    }

                    //构建条件
                    strName = getWhereStr(tJson);

                    if (!string.IsNullOrEmpty(strName))
                    {
                        // Added only when non-empty. It can use the union's aliased columns such
                        // as sumpeigdamt.
                        tSql += " and " + strName;
                    }
                    // Rows come back grouped by company, then brand, then delivery address.
                    tSql += "order by peigdno.company_id,peigdno.brand_name,peigdno.deliaddr";
                    break;
                default:
                    //更新用户状态
                    SetUserSession("ServerUp", "False");
                    // An unknown form name raises an error inside the try. The catch then sets
                    // ServerUp again and raises a new error from this message.
                    throw CapturingError.throwErrMsg(tFrmName + "，不存在");
            }

            // Runs the text with tFrmName exactly as passed in, not upper-cased, and fills dsDown
            // by reference. A false return signals failure, with details in dtWork.Errmsg.
            if (!dtWork.GetDataSet(tSql, tFrmName, ref dsDown))
            {
                //更新用户状态
                SetUserSession("ServerUp", "False");
                throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
            }

            //更新用户状态
            SetUserSession("ServerUp", "True");
            return dsDown;
            }
            catch (System.Exception ex)
            {
                // Every failure inside the try ends here, including the errors this method throws
                // itself. The session flag is set to False and a new error is raised from the
                // trimmed message, so the caller receives only the message text.
                SetUserSession("ServerUp", "False");
                throw CapturingError.throwErrMsg(ex.Message.Trim());
            }
        }

        //按用户权限构建可查看企业的条件
        private static string getCompRightWhere(string tFirstField, string tSecondField, string tUserId)
        {
            // Builds 'first in (company ids) or second in (suser ids)'. Both lists take companies
            // whose compkind is '零售商' and are reached from the user's compright rows in two ways:
            // rows with ifshop 0 match company_h against compright.company_no, and rows with
            // ifshop 1 match company_id directly. union all plus group by leaves each id once,
            // even when a company is reached both ways. The user id is quoted once and reused in
            // all four subqueries.
            string tUser = getSqlValue(tUserId);
            return tFirstField + " in (select a.company_id from(select company_id from company where compkind='零售商'  and company_h in(select company_no from compright where suser_id='" + tUser
                + "' and ifshop=0) union all select  company_id from company where compkind='零售商' and company_id in (select company_id from compright where  suser_id='" + tUser
                + "' and ifshop=1)) as a group by a.company_id) or " + tSecondField + " in (select a.suser_id from(select suser_id  from company where compkind='零售商' and company_h in(select company_no from compright where suser_id='" + tUser
                + "' and ifshop=0)  union all select suser_id from company where compkind='零售商' and company_id in (select company_id from compright where  suser_id='" + tUser
                + "' and ifshop=1)) as a group by a.suser_id )";
        }

        /// <summary>
        /// Doubles each single quote so that a value can sit inside a quoted SQL literal: a'b
        /// becomes a''b. A null input is returned as null, which C# string concatenation treats as
        /// empty.
        /// </summary>
        private static string getSqlValue(string tValue)
        {
            return tValue == null ? null : tValue.Replace("'", "''");
        }
    }
}
