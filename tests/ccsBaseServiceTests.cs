/*
 * Drives the ccsBaseService methods AddRecno, EditRecno, DeleteRecno, DownLoadFilter,
 * DownLoadFilter20, BaseDownLoadFilter20 and ReadStockInit through the shared ServiceFixture, and
 * checks each result against rows read back with direct SQL. Each test gets a login from the
 * fixture, seeds rows tagged with a generated key, and calls the service by method name with
 * name/value argument pairs. It then either queries the tables or asserts on a fragment of the
 * SoapFault message. Models go out BZip-compressed through ZipClass, and table answers come back
 * through the fixture's Unpack or Unzip helpers. The Services collection attribute gives these
 * tests the fixture they receive in the constructor.
 */
using System;
using System.Data;
using System.Linq;
using ConvertDataTableAndList;
using ConvertDataTableAndList.BaseInforManager;
using Xunit;

namespace Tests
{
    [Collection("Services")]
    public class ccsBaseServiceTests
    {
        /// <summary>
        /// Service name passed as the first argument of every fx.Call in this class.
        /// </summary>
        private const string Svc = "ccsBaseService";
        /// <summary>
        /// Shared fixture through which every service call and every direct SQL seed or check goes.
        /// </summary>
        private readonly ServiceFixture fx;

        public ccsBaseServiceTests(ServiceFixture fx)
        {
            this.fx = fx;
        }

        /// <summary>
        /// Compresses a model with ZipClass.BZipCompress, the form these tests send as tZipByte1.
        /// </summary>
        private static byte[] Pack(object model)
        {
            return ZipClass.BZipCompress(model);
        }

        /// <summary>
        /// Sends the packed model as tZipByte1, an optional second payload as tZipByte2 and a null
        /// tRetByte, then parses the text answer as the new row's recid. A service fault comes out
        /// as SoapFault, which the refusal tests catch. int.Parse throws if the answer is not a
        /// number.
        /// </summary>
        private int Add(string login, string form, object model, byte[] second = null)
        {
            return int.Parse(ServiceFixture.Text(fx.Call(Svc, "AddRecno", "pUserLoginId", login, "tFrmName", form, "tZipByte1", Pack(model), "tZipByte2", second, "tRetByte", null)));
        }

        /// <summary>
        /// Returns the first column of the first row, or null when the query yields no row, so a
        /// test can compare one value directly.
        /// </summary>
        private object Scalar(string sql)
        {
            DataTable t = fx.Query(sql);
            return t.Rows.Count == 0 ? null : t.Rows[0][0];
        }

        [Fact]
        public void AddRecnoWritesBrandAndStockAndAnswersTheirIds()
        {
            // u tags every id and name this test writes, so the queries can pick this run's rows
            // out of the database.
            string login = fx.Login(), u = ServiceFixture.Key("", 8);
            // ifshow true is expected to read back as 1, and the id that AddRecno answers must
            // equal the stored recid.
            int brandId = Add(login, "frmBrand", new Brand { brand_id = "B" + u, brand_name = "Brand " + u, showorder = "3", ifshow = true });
            DataTable brand = fx.Query("select recid, brand_name, showorder, ifshow from brand where brand_id = 'B" + u + "'");
            Assert.Single(brand.Rows);
            Assert.Equal(brandId, Convert.ToInt32(brand.Rows[0]["recid"]));
            Assert.Equal("Brand " + u, brand.Rows[0]["brand_name"]);
            Assert.Equal(1, Convert.ToInt32(brand.Rows[0]["ifshow"]));

            // The form name is accepted in either case, frmBrand above and FRMSTOCK here, as this
            // test expects.
            int stockId = Add(login, "FRMSTOCK", new DownStock { stock_id = "S" + u, stock_name = "Stock " + u, ifcalculate = false, tel = "123", addr = "Road 1" });
            DataTable stock = fx.Query("select recid, stock_name, ifcalculate, addr from stock where stock_id = 'S" + u + "'");
            Assert.Equal(stockId, Convert.ToInt32(stock.Rows[0]["recid"]));
            Assert.Equal("Road 1", stock.Rows[0]["addr"]);
            // ifcalculate false must read back as 0.
            Assert.Equal(0, Convert.ToInt32(stock.Rows[0]["ifcalculate"]));
        }

