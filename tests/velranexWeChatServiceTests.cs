/*
 * Tests velranexWeChatService through ServiceFixture's SOAP calls, covering exchange items,
 * prizes, point-cost orders and registration winnings, and checks the tables with direct SQL. Item
 * and prize records go out as arrays of XML elements built by Fields, bulk edits go as rows from
 * ServiceFixture.Rows, and lists and reports come back through DownLoadFilter and
 * DownLoadFilter20. Many tests pair orders made by CostOrder with a clerk row keyed by mobile to
 * track points. In every case shown, cancelling an order lowers the clerk's convertwinning by the
 * order's integration and deletes its convertpoint row. Reads go through Text, so assertions
 * compare invariant strings.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Xunit;

namespace Tests
{
    [Collection("Services")]
    public class velranexWeChatServiceTests
    {
        private const string Service = "velranexWeChatService";
        private readonly ServiceFixture fx;

        public velranexWeChatServiceTests(ServiceFixture fx)
        {
            this.fx = fx;
        }

        /// <summary>
        /// Builds one element in the ServiceFixture.Tns namespace per name/value pair, so the array
        /// is half the argument count. Values are written with the invariant culture, so 12.5m
        /// becomes 12.5 on any machine.
        /// </summary>
        private static XElement[] Fields(params object[] nameValue)
        {
            XElement[] fields = new XElement[nameValue.Length / 2];
            for (int i = 0; i < nameValue.Length; i += 2)
                fields[i / 2] = new XElement(ServiceFixture.Tns + (string)nameValue[i], Convert.ToString(nameValue[i + 1], System.Globalization.CultureInfo.InvariantCulture));
            return fields;
        }

        /// <summary>
        /// Payload for one gold item. Code and name are the two fields checked for duplicates, and
        /// both photo paths are built from the code so the modify test can see them written.
        /// </summary>
        private static XElement[] Gold(string code, string name, int value, int status = 0)
        {
            return Fields("itemscode", code, "items", name, "groupkind", "礼品", "photopath", "/p/" + code, "sophotofile", "/s/" + code, "convertValue", value,
                "remark", "r", "status", status, "balance", 12.5m, "convertType", "积分", "itemsGroup", "用户", "recId", 0);
        }

        /// <summary>
        /// Payload for one prize. allowtimesdraw is sent as the text true or false and comes back
        /// from the database as a Boolean.
        /// </summary>
        private static XElement[] Prize(string id, string name, int need, bool allowTimes)
        {
            return Fields("prizeid", id, "prizename", name, "needwinning", need, "ratemolecule", 1, "ratedenominator", 100, "prizenum", 5, "upperlimt", 2,
                "startdate", "2031-01-01", "enddate", "2031-12-31", "photopath", "/p/" + id, "allowtimesdraw", allowTimes ? "true" : "false", "recId", 0);
        }

        /// <summary>
        /// Calls DownLoadFilter with the temporary table name list and a filter array whose
        /// positions depend on the form, then unpacks the reply into a DataTable.
        /// </summary>
        private DataTable List(string login, string form, params string[] filter)
        {
            return ServiceFixture.Unpack(fx.Call(Service, "DownLoadFilter", "pUserLoginId", login, "tTableName", form, "tempTablenName", "list", "tFilterArray", filter));
        }

        /// <summary>
        /// A DateTime at midnight prints as yyyy-MM-dd and any other with its time, so date columns
        /// compare against plain date strings. Other values use the invariant culture, so a bit
        /// column reads True or False and 12.5 stays 12.5.
        /// </summary>
        private static string Text(object v)
        {
            if (v is DateTime)
                return ((DateTime)v).ToString(((DateTime)v).TimeOfDay == TimeSpan.Zero ? "yyyy-MM-dd" : "yyyy-MM-dd HH:mm:ss");
            return Convert.ToString(v, System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>The first row's values as text (dates as yyyy-MM-dd[ HH:mm:ss]).</summary>
        private string[] Values(string sql)
        {
            return fx.Query(sql).Rows[0].ItemArray.Select(Text).ToArray();
        }

        /// <summary>
        /// Returns the first column of the first row, and throws when the query returns no row.
        /// </summary>
        private string One(string sql)
        {
            return Values(sql)[0];
        }

        /// <summary>
        /// Inserts a cost order with a fixed gift group, group kind, phone, balance and sum, with
        /// usercode set to the given mobile. It also inserts a convertpoint row whose subwinning
        /// equals the order's integration; the cancel paths must delete that row.
        /// </summary>
        private void CostOrder(string orderNo, string payOrderNo, string mobile, string items, string payStatus, string status, int integration, string orderdt, string mailingdate)
        {
            fx.Exec("insert into convertOrder(orderNo, payOrderNo, usercode, items, giftgroup, groupkind, integration, payStatus, status, orderdt, mailingdate, mobile, balance, sumBalance) values ('"
                + orderNo + "', '" + payOrderNo + "', '" + mobile + "', '" + items + "', '手机话费', '导购员', " + integration + ", '" + payStatus + "', '" + status + "', '" + orderdt + "', '" + mailingdate + "', '13900000000', 10, 20)");
            fx.Exec("insert into convertpoint(orderNo, overallwinning, ceasewinning, subwinning) values ('" + orderNo + "', 100, 0, " + integration + ")");
        }

        [Fact]
        public void AddRecnoSavesGoldItemsAndRefusesDuplicates()
        {
            string login = fx.Login();
            string code = ServiceFixture.Key("G"), name = ServiceFixture.Key("金");
            // AddRecno answers the new recid as text; tZipByte is sent as null, so the item
            // elements carry every saved field.
            int recid = int.Parse(ServiceFixture.Text(fx.Call(Service, "AddRecno", "pUserLoginId", login, "tTableName", "frmConvertItemsInfo", "pListGoldItems", Gold(code, name, 300), "tZipByte", null)));
            DataTable row = fx.Query("select recid, items, convertValue, balance, itemsGroup, status from ConvertItemsInfo where itemscode = '" + code + "'");
            Assert.Equal(recid, Convert.ToInt32(row.Rows[0]["recid"]));
            // The columns after recid are the name, convertValue 300, balance 12.5, itemsGroup and
            // status 0, all as sent.
            Assert.Equal(new[] { name, "300", "12.5", "用户", "0" }, row.Rows[0].ItemArray.Skip(1).Select(Text));

            // A repeated code and a repeated name are each refused with the clashing value in the
            // message, and the count shows neither attempt wrote a row. The table name is in
            // capitals here and mixed case above, so it matches regardless of case.
            Assert.Contains(code + "，已经存在", Assert.Throws<SoapFault>(() => fx.Call(Service, "AddRecno", "pUserLoginId", login, "tTableName", "FRMCONVERTITEMSINFO", "pListGoldItems", Gold(code, ServiceFixture.Key("金"), 1), "tZipByte", null)).Message);
            Assert.Contains(name + "，已经存在", Assert.Throws<SoapFault>(() => fx.Call(Service, "AddRecno", "pUserLoginId", login, "tTableName", "FRMCONVERTITEMSINFO", "pListGoldItems", Gold(ServiceFixture.Key("G"), name, 1), "tZipByte", null)).Message);
            Assert.Equal("1", One("select count(*) from ConvertItemsInfo where itemscode = '" + code + "' or items = '" + name + "'"));
        }

        [Fact]
        public void ModiRecnoChangesAGoldItemUnlessItsNameIsTaken()
        {
            string login = fx.Login();
            string code = ServiceFixture.Key("G"), other = ServiceFixture.Key("金");
            // Two items exist: the one to modify and another whose name is reused later.
            fx.Exec("insert into ConvertItemsInfo(itemscode, items, itemsGroup, status, convertValue) values ('" + code + "', '" + ServiceFixture.Key("金") + "', '用户', 0, 1)");
            fx.Exec("insert into ConvertItemsInfo(itemscode, items, itemsGroup, status, convertValue) values ('" + ServiceFixture.Key("G") + "', '" + other + "', '用户', 0, 1)");

            string renamed = ServiceFixture.Key("金");
            // The item is found by itemscode, and the sent name, value 80, status 1 and photo path
            // are all written.
            fx.Call(Service, "ModiRecno", "pUserLoginId", login, "tTableName", "FRMCONVERTITEMSINFO", "pListGoldItems", Gold(code, renamed, 80, 1), "tZipByte", null);
            Assert.Equal(new[] { renamed, "80", "1", "/p/" + code }, Values("select items, convertValue, status, photopath from ConvertItemsInfo where itemscode = '" + code + "'"));

            // Renaming to the other item's name is refused, and the earlier rename stays.
            Assert.Contains(other + "，已经存在", Assert.Throws<SoapFault>(() => fx.Call(Service, "ModiRecno", "pUserLoginId", login, "tTableName", "FRMCONVERTITEMSINFO", "pListGoldItems", Gold(code, other, 5), "tZipByte", null)).Message);
            Assert.Equal(renamed, One("select items from ConvertItemsInfo where itemscode = '" + code + "'"));
        }

        [Fact]
        public void AddPrizeRecnoSavesPrizesAndRefusesDuplicates()
        {
            string login = fx.Login();
            string id = ServiceFixture.Key("Z"), name = ServiceFixture.Key("奖");
            int recid = int.Parse(ServiceFixture.Text(fx.Call(Service, "AddPrizeRecno", "pUserLoginId", login, "tTableName", "FRMPRIZE", "pListPrzie", Prize(id, name, 50, true), "tZipByte", null)));
            // allowtimesdraw sent as true reads back as True, and needwinning as 50.
            Assert.Equal(new[] { recid.ToString(), name, "50", "True" }, Values("select recid, prizename, needwinning, allowtimesdraw from prize where prizeid = '" + id + "'"));

            Assert.Contains(id + "，已经存在", Assert.Throws<SoapFault>(() => fx.Call(Service, "AddPrizeRecno", "pUserLoginId", login, "tTableName", "FRMPRIZE", "pListPrzie", Prize(id, ServiceFixture.Key("奖"), 1, false), "tZipByte", null)).Message);
            Assert.Contains(name + "，已经存在", Assert.Throws<SoapFault>(() => fx.Call(Service, "AddPrizeRecno", "pUserLoginId", login, "tTableName", "FRMPRIZE", "pListPrzie", Prize(ServiceFixture.Key("Z"), name, 1, false), "tZipByte", null)).Message);
            Assert.Equal("1", One("select count(*) from prize where prizeid = '" + id + "' or prizename = '" + name + "'"));
        }

        [Fact]
        public void ModiPrizeRecnoChangesAPrizeUnlessItsNameIsTaken()
        {
            string login = fx.Login();
            string id = ServiceFixture.Key("Z"), other = ServiceFixture.Key("奖");
            fx.Exec("insert into prize(prizeid, prizename, needwinning, allowtimesdraw) values ('" + id + "', '" + ServiceFixture.Key("奖") + "', 1, 1)");
            fx.Exec("insert into prize(prizeid, prizename, needwinning, allowtimesdraw) values ('" + ServiceFixture.Key("Z") + "', '" + other + "', 1, 1)");

            string renamed = ServiceFixture.Key("奖");
            // The prize is matched by prizeid; needwinning, allowtimesdraw and enddate take the
            // sent values.
            fx.Call(Service, "ModiPrizeRecno", "pUserLoginId", login, "tTableName", "FRMPRIZE", "pListPrzie", Prize(id, renamed, 70, false), "tZipByte", null);
            Assert.Equal(new[] { renamed, "70", "False", "2031-12-31" }, Values("select prizename, needwinning, allowtimesdraw, enddate from prize where prizeid = '" + id + "'"));

            Assert.Contains(other + "，已经存在", Assert.Throws<SoapFault>(() => fx.Call(Service, "ModiPrizeRecno", "pUserLoginId", login, "tTableName", "FRMPRIZE", "pListPrzie", Prize(id, other, 1, true), "tZipByte", null)).Message);
            Assert.Equal(renamed, One("select prizename from prize where prizeid = '" + id + "'"));
        }

        [Fact]
        public void AddCostOrderReachesItsStoredProcedure()
        {
            // AddCostOrder hands its values to the P_Wx_CostWinning stored procedure, with balance
            // sent empty and Inprice as a decimal. The SQL Server error under the database-error
            // prefix shows the request got that far.
            SoapFault fault = Assert.Throws<SoapFault>(() => fx.Call(Service, "AddCostOrder", "pUserLoginId", fx.Login(), "enterorderNo", ServiceFixture.Key("E"), "mailingnumber", "M1", "mobile", "13900000000",
                "balance", "", "thisWinning", "10", "tSuserId", "U1", "status", "未领取", "remark", "r", "Inprice", 9.8m));
            Assert.Contains("数据库发生错误！", fault.Message);
            Assert.Contains("Could not find stored procedure 'P_Wx_CostWinning'", fault.Message);
        }

        [Fact]
        public void UpPayStatusCancelsTopUpsAndGivesThePointsBack()
        {
            string login = fx.Login();
            string mobile = ServiceFixture.Key("M");
            // The clerk starts at 100; after orders worth 10 and 15 are cancelled it must read 100
            // - 10 - 15 = 75.
            fx.Exec("insert into clerk(mobile, clerk_name, convertwinning) values ('" + mobile + "', '导购', 100)");
            string a = ServiceFixture.Key("O"), b = ServiceFixture.Key("O");
            CostOrder(a, ServiceFixture.Key("P"), mobile, "手机话费", "充值中", "未领取", 10, "2031-03-01", "2031-03-01");
            CostOrder(b, ServiceFixture.Key("P"), mobile, "客服话费", "充值中", "未领取", 15, "2031-03-01", "2031-03-01");

            // The item name chooses the new status: 手机话费 becomes 取消 and 客服话费 becomes 客服取消. Both
            // get pay status 充值失败 and lastuser set to tSuserId.
            fx.Call(Service, "UpPayStatus", "pUserLoginId", login, "orderNo", a, "integration", "10", "items", "手机话费", "tSuserId", "U7", "mobile", mobile);
            fx.Call(Service, "UpPayStatus", "pUserLoginId", login, "orderNo", b, "integration", "15", "items", "客服话费", "tSuserId", "U7", "mobile", mobile);

            Assert.Equal(new[] { "取消", "充值失败", "U7" }, Values("select status, payStatus, lastuser from convertOrder where orderNo = '" + a + "'"));
            Assert.Equal(new[] { "客服取消", "充值失败", "U7" }, Values("select status, payStatus, lastuser from convertOrder where orderNo = '" + b + "'"));
            Assert.Equal("75", One("select convertwinning from clerk where mobile = '" + mobile + "'"));
            Assert.Equal("0", One("select count(*) from convertpoint where orderNo in ('" + a + "', '" + b + "')"));
        }

        [Fact]
        public void UpCashBonusStatusCompletesTheOrder()
        {
            string order = ServiceFixture.Key("O"), other = ServiceFixture.Key("O");
            // A second order with identical data must stay 未领取, so the update touches only the
            // given OrderNo.
            CostOrder(order, ServiceFixture.Key("P"), ServiceFixture.Key("M"), "红包", "已付款", "未领取", 5, "2031-03-01", "2031-03-01");
            CostOrder(other, ServiceFixture.Key("P"), ServiceFixture.Key("M"), "红包", "已付款", "未领取", 5, "2031-03-01", "2031-03-01");
            fx.Call(Service, "UpCashBonusStatus", "pUserLoginId", fx.Login(), "OrderNo", order, "tSuserId", "U8");
            string[] row = Values("select status, lastuser, mailingdate from convertOrder where orderNo = '" + order + "'");
            Assert.Equal(new[] { "完成", "U8" }, row.Take(2));
            // mailingdate is set to the current day; only the date prefix is compared, so the time
            // of day does not matter.
            Assert.StartsWith(DateTime.Now.ToString("yyyy-MM-dd"), row[2]);
            Assert.Equal("未领取", One("select status from convertOrder where orderNo = '" + other + "'"));
        }

        [Fact]
        public void DelRecnoDeletesTheRecordOfEachForm()
        {
            string login = fx.Login();
            string tag = ServiceFixture.Key("D");
            // Each form maps to an insert statement and a recid query joined by '|', which are
            // split apart below.
            Dictionary<string, string> tables = new Dictionary<string, string>
            {
                { "FRMCONVERTITEMSINFO", "insert into ConvertItemsInfo(itemscode, items) values ('" + tag + "', '" + tag + "')|select recid from ConvertItemsInfo where itemscode = '" + tag + "'" },
                { "FRMPRIZE", "insert into prize(prizeid, prizename) values ('" + tag + "', '" + tag + "')|select recid from prize where prizeid = '" + tag + "'" },
                { "frmProdSaleSet", "insert into sparadictionary(paraId, parament, paratype) values ('" + tag + "', 'x', '中奖产品')|select recid from sparadictionary where paraId = '" + tag + "'" },
                { "FRMTIMEPOINTSET", "insert into timePointSet(startTime, endTime, priority) values ('" + tag + "', '10:00', '1')|select recid from timePointSet where startTime = '" + tag + "'" },
                { "FRMACTIVITYGIFTSET", "insert into activityGift(startTime, endTime, multiple) values ('" + tag + "', '10:00', '2')|select recid from activityGift where startTime = '" + tag + "'" },
            };
            foreach (KeyValuePair<string, string> t in tables)
            {
                string[] sql = t.Value.Split('|');
                // The same row is inserted twice, so the two records share every value except
                // recid. Deleting ids[0] must leave exactly ids[1], which shows DelRecno removes
                // by recid alone.
                fx.Exec(sql[0]);
                fx.Exec(sql[0]);
                long[] ids = fx.Query(sql[1]).Rows.Cast<DataRow>().Select(r => Convert.ToInt64(r[0])).ToArray();
                fx.Call(Service, "DelRecno", "pUserLoginId", login, "tTableName", t.Key, "tRecId", ids[0]);
                Assert.Equal(new[] { ids[1] }, fx.Query(sql[1]).Rows.Cast<DataRow>().Select(r => Convert.ToInt64(r[0])));
            }
        }

        [Fact]
        public void EditRecnoWritesWebAddressesConvertOrdersAndPrizeProducts()
        {
            string login = fx.Login();
            string p1 = ServiceFixture.Key("PR"), p2 = ServiceFixture.Key("PR");
            fx.Exec("insert into product(product_id, webaddr) values ('" + p1 + "', ''), ('" + p2 + "', 'old')");
            // FRMPRODUCTWEBADDRSET writes webaddr for each product_id row, whether the address was
            // empty or already set.
            fx.Call(Service, "EditRecno", "pUserLoginId", login, "tTableName", "FRMPRODUCTWEBADDRSET", "tZipByte", ServiceFixture.Rows(new[] { "product_id", "webaddr" }, new object[] { p1, "http://a/1" }, new object[] { p2, "http://a/2" }));
            Assert.Equal("http://a/1", One("select webaddr from product where product_id = '" + p1 + "'"));
            Assert.Equal("http://a/2", One("select webaddr from product where product_id = '" + p2 + "'"));

            string mobile = ServiceFixture.Key("M"), cancel = ServiceFixture.Key("O"), send = ServiceFixture.Key("O");
            fx.Exec("insert into clerk(mobile, clerk_name, convertwinning) values ('" + mobile + "', '导购', 50)");
            // Two open orders for the same clerk, worth 20 and 30, with no pay order number or
            // mailing date.
            CostOrder(cancel, "", mobile, "杯子", "", "未发货", 20, "2031-03-01", "");
            CostOrder(send, "", mobile, "杯子", "", "未发货", 30, "2031-03-01", "");
            // The 客服取消 row must take its 20 points from the clerk (50 - 20 = 30) and lose its
            // convertpoint row. The 已发货 row keeps its convertpoint row and gains the mailing
            // number and carrier.
            fx.Call(Service, "EditRecno", "pUserLoginId", login, "tTableName", "FRMCONVERTORDER", "tZipByte", ServiceFixture.Rows(
                new[] { "orderNo", "status", "lastuser", "integration", "dgymobile", "mailingdate", "mailingnumber", "mailingname" },
                new object[] { cancel, "客服取消", "U9", 20, mobile, "", "", "" },
                new object[] { send, "已发货", "U9", 30, mobile, "2031-03-05", "SF1", "顺丰" }));
            Assert.Equal(new[] { "客服取消", "U9" }, Values("select status, lastuser from convertOrder where orderNo = '" + cancel + "'"));
            Assert.Equal(new[] { "已发货", "SF1", "顺丰" }, Values("select status, mailingnumber, mailingname from convertOrder where orderNo = '" + send + "'"));
            Assert.Equal("30", One("select convertwinning from clerk where mobile = '" + mobile + "'"));
            Assert.Equal(new[] { send }, fx.Query("select orderNo from convertpoint where orderNo in ('" + cancel + "', '" + send + "')").Rows.Cast<DataRow>().Select(r => r[0]));

            string known = ServiceFixture.Key("S"), fresh = ServiceFixture.Key("S");
            fx.Exec("insert into sparadictionary(paraId, parament, paratype) values ('" + known + "', 'old', '中奖产品')");
            // FRMPRODSALESET inserts only ids not yet present: the known id keeps 'old' as its
            // single row, and the new one is stored with paratype 中奖产品.
            fx.Call(Service, "EditRecno", "pUserLoginId", login, "tTableName", "FRMPRODSALESET", "tZipByte", ServiceFixture.Rows(new[] { "paraId", "parament" }, new object[] { known, "new" }, new object[] { fresh, "new" }));
            Assert.Equal(new object[] { "old" }, fx.Query("select parament from sparadictionary where paraId = '" + known + "'").Rows.Cast<DataRow>().Select(r => r[0]));
            Assert.Equal("中奖产品", One("select paratype from sparadictionary where paraId = '" + fresh + "'"));
        }

        [Fact]
        public void DownLoadFilterListsItemsPrizesAndTopUps()
        {
            string login = fx.Login();
            string code = ServiceFixture.Key("G"), prize = ServiceFixture.Key("Z");
            fx.Exec("insert into ConvertItemsInfo(itemscode, items, itemsGroup, status, balance, convertValue) values ('" + code + "', '用户物品', '用户', 1, 3, 40)");
            fx.Exec("insert into ConvertItemsInfo(itemscode, items, itemsGroup, status, balance, convertValue) values ('" + ServiceFixture.Key("G") + "', '其他物品', '代理', 0, 3, 40)");
            fx.Exec("insert into prize(prizeid, prizename, needwinning, allowtimesdraw) values ('" + prize + "', '一等奖', 9, 1)");

            // The list shows status 1 as the text 下架 and leaves out the other item, which differs
            // in both group and status.
            DataRow item = List(login, "FRMCONVERTITEMSINFO").Rows.Cast<DataRow>().Single(r => (string)r["itemscode"] == code);
            Assert.Equal("下架", item["status"]);
            Assert.DoesNotContain(List(login, "FRMCONVERTITEMSINFO").Rows.Cast<DataRow>(), r => (string)r["items"] == "其他物品");
            DataRow p = List(login, "frmPrize").Rows.Cast<DataRow>().Single(r => (string)r["prizeid"] == prize);
            Assert.Equal("一等奖", p["prizename"]);

            string mobile = ServiceFixture.Key("M"), waiting = ServiceFixture.Key("O");
            fx.Exec("insert into clerk(mobile, clerk_name, shopname, convertwinning) values ('" + mobile + "', '导购甲', '一店', 0)");
            CostOrder(waiting, ServiceFixture.Key("P"), mobile, "手机话费", "未充值", "未领取", 10, "2031-04-02", "");
            CostOrder(ServiceFixture.Key("O"), ServiceFixture.Key("P"), mobile, "手机话费", "未充值", "取消", 10, "2031-04-02", "");
            CostOrder(ServiceFixture.Key("O"), ServiceFixture.Key("P"), mobile, "手机话费", "充值中", "未领取", 10, "2031-04-02", "2031-04-02");
            CostOrder(ServiceFixture.Key("O"), ServiceFixture.Key("P"), mobile, "手机话费", "未充值", "未领取", 10, "2031-05-02", "");
            // The first two filter values give the date range, and the seventh is the clerk mobile
            // matched against usercode; the rest stay 全部 or empty. Of the four orders only waiting
            // matches, because the others are cancelled, already 充值中, or dated outside the range.
            DataTable cost = List(login, "FRMCOSTORDER", "2031-04-01", "2031-04-30", "全部", "全部", "全部", "全部", mobile, "全部", "全部", "");
            Assert.Equal(new object[] { waiting }, cost.Rows.Cast<DataRow>().Select(r => r["orderNo"]));
            // dgyname comes from the clerk whose mobile equals the order's usercode, because the
            // order's own mobile column holds a fixed number.
            Assert.Equal("导购甲", cost.Rows[0]["dgyname"]);

            // FRMCOSTEXCHANGE sends its filter values to the P_Wx_CostExchangeFor stored
            // procedure.
            SoapFault proc = Assert.Throws<SoapFault>(() => List(login, "FRMCOSTEXCHANGE", "1", "a", "b", "2", "c", "d", "e", "3.5"));
            Assert.Contains("Could not find stored procedure 'P_Wx_CostExchangeFor'", proc.Message);
        }

        [Fact]
        public void SeeCostOrderSettlesTopUpsByThePaymentAnswer()
        {
            string login = fx.Login();
            // The payment answer the service sees is set through this file in the fixture's data
            // directory: first absent, then 1, then 9. The finally block deletes the file so later
            // tests start without it.
            string answer = Path.Combine(fx.DataDir, "costPayState.txt");
            string mobile = ServiceFixture.Key("M"), phone = ServiceFixture.Key("O"), service = ServiceFixture.Key("O"), failing = ServiceFixture.Key("O");
            string day = DateTime.Now.ToString("yyyy-MM-dd");
            // Twelve filter values: today to tomorrow, the clerk mobile in seventh place, and
            // MERCHANT last.
            string[] filter = { day, DateTime.Now.AddDays(1).ToString("yyyy-MM-dd"), "全部", "全部", "全部", "全部", mobile, "全部", "全部", "全部", "", "MERCHANT" };
            fx.Exec("insert into clerk(mobile, clerk_name, convertwinning) values ('" + mobile + "', '导购', 100)");
            CostOrder(phone, ServiceFixture.Key("P"), mobile, "手机话费", "充值中", "未领取", 10, day, day);
            CostOrder(service, ServiceFixture.Key("P"), mobile, "客服话费", "充值中", "未领取", 10, day, day);
            try
            {
                // With no answer file, both top-ups stay 充值中.
                DataTable unpaid = List(login, "FRMSEECOSTORDER", filter);
                Assert.Equal(new[] { "充值中", "充值中" }, unpaid.Rows.Cast<DataRow>().Select(r => (string)r["payStatus"]));

                // Answer 1 settles both top-ups as 充值成功; the phone one becomes 完成 and the service
                // one 客服完成.
                File.WriteAllText(answer, "1");
                DataTable paid = List(login, "FRMSEECOSTORDER", filter);
                Assert.Equal(new[] { "充值成功", "充值成功" }, paid.Rows.Cast<DataRow>().Select(r => (string)r["payStatus"]));
                Assert.Equal("完成", One("select status from convertOrder where orderNo = '" + phone + "'"));
                Assert.Equal("客服完成", One("select status from convertOrder where orderNo = '" + service + "'"));

                CostOrder(failing, ServiceFixture.Key("P"), mobile, "手机话费", "充值中", "未领取", 30, day, day);
                // Answer 9 fails the new order worth 30: it is cancelled with 充值失败, its
                // convertpoint row is deleted, and the list shrinks to the two settled orders. The
                // clerk falls from 100 to 70, so the two settled orders took no points.
                File.WriteAllText(answer, "9");
                Assert.Equal(2, List(login, "FRMSEECOSTORDER", filter).Rows.Count);
                Assert.Equal(new[] { "取消", "充值失败" }, Values("select status, payStatus from convertOrder where orderNo = '" + failing + "'"));
                Assert.Equal("70", One("select convertwinning from clerk where mobile = '" + mobile + "'"));
                Assert.Equal("0", One("select count(*) from convertpoint where orderNo = '" + failing + "'"));
            }
            finally
            {
                File.Delete(answer);
            }
        }

        /// <summary>
        /// Sends an empty tFilename and reads it back from the reply, where the service gives a
        /// file name when a report is saved for download instead of sent inline.
        /// </summary>
        private DataSet Report(string login, string form, byte[] condition, out string file)
        {
            XElement resp = fx.Call(Service, "DownLoadFilter20", "pUserLoginId", login, "tFrmName", form, "tFilter", condition, "tFilename", "");
            file = ServiceFixture.Text(resp, "tFilename");
            return ServiceFixture.DataSet(resp);
        }

        [Fact]
        public void DownLoadFilter20AnswersRegistrationWinningsDetailAndSum()
        {
            string login = fx.Login();
            string referrer = ServiceFixture.Key("R"), a = ServiceFixture.Key("N"), b = ServiceFixture.Key("N");
            fx.Exec("insert into clerk(mobile, clerk_name, wx_nickname) values ('" + referrer + "', '甲', '小甲'), ('" + a + "', '乙', '小乙')");
            // The referrer has 推荐 rows worth 5 and 7 plus a 注册 row of 100 for its own number. Only
            // a and the referrer have clerk rows, so b has no nickname.
            fx.Exec("insert into Wx_regwinning(refMobile, regMobile, winning, regDate, regtype) values ('" + referrer + "', '" + a + "', 5, '2031-01-01', '推荐'), ('" + referrer + "', '" + b + "', 7, '2031-01-02', '推荐'), ('" + referrer + "', '" + referrer + "', 100, '2031-01-03', '注册')");

            string file;
            // The detail comes back in table temp with all three rows and no file name.
            // RecNickname is taken from the referrer's clerk row and RegNickname from the
            // registered number's.
            DataTable detail = Report(login, "frmRegWinningDetail", ServiceFixture.Seek("refMobile", "=", referrer), out file).Tables["temp"];
            Assert.Equal("", file);
            Assert.Equal(3, detail.Rows.Count);
            DataRow first = detail.Rows.Cast<DataRow>().Single(r => (string)r["regMobile"] == a);
            Assert.Equal("小甲", first["RecNickname"]);
            Assert.Equal("小乙", first["RegNickname"]);

            // The sum gives one row for the referrer worth 5 + 7 = 12, so the 注册 row of 100 is not
            // counted.
            DataTable sum = Report(login, "FRMREGWINNINGSUM", ServiceFixture.Seek("refMobile", "=", referrer), out file).Tables["temp"];
            Assert.Equal(1, sum.Rows.Count);
            Assert.Equal(12, Convert.ToInt32(sum.Rows[0]["winning"]));
            Assert.Equal("小甲", sum.Rows[0]["RecNickname"]);
        }

        [Fact]
        public void LargeReportIsSavedForDownload()
        {
            string referrer = ServiceFixture.Key("R");
            // 400 rows for one referrer, each with a fresh GUID as regMobile, make the detail
            // large enough to be saved.
            string values = string.Join(", ", Enumerable.Range(0, 400).Select(i => "('" + referrer + "', '" + Guid.NewGuid().ToString("N") + "', " + i + ", '2031-01-01', '推荐')"));
            fx.Exec("insert into Wx_regwinning(refMobile, regMobile, winning, regDate, regtype) values " + values);
            string login = fx.Login();
            string file;
            DataSet ds = Report(login, "FRMREGWINNINGDETAIL", ServiceFixture.Seek("refMobile", "=", referrer), out file);
            // A saved report answers an empty data set and a file name that starts with the login
            // id, with dots turned into underscores. The file lies under src/FpDownload of the
            // fixture's top directory and decompresses with ZipSerial.Zip into a DataSet whose
            // temp table holds all 400 rows.
            Assert.Equal(0, ds.Tables.Count);
            Assert.StartsWith(login.Replace('.', '_'), file);
            string saved = Path.Combine(fx.Top, "src", "FpDownload", file);
            DataSet back = (DataSet)new ZipSerial.Zip().DeCompress(File.ReadAllBytes(saved));
            File.Delete(saved);
            Assert.Equal(400, back.Tables["temp"].Rows.Count);
        }

        [Fact]
        public void UnknownFormsAnswerTheFault()
        {
            string login = fx.Login();
            // The write calls word the unknown-form fault as the name plus 不存在. while the
            // DownLoadFilter list uses a full-width comma and no period.
            Assert.Contains("FRMNONE不存在.", Assert.Throws<SoapFault>(() => fx.Call(Service, "AddRecno", "pUserLoginId", login, "tTableName", "FRMNONE", "pListGoldItems", Gold("x", "y", 1), "tZipByte", null)).Message);
            Assert.Contains("FRMNONE不存在.", Assert.Throws<SoapFault>(() => fx.Call(Service, "ModiPrizeRecno", "pUserLoginId", login, "tTableName", "FRMNONE", "pListPrzie", Prize("x", "y", 1, true), "tZipByte", null)).Message);
            Assert.Contains("FRMNONE不存在.", Assert.Throws<SoapFault>(() => fx.Call(Service, "DelRecno", "pUserLoginId", login, "tTableName", "FRMNONE", "tRecId", 1)).Message);
            Assert.Contains("FRMNONE不存在.", Assert.Throws<SoapFault>(() => fx.Call(Service, "EditRecno", "pUserLoginId", login, "tTableName", "FRMNONE", "tZipByte", ServiceFixture.Rows(new[] { "a" }, new object[] { "b" }))).Message);
            Assert.Contains("FRMNONE，不存在", Assert.Throws<SoapFault>(() => List(login, "FRMNONE")).Message);
        }

        [Fact]
        public void UnknownOrStaleLoginAnswersTheLoginFault()
        {
            // The item code and the paid order are set up so the checks at the end can show that
            // the refused calls changed nothing.
            string code = ServiceFixture.Key("G"), order = ServiceFixture.Key("O");
            CostOrder(order, ServiceFixture.Key("P"), ServiceFixture.Key("M"), "红包", "已付款", "未领取", 5, "2031-03-01", "2031-03-01");
            // Both an id with no login row and a login from Login(60) are refused by each entry
            // point, including DownLoadFilter20.
            foreach (string login in new[] { "no-such-login", fx.Login(60) })
            {
                Assert.Contains("用户登录已过期，请重新登录", Assert.Throws<SoapFault>(() => fx.Call(Service, "AddRecno", "pUserLoginId", login, "tTableName", "FRMCONVERTITEMSINFO", "pListGoldItems", Gold(code, ServiceFixture.Key("金"), 1), "tZipByte", null)).Message);
                Assert.Contains("用户登录已过期，请重新登录", Assert.Throws<SoapFault>(() => fx.Call(Service, "UpCashBonusStatus", "pUserLoginId", login, "OrderNo", order, "tSuserId", "U1")).Message);
                Assert.Contains("用户登录已过期，请重新登录", Assert.Throws<SoapFault>(() => List(login, "FRMPRIZE")).Message);
                string file;
                Assert.Contains("用户登录已过期，请重新登录", Assert.Throws<SoapFault>(() => Report(login, "FRMREGWINNINGSUM", ServiceFixture.Seek("refMobile", "=", "x"), out file)).Message);
            }
            Assert.Equal("0", One("select count(*) from ConvertItemsInfo where itemscode = '" + code + "'"));
            Assert.Equal("未领取", One("select status from convertOrder where orderNo = '" + order + "'"));
        }
    }
}
