/*
 * Each test seeds rows with Exec, calls one form over SOAP, and checks values that depend on how a
 * T-SQL construct is read. The checks cover a month kept as text, bit columns read back as
 * booleans, an empty string in a datetime read as 1900-01-01, and an id padded to fifteen
 * characters before a name. They also cover one date written three ways, totals and memo text
 * gathered over several rows, and the fault for a stored procedure the database lacks. Keys come
 * from fresh Guids, so rows left by other tests in the shared databases never match.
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
    /// <summary>The T-SQL forms that the stand-in rewrites for SQLite, each through a form that needs it.</summary>
    [Collection("Services")]
    public class StandInFormsTests
    {
        /// <summary>
        /// The one instance shared by the whole Services collection.
        /// </summary>
        private readonly ServiceFixture fx;

        public StandInFormsTests(ServiceFixture fx)
        {
            this.fx = fx;
        }

        private static string[] Filter(int n, params string[] first)
        {
            // Pads first with copies of 全部 up to n entries, e.g. Filter(8, "2031", "05", a) adds
            // five. More than n entries makes Enumerable.Repeat throw.
            return first.Concat(Enumerable.Repeat("全部", n - first.Length)).ToArray();
        }

        [Fact]
        public void NumberStraightBeforeAndIsOneAnd()
        {
            string login = fx.Login(), s = ServiceFixture.Key("S");
            // The sales id is fresh, so the single target row below is the only one either form
            // can find.
            fx.Exec("insert into suser_role(suser_id, suser_role) values ('" + s + "', '销售代表')");
            fx.Exec("insert into salesbudgettarget(saleyear, salemonth, sale_id, targetqty) values ('2031', '04', '" + s + "', 7)");
            foreach (string form in new[] { "FRMSALEBUDGETTARGET", "FRMSALETARGET" })
            {
                // The sales id travels as the Seek condition's constant, with no field conditions.
                // Both forms must list exactly one month, the text 04.
                DataTable t = ServiceFixture.DataSet(fx.Call("velranexMarkService", "DownLoadFilter20", "pUserLoginId", login, "tFrmName", form, "tFilter", ServiceFixture.Seek(new[] { s }, ""))).Tables[form];
                Assert.Equal(new object[] { "04" }, t.Rows.Cast<DataRow>().Select(r => r["salemonth"]));
            }
        }

        [Fact]
        public void EmptyTextInADatetimeIs1900AndConvertBitIsBoolean()
        {
            string login = fx.Login(), order = ServiceFixture.Key("O"), mobile = ServiceFixture.Key("M");
            // The order starts with mailingdate 2031-03-02; the edit below sends that field as an
            // empty string.
            fx.Exec("insert into convertOrder(orderNo, usercode, giftgroup, integration, status, orderdt, mailingdate) values ('" + order + "', '" + mobile + "', '礼品', 5, '未发货', '2031-03-01', '2031-03-02')");
            fx.Exec("insert into convertpoint(orderNo, subwinning) values ('" + order + "', 5)");
            // Every value goes as text through Rows, so 5 becomes "5" and the emptied mailingdate
            // stays an empty string.
            fx.Call("velranexWeChatService", "EditRecno", "pUserLoginId", login, "tTableName", "FRMCONVERTORDER", "tZipByte", ServiceFixture.Rows(
                new[] { "orderNo", "status", "lastuser", "integration", "dgymobile", "mailingdate", "mailingnumber", "mailingname" }, new object[] { order, "已发货", "U", 5, mobile, "", "", "" }));
            // The filter has eleven entries and is padded to twelve. The mobile in the seventh
            // place matches only this order.
            DataRow row = ServiceFixture.Unpack(fx.Call("velranexWeChatService", "DownLoadFilter", "pUserLoginId", login, "tTableName", "FRMCONVERTORDER", "tempTablenName", "t",
                "tFilterArray", Filter(12, "2031-03-01", "2031-03-02", "全部", "全部", "全部", "全部", mobile, "全部", "全部", "全部", ""))).Rows.Cast<DataRow>().Single();
            // Types matter here. bchoice must come back as the boolean false, and the emptied
            // mailingdate as the DateTime 1900-01-01, not null or text.
            Assert.Equal(new object[] { false, new DateTime(1900, 1, 1), "已发货" }, new[] { row["bchoice"], row["mailingdate"], row["status"] });
        }

        [Fact]
        public void TrueInABitIsOneAndPlusAfterLeftJoinsText()
        {
            string login = fx.Login(), c = ServiceFixture.Key("C", 6);
            // Adding an empty CommonData makes the form's allow row. The first downloaded row must
            // hold boolean true in both columns.
            fx.Call("ccsMarkService", "AddRecno", "pUserLoginId", login, "tFrmName", "FRMCHECKACCOUNTALLOWMAIL", "tZipByte1", ZipClass.BZipCompress(new CommonData()));
            DataRow allow = ServiceFixture.Unzip(fx.Call("ccsMarkService", "DownLoadFilter", "pUserLoginId", login, "tFrmName", "FRMCHECKACCOUNTALLOWMAIL", "tFilterArray", new[] { "" })).Tables[0].Rows[0];
            Assert.Equal(new object[] { true, true }, new[] { allow["isallow"], allow["reallow"] });

            fx.Exec("insert into company(company_id, company_na, compkind, busikind) values ('" + c + "', '上海代理', '代理商', '加盟')");
            DataTable infor = ServiceFixture.Unzip(fx.Call("ccsMarkService", "DownLoadFilter", "pUserLoginId", login, "tFrmName", "FRMCOMPANYINFOR", "tFilterArray", new[] { "" })).Tables[0];
            // Key("C", 6) is seven characters, so company_name must be the id padded with eight
            // spaces to fifteen, followed by the name.
            Assert.Equal(c.PadRight(15) + "上海代理", infor.Select("company_id = '" + c + "'").Single()["company_name"]);
        }

        [Fact]
        public void DateLiteralWithTrailingSpace()
        {
            string login = fx.Login(), a = ServiceFixture.Key("A");
            // The row has a fresh id and is dated yesterday. The VERIFY filter with that id must
            // list exactly this row.
            fx.Exec("insert into apno(aplno, apdate, onecompany_id, fauditstatus) values ('" + a + "', '" + DateTime.Now.AddDays(-1).ToString("yyyy-MM-dd HH:mm:ss") + "', '" + a + "', '已提交')");
            Func<string, string[], DataTable> lno = (form, filter) => ServiceFixture.Unzip(fx.Call("ccsSaleService", "LnoDownLoadFilter", "pUserLoginId", login, "tTableName", form, "tempTablenName", "t", "tFilterArray", filter)).Tables["t"];
            Assert.Equal(new object[] { a }, lno("FRMAGEPDNO", new[] { "VERIFY", a }).Rows.Cast<DataRow>().Select(r => r["aplno"]));
        }

        [Fact]
        public void DateAtMidnightComparesAsADate()
        {
            // m is 137 followed by eight hex digits, eleven characters in all.
            string login = fx.Login(), m = "137" + ServiceFixture.Key("", 8);
            fx.Exec("insert into clerk(clerk_name, mobile, company_id, onecompany_id) values ('Mid', '" + m + "', '', '')");
            // The weights 1, 2, 4 and 8 are powers of two, so the sum shows which rows were
            // counted. An answer of 7 means the three spellings of 2024-04-01 midnight fall inside
            // the range ending 2024-04-01 and the 2024-04-02 row does not.
            fx.Exec("insert into convertpoint(mobile, convertdate, subwinning) values ('" + m + "', '4/1/2024 12:00:00 AM', 1), ('" + m + "', '2024-04-01', 2), ('" + m + "', '2024-04-01 00:00:00', 4), ('" + m + "', '2024-04-02', 8)");
            DataTable t = ServiceFixture.Unpack(fx.Call("ccsSmsService", "DownLoadFilter", "pUserLoginId", login, "tTableName", "FRMCLERKCVTWINDETAIL", "tempTablenName", "t",
                "tFilterArray", new[] { "2024-03-01", "2024-04-01", "全部", "全部", "全部", "全部", m, "全部", "" }));
            Assert.Equal(7, t.Rows.Cast<DataRow>().Sum(r => Convert.ToInt32(r["subwinning"])));
        }

        [Fact]
        public void SelectIntoTempTablesInABatchAndStuffForXmlPath()
        {
            string login = fx.Login(), p = ServiceFixture.Key("K"), c = ServiceFixture.Key("C");
            fx.Exec("insert into company(company_id, company_na, compkind) values ('" + c + "', '门店', '零售商')");
            fx.Exec("insert into picknote(picknub, pickdate, remark) values ('" + p + "', '2031-04-10', 'r')");
            // Two delivery notes for the same pick note, with memos a and b.
            fx.Exec("insert into peigdno(peigoodlno, picknub, company_id, brand_name, memo1) values ('" + p + "1', '" + p + "', '" + c + "', 'B', 'a'), ('" + p + "2', '" + p + "', '" + c + "', 'B', 'b')");
            // Quantities 3 and 4 at price 10 give the expected totals 7 and 70. oksendqty takes no
            // part in either.
            fx.Exec("insert into peigddetail(peigoodlno, peigoodqty, oksendqty, discprice) values ('" + p + "1', 3, 1, 10), ('" + p + "2', 4, 0, 10)");
            DataRow row = ServiceFixture.DataSet(fx.Call("ccsOrderService", "DownLoadFilter20", "pUserLoginId", login, "tFrmName", "FRMPICKNOTE", "tFilter",
                ServiceFixture.Seek("pickdate", ">=", "2031-04-01", "pickdate", "<=", "2031-04-30 23:59:59", "picknub", "=", p))).Tables[0].Rows.Cast<DataRow>().Single();
            // memo1 is expected as each note number and its memo, joined with a semicolon in note
            // order.
            Assert.Equal(new object[] { "门店", 7m, 70m, p + "1 a;" + p + "2 b" }, new[] { row["company_na"], Convert.ToDecimal(row["peigoodqty"]), Convert.ToDecimal(row["peigoodamt"]), row["memo1"] });
        }

        [Fact]
        public void CaptchaReportsAndNoStoredProcedure()
        {
            string login = fx.Login(), a = ServiceFixture.Key("A"), p = ServiceFixture.Key("P");
            fx.Exec("insert into company(company_id, company_na, compkind, busikind) values ('" + a + "', '代理', '代理商', '直营')");
            fx.Exec("insert into product(product_id, product_name, productyear) values ('" + p + "', '镜', '2031')");
            // These rows go to the captcha database: two on May 3 and one on May 4.
            fx.Exec("insert into smlook(looktel, lookdate, product_id, onecompany_id) values ('1', '2031-05-03 10:00:00', '" + p + "', '" + a + "'), ('2', '2031-05-03 11:00:00', '" + p + "', '" + a + "'), ('3', '2031-05-04', '" + p + "', '" + a + "')", "captcha");
            Func<string, string[], DataTable> list = (form, filter) => ServiceFixture.Unpack(fx.Call("ccsSmsService", "DownLoadFilter", "pUserLoginId", login, "tTableName", form, "tempTablenName", "t", "tFilterArray", filter));
            DataTable day = list("FRMSMSDAYREPT", Filter(8, "2031", "05", a));
            // One row per day and product, with its count: 2 for day 03 and 1 for day 04.
            Assert.Equal(new[] { "03 镜(2031) 2", "04 镜(2031) 1" }, day.Rows.Cast<DataRow>().Select(r => r["lookdate"] + " " + r["product_name"] + " " + r["winning"]));

            // This form reaches a stored procedure, and the fault must name it as not found.
            SoapFault f = Assert.Throws<SoapFault>(() => list("CONVERPOINT", new[] { "OA", "139", "5" }));
            Assert.Contains("Could not find stored procedure 'ConvertWinning'", f.Message);
        }

        [Fact]
        public void OtherDatabasesMobileAreasAndCcs2015()
        {
            string login = fx.Login(), m = ServiceFixture.Key("", 7), b = ServiceFixture.Key("B");
            // The argument's name follows its type: a byte[] goes as tZipByte1, anything else as
            // tFilterArray.
            Func<string, object, System.Xml.Linq.XElement> call = (method, arg) => fx.Call("ccsBaseService", method, "pUserLoginId", login, "tFrmName", "FRMMOBILAREA", arg is byte[] ? "tZipByte1" : "tFilterArray", arg);
            // AddRecno answers the new recid, which the edit and the delete below then use.
            int recid = int.Parse(ServiceFixture.Text(call("AddRecno", ZipClass.BZipCompress(new DownMobilarea { mobnum = m, area_id = "A1", area_name = "上海" }))));
            call("EditRecno", ZipClass.BZipCompress(new DownMobilarea { mobnum = m, area_id = "A2", area_name = "杭州", recid = recid }));
            DataRow area = ServiceFixture.Unpack(call("DownLoadFilter", new[] { "" })).Select("mobnum = '" + m + "'").Single();
            Assert.Equal(new object[] { "A2", "杭州", recid }, new[] { area["area_id"], area["area_name"], Convert.ToInt32(area["recid"]) });
            call("DeleteRecno", new[] { recid.ToString() });
            // The delete must reach the mobilarea table in the captcha database.
            Assert.Empty(fx.Query("select recid from mobilarea where mobnum = '" + m + "'", "captcha").Rows);

            fx.Call("ccsBaseService", "AddRecno", "pUserLoginId", login, "tFrmName", "FRMCREDITBASICALLOCIT", "tZipByte1", ZipClass.BZipCompress(new CommonData { Field1 = b, Field2 = "K", Field3 = "L1", Field4 = "12.5", Field5 = "4" }));
            DataTable credit = ServiceFixture.Unpack(fx.Call("ccsBaseService", "DownLoadFilter", "pUserLoginId", login, "tFrmName", "FRMCREDITBASICALLOCAT", "tFilterArray", new[] { b, "L1" }));
            // The expected 50 is Field4 12.5 times Field5 4, read from the first column of the
            // download.
            Assert.Equal(50m, Convert.ToDecimal(credit.Rows[0][0]));
        }
    }
}