        [Fact]
        public void AddRecnoRefusesDuplicatesUnknownFormsAndStoredProcedureForms()
        {
            string login = fx.Login(), u = ServiceFixture.Key("", 8);
            // A first group is added so that the next two calls collide with it, once on the id
            // and once on the name.
            Add(login, "FRMMATEGRP", new MateGrp { mategrp_id = "M" + u, mategrp_name = "Group " + u });
            // The same mategrp_id with a different name must be refused with the already-exists
            // text.
            SoapFault sameId = Assert.Throws<SoapFault>(() => Add(login, "FRMMATEGRP", new MateGrp { mategrp_id = "M" + u, mategrp_name = "Other " + u }));
            Assert.Contains("已经存在", sameId.Message);
            // A new id with a name already in use is refused as well, and the fault names the
            // clashing group.
            SoapFault sameName = Assert.Throws<SoapFault>(() => Add(login, "FRMMATEGRP", new MateGrp { mategrp_id = "N" + u, mategrp_name = "Group " + u }));
            Assert.Contains("Group " + u, sameName.Message);
            // The like pattern ends with u, so it matches both 'Group u' and 'Other u'. A count of
            // 1 proves that neither refused add left a row behind.
            Assert.Equal(1L, Convert.ToInt64(Scalar("select count(*) from mategrp where mategrp_name like '%" + u + "'")));

            // An unknown form name is refused with a fault that echoes the name.
            SoapFault unknown = Assert.Throws<SoapFault>(() => Add(login, "FRMNOSUCHFORM", new MateGrp()));
            Assert.Contains("FRMNOSUCHFORM不存在", unknown.Message);

            // The second payload is a DataTable named after the form, packed by the fixture's own
            // Pack. This form is expected to reach a stored procedure, and the not-found fault
            // shows the dispatch got that far.
            DataTable rows = new DataTable("FRMIMPORTDIRECTCUST");
            rows.Columns.Add("company_id");
            rows.Rows.Add("C" + u);
            SoapFault proc = Assert.Throws<SoapFault>(() => Add(login, "FRMIMPORTDIRECTCUST", new MateGrp(), ServiceFixture.Pack(rows)));
            Assert.Contains("Could not find stored procedure", proc.Message);
        }

        [Fact]
        public void EditRecnoUpdatesStockAndRenamesBrandEverywhere()
        {
            string login = fx.Login(), u = ServiceFixture.Key("", 8);
            // The stock row is seeded directly and then edited through the service. EditRecno
            // answers the text true on success.
            fx.Exec("insert into stock(stock_id, stock_name, ifcalculate, tel, addr) values ('S" + u + "', 'Old', 0, '1', 'Old road')");
            Assert.Equal("true", ServiceFixture.Text(fx.Call(Svc, "EditRecno", "pUserLoginId", login, "tFrmName", "FRMSTOCK",
                "tZipByte1", Pack(new DownStock { stock_id = "S" + u, stock_name = "New", ifcalculate = true, tel = "2", addr = "New road" }), "tZipByte2", null, "tRetByte", null)));
            DataTable stock = fx.Query("select stock_name, ifcalculate, addr from stock where stock_id = 'S" + u + "'");
            Assert.Equal("New", stock.Rows[0]["stock_name"]);
            Assert.Equal(1, Convert.ToInt32(stock.Rows[0]["ifcalculate"]));
            Assert.Equal("New road", stock.Rows[0]["addr"]);

            // The old brand name is also copied into product, brandseries and company, so the test
            // can check that EditRecno rewrites each of them.
            fx.Exec("insert into brand(brand_id, brand_name, showorder, ifshow) values ('B" + u + "', 'Old " + u + "', '1', 1)");
            // The brand edit is keyed by recid, so the recid is read back after the insert and put
            // into the model.
            int recid = Convert.ToInt32(Scalar("select recid from brand where brand_id = 'B" + u + "'"));
            fx.Exec("insert into product(product_id, brand_id, brand_name) values ('P" + u + "', 'B" + u + "', 'Old " + u + "')");
            fx.Exec("insert into brandseries(series_id, brand_id, brand_name) values ('R" + u + "', 'B" + u + "', 'Old " + u + "')");
            // company.brand_name holds a comma list. Only the matching entry may change and X must
            // stay, giving 'X,New u'.
            fx.Exec("insert into company(company_id, compkind, brand_name) values ('C" + u + "', '代理商', 'X,Old " + u + "')");
            Assert.Equal("true", ServiceFixture.Text(fx.Call(Svc, "EditRecno", "pUserLoginId", login, "tFrmName", "frmBrand",
                "tZipByte1", Pack(new Brand { recid = recid, brand_id = "B" + u, brand_name = "New " + u, showorder = "9", ifshow = false }), "tZipByte2", null, "tRetByte", null)));
            // showorder is compared as the string 9, and ifshow false must read back as 0.
            DataTable brand = fx.Query("select brand_name, showorder, ifshow from brand where recid = " + recid);
            Assert.Equal("New " + u, brand.Rows[0]["brand_name"]);
            Assert.Equal("9", brand.Rows[0]["showorder"]);
            Assert.Equal(0, Convert.ToInt32(brand.Rows[0]["ifshow"]));
            Assert.Equal("New " + u, Scalar("select brand_name from product where product_id = 'P" + u + "'"));
            Assert.Equal("New " + u, Scalar("select brand_name from brandseries where series_id = 'R" + u + "'"));
            Assert.Equal("X,New " + u, Scalar("select brand_name from company where company_id = 'C" + u + "'"));
        }

