/*
 * Drives the ccsBaseService web methods AddRecno, EditRecno, DeleteRecno, DownLoadFilter,
 * DownLoadFilter20, BaseDownLoadFilter20 and ReadStockInit, form by form. Rows are seeded with
 * Exec, requests carry BZip-packed models or sheets, and results are checked by query or by
 * unpacking the download. xUnit makes a new instance per test, so each test has its own
 * six-character key k and, through L, its own login. Helpers turn every ~ in SQL, filters and
 * expected text into k, and Is flattens rows to value|value;row text so one string states a whole
 * expectation.
 */
using System;
using System.Data;
using System.Linq;
using ConvertDataTableAndList;
using ConvertDataTableAndList.BaseInforManager;
using ConvertDataTableAndList.CommonSH;
using Xunit;

namespace Tests
{
    [Collection("Services")]
    public class ccsBaseServiceTests
    {
        /// <summary>
        /// Every call in this class goes to this service.
        /// </summary>
        private const string Svc = "ccsBaseService";
        private readonly ServiceFixture fx;

        public ccsBaseServiceTests(ServiceFixture fx)
        {
            this.fx = fx;
        }

        private static byte[] Pack(object model)
        {
            // The model is BZip-compressed whole, as a client sends it.
            return ZipClass.BZipCompress(model);
        }

        private int Add(string login, string form, object model, byte[] second = null)
        {
            // model may be null (sent as an empty element), ready bytes (sent as they are) or an
            // object to pack. The result text must parse as an int, the new row's id, else
            // int.Parse throws.
            return int.Parse(ServiceFixture.Text(fx.Call(Svc, "AddRecno", "pUserLoginId", login, "tFrmName", form, "tZipByte1", model == null ? null : model as byte[] ?? Pack(model), "tZipByte2", second, "tRetByte", null)));
        }

        private object Scalar(string sql)
        {
            DataTable t = fx.Query(sql);
            // Null when the query finds no row.
            return t.Rows.Count == 0 ? null : t.Rows[0][0];
        }

        // the sheets some forms take: company data, contract terms, promotion lines, regions
        private static readonly string[] UpCols = { "company_id", "company_na", "Latentcompany_id", "latentcompany_name", "sale_name", "intercondition", "cumspec", "representative", "registercapital", "registeraddr", "depositbank", "invoicekind", "dutyparagraph", "tel", "fax", "link", "job", "mobile", "MobileSend", "EnableMobileSend", "EmailSend", "EnableEmailSend", "EnableEmailSend1", "EmailSend1", "deliverypriority", "searchkeywords", "storesnub", "cumtype", "kacum", "ifwinning", "salesgrade", "brand_name", "corpaddr", "memo1", "company_h", "provice_name", "area_name", "beat_name", "evaluate", "creditLevel", "CompanyType", "empLast", "DeliveryFormat", "DeliveryPrintFormat", "ReturnFormat", "companyclass", "sale_id" };
        /// <summary>
        /// Each sheet's values are built from these names in the same order, so each list fixes
        /// both the column names and their order.
        /// </summary>
        private static readonly string[] DiscountCols = { "brand", "frame_type", "account_type", "payment_term", "rebate_index", "rebate_amount", "return_rate", "special_clause", "discount", "remark" };
        private static readonly string[] PromoCols = { "kindno", "brand_name", "prodseries_name", "product_id", "pricedisc", "city_id", "city_name", "company_id", "city_no", "belonecompany_id" };
        private static readonly string[] AreaCols = { "company_id", "company_na", "area_id", "company_h", "company_no" };

        // The walks below key their rows with k: "~" in their SQL and expected answers stands for it.
        private readonly string k = ServiceFixture.Key("", 6).ToUpper();
        /// <summary>
        /// Made on first use of L. A test that never uses L makes no login here.
        /// </summary>
        private string login;
        private string L { get { return login ?? (login = fx.Login()); } }

        /// <summary>The model with every text member it leaves null set to "", as a client sends it.</summary>
        private static T M<T>(T o)
        {
            // Only public string properties still null are changed; set values and other types
            // stay as they are.
            foreach (var p in typeof(T).GetProperties())
                if (p.PropertyType == typeof(string) && p.GetValue(o) == null)
                    p.SetValue(o, "");
            return o;
        }

        /// <summary>Rows packed as the client sends them, each column typed by its first value.</summary>
        private static byte[] Typed(string[] names, params object[][] rows)
        {
            DataTable t = new DataTable("rows");
            // Column types come from the first row, so that row must exist and hold no nulls. For
            // example, { "P" + u, "Prov", "0000", 0, -1 } gives three string columns and two int
            // columns.
            for (int i = 0; i < names.Length; i++)
                t.Columns.Add(names[i], rows[0][i].GetType());
            foreach (object[] r in rows)
                t.Rows.Add(r);
            return ServiceFixture.Pack(t);
        }

        private void Ex(params string[] sqls)
        {
            // Each statement runs on its own connection, in order, after ~ becomes k.
            foreach (string s in sqls)
                fx.Exec(s.Replace("~", k));
        }

        private int Id(string sql)
        {
            // A query with no row gives 0, since Convert.ToInt32(null) is 0.
            return Convert.ToInt32(Scalar(sql.Replace("~", k)));
        }

        /// <summary>Asserts the rows (those matching filter, the columns cols, sorted by the first) as values joined by | and rows by ;.</summary>
        private void Is(string expected, DataTable t, string filter = null, string cols = null, string label = "")
        {
            // Without cols, every column is shown in table order and rows keep the table's own
            // order. With cols, rows are sorted by the first listed column.
            string[] c = cols == null ? t.Columns.Cast<DataColumn>().Select(x => x.ColumnName).ToArray() : cols.Split(',');
            // Booleans become 1 or 0, dates yyyy-MM-dd, and DBNull an empty string; e.g. a row
            // (true, 2024-03-01, 300) reads 1|2024-03-01|300. label is prefixed only to the actual
            // text, so the expected string must carry it too.
            Assert.Equal(expected.Replace("~", k), label + string.Join(";", t.Select(filter == null ? null : filter.Replace("~", k), cols == null ? null : c[0]).Select(r => string.Join("|", c.Select(n =>
                r[n] is bool ? ((bool)r[n] ? "1" : "0") : r[n] is DateTime ? ((DateTime)r[n]).ToString("yyyy-MM-dd") : Convert.ToString(r[n], System.Globalization.CultureInfo.InvariantCulture))))));
        }

        private void Is(string expected, string sql)
        {
            // Checks a whole query result, every column in table order, after ~ becomes k.
            Is(expected, fx.Query(sql.Replace("~", k)));
        }

        private void Edit(string form, object model, byte[] second = null)
        {
            // Takes the same argument shapes as Add but ignores the result; a fault still throws
            // SoapFault.
            fx.Call(Svc, "EditRecno", "pUserLoginId", L, "tFrmName", form, "tZipByte1", model == null ? null : model as byte[] ?? Pack(model), "tZipByte2", second, "tRetByte", null);
        }

        private void Del(string form, params string[] filter)
        {
            // Filter values have ~ replaced, so they can name seeded keys.
            fx.Call(Svc, "DeleteRecno", "pUserLoginId", L, "tFrmName", form, "tFilterArray", filter.Select(f => f.Replace("~", k)).ToArray());
        }

        private DataTable Dl(string form, params string[] filter)
        {
            // Filter values have ~ replaced, as in Del; the answer is unpacked from a List of
            // Item.
            return ServiceFixture.Unpack(fx.Call(Svc, "DownLoadFilter", "pUserLoginId", L, "tFrmName", form, "tFilterArray", filter.Select(f => f.Replace("~", k)).ToArray()));
        }

        /// <summary>Rows every walk shares: a brand with its series and product, and two company trees
        /// (agent A~, province P~, city C~, retailer R~, shop R~SH; and the direct D~, Q~, W~, E~, E~01).</summary>
        private void Seed()
        {
            // Brand B~ with series S~ and product P~, plus the kind K~ in the dictionary.
            Ex("insert into brand(brand_id, brand_name, showorder, ifshow) values ('B~', 'Brand~', '1', 1)",
                "insert into brandseries(series_id, series_name, brand_id, brand_name) values ('S~', 'Series~', 'B~', 'Brand~')",
                "insert into product(product_id, product_name, brand_id, brand_name, prodseries_name, prodkind_name, modelm, colors, sizes, price, productyear, glasspflood, materialgroup, mirrorboxid) values ('P~', 'Name~', 'B~', 'Brand~', 'Series~', 'Kind~', 'M1', 'C1', '52', 99, '2024', '光学架', '眼镜盒', '')",
                "insert into SParaDictionary(paraId, parament, paratype) values ('K~', 'Kind~', '商品类别')");
            // Each entry is id, compkind, busikind and parent id; parents come first because each
            // child reads its parent's row. The insert selects from that row:
            // isnull(max(company_no), 0) gives the parent's company_no as company_h, or 0 for a
            // tree top whose empty parent id matches nothing. area_id is 0000 only for ids
            // starting with P or Q, and suser_id is A~ in the first tree and D~ in the direct one.
            foreach (string[] c in new[] { new[] { "A~", "代理商", "", "" }, new[] { "P~", "区域", "", "A~" }, new[] { "C~", "区域", "", "P~" }, new[] { "R~", "零售商", "", "C~" }, new[] { "R~SH", "分销店", "", "R~" },
                new[] { "D~", "代理商", "直营", "" }, new[] { "Q~", "区域", "直营", "D~" }, new[] { "W~", "区域", "直营", "Q~" }, new[] { "E~", "零售商", "直营", "W~" }, new[] { "E~01", "分销店", "直营", "E~" } })
                Ex("insert into company(company_id, company_na, compkind, busikind, area_id, suser_id, company_h, mothercompany_id, accountdate, uprecndate, beat_id, beat_name, sale_id, brand_name, shoptype, companyclass, coperadeBrand_name, storeLevel, salstatus) select '"
                    + string.Join("', '", c[0], "Name" + c[0], c[1], c[2], c[0][0] == 'P' || c[0][0] == 'Q' ? "0000" : "", c[2] == "" ? "A~" : "D~")
                    + "', isnull(max(company_no), 0), 'M~', '2024-01-02', '2024-01-03', 'BT~', 'Beat~', 'U~', 'Brand~', 'Mall~', 'CK~', 'Brand~', 'A', 1 from company where company_id='" + c[3] + "'");
        }

        [Fact]
        public void AddRecnoWritesBrandAndStockAndAnswersTheirIds()
        {
            string login = fx.Login(), u = ServiceFixture.Key("", 8);
            // The returned id must equal the brand's recid, and ifshow true must be stored as 1.
            int brandId = Add(login, "frmBrand", new Brand { brand_id = "B" + u, brand_name = "Brand " + u, showorder = "3", ifshow = true });
            DataTable brand = fx.Query("select recid, brand_name, showorder, ifshow from brand where brand_id = 'B" + u + "'");
            Assert.Single(brand.Rows);
            Assert.Equal(brandId, Convert.ToInt32(brand.Rows[0]["recid"]));
            Assert.Equal("Brand " + u, brand.Rows[0]["brand_name"]);
            Assert.Equal(1, Convert.ToInt32(brand.Rows[0]["ifshow"]));

            // The apostrophe in addr must come back intact, and false is stored as 0.
            int stockId = Add(login, "FRMSTOCK", new DownStock { stock_id = "S" + u, stock_name = "Stock " + u, ifcalculate = false, tel = "123", addr = "O'Neil Road" });
            DataTable stock = fx.Query("select recid, stock_name, ifcalculate, addr from stock where stock_id = 'S" + u + "'");
            Assert.Equal(stockId, Convert.ToInt32(stock.Rows[0]["recid"]));
            Assert.Equal("O'Neil Road", stock.Rows[0]["addr"]);
            Assert.Equal(0, Convert.ToInt32(stock.Rows[0]["ifcalculate"]));
        }

