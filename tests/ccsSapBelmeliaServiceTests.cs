/*
 * Tests the SAP change methods of ccsSapBelmeliaService from end to end. Each test builds XML
 * lists with Item and its per-document helpers, sends them through the fixture's Call, and then
 * reads tables with Query to check what was stored. Master data (products, suppliers, stocks,
 * agents, straight stores) replies with one status text read by Change. Documents (purchase
 * checks, distributions, transfers) reply with a status plus a number or message, read by
 * Document. Tests seed prerequisite rows with Exec and use BM- keys, so their filters match only
 * their own rows; several send one SAP number twice to check that a document is rewritten in place
 * until its state marks it processed.
 */
using System.Data;
using System.Linq;
using System.Xml.Linq;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Putting the class in the Services collection keeps xUnit from running these tests in
    /// parallel with other classes of that collection.
    /// </summary>
    [Collection("Services")]
    public class ccsSapBelmeliaServiceTests
    {
        /// <summary>
        /// Gives the tests service calls (Call), reads (Query) and raw SQL seeding (Exec); it is
        /// assigned once per test instance.
        /// </summary>
        private readonly ServiceFixture fx;

        public ccsSapBelmeliaServiceTests(ServiceFixture fx)
        {
            this.fx = fx;
        }

        /// <summary>
        /// Builds one list entry named type in the Tns namespace, with one child per name/value
        /// pair; for example ("StockList", "stock_id", "BM-W1") gives a StockList element with a
        /// stock_id child holding BM-W1.
        /// </summary>
        private static XElement Item(string type, params string[] nameValue)
        {
            XElement item = new XElement(ServiceFixture.Tns + type);
            // Steps by two over alternating names and values, so an odd-length array makes
            // nameValue[i + 1] throw IndexOutOfRangeException.
            for (int i = 0; i < nameValue.Length; i += 2)
                item.Add(new XElement(ServiceFixture.Tns + nameValue[i], nameValue[i + 1]));
            return item;
        }

        /// <summary>
        /// Used for master-data methods whose whole reply is one text: "0" on success, otherwise
        /// the refusal message.
        /// </summary>
        private string Change(string method, string parameter, params XElement[] items)
        {
            return ServiceFixture.Text(fx.Call("ccsSapBelmeliaService", method, parameter, items));
        }

        private string[] Document(string method, string parameter, params XElement[] items)
        {
            XElement resp = fx.Call("ccsSapBelmeliaService", method, parameter, items);
            // Reads the element named method + "Result" (for example CcsSapPurChangeResult) and
            // returns its children's values in order: index 0 is "0" or "-1", index 1 is the
            // document number or the error message.
            return resp.Element(ServiceFixture.Tns + method + "Result").Elements().Select(e => e.Value).ToArray();
        }

        /// <summary>
        /// Two-digit current year that document numbers embed, e.g. 2031 formats as "2031" and
        /// Substring(2, 2) gives "31"; it follows the machine clock, not the dates sent in the
        /// items.
        /// </summary>
        private static string Yy { get { return System.DateTime.Now.Year.ToString("D4").Substring(2, 2); } }

        [Fact]
        public void ProductsBringTheirBrandAndSeries()
        {
            // Both products name the same brand and series, so those should be created once and
            // shared.
            Assert.Equal("0", Change("CcsSapProductChange", "pListProduct",
                Item("ProductList", "productyear", "2031", "product_id", "BM-P1", "product_name", "BM-Brand", "prodkind_name", "BM-Series", "modelm", "M1", "colors", "C1", "price", "12.5", "glasskflood", "", "glasspflood", ""),
                Item("ProductList", "productyear", "2031", "product_id", "BM-P2", "product_name", "BM-Brand", "prodkind_name", "BM-Series", "modelm", "M2", "colors", "C2", "price", "7", "glasskflood", "", "glasspflood", "")));
            // The like filter counts only this test's BM-P products.
            Assert.Equal(2, fx.Query("select * from product where product_id like 'BM-P%'").Rows.Count);
            // One brand row despite two products naming it, so an existing brand is reused rather
            // than added again.
            Assert.Equal(1, fx.Query("select * from brand where brand_name = 'BM-Brand'").Rows.Count);
            Assert.Equal(1, fx.Query("select * from prodkind where prodkind_name = 'BM-Series'").Rows.Count);

            // Resending BM-P1 with new year, colors and price updates the existing product instead
            // of failing on the taken id.
            Assert.Equal("0", Change("CcsSapProductChange", "pListProduct",
                Item("ProductList", "productyear", "2032", "product_id", "BM-P1", "product_name", "BM-Brand", "prodkind_name", "BM-Series", "modelm", "M1", "colors", "C9", "price", "13", "glasskflood", "", "glasspflood", "")));
            Assert.Equal("C9", fx.Query("select colors from product where product_id = 'BM-P1'").Rows[0][0]);

            // An empty modelm refuses the whole list with the message that the product model must
            // not be empty.
            Assert.Equal("产品型号不能为空！", Change("CcsSapProductChange", "pListProduct",
                Item("ProductList", "productyear", "2031", "product_id", "BM-P3", "product_name", "BM-Brand", "prodkind_name", "BM-Series", "modelm", "", "price", "1")));
            // The refused product is not written.
            Assert.Equal(0, fx.Query("select * from product where product_id = 'BM-P3'").Rows.Count);
        }

        [Fact]
        public void SuppliersAndStocksAreSavedAndChecked()
        {
            // Two suppliers in one call, both with full contact fields.
            Assert.Equal("0", Change("CcsSapSupplierChange", "pListSupplier",
                Item("SupplierList", "supplier_id", "BM-S1", "supplier_name", "Supplier One", "link", "Li", "tel", "1", "fax", "2", "mobile", "3", "corpaddr", "Road"),
                Item("SupplierList", "supplier_id", "BM-S2", "supplier_name", "Supplier Two", "link", "Li", "tel", "1", "fax", "2", "mobile", "3", "corpaddr", "Road")));
            Assert.Equal(2, fx.Query("select * from supplier where supplier_id like 'BM-S%'").Rows.Count);
            // A supplier sent with an empty name is refused with this message.
            Assert.Equal("供应商名称不能为空！", Change("CcsSapSupplierChange", "pListSupplier", Item("SupplierList", "supplier_id", "BM-S3", "supplier_name", "")));

            // Stocks need only an id and a name.
            Assert.Equal("0", Change("CcsSapStockChange", "pListStock", Item("StockList", "stock_id", "BM-W1", "stock_name", "Store one"), Item("StockList", "stock_id", "BM-W2", "stock_name", "Store two")));
            // Ordering by stock_id makes the name comparison deterministic: BM-W1 before BM-W2.
            Assert.Equal(new object[] { "Store one", "Store two" }, fx.Query("select stock_name from stock where stock_id like 'BM-W%' order by stock_id").Rows.Cast<DataRow>().Select(r => r[0]).ToArray());
            // An empty stock id is refused with the message that the warehouse code must not be
            // empty.
            Assert.Equal("仓库代号不能为空！", Change("CcsSapStockChange", "pListStock", Item("StockList", "stock_id", "", "stock_name", "x")));
        }

        [Fact]
        public void AgentsAreSavedThenUpdated()
        {
            // Agents carry a discount and a brand; the brand BM-Brand may also be named by the
            // product test.
            Assert.Equal("0", Change("CcsSapCompanyChange", "pListCompany",
                Item("CompanyList", "company_id", "BM-C1", "company_name", "Agent Number One Limited", "link", "Wu", "tel", "1", "fax", "2", "mobile", "3", "corpaddr", "Street 1", "disc", "85", "brand_name", "BM-Brand"),
                Item("CompanyList", "company_id", "BM-C2", "company_name", "Agent Two", "link", "Wu", "tel", "1", "fax", "2", "mobile", "3", "corpaddr", "Street 2", "disc", "90", "brand_name", "BM-Brand")));
            // The underscore in 'BM-C_' matches exactly one character, so only BM-C1 and BM-C2 are
            // selected.
            DataTable rows = fx.Query("select company_id, company_na, sdaddr, disc, compkind from company where company_id like 'BM-C_' order by company_id");
            Assert.Equal(2, rows.Rows.Count);
            // company_na holds a shortened name: "Agent Number One Limited" is stored there as
            // "Agent Number".
            Assert.Equal("Agent Number", rows.Rows[0]["company_na"]);
            // corpaddr from the request is stored in sdaddr as well.
            Assert.Equal("Street 1", rows.Rows[0]["sdaddr"]);
            // disc is stored as sent (85), not divided to a fraction.
            Assert.Equal(85m, System.Convert.ToDecimal(rows.Rows[0]["disc"]));
            // Agents get the 代理商 kind even though the request names no kind.
            Assert.Equal("代理商", rows.Rows[1]["compkind"]);

            // The update sends only some fields for the known id BM-C2.
            Assert.Equal("0", Change("CcsSapCompanyChange", "pListCompany",
                Item("CompanyList", "company_id", "BM-C2", "company_name", "Agent Two New", "corpaddr", "Street 9", "disc", "80", "brand_name", "BM-Brand")));
            rows = fx.Query("select company_name, corpaddr, uprecndate from company where company_id = 'BM-C2'");
            // Still one row, so resending an id updates and does not insert.
            Assert.Equal(1, rows.Rows.Count);
            Assert.Equal("Agent Two New", rows.Rows[0]["company_name"]);
            // An update fills uprecndate.
            Assert.NotEqual(System.DBNull.Value, rows.Rows[0]["uprecndate"]);

            // An empty brand_name refuses the agent with the message that the operated brand must
            // not be empty.
            Assert.Equal("经营品牌不能为空！", Change("CcsSapCompanyChange", "pListCompany",
                Item("CompanyList", "company_id", "BM-C3", "company_name", "Agent Three", "disc", "1", "brand_name", "")));
            Assert.Equal(0, fx.Query("select * from company where company_id = 'BM-C3'").Rows.Count);
        }

        /// <summary>
        /// A straight-store entry with fixed brand and contacts, so callers vary only id, name,
        /// city, province and beat.
        /// </summary>
        private XElement Straight(string id, string name, string city, string province, string beat)
        {
            return Item("StraightList", "company_id", id, "company_name", name, "city", city, "province", province, "beat_name", beat,
                "brand_name", "BM-Brand", "link", "Ma", "tel", "1", "fax", "2", "mobile", "3", "corpaddr", "Mall");
        }

        [Fact]
        public void StraightStoresBuildTheirBeatProvinceAndCity()
        {
            // Seeds the administrative area tree: a province with area_h 0 and two children whose
            // area_h is the province's generated area_no.
            fx.Exec("insert into area(area_id, area_name, area_h) values ('BMP01', 'BM-Province', 0)");
            // area_no is generated by the table, so it is read back before the children can point
            // at it.
            object provinceNo = fx.Query("select area_no from area where area_id = 'BMP01'").Rows[0][0];
            fx.Exec("insert into area(area_id, area_name, area_h) values ('BMP0101', 'BM-City', " + provinceNo + ")");
            fx.Exec("insert into area(area_id, area_name, area_h) values ('BMP0102', 'BM-Town', " + provinceNo + ")");

            // Two stores in the same beat, city and province, so the beat and its region rows
            // should be built only once.
            Assert.Equal("0", Change("CcsSapStraightChange", "pListStraight",
                Straight("BM-Z1", "Store One", "BM-City", "BM-Province", "BM-Beat"),
                Straight("BM-Z2", "Store Two", "BM-City", "BM-Province", "BM-Beat")));
            // The beat becomes one agent company marked 直营 and found by its short name.
            DataTable beat = fx.Query("select company_id, company_no from company where company_na = 'BM-Beat' and compkind = '代理商' and busikind = '直营'");
            Assert.Equal(1, beat.Rows.Count);
            string beatId = (string)beat.Rows[0]["company_id"];
            // The generated beat id is expected to start with Zy.
            Assert.StartsWith("Zy", beatId);
            // The province is stored as a 区域 company owned by the beat through suser_id, with
            // area_id '0000' and the province's own area code as company_id.
            DataTable province = fx.Query("select company_id, company_no, company_h from company where compkind = '区域' and suser_id = '" + beatId + "' and area_id = '0000'");
            Assert.Equal(1, province.Rows.Count);
            Assert.Equal("BMP01", province.Rows[0]["company_id"]);
            // Region rows chain through company_h to the parent's company_no: beat, then province,
            // then city, then store.
            Assert.Equal(System.Convert.ToInt64(beat.Rows[0]["company_no"]), System.Convert.ToInt64(province.Rows[0]["company_h"]));
            // The city region row has an empty area_id, which tells it apart from the province
            // row.
            DataTable city = fx.Query("select company_id, company_no, company_h from company where compkind = '区域' and suser_id = '" + beatId + "' and area_id = ''");
            Assert.Equal(1, city.Rows.Count);
            Assert.Equal("BMP0101", city.Rows[0]["company_id"]);
            Assert.Equal(System.Convert.ToInt64(province.Rows[0]["company_no"]), System.Convert.ToInt64(city.Rows[0]["company_h"]));
            // Both stores are saved as 零售商 companies.
            DataTable stores = fx.Query("select company_id, company_h, suser_id, area_id, pricgrade from company where compkind = '零售商' and company_id like 'BM-Z_' order by company_id");
            Assert.Equal(2, stores.Rows.Count);
            foreach (DataRow store in stores.Rows)
            {
                // Each store hangs under the city row, belongs to the beat, keeps the city's area
                // code and gets price grade 一级.
                Assert.Equal(System.Convert.ToInt64(city.Rows[0]["company_no"]), System.Convert.ToInt64(store["company_h"]));
                Assert.Equal(beatId, store["suser_id"]);
                Assert.Equal("BMP0101", store["area_id"]);
                Assert.Equal("一级", store["pricgrade"]);
            }

            // a known store is updated, a store in a city new to the beat brings that city
            Assert.Equal("0", Change("CcsSapStraightChange", "pListStraight",
                Straight("BM-Z1", "Store One Renamed", "BM-City", "BM-Province", "BM-Beat"),
                Straight("BM-Z3", "Store Three", "BM-Town", "BM-Province", "BM-Beat")));
            // The resent BM-Z1 is renamed in place.
            Assert.Equal("Store One Renamed", fx.Query("select company_name from company where company_id = 'BM-Z1' and compkind = '零售商'").Rows[0][0]);
            // BM-Town was new to this beat, so its region row is added under the same beat.
            Assert.Equal(1, fx.Query("select * from company where company_id = 'BMP0102' and compkind = '区域' and suser_id = '" + beatId + "'").Rows.Count);
            // The new store takes the new city's area code.
            Assert.Equal(1, fx.Query("select * from company where company_id = 'BM-Z3' and compkind = '零售商' and area_id = 'BMP0102'").Rows.Count);
        }

        [Fact]
        public void StraightStoresAreRefusedWithoutTheirAreaOrWithATakenCode()
        {
            // An empty beat name is refused before the area tables are consulted.
            Assert.Equal("直营店所属经销区域不能为空！", Change("CcsSapStraightChange", "pListStraight", Straight("BM-Y1", "Y", "BM-City", "BM-Province", "")));
            // A province name missing from area is refused with its own message.
            Assert.Equal("当前直营店所属省份在行政区域表中不存在！", Change("CcsSapStraightChange", "pListStraight", Straight("BM-Y1", "Y", "BM-City", "BM-Nowhere", "BM-Beat-Y")));

            fx.Exec("insert into area(area_id, area_name, area_h) values ('BMQ01', 'BM-ProvinceQ', 0)");
            object provinceNo = fx.Query("select area_no from area where area_id = 'BMQ01'").Rows[0][0];
            fx.Exec("insert into area(area_id, area_name, area_h) values ('BMQ0101', 'BM-CityQ', " + provinceNo + ")");
            // The province exists but the city is not among its areas, so the city message is
            // returned.
            Assert.Equal("当前直营店所属地级市在行政区域表中不存在！", Change("CcsSapStraightChange", "pListStraight", Straight("BM-Y1", "Y", "BM-NoCity", "BM-ProvinceQ", "BM-Beat-Q")));
            // A retailer row inserted directly takes the code BM-Y2 outside the straight-store
            // path.
            fx.Exec("insert into company(company_id, company_name, compkind) values ('BM-Y2', 'Other shop', '零售商')");
            // Sending a straight store with that code is refused as already taken by another
            // store.
            Assert.Equal("当前直营店代号已被其他店占用！", Change("CcsSapStraightChange", "pListStraight", Straight("BM-Y2", "Y", "BM-CityQ", "BM-ProvinceQ", "BM-Beat-Q2")));
            // None of the refused calls left BM-Y1 behind.
            Assert.Equal(0, fx.Query("select * from company where company_id = 'BM-Y1'").Rows.Count);
        }

        /// <summary>
        /// A purchase line; lnokind 10 is answered as an acceptance check and 20 as a return, and
        /// solno is always sent as "0".
        /// </summary>
        private XElement Pur(string kind, string sapLno, string supplier, string stock, string product, string qty)
        {
            // No price is sent; the stored price comes from the product table.
            return Item("PurList", "lnokind", kind, "purchecklno", sapLno, "solno", "0", "supplier_id", supplier, "stock_id", stock, "product_id", product, "checkqty", qty);
        }

        [Fact]
        public void PurchaseChecksAreWrittenAndRewritten()
        {
            fx.Exec("insert into supplier(supplier_id, supplier_name) values ('BM-PS1', 'Pur supplier')");
            fx.Exec("insert into stock(stock_id, stock_name) values ('BM-PW1', 'Pur stock')");
            fx.Exec("insert into product(product_id, price) values ('BM-KP1', 10)");
            fx.Exec("insert into product(product_id, price) values ('BM-KP2', 4.5)");

            // Two lines with one SAP number make one document with two detail lines.
            string[] result = Document("CcsSapPurChange", "pListPur", Pur("10", "SAP-PUR-1", "BM-PS1", "BM-PW1", "BM-KP1", "3"), Pur("10", "SAP-PUR-1", "BM-PS1", "BM-PW1", "BM-KP2", "2"));
            Assert.Equal("0", result[0]);
            // Acceptance checks are numbered PC-00 plus the two-digit year, followed by a sequence
            // that is not checked here.
            Assert.StartsWith("PC-00" + Yy, result[1]);
            // The head row keeps the SAP number in saplno, which is how a resent document is found
            // again.
            DataTable head = fx.Query("select lnokind, opstatus, tpurcheckqty, supplier_id from purcheck where purchecklno = '" + result[1] + "' and saplno = 'SAP-PUR-1'");
            Assert.Equal(1, head.Rows.Count);
            // lnokind 10 becomes 验收单 with state 未入库 (not yet received).
            Assert.Equal("验收单", head.Rows[0]["lnokind"]);
            Assert.Equal("未入库", head.Rows[0]["opstatus"]);
            // Head total is the sum of line quantities: 3 + 2 = 5.
            Assert.Equal(5m, System.Convert.ToDecimal(head.Rows[0]["tpurcheckqty"]));
            DataTable detail = fx.Query("select product_id, checkqty, price from purcheckdetail where purchecklno = '" + result[1] + "' order by product_id");
            Assert.Equal(2, detail.Rows.Count);
            // Row 1 in product_id order is BM-KP2, whose price 4.5 was taken from the product
            // table.
            Assert.Equal(4.5m, System.Convert.ToDecimal(detail.Rows[1]["price"]));

            // the same SAP document again: lines updated, lines no longer sent and not yet received dropped
            Assert.Equal(new[] { "0", result[1] }, Document("CcsSapPurChange", "pListPur", Pur("10", "SAP-PUR-1", "BM-PS1", "BM-PW1", "BM-KP1", "7")));
            // The total is recalculated from the remaining line alone: 7.
            Assert.Equal(7m, System.Convert.ToDecimal(fx.Query("select tpurcheckqty from purcheck where purchecklno = '" + result[1] + "'").Rows[0][0]));
            // BM-KP2 was not resent and not received, so its line was removed.
            Assert.Equal(1, fx.Query("select * from purcheckdetail where purchecklno = '" + result[1] + "'").Rows.Count);

            // a return of purchase gets its own number and state
            string[] back = Document("CcsSapPurChange", "pListPur", Pur("20", "SAP-PUR-1", "BM-PS1", "BM-PW1", "BM-KP2", "1"), Pur("20", "SAP-PUR-1", "BM-PS1", "BM-PW1", "BM-KP1", "1"));
            // The same SAP number with kind 20 is kept apart from the acceptance check.
            Assert.Equal("0", back[0]);
            // Returns are numbered 0T-00 plus the year.
            Assert.StartsWith("0T-00" + Yy, back[1]);
            // Returns are stored as 退货单 with state 未退货 (not yet returned).
            Assert.Equal("未退货", fx.Query("select opstatus from purcheck where purchecklno = '" + back[1] + "' and lnokind = '退货单'").Rows[0][0]);
        }

        [Fact]
        public void PurchaseChecksAreRefusedForUnknownKeysAndOnceReceived()
        {
            fx.Exec("insert into supplier(supplier_id, supplier_name) values ('BM-PS2', 'Pur supplier')");
            fx.Exec("insert into stock(stock_id, stock_name) values ('BM-PW2', 'Pur stock')");
            // Unknown keys are refused with "-1" and a message naming the missing supplier, stock
            // or empty SAP number.
            Assert.Equal(new[] { "-1", "当前供应商在CCS中不存在！" }, Document("CcsSapPurChange", "pListPur", Pur("10", "SAP-PUR-2", "BM-NOSUP", "BM-PW2", "BM-KP1", "1")));
            Assert.Equal(new[] { "-1", "当前仓库在CCS中不存在！" }, Document("CcsSapPurChange", "pListPur", Pur("10", "SAP-PUR-2", "BM-PS2", "BM-NOSTOCK", "BM-KP1", "1")));
            Assert.Equal(new[] { "-1", "Sap单号不能为空！" }, Document("CcsSapPurChange", "pListPur", Pur("10", "", "BM-PS2", "BM-PW2", "BM-KP1", "1")));

            string[] result = Document("CcsSapPurChange", "pListPur", Pur("10", "SAP-PUR-2", "BM-PS2", "BM-PW2", "BM-KP1", "1"));
            Assert.Equal("0", result[0]);
            // Marks the check as received (已入库) directly in the table to reach the locked state.
            fx.Exec("update purcheck set opstatus = '已入库' where purchecklno = '" + result[1] + "'");
            // A received check is refused with a message quoting its state.
            Assert.Equal(new[] { "-1", "该品检单[已入库],不能再修改！" }, Document("CcsSapPurChange", "pListPur", Pur("10", "SAP-PUR-2", "BM-PS2", "BM-PW2", "BM-KP1", "9")));
            // The refused resend changed nothing: quantity is still 1, not 9.
            Assert.Equal(1m, System.Convert.ToDecimal(fx.Query("select checkqty from purcheckdetail where purchecklno = '" + result[1] + "'").Rows[0][0]));
        }

        /// <summary>
        /// A distribution line dated 2031-03-15 as yyyyMMdd; kind 30 is a delivery and 40 a return.
        /// </summary>
        private XElement PeiGood(string kind, string sapLno, string company, string brand, string stock, string product, string qty)
        {
            return Item("PeiGoodList", "lnokind", kind, "peigoodlno", sapLno, "company_id", company, "brand_name", brand, "stock_id", stock,
                "peigooddate", "20310315", "product_id", product, "peigoodqty", qty);
        }

        [Fact]
        public void DistributionsAreWrittenWithHeadOfficePrices()
        {
            // the line with a head-office price comes first: the next line's discount is its own (1), not that one's
            fx.Exec("insert into brand(brand_name, lnoprefix) values ('BM-GBrand', 'BMG')");
            fx.Exec("insert into company(company_id, company_name, compkind) values ('BM-GC1', 'Pei agent', '代理商')");
            fx.Exec("insert into stock(stock_id, stock_name) values ('BM-GW1', 'Pei stock')");
            fx.Exec("insert into product(product_id, price) values ('BM-GP1', 20)");
            fx.Exec("insert into product(product_id, price) values ('BM-GP2', 30)");
            // A head-office price row for agent BM-GC1 and product BM-GP2: price 25, disc 80.
            fx.Exec("insert into tnomalset(onecompany_id, product_id, price, disc) values ('BM-GC1', 'BM-GP2', 25, 80)");

            string[] result = Document("CcsSapPeiGoodChange", "pListPeiGood",
                PeiGood("30", "SAP-PEI-1", "BM-GC1", "BM-GBrand", "BM-GW1", "BM-GP2", "3"), PeiGood("30", "SAP-PEI-1", "BM-GC1", "BM-GBrand", "BM-GW1", "BM-GP1", "2"));
            // The number is the brand prefix plus a five-digit sequence: BMG00001.
            Assert.Equal(new[] { "0", "BMG00001" }, result);
            DataTable head = fx.Query("select lnokind, opstatus, sumpeigoodqty, peigooddate, company_id, brand_name from peigdno where peigoodlno = 'BMG00001' and saplno = 'SAP-PEI-1'");
            Assert.Equal(1, head.Rows.Count);
            // Kind 30 becomes 交货单 with state 未发货 (not yet sent); the total is 3 + 2 = 5.
            Assert.Equal("交货单", head.Rows[0]["lnokind"]);
            Assert.Equal("未发货", head.Rows[0]["opstatus"]);
            Assert.Equal(5m, System.Convert.ToDecimal(head.Rows[0]["sumpeigoodqty"]));
            // The yyyyMMdd text "20310315" is stored as a date.
            Assert.Equal(new System.DateTime(2031, 3, 15), head.Rows[0]["peigooddate"]);
            DataTable detail = fx.Query("select product_id, price, disc from peigddetail where peigoodlno = 'BMG00001' order by product_id");
            Assert.Equal(2, detail.Rows.Count);
            Assert.Equal(20m, System.Convert.ToDecimal(detail.Rows[0]["price"]));
            // BM-GP1 has no head-office row, so it takes the product price 20 and discount 1.
            Assert.Equal(1m, System.Convert.ToDecimal(detail.Rows[0]["disc"]));
            Assert.Equal(25m, System.Convert.ToDecimal(detail.Rows[1]["price"]));
            // BM-GP2 takes the head-office price 25, and disc 80 is stored as 0.8, i.e. divided by
            // 100.
            Assert.Equal(0.8m, System.Convert.ToDecimal(detail.Rows[1]["disc"]));

            // A different SAP number is a new document, so the brand sequence moves on to
            // BMG00002.
            Assert.Equal(new[] { "0", "BMG00002" }, Document("CcsSapPeiGoodChange", "pListPeiGood", PeiGood("30", "SAP-PEI-2", "BM-GC1", "BM-GBrand", "BM-GW1", "BM-GP1", "1")));
            string[] back = Document("CcsSapPeiGoodChange", "pListPeiGood", PeiGood("40", "SAP-PEI-1", "BM-GC1", "BM-GBrand", "BM-GW1", "BM-GP1", "1"));
            Assert.Equal("0", back[0]);
            // A distribution return is numbered PT-00 plus the year and stored as 退货单 with state
            // 未退货.
            Assert.StartsWith("PT-00" + Yy, back[1]);
            Assert.Equal("未退货", fx.Query("select opstatus from peigdno where peigoodlno = '" + back[1] + "' and lnokind = '退货单'").Rows[0][0]);
        }

        [Fact]
        public void DistributionsAreRewrittenUntilSentAndRefusedForUnknownKeys()
        {
            fx.Exec("insert into brand(brand_name, lnoprefix) values ('BM-HBrand', 'BMH')");
            // The receiving company here is a retailer, and distributions to it are accepted.
            fx.Exec("insert into company(company_id, company_name, compkind) values ('BM-HC1', 'Pei shop', '零售商')");
            fx.Exec("insert into stock(stock_id, stock_name) values ('BM-HW1', 'Pei stock')");
            // Missing brand, company and stock are each refused with "-1" and their own message.
            Assert.Equal(new[] { "-1", "当前品牌资料在CCS中不存在！" }, Document("CcsSapPeiGoodChange", "pListPeiGood", PeiGood("30", "SAP-PEI-3", "BM-HC1", "BM-NoBrand", "BM-HW1", "BM-HP1", "1")));
            Assert.Equal(new[] { "-1", "当前代理商在CCS中不存在！" }, Document("CcsSapPeiGoodChange", "pListPeiGood", PeiGood("30", "SAP-PEI-3", "BM-NOCOMP", "BM-HBrand", "BM-HW1", "BM-HP1", "1")));
            Assert.Equal(new[] { "-1", "当前仓库在CCS中不存在！" }, Document("CcsSapPeiGoodChange", "pListPeiGood", PeiGood("30", "SAP-PEI-3", "BM-HC1", "BM-HBrand", "BM-NOSTOCK", "BM-HP1", "1")));

            Assert.Equal(new[] { "0", "BMH00001" }, Document("CcsSapPeiGoodChange", "pListPeiGood",
                PeiGood("30", "SAP-PEI-3", "BM-HC1", "BM-HBrand", "BM-HW1", "BM-HP1", "4"), PeiGood("30", "SAP-PEI-3", "BM-HC1", "BM-HBrand", "BM-HW1", "BM-HP2", "6")));
            // a line already partly sent stays and counts, an unsent line no longer sent goes
            fx.Exec("update peigddetail set oksendqty = 2 where peigoodlno = 'BMH00001' and product_id = 'BM-HP1'");
            // The resend keeps the number BMH00001 and sends only BM-HP3.
            Assert.Equal(new[] { "0", "BMH00001" }, Document("CcsSapPeiGoodChange", "pListPeiGood", PeiGood("30", "SAP-PEI-3", "BM-HC1", "BM-HBrand", "BM-HW1", "BM-HP3", "5")));
            // BM-HP1 stays because part of it was sent; the unsent BM-HP2 is removed.
            Assert.Equal(new object[] { "BM-HP1", "BM-HP3" }, fx.Query("select product_id from peigddetail where peigoodlno = 'BMH00001' order by product_id").Rows.Cast<DataRow>().Select(r => r[0]).ToArray());
            // The total counts the kept line at its full quantity: 4 + 5 = 9.
            Assert.Equal(9m, System.Convert.ToDecimal(fx.Query("select sumpeigoodqty from peigdno where peigoodlno = 'BMH00001'").Rows[0][0]));

            // Marks the distribution as sent (已发货), after which changes are refused.
            fx.Exec("update peigdno set opstatus = '已发货' where peigoodlno = 'BMH00001'");
            Assert.Equal(new[] { "-1", "该配货单[已发货],不能再修改！" }, Document("CcsSapPeiGoodChange", "pListPeiGood", PeiGood("30", "SAP-PEI-3", "BM-HC1", "BM-HBrand", "BM-HW1", "BM-HP3", "1")));
        }

        /// <summary>
        /// A transfer line between two stocks dated 2031-04-01; unlike the other documents it
        /// carries no kind.
        /// </summary>
        private XElement Allot(string sapLno, string outStock, string inStock, string product, string qty)
        {
            return Item("AllotsList", "allotlno", sapLno, "outstock_id", outStock, "instock_id", inStock, "allotdate", "20310401", "product_id", product, "allotqty", qty);
        }

        [Fact]
        public void TransfersAreWrittenAndRewritten()
        {
            fx.Exec("insert into stock(stock_id, stock_name) values ('BM-AW1', 'Out stock')");
            fx.Exec("insert into stock(stock_id, stock_name) values ('BM-AW2', 'In stock')");
            string[] result = Document("CcsSapAllotsChange", "pListAllots", Allot("SAP-ALL-1", "BM-AW1", "BM-AW2", "BM-AP1", "3"), Allot("SAP-ALL-1", "BM-AW1", "BM-AW2", "BM-AP2", "4"));
            Assert.Equal("0", result[0]);
            // Transfers are numbered SD-00 plus the year.
            Assert.StartsWith("SD-00" + Yy, result[1]);
            DataTable head = fx.Query("select opstatus, tallotqty, allotdate, outstock_id, instock_id from allots where allotlno = '" + result[1] + "' and saplno = 'SAP-ALL-1'");
            Assert.Equal(1, head.Rows.Count);
            // New transfers get state 未调拨 (not yet transferred); the total is 3 + 4 = 7.
            Assert.Equal("未调拨", head.Rows[0]["opstatus"]);
            Assert.Equal(7m, System.Convert.ToDecimal(head.Rows[0]["tallotqty"]));
            Assert.Equal(new System.DateTime(2031, 4, 1), head.Rows[0]["allotdate"]);
            Assert.Equal(2, fx.Query("select * from allotdetail where allotlno = '" + result[1] + "'").Rows.Count);

            // Resending the SAP number with the stocks swapped keeps the same transfer number.
            Assert.Equal(new[] { "0", result[1] }, Document("CcsSapAllotsChange", "pListAllots", Allot("SAP-ALL-1", "BM-AW2", "BM-AW1", "BM-AP2", "6")));
            head = fx.Query("select tallotqty, outstock_id from allots where allotlno = '" + result[1] + "'");
            Assert.Equal(6m, System.Convert.ToDecimal(head.Rows[0]["tallotqty"]));
            // The head takes the new stocks and the new total 6.
            Assert.Equal("BM-AW2", head.Rows[0]["outstock_id"]);
            // BM-AP1 was not resent, so only the BM-AP2 line remains.
            Assert.Equal(new object[] { "BM-AP2" }, fx.Query("select product_id from allotdetail where allotlno = '" + result[1] + "'").Rows.Cast<DataRow>().Select(r => r[0]).ToArray());

            // Setting the state to 已调拨 locks the transfer.
            fx.Exec("update allots set opstatus = '已调拨' where allotlno = '" + result[1] + "'");
            // A locked transfer is refused with a message quoting its state.
            Assert.Equal(new[] { "-1", "该调拨单[已调拨],不能再修改！" }, Document("CcsSapAllotsChange", "pListAllots", Allot("SAP-ALL-1", "BM-AW2", "BM-AW1", "BM-AP2", "1")));
            // A missing source or target stock is refused with a message naming which side is
            // missing.
            Assert.Equal(new[] { "-1", "当前调出仓在CCS中不存在！" }, Document("CcsSapAllotsChange", "pListAllots", Allot("SAP-ALL-2", "BM-NOSTOCK", "BM-AW1", "BM-AP2", "1")));
            Assert.Equal(new[] { "-1", "当前调入仓在CCS中不存在！" }, Document("CcsSapAllotsChange", "pListAllots", Allot("SAP-ALL-2", "BM-AW1", "BM-NOSTOCK", "BM-AP2", "1")));
        }
    }
}