        [Fact]
        public void EditRecnoRefusesATakenBrandNameAndAnswersFalseForUnknownForms()
        {
            string login = fx.Login(), u = ServiceFixture.Key("", 8);
            // The edit below tries to give the second brand the first brand's name.
            fx.Exec("insert into brand(brand_id, brand_name, showorder, ifshow) values ('A" + u + "', 'First " + u + "', '1', 1)");
            fx.Exec("insert into brand(brand_id, brand_name, showorder, ifshow) values ('B" + u + "', 'Second " + u + "', '1', 1)");
            int recid = Convert.ToInt32(Scalar("select recid from brand where brand_id = 'B" + u + "'"));
            // The name clash must fault and leave the second brand's name unchanged.
            SoapFault taken = Assert.Throws<SoapFault>(() => fx.Call(Svc, "EditRecno", "pUserLoginId", login, "tFrmName", "FRMBRAND",
                "tZipByte1", Pack(new Brand { recid = recid, brand_id = "B" + u, brand_name = "First " + u, showorder = "1", ifshow = true }), "tZipByte2", null, "tRetByte", null));
            Assert.Contains("已经存在", taken.Message);
            Assert.Equal("Second " + u, Scalar("select brand_name from brand where recid = " + recid));

            // An unknown form in EditRecno is not a fault, unlike AddRecno and DeleteRecno. The
            // service answers the text false, even with null payloads.
            Assert.Equal("false", ServiceFixture.Text(fx.Call(Svc, "EditRecno", "pUserLoginId", login, "tFrmName", "FRMNOSUCHFORM",
                "tZipByte1", null, "tZipByte2", null, "tRetByte", null)));
        }

        [Fact]
        public void DeleteRecnoDeletesStockAndMaterialGroup()
        {
            string login = fx.Login(), u = ServiceFixture.Key("", 8);
            fx.Exec("insert into stock(stock_id, stock_name) values ('S" + u + "', 'Stock')");
            fx.Exec("insert into mategrp(mategrp_id, mategrp_name) values ('M" + u + "', 'Group " + u + "')");
            // 'frmStock ' with a trailing space and mixed case must still be accepted as the stock
            // form.
            Assert.Equal("true", ServiceFixture.Text(fx.Call(Svc, "DeleteRecno", "pUserLoginId", login, "tFrmName", "frmStock ", "tFilterArray", new[] { "S" + u })));
            // Material groups are deleted by name, not by mategrp_id. The filter holds 'Group u',
            // while the check below finds the row by M+u.
            Assert.Equal("true", ServiceFixture.Text(fx.Call(Svc, "DeleteRecno", "pUserLoginId", login, "tFrmName", "FRMMATEGRP", "tFilterArray", new[] { "Group " + u })));
            Assert.Empty(fx.Query("select * from stock where stock_id = 'S" + u + "'").Rows);
            Assert.Empty(fx.Query("select * from mategrp where mategrp_id = 'M" + u + "'").Rows);
        }

