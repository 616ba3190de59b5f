/*
 * Integration tests call velranexMarkService's DownLoadFilter20 operation through the shared
 * ServiceFixture and check the report tables it answers. Each test seeds tables with raw SQL, gets
 * a login id from the fixture, packs a filter with ServiceFixture.Seek and reads back the
 * DataTable named after the requested form. They cover condition filtering, summary rows, sale and
 * return totals against budgets and targets, stock and picture lookups, a sale-target setup that
 * writes rows before it faults, the monthly shift of modified values, login expiry and refresh,
 * and faults for bad SQL or unknown forms.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Xunit;

namespace Tests
{
    /// <summary>
    /// xUnit runs the tests of the "Services" collection one after another and hands each class the
    /// same collection fixture instance.
    /// </summary>
    [Collection("Services")]
    public class velranexMarkServiceTests
    {
        private readonly ServiceFixture fx;

        public velranexMarkServiceTests(ServiceFixture fx)
        {
            this.fx = fx;
        }

        /// <summary>
        /// Passes the login, form and condition as name/value pairs, turns the answer into a
        /// DataSet and picks the table named after the form. A failed call reaches the tests as a
        /// SoapFault.
        /// </summary>
        private DataTable Report(string login, string form, byte[] condition)
        {
            return ServiceFixture.DataSet(fx.Call("velranexMarkService", "DownLoadFilter20", "pUserLoginId", login, "tFrmName", form, "tFilter", condition)).Tables[form];
        }

        [Fact]
        public void ReportsAnswerTheRowsThatMatchTheCondition()
        {
            // Two 2031 rows for B1 and B2 total 100.5 + 200 = 300.5. The 2032 row must be left out
            // by the saleyear condition.
            fx.Exec("insert into salesbudgettarget(saleyear,salemonth,brand_id,brand_name,sale_id,budgetqty,budgetmoney) values ('2031','01','B1','Brand1','S1',10,100.5)");
            fx.Exec("insert into salesbudgettarget(saleyear,salemonth,brand_id,brand_name,sale_id,budgetqty,budgetmoney) values ('2031','02','B2','Brand2','S1',20,200)");
            fx.Exec("insert into salesbudgettarget(saleyear,salemonth,brand_id,brand_name,sale_id,budgetqty,budgetmoney) values ('2032','01','B1','Brand1','S2',30,300)");
            // Item 2 is inserted before item 1, and the C8 row must be filtered out.
            fx.Exec("insert into q_outstanding2(company_id,orderslno,itemno,product_id,odqty,otqty) values ('C9','SO-77','2','P2',5,1)");
            fx.Exec("insert into q_outstanding2(company_id,orderslno,itemno,product_id,odqty,otqty) values ('C9','SO-77','1','P1',7,3)");
            fx.Exec("insert into q_outstanding2(company_id,orderslno,itemno,product_id,odqty,otqty) values ('C8','SO-78','1','P1',9,9)");
            string login = fx.Login();

            // Seek takes field, operator, value triples, and an "in" value is a ready-quoted list.
            // No row sets sale_name, yet both rows are expected, so the value 全部 must not restrict
            // rows.
            DataTable budget = Report(login, "FRMSALEBUDGETTARGET", ServiceFixture.Seek("saleyear", "=", "2031", "brand_id", "in", "'B1','B2'", "sale_name", "=", "全部"));
            Assert.Equal(new[] { "01", "02" }, budget.Rows.Cast<DataRow>().Select(r => r["salemonth"].ToString()).OrderBy(m => m));
            Assert.Equal(300.5m, budget.Rows.Cast<DataRow>().Sum(r => System.Convert.ToDecimal(r["budgetmoney"])));

            DataTable detail = Report(login, "frmOutstandingDetail", ServiceFixture.Seek("company_id", "=", "C9"));
            // There is no OrderBy here, so the report itself must return item 1 before item 2,
            // whatever the insert order. Item 1's odqty 7 and otqty 3 come back as orderqty and
            // otdqty.
            Assert.Equal(new[] { "1", "2" }, detail.Rows.Cast<DataRow>().Select(r => r["itemno"].ToString()));
            Assert.Equal("7", detail.Rows[0]["orderqty"].ToString());
            Assert.Equal("3", detail.Rows[0]["otdqty"].ToString());
        }

        [Fact]
        public void ReportsReadOutstandingOrdersBudgetsAgainstSalesStockAndSaleTargets()
        {
            // Ids are built from ServiceFixture.Key() so this test's companies, brand and products
            // get their own names.
            string login = fx.Login(), k = ServiceFixture.Key(), a = "A" + k, bn = "BN" + k, p = "P" + k;
            fx.Exec("insert into company(company_id, company_na, compkind, busikind) values ('" + a + "', '代理甲', '代理商', '批发'), ('S" + k + "', '直营店', '零售商', '直营')");
            fx.Exec("insert into brand(brand_id, brand_name) values ('B" + k + "', '" + bn + "')");
            fx.Exec("insert into product(product_id, brand_name) values ('" + p + "1', '" + bn + "'), ('" + p + "2', '" + bn + "')");
            // One row for April (10 ordered, 6 open, 4 delivered) and one with an empty delivery
            // month (5 ordered, 5 open).
            fx.Exec("insert into outstanding(company_id, orderslno, product_id, brand_id, deliverymonth, orderqty, otdqty, deliveryqty) values ('" + a + "', 'SO1', '" + p + "1', 'B" + k + "', '2024-04', 10, 6, 4), ('" + a + "', 'SO1', '" + p + "1', 'B" + k + "', '', 5, 5, 0)");
            DataTable open = Report(login, "FRMOUTSTANDINGREPT", ServiceFixture.Seek("company_id", "=", a));
            // The labelled rows are totals over both orders: 6 + 5 = 11 and 10 + 5 = 15. Only the
            // April order appears as a month row.
            Assert.Equal(new[] { "2024-04 4", "未清数 11", "订单数 15" }, open.Rows.Cast<DataRow>().Select(r => r["deliverymonth"] + " " + r["orderqty"]).OrderBy(x => x));

            // a March budget of 张三 against his completed sale of 4 and return of 1, at 10 x 0.5
            fx.Exec("insert into suser(suser_id, suser_name) values ('U" + k + "', '张三')");
            fx.Exec("insert into salesbudgettarget(saleyear, salemonth, brand_id, brand_name, ditch, saleareaname, sale_id, sale_name, budgetqty, budgetmoney, targetqty, targetmoney) values ('2024', '03', 'B" + k + "', '" + bn + "', '批发', '华东', 'U" + k + "', '张三', 10, 100, 12, 120)");
            // Each entry is "number,document kind,quantity".
            foreach (string n in new[] { "1,发货配货,4", "2,退货验收,1" })
            {
                string[] v = n.Split(',');
                fx.Exec("insert into peigdno(peigoodlno, lnokind, completedate, opstatus, accountkind, disckind, company_id, brand_name, companygroupname, saleareaname, sale_id) values ('N" + v[0] + k + "', '" + v[1] + "', '2024-03-10', '已完成', '账期', '正价', '" + a + "', '" + bn + "', '批发', '华东', 'U" + k + "')");
                fx.Exec("insert into peigddetail(peigoodlno, product_id, oksendqty, price, disc) values ('N" + v[0] + k + "', '" + p + "1', " + v[2] + ", 10, 0.5)");
            }
            byte[] march = ServiceFixture.Seek("saleyear", "=", "2024", "salemonth", "=", "03", "brand_name", "=", bn);
            foreach (string form in new[] { "FRMSALEBRANDBUDGETREPT", "FRMSALEBRANDTARGETREPT", "FRMBUDGETDIFFEREPT", "FRMTARGETDIFFEREPT" })
            {
                DataRow r = Report(login, form, march).Rows.Cast<DataRow>().Single(x => (string)x["item"] == "01");
                // saleqty 3 is the sale of 4 less the return of 1, and saleamt 15 is 3 × 10 × 0.5.
                // All four forms must give the same row for item 01.
                Assert.Equal("张三 10 120 3 15", r["sale_name"] + " " + r["budgetqty"] + " " + r["targetmoney"] + " " + r["saleqty"] + " " + Convert.ToDecimal(r["saleamt"]));
            }

            // stock: the head office's storages and production of each product, with its picture or the stand-in picture
            fx.Exec("insert into corpstorage(stock_id, product_id, beginventory) values ('ST1', '" + p + "1', 5), ('ST2', '" + p + "1', 7)");
            // P1's ableStock should be 5 + 7 = 12 across both storages, with 9 in production.
            fx.Exec("insert into ProductAmound(Material, Producting) values ('" + p + "1', 9)");
            fx.Exec("insert into ProductPicture(FileName, Document) values ('" + p + "1', x'01'), ('NoPicShow', x'02')");
            DataTable stock = Report(login, "FRMMARKCORPPRODSTORAGESUM", ServiceFixture.Seek("brand_name", "=", bn));
            // P2 has no stock, production or picture, so its numeric columns come back empty and
            // its FileName falls back to NoPicShow.
            Assert.Equal(new[] { p + "1 12 9 " + p + "1", p + "2   NoPicShow" }, stock.Rows.Cast<DataRow>().Select(r => r["product_id"] + " " + r["ableStock"] + " " + r["Producting"] + " " + r["FileName"]).OrderBy(x => x));
            // a brand with an apostrophe in its name
            fx.Exec("insert into product(product_id, brand_name) values ('" + p + "3', 'O''Neil" + k + "')");
            // The SQL insert doubles the apostrophe, but the condition passes the raw name, and
            // exactly one product must match it.
            Assert.Equal(p + "3", Report(login, "FRMMARKCORPPRODSTORAGESUM", ServiceFixture.Seek("brand_name", "=", "O'Neil" + k)).Rows.Cast<DataRow>().Single()["product_id"]);

            // sale targets: the setup writes a row per company and brand (an agent's per frame kind) before its procedure
            byte[] target = ServiceFixture.Seek("year", "=", "2031", "company_id", "in", "'" + a + "','S" + k + "'", "brand_id", "in", "'" + bn + "'", "a", "=", "", "b", "=", "", "c", "=", "", "d", "=", "", "e", "=", "");
            // The call faults with a message naming P_SaleTargetDetail, yet the next assertion
            // shows that rows were already written.
            Assert.Contains("P_SaleTargetDetail", Assert.Throws<SoapFault>(() => Report(login, "FRMSALETARGETDETAIL", target)).Message);
            // The agent company gets one row per frame kind, and the direct store gets a single
            // row with an empty glasspflood.
            Assert.Equal(new[] { a + " 光学架", a + " 太阳架", "S" + k + " " }, fx.Query("select company_id, glasspflood from SaleTargetDetail where year='2031' and brand_id='" + bn + "'").Rows.Cast<DataRow>().Select(r => r[0] + " " + r[1]).OrderBy(x => x));
            // a new month shifts the modified values along
            fx.Exec("update SaleTargetDetail set ModifyValue02=2, ModifyValue03=3, approveState='ok' where company_id='" + a + "'");
            fx.Exec("delete from SaleTargetDetailMLog");
            // The log was just emptied, so this first call only records the month. Had it shifted
            // as well, the second shift would leave 3 in ModifyValue01 rather than the expected 2.
            Report(login, "FRMSALETARGETDETAIL1", ServiceFixture.Seek());
            // Month '0' never matches the current month, so the next call treats this as a new
            // month and shifts once.
            fx.Exec("update SaleTargetDetailMLog set Month='0'");
            Report(login, "FRMSALETARGETDETAIL1", ServiceFixture.Seek());
            Assert.Equal(DateTime.Now.Month.ToString(), fx.Query("select Month from SaleTargetDetailMLog").Rows[0][0]);
            // After one shift, ModifyValue01 holds the old ModifyValue02 value of 2. ModifyValue03
            // and approveState come back empty on both of the agent's rows.
            Assert.Equal(new[] { "2  ", "2  " }, fx.Query("select ModifyValue01, ModifyValue03, approveState from SaleTargetDetail where company_id='" + a + "'").Rows.Cast<DataRow>().Select(r => Convert.ToDecimal(r[0]) + " " + r[1] + " " + r[2]));
        }

        [Fact]
        public void LoginMustBeKnownAndFresh()
        {
            byte[] condition = ServiceFixture.Seek("saleyear", "=", "2031");
            // A login id unknown to the session store is refused with the same expiry message as a
            // stale one.
            SoapFault unknown = Assert.Throws<SoapFault>(() => Report("no-such-login", "FRMSALEBUDGETTARGET", condition));
            Assert.Contains("用户登录已过期，请重新登录", unknown.Message);
            SoapFault stale = Assert.Throws<SoapFault>(() => Report(fx.Login(45), "FRMSALEBUDGETTARGET", condition));
            Assert.Contains("用户登录已过期，请重新登录", stale.Message);

            // A login made with 25 is accepted, while one made with 45 is refused.
            string fresh = fx.Login(25);
            Assert.NotNull(Report(fresh, "FRMSALEBUDGETTARGET", condition));
            // lasttime is read from the ccssession database. It must fall within the last minute,
            // so a successful call refreshes the session time.
            DateTime refreshed = System.Convert.ToDateTime(fx.Query("select lasttime from userlogin where loginid = '" + fresh + "'", "ccssession").Rows[0][0]);
            Assert.True(refreshed > DateTime.Now.AddMinutes(-1));
        }

        [Fact]
        public void FailingSqlAndUnknownFormAnswerFaults()
        {
            string login = fx.Login();
            // The fault carries the database-error text together with the underlying message,
            // which names the bad column.
            SoapFault sql = Assert.Throws<SoapFault>(() => Report(login, "FRMSALEBUDGETTARGET", ServiceFixture.Seek("no_such_column", "=", "1")));
            Assert.Contains("数据库发生错误！", sql.Message);
            Assert.Contains("no_such_column", sql.Message);
            // An unknown form name is answered with a fault that repeats the name.
            SoapFault form = Assert.Throws<SoapFault>(() => Report(login, "FRMNOSUCHFORM", ServiceFixture.Seek()));
            Assert.Contains("FRMNOSUCHFORM，不存在", form.Message);
        }
    }
}
