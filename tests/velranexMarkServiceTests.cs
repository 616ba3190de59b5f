/*
 * Tests the DownLoadFilter20 report call of velranexMarkService from end to end. Each test seeds
 * tables with raw SQL, gets a login from the shared ServiceFixture, and sends a form name with a
 * condition built by ServiceFixture.Seek. It then reads the table named after the form from the
 * returned data set. The cases cover row matching and column renaming, refusal of unknown or stale
 * logins, the refresh of a fresh login's lasttime, and the faults for failing SQL and unknown
 * forms.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Xunit;

namespace Tests
{
    /// <summary>
    /// xUnit runs the classes of the "Services" collection one at a time and passes each of them
    /// the ServiceFixture instance that the collection shares.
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
        /// The result table is looked up by the form name exactly as passed, so the service must
        /// name its table after tFrmName.
        /// </summary>
        private DataTable Report(string login, string form, byte[] condition)
        {
            return ServiceFixture.DataSet(fx.Call("velranexMarkService", "DownLoadFilter20", "pUserLoginId", login, "tFrmName", form, "tFilter", condition)).Tables[form];
        }

        [Fact]
        public void ReportsAnswerTheRowsThatMatchTheCondition()
        {
            fx.Exec("insert into salesbudgettarget(saleyear,salemonth,brand_id,brand_name,sale_id,budgetqty,budgetmoney) values ('2031','01','B1','Brand1','S1',10,100.5)");
            fx.Exec("insert into salesbudgettarget(saleyear,salemonth,brand_id,brand_name,sale_id,budgetqty,budgetmoney) values ('2031','02','B2','Brand2','S1',20,200)");
            fx.Exec("insert into salesbudgettarget(saleyear,salemonth,brand_id,brand_name,sale_id,budgetqty,budgetmoney) values ('2032','01','B1','Brand1','S2',30,300)");
            fx.Exec("insert into q_outstanding2(company_id,orderslno,itemno,product_id,odqty,otqty) values ('C9','SO-77','2','P2',5,1)");
            fx.Exec("insert into q_outstanding2(company_id,orderslno,itemno,product_id,odqty,otqty) values ('C9','SO-77','1','P1',7,3)");
            fx.Exec("insert into q_outstanding2(company_id,orderslno,itemno,product_id,odqty,otqty) values ('C8','SO-78','1','P1',9,9)");
            string login = fx.Login();

            // Only the two budget rows of the first sale year pass both the year and the brand
            // list, so the sum is 100.5 + 200 = 300.5. The sale_name clause with 全部 must not drop
            // them, even though the inserted rows set no sale name.
            DataTable budget = Report(login, "FRMSALEBUDGETTARGET", ServiceFixture.Seek("saleyear", "=", "2031", "brand_id", "in", "'B1','B2'", "sale_name", "=", "全部"));
            Assert.Equal(new[] { "01", "02" }, budget.Rows.Cast<DataRow>().Select(r => r["salemonth"].ToString()).OrderBy(m => m));
            Assert.Equal(300.5m, budget.Rows.Cast<DataRow>().Sum(r => System.Convert.ToDecimal(r["budgetmoney"])));

            // Company C9's lines are inserted as item 2 and then item 1, yet the unsorted
            // assertion expects 1, 2. The report also renames odqty and otqty, so item 1 shows
            // orderqty 7 and otdqty 3.
            DataTable detail = Report(login, "frmOutstandingDetail", ServiceFixture.Seek("company_id", "=", "C9"));
            Assert.Equal(new[] { "1", "2" }, detail.Rows.Cast<DataRow>().Select(r => r["itemno"].ToString()));
            Assert.Equal("7", detail.Rows[0]["orderqty"].ToString());
            Assert.Equal("3", detail.Rows[0]["otdqty"].ToString());
        }

        [Fact]
        public void LoginMustBeKnownAndFresh()
        {
            byte[] condition = ServiceFixture.Seek("saleyear", "=", "2031");
            // An id with no login row and a login from Login(45) both fail with the same
            // login-expired text, while a login from Login(25) is accepted.
            SoapFault unknown = Assert.Throws<SoapFault>(() => Report("no-such-login", "FRMSALEBUDGETTARGET", condition));
            Assert.Contains("用户登录已过期，请重新登录", unknown.Message);
            SoapFault stale = Assert.Throws<SoapFault>(() => Report(fx.Login(45), "FRMSALEBUDGETTARGET", condition));
            Assert.Contains("用户登录已过期，请重新登录", stale.Message);

            string fresh = fx.Login(25);
            Assert.NotNull(Report(fresh, "FRMSALEBUDGETTARGET", condition));
            // An accepted call must move the login's lasttime in the ccssession database to within
            // the last minute.
            DateTime refreshed = System.Convert.ToDateTime(fx.Query("select lasttime from userlogin where loginid = '" + fresh + "'", "ccssession").Rows[0][0]);
            Assert.True(refreshed > DateTime.Now.AddMinutes(-1));
        }

        [Fact]
        public void FailingSqlAndUnknownFormAnswerFaults()
        {
            string login = fx.Login();
            // A condition on an unknown column makes the generated SQL fail, and the fault carries
            // the database-error prefix together with the server message naming the column. An
            // unknown form with an empty condition gets the form-not-found text instead.
            SoapFault sql = Assert.Throws<SoapFault>(() => Report(login, "FRMSALEBUDGETTARGET", ServiceFixture.Seek("no_such_column", "=", "1")));
            Assert.Contains("数据库发生错误！", sql.Message);
            Assert.Contains("no_such_column", sql.Message);
            SoapFault form = Assert.Throws<SoapFault>(() => Report(login, "FRMNOSUCHFORM", ServiceFixture.Seek()));
            Assert.Contains("FRMNOSUCHFORM，不存在", form.Message);
        }
    }
}
