/*
 * End-to-end xUnit tests that drive the ccsSmsService web methods through the shared
 * ServiceFixture and then check the database rows those calls leave behind. Each test tags its
 * rows with a value from ServiceFixture.Key, so its lookups pick up only its own data. Helpers
 * send payloads either as BZip-compressed objects (ZipClass) or as ServiceFixture.Rows tables, and
 * read answers back with Text, DataSet, Unpack or Bytes. Report answers may come back inline or as
 * a saved file that Report loads and deletes. Error paths are checked by catching SoapFault and
 * matching its message text.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using ConvertDataTableAndList;
using ConvertDataTableAndList.SmsManager;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Every test in the "Services" collection shares one ServiceFixture, which xUnit passes to the
    /// constructor, so its login, query and call helpers work against the same service and
    /// database.
    /// </summary>
    [Collection("Services")]
    public class ccsSmsServiceTests
    {
        /// <summary>
        /// Service name passed as the first argument of every fx.Call in this class.
        /// </summary>
        private const string Svc = "ccsSmsService";
        private readonly ServiceFixture fx;

        public ccsSmsServiceTests(ServiceFixture fx)
        {
            this.fx = fx;
        }

        /// <summary>
        /// Builds a DownClerk in which only id, name, mobile and company vary and every other field
        /// is fixed filler; onecompany_id and soncompany_id are left empty so the service has to
        /// work them out.
        /// </summary>
        private static DownClerk Clerk(string id, string name, string mobile, string company)
        {
            return new DownClerk
            {
                clerk_id = id, clerk_name = name, sex = "女", age = 30, birthday = "1990-05-01", mobile = mobile,
                bankdeposit = "bank", bankaccount = "6222", bankholder = name, addr = "addr", onecompany_id = "",
                company_id = company, soncompany_id = "", shopname = "shop", uprecndate = ""
            };
        }

        /// <summary>A report's DataSet: the answer, or the file it was saved to (for velranexFpService to serve) when large.</summary>
        private DataSet Report(System.Xml.Linq.XElement resp, string fileParam)
        {
            // An empty file name means the DataSet travelled inside the response; otherwise the
            // service saved it under src/FpDownload below fx.Top.
            string file = ServiceFixture.Text(resp, fileParam);
            if (string.IsNullOrEmpty(file))
                return ServiceFixture.DataSet(resp);
            string path = Path.Combine(fx.Top, "src", "FpDownload", file);
            // The saved file is ZipSerial-compressed and is cast back to a DataSet, then deleted
            // so that later runs do not find it.
            DataSet ds = (DataSet)new ZipSerial.Zip().DeCompress(File.ReadAllBytes(path));
            File.Delete(path);
            return ds;
        }

        /// <summary>
        /// Returns the first column of the first row as text, or null only when the query returns
        /// no rows; a DBNull cell becomes an empty string through Convert.ToString, so null here
        /// means the row is gone.
        /// </summary>
        private string Scalar(string sql)
        {
            DataTable t = fx.Query(sql);
            return t.Rows.Count == 0 ? null : Convert.ToString(t.Rows[0][0]);
        }

        /// <summary>
        /// Assert.Throws requires exactly SoapFault, not a subclass, and returns the exception so
        /// callers can match its Message.
        /// </summary>
        private static SoapFault Fault(Action call)
        {
            return Assert.Throws<SoapFault>(call);
        }

        // ---- one test per web method ----

        [Fact]
        public void BaseAddRecnoAddsClerkStepAndLottery()
        {
            // m becomes this test's mobile and also tags the clerk id, the step kinds and the draw
            // mobiles, so every count below sees only these rows.
            string login = fx.Login(), m = ServiceFixture.Key("139", 8);
            // The table name is sent in lower case here and in upper case elsewhere, so the
            // service matches form names without regard to case; the answer is the new clerk's
            // recid as text.
            int recid = int.Parse(ServiceFixture.Text(fx.Call(Svc, "BaseAddRecno", "pUserLoginId", login, "tTableName", "frmClerk", "tZipByte", ZipClass.BZipCompress(Clerk("A" + m, "Ann", m, "R1")))));
            Assert.True(recid > 0);
            Assert.Equal("Ann", Scalar("select clerk_name from clerk where recid = " + recid));

            // UpNum is 9000 plus the clerk recid, so the step bounds differ from run to run and
            // the new step cannot clash with an earlier one.
            int step = int.Parse(ServiceFixture.Text(fx.Call(Svc, "BaseAddRecno", "pUserLoginId", login, "tTableName", "FRMSTEPINFO", "tZipByte",
                ZipClass.BZipCompress(new StepInfo { StepKind = "k" + m, StepRade = 1.5m, DownNum = 17, UpNum = 9000 + recid }))));
            Assert.Equal("k" + m, Scalar("select Stepkind from StepInfo where RecId = " + step));
            // a step of another kind with the same rate and bounds answers its own id
            int other = int.Parse(ServiceFixture.Text(fx.Call(Svc, "BaseAddRecno", "pUserLoginId", login, "tTableName", "FRMSTEPINFO", "tZipByte",
                ZipClass.BZipCompress(new StepInfo { StepKind = "o" + m, StepRade = 1.5m, DownNum = 17, UpNum = 9000 + recid }))));
            // The second call reads its own kind back, which shows it received a new row and not
            // the first step's id.
            Assert.Equal("o" + m, Scalar("select Stepkind from StepInfo where RecId = " + other));

            // The draw form takes a row table instead of a compressed object; each row's looktel
            // is stored in clerkLottery.mobile.
            fx.Call(Svc, "BaseAddRecno", "pUserLoginId", login, "tTableName", "FRMCLERKLOTTERY", "tZipByte",
                ServiceFixture.Rows(new[] { "looktel", "clerk_name" }, new object[] { m, "Ann" }, new object[] { m + "x", "Bob" }));
            // The pattern m% matches both m and m+"x", so "2" means that both rows of the table
            // were inserted.
            Assert.Equal("2", Scalar("select count(*) from clerkLottery where mobile like '" + m + "%'"));
        }

        [Fact]
        public void BaseEditRecnoChangesClerkStepAndAgentRecharge()
        {
            // agent gets its own key so that the company row inserted below is new on every run.
            string login = fx.Login(), m = ServiceFixture.Key("138", 8), agent = "AG" + ServiceFixture.Key("", 8);
            fx.Exec("insert into clerk(clerk_id, clerk_name, mobile, company_id) values ('C" + m + "', 'Old', '" + m + "', 'R1')");
            fx.Exec("insert into StepInfo(Stepkind, StepRade, DownNum, UpNum) values ('s', 1, 0, 10)");
            // max(RecId) is taken as the step just inserted, which holds because tests in the
            // collection do not run at the same time.
            int step = int.Parse(Scalar("select max(RecId) from StepInfo"));
            fx.Exec("insert into company(company_id, company_na, compkind, company_h) values ('" + agent + "', 'Agent', '代理商', 0)");
            // company_no is assigned by the database, so it is read back here and sent with the
            // recharge edit.
            int no = int.Parse(Scalar("select company_no from company where company_id = '" + agent + "'"));

            // The clerk id and the mobile both match the row inserted above; the edit replaces its
            // name and moves it from R1 to R2.
            fx.Call(Svc, "BaseEditRecno", "pUserLoginId", login, "tTableName", "FRMCLERK", "tZipByte", ZipClass.BZipCompress(Clerk("C" + m, "New", m, "R2")));
            DataTable c = fx.Query("select clerk_name, company_id from clerk where mobile = '" + m + "'");
            Assert.Equal("New", c.Rows[0]["clerk_name"]);
            Assert.Equal("R2", c.Rows[0]["company_id"]);

            // The step is found by RecId; UpNum is cast to int in the query so the check compares
            // with "50" and not with a decimal rendering.
            fx.Call(Svc, "BaseEditRecno", "pUserLoginId", login, "tTableName", "FRMSTEPINFO", "tZipByte",
                ZipClass.BZipCompress(new StepInfo { RecId = step, StepKind = "s", StepRade = 2, DownNum = 5, UpNum = 50 }));
            Assert.Equal("50", Scalar("select cast(UpNum as int) from StepInfo where RecId = " + step));

            // The recharge form takes a list; its item gives both company_no and company_id, and
            // convertwinning lands on the company row.
            fx.Call(Svc, "BaseEditRecno", "pUserLoginId", login, "tTableName", "FRMONECOMPRECHARGESET", "tZipByte",
                ZipClass.BZipCompress(new List<DownOneCompRecharge> { new DownOneCompRecharge { company_no = no, company_id = agent, convertwinning = 300 } }));
            Assert.Equal("300", Scalar("select cast(convertwinning as int) from company where company_no = " + no));
        }

        [Fact]
        public void BaseDeleteRecnoDeletesClerkStepAndDraw()
        {
            string login = fx.Login(), m = ServiceFixture.Key("137", 8);
            // Rows are inserted with only a few columns; each is found again by m to get the recid
            // that BaseDeleteRecno needs.
            fx.Exec("insert into clerk(clerk_name, mobile) values ('Del', '" + m + "')");
            fx.Exec("insert into StepInfo(Stepkind, StepRade, DownNum, UpNum) values ('" + m + "', 1, 0, 10)");
            fx.Exec("insert into clerkLottery(mobile, clerk_name) values ('" + m + "', 'Del')");
            string clerk = Scalar("select recid from clerk where mobile = '" + m + "'");
            string step = Scalar("select RecId from StepInfo where Stepkind = '" + m + "'");
            string draw = Scalar("select recid from clerkLottery where mobile = '" + m + "'");

            fx.Call(Svc, "BaseDeleteRecno", "pUserLoginId", login, "tTableName", "FRMCLERK", "tRecId", int.Parse(clerk));
            fx.Call(Svc, "BaseDeleteRecno", "pUserLoginId", login, "tTableName", "FRMSTEPINFO", "tRecId", int.Parse(step));
            // FRMDRAW deletes from clerkLottery, the same table the lottery form writes to.
            fx.Call(Svc, "BaseDeleteRecno", "pUserLoginId", login, "tTableName", "FRMDRAW", "tRecId", int.Parse(draw));
            // Scalar returns null only when no row matches, so these three checks confirm that the
            // rows were deleted and not just blanked.
            Assert.Null(Scalar("select recid from clerk where mobile = '" + m + "'"));
            Assert.Null(Scalar("select RecId from StepInfo where Stepkind = '" + m + "'"));
            Assert.Null(Scalar("select recid from clerkLottery where mobile = '" + m + "'"));
        }

        /// <summary>
        /// Column order matches the goods arrays used with it: RedAmount is the amount and Wining
        /// the flag, e.g. "5" and "1" in AddBill.
        /// </summary>
        private static readonly string[] GoodsCols = { "FrameClass", "BrandName", "SeriesName", "Modelm", "GoodsId", "RedAmount", "Wining" };
        /// <summary>
        /// Customer columns for a bill; AddBill puts "全部" in RetaId, while the edit test sets a
        /// specific retailer.
        /// </summary>
        private static readonly string[] CustCols = { "AgentId", "ProviceName", "CityName", "RetaId" };

        /// <summary>
        /// Creates a bill from its name and four dates, with one goods line and one customer line,
        /// and returns the bill number the service assigns.
        /// </summary>
        private string AddBill(string login, string name, string goods)
        {
            return ServiceFixture.Text(fx.Call(Svc, "AddRecno", "pUserLoginId", login, "tFrmName", "FRMREABILL",
                "tFillArry", new[] { name, "2024-01-01", "2024-12-31", "2024-02-01", "2024-11-30" },
                "tZipByte1", ServiceFixture.Rows(GoodsCols, new object[] { "F", "B", "S", "M", goods, "5", "1" }),
                "tZipByte2", ServiceFixture.Rows(CustCols, new object[] { "AG1", "P", "C", "全部" })));
        }

        [Fact]
        public void AddRecnoWritesBillWithGoodsAndCustomersUnderTheNextNumber()
        {
            string login = fx.Login(), u = ServiceFixture.Key("", 8);
            string first = AddBill(login, "bill" + u, "G" + u);
            string second = AddBill(login, "bill2" + u, "H" + u);
            // A bill number is the yyyyMMdd date of creation followed by a running number.
            Assert.StartsWith(DateTime.Now.ToString("yyyyMMdd"), first);
            // The part after the eight date characters is parsed as an integer; for example, a
            // first bill ending in 0007 means the second must end in 0008.
            Assert.Equal(int.Parse(first.Substring(8)) + 1, int.Parse(second.Substring(8)));
            Assert.Equal("bill" + u, Scalar("select reaName from ReaBill where ReaNo = '" + first + "'"));
            Assert.Equal("G" + u, Scalar("select GoodsId from ReaGoods where ReaNo = '" + first + "'"));
            Assert.Equal("AG1", Scalar("select AgentId from ReaCust where ReaNo = '" + first + "'"));

            // a line that fails takes the bill and its earlier lines with it
            Fault(() => fx.Call(Svc, "AddRecno", "pUserLoginId", login, "tFrmName", "FRMREABILL",
                "tFillArry", new[] { "bad" + u, "2024-01-01", "2024-12-31", "2024-02-01", "2024-11-30" },
                "tZipByte1", ServiceFixture.Rows(GoodsCols, new object[] { "F", "B", "S", "M", "K" + u, "5", "1" }, new object[] { "F", "B", "S", "M", "L" + u, "x", "1" }),
                "tZipByte2", ServiceFixture.Rows(CustCols, new object[] { "AG1", "P", "C", "全部" })));
            // The second goods line has the amount "x", and both counts are added into one scalar,
            // so "0" means neither the bill nor its valid first line was kept.
            Assert.Equal("0", Scalar("select (select count(*) from ReaBill where reaName = 'bad" + u + "') + (select count(*) from ReaGoods where GoodsId = 'K" + u + "')"));
        }

        [Fact]
        public void EditRecnoReplacesBillLinesAndSetsActivityShops()
        {
            string login = fx.Login(), u = ServiceFixture.Key("", 8);
            string no = AddBill(login, "bill" + u, "G" + u);
            // For an edit, the bill number comes first in tFillArry, ahead of the name and the
            // four dates; the answer echoes that number.
            string answer = ServiceFixture.Text(fx.Call(Svc, "EditRecno", "pUserLoginId", login, "tFrmName", "FRMREABILL",
                "tFillArry", new[] { no, "renamed" + u, "2024-01-01", "2024-12-31", "2024-02-01", "2024-11-30" },
                "tZipByte1", ServiceFixture.Rows(GoodsCols, new object[] { "F", "B", "S", "M", "X1" + u, "5", "1" }, new object[] { "F", "B", "S", "M", "X2" + u, "6", "0" }),
                "tZipByte2", ServiceFixture.Rows(CustCols, new object[] { "AG2", "P", "C", "R9" })));
            Assert.Equal(no, answer);
            Assert.Equal("renamed" + u, Scalar("select reaName from ReaBill where ReaNo = '" + no + "'"));
            // Both X lines are there and the total is also 2, so the original G line was removed
            // and not kept alongside the new ones.
            Assert.Equal("2", Scalar("select count(*) from ReaGoods where ReaNo = '" + no + "' and GoodsId like 'X%'"));
            Assert.Equal("2", Scalar("select count(*) from ReaGoods where ReaNo = '" + no + "'"));
            // The customer line now carries RetaId R9 in place of the "全部" that AddBill sent.
            Assert.Equal("R9", Scalar("select RetaId from ReaCust where ReaNo = '" + no + "'"));
            // a new goods line without an amount fails the edit and keeps the bill and its lines as they were
            Fault(() => fx.Call(Svc, "EditRecno", "pUserLoginId", login, "tFrmName", "FRMREABILL",
                "tFillArry", new[] { no, "again" + u, "2024-01-01", "2024-12-31", "2024-02-01", "2024-11-30" },
                "tZipByte1", ServiceFixture.Rows(GoodsCols, new object[] { "F", "B", "S", "M", "Y1" + u, "5", "1" }, new object[] { "F", "B", "S", "M", "Y2" + u, "", "1" }),
                "tZipByte2", ServiceFixture.Rows(CustCols, new object[] { "AG2", "P", "C", "R9" })));
            // After the failed edit the name and both X lines are unchanged, and no Y line was
            // added, so the failure rolled back the whole edit.
            Assert.Equal("renamed" + u, Scalar("select reaName from ReaBill where ReaNo = '" + no + "'"));
            Assert.Equal("2", Scalar("select count(*) from ReaGoods where ReaNo = '" + no + "' and GoodsId like 'X%'"));
            Assert.Equal("2", Scalar("select count(*) from ReaGoods where ReaNo = '" + no + "'"));

            string shop = "S" + u;
            // The shop starts with isGift '否' and winning 1, so the edit below must overwrite an
            // existing row.
            fx.Exec("insert into activityShopSet(company_id, isGift, winning) values ('" + shop + "', '否', 1)");
            // ACTIVITYSHOPCHOICE uses only tZipByte1: the fill array is empty and tZipByte2 is
            // null.
            fx.Call(Svc, "EditRecno", "pUserLoginId", login, "tFrmName", "ACTIVITYSHOPCHOICE", "tFillArry", new string[0],
                "tZipByte1", ServiceFixture.Rows(new[] { "company_id", "isGift", "winning" }, new object[] { shop, "是", "8" }), "tZipByte2", null);
            DataTable t = fx.Query("select isGift, winning from activityShopSet where company_id = '" + shop + "'");
            // Still exactly one row, so the choice updated the shop's setting and did not add a
            // second one.
            Assert.Equal(1, t.Rows.Count);
            Assert.Equal("是", t.Rows[0]["isGift"]);
        }

        [Fact]
        public void DeleteRecnoRemovesBillAndItsLines()
        {
            string login = fx.Login(), u = ServiceFixture.Key("", 8);
            string no = AddBill(login, "bill" + u, "G" + u);
            // Only the bill number is needed; the form name is in mixed case.
            fx.Call(Svc, "DeleteRecno", "pUserLoginId", login, "tFrmName", "frmReaBill", "tFillArry", new[] { no });
            // The three counts are summed, so "0" means the bill header, its goods lines and its
            // customer lines are all gone.
            Assert.Equal("0", Scalar("select (select count(*) from ReaBill where ReaNo = '" + no + "') + (select count(*) from ReaGoods where ReaNo = '" + no
                + "') + (select count(*) from ReaCust where ReaNo = '" + no + "')"));
        }

        [Fact]
        public void DownLoadFilterListsAgentsDrawsAndMobiles()
        {
            string login = fx.Login(), u = ServiceFixture.Key("", 8), agent = "AG" + u, m = "136" + u;
            // The agent row gets exchangeway '现金', which the agent list below must report back.
            fx.Exec("insert into company(company_id, company_na, compkind, company_h, exchangeway) values ('" + agent + "', 'Agent " + u + "', '代理商', 0, '现金')");
            // The draw's upload time falls between the first two filter values of the FRMDRAW call
            // below.
            fx.Exec("insert into clerkLottery(mobile, clerk_name, uprecndate) values ('" + m + "', 'Lucky', '2024-03-05 10:00:00')");
            fx.Exec("insert into clerk(clerk_name, mobile) values ('M', '" + m + "')");

            // A single empty filter value lists all agents; Single() also checks that this agent
            // appears exactly once.
            DataTable agents = ServiceFixture.Unpack(fx.Call(Svc, "DownLoadFilter", "pUserLoginId", login, "tTableName", "FRMAGENTWINCHANGEWAY", "tempTablenName", "t", "tFilterArray", new[] { "" }));
            DataRow a = agents.Select("company_id = '" + agent + "'").Single();
            Assert.Equal("现金", a["exchangeway"]);

            // The FRMDRAW filter is start, end, mobile and "全部", and exactly one draw matches.
            DataTable draws = ServiceFixture.Unpack(fx.Call(Svc, "DownLoadFilter", "pUserLoginId", login, "tTableName", "FRMDRAW", "tempTablenName", "t",
                "tFilterArray", new[] { "2024-03-01", "2024-03-31", m, "全部" }));
            Assert.Equal("Lucky", draws.Rows.Cast<DataRow>().Single()["clerk_name"]);

            // CLERKMOBILEEXISTS takes the mobile as its only filter value and answers with the
            // matching clerk row.
            DataTable mobile = ServiceFixture.Unpack(fx.Call(Svc, "DownLoadFilter", "pUserLoginId", login, "tTableName", "CLERKMOBILEEXISTS", "tempTablenName", "t", "tFilterArray", new[] { m }));
            Assert.Equal(m, mobile.Rows[0]["mobile"]);
        }

        [Fact]
        public void BaseDownLoadFullListsClerksWithCompanyNamesAndSteps()
        {
            string login = fx.Login(), u = ServiceFixture.Key("", 8), m = "135" + u;
            fx.Exec("insert into company(company_id, company_na, compkind, company_h) values ('AG" + u + "', 'Agent " + u + "', '代理商', 0)");
            // The retailer names the agent in suser_id; the clerk below belongs to the retailer
            // and has an empty onecompany_id.
            fx.Exec("insert into company(company_id, company_na, compkind, suser_id) values ('RT" + u + "', 'Shop " + u + "', '零售商', 'AG" + u + "')");
            fx.Exec("insert into clerk(clerk_id, clerk_name, mobile, birthday, company_id, onecompany_id, soncompany_id, winning, convertwinning) values ('F" + u + "', 'Full', '" + m + "', '1990-05-01', 'RT" + u + "', '', '', 10, 4)");
            fx.Exec("insert into StepInfo(Stepkind, StepRade, DownNum, UpNum) values ('full" + u + "', 3, 1, 2)");

            // BaseDownLoadFull answers with bytes, which are BZip-decompressed straight into a
            // list of DownClerk.
            List<DownClerk> clerks = ZipClass.BZipDeCompress<List<DownClerk>>(ServiceFixture.Bytes(fx.Call(Svc, "BaseDownLoadFull", "pUserLoginId", login, "tTableName", "FRMCLERK", "tempTablenName", "t")));
            DownClerk c = clerks.Single(x => x.mobile == m);
            Assert.Equal("Agent " + u, c.onecompany_na);
            Assert.Equal("Shop " + u, c.twocompany_na);
            // onecompany_id comes back as the agent even though it was stored empty, so the
            // service takes it from the retailer's suser_id.
            Assert.Equal("AG" + u, c.onecompany_id);
            // SurplusWinning is derived as winning minus convertwinning: 10 − 4 = 6.
            Assert.Equal(6m, c.SurplusWinning);
            // The birthday comes back as the same text that was stored, not as a reformatted date.
            Assert.Equal("1990-05-01", c.birthday);

            List<StepInfo> steps = ZipClass.BZipDeCompress<List<StepInfo>>(ServiceFixture.Bytes(fx.Call(Svc, "BaseDownLoadFull", "pUserLoginId", login, "tTableName", "FRMSTEPINFO", "tempTablenName", "t")));
            Assert.Equal(3m, steps.Single(s => s.StepKind == "full" + u).StepRade);
        }

        [Fact]
        public void BaseDownFilterMaxIdGivesTheNextClerkIdOfToday()
        {
            // Clerk ids have the form yyyyMMdd, then "-66", then a four-digit counter.
            string login = fx.Login(), prefix = DateTime.Now.ToString("yyyyMMdd") + "-66";
            // With the filter value "x" the answer is the day's first id, counter 0001.
            string first = ServiceFixture.Text(fx.Call(Svc, "BaseDownFilterMaxId", "pUserLoginId", login, "tTableName", "FRMCLERK", "tempTablenName", "t", "tFilterArray", new[] { "x" }));
            Assert.Equal(prefix + "0001", first);
            fx.Exec("insert into clerk(clerk_id, clerk_name, mobile) values ('" + prefix + "0041', 'Max', '134" + ServiceFixture.Key("", 8) + "')");
            // After a clerk with counter 0041 is inserted, both clerk forms answer one past the
            // highest, 0042, padded back to four digits.
            Assert.Equal(prefix + "0042", ServiceFixture.Text(fx.Call(Svc, "BaseDownFilterMaxId", "pUserLoginId", login, "tTableName", "FRMAGECLERK", "tempTablenName", "t", "tFilterArray", new[] { "" })));
            Assert.Equal(prefix + "0042", ServiceFixture.Text(fx.Call(Svc, "BaseDownFilterMaxId", "pUserLoginId", login, "tTableName", "FRMCLERK", "tempTablenName", "t", "tFilterArray", new[] { "" })));
        }

        [Fact]
        public void DownLoadFilter20ReportsBillsClerksAndAgentDraws()
        {
            string login = fx.Login(), u = ServiceFixture.Key("", 8);
            string no = AddBill(login, "rep" + u, "G" + u);
            // Seek builds the filter: a scope array, a group field, then a field, an operator and
            // a value; here the bill is picked by its number.
            System.Xml.Linq.XElement resp = fx.Call(Svc, "DownLoadFilter20", "pUserLoginId", login, "tFrmName", "frmReaBill",
                "tFilter", ServiceFixture.Seek(new[] { "" }, "", "ReaNo", "=", no), "tFilename", "");
            // A one-row report travels inline, so the file name comes back empty.
            Assert.Equal("", ServiceFixture.Text(resp, "tFilename"));
            DataRow bill = ServiceFixture.DataSet(resp).Tables["temp"].Rows.Cast<DataRow>().Single();
            Assert.Equal("rep" + u, bill["reaName"]);
            // EndDate is the second date in tFillArry and comes back as text.
            Assert.Equal("2024-12-31", bill["EndDate"]);

            fx.Exec("insert into clerk(clerk_id, clerk_name, mobile, company_id, soncompany_id) values ('R" + u + "', 'Rep', '133" + u + "', '', '')");
            resp = fx.Call(Svc, "DownLoadFilter20", "pUserLoginId", login, "tFrmName", "frmclerk", "tFilter", ServiceFixture.Seek(new[] { "" }, "", "clerk.mobile", "=", "133" + u), "tFilename", "");
            // Report copes with the answer either inline or saved to a file, so the test does not
            // depend on the report's size.
            Assert.Equal("Rep", Report(resp, "tFilename").Tables["temp"].Rows.Cast<DataRow>().Single()["clerk_name"]);

            fx.Exec("insert into company(company_id, company_na, compkind) values ('RT" + u + "', 'Shop', '零售商')");
            fx.Exec("insert into convertorder(orderNo, onecompany_id, twocompany_id, clerk_name, giftgroup) values ('O1" + u + "', 'AG" + u + "', 'RT" + u + "', 'Win', '抽奖')");
            // This order belongs to another agent; with only the agent as scope, O1 alone must
            // come back.
            fx.Exec("insert into convertorder(orderNo, onecompany_id, twocompany_id, clerk_name, giftgroup) values ('O2" + u + "', 'OTHER" + u + "', 'RT" + u + "', 'Win', '抽奖')");
            resp = fx.Call(Svc, "DownLoadFilter20", "pUserLoginId", login, "tFrmName", "frmAgentDrawLotteryDetail", "tFilter", ServiceFixture.Seek(new[] { "AG" + u }, ""), "tFilename", "");
            Assert.Equal("O1" + u, Report(resp, "tFilename").Tables["temp"].Rows.Cast<DataRow>().Single()["orderNo"]);
        }

        [Fact]
        public void WxClerkReportKeepsItsCondition()
        {
            string login = fx.Login(), u = ServiceFixture.Key("", 8);
            fx.Exec("insert into WeiXinRegInfo(Mobile, RegTime, GroupKind) values ('138" + u + "', '2026-01-02', '导购员')");
            // Both registrations share the same GroupKind, but only the first mobile gets a clerk
            // row.
            fx.Exec("insert into WeiXinRegInfo(Mobile, RegTime, GroupKind) values ('139" + u + "', '2026-01-03', '导购员')");
            fx.Exec("insert into clerk(clerk_id, clerk_name, mobile, company_id, soncompany_id) values ('W" + u + "', 'Wx', '138" + u + "', '', '')");
            Func<byte[], DataTable> report = seek => Report(fx.Call(Svc, "DownLoadFilter20", "pUserLoginId", login, "tFrmName", "frmWxClerk", "tFilter", seek, "tFilename", ""), "tFilename").Tables["temp"];
            // Filtering on one mobile returns its registration joined to the clerk's name.
            DataRow one = report(ServiceFixture.Seek(new[] { "" }, "", "WeiXinRegInfo.Mobile", "=", "138" + u)).Rows.Cast<DataRow>().Single();
            Assert.Equal("Wx", one["clerk_name"]);
            // With no condition, the row count has to equal every registration of that GroupKind
            // in the database, including ones without a clerk, so the report neither drops nor
            // repeats rows.
            Assert.Equal(fx.Query("select count(*) from WeiXinRegInfo where GroupKind = '导购员'").Rows[0][0].ToString(), report(ServiceFixture.Seek(new[] { "" }, "")).Rows.Count.ToString());
        }

        [Fact]
        public void ClerkUserTypeNamesTheClerksShop()
        {
            string login = fx.Login(), u = ServiceFixture.Key("", 8), m = "132" + u;
            // The name is stored in company_name and not company_na, and the report reads it from
            // there.
            fx.Exec("insert into company(company_id, company_name, compkind) values ('SN" + u + "', 'Son One Ltd', '分销店')");
            fx.Exec("insert into clerk(clerk_name, mobile, company_id, onecompany_id, soncompany_id) values ('Son', '" + m + "', 'RT" + u + "', '', 'SN" + u + "')");
            // smlook rows are always inserted through fx.Exec with the extra "captcha" argument.
            fx.Exec("insert into smlook(looktel, lookdate, selectway, winning) values ('" + m + "', '2024-03-05 10:00:00', '微信', 2)", "captcha");
            DataRow row = Report(fx.Call(Svc, "DownLoadFilter20", "pUserLoginId", login, "tFrmName", "frmClerkUserType", "tFilter", ServiceFixture.Seek(new[] { "" }, "", "clerk.mobile", "=", m), "tFilename", ""), "tFilename").Tables["temp"].Rows.Cast<DataRow>().Single();
            // sthreecompany_na is the name of the company in the clerk's soncompany_id.
            Assert.Equal("Son One Ltd", row["sthreecompany_na"]);
        }

        [Fact]
        public void ScanReportsKeepTheUsersRightsWhenAKindOfClerkIsPicked()
        {
            // agent AG1 over region RG over area AR, the user's area, which holds retailer RT1; AG2's retailer RT3 lies outside it
            string login = fx.Login(), u = ServiceFixture.Key("", 8), m1 = "131" + u, m3 = "129" + u;
            // Inserts a company with id plus u, its parent company_no in company_h and its agent
            // in suser_id, and returns the new company_no so parents can be nested.
            Func<string, string, int, string, int> company = (id, kind, h, agent) =>
            {
                fx.Exec("insert into company(company_id, company_na, compkind, company_h, suser_id) values ('" + id + u + "', '" + id + "', '" + kind + "', " + h + ", '" + agent + "')");
                return Convert.ToInt32(fx.Query("select company_no from company where company_id='" + id + u + "'").Rows[0][0]);
            };
            // Innermost first: AG1 (no parent), then RG under AG1, then AR under RG; area receives
            // AR's company_no.
            int area = company("AR", "区域", company("RG", "区域", company("AG1", "代理商", 0, ""), "AG1" + u), "AG1" + u);
            company("RT1", "零售商", area, "AG1" + u);
            // RT3 sits under AR3 under AG2, outside area AR.
            company("RT3", "零售商", company("AR3", "区域", company("AG2", "代理商", 0, ""), "AG2" + u), "AG2" + u);
            // compright grants user U only area AR, so only RT1's clerk and scans fall within the
            // user's rights.
            fx.Exec("insert into compright(suser_id, area_no) values ('U" + u + "', " + area + ")");
            fx.Exec("insert into clerk(clerk_name, mobile, company_id) values ('One', '" + m1 + "', 'RT1" + u + "'), ('Three', '" + m3 + "', 'RT3" + u + "')");
            // m1 has two scans with different selectways and m3 has one, all under their own agent
            // and retailer.
            fx.Exec("insert into smlook(looktel, lookdate, onecompany_id, twocompany_id, selectway, winning) values ('" + m1 + "', '2024-03-05 10:00:00', 'AG1" + u + "', 'RT1" + u + "', '回收', 1), ('"
                + m1 + "', '2024-03-05 11:00:00', 'AG1" + u + "', 'RT1" + u + "', '微信', 1), ('" + m3 + "', '2024-03-05 10:00:00', 'AG2" + u + "', 'RT3" + u + "', '回收', 1)", "captcha");
            // Each report is run as user U with clerk.clerkkind = '回收', so the user's area and the
            // chosen kind must both hold.
            Func<string, string, DataTable> report = (form, group) => Report(fx.Call(Svc, "DownLoadFilter20", "pUserLoginId", login, "tFrmName", form,
                "tFilter", ServiceFixture.Seek(new[] { "U" + u }, group, "clerk.clerkkind", "=", "回收"), "tFilename", ""), "tFilename").Tables["temp"];
            // Exactly one row with m1: m3 is outside the user's area, and only one of m1's two
            // scans remains under the kind filter.
            Assert.Equal(new object[] { m1 }, report("frmMobileDetail", "").Rows.Cast<DataRow>().Select(r => r["looktel"]));
            // Grouped by onecompany_id, the user sees one agent, AG1, with saleqty 1.
            Assert.Equal(new[] { "AG1" + u + " 1" }, report("frmCorpWinningGoodSum", "onecompany_id").Rows.Cast<DataRow>().Select(r => r["onecompany_id"] + " " + r["saleqty"]));
            // two brands' frames of one name, scanned at the same time, stay apart by brand
            fx.Exec("insert into product(product_id, product_name, brand_name) values ('PA" + u + "', 'Same', 'BA" + u + "'), ('PB" + u + "', 'Same', 'BB" + u + "')");
            // Both scans have the same mobile, time and product name and differ only in product,
            // and so in brand.
            fx.Exec("insert into smlook(looktel, lookdate, onecompany_id, twocompany_id, selectway, winning, product_id) values ('" + m1 + "', '2024-03-06 09:00:00', 'AG1" + u + "', 'RT1" + u + "', '回收', 1, 'PA" + u + "'), ('"
                + m1 + "', '2024-03-06 09:00:00', 'AG1" + u + "', 'RT1" + u + "', '回收', 1, 'PB" + u + "')", "captcha");
            // DataTable.Select drops rows with a null product_name and sorts the rest; the
            // product_name column shows the brand, one row per brand, each with saleqty 1.
            Assert.Equal(new[] { "BA" + u + " 1", "BB" + u + " 1" }, report("frmCorpWinningGoodSum", "product_name").Select("product_name is not null", "product_name").Select(r => r["product_name"] + " " + r["saleqty"]));
            // so does the clerk list when a lock status is picked
            DataTable unlocked = Report(fx.Call(Svc, "DownLoadFilter20", "pUserLoginId", login, "tFrmName", "frmClerkUnlock",
                "tFilter", ServiceFixture.Seek(new[] { "U" + u }, "", "clerk.iflock", "=", "未锁定"), "tFilename", ""), "tFilename").Tables["temp"];
            // Only the in-area clerk m1 is listed when the lock status is set as the condition.
            Assert.Equal(new object[] { m1 }, unlocked.Rows.Cast<DataRow>().Select(r => r["mobile"]));
        }

        [Fact]
        public void DownLoladArryListsCompaniesBillGoodsAndActivityShops()
        {
            string login = fx.Login(), u = ServiceFixture.Key("", 8);
            // The retailer has ifwinning and convertwinning set, but no activityShopSet row, which
            // the last check below relies on.
            fx.Exec("insert into company(company_id, company_na, compkind, ifwinning, convertwinning) values ('P" + u + "', 'Point', '零售商', 1, 7)");
            System.Xml.Linq.XElement resp = fx.Call(Svc, "DownLoladArry", "pUserLoginId", login, "tFrmName", "frmTwoCompanyPointSet", "tFilter", new[] { "" }, "tFileName", "");
            // DownLoladArry names its result table after the form.
            Assert.Equal("Point", Report(resp, "tFileName").Tables["frmTwoCompanyPointSet"].Select("company_id = 'P" + u + "'").Single()["company_na"]);

            string no = AddBill(login, "arr" + u, "G" + u);
            // For frmReaGoods the filter's only value is the bill number, and its one goods line
            // comes back inline.
            resp = fx.Call(Svc, "DownLoladArry", "pUserLoginId", login, "tFrmName", "frmReaGoods", "tFilter", new[] { no }, "tFileName", "");
            Assert.Equal("", ServiceFixture.Text(resp, "tFileName"));
            Assert.Equal("G" + u, ServiceFixture.DataSet(resp).Tables["frmReaGoods"].Rows.Cast<DataRow>().Single()["GoodsId"]);

            // a shop with no activity setting shows the defaults (isnull)
            resp = fx.Call(Svc, "DownLoladArry", "pUserLoginId", login, "tFrmName", "frmActivityShop", "tFilter", new[] { "" }, "tFileName", "");
            DataRow shop = Report(resp, "tFileName").Tables["frmActivityShop"].Select("company_id = 'P" + u + "'").Single();
            // Without an activity row the shop reports isGift '是' and winning 0.
            Assert.Equal("是", shop["isGift"]);
            Assert.Equal("0", Convert.ToString(shop["winning"]));
        }

        // ---- rules and error paths ----

        [Fact]
        public void UnknownOrStaleLoginAnswersTheLoginFault()
        {
            // fx.Login(60) gives a login the service treats as expired, as the assertions below
            // require.
            string stale = fx.Login(60);
            // An unknown login and an expired one get the same fault; the payloads are junk, so
            // the login check comes before any payload is read.
            Assert.Contains("用户登录已过期", Fault(() => fx.Call(Svc, "BaseAddRecno", "pUserLoginId", "nobody", "tTableName", "FRMCLERK", "tZipByte", new byte[] { 1 })).Message);
            Assert.Contains("用户登录已过期", Fault(() => fx.Call(Svc, "BaseDeleteRecno", "pUserLoginId", stale, "tTableName", "FRMCLERK", "tRecId", 1)).Message);
            Assert.Contains("用户登录已过期", Fault(() => fx.Call(Svc, "DownLoadFilter", "pUserLoginId", stale, "tTableName", "FRMDRAW", "tempTablenName", "t", "tFilterArray", new[] { "" })).Message);
            Assert.Contains("用户登录已过期", Fault(() => fx.Call(Svc, "DownLoadFilter20", "pUserLoginId", stale, "tFrmName", "frmreabill", "tFilter", ServiceFixture.Seek(new[] { "" }, ""), "tFilename", "")).Message);
            Assert.Contains("用户登录已过期", Fault(() => fx.Call(Svc, "AddRecno", "pUserLoginId", stale, "tFrmName", "FRMREABILL", "tFillArry", new[] { "" }, "tZipByte1", null, "tZipByte2", null)).Message);
            Assert.Contains("用户登录已过期", Fault(() => fx.Call(Svc, "DownLoladArry", "pUserLoginId", "nobody", "tFrmName", "frmTwoCompanyPointSet", "tFilter", new[] { "" }, "tFileName", "")).Message);
        }

        [Fact]
        public void UnknownFormIsRefused()
        {
            string login = fx.Login();
            // The exact wording differs by method: some messages have no separator, others have a
            // full-width comma or a comma and a dash, so each Contains must keep its own form.
            Assert.Contains("NOSUCH不存在", Fault(() => fx.Call(Svc, "BaseAddRecno", "pUserLoginId", login, "tTableName", "NOSUCH", "tZipByte", new byte[] { 1 })).Message);
            Assert.Contains("NOSUCH不存在", Fault(() => fx.Call(Svc, "BaseEditRecno", "pUserLoginId", login, "tTableName", "NOSUCH", "tZipByte", new byte[] { 1 })).Message);
            Assert.Contains("NOSUCH不存在", Fault(() => fx.Call(Svc, "BaseDeleteRecno", "pUserLoginId", login, "tTableName", "NOSUCH", "tRecId", 1)).Message);
            Assert.Contains("NOSUCH，不存在", Fault(() => fx.Call(Svc, "DownLoadFilter", "pUserLoginId", login, "tTableName", "NOSUCH", "tempTablenName", "t", "tFilterArray", new[] { "" })).Message);
            Assert.Contains("NOSUCH，-不存在", Fault(() => fx.Call(Svc, "BaseDownLoadFull", "pUserLoginId", login, "tTableName", "NOSUCH", "tempTablenName", "t")).Message);
            Assert.Contains("NOSUCH，不存在", Fault(() => fx.Call(Svc, "BaseDownFilterMaxId", "pUserLoginId", login, "tTableName", "NOSUCH", "tempTablenName", "t", "tFilterArray", new[] { "" })).Message);
            Assert.Contains("NOSUCH不存在", Fault(() => fx.Call(Svc, "DeleteRecno", "pUserLoginId", login, "tFrmName", "NOSUCH", "tFillArry", new[] { "" })).Message);
        }

        [Fact]
        public void StoredProcedureFormsAnswerTheStandInFault()
        {
            string login = fx.Login();
            // FRMCLERKMOBILE is passed to a stored procedure that the test database lacks, so the
            // database's error text comes back in the fault.
            Assert.Contains("Could not find stored procedure 'P_winning_edit_mobile'", Fault(() => fx.Call(Svc, "BaseEditRecno", "pUserLoginId", login, "tTableName", "FRMCLERKMOBILE",
                "tZipByte", ZipClass.BZipCompress(Clerk("", "n", ServiceFixture.Key("132", 8), "")))).Message);
            // FRMCONVER with the filter values OA1 and 3 likewise goes to the ClerkWinning
            // procedure.
            Assert.Contains("Could not find stored procedure 'ClerkWinning'", Fault(() => fx.Call(Svc, "DownLoadFilter", "pUserLoginId", login, "tTableName", "FRMCONVER",
                "tempTablenName", "t", "tFilterArray", new[] { "OA1", "3" })).Message);
        }

        [Fact]
        public void ClerkAddedTwiceWithOneMobileIsUpdated()
        {
            string login = fx.Login(), m = ServiceFixture.Key("131", 8);
            // The first add goes through FRMAGECLERK and the second through FRMCLERK, both with
            // the same mobile.
            string first = ServiceFixture.Text(fx.Call(Svc, "BaseAddRecno", "pUserLoginId", login, "tTableName", "FRMAGECLERK", "tZipByte", ZipClass.BZipCompress(Clerk("A" + m, "One", m, "R1"))));
            string second = ServiceFixture.Text(fx.Call(Svc, "BaseAddRecno", "pUserLoginId", login, "tTableName", "FRMCLERK", "tZipByte", ZipClass.BZipCompress(Clerk("A" + m, "O'Two", m, "R3"))));
            // Both calls answer the same id and one row remains, so a repeated mobile updates the
            // existing clerk.
            Assert.Equal(first, second);
            DataTable t = fx.Query("select clerk_name, company_id from clerk where mobile = '" + m + "'");
            Assert.Equal(1, t.Rows.Count);
            // The apostrophe in the name is stored unchanged.
            Assert.Equal("O'Two", t.Rows[0]["clerk_name"]);
            Assert.Equal("R3", t.Rows[0]["company_id"]);
        }

        [Fact]
        public void SummaryReportNeedsAGroupField()
        {
            string login = fx.Login();
            // A summary report with an empty group field is refused before any query runs.
            Assert.Contains("请选择汇总项", Fault(() => fx.Call(Svc, "DownLoadFilter20", "pUserLoginId", login, "tFrmName", "frmagentwinninggoodsum", "tFilter", ServiceFixture.Seek(new[] { "AG" }, ""), "tFilename", "")).Message);
        }

        [Fact]
        public void LargeReportIsSavedAndItsFileNameHandedBack()
        {
            string login = fx.Login(), u = ServiceFixture.Key("", 8);
            // Sixty clerks with Guid-lengthened names under one shopname are enough to push the
            // answer into a file.
            for (int i = 0; i < 60; i++)
                fx.Exec("insert into clerk(clerk_id, clerk_name, mobile, shopname, company_id, soncompany_id) values ('L" + u + i + "', 'Large " + Guid.NewGuid() + "', '130" + u + i + "', 'big" + u + "', '', '')");
            System.Xml.Linq.XElement resp = fx.Call(Svc, "DownLoadFilter20", "pUserLoginId", login, "tFrmName", "frmclerk", "tFilter", ServiceFixture.Seek(new[] { "" }, "", "clerk.shopname", "=", "big" + u), "tFilename", "");
            string file = ServiceFixture.Text(resp, "tFilename");
            // The saved file name begins with the login, with each '.' replaced by '_'.
            Assert.StartsWith(login.Replace('.', '_'), file);
            // When the report is saved to a file, the inline DataSet has no tables.
            Assert.Equal(0, ServiceFixture.DataSet(resp).Tables.Count);
            string path = Path.Combine(fx.Top, "src", "FpDownload", file);
            // Loaded and deleted by hand here, as Report does, so the full row count can be
            // checked.
            DataSet saved = (DataSet)new ZipSerial.Zip().DeCompress(File.ReadAllBytes(path));
            File.Delete(path);
            Assert.Equal(60, saved.Tables["temp"].Rows.Count);
        }
    }
}