        [Fact]
        public void DeleteRecnoRefusesRowsInUseAndUnknownForms()
        {
            string login = fx.Login(), u = ServiceFixture.Key("", 8);
            fx.Exec("insert into stock(stock_id, stock_name) values ('S" + u + "', 'Stock')");
            // A dpatch row that points at the stock puts it in use, so the delete must be refused
            // and the stock row kept.
            fx.Exec("insert into dpatch(stock_id, product_id) values ('S" + u + "', 'P" + u + "')");
            SoapFault stock = Assert.Throws<SoapFault>(() => fx.Call(Svc, "DeleteRecno", "pUserLoginId", login, "tFrmName", "FRMSTOCK", "tFilterArray", new[] { "S" + u }));
            Assert.Contains("该仓库已有发货数据", stock.Message);
            Assert.Single(fx.Query("select * from stock where stock_id = 'S" + u + "'").Rows);

            fx.Exec("insert into mategrp(mategrp_id, mategrp_name) values ('M" + u + "', 'Group " + u + "')");
            // A product whose materialgroup names the group blocks the group's delete.
            fx.Exec("insert into product(product_id, materialgroup) values ('P" + u + "', 'Group " + u + "')");
            SoapFault group = Assert.Throws<SoapFault>(() => fx.Call(Svc, "DeleteRecno", "pUserLoginId", login, "tFrmName", "FRMMATEGRP", "tFilterArray", new[] { "Group " + u }));
            Assert.Contains("产品资料已存在该数据", group.Message);
            Assert.Single(fx.Query("select * from mategrp where mategrp_id = 'M" + u + "'").Rows);

            fx.Exec("insert into brand(brand_id, brand_name) values ('B" + u + "', 'Brand " + u + "')");
            // A product on the brand blocks the brand delete. Brands are deleted by brand_id,
            // unlike groups.
            fx.Exec("insert into product(product_id, brand_id, brand_name) values ('Q" + u + "', 'B" + u + "', 'Brand " + u + "')");
            SoapFault brand = Assert.Throws<SoapFault>(() => fx.Call(Svc, "DeleteRecno", "pUserLoginId", login, "tFrmName", "FRMBRAND", "tFilterArray", new[] { "B" + u }));
            Assert.Contains("商品资料已存在该数据", brand.Message);
            Assert.Single(fx.Query("select * from brand where brand_id = 'B" + u + "'").Rows);

            // In DeleteRecno an unknown form is a fault, worded as in AddRecno.
            SoapFault unknown = Assert.Throws<SoapFault>(() => fx.Call(Svc, "DeleteRecno", "pUserLoginId", login, "tFrmName", "FRMNOSUCHFORM", "tFilterArray", new[] { "x" }));
            Assert.Contains("FRMNOSUCHFORM不存在", unknown.Message);
        }

        [Fact]
        public void DownLoadFilterListsBrandsAndProductKinds()
        {
            string login = fx.Login(), u = ServiceFixture.Key("", 8);
            fx.Exec("insert into brand(brand_id, brand_name, showorder, ifshow) values ('B" + u + "', 'Brand " + u + "', '2', 1)");
            // An empty filter array lists the brands, and the seeded brand must be among them.
            DataTable brands = ServiceFixture.Unpack(fx.Call(Svc, "DownLoadFilter", "pUserLoginId", login, "tFrmName", "FRMBRAND", "tFilterArray", new string[0]));
            Assert.Equal("Brand " + u, brands.Select("brand_id = 'B" + u + "'").Single()["brand_name"]);

            // Both dictionary rows share paraId K+u but have different paratype values. The filter
            // names one paratype, and Single below proves only that row comes back, exposed as
            // prodkind_id and prodkind_name.
            fx.Exec("insert into SParaDictionary(paraId, parament, paratype) values ('K" + u + "', 'Kind " + u + "', '商品类别')");
            fx.Exec("insert into SParaDictionary(paraId, parament, paratype) values ('K" + u + "', 'Other " + u + "', '其他')");
            DataTable kinds = ServiceFixture.Unpack(fx.Call(Svc, "DownLoadFilter", "pUserLoginId", login, "tFrmName", "frmProdKind", "tFilterArray", new[] { "商品类别" }));
            Assert.Equal("Kind " + u, kinds.Select("prodkind_id = 'K" + u + "'").Single()["prodkind_name"]);
        }

