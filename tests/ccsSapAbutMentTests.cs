/*
 * Exercises the ccsSapAbutMent service through the shared ServiceFixture. Each test builds
 * DataSets with Rows, passes them to fx.Call as alternating parameter names and values, and then
 * reads the database back with fx.Query to check what was written or returned. Product and company
 * calls are sent twice with the same keys, so the second call must change the existing rows rather
 * than add new ones. Each test uses its own id prefix, so the like-filtered queries see only that
 * test's rows.
 */
using System.Data;
using System.Linq;
using Xunit;

namespace Tests
{
    /// <summary>
    /// xUnit runs the test classes of one collection one after another rather than in parallel, and
    /// the constructor receives the shared ServiceFixture.
    /// </summary>
    [Collection("Services")]
    public class ccsSapAbutMentTests
    {
        private readonly ServiceFixture fx;

        public ccsSapAbutMentTests(ServiceFixture fx)
        {
            this.fx = fx;
        }

        /// <summary>
        /// Builds a one-table DataSet whose string columns follow the given order. Each row array
        /// fills the columns by position, so a row with more values than columns makes Rows.Add
        /// throw.
        /// </summary>
        private static DataSet Rows(string[] columns, params string[][] rows)
        {
            DataSet ds = new DataSet("sap");
            DataTable t = ds.Tables.Add("t");
            foreach (string c in columns)
                t.Columns.Add(c);
            foreach (string[] r in rows)
                t.Rows.Add(r);
            return ds;
        }

        /// <summary>
        /// The assertions trace these values. In ProductColumns, BISMT is the product id, VTEXTCP
        /// the name and KBETR the price. In CompanyColumns, SORTL becomes company_id and SORTL1
        /// company_na, KUNNR links the delivery rows, and ORT01 and ZCCS are matched against an
        /// area row.
        /// </summary>
        private static readonly string[] ProductColumns = { "BISMT", "WGBEZ", "VTEXTCP", "VTEXTXL", "ZKH", "ZSEH", "ZBQLX", "ZCPLX", "ZJKCZ", "ZJPCZ", "ZJF", "KBETR", "ZKPBL" };
        private static readonly string[] CompanyColumns = { "KUNNR", "SORTL", "SORTL1", "NAME1", "STRAS", "REMARK", "TELF1", "TELFX", "TELF2", "BRTXT", "ORT01", "ZCCS" };

        [Fact]
        public void ProductsAreInsertedThenUpdated()
        {
            // Both products are new here. The check on SAP-P1 shows that its KBETR value of 99.5
            // is what is stored in price.
            fx.Call("ccsSapAbutMent", "CcsSapProduct", "dsProduct", Rows(ProductColumns,
                new[] { "SAP-P1", "2031", "Frame one", "Frames", "M1", "Red", "L", "T", "K", "P", "1.5", "99.5", "0.13" },
                new[] { "SAP-P2", "2031", "Frame two", "Frames", "M2", "Blue", "L", "T", "K", "P", "2", "10", "0.13" }));
            Assert.Equal("99.5", fx.Query("select price from product where product_id='SAP-P1'").Rows[0][0].ToString());

            // Only SAP-P1 is resent, with a new name and KBETR 120. That row changes in place, and
            // SAP-P2 is not deleted for being left out, so each id still has exactly one row.
            fx.Call("ccsSapAbutMent", "CcsSapProduct", "dsProduct", Rows(ProductColumns,
                new[] { "SAP-P1", "2032", "Frame one b", "Frames", "M1", "Red", "L", "T", "K", "P", "1.5", "120", "0.13" }));
            DataTable p1 = fx.Query("select productyear, product_name, price from product where product_id='SAP-P1'");
            Assert.Equal(1, p1.Rows.Count);
            Assert.Equal("Frame one b", p1.Rows[0]["product_name"]);
            Assert.Equal("120", p1.Rows[0]["price"].ToString());
            Assert.Equal(1, fx.Query("select * from product where product_id='SAP-P2'").Rows.Count);
        }

        [Fact]
        public void AgentsAreSavedWithTheirDeliveryAddresses()
        {
            // dsRevInfor rows are tied to companies by KUNNR, so K1's two rows become two delivery
            // rows of SAP-A1 and K2's single row belongs to SAP-A2.
            fx.Call("ccsSapAbutMent", "CcsSapOneCompany",
                "dsOneCompany", Rows(CompanyColumns,
                    new[] { "K1", "SAP-A1", "Agent1", "Agent One Ltd", "Street 1", "Li", "1", "2", "3", "B", "", "" },
                    new[] { "K2", "SAP-A2", "Agent2", "Agent Two Ltd", "Street 2", "Wang", "1", "2", "3", "B", "", "" }),
                "dsRevInfor", Rows(new[] { "KUNNR", "NAME1", "TEL_NUMBER", "STREET" },
                    new[] { "K1", "Zhao", "555", "Dock 1" }, new[] { "K1", "Qian", "556", "Dock 2" }, new[] { "K2", "Sun", "557", "Dock 3" }));
            Assert.Equal(new[] { "Agent1", "Agent2" }, fx.Query("select company_na from company where compkind='代理商' and company_id like 'SAP-A%' order by company_id").Rows.Cast<DataRow>().Select(r => r[0]));
            Assert.Equal(2, fx.Query("select * from delivery where company_id='SAP-A1'").Rows.Count);

            // The resend carries only K1 with one delivery row. Afterwards SAP-A1 still has one
            // company row with the new name, and its delivery rows hold only Dock 9, so the
            // earlier rows were replaced rather than added to.
            fx.Call("ccsSapAbutMent", "CcsSapOneCompany",
                "dsOneCompany", Rows(CompanyColumns, new[] { "K1", "SAP-A1", "Agent1 new", "Agent One Ltd", "Street 9", "Li", "1", "2", "3", "B", "", "" }),
                "dsRevInfor", Rows(new[] { "KUNNR", "NAME1", "TEL_NUMBER", "STREET" }, new[] { "K1", "Zhou", "558", "Dock 9" }));
            Assert.Equal(1, fx.Query("select * from company where company_id='SAP-A1'").Rows.Count);
            Assert.Equal("Agent1 new", fx.Query("select company_na from company where company_id='SAP-A1'").Rows[0][0]);
            Assert.Equal(new object[] { "Dock 9" }, fx.Query("select deliaddr from delivery where company_id='SAP-A1'").Rows.Cast<DataRow>().Select(r => r[0]).ToArray());
        }