        [Fact]
        public void AddRecnoWritesEachFormsRows()
        {
            // u is k itself, for values built in C#, where no ~ replacement happens.
            string u = k;
            // Brand and delivery-note rows that later forms refer to.
            Ex("insert into brand(brand_id, brand_name) values ('B~', 'Brand~')", "insert into peigdno(peigoodlno) values ('G~')");
            // Region sheet for the agent: a province with area_id 0000 and company_h 0, and a city
            // whose company_h -1 equals the province's company_no -1.
            byte[] areas = Typed(AreaCols, new object[] { "P" + u, "Prov", "0000", 0, -1 }, new object[] { "C" + u, "City", "", -1, -2 });
            int agent = Add(L, "FRMONECOMPANY", M(new OneCompany { company_id = "A" + u, company_na = "Agent" + u, accountdate = "2024-01-02", brand_name = "Brand" + u + "[90]", mailingname = "SF", registercapital = 5, Collect = true, link = "O'Neil" }), areas);
            // Expected: two region rows under A~, then the accountdate, the mailing name, Collect
            // 1 and capital 5. An initialdisc row must also have disc 90, the number in
            // brand_name's brackets, and cumkind 1.
            Is("2|2024-01-02|SF|1|5|90|1", "select (select count(*) from company where suser_id='A~' and compkind='区域'), accountdate, Mailingname, Collect, registercapital, (select disc from initialdisc where company_id='A~'), (select cumkind from initialdisc where company_id='A~') from company where company_no=" + agent);
            int city = Id("select company_no from company where company_id='C~'");
            // Expected: the retailer under the city, plus a shop R~SH whose company_h is the
            // returned id. Both must have six-character serial numbers.
            int shop = Add(L, "FRMTWOCOMPANY", M(new TwoCompany { company_id = "R" + u, company_na = "Retail" + u, accountdate = "2024-01-02", company_h = city, suser_id = "A" + u, askno = 3, salstatus = true, shopType1 = "T1", mEmail = "m@x", link = "O'Neil" }));
            Is("零售商|" + city + "|3|1|T1|m@x|6;分销店|" + shop + "|3|1||m@x|6", "select compkind, company_h, askno, salstatus, shoptype1, MEmail, len(serialnumber) from company where company_id in ('R~', 'R~SH') order by company_no");
            // The branch hangs under the retailer's number. whetheroffice true is stored as 1 and
            // shop_type lands in shoptype.
            int branch = Add(L, "FRMTWOCOMPSHOP", M(new TwoBranch { company_id = "R" + u + "01", company_na = "Branch", company_h = shop, whetheroffice = true, shoparea = 12.5m, shop_type = "Mall", link = "O'Neil" }));
            Is("分销店|1|12.5|Mall", "select compkind, whetheroffice, shoparea, shoptype from company where company_no=" + branch);
            // A direct company with one province row; the province row must carry busikind 直营 too.
            int direct = Add(L, "FRMBUSINESS", M(new BusiNess { company_id = "D" + u, company_na = "Direct" + u, accountdate = "2024-01-02", registercapital = 7, link = "O'Neil" }), Typed(AreaCols, new object[] { "Q" + u, "Prov", "0000", 0, -1 }));
            Is("直营|7|直营|Q~", "select a.busikind, a.registercapital, b.busikind as k, b.company_id from company as a join company as b on b.company_h=a.company_no where a.company_no=" + direct);
            // A direct shop. Its bracketed 80 must give disc 80 with cumkind 2, and a shop row
            // E~SH must be made.
            int dshop = Add(L, "FRMBUSISHOP", M(new BusiShop { company_id = "E" + u, company_na = "DShop" + u, accountdate = "2024-01-02", company_h = city, payer = "Payer", company_class = "K1", brand_name = "Brand" + u + "[80]", isMergePrint = true, blacklist = true, link = "O'Neil", companyType = "CT", empLast = "EL" }));
            Is("Payer|K1|1|1|CT|EL|80|2|分销店", "select payer, companyclass, isMergePrint, blacklist, CompanyType, empLast, (select disc from initialdisc where company_id='E~'), (select cumkind from initialdisc where company_id='E~'), (select compkind from company where company_id='E~SH') from company where company_no=" + dshop);
            // coperadeBrand_name and store_level must land in coperadeBrand_name and storeLevel.
            int dbranch = Add(L, "FRMBUSIBRANCH", M(new BusiBranch { company_id = "E" + u + "01", company_na = "DBranch", company_h = dshop, coperadeBrand_name = "Brand" + u, store_level = "A", salstatus = true, enableEmailSend = true, link = "O'Neil" }));
            Is("直营|Brand~|A|1|1", "select busikind, coperadeBrand_name, storeLevel, salstatus, EnableEmailSend from company where company_no=" + dbranch);

            // Dictionary rows get sequential ids in sheet order, AUTO0001 then AUTO0002.
            Add(L, "FRMPARA", ServiceFixture.Rows(new[] { "parament", "paratype" }, new object[] { "O'Para", "T" + u }, new object[] { "Parb", "T" + u }));
            Is("AUTO0001|O'Para;AUTO0002|Parb", "select paraId, parament from sparadictionary where paratype='T~' order by paraId");
            // Field2, Int_field1 and Int_field2 must land in areaCode, peiNum and
            // overProtectionNum.
            int limit = Add(L, "FRMAREARETURNLIMIT", new CommonData { Field1 = "O'Area", Field2 = "AC" + u, Int_field1 = 4, Int_field2 = 2 });
            Is("AC~|4|2", "select areaCode, peiNum, overProtectionNum from AreaReturnLimit where recid=" + limit);
            // A product kind is stored in SParaDictionary under the kind paratype, found by the
            // returned recid.
            int kind = Add(L, "FRMPRODKIND", new ProdKind { prodkind_id = "K" + u, prodkind_name = "Kind" + u });
            Is("K~|Kind~", "select paraId, parament from SParaDictionary where paratype='商品类别' and recid=" + kind);
            int series = Add(L, "FRMPRODSERIES", new ProdSeries { series_id = "S" + u, series_name = "Series" + u, brand_id = "B" + u, brand_name = "Brand" + u });
            Is("S~|Series~", "select series_id, series_name from brandseries where recid=" + series);
            // Only pJTongHe3 is set, so PJTongHe, PJTongHe2 and iislock must read 0. designproting
            // and profitproting land in designrt and profitrt.
            int product = Add(L, "FRMPRODUCT", M(new Product { product_id = "P" + u, brand_id = "B" + u, brand_name = "Brand" + u, englishname = "O'Neil", sizes = "52", costprice = 30, price = 99, pJTongHe3 = true, designproting = "D1", profitproting = "F1", productType1 = "T1" }));
            Is("O'Neil|52|30|99|0|0|1|D1|F1|T1|0", "select englishname, sizes, costprice, price, PJTongHe, PJTongHe2, PJTongHe3, designrt, profitrt, ProductType1, iislock from product where recid=" + product);

            // Two standard prices for the agent, listed in recid order.
            Add(L, "FRMCOMPANYSTANDPRICEEDIT", ServiceFixture.Rows(new[] { "onecompany_id", "product_id", "price", "cumkind" }, new object[] { "A" + u, "P" + u, 88, "1" }, new object[] { "A" + u, "P2" + u, 77, "1" }));
            Is("P~|88;P2~|77", "select product_id, price from tnomalset where onecompany_id='A~' and cumkind='1' order by recid");
            // A pact from 2024-01-01 to 2024-12-31 with one series line at 85.
            int pact = Add(L, "FRMCOMPANYPACTDISC", M(new ContractDisc { contractid = "H" + u, contractname = "O'Pact", contractkind = "正价", effstartdate = "2024-01-01", effenddate = "2024-12-31", company_id = "A" + u, cumkind = "1", brandname = "Brand" + u, contractstart = "2024-01", contractend = "2024-12" }),
                ServiceFixture.Rows(new[] { "brand_name", "prodseries_name", "product_id", "contractkind", "pricedisc" }, new object[] { "Brand" + u, "Series" + u, "", "正价", 85 }));
            Is("O'Pact|2024-12-31|85", "select contractname, effenddate, (select pricedisc from contractbrandseries where contractid='H~') from contractdisc where recid=" + pact);
            // A second pact for the same company and brand that starts 2024-06-01, inside H~'s
            // term, must be refused. Its sheet has columns but no rows.
            Assert.Contains("还未失效", Assert.Throws<SoapFault>(() => Add(L, "FRMCOMPANYPACTDISC", M(new ContractDisc { contractid = "I" + u, effstartdate = "2024-06-01", company_id = "A" + u, brandname = "Brand" + u }), ServiceFixture.Rows(new[] { "brand_name" }))).Message);
            // Kind 1 lines carry a product and kind 2 lines an area company; the check joins both
            // to the pact header.
            int promo = Add(L, "FRMCOMPANYPROMODISC", M(new PromoDisc { promoid = "M" + u, promoname = "O'Promo", effstartdate = "2024-01-01", effenddate = "2024-03-31" }),
                ServiceFixture.Rows(PromoCols,
                    new object[] { 1, "Brand" + u, "Series" + u, "P" + u, 70, "", "", "", 0, "" }, new object[] { 2, "", "", "", 0, "C" + u, "City", "R" + u, city, "A" + u }));
            Is("O'Promo|P~|70|R~|" + city, "select promoname, b.product_id, b.pricedisc, c.company_id, c.city_no from promodisc as a join promobrandseries as b on a.promoid=b.promoid join promoareacompany as c on a.promoid=c.promoid where a.recid=" + promo);

            int area = Add(L, "FRMAREA", new DownArea { area_id = "AR" + u, area_name = "O'Area" });
            Is("AR~", "select area_id from area where area_no=" + area);
            // The batch form gets an update statement in Field2; afterwards the credit row must
            // show 2000.
            Add(L, "FRMCREDITMANAGE", new CommonData { Field1 = "A" + u, Field2 = "否", Field3 = "1000", Field4 = "O'Agent" });
            Add(L, "FRMCREDITMANAGEBATCH", new CommonData { Field3 = "A" + u, Field2 = "update creditManage set creditStanding=2000 where consumer='A" + u + "'" });
            Is("O'Agent|否|2000", "select consumerName, isLock, creditStanding from creditManage where consumer='A~'");
            int supplier = Add(L, "FRMSUPPLIER", M(new DownSupplier { supplier_id = "V" + u, supplier_na = "Supp", corpaddr = "O'Neil Road" }));
            Is("V~|Supp", "select supplier_id, supplier_na from supplier where recid=" + supplier);
            // Two opening-stock rows for the same company, brand and year differ only in stype,
            // and both must be added.
            int storage = Add(L, "FRMSTORAGEINSOPEN", M(new AccountOpenStorage { company_id = "A" + u, brand_id = "B" + u, brand_name = "Brand" + u, syear = "2024", stype = "期初", sqty = 5, sprice = 50 }));
            Is("A~|5|50", "select company_id, sqty, sprice from AccountOpenStorage where recid=" + storage);
            int storage2 = Add(L, "FRMSTORAGEINSOPEN", M(new AccountOpenStorage { company_id = "A" + u, brand_id = "B" + u, brand_name = "Brand" + u, syear = "2024", stype = "O'Type", sqty = 6, sprice = 60 }));
            Is("O'Type|6", "select stype, sqty from AccountOpenStorage where recid=" + storage2);
            int bill = Add(L, "FRMVATBILLINAOPEN", new AccountOpenBill { peigoodlno = "G" + u, bankCertificate = "O'BC" });
            Is("G~|O'BC", "select peigoodlno, BankCertificate from AccountOpenBill where recid=" + bill);
            // getherDate must come back as the date 2024-03-01.
            int gather = Add(L, "FRMGATHERINGINAOPEN", new AccountOpenGetherRecord { company_id = "A" + u, getherDate = new DateTime(2024, 3, 1), getherprice = "300" });
            Is("A~|2024-03-01|300", "select company_id, getherDate, getherprice from AccountOpenGetherRecord where recid=" + gather);
            int express = Add(L, "FRMEXPRESSCOMPANY", new DownExpresscompany { expressname = "X" + u, expresstel = "1", expressman = "O'Man" });
            Is("X~|O'Man", "select expressname, expressman from expresscompany where recid=" + express);
            int deli = Add(L, "FRMDELIPERSON", new DownDeliperson { company_id = "R" + u, deliperson = "Li", linktel = "2", deliaddr = "O'Neil Road" });
            Is("R~|Li", "select company_id, deliperson from delivery where recid=" + deli);

            // Both the retailer and its shop must take suser_id D~ and provice_id Q~, while each
            // keeps its own company_h.
            Add(L, "FRMCUSTCHANGEBEAT", ServiceFixture.Rows(new[] { "suser_id", "provice_id", "provice_name", "area_id", "area_name", "belarea_name", "company_h", "company_no" }, new object[] { "D" + u, "Q" + u, "Prov", "", "", "O'East", city, shop }));
            Is("D~|Q~|" + city + ";D~|Q~|" + shop, "select suser_id, provice_id, company_h from company where company_id in ('R~', 'R~SH') order by company_no");
            // The discount row must carry the model's company as customer_id.
            Add(L, "FRMCONTROCTDISCOUNT", M(new ContractDisc { company_id = "A" + u, contractid = "H" + u }), ServiceFixture.Rows(DiscountCols, new object[] { "Brand" + u, "光学架", "月结", "30", "1", "100", "5", "", "85", "O'r" }));
            Is("A~|月结|85", "select customer_id, account_type, discount from ContractDiscount where contract_id='H~'");
            // Field4 and Field5 land in AverUnitPrice and StandardShowNum.
            int credit = Add(L, "FRMCREDITBASICALLOCIT", new CommonData { Field1 = "Brand" + u, Field2 = "O'Shop", Field3 = "A", Field4 = "120.5", Field5 = "10" });
            Is("Brand~|10|120.5", "select CooperativeBrand, StandardShowNum, AverUnitPrice from CreditBasicAllocat where recid=" + credit);
            // The same brand, shop and level again makes a second row with its own price; it does
            // not replace the first.
            int credit2 = Add(L, "FRMCREDITBASICALLOCIT", new CommonData { Field1 = "Brand" + u, Field2 = "O'Shop", Field3 = "A", Field4 = "99.5", Field5 = "10" });
            Is("99.5", "select AverUnitPrice from CreditBasicAllocat where recid=" + credit2);
            int commission = Add(L, "FRMCOMMISSIONSET", M(new CommissionSet { startdate = "2024-01-01", enddate = "2024-12-31", brand = "B" + u, salesNo = "U" + u, salesType = "O'T", saleSbalance = 2.5m }));
            Is("U~|2.5", "select salesID, saleSbalance from commissionSet where recid=" + commission);

            // Each cell holds its column name plus an apostrophe, except the id, the salstatus
            // text and company_h, which gets the city number.
            string[] up = { "company_id", "company_na", "company_name", "tel", "mobile", "link", "corpaddr", "beat_name", "beat_id", "sale_name", "sale_id", "cumtype", "intercondition", "deliverypriority", "salstatus", "MobileSend", "searchkeywords", "EmailSend", "EmailSend1", "provice_name", "provice_id", "area_name", "area_id", "belarea_name", "company_h" };
            Add(L, "FRMCOMPANYDATAUP1", null, ServiceFixture.Rows(up, up.Select(c => c == "company_id" ? "F" + u : c == "salstatus" ? "正常销售" : c == "company_h" ? (object)city : c + "'").ToArray()));
            // Expected: retailer F~ under the city, plus a shop whose company_h is F~'s
            // company_no, both with salstatus 1.
            Is("零售商|1|" + city + ";分销店|1|" + Id("select company_no from company where company_id='F~'"), "select compkind, salstatus, company_h from company where company_id like 'F~%' order by company_no");
            // Numeric columns get the city number, and Enable* and ifwinning get 是; every other
            // column gets its name plus an apostrophe.
            Add(L, "FRMCOMPANYDATAUP", null, ServiceFixture.Rows(UpCols, UpCols.Select(c => c == "company_id" ? "H" + u : c == "registercapital" || c == "storesnub" || c == "company_h" ? (object)city : c.StartsWith("Enable") || c == "ifwinning" ? "是" : c + "'").ToArray()));
            // H~ must be a direct retailer with the city number in storesnub and EnableMobileSend
            // 1. latentcompany_id must keep its text, apostrophe included.
            Is("零售商|直营|" + city + "|1|Latentcompany_id'", "select compkind, busikind, storesnub, EnableMobileSend, latentcompany_id from company where company_id='H~'");
            // Field1 holds the parent shop's number. The child gets SH appended to its id and
            // hangs under that shop.
            Add(L, "FRMCOMPANYDATACHILDUP", new CommonData { Field1 = Convert.ToString(shop) }, ServiceFixture.Rows(new[] { "company_id", "company_na", "tel", "link", "job", "mobile", "beat_name", "provice_name", "area_name" }, new object[] { "J" + u, "O'Child", "", "", "", "", "", "", "" }));
            Is("分销店|0|" + shop, "select compkind, whetheroffice, company_h from company where company_id='J~SH'");
            string[] all = { "company_id", "company_na", "whetheroffice", "district", "tel", "link", "job", "mobile", "shoparea", "salesmoney", "salesgrade", "mktgrade", "otherbrand", "cooperation", "lightbrand", "vmchance", "shoplocation", "thefloor", "brand_name", "brandbar", "brandadvert", "corpaddr", "beat_name", "provice_name", "area_name", "company_h" };
            // Two rows: J~SH, which already exists, and a new K~. whetheroffice 是 and 否 must
            // become 1 and 0, and shoparea takes the shop number.
            Add(L, "FRMCOMPANYDATACHILDALLUP", null, ServiceFixture.Rows(all, all.Select(c => c == "company_id" ? "J" + u + "SH" : c == "whetheroffice" ? "是" : c == "shoparea" || c == "salesmoney" || c == "company_h" ? (object)shop : c + "'").ToArray(), all.Select(c => c == "company_id" ? "K" + u : c == "whetheroffice" ? "否" : c == "shoparea" || c == "salesmoney" || c == "company_h" ? (object)shop : c + "'").ToArray()));
            Is("J~SH|1|" + shop + ";K~|0|" + shop, "select company_id, whetheroffice, shoparea from company where company_id in ('J~SH', 'K~') order by company_no");
        }

