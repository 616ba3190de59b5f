/*
 * Tests the ChooseBox service's filterBoxPara method end to end against the program shared through
 * ServiceFixture. Each test seeds rows straight into the database with values carrying a fresh Key
 * suffix and creates a fresh login row. It then calls Box, which posts the SOAP request and
 * unpacks the compressed list of Items. Column picks one named column out of those rows as
 * strings. The assertions check which list the service picks for a form and box name pair, the
 * leading "全部" row, and the faults for unknown pairs and for unknown or stale logins.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ConvertDataTableAndList;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Joining the "Services" collection makes xUnit give every test the one ServiceFixture
    /// instance and run the classes of that collection one after another rather than in parallel.
    /// </summary>
    [Collection("Services")]
    public class ChooseBoxTests
    {
        private readonly ServiceFixture fx;

        public ChooseBoxTests(ServiceFixture fx)
        {
            this.fx = fx;
        }

        /// <summary>Calls filterBoxPara as a client does and unpacks the compressed rows.</summary>
        private List<ConvertTableAndList.Item> Box(string login, string box, string form, string[] para)
        {
            // Arguments go as name/value pairs matching the web method's parameter names, and a
            // null para becomes an empty tPara element in Value. The result is base64 text that
            // Bytes decodes, or null when the result is empty.
            byte[] zipped = ServiceFixture.Bytes(fx.Call("ChooseBox", "filterBoxPara", "pUserLoginId", login, "BoxName", box, "tFrmName", form, "tPara", para));
            return ZipClass.BZipDeCompress<List<ConvertTableAndList.Item>>(zipped);
        }

        private static List<string> Column(List<ConvertTableAndList.Item> rows, string name)
        {
            // Each Item holds parallel Names and Values arrays, so the column's position is looked
            // up again for every row. A name absent from a row gives index -1, and indexing Values
            // with it throws.
            return rows.Select(r => Convert.ToString(r.Values[Array.IndexOf(r.Names, name)])).ToList();
        }

        [Fact]
        public void FilterBoxParaListsTheBoxOfTheForm()
        {
            // The eight-character suffix makes every inserted value unique to this run, so rows
            // left in the shared database by other tests do not change what is asserted.
            string k = ServiceFixture.Key("", 8);
            string login = fx.Login();
            fx.Exec("insert into product(product_id, productyear, prodkind_name, brand_name, modelm, colors) values ('p1" + k + "', 'Y" + k + "', '镜架', 'B1" + k + "', 'M1" + k + "', 'C1" + k + "')");
            fx.Exec("insert into product(product_id, productyear, prodkind_name, brand_name, modelm, colors) values ('p2" + k + "', 'Y" + k + "', '镜架', 'B2" + k + "', 'M2" + k + "', 'C2" + k + "')");
            // p3 has year Z rather than Y, so its brand lies outside the year asked for below and
            // must not appear in the brand list.
            fx.Exec("insert into product(product_id, productyear, prodkind_name, brand_name, modelm, colors) values ('p3" + k + "', 'Z" + k + "', '镜架', 'B3" + k + "', 'M3" + k + "', 'C3" + k + "')");
            fx.Exec("insert into SParaDictionary(paraId, parament, paratype) values (1, '寄卖" + k + "', '结账方式')");

            // The brands of one product year, on a form whose product boxes stand under the Prod* names.
            List<string> brands = Column(Box(login, "productbrand", "frmcorpdistribu", new[] { "Y" + k }), "brand_name");
            // The test does not pin down the order of the brands, so they are sorted with "全部"
            // mapped to the empty string to keep it first. The next line checks separately that
            // the service itself puts it first.
            Assert.Equal(new[] { "全部", "B1" + k, "B2" + k }, brands.OrderBy(b => b == "全部" ? "" : b).ToArray());
            Assert.Equal("全部", brands[0]);

            // The models of that year, brand B2, on an agent report form.
            List<string> models = Column(Box(login, "productmodel", "frmagetagrvdetail", new[] { "Y" + k, "B2" + k, "全部" }), "modelm");
            // Only M2 has year Y and brand B2, so the list is "全部" and M2, and here the order is
            // asserted exactly as returned.
            Assert.Equal(new[] { "全部", "M2" + k }, models.ToArray());

            // The settlement kinds from the parameter dictionary on the poster form.
            List<string> kinds = Column(Box(login, "accountkind", "frmposter", null), "parament");
            // Other dictionary rows may exist, so only the leading entry and the presence of the
            // seeded kind are checked.
            Assert.Equal("全部", kinds[0]);
            Assert.Contains("寄卖" + k, kinds);
        }

        [Fact]
        public void EachFormPicksItsOwnListForTheSameBoxName()
        {
            string k = ServiceFixture.Key("", 8);
            string login = fx.Login();
            // The two companies differ only in compkind and name, so compkind alone is what tells
            // the retailer list from the agent list below.
            fx.Exec("insert into company(company_id, company_na, compkind, busikind) values ('r" + k + "', 'Retail" + k + "', '零售商', '加盟')");
            fx.Exec("insert into company(company_id, company_na, compkind, busikind) values ('a" + k + "', 'Agent" + k + "', '代理商', '加盟')");

            List<ConvertTableAndList.Item> retailers = Box(login, "consumer", "frmretailer", new[] { "" });
            // The leading row pairs an empty company_id with "全部" as its name.
            Assert.Equal("", Column(retailers, "company_id")[0]);
            Assert.Equal("全部", Column(retailers, "company_na")[0]);
            Assert.Contains("Retail" + k, Column(retailers, "company_na"));
            Assert.DoesNotContain("Agent" + k, Column(retailers, "company_na"));

            List<string> agents = Column(Box(login, "consumer", "frmagent", new[] { "" }), "company_na");
            Assert.Contains("Agent" + k, agents);
            Assert.DoesNotContain("Retail" + k, agents);
        }

        [Fact]
        public void OneCompanyBrandListsTheBrandsOfTheChosenCompanyOrOfAll()
        {
            string k = ServiceFixture.Key("", 8);
            string login = fx.Login();
            fx.Exec("insert into mendorder(onecompany_id, brand_name) values ('c1" + k + "', 'B1" + k + "')");
            // The same company and brand pair is inserted twice, so the exact-array check below
            // also shows that the brand comes back only once.
            fx.Exec("insert into mendorder(onecompany_id, brand_name) values ('c1" + k + "', 'B1" + k + "')");
            fx.Exec("insert into mendorder(onecompany_id, brand_name) values ('c2" + k + "', 'B2" + k + "')");

            List<string> one = Column(Box(login, "onecompanybrand", "frmmendorder", new[] { "c1" + k }), "brand_name");
            Assert.Equal(new[] { "全部", "B1" + k }, one.ToArray());

            // Passing "全部" as the company gives brands from every company, so both seeded brands
            // appear after the leading entry.
            List<string> all = Column(Box(login, "onecompanybrand", "frmmendorder", new[] { "全部" }), "brand_name");
            Assert.Equal("全部", all[0]);
            Assert.Contains("B1" + k, all);
            Assert.Contains("B2" + k, all);
        }

        [Fact]
        public void BoxWithoutAFormCaseFallsBackToTheBoxNameList()
        {
            string k = ServiceFixture.Key("", 8);
            string login = fx.Login();
            fx.Exec("insert into suser(suser_id, suser_name, parentna, remark) values ('s" + k + "', 'Sale" + k + "', '业务', '总公司')");

            // An unknown form, and a known form without a "sale" box, both get the head-office salesmen.
            Assert.Contains("Sale" + k, Column(Box(login, "sale", "frmnosuchform", new[] { "x" }), "suser_name"));
            // frmproduct is a known form, as the invalid-parameter test shows, but it has no sale
            // box. Like the unknown form above, it falls back to the list kept under the box name
            // alone.
            List<string> sales = Column(Box(login, "sale", "frmproduct", new[] { "x" }), "suser_name");
            Assert.Equal("全部", sales[0]);
            Assert.Contains("Sale" + k, sales);
        }

        [Fact]
        public void UnknownFormBoxPairAnswersInvalidParameter()
        {
            string login = fx.Login();
            // The fault text names the form and the box joined by a hyphen. This holds both for an
            // unknown form and for a known form that lacks the box.
            SoapFault unknown = Assert.Throws<SoapFault>(() => Box(login, "nosuchbox", "frmnosuchform", new[] { "" }));
            Assert.Contains("无效参数！[frmnosuchform-nosuchbox]", unknown.Message);
            SoapFault noBox = Assert.Throws<SoapFault>(() => Box(login, "nosuchbox", "frmproduct", new[] { "" }));
            Assert.Contains("无效参数！[frmproduct-nosuchbox]", noBox.Message);
        }

        [Fact]
        public void UnknownOrStaleLoginAnswersTheLoginFault()
        {
            // A login id that was never inserted and one whose lasttime is 600 minutes old both
            // get the same login fault.
            SoapFault unknown = Assert.Throws<SoapFault>(() => Box("nosuchlogin" + ServiceFixture.Key("", 8), "brand", "frmproduct", null));
            Assert.Contains("用户登录已过期", unknown.Message);
            string stale = fx.Login(600);
            SoapFault old = Assert.Throws<SoapFault>(() => Box(stale, "brand", "frmproduct", null));
            Assert.Contains("用户登录已过期", old.Message);
        }
    }
}