        [Fact]
        public void AssistantsJoinTheirCityOrAreRejected()
        {
            // The area row is set up so that its company_na equals the shops' ORT01 value and its
            // suser_id equals ZCCS. Its generated company_no is read back to compare with the
            // shops' company_h.
            fx.Exec("insert into company(company_id, company_na, suser_id, compkind) values ('AREA-9', 'Harbin', 'M9', '区域')");
            int areaNo = System.Convert.ToInt32(fx.Query("select company_no from company where company_id='AREA-9'").Rows[0][0]);
            fx.Call("ccsSapAbutMent", "CcsSapAssisTant", "dsZyInfor", Rows(CompanyColumns,
                new[] { "K5", "SAP-Z1", "Shop1", "Shop One", "Road 1", "Li", "1", "2", "3", "B", "Harbin", "M9" },
                new[] { "K6", "SAP-Z2", "Shop2", "Shop Two", "Road 2", "Li", "1", "2", "3", "B", "Harbin", "M9" }));
            DataTable shops = fx.Query("select company_id, company_h, area_id, busikind from company where compkind='零售商' and company_id like 'SAP-Z%' order by company_id");
            Assert.Equal(2, shops.Rows.Count);
            // A shop takes the area's company_no as company_h and the area's company_id as
            // area_id.
            Assert.Equal(areaNo.ToString(), shops.Rows[1]["company_h"].ToString());
            Assert.Equal("AREA-9", shops.Rows[1]["area_id"]);

            // A city with no matching area makes the call fail as a SoapFault, and the message
            // names both the shop id and the city.
            SoapFault fault = Assert.Throws<SoapFault>(() => fx.Call("ccsSapAbutMent", "CcsSapAssisTant", "dsZyInfor", Rows(CompanyColumns,
                new[] { "K7", "SAP-Z3", "Shop3", "Shop Three", "Road 3", "Li", "1", "2", "3", "B", "Nowhere", "M9" })));
            Assert.Contains("代号：SAP-Z3，所属的城市：Nowhere，不存在！", fault.Message);
        }

        [Fact]
        public void CustomerTradeOfTheDayIsSummedByMoveType()
        {
            // Only rows of parcompany 01 on the queried day count. The two 1F rows sum to 5 and
            // come back as MOVE_TYPE 311, and the 2T row gives 312 with 1. The 07 row and the
            // next-day row are left out.
            fx.Exec("insert into productsummer(product_id, parcompany_id, soncompany_id, transtatus, tranqty, trandate) values ('TP1', '01', 'S1', '1F', 2, '2031-03-04 09:00:00')");
            fx.Exec("insert into productsummer(product_id, parcompany_id, soncompany_id, transtatus, tranqty, trandate) values ('TP1', '01', 'S1', '1F', 3, '2031-03-04 18:00:00')");
            fx.Exec("insert into productsummer(product_id, parcompany_id, soncompany_id, transtatus, tranqty, trandate) values ('TP1', '01', 'S1', '2T', 1, '2031-03-04 10:00:00')");
            fx.Exec("insert into productsummer(product_id, parcompany_id, soncompany_id, transtatus, tranqty, trandate) values ('TP1', '07', 'S1', '2T', 4, '2031-03-04 10:00:00')");
            fx.Exec("insert into productsummer(product_id, parcompany_id, soncompany_id, transtatus, tranqty, trandate) values ('TP1', '01', 'S1', '1F', 8, '2031-03-05 10:00:00')");
            DataTable trade = ServiceFixture.DataSet(fx.Call("ccsSapAbutMent", "CcsSapCustTrade", "pDate", "2031-03-04")).Tables["tradetmp"];
            // Sorting the type:qty strings keeps the check independent of the order of the
            // returned rows.
            Assert.Equal(new[] { "311:5", "312:1" }, trade.Rows.Cast<DataRow>().Select(r => r["MOVE_TYPE"] + ":" + System.Convert.ToDecimal(r["ENTRY_QNT"])).OrderBy(s => s));
        }
    }
}