        [Fact]
        public void AddRecnoRefusesDuplicatesUnknownFormsAndStoredProcedureForms()
        {
            string login = fx.Login(), u = ServiceFixture.Key("", 8);
            // A first group. A second add with the same id must fail, and so must one with the
            // same name, whose fault must quote that name.
            Add(login, "FRMMATEGRP", new MateGrp { mategrp_id = "M" + u, mategrp_name = "Group " + u });
            SoapFault sameId = Assert.Throws<SoapFault>(() => Add(login, "FRMMATEGRP", new MateGrp { mategrp_id = "M" + u, mategrp_name = "Other " + u }));
            Assert.Contains("已经存在", sameId.Message);
            SoapFault sameName = Assert.Throws<SoapFault>(() => Add(login, "FRMMATEGRP", new MateGrp { mategrp_id = "N" + u, mategrp_name = "Group " + u }));
            Assert.Contains("Group " + u, sameName.Message);
            // Only the first group may exist after both refusals.
            Assert.Equal(1L, Convert.ToInt64(Scalar("select count(*) from mategrp where mategrp_name like '%" + u + "'")));

            // AddRecno answers an unknown form with a fault that names it.
            SoapFault unknown = Assert.Throws<SoapFault>(() => Add(login, "FRMNOSUCHFORM", new MateGrp()));
            Assert.Contains("FRMNOSUCHFORM不存在", unknown.Message);

            // This form's sheet needs a company_id column. The form reaches a stored procedure, so
            // its missing-procedure fault is expected.
            DataTable rows = new DataTable("FRMIMPORTDIRECTCUST");
            rows.Columns.Add("company_id");
            rows.Rows.Add("C" + u);
            SoapFault proc = Assert.Throws<SoapFault>(() => Add(login, "FRMIMPORTDIRECTCUST", new MateGrp(), ServiceFixture.Pack(rows)));
            Assert.Contains("Could not find stored procedure", proc.Message);
        }

        [Fact]
        public void EditRecnoUpdatesStockAndRenamesBrandEverywhere()
        {
            string login = fx.Login(), u = ServiceFixture.Key("", 8);
            fx.Exec("insert into stock(stock_id, stock_name, ifcalculate, tel, addr) values ('S" + u + "', 'Old', 0, '1', 'Old road')");
            // EditRecno must answer true and overwrite every sent field, with true stored as 1.
            Assert.Equal("true", ServiceFixture.Text(fx.Call(Svc, "EditRecno", "pUserLoginId", login, "tFrmName", "FRMSTOCK",
                "tZipByte1", Pack(new DownStock { stock_id = "S" + u, stock_name = "New", ifcalculate = true, tel = "2", addr = "New road" }), "tZipByte2", null, "tRetByte", null)));
            DataTable stock = fx.Query("select stock_name, ifcalculate, addr from stock where stock_id = 'S" + u + "'");
            Assert.Equal("New", stock.Rows[0]["stock_name"]);
            Assert.Equal(1, Convert.ToInt32(stock.Rows[0]["ifcalculate"]));
            Assert.Equal("New road", stock.Rows[0]["addr"]);

            // The brand name Old u also appears in a product, a series and one company's
            // comma-joined brand list.
            fx.Exec("insert into brand(brand_id, brand_name, showorder, ifshow) values ('B" + u + "', 'Old " + u + "', '1', 1)");
            int recid = Convert.ToInt32(Scalar("select recid from brand where brand_id = 'B" + u + "'"));
            fx.Exec("insert into product(product_id, brand_id, brand_name) values ('P" + u + "', 'B" + u + "', 'Old " + u + "')");
            fx.Exec("insert into brandseries(series_id, brand_id, brand_name) values ('R" + u + "', 'B" + u + "', 'Old " + u + "')");
            fx.Exec("insert into company(company_id, compkind, brand_name) values ('C" + u + "', '代理商', 'X,Old " + u + "')");
            // The form name goes as frmBrand, in mixed case.
            Assert.Equal("true", ServiceFixture.Text(fx.Call(Svc, "EditRecno", "pUserLoginId", login, "tFrmName", "frmBrand",
                "tZipByte1", Pack(new Brand { recid = recid, brand_id = "B" + u, brand_name = "New " + u, showorder = "9", ifshow = false }), "tZipByte2", null, "tRetByte", null)));
            DataTable brand = fx.Query("select brand_name, showorder, ifshow from brand where recid = " + recid);
            Assert.Equal("New " + u, brand.Rows[0]["brand_name"]);
            Assert.Equal("9", brand.Rows[0]["showorder"]);
            Assert.Equal(0, Convert.ToInt32(brand.Rows[0]["ifshow"]));
            Assert.Equal("New " + u, Scalar("select brand_name from product where product_id = 'P" + u + "'"));
            Assert.Equal("New " + u, Scalar("select brand_name from brandseries where series_id = 'R" + u + "'"));
            // Only the matching item of the list changes, so X,Old u becomes X,New u.
            Assert.Equal("X,New " + u, Scalar("select brand_name from company where company_id = 'C" + u + "'"));
        }

