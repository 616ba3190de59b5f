/*
 * Drives the ccsOrderService web service end to end through the shared ServiceFixture. Orders,
 * posters and picks are saved through AddRecno as a BZip-compressed header plus a detail table
 * built by ServiceFixture.Rows. They are then checked with fx.Query or read back through
 * DownLoadFilter20 and LnoDownLoadFilter, while DeleteRecno and EditBill are exercised on the same
 * data. The helpers blank every string field of a header before setting the few a test needs, and
 * the short AddPick overload funnels into the full one through PickLine. Several tests save in one
 * call and read in a later one, so orders, picks and returns must be written before the list and
 * report forms are queried.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using ConvertDataTableAndList;
using ConvertDataTableAndList.CommonSH;
using ConvertDataTableAndList.OrderManager;
using Xunit;

namespace Tests
{
    /// <summary>
    /// xUnit hands this class the Services collection's ServiceFixture through the constructor and
    /// does not run it in parallel with the collection's other classes.
    /// </summary>
    [Collection("Services")]
    public class ccsOrderServiceTests
    {
        /// <summary>
        /// Service name passed as the first argument of every fx.Call in this class.
        /// </summary>
        private const string Svc = "ccsOrderService";
        private readonly ServiceFixture fx;

        public ccsOrderServiceTests(ServiceFixture fx)
        {
            this.fx = fx;
        }

        /// <summary>A header model as a client fills it: every text field set (the service trims them all).</summary>
        private static T Header<T>() where T : new()
        {
            T h = new T();
            // Reflection over the type's public properties: only string ones with a setter become
            // the empty string, so numbers, booleans and other types keep their defaults.
            foreach (var p in typeof(T).GetProperties())
                if (p.PropertyType == typeof(string) && p.CanWrite)
                    p.SetValue(h, "", null);
            return h;
        }

        /// <summary>
        /// Saves an order under the form with two detail lines for product plus 1 and product plus
        /// 2, ordered 2 and 3 and affirmed 2 and 1, so the header totals read back as 5 and 3. memo
        /// fills BuyerMessage, BuyerNickname and deliaddr, and the return value is the recid parsed
        /// from the text reply.
        /// </summary>
        private int AddOrder(string login, string form, string lno, string company, string product = "P", string memo = "")
        {
            Orders o = Header<Orders>();
            o.BuyerMessage = memo; o.BuyerNickname = memo; o.deliaddr = memo;
            o.orderslno = lno; o.company_id = company; o.cumkind = "代理商"; o.brand_name = "BR"; o.disckind = "正常";
            o.accountkind = "购销"; o.delivdate = "2026-01-01"; o.fauditstatus = "已提交"; o.lnodisc = 1; o.tordermoney = 300;
            byte[] detail = ServiceFixture.Rows(new[] { "itemno", "product_id", "orderqty", "affirmqty", "price", "disc", "actdisc", "discprice", "ordermoney", "usestockqty", "passageqty", "memo1", "salesItemNo" },
                new object[] { "1", product + "1", 2, 2, 100, 90, 80, 80, 160, 0, 0, "m1", "1" },
                new object[] { "2", product + "2", 3, 1, 50, 100, 100, 50, 50, 0, 0, "m2", "2" });
            return int.Parse(ServiceFixture.Text(fx.Call(Svc, "AddRecno", "pUserLoginId", login, "tFrmName", form, "tZipByte1", ZipClass.BZipCompress(o), "tZipByte2", detail)));
        }

        /// <summary>
        /// Saves a poster through frmPoster with a first line PS1 ordered 4, affirmed 3 and worth
        /// 40, followed by any rows in more. memo fills ordersmemo and deliaddr, and rows in more
        /// use the same seven columns, so an empty value there can make a later row fail.
        /// </summary>
        private int AddPoster(string login, string lno, string company, string memo = "", params object[][] more)
        {
            Poster p = Header<Poster>();
            p.ordersmemo = memo; p.deliaddr = memo;
            p.orderslno = lno; p.company_id = company; p.cumkind = "代理商"; p.brand_name = "BR"; p.opstatus = "未进行"; p.tordermoney = 40;
            byte[] detail = ServiceFixture.Rows(new[] { "itemno", "product_id", "orderqty", "affirmqty", "price", "ordermoney", "memo1" },
                new[] { new object[] { "1", "PS1", 4, 3, 10, 40, "x" } }.Concat(more).ToArray());
            return int.Parse(ServiceFixture.Text(fx.Call(Svc, "AddRecno", "pUserLoginId", login, "tFrmName", "frmPoster", "tZipByte1", ZipClass.BZipCompress(p), "tZipByte2", detail)));
        }

        /// <summary>A pick (or return) of an order: the header AddRecno's pick forms read, one line a product (1 each, at 80).</summary>
        private void AddPick(string login, string form, string lno, string order, string company, string disckind, string lnokind, params string[] products)
        {
            AddPick(login, form, lno, order, company, disckind, lnokind, "", products.Select(x => PickLine(x, 100)).ToArray());
        }

        /// <summary>The same with a memo and address and the lines as given.</summary>
        private void AddPick(string login, string form, string lno, string order, string company, string disckind, string lnokind, string memo, object[][] lines)
        {
            PeiGood p = Header<PeiGood>();
            p.memo1 = memo; p.deliaddr = memo;
            // stock_id 6003 is the stock of the corpstorage rows in the first test, and the sums
            // equal the line count because each line is one piece.
            p.peigoodlno = lno; p.solno = order; p.company_id = company; p.stock_id = "6003"; p.cumkind = "代理商"; p.disckind = disckind;
            p.accountkind = "购销"; p.lnokind = lnokind; p.sumpeigoodqty = lines.Length; p.sumoksendqty = lines.Length; p.mailingqty = "1";
            byte[] packed = ServiceFixture.Rows(new[] { "itemno", "product_id", "peigdqty", "peigoodqty", "labelqty", "unlabelqty", "price", "oridisc", "disc", "discprice", "oksendqty", "ifspecprice", "usestockqty", "memo1", "skuplace" }, lines);
            // The reply is not read; a failed save still throws SoapFault from here.
            fx.Call(Svc, "AddRecno", "pUserLoginId", login, "tFrmName", form, "tZipByte1", ZipClass.BZipCompress(p), "tZipByte2", packed);
        }

        /// <summary>
        /// Every line is item 1 with one piece picked and sent, at oridisc 90, disc 80 and
        /// discprice 80. price is an object so a test can pass an empty string to make that line
        /// fail.
        /// </summary>
        private static object[] PickLine(string product, object price)
        {
            return new object[] { "1", product, 1, 1, 0, 0, price, 90, 80, 80, 1, "false", 0, "", "" };
        }

        /// <summary>
        /// Joins a column's values as text in sorted order, so checks don't depend on row order; a
        /// DBNull cell converts to an empty string.
        /// </summary>
        private static string Column(DataTable t, string name)
        {
            return string.Join(",", t.Rows.Cast<DataRow>().Select(r => Convert.ToString(r[name])).OrderBy(v => v));
        }

        [Fact]
        public void AddRecnoPickFormsRaiseTheOrderLinesStockAndAReturnWritesItsTradeBill()
        {
            string login = fx.Login();
            string p = ServiceFixture.Key("P"), order = ServiceFixture.Key("ORD"), back = ServiceFixture.Key("BK");
            AddOrder(login, "FRMORDERS", order, "C1", p);
            // Two storage rows in stock 6003, one whose product id holds an apostrophe, doubled
            // here to quote it in SQL.
            fx.Exec("insert into corpstorage(stock_id, product_id) values ('6003', '" + p + "1'), ('6003', '" + p + "O''NEILL')");
            // The storage form's zrqty reads back as each line's peigdqty, and the second
            // quantity, sent as the text 2, still stores as 2.
            fx.Call(Svc, "AddRecno", "pUserLoginId", login, "tFrmName", "FRMCORPSTORAGE1", "tZipByte1", ZipClass.BZipCompress(Header<PeiGood>()),
                "tZipByte2", ServiceFixture.Rows(new[] { "product_id", "peigdqty" }, new object[] { p + "1", 4 }, new object[] { p + "O'NEILL", "2" }));
            Assert.Equal("4", Column(fx.Query("select zrqty from corpstorage where product_id='" + p + "1'"), "zrqty"));
            Assert.Equal("2", Column(fx.Query("select zrqty from corpstorage where product_id='" + p + "O''NEILL'"), "zrqty"));

            // a line that fails after the first was written (its price left empty) leaves no pick and raises no order line
            string pick = ServiceFixture.Key("PG");
            // The second line's price is an empty string, so the save faults.
            Assert.Throws<SoapFault>(() => AddPick(login, "FRMCVTOPDETAIL", pick, order, "C1", "正常", "", "", new[] { PickLine(p + "1", 100), PickLine(p + "2", "") }));
            // Both order lines still show 0 picked, so neither the pick nor its first line
            // remained.
            Assert.Equal("0,0", Column(fx.Query("select peigdqty from orderdetail where orderslno='" + order + "'"), "peigdqty"));
            // the number then saves, and an apostrophe in its memo or address is saved as it is
            AddPick(login, "FRMCVTOPDETAIL", pick, order, "C1", "正常", "", "O'Neil, St. Mary's Rd", new[] { PickLine(p + "1", 100), PickLine(p + "2", 100) });
            Assert.Equal("O'Neil, St. Mary's Rd", fx.Query("select deliaddr from peigdno where peigoodlno='" + pick + "'").Rows[0][0]);
            // A saved pick of one piece per line raises each order line's peigdqty by 1.
            Assert.Equal("1,1", Column(fx.Query("select peigdqty from orderdetail where orderslno='" + order + "'"), "peigdqty"));
            AddPick(login, "FRMCVTGLASSBOX", ServiceFixture.Key("GB"), order, "C1", "镜盒", "", p + "1");
            // The glass-box pick of product 1 raises its line to 2, so the sorted text reads 1,2.
            Assert.Equal("1,2", Column(fx.Query("select peigdqty from orderdetail where orderslno='" + order + "'"), "peigdqty"));

            AddPick(login, "FRMBACKGOOD", back, "", "C1", "正常", "退货验收", p + "1", p + "2");
            // The return of two lines at discprice 80 writes a trade bill of 2 × 80 = 160, found
            // by solno, empty branch_id and ifzf 0.
            Assert.Equal("160", Column(fx.Query("select tranamt from corptrade where solno='" + back + "' and branch_id='' and ifzf=0"), "tranamt"));
        }

        [Fact]
        public void AddRecnoSavesOrdersAndPostersWithTheirDetailsAndTotals()
        {
            string login = fx.Login();
            string order = ServiceFixture.Key("ORD"), poster = ServiceFixture.Key("PST");
            int orderId = AddOrder(login, "FRMORDERS", order, "C1");
            DataTable head = fx.Query("select recid, torderqty, taffirmqty, opstatus, company_id from orders where orderslno='" + order + "'");
            Assert.Equal(orderId, Convert.ToInt32(head.Rows[0]["recid"]));
            // 5 = 2 + 3 ordered, and 3 = 2 + 1 affirmed.
            Assert.Equal(5, Convert.ToInt32(head.Rows[0]["torderqty"]));
            Assert.Equal(3, Convert.ToInt32(head.Rows[0]["taffirmqty"]));
            Assert.Equal("未配货", head.Rows[0]["opstatus"]);
            DataTable lines = fx.Query("select product_id, disc, actdisc from orderdetail where orderslno='" + order + "' order by product_id");
            Assert.Equal(2, lines.Rows.Count);
            // Product 1's discounts, sent as 90 and 80, are stored divided by 100.
            Assert.Equal(0.9m, Convert.ToDecimal(lines.Rows[0]["disc"]));
            Assert.Equal(0.8m, Convert.ToDecimal(lines.Rows[0]["actdisc"]));

            int posterId = AddPoster(login, poster, "C1");
            DataTable ph = fx.Query("select recid, torderqty, taffirmqty from poster where orderslno='" + poster + "'");
            Assert.Equal(posterId, Convert.ToInt32(ph.Rows[0]["recid"]));
            Assert.Equal(4, Convert.ToInt32(ph.Rows[0]["torderqty"]));
            Assert.Equal(3, Convert.ToInt32(ph.Rows[0]["taffirmqty"]));
            // Only the default line is stored.
            Assert.Equal(1, fx.Query("select * from posterdetail where orderslno='" + poster + "'").Rows.Count);

            // an apostrophe in the number, a buyer's message or an address is saved as it is
            AddPoster(login, poster + "O'N", "C1", "O'Neil, St. Mary's Rd");
            Assert.Equal("O'Neil, St. Mary's Rd", fx.Query("select deliaddr from poster where orderslno='" + poster + "O''N'").Rows[0][0]);
            Assert.Equal(4, Convert.ToInt32(fx.Query("select torderqty from poster where orderslno='" + poster + "O''N'").Rows[0][0]));
            AddOrder(login, "FRMORDERS", order + "O'N", "C1", "P", "O'Neil, St. Mary's Rd");
            Assert.Equal("O'Neil, St. Mary's Rd", fx.Query("select BuyerMessage from orders where orderslno='" + order + "O''N'").Rows[0][0]);
            Assert.Equal(2, fx.Query("select * from orderdetail where orderslno='" + order + "O''N'").Rows.Count);
            string user = ServiceFixture.Key("O'Neil");
            // The mail-recipient form takes a CommonData with the user name in Field1 and the
            // address in Field2 and no detail table, and it answers the new recid.
            int mail = int.Parse(ServiceFixture.Text(fx.Call(Svc, "AddRecno", "pUserLoginId", login, "tFrmName", "FRMBACKGOODMAILRECIPIENT",
                "tZipByte1", ZipClass.BZipCompress(new CommonData { Field1 = user, Field2 = "o'neil@example.com" }), "tZipByte2", null)));
            Assert.Equal(user, fx.Query("select userName from BackGoodMailRecipient where recid=" + mail).Rows[0][0]);

            // a detail row that fails after the header and the first row were written (its quantity left empty) leaves no poster, and the number then saves
            string broken = ServiceFixture.Key("PST");
            // The extra row's orderqty is empty, so the save faults after the header and first
            // line.
            Assert.Throws<SoapFault>(() => AddPoster(login, broken, "C1", "", new object[] { "2", "PS2", "", 1, 10, 10, "y" }));
            Assert.Equal(0, fx.Query("select * from posterdetail where orderslno='" + broken + "'").Rows.Count);
            // A repeated poster number is refused, so this save succeeding shows the failed header
            // was not kept either.
            AddPoster(login, broken, "C1");
            Assert.Equal(1, fx.Query("select * from posterdetail where orderslno='" + broken + "'").Rows.Count);
        }

        [Fact]
        public void AddRecnoRefusesATakenNumberAStoredProcedureFormAndAnUnknownForm()
        {
            string login = fx.Login();
            string order = ServiceFixture.Key("ORD"), poster = ServiceFixture.Key("PST");
            AddOrder(login, "FRMORDERS", order, "C1");
            // FRMAGEORDERS refuses a number already saved through FRMORDERS with the taken-number
            // fault.
            Assert.Contains("该订单号已被其他用占用", Assert.Throws<SoapFault>(() => AddOrder(login, "FRMAGEORDERS", order, "C1")).Message);
            AddPoster(login, poster, "C1");
            Assert.Contains("该宣传品单号已被其他用占用", Assert.Throws<SoapFault>(() => AddPoster(login, poster, "C1")).Message);
            // The refused save leaves the first order the only one with this number.
            Assert.Equal(1, fx.Query("select * from orders where orderslno='" + order + "'").Rows.Count);

            byte[] detail = ServiceFixture.Rows(new[] { "peigoodlno" }, new object[] { "X" });
            // frmPeigdPrint reaches a stored procedure the test database does not hold, so the
            // fault shows the call was made.
            SoapFault proc = Assert.Throws<SoapFault>(() => fx.Call(Svc, "AddRecno", "pUserLoginId", login, "tFrmName", "frmPeigdPrint", "tZipByte1", null, "tZipByte2", detail));
            Assert.Contains("Could not find stored procedure", proc.Message);
            // An unknown form faults with the does-not-exist message.
            Assert.Contains("不存在", Assert.Throws<SoapFault>(() => fx.Call(Svc, "AddRecno", "pUserLoginId", login, "tFrmName", "frmNoSuch", "tZipByte1", null, "tZipByte2", null)).Message);
        }

        [Fact]
        public void DeleteRecnoDeletesAnOpenPosterAndAnUnauditedOrder()
        {
            string login = fx.Login();
            string order = ServiceFixture.Key("ORD"), poster = ServiceFixture.Key("PST");
            AddOrder(login, "FRMORDERS", order, "C1");
            AddPoster(login, poster, "C1");
            // Form names match regardless of case: frmOrders acts on an order saved under
            // FRMORDERS.
            fx.Call(Svc, "DeleteRecno", "pUserLoginId", login, "tFrmName", "frmOrders", "tFilterArray", new[] { order });
            fx.Call(Svc, "DeleteRecno", "pUserLoginId", login, "tFrmName", "frmPoster", "tFilterArray", new[] { poster });
            // Headers and details are both removed.
            Assert.Equal(0, fx.Query("select * from orders where orderslno='" + order + "'").Rows.Count);
            Assert.Equal(0, fx.Query("select * from orderdetail where orderslno='" + order + "'").Rows.Count);
            Assert.Equal(0, fx.Query("select * from poster where orderslno='" + poster + "'").Rows.Count);
            Assert.Equal(0, fx.Query("select * from posterdetail where orderslno='" + poster + "'").Rows.Count);
        }

        [Fact]
        public void DeleteRecnoKeepsAuditedOrdersAndStartedPostersAndRefusesAnUnknownForm()
        {
            string login = fx.Login();
            string order = ServiceFixture.Key("ORD"), poster = ServiceFixture.Key("PST");
            AddOrder(login, "FRMORDERS", order, "C1");
            AddPoster(login, poster, "C1");
            // An audited order and a poster that is no longer in its initial status may not be
            // deleted.
            fx.Exec("update orders set fauditstatus='审核通过' where orderslno='" + order + "'");
            fx.Exec("update poster set opstatus='确认中' where orderslno='" + poster + "'");
            Assert.Contains("该单已审核通过", Assert.Throws<SoapFault>(() => fx.Call(Svc, "DeleteRecno", "pUserLoginId", login, "tFrmName", "FRMAGEORDERS", "tFilterArray", new[] { order })).Message);
            Assert.Contains("只有操作状态为未进行的订单", Assert.Throws<SoapFault>(() => fx.Call(Svc, "DeleteRecno", "pUserLoginId", login, "tFrmName", "FRMPOSTER", "tFilterArray", new[] { poster })).Message);
            // The refused deletes leave both order lines and the poster.
            Assert.Equal(2, fx.Query("select * from orderdetail where orderslno='" + order + "'").Rows.Count);
            Assert.Equal(1, fx.Query("select * from poster where orderslno='" + poster + "'").Rows.Count);
            Assert.Contains("不存在", Assert.Throws<SoapFault>(() => fx.Call(Svc, "DeleteRecno", "pUserLoginId", login, "tFrmName", "frmNoSuch", "tFilterArray", new[] { order })).Message);
        }

        [Fact]
        public void DownLoadFilter20ListsOrdersAndPostersByCondition()
        {
            string login = fx.Login();
            string company = ServiceFixture.Key("CO"), order = ServiceFixture.Key("ORD"), poster = ServiceFixture.Key("PST");
            fx.Exec("insert into company(company_id, company_na, compkind) values ('" + company + "', '门店A', '代理商')");
            // A user whose name the list shows as ordersuser_name once the first order points to
            // it.
            fx.Exec("insert into suser(suser_id, suser_name, showtree) values ('U" + company + "', '张三', '0')");
            AddOrder(login, "FRMORDERS", order, company);
            AddOrder(login, "FRMORDERS", ServiceFixture.Key("ORD"), company);
            fx.Exec("update orders set ordersuser_id='U" + company + "' where orderslno='" + order + "'");
            AddPoster(login, poster, company);

            // Seek builds the filter from field, operator and value triples; the company_na
            // condition of 全部 does not narrow the result.
            DataTable orders = ServiceFixture.DataSet(fx.Call(Svc, "DownLoadFilter20", "pUserLoginId", login, "tFrmName", "frmOrders",
                "tFilter", ServiceFixture.Seek("orderslno", "=", order, "company_na", "=", "全部"))).Tables[0];
            Assert.Equal(1, orders.Rows.Count);
            Assert.Equal("门店A", orders.Rows[0]["company_na"]);
            Assert.Equal("张三", orders.Rows[0]["ordersuser_name"]);
            // 3 not yet picked: the affirmed 2 + 1 with nothing picked.
            Assert.Equal(3, Convert.ToInt32(orders.Rows[0]["tnopeigdqty"]));

            DataTable all = ServiceFixture.DataSet(fx.Call(Svc, "DownLoadFilter20", "pUserLoginId", login, "tFrmName", "FRMORDERS",
                "tFilter", ServiceFixture.Seek("company_id", "=", company))).Tables[0];
            // Both orders of the company match.
            Assert.Equal(2, all.Rows.Count);

            DataTable posters = ServiceFixture.DataSet(fx.Call(Svc, "DownLoadFilter20", "pUserLoginId", login, "tFrmName", "frmPoster",
                "tFilter", ServiceFixture.Seek("company_id", "=", company))).Tables[0];
            Assert.Equal(poster, posters.Rows.Cast<DataRow>().Single()["orderslno"]);
            // The poster list answers gmethod 手工制单 for a poster saved through AddRecno.
            Assert.Equal("手工制单", posters.Rows[0]["gmethod"]);
        }

        [Fact]
        public void DeleteRecnoVoidsASavedPickAndRefusesAReturnWithLines()
        {
            string login = fx.Login();
            string pick = ServiceFixture.Key("PG"), back = ServiceFixture.Key("BK");
            AddPick(login, "FRMPAIGOOD", pick, "", "C1", "正常", "发货配货", "P1");
            // Deleting a saved pick keeps its row and marks lnostatus 作废.
            fx.Call(Svc, "DeleteRecno", "pUserLoginId", login, "tFrmName", "FRMPAIGOOD", "tFilterArray", new[] { pick });
            Assert.Equal("作废", Column(fx.Query("select lnostatus from peigdno where peigoodlno='" + pick + "'"), "lnostatus"));
            AddPick(login, "FRMBACKGOOD", back, "", "C1", "正常", "退货验收", "P1");
            // A return that already has its acceptance lines is refused.
            Assert.Contains("已有退货验收明细", Assert.Throws<SoapFault>(() => fx.Call(Svc, "DeleteRecno", "pUserLoginId", login, "tFrmName", "FRMBACKGOOD", "tFilterArray", new[] { back })).Message);
        }

        [Fact]
        public void DownLoadFilter20ListsPicksReturnsAndReportsWithTheirColumnsAndAmounts()
        {
            string login = fx.Login();
            string p = ServiceFixture.Key("P"), co = ServiceFixture.Key("CO"), order = ServiceFixture.Key("ORD");
            string pick = ServiceFixture.Key("PG"), box = ServiceFixture.Key("GB"), back = ServiceFixture.Key("BK");
            // Mailingname on the company and sizes 52 and 54 on the two products feed the list
            // columns checked below.
            fx.Exec("insert into company(company_id, company_na, compkind, Mailingname) values ('" + co + "', '门店', '代理商', '顺丰')");
            fx.Exec("insert into product(product_id, sizes) values ('" + p + "1', '52')");
            fx.Exec("insert into product(product_id, sizes) values ('" + p + "2', '54')");
            AddOrder(login, "FRMORDERS", order, co, p);
            // Audited, open and with a closeperson, the order shows up in the convert-to-pick and
            // open-close lists.
            fx.Exec("update orders set fauditstatus='审核通过', onoff='打开', closeperson='张三' where orderslno='" + order + "'");
            // list runs DownLoadFilter20 for a form with a single equality condition and returns
            // the first table.
            Func<string, string, string, DataTable> list = (form, field, value) => ServiceFixture.DataSet(fx.Call(Svc, "DownLoadFilter20", "pUserLoginId", login,
                "tFrmName", form, "tFilter", ServiceFixture.Seek(field, "=", value))).Tables[0];

            Assert.Equal("顺丰", Column(list("FRMCVTORTOPEI", "company_id", co), "Mailingname"));
            Assert.Equal("张三", Column(list("FRMORDERONOFF", "company_id", co), "closeperson"));
            AddPick(login, "FRMCVTOPDETAIL", pick, order, co, "正常", "", p + "1", p + "2");
            AddPick(login, "FRMCVTGLASSBOX", box, order, co, "镜盒", "", p + "1");
            AddPick(login, "FRMBACKGOOD", back, "", co, "正常", "退货验收", p + "2");
            // The order and pick detail reports carry both products' sizes, and the return report
            // only product 2's.
            Assert.Equal("52,54", Column(list("FRMORDERDETAILREPT", "orderslno", order), "sizes"));
            Assert.Equal("52,54", Column(list("FRMPEIGDDETAILREPT", "peigoodlno", pick), "sizes"));
            Assert.Equal("54", Column(list("FRMRETURNDETAILREPT", "company_id", co), "sizes"));
            // The return list is filtered from today's start to 23:59:59, and its BankDate reads
            // today.
            string today = DateTime.Now.ToString("yyyy-MM-dd");
            DataTable returns = ServiceFixture.DataSet(fx.Call(Svc, "DownLoadFilter20", "pUserLoginId", login, "tFrmName", "FRMBACKGOOD",
                "tFilter", ServiceFixture.Seek("peigooddate", ">=", today, "peigooddate", "<=", today + " 23:59:59", "company_id", "=", co))).Tables[0];
            Assert.Equal(back + " " + today, Column(returns, "peigoodlno") + " " + Convert.ToDateTime(returns.Rows[0]["BankDate"]).ToString("yyyy-MM-dd"));
            // sumPrice is 2 lines × 80.
            Assert.Equal("160", Column(list("FRMPAIGOOD", "peigoodlno", pick), "sumPrice"));
            // The finish list answers only the glass-box pick.
            Assert.Equal(box, Column(list("FRMPEIGDFINISH", "company_id", co), "peigoodlno"));
            // The pick group list answers both picks.
            Assert.Equal(string.Join(",", new[] { pick, box }.OrderBy(v => v)), Column(list("FRMPICKGROUP", "company_id", co), "peigoodlno"));
            // Completing the box pick puts it in the send-cancel list at one line × 80 and in the
            // express list.
            fx.Exec("update peigdno set opstatus='已完成' where peigoodlno='" + box + "'");
            Assert.Equal("80", Column(list("FRMPEIGDSENDCANCEL", "company_id", co), "sendPrice"));
            Assert.Equal(box, Column(list("FRMPEIGDCOMPLETEEXPRESS", "company_id", co), "peigoodlno"));
        }

        [Fact]
        public void DownLoadFilter20LimitsToTheUsersCompaniesAndRefusesAnUnknownForm()
        {
            string login = fx.Login();
            string mine = ServiceFixture.Key("CO"), other = ServiceFixture.Key("CO"), user = ServiceFixture.Key("U");
            fx.Exec("insert into company(company_id, company_na, compkind, company_h) values ('" + mine + "', '我的', '零售商', 'H" + mine + "')");
            fx.Exec("insert into company(company_id, company_na, compkind, company_h) values ('" + other + "', '别人', '零售商', 'H" + other + "')");
            // compright grants the user the company_h of mine only; the other company has no
            // right.
            fx.Exec("insert into compright(suser_id, company_no, ifshop) values ('" + user + "', 'H" + mine + "', 0)");
            string p1 = ServiceFixture.Key("PST"), p2 = ServiceFixture.Key("PST");
            AddPoster(login, p1, mine);
            AddPoster(login, p2, other);
            // The Seek overload taking a user array applies that user's rights: of the two posters
            // named by the in list, only mine's comes back.
            DataTable rows = ServiceFixture.DataSet(fx.Call(Svc, "DownLoadFilter20", "pUserLoginId", login, "tFrmName", "FRMPOSTER",
                "tFilter", ServiceFixture.Seek(new[] { user }, "", "company_id", "in", "'" + mine + "','" + other + "'"))).Tables[0];
            Assert.Equal(p1, rows.Rows.Cast<DataRow>().Single()["orderslno"]);

            // pick notes: the rights apply to the grouped list, beside the conditions
            string pk = ServiceFixture.Key("PK");
            fx.Exec("insert into picknote(picknub, pickdate) values ('" + pk + "1', '2031-04-10'), ('" + pk + "2', '2031-04-10')");
            fx.Exec("insert into peigdno(peigoodlno, picknub, company_id) values ('" + pk + "1', '" + pk + "1', '" + mine + "'), ('" + pk + "2', '" + pk + "2', '" + other + "')");
            fx.Exec("insert into peigddetail(peigoodlno, peigoodqty, oksendqty, discprice) values ('" + pk + "1', 1, 0, 1), ('" + pk + "2', 1, 0, 1)");
            DataTable picks = ServiceFixture.DataSet(fx.Call(Svc, "DownLoadFilter20", "pUserLoginId", login, "tFrmName", "FRMPICKNOTE", "tFilter", ServiceFixture.Seek(new[] { user }, "",
                "pickdate", ">=", "2031-04-01", "pickdate", "<=", "2031-04-30 23:59:59", "picknub", "in", "'" + pk + "1','" + pk + "2'"))).Tables[0];
            // Only the pick note whose peigdno belongs to mine comes back.
            Assert.Equal(pk + "1", picks.Rows.Cast<DataRow>().Single()["picknub"]);

            // The unknown form faults even with no conditions.
            Assert.Contains("不存在", Assert.Throws<SoapFault>(() => fx.Call(Svc, "DownLoadFilter20", "pUserLoginId", login, "tFrmName", "frmNoSuch", "tFilter", ServiceFixture.Seek())).Message);
        }

        [Fact]
        public void LnoDownLoadFilterListsPurchaseChecksTheirDetailsAndOrderDetails()
        {
            string login = fx.Login();
            string check = ServiceFixture.Key("PC"), supplier = ServiceFixture.Key("S"), product = ServiceFixture.Key("P");
            fx.Exec("insert into supplier(supplier_id, supplier_na) values ('" + supplier + "', '供应商甲')");
            fx.Exec("insert into product(product_id, product_name, prodkind_name, modelm, colors) values ('" + product + "', '镜架', '框', 'M1', '黑')");
            // The first check has 10 checked, 4 in stock and SYSTEM as auditor; the second is a
            // 退货单 of 5, and the list must not answer it.
            fx.Exec("insert into purcheck(purchecklno, supplier_id, stock_id, purcheckdate, tpurcheckqty, tokinstockqty, gmethod, purchecksuser_id, fauditstatus, opstatus, lnostatus, lnokind) "
                + "values ('" + check + "', '" + supplier + "', 'S1', '2026-03-05 10:00:00', 10, 4, 1, 'SYSTEM', '已审核', '入库中', '交易', '验收单')");
            fx.Exec("insert into purcheck(purchecklno, supplier_id, stock_id, purcheckdate, tpurcheckqty, tokinstockqty, gmethod, lnokind) "
                + "values ('" + ServiceFixture.Key("PC") + "', '" + supplier + "', 'S1', '2026-03-06', 5, 0, 1, '退货单')");
            fx.Exec("insert into purcheckdetail(purchecklno, product_id, checkqty, price, disc, okingoodqty) values ('" + check + "', '" + product + "', 10, 20, 0.5, 4)");

            // The filter array carries a date range and the supplier, then three more entries.
            byte[] zipped = ServiceFixture.Bytes(fx.Call(Svc, "LnoDownLoadFilter", "pUserLoginId", login, "tFrmName", "frmPurCheck",
                "tFilterArray", new[] { "2026-03-01", "2026-03-31", supplier, "全部", "手工制单", "验收中" }));
            PurCheck head = ZipClass.BZipDeCompress<List<PurCheck>>(zipped).Single();
            Assert.Equal(check, head.purchecklno);
            Assert.Equal("供应商甲", head.supplier_na);
            // SYSTEM comes back as the name 系统管理员.
            Assert.Equal("系统管理员", head.purchecksuser_name);
            // purcheckdate comes back without its time of day.
            Assert.Equal("2026-03-05", head.purcheckdate);
            // 6 = 10 checked − 4 in stock.
            Assert.Equal(6m, head.tnoinstockqty);

            zipped = ServiceFixture.Bytes(fx.Call(Svc, "LnoDownLoadFilter", "pUserLoginId", login, "tFrmName", "FRMPURCHECKDETAIL", "tFilterArray", new[] { check }));
            PurCheckDetail line = ZipClass.BZipDeCompress<List<PurCheckDetail>>(zipped).Single();
            // brand_name answers the value seeded as the product's product_name.
            Assert.Equal("镜架", line.brand_name);
            // 6 = checkqty 10 − okingoodqty 4; the stored disc 0.5 comes back as 50, times 100.
            Assert.Equal(6m, line.noingoodqty);
            Assert.Equal("N", line.recnoModel);
            Assert.Equal(50m, line.disc);
            zipped = ServiceFixture.Bytes(fx.Call(Svc, "LnoDownLoadFilter", "pUserLoginId", login, "tFrmName", "FRMCHECKOUTDETAIL", "tFilterArray", new[] { check }));
            // The checkout detail form answers the same disc.
            Assert.Equal(50m, ZipClass.BZipDeCompress<List<PurCheckDetail>>(zipped).Single().disc);

            string order = ServiceFixture.Key("ORD");
            fx.Exec("insert into orderdetail(orderslno, product_id, orderqty, price, disc, ordermoney, peigdqty) values ('" + order + "', '" + product + "', 5, 20, 0.9, 90, 2)");
            zipped = ServiceFixture.Bytes(fx.Call(Svc, "LnoDownLoadFilter", "pUserLoginId", login, "tFrmName", "frmAgeOrderDetail", "tFilterArray", new[] { order }));
            // The order detail reply is a list of Item, converted to a DataTable before reading.
            DataTable t = ConvertTableAndList.ConvertOleListToDataTable(ZipClass.BZipDeCompress<List<ConvertTableAndList.Item>>(zipped), "t");
            // nogdqty 3 = orderqty 5 − peigdqty 2, and disc 0.9 comes back as 90.
            Assert.Equal(3, Convert.ToInt32(t.Rows.Cast<DataRow>().Single()["nogdqty"]));
            Assert.Equal(90m, Convert.ToDecimal(t.Rows[0]["disc"]));
        }

        [Fact]
        public void LnoDownLoadFilterRefusesAnUnknownForm()
        {
            // An unknown form faults with the does-not-exist message.
            Assert.Contains("不存在", Assert.Throws<SoapFault>(() => fx.Call(Svc, "LnoDownLoadFilter", "pUserLoginId", fx.Login(), "tFrmName", "frmNoSuch", "tFilterArray", new[] { "" })).Message);
        }

        [Fact]
        public void EditBillPickNoteFormsReachTheirStoredProcedures()
        {
            string login = fx.Login();
            // Each pick-note form reaches a procedure the test database does not hold, so the
            // fault names it: generation on a, finish on E, delete on D.
            SoapFault add = Assert.Throws<SoapFault>(() => fx.Call(Svc, "EditBill", "pUserLoginId", login, "tFrmName", "frmPickNote", "tEditStatus", "a", "tFilterArray", new[] { "600007349,2,1", "U1" }));
            Assert.Contains("P_PickNoteGeneration", add.Message);
            Assert.Contains("no stored procedures", add.Message);
            SoapFault finish = Assert.Throws<SoapFault>(() => fx.Call(Svc, "EditBill", "pUserLoginId", login, "tFrmName", "FRMPICKFINISH", "tEditStatus", "E", "tFilterArray", new[] { "PK1" }));
            Assert.Contains("P_PickNoteFinish", finish.Message);
            SoapFault delete = Assert.Throws<SoapFault>(() => fx.Call(Svc, "EditBill", "pUserLoginId", login, "tFrmName", "FRMPICKNOTE", "tEditStatus", "D", "tFilterArray", new[] { "PK1" }));
            Assert.Contains("P_PickNoteDelete", delete.Message);
        }

        [Fact]
        public void EditBillRefusesAnUnknownFormInEachState()
        {
            string login = fx.Login();
            // Every edit state faults with the form name followed by 不存在.
            foreach (string state in new[] { "A", "E", "D" })
                Assert.Contains("frmNoSuch不存在", Assert.Throws<SoapFault>(() => fx.Call(Svc, "EditBill", "pUserLoginId", login, "tFrmName", "frmNoSuch", "tEditStatus", state, "tFilterArray", new[] { "" })).Message);
        }

        [Fact]
        public void EveryMethodAnswersTheLoginFaultForAStaleOrUnknownLogin()
        {
            string stale = fx.Login(60);
            string order = ServiceFixture.Key("ORD");
            // The stale login faults before the order is written, as the count below checks.
            Assert.Contains("用户登录已过期", Assert.Throws<SoapFault>(() => AddOrder(stale, "FRMORDERS", order, "C1")).Message);
            Assert.Equal(0, fx.Query("select * from orders where orderslno='" + order + "'").Rows.Count);
            // A login id never issued faults with the same message as a stale one.
            Assert.Contains("用户登录已过期", Assert.Throws<SoapFault>(() => fx.Call(Svc, "DeleteRecno", "pUserLoginId", "nobody", "tFrmName", "FRMORDERS", "tFilterArray", new[] { order })).Message);
            Assert.Contains("用户登录已过期", Assert.Throws<SoapFault>(() => fx.Call(Svc, "DownLoadFilter20", "pUserLoginId", stale, "tFrmName", "FRMORDERS", "tFilter", ServiceFixture.Seek())).Message);
            Assert.Contains("用户登录已过期", Assert.Throws<SoapFault>(() => fx.Call(Svc, "LnoDownLoadFilter", "pUserLoginId", stale, "tFrmName", "FRMPURCHECK", "tFilterArray", new[] { "INIT" })).Message);
            Assert.Contains("用户登录已过期", Assert.Throws<SoapFault>(() => fx.Call(Svc, "EditBill", "pUserLoginId", stale, "tFrmName", "FRMPICKNOTE", "tEditStatus", "A", "tFilterArray", new[] { "", "" })).Message);
        }
    }
}
