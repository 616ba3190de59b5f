/*
 * Exercises the ccsSaleService operations end to end through the shared ServiceFixture. Each test
 * gets a login from the fixture, seeds rows with raw SQL, and calls an operation by name with
 * parameter name and value pairs. It then checks the result by reading the database back or by
 * inspecting the SoapFault message. Header and detail payloads are BZip-compressed objects built
 * by small factory helpers, so a test sets only the fields it checks. Each operation is also
 * called with an unknown form name to pin its error text. For operations that end in a stored
 * procedure, the fault text naming the procedure shows that the dispatch reached it.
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
    /// Every class in the "Services" xUnit collection shares one ServiceFixture, and xUnit does not
    /// run those classes in parallel. This matters because the tests write to and read from the
    /// same tables.
    /// </summary>
    [Collection("Services")]
    public class ccsSaleServiceTests
    {
        private const string Svc = "ccsSaleService";
        /// <summary>
        /// The fault text the service returns for an unknown or stale login. The last test asserts
        /// it for three different operations.
        /// </summary>
        private const string Expired = "用户登录已过期";
        /// <summary>
        /// Supplies Login, Exec, Query, Call and Key. Key is used for every document number, so
        /// repeated runs on the shared database do not collide.
        /// </summary>
        private readonly ServiceFixture fx;

        /// <summary>
        /// xUnit injects the collection's fixture instance here; the class never creates one
        /// itself.
        /// </summary>
        public ccsSaleServiceTests(ServiceFixture fx)
        {
            this.fx = fx;
        }

        /// <summary>
        /// Produces the byte arrays passed as tZipByte1/tZipByte2. Pack(1) appears only in calls
        /// expected to fail on the form name, where the payload content plays no part in the
        /// asserted fault.
        /// </summary>
        private static byte[] Pack(object o)
        {
            return ZipClass.BZipCompress(o);
        }

        /// <summary>
        /// Builds a fully populated trade header, because the save path reads these fields. tranqty
        /// 7 is asserted after saving. trandate is fixed, yet the VERIFY list later reports today's
        /// date for a saved header, so the service stamps its own date.
        /// </summary>
        private static tradeHeader Header(string lno, string stock, string company)
        {
            return new tradeHeader
            {
                tranlno = lno, trandate = "2021-03-04", stock_id = stock, socompany_id = company, mdcompany_id = "",
                tranqty = 7, tranamt = 0, oasuser_id = "u1", fauditstatus = "已提交", deliperson = "p", linktel = "t",
                deliaddr = "a", mailingdate = "1900-01-01", mailingnumber = "", mailingname = "", sale_id = "", memo1 = "m", gmethod = "1"
            };
        }

        /// <summary>
        /// Every line gets price 10 and disc 100. The store-purchase save does not keep these
        /// values, which lets the assertions tell stored values from sent ones. recnoModel carries
        /// the A/E/D edit mode read by LnoEditRecno.
        /// </summary>
        private static TradeDetail Detail(string product, decimal qty, string mode)
        {
            return new TradeDetail { product_id = product, tradeqty = qty, price = 10, disc = 100, itemno = "i", fileno = "f", po = "p", recnoModel = mode };
        }

        /// <summary>
        /// Returns the first cell of the first row, or null when the query yields no rows. Callers
        /// compare the result directly or convert it.
        /// </summary>
        private object Scalar(string sql)
        {
            DataTable t = fx.Query(sql);
            return t.Rows.Count == 0 ? null : t.Rows[0][0];
        }

        /// <summary>
        /// Convert.ToInt64 on a null object gives 0, so an empty result reads as a count of 0. The
        /// count(*) queries used here always return one row anyway.
        /// </summary>
        private long Count(string sql)
        {
            return Convert.ToInt64(Scalar(sql));
        }

        /// <summary>
        /// Seeds a corptrade header directly, bypassing the service. Supplier SUP1, user SYSTEM and
        /// gmethod 1 are fixed, and the download test expects SYSTEM and 1 to come back as display
        /// names. kind, status, stock and date vary per test.
        /// </summary>
        private void CorpTrade(string lno, string kind, string status, string stock = "S1", string date = "2021-03-04")
        {
            fx.Exec("insert into corptrade(tranlno,trandate,stock_id,socompany_id,mdcompany_id,tranqty,tranamt,gmethod,oasuser_id,fauditstatus,fauditdate,fauditsuser_id,fauditmemo,trankind,memo1) values('"
                + lno + "','" + date + "','" + stock + "','SUP1','SUP1',3,0,1,'SYSTEM','" + status + "','1900-01-01','','','" + kind + "','')");
        }

        /// <summary>
        /// Inserts one detail line into the named table (productsummer or productsummertmp) with
        /// transtatus ZR, price 10 and disc 1. The detail download later sums and prices these
        /// lines.
        /// </summary>
        private void Summer(string table, string lno, string product, decimal qty)
        {
            fx.Exec("insert into " + table + "(transtatus,lno,product_id,tranqty,price,disc,itemno,fileno,po) values('ZR','" + lno + "','" + product + "'," + qty + ",10,1,'i','f','p')");
        }

        [Fact]
        public void LnoAddRecnoSavesHeaderAndDetailsPerForm()
        {
            string login = fx.Login();

            // store purchase: header in corptrade, details in productsummertmp at price 0 / disc 1, blank rows skipped
            string lno = ServiceFixture.Key("IN");
            // The middle row has a whitespace-only product id, so only P1 and P2 should be stored
            // and the detail count below is 2, not 3.
            List<TradeDetail> rows = new List<TradeDetail> { Detail("P1", 3, "A"), Detail("  ", 9, "A"), Detail("P2", 4, "A") };
            // The form name is padded and in mixed case, while later calls use upper case. Success
            // here shows the service trims and case-folds tTableName before choosing the form. The
            // reply is the new recid as text.
            int recid = int.Parse(ServiceFixture.Text(fx.Call(Svc, "LnoAddRecno", "pUserLoginId", login, "tTableName", " frmCorpInNo ", "tZipByte1", Pack(Header(lno, "S1", "SUP1")), "tZipByte2", Pack(rows))));
            DataTable head = fx.Query("select recid, trankind, mdcompany_id, fauditstatus, tranqty from corptrade where tranlno='" + lno + "'");
            Assert.Equal(1, head.Rows.Count);
            Assert.Equal(recid, Convert.ToInt32(head.Rows[0]["recid"]));
            // The header is sent without a trankind, so ZR is set by the service for this form.
            // mdcompany_id is sent empty but is stored as the supplier SUP1.
            Assert.Equal("ZR", head.Rows[0]["trankind"]);
            Assert.Equal("SUP1", head.Rows[0]["mdcompany_id"]);
            Assert.Equal(7m, Convert.ToDecimal(head.Rows[0]["tranqty"]));
            // Ordering by product_id makes row 0 the P1 line and row 1 the P2 line, whose quantity
            // 4 is checked next.
            DataTable det = fx.Query("select product_id, tranqty, price, disc, transtatus from productsummertmp where lno='" + lno + "' order by product_id");
            Assert.Equal(2, det.Rows.Count);
            Assert.Equal("P1", det.Rows[0]["product_id"]);
            Assert.Equal(4m, Convert.ToDecimal(det.Rows[1]["tranqty"]));
            // The line was sent with price 10 and disc 100 from Detail, so 0 and 1 prove the
            // service overwrites them rather than copying them.
            Assert.Equal(0m, Convert.ToDecimal(det.Rows[0]["price"]));
            Assert.Equal(1m, Convert.ToDecimal(det.Rows[0]["disc"]));
            Assert.Equal("ZR", det.Rows[0]["transtatus"]);

            // store stocktake: pdno and pd
            string pdlno = ServiceFixture.Key("PD");
            // No fauditstatus is sent, yet the query below finds the pdno row with the submitted
            // status, so the service sets it on save.
            PdNo pd = new PdNo { pdlno = pdlno, stock_id = "S1", tpdqty = 5, tchekqty = 4, tsubqty = 1, pdsuser_id = "u1", memo1 = "" };
            List<Pd> pdRows = new List<Pd> { new Pd { product_id = "P1", pdqty = 5, chekqty = 4, subqty = 1, itemno = "i1" } };
            int pdRecid = int.Parse(ServiceFixture.Text(fx.Call(Svc, "LnoAddRecno", "pUserLoginId", login, "tTableName", "FRMCORPPDNO", "tZipByte1", Pack(pd), "tZipByte2", Pack(pdRows))));
            Assert.Equal(pdRecid, Convert.ToInt32(Scalar("select recid from pdno where pdlno='" + pdlno + "' and fauditstatus='已提交'")));
            Assert.Equal(4m, Convert.ToDecimal(Scalar("select chekqty from pd where pdlno='" + pdlno + "' and product_id='P1' and itemno='i1'")));

            // repair order: written with T-SQL's "insert table(...)" without into
            string sl = ServiceFixture.Key("SM");
            // Saving this form writes the header to salesMaintion and each start line to
            // salesMaintionDetailStart, both keyed by Saleslno.
            salesMaintion sm = new salesMaintion { Saleslno = sl, Company_id = "C1", Mailingqty = 1, sendMailingqty = 0, ReceiveDate = "2021-03-04", Opstatus = "处理中", memo = "x" };
            List<salesMaintiondetialstart> smRows = new List<salesMaintiondetialstart> { new salesMaintiondetialstart { MouldNo = "M1", peigoodqty = 2, oksendqty = 1, memo = "", OrderType = "o", LastSendDate = "", isLastDate = "0", itemno = "i" } };
            int smRecid = int.Parse(ServiceFixture.Text(fx.Call(Svc, "LnoAddRecno", "pUserLoginId", login, "tTableName", "FRMSALESMAINTAIN", "tZipByte1", Pack(sm), "tZipByte2", Pack(smRows))));
            Assert.Equal(smRecid, Convert.ToInt32(Scalar("select recid from salesMaintion where SaleslNo='" + sl + "'")));
            Assert.Equal(1L, Count("select count(*) from salesMaintionDetailStart where Saleslno='" + sl + "' and MouldNo='M1'"));
        }

        [Fact]
        public void LnoAddRecnoRejectsUnknownFormAndHeaderWithMissingField()
        {
            string login = fx.Login();
            // Each operation is tried with FrmNoSuch, and the fault echoes the form name back.
            SoapFault f = Assert.Throws<SoapFault>(() => fx.Call(Svc, "LnoAddRecno", "pUserLoginId", login, "tTableName", "FrmNoSuch", "tZipByte1", Pack(1), "tZipByte2", Pack(1)));
            Assert.Contains("FrmNoSuch不存在.", f.Message);

            // a header field the case trims is missing: the call fails before anything is written
            string lno = ServiceFixture.Key("IN");
            tradeHeader h = Header(lno, "S1", "SUP1");
            h.stock_id = null;
            Assert.Throws<SoapFault>(() => fx.Call(Svc, "LnoAddRecno", "pUserLoginId", login, "tTableName", "FRMCORPINNO", "tZipByte1", Pack(h), "tZipByte2", Pack(new List<TradeDetail>())));
            // Zero rows after the fault shows the header insert did not happen when a trimmed
            // field was null.
            Assert.Equal(0L, Count("select count(*) from corptrade where tranlno='" + lno + "'"));
        }

        [Fact]
        public void LnoEditRecnoUpdatesHeaderAndAddsEditsDeletesDetails()
        {
            string login = fx.Login();

            // store purchase: E of an approved row (productsummer), D of a pending row (productsummertmp), A of a new one
            string lno = ServiceFixture.Key("IN");
            // The header is seeded as approved, with P1 in productsummer (approved lines) and P2
            // in productsummertmp (pending lines). This lets one edit touch both tables.
            CorpTrade(lno, "ZR", "审核通过");
            Summer("productsummer", lno, "P1", 1);
            Summer("productsummertmp", lno, "P2", 2);
            tradeHeader h = Header(lno, "S1", "SUP1");
            h.memo1 = "edited";
            h.tranqty = 12;
            // E changes P1's quantity from 1 to 8 in place in productsummer. D removes P2 from
            // productsummertmp; its quantity of 0 does not matter. A adds P3, which goes to
            // productsummertmp.
            List<TradeDetail> rows = new List<TradeDetail> { Detail("P1", 8, "E"), Detail("P2", 0, "D"), Detail("P3", 4, "A") };
            fx.Call(Svc, "LnoEditRecno", "pUserLoginId", login, "tTableName", "FRMCORPINNO", "tZipByte1", Pack(h), "tZipByte2", Pack(rows));
            DataTable head = fx.Query("select memo1, tranqty, fauditstatus from corptrade where tranlno='" + lno + "'");
            Assert.Equal("edited", head.Rows[0]["memo1"]);
            Assert.Equal(12m, Convert.ToDecimal(head.Rows[0]["tranqty"]));
            // The header was approved before the edit and comes back as submitted, so an edit
            // returns the document to the submitted status.
            Assert.Equal("已提交", head.Rows[0]["fauditstatus"]);
            Assert.Equal(8m, Convert.ToDecimal(Scalar("select tranqty from productsummer where lno='" + lno + "' and product_id='P1'")));
            Assert.Equal(0L, Count("select count(*) from productsummertmp where lno='" + lno + "' and product_id='P2'"));
            Assert.Equal(4m, Convert.ToDecimal(Scalar("select tranqty from productsummertmp where lno='" + lno + "' and product_id='P3'")));

            // stocktake: E edits a line, a line sent without an edit mode stays as it is
            string pdl = ServiceFixture.Key("PD");
            PdNo pdh = new PdNo { pdlno = pdl, pddate = "2021-03-04", stock_id = "S1", tpdqty = 7, tchekqty = 6, tsubqty = 1, pdsuser_id = "u1", memo1 = "" };
            // Seeds the stocktake through the service first, so the edit below works on rows
            // written by the same code path.
            fx.Call(Svc, "LnoAddRecno", "pUserLoginId", login, "tTableName", "FRMCORPPDNO", "tZipByte1", Pack(pdh), "tZipByte2", Pack(new List<Pd> { new Pd { product_id = "P1", pdqty = 5, chekqty = 4, subqty = 1, itemno = "i1" }, new Pd { product_id = "P2", pdqty = 2, chekqty = 2, subqty = 0, itemno = "i2" } }));
            fx.Call(Svc, "LnoEditRecno", "pUserLoginId", login, "tTableName", "FRMCORPPDNO", "tZipByte1", Pack(pdh), "tZipByte2",
                Pack(new List<Pd> { new Pd { product_id = "P1", pdqty = 5, chekqty = 5, subqty = 0, recnoModel = "E" }, new Pd { product_id = "P2", pdqty = 2, chekqty = 2, subqty = 0, recnoModel = "" } }));
            // Expected "P1 5;P2 2": P1's chekqty moves from 4 to 5 via mode E, while P2, sent with
            // an empty mode, keeps its saved 2.
            Assert.Equal("P1 5;P2 2", string.Join(";", fx.Query("select product_id, chekqty from pd where pdlno='" + pdl + "' order by product_id").Rows.Cast<DataRow>().Select(r => r["product_id"] + " " + Convert.ToInt32(r["chekqty"]))));

            // transfer: header and details; E sets allotqty and okqty, D removes, A adds
            string al = ServiceFixture.Key("AL");
            // The transfer is seeded with in-stock S2 and tokqty 3 so that the edit's changes to
            // both are visible.
            fx.Exec("insert into allots(allotlno,allotdate,outstock_id,instock_id,tallotqty,tokqty,opstatus,gmethod,memo1,allotsuser_id,fauditstatus) values('" + al + "','2021-03-04','S1','S2',3,3,'调拨中',1,'','u1','已提交')");
            fx.Exec("insert into allotdetail(allotlno,product_id,allotqty,okqty,itemno) values('" + al + "','P1',1,1,'i')");
            fx.Exec("insert into allotdetail(allotlno,product_id,allotqty,okqty,itemno) values('" + al + "','P2',2,2,'i')");
            allots a = new allots { allotlno = al, allotdate = "2021-03-05", outstock_id = "S1", instock_id = "S3", tallotqty = 9, allotsuser_id = "u2", memo1 = "moved" };
            List<allotdetail> ad = new List<allotdetail>
            {
                new allotdetail { product_id = "P1", allotqty = 6, itemno = "i", recnoModel = "E" },
                new allotdetail { product_id = "P2", allotqty = 2, itemno = "i", recnoModel = "D" },
                new allotdetail { product_id = "P4", allotqty = 3, itemno = "i", recnoModel = "A" }
            };
            fx.Call(Svc, "LnoEditRecno", "pUserLoginId", login, "tTableName", "FRMALLOTS", "tZipByte1", Pack(a), "tZipByte2", Pack(ad));
            DataTable ah = fx.Query("select instock_id, tallotqty, tokqty, memo1 from allots where allotlno='" + al + "'");
            Assert.Equal("S3", ah.Rows[0]["instock_id"]);
            // The edit sent tallotqty 9 and no tokqty, and tokqty reads 9, so the service sets
            // tokqty from tallotqty.
            Assert.Equal(9m, Convert.ToDecimal(ah.Rows[0]["tokqty"]));
            DataTable adt = fx.Query("select product_id, allotqty, okqty from allotdetail where allotlno='" + al + "' order by product_id");
            // P1 (E) and P4 (A) remain and P2 (D) is gone, giving 2 rows. P1's okqty equals the
            // new allotqty 6, so an E line sets both columns.
            Assert.Equal(2, adt.Rows.Count);
            Assert.Equal("P1", adt.Rows[0]["product_id"]);
            Assert.Equal(6m, Convert.ToDecimal(adt.Rows[0]["okqty"]));
            Assert.Equal("P4", adt.Rows[1]["product_id"]);

            SoapFault f = Assert.Throws<SoapFault>(() => fx.Call(Svc, "LnoEditRecno", "pUserLoginId", login, "tTableName", "FrmNoSuch", "tZipByte1", Pack(1), "tZipByte2", Pack(1)));
            Assert.Contains("FrmNoSuch不存在.", f.Message);
        }

        [Fact]
        public void LnoDeleteRecnoRemovesHeaderAndDetails()
        {
            string login = fx.Login();

            string lno = ServiceFixture.Key("IN");
            CorpTrade(lno, "ZR", "已提交");
            Summer("productsummer", lno, "P1", 1);
            Summer("productsummertmp", lno, "P2", 2);
            // LnoDeleteRecno takes the header's recid rather than its document number, so the test
            // reads the recid that the insert produced.
            int recid = Convert.ToInt32(Scalar("select recid from corptrade where tranlno='" + lno + "'"));
            fx.Call(Svc, "LnoDeleteRecno", "pUserLoginId", login, "tTableName", "FRMCORPINNO", "tRecId", recid);
            Assert.Equal(0L, Count("select count(*) from corptrade where tranlno='" + lno + "'"));
            // Deleting a purchase must clear both the approved and the pending detail tables for
            // that lno.
            Assert.Equal(0L, Count("select count(*) from productsummer where lno='" + lno + "'"));
            Assert.Equal(0L, Count("select count(*) from productsummertmp where lno='" + lno + "'"));

            string al = ServiceFixture.Key("AL");
            // Only allotlno and opstatus are filled in; nothing else is needed for the delete to
            // find and remove the transfer and its details.
            fx.Exec("insert into allots(allotlno,opstatus) values('" + al + "','调拨中')");
            fx.Exec("insert into allotdetail(allotlno,product_id,allotqty,okqty) values('" + al + "','P1',1,1)");
            int alRecid = Convert.ToInt32(Scalar("select recid from allots where allotlno='" + al + "'"));
            fx.Call(Svc, "LnoDeleteRecno", "pUserLoginId", login, "tTableName", "FRMALLOTS", "tRecId", alRecid);
            Assert.Equal(0L, Count("select count(*) from allots where allotlno='" + al + "'"));
            Assert.Equal(0L, Count("select count(*) from allotdetail where allotlno='" + al + "'"));
        }

        [Fact]
        public void LnoDeleteRecnoUnknownFormIsAFault()
        {
            SoapFault f = Assert.Throws<SoapFault>(() => fx.Call(Svc, "LnoDeleteRecno", "pUserLoginId", fx.Login(), "tTableName", "FrmNoSuch", "tRecId", 1));
            Assert.Contains("FrmNoSuch不存在.", f.Message);
        }

        /// <summary>
        /// Builds the seven-value tFilterArray used by the verify operations. Only the first value,
        /// the document number, changes between calls; the rest are fixed values.
        /// </summary>
        private static string[] Filter(string lno)
        {
            return new[] { lno, "x1", "u1", "x3", "memo", "2021-03-04", "x6" };
        }

        [Fact]
        public void LnoVerifyOkReachesTheApprovalProcedure()
        {
            string login = fx.Login();
            string lno = ServiceFixture.Key("IN");
            CorpTrade(lno, "ZR", "已提交");
            // The document is submitted, so the status check passes and the call goes on to the
            // purchase approval procedure named in the fault.
            SoapFault f = Assert.Throws<SoapFault>(() => fx.Call(Svc, "LnoVerifyOk", "pUserLoginId", login, "tTableName", "FRMCORPINNO", "tFilterArray", Filter(lno)));
            Assert.Contains("Could not find stored procedure 'P_CorpRefFaudit'", f.Message);

            // The same submitted ZR document under FRMRETABKNO reaches a different procedure. The
            // form name alone selects the procedure here.
            f = Assert.Throws<SoapFault>(() => fx.Call(Svc, "LnoVerifyOk", "pUserLoginId", login, "tTableName", "FRMRETABKNO", "tFilterArray", Filter(lno)));
            Assert.Contains("Could not find stored procedure 'P_OneCompanyFltFaudit'", f.Message);
        }

        [Fact]
        public void LnoVerifyOkRefusesApprovedDocumentAndUnknownForm()
        {
            string login = fx.Login();
            string lno = ServiceFixture.Key("OT");
            CorpTrade(lno, "0T", "审核通过");
            // The status is checked before any procedure runs: an approved document answers the
            // already-approved message instead of a procedure fault.
            SoapFault f = Assert.Throws<SoapFault>(() => fx.Call(Svc, "LnoVerifyOk", "pUserLoginId", login, "tTableName", "FRMCORPOUTNO", "tFilterArray", Filter(lno)));
            Assert.Contains("该单已被其他用户审核通过！", f.Message);

            f = Assert.Throws<SoapFault>(() => fx.Call(Svc, "LnoVerifyOk", "pUserLoginId", login, "tTableName", "FrmNoSuch", "tFilterArray", Filter(lno)));
            Assert.Contains("FrmNoSuch不存在.", f.Message);
        }

        [Fact]
        public void LnoVerifyCancelChecksStatusThenReachesTheProcedure()
        {
            string login = fx.Login();
            string approved = ServiceFixture.Key("IN"), pending = ServiceFixture.Key("IN");
            CorpTrade(approved, "ZR", "审核通过");
            CorpTrade(pending, "ZR", "已提交");
            // A cancel is refused for a document that is only submitted; the message says another
            // user already cancelled it.
            SoapFault f = Assert.Throws<SoapFault>(() => fx.Call(Svc, "LnoVerifyCancel", "pUserLoginId", login, "tTableName", "FRMCORPINNO", "tFilterArray", Filter(pending)));
            Assert.Contains("该单已被其他用户取消！", f.Message);

            // An approved document passes the check and reaches P_CorpRefCancel. Under FRMFACSDNO
            // the same document reaches P_OneCompanyFltCancel instead.
            f = Assert.Throws<SoapFault>(() => fx.Call(Svc, "LnoVerifyCancel", "pUserLoginId", login, "tTableName", "FRMCORPINNO", "tFilterArray", Filter(approved)));
            Assert.Contains("Could not find stored procedure 'P_CorpRefCancel'", f.Message);

            f = Assert.Throws<SoapFault>(() => fx.Call(Svc, "LnoVerifyCancel", "pUserLoginId", login, "tTableName", "FRMFACSDNO", "tFilterArray", Filter(approved)));
            Assert.Contains("Could not find stored procedure 'P_OneCompanyFltCancel'", f.Message);

            f = Assert.Throws<SoapFault>(() => fx.Call(Svc, "LnoVerifyCancel", "pUserLoginId", login, "tTableName", "FrmNoSuch", "tFilterArray", Filter(approved)));
            Assert.Contains("FrmNoSuch不存在.", f.Message);
        }

        [Fact]
        public void PdVerifyOkApprovesStocktakeAndCompletesTransferOnce()
        {
            string login = fx.Login();
            // This key has no pdno row, yet the stocktake approval procedure is still reached, so
            // this form runs no existence check before it.
            SoapFault f = Assert.Throws<SoapFault>(() => fx.Call(Svc, "PdVerifyOk", "pUserLoginId", login, "tTableName", "FRMCORPPDNO", "tFilterArray", Filter(ServiceFixture.Key("PD"))));
            Assert.Contains("Could not find stored procedure 'P_CorpAgePdFaudit'", f.Message);

            // transfer: marked complete, then the approval procedure; its failure puts the status back
            string al = ServiceFixture.Key("AL");
            fx.Exec("insert into allots(allotlno,outstock_id,instock_id,opstatus) values('" + al + "','S1','S2','调拨中')");
            f = Assert.Throws<SoapFault>(() => fx.Call(Svc, "PdVerifyOk", "pUserLoginId", login, "tTableName", "FRMALLOTS", "tFilterArray", Filter(al)));
            Assert.Contains("Could not find stored procedure 'P_CorpAllotsFaudit'", f.Message);
            // The transfer was marked complete before the procedure call. After the procedure's
            // fault it is back at its earlier status, so the completion is undone on failure.
            Assert.Equal("调拨中", Scalar("select opstatus from allots where allotlno='" + al + "'"));

            // Once the transfer is complete, a second approval is refused before the procedure. A
            // key with no allots row gets its own not-found message.
            fx.Exec("update allots set opstatus='已完成' where allotlno='" + al + "'");
            f = Assert.Throws<SoapFault>(() => fx.Call(Svc, "PdVerifyOk", "pUserLoginId", login, "tTableName", "FRMALLOTS", "tFilterArray", Filter(al)));
            Assert.Contains("该单已完成！", f.Message);
            f = Assert.Throws<SoapFault>(() => fx.Call(Svc, "PdVerifyOk", "pUserLoginId", login, "tTableName", "FRMALLOTS", "tFilterArray", Filter(ServiceFixture.Key("AL"))));
            Assert.Contains("该单不存在！", f.Message);
            f = Assert.Throws<SoapFault>(() => fx.Call(Svc, "PdVerifyOk", "pUserLoginId", login, "tTableName", "FrmNoSuch", "tFilterArray", Filter(al)));
            Assert.Contains("FrmNoSuch不存在.", f.Message);
        }

        [Fact]
        public void PdVerifyCancelReachesTheCancelProcedures()
        {
            string login = fx.Login();
            string pd = ServiceFixture.Key("PD");
            SoapFault f = Assert.Throws<SoapFault>(() => fx.Call(Svc, "PdVerifyCancel", "pUserLoginId", login, "tTableName", "FRMAGEPDNO", "tFilterArray", Filter(pd)));
            Assert.Contains("Could not find stored procedure 'P_CorpAgePdCancel'", f.Message);
            f = Assert.Throws<SoapFault>(() => fx.Call(Svc, "PdVerifyCancel", "pUserLoginId", login, "tTableName", "FRMALLOTS", "tFilterArray", Filter(ServiceFixture.Key("AL"))));
            // The procedure name is asserted exactly as the service spells it.
            Assert.Contains("Could not find stored procedure 'P_CorpAlltosCancel'", f.Message);
            f = Assert.Throws<SoapFault>(() => fx.Call(Svc, "PdVerifyCancel", "pUserLoginId", login, "tTableName", "FrmNoSuch", "tFilterArray", Filter(pd)));
            Assert.Contains("FrmNoSuch不存在.", f.Message);
        }

        /// <summary>
        /// LnoDownLoadFilter replies with a compressed DataSet. The table inside is named by the
        /// tempTablenName argument, so the same name is used to pick it out.
        /// </summary>
        private DataTable Download(string login, string form, string table, string[] filter)
        {
            return ServiceFixture.Unzip(fx.Call(Svc, "LnoDownLoadFilter", "pUserLoginId", login, "tTableName", form, "tempTablenName", table, "tFilterArray", filter)).Tables[table];
        }

        [Fact]
        public void LnoDownLoadFilterAnswersListsAndDetails()
        {
            string login = fx.Login();
            string stock = ServiceFixture.Key("S");
            // There are four documents on one fresh stock. Two are in the March range: one
            // submitted, one approved. One is dated April, and one is a different kind, 0T.
            string inside = ServiceFixture.Key("IN"), approved = ServiceFixture.Key("IN"), outside = ServiceFixture.Key("IN"), other = ServiceFixture.Key("OT");
            fx.Exec("insert into stock(stock_id, stock_name) values('" + stock + "','Main store')");
            fx.Exec("insert into supplier(supplier_id, supplier_na) values('" + ServiceFixture.Key("SUP") + "','x')");
            CorpTrade(inside, "ZR", "已提交", stock, "2021-03-04");
            CorpTrade(approved, "ZR", "审核通过", stock, "2021-03-05");
            CorpTrade(outside, "ZR", "已提交", stock, "2021-04-04");
            CorpTrade(other, "0T", "已提交", stock, "2021-03-04");

            // purchase list: date range, stock, status filter
            DataTable t = Download(login, "FRMCORPINNO", "corpin", new[] { "2021-03-01", "2021-03-31", "全部", stock, "全部", "全部" });
            Assert.Equal(2, t.Rows.Count);
            DataRow r = t.Select("tranlno='" + inside + "'")[0];
            Assert.Equal("Main store", r["stock_name"]);
            Assert.Equal("2021-03-04", r["trandate"]);
            // CorpTrade seeded user SYSTEM and gmethod 1; the list returns them as display names,
            // not raw codes.
            Assert.Equal("系统管理员", r["oasuser_name"]);
            Assert.Equal("手工制单", r["gmethod"]);
            // Putting the approved status in the fifth slot narrows the same range to the single
            // approved document.
            t = Download(login, "FRMCORPINNO", "corpin", new[] { "2021-03-01", "2021-03-31", "全部", stock, "审核通过", "全部" });
            Assert.Equal(approved, Assert.Single(t.Select())["tranlno"]);

            // return list of the same stock: only its kind
            t = Download(login, "FRMCORPOUTNO", "corpout", new[] { "2021-03-01", "2021-03-31", "全部", stock, "全部", "全部" });
            Assert.Equal(other, Assert.Single(t.Select())["tranlno"]);

            // the "VERIFY" list: submitted purchases of the last 30 days, such as one saved just now
            string saved = ServiceFixture.Key("IN");
            fx.Call(Svc, "LnoAddRecno", "pUserLoginId", login, "tTableName", "FRMCORPINNO", "tZipByte1", Pack(Header(saved, stock, "SUP1")), "tZipByte2", Pack(new List<TradeDetail>()));
            t = Download(login, "FRMCORPINNO", "verify", new[] { "VERIFY" });
            // The header was sent with trandate 2021-03-04 but comes back with today's date. The
            // dated seed row, being older than the window, is absent.
            Assert.Equal(DateTime.Now.ToString("yyyy-MM-dd"), Assert.Single(t.Select("tranlno='" + saved + "'"))["trandate"]);
            Assert.Empty(t.Select("tranlno='" + inside + "'"));

            // details of one document: approved and pending rows with their product
            string product = ServiceFixture.Key("P");
            fx.Exec("insert into product(product_id, brand_name, modelm) values('" + product + "','B','M')");
            // Two lines for the same product, 2 approved and 3 pending, collapse into one row.
            // tradeqty is 5 and trademoney is 5 × price 10 = 50, and the stored disc of 1 is
            // reported as 100.
            Summer("productsummer", inside, product, 2);
            Summer("productsummertmp", inside, product, 3);
            t = Download(login, "FRMCORPINNODETAIL", "detail", new[] { inside });
            DataRow d = Assert.Single(t.Select());
            Assert.Equal(5m, Convert.ToDecimal(d["tradeqty"]));
            Assert.Equal(50m, Convert.ToDecimal(d["trademoney"]));
            Assert.Equal(100m, Convert.ToDecimal(d["disc"]));
            Assert.Equal("B", d["brand_name"]);

            SoapFault f = Assert.Throws<SoapFault>(() => Download(login, "FrmNoSuch", "x", new[] { "" }));
            // This operation's unknown-form text differs from the others: it has a full-width
            // comma and no trailing period.
            Assert.Contains("FrmNoSuch，不存在", f.Message);
        }

        [Fact]
        public void LnoDownLoadFilterListsDocumentsSavedWithoutIfzfReturnsWithTheirSapNumberAndTheRepairReport()
        {
            string login = fx.Login();
            string sd = ServiceFixture.Key("SD"), fac = ServiceFixture.Key("BK"), zf = ServiceFixture.Key("BK"), sl = ServiceFixture.Key("SM"), co = ServiceFixture.Key("CO");
            fx.Call(Svc, "LnoAddRecno", "pUserLoginId", login, "tTableName", "FRMCORPSDNO", "tZipByte1", Pack(Header(sd, "S1", "C1")), "tZipByte2", Pack(new List<TradeDetail>()));
            // A sale header saved through LnoAddRecno with no detail lines still shows up in that
            // form's VERIFY list.
            Assert.Single(Download(login, "FRMCORPSDNO", "sd", new[] { "VERIFY" }).Select("tranlno='" + sd + "'"));

            // returns of an agent (ifzf left to its default) and of a direct store, completed
            string today = DateTime.Now.ToString("yyyy-MM-dd");
            // Both return receipts exist as completed peigdno rows. The corptrade rows below link
            // to them through solno.
            foreach (string r in new[] { fac, zf })
                fx.Exec("insert into peigdno(peigoodlno, lnokind, opstatus) values ('" + r + "', '退货验收', '已完成')");
            fx.Exec("insert into corptrade(tranlno, trandate, trankind, fauditstatus, solno, saplno) values ('T" + fac + "', '" + today + "', '1T', '已提交', '" + fac + "', 'SAP1')");
            fx.Exec("insert into corptrade(tranlno, trandate, trankind, fauditstatus, solno, ifzf) values ('T" + zf + "', '" + today + "', '1T', '已提交', '" + zf + "', 1)");
            // Of the two returns, only the one left with the default ifzf appears under
            // FRMFACBKNO, and it carries its saplno. Only the one with ifzf 1 appears under
            // FRMZFBKNO.
            Assert.Equal("SAP1", Assert.Single(Download(login, "FRMFACBKNO", "fac", new[] { "VERIFY" }).Select("solno in ('" + fac + "','" + zf + "')"))["saplno"]);
            Assert.Equal(zf, Assert.Single(Download(login, "FRMZFBKNO", "zf", new[] { "VERIFY" }).Select("solno in ('" + fac + "','" + zf + "')"))["solno"]);
            // a range ends with its last day
            string yesterday = DateTime.Now.AddDays(-1).ToString("yyyy-MM-dd");
            // A range from yesterday to yesterday misses a document dated today, while yesterday
            // to today finds it. The end date therefore bounds the range inclusively by day.
            Assert.Empty(Download(login, "FRMZFBKNO", "zf", new[] { yesterday, yesterday, "全部", "全部", "全部" }).Select("solno='" + zf + "'"));
            Assert.Single(Download(login, "FRMZFBKNO", "zf", new[] { yesterday, today, "全部", "全部", "全部" }).Select("solno='" + zf + "'"));

            // repair report: one row a detail line, with the line's quantity
            fx.Exec("insert into company(company_id, company_na, compkind) values ('" + co + "', 'x', '代理商')");
            fx.Exec("insert into salesMaintion(SaleslNo, SalesDate, Company_id) values ('" + sl + "', '2021-03-04', '" + co + "')");
            // The detail form is sent with tZipByte2 null and the parameters in a different order.
            // The call still succeeds, so the parameters are matched by name and this form reads
            // only tZipByte1.
            foreach (string mould in new[] { "M1", "M2" })
                fx.Call(Svc, "LnoAddRecno", "pUserLoginId", login, "tTableName", "FRMSALESMAINTAINDETAIL", "tZipByte2", null, "tZipByte1",
                    Pack(new salesMaintiondetail { Saleslno = sl, MouldNo = mould, OrderType = "o", LastSendDate = "", IsLastDate = true, itemno = mould }));
            // The two detail lines give two report rows, each with Salesqty 1. IsLastDate true is
            // shown as the text 是.
            Assert.Equal(2, Download(login, "FRMSALESMAINTAINREPORT", "rep", new[] { "" }).Select("Saleslno='" + sl + "' and Salesqty=1 and isLastDate='是'").Length);
        }

        [Fact]
        public void CheckInputDataRefusesAnImportedFileRow()
        {
            string login = fx.Login();
            string file = ServiceFixture.Key("F"), lno = ServiceFixture.Key("IN");
            // One imported line is approved (productsummer) and one pending (productsummertmp),
            // under the same file number but with different PO and product.
            fx.Exec("insert into productsummer(lno,product_id,fileno,po) values('" + lno + "','P1','" + file + "','PO1')");
            fx.Exec("insert into productsummertmp(lno,product_id,fileno,po) values('" + lno + "','P2','" + file + "','PO2')");
            // tValue holds file number, PO and product in that order. Both tables are checked, so
            // each existing line is refused.
            SoapFault f = Assert.Throws<SoapFault>(() => fx.Call(Svc, "CheckInputData", "pUserLoginId", login, "tFormName", "FrmCorpInDetail", "tValue", new[] { file, "PO1", "P1" }));
            Assert.Contains("已经存在", f.Message);
            f = Assert.Throws<SoapFault>(() => fx.Call(Svc, "CheckInputData", "pUserLoginId", login, "tFormName", "FrmCorpInDetail", "tValue", new[] { file, "PO2", "P2" }));
            Assert.Contains("已经存在", f.Message);
            // File and PO of one line paired with the other line's product match no row, so no
            // fault is raised.
            fx.Call(Svc, "CheckInputData", "pUserLoginId", login, "tFormName", "FrmCorpInDetail", "tValue", new[] { file, "PO1", "P2" });

            f = Assert.Throws<SoapFault>(() => fx.Call(Svc, "CheckInputData", "pUserLoginId", login, "tFormName", "FrmNoSuch", "tValue", new[] { file }));
            // CheckInputData takes tFormName instead of tTableName and uses its own unknown-name
            // message.
            Assert.Contains("无此接口名称FrmNoSuch", f.Message);
        }

        [Fact]
        public void LnoErrSendDeleteReachesItsProcedure()
        {
            SoapFault f = Assert.Throws<SoapFault>(() => fx.Call(Svc, "LnoErrSendDelete", "pUserLoginId", fx.Login(), "tFilterArray", new[] { "2021-03-04", "u1", "c", "k" }));
            Assert.Contains("Could not find stored procedure 'P_LnoErrSendDelete'", f.Message);
        }

        private DataRow Apply(string no)
        {
            // Reads the completion and verification marks and their users for one application;
            // each step of the tests below checks them afresh.
            return fx.Query("select finishmark, finishsuser, verifymark, verifysuser from menapply where applyNo='" + no + "'").Rows[0];
        }

        [Fact]
        public void MenApplyUpdateCompletesCancelsVerifiesAndDeletes()
        {
            string login = fx.Login();
            string no = ServiceFixture.Key("AP");
            // All marks start at 0. The steps below depend on running in this order, since each
            // one changes the state the next one reads.
            fx.Exec("insert into menapply(applyNo,finishmark,chekmark,verifymark) values('" + no + "',0,0,0)");

            // complete needs scan data
            SoapFault f = Assert.Throws<SoapFault>(() => fx.Call(Svc, "MenApplyUpdate", "pUserLoginId", login, "tFilterArray", new[] { "完成", no, "", "u1" }));
            Assert.Contains("该申请单还没有扫描数据", f.Message);
            fx.Exec("insert into menbar(applyNo,barcode) values('" + no + "','B1')");
            fx.Call(Svc, "MenApplyUpdate", "pUserLoginId", login, "tFilterArray", new[] { "完成", no, "", "u1" });
            Assert.Equal(1L, Convert.ToInt64(Apply(no)["finishmark"]));
            // The user recorded is the fourth tFilterArray value. The third is blank in every call
            // here.
            Assert.Equal("u1", Apply(no)["finishsuser"]);

            // Cancelling resets the finish mark to 0 and clears the user to an empty string, not
            // null.
            fx.Call(Svc, "MenApplyUpdate", "pUserLoginId", login, "tFilterArray", new[] { "取消", no, "", "u1" });
            Assert.Equal(0L, Convert.ToInt64(Apply(no)["finishmark"]));
            Assert.Equal("", Apply(no)["finishsuser"]);

            fx.Call(Svc, "MenApplyUpdate", "pUserLoginId", login, "tFilterArray", new[] { "审核", no, "", "u2" });
            Assert.Equal(1L, Convert.ToInt64(Apply(no)["verifymark"]));
            Assert.Equal("u2", Apply(no)["verifysuser"]);

            // Deleting removes the application and its scanned barcodes together.
            fx.Call(Svc, "MenApplyUpdate", "pUserLoginId", login, "tFilterArray", new[] { "删除", no, "", "u1" });
            Assert.Equal(0L, Count("select count(*) from menapply where applyNo='" + no + "'"));
            Assert.Equal(0L, Count("select count(*) from menbar where applyNo='" + no + "'"));
        }

        [Fact]
        public void MenApplyUpdateRefusesCancelOfPostedApplyAndReachesPosting()
        {
            string login = fx.Login();
            string no = ServiceFixture.Key("AP");
            // chekmark 1 marks the application as posted, and a posted application cannot have its
            // completion cancelled. The unchanged finishmark below shows the refusal happens
            // before any update.
            fx.Exec("insert into menapply(applyNo,finishmark,chekmark) values('" + no + "',1,1)");
            SoapFault f = Assert.Throws<SoapFault>(() => fx.Call(Svc, "MenApplyUpdate", "pUserLoginId", login, "tFilterArray", new[] { "取消", no, "", "u1" }));
            Assert.Contains("该申请单已记帐，不能取消！", f.Message);
            Assert.Equal(1L, Convert.ToInt64(Apply(no)["finishmark"]));

            // Posting takes six tFilterArray values and reaches the posting procedure named in the
            // fault.
            f = Assert.Throws<SoapFault>(() => fx.Call(Svc, "MenApplyUpdate", "pUserLoginId", login, "tFilterArray", new[] { "记帐", no, "a", "b", "c", "d" }));
            Assert.Contains("Could not find stored procedure 'P_FactorMenBarScanChek'", f.Message);

            // An action outside the known set answers only the generic server-error text.
            f = Assert.Throws<SoapFault>(() => fx.Call(Svc, "MenApplyUpdate", "pUserLoginId", login, "tFilterArray", new[] { "其他", no }));
            Assert.Contains("服务器发生错误！", f.Message);
        }

        [Fact]
        public void UnknownOrStaleLoginAnswersTheLoginFault()
        {
            // The fixture's Login(60) yields a login this test treats as stale. It is refused like
            // the unknown id "nobody" below.
            string stale = fx.Login(60);
            string lno = ServiceFixture.Key("IN");
            SoapFault f = Assert.Throws<SoapFault>(() => fx.Call(Svc, "LnoAddRecno", "pUserLoginId", stale, "tTableName", "FRMCORPINNO", "tZipByte1", Pack(Header(lno, "S1", "SUP1")), "tZipByte2", Pack(new List<TradeDetail>())));
            Assert.Contains(Expired, f.Message);
            // The login check comes before any write, so no header is saved.
            Assert.Equal(0L, Count("select count(*) from corptrade where tranlno='" + lno + "'"));

            // Even the INIT download and a delete through MenApplyUpdate check the login first.
            f = Assert.Throws<SoapFault>(() => fx.Call(Svc, "LnoDownLoadFilter", "pUserLoginId", "nobody", "tTableName", "FRMCORPINNO", "tempTablenName", "t", "tFilterArray", new[] { "INIT" }));
            Assert.Contains(Expired, f.Message);
            f = Assert.Throws<SoapFault>(() => fx.Call(Svc, "MenApplyUpdate", "pUserLoginId", stale, "tFilterArray", new[] { "删除", "x" }));
            Assert.Contains(Expired, f.Message);
        }
    }
}