        [Fact]
        public void DownLoadFilterReachesTheStoredProcedureAndRefusesUnknownForms()
        {
            string login = fx.Login();
            // This form is routed to the stored procedure P_CompanyBrandSalesData, and the
            // not-found fault shows the dispatch reached it.
            SoapFault proc = Assert.Throws<SoapFault>(() => fx.Call(Svc, "DownLoadFilter", "pUserLoginId", login, "tFrmName", "FRMRETURNRATEINIT", "tFilterArray", new string[0]));
            Assert.Contains("Could not find stored procedure 'P_CompanyBrandSalesData'", proc.Message);
            SoapFault unknown = Assert.Throws<SoapFault>(() => fx.Call(Svc, "DownLoadFilter", "pUserLoginId", login, "tFrmName", "FRMNOSUCHFORM", "tFilterArray", new string[0]));
            // DownLoadFilter's unknown-form text puts a full-width comma before the suffix, unlike
            // the AddRecno wording.
            Assert.Contains("FRMNOSUCHFORM，不存在", unknown.Message);
        }

        [Fact]
        public void DownLoadFilter20FiltersSalaryLogsAndCommissionSettings()
        {
            string login = fx.Login(), u = ServiceFixture.Key("", 8);
            // The staff name is stored padded with spaces on both sides.
            fx.Exec("insert into suser(suser_id, suser_name, showtree) values ('U" + u + "', ' Staff " + u + " ', '0')");
            // suser_role links the user to employee number E+u, which the log rows carry in
            // content5.
            fx.Exec("insert into suser_role(suser_id, suser_role, suser_employeeNo) values ('U" + u + "', '销售', 'E" + u + "')");
            fx.Exec("insert into Logs(TypeNo, content1, content5) values ('Salary', 'L" + u + "', 'E" + u + "')");
            // This second log row has the same content1 but a different TypeNo, and it must be
            // left out of the salary answer.
            fx.Exec("insert into Logs(TypeNo, content1, content5) values ('Other', 'L" + u + "', 'E" + u + "')");
            // Seek is given field, operator, value triples as the filter. The answer table is
            // picked by the form name.
            DataTable logs = ServiceFixture.Unzip(fx.Call(Svc, "DownLoadFilter20", "pUserLoginId", login, "tFrmName", "FRMSALARY", "tFilter", ServiceFixture.Seek("content1", "=", "L" + u))).Tables["FRMSALARY"];
            // Single proves the other TypeNo row is excluded. The salary answer gives the name
            // trimmed, while the commission answer below keeps the padding.
            Assert.Equal("Staff " + u, logs.Rows.Cast<DataRow>().Single()["suser_name"]);

            fx.Exec("insert into brand(brand_id, brand_name) values ('B" + u + "', 'Brand " + u + "')");
            fx.Exec("insert into SParaDictionary(paraId, parament, paratype) values ('T" + u + "', 'Type " + u + "', '佣金所属')");
            // brand and salestype hold ids. The answer is expected to resolve them to the brand
            // name and the dictionary parament, and to turn salesID into the untrimmed user name.
            fx.Exec("insert into commissionSet(startdate, enddate, companyType, brand, glassName, salestype, salesID, saleSbalance) values ('2024-01-01', '2024-12-31', '零售', 'B" + u + "', '光学架', 'T" + u + "', 'U" + u + "', 1.5)");
            DataTable set = ServiceFixture.Unzip(fx.Call(Svc, "DownLoadFilter20", "pUserLoginId", login, "tFrmName", "FRMCOMMISSIONSET", "tFilter", ServiceFixture.Seek("salesID", "=", "U" + u))).Tables["FRMCOMMISSIONSET"];
            DataRow row = set.Rows.Cast<DataRow>().Single();
            Assert.Equal("Brand " + u, row["brand_name"]);
            Assert.Equal("Type " + u, row["salesType"]);
            Assert.Equal(" Staff " + u + " ", row["salesName"]);
        }

