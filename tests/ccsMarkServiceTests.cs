/*
 * Drives the ccsMarkService web service end to end through the shared ServiceFixture. Each test
 * seeds rows with fx.Exec or saves them through AddRecno. It then reads them back either with
 * fx.Query against the database or with DownLoadFilter, whose zipped reply unpacks into a table
 * named after the form. Every seeded identifier carries the value from ServiceFixture.Key, and
 * each query filters on it. AddRecno answers with the written row's recid as text, which the tests
 * compare with the stored row, and service faults arrive as SoapFault and are checked by a
 * fragment of their message.
 */
using System;
using System.Data;
using System.Linq;
using ConvertDataTableAndList;
using SaleManager = ConvertDataTableAndList.SaleManager;
using OrderManager = ConvertDataTableAndList.OrderManager;
using CommonSH = ConvertDataTableAndList.CommonSH;
using Xunit;

namespace Tests
{
    /// <summary>
    /// xUnit hands every class in the Services collection the collection's ServiceFixture through
    /// the constructor, and does not run those classes in parallel with each other.
    /// </summary>
    [Collection("Services")]
    public class ccsMarkServiceTests
    {
        /// <summary>
        /// Service name passed as the first argument of every fx.Call in this class.
        /// </summary>
        private const string Svc = "ccsMarkService";
        private readonly ServiceFixture fx;

        public ccsMarkServiceTests(ServiceFixture fx)
        {
            this.fx = fx;
        }

        /// <summary>
        /// Builds a budget target whose saleyear is Y plus the key and whose sale_id is S plus the
        /// key; the tests find its row by saleyear, and the opening-balance test reads sale_id back
        /// as company_id. The model's budgetmonty property lands in the budgetmoney column, as the
        /// first test reads 2500.5 back from there.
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
        /// Sends the BZip-compressed model to the service's AddRecno for the given form and parses
        /// the text reply as an int, the recid of the written row. A non-numeric reply makes
        /// int.Parse throw FormatException, while a service fault comes out of fx.Call as
        /// SoapFault.
        /// </summary>
        private int AddRecno(string login, string form, object model)
        {
            return int.Parse(ServiceFixture.Text(fx.Call(Svc, "AddRecno", "pUserLoginId", login, "tFrmName", form,
                "tZipByte1", ZipClass.BZipCompress(model))));
        }

        /// <summary>
        /// Calls DownLoadFilter with the filters as a string array and unzips the reply to a
        /// DataSet whose result table carries the form's name. If that table is absent, the indexer
        /// yields null and the caller's Rows access throws NullReferenceException.
        /// </summary>
        private DataTable DownLoad(string login, string form, params string[] filters)
        {
            return ServiceFixture.Unzip(fx.Call(Svc, "DownLoadFilter", "pUserLoginId", login, "tFrmName", form, "tFilterArray", filters)).Tables[form];
        }

