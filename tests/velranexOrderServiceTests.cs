/*
 * Drives velranexOrderService through ServiceFixture's SOAP calls and checks the database
 * afterwards with direct queries. Purchase-check documents are sent as a BZip-compressed PurCheck
 * header plus a compressed list of PurCheckDetail lines. They are created, edited and voided under
 * both the receiving form and the return form. Further tests cover the company list from
 * DownLoadFull, approval and revocation of orders and allocations through VerifyUpDate with its
 * guards, and the faults each entry point answers for an unknown form or an unknown or stale
 * login.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using ConvertDataTableAndList;
using ConvertDataTableAndList.OrderManager;
using Xunit;

namespace Tests
{
    [Collection("Services")]
    public class velranexOrderServiceTests
    {
        private const string Service = "velranexOrderService";
        private readonly ServiceFixture fx;

        public velranexOrderServiceTests(ServiceFixture fx)
        {
            this.fx = fx;
        }

        /// <summary>
        /// Builds a header with a fixed supplier, stock and quantities in which only the document
        /// number and memo vary, so the edit test can see a changed memo, supplier and quantity.
        /// </summary>
        private static PurCheck Header(string lno, string memo)
        {
            return new PurCheck { purchecklno = lno, supplier_id = "SUP1", stock_id = "ST1", tpurcheckqty = 5, tokinstockqty = 0, purchecksuser_id = "U1", memo1 = memo, solno = "SO1" };
        }

        /// <summary>
        /// Builds one line at a fixed price and a discount of 80. recnoModel is empty by default,
        /// as on a new document, while the edit test passes a change code for each line.
        /// </summary>
        private static PurCheckDetail Line(string product, decimal qty, string model = "")
        {
            return new PurCheckDetail { product_id = product, checkqty = qty, price = 12.5m, disc = 80, okingoodqty = 0, recnoModel = model };
        }

        /// <summary>
        /// Header and lines travel as two separately compressed byte arrays, and the reply text is
        /// parsed as the recid of the new purcheck row.
        /// </summary>
        private int Add(string login, string form, PurCheck header, params PurCheckDetail[] lines)
        {
            return int.Parse(ServiceFixture.Text(fx.Call(Service, "LnoAddRecno", "pUserLoginId", login, "tFrmName", form,
                "tZipByte1", ZipClass.BZipCompress(header), "tZipByte2", ZipClass.BZipCompress(lines.ToList()))));
        }

        /// <summary>
        /// Returns the document's lines sorted by product_id, so assertions can compare them in a
        /// fixed order.
        /// </summary>
        private DataTable Details(string lno)
        {
            return fx.Query("select product_id, checkqty, disc from purcheckdetail where purchecklno = '" + lno + "' order by product_id");
        }

        [Fact]
        public void LnoAddRecnoSavesHeaderAndLinesOfBothForms()
        {
            string login = fx.Login();
            // Each entry pairs a form name with the opstatus and lnokind the service must write
            // for it. The return form is written in mixed case here and in capitals in the edit
            // test, so form names must match regardless of case.
            foreach (string[] form in new[] { new[] { "FRMPURCHECK", "未入库", "验收单" }, new[] { "frmCheckOut", "未退货", "退货单" } })
            {
                string lno = ServiceFixture.Key("PC");
                // The middle line has an empty product_id and must not be saved, leaving only P1
                // and P2.
                int recid = Add(login, form[0], Header(lno, "first"), Line("P1", 3), Line("", 9), Line("P2", 2));

                DataTable head = fx.Query("select recid, opstatus, lnokind, lnostatus, fauditstatus, supplier_id from purcheck where purchecklno = '" + lno + "'");
                Assert.Equal(1, head.Rows.Count);
                Assert.Equal(recid, Convert.ToInt32(head.Rows[0]["recid"]));
                Assert.Equal(form[1], head.Rows[0]["opstatus"]);
                Assert.Equal(form[2], head.Rows[0]["lnokind"]);
                Assert.Equal("交易", head.Rows[0]["lnostatus"]);
                Assert.Equal("SUP1", head.Rows[0]["supplier_id"]);
                DataTable lines = Details(lno);
                Assert.Equal(new[] { "P1", "P2" }, lines.Rows.Cast<DataRow>().Select(r => (string)r["product_id"]));
                // The discount is sent as 80 and read back as 0.8, so the stored value is the sent
                // one over 100.
                Assert.Equal(0.8m, Convert.ToDecimal(lines.Rows[0]["disc"]));
            }
        }

        [Fact]
        public void LnoEditRecnoChangesHeaderAndAddsEditsDeletesLines()
        {
            string login = fx.Login();
            foreach (string form in new[] { "FRMPURCHECK", "FRMCHECKOUT" })
            {
                string lno = ServiceFixture.Key("PE");
                Add(login, form, Header(lno, "before"), Line("P1", 3), Line("P2", 2));
                PurCheck changed = Header(lno, "after");
                changed.supplier_id = "SUP2";
                changed.tpurcheckqty = 11;
                // recnoModel gives each line's change: E rewrites P1 to quantity 7, D removes P2,
                // a adds P3, and the N line for P9 must leave no row.
                fx.Call(Service, "LnoEditRecno", "pUserLoginId", login, "tFrmName", form, "tZipByte1", ZipClass.BZipCompress(changed),
                    "tZipByte2", ZipClass.BZipCompress(new List<PurCheckDetail> { Line("P1", 7, "E"), Line("P2", 0, "D"), Line("P3", 4, "a"), Line("P9", 1, "N") }));

                DataTable head = fx.Query("select supplier_id, memo1, tpurcheckqty from purcheck where purchecklno = '" + lno + "'");
                Assert.Equal("SUP2", head.Rows[0]["supplier_id"]);
                Assert.Equal("after", head.Rows[0]["memo1"]);
                Assert.Equal(11m, Convert.ToDecimal(head.Rows[0]["tpurcheckqty"]));
                DataTable lines = Details(lno);
                // After the edit only P1 with 7 and P3 with 4 remain; the header fields take the
                // new supplier, memo and quantity.
                Assert.Equal(new[] { "P1", "P3" }, lines.Rows.Cast<DataRow>().Select(r => (string)r["product_id"]));
                Assert.Equal(new[] { 7m, 4m }, lines.Rows.Cast<DataRow>().Select(r => Convert.ToDecimal(r["checkqty"])));
            }
        }

        [Fact]
        public void LnoDeleteRecnoVoidsTheDocumentOfEitherForm()
        {
            string login = fx.Login();
            // A second document is made first and checked at the end, to show that voiding one
            // recid leaves other documents alone.
            string kept = ServiceFixture.Key("PK");
            Add(login, "FRMPURCHECK", Header(kept, "kept"), Line("P1", 1));
            foreach (string form in new[] { "FRMPURCHECK", "FRMCHECKOUT" })
            {
                string lno = ServiceFixture.Key("PD");
                int recid = Add(login, form, Header(lno, "void"), Line("P1", 1));
                // Deleting by recid keeps the row and sets lnostatus to 作废 instead of removing it.
                fx.Call(Service, "LnoDeleteRecno", "pUserLoginId", login, "tFrmName", form, "tRecId", recid);
                Assert.Equal("作废", fx.Query("select lnostatus from purcheck where recid = " + recid).Rows[0][0]);
            }
            Assert.Equal("交易", fx.Query("select lnostatus from purcheck where purchecklno = '" + kept + "'").Rows[0][0]);
        }

        [Fact]
        public void DownLoadFullListsTheCompaniesWithApprovedOrders()
        {
            // The three keys must differ, because names are looked up by company id.
            string c1 = ServiceFixture.Key("C"), c2 = ServiceFixture.Key("C"), c3 = ServiceFixture.Key("C");
            // c1 gets two company rows of different compkind, and the name expected for it comes
            // from the 代理商 row. ToDictionary throws on a repeated company_id, so c1 must also
            // appear only once, even though it has two approved orders.
            fx.Exec("insert into company(company_id, company_na, compkind) values ('" + c1 + "', '区域一', '区域')");
            fx.Exec("insert into company(company_id, company_na, compkind) values ('" + c1 + "', '代理一', '代理商')");
            fx.Exec("insert into company(company_id, company_na, compkind) values ('" + c2 + "', '代理二', '代理商')");
            foreach (string c in new[] { c1, c1, c2 })
                fx.Exec("insert into orders(orderslno, company_id, fauditstatus, tpeigdqty) values ('" + ServiceFixture.Key("O") + "', '" + c + "', '审核通过', 0)");
            // c3's only order has audit status 已提交, so c3 must be absent from the list.
            fx.Exec("insert into orders(orderslno, company_id, fauditstatus, tpeigdqty) values ('" + ServiceFixture.Key("O") + "', '" + c3 + "', '已提交', 0)");

            // The reply is a compressed list of ConvertTableAndList.Item, which is turned into a
            // DataTable named list before its columns are read.
            byte[] zipped = ServiceFixture.Bytes(fx.Call(Service, "DownLoadFull", "pUserLoginId", fx.Login(), "tFrmName", "OrdersOneCompany"));
            DataTable list = ConvertTableAndList.ConvertOleListToDataTable(ZipClass.BZipDeCompress<List<ConvertTableAndList.Item>>(zipped), "list");
            Dictionary<string, string> names = list.Rows.Cast<DataRow>().ToDictionary(r => (string)r["company_id"], r => r["company_na"] as string);
            Assert.Equal("代理一", names[c1]);
            Assert.Equal("代理二", names[c2]);
            Assert.False(names.ContainsKey(c3));
        }

        /// <summary>
        /// The filter array carries, in order, the document number, the new audit status, the audit
        /// memo and the auditing user, as the query after the first call shows.
        /// </summary>
        private void Verify(string login, string form, params string[] values)
        {
            fx.Call(Service, "VerifyUpDate", "pUserLoginId", login, "tFrmName", form, "tFilterArray", values);
        }

        [Fact]
        public void VerifyUpDateApprovesAndRevokesOrdersAndAllocations()
        {
            string login = fx.Login();
            string order = ServiceFixture.Key("O"), peig = ServiceFixture.Key("PG");
            fx.Exec("insert into orders(orderslno, company_id, fauditstatus, tpeigdqty) values ('" + order + "', 'C1', '已提交', 0)");
            fx.Exec("insert into peigdno(peigoodlno, fauditstatus, sumoksendqty) values ('" + peig + "', '已提交', 0)");

            // The approve forms write fauditstatus, fauditmemo and fauditsuser_id on orders or
            // peigdno. The revoke forms send 已提交 back together with a memo.
            Verify(login, "FRMORDERVERIFYOK", order, "审核通过", "ok", "AUD1");
            DataTable o = fx.Query("select fauditstatus, fauditmemo, fauditsuser_id from orders where orderslno = '" + order + "'");
            Assert.Equal(new object[] { "审核通过", "ok", "AUD1" }, o.Rows[0].ItemArray);
            Verify(login, "FRMPEIGDVERIFYOK", peig, "审核通过", "fine", "AUD2");
            Assert.Equal("审核通过", fx.Query("select fauditstatus from peigdno where peigoodlno = '" + peig + "'").Rows[0][0]);

            Verify(login, "FRMORDERVERIFYNO", order, "已提交", "back", "AUD1");
            Assert.Equal("已提交", fx.Query("select fauditstatus from orders where orderslno = '" + order + "'").Rows[0][0]);
            Verify(login, "FRMPEIGDVERIFYNO", peig, "已提交", "back", "AUD2");
            Assert.Equal("back", fx.Query("select fauditmemo from peigdno where peigoodlno = '" + peig + "'").Rows[0][0]);
        }

        [Fact]
        public void VerifyUpDateKeepsApprovalOnceGoodsMovedAndReachesTheProcedure()
        {
            string login = fx.Login();
            string order = ServiceFixture.Key("O"), peig = ServiceFixture.Key("PG");
            // A nonzero tpeigdqty on the order and a nonzero sumoksendqty on the allocation each
            // block revocation, so both faults are raised and both statuses stay 审核通过.
            fx.Exec("insert into orders(orderslno, company_id, fauditstatus, tpeigdqty) values ('" + order + "', 'C1', '审核通过', 3)");
            fx.Exec("insert into peigdno(peigoodlno, fauditstatus, sumoksendqty) values ('" + peig + "', '审核通过', 2)");

            SoapFault o = Assert.Throws<SoapFault>(() => Verify(login, "FRMORDERVERIFYNO", order, "已提交", "back", "AUD1"));
            Assert.Contains("该单已有转配货，不能撤消审核！", o.Message);
            SoapFault p = Assert.Throws<SoapFault>(() => Verify(login, "FRMPEIGDVERIFYNO", peig, "已提交", "back", "AUD1"));
            Assert.Contains("该单已有发货，不能撤消审核！", p.Message);
            Assert.Equal("审核通过", fx.Query("select fauditstatus from orders where orderslno = '" + order + "'").Rows[0][0]);
            Assert.Equal("审核通过", fx.Query("select fauditstatus from peigdno where peigoodlno = '" + peig + "'").Rows[0][0]);

            // FRMPEIBACKDETAIL hands its values to the P_PeiBackDelete stored procedure. The SQL
            // Server error, wrapped under the delete-failed prefix, shows the call reached it.
            SoapFault proc = Assert.Throws<SoapFault>(() => Verify(login, "FRMPEIBACKDETAIL", peig, "P1", "U1"));
            Assert.Contains("删除失败！", proc.Message);
            Assert.Contains("Could not find stored procedure 'P_PeiBackDelete'", proc.Message);
        }

        [Fact]
        public void UnknownFormsAnswerTheFault()
        {
            string login = fx.Login();
            // The header and the empty line list are valid payloads, so each fault comes from the
            // form name alone.
            byte[] header = ZipClass.BZipCompress(Header(ServiceFixture.Key("PX"), "x")), lines = ZipClass.BZipCompress(new List<PurCheckDetail>());
            Assert.Contains("FRMNONE不存在.", Assert.Throws<SoapFault>(() => fx.Call(Service, "LnoAddRecno", "pUserLoginId", login, "tFrmName", "FRMNONE", "tZipByte1", header, "tZipByte2", lines)).Message);
            Assert.Contains("FRMNONE不存在.", Assert.Throws<SoapFault>(() => fx.Call(Service, "LnoEditRecno", "pUserLoginId", login, "tFrmName", "FRMNONE", "tZipByte1", header, "tZipByte2", lines)).Message);
            Assert.Contains("FRMNONE不存在.", Assert.Throws<SoapFault>(() => fx.Call(Service, "LnoDeleteRecno", "pUserLoginId", login, "tFrmName", "FRMNONE", "tRecId", 1)).Message);
            // DownLoadFull words the unknown-form fault with a full-width comma and no period,
            // unlike the other calls, hence the different expected text.
            Assert.Contains("FRMNONE，不存在", Assert.Throws<SoapFault>(() => fx.Call(Service, "DownLoadFull", "pUserLoginId", login, "tFrmName", "FRMNONE")).Message);
            Assert.Contains("FRMNONE不存在.", Assert.Throws<SoapFault>(() => Verify(login, "FRMNONE", "a", "b", "c", "d")).Message);
        }

        [Fact]
        public void UnknownOrStaleLoginAnswersTheLoginFault()
        {
            string lno = ServiceFixture.Key("PL");
            byte[] header = ZipClass.BZipCompress(Header(lno, "x")), lines = ZipClass.BZipCompress(new List<PurCheckDetail> { Line("P1", 1) });
            // Both an id with no login row and a login from Login(60) must be refused.
            foreach (string login in new[] { "no-such-login", fx.Login(60) })
            {
                Assert.Contains("用户登录已过期，请重新登录", Assert.Throws<SoapFault>(() => fx.Call(Service, "LnoAddRecno", "pUserLoginId", login, "tFrmName", "FRMPURCHECK", "tZipByte1", header, "tZipByte2", lines)).Message);
                Assert.Contains("用户登录已过期，请重新登录", Assert.Throws<SoapFault>(() => fx.Call(Service, "DownLoadFull", "pUserLoginId", login, "tFrmName", "ORDERSONECOMPANY")).Message);
            }
            // No purcheck row may exist for this number, so the refused add wrote nothing.
            Assert.Equal(0, fx.Query("select recid from purcheck where purchecklno = '" + lno + "'").Rows.Count);
        }
    }
}