        [Fact]
        public void DownLoadFilter20ReachesTheStoredProcedureAndRefusesUnknownForms()
        {
            string login = fx.Login();
            // This is the same stored-procedure dispatch as in DownLoadFilter. The in operator
            // takes a quoted list as its value.
            SoapFault proc = Assert.Throws<SoapFault>(() => fx.Call(Svc, "DownLoadFilter20", "pUserLoginId", login, "tFrmName", "FRMRETURNRATEINIT", "tFilter", ServiceFixture.Seek("company_id", "in", "'A','B'")));
            Assert.Contains("Could not find stored procedure 'P_CompanyBrandSalesData'", proc.Message);
            // Seek with no arguments serves as an empty filter.
            SoapFault unknown = Assert.Throws<SoapFault>(() => fx.Call(Svc, "DownLoadFilter20", "pUserLoginId", login, "tFrmName", "FRMNOSUCHFORM", "tFilter", ServiceFixture.Seek()));
            Assert.Contains("FRMNOSUCHFORM，不存在", unknown.Message);
        }

        [Fact]
        public void BaseDownLoadFilter20SeeksCompaniesAndCustomerCredit()
        {
            string login = fx.Login(), u = ServiceFixture.Key("", 8);
            // The company seek reads V_companylist4 and answers a table named temp.
            fx.Exec("insert into V_companylist4(company_id, company_na, compkind) values ('C" + u + "', 'Company " + u + "', '代理商')");
            DataTable companies = ServiceFixture.Unzip(fx.Call(Svc, "BaseDownLoadFilter20", "pUserLoginId", login, "tFormName", "FrmCompanyInfoSeek", "tCondition", ServiceFixture.Seek("company_id", "=", "C" + u))).Tables["temp"];
            Assert.Equal("Company " + u, companies.Rows.Cast<DataRow>().Single()["company_na"]);

            // two customers with credit, only the first with an order
            fx.Exec("insert into company(company_id, company_na, compkind) values ('A" + u + "', 'With order', '零售商')");
            fx.Exec("insert into company(company_id, company_na, compkind) values ('B" + u + "', 'Without', '零售商')");
            // Only customer A gets an order and an order detail row, so the isOrder filter can
            // tell A apart from B.
            fx.Exec("insert into orders(orderslno, company_id, sale_id, ordersuser_id, fauditsuser_id, tpeigdqty, taffirmqty, tordermoney, gmethod, opstatus) values ('O" + u + "', 'A" + u + "', '', 'SYSTEM', 'SYSTEM', 0, 1, 10, 0, '提单')");
            fx.Exec("insert into orderdetail(orderslno, peigdqty, discprice) values ('O" + u + "', 1, 10)");
            fx.Exec("insert into creditManage(consumer, consumerName, isLock, creditStanding) values ('A" + u + "', 'With order', '否', 100)");
            fx.Exec("insert into creditManage(consumer, consumerName, isLock, creditStanding) values ('B" + u + "', 'Without', '否', 200)");
            string ids = "'A" + u + "','B" + u + "'";
            // With the first isOrder value both customers come back, as the sorted consumer list
            // shows. With the second value, below, only A does.
            DataTable all = ServiceFixture.Unzip(fx.Call(Svc, "BaseDownLoadFilter20", "pUserLoginId", login, "tFormName", "FrmCreditManage", "tCondition", ServiceFixture.Seek("consumer", "in", ids, "isOrder", "=", "否"))).Tables["FrmCreditManage"];
            Assert.Equal(new[] { "A" + u, "B" + u }, all.Rows.Cast<DataRow>().Select(r => (string)r["consumer"]).OrderBy(s => s));
            DataTable ordered = ServiceFixture.Unzip(fx.Call(Svc, "BaseDownLoadFilter20", "pUserLoginId", login, "tFormName", "FrmCreditManage", "tCondition", ServiceFixture.Seek("consumer", "in", ids, "isOrder", "=", "是"))).Tables["FrmCreditManage"];
            // creditStanding 100 confirms that the returned row is A's credit record, not B's 200.
            Assert.Equal(100m, Convert.ToDecimal(ordered.Rows.Cast<DataRow>().Single(r => (string)r["consumer"] == "A" + u)["creditStanding"]));
            Assert.Single(ordered.Rows);

            // Here the form name is matched with case: FrmCreditManage works but FRMCREDITMANAGE
            // is refused.
            SoapFault unknown = Assert.Throws<SoapFault>(() => fx.Call(Svc, "BaseDownLoadFilter20", "pUserLoginId", login, "tFormName", "FRMCREDITMANAGE", "tCondition", ServiceFixture.Seek()));
            Assert.Contains("FRMCREDITMANAGE，不存在", unknown.Message);
        }

