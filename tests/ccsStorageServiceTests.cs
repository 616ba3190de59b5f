/*
 * Tests the storage service's four calls (AddRecno, EditRecno, DownLoadFilter and
 * DownLoadFilter20) end to end through the shared ServiceFixture, and checks what they leave in or
 * read from the database. Each test logs in with fx.Login and builds a header and a detail list
 * with the Header, Detail and Items helpers. It sends them compressed under a form name that picks
 * the document kind, then reads the tables back with fx.Query and compares. Every document number
 * comes from ServiceFixture.Key with a kind prefix, and every query filters on that number.
 * Service faults come back as SoapFault and are checked by their message text.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using ConvertDataTableAndList;
using ConvertDataTableAndList.SaleManager;
using Xunit;

namespace Tests
{
    /// <summary>
    /// xunit puts every class in the "Services" collection in one group that does not run in
    /// parallel, and it hands the collection's ServiceFixture instance to the constructor.
    /// </summary>
    [Collection("Services")]
    public class ccsStorageServiceTests
    {
        /// <summary>
        /// Service name passed as the first argument of every fx.Call in this class.
        /// </summary>
        private const string Svc = "ccsStorageService";
        /// <summary>
        /// Shared fixture for the collection; it makes calls, logs in, queries and executes SQL for
        /// every test.
        /// </summary>
        private readonly ServiceFixture fx;

        public ccsStorageServiceTests(ServiceFixture fx)
        {
            this.fx = fx;
        }

        /// <summary>
        /// Only the document number and the two company ids vary. tranqty 5, tranamt 500, the
        /// submitted audit status and memo1 "memo" are the values the tests later expect to find in
        /// corptrade, for example after EditRecno replaces a seeded tranqty of 1.
        /// </summary>
        private static tradeHeader Header(string lno, string socompany, string mdcompany)
        {
            return new tradeHeader
            {
                tranlno = lno, trandate = "2024-05-06", stock_id = "ST1", socompany_id = socompany, mdcompany_id = mdcompany,
                tranqty = 5, tranamt = 500, oasuser_id = "U1", fauditstatus = "已提交", gmethod = "1",
                deliperson = "张三", linktel = "123", deliaddr = "addr", mailingdate = "2024-05-07",
                mailingnumber = "M1", mailingname = "EMS", sale_id = "S1", memo1 = "memo"
            };
        }

        /// <summary>
        /// recnoModel defaults to "A", the mode the edit tests use for inserting a row. itemno,
        /// fileno and po are fixed because no test checks them per row.
        /// </summary>
        private static TradeDetail Detail(string product, decimal qty, decimal price, decimal disc, string model = "A")
        {
            return new TradeDetail { product_id = product, tradeqty = qty, price = price, disc = disc, itemno = "00001", fileno = "F", po = "P", recnoModel = model };
        }

        // The client's form of a detail list that goes as List<Item>: a DataTable turned into items.
        private static byte[] Items(params object[][] rows)
        {
            // Columns are added in the same order as the values in each row array, because
            // Rows.Add(object[]) assigns values by position.
            DataTable t = new DataTable("detail");
            // tradeqty, price and disc are decimal columns and the rest are strings; a null in the
            // tradeqty slot gives an empty cell, which the failing AddRecno case relies on.
            foreach (string c in new[] { "product_id", "tradeqty", "price", "disc", "itemno", "fileno", "po", "recnoModel" })
                t.Columns.Add(c, c == "tradeqty" || c == "price" || c == "disc" ? typeof(decimal) : typeof(string));
            foreach (object[] r in rows)
                t.Rows.Add(r);
            // The packed table is sent as tZipByte2 unchanged; Add only compresses details that
            // are not already bytes.
            return ServiceFixture.Pack(t);
        }

        /// <summary>
        /// Calls AddRecno and parses the reply text as the new recid. The header is always
        /// compressed with ZipClass.BZipCompress; byte[] details from Items go through as they are,
        /// and any other detail object is compressed. A service fault throws SoapFault before the
        /// parse.
        /// </summary>
        private int Add(string login, string form, object header, object details)
        {
            return int.Parse(ServiceFixture.Text(fx.Call(Svc, "AddRecno", "pUserLoginId", login, "tFrmName", form,
                "tZipByte1", ZipClass.BZipCompress(header), "tZipByte2", details is byte[] ? (byte[])details : ZipClass.BZipCompress(details))));
        }

        [Fact]
        public void AddRecnoSavesHeaderAndDetailsAndAnswersTheRecid()
        {
            string login = fx.Login();

            // Head office shipment request: header in corptrade (0T), details in productsummertmp.
            string lno = ServiceFixture.Key("OT");
            // The form name has surrounding spaces and mixed case, yet the rows land in corptrade
            // with kind 0T, so the service trims the name and matches it without regard to case.
            // The third detail has a blank product id.
            int recid = Add(login, " frmCorpOutNo ", Header(lno, "C1", "C2"),
                new List<TradeDetail> { Detail("P1", 2, 100, 1), Detail("P2", 3, 50, 0.5m), Detail("  ", 9, 9, 9) });
            DataTable head = fx.Query("select recid, trankind, socompany_id, mdcompany_id, tranqty, tranamt, fauditstatus, deliperson from corptrade where tranlno='" + lno + "'");
            // Exactly one header row, and its recid must equal the number AddRecno answered.
            Assert.Single(head.Rows);
            Assert.Equal(recid, Convert.ToInt32(head.Rows[0]["recid"]));
            Assert.Equal("0T", head.Rows[0]["trankind"]);
            Assert.Equal("C2", head.Rows[0]["mdcompany_id"]);
            Assert.Equal(500m, Convert.ToDecimal(head.Rows[0]["tranamt"]));
            Assert.Equal("已提交", head.Rows[0]["fauditstatus"]);
            Assert.Equal("张三", head.Rows[0]["deliperson"]);
            DataTable rows = fx.Query("select product_id, tranqty, price, disc, transtatus from productsummertmp where lno='" + lno + "' order by product_id");
            // Two rows, not three: the detail whose product id is only spaces is not stored.
            Assert.Equal(2, rows.Rows.Count);
            // The query orders by product_id, so index 1 is P2, the row sent with quantity 3 and
            // disc 0.5.
            Assert.Equal("P2", rows.Rows[1]["product_id"]);
            Assert.Equal(3m, Convert.ToDecimal(rows.Rows[1]["tranqty"]));
            Assert.Equal(0.5m, Convert.ToDecimal(rows.Rows[1]["disc"]));
            Assert.Equal("0T", rows.Rows[1]["transtatus"]);

            // A detail row without a quantity fails the call and leaves neither the header nor the earlier row.
            string bad = ServiceFixture.Key("ZR");
            // The first row is complete and the second has a null quantity; the whole call must
            // fault.
            Assert.Throws<SoapFault>(() => Add(login, "FRMCORPINNO", Header(bad, "C1", "SUP1"),
                Items(new object[] { "P1", 4m, 10m, 0.9m, "00001", "F1", "PO1", "A" }, new object[] { "P2", null, 10m, 0.9m, "00002", "F1", "PO1", "A" })));
            // One union query over both tables must come back empty, so neither the header nor the
            // first, valid detail row survives the failed call.
            Assert.Empty(fx.Query("select tranlno from corptrade where tranlno='" + bad + "' union all select lno from productsummertmp where lno='" + bad + "'").Rows);

            // Stocktaking: header in pdno, details in pd.
            string pdlno = ServiceFixture.Key("PD");
            // The stocktake form takes a PdNo header and a list of Pd lines instead of tradeHeader
            // and TradeDetail.
            int pdRecid = Add(login, "FRMCORPPDNO",
                new PdNo { pdlno = pdlno, pddate = "2024-05-06", stock_id = "ST1", tpdqty = 10, tchekqty = 8, tsubqty = 2, pdsuser_id = "U1", memo1 = "m" },
                new List<Pd> { new Pd { product_id = "P1", pdqty = 10, chekqty = 8, subqty = 2, itemno = "00001" } });
            DataTable pdno = fx.Query("select recid, tpdqty, fauditstatus from pdno where pdlno='" + pdlno + "'");
            // The recid answered for the stocktake must match the one stored in pdno, and tpdqty
            // is stored as sent (10).
            Assert.Equal(pdRecid, Convert.ToInt32(pdno.Rows[0]["recid"]));
            Assert.Equal(10m, Convert.ToDecimal(pdno.Rows[0]["tpdqty"]));
            DataTable pd = fx.Query("select product_id, chekqty, subqty from pd where pdlno='" + pdlno + "'");
            Assert.Single(pd.Rows);
            Assert.Equal(8m, Convert.ToDecimal(pd.Rows[0]["chekqty"]));
        }

        [Fact]
        public void AddRecnoDetailFormsDivideTheDiscountAndKeepTheRetailerPrice()
        {
            string login = fx.Login();

            // Store stock in takes its details as a list of items and stores the disc as sent.
            string lno = ServiceFixture.Key("ZR");
            // With this form the items' disc 0.9 is stored as it is; compare the percent division
            // in the retailer form below.
            Add(login, "FRMCORPINNO", Header(lno, "C1", "SUP1"), Items(new object[] { "P1", 4m, 10m, 0.9m, "00001", "F1", "PO1", "A" }));
            DataTable zr = fx.Query("select disc, fileno, po, transtatus from productsummertmp where lno='" + lno + "'");
            Assert.Equal(0.9m, Convert.ToDecimal(zr.Rows[0]["disc"]));
            Assert.Equal("PO1", zr.Rows[0]["po"]);
            // The store stock-in form writes its header to corptrade with kind ZR.
            Assert.Equal("ZR", fx.Query("select trankind from corptrade where tranlno='" + lno + "'").Rows[0]["trankind"]);

            // Dispatch to a retailer: companytrade (1F), disc given in percent, and the retailer's price
            // list: a new product is inserted, a known one is updated.
            string retailer = ServiceFixture.Key("R");
            // Seeds the retailer's price list with product PK at disc 50 and price 1, so the
            // dispatch below has an existing entry to update.
            fx.Exec("insert into tspectset(twocompany_id, product_id, saleway, arrate, disc, price, pricgrade, askno, ifwinning, winning) values ('" + retailer + "', 'PK', '代销', 100, 50, 1, '一级', 0, 0, 0)");
            // (One detail row a call: the lookup fills the same table each row, so in one call a later
            // row would see the earlier row's price entry.)
            string sd = ServiceFixture.Key("SD");
            // Sends disc 80 for PK; it must be stored in productsummertmp as 80 / 100 = 0.8.
            int recid = Add(login, "FRMFACSDNO", Header(sd, "C1", retailer), new List<TradeDetail> { Detail("PK", 1, 200, 80) });
            // A second document, numbered sd + "B", carries PN, which has no price-list entry, so
            // this call takes the insert path.
            Add(login, "FRMFACSDNO", Header(sd + "B", "C1", retailer), new List<TradeDetail> { Detail("PN", 2, 300, 90) });
            DataTable head = fx.Query("select recid, trankind from companytrade where tranlno='" + sd + "'");
            Assert.Equal(recid, Convert.ToInt32(head.Rows[0]["recid"]));
            Assert.Equal("1F", head.Rows[0]["trankind"]);
            // 80 percent becomes 0.8 and 90 percent becomes 0.9 in the detail table.
            Assert.Equal(0.8m, Convert.ToDecimal(fx.Query("select disc from productsummertmp where lno='" + sd + "'").Rows[0]["disc"]));
            Assert.Equal(0.9m, Convert.ToDecimal(fx.Query("select disc from productsummertmp where lno='" + sd + "B'").Rows[0]["disc"]));
            DataTable prices = fx.Query("select product_id, disc, price from tspectset where twocompany_id='" + retailer + "' order by product_id");
            // PK was updated in place rather than duplicated, and PN was added, so the retailer
            // has exactly two entries.
            Assert.Equal(2, prices.Rows.Count);
            // The seeded entry (disc 50, price 1) now holds the detail's disc 80 as sent, not
            // divided, and its price 200.
            Assert.Equal(80m, Convert.ToDecimal(prices.Rows[0]["disc"]));
            Assert.Equal(200m, Convert.ToDecimal(prices.Rows[0]["price"]));
            Assert.Equal("PN", prices.Rows[1]["product_id"]);
            Assert.Equal(300m, Convert.ToDecimal(prices.Rows[1]["price"]));
        }

        [Fact]
        public void EditRecnoAddsChangesAndDeletesDetailRows()
        {
            string login = fx.Login();

            // Stock in: header changed; A inserts, E changes the unposted row (productsummertmp) or the
            // posted one (productsummer), D deletes either.
            string lno = ServiceFixture.Key("ZR");
            // Seeds an approved stock-in header with tranqty 1 and memo1 "old", so the edit must
            // visibly replace header fields.
            fx.Exec("insert into corptrade(tranlno, trankind, tranqty, tranamt, fauditstatus, memo1) values ('" + lno + "', 'ZR', 1, 1, '审核通过', 'old')");
            // Two unposted rows (TMP to change, TMPD to delete) and one posted row (POST) share
            // the document number.
            fx.Exec("insert into productsummertmp(lno, product_id, tranqty) values ('" + lno + "', 'TMP', 1)");
            fx.Exec("insert into productsummertmp(lno, product_id, tranqty) values ('" + lno + "', 'TMPD', 1)");
            fx.Exec("insert into productsummer(lno, product_id, tranqty) values ('" + lno + "', 'POST', 1)");
            // The form name is mixed case, and TMP's mode is a lower-case "e", which still edits
            // it; so form names and modes are matched without regard to case.
            fx.Call(Svc, "EditRecno", "pUserLoginId", login, "tFrmName", "FrmCorpInNo",
                "tZipByte1", ZipClass.BZipCompress(Header(lno, "C1", "SUP1")),
                "tZipByte2", Items(new object[] { "NEW", 7m, 1m, 1m, "00002", "", "", "A" },
                                   new object[] { "TMP", 6m, 1m, 1m, "", "", "", "e" },
                                   new object[] { "TMPD", 1m, 1m, 1m, "", "", "", "D" }));
            DataTable head = fx.Query("select tranqty, fauditstatus, memo1 from corptrade where tranlno='" + lno + "'");
            // The header now carries the values sent in Header: tranqty 5, the submitted status
            // replacing the approved one, and memo1 "memo".
            Assert.Equal(5m, Convert.ToDecimal(head.Rows[0]["tranqty"]));
            Assert.Equal("已提交", head.Rows[0]["fauditstatus"]);
            Assert.Equal("memo", head.Rows[0]["memo1"]);
            DataTable tmp = fx.Query("select product_id, tranqty from productsummertmp where lno='" + lno + "' order by product_id");
            // NEW was inserted with 7, TMP changed from 1 to 6 and TMPD deleted, which leaves two
            // rows ordered NEW, TMP.
            Assert.Equal(2, tmp.Rows.Count);
            Assert.Equal("NEW", tmp.Rows[0]["product_id"]);
            Assert.Equal(7m, Convert.ToDecimal(tmp.Rows[0]["tranqty"]));
            Assert.Equal(6m, Convert.ToDecimal(tmp.Rows[1]["tranqty"]));

            // A second call: E and D on a row found only in productsummer work there.
            fx.Call(Svc, "EditRecno", "pUserLoginId", login, "tFrmName", "FRMCORPINNO",
                "tZipByte1", ZipClass.BZipCompress(Header(lno, "C1", "SUP1")),
                "tZipByte2", Items(new object[] { "POST", 9m, 1m, 1m, "", "", "", "E" }));
            // POST exists only in productsummer, so the E edit there changes its quantity from 1
            // to 9.
            Assert.Equal(9m, Convert.ToDecimal(fx.Query("select tranqty from productsummer where lno='" + lno + "'").Rows[0]["tranqty"]));
            fx.Call(Svc, "EditRecno", "pUserLoginId", login, "tFrmName", "FRMCORPINNO",
                "tZipByte1", ZipClass.BZipCompress(Header(lno, "C1", "SUP1")),
                "tZipByte2", Items(new object[] { "POST", 9m, 1m, 1m, "", "", "", "D" }));
            // The D mode removes the posted row as well.
            Assert.Empty(fx.Query("select * from productsummer where lno='" + lno + "'").Rows);

            // Stocktake: E edits a line, a line sent without an edit mode stays as it is.
            string pdlno = ServiceFixture.Key("PD");
            PdNo pdh = new PdNo { pdlno = pdlno, pddate = "2024-05-06", stock_id = "ST1", tpdqty = 7, tchekqty = 6, tsubqty = 1, pdsuser_id = "U1", memo1 = "m" };
            // Adds a stocktake with P1 checked at 4 and P2 at 2 to have lines to edit.
            Add(login, "FRMCORPPDNO", pdh, new List<Pd> { new Pd { product_id = "P1", pdqty = 5, chekqty = 4, subqty = 1, itemno = "00001" }, new Pd { product_id = "P2", pdqty = 2, chekqty = 2, itemno = "00002" } });
            // P1 is sent with mode E and chekqty 5; P2 is sent with an empty mode.
            fx.Call(Svc, "EditRecno", "pUserLoginId", login, "tFrmName", "FRMCORPPDNO", "tZipByte1", ZipClass.BZipCompress(pdh),
                "tZipByte2", ZipClass.BZipCompress(new List<Pd> { new Pd { product_id = "P1", pdqty = 5, chekqty = 5, recnoModel = "E" }, new Pd { product_id = "P2", pdqty = 2, chekqty = 2, recnoModel = "" } }));
            // P1 now reads 5. P2 still reads 2, the same value it was sent with, so this line does
            // not show on its own whether an empty mode skips the row.
            Assert.Equal(new[] { "P1 5", "P2 2" }, fx.Query("select product_id, chekqty from pd where pdlno='" + pdlno + "' order by product_id").Rows.Cast<DataRow>().Select(r => r["product_id"] + " " + Convert.ToInt32(r["chekqty"])));

            // Transfer between stores: allots header and allotdetail rows.
            string allot = ServiceFixture.Key("AL");
            // Seeds an approved transfer with P1 and P2 lines, each with allotqty 1 and okqty 1.
            fx.Exec("insert into allots(allotlno, tallotqty, fauditstatus) values ('" + allot + "', 1, '审核通过')");
            fx.Exec("insert into allotdetail(allotlno, product_id, allotqty, okqty) values ('" + allot + "', 'P1', 1, 1)");
            fx.Exec("insert into allotdetail(allotlno, product_id, allotqty, okqty) values ('" + allot + "', 'P2', 1, 1)");
            // The transfer edit sends E for P1 with 4, D for P2 and A for P3 with 8.
            fx.Call(Svc, "EditRecno", "pUserLoginId", login, "tFrmName", "FRMALLOTS",
                "tZipByte1", ZipClass.BZipCompress(new allots { allotlno = allot, allotdate = "2024-05-06", outstock_id = "S1", instock_id = "S2", tallotqty = 12, allotsuser_id = "U1", memo1 = "m" }),
                "tZipByte2", ZipClass.BZipCompress(new List<allotdetail>
                {
                    new allotdetail { product_id = "P1", allotqty = 4, itemno = "00001", recnoModel = "E" },
                    new allotdetail { product_id = "P2", allotqty = 1, itemno = "00002", recnoModel = "D" },
                    new allotdetail { product_id = "P3", allotqty = 8, itemno = "00003", recnoModel = "A" }
                }));
            DataTable ah = fx.Query("select instock_id, tallotqty, fauditstatus from allots where allotlno='" + allot + "'");
            Assert.Equal("S2", ah.Rows[0]["instock_id"]);
            Assert.Equal(12m, Convert.ToDecimal(ah.Rows[0]["tallotqty"]));
            // As with stock-in, the edit resets the header's audit status to the submitted value
            // it was sent.
            Assert.Equal("已提交", ah.Rows[0]["fauditstatus"]);
            DataTable ad = fx.Query("select product_id, allotqty, okqty from allotdetail where allotlno='" + allot + "' order by product_id");
            // P2 is gone and P3 is added, which leaves P1 and P3.
            Assert.Equal(2, ad.Rows.Count);
            // The E edit with allotqty 4 leaves P1's okqty at 4, replacing the seeded 1.
            Assert.Equal(4m, Convert.ToDecimal(ad.Rows[0]["okqty"]));
            Assert.Equal("P3", ad.Rows[1]["product_id"]);
            Assert.Equal(8m, Convert.ToDecimal(ad.Rows[1]["allotqty"]));
        }

        [Fact]
        public void EditRecnoAuditGoesToTheStoredProcedureAfterItsStatusChecks()
        {
            string login = fx.Login();
            // Two stock-in documents, one approved and one submitted, to drive each branch of the
            // audit form.
            string approved = ServiceFixture.Key("ZR"), submitted = ServiceFixture.Key("ZR");
            fx.Exec("insert into corptrade(tranlno, trankind, fauditstatus) values ('" + approved + "', 'ZR', '审核通过')");
            fx.Exec("insert into corptrade(tranlno, trankind, fauditstatus) values ('" + submitted + "', 'ZR', '已提交')");
            // Sends the form with a header carrying the requested status and an empty detail list,
            // and returns the fault the call must raise.
            Func<string, string, string, SoapFault> audit = (form, lno, status) =>
            {
                tradeHeader h = Header(lno, "C1", "SUP1");
                h.fauditstatus = status;
                return Assert.Throws<SoapFault>(() => fx.Call(Svc, "EditRecno", "pUserLoginId", login, "tFrmName", form,
                    "tZipByte1", ZipClass.BZipCompress(h), "tZipByte2", ZipClass.BZipCompress(new List<TradeDetail>())));
            };

            // Asking to approve a document already approved is refused by the status check.
            Assert.Contains("该单已被其他用户审核通过", audit("FRMCORPINNOVERFIFY", approved, "审核通过").Message);
            // Sending the submitted status for a document that is still submitted is refused as
            // well.
            Assert.Contains("该单还未作审核通过", audit("FRMCORPINNOVERFIFY", submitted, "已提交").Message);
            // Approving a submitted document passes the status checks and reaches the stored
            // procedure. The call faults with the audit-failure text followed by the database's
            // missing-procedure message, which shows the procedure was called.
            SoapFault faudit = audit("FRMCORPINNOVERFIFY", submitted, "审核通过");
            Assert.Contains("总公司入库审核失败", faudit.Message);
            Assert.Contains("Could not find stored procedure", faudit.Message);
            // Sending the submitted status for an approved document is the cancel path, and it
            // also reaches its stored procedure.
            SoapFault cancel = audit("FRMCORPINNOVERFIFY", approved, "已提交");
            Assert.Contains("总公司入库审核取消失败", cancel.Message);
            Assert.Contains("Could not find stored procedure", cancel.Message);
        }

        [Fact]
        public void EditRecnoShelfPlaceNeedsTheStockRecord()
        {
            string login = fx.Login();
            string product = ServiceFixture.Key("P");
            // Seeds a stock record with shelf place A-01 for a fresh product in stock ST1.
            fx.Exec("insert into corpstorage(stock_id, product_id, skuplace) values ('ST1', '" + product + "', 'A-01')");
            // The shelf-place form needs only a StockInitPlace header; tZipByte2 is sent as null.
            Action<string> place = p => fx.Call(Svc, "EditRecno", "pUserLoginId", login, "tFrmName", "FRMSKUSTOCKINITPLACEDTS",
                "tZipByte1", ZipClass.BZipCompress(new ConvertDataTableAndList.StockManager.StockInitPlace { stock_id = "ST1", product_id = p, skuplace = "B-02" }),
                "tZipByte2", null);

            place(product);
            // The existing record's place changes from A-01 to B-02.
            Assert.Equal("B-02", fx.Query("select skuplace from corpstorage where product_id='" + product + "'").Rows[0]["skuplace"]);
            // A product with no stock record in ST1 cannot be placed, and the call faults.
            SoapFault f = Assert.Throws<SoapFault>(() => place(product + "X"));
            Assert.Contains("不存在", f.Message);
        }

        [Fact]
        public void DownLoadFilterAnswersTheDocumentDetailsOfBothTables()
        {
            string login = fx.Login();
            string lno = ServiceFixture.Key("OT"), product = ServiceFixture.Key("P");
            fx.Exec("insert into product(product_id, brand_name, prodseries_name, modelm, colors) values ('" + product + "', 'BR', 'SER', 'M1', 'red')");
            // The same document number has a posted row with quantity 2 and an unposted one with
            // 3, so the download must read both tables.
            fx.Exec("insert into productsummer(lno, product_id, tranqty, price, disc, itemno, fileno, po) values ('" + lno + "', '" + product + "', 2, 10, 0.5, '00001', 'F', 'P')");
            fx.Exec("insert into productsummertmp(lno, product_id, tranqty, price, disc, itemno, fileno, po) values ('" + lno + "', '" + product + "', 3, 10, 0.5, '00001', 'F', 'P')");
            // A row under another number ("OTHER" + lno) must not be picked up.
            fx.Exec("insert into productsummertmp(lno, product_id, tranqty, price, disc, itemno, fileno, po) values ('OTHER" + lno + "', '" + product + "', 3, 10, 0.5, '00001', 'F', 'P')");

            // Both detail forms are asked for the same number, and each answers a table named
            // after the form.
            foreach (string form in new[] { "FRMCORPOUTDETAIL", "frmCorpInNoDetail" })
            {
                DataTable t = ServiceFixture.Unzip(fx.Call(Svc, "DownLoadFilter", "pUserLoginId", login, "tFrmName", form, "tFilterArray", new[] { lno })).Tables[form];
                // The two rows come back merged into one line for the product.
                Assert.Single(t.Rows);
                Assert.Equal("BR", t.Rows[0]["brand_name"]);
                // tradeqty 5 is 2 posted plus 3 unposted.
                Assert.Equal(5m, Convert.ToDecimal(t.Rows[0]["tradeqty"]));
                // The stored disc 0.5 is answered as 50 (times 100).
                Assert.Equal(50m, Convert.ToDecimal(t.Rows[0]["disc"]));
                // trademoney 25 comes from 5 × price 10 × disc 0.5.
                Assert.Equal(25m, Convert.ToDecimal(t.Rows[0]["trademoney"]));
                Assert.Equal("N", t.Rows[0]["recnomodel"]);
            }
        }

        [Fact]
        public void DownLoadFilter20AnswersDocumentsOfTheFormsKindAndTheUsersRetailers()
        {
            string login = fx.Login();
            string lno = ServiceFixture.Key("ZR"), stock = ServiceFixture.Key("S");
            fx.Exec("insert into stock(stock_id, stock_name) values ('" + stock + "', '总仓')");
            fx.Exec("insert into supplier(supplier_id, supplier_na) values ('SUP" + stock + "', '供应商甲')");
            fx.Exec("insert into suser(suser_id, suser_name, showtree) values ('U" + stock + "', '李四', '0')");
            // fauditsuser_id is SYSTEM and gmethod is 1, to check how the download turns codes
            // into display text.
            fx.Exec("insert into corptrade(tranlno, trandate, stock_id, mdcompany_id, oasuser_id, fauditsuser_id, tranqty, tranamt, gmethod, trankind, fauditstatus, mailingdate, fauditdate) values ('"
                + lno + "', '2024-05-06', '" + stock + "', 'SUP" + stock + "', 'U" + stock + "', 'SYSTEM', 3, 30, 1, 'ZR', '已提交', '2024-05-07', '1900-01-01')");

            // The condition built by ServiceFixture.Seek selects the document number. The reply is
            // unzipped into a DataSet and read from the form's table.
            DataTable t = ServiceFixture.Unzip(fx.Call(Svc, "DownLoadFilter20", "pUserLoginId", login, "tFrmName", "FRMCORPINNO", "tCondition", ServiceFixture.Seek("tranlno", "=", lno))).Tables["FRMCORPINNO"];
            Assert.Single(t.Rows);
            Assert.Equal("2024-05-06", t.Rows[0]["trandate"]);
            Assert.Equal("总仓", t.Rows[0]["stock_name"]);
            Assert.Equal("供应商甲", t.Rows[0]["mdcompany_na"]);
            Assert.Equal("李四", t.Rows[0]["oasuser_name"]);
            // SYSTEM has no suser row, yet a fixed display name is answered for it.
            Assert.Equal("系统管理员", t.Rows[0]["fauditsuser_name"]);
            // gmethod 1 is answered as text rather than as the number.
            Assert.Equal("手工制单", t.Rows[0]["gmethod"]);
            // Another kind's form does not see it.
            Assert.Empty(ServiceFixture.Unzip(fx.Call(Svc, "DownLoadFilter20", "pUserLoginId", login, "tFrmName", "FRMCORPOUTNO", "tCondition", ServiceFixture.Seek("tranlno", "=", lno))).Tables["FRMCORPOUTNO"].Rows);

            // Wholesale: the user in constant[0] sees only the retailers his rights name.
            string user = ServiceFixture.Key("U"), mine = ServiceFixture.Key("C"), other = ServiceFixture.Key("C");
            // Two retailers with the same company kind; only mine is named in the user's rights
            // below.
            fx.Exec("insert into company(company_id, company_na, compkind, company_h, company_no, suser_id) values ('" + mine + "', '我的零售商', '零售商', 99001, 99001, '')");
            fx.Exec("insert into company(company_id, company_na, compkind, company_h, company_no, suser_id) values ('" + other + "', '别的零售商', '零售商', 99002, 99002, '')");
            fx.Exec("insert into compright(suser_id, company_no, company_id, ifshop) values ('" + user + "', '', '" + mine + "', 1)");
            string batch = ServiceFixture.Key("B");
            // Two wholesale documents share one batch tag in memo1; one has ifzf 0 and the other
            // 1, and each belongs to a different retailer.
            fx.Exec("insert into corptrade(tranlno, mdcompany_id, trankind, ifzf, memo1) values ('" + batch + "1', '" + mine + "', 'ZF', 0, '" + batch + "')");
            fx.Exec("insert into corptrade(tranlno, mdcompany_id, trankind, ifzf, memo1) values ('" + batch + "2', '" + other + "', 'ZF', 1, '" + batch + "')");
            // With no user in the condition, both batch documents are answered.
            DataTable all = ServiceFixture.Unzip(fx.Call(Svc, "DownLoadFilter20", "pUserLoginId", login, "tFrmName", "FRMCORPSDNO", "tCondition", ServiceFixture.Seek("memo1", "=", batch))).Tables["FRMCORPSDNO"];
            Assert.Equal(2, all.Rows.Count);
            // This Seek overload puts the user into the condition; only the retailer that
            // compright names for that user is kept.
            DataTable own = ServiceFixture.Unzip(fx.Call(Svc, "DownLoadFilter20", "pUserLoginId", login, "tFrmName", "FRMCORPSDNO", "tCondition", ServiceFixture.Seek(new[] { user }, "", "memo1", "=", batch))).Tables["FRMCORPSDNO"];
            Assert.Single(own.Rows);
            Assert.Equal("我的零售商", own.Rows[0]["mdcompany_na"]);
            // ifzf 0 is answered as text, not as the number.
            Assert.Equal("批发", own.Rows[0]["ifzf"]);
        }

        [Fact]
        public void EveryMethodAnswersTheLoginFaultForAStaleOrUnknownLogin()
        {
            // Two logins are tried: one from fx.Login(60), which the test treats as stale, and a
            // random name that was never logged in.
            foreach (string login in new[] { fx.Login(60), "nobody" + Guid.NewGuid().ToString("N") })
            {
                // Each iteration builds a valid header and an empty detail list, so the only thing
                // wrong with each call is the login.
                byte[] header = ZipClass.BZipCompress(Header(ServiceFixture.Key("X"), "C1", "C2"));
                byte[] details = ZipClass.BZipCompress(new List<TradeDetail>());
                // Each of the four calls must fault with the same expired-login text.
                Assert.Contains("用户登录已过期", Assert.Throws<SoapFault>(() => fx.Call(Svc, "AddRecno", "pUserLoginId", login, "tFrmName", "FRMCORPOUTNO", "tZipByte1", header, "tZipByte2", details)).Message);
                Assert.Contains("用户登录已过期", Assert.Throws<SoapFault>(() => fx.Call(Svc, "EditRecno", "pUserLoginId", login, "tFrmName", "FRMCORPOUTNO", "tZipByte1", header, "tZipByte2", details)).Message);
                Assert.Contains("用户登录已过期", Assert.Throws<SoapFault>(() => fx.Call(Svc, "DownLoadFilter", "pUserLoginId", login, "tFrmName", "FRMCORPOUTDETAIL", "tFilterArray", new[] { "X" })).Message);
                Assert.Contains("用户登录已过期", Assert.Throws<SoapFault>(() => fx.Call(Svc, "DownLoadFilter20", "pUserLoginId", login, "tFrmName", "FRMCORPINNO", "tCondition", ServiceFixture.Seek("tranlno", "=", "X"))).Message);
            }
        }

        [Fact]
        public void EveryMethodAnswersAFaultForAnUnknownForm()
        {
            string login = fx.Login();
            string lno = ServiceFixture.Key("X");
            byte[] header = ZipClass.BZipCompress(Header(lno, "C1", "C2"));
            byte[] details = ZipClass.BZipCompress(new List<TradeDetail>());
            // Each call answers the unknown form name with its own separator before the same word;
            // AddRecno and EditRecno put none, DownLoadFilter a full-width comma and
            // DownLoadFilter20 a double colon.
            Assert.Contains("FRMNONE不存在", Assert.Throws<SoapFault>(() => fx.Call(Svc, "AddRecno", "pUserLoginId", login, "tFrmName", "FRMNONE", "tZipByte1", header, "tZipByte2", details)).Message);
            Assert.Contains("FRMNONE不存在", Assert.Throws<SoapFault>(() => fx.Call(Svc, "EditRecno", "pUserLoginId", login, "tFrmName", "FRMNONE", "tZipByte1", header, "tZipByte2", details)).Message);
            Assert.Contains("FRMNONE，不存在", Assert.Throws<SoapFault>(() => fx.Call(Svc, "DownLoadFilter", "pUserLoginId", login, "tFrmName", "FRMNONE", "tFilterArray", new[] { "X" })).Message);
            Assert.Contains("FRMNONE::不存在", Assert.Throws<SoapFault>(() => fx.Call(Svc, "DownLoadFilter20", "pUserLoginId", login, "tFrmName", "FRMNONE", "tCondition", ServiceFixture.Seek("tranlno", "=", "X"))).Message);
            // The AddRecno call that faulted on the form name left no header under the number it
            // was sent.
            Assert.Empty(fx.Query("select * from corptrade where tranlno='" + lno + "'").Rows);
        }
    }
}