        [Fact]
        public void EditRecnoUpdatesEachFormsRows()
        {
            string u = k;
            // Seed supplies the company trees, brand, series and product.
            Seed();
            int agent = Id("select company_no from company where company_id='A~'"), city = Id("select company_no from company where company_id='C~'");
            // The branches made below must copy this beat_name from D~.
            Ex("update company set beat_name='华东区' where company_id='D~'");
            Edit("FRMBRANCHINPUT", null, ServiceFixture.Rows(new[] { "company_id", "branch_id", "branch_name", "tel", "link", "corpaddr" }, new object[] { "D" + u, "D" + u + "B", "Branch", "1", "Li", "Road" }));
            // D~_% matches D~ followed by at least one character, since _ matches exactly one. Two
            // rows are expected. One is a head row D~000 with D~'s name and whetheroffice 1; the
            // other is the new branch D~B. Both must have D~'s beat_name and beat_id CHN_E.
            Is("D~000|NameD~|1|华东区|CHN_E;D~B|Branch|0|华东区|CHN_E", "select company_id, company_na, whetheroffice, beat_name, beat_id from company where company_id like 'D~_%' and compkind='分销店' order by company_id");
            // A region sheet row N~ with company_no -1, recnstatus 1 and select_log true.
            // Afterwards N~ must hang under the agent, and disc must be 95.
            Edit("FRMONECOMPANY", M(new OneCompany { company_id = "A" + u, company_no = agent, company_na = "Agent", accountdate = "2024-02-01", mailingname = "EMS", brand_name = "Brand" + u + "[95]" }),
                Typed(new[] { "company_id", "company_na", "area_id", "company_h", "company_no", "recnstatus", "select_log" }, new object[] { "N" + u, "New", "0000", agent, -1, 1, true }));
            Is("Agent|2024-02-01|EMS|95|" + agent, "select company_na, accountdate, Mailingname, (select disc from initialdisc where company_id='A~'), (select company_h from company where company_id='N~') from company where company_id='A~'");
            // A blank sheet row with recnstatus 0 and select_log false adds nothing. Names with
            // apostrophes must be stored intact, and disc must stay 95.
            Edit("FRMONECOMPANY", M(new OneCompany { company_id = "A" + u, company_no = agent, company_na = "O'Neil" + u, accountdate = "2024-02-01", link = "O'Neil", brand_name = "Brand" + u + "[95]" }),
                Typed(new[] { "company_id", "company_na", "area_id", "company_h", "company_no", "recnstatus", "select_log" }, new object[] { "", "", "0000", 0, 0, 0, false }));
            Is("O'Neil~|O'Neil|95", "select company_na, link, (select disc from initialdisc where company_id='A~') from company where company_id='A~'");
            Edit("FRMTWOCOMPANY", M(new TwoCompany { company_id = "R" + u, company_na = "Retail", accountdate = "2024-02-01", company_h = city, askno = 4, salstatus = false, shopType1 = "T2" }));
            Is("Retail|4|0|T2", "select company_na, askno, salstatus, shoptype1 from company where company_id='R~'");
            Edit("FRMTWOCOMPSHOP", M(new TwoBranch { company_id = "R" + u + "SH", company_na = "Shop", shoparea = 20, shop_type = "Street" }));
            Is("Shop|20|Street", "select company_na, shoparea, shoptype from company where company_id='R~SH'");
            Edit("FRMBUSINESS", M(new BusiNess { company_id = "D" + u, company_na = "Direct", accountdate = "2024-02-01", registercapital = 9 }), Typed(new[] { "company_id", "company_na", "area_id", "company_h", "company_no", "recnstatus", "select_log" }, new object[] { "", "", "0000", 0, 0, 0, false }));
            Is("Direct|9", "select company_na, registercapital from company where company_id='D~'");
            Edit("FRMBUSISHOP", M(new BusiShop { company_id = "E" + u, company_na = "DShop", accountdate = "2024-02-01", payer = "Payer", sale_id = "U2", beat_id = "BT2", brand_name = "Brand" + u + "[70]" }));
            // Editing the direct shop gives it and its branch E~01 sale_id U2 and suser_id BT2.
            // payer and disc 70 stay on E~ only.
            Is("E~|Payer|U2|BT2|70;E~01||U2|BT2|", "select company_id, payer, sale_id, suser_id, (select disc from initialdisc as d where d.company_id=company.company_id) from company where company_id like 'E~%' order by company_id");
            Edit("FRMBUSIBRANCH", M(new BusiBranch { company_id = "E" + u + "01", company_na = "DBranch", coperadeBrand_name = "X", store_level = "B", salstatus = true }));
            Is("DBranch|X|B|1", "select company_na, coperadeBrand_name, storeLevel, salstatus from company where company_id='E~01'");

            // Reference rows for the limit, group and product edits below; P~ belongs to group
            // Grp~.
            Ex("insert into AreaReturnLimit(areaCode, areaName) values ('AC~', 'Area')", "insert into mategrp(mategrp_id, mategrp_name) values ('G~', 'Grp~')", "update product set materialgroup='Grp~' where product_id='P~'");
            Edit("FRMAREARETURNLIMIT", new CommonData { Field2 = "AC" + u, Int_field1 = 6, Int_field3 = 3 });
            Is("6|3", "select peiNum, overProtectionNum from AreaReturnLimit where areaCode='AC~'");
            Edit("FRMMATEGRP", new MateGrp { mategrp_id = "G" + u, mategrp_name = "Grp2" + u });
            // Renaming a group must rename it in product.materialgroup too.
            Is("Grp2~|Grp2~", "select mategrp_name, (select materialgroup from product where product_id='P~') from mategrp where mategrp_id='G~'");
            Edit("FRMPRODKIND", new ProdKind { prodkind_id = "K" + u, prodkind_name = "Kind2" + u });
            // Renaming a kind must rename product.prodkind_name too.
            Is("Kind2~|Kind2~", "select parament, (select prodkind_name from product where product_id='P~') from SParaDictionary where paraId='K~'");
            Ex("insert into contractdisc(contractid, company_id, brandname, effstartdate, effenddate) values ('H~', 'A~', 'Brand~', '2024-01-01', '2024-12-31')",
                "insert into contractbrandseries(contractid, brand_name, prodseries_name, pricedisc) values ('H~', 'Brand~', 'Series~', 80)",
                "insert into promodisc(promoid, promoname) values ('M~', 'Promo')", "insert into promobrandseries(promoid, brand_name, prodseries_name) values ('M~', 'Brand~', 'Series~')",
                "insert into brandseries(series_id, series_name, brand_id, brand_name) values ('S~', 'Series~', 'B2~', 'Brand2~')");
            // The recid picks B~'s series. The rename must reach the product, contract and
            // promotion lines, while the B2~ series with the same id keeps Series~.
            Edit("FRMPRODSERIES", new ProdSeries { recid = Id("select recid from brandseries where brand_id='B~'"), series_id = "S" + u, series_name = "Series2", brand_id = "B" + u, brand_name = "Brand" + u });
            Is("Series2|Series2|Series2|Series2|Series~", "select series_name, (select prodseries_name from product where product_id='P~'), (select prodseries_name from contractbrandseries where contractid='H~'), (select prodseries_name from promobrandseries where promoid='M~'), (select series_name from brandseries where brand_id='B2~') from brandseries where brand_id='B~'");
            // iislock and pJTongHe3 set to true must read 1.
            Edit("FRMPRODUCT", M(new Product { product_id = "P" + u, product_name = "Name2", englishname = "Eng2", costprice = 40, iislock = true, pJTongHe3 = true, BabyTitle = "Baby" }));
            Is("Name2|Eng2|40|1|1|Baby", "select product_name, englishname, costprice, iislock, PJTongHe3, BabyTitle from product where product_id='P~'");
            // The pact moves to 2025, and its lines are replaced by one for P~ at 75.
            Edit("FRMCOMPANYPACTDISC", M(new ContractDisc { recid = Id("select recid from contractdisc where contractid='H~'").ToString(), contractid = "H" + u, contractname = "Pact2", company_id = "A" + u, brandname = "Brand" + u, effstartdate = "2025-01-01", effenddate = "2025-12-31" }),
                ServiceFixture.Rows(new[] { "brand_name", "prodseries_name", "product_id", "contractkind", "pricedisc" }, new object[] { "Brand" + u, "Series2", "P" + u, "正价", 75 }));
            Is("Pact2|2025-01-01|P~|75", "select contractname, effstartdate, product_id, pricedisc from contractdisc as a join contractbrandseries as b on a.contractid=b.contractid where a.contractid='H~'");
            // Apostrophes in the series and pact names must survive in both the header and the
            // lines.
            Edit("FRMCOMPANYPACTDISC", M(new ContractDisc { recid = Id("select recid from contractdisc where contractid='H~'").ToString(), contractid = "H" + u, contractname = "Men's Pact", company_id = "A" + u, brandname = "Brand" + u, effstartdate = "2025-01-01", effenddate = "2025-12-31" }),
                ServiceFixture.Rows(new[] { "brand_name", "prodseries_name", "product_id", "contractkind", "pricedisc" }, new object[] { "Brand" + u, "Men's", "P" + u, "正价", 70 }));
            Is("Men's|70|Men's Pact", "select prodseries_name, pricedisc, (select contractname from contractdisc where contractid='H~') from contractbrandseries where contractid='H~'");
            // Another pact, G~, for the same company and brand starts 2023-01-01 with no end.
            // Moving H~ into 2022 must be refused with the date fault.
            Ex("insert into contractdisc(contractid, company_id, brandname, effstartdate) values ('G~', 'A~', 'Brand~', '2023-01-01')");
            Assert.Contains("生效日期错误", Assert.Throws<SoapFault>(() => Edit("FRMCOMPANYPACTDISC", M(new ContractDisc { recid = Id("select recid from contractdisc where contractid='H~'").ToString(), contractid = "H" + u, company_id = "A" + u, brandname = "Brand" + u, effstartdate = "2022-06-01", effenddate = "2022-12-31" }),
                ServiceFixture.Rows(new[] { "brand_name", "prodseries_name", "product_id", "contractkind", "pricedisc" }, new object[] { "Brand" + u, "Men's", "P" + u, "正价", 70 }))).Message);
            // Discount rows are replaced: only the new one, at 90, may remain for H~.
            Edit("FRMCONTROCTDISCOUNT", M(new ContractDisc { contractid = "H" + u, company_id = "A" + u, brandname = "Brand" + u }), ServiceFixture.Rows(DiscountCols, new object[] { "Brand" + u, "", "月结", "", "", "", "", "", "90", "" }));
            Is("A~|月结|90", "select customer_id, account_type, discount from ContractDiscount where contract_id='H~'");
            // The promo lines are replaced too, and price 60 is expected.
            Edit("FRMCOMPANYPROMODISC", M(new PromoDisc { promoid = "M" + u, promoname = "Promo2", effstartdate = "2024-01-01", effenddate = "2024-02-01" }), ServiceFixture.Rows(PromoCols,
                new object[] { 1, "Brand" + u, "", "P" + u, 60, "", "", "", 0, "" }, new object[] { 2, "", "", "", 0, "C" + u, "City", "R" + u, city, "A" + u }));
            Is("Promo2|P~|60|R~", "select promoname, b.product_id, b.pricedisc, c.company_id from promodisc as a join promobrandseries as b on a.promoid=b.promoid join promoareacompany as c on a.promoid=c.promoid where a.promoid='M~'");

            // Plain rows for the simple edits below; each is found afterwards by its key.
            Ex("insert into area(area_id, area_name, area_h) values ('AR~', 'Area', 0)", "insert into creditManage(consumer, isLock, creditStanding) values ('A~', '否', 1)", "insert into supplier(supplier_id, supplier_na) values ('V~', 'Supp')",
                "insert into expresscompany(expressname) values ('X~')", "insert into expressprice(expressname) values ('X~')", "insert into delivery(company_id, deliperson) values ('R~', 'Li')",
                "insert into AccountOpenStorage(stype, syear, company_id, brand_id, sqty, sprice) values ('期初', '2024', 'A~', 'B~', 1, 10)", "insert into AccountOpenBill(peigoodlno, BankCertificate) values ('G~', 'BC1')",
                "insert into AccountOpenGetherRecord(company_id, getherprice) values ('A~', 1)", "insert into CreditBasicAllocat(CooperativeBrand, StoreKind, StoreLevel, StandardShowNum, AverUnitPrice) values ('Brand~', '专卖', 'A', 10, 100)",
                "insert into commissionSet(salesID, saleSbalance) values ('U~', 1)");
            // The area edit is keyed by area_no, not recid.
            Edit("FRMAREA", new DownArea { area_no = Id("select area_no from area where area_id='AR~'"), area_id = "AR" + u, area_name = "Area2" });
            Is("Area2", "select area_name from area where area_id='AR~'");
            // The credit row is found by consumer in Field1; Field2 and Field3 set isLock and
            // creditStanding.
            Edit("FRMCREDITMANAGE", new CommonData { Field1 = "A" + u, Field2 = "是", Field3 = "500" });
            Is("是|500", "select isLock, creditStanding from creditManage where consumer='A~'");
            // Only supplier_na and link are set; M sends the other text fields as empty strings.
            Edit("FRMSUPPLIER", M(new DownSupplier { recid = Id("select recid from supplier where supplier_id='V~'"), supplier_na = "Supp2", link = "Wang" }));
            Is("Supp2|Wang", "select supplier_na, link from supplier where supplier_id='V~'");
            // Renaming an express company must rename its expressprice row too, so the count under
            // Y~ is 1.
            Edit("FRMEXPRESSCOMPANY", new DownExpresscompany { recid = Id("select recid from expresscompany where expressname='X~'"), expressname = "Y" + u, expresstel = "2", expressman = "Man" });
            Is("Y~|Man|1", "select expressname, expressman, (select count(*) from expressprice where expressname='Y~') from expresscompany where expressname='Y~'");
            Edit("FRMDELIPERSON", new DownDeliperson { recid = Id("select recid from delivery where company_id='R~'"), company_id = "R" + u, deliperson = "Zhao", linktel = "3", deliaddr = "Street" });
            Is("Zhao|Street", "select deliperson, deliaddr from delivery where company_id='R~'");
            // There is no recid: the opening-stock row is found by stype, company and brand.
            Edit("FRMSTORAGEINSOPEN", M(new AccountOpenStorage { stype = "期初", company_id = "A" + u, brand_id = "B" + u, sqty = 8, sprice = 80 }));
            Is("8|80", "select sqty, sprice from AccountOpenStorage where company_id='A~'");
            Edit("FRMVATBILLINAOPEN", new AccountOpenBill { peigoodlno = "G" + u, bankCertificate = "BC2" });
            Is("BC2", "select BankCertificate from AccountOpenBill where peigoodlno='G~'");
            // Found by recid, the row's company_id changes to AB-T~ along with its date and
            // amount.
            Edit("FRMGATHERINGINAOPEN", new AccountOpenGetherRecord { recid = Id("select recid from AccountOpenGetherRecord where company_id='A~'"), company_id = "AB-T" + u, getherDate = new DateTime(2024, 4, 1), getherprice = "400" });
            Is("2024-04-01|400", "select getherDate, getherprice from AccountOpenGetherRecord where company_id='AB-T~'");
            // Field6 carries the recid of the row to change.
            Edit("FRMCREDITBASICALLOCIT", new CommonData { Field1 = "Brand" + u, Field2 = "专卖", Field3 = "B", Field4 = "150", Field5 = "12", Field6 = Id("select recid from CreditBasicAllocat where CooperativeBrand='Brand~'").ToString() });
            Is("B|12|150", "select StoreLevel, StandardShowNum, AverUnitPrice from CreditBasicAllocat where CooperativeBrand='Brand~'");
            Edit("FRMCOMMISSIONSET", M(new CommissionSet { recid = Id("select recid from commissionSet where salesID='U~'"), startdate = "2024-01-01", enddate = "2024-06-30", brand = "B" + u, salesNo = "U" + u, saleSbalance = 3 }));
            Is("2024-06-30|B~|3", "select enddate, brand, saleSbalance from commissionSet where salesID='U~'");

            Ex("insert into PriceConfig(KA, compkind, brand_id, glasspflood, year) values ('KA', '批发', 'Brand~', '光学架', '2024')");
            // The sheet row matches the seeded row by KA, compkind, brand_id, glasspflood and
            // year, and sets its price.
            Edit("FRMPRICECONFIG", new CommonData(), ServiceFixture.Rows(new[] { "KA", "compkind", "brand_id", "glasspflood", "year", "price" }, new object[] { "KA", "批发", "Brand" + u, "光学架", "2024", "120" }));
            Is("120", "select price from PriceConfig where brand_id='Brand~'");
            string[] pay = { "Year", "Month", "NO", "Name", "Amount" };
            Edit("FRMSALARY_UPLOAD", new CommonData(), ServiceFixture.Rows(pay, new object[] { "2024", "5", "N" + u, "Li", "3000" }));
            // A second upload for the same year, month and NO replaces the amount (3000, then
            // 3100), and a Salary log row must exist for that NO.
            Edit("FRMSALARY_UPLOAD", new CommonData(), ServiceFixture.Rows(pay, new object[] { "2024", "5", "N" + u, "Li", "3100" }));
            Is("3100|已导入", "select Amount, (select content1 from Logs where TypeNo='Salary' and content5='N~') from Salary where NO='N~'");
            // Two rows in one upload: one updates N~ and one adds O~, both with apostrophes in the
            // name.
            Edit("FRMSALARY_UPLOAD", new CommonData(), ServiceFixture.Rows(pay, new object[] { "2024", "5", "N" + u, "O'Neil", "3200" }, new object[] { "2024", "5", "O" + u, "O'Neil", "900" }));
            Is("O'Neil|3200;O'Neil|900", "select Name, Amount from Salary where NO in ('N~', 'O~') order by NO");
            // Commissions go to the Commision table and write their count into content2 of the
            // same Salary log row.
            Edit("FRMCOMMISION_UPLOAD", new CommonData(), ServiceFixture.Rows(pay, new object[] { "2024", "5", "N" + u, "Li", "200" }));
            Is("200|已导入记录：1条", "select Amount, (select content2 from Logs where TypeNo='Salary' and content5='N~') from Commision where NO='N~'");
            // Sending must set Tigger1 to 1 on the log row for that NO.
            Edit("FRMSALARY_SEND", new CommonData { Field1 = "One" }, ServiceFixture.Rows(new[] { "content3", "content4", "content5" }, new object[] { "2024", "5", "N" + u }));
            Is("1", "select Tigger1 from Logs where TypeNo='Salary' and content5='N~'");

            // Product update by sheet: price, box and year are set from the row.
            Edit("FRMPRODUCTPDUPDATE", null, ServiceFixture.Rows(new[] { "product_id", "productPrice", "glassesBox", "publishYM", "seriesName" }, new object[] { "P" + u, "130", "BOX1", "2025", "" }));
            Is("130|BOX1|2025", "select price, mirrorboxid, productyear from product where product_id='P~'");
            // Empty cells leave their columns as they are, so price stays 130 while the series is
            // set.
            Edit("FRMPRODUCTPDUPDATE", null, ServiceFixture.Rows(new[] { "product_id", "productPrice", "glassesBox", "publishYM", "seriesName" }, new object[] { "P" + u, "", "", "", "Men's" }));
            Is("130|Men's", "select price, prodseries_name from product where product_id='P~'");
            // Field1 is recorded as the creator of a productType1History row, together with the
            // new type.
            Edit("FRMPRODUCTTYPE1UPDATE", new CommonData { Field1 = "tester" }, ServiceFixture.Rows(new[] { "productID", "productType1" }, new object[] { "P" + u, "T9" }));
            Is("T9|tester|T9", "select ProductType1, (select creator from productType1History where productID='P~'), (select productTyp1 from productType1History where productID='P~') from product where product_id='P~'");
            // An empty designrt is sent with producttype and profitrt; the check covers only the
            // latter two.
            Edit("FRMPRODUCTPD", null, ServiceFixture.Rows(new[] { "product_id", "producttype", "designrt", "profitrt" }, new object[] { "P" + u, "新品", "", "30%" }));
            Is("新品|30%", "select producttype, profitrt from product where product_id='P~'");
            // Here the cells are bare column names, so company_na and companyclass take their own
            // names. EnableMobileSend 是 gives 1, while EnableEmailSend, holding its own name,
            // gives 0.
            Edit("FRMCOMPANYDATAUP", null, ServiceFixture.Rows(UpCols, UpCols.Select(c => c == "company_id" ? "E" + u : c == "registercapital" || c == "storesnub" || c == "company_h" ? (object)city : c == "EnableMobileSend" ? "是" : c).ToArray()));
            Is("company_na|" + city + "|1|0|companyclass", "select company_na, storesnub, EnableMobileSend, EnableEmailSend, companyclass from company where company_id='E~'");
        }