        [Fact]
        public void AddRecnoSavesBudgetTargetAndPromotion()
        {
            string login = fx.Login(), key = ServiceFixture.Key();
            // The returned recid must equal the row found by saleyear, which also shows the save
            // went to salesbudgettarget.
            int recid = AddRecno(login, "FrmSaleBudgetTarget", Target(key, "B" + key, "雷朋"));
            DataTable row = fx.Query("select recid, brand_name, sale_name, budgetqty, budgetmoney, targetqty, targetmoney from salesbudgettarget where saleyear='Y" + key + "'");
            Assert.Equal(1, row.Rows.Count);
            Assert.Equal(recid, Convert.ToInt32(row.Rows[0]["recid"]));
            Assert.Equal("雷朋", row.Rows[0]["brand_name"]);
            Assert.Equal(2500.5m, Convert.ToDecimal(row.Rows[0]["budgetmoney"]));
            Assert.Equal(3000m, Convert.ToDecimal(row.Rows[0]["targetmoney"]));

            // The promotion form stores CustomerID as company_id, and the true IsVisible is read
            // back as 1.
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
            // The target below is stored with an empty brand_name, yet the download answers the
            // name seeded here in brand for that brand_id.
            fx.Exec("insert into brand(brand_id, brand_name) values ('B" + key + "', '暴龙')");
            fx.Exec("insert into salesbudgettarget(saleyear, salemonth, brand_id, brand_name, ditch, saleareaname, sale_id, sale_name, budgetqty, budgetmoney, targetqty, targetmoney) values ('Y" + key + "', '05', 'B" + key + "', '', '零售', '华南', 'S" + key + "', '李四', 5, 50, 6, 60)");
            fx.Exec("insert into company(company_id, company_na, compkind, busikind) values ('C" + key + "', '上海代理', '代理商', '直营')");
            fx.Exec("insert into CheckAccountPromotion(company_id, brand, promotionName, money1, money2, money3, memo, isVisible) values ('C" + key + "', '暴龙', '返利', 1, 2, 3, '', 1)");

            // the quote in a filter is dropped before it goes into the SQL
            DataTable targets = DownLoad(login, "FrmSaleBudgetTarget", "Y" + key.Substring(0, 4) + "'" + key.Substring(4));
            // key.Substring(0, 4) needs a key of at least four characters; with the quote dropped,
            // the filter reads Y plus the key again and matches the single seeded target.
            Assert.Equal(1, targets.Rows.Count);
            Assert.Equal("暴龙", targets.Rows[0]["brand_name"]);
            Assert.Equal("李四", targets.Rows[0]["sale_name"]);

            // Promotions are found by company_id, and company_na comes from the company row seeded
            // above, not from the promotion.
            DataTable promos = DownLoad(login, "FrmCheckAccountQuery1", "C" + key);
            Assert.Equal(1, promos.Rows.Count);
            Assert.Equal("返利", promos.Rows[0]["promotionName"]);
            Assert.Equal("上海代理", promos.Rows[0]["company_na"]);

            // AreaSelect takes no filters; its first row is the all entry, and the company seeded
            // here must be among the rows after it.
            DataTable areas = DownLoad(login, "AreaSelect");
            Assert.Equal("全部", areas.Rows[0]["company_na"]);
            Assert.Contains(areas.Select(), r => (string)r["company_id"] == "C" + key);
        }

