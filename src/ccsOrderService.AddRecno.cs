/*
 * Saves one new business record chosen by a form name: a poster order, a customer order, an
 * allocation, cancellation or return slip, a maintenance detail, a file attachment or a mail
 * recipient. Every call checks the login first. It then decompresses a header object from
 * tZipByte1 and, for most forms, a list of detail items from tZipByte2, which becomes a DataTable.
 * It writes the header, then the detail rows, then any totals or write-backs to the source order,
 * through dtWork, and usually returns the new header's recid. Any failure sets the "ServerUp"
 * session value to "False" and throws, and one shared catch calls dtWork.Rollback and rethrows the
 * message. Only the poster and order-to-allocation paths open a dtWork transaction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Services;
using System.Web.Services.Protocols;
using AccessDataSource;
using System.Data.SqlClient;
using Microsoft.SqlServer.Server;
using System.Data.OleDb;
using System.Data;
using System.Web.Configuration;
using SoapExceptionHelper;
using ConvertDataTableAndList;
using OrderManager = ConvertDataTableAndList.OrderManager;
using BaseInforManager = ConvertDataTableAndList.BaseInforManager;
using CommonSH = ConvertDataTableAndList.CommonSH;

namespace priteTor
{
    /// <summary>
    /// ccsOrderService 的摘要说明
    /// </summary>
    public partial class ccsOrderService : System.Web.Services.WebService
    {
        /// <summary>
        /// Web method that creates a record for the form named by tFrmName. tZipByte1 carries the
        /// compressed header object, and tZipByte2 carries the compressed list of detail items;
        /// some forms read only one of the two. The int it returns depends on the branch. Most
        /// branches return the recid of the new header row. The attachment branches return the
        /// affected-row count. FRMPEIGDPRINT returns 1 and FRMBACKGOODADDITENMO returns 0. Callers
        /// must not treat the result as a recid for every form.
        /// </summary>
        [WebMethod]
        public int AddRecno(string pUserLoginId, string tFrmName, byte[] tZipByte1, byte[] tZipByte2)
        {
            // The login check runs before the try block. An expired session therefore throws
            // straight to the caller, without passing through the catch and without calling
            // dtWork.Rollback. A true result from checkUserLoginTime means the login has expired,
            // so the request is refused before anything is decompressed or written.
            if (checkUserLoginTime(pUserLoginId))
            {
                SetUserSession("ServerUp", "False");
                // The text after the newline is dtWork.Errmsg. Every error path in this method
                // appends it, so the client sees whatever dtWork last recorded, even when the
                // failure is not a database one.
                throw CapturingError.throwErrMsg("用户登录已过期，请重新登录" + '\n' + dtWork.Errmsg.Trim());
            }
            // Everything from here to the end of the switch shares one catch. Failed checks, parse
            // errors and null references all end up calling dtWork.Rollback, setting ServerUp to
            // "False" and being rethrown.
            try
            {
                // Shared result slot. The ref overload of ExecuteSQL fills it with the queried
                // recid, and most branches return it. Branches that never assign it return 0.
                int a = 0;
                // Receives the scalar from duplicate-check queries in FRMCVTOPDETAIL and
                // FRMBACKGOODMAILRECIPIENT. An empty result means no matching row exists.
                string c = "";
                // Shared DataSet. FRMCVTOPDETAIL fills it with the source order's totals, and
                // FRMBACKGOOD fills it with the highest existing trade number.
                DataSet ds = new DataSet();
                // Filled by the "does this number already exist" queries. A non-empty value means
                // the number is taken, and the branch throws before inserting anything.
                string sorder = "";
                // Totals summed from the detail rows. The poster and order branches later write
                // them over the header totals that the client sent. They start at 0, so a detail
                // table with no usable rows stores totals of 0.
                int torderqty = 0;
                int taffirmqty = 0;
                // The form name is upper-cased and trimmed, so "frmOrders " selects the FRMORDERS
                // case. An unknown name falls to default and throws. A null tFrmName throws a
                // NullReferenceException here, which the catch rewraps.
                switch (tFrmName.ToUpper().Trim())
                {
                    case "FRMPEIGDPRINT":
                        // Detail items from tZipByte2 become a DataTable. The form name is passed
                        // along, and detail columns are then read by name, such as "product_id".
                        DataTable peigdTable= ConvertTableAndList.ConvertOleListToDataTable(ZipClass.BZipDeCompress<List<ConvertTableAndList.Item>>(tZipByte2), tFrmName);
                        // Runs stored procedure P_Peigdprint, with its argument built by
                        // concatenating peigdTable into a quoted string. No header object is read
                        // for this form.
                        if (!dtWork.ExecuteSQL("exec P_Peigdprint '" + peigdTable + "'"))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("删除失败！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        // Success returns the constant 1, and ServerUp is left unchanged on this
                        // path.
                        return 1;
                    case "FRMBACKGOODDETAIL_NEWSALEMAINTAIN"://总公司追踪配货单更新保养时间
                        DataSet tdvid = new System.Data.DataSet();
                        // Only the detail list is used here. Each row becomes one
                        // salesMaintionDetail record.
                        System.Data.DataTable tdta = ConvertTableAndList.ConvertOleListToDataTable(ZipClass.BZipDeCompress<List<ConvertTableAndList.Item>>(tZipByte2), tFrmName);
                        // `i <= Rows.Count - 1` visits every row, just as `i < Rows.Count` would.
                        // An empty table inserts nothing and returns 0.
                        for (int i = 0; i <= tdta.Rows.Count - 1; i++)
                        {
                            // Salesqty is always 1 and completedate is always the literal
                            // '1990-01-01'. isLastDate is spliced in without quotes, so its text
                            // must already be a valid SQL literal such as 0 or 1, or the insert
                            // fails. The loop stops at the first failed row, and earlier rows are
                            // not in a dtWork transaction.
                            if (!dtWork.ExecuteSQL("insert salesMaintionDetail(Saleslno,LastSendDate,itemno,mouldNo,Salesqty,isLastDate,completedate) values('" + tdta.Rows[i]["Saleslno"].ToString().Trim() + "','" + tdta.Rows[i]["LastSendDate"].ToString().Trim() + "','" + tdta.Rows[i]["itemno"].ToString().Trim() + "','" + tdta.Rows[i]["mouldNo"].ToString().Trim() + "',  1," + tdta.Rows[i]["isLastDate"].ToString().Trim() + ",'1990-01-01' )",ref a))
                            {
                                SetUserSession("ServerUp", "False");
                                throw CapturingError.throwErrMsg("保存总公司调拨明细失败！" + '\n' + dtWork.Errmsg.Trim());
                            }
                        }
                        SetUserSession("ServerUp", "True");
                        // Returns whatever the ref overload of ExecuteSQL left in a after the last
                        // insert.
                        return a;
                    case "FRMPOSTER":
                        // Poster header object. Its orderslno is the key that the duplicate check,
                        // the detail rows, the total update and the recid lookup all use.
                        OrderManager.Poster poter = ZipClass.BZipDeCompress<OrderManager.Poster>(tZipByte1);
                        // Looks for an existing poster with the same orderslno before writing. The
                        // number is chosen by the client, so this is what stops a second header
                        // with that number.
                        if (!dtWork.ExecuteSQL("Select orderslno from poster where orderslno = " + dtWork.addPara(poter.orderslno.Trim()), ref sorder))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("返回当前订单流水号失败！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        // A non-empty sorder means the number is already in use. The caller is
                        // told to save again, presumably with a fresh number.
                        if (!string.IsNullOrEmpty(sorder))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("该宣传品单号已被其他用占用，请再保存！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        // From here until Commit, the header, the details and the total update
                        // share one dtWork transaction. A throw anywhere in between reaches the
                        // catch, whose Rollback undoes them together.
                        dtWork.BeginTransaction();
                        // Columns and values are matched by position, so a field added to one list
                        // must be added at the same place in the other. orderdate is the server's
                        // current date, gmethod is always 1, and the client's torderqty and
                        // taffirmqty are stored here only until the update below overwrites them.
                        if (!dtWork.ExecuteSQL("insert into poster(orderslno,orderdate,cumkind,company_id,brand_name,disckind,accountkind,sale_id,torderqty,taffirmqty,tordermoney,gmethod,ordersuser_id,ordersmemo,opstatus,deliverypriority,intercondition,mailingdate,mailingnumber,mailingname,deliveryid,interid,solno,deliperson,linktel,deliaddr,branch_id,branch_name,saleareaname,saleareaid,companygroupname,companygroupid)  values(" + dtWork.addPara(poter.orderslno.Trim()) + ",'" + System.DateTime.Now.ToString("yyyy-MM-dd") + "'," + dtWork.addPara(poter.cumkind.Trim()) + "," + dtWork.addPara(poter.company_id.Trim()) + "," + dtWork.addPara(poter.brand_name.Trim()) + "," + dtWork.addPara(poter.disckind.Trim()) + "," + dtWork.addPara(poter.accountkind.Trim()) + "," + dtWork.addPara(poter.sale_id.Trim()) + "," + poter.torderqty + "," + poter.taffirmqty + "," + poter.tordermoney + ",1, " + dtWork.addPara(poter.ordersuser_id.Trim()) + "," + dtWork.addPara(poter.ordersmemo.Trim()) + "," + dtWork.addPara(poter.opstatus.Trim()) + "," + dtWork.addPara(poter.deliverypriority.Trim()) + ", " + dtWork.addPara(poter.intercondition.Trim()) + "," + dtWork.addPara(poter.mailingdate.Trim()) + "," + dtWork.addPara(poter.mailingnumber.Trim()) + "," + dtWork.addPara(poter.mailingname.Trim()) + "," + dtWork.addPara(poter.deliveryid.Trim()) + "," + dtWork.addPara(poter.interid.Trim()) + "," + dtWork.addPara(poter.solno.Trim()) + "," + dtWork.addPara(poter.deliperson.Trim()) + "," + dtWork.addPara(poter.linktel.Trim()) + "," + dtWork.addPara(poter.deliaddr.Trim()) + "," + dtWork.addPara(poter.branch_id.Trim()) + "," + dtWork.addPara(poter.branch_name.Trim()) + "," + dtWork.addPara(poter.saleareaname.Trim()) + "," + dtWork.addPara(poter.saleareaid.Trim()) + "," + dtWork.addPara(poter.companygroupname.Trim()) + "," + dtWork.addPara(poter.companygroupid.Trim()) + ")"))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("新增保存订单表头失败！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        // Poster detail rows are decompressed only after the header is written. A
                        // decompression failure still rolls the header back, because the
                        // transaction is open.
                        System.Data.DataTable Ptable = ConvertTableAndList.ConvertOleListToDataTable(ZipClass.BZipDeCompress<List<ConvertTableAndList.Item>>(tZipByte2), tFrmName);
                      for (int i = 0; i <= Ptable.Rows.Count - 1; i++)
                      {
                          // Rows with a blank product_id are skipped entirely. They are neither
                          // inserted nor counted in the totals.
                          if (!string.IsNullOrEmpty(Ptable.Rows[i]["product_id"].ToString().Trim()))
                          {
                          // Each detail row links to the header through poter.orderslno, which is
                          // used untrimmed here, unlike in the header insert.
                          if (!dtWork.ExecuteSQL("insert into posterdetail(orderslno,itemno,product_id,orderqty,affirmqty,price,ordermoney, memo1) values(" + dtWork.addPara(poter.orderslno) + "," + dtWork.addPara(Ptable.Rows[i]["itemno"].ToString().Trim()) + "," + dtWork.addPara(Ptable.Rows[i]["product_id"].ToString().Trim()) + "," + dtWork.addPara(Ptable.Rows[i]["orderqty"]) + " ," + dtWork.addPara(Ptable.Rows[i]["affirmqty"]) + " ," + dtWork.addPara(Ptable.Rows[i]["price"]) + "," + dtWork.addPara(Ptable.Rows[i]["ordermoney"]) + "," + dtWork.addPara(Ptable.Rows[i]["memo1"].ToString().Trim()) + ")"))
                            {
                                SetUserSession("ServerUp", "False");
                                throw CapturingError.throwErrMsg("新增保存订单明细失败！" + '\n' + dtWork.Errmsg.Trim());
                            }
                            // Quantities must parse as int. "2.5" or an empty string throws a
                            // FormatException after the row has been inserted, and the rollback in
                            // the catch undoes it. For example, rows with orderqty 3 and 5 give
                            // torderqty 8.
                            torderqty = torderqty + int.Parse(Ptable.Rows[i]["orderqty"].ToString().Trim());
                            taffirmqty = taffirmqty + int.Parse(Ptable.Rows[i]["affirmqty"].ToString().Trim());
                          }
                      }
                        // Overwrites the header totals with the sums of the inserted rows, so the
                        // stored totals always match the detail lines, whatever the client sent.
                        if (!dtWork.ExecuteSQL("update poster set torderqty=" + torderqty + ",taffirmqty=" + taffirmqty + " where orderslno=" + dtWork.addPara(poter.orderslno.Trim()) + " "))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("更新当前订单汇总数量失败！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        // Reads back the identity-like recid of the header just written, using the
                        // same orderslno. This value is the method's return value.
                        if (!dtWork.ExecuteSQL("Select recid from poster where orderslno = " + dtWork.addPara(poter.orderslno.Trim()), ref a))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("返回当前订单流水号失败！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        // Commits only after the recid has been read. A failed lookup therefore
                        // also discards the poster.
                        dtWork.Commit();
                        SetUserSession("ServerUp", "True");
                        return a;
                    case "FRMORDERS":
                        // Order header for a new customer order. This branch mirrors FRMPOSTER but
                        // runs without BeginTransaction, so each statement stands on its own.
                        OrderManager.Orders ords = ZipClass.BZipDeCompress<OrderManager.Orders>(tZipByte1);
                        // Duplicate check on orders.orderslno. A hit throws before anything is
                        // inserted.
                        if (!dtWork.ExecuteSQL("Select orderslno from orders where orderslno = " + dtWork.addPara(ords.orderslno.Trim()), ref sorder))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("返回当前配货单流水号失败！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        if (!string.IsNullOrEmpty(sorder))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("该订单号已被其他用占用，请再保存！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        // Values go in by position. Some are fixed: tpeigdqty 0, gmethod 1,
                        // fauditdate today, empty audit user and memo, and opstatus '未配货'.
                        // Optional strings fall back to "" through ??, and ords.orderIsIn fills
                        // the orderCGropConfig column. IisSelfPackage and Collect become 1 or 0.
                        // The other string fields are trimmed without a null check, so a null one
                        // throws.
                        if (!dtWork.ExecuteSQL("insert into orders(orderslno,orderdate,cumkind,company_id,brand_name,disckind,discnumber,contractid,accountkind,delivdate,discount,discountType,lnodisc,sale_id,torderqty,taffirmqty,tordermoney,tpeigdqty,solno,gmethod,ordersuser_id,ordersmemo,fauditstatus,fauditdate,fauditsuser_id,fauditmemo,opstatus,deliverypriority,intercondition,deliveryid,interid,deliperson,linktel,deliaddr,branch_id,branch_name,saleareaname,saleareaid,companygroupname,companygroupid,salesMaintionid,salesMaintionname,peigoodlno,orderCGropConfig,glassFrame,ifxdpeigd,payer,VOL,PurchaseNote,IisSelfPackage,ShippingRemark,Collect,BuyerNickname,Carriage,FullReward,BuyerMessage,SellerComments,SellerWangwang,FriendlyTips)  values(" + dtWork.addPara(ords.orderslno.Trim()) + ",'" + System.DateTime.Now.ToString("yyyy-MM-dd") + "'," + dtWork.addPara(ords.cumkind.Trim()) + "," + dtWork.addPara(ords.company_id.Trim()) + "," + dtWork.addPara(ords.brand_name.Trim()) + "," + dtWork.addPara(ords.disckind.Trim()) + "," + dtWork.addPara(ords.discnumber.Trim()) + "," + dtWork.addPara(ords.contractid.Trim()) + "," + dtWork.addPara(ords.accountkind.Trim()) + "," + dtWork.addPara(ords.delivdate.Trim()) + "," + dtWork.addPara(ords.discount.Trim()) + "," + dtWork.addPara(ords.discountType.Trim()) + "," + ords.lnodisc + "," + dtWork.addPara(ords.sale_id.Trim()) + "," + ords.torderqty + "," + ords.taffirmqty + "," + ords.tordermoney + ",0," + dtWork.addPara(ords.solno.Trim()) + ",1," + dtWork.addPara(ords.ordersuser_id.Trim()) + "," + dtWork.addPara(ords.ordersmemo.Trim()) + "," + dtWork.addPara(ords.fauditstatus.Trim()) + ",'" + System.DateTime.Now.ToString("yyyy-MM-dd") + "','','','未配货'," + dtWork.addPara(ords.deliverypriority.Trim()) + "," + dtWork.addPara(ords.intercondition.Trim()) + "," + dtWork.addPara(ords.deliveryid.Trim()) + "," + dtWork.addPara(ords.interid.Trim()) + "," + dtWork.addPara(ords.deliperson.Trim()) + "," + dtWork.addPara(ords.linktel.Trim()) + "," + dtWork.addPara(ords.deliaddr.Trim()) + "," + dtWork.addPara(ords.branch_id.Trim()) + "," + dtWork.addPara(ords.branch_name.Trim()) + "," + dtWork.addPara(ords.saleareaname.Trim()) + "," + dtWork.addPara(ords.saleareaid.Trim()) + "," + dtWork.addPara(ords.companygroupname.Trim()) + "," + dtWork.addPara(ords.companygroupid.Trim()) + "," + dtWork.addPara(ords.salesMaintionid.Trim()) + "," + dtWork.addPara(ords.salesMaintionname.Trim()) + "," + dtWork.addPara(ords.peigoodlno.Trim()) + "," + dtWork.addPara(ords.orderIsIn ?? "") + "," + dtWork.addPara(ords.glassFrame ?? "") + "," + dtWork.addPara(ords.ifxdpeigd ?? "") + "," + dtWork.addPara(ords.payer ?? "") + "," + dtWork.addPara(ords.vol ?? "") + "," + dtWork.addPara(ords.purchaseNote ?? "") + "," + (ords.IisSelfPackage == true ? 1 : 0) + " ," + dtWork.addPara(ords.ShippingRemark.Trim()) + "," + (ords.Collect == true ? 1 : 0) + "," + dtWork.addPara(ords.BuyerNickname.Trim()) + "," + ords.Carriage + "," + dtWork.addPara(ords.FullReward.Trim()) + "," + dtWork.addPara(ords.BuyerMessage.Trim()) + "," + dtWork.addPara(ords.SellerComments.Trim()) + "," + dtWork.addPara(ords.SellerWangwang.Trim()) + "," + dtWork.addPara(ords.FriendlyTips.Trim()) + ")"))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("新增保存订单表头失败！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        // The order detail list is read only after the header exists. Because
                        // there is no transaction here, a later failure leaves the header, and any
                        // rows already inserted, in place.
                        System.Data.DataTable Otable = ConvertTableAndList.ConvertOleListToDataTable(ZipClass.BZipDeCompress<List<ConvertTableAndList.Item>>(tZipByte2), tFrmName);
                        for (int i = 0; i <= Otable.Rows.Count - 1; i++)
                        {
                            // Rows with no product_id are ignored for both insertion and totals.
                            if (!string.IsNullOrEmpty(Otable.Rows[i]["product_id"].ToString().Trim()))
                            {
                                // disc and actdisc arrive as percentages and are stored as
                                // fractions: a disc of 85 is stored as 0.85. decimal.Parse throws
                                // on an empty or non-numeric value, which stops the loop at that
                                // row.
                                if (!dtWork.ExecuteSQL("insert into orderdetail(orderslno,itemno,product_id,orderqty,affirmqty,price,disc,actdisc,discprice,ordermoney,usestockqty,passageqty,memo1,salesItemNo) values(" + dtWork.addPara(ords.orderslno) + "," + dtWork.addPara(Otable.Rows[i]["itemno"].ToString().Trim()) + "," + dtWork.addPara(Otable.Rows[i]["product_id"].ToString().Trim()) + "," + dtWork.addPara(Otable.Rows[i]["orderqty"]) + " ," + dtWork.addPara(Otable.Rows[i]["affirmqty"]) + "," + dtWork.addPara(Otable.Rows[i]["price"]) + "," + (decimal.Parse(Otable.Rows[i]["disc"].ToString()) / 100) + "," + (decimal.Parse(Otable.Rows[i]["actdisc"].ToString()) / 100) + "," + dtWork.addPara(Otable.Rows[i]["discprice"]) + "," + dtWork.addPara(Otable.Rows[i]["ordermoney"]) + "," + dtWork.addPara(Otable.Rows[i]["usestockqty"]) + "," + dtWork.addPara(Otable.Rows[i]["passageqty"]) + "," + dtWork.addPara(Otable.Rows[i]["memo1"].ToString().Trim()) + "," + dtWork.addPara(Otable.Rows[i]["salesItemNo"].ToString().Trim()) + ")"))
                                {
                                    SetUserSession("ServerUp", "False");
                                    throw CapturingError.throwErrMsg("新增保存订单明细失败！" + '\n' + dtWork.Errmsg.Trim());
                                }
                                // Integer totals summed from the inserted rows. For example,
                                // orderqty 10 and 4 with affirmqty 8 and 4 give totals of 14 and
                                // 12.
                                torderqty = torderqty + int.Parse(Otable.Rows[i]["orderqty"].ToString().Trim());
                                taffirmqty = taffirmqty + int.Parse(Otable.Rows[i]["affirmqty"].ToString().Trim());
                            }
                        }
                        // Replaces the client-supplied header totals with the sums just computed.
                        if (!dtWork.ExecuteSQL("update orders set torderqty=" + torderqty + ",taffirmqty=" + taffirmqty + " where  orderslno=" + dtWork.addPara(ords.orderslno.Trim()) + " "))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("更新当前订单汇总数量失败！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        // The new order's recid is looked up by orderslno and returned to the
                        // client.
                        if (!dtWork.ExecuteSQL("Select recid from orders where orderslno = " + dtWork.addPara(ords.orderslno.Trim()), ref a))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("返回当前订单流水号失败！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        SetUserSession("ServerUp", "True");
                        return a;
                    case "FRMAGEORDERS":
                        // Same order header type as FRMORDERS. This variant writes a shorter
                        // column list, and it splices values into the SQL as quoted text instead
                        // of going through dtWork.addPara.
                        OrderManager.Orders ordy = ZipClass.BZipDeCompress<OrderManager.Orders>(tZipByte1);
                        // Duplicate check on the order number. Here the number is put straight
                        // between quotes in the query text.
                        if (!dtWork.ExecuteSQL("Select orderslno from orders where orderslno = '" + ordy.orderslno.Trim() + "'", ref sorder))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("返回当前配货单流水号失败！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        if (!string.IsNullOrEmpty(sorder))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("该订单号已被其他用占用，请再保存！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        // The header carries the fixed values tpeigdqty 0, gmethod 1 and opstatus
                        // '未配货'. Fields such as discountType and the shipping and buyer fields of
                        // FRMORDERS are not written on this path.
                        if (!dtWork.ExecuteSQL("insert into orders(orderslno,orderdate,cumkind,company_id,brand_name,disckind,discnumber,contractid,accountkind,delivdate,discount,lnodisc,sale_id,torderqty,taffirmqty,tordermoney,tpeigdqty,solno,gmethod,ordersuser_id,ordersmemo,fauditstatus,fauditdate,fauditsuser_id,fauditmemo,opstatus,deliverypriority,intercondition,deliveryid,interid,deliperson,linktel,deliaddr,branch_id,branch_name,saleareaname,saleareaid,companygroupname,companygroupid)  values('" + ordy.orderslno.Trim() + "','" + System.DateTime.Now.ToString("yyyy-MM-dd") + "','" + ordy.cumkind.Trim() + "','" + ordy.company_id.Trim() + "','" + ordy.brand_name.Trim() + "','" + ordy.disckind.Trim() + "','" + ordy.discnumber.Trim() + "','" + ordy.contractid.Trim() + "','" + ordy.accountkind.Trim() + "','" + ordy.delivdate.Trim() + "','" + ordy.discount.Trim() + "'," + ordy.lnodisc + ",'" + ordy.sale_id.Trim() + "'," + ordy.torderqty + "," + ordy.taffirmqty + "," + ordy.tordermoney + ",0,'" + ordy.solno.Trim() + "',1,'" + ordy.ordersuser_id.Trim() + "','" + ordy.ordersmemo.Trim() + "','" + ordy.fauditstatus.Trim() + "','" + System.DateTime.Now.ToString("yyyy-MM-dd") + "','','','未配货','" + ordy.deliverypriority.Trim() + "','" + ordy.intercondition.Trim() + "','" + ordy.deliveryid.Trim() + "','" + ordy.interid.Trim() + "','" + ordy.deliperson.Trim() + "','" + ordy.linktel.Trim() + "','" + ordy.deliaddr.Trim() + "','" + ordy.branch_id.Trim() + "','" + ordy.branch_name.Trim() + "','" + ordy.saleareaname.Trim() + "','" + ordy.saleareaid.Trim() + "','" + ordy.companygroupname.Trim() + "','" + ordy.companygroupid.Trim() + "')"))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("新增保存订单表头失败！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        // Detail rows for the order decompressed from tZipByte2.
                        System.Data.DataTable OAtable = ConvertTableAndList.ConvertOleListToDataTable(ZipClass.BZipDeCompress<List<ConvertTableAndList.Item>>(tZipByte2), tFrmName);
                        for (int i = 0; i <= OAtable.Rows.Count - 1; i++)
                        {
                            // Unlike FRMORDERS, this branch also skips rows whose affirmqty or
                            // orderqty is 0. Both are parsed as decimal, so "0.0" counts as zero,
                            // while a blank value throws.
                            if (!string.IsNullOrEmpty(OAtable.Rows[i]["product_id"].ToString().Trim()) && decimal.Parse(OAtable.Rows[i]["affirmqty"].ToString().Trim()) != 0 && decimal.Parse(OAtable.Rows[i]["orderqty"].ToString().Trim()) != 0)
                            {
                                // Numeric cells are spliced in as their ToString text, so each
                                // must already be valid SQL number text. Only disc and actdisc are
                                // parsed and divided by 100.
                                if (!dtWork.ExecuteSQL("insert into orderdetail(orderslno,itemno,product_id,orderqty,affirmqty,price,disc,actdisc,discprice,ordermoney,usestockqty,passageqty,memo1) values('" + ordy.orderslno + "','" + OAtable.Rows[i]["itemno"].ToString().Trim() + "','" + OAtable.Rows[i]["product_id"].ToString().Trim() + "'," + OAtable.Rows[i]["orderqty"] + " ," + OAtable.Rows[i]["affirmqty"] + "," + OAtable.Rows[i]["price"] + "," + (decimal.Parse(OAtable.Rows[i]["disc"].ToString()) / 100) + "," + (decimal.Parse(OAtable.Rows[i]["actdisc"].ToString()) / 100) + "," + OAtable.Rows[i]["discprice"] + "," + OAtable.Rows[i]["ordermoney"] + "," + OAtable.Rows[i]["usestockqty"] + "," + OAtable.Rows[i]["passageqty"] + ",'" + OAtable.Rows[i]["memo1"].ToString().Trim() + "')"))
                                {
                                    SetUserSession("ServerUp", "False");
                                    throw CapturingError.throwErrMsg("新增保存订单明细失败！" + '\n' + dtWork.Errmsg.Trim());
                                }
                                // The filter above accepts decimals but the totals parse as int. A
                                // row with orderqty "2.5" passes the filter and is inserted, then
                                // int.Parse throws here.
                                torderqty = torderqty + int.Parse(OAtable.Rows[i]["orderqty"].ToString().Trim());
                                taffirmqty = taffirmqty + int.Parse(OAtable.Rows[i]["affirmqty"].ToString().Trim());
                            }
                        }
                        // Header totals are overwritten with the sums of the kept rows.
                        if (!dtWork.ExecuteSQL("update orders set torderqty=" + torderqty + ",taffirmqty=" + taffirmqty + " where  orderslno='" + ordy.orderslno.Trim() + "' "))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("更新当前订单汇总数量失败！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        // Returns the recid of the new order, found by its number.
                        if (!dtWork.ExecuteSQL("Select recid from orders where orderslno = '" + ordy.orderslno.Trim() + "'", ref a))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("返回当前订单流水号失败！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        SetUserSession("ServerUp", "True");
                        return a;
                    case "FRMORDERCVTGLASSBOX":
                        // Creates a glass-box order derived from an existing order. ordc.orderslno
                        // is the new number, and ordc.solno names the source order.
                        OrderManager.Orders ordc = ZipClass.BZipDeCompress<OrderManager.Orders>(tZipByte1);
                        // First check: the new order number must not exist yet.
                        if (!dtWork.ExecuteSQL("Select orderslno from orders where orderslno = '" + ordc.orderslno.Trim() + "'", ref sorder))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("查找当前订号失败！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        if (!string.IsNullOrEmpty(sorder))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("该订单号已被其他用占用，请再保存！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        // Second check: the source order must not already be marked iisglassbox=1.
                        // Each source order can be converted only once.
                        if (!dtWork.ExecuteSQL("Select orderslno from orders where orderslno='" + ordc.solno.Trim() + "' and iisglassbox=1", ref sorder))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("返回当前配货单流水号失败！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        if (!string.IsNullOrEmpty(sorder))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("该订单已转镜盒订单，不能转多次！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        // gmethod is 0 on this path, not the 1 used by the plain order branches.
                        // The header totals are stored as sent, because this branch does not
                        // recompute them from the detail rows.
                        if (!dtWork.ExecuteSQL("insert into orders(orderslno,orderdate,cumkind,company_id,brand_name,disckind,discnumber,contractid,accountkind,delivdate,discount,lnodisc,sale_id,torderqty,taffirmqty,tordermoney,tpeigdqty,solno,gmethod,ordersuser_id,ordersmemo,fauditstatus,fauditdate,fauditsuser_id,fauditmemo,opstatus,deliverypriority,intercondition,deliveryid,interid,deliperson,linktel,deliaddr,branch_id,branch_name,saleareaname,saleareaid,companygroupname,companygroupid,ifxdpeigd,IisSelfPackage,ShippingRemark,payer,vol,PurchaseNote,BuyerNickname,Carriage,FullReward,BuyerMessage,SellerComments,SellerWangwang,FriendlyTips)  values('" + ordc.orderslno.Trim() + "','" + System.DateTime.Now.ToString("yyyy-MM-dd") + "','" + ordc.cumkind.Trim() + "','" + ordc.company_id.Trim() + "','" + ordc.brand_name.Trim() + "','" + ordc.disckind.Trim() + "','" + ordc.discnumber.Trim() + "','" + ordc.contractid.Trim() + "','" + ordc.accountkind.Trim() + "','" + ordc.delivdate.Trim() + "','" + ordc.discount.Trim() + "'," + ordc.lnodisc + ",'" + ordc.sale_id.Trim() + "'," + ordc.torderqty + "," + ordc.taffirmqty + "," + ordc.tordermoney + ",0,'" + ordc.solno.Trim() + "',0,'" + ordc.ordersuser_id.Trim() + "','" + ordc.ordersmemo.Trim() + "','" + ordc.fauditstatus.Trim() + "','" + System.DateTime.Now.ToString("yyyy-MM-dd") + "','','','未配货','" + ordc.deliverypriority.Trim() + "','" + ordc.intercondition.Trim() + "','" + ordc.deliveryid.Trim() + "','" + ordc.interid.Trim() + "','" + ordc.deliperson.Trim() + "','" + ordc.linktel.Trim() + "','" + ordc.deliaddr.Trim() + "','" + ordc.branch_id.Trim() + "','" + ordc.branch_name.Trim() + "','" + ordc.saleareaname.Trim() + "','" + ordc.saleareaid.Trim() + "','" + ordc.companygroupname.Trim() + "','" + ordc.companygroupid.Trim() + "','" + ordc.ifxdpeigd + "', " + (ordc.IisSelfPackage == true ? 1 : 0) + ",'" + ordc.ShippingRemark.Trim() + "','" + ordc.payer.Trim() + "','" + ordc.vol.Trim() + "','" + ordc.purchaseNote.Trim() + "','" + ordc.BuyerNickname.Trim() + "'," + ordc.Carriage + ",'" + ordc.FullReward.Trim() + "','" + ordc.BuyerMessage.Trim() + "','" + ordc.SellerComments.Trim() + "','" + ordc.SellerWangwang.Trim() + "','" + ordc.FriendlyTips.Trim() + "')"))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("转镜盒订单保存表头数据失败！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        // Marks the source order as converted. The next call for the same solno
                        // then fails at the second check. No transaction is open, so a failure
                        // after this point leaves the flag set.
                        if (!dtWork.ExecuteSQL("update orders set iisglassbox=1 where orderslno='" + ordc.solno.Trim() + "'"))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("更新订单转镜盒单状态失败！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        // Detail rows for the glass-box order.
                        System.Data.DataTable OTtable = ConvertTableAndList.ConvertOleListToDataTable(ZipClass.BZipDeCompress<List<ConvertTableAndList.Item>>(tZipByte2), tFrmName);
                        for (int i = 0; i <= OTtable.Rows.Count - 1; i++)
                        {
                            // Rows without a product_id are skipped, but rows with zero quantities
                            // are still inserted.
                            if (!string.IsNullOrEmpty(OTtable.Rows[i]["product_id"].ToString().Trim()))
                            {
                                // disc and actdisc are divided by 100, so 90 is stored as 0.9. The
                                // other numeric cells are copied as text.
                                if (!dtWork.ExecuteSQL("insert into orderdetail(orderslno,itemno,product_id,orderqty,affirmqty,price,disc,actdisc,discprice,ordermoney,usestockqty,passageqty,memo1) values('" + ordc.orderslno + "','" + OTtable.Rows[i]["itemno"].ToString().Trim() + "','" + OTtable.Rows[i]["product_id"].ToString().Trim() + "'," + OTtable.Rows[i]["orderqty"] + " ," + OTtable.Rows[i]["affirmqty"] + "," + OTtable.Rows[i]["price"] + "," + (decimal.Parse(OTtable.Rows[i]["disc"].ToString()) / 100) + "," + (decimal.Parse(OTtable.Rows[i]["actdisc"].ToString()) / 100) + "," + OTtable.Rows[i]["discprice"] + "," + OTtable.Rows[i]["ordermoney"] + "," + OTtable.Rows[i]["usestockqty"] + "," + OTtable.Rows[i]["passageqty"] + ",'" + OTtable.Rows[i]["memo1"].ToString().Trim() + "')"))
                                {
                                    SetUserSession("ServerUp", "False");
                                    throw CapturingError.throwErrMsg("转镜盒订单保存明细失败！" + '\n' + dtWork.Errmsg.Trim());
                                }
                            }
                        }
                        // Returns the recid of the new glass-box order.
                        if (!dtWork.ExecuteSQL("Select recid from orders where orderslno = '" + ordc.orderslno.Trim() + "'", ref a))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("返回当前订单流水号失败！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        SetUserSession("ServerUp", "True");
                        return a;
                    case "FRMCORPSTORAGE1":
                        // The header object is decompressed but not used below. Only the detail
                        // rows drive this branch.
                        OrderManager.PeiGood cor = ZipClass.BZipDeCompress<OrderManager.PeiGood>(tZipByte1);
                        DataTable Ctable = ConvertTableAndList.ConvertOleListToDataTable(ZipClass.BZipDeCompress<List<ConvertTableAndList.Item>>(tZipByte2), tFrmName);
                      // For each row, adds that row's peigdqty to zrqty in the corpstorage row
                      // with stock_id '6003' and the same product_id. If no such row exists, the
                      // update affects nothing and still counts as success.
                      for (int i = 0; i < Ctable.Rows.Count; i++)
                      {
                          if (!dtWork.ExecuteSQL("update corpstorage set zrqty=zrqty+" + dtWork.addPara(Ctable.Rows[i]["peigdqty"].ToString()) + " where stock_id='6003' and product_id=" + dtWork.addPara(Ctable.Rows[i]["product_id"].ToString())))
                          {
                              SetUserSession("ServerUp", "False");
                              throw CapturingError.throwErrMsg("转配货单时回写订单明细失败！" + '\n' + dtWork.Errmsg.Trim());
                          }
                      }
                      SetUserSession("ServerUp", "True");
                        // Sets ServerUp to "True" and returns a, which this branch never assigns,
                        // so it is 0.
                        return a;
                    case "FRMCVTOPDETAIL":
                      // Turns part of an order into an allocation slip. ctab.peigoodlno is the new
                      // slip number, ctab.solno is the source order, and tctab holds the rows to
                      // allocate.
                      OrderManager.PeiGood ctab = ZipClass.BZipDeCompress<OrderManager.PeiGood>(tZipByte1);
                      DataTable tctab = ConvertTableAndList.ConvertOleListToDataTable(ZipClass.BZipDeCompress<List<ConvertTableAndList.Item>>(tZipByte2), tFrmName);
                      // The slip number must be unused in peigdno. Otherwise the call throws
                      // before any checks against the order.
                      if (!dtWork.ExecuteSQL("Select peigoodlno from peigdno where peigoodlno = " + dtWork.addPara(ctab.peigoodlno.Trim()), ref c))
                      {
                              SetUserSession("ServerUp", "False");
                              throw CapturingError.throwErrMsg("查找当前配货单号失败！" + '\n' + dtWork.Errmsg.Trim());
                      }
                      if (!string.IsNullOrEmpty(c))
                      {
                              SetUserSession("ServerUp", "False");
                              throw CapturingError.throwErrMsg("该配货单号已被其他用占用，请再保存！" + '\n' + dtWork.Errmsg.Trim());
                      }
                      // A first pass over the rows computes the total to allocate before anything
                      // is written, so that the over-allocation check below can refuse the whole
                      // slip up front.
                      int peigdqty = 0;
                      for (int i = 0; i <= tctab.Rows.Count - 1; i++)
                      {
                          // Only rows with a non-zero peigdqty and a product_id count. The insert
                          // loop further down uses the same test, so the total and the inserted
                          // rows agree.
                          if (int.Parse(tctab.Rows[i]["peigdqty"].ToString().Trim()) != 0 && !string.IsNullOrEmpty(tctab.Rows[i]["product_id"].ToString().Trim()))
                          {
                              peigdqty = peigdqty + int.Parse(tctab.Rows[i]["peigdqty"].ToString().Trim());
                          }
                      }
                      // Reads the source order's confirmed total (taffirmqty) and the amount
                      // already allocated (tpeigdqty) into ds.
                      if (!dtWork.GetDataSet("select taffirmqty,tpeigdqty from orders  where orderslno=" + dtWork.addPara(ctab.solno.Trim()), tFrmName, ref ds))
                      {
                          SetUserSession("ServerUp", "False");
                          throw CapturingError.throwErrMsg("转配货单时回写订单表头失败！" + '\n' + dtWork.Errmsg.Trim());
                      }
                      // A missing source order is reported as an error instead of failing on
                      // Rows[0] below.
                      if (ds.Tables[0].Rows.Count == 0)
                      {
                          SetUserSession("ServerUp", "False");
                          throw CapturingError.throwErrMsg("当前订单号已不存在！" + '\n' + dtWork.Errmsg.Trim());
                      }
                      // Refuses to allocate beyond the confirmed quantity. For example, with
                      // taffirmqty 50 and tpeigdqty 40, allocating 15 gives 55 > 50 and throws,
                      // while allocating 10 gives exactly 50 and passes.
                      if (int.Parse(ds.Tables[0].Rows[0]["tpeigdqty"].ToString().Trim()) + peigdqty > int.Parse(ds.Tables[0].Rows[0]["taffirmqty"].ToString().Trim()))
                      {
                          SetUserSession("ServerUp", "False");
                          throw CapturingError.throwErrMsg("当前订单号已转完！" + '\n' + dtWork.Errmsg.Trim());
                      }
                      // Opens the transaction only after all checks. The header, the details, the
                      // order write-backs and the recid lookup then commit or roll back together.
                      dtWork.BeginTransaction();
                      // sumpeigoodqty is the precomputed total. sumoksendqty equals that total
                      // when accountkind is "寄卖销售", disckind is "镜盒" or ifxdpeigd is true, and is
                      // 0 otherwise. opstatus is '进行中' only for the first two cases and '未进行'
                      // otherwise. peigooddate includes the time of day.
                      if (!dtWork.ExecuteSQL("insert into peigdno(peigoodlno,peigooddate,stock_id,cumkind,company_id,branch_id,brand_name,deliverypriority,intercondition,saleareaid,saleareaname,companygroupid,companygroupname,disckind,discnumber,accountkind,sale_id,sumpeigoodqty,sumoksendqty,peigoodsuser_id,memo1,solno,gmethod,opstatus,lnostatus,lnokind,deliperson,linktel,DeliveryFormat,DeliveryPrintFormat,EmailSend,MobileSend,EnableEmailSend,EnableMobileSend,deliaddr,deliveryid,interid,sopeigdno,branch_name,specialBatch,salesMaintion,ifxdpeigd,PoLno,IisSelfPackage,ShippingRemark,mailingname,Collect,payer,vol,purchaseNote,BuyerNickname,Carriage,FullReward,BuyerMessage,SellerComments,SellerWangwang,FriendlyTips,ProviceName,CityName,CountyName)  values(" + dtWork.addPara(ctab.peigoodlno.Trim()) + ",'" + System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "'," + dtWork.addPara(ctab.stock_id.Trim()) + "," + dtWork.addPara(ctab.cumkind.Trim()) + "," + dtWork.addPara(ctab.company_id.Trim()) + "," + dtWork.addPara(ctab.branch_id.Trim()) + "," + dtWork.addPara(ctab.brand_name.Trim()) + "," + dtWork.addPara(ctab.deliverypriority.Trim()) + "," + dtWork.addPara(ctab.intercondition.Trim()) + "," + dtWork.addPara(ctab.saleareaid.Trim()) + "," + dtWork.addPara(ctab.saleareaname.Trim()) + "," + dtWork.addPara(ctab.companygroupid.Trim()) + "," + dtWork.addPara(ctab.companygroupname.Trim()) + "," + dtWork.addPara(ctab.disckind.Trim()) + "," + dtWork.addPara(ctab.discnumber.Trim()) + "," + dtWork.addPara(ctab.accountkind.Trim()) + "," + dtWork.addPara(ctab.sale_id.Trim()) + "," + peigdqty + "," + (ctab.accountkind.Trim() == "寄卖销售" || ctab.disckind == "镜盒" || ctab.ifxdpeigd == true ? peigdqty : 0) + "," + dtWork.addPara(ctab.peigoodsuser_id.Trim()) + ", " + dtWork.addPara(ctab.memo1.Trim()) + "," + dtWork.addPara(ctab.solno.Trim()) + ",0,'" + (ctab.accountkind.Trim() == "寄卖销售" || ctab.disckind == "镜盒" ? "进行中" : "未进行") + "','交易','发货配货'," + dtWork.addPara(ctab.deliperson.Trim()) + "," + dtWork.addPara(ctab.linktel.Trim()) + "," + dtWork.addPara(ctab.deliveryFormat.Trim()) + "," + dtWork.addPara(ctab.deliveryPrintFormat.Trim()) + "," + dtWork.addPara(ctab.emailSend.Trim()) + "," + dtWork.addPara(ctab.mobileSend.Trim()) + "," + (ctab.enableEmailSend == false ? 0 : 1) + "," + (ctab.enableMobileSend == false ? 0 : 1) + "," + dtWork.addPara(ctab.deliaddr.Trim()) + "," + dtWork.addPara(ctab.deliveryid.Trim()) + "," + dtWork.addPara(ctab.interid.Trim()) + ",''," + dtWork.addPara(ctab.branch_name.Trim()) + "," + dtWork.addPara(ctab.specialBatch ?? "") + "," + dtWork.addPara(ctab.salesMaintion ?? "") + ",'" + (ctab.ifxdpeigd == false ? 0 : 1) + "'," + dtWork.addPara(ctab.poLno ?? "") + "," + (ctab.IisSelfPackage == true ? 1 : 0) + "," + dtWork.addPara(ctab.ShippingRemark.Trim()) + "," + dtWork.addPara(ctab.mailingname.Trim()) + "," + (ctab.Collect == true ? 1 : 0) + "," + dtWork.addPara(ctab.payer.Trim()) + "," + dtWork.addPara(ctab.vol.Trim()) + "," + dtWork.addPara(ctab.purchaseNote.Trim()) + "," + dtWork.addPara(ctab.BuyerNickname.Trim()) + "," + ctab.Carriage + "," + dtWork.addPara(ctab.FullReward.Trim()) + "," + dtWork.addPara(ctab.BuyerMessage.Trim()) + "," + dtWork.addPara(ctab.SellerComments.Trim()) + "," + dtWork.addPara(ctab.SellerWangwang.Trim()) + "," + dtWork.addPara(ctab.FriendlyTips.Trim()) + "," + dtWork.addPara(ctab.ProviceName.Trim()) + "," + dtWork.addPara(ctab.CityName.Trim()) + "," + dtWork.addPara(ctab.CountyName.Trim()) + ")"))
                      {
                          SetUserSession("ServerUp", "False");
                          throw CapturingError.throwErrMsg("配货单保存时，写入表头失败！" + '\n' + dtWork.Errmsg.Trim());
                      }
                      // Second pass over the same rows. It inserts each allocated line and writes
                      // its quantity back to the source order's detail.
                      for (int i = 0; i <= tctab.Rows.Count - 1; i++)
                      {
                          if (int.Parse(tctab.Rows[i]["peigdqty"].ToString().Trim()) != 0 && !string.IsNullOrEmpty(tctab.Rows[i]["product_id"].ToString().Trim()))
                          {
                              // A line's oksendqty copies peigdqty under the same three conditions
                              // as the header, and ifspecprice is 1 only when disckind is "促销".
                              // Discounts are copied as sent and are not divided by 100 here.
                              if (!dtWork.ExecuteSQL("insert into peigddetail(peigoodlno,itemno,product_id,peigoodqty,oksendqty,price,oridisc,disc,discprice,ifspecprice,usestockqty,memo1,skuplace)  values(" + dtWork.addPara(ctab.peigoodlno.Trim()) + "," + dtWork.addPara(tctab.Rows[i]["itemno"].ToString().Trim()) + "," + dtWork.addPara(tctab.Rows[i]["product_id"].ToString().Trim()) + "," + tctab.Rows[i]["peigdqty"] + "," + (ctab.accountkind.Trim() == "寄卖销售" || ctab.disckind == "镜盒" || ctab.ifxdpeigd == true ? tctab.Rows[i]["peigdqty"] : 0) + "," + tctab.Rows[i]["price"] + "," + tctab.Rows[i]["oridisc"] + "," + tctab.Rows[i]["disc"] + "," + tctab.Rows[i]["discprice"] + "," + (ctab.disckind == "促销" ? 1 : 0) + "," + tctab.Rows[i]["usestockqty"] + "," + dtWork.addPara(tctab.Rows[i]["memo1"].ToString().Trim()) + "," + dtWork.addPara(tctab.Rows[i]["skuplace"].ToString().Trim()) + ")"))
                              {
                                  SetUserSession("ServerUp", "False");
                                  throw CapturingError.throwErrMsg("转配货单时写入明细失败！" + '\n' + dtWork.Errmsg.Trim());
                              }
                              // Adds the allocated quantity to the matching order line, matched by
                              // product_id and source order number. If two order lines share a
                              // product_id, both are increased.
                              if (!dtWork.ExecuteSQL("update orderdetail set peigdqty=peigdqty +" + int.Parse(tctab.Rows[i]["peigdqty"].ToString().Trim()) + " where product_id=" + dtWork.addPara(tctab.Rows[i]["product_id"].ToString().Trim()) + " and orderslno=" + dtWork.addPara(ctab.solno.Trim())))
                              {
                                  SetUserSession("ServerUp", "False");
                                  throw CapturingError.throwErrMsg("转配货单时回写订单明细失败！" + '\n' + dtWork.Errmsg.Trim());
                              }
                          }
                      }
                      // Rewrites the header totals from peigdqty. For "寄卖销售" or "镜盒", sumoksendqty
                      // is set equal to it as well. In the ifxdpeigd-only case, the value from the
                      // insert is kept.
                      if (ctab.accountkind.Trim() == "寄卖销售" || ctab.disckind == "镜盒")
                      {
                          if (!dtWork.ExecuteSQL("update peigdno set sumpeigoodqty=" + peigdqty + ",sumoksendqty=" + peigdqty + "  where peigoodlno=" + dtWork.addPara(ctab.peigoodlno.Trim())))
                          {
                              SetUserSession("ServerUp", "False");
                              throw CapturingError.throwErrMsg("订单转配货时，更新配货总数量失败！" + '\n' + dtWork.Errmsg.Trim());
                          }
                      }
                      else
                      {
                          if (!dtWork.ExecuteSQL("update peigdno set sumpeigoodqty=" + peigdqty + "  where peigoodlno=" + dtWork.addPara(ctab.peigoodlno.Trim())))
                          {
                              SetUserSession("ServerUp", "False");
                              throw CapturingError.throwErrMsg("订单转配货时，更新配货总数量失败！" + '\n' + dtWork.Errmsg.Trim());
                          }
                      }
                      // Accumulates into the order's allocated total, the same figure that the
                      // over-allocation check reads on the next call.
                      if (!dtWork.ExecuteSQL("update orders set tpeigdqty=tpeigdqty +" + peigdqty + " where orderslno=" + dtWork.addPara(ctab.solno.Trim())))
                      {
                          SetUserSession("ServerUp", "False");
                          throw CapturingError.throwErrMsg("转配货单时回写订单表头失败！" + '\n' + dtWork.Errmsg.Trim());
                      }
                      // Derives the order's status from what remains unallocated. With torderqty
                      // 100, tpeigdqty 100 gives 0 and '已完成'. tpeigdqty 0 leaves 100, equal to
                      // torderqty, which gives '未配货'. tpeigdqty 30 gives '配货中'.
                      if (!dtWork.ExecuteSQL("update orders set opstatus=case torderqty-tpeigdqty when 0 then '已完成' when torderqty then '未配货' else '配货中'  end   where orderslno=" + dtWork.addPara(ctab.solno.Trim())))
                      {
                          SetUserSession("ServerUp", "False");
                          throw CapturingError.throwErrMsg("订单转配货时，更新订单操作状态失败！" + '\n' + dtWork.Errmsg.Trim());
                      }
                      // The slip's recid is read inside the transaction and returned after Commit.
                      if (!dtWork.ExecuteSQL("Select recid from peigdno where peigoodlno = " + dtWork.addPara(ctab.peigoodlno.Trim()), ref a))
                      {
                              SetUserSession("ServerUp", "False");
                              throw CapturingError.throwErrMsg("返回当前配货单流水号失败！" + '\n' + dtWork.Errmsg.Trim());
                      }
                      dtWork.Commit();
                      SetUserSession("ServerUp", "True");
                      return a;
                    case "FRMPAIGOOD":
                        // Saves an allocation slip exactly as the client built it. Nothing is
                        // written back to the source order, and no totals are recomputed.
                        OrderManager.PeiGood pg = ZipClass.BZipDeCompress<OrderManager.PeiGood>(tZipByte1);
                        // gmethod is 1 and opstatus is '未进行'. sumpeigoodqty comes from the header
                        // object. ifxdpeigd is spliced in quoted as its C# text, not as 0 or 1.
                        // peigooddate includes the time of day.
                        if (!dtWork.ExecuteSQL("insert into peigdno(peigoodlno,peigooddate,stock_id,cumkind,company_id,branch_id,brand_name,deliverypriority,intercondition,saleareaid,saleareaname,companygroupid,companygroupname,disckind,discnumber,accountkind,sale_id,sumpeigoodqty,peigoodsuser_id,memo1,solno,gmethod,opstatus,lnostatus,lnokind,deliperson,linktel,DeliveryFormat,DeliveryPrintFormat,EmailSend,MobileSend,EnableEmailSend,EnableMobileSend,deliaddr,deliveryid,interid,mailingdate,mailingnumber,mailingname,sopeigdno,branch_name,ifxdpeigd,IisSelfPackage,ShippingRemark,Collect,payer,vol,purchaseNote,BuyerNickname,Carriage,FullReward,BuyerMessage,SellerComments,SellerWangwang,FriendlyTips,ProviceName,CityName,CountyName)  values('" + pg.peigoodlno.Trim() + "','" + System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "','" + pg.stock_id.Trim() + "','" + pg.cumkind.Trim() + "','" + pg.company_id.Trim() + "','" + pg.branch_id.Trim() + "','" + pg.brand_name.Trim() + "','" + pg.deliverypriority.Trim() + "','" + pg.intercondition.Trim() + "','" + pg.saleareaid.Trim() + "','" + pg.saleareaname.Trim() + "','" + pg.companygroupid.Trim() + "','" + pg.companygroupname.Trim() + "','" + pg.disckind.Trim() + "','" + pg.discnumber.Trim() + "','" + pg.accountkind.Trim() + "','" + pg.sale_id.Trim() + "'," + pg.sumpeigoodqty + ",'" + pg.peigoodsuser_id.Trim() + "','" + pg.memo1.Trim() + "','" + pg.solno.Trim() + "',1,'未进行','交易','" + pg.lnokind.Trim() + "','" + pg.deliperson.Trim() + "','" + pg.linktel.Trim() + "','" + pg.deliveryFormat.Trim() + "','" + pg.deliveryPrintFormat.Trim() + "','" + pg.emailSend.Trim() + "','" + pg.mobileSend.Trim() + "'," + (pg.enableEmailSend == false ? 0 : 1) + "," + (pg.enableMobileSend == false ? 0 : 1) + ",'" + pg.deliaddr.Trim() + "','" + pg.deliveryid.Trim() + "','" + pg.interid.Trim() + "','" + pg.mailingdate.Trim() + "','" + pg.mailingnumber.Trim() + "','" + pg.mailingname.Trim() + "','" + pg.sopeigdno.Trim() + "','" + pg.branch_name.Trim() + "','" + pg.ifxdpeigd + "'," + (pg.IisSelfPackage == true ? 1 : 0) + ",'" + pg.ShippingRemark.Trim() + "'," + (pg.Collect == true ? 1 : 0) + ",'" + pg.payer + "','" + pg.vol + "','" + pg.purchaseNote + "','" + pg.BuyerNickname.Trim() + "'," + pg.Carriage + ",'" + pg.FullReward.Trim() + "','" + pg.BuyerMessage.Trim() + "','" + pg.SellerComments.Trim() + "','" + pg.SellerWangwang.Trim() + "','" + pg.FriendlyTips.Trim() + "','" + pg.ProviceName.Trim() + "','" + pg.CityName.Trim() + "','" + pg.CountyName.Trim() + "')"))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("配货单保存时，写入表头失败！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        // Slip detail rows from tZipByte2.
                        System.Data.DataTable Ptab = ConvertTableAndList.ConvertOleListToDataTable(ZipClass.BZipDeCompress<List<ConvertTableAndList.Item>>(tZipByte2), tFrmName);
                        for (int i = 0; i <= Ptab.Rows.Count - 1; i++)
                        {
                            // Rows without a product_id are skipped, but zero-quantity rows are
                            // kept.
                            if (!string.IsNullOrEmpty(Ptab.Rows[i]["product_id"].ToString().Trim()))
                            {
                                // oridisc and disc are converted from percentages to fractions.
                                // ifspecprice must be "True" or "False" (case-insensitive) for
                                // bool.Parse, and anything else throws. oksendqty is taken from
                                // the row as sent.
                                if (!dtWork.ExecuteSQL("insert into peigddetail(peigoodlno,itemno,product_id,peigoodqty,price,oridisc,disc,discprice,oksendqty,ifspecprice,usestockqty,skuplace,memo1) values('" + pg.peigoodlno + "','" + Ptab.Rows[i]["itemno"].ToString().Trim() + "','" + Ptab.Rows[i]["product_id"].ToString().Trim() + "'," + Ptab.Rows[i]["peigoodqty"] + "," + Ptab.Rows[i]["price"] + "," + (decimal.Parse(Ptab.Rows[i]["oridisc"].ToString().Trim()) / 100) + "," + (decimal.Parse(Ptab.Rows[i]["disc"].ToString().Trim()) / 100) + "," + Ptab.Rows[i]["discprice"] + "," + Ptab.Rows[i]["oksendqty"] + "," + (bool.Parse(Ptab.Rows[i]["ifspecprice"].ToString().Trim()) == false ? 0 : 1) + "," + Ptab.Rows[i]["usestockqty"] + ",'" + Ptab.Rows[i]["skuplace"].ToString().Trim() + "','" + Ptab.Rows[i]["memo1"].ToString().Trim() + "')"))
                                {
                                    SetUserSession("ServerUp", "False");
                                    throw CapturingError.throwErrMsg("配货单保存时，写入明细失败！" + '\n' + dtWork.Errmsg.Trim());
                                }
                            }
                        }
                        // Returns the new slip's recid, looked up by its number.
                        if (!dtWork.ExecuteSQL("Select recid from peigdno where peigoodlno = '" + pg.peigoodlno.Trim() + "'", ref a))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("返回当前配货单流水号失败！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        SetUserSession("ServerUp", "True");
                        return a;
                    case "FRMCVTGLASSBOX":
                        // Creates a glass-box allocation slip and charges its quantities against
                        // the source order cvt.solno.
                        OrderManager.PeiGood cvt = ZipClass.BZipDeCompress<OrderManager.PeiGood>(tZipByte1);
                        // Detail rows are decompressed before the header insert, so a bad payload
                        // fails before anything is written.
                        System.Data.DataTable Ttable = ConvertTableAndList.ConvertOleListToDataTable(ZipClass.BZipDeCompress<List<ConvertTableAndList.Item>>(tZipByte2), tFrmName);
                        // gmethod is 0, opstatus is '进行中' and lnokind is '发货配货'. ifxdpeigd and
                        // IisSelfPackage are written as 0 or 1. Both header totals come from the
                        // client.
                        if (!dtWork.ExecuteSQL("insert into peigdno(peigoodlno,peigooddate,stock_id,cumkind,company_id,branch_id,brand_name,deliverypriority,intercondition,saleareaid,saleareaname,companygroupid,companygroupname,disckind,discnumber,accountkind,sale_id,sumpeigoodqty,sumoksendqty,peigoodsuser_id,memo1,solno,gmethod,opstatus,lnostatus,lnokind,deliperson,linktel,DeliveryFormat,DeliveryPrintFormat,EmailSend,MobileSend,EnableEmailSend,EnableMobileSend,deliaddr,deliveryid,interid,sopeigdno,branch_name,salesMaintion,ifxdpeigd,IisSelfPackage,ShippingRemark,mailingname,Collect,payer,vol,PurchaseNote,BuyerNickname,Carriage,FullReward,BuyerMessage,SellerComments,SellerWangwang,FriendlyTips,ProviceName,CityName,CountyName)  values('" + cvt.peigoodlno.Trim() + "','" + System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "','" + cvt.stock_id.Trim() + "','" + cvt.cumkind.Trim() + "','" + cvt.company_id.Trim() + "','" + cvt.branch_id.Trim() + "','" + cvt.brand_name.Trim() + "','" + cvt.deliverypriority.Trim() + "','" + cvt.intercondition.Trim() + "','" + cvt.saleareaid.Trim() + "','" + cvt.saleareaname.Trim() + "','" + cvt.companygroupid.Trim() + "','" + cvt.companygroupname.Trim() + "','" + cvt.disckind.Trim() + "','" + cvt.discnumber.Trim() + "','" + cvt.accountkind.Trim() + "','" + cvt.sale_id.Trim() + "'," + cvt.sumpeigoodqty + "," + cvt.sumoksendqty + ",'" + cvt.peigoodsuser_id.Trim() + "','" + cvt.memo1.Trim() + "','" + cvt.solno.Trim() + "',0,'进行中','交易','发货配货','" + cvt.deliperson.Trim() + "','" + cvt.linktel.Trim() + "','" + cvt.deliveryFormat.Trim() + "','" + cvt.deliveryPrintFormat.Trim() + "','" + cvt.emailSend.Trim() + "','" + cvt.mobileSend.Trim() + "'," + (cvt.enableEmailSend == false ? 0 : 1) + "," + (cvt.enableMobileSend == false ? 0 : 1) + ",'" + cvt.deliaddr.Trim() + "','" + cvt.deliveryid.Trim() + "','" + cvt.interid.Trim() + "','" + cvt.sopeigdno.Trim() + "','" + cvt.branch_name.Trim() + "','" + cvt.salesMaintion + "'," + (cvt.ifxdpeigd == false ? 0 : 1) + "," + (cvt.IisSelfPackage == false ? 0 : 1) + ",'" + cvt.ShippingRemark.Trim() + "','" + cvt.mailingname.Trim() + "'," + (cvt.Collect == true ? 1 : 0) + ",'" + cvt.payer.Trim() + "','" + cvt.vol.Trim() + "','" + cvt.purchaseNote.Trim() + "','" + cvt.BuyerNickname.Trim() + "'," + cvt.Carriage + ",'" + cvt.FullReward.Trim() + "','" + cvt.BuyerMessage.Trim() + "','" + cvt.SellerComments.Trim() + "','" + cvt.SellerWangwang.Trim() + "','" + cvt.FriendlyTips.Trim() + "','" + cvt.ProviceName.Trim() + "','" + cvt.CityName.Trim() + "','" + cvt.CountyName.Trim() + "')"))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("转镜盒单写入表头数据失败！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        for (int i = 0; i <= Ttable.Rows.Count - 1; i++)
                        {
                            // Only rows with a non-zero peigoodqty and a product_id are inserted
                            // and written back.
                            if (int.Parse(Ttable.Rows[i]["peigoodqty"].ToString().Trim()) != 0 && !string.IsNullOrEmpty(Ttable.Rows[i]["product_id"].ToString().Trim()))
                          {
                          // oksendqty repeats peigoodqty, so every line is stored as fully
                          // sendable. Discounts are converted from percentages to fractions.
                          if (!dtWork.ExecuteSQL("insert into peigddetail(peigoodlno,itemno,product_id,peigoodqty,price,oridisc,disc,discprice,oksendqty,ifspecprice,usestockqty,skuplace,memo1) values('" + cvt.peigoodlno + "','" + Ttable.Rows[i]["itemno"].ToString().Trim() + "','" + Ttable.Rows[i]["product_id"].ToString().Trim() + "'," + Ttable.Rows[i]["peigoodqty"] + "," + Ttable.Rows[i]["price"] + "," + (decimal.Parse(Ttable.Rows[i]["oridisc"].ToString().Trim()) / 100) + "," + (decimal.Parse(Ttable.Rows[i]["disc"].ToString().Trim()) / 100) + "," + Ttable.Rows[i]["discprice"] + "," + Ttable.Rows[i]["peigoodqty"] + "," + (bool.Parse(Ttable.Rows[i]["ifspecprice"].ToString().Trim()) == false ? 0 : 1) + "," + Ttable.Rows[i]["usestockqty"] + ",'" + Ttable.Rows[i]["skuplace"].ToString().Trim() + "','" + Ttable.Rows[i]["memo1"].ToString().Trim() + "')"))
                              {
                              SetUserSession("ServerUp", "False");
                              throw CapturingError.throwErrMsg("转镜盒单写入明细失败！" + '\n' + dtWork.Errmsg.Trim());
                              }
                          // Adds each line's quantity to the matching source order line by
                          // product_id.
                          if (!dtWork.ExecuteSQL("update orderdetail set peigdqty=peigdqty +" + int.Parse(Ttable.Rows[i]["peigoodqty"].ToString().Trim()) + " where product_id='" + Ttable.Rows[i]["product_id"].ToString().Trim() + "' and orderslno='" + cvt.solno.Trim() + "'"))
                          {
                              SetUserSession("ServerUp", "False");
                              throw CapturingError.throwErrMsg("转镜盒配货单时回写订单明细失败！" + '\n' + dtWork.Errmsg.Trim());
                          }
                          }
                        }

                        // The order header grows by the client's cvt.sumpeigoodqty, not by the sum
                        // of the inserted lines, so the two agree only if the client sent a
                        // matching total.
                        if (!dtWork.ExecuteSQL("update orders set tpeigdqty=tpeigdqty +" + cvt.sumpeigoodqty + " where orderslno='" + cvt.solno.Trim() + "'"))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("转配货单时回写订单表头失败！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        // Recomputes the source order's status with the same three-way rule as
                        // FRMCVTOPDETAIL: 0 remaining means '已完成', nothing allocated means '未配货',
                        // anything else means '配货中'.
                        if (!dtWork.ExecuteSQL("update orders set opstatus=case torderqty-tpeigdqty when 0 then '已完成' when torderqty then '未配货' else '配货中'  end   where orderslno='" + cvt.solno.Trim() + "'"))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("订单转配货时，更新订单操作状态失败！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        // Returns the glass-box slip's recid.
                        if (!dtWork.ExecuteSQL("Select recid from peigdno where peigoodlno = '" + cvt.peigoodlno + "'", ref a))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("返回当前配货单流水号失败！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        SetUserSession("ServerUp", "True");
                        return a;
                    case "FRMSHIPCANCEL":
                        // Saves a shipment-cancellation slip. Its header layout depends on the
                        // discount and account kind.
                        OrderManager.PeiGood sc = ZipClass.BZipDeCompress<OrderManager.PeiGood>(tZipByte1);
                        string scstatus = "";
                        // A non-zero total marks the slip '进行中', and a zero total marks it '未进行'.
                        // Only the first insert below uses this status.
                        if (sc.sumpeigoodqty != 0)
                        {
                            scstatus = "进行中";
                        }
                        else
                        {
                            scstatus = "未进行";
                        }
                        // Glass-box or "寄卖销售" slips also store sumoksendqty, equal to
                        // sumpeigoodqty, and use the computed status. The else branch always
                        // writes '进行中'.
                        if (sc.disckind.Trim() == "镜盒" || sc.accountkind.Trim() == "寄卖销售")
                        {
                            if (!dtWork.ExecuteSQL("insert into peigdno(peigoodlno,peigooddate,stock_id,cumkind,company_id,branch_id,brand_name,deliverypriority,intercondition,saleareaid,saleareaname,companygroupid,companygroupname,disckind,discnumber,accountkind,sale_id,sumpeigoodqty,sumoksendqty,peigoodsuser_id,memo1,solno,gmethod,opstatus,lnostatus,lnokind,deliperson,linktel,deliaddr,deliveryid,interid) values('" + sc.peigoodlno.Trim() + "','" + System.DateTime.Now.ToString("yyyy-MM-dd") + "','" + sc.stock_id.Trim() + "','" + sc.cumkind.Trim() + "','" + sc.company_id.Trim() + "','" + sc.branch_id.Trim() + "','" + sc.brand_name.Trim() + "','" + sc.deliverypriority.Trim() + "','" + sc.intercondition.Trim() + "','" + sc.saleareaid.Trim() + "','" + sc.saleareaname.Trim() + "','" + sc.companygroupid.Trim() + "','" + sc.companygroupname.Trim() + "','" + sc.disckind.Trim() + "','" + sc.discnumber.Trim() + "','" + sc.accountkind.Trim() + "','" + sc.sale_id.Trim() + "'," + sc.sumpeigoodqty + "," + sc.sumpeigoodqty + ",'" + sc.peigoodsuser_id.Trim() + "','" + sc.memo1.Trim() + "','" + sc.solno.Trim() + "',1,'" + scstatus + "','交易','" + sc.lnokind.Trim() + "','" + sc.deliperson.Trim() + "','" + sc.linktel.Trim() + "','" + sc.deliaddr.Trim() + "','" + sc.deliveryid.Trim() + "','" + sc.interid.Trim() + "')"))
                            {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("发货撤消单保存时，写入表头失败！" + '\n' + dtWork.Errmsg.Trim());
                            }
                        }
                        else
                        {
                            if (!dtWork.ExecuteSQL("insert into peigdno(peigoodlno,peigooddate,stock_id,cumkind,company_id,branch_id,brand_name,deliverypriority,intercondition,saleareaid,saleareaname,companygroupid,companygroupname,disckind,discnumber,accountkind,sale_id,sumpeigoodqty,peigoodsuser_id,memo1,solno,gmethod,opstatus,lnostatus,lnokind,deliperson,linktel,deliaddr,deliveryid,interid) values('" + sc.peigoodlno.Trim() + "','" + System.DateTime.Now.ToString("yyyy-MM-dd") + "','" + sc.stock_id.Trim() + "','" + sc.cumkind.Trim() + "','" + sc.company_id.Trim() + "','" + sc.branch_id.Trim() + "','" + sc.brand_name.Trim() + "','" + sc.deliverypriority.Trim() + "','" + sc.intercondition.Trim() + "','" + sc.saleareaid.Trim() + "','" + sc.saleareaname.Trim() + "','" + sc.companygroupid.Trim() + "','" + sc.companygroupname.Trim() + "','" + sc.disckind.Trim() + "','" + sc.discnumber.Trim() + "','" + sc.accountkind.Trim() + "','" + sc.sale_id.Trim() + "'," + sc.sumpeigoodqty + ",'" + sc.peigoodsuser_id.Trim() + "','" + sc.memo1.Trim() + "','" + sc.solno.Trim() + "',1,'进行中','交易','" + sc.lnokind.Trim() + "','" + sc.deliperson.Trim() + "','" + sc.linktel.Trim() + "','" + sc.deliaddr.Trim() + "','" + sc.deliveryid.Trim() + "','" + sc.interid.Trim() + "')"))
                            {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("发货撤消单保存时，写入表头失败！" + '\n' + dtWork.Errmsg.Trim());
                            }
                        }
                        // Cancellation slip detail rows.
                        System.Data.DataTable sctable= ConvertTableAndList.ConvertOleListToDataTable(ZipClass.BZipDeCompress<List<ConvertTableAndList.Item>>(tZipByte2), tFrmName);
                      for (int i = 0; i <= sctable.Rows.Count - 1; i++)
                      {
                          // Only rows with a product_id are stored, using the same detail layout
                          // and percentage conversion as FRMPAIGOOD.
                          if (!string.IsNullOrEmpty(sctable.Rows[i]["product_id"].ToString().Trim()))
                          {
                              if (!dtWork.ExecuteSQL("insert into peigddetail(peigoodlno,itemno,product_id,peigoodqty,price,oridisc,disc,discprice,oksendqty,ifspecprice,usestockqty,skuplace,memo1) values('" + sc.peigoodlno + "','" + sctable.Rows[i]["itemno"].ToString().Trim() + "','" + sctable.Rows[i]["product_id"].ToString().Trim() + "'," + sctable.Rows[i]["peigoodqty"] + "," + sctable.Rows[i]["price"] + "," + (decimal.Parse(sctable.Rows[i]["oridisc"].ToString().Trim()) / 100) + "," + (decimal.Parse(sctable.Rows[i]["disc"].ToString().Trim()) / 100) + "," + sctable.Rows[i]["discprice"] + "," + sctable.Rows[i]["oksendqty"] + "," + (bool.Parse(sctable.Rows[i]["ifspecprice"].ToString().Trim()) == false ? 0 : 1) + "," + sctable.Rows[i]["usestockqty"] + ",'" + sctable.Rows[i]["skuplace"].ToString().Trim() + "','" + sctable.Rows[i]["memo1"].ToString().Trim() + "')"))
                              {
                                  SetUserSession("ServerUp", "False");
                                  throw CapturingError.throwErrMsg("配货单保存时，写入明细失败！" + '\n' + dtWork.Errmsg.Trim());
                              }
                          }
                      }
                          // Returns the cancellation slip's recid.
                          if (!dtWork.ExecuteSQL("Select recid from peigdno where peigoodlno = '" + sc.peigoodlno.Trim() + "'", ref a))
                          {
                              SetUserSession("ServerUp", "False");
                              throw CapturingError.throwErrMsg("返回当前发货撤消单流水号失败！" + '\n' + dtWork.Errmsg.Trim());
                          }
                      SetUserSession("ServerUp", "True");
                      return a;
                    case "FRMBACKGOOD":
                        // Saves a return slip. For returns that are not consignment, it also
                        // creates a matching trade record with its own generated number.
                        OrderManager.PeiGood bg = ZipClass.BZipDeCompress<OrderManager.PeiGood>(tZipByte1);
                        // solno is left empty, gmethod is 1, opstatus is '未进行' and iisscan is
                        // always 1. isRed is spliced in unquoted, so its text must be valid SQL.
                        if (!dtWork.ExecuteSQL("insert into peigdno(peigoodlno,peigooddate,stock_id,cumkind,company_id,branch_id,brand_name,deliverypriority,intercondition,saleareaid,saleareaname,companygroupid,companygroupname,disckind,discnumber,accountkind,sale_id,sumpeigoodqty,peigoodsuser_id,memo1,solno,gmethod,opstatus,lnostatus,lnokind,deliperson,linktel,ReturnFormat,EmailSend,EnableEmailSend,deliaddr,deliveryid,interid,iisscan,mailingnumber,mailingname,mailingqty,salesMaintion,salesMaintionSubkey,confirmDate,receiveDate,isred) values('" + bg.peigoodlno.Trim() + "','" + System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "','" + bg.stock_id.Trim() + "','" + bg.cumkind.Trim() + "','" + bg.company_id.Trim() + "','" + bg.branch_id.Trim() + "','" + bg.brand_name.Trim() + "','" + bg.deliverypriority.Trim() + "','" + bg.intercondition.Trim() + "','" + bg.saleareaid.Trim() + "','" + bg.saleareaname.Trim() + "','" + bg.companygroupid.Trim() + "','" + bg.companygroupname.Trim() + "','" + bg.disckind.Trim() + "','" + bg.discnumber.Trim() + "','" + bg.accountkind.Trim() + "','" + bg.sale_id.Trim() + "'," + bg.sumpeigoodqty + ",'" + bg.peigoodsuser_id.Trim() + "','" + bg.memo1.Trim() + "','',1,'未进行','交易','" + bg.lnokind.Trim() + "','" + bg.deliperson.Trim() + "','" + bg.linktel.Trim() + "','" + bg.returnFormat.Trim() + "','" + bg.emailSend.Trim() + "'," + (bg.enableEmailSend == false ? 0 : 1) + ",'" + bg.deliaddr.Trim() + "','" + bg.deliveryid.Trim() + "','" + bg.interid.Trim() + "',1,'" + bg.mailingnumber.Trim() + "','" + bg.mailingname.Trim() + "','" + bg.mailingqty + "','" + bg.salesMaintion.Trim() + "','" + bg.salesMaintionSubkey.Trim() + "','" + bg.confirmDate.Trim() + "','" + bg.receiveDate.Trim() + "'," + bg.isRed + ")"))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("退货单保存时，写入表头失败！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        // Return slip detail rows, including labelled and unlabelled quantities.
                        System.Data.DataTable Btable = ConvertTableAndList.ConvertOleListToDataTable(ZipClass.BZipDeCompress<List<ConvertTableAndList.Item>>(tZipByte2), tFrmName);
                        for (int i = 0; i <= Btable.Rows.Count - 1; i++)
                        {
                            // Blank-product rows are skipped. Discounts are stored as fractions.
                            if (!string.IsNullOrEmpty(Btable.Rows[i]["product_id"].ToString().Trim()))
                            {
                                if (!dtWork.ExecuteSQL("insert into peigddetail(peigoodlno,itemno,product_id,peigoodqty,labelqty,unlabelqty,price,oridisc,disc,discprice,oksendqty,ifspecprice,usestockqty,skuplace,memo1) values('" + bg.peigoodlno + "','" + Btable.Rows[i]["itemno"].ToString().Trim() + "','" + Btable.Rows[i]["product_id"].ToString().Trim() + "'," + Btable.Rows[i]["peigoodqty"] + "," + Btable.Rows[i]["labelqty"] + "," + Btable.Rows[i]["unlabelqty"] + "," + Btable.Rows[i]["price"] + "," + (decimal.Parse(Btable.Rows[i]["oridisc"].ToString().Trim()) / 100) + "," + (decimal.Parse(Btable.Rows[i]["disc"].ToString().Trim()) / 100) + "," + Btable.Rows[i]["discprice"] + "," + Btable.Rows[i]["oksendqty"] + "," + (bool.Parse(Btable.Rows[i]["ifspecprice"].ToString().Trim()) == false ? 0 : 1) + "," + Btable.Rows[i]["usestockqty"] + ",'" + Btable.Rows[i]["skuplace"].ToString().Trim() + "','" + Btable.Rows[i]["memo1"].ToString().Trim() + "')"))
                                {
                                    SetUserSession("ServerUp", "False");
                                    throw CapturingError.throwErrMsg("退货单保存时，写入明细失败！" + '\n' + dtWork.Errmsg.Trim());
                                }
                            }
                        }

                        //增加一个插入交易单的逻辑
                        decimal SAmount = 0;
                        // Running totals for the trade record: SSumQty adds peigoodqty, and
                        // SAmount adds peigoodqty times discprice for each kept row.
                        int SSumQty = 0;
                        // No trade record is made for "寄卖销售" returns or when the detail table has
                        // no rows at all. Rows with blank products still count toward this test.
                        if (bg.accountkind.Trim() != "寄卖销售" && Btable.Rows.Count != 0)
                        {
                            // Trade numbers start with "DT-SG-" when cumkind is exactly "代理商" and
                            // with "ZT-SG-" otherwise, followed by the last two digits of the
                            // current year. For a year ending in YY, the prefix is, for example,
                            // "ZT-SG-YY".
                            string strTranHeadNo = !bg.cumkind.Equals("代理商") ? "ZT-SG-" + System.DateTime.Now.Year.ToString("D4").Substring(2, 2) : "DT-SG-" + System.DateTime.Now.Year.ToString("D4").Substring(2, 2);
                            string strTranHeadNow = "";
                            // Finds the highest existing number with this prefix. Because of the
                            // fixed width, string order equals numeric order.
                            if (!dtWork.GetDataSet("select max(tranlno) as tranlno from corptrade where tranlno like '" + strTranHeadNo + "%'", tFrmName, ref ds))
                            {
                                SetUserSession("ServerUp", "False");
                                throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                            }
                            // An empty result (max over no rows is NULL) means this is the first
                            // trade of that prefix, so the sequence starts at 00001.
                            if (ds.Tables[tFrmName].Rows[0]["tranlno"] is DBNull)
                            {
                                strTranHeadNow = strTranHeadNo.Trim() + "00001";
                            }
                            else
                            {
                                // Takes the five digits right after the prefix and adds one. For
                                // example, "ZT-SG-YY00037" yields 37, then 38, then
                                // "ZT-SG-YY00038". After 99999, the number grows to six digits.
                                int i = int.Parse(ds.Tables[tFrmName].Rows[0]["tranlno"].ToString().Trim().Substring(strTranHeadNo.Trim().Length, 5)) + 1;
                                strTranHeadNow = strTranHeadNo.Trim() + i.ToString("D5");
                            }
                            //tab1T
                            if (!dtWork.ExecuteSQL("insert into corptrade(tranlno,trandate,disckind,brand_name,discnumber,accountkind,branch_id,stock_id,socompany_id, mdcompany_id,tranqty,tranamt,gmethod,oasuser_id,fauditstatus,fauditdate,fauditsuser_id,fauditmemo,deliperson,linktel,deliaddr, mailingdate,mailingnumber,mailingname,trankind,ifaffirm,sale_id,memo1,solno,ifzf) values('" + strTranHeadNow.Trim() + "','" + System.DateTime.Now.ToString("yyyy-MM-dd") + "','" + bg.disckind.Trim() + "','" + bg.brand_name.Trim() + "','" + bg.discnumber.Trim() + "','" + bg.accountkind.Trim() + "','" + bg.branch_id.Trim() + "','" + bg.stock_id.Trim() + "','00','" + bg.company_id.Trim() + "'," + SSumQty + "," + SAmount + ",1,'" + bg.peigoodsuser_id.Trim() + "','已提交','1900-01-01','','','" + bg.deliperson.Trim() + "','" + bg.linktel.Trim() + "','" + bg.deliaddr.Trim() + "','" + bg.mailingdate.Trim() + "','" + bg.mailingnumber.Trim() + "','" + bg.mailingname.Trim() + "','1T',0,'" + bg.sale_id.Trim() + "','" + bg.memo1.Trim() + "','" + bg.peigoodlno.Trim() + "'," + (bg.cumkind == "直营店" ? 1 : 0) + ")"))//直营店自动审核
                            {
                                SetUserSession("ServerUp", "False");
                                throw CapturingError.throwErrMsg("退货验收单写入交易表头数据失败！" + '\n' + dtWork.Errmsg.Trim());
                            }
                            // Line counter for the trade detail rows, formatted as four digits:
                            // "0001", "0002" and so on.
                            int S0 = 0;
                            for (int i = 0; i <= Btable.Rows.Count - 1; i++)
                            {
                                if (!string.IsNullOrEmpty(Btable.Rows[i]["product_id"].ToString().Trim()))
                                {
                                    S0++;
                                    // One productsummertmp row per returned product, tagged '1T'
                                    // and linked to both the trade number and the return slip.
                                    // disc is stored as a fraction.
                                    if (!dtWork.ExecuteSQL("insert into productsummertmp(transtatus,lno,peigoodlno,trandate,parcompany_id,soncompany_id,stock_id,product_id,tranqty,price,disc,itemno) values('1T','" + strTranHeadNow + "','" + bg.peigoodlno.Trim() + "','" + System.DateTime.Now.ToString("yyyy-MM-dd") + "','00','" + bg.company_id.Trim() + "','" + bg.stock_id.Trim() + "','" + Btable.Rows[i]["product_id"].ToString().Trim() + "'," + Btable.Rows[i]["peigoodqty"] + "," + Btable.Rows[i]["discprice"] + "," + (decimal.Parse(Btable.Rows[i]["disc"].ToString().Trim()) / 100) + ",'" + S0.ToString("D4") + "')"))
                                    {
                                        SetUserSession("ServerUp", "False");
                                        throw CapturingError.throwErrMsg("镜盒单转发货写入明细失败！" + '\n' + dtWork.Errmsg.Trim());
                                    }
                                    // Amount is quantity times discounted price. For example, rows
                                    // (3, 12.50) and (2, 10) give SAmount 57.50 and SSumQty 5.
                                    SAmount += (decimal.Parse(Btable.Rows[i]["peigoodqty"].ToString().Trim())) * (decimal.Parse(Btable.Rows[i]["discprice"].ToString().Trim()));
                                    SSumQty += int.Parse(Btable.Rows[i]["peigoodqty"].ToString().Trim());
                                }
                            }
                            // Writes the real totals onto the trade header inserted above.
                            if (!dtWork.ExecuteSQL("update corptrade set tranqty =" + SSumQty + ",tranamt=" + SAmount + " where tranlno='" + strTranHeadNow + "'"))
                            {
                                SetUserSession("ServerUp", "False");
                                throw CapturingError.throwErrMsg("数据更新失败！" + '\n' + dtWork.Errmsg.Trim());
                            }
                        }
                        // Returns the return slip's recid, not the trade record's.
                        if (!dtWork.ExecuteSQL("Select recid from peigdno where peigoodlno = '" + bg.peigoodlno.Trim() + "'", ref a))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("返回当前退货单流水号失败！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        SetUserSession("ServerUp", "True");
                        return a;
                    case "FRMBACKGOODSTART":
                        // Saves a return slip that starts from a slip the client has already
                        // prepared. Its backlno and opstatus come from the header object.
                        OrderManager.PeiGood bgs = ZipClass.BZipDeCompress<OrderManager.PeiGood>(tZipByte1);
                        // iisscan is stored as 0 when the text is "否" and as 1 for anything else.
                        // The PeiNum and overProtectionNum fields and receivingMoney are spliced
                        // in unquoted.
                        if (!dtWork.ExecuteSQL("insert into peigdno(backlno,peigoodlno,peigooddate,stock_id,cumkind,company_id,branch_id,brand_name,deliverypriority,intercondition,saleareaid,saleareaname,companygroupid,companygroupname,disckind,discnumber,accountkind,sale_id,sumpeigoodqty,sumoksendqty,peigoodsuser_id,memo1,solno,gmethod,opstatus,lnostatus,lnokind,deliperson,linktel,ReturnFormat,EmailSend,EnableEmailSend,deliaddr,deliveryid,interid,iisscan,mailingnumber,mailingname,mailingqty,salesMaintion,salesMaintionSubkey,confirmDate,receiveDate,payer,PeiNum1,PeiNum2,PeiNum3,ReceivingMoney,overProtectionNum1,overProtectionNum2,overProtectionNum3,ldrno) values('" + bgs.backlno.Trim() + "','" + bgs.peigoodlno.Trim() + "','" + System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "','" + bgs.stock_id.Trim() + "','" + bgs.cumkind.Trim() + "','" + bgs.company_id.Trim() + "','" + bgs.branch_id.Trim() + "','" + bgs.brand_name.Trim() + "','" + bgs.deliverypriority.Trim() + "','" + bgs.intercondition.Trim() + "','" + bgs.saleareaid.Trim() + "','" + bgs.saleareaname.Trim() + "','" + bgs.companygroupid.Trim() + "','" + bgs.companygroupname.Trim() + "','" + bgs.disckind.Trim() + "','" + bgs.discnumber.Trim() + "','" + bgs.accountkind.Trim() + "','" + bgs.sale_id.Trim() + "'," + bgs.sumpeigoodqty + "," + bgs.sumoksendqty + ",'" + bgs.peigoodsuser_id.Trim() + "','" + bgs.memo1.Trim() + "','" + bgs.solno.Trim() + "',1,'" + bgs.opstatus.Trim() + "','交易','" + bgs.lnokind.Trim() + "','" + bgs.deliperson.Trim() + "','" + bgs.linktel.Trim() + "','" + bgs.returnFormat.Trim() + "','" + bgs.emailSend.Trim() + "'," + (bgs.enableEmailSend == false ? 0 : 1) + ",'" + bgs.deliaddr.Trim() + "','" + bgs.deliveryid.Trim() + "','" + bgs.interid.Trim() + "'," + (bgs.iisscan == "否" ? 0 : 1) + ",'" + bgs.mailingnumber.Trim() + "','" + bgs.mailingname.Trim() + "','" + bgs.mailingqty + "','" + bgs.salesMaintion.Trim() + "','" + bgs.salesMaintionSubkey.Trim() + "','" + bgs.confirmDate.Trim() + "','" + bgs.receiveDate.Trim() + "','" + bgs.payer + "'," + bgs.peiNum1 + "," + bgs.peiNum2 + "," + bgs.peiNum3 + "," + bgs.receivingMoney + "," + bgs.overProtectionNum1 + "," + bgs.overProtectionNum2 + "," + bgs.overProtectionNum3 + ",'" + bgs.ldrno + "')"))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("退货单保存时，写入表头失败！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        // Detail rows for this return slip, which also carry CartonNo and
                        // salesItemNo.
                        System.Data.DataTable BStable = ConvertTableAndList.ConvertOleListToDataTable(ZipClass.BZipDeCompress<List<ConvertTableAndList.Item>>(tZipByte2), tFrmName);
                        for (int i = 0; i <= BStable.Rows.Count - 1; i++)
                        {
                            // Blank-product rows are skipped. The rest are inserted with discounts
                            // as fractions and ifspecprice as 0 or 1.
                            if (!string.IsNullOrEmpty(BStable.Rows[i]["product_id"].ToString().Trim()))
                            {
                                if (!dtWork.ExecuteSQL("insert into peigddetail(peigoodlno,itemno,product_id,peigoodqty,price,oridisc,disc,discprice,oksendqty,ifspecprice,labelqty,unlabelqty,usestockqty,CartonNo,skuplace,memo1,salesItemNo) values('" + bgs.peigoodlno + "','" + BStable.Rows[i]["itemno"].ToString().Trim() + "','" + BStable.Rows[i]["product_id"].ToString().Trim() + "'," + BStable.Rows[i]["peigoodqty"] + "," + BStable.Rows[i]["price"] + "," + (decimal.Parse(BStable.Rows[i]["oridisc"].ToString().Trim()) / 100) + "," + (decimal.Parse(BStable.Rows[i]["disc"].ToString().Trim()) / 100) + "," + BStable.Rows[i]["discprice"] + "," + BStable.Rows[i]["oksendqty"] + "," + (bool.Parse(BStable.Rows[i]["ifspecprice"].ToString().Trim()) == false ? 0 : 1) + "," + BStable.Rows[i]["labelqty"] + "," + BStable.Rows[i]["unlabelqty"] + "," + BStable.Rows[i]["usestockqty"] + ",'" + BStable.Rows[i]["CartonNo"].ToString().Trim() + "','" + BStable.Rows[i]["skuplace"].ToString().Trim() + "','" + BStable.Rows[i]["memo1"].ToString().Trim() + "','" + BStable.Rows[i]["salesItemNo"].ToString().Trim() + "')"))
                                {
                                    SetUserSession("ServerUp", "False");
                                    throw CapturingError.throwErrMsg("退货单保存时，写入明细失败！" + '\n' + dtWork.Errmsg.Trim());
                                }
                            }
                        }
                        // Returns the return slip's recid.
                        if (!dtWork.ExecuteSQL("Select recid from peigdno where peigoodlno = '" + bgs.peigoodlno.Trim() + "'", ref a))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("返回当前退货单流水号失败！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        SetUserSession("ServerUp", "True");
                        return a;
                    case "FRMBACKGOODADDITENMO":
                        // Edits existing return slip lines instead of adding new ones. It matches
                        // each row on the slip number plus product_id.
                        OrderManager.PeiGood bga = ZipClass.BZipDeCompress<OrderManager.PeiGood>(tZipByte1);
                        System.Data.DataTable BAtable = ConvertTableAndList.ConvertOleListToDataTable(ZipClass.BZipDeCompress<List<ConvertTableAndList.Item>>(tZipByte2), tFrmName);
                        for (int i = 0; i < BAtable.Rows.Count; i++)
                        {
                            if (!string.IsNullOrEmpty(BAtable.Rows[i]["product_id"].ToString().Trim()))
                            {
                                // Updates itemno, price and both discounts. The discounts are
                                // divided as floats and written as quoted text, so 85 becomes
                                // '0.85'. A row with no matching line changes nothing and is not
                                // reported.
                                if (!dtWork.ExecuteSQL("update peigddetail set itemno='" + BAtable.Rows[i]["itemno"].ToString().Trim() + "',price='" + BAtable.Rows[i]["price"].ToString().Trim() + "',disc='" + (float.Parse(BAtable.Rows[i]["disc"].ToString().Trim()) / 100f) + "',oridisc='" + (float.Parse(BAtable.Rows[i]["oridisc"].ToString().Trim()) / 100f) + "' where peigoodlno='" + bga.peigoodlno.Trim() + "' and product_id='" + BAtable.Rows[i]["product_id"].ToString().Trim() + "'"))
                                {
                                    SetUserSession("ServerUp", "False");
                                    throw CapturingError.throwErrMsg("退货单保存时，写入明细失败！" + '\n' + dtWork.Errmsg.Trim());
                                }
                            }
                        }
                        // Always returns 0 and leaves ServerUp unchanged on success.
                        a = 0;
                        return a;
                    case "FRMBACKGDCANCEL":
                        // Saves a return-cancellation slip with the header and detail layout of
                        // the shipment-cancellation path. opstatus is always '未进行'.
                        OrderManager.PeiGood bgc = ZipClass.BZipDeCompress<OrderManager.PeiGood>(tZipByte1);
                        // peigooddate is the date only, with no time.
                        if (!dtWork.ExecuteSQL("insert into peigdno(peigoodlno,peigooddate,stock_id,cumkind,company_id,branch_id,brand_name,deliverypriority,intercondition,saleareaid,saleareaname,companygroupid,companygroupname,disckind,discnumber,accountkind,sale_id,sumpeigoodqty,peigoodsuser_id,memo1,solno,gmethod,opstatus,lnostatus,lnokind,deliperson,linktel,deliaddr,deliveryid,interid) values('" + bgc.peigoodlno.Trim() + "','" + System.DateTime.Now.ToString("yyyy-MM-dd") + "','" + bgc.stock_id.Trim() + "','" + bgc.cumkind.Trim() + "','" + bgc.company_id.Trim() + "','" + bgc.branch_id.Trim() + "','" + bgc.brand_name.Trim() + "','" + bgc.deliverypriority.Trim() + "','" + bgc.intercondition.Trim() + "','" + bgc.saleareaid.Trim() + "','" + bgc.saleareaname.Trim() + "','" + bgc.companygroupid.Trim() + "','" + bgc.companygroupname.Trim() + "','" + bgc.disckind.Trim() + "','" + bgc.discnumber.Trim() + "','" + bgc.accountkind.Trim() + "','" + bgc.sale_id.Trim() + "'," + bgc.sumpeigoodqty + ",'" + bgc.peigoodsuser_id.Trim() + "','" + bgc.memo1.Trim() + "','" + bgc.solno.Trim() + "',1,'未进行','交易','" + bgc.lnokind.Trim() + "','" + bgc.deliperson.Trim() + "','" + bgc.linktel.Trim() + "','" + bgc.deliaddr.Trim() + "','" + bgc.deliveryid.Trim() + "','" + bgc.interid.Trim() + "')"))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("退货单保存时，写入表头失败！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        // Detail rows of the return-cancellation slip.
                        System.Data.DataTable BCtable = ConvertTableAndList.ConvertOleListToDataTable(ZipClass.BZipDeCompress<List<ConvertTableAndList.Item>>(tZipByte2), tFrmName);
                        for (int i = 0; i <= BCtable.Rows.Count - 1; i++)
                        {
                            // Same skip rule and percentage conversion as the other slip detail
                            // loops.
                            if (!string.IsNullOrEmpty(BCtable.Rows[i]["product_id"].ToString().Trim()))
                            {
                                if (!dtWork.ExecuteSQL("insert into peigddetail(peigoodlno,itemno,product_id,peigoodqty,price,oridisc,disc,discprice,oksendqty,ifspecprice,usestockqty,skuplace,memo1) values('" + bgc.peigoodlno + "','" + BCtable.Rows[i]["itemno"].ToString().Trim() + "','" + BCtable.Rows[i]["product_id"].ToString().Trim() + "'," + BCtable.Rows[i]["peigoodqty"] + "," + BCtable.Rows[i]["price"] + "," + (decimal.Parse(BCtable.Rows[i]["oridisc"].ToString().Trim()) / 100) + "," + (decimal.Parse(BCtable.Rows[i]["disc"].ToString().Trim()) / 100) + "," + BCtable.Rows[i]["discprice"] + "," + BCtable.Rows[i]["oksendqty"] + "," + (bool.Parse(BCtable.Rows[i]["ifspecprice"].ToString().Trim()) == false ? 0 : 1) + "," + BCtable.Rows[i]["usestockqty"] + ",'" + BCtable.Rows[i]["skuplace"].ToString().Trim() + "','" + BCtable.Rows[i]["memo1"].ToString().Trim() + "')"))
                                {
                                    SetUserSession("ServerUp", "False");
                                    throw CapturingError.throwErrMsg("退货单保存时，写入明细失败！" + '\n' + dtWork.Errmsg.Trim());
                                }
                            }
                        }
                        // Returns the return-cancellation slip's recid.
                        if (!dtWork.ExecuteSQL("Select recid from peigdno where peigoodlno = '" + bgc.peigoodlno.Trim() + "'", ref a))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("返回当前退货单流水号失败！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        SetUserSession("ServerUp", "True");
                        return a;
                    case "BACKGOODUPFILE":
                        // Reuses the Product type as a carrier. brand_id holds the slip number,
                        // product_id holds the file name and bytepic holds the file contents.
                        BaseInforManager.Product pdbdu = ZipClass.BZipDeCompress<BaseInforManager.Product>(tZipByte1);
                        DataSet ddp = new System.Data.DataSet();
                        int ndu = 0;
                        // Finds whether the slip already has an attachment in peigdAttachment. The
                        // result decides between delete, update and insert.
                        if (!dtWork.GetDataSet("select top 1 * from peigdAttachment where peigoodlno=" + dtWork.addPara(pdbdu.brand_id.Trim()), "BACKGOODUPFILE", ref ddp))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        if (ddp.Tables[0].Rows.Count > 0)
                        { //表里存在数据
                            // An existing attachment with an empty file name is deleted. Sending
                            // an empty name is how the client removes a file.
                            if (pdbdu.product_id.Trim() == "")
                            {
                                // Attachment commands use their own SqlConnection with parameters,
                                // separate from dtWork. Each command commits on its own, and the
                                // catch's dtWork.Rollback does not undo it.
                                SqlConnection conndu = new SqlConnection();
                                SqlCommand comdu = new SqlCommand();
                                comdu.CommandText = "delete peigdAttachment  where peigoodlno=@peigoodlno";
                                comdu.Parameters.Add("@peigoodlno", SqlDbType.NVarChar, 100);
                                comdu.Parameters["@peigoodlno"].Value = pdbdu.brand_id.Trim();
                                // Connection string built from the server, database, user and
                                // password held in CCS2012.Pubvar.
                                conndu.ConnectionString = "Server=" + CCS2012.Pubvar.cServerIp.Trim() + ";database=" + CCS2012.Pubvar.cDbfName.Trim() + ";UID=" + CCS2012.Pubvar.cDbfId.Trim() + ";PWD=" + CCS2012.Pubvar.cDbfPass.Trim();//数据库链接
                                conndu.Open();
                                comdu.Connection = conndu;
                                // The using block disposes the connection after ExecuteNonQuery.
                                // The count of affected rows becomes the return value.
                                using (conndu) ndu = comdu.ExecuteNonQuery();
                            }
                            else
                            {
                                SqlConnection conndu = new SqlConnection();
                                SqlCommand comdu = new SqlCommand();
                                // An existing attachment with a non-empty file name is replaced,
                                // contents and name together.
                                comdu.CommandText = "update peigdAttachment set FileName=@FileName, Document=@Document where peigoodlno=@peigoodlno";
                                comdu.Parameters.Add("@Document", SqlDbType.Binary);
                                comdu.Parameters.Add("@FileName", SqlDbType.NVarChar, 100);
                                comdu.Parameters.Add("@peigoodlno", SqlDbType.NVarChar, 100);
                                comdu.Parameters["@Document"].Value = pdbdu.bytepic;
                                comdu.Parameters["@FileName"].Value = pdbdu.product_id;
                                comdu.Parameters["@peigoodlno"].Value = pdbdu.brand_id.Trim();
                                conndu.ConnectionString = "Server=" + CCS2012.Pubvar.cServerIp.Trim() + ";database=" + CCS2012.Pubvar.cDbfName.Trim() + ";UID=" + CCS2012.Pubvar.cDbfId.Trim() + ";PWD=" + CCS2012.Pubvar.cDbfPass.Trim();//数据库链接
                                conndu.Open();
                                comdu.Connection = conndu;
                                using (conndu) ndu = comdu.ExecuteNonQuery();
                            }
                        }
                        else
                        {
                            //表里不存在数据
                            SqlConnection conndu = new SqlConnection();
                            SqlCommand comdu = new SqlCommand();
                            // No row exists yet, so one is inserted, even when the file name is
                            // empty.
                            comdu.CommandText = "insert peigdAttachment(peigoodlno,FileName,Document) values(@peigoodlno,@FileName,@Document) ";
                            comdu.Parameters.Add(new SqlParameter("@Document", SqlDbType.Binary));
                            comdu.Parameters.Add("@FileName", SqlDbType.NVarChar, 100);
                            comdu.Parameters.Add("@peigoodlno", SqlDbType.NVarChar, 100);
                            comdu.Parameters["@Document"].Value = pdbdu.bytepic;
                            comdu.Parameters["@FileName"].Value = pdbdu.product_id;
                            comdu.Parameters["@peigoodlno"].Value = pdbdu.brand_id;
                            conndu.ConnectionString = "Server=" + CCS2012.Pubvar.cServerIp.Trim() + ";database=" + CCS2012.Pubvar.cDbfName.Trim() + ";UID=" + CCS2012.Pubvar.cDbfId.Trim() + ";PWD=" + CCS2012.Pubvar.cDbfPass.Trim();//数据库链接
                            conndu.Open();
                            comdu.Connection = conndu;
                            using (conndu) ndu = comdu.ExecuteNonQuery();
                        }
                        // Returns the row count from whichever command ran. A delete or update
                        // that matched nothing returns 0.
                        return ndu;
                    case "BACKGOODUPFILEX":
                        // Same delete, update or insert logic as BACKGOODUPFILE, but against table
                        // peigdAttachment2, the slip's second attachment slot.
                        BaseInforManager.Product pdbdux = ZipClass.BZipDeCompress<BaseInforManager.Product>(tZipByte1);
                        DataSet ddpx = new System.Data.DataSet();
                        int nduX = 0;
                        // The existence check reads peigdAttachment2. The DataSet table name is
                        // still "BACKGOODUPFILE", and only Tables[0] is read.
                        if (!dtWork.GetDataSet("select top 1 * from peigdAttachment2 where peigoodlno=" + dtWork.addPara(pdbdux.brand_id.Trim()), "BACKGOODUPFILE", ref ddpx))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        if (ddpx.Tables[0].Rows.Count > 0)
                        { //表里存在数据
                            // An empty file name deletes the stored attachment.
                            if (pdbdux.product_id.Trim() == "")
                            {
                                SqlConnection conndu = new SqlConnection();
                                SqlCommand comdu = new SqlCommand();
                                comdu.CommandText = "delete peigdAttachment2  where peigoodlno=@peigoodlno";
                                comdu.Parameters.Add("@peigoodlno", SqlDbType.NVarChar, 100);
                                comdu.Parameters["@peigoodlno"].Value = pdbdux.brand_id.Trim();
                                conndu.ConnectionString = "Server=" + CCS2012.Pubvar.cServerIp.Trim() + ";database=" + CCS2012.Pubvar.cDbfName.Trim() + ";UID=" + CCS2012.Pubvar.cDbfId.Trim() + ";PWD=" + CCS2012.Pubvar.cDbfPass.Trim();//数据库链接
                                conndu.Open();
                                comdu.Connection = conndu;
                                using (conndu) nduX = comdu.ExecuteNonQuery();
                            }
                            else
                            {
                                // A non-empty name overwrites the stored file and name.
                                SqlConnection conndu = new SqlConnection();
                                SqlCommand comdu = new SqlCommand();
                                comdu.CommandText = "update peigdAttachment2 set FileName=@FileName, Document=@Document where peigoodlno=@peigoodlno";
                                comdu.Parameters.Add("@Document", SqlDbType.Binary);
                                comdu.Parameters.Add("@FileName", SqlDbType.NVarChar, 100);
                                comdu.Parameters.Add("@peigoodlno", SqlDbType.NVarChar, 100);
                                comdu.Parameters["@Document"].Value = pdbdux.bytepic;
                                comdu.Parameters["@FileName"].Value = pdbdux.product_id;
                                comdu.Parameters["@peigoodlno"].Value = pdbdux.brand_id.Trim();
                                conndu.ConnectionString = "Server=" + CCS2012.Pubvar.cServerIp.Trim() + ";database=" + CCS2012.Pubvar.cDbfName.Trim() + ";UID=" + CCS2012.Pubvar.cDbfId.Trim() + ";PWD=" + CCS2012.Pubvar.cDbfPass.Trim();//数据库链接
                                conndu.Open();
                                comdu.Connection = conndu;
                                using (conndu) nduX = comdu.ExecuteNonQuery();
                            }
                        }
                        else
                        {
                            //表里不存在数据
                            SqlConnection conndu = new SqlConnection();
                            SqlCommand comdu = new SqlCommand();
                            comdu.CommandText = "insert peigdAttachment2(peigoodlno,FileName,Document) values(@peigoodlno,@FileName,@Document) ";
                            comdu.Parameters.Add(new SqlParameter("@Document", SqlDbType.Binary));
                            comdu.Parameters.Add("@FileName", SqlDbType.NVarChar, 100);
                            comdu.Parameters.Add("@peigoodlno", SqlDbType.NVarChar, 100);
                            comdu.Parameters["@Document"].Value = pdbdux.bytepic;
                            comdu.Parameters["@FileName"].Value = pdbdux.product_id;
                            comdu.Parameters["@peigoodlno"].Value = pdbdux.brand_id;
                            conndu.ConnectionString = "Server=" + CCS2012.Pubvar.cServerIp.Trim() + ";database=" + CCS2012.Pubvar.cDbfName.Trim() + ";UID=" + CCS2012.Pubvar.cDbfId.Trim() + ";PWD=" + CCS2012.Pubvar.cDbfPass.Trim();//数据库链接
                            conndu.Open();
                            comdu.Connection = conndu;
                            using (conndu) nduX = comdu.ExecuteNonQuery();
                        }
                        // Affected-row count of the command that ran.
                        return nduX;
                    case "BACKGOODUPFILE3":
                        // Third attachment slot, table peigdAttachment3, with the same three-way
                        // logic.
                        BaseInforManager.Product pdbdu3 = ZipClass.BZipDeCompress<BaseInforManager.Product>(tZipByte1);
                        DataSet ddp3 = new System.Data.DataSet();
                        int ndu3 = 0;
                        // Looks up an existing row in peigdAttachment3 for this slip number.
                        if (!dtWork.GetDataSet("select top 1 * from peigdAttachment3 where peigoodlno=" + dtWork.addPara(pdbdu3.brand_id.Trim()), "BACKGOODUPFILE", ref ddp3))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        if (ddp3.Tables[0].Rows.Count > 0)
                        { //表里存在数据
                            // An empty file name removes the row.
                            if (pdbdu3.product_id.Trim() == "")
                            {
                                SqlConnection conndu = new SqlConnection();
                                SqlCommand comdu = new SqlCommand();
                                comdu.CommandText = "delete peigdAttachment3  where peigoodlno=@peigoodlno";
                                comdu.Parameters.Add("@peigoodlno", SqlDbType.NVarChar, 100);
                                comdu.Parameters["@peigoodlno"].Value = pdbdu3.brand_id.Trim();
                                conndu.ConnectionString = "Server=" + CCS2012.Pubvar.cServerIp.Trim() + ";database=" + CCS2012.Pubvar.cDbfName.Trim() + ";UID=" + CCS2012.Pubvar.cDbfId.Trim() + ";PWD=" + CCS2012.Pubvar.cDbfPass.Trim();//数据库链接
                                conndu.Open();
                                comdu.Connection = conndu;
                                using (conndu) ndu3 = comdu.ExecuteNonQuery();
                            }
                            else
                            {
                                // Updates the stored file and name.
                                SqlConnection conndu = new SqlConnection();
                                SqlCommand comdu = new SqlCommand();
                                comdu.CommandText = "update peigdAttachment3 set FileName=@FileName, Document=@Document where peigoodlno=@peigoodlno";
                                comdu.Parameters.Add("@Document", SqlDbType.Binary);
                                comdu.Parameters.Add("@FileName", SqlDbType.NVarChar, 100);
                                comdu.Parameters.Add("@peigoodlno", SqlDbType.NVarChar, 100);
                                comdu.Parameters["@Document"].Value = pdbdu3.bytepic;
                                comdu.Parameters["@FileName"].Value = pdbdu3.product_id;
                                comdu.Parameters["@peigoodlno"].Value = pdbdu3.brand_id.Trim();
                                conndu.ConnectionString = "Server=" + CCS2012.Pubvar.cServerIp.Trim() + ";database=" + CCS2012.Pubvar.cDbfName.Trim() + ";UID=" + CCS2012.Pubvar.cDbfId.Trim() + ";PWD=" + CCS2012.Pubvar.cDbfPass.Trim();//数据库链接
                                conndu.Open();
                                comdu.Connection = conndu;
                                using (conndu) ndu3 = comdu.ExecuteNonQuery();
                            }
                        }
                        else
                        {
                            //表里不存在数据
                            SqlConnection conndu = new SqlConnection();
                            SqlCommand comdu = new SqlCommand();
                            comdu.CommandText = "insert peigdAttachment3(peigoodlno,FileName,Document) values(@peigoodlno,@FileName,@Document) ";
                            comdu.Parameters.Add(new SqlParameter("@Document", SqlDbType.Binary));
                            comdu.Parameters.Add("@FileName", SqlDbType.NVarChar, 100);
                            comdu.Parameters.Add("@peigoodlno", SqlDbType.NVarChar, 100);
                            comdu.Parameters["@Document"].Value = pdbdu3.bytepic;
                            comdu.Parameters["@FileName"].Value = pdbdu3.product_id;
                            comdu.Parameters["@peigoodlno"].Value = pdbdu3.brand_id;
                            conndu.ConnectionString = "Server=" + CCS2012.Pubvar.cServerIp.Trim() + ";database=" + CCS2012.Pubvar.cDbfName.Trim() + ";UID=" + CCS2012.Pubvar.cDbfId.Trim() + ";PWD=" + CCS2012.Pubvar.cDbfPass.Trim();//数据库链接
                            conndu.Open();
                            comdu.Connection = conndu;
                            using (conndu) ndu3 = comdu.ExecuteNonQuery();
                        }
                        // Affected-row count of the command that ran.
                        return ndu3;
                    case "BACKGOODUPFILE4":
                        // Fourth attachment slot, table peigdAttachment4, with the same three-way
                        // logic.
                        BaseInforManager.Product pdbdu4 = ZipClass.BZipDeCompress<BaseInforManager.Product>(tZipByte1);
                        DataSet ddp4 = new System.Data.DataSet();
                        int ndu4 = 0;
                        // Looks up an existing row in peigdAttachment4 for this slip number.
                        if (!dtWork.GetDataSet("select top 1 * from peigdAttachment4 where peigoodlno=" + dtWork.addPara(pdbdu4.brand_id.Trim()), "BACKGOODUPFILE", ref ddp4))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        if (ddp4.Tables[0].Rows.Count > 0)
                        { //表里存在数据
                            // An empty file name removes the row.
                            if (pdbdu4.product_id.Trim() == "")
                            {
                                SqlConnection conndu = new SqlConnection();
                                SqlCommand comdu = new SqlCommand();
                                comdu.CommandText = "delete peigdAttachment4  where peigoodlno=@peigoodlno";
                                comdu.Parameters.Add("@peigoodlno", SqlDbType.NVarChar, 100);
                                comdu.Parameters["@peigoodlno"].Value = pdbdu4.brand_id.Trim();
                                conndu.ConnectionString = "Server=" + CCS2012.Pubvar.cServerIp.Trim() + ";database=" + CCS2012.Pubvar.cDbfName.Trim() + ";UID=" + CCS2012.Pubvar.cDbfId.Trim() + ";PWD=" + CCS2012.Pubvar.cDbfPass.Trim();//数据库链接
                                conndu.Open();
                                comdu.Connection = conndu;
                                using (conndu) ndu4 = comdu.ExecuteNonQuery();
                            }
                            else
                            {
                                // Updates the stored file and name.
                                SqlConnection conndu = new SqlConnection();
                                SqlCommand comdu = new SqlCommand();
                                comdu.CommandText = "update peigdAttachment4 set FileName=@FileName, Document=@Document where peigoodlno=@peigoodlno";
                                comdu.Parameters.Add("@Document", SqlDbType.Binary);
                                comdu.Parameters.Add("@FileName", SqlDbType.NVarChar, 100);
                                comdu.Parameters.Add("@peigoodlno", SqlDbType.NVarChar, 100);
                                comdu.Parameters["@Document"].Value = pdbdu4.bytepic;
                                comdu.Parameters["@FileName"].Value = pdbdu4.product_id;
                                comdu.Parameters["@peigoodlno"].Value = pdbdu4.brand_id.Trim();
                                conndu.ConnectionString = "Server=" + CCS2012.Pubvar.cServerIp.Trim() + ";database=" + CCS2012.Pubvar.cDbfName.Trim() + ";UID=" + CCS2012.Pubvar.cDbfId.Trim() + ";PWD=" + CCS2012.Pubvar.cDbfPass.Trim();//数据库链接
                                conndu.Open();
                                comdu.Connection = conndu;
                                using (conndu) ndu4 = comdu.ExecuteNonQuery();
                            }
                        }
                        else
                        {
                            //表里不存在数据
                            SqlConnection conndu = new SqlConnection();
                            SqlCommand comdu = new SqlCommand();
                            comdu.CommandText = "insert peigdAttachment4(peigoodlno,FileName,Document) values(@peigoodlno,@FileName,@Document) ";
                            comdu.Parameters.Add(new SqlParameter("@Document", SqlDbType.Binary));
                            comdu.Parameters.Add("@FileName", SqlDbType.NVarChar, 100);
                            comdu.Parameters.Add("@peigoodlno", SqlDbType.NVarChar, 100);
                            comdu.Parameters["@Document"].Value = pdbdu4.bytepic;
                            comdu.Parameters["@FileName"].Value = pdbdu4.product_id;
                            comdu.Parameters["@peigoodlno"].Value = pdbdu4.brand_id;
                            conndu.ConnectionString = "Server=" + CCS2012.Pubvar.cServerIp.Trim() + ";database=" + CCS2012.Pubvar.cDbfName.Trim() + ";UID=" + CCS2012.Pubvar.cDbfId.Trim() + ";PWD=" + CCS2012.Pubvar.cDbfPass.Trim();//数据库链接
                            conndu.Open();
                            comdu.Connection = conndu;
                            using (conndu) ndu4 = comdu.ExecuteNonQuery();
                        }
                        // Affected-row count of the command that ran.
                        return ndu4;
                    case "FRMBACKGOODMAILRECIPIENT":
                        // Generic record whose Field1 is the user name and whose Field2 is the
                        // mail address to register for return-slip mail.
                        CommonSH.CommonData mc = ZipClass.BZipDeCompress<CommonSH.CommonData>(tZipByte1);
                        // Any existing row with the same user and address pair blocks the insert.
                        // The same user may still have several different addresses.
                        if (!dtWork.ExecuteSQL("Select * from BackGoodMailRecipient where userName = " + dtWork.addPara(mc.Field1.Trim()) + " and mailAddress=" + dtWork.addPara(mc.Field2.Trim()),ref c))
                        {
                        SetUserSession("ServerUp", "False");
                        throw CapturingError.throwErrMsg("数据加载失败！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        if (!string.IsNullOrEmpty(c))
                        {
                        SetUserSession("ServerUp", "False");
                        throw CapturingError.throwErrMsg("该用户邮箱配置信息已存在！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        // Stores the pair, then reads back its recid.
                        if (!dtWork.ExecuteSQL("insert into BackGoodMailRecipient(  userName,mailAddress)  values(" + dtWork.addPara(mc.Field1.Trim()) + "," + dtWork.addPara(mc.Field2.Trim()) + ")"))
                        {
                        SetUserSession("ServerUp", "False");
                        throw CapturingError.throwErrMsg("该用户邮箱配置信息保存失败！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        // The recid lookup uses the same pair and becomes the return value.
                        if (!dtWork.ExecuteSQL("Select recid from BackGoodMailRecipient where userName = " + dtWork.addPara(mc.Field1.Trim()) + " and mailAddress=" + dtWork.addPara(mc.Field2.Trim()), ref a))
                        {
                        SetUserSession("ServerUp", "False");
                        throw CapturingError.throwErrMsg("返回当前订单流水号失败！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        SetUserSession("ServerUp", "True");
                        return a;
                    // An unrecognised form name marks the session as failed and reports the name
                    // as missing. The catch then rewraps this error too.
                    default:
                        SetUserSession("ServerUp", "False");
                        throw CapturingError.throwErrMsg(tFrmName + "不存在.");
               }
            }
            catch (Exception ex)
            {
                // Runs for every exception raised in the try, including ones thrown before a
                // transaction was opened. The dtWork-based branches rely on it, and only the two
                // transactional branches are fully undone by it.
                dtWork.Rollback();
                SetUserSession("ServerUp", "False");
                // Only the message survives. The original exception type and stack trace are
                // replaced by the new error from CapturingError.throwErrMsg.
                throw CapturingError.throwErrMsg(ex.Message.Trim());
            }
        }
    }
}