        [Fact]
        public void BranchInputTakesARetailerAddedByItsForm()
        {
            // Retailer R~ comes from its own form, with no parent number.
            Add(L, "FRMTWOCOMPANY", M(new TwoCompany { company_id = "R" + k, company_na = "Retail" + k, accountdate = "2024-01-02", suser_id = "A" + k }));
            Edit("FRMBRANCHINPUT", null, ServiceFixture.Rows(new[] { "company_id", "branch_id", "branch_name", "tel", "link", "corpaddr" }, new object[] { "R" + k, "R" + k + "B", "Branch", "1", "Li", "Road" }));
            // The branch must be made as a shop under R~.
            Is("Branch|分销店", "select company_na, compkind from company where company_id='R~B'");
            // The doubled quote writes O'Neil as R~'s company_name.
            Ex("update company set company_name='O''Neil' where company_id='R~'");
            Edit("FRMBRANCHINPUT", null, ServiceFixture.Rows(new[] { "company_id", "branch_id", "branch_name", "tel", "link", "corpaddr" }, new object[] { "R" + k, "R" + k + "C", "O'Neil's", "1", "Li", "Road" }));
            Edit("FRMBRANCHINPUT", null, ServiceFixture.Rows(new[] { "company_id", "branch_id", "branch_name", "tel", "link", "corpaddr" }, new object[] { "R" + k, "R" + k + "B", "O'Neil", "1", "Li", "Road" }));
            // The new branch R~C copies R~'s company_name, while the update to the existing R~B
            // leaves its empty company_name as it was.
            Is("O'Neil|;O'Neil's|O'Neil", "select company_na, company_name from company where company_id in ('R~B', 'R~C') order by company_id");
        }

        [Fact]
        public void EditRecnoRefusesATakenBrandNameAndAnswersFalseForUnknownForms()
        {
            string login = fx.Login(), u = ServiceFixture.Key("", 8);
            fx.Exec("insert into brand(brand_id, brand_name, showorder, ifshow) values ('A" + u + "', 'First " + u + "', '1', 1)");
            fx.Exec("insert into brand(brand_id, brand_name, showorder, ifshow) values ('B" + u + "', 'Second " + u + "', '1', 1)");
            int recid = Convert.ToInt32(Scalar("select recid from brand where brand_id = 'B" + u + "'"));
            // Renaming B~ to the first brand's name must be refused, and the name must stay as it
            // was.
            SoapFault taken = Assert.Throws<SoapFault>(() => fx.Call(Svc, "EditRecno", "pUserLoginId", login, "tFrmName", "FRMBRAND",
                "tZipByte1", Pack(new Brand { recid = recid, brand_id = "B" + u, brand_name = "First " + u, showorder = "1", ifshow = true }), "tZipByte2", null, "tRetByte", null));
            Assert.Contains("已经存在", taken.Message);
            Assert.Equal("Second " + u, Scalar("select brand_name from brand where recid = " + recid));

            // An unknown form is not a fault for EditRecno; the result is the text false.
            Assert.Equal("false", ServiceFixture.Text(fx.Call(Svc, "EditRecno", "pUserLoginId", login, "tFrmName", "FRMNOSUCHFORM",
                "tZipByte1", null, "tZipByte2", null, "tRetByte", null)));
        }

        [Fact]
        public void DeleteRecnoDeletesStockAndMaterialGroup()
        {
            string login = fx.Login(), u = ServiceFixture.Key("", 8);
            fx.Exec("insert into stock(stock_id, stock_name) values ('S" + u + "', 'Stock')");
            fx.Exec("insert into mategrp(mategrp_id, mategrp_name) values ('M" + u + "', 'Group " + u + "')");
            // The form name goes as frmStock with a trailing space and mixed case and must still
            // delete. The group is deleted by its name.
            Assert.Equal("true", ServiceFixture.Text(fx.Call(Svc, "DeleteRecno", "pUserLoginId", login, "tFrmName", "frmStock ", "tFilterArray", new[] { "S" + u })));
            Assert.Equal("true", ServiceFixture.Text(fx.Call(Svc, "DeleteRecno", "pUserLoginId", login, "tFrmName", "FRMMATEGRP", "tFilterArray", new[] { "Group " + u })));
            Assert.Empty(fx.Query("select * from stock where stock_id = 'S" + u + "'").Rows);
            Assert.Empty(fx.Query("select * from mategrp where mategrp_id = 'M" + u + "'").Rows);
        }

