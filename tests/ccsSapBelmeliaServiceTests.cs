using System.Data;
using System.Linq;
using System.Xml.Linq;
using Xunit;

namespace Tests
{
    [Collection("Services")]
    public class ccsSapBelmeliaServiceTests
    {
        private readonly ServiceFixture fx;

        public ccsSapBelmeliaServiceTests(ServiceFixture fx)
        {
            this.fx = fx;
        }

        private static XElement Item(string type, params string[] nameValue)
        {
            XElement item = new XElement(ServiceFixture.Tns + type);
            for (int i = 0; i < nameValue.Length; i += 2)
                item.Add(new XElement(ServiceFixture.Tns + nameValue[i], nameValue[i + 1]));
            return item;
        }

        private string Change(string method, string parameter, params XElement[] items)
        {
            return ServiceFixture.Text(fx.Call("ccsSapBelmeliaService", method, parameter, items));
        }

        [Fact]
        public void ProductsBringTheirBrandAndSeries()
        {
            Assert.Equal("0", Change("CcsSapProductChange", "pListProduct",
                Item("ProductList", "productyear", "2031", "product_id", "BM-P1", "product_name", "BM-Brand", "prodkind_name", "BM-Series", "modelm", "M1", "colors", "C1", "price", "12.5", "glasskflood", "", "glasspflood", ""),
                Item("ProductList", "productyear", "2031", "product_id", "BM-P2", "product_name", "BM-Brand", "prodkind_name", "BM-Series", "modelm", "M2", "colors", "C2", "price", "7", "glasskflood", "", "glasspflood", "")));
            Assert.Equal(2, fx.Query("select * from product where product_id like 'BM-P%'").Rows.Count);
            Assert.Equal(1, fx.Query("select * from brand where brand_name = 'BM-Brand'").Rows.Count);
            Assert.Equal(1, fx.Query("select * from prodkind where prodkind_name = 'BM-Series'").Rows.Count);

            Assert.Equal("0", Change("CcsSapProductChange", "pListProduct",
                Item("ProductList", "productyear", "2032", "product_id", "BM-P1", "product_name", "BM-Brand", "prodkind_name", "BM-Series", "modelm", "M1", "colors", "C9", "price", "13", "glasskflood", "", "glasspflood", "")));
            Assert.Equal("C9", fx.Query("select colors from product where product_id = 'BM-P1'").Rows[0][0]);

            Assert.Equal("产品型号不能为空！", Change("CcsSapProductChange", "pListProduct",
                Item("ProductList", "productyear", "2031", "product_id", "BM-P3", "product_name", "BM-Brand", "prodkind_name", "BM-Series", "modelm", "", "price", "1")));
            Assert.Equal(0, fx.Query("select * from product where product_id = 'BM-P3'").Rows.Count);
        }

        [Fact]
        public void SuppliersAndStocksAreSavedAndChecked()
        {
            Assert.Equal("0", Change("CcsSapSupplierChange", "pListSupplier",
                Item("SupplierList", "supplier_id", "BM-S1", "supplier_name", "Supplier One", "link", "Li", "tel", "1", "fax", "2", "mobile", "3", "corpaddr", "Road"),
                Item("SupplierList", "supplier_id", "BM-S2", "supplier_name", "Supplier Two", "link", "Li", "tel", "1", "fax", "2", "mobile", "3", "corpaddr", "Road")));
            Assert.Equal(2, fx.Query("select * from supplier where supplier_id like 'BM-S%'").Rows.Count);
            Assert.Equal("供应商名称不能为空！", Change("CcsSapSupplierChange", "pListSupplier", Item("SupplierList", "supplier_id", "BM-S3", "supplier_name", "")));

            Assert.Equal("0", Change("CcsSapStockChange", "pListStock", Item("StockList", "stock_id", "BM-W1", "stock_name", "Store one"), Item("StockList", "stock_id", "BM-W2", "stock_name", "Store two")));
            Assert.Equal(new object[] { "Store one", "Store two" }, fx.Query("select stock_name from stock where stock_id like 'BM-W%' order by stock_id").Rows.Cast<DataRow>().Select(r => r[0]).ToArray());
            Assert.Equal("仓库代号不能为空！", Change("CcsSapStockChange", "pListStock", Item("StockList", "stock_id", "", "stock_name", "x")));
        }
    }
}