        [Fact]
        public void DownLoadFilterAnswersTheSaleAndCheckAccountReports()
        {
            string login = fx.Login(), k = ServiceFixture.Key(), a = "A" + k, b = "B" + k, bn = "BN" + k, p = "P" + k;
            fx.Exec("insert into company(company_id, company_na, compkind) values ('R" + k + "', '华东区', '区域')");
            // The agent's company_h is copied from the region's company_no, which lets the advance
            // report show the region's name as the province of the agent's sales.
            fx.Exec("insert into company(company_id, company_na, compkind, busikind, beat_name, company_h) select '" + a + "', '代理甲', '代理商', '批发', 'KA', company_no from company where company_id='R" + k + "'");
            fx.Exec("insert into brand(brand_id, brand_name) values ('" + b + "', '" + bn + "')");
            fx.Exec("insert into product(product_id, brand_name, prodseries_name, glasspflood, modelm) values ('" + p + "', '" + bn + "', '系列', '光学架', 'M1')");
            // completed notes of March 2024 (account kind, kind, quantity, date, peimoney), each at discprice 5
            string[] notes = { "寄卖,发货配货,10,2024-03-10,0", "寄卖,退货验收,2,2024-03-20,12", "寄卖销售,发货配货,4,2024-03-12,0", "账期,发货配货,3,2024-03-15,0", "寄卖,发货配货,1,2015-06-01,0" };
            // Note i becomes peigoodlno N plus i plus the key, which is how the Peid checks below
            // name N0 to N3; every detail line has price 10, oridisc 0.6, disc 0.5 and discprice
            // 5.
            for (int i = 0; i < notes.Length; i++)
            {
                string[] n = notes[i].Split(',');
                fx.Exec("insert into peigdno(peigoodlno, accountkind, lnokind, completedate, opstatus, disckind, company_id, brand_name, companygroupname, saleareaname) values ('N" + i + k + "', '" + n[0] + "', '" + n[1] + "', '" + n[3] + "', '已完成', '正价', '" + a + "', '" + bn + "', '批发', '华东')");
                fx.Exec("insert into peigddetail(peigoodlno, product_id, oksendqty, price, oridisc, disc, discprice, peimoney) values ('N" + i + k + "', '" + p + "', " + n[2] + ", 10, 0.6, 0.5, 5, " + n[4] + ")");
            }
            // A cash sale from history adds 5 pieces worth 40 to the sale reports.
            fx.Exec("insert into HistSaleData(peigoodlno, peigooddate, bill_year, bill_month, ditch, saleareaname, company_id, brand_name, product_id, accountkind, disckind, qty, summer) values ('H" + k + "', '2024-03-18', '2024', '03', '批发', '华东', '" + a + "', '" + bn + "', '" + p + "', '现金', '正价', 5, 40)");
            // Two outstanding lines under one delivery priority: one with a delivery month and 4
            // delivered, the other with no month and none delivered.
            fx.Exec("insert into outstanding(company_id, orderslno, product_id, brand_id, deliverypriority, saleareaname, deliverymonth, orderqty, otdqty, deliveryqty) values ('" + a + "', 'SO" + k + "', '" + p + "', '" + b + "', 'DP" + k + "', '华东', '2024-04', 10, 6, 4), ('" + a + "', 'SO" + k + "', '" + p + "', '" + b + "', 'DP" + k + "', '华东', '', 5, 5, 0)");
            // Two check-account records belong to the agent and one to another company, so the
            // agent's query below expects 2.
            fx.Exec("insert into checkAccountRecords(customerID) values ('" + a + "'), ('" + a + "'), ('X" + k + "')");
            // Two production rows for the product whose qty add up to 50.
            fx.Exec("insert into V_ProductDetail(product_id, PoDate, qty, qtyshow, PoCertificate) values ('" + p + "', '2024-05-01', 20, '20', 'PO1'), ('" + p + "', '2024-06-01', 30, '30', 'PO2')");
            // Two invoice lines for the product whose SUM1 add up to 55.
            fx.Exec("insert into BillList(RefCertificate, Material, INV_QTY, NET_VALUE, SUM1) values ('INV" + k + "', '" + p + "', 3, 30, 33), ('INV" + k + "', '" + p + "', 2, 20, 22)");
            // Two prices for the same brand, kind, glasspflood and year: one whose KA matches the
            // agent's beat_name, one with an empty KA.
            fx.Exec("insert into PriceConfig(KA, compkind, brand_id, glasspflood, year, price) values ('KA', '批发', '" + bn + "', '光学架', '2024', 99), ('', '批发', '" + bn + "', '光学架', '2024', 77)");
            // Opening storage for the agent: the product in the earlier year with Jqty 3 and
            // JqtyPD 1 at Pprice 2.5, a row for product case1, and the product again in a later
            // year.
            fx.Exec("insert into AccountOpenStorage_detail(company_id, brand_id, product_id, completedate, Jqty, JqtyPD, Pprice) values ('" + a + "', '" + b + "', '" + p + "', '2014-06-01', 3, 1, 2.5), ('" + a + "', '" + b + "', 'case1', '2014-06-01', 9, 0, 1), ('" + a + "', '" + b + "', '" + p + "', '2016-01-01', 5, 0, 1)");
            // receivables (pk, ctfNo, paydate, accDate, sqDate, price): payments are pk 4..19 unless ctfNo is 160...
            foreach (string r in new[] { "1,9001,2024-03-20,2024-02-20,,999", "4,1901,2024-03-05,2024-03-05,,-100", "15,1902,2024-03-25,2024-03-25,,-50", "4,1603,2024-01-15,2024-01-15,,-7",
                "4,1904,2024-04-02,2024-04-02,,-30", "1,9002,2023-12-01,2023-11-01,2024-02-01,500", "1,9003,2024-01-31,2024-01-01,2024-04-15,300" })
            {
                string[] v = r.Split(',');
                // An empty sqDate field becomes SQL null and the other fields are quoted; price
                // goes in unquoted so the negative amounts stay numeric.
                fx.Exec("insert into recvbBasicData(company_id, pk, ctfNo, paydate, accDate, sqDate, price) values ('" + a + "', '" + v[0] + "', '" + v[1] + "', '" + v[2] + "', '" + v[3] + "', " + (v[4] == "" ? "null" : "'" + v[4] + "'") + ", " + v[5] + ")");
            }
            // fiscalyear and lset each gain a row from their defaults, so the two count checks
            // below compare at least one row.
            fx.Exec("insert into fiscalyear default values");
            fx.Exec("insert into lset default values");

            // Only the line with a month and 4 delivered comes back; Single throws if none or both
            // do.
            DataRow o = DownLoad(login, "FrmOutstandingRept", "DP" + k, "华东", "").Rows.Cast<DataRow>().Single();
            Assert.Equal("SO" + k + "|2024-04|4", o["orderslno"] + "|" + o["deliverymonth"] + "|" + o["deliveryqty"]);
            // Year and month lead, the agent sits in the fifth place and the brand name in the
            // sixth; the other places are all entries or empty.
            string[] sales = { "2024", "03", "全部", "全部", a, bn, "全部", "全部", "全部", "" };
            DataRow rank = DownLoad(login, "FrmBrandSaleRankRept", sales).Rows.Cast<DataRow>().Single();
            // 12 and 75 add up as the consignment-sale note 4 and the credit note 3, each at 5,
            // plus the history sale of 5 worth 40: 4 + 3 + 5 = 12 and 20 + 15 + 40 = 75. The
            // consignment deliveries and the return do not count.
            Assert.Equal("代理甲 12 75", rank["company_na"] + " " + rank["saleqty"] + " " + Convert.ToDecimal(rank["saleamt"]));
            DataRow adv = DownLoad(login, "FrmBrandSaleAdvanceRept", "2024-03-01", "2024-03-31", "全部", "全部", a, bn, "").Rows.Cast<DataRow>().Single();
            // The same 12 and 75 taken over a date range, with provice holding the region
            // company's name and salearea the sales rows' area.
            Assert.Equal("华东区 华东 12 75", adv["provice"] + " " + adv["salearea"] + " " + adv["saleqty"] + " " + Convert.ToDecimal(adv["saleamt"]));
            // Both list forms answer as many rows as their tables hold.
            Assert.Equal(fx.Query("select recid from fiscalyear").Rows.Count, DownLoad(login, "FrmFiscalYear").Rows.Count);
            Assert.Equal(fx.Query("select recid from lset").Rows.Count, DownLoad(login, "lset").Rows.Count);
            Assert.Equal(2, DownLoad(login, "FrmCheckAccountQuery", a).Rows.Count);
            // 20 + 30 from the two production rows.
            Assert.Equal(50, DownLoad(login, "FrmCorpProdStorageSumProducting", p).Rows.Cast<DataRow>().Sum(r => Convert.ToInt32(r["qty"])));
            DataTable bill = DownLoad(login, "FrmInvoiceQueryDetail", "INV" + k);
            // Each invoice line gets modelm M1 from product through Material, and SUM1 totals 33 +
            // 22 = 55.
            Assert.Equal("M1 M1 55", bill.Rows[0]["modelm"] + " " + bill.Rows[1]["modelm"] + " " + bill.Rows.Cast<DataRow>().Sum(r => Convert.ToDecimal(r["SUM1"])));
            // Only the price whose KA matches the agent's beat_name comes back, so 99 and not 77.
            Assert.Equal(99m, Convert.ToDecimal(DownLoad(login, "FrmSaleTargetDetail", a, b, "光学架", "2024").Rows.Cast<DataRow>().Single()["price"]));

            // consignment sent 10 + 1 (in 2015) less 2 returned (the return at its peimoney 12), and 4 kept from before 2015
            DataRow acc = DownLoad(login, "FrmCheckAccount", "2025-01-01", "", a).Rows.Cast<DataRow>().Single();
            // Traced: quantity 10 + 1 − 2 + (3 + 1) = 13; amount 10 × 5 + 1 × 5 − 12 + 4 × 2.5 =
            // 53. The opening rows for case1 and for the later year count nowhere.
            Assert.Equal(b + " 13 53", acc["brand_id"] + " " + acc["sqty"] + " " + Convert.ToDecimal(acc["sprice"]));
            // This window leaves out the older consignment note.
            string[] march = { "2024-03-01", "2024-03-31", a };
            // Each entry is form, oksendqty, discprice: consignment sent 10 − 2 = 8 worth 50 − 12
            // = 38, consignment sale 4 × 5 = 20, credit 3 × 5 = 15. The loop rebuilds the same
            // string from the answered row.
            foreach (string f in new[] { "FrmCheckAccountJMSend 8 38", "FrmCheckAccountJMSell 4 20", "FrmCheckAccountJMCash 3 15" })
            {
                DataRow r = DownLoad(login, f.Split(' ')[0], march).Rows.Cast<DataRow>().Single();
                Assert.Equal(f, f.Split(' ')[0] + " " + r["oksendqty"] + " " + Convert.ToDecimal(r["discprice"]));
            }
            // The consignment notes are listed one per row, with the return as negative quantity
            // and its peimoney 12 as a negative amount.
            Assert.Equal(new[] { "N0" + k + " 10 50", "N1" + k + " -2 -12" }, DownLoad(login, "FrmCheckAccountPeid", march).Rows.Cast<DataRow>().Select(r => r["peigoodlno"] + " " + r["oksendqty"] + " " + Convert.ToDecimal(r["discprice"])));
            // For the sale and credit notes, discprice is quantity × price × oridisc (4 × 10 × 0.6
            // = 24) and rebprice is quantity × 5; sorting the strings frees the check from row
            // order.
            Assert.Equal(new[] { "N2" + k + " 4 24 20", "N3" + k + " 3 18 15" }, DownLoad(login, "FrmCheckAccountPeid2", march).Rows.Cast<DataRow>().Select(r => r["peigoodlno"] + " " + r["oksendqty"] + " " + Convert.ToDecimal(r["discprice"]) + " " + Convert.ToDecimal(r["rebprice"])).OrderBy(x => x));
            // 150 is the two in-window payments 100 and 50; the 160-prefixed entry is earlier and
            // 1904 falls after the window.
            Assert.Equal(150m, Convert.ToDecimal(DownLoad(login, "FrmCheckAccountGather", march).Rows[0]["gprice"]));
            DataRow aged = DownLoad(login, "FrmCheckAccountAnalysis", march).Rows.Cast<DataRow>().Single();
            // The expected buckets add up as 849 = 999 − 100 − 50, then 300 for the 9003 charge,
            // −7 for the 1603 entry and nothing in the last.
            Assert.Equal("849 300 -7 0", string.Join(" ", new[] { "overdue0", "overdue1", "overdue2", "overdue3" }.Select(c => Convert.ToDecimal(aged[c]))));
            // The gather detail lists each in-window payment as a positive amount, in this order.
            Assert.Equal(new[] { 100m, 50m }, DownLoad(login, "FrmCheckAccountGetherDetail", march).Rows.Cast<DataRow>().Select(r => Convert.ToDecimal(r["getherprice"])));
        }