        [Fact]
        public void DeleteRecnoDeletesEachFormsRows()
        {
            Seed();
            // One row per form for the delete walk; ContractDiscount gets two contracts, H~ and
            // I~.
            Ex("insert into tnomalset(onecompany_id, product_id, cumkind) values ('A~', 'P~', '1')", "insert into tnomalset(onecompany_id, product_id, cumkind) values ('A~', 'P2~', '1')",
                "insert into contractdisc(contractid, brandname, effstartdate, effenddate) values ('H~', 'Brand~', '2024-01-01', '2024-12-31')", "insert into contractbrandseries(contractid, brand_name) values ('H~', 'Brand~')",
                "insert into ContractDiscount(contract_id, brand) values ('H~', 'Brand~')", "insert into ContractDiscount(contract_id, brand) values ('I~', 'Brand~')",
                "insert into promodisc(promoid) values ('M~')", "insert into promobrandseries(promoid) values ('M~')", "insert into promoareacompany(promoid) values ('M~')",
                "insert into area(area_id) values ('AR~')", "insert into creditManage(consumer) values ('A~')", "insert into supplier(supplier_id) values ('V~')", "insert into expresscompany(expressname) values ('X~')",
                "insert into delivery(company_id) values ('R~')", "insert into AccountOpenStorage(company_id) values ('A~')", "insert into AccountOpenGetherRecord(company_id) values ('A~')",
                "insert into CreditBasicAllocat(CooperativeBrand, StoreKind, StoreLevel, StandardShowNum, AverUnitPrice) values ('Brand~', '专卖', 'A', 10, 100.5)", "insert into commissionSet(salesID) values ('U~')");
            // The agent still has retailers under it, so deleting it first must be refused.
            Assert.Contains("零售商资料", Assert.Throws<SoapFault>(() => Del("FRMONECOMPANY", "A~")).Message);
            // Children go before parents: shop, retailer, agent, then the direct branch, shop and
            // company. The other entries delete by the keys that follow the form name.
            foreach (string[] d in new[] { new[] { "FRMTWOCOMPSHOP", "R~SH" }, new[] { "FRMTWOCOMPANY", "R~" }, new[] { "FRMONECOMPANY", "A~" }, new[] { "FRMBUSIBRANCH", "E~01" }, new[] { "FRMBUSISHOP", "E~" }, new[] { "FRMBUSINESS", "D~" },
                new[] { "FRMPRODUCT", "P~" }, new[] { "FRMPRODKIND", "K~", "Kind~" }, new[] { "FRMPRODSERIES", "S~", "Series~", "Brand~" }, new[] { "FRMCOMPANYSTANDPRICEEDIT", "A~", "P~", "1" }, new[] { "FRMCOMPANYSTANDARDPRICE", "A~", "1" },
                new[] { "FRMCOMPANYPACTDISC", "H~", "Brand~", "2024-01-01", "2024-12-31" }, new[] { "FRMCOMPANYPROMODISC", "M~" }, new[] { "FRMCREDITMANAGE", "A~" }, new[] { "FRMSUPPLIER", "V~" },
                new[] { "FRMCREDITBASICALLOCIT", "Brand~", "专卖", "A", "10", "100.5" } })
                Del(d[0], d.Skip(1).ToArray());
            // '_~%' matches one character, then k, then anything. The company count must be 0
            // although P~, C~, Q~ and W~ are never named, so deleting an agent must also remove
            // its regions. Every count is 0 except the fifth, which is contract I~'s discount row;
            // the loop below removes it.
            Is("0|0|0|0|1|0|0|0|0|0|0", "select (select count(*) from company where company_id like '_~%'), (select count(*) from product where product_id='P~'), (select count(*) from SParaDictionary where paraId='K~'), (select count(*) from brandseries where series_id='S~'), "
                + "(select count(*) from ContractDiscount where contract_id like '_~'), (select count(*) from tnomalset where onecompany_id='A~'), (select count(*) from contractdisc where contractid='H~') + (select count(*) from contractbrandseries where contractid='H~'), "
                + "(select count(*) from promodisc where promoid='M~') + (select count(*) from promobrandseries where promoid='M~') + (select count(*) from promoareacompany where promoid='M~'), "
                + "(select count(*) from creditManage where consumer='A~'), (select count(*) from supplier where supplier_id='V~'), (select count(*) from CreditBasicAllocat where CooperativeBrand='Brand~')");
            // Each entry is a table with its filter, the form, and optionally the key column. Id
            // reads the key that DeleteRecno gets, and the filter must then match no row.
            foreach (string t in new[] { "area where area_id='AR~'|FRMAREA|area_no", "expresscompany where expressname='X~'|FRMEXPRESSCOMPANY", "delivery where company_id='R~'|FRMDELIPERSON", "AccountOpenStorage where company_id='A~'|FRMSTORAGEINSOPEN",
                "AccountOpenGetherRecord where company_id='A~'|FRMGATHERINGINAOPEN", "ContractDiscount where contract_id='I~'|FRMCONSTRACTDELETE", "commissionSet where salesID='U~'|FRMCOMMISSIONSET" })
            {
                string[] p = t.Split('|');
                Del(p[1], Id("select " + (p.Length > 2 ? p[2] : "recid") + " from " + p[0]).ToString());
                Is("0", "select count(*) from " + p[0]);
            }
        }

        [Fact]
        public void DeleteRecnoRefusesRowsInUseAndUnknownForms()
        {
            string login = fx.Login(), u = ServiceFixture.Key("", 8);
            fx.Exec("insert into stock(stock_id, stock_name) values ('S" + u + "', 'Stock')");
            // A dispatch row that uses the stock must block its delete.
            fx.Exec("insert into dpatch(stock_id, product_id) values ('S" + u + "', 'P" + u + "')");
            SoapFault stock = Assert.Throws<SoapFault>(() => fx.Call(Svc, "DeleteRecno", "pUserLoginId", login, "tFrmName", "FRMSTOCK", "tFilterArray", new[] { "S" + u }));
            Assert.Contains("该仓库已有发货数据", stock.Message);
            Assert.Single(fx.Query("select * from stock where stock_id = 'S" + u + "'").Rows);

            fx.Exec("insert into mategrp(mategrp_id, mategrp_name) values ('M" + u + "', 'Group " + u + "')");
            // A product in the group blocks deleting the group.
            fx.Exec("insert into product(product_id, materialgroup) values ('P" + u + "', 'Group " + u + "')");
            SoapFault group = Assert.Throws<SoapFault>(() => fx.Call(Svc, "DeleteRecno", "pUserLoginId", login, "tFrmName", "FRMMATEGRP", "tFilterArray", new[] { "Group " + u }));
            Assert.Contains("产品资料已存在该数据", group.Message);
            Assert.Single(fx.Query("select * from mategrp where mategrp_id = 'M" + u + "'").Rows);

            fx.Exec("insert into brand(brand_id, brand_name) values ('B" + u + "', 'Brand " + u + "')");
            // A product of the brand blocks deleting the brand.
            fx.Exec("insert into product(product_id, brand_id, brand_name) values ('Q" + u + "', 'B" + u + "', 'Brand " + u + "')");
            SoapFault brand = Assert.Throws<SoapFault>(() => fx.Call(Svc, "DeleteRecno", "pUserLoginId", login, "tFrmName", "FRMBRAND", "tFilterArray", new[] { "B" + u }));
            Assert.Contains("商品资料已存在该数据", brand.Message);
            Assert.Single(fx.Query("select * from brand where brand_id = 'B" + u + "'").Rows);

            // Unlike EditRecno, DeleteRecno answers an unknown form with a fault.
            SoapFault unknown = Assert.Throws<SoapFault>(() => fx.Call(Svc, "DeleteRecno", "pUserLoginId", login, "tFrmName", "FRMNOSUCHFORM", "tFilterArray", new[] { "x" }));
            Assert.Contains("FRMNOSUCHFORM不存在", unknown.Message);
        }