        [Fact]
        public void ReadStockInitListsOpeningStockPlacesWithTheirProducts()
        {
            string login = fx.Login(), u = ServiceFixture.Key("", 8);
            // The product supplies brand_name, which must be joined to the corpstorage row by
            // product_id.
            fx.Exec("insert into product(product_id, prodkind_name, brand_name, modelm, colors) values ('P" + u + "', '光学架', 'Brand " + u + "', 'M1', 'C1')");
            fx.Exec("insert into corpstorage(stock_id, product_id, skuplace, beginventory) values ('S" + u + "', 'P" + u + "', 'A-01', 7)");
            // ReadStockInit takes an empty filter array and answers a table named temp, and the
            // row is picked by stock_id.
            DataTable t = ServiceFixture.Unzip(fx.Call(Svc, "ReadStockInit", "pUserLoginId", login, "tFilterArray", new string[0])).Tables["temp"];
            DataRow row = t.Select("stock_id = 'S" + u + "'").Single();
            Assert.Equal("A-01", row["skuplace"]);
            Assert.Equal("Brand " + u, row["brand_name"]);
            Assert.Equal(7m, Convert.ToDecimal(row["beginventory"]));
        }

        [Fact]
        public void UnknownOrStaleLoginsAnswerTheLoginFault()
        {
            // Login(60) is used as a login the service must treat as expired. It and an unknown id
            // must get the same login fault from all seven methods. The payloads are null or
            // dummy, so the login check has to come first for that text to appear.
            string stale = fx.Login(60);
            foreach (string login in new[] { "no-such-login", stale })
            {
                Assert.Contains("用户登录已过期", Assert.Throws<SoapFault>(() => fx.Call(Svc, "AddRecno", "pUserLoginId", login, "tFrmName", "FRMBRAND", "tZipByte1", null, "tZipByte2", null, "tRetByte", null)).Message);
                Assert.Contains("用户登录已过期", Assert.Throws<SoapFault>(() => fx.Call(Svc, "EditRecno", "pUserLoginId", login, "tFrmName", "FRMBRAND", "tZipByte1", null, "tZipByte2", null, "tRetByte", null)).Message);
                Assert.Contains("用户登录已过期", Assert.Throws<SoapFault>(() => fx.Call(Svc, "DeleteRecno", "pUserLoginId", login, "tFrmName", "FRMSTOCK", "tFilterArray", new[] { "x" })).Message);
                Assert.Contains("用户登录已过期", Assert.Throws<SoapFault>(() => fx.Call(Svc, "DownLoadFilter", "pUserLoginId", login, "tFrmName", "FRMBRAND", "tFilterArray", new string[0])).Message);
                Assert.Contains("用户登录已过期", Assert.Throws<SoapFault>(() => fx.Call(Svc, "DownLoadFilter20", "pUserLoginId", login, "tFrmName", "FRMSALARY", "tFilter", ServiceFixture.Seek())).Message);
                Assert.Contains("用户登录已过期", Assert.Throws<SoapFault>(() => fx.Call(Svc, "BaseDownLoadFilter20", "pUserLoginId", login, "tFormName", "FrmCompanyInfoSeek", "tCondition", ServiceFixture.Seek())).Message);
                Assert.Contains("用户登录已过期", Assert.Throws<SoapFault>(() => fx.Call(Svc, "ReadStockInit", "pUserLoginId", login, "tFilterArray", new string[0])).Message);
            }
        }
    }
}