        [Fact]
        public void SaleBudgetTargetTwiceIsRefusedButDtsFormUpdates()
        {
            string login = fx.Login(), key = ServiceFixture.Key();
            AddRecno(login, "FrmSaleBudgetTarget", Target(key, "B" + key, "雷朋"));
            // A second save of the same target through the plain form faults with the
            // already-exists message and adds no row, as the count of 2 below confirms.
            SoapFault fault = Assert.Throws<SoapFault>(() => AddRecno(login, "FrmSaleBudgetTarget", Target(key, "B" + key, "雷朋")));
            Assert.Contains("当前业务员销售品牌预算指标已存在", fault.Message);

            // the Dts form matches on brand_name: an existing row is updated, a new one inserted
            SaleManager.salesbudgettarget changed = Target(key, "B" + key, "雷朋");
            changed.budgetqty = 7;
            changed.targetmoney = 77;
            // The update answers the recid of the row it changed, which the ordering by recid puts
            // first.
            int updated = AddRecno(login, "FrmSaleBudgetTargetDts", changed);
            // A brand_name not yet stored for this target inserts a second row, ordered after the
            // first.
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
            // The opening-storage form reuses the target model: sale_id becomes company_id,
            // sale_name the stype, recid the sqty and budgetmonty the sprice, as the reads below
            // show.
            SaleManager.salesbudgettarget storage = Target(key, "B" + key, "雷朋");
            storage.sale_name = "期初";
            storage.recid = 12;
            int s1 = AddRecno(login, "FrmStorageInsOpen", storage);
            storage.recid = 15;
            storage.budgetmonty = 99;
            // The second save for the same company returns the first id and overwrites quantity
            // and price with 15 and 99, leaving one row.
            int s2 = AddRecno(login, "FrmStorageInsOpen", storage);
            Assert.Equal(s1, s2);
            DataTable st = fx.Query("select stype, sqty, sprice from AccountOpenStorage where company_id='S" + key + "'");
            Assert.Equal(1, st.Rows.Count);
            Assert.Equal("期初", st.Rows[0]["stype"]);
            Assert.Equal(15, Convert.ToInt32(st.Rows[0]["sqty"]));
            Assert.Equal(99m, Convert.ToDecimal(st.Rows[0]["sprice"]));

            // The opening bill form finds its row by peigoodlno and stores solno as
            // BankCertificate; the second save updates that row and returns its id.
            OrderManager.PeiGood bill = new OrderManager.PeiGood { peigoodlno = "P" + key, solno = "BANK1", company_id = "C" + key, peigooddate = "2024-01-31", sumpeigoodqty = 300 };
            int b1 = AddRecno(login, "FrmVatBillInaOpen", bill);
            bill.solno = "BANK2";
            int b2 = AddRecno(login, "FrmVatBillInaOpen", bill);
            Assert.Equal(b1, b2);
            Assert.Equal("BANK2", fx.Query("select BankCertificate from AccountOpenBill where peigoodlno='P" + key + "'").Rows[0][0]);

            // The opening gather form finds its row by company_id and stores sumpeigoodqty as
            // getherprice, so 450.5 replaces 300 in the one row.
            int g1 = AddRecno(login, "FrmGatherInInaOpen", bill);
            bill.sumpeigoodqty = 450.5m;
            int g2 = AddRecno(login, "FrmGatherInInaOpen", bill);
            Assert.Equal(g1, g2);
            DataTable g = fx.Query("select getherprice from AccountOpenGetherRecord where company_id='C" + key + "'");
            Assert.Equal(1, g.Rows.Count);
            Assert.Equal(450.5m, Convert.ToDecimal(g.Rows[0]["getherprice"]));
        }

