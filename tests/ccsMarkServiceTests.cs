/*
 * Exercises ccsMarkService's AddRecno and DownLoadFilter for budget targets, promotions, opening
 * balances, check-account mail logs and commission logs, comparing service answers with rows
 * written or read by direct SQL through the shared ServiceFixture. AddRecno takes a form name and
 * a BZip-compressed model and answers the recid as text. DownLoadFilter takes a string filter
 * array and answers a compressed data set whose table is named after the form. One model type is
 * reused across forms, and the form decides which columns its fields land in. Faults come back as
 * SoapFault and are checked by message fragment.
 */
using System;
using System.Data;
using ConvertDataTableAndList;
using SaleManager = ConvertDataTableAndList.SaleManager;
using OrderManager = ConvertDataTableAndList.OrderManager;
using CommonSH = ConvertDataTableAndList.CommonSH;
using Xunit;

namespace Tests
{
    [Collection("Services")]
    public class ccsMarkServiceTests
    {
        private const string Svc = "ccsMarkService";
        private readonly ServiceFixture fx;

        public ccsMarkServiceTests(ServiceFixture fx)
        {
            this.fx = fx;
        }

        /// <summary>
        /// Builds a budget target whose saleyear Y+key and sale_id S+key let the queries find this
        /// test's rows. Calls with equal arguments give equal models, which the duplicate test
        /// relies on.
        /// </summary>
        private static SaleManager.salesbudgettarget Target(string key, string brandId, string brandName)
        {
            return new SaleManager.salesbudgettarget
            {
                saleyear = "Y" + key, salemonth = "03", brand_id = brandId, brand_name = brandName, ditch = "批发",
                saleareaname = "华东", sale_id = "S" + key, sale_name = "张三",
                budgetqty = 100, budgetmonty = 2500.5m, targetqty = 120, targetmoney = 3000
            };
        }

        /// <summary>
        /// Sends the compressed model as tZipByte1 only, unlike the base service tests, and parses
        /// the text answer as the recid.
        /// </summary>
        private int AddRecno(string login, string form, object model)
        {
            return int.Parse(ServiceFixture.Text(fx.Call(Svc, "AddRecno", "pUserLoginId", login, "tFrmName", form,
                "tZipByte1", ZipClass.BZipCompress(model))));
        }

        /// <summary>
        /// Calls DownLoadFilter, unzips the answer and returns the table named after the form.
        /// </summary>
        private DataTable DownLoad(string login, string form, params string[] filters)
        {
            return ServiceFixture.Unzip(fx.Call(Svc, "DownLoadFilter", "pUserLoginId", login, "tFrmName", form, "tFilterArray", filters)).Tables[form];
        }

        [Fact]
        public void AddRecnoSavesBudgetTargetAndPromotion()
        {
            string login = fx.Login(), key = ServiceFixture.Key();
            int recid = AddRecno(login, "FrmSaleBudgetTarget", Target(key, "B" + key, "雷朋"));
            // The budgetmoney column receives the model's budgetmonty field.
            DataTable row = fx.Query("select recid, brand_name, sale_name, budgetqty, budgetmoney, targetqty, targetmoney from salesbudgettarget where saleyear='Y" + key + "'");
            Assert.Equal(1, row.Rows.Count);
            Assert.Equal(recid, Convert.ToInt32(row.Rows[0]["recid"]));
            Assert.Equal("雷朋", row.Rows[0]["brand_name"]);
            Assert.Equal(2500.5m, Convert.ToDecimal(row.Rows[0]["budgetmoney"]));
            Assert.Equal(3000m, Convert.ToDecimal(row.Rows[0]["targetmoney"]));

            // Promotion fields go to differently named columns: CustomerID is stored as
            // company_id, and IsVisible true reads back as 1.
            int promo = AddRecno(login, "FrmCheckAccountQueryAdd1", new SaleManager.CheckAccountQueryPromotion
            {
                CustomerID = "C" + key, Brand = "雷朋", PromotionName = "春季促销", Money1 = 10, Money2 = 20.25m, Money3 = 30, Memo = "备注", IsVisible = true
            });
            DataTable p = fx.Query("select recid, company_id, promotionName, money2, isVisible from CheckAccountPromotion where company_id='C" + key + "'");
            Assert.Equal(promo, Convert.ToInt32(p.Rows[0]["recid"]));
            Assert.Equal("春季促销", p.Rows[0]["promotionName"]);
            Assert.Equal(20.25m, Convert.ToDecimal(p.Rows[0]["money2"]));
            Assert.Equal(1, Convert.ToInt32(p.Rows[0]["isVisible"]));
        }