        [Fact]
        public void DownLoadFilterListsEachFormsRows()
        {
            Seed();
            // Users, rights, an area with a sub-area, prices, contracts, promotions and the other
            // rows that the listed forms read.
            Ex("insert into suser(suser_id, suser_name, showtree, remark, parentna, suser_pass, sex, upstatus) values ('U~', 'Sales~', '0', '总公司', '业务', 'pw', '男', 1)", "insert into rights(suser_id, FunCode) values ('U~', 'F~')",
                "insert into FunctionList(FunCode, FunNameChs) values ('F~', 'Fun~')", "insert into area(area_id, area_name, area_h) values ('AR~', 'Area~', 0)", "insert into area(area_id, area_name, area_h) select 'AS~', 'Sub~', area_no from area where area_id='AR~'",
                "insert into AreaReturnLimit(areaCode, peiNum) values ('AC~', 4)", "insert into mategrp(mategrp_id, mategrp_name) values ('G~', 'Grp~')", "insert into productType1History(productID, creator, productTyp1) values ('P~', 'tester', 'T1')",
                "insert into ProductPicture(FileName) values ('P~')", "insert into product(product_id, product_name, brand_name, prodseries_name, materialgroup) values ('P2~', 'Name2~', 'Brand~', 'Series~', '面架成品')",
                "insert into tnomalset(onecompany_id, product_id, price, cumkind, saleway) values ('A~', 'P~', 88, '1', '买断')", "insert into tgeneralset(onecompany_id, product_id, saleway, price) values ('A~', 'P~', '买断', 77)",
                "insert into tspectset(twocompany_id, product_id, saleway, price) values ('R~', 'P2~', '代销', 66)", "insert into initialdisc(company_id, brand_name, disc, cumkind) values ('A~', 'Brand~', 90, '1')",
                "insert into contractdisc(contractid, contractname, company_id, brandname) values ('H~', 'Pact~', 'A~', 'Brand~')", "insert into contractbrandseries(contractid, brand_name, prodseries_name, pricedisc) values ('H~', 'Brand~', 'Series~', 85)",
                "insert into ContractDiscount(customer_id, contract_id, brand, account_type, discount) values ('A~', 'H~', 'Brand~', '月结', '85')", "insert into promodisc(promoid, promoname) values ('M~', 'Promo~')",
                "insert into promobrandseries(promoid, product_id, pricedisc) values ('M~', 'P~', 70)", "insert into promoareacompany(promoid, city_id, company_id) values ('M~', 'C~', 'R~')",
                "insert into supplier(supplier_id, supplier_na) values ('V~', 'Supp~')", "insert into stock(stock_id, stock_name) values ('S~', 'Stock~')", "insert into expresscompany(expressname, expressman) values ('X~', 'Man')",
                "insert into delivery(company_id, deliperson) values ('R~', 'Li')", "insert into twocompany(twocompany_id, twocompany_name, corpaddr) values ('T~', 'Two~', 'Addr~')",
                "insert into CreditBasicAllocat(CooperativeBrand, StoreLevel, StandardShowNum, AverUnitPrice) values ('Brand~', 'A', 10, 100)", "update company set provice_name='Prov~', area_name='City~' where company_id='E~'");
            // Row filter that keeps every company whose id contains k.
            const string co = "company_id like '%~%'";
            // form ^ filter (#X: company_no of X) ^ which rows ^ which columns ^ their values
            foreach (string e in new[] { "FRMRIGHTS^U~,Fun~^^FunCode^F~", "FRMONECOMPANYSON^#P~^^company_id^R~", "FRMCREDITMANAGEADD_CUS^^" + co + "^company_id^A~;E~", "FRMCREDITCOMPANYKEY^R~^^company_id,salstatus^R~|1",
                "FRMCREDITCOMPANY^R~^^company_id,coperadeBrand_name,storeLevel^R~SH|Brand~|A", "FRMCUMSALE^^suser_id='U~'^suser_name^Sales~", "FRMSUSER^^suser_id='U~'^suser_name^Sales~", "FRMAREA^^area_id='AR~'^area_name^Area~",
                "FRMUSER^^suser_id='U~'^suser_pass,sex,upstatus^pw|男|1", "FRMPARA^商品类别^paraId='K~'^parament^Kind~", "FRMTWOCOMPANYAREA^AR~,Area~^^area_id^AR~;AS~", "FRMBRANCHSALEAREA^^" + co + "^company_id^D~",
                "FRMBRANCHSALEAREASUB^^company_na='NameQ~'^company_na^NameQ~", "FRMONECOMPANY^^" + co + "^company_id,Mailingname,compkind^A~||代理商;C~||区域;P~||区域", "FRMTWOCOMPANY^总公司,^" + co + "^company_id,askno^A~|0;C~|0;P~|0;R~|0",
                "FRMTWOCOMPSHOP^#R~^^company_id,shoptype^R~SH|Mall~", "FRMRECEIVEONECOMPANY^^" + co + "^company_id^A~", "FRMDELIPERSON^^company_id='R~'^deliperson^Li", "FRMBUSINESS^^" + co + "^company_id,registercapital^D~|0;Q~|0;W~|0",
                "FRMBUSISHOP^总公司,^" + co + "^company_id,companyclass^D~|CK~;E~|CK~;Q~|CK~;W~|CK~", "FRMBUSIBRANCH^#E~^^company_id,storeLevel^E~01|A", "FRMBUSISHOPINFOR^总公司,^" + co + "^company_id^D~;E~;Q~;W~",
                "FRMAREARETURNLIMIT^^areaCode='AC~'^peiNum^4", "FRMAREARETURNLIMITAREA^^beat_id='BT~'^beat_name^Beat~", "FRMMATEGRP^^mategrp_id='G~'^mategrp_name^Grp~", "FRMSHOPTYPE^^shoptype='Mall~'^shoptype^Mall~",
                "FRMPRODSERIES^^series_id='S~'^series_name^Series~", "FRMPRODUCTTYPE1HISQUERYFORID^P~^^creator,productTyp1^tester|T1", "FRMPRODUCT^全部,Brand~,全部,未维护,未维护,否,2024,光学架^^product_id,sizes,PJTongHe^P~|52|0",
                "FRMALLPRODUCT^^product_id='P2~'^product_id^P2~", "FRMPRODUCT_PICTURE^P~^^FileName^P~", "FRMBASEAGENT^,^" + co + "^company_id^A~", "FRMCOMPANYSTANDPRICEEDIT^A~^^product_id,price,cumkind^P~|88|1",
                "FRMSELLPRODSELECT^A~,1^^product_id^P2~", "FRMCOMPANYPACTDISC^全部,^contractid='H~'^company_na,contractname^NameA~|Pact~", "FRMCOMPANYPACTDISCEDIT^H~,Brand~^^prodseries_name,pricedisc^Series~|85",
                "FRMCOMPANYPACTDISCALL^^contractid='H~'^company_na,prodseries_name^NameA~|Series~", "FRMPACTBRANDSERIES^A~,Brand~^^brand_name,prodseries_name^Brand~|Series~", "FRMPACTPRODSELECT^^product_id='P~'^product_name,sizes^Name~|52",
                "FRMCOMPANYPROMODISC^INIT^promoid='M~'^promoname^Promo~", "FRMPROMOBRANDSERIES^M~^^product_id,pricedisc^P~|70", "FRMPROMOAREACOMPANY^M~^^company_id,company_na^R~|NameR~",
                "FRMBRANDSERIES^^brand_name='Brand~'^prodseries_name^Series~", "FRMPROMOPRODSELECT^^product_id='P2~'^product_name^Name2~", "FRMCOMPANYPROMODISCIMPORT1^^promoid='M~'^product_id^P~",
                "FRMCOMPANYPROMODISCIMPORT2^^promoid='M~'^city_id,company_na^C~|NameR~", "FRMSUPPLIER^^supplier_id='V~'^supplier_na^Supp~", "FRMSTOCK^^stock_id='S~'^stock_name^Stock~", "FRMEXPRESSCOMPANY^^expressname='X~'^expressman^Man",
                "FRMPRODCOSTPRICE^2024,全部,Brand~,全部,全部^^product_id,costprice^P~|0", "SELLPRODSPECT^A~,Name~,R~^^product_id,saleway,price^P~|买断|77", "FRMSELLPRODNORMALSET^A~^^product_id,saleway^P~|买断",
                "FRMONECOMPANYSALEPRICESET^A~^^product_id,price^P~|77", "FRMSELLPRODSPECTSET^R~^^product_id,saleway,price^P2~|代销|66", "FRMBUSISHOPDELI^R~^^deliperson^Li",
                "FRMBSELLNORMALSET^A~,Name2~^product_name='Name2~'^product_name,saleway^Name2~|代销", "BSELLPRODSPECT^A~,Name~,R~^^product_name,saleway^Name~|买断", "FRMBSELLPRODSPECTSET^R~^^product_name,price^Name2~|66",
                "FRMMOTHERTWOCOMPANY^" + Id("select recid from twocompany where twocompany_id='T~'") + "^^twocompany_id^T~", "FRMTWOCOMPANYIDENTCODE^T~^^twocompany_name,corpaddr^Two~|Addr~", "FRMTWOCOMPANYID^R~^^mothercompany_id^M~",
                "MOTHERIDAREA^M~,NameC~^^company_na^NameC~;NameW~", "FRMSONCOMPANYINFOR^M~^^company_id,company_na,provice,city^E~|NameD~|NameQ~|NameW~;R~|NameA~|NameP~|NameC~", "FRMCUSTCHANGEBEAT^总公司,^" + co + "^company_id,movemark^D~|0;E~|0;Q~|0;W~|0",
                "FRMAGENTSALEAREA^^beat_id='D~'^beat_name^NameD~", "FRMCONTROCTDISCOUNT^H~,Brand~^^account_type,discount^月结|85", "FRMCONTROCTDISCOUNT1^A~,Brand~^^account_type^月结",
                "FRMCREDITBASICALLOCIT^^CooperativeBrand='Brand~'^StoreLevel,StandardShowNum,AverUnitPrice^A|10|100", "FRMPRODUCTGLASSPFLOOD^P~^^glasspflood^光学架", "FRMNEWBRANDSERIES^Brand~^^series_name^Series~",
                "FRMTWOCOMPANYCLASS^^companyclass='CK~'^companyclass^CK~", "DAWNLOADTABLE^^company_id='D~'^Subid,mid^Q~|W~", "FRMDOWNLOADCOMPANYDH^Beat~,Prov~,City~,E~^^company_no^" + Id("select company_no from company where company_id='E~'"),
                "FRMPRODUCTOFCASE^^product_id='P~'^product_id^P~", "FRMPRODUCTOFPEIJIAN^^product_id='P2~'^product_id^P2~" })
            {
                // The filter field splits on commas. #X becomes X's company_no, and an empty field
                // gives one empty string. For example,
                // FRMCREDITCOMPANYKEY^R~^^company_id,salstatus^R~|1 sends { R~ }, keeps every row
                // and expects company_id R~ with salstatus 1.
                string[] p = e.Split('^');
                // The form name is prefixed to both sides, so a failing entry names its form.
                Is(p[0] + " " + p[4], Dl(p[0], p[1].Split(',').Select(a => a.StartsWith("#") ? Id("select company_no from company where company_id='" + a.Substring(1) + "'").ToString() : a).ToArray()), p[2] == "" ? null : p[2], p[3], p[0] + " ");
            }
            // The name Two~ belongs to twocompany T~, and this form must answer with the fault
            // asserted here.
            Assert.Contains("该店名已被其他实名制占用", Assert.Throws<SoapFault>(() => Dl("MOTHERNAMEADDR", "Two~", "")).Message);
        }

        [Fact]
        public void SellProdSpectKeepsTheAgentAndTheShopsExclusionsForEveryName()
        {
            // P1~ has prices from agents A~ and B~, and shop R~ already has P1~ in tspectset.
            Ex("insert into product(product_id, product_name) values ('P1~', 'N1~'), ('P2~', 'N2~')", "insert into tspectset(twocompany_id, product_id) values ('R~', 'P1~')",
                "insert into tgeneralset(onecompany_id, product_id, saleway, price) values ('A~', 'P1~', '买断', 10), ('B~', 'P1~', '买断', 20), ('A~', 'P2~', '买断', 30)");
            // The middle filter is one string of comma-joined names. Only P2~ is left, at A~'s own
            // price of 30.
            Is("P2~|30", Dl("SELLPRODSPECT", "A~", "N1~,N2~", "R~"), null, "product_id,price");
            Ex("insert into tnomalset(onecompany_id, product_id, saleway) values ('A~', 'P1~', '买断'), ('B~', 'P1~', '买断'), ('A~', 'P2~', '买断')");
            // The same exclusion, now through tnomalset, leaves only N2~.
            Is("N2~", Dl("BSELLPRODSPECT", "A~", "N1~,N2~", "R~"), null, "product_name");
        }

        [Fact]
        public void DownLoadFilterListsBrandsAndProductKinds()
        {
            string login = fx.Login(), u = ServiceFixture.Key("", 8);
            fx.Exec("insert into brand(brand_id, brand_name, showorder, ifshow) values ('B" + u + "', 'Brand " + u + "', '2', 1)");
            // An empty filter array must still list every brand.
            DataTable brands = ServiceFixture.Unpack(fx.Call(Svc, "DownLoadFilter", "pUserLoginId", login, "tFrmName", "FRMBRAND", "tFilterArray", new string[0]));
            Assert.Equal("Brand " + u, brands.Select("brand_id = 'B" + u + "'").Single()["brand_name"]);

            fx.Exec("insert into SParaDictionary(paraId, parament, paratype) values ('K" + u + "', 'Kind " + u + "', '商品类别')");
            // The same paraId under another paratype. The kind list must hold only the kind row,
            // hence Single.
            fx.Exec("insert into SParaDictionary(paraId, parament, paratype) values ('K" + u + "', 'Other " + u + "', '其他')");
            DataTable kinds = ServiceFixture.Unpack(fx.Call(Svc, "DownLoadFilter", "pUserLoginId", login, "tFrmName", "frmProdKind", "tFilterArray", new[] { "商品类别" }));
            Assert.Equal("Kind " + u, kinds.Select("prodkind_id = 'K" + u + "'").Single()["prodkind_name"]);
        }

        [Fact]
        public void DownLoadFilterReachesTheStoredProcedureAndRefusesUnknownForms()
        {
            string login = fx.Login();
            // The fault must name the stored procedure as not found.
            SoapFault proc = Assert.Throws<SoapFault>(() => fx.Call(Svc, "DownLoadFilter", "pUserLoginId", login, "tFrmName", "FRMRETURNRATEINIT", "tFilterArray", new string[0]));
            Assert.Contains("Could not find stored procedure 'P_CompanyBrandSalesData'", proc.Message);
            SoapFault unknown = Assert.Throws<SoapFault>(() => fx.Call(Svc, "DownLoadFilter", "pUserLoginId", login, "tFrmName", "FRMNOSUCHFORM", "tFilterArray", new string[0]));
            Assert.Contains("FRMNOSUCHFORM，不存在", unknown.Message);
        }