        [Fact]
        public void BrandBudgetReportsTakeCancelledDeliveriesOffAndCancelledReturnsBackOn()
        {
            string login = fx.Login(), k = ServiceFixture.Key(), bn = "BN" + k;
            // The suser row gives sale_id U plus the key the name that all four reports show.
            fx.Exec("insert into suser(suser_id, suser_name, remark, parentna) values ('U" + k + "', '张三', '总公司', '业务')");
            // delivered 10, delivery cancelled 2, returned 3, return cancelled 1, each at 10 x 0.5
            foreach (string n in new[] { "1,发货配货,10", "2,发货撤消,2", "3,退货验收,3", "4,退货撤消,1" })
            {
                string[] v = n.Split(',');
                fx.Exec("insert into peigdno(peigoodlno, lnokind, completedate, opstatus, accountkind, disckind, brand_name, companygroupname, saleareaname, sale_id) values ('N" + v[0] + k + "', '" + v[1] + "', '2024-03-10', '已完成', '账期', '正价', '" + bn + "', '批发', '华东', 'U" + k + "')");
                fx.Exec("insert into peigddetail(peigoodlno, product_id, oksendqty, price, disc) values ('N" + v[0] + k + "', 'P" + k + "', " + v[2] + ", 10, 0.5)");
            }
            // Each report nets 10 − 2 − 3 + 1 = 6 pieces worth 6 × 10 × 0.5 = 30: cancelled
            // deliveries come off and cancelled returns go back on.
            foreach (string form in new[] { "FrmSaleBrandBudgetRept", "FrmSaleBrandTargetRept", "FrmBudgetDiffeRept", "FrmTargetDiffeRept" })
            {
                // Filters are the year, two months, an all entry, the brand name and an empty last
                // entry.
                DataRow r = DownLoad(login, form, "2024", "03", "03", "全部", bn, "").Rows.Cast<DataRow>().Single();
                Assert.Equal(form + " 张三 6 30", form + " " + r["sale_name"] + " " + r["saleqty"] + " " + Convert.ToDecimal(r["saleamt"]));
            }
        }