        [Fact]
        public void DownLoadFilterAnswersBudgetTargetsPromotionsAndAreas()
        {
            string login = fx.Login(), key = ServiceFixture.Key();
            fx.Exec("insert into brand(brand_id, brand_name) values ('B" + key + "', '暴龙')");
            // brand_name is stored empty. The download below must fill it in from the brand table
            // by brand_id.
            fx.Exec("insert into salesbudgettarget(saleyear, salemonth, brand_id, brand_name, ditch, saleareaname, sale_id, sale_name, budgetqty, budgetmoney, targetqty, targetmoney) values ('Y" + key + "', '05', 'B" + key + "', '', '零售', '华南', 'S" + key + "', '李四', 5, 50, 6, 60)");
            fx.Exec("insert into company(company_id, company_na, compkind, busikind) values ('C" + key + "', '上海代理', '代理商', '直营')");
            fx.Exec("insert into CheckAccountPromotion(company_id, brand, promotionName, money1, money2, money3, memo, isVisible) values ('C" + key + "', '暴龙', '返利', 1, 2, 3, '', 1)");

            // the quote in a filter is dropped before it goes into the SQL
            DataTable targets = DownLoad(login, "FrmSaleBudgetTarget", "Y" + key.Substring(0, 4) + "'" + key.Substring(4));
            Assert.Equal(1, targets.Rows.Count);
            Assert.Equal("暴龙", targets.Rows[0]["brand_name"]);
            Assert.Equal("李四", targets.Rows[0]["sale_name"]);

            // Promotions are looked up by customer id, and company_na is expected from the company
            // table.
            DataTable promos = DownLoad(login, "FrmCheckAccountQuery1", "C" + key);
            Assert.Equal(1, promos.Rows.Count);
            Assert.Equal("返利", promos.Rows[0]["promotionName"]);
            Assert.Equal("上海代理", promos.Rows[0]["company_na"]);

            // The first row of the area list is a fixed entry ahead of the companies, and the
            // seeded company must appear among the rows.
            DataTable areas = DownLoad(login, "AreaSelect");
            Assert.Equal("全部", areas.Rows[0]["company_na"]);
            Assert.Contains(areas.Select(), r => (string)r["company_id"] == "C" + key);
        }

        [Fact]
        public void SaleBudgetTargetTwiceIsRefusedButDtsFormUpdates()
        {
            string login = fx.Login(), key = ServiceFixture.Key();
            AddRecno(login, "FrmSaleBudgetTarget", Target(key, "B" + key, "雷朋"));
            // Adding the same target a second time is refused with a fault.
            SoapFault fault = Assert.Throws<SoapFault>(() => AddRecno(login, "FrmSaleBudgetTarget", Target(key, "B" + key, "雷朋")));
            Assert.Contains("当前业务员销售品牌预算指标已存在", fault.Message);

            // the Dts form matches on brand_name: an existing row is updated, a new one inserted
            SaleManager.salesbudgettarget changed = Target(key, "B" + key, "雷朋");
            changed.budgetqty = 7;
            changed.targetmoney = 77;
            int updated = AddRecno(login, "FrmSaleBudgetTargetDts", changed);
            int inserted = AddRecno(login, "FrmSaleBudgetTargetDts", Target(key, "B" + key, "欧克利"));
            DataTable rows = fx.Query("select recid, brand_name, budgetqty, targetmoney from salesbudgettarget where saleyear='Y" + key + "' order by recid");
            Assert.Equal(2, rows.Rows.Count);
            Assert.Equal(updated, Convert.ToInt32(rows.Rows[0]["recid"]));
            Assert.Equal(7m, Convert.ToDecimal(rows.Rows[0]["budgetqty"]));
            Assert.Equal(77m, Convert.ToDecimal(rows.Rows[0]["targetmoney"]));
            Assert.Equal(inserted, Convert.ToInt32(rows.Rows[1]["recid"]));
            Assert.Equal("欧克利", rows.Rows[1]["brand_name"]);
        }