        [Fact]
        public void DownLoadFilter20ListsPromotionsContractsPricesAndPriceConfig()
        {
            Seed();
            Ex("insert into tnomalset(onecompany_id, product_id, cumkind) values ('A~', 'P~', '1')", "insert into contractdisc(contractid, contractname, company_id, brandname, effstartdate, effenddate) values ('H~', 'Pact', 'A~', 'Brand~', '2024-01-01', '2099-12-31')",
                "insert into promodisc(promoid, promoname) values ('M~', 'Promo')", "insert into promoareacompany(promoid, city_id, company_id) values ('M~', 'C~', 'R~')");
            // DownLoadFilter20 answers a zipped DataSet whose table is named after the form.
            Func<string, byte[], DataTable> dl = (form, seek) => ServiceFixture.Unzip(fx.Call(Svc, "DownLoadFilter20", "pUserLoginId", L, "tFrmName", form, "tFilter", seek)).Tables[form];
            // The in-list value carries its own quotes, e.g. 'R' plus k, as in an SQL in list.
            Is("M~|Promo", dl("FRMCOMPANYPROMODISC", ServiceFixture.Seek("company_id", "in", "'R" + k + "'")), null, "promoid,promoname");
            // An effective pact must show company_C 0 and its end date.
            Is("H~|Pact|0|2099-12-31", dl("FRMCOMPANYPACTDISC", ServiceFixture.Seek("company_id", "in", "'A" + k + "'", "opstatus", "=", "生效")), null, "contractid,contractname,company_C,effenddate");
            Is("A~|NameA~|1", dl("FRMCOMPANYSTANDARDPRICE", ServiceFixture.Seek("company_id", "in", "'A" + k + "'")), null, "company_id,company_na,cumkind");
            // a single value (not an in-list) is a value, as getWhereStr takes it
            Is("M~|Promo", dl("FRMCOMPANYPROMODISC", ServiceFixture.Seek("company_id", "=", "R" + k, "city_id", "=", Id("select company_no from company where company_id='C~'").ToString())), null, "promoid,promoname");
            Is("H~|Pact", dl("FRMCOMPANYPACTDISC", ServiceFixture.Seek("company_id", "=", "A" + k)), null, "contractid,contractname");
            Is("A~|NameA~|1", dl("FRMCOMPANYSTANDARDPRICE", ServiceFixture.Seek("company_id", "=", "A" + k)), null, "company_id,company_na,cumkind");
            // Sorted by KA, two rows are expected for this brand: one with an empty KA, then one
            // with KA, though this test inserts no PriceConfig row.
            Is("|批发|Brand~|光学架|2024;KA|批发|Brand~|光学架|2024", dl("FRMPRICECONFIG", ServiceFixture.Seek("year", "=", "2024", "compkind", "=", "批发", "brand_id", "in", "'Brand" + k + "'", "glasspflood", "=", "光学架")), null, "KA,compkind,brand_id,glasspflood,year");
        }

        [Fact]
        public void DownLoadFilter20FiltersSalaryLogsAndCommissionSettings()
        {
            string login = fx.Login(), u = ServiceFixture.Key("", 8);
            // suser_name has a leading and a trailing space.
            fx.Exec("insert into suser(suser_id, suser_name, showtree) values ('U" + u + "', ' Staff " + u + " ', '0')");
            fx.Exec("insert into suser_role(suser_id, suser_role, suser_employeeNo) values ('U" + u + "', '销售', 'E" + u + "')");
            fx.Exec("insert into Logs(TypeNo, content1, content5) values ('Salary', 'L" + u + "', 'E" + u + "')");
            // A log with another TypeNo but the same content1 must not be listed.
            fx.Exec("insert into Logs(TypeNo, content1, content5) values ('Other', 'L" + u + "', 'E" + u + "')");
            DataTable logs = ServiceFixture.Unzip(fx.Call(Svc, "DownLoadFilter20", "pUserLoginId", login, "tFrmName", "FRMSALARY", "tFilter", ServiceFixture.Seek("content1", "=", "L" + u))).Tables["FRMSALARY"];
            // FRMSALARY must show the name trimmed.
            Assert.Equal("Staff " + u, logs.Rows.Cast<DataRow>().Single()["suser_name"]);

            fx.Exec("insert into brand(brand_id, brand_name) values ('B" + u + "', 'Brand " + u + "')");
            fx.Exec("insert into SParaDictionary(paraId, parament, paratype) values ('T" + u + "', 'Type " + u + "', '佣金所属')");
            // brand and salestype hold ids; the listing must show the brand's name and the
            // dictionary text.
            fx.Exec("insert into commissionSet(startdate, enddate, companyType, brand, glassName, salestype, salesID, saleSbalance) values ('2024-01-01', '2024-12-31', '零售', 'B" + u + "', '光学架', 'T" + u + "', 'U" + u + "', 1.5)");
            DataTable set = ServiceFixture.Unzip(fx.Call(Svc, "DownLoadFilter20", "pUserLoginId", login, "tFrmName", "FRMCOMMISSIONSET", "tFilter", ServiceFixture.Seek("salesID", "=", "U" + u))).Tables["FRMCOMMISSIONSET"];
            DataRow row = set.Rows.Cast<DataRow>().Single();
            Assert.Equal("Brand " + u, row["brand_name"]);
            Assert.Equal("Type " + u, row["salesType"]);
            // salesName keeps the spaces that FRMSALARY trims.
            Assert.Equal(" Staff " + u + " ", row["salesName"]);
        }

        [Fact]
        public void DownLoadFilter20ReachesTheStoredProcedureAndRefusesUnknownForms()
        {
            string login = fx.Login();
            // Seek with an in-list of two ids reaches the same missing procedure as
            // DownLoadFilter.
            SoapFault proc = Assert.Throws<SoapFault>(() => fx.Call(Svc, "DownLoadFilter20", "pUserLoginId", login, "tFrmName", "FRMRETURNRATEINIT", "tFilter", ServiceFixture.Seek("company_id", "in", "'A','B'")));
            Assert.Contains("Could not find stored procedure 'P_CompanyBrandSalesData'", proc.Message);
            SoapFault unknown = Assert.Throws<SoapFault>(() => fx.Call(Svc, "DownLoadFilter20", "pUserLoginId", login, "tFrmName", "FRMNOSUCHFORM", "tFilter", ServiceFixture.Seek()));
            Assert.Contains("FRMNOSUCHFORM，不存在", unknown.Message);
        }

        [Fact]
        public void BaseDownLoadFilter20SeeksCompaniesAndCustomerCredit()
        {
            string login = fx.Login(), u = ServiceFixture.Key("", 8);
            fx.Exec("insert into company(company_id, company_na, compkind) values ('C" + u + "', 'Company " + u + "', '代理商')");
            // The company seek answers its rows in a table named temp.
            DataTable companies = ServiceFixture.Unzip(fx.Call(Svc, "BaseDownLoadFilter20", "pUserLoginId", login, "tFormName", "FrmCompanyInfoSeek", "tCondition", ServiceFixture.Seek("company_id", "=", "C" + u))).Tables["temp"];
            Assert.Equal("Company " + u, companies.Rows.Cast<DataRow>().Single()["company_na"]);

            // two customers with credit, only the first with an order
            fx.Exec("insert into company(company_id, company_na, compkind) values ('A" + u + "', 'With order', '零售商')");
            fx.Exec("insert into company(company_id, company_na, compkind) values ('B" + u + "', 'Without', '零售商')");
            // Only A~ has an order, with one detail line.
            fx.Exec("insert into orders(orderslno, company_id, sale_id, ordersuser_id, fauditsuser_id, tpeigdqty, taffirmqty, tordermoney, gmethod, opstatus) values ('O" + u + "', 'A" + u + "', '', 'SYSTEM', 'SYSTEM', 0, 1, 10, 0, '提单')");
            fx.Exec("insert into orderdetail(orderslno, peigdqty, discprice) values ('O" + u + "', 1, 10)");
            fx.Exec("insert into creditManage(consumer, consumerName, isLock, creditStanding) values ('A" + u + "', 'With order', '否', 100)");
            fx.Exec("insert into creditManage(consumer, consumerName, isLock, creditStanding) values ('B" + u + "', 'Without', '否', 200)");
            string ids = "'A" + u + "','B" + u + "'";
            // isOrder 否 lists both customers.
            DataTable all = ServiceFixture.Unzip(fx.Call(Svc, "BaseDownLoadFilter20", "pUserLoginId", login, "tFormName", "FrmCreditManage", "tCondition", ServiceFixture.Seek("consumer", "in", ids, "isOrder", "=", "否"))).Tables["FrmCreditManage"];
            Assert.Equal(new[] { "A" + u, "B" + u }, all.Rows.Cast<DataRow>().Select(r => (string)r["consumer"]).OrderBy(s => s));
            // isOrder 是 lists only the customer with an order, with its credit of 100.
            DataTable ordered = ServiceFixture.Unzip(fx.Call(Svc, "BaseDownLoadFilter20", "pUserLoginId", login, "tFormName", "FrmCreditManage", "tCondition", ServiceFixture.Seek("consumer", "in", ids, "isOrder", "=", "是"))).Tables["FrmCreditManage"];
            Assert.Equal(100m, Convert.ToDecimal(ordered.Rows.Cast<DataRow>().Single(r => (string)r["consumer"] == "A" + u)["creditStanding"]));
            Assert.Single(ordered.Rows);

            // The form name must match FrmCreditManage's case, so the upper-case name is refused.
            SoapFault unknown = Assert.Throws<SoapFault>(() => fx.Call(Svc, "BaseDownLoadFilter20", "pUserLoginId", login, "tFormName", "FRMCREDITMANAGE", "tCondition", ServiceFixture.Seek()));
            Assert.Contains("FRMCREDITMANAGE，不存在", unknown.Message);
        }

        [Fact]
        public void ReadStockInitListsOpeningStockPlacesWithTheirProducts()
        {
            string login = fx.Login(), u = ServiceFixture.Key("", 8);
            fx.Exec("insert into product(product_id, prodkind_name, brand_name, modelm, colors) values ('P" + u + "', '光学架', 'Brand " + u + "', 'M1', 'C1')");
            fx.Exec("insert into corpstorage(stock_id, product_id, skuplace, beginventory) values ('S" + u + "', 'P" + u + "', 'A-01', 7)");
            // Table temp holds every opening-stock place, so the row is picked by stock id.
            DataTable t = ServiceFixture.Unzip(fx.Call(Svc, "ReadStockInit", "pUserLoginId", login, "tFilterArray", new string[0])).Tables["temp"];
            DataRow row = t.Select("stock_id = 'S" + u + "'").Single();
            Assert.Equal("A-01", row["skuplace"]);
            Assert.Equal("Brand " + u, row["brand_name"]);
            Assert.Equal(7m, Convert.ToDecimal(row["beginventory"]));
        }

        [Fact]
        public void UnknownOrStaleLoginsAnswerTheLoginFault()
        {
            // Last activity an hour ago.
            string stale = fx.Login(60);
            // Both a login id that was never written and a stale one must get the login fault from
            // each of the seven methods.
            foreach (string login in new[] { "no-such-login", stale })
            {
                Assert.Contains("用户登录已过期", Assert.Throws<SoapFault>(() => fx.Call(Svc, "AddRecno", "pUserLoginId", login, "tFrmName", "FRMBRAND", "tZipByte1", null, "tZipByte2", null, "tRetByte", null)).Message);
                Assert.Contains("用户登录已过期", Assert.Throws<SoapFault>(() => fx.Call(Svc, "EditRecno", "pUserLoginId", login, "tFrmName", "FRMBRAND", "tZipByte1", null, "tZipByte2", null, "tRetByte", null)).Message);
                Assert.Contains("用户登录已过期", Assert.Throws<SoapFault>(() => fx.Call(Svc, "DeleteRecno", "pUserLoginId", login, "tFrmName", "FRMSTOCK", "tFilterArray", new[] { "x" })).Message);
                Assert.Contains("用户登录已过期", Assert.Throws<SoapFault>(() => fx.Call(Svc, "DownLoadFilter", "pUserLoginId", login, "tFrmName", "FRMBRAND", "tFilterArray", new string[0])).Message);
                Assert.Contains("用户登录已过期", Assert.Throws<SoapFault>(() => fx.Call(Svc, "DownLoadFilter20", "pUserLoginId", login, "tFrmName", "FRMSALARY", "tFilter", ServiceFixture.Seek())).Message);
                Assert.Contains("用户登录已过期", Assert.Throws<SoapFault>(() => fx.Call(Svc, "BaseDownLoadFilter20", "pUserLoginId", login, "tFormName", "FrmCompanyInfoSeek", "tCondition", ServiceFixture.Seek())).Message);
                Assert.Contains("用户登录已过期", Assert.Throws<SoapFault>(() => fx.Call(Svc, "ReadStockInit", "pUserLoginId", login, "tFilterArray", new string[0])).Message);
            }
        }
    }
}