        [Fact]
        public void CheckAccountMailLogsAndMarksTheFileAndCommissionIsLogged()
        {
            string login = fx.Login(), key = ServiceFixture.Key();
            // The file starts with otype 1.
            fx.Exec("insert into AccountFile(otype, company_id, FileName) values ('1', 'C" + key + "', 'F" + key + ".pdf')");
            AddRecno(login, "FrmCheckAccountMail", new CommonSH.CommonData { Field1 = "F" + key + ".pdf", Field2 = "财务", Field3 = "mail" });
            // After one mail record and one PDF record, the file's otype reads 4.
            AddRecno(login, "FrmCheckAccountMail", new CommonSH.CommonData { Field1 = "F" + key + ".pdf", Field2 = "财务", Field3 = "PDF" });
            Assert.Equal("4", fx.Query("select otype from AccountFile where FileName='F" + key + ".pdf'").Rows[0][0]);
            // Both actions are logged against the file name as ConnectionNo, with Field3 as
            // content3 and a timestamp.
            DataTable logs = fx.Query("select TypeNo, recordname, content3, RecordDateTime from Logs where ConnectionNo='F" + key + ".pdf' order by content3");
            Assert.Equal(2, logs.Rows.Count);
            Assert.Equal("CheckAccount", logs.Rows[0]["TypeNo"]);
            Assert.Equal("PDF", logs.Rows[0]["content3"]);
            Assert.Equal("mail", logs.Rows[1]["content3"]);
            Assert.NotEqual(DBNull.Value, logs.Rows[1]["RecordDateTime"]);
            // the file is fetched by its name: an underscore in it is no wildcard
            fx.Exec("insert into AccountFile(otype, company_id, FileName) values ('1', 'D" + key + "', 'F_" + key + ".pdf'), ('1', 'E" + key + "', 'FX" + key + ".pdf')");
            // A LIKE pattern would let the underscore match the X of the other file as well, so
            // Single shows the name is matched exactly.
            Assert.Equal("D" + key, DownLoad(login, "FrmCheckAccountDownPdf", "F_" + key + ".pdf").Rows.Cast<DataRow>().Single()["company_id"]);
            // The log view for the file and the Field2 department answers both entries, with the
            // mail one shown under its Chinese label.
            DataTable shown = DownLoad(login, "FrmCheckAccountLogs", "F" + key + ".pdf", "财务");
            Assert.Equal(2, shown.Rows.Count);
            Assert.Contains(shown.Select(), r => (string)r["content3"] == "邮件");

            // Field7 is what the commission log is later downloaded by; Field2 and Field5 come
            // back as NewSaleName and NewSaleAreaName.
            AddRecno(login, "FrmCommissionList", new CommonSH.CommonData { Field1 = "S2", Field2 = "王五", Field3 = "张三", Field4 = "A2", Field5 = "华北", Field6 = "华东", Field7 = "R" + key, Field8 = "admin" });
            DataTable log = DownLoad(login, "FrmCommissionList", "R" + key);
            Assert.Equal(1, log.Rows.Count);
            Assert.Equal("王五", log.Rows[0]["NewSaleName"]);
            Assert.Equal("华北", log.Rows[0]["NewSaleAreaName"]);
        }