        [Fact]
        public void OpeningBalanceFormsInsertThenUpdateTheSameRow()
        {
            string login = fx.Login(), key = ServiceFixture.Key();
            // The opening storage form stores sale_name as stype, recid as sqty, budgetmonty as
            // sprice and sale_id as company_id, as the query below reads them.
            SaleManager.salesbudgettarget storage = Target(key, "B" + key, "雷朋");
            storage.sale_name = "期初";
            storage.recid = 12;
            int s1 = AddRecno(login, "FrmStorageInsOpen", storage);
            storage.recid = 15;
            storage.budgetmonty = 99;
            // The second add with the same keys updates instead of inserting. The same recid comes
            // back, one row stays, and it holds the second recid 15 as sqty and 99 as price.
            int s2 = AddRecno(login, "FrmStorageInsOpen", storage);
            Assert.Equal(s1, s2);
            DataTable st = fx.Query("select stype, sqty, sprice from AccountOpenStorage where company_id='S" + key + "'");
            Assert.Equal(1, st.Rows.Count);
            Assert.Equal("期初", st.Rows[0]["stype"]);
            Assert.Equal(15, Convert.ToInt32(st.Rows[0]["sqty"]));
            Assert.Equal(99m, Convert.ToDecimal(st.Rows[0]["sprice"]));

            // One PeiGood model feeds both the bill form and the gather form. solno is stored as
            // BankCertificate, and sumpeigoodqty as getherprice.
            OrderManager.PeiGood bill = new OrderManager.PeiGood { peigoodlno = "P" + key, solno = "BANK1", company_id = "C" + key, peigooddate = "2024-01-31", sumpeigoodqty = 300 };
            int b1 = AddRecno(login, "FrmVatBillInaOpen", bill);
            bill.solno = "BANK2";
            int b2 = AddRecno(login, "FrmVatBillInaOpen", bill);
            Assert.Equal(b1, b2);
            Assert.Equal("BANK2", fx.Query("select BankCertificate from AccountOpenBill where peigoodlno='P" + key + "'").Rows[0][0]);

            // The gather form also updates its single row in place. Changing sumpeigoodqty to
            // 450.5 rewrites getherprice and answers the same recid.
            int g1 = AddRecno(login, "FrmGatherInInaOpen", bill);
            bill.sumpeigoodqty = 450.5m;
            int g2 = AddRecno(login, "FrmGatherInInaOpen", bill);
            Assert.Equal(g1, g2);
            DataTable g = fx.Query("select getherprice from AccountOpenGetherRecord where company_id='C" + key + "'");
            Assert.Equal(1, g.Rows.Count);
            Assert.Equal(450.5m, Convert.ToDecimal(g.Rows[0]["getherprice"]));
        }