        [Fact]
        public void StaleOrUnknownLoginUnknownFormAndStoredProcedureFault()
        {
            // fx.Login(60) gives the login the test treats as stale; the second id has never
            // logged in.
            string stale = fx.Login(60), login = fx.Login(), key = ServiceFixture.Key();
            foreach (string id in new[] { stale, "nobody" + key })
            {
                Assert.Contains("用户登录已过期", Assert.Throws<SoapFault>(() => DownLoad(id, "FrmBrandInfor")).Message);
                // AddRecno must fault before writing, as the row count below checks.
                Assert.Contains("用户登录已过期", Assert.Throws<SoapFault>(() => AddRecno(id, "FrmSaleBudgetTarget", Target(key, "B", "B"))).Message);
            }
            Assert.Equal(0, fx.Query("select recid from salesbudgettarget where saleyear='Y" + key + "'").Rows.Count);

            // An unknown form faults in both methods with its name in the message.
            Assert.Contains("FrmNoSuch", Assert.Throws<SoapFault>(() => DownLoad(login, "FrmNoSuch")).Message);
            Assert.Contains("FrmNoSuch", Assert.Throws<SoapFault>(() => AddRecno(login, "FrmNoSuch", Target(key, "B", "B"))).Message);

            // This form reaches the p_CustomerJMS stored procedure, which the test database does
            // not hold, so the fault text shows the call was made.
            SoapFault proc = Assert.Throws<SoapFault>(() => DownLoad(login, "FrmCheckAccountJMStorageSum", "2024-01-01", "2024-12-31", "C" + key));
            Assert.Contains("Could not find stored procedure 'p_CustomerJMS'", proc.Message);
        }
    }
}