        [Fact]
        public void CheckAccountMailLogsAndMarksTheFileAndCommissionIsLogged()
        {
            string login = fx.Login(), key = ServiceFixture.Key();
            // For this file, the two mail-form posts below must log two entries and set otype to
            // 4.
            fx.Exec("insert into AccountFile(otype, company_id, FileName) values ('1', 'C" + key + "', 'F" + key + ".pdf')");
            AddRecno(login, "FrmCheckAccountMail", new CommonSH.CommonData { Field1 = "F" + key + ".pdf", Field2 = "财务", Field3 = "mail" });
            AddRecno(login, "FrmCheckAccountMail", new CommonSH.CommonData { Field1 = "F" + key + ".pdf", Field2 = "财务", Field3 = "PDF" });
            Assert.Equal("4", fx.Query("select otype from AccountFile where FileName='F" + key + ".pdf'").Rows[0][0]);
            DataTable logs = fx.Query("select TypeNo, recordname, content3, RecordDateTime from Logs where ConnectionNo='F" + key + ".pdf' order by content3");
            Assert.Equal(2, logs.Rows.Count);
            Assert.Equal("CheckAccount", logs.Rows[0]["TypeNo"]);
            Assert.Equal("PDF", logs.Rows[0]["content3"]);
            Assert.Equal("mail", logs.Rows[1]["content3"]);
            // Only the mail entry's RecordDateTime is checked to be set.
            Assert.NotEqual(DBNull.Value, logs.Rows[1]["RecordDateTime"]);
            // The log download filters on the file name and the second field, and it shows the
            // mail entry under a different display text than the stored one.
            DataTable shown = DownLoad(login, "FrmCheckAccountLogs", "F" + key + ".pdf", "财务");
            Assert.Equal(2, shown.Rows.Count);
            Assert.Contains(shown.Select(), r => (string)r["content3"] == "邮件");

            // Field7 is the record key the download filters by, and Field2 and Field5 come back as
            // NewSaleName and NewSaleAreaName.
            AddRecno(login, "FrmCommissionList", new CommonSH.CommonData { Field1 = "S2", Field2 = "王五", Field3 = "张三", Field4 = "A2", Field5 = "华北", Field6 = "华东", Field7 = "R" + key, Field8 = "admin" });
            DataTable log = DownLoad(login, "FrmCommissionList", "R" + key);
            Assert.Equal(1, log.Rows.Count);
            Assert.Equal("王五", log.Rows[0]["NewSaleName"]);
            Assert.Equal("华北", log.Rows[0]["NewSaleAreaName"]);
        }

        [Fact]
        public void StaleOrUnknownLoginUnknownFormAndStoredProcedureFault()
        {
            // stale is a login the service treats as expired, and the other id never logged in.
            string stale = fx.Login(60), login = fx.Login(), key = ServiceFixture.Key();
            foreach (string id in new[] { stale, "nobody" + key })
            {
                Assert.Contains("用户登录已过期", Assert.Throws<SoapFault>(() => DownLoad(id, "FrmBrandInfor")).Message);
                Assert.Contains("用户登录已过期", Assert.Throws<SoapFault>(() => AddRecno(id, "FrmSaleBudgetTarget", Target(key, "B", "B"))).Message);
            }
            // The refused adds must have left no target row.
            Assert.Equal(0, fx.Query("select recid from salesbudgettarget where saleyear='Y" + key + "'").Rows.Count);

            // On both methods an unknown form faults with a message that names the form.
            Assert.Contains("FrmNoSuch", Assert.Throws<SoapFault>(() => DownLoad(login, "FrmNoSuch")).Message);
            Assert.Contains("FrmNoSuch", Assert.Throws<SoapFault>(() => AddRecno(login, "FrmNoSuch", Target(key, "B", "B"))).Message);

            // This form passes two date bounds and a customer id to the stored procedure
            // p_CustomerJMS, and the not-found fault shows the dispatch reached it.
            SoapFault proc = Assert.Throws<SoapFault>(() => DownLoad(login, "FrmCheckAccountJMStorageSum", "2024-01-01", "2024-12-31", "C" + key));
            Assert.Contains("Could not find stored procedure 'p_CustomerJMS'", proc.Message);
        }
    }
}
