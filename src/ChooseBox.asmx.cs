using System;
using System.Data;
using System.Web;
using System.Web.Services;

namespace priteTor
{
    /// <summary>
    ///ChooseBox 的摘要说明
    /// </summary>
    public partial class ChooseBox : System.Web.Services.WebService
    {
        /// <summary>
        /// Returns the lookup list for one filter box on one screen. The lowercased screen name
        /// picks an inner switch, and the lowercased box name picks the helper that fills the list.
        /// Returns null when the screen has no case, or when that screen has no case for the box,
        /// so callers must accept a null DataSet. tPara goes to the helper untouched, except where
        /// a case passes its own array instead.
        /// </summary>
        private DataSet getParaWithFormName(string BoxName, string tFrmName, string[] tPara)
        {
            // Never assigned in this method, so every helper receives a null row.
            DataRow v_dr = null;
            // Only one helper call runs per request, and it is the first assignment to this
            // variable. Each helper is therefore passed null here and has to build its own
            // DataSet. The value stays null when nothing matches.
            DataSet ds1 = null;
            // Every box on every screen is filled under this same table name.
            string TableName1 = "tmpFilterData";

            // Both names are lowered before comparison, so matching ignores case. Every case label
            // must be written in lowercase or it can never match. A null tFrmName throws here
            // before anything else runs. C# rejects a repeated case label, so each screen name can
            // appear only once in this switch.
            switch (tFrmName.ToLower())
            {
                #region 产品选择
                case "frmproduct":
                    // BoxName is lowered only after a screen has matched. A null BoxName therefore
                    // throws for a known screen, but an unknown screen returns null without
                    // touching it.
                    switch ((BoxName).ToLower())
                    {
                        case "prodkind":
                            ds1 = ProdKindSelect(v_dr, TableName1, ds1, tPara);//产品类型
                            break;
                        case "brand":
                            ds1 = BrandSelect(v_dr, TableName1, ds1, tPara);//品牌
                            break;
                        case "series":
                            ds1 = SeriesSelect(v_dr, TableName1, ds1, tPara);//系列
                            break;
                        case "year":
                            // This screen's "year" box uses YearSelect1. The report screens
                            // further down use YearSelect for the same box name.
                            ds1 = YearSelect1(v_dr, TableName1, ds1, tPara);//年款
                            break;
                    }
                    break;
                #endregion

                #region 厂家优惠管理
                case "frmcompanypactdisc":
                    switch ((BoxName).ToLower())
                    {
                        case "company":
                            ds1 = AllCorpCompanySelect(v_dr, TableName1, ds1, tPara);//工商公司名称
                            break;
                        case "sale":
                            // On this screen the salesperson list is built from a one-element
                            // array holding an empty string, and the caller's tPara is not passed
                            // on. Many screens follow this pattern, while some further down pass
                            // tPara instead.
                            ds1 = OneSaleSelect(v_dr, TableName1, ds1, new string[] { "" });
                            break;
                        case "salearea":
                            // Here "salearea" is served by BusiAreaSelect. The credit, poster and
                            // order screens map the same box name to SaleAreaSelect, so one box
                            // name can return different lists depending on the screen.
                            ds1 = BusiAreaSelect(v_dr, TableName1, ds1, tPara);//业务范围
                            break;
                        case "provice":
                            // The pricing and company screens use the "1" variants of the province
                            // and city helpers. The clerk and promotional-item screens use
                            // OneProviceSelect and OneCitySelect.
                            ds1 = OneProviceSelect1(v_dr, TableName1, ds1, tPara);//省份
                            break;
                        case "city":
                            ds1 = OneCitySelect1(v_dr, TableName1, ds1, tPara);//城市
                            break;
                    }
                    break;
                #endregion

                #region 厂家促销管理
                case "frmcompanypromodisc":
                    switch ((BoxName).ToLower())
                    {
                        case "company":
                            ds1 = AllCorpCompanySelect(v_dr, TableName1, ds1, tPara);//工商公司名称
                            break;
                        // On this screen the salesperson box is named "saleid" rather than "sale",
                        // so a request for "sale" gets null here.
                        case "saleid":
                            ds1 = OneSaleSelect(v_dr, TableName1, ds1, new string[] { "" });
                            break;
                        case "salearea":
                            ds1 = BusiAreaSelect(v_dr, TableName1, ds1, tPara);//业务范围
                            break;
                        case "provice":
                            ds1 = OneProviceSelect1(v_dr, TableName1, ds1, tPara);//省份
                            break;
                        case "city":
                            ds1 = OneCitySelect1(v_dr, TableName1, ds1, tPara);//城市
                            break;
                    }
                    break;
                #endregion

                #region 信用管理
                case "frmcreditmanage":
                    switch ((BoxName).ToLower())
                    {
                        case "brand":
                            ds1 = BrandSelect(v_dr, TableName1, ds1, tPara);//品牌
                            break;
                        case "company":
                            ds1 = AllCorpCompanySelect(v_dr, TableName1, ds1, tPara);//工商公司名称
                            break;
                        case "sale":
                            ds1 = OneSaleSelect(v_dr, TableName1, ds1, new string[] { "" });
                            break;
                        case "devright":
                            ds1 = DevRightSelect(v_dr, TableName1, ds1, tPara);//开发权限
                            break;
                        case "cumgroup":
                            ds1 = CompanyGroupSelect(v_dr, TableName1, ds1, tPara);//客户群
                            break;
                        case "salearea":
                            // On this and the order-processing screens, "salearea" is served by
                            // SaleAreaSelect, not BusiAreaSelect.
                            ds1 = SaleAreaSelect(v_dr, TableName1, ds1, tPara);//业务范围
                            break;
                        case "payment":
                            ds1 = PaymentSelect(v_dr, TableName1, ds1, tPara);//结算方式
                            break;
                    }
                    break;
                #endregion

                #region 厂家标准价格
                case "frmcompanystandardprice":
                    switch ((BoxName).ToLower())
                    {
                        case "company":
                            ds1 = AllCorpCompanySelect(v_dr, TableName1, ds1, tPara);//工商公司名称
                            break;
                        case "sale":
                            ds1 = OneSaleSelect(v_dr, TableName1, ds1, new string[] { "" });
                            break;
                        case "salearea":
                            ds1 = BusiAreaSelect(v_dr, TableName1, ds1, tPara);//业务范围
                            break;
                        case "provice":
                            ds1 = OneProviceSelect1(v_dr, TableName1, ds1, tPara);//省份
                            break;
                        case "city":
                            ds1 = OneCitySelect1(v_dr, TableName1, ds1, tPara);//城市
                            break;
                    }
                    break;
                #endregion

                #region 海报定义
                // From here on, the poster, order and return screens each repeat the same nine-box
                // mapping. A change to one screen's lists does not carry over to the others.
                case "frmposter":
                    switch ((BoxName).ToLower())
                    {
                        case "disckind":
                            //结账方式
                            ds1 = DisckindSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "accountkind":
                            //优惠种类
                            ds1 = AccountkindSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "brand":
                            // 品牌
                            ds1 = BrandSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "company":
                            // 工商单位
                            ds1 = AllCorpCompanySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "sale":
                            // 业务员
                            ds1 = OneSaleSelect(v_dr, TableName1, ds1, new string[] { "" });
                            break;
                        case "devright":
                            //开发权限
                            ds1 = DevRightSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "cumgroup":
                            // 客户群
                            ds1 = CompanyGroupSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "salearea":
                            // 业务范围
                            ds1 = SaleAreaSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "payment":
                            //结算方式
                            ds1 = PaymentSelect(v_dr, TableName1, ds1, tPara);
                            break;
                    }
                    break;
                #endregion

                #region 海报定义确认
                case "frmposteraffirm":
                    switch ((BoxName).ToLower())
                    {
                        case "disckind":
                            //结账方式
                            ds1 = DisckindSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "accountkind":
                            //优惠种类
                            ds1 = AccountkindSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "brand":
                            // 品牌
                            ds1 = BrandSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "company":
                            // 工商单位
                            ds1 = AllCorpCompanySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "sale":
                            // 业务员
                            ds1 = OneSaleSelect(v_dr, TableName1, ds1, new string[] { "" });
                            break;
                        case "devright":
                            //开发权限
                            ds1 = DevRightSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "cumgroup":
                            // 客户群
                            ds1 = CompanyGroupSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "salearea":
                            // 业务范围
                            ds1 = SaleAreaSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "payment":
                            //结算方式
                            ds1 = PaymentSelect(v_dr, TableName1, ds1, tPara);
                            break;
                    }
                    break;
                #endregion

                #region 海报发送
                case "frmpostersend":
                    switch ((BoxName).ToLower())
                    {
                        case "disckind":
                            //结账方式
                            ds1 = DisckindSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "accountkind":
                            //优惠种类
                            ds1 = AccountkindSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "brand":
                            // 品牌
                            ds1 = BrandSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "company":
                            // 工商单位
                            ds1 = AllCorpCompanySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "sale":
                            // 业务员
                            ds1 = OneSaleSelect(v_dr, TableName1, ds1, new string[] { "" });
                            break;
                        case "devright":
                            //开发权限
                            ds1 = DevRightSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "cumgroup":
                            // 客户群
                            ds1 = CompanyGroupSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "salearea":
                            // 业务范围
                            ds1 = SaleAreaSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "payment":
                            //结算方式
                            ds1 = PaymentSelect(v_dr, TableName1, ds1, tPara);
                            break;
                    }
                    break;
                #endregion

                #region   销售开单
                case "frmorders":
                    switch ((BoxName).ToLower())
                    {
                        case "disckind":
                            //结账方式
                            ds1 = DisckindSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "accountkind":
                            //优惠种类
                            ds1 = AccountkindSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "brand":
                            // 品牌
                            ds1 = BrandSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "company":
                            // 工商单位
                            ds1 = AllCorpCompanySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "sale":
                            // 业务员
                            ds1 = OneSaleSelect(v_dr, TableName1, ds1, new string[] { "" });
                            break;
                        case "devright":
                            //开发权限
                            ds1 = DevRightSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "cumgroup":
                            // 客户群
                            ds1 = CompanyGroupSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "salearea":
                            // 业务范围
                            ds1 = SaleAreaSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "payment":
                            //结算方式
                            ds1 = PaymentSelect(v_dr, TableName1, ds1, tPara);
                            break;
                    }
                    break;
                #endregion

                #region   订单复核
                case "frmorderverify":
                    switch ((BoxName).ToLower())
                    {
                        case "disckind":
                            //结账方式
                            ds1 = DisckindSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "accountkind":
                            //优惠种类
                            ds1 = AccountkindSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "brand":
                            // 品牌
                            ds1 = BrandSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "company":
                            // 工商单位
                            ds1 = AllCorpCompanySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "sale":
                            // 业务员
                            ds1 = OneSaleSelect(v_dr, TableName1, ds1, new string[] { "" });
                            break;
                        case "devright":
                            //开发权限
                            ds1 = DevRightSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "cumgroup":
                            // 客户群
                            ds1 = CompanyGroupSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "salearea":
                            // 业务范围
                            ds1 = SaleAreaSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "payment":
                            //结算方式
                            ds1 = PaymentSelect(v_dr, TableName1, ds1, tPara);
                            break;
                    }
                    break;
                #endregion

                #region   订单转销售单
                case "frmorderonoff":
                    switch ((BoxName).ToLower())
                    {
                        case "disckind":
                            //结账方式
                            ds1 = DisckindSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "accountkind":
                            //优惠种类
                            ds1 = AccountkindSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "brand":
                            // 品牌
                            ds1 = BrandSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "company":
                            // 工商单位
                            ds1 = AllCorpCompanySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "sale":
                            // 业务员
                            ds1 = OneSaleSelect(v_dr, TableName1, ds1, new string[] { "" });
                            break;
                        case "devright":
                            //开发权限
                            ds1 = DevRightSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "cumgroup":
                            // 客户群
                            ds1 = CompanyGroupSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "salearea":
                            // 业务范围
                            ds1 = SaleAreaSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "payment":
                            //结算方式
                            ds1 = PaymentSelect(v_dr, TableName1, ds1, tPara);
                            break;
                    }
                    break;
                #endregion

                #region   订单明细报表
                // This report adds product boxes ("series", "modelm", "colors", "prodkind_name")
                // on top of the order-screen set.
                case "frmorderdetailrept":
                    switch ((BoxName).ToLower())
                    {
                        case "disckind":
                            //结账方式
                            ds1 = DisckindSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "accountkind":
                            //优惠种类
                            ds1 = AccountkindSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "company":
                            // 工商单位
                            ds1 = AllCorpCompanySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "devright":
                            //开发权限
                            ds1 = DevRightSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "cumgroup":
                            // 客户群
                            ds1 = CompanyGroupSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "salearea":
                            // 业务范围 
                            ds1 = SaleAreaSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "sale":
                            // 业务员
                            ds1 = OneSaleSelect(v_dr, TableName1, ds1, new string[] { "" });
                            break;
                        case "brand":
                            //品牌
                            ds1 = BrandSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "series":
                            //系列
                            ds1 = SeriesSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "modelm":
                            //型号
                            ds1 = ModelSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "colors":
                            //颜色
                            ds1 = ColorsSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "payment":
                            //结算方式
                            ds1 = PaymentSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "prodkind_name":
                            //产品类名
                            ds1 = ProdKindSelect1(v_dr, TableName1, ds1, tPara);
                            break;
                    }
                    break;
                #endregion

                #region   销售订单转拷贝发票
                case "frmcvtortopei":
                    switch ((BoxName).ToLower())
                    {
                        case "disckind":
                            //结账方式
                            ds1 = DisckindSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "accountkind":
                            //优惠种类
                            ds1 = AccountkindSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "brand":
                            // 品牌
                            ds1 = BrandSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "company":
                            // 工商单位
                            ds1 = AllCorpCompanySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "sale":
                            // 业务员
                            ds1 = OneSaleSelect(v_dr, TableName1, ds1, new string[] { "" });
                            break;
                        case "devright":
                            //开发权限
                            ds1 = DevRightSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "cumgroup":
                            // 客户群
                            ds1 = CompanyGroupSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "salearea":
                            // 业务范围
                            ds1 = SaleAreaSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "payment":
                            //结算方式
                            ds1 = PaymentSelect(v_dr, TableName1, ds1, tPara);
                            break;
                    }
                    break;
                #endregion

                #region   销售退货行商品明细
                case "frmpaigood":
                    switch ((BoxName).ToLower())
                    {
                        case "disckind":
                            //结账方式
                            ds1 = DisckindSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "accountkind":
                            //优惠种类
                            ds1 = AccountkindSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "brand":
                            // 品牌
                            ds1 = BrandSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "company":
                            // 工商单位
                            ds1 = AllCorpCompanySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "sale":
                            // 业务员
                            ds1 = OneSaleSelect(v_dr, TableName1, ds1, new string[] { "" });
                            break;
                        case "devright":
                            //开发权限
                            ds1 = DevRightSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "cumgroup":
                            // 客户群
                            ds1 = CompanyGroupSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "salearea":
                            // 业务范围
                            ds1 = SaleAreaSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "payment":
                            //结算方式
                            ds1 = PaymentSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "stock":
                            //仓库
                            ds1 = StockSelect(v_dr, TableName1, ds1, tPara);
                            break;
                    }
                    break;
                #endregion

                #region   销售退货处理完成
                case "frmpeigdfinish":
                    switch ((BoxName).ToLower())
                    {
                        case "disckind":
                            //结账方式
                            ds1 = DisckindSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "accountkind":
                            //优惠种类
                            ds1 = AccountkindSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "brand":
                            // 品牌
                            ds1 = BrandSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "company":
                            // 工商单位
                            ds1 = AllCorpCompanySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "sale":
                            // 业务员
                            ds1 = OneSaleSelect(v_dr, TableName1, ds1, new string[] { "" });
                            break;
                        case "devright":
                            //开发权限
                            ds1 = DevRightSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "cumgroup":
                            // 客户群
                            ds1 = CompanyGroupSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "salearea":
                            // 业务范围
                            ds1 = SaleAreaSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "payment":
                            //结算方式
                            ds1 = PaymentSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "stock":
                            //仓库
                            ds1 = StockSelect(v_dr, TableName1, ds1, tPara);
                            break;
                    }
                    break;
                #endregion

                #region   销售退货行商品明细邮寄
                // Unlike the screens before and after it, this screen has no "payment" or "stock"
                // box, so those names return null here.
                case "frmpeigdsendcancel":
                    switch ((BoxName).ToLower())
                    {
                        case "disckind":
                            //结账方式
                            ds1 = DisckindSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "accountkind":
                            //优惠种类
                            ds1 = AccountkindSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "brand":
                            // 品牌
                            ds1 = BrandSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "company":
                            // 工商单位
                            ds1 = AllCorpCompanySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "sale":
                            // 业务员
                            ds1 = OneSaleSelect(v_dr, TableName1, ds1, new string[] { "" });
                            break;
                        case "devright":
                            //开发权限
                            ds1 = DevRightSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "cumgroup":
                            // 客户群
                            ds1 = CompanyGroupSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "salearea":
                            // 业务范围
                            ds1 = SaleAreaSelect(v_dr, TableName1, ds1, tPara);
                            break;
                    }
                    break;
                #endregion

                #region   销售退货行商品明细完成物流
                case "frmpeigdcompleteexpress":
                    switch ((BoxName).ToLower())
                    {
                        case "disckind":
                            //结账方式
                            ds1 = DisckindSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "accountkind":
                            //优惠种类
                            ds1 = AccountkindSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "brand":
                            // 品牌
                            ds1 = BrandSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "company":
                            // 工商单位
                            ds1 = AllCorpCompanySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "sale":
                            // 业务员
                            ds1 = OneSaleSelect(v_dr, TableName1, ds1, new string[] { "" });
                            break;
                        case "devright":
                            //开发权限
                            ds1 = DevRightSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "cumgroup":
                            // 客户群
                            ds1 = CompanyGroupSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "salearea":
                            // 业务范围
                            ds1 = SaleAreaSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "payment":
                            //结算方式
                            ds1 = PaymentSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "stock":
                            //仓库
                            ds1 = StockSelect(v_dr, TableName1, ds1, tPara);
                            break;
                    }
                    break;
                #endregion

                #region 取消发货
                // The shipping-cancel screens offer only five boxes. "disckind", "accountkind",
                // "salearea" and "payment" return null here.
                case "frmshipcancel":
                    switch ((BoxName).ToLower())
                    {
                        case "brand":
                            //品牌
                            ds1 = BrandSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "company":
                            //工商单位
                            ds1 = AllCorpCompanySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "sale":
                            // 业务员
                            ds1 = OneSaleSelect(v_dr, TableName1, ds1, new string[] { "" });
                            break;
                        case "cumgroup":
                            // 客户群
                            ds1 = CompanyGroupSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "devright":
                            //开发权限
                            ds1 = DevRightSelect(v_dr, TableName1, ds1, tPara);
                            break;
                    }
                    break;
                #endregion
                #region 取消发货完成
                case "frmshipcancelfinish":
                    switch ((BoxName).ToLower())
                    {
                        case "brand":
                            //品牌
                            ds1 = BrandSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "company":
                            //工商单位
                            ds1 = AllCorpCompanySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "sale":
                            // 业务员
                            ds1 = OneSaleSelect(v_dr, TableName1, ds1, new string[] { "" });
                            break;
                        case "cumgroup":
                            // 客户群
                            ds1 = CompanyGroupSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "devright":
                            //开发权限
                            ds1 = DevRightSelect(v_dr, TableName1, ds1, tPara);
                            break;
                    }
                    break;
                #endregion

                #region  销售退货
                case "frmbackgood":
                    switch ((BoxName).ToLower())
                    {
                        case "disckind":
                            //结账方式
                            ds1 = DisckindSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "accountkind":
                            //优惠种类
                            ds1 = AccountkindSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "brand":
                            // 品牌
                            ds1 = BrandSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "company":
                            // 工商单位
                            ds1 = AllCorpCompanySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "sale":
                            // 业务员
                            ds1 = OneSaleSelect(v_dr, TableName1, ds1, new string[] { "" });
                            break;
                        case "devright":
                            //开发权限
                            ds1 = DevRightSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "cumgroup":
                            // 客户群
                            ds1 = CompanyGroupSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "salearea":
                            // 业务范围
                            ds1 = SaleAreaSelect(v_dr, TableName1, ds1, tPara);
                            break;
                    }
                    break;
                #endregion

                #region   销售退货开始
                case "frmbackgoodstart":
                    switch ((BoxName).ToLower())
                    {
                        case "disckind":
                            //结账方式
                            ds1 = DisckindSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "accountkind":
                            //优惠种类
                            ds1 = AccountkindSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "brand":
                            // 品牌
                            ds1 = BrandSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "company":
                            // 工商单位
                            ds1 = AllCorpCompanySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "sale":
                            // 业务员
                            ds1 = OneSaleSelect(v_dr, TableName1, ds1, new string[] { "" });
                            break;
                        case "devright":
                            //开发权限
                            ds1 = DevRightSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "cumgroup":
                            // 客户群
                            ds1 = CompanyGroupSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "salearea":
                            // 业务范围
                            ds1 = SaleAreaSelect(v_dr, TableName1, ds1, tPara);
                            break;
                    }
                    break;
                #endregion
                #region 销售退货处理完成
                case "frmbackgoodfinish":
                    switch ((BoxName).ToLower())
                    {
                        case "disckind":
                            //结账方式
                            ds1 = DisckindSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "accountkind":
                            //优惠种类
                            ds1 = AccountkindSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "brand":
                            // 品牌
                            ds1 = BrandSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "company":
                            // 工商单位
                            ds1 = AllCorpCompanySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "sale":
                            // 业务员
                            ds1 = OneSaleSelect(v_dr, TableName1, ds1, new string[] { "" });
                            break;
                        case "cumgroup":
                            // 客户群
                            ds1 = CompanyGroupSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "devright":
                            //开发权限
                            ds1 = DevRightSelect(v_dr, TableName1, ds1, tPara);
                            break;
                    }
                    break;
                #endregion
                #region 销售退货验日期取消完成
                case "frmbackgdcheckcancel":
                    switch ((BoxName).ToLower())
                    {
                        case "disckind":
                            //结账方式
                            ds1 = DisckindSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "accountkind":
                            //优惠种类
                            ds1 = AccountkindSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "brand":
                            // 品牌
                            ds1 = BrandSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "company":
                            // 工商单位
                            ds1 = AllCorpCompanySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "sale":
                            // 业务员
                            ds1 = OneSaleSelect(v_dr, TableName1, ds1, new string[] { "" });
                            break;
                        case "cumgroup":
                            // 客户群
                            ds1 = CompanyGroupSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "devright":
                            //开发权限
                            ds1 = DevRightSelect(v_dr, TableName1, ds1, tPara);
                            break;
                    }
                    break;
                #endregion
                #region 销售退货取消
                case "frmbackgdcancel":
                    switch ((BoxName).ToLower())
                    {
                        case "brand":
                            // 品牌
                            ds1 = BrandSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "company":
                            // 工商单位
                            ds1 = AllCorpCompanySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "sale":
                            // 业务员
                            ds1 = OneSaleSelect(v_dr, TableName1, ds1, new string[] { "" });
                            break;
                        case "cumgroup":
                            // 客户群
                            ds1 = CompanyGroupSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "devright":
                            //开发权限
                            ds1 = DevRightSelect(v_dr, TableName1, ds1, tPara);
                            break;
                    }
                    break;
                #endregion
                #region 销售退货完成
                case "frmbackgdcancelfinish":
                    switch ((BoxName).ToLower())
                    {
                        case "brand":
                            // 品牌
                            ds1 = BrandSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "company":
                            // 工商单位
                            ds1 = AllCorpCompanySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "sale":
                            // 业务员
                            ds1 = OneSaleSelect(v_dr, TableName1, ds1, new string[] { "" });
                            break;
                        case "cumgroup":
                            // 客户群
                            ds1 = CompanyGroupSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "devright":
                            //开发权限
                            ds1 = DevRightSelect(v_dr, TableName1, ds1, tPara);
                            break;
                    }
                    break;
                #endregion

                #region  销售退货单明细报
                case "frmpeigddetailrept":
                    switch ((BoxName).ToLower())
                    {
                        case "disckind":
                            //结账方式
                            ds1 = DisckindSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "accountkind":
                            //优惠种类
                            ds1 = AccountkindSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        // "lnokind" is served only on this screen.
                        case "lnokind":
                            //业务单据类型
                            ds1 = LnokindSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "company":
                            // 工商单位
                            ds1 = AllCorpCompanySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "devright":
                            //开发权限
                            ds1 = DevRightSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "cumgroup":
                            // 客户群
                            ds1 = CompanyGroupSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "salearea":
                            // 业务范围
                            ds1 = SaleAreaSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "sale":
                            // 业务员
                            ds1 = OneSaleSelect(v_dr, TableName1, ds1, new string[] { "" });
                            break;
                        case "brand":
                            //品牌
                            ds1 = BrandSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "series":
                            //系列
                            ds1 = SeriesSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "modelm":
                            //型号
                            ds1 = ModelSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "colors":
                            //颜色
                            ds1 = ColorsSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "payment":
                            //结算方式
                            ds1 = PaymentSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "stock":
                            //仓库
                            ds1 = StockSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "prodkind_name":
                            //产品类名
                            ds1 = ProdKindSelect1(v_dr, TableName1, ds1, tPara);
                            break;
                    }
                    break;
                #endregion
                #region 退货退货明细报表
                case "frmreturndetailrept":
                    switch ((BoxName).ToLower())
                    {
                        case "disckind":
                            //结账方式
                            ds1 = DisckindSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "accountkind":
                            //优惠种类
                            ds1 = AccountkindSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "company":
                            // 工商单位
                            ds1 = AllCorpCompanySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "devright":
                            //开发权限
                            ds1 = DevRightSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "cumgroup":
                            // 客户群
                            ds1 = CompanyGroupSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "salearea":
                            // 业务范围
                            ds1 = SaleAreaSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "sale":
                            // 业务员
                            ds1 = OneSaleSelect(v_dr, TableName1, ds1, new string[] { "" });
                            break;
                        case "brand":
                            //品牌
                            ds1 = BrandSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "series":
                            //系列
                            ds1 = SeriesSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "modelm":
                            //型号
                            ds1 = ModelSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "colors":
                            //颜色
                            ds1 = ColorsSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "payment":
                            //结算方式
                            ds1 = PaymentSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "stock":
                            //仓库
                            ds1 = StockSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "prodkind_name":
                            //产品类名
                            ds1 = ProdKindSelect1(v_dr, TableName1, ds1, tPara);
                            break;
                    }
                    break;
                #endregion

                #region 订单转提货 ageorders
                // Only four boxes are wired for this screen, so the company and salesperson boxes
                // return null.
                case "frmageorders":
                    switch ((BoxName).ToLower())
                    {
                        case "disckind":
                            //结账方式
                            ds1 = DisckindSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "accountkind":
                            //优惠种类
                            ds1 = AccountkindSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "brand":
                            // 品牌
                            ds1 = BrandSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "devright":
                            //开发权限
                            ds1 = DevRightSelect(v_dr, TableName1, ds1, tPara);
                            break;
                    }
                    break;
                #endregion

                #region 销售订单转发票 frmfacorder
                case "frmfacorder":
                    switch ((BoxName).ToLower())
                    {
                        case "disckind":
                            //结账方式
                            ds1 = DisckindSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "accountkind":
                            //优惠种类
                            ds1 = AccountkindSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "brand":
                            // 品牌
                            ds1 = BrandSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "devright":
                            //开发权限
                            ds1 = DevRightSelect(v_dr, TableName1, ds1, tPara);
                            break;
                    }
                    break;
                #endregion

                #region   销售目标预算
                case "frmsalebudgettarget":
                    switch ((BoxName).ToLower())
                    {
                        case "cumgroup":
                            // 客户群
                            ds1 = CompanyGroupSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "brand":
                            // 品牌
                            ds1 = BrandSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "sale":
                            // 业务员
                            ds1 = OneSaleSelect(v_dr, TableName1, ds1, new string[] { "" });
                            break;
                    }
                    break;
                #endregion

                #region   销售目标
                case "frmsaletarget":
                    switch ((BoxName).ToLower())
                    {
                        case "cumgroup":
                            // 客户群
                            ds1 = CompanyGroupSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "brand":
                            // 品牌
                            ds1 = BrandSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "sale":
                            // 业务员
                            ds1 = OneSaleSelect(v_dr, TableName1, ds1, new string[] { "" });
                            break;
                    }
                    break;
                #endregion

                #region  应收帐款统计
                case "frmreceivablesrept":
                    switch ((BoxName).ToLower())
                    {
                        case "company":
                            //工商公司名称
                            ds1 = AllCorpCompanySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        // This screen names the area box "busiarea". It maps to the same
                        // BusiAreaSelect that other screens reach through "salearea".
                        case "busiarea":
                            //业务范围
                            ds1 = BusiAreaSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "provice":
                            //省份
                            ds1 = OneProviceSelect1(v_dr, TableName1, ds1, tPara);
                            break;
                        case "city":
                            //城市
                            ds1 = OneCitySelect1(v_dr, TableName1, ds1, tPara);
                            break;
                        case "sale":
                            // 业务员
                            ds1 = OneSaleSelect(v_dr, TableName1, ds1, new string[] { "" });
                            break;
                    }
                    break;
                #endregion

                #region   厂家发货明细表
                case "frmcorpprodindetail":
                    switch ((BoxName).ToLower())
                    {
                        case "stock":
                            //仓库
                            ds1 = StockSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "supplier":
                            //供应商
                            ds1 = SupplierSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "year":
                            //年款
                            ds1 = YearSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "brand":
                            //品牌
                            ds1 = BrandSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "series":
                            //系列
                            ds1 = SeriesSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "modelm":
                            //型号
                            ds1 = ModelSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "colors":
                            //颜色
                            ds1 = ColorsSelect(v_dr, TableName1, ds1, tPara);
                            break;
                    }
                    break;
                #endregion
                #region   销往门店产品明细表
                case "frmstraightsddetail":
                    switch ((BoxName).ToLower())
                    {
                        case "stock":
                            //仓库
                            ds1 = StockSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "busiarea":
                            //营销片区
                            ds1 = BusiAreaSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "busiprovice":
                            //销往省
                            ds1 = BusiProviceSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "busicity":
                            //销往市
                            ds1 = BusiCitySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "busicompany":
                            //销往公司名称
                            ds1 = BusiCompanySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "year":
                            //年款
                            ds1 = YearSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "brand":
                            //品牌
                            ds1 = BrandSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "series":
                            //系列
                            ds1 = SeriesSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "modelm":
                            //型号
                            ds1 = ModelSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "colors":
                            //颜色
                            ds1 = ColorsSelect(v_dr, TableName1, ds1, tPara);
                            break;
                    }
                    break;
                #endregion
                #region   销回门店产品明细表
                case "frmstraightbkdetail":
                    switch ((BoxName).ToLower())
                    {
                        case "stock":
                            //仓库
                            ds1 = StockSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "busiarea":
                            //营销片区
                            ds1 = BusiAreaSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "busiprovice":
                            //销往省
                            ds1 = BusiProviceSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "busicity":
                            //销往市
                            ds1 = BusiCitySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "busicompany":
                            //销往公司名称
                            ds1 = BusiCompanySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "year":
                            //年款
                            ds1 = YearSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "brand":
                            //品牌
                            ds1 = BrandSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "series":
                            //系列
                            ds1 = SeriesSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "modelm":
                            //型号
                            ds1 = ModelSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "colors":
                            //颜色
                            ds1 = ColorsSelect(v_dr, TableName1, ds1, tPara);
                            break;
                    }
                    break;
                #endregion
                #region   厂家发货库存汇总表
                case "frmcorpprodstoragesum":
                    switch ((BoxName).ToLower())
                    {
                        case "stock":
                            //仓库
                            ds1 = StockSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "year":
                            //年款
                            ds1 = YearSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "brand":
                            //品牌
                            ds1 = BrandSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        // Storage-summary screens use SeriesSelect2 for "series", while detail
                        // screens use SeriesSelect.
                        case "series":
                            //系列
                            ds1 = SeriesSelect2(v_dr, TableName1, ds1, tPara);
                            break;
                        case "modelm":
                            //型号
                            ds1 = ModelSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "colors":
                            //颜色
                            ds1 = ColorsSelect(v_dr, TableName1, ds1, tPara);
                            break;
                    }
                    break;
                #endregion
                #region   销往门店库存汇总表
                case "frmstraightstoragesum":
                    switch ((BoxName).ToLower())
                    {
                        case "company":
                            //公司名称
                            ds1 = AllCorpCompanySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "year":
                            //年款
                            ds1 = YearSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "brand":
                            //品牌
                            ds1 = BrandSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "series":
                            //系列
                            ds1 = SeriesSelect2(v_dr, TableName1, ds1, tPara);
                            break;
                        case "modelm":
                            //型号
                            ds1 = ModelSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "colors":
                            //颜色
                            ds1 = ColorsSelect(v_dr, TableName1, ds1, tPara);
                            break;
                    }
                    break;
                #endregion

                #region   品牌目标统计查询
                case "frmsalebrandbudgetrept":
                    switch ((BoxName).ToLower())
                    {
                        case "busiarea":
                            //营销片区
                            ds1 = BusiAreaSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "brand":
                            //品牌
                            ds1 = BrandSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "cumgroup":
                            //客户群
                            ds1 = CompanyGroupSelect(v_dr, TableName1, ds1, tPara);
                            break;
                    }
                    break;
                #endregion
                #region   品牌目标达成统计查询
                case "frmsalebrandtargetrept":
                    switch ((BoxName).ToLower())
                    {
                        case "busiarea":
                            //营销片区
                            ds1 = BusiAreaSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "brand":
                            //品牌
                            ds1 = BrandSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "cumgroup":
                            //客户群
                            ds1 = CompanyGroupSelect(v_dr, TableName1, ds1, tPara);
                            break;
                    }
                    break;
                #endregion
                #region   目标预算达成差异报表
                case "frmbudgetdifferept":
                    switch ((BoxName).ToLower())
                    {
                        // Here "salearea" maps to BusiAreaSelect, as on the pricing screens and
                        // unlike the order screens.
                        case "salearea":
                            //营销片区
                            ds1 = BusiAreaSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "brand":
                            //品牌
                            ds1 = BrandSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "cumgroup":
                            //客户群
                            ds1 = CompanyGroupSelect(v_dr, TableName1, ds1, tPara);
                            break;
                    }
                    break;
                #endregion
                #region   销售目标达成率报表
                case "frmtargetdifferept":
                    switch ((BoxName).ToLower())
                    {
                        case "salearea":
                            //营销片区
                            ds1 = BusiAreaSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "brand":
                            //品牌
                            ds1 = BrandSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "cumgroup":
                            //客户群
                            ds1 = CompanyGroupSelect(v_dr, TableName1, ds1, tPara);
                            break;
                    }
                    break;
                #endregion
                #region   产品成本价格统计
                case "frmprodcostprice":
                    switch ((BoxName).ToLower())
                    {
                        case "year":
                            //年款
                            ds1 = YearSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "prodkind":
                            //产品类别
                            ds1 = ProdKindSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "brand":
                            //品牌
                            ds1 = BrandSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "series":
                            //系列
                            ds1 = SeriesSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "modelm":
                            //型号
                            ds1 = ModelSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "colors":
                            //颜色
                            ds1 = ColorsSelect(v_dr, TableName1, ds1, tPara);
                            break;
                    }
                    break;
                #endregion
                #region   防盗标库存调拨
                case "frmskustockinitplacedts":
                    switch ((BoxName).ToLower())
                    {
                        case "stock":
                            //仓库
                            ds1 = StockSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "brand":
                            //品牌
                            ds1 = BrandSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "series":
                            //系列
                            ds1 = SeriesSelect(v_dr, TableName1, ds1, tPara);
                            break;
                    }
                    break;
                #endregion
                #region   一厂家产品订货汇总表
                case "frmonecompanyorder":
                    switch ((BoxName).ToLower())
                    {
                        // The "product*" box names have their own helpers, separate from the
                        // "year", "brand", "modelm" and "colors" helpers. Only "productkind"
                        // shares a helper with "prodkind": both use ProdKindSelect.
                        case "productyear":
                            //产品年款
                            ds1 = YearSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productbrand":
                            //产品品牌
                            ds1 = BrandSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productkind":
                            //产品类型
                            ds1 = ProdKindSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productmodel":
                            //产品型号
                            ds1 = ModelSelect(v_dr, TableName1, ds1, tPara);
                            break;
                    }
                    break;
                #endregion
                #region 年份订货品牌型号汇总报表
                case "frmageordersum":
                    switch ((BoxName).ToLower())
                    {
                        case "onecompany":
                            // 一厂家
                            ds1 = OneCompanySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productyear":
                            //产品年款
                            ds1 = YearSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productbrand":
                            //产品品牌
                            ds1 = BrandSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productkind":
                            //产品类型
                            ds1 = ProdKindSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productmodel":
                            //产品型号
                            ds1 = ModelSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productcolors":
                            //产品颜色
                            ds1 = ColorsSelect(v_dr, TableName1, ds1, tPara);
                            break;
                    }
                    break;
                #endregion
                #region  销售订单明细报表
                case "frmsaleorderdetail":
                    switch ((BoxName).ToLower())
                    {
                        case "onecompany":
                            // 一厂家
                            ds1 = OneCompanySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productyear":
                            //产品年款
                            ds1 = YearSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productbrand":
                            //产品品牌
                            ds1 = BrandSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productkind":
                            //产品类型
                            ds1 = ProdKindSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productmodel":
                            //产品型号
                            ds1 = ModelSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productcolors":
                            //产品颜色
                            ds1 = ColorsSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        // Unlike the order-entry screens, this salesperson box passes the caller's
                        // tPara through.
                        case "sale":
                            //业务员
                            ds1 = OneSaleSelect(v_dr, TableName1, ds1, tPara);
                            break;
                    }
                    break;
                #endregion
                #region 销售订单汇总报表
                case "frmsaleordersum":
                    switch ((BoxName).ToLower())
                    {
                        case "onecompany":
                            // 一厂家
                            ds1 = OneCompanySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productyear":
                            //产品年款
                            ds1 = YearSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productbrand":
                            //产品品牌
                            ds1 = BrandSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productkind":
                            //产品类型
                            ds1 = ProdKindSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productmodel":
                            //产品型号
                            ds1 = ModelSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productcolors":
                            //产品颜色
                            ds1 = ColorsSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "sale":
                            //业务员
                            ds1 = OneSaleSelect(v_dr, TableName1, ds1, tPara);
                            break;
                    }
                    break;
                #endregion
                #region  厂家入单查询
                case "frmcorpinno":
                    switch ((BoxName).ToLower())
                    {
                        case "supplier":
                            //供应商
                            ds1 = SupplierSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "stock":
                            //仓库
                            ds1 = StockSelect(v_dr, TableName1, ds1, tPara);
                            break;
                    }
                    break;
                #endregion
                #region 厂家入单核实查询
                case "frmcorpinnoverfify":
                    switch ((BoxName).ToLower())
                    {
                        case "supplier":
                            //供应商
                            ds1 = SupplierSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "stock":
                            //仓库
                            ds1 = StockSelect(v_dr, TableName1, ds1, tPara);
                            break;
                    }
                    break;
                #endregion
                #region 厂家出库查询
                case "frmcorpoutno":
                    switch ((BoxName).ToLower())
                    {
                        case "supplier":
                            //供应商
                            ds1 = SupplierSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "stock":
                            //仓库
                            ds1 = StockSelect(v_dr, TableName1, ds1, tPara);
                            break;
                    }
                    break;
                #endregion
                #region 采购审核
                case "frmpurcheck":
                    switch ((BoxName).ToLower())
                    {
                        case "supplier":
                            //供应商
                            ds1 = SupplierSelect(v_dr, TableName1, ds1, tPara);
                            break;
                    }
                    break;
                #endregion
                #region 采购出库
                case "frmcheckout":
                    switch ((BoxName).ToLower())
                    {
                        case "supplier":
                            //供应商
                            ds1 = SupplierSelect(v_dr, TableName1, ds1, tPara);
                            break;
                    }
                    break;
                #endregion
                #region 采购审核完成
                case "frmpurcheckfinish":
                    switch ((BoxName).ToLower())
                    {
                        case "supplier":
                            //供应商
                            ds1 = SupplierSelect(v_dr, TableName1, ds1, tPara);
                            break;
                    }
                    break;
                #endregion
                #region 出库完成
                case "frmcheckoutfinish":
                    switch ((BoxName).ToLower())
                    {
                        case "supplier":
                            //供应商
                            ds1 = SupplierSelect(v_dr, TableName1, ds1, tPara);
                            break;
                    }
                    break;
                #endregion
                #region  产品开单明细表
                case "frmmodelsum":
                    switch ((BoxName).ToLower())
                    {
                        case "productyear":
                            //产品年款
                            ds1 = YearSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productbrand":
                            //产品品牌
                            ds1 = BrandSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productkind":
                            //产品类型
                            ds1 = ProdKindSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productmodel":
                            //产品型号
                            ds1 = ModelSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productcolors":
                            //产品颜色
                            ds1 = ColorsSelect(v_dr, TableName1, ds1, tPara);
                            break;
                    }
                    break;
                #endregion
                #region 电话第三方抽访汇总表
                case "frmtelthrcompanysum":
                    switch ((BoxName).ToLower())
                    {
                        case "productyear":
                            //产品年款
                            ds1 = YearSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productbrand":
                            //产品品牌
                            ds1 = BrandSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productkind":
                            //产品类型
                            ds1 = ProdKindSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productmodel":
                            //产品型号
                            ds1 = ModelSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productcolors":
                            //产品颜色
                            ds1 = ColorsSelect(v_dr, TableName1, ds1, tPara);
                            break;
                    }
                    break;
                #endregion
                #region 一厂家导购员政策兑现查询
                case "frmclerkokreglook":
                    switch ((BoxName).ToLower())
                    {
                        case "onecompany":
                            //一厂家
                            ds1 = OneCompanySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "provice":
                            //省份
                            ds1 = OneProviceSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "city":
                            //城市
                            ds1 = OneCitySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "twocompany":
                            //二厂家
                            ds1 = TwoCompanySelect(v_dr, TableName1, ds1, tPara);
                            break;
                    }
                    break;
                #endregion
                #region 一厂家导购员政策兑现查询汇总
                case "frmclerkokregsum":
                    switch ((BoxName).ToLower())
                    {
                        case "onecompany":
                            //一厂家
                            ds1 = OneCompanySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "provice":
                            //省份
                            ds1 = OneProviceSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "city":
                            //城市
                            ds1 = OneCitySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "twocompany":
                            //二厂家
                            ds1 = TwoCompanySelect(v_dr, TableName1, ds1, tPara);
                            break;
                    }
                    break;
                #endregion
                #region 一厂家导购员未兑换查询
                case "frmclerknoreglook":
                    switch ((BoxName).ToLower())
                    {
                        case "onecompany":
                            //一厂家
                            ds1 = OneCompanySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "provice":
                            //省份
                            ds1 = OneProviceSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "city":
                            //城市
                            ds1 = OneCitySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "twocompany":
                            //二厂家
                            ds1 = TwoCompanySelect(v_dr, TableName1, ds1, tPara);
                            break;
                    }
                    break;
                #endregion
                #region 一厂家导购员未兑换查询汇总
                case "frmclerknoregsum":
                    switch ((BoxName).ToLower())
                    {
                        case "onecompany":
                            //一厂家
                            ds1 = OneCompanySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "provice":
                            //省份
                            ds1 = OneProviceSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "city":
                            //城市
                            ds1 = OneCitySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "twocompany":
                            //二厂家
                            ds1 = TwoCompanySelect(v_dr, TableName1, ds1, tPara);
                            break;
                    }
                    break;
                #endregion
                #region 一厂家导购员政策兑现错误查询
                case "frmokregerrdetail":
                    switch ((BoxName).ToLower())
                    {
                        case "onecompany":
                            //一厂家
                            ds1 = OneCompanySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "provice":
                            //省份
                            ds1 = OneProviceSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "city":
                            //城市
                            ds1 = OneCitySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "twocompany":
                            //二厂家
                            ds1 = TwoCompanySelect(v_dr, TableName1, ds1, tPara);
                            break;
                    }
                    break;
                #endregion
                #region 一厂家导购员政策未兑换错误查询
                case "frmnoregerrdetail":
                    switch ((BoxName).ToLower())
                    {
                        case "onecompany":
                            //一厂家
                            ds1 = OneCompanySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "provice":
                            //省份
                            ds1 = OneProviceSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "city":
                            //城市
                            ds1 = OneCitySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "twocompany":
                            //二厂家
                            ds1 = TwoCompanySelect(v_dr, TableName1, ds1, tPara);
                            break;
                    }
                    break;
                #endregion
                #region 导购员发送短信统计
                case "frmclerksmssum":
                    switch ((BoxName).ToLower())
                    {
                        case "onecompany":
                            //一厂家
                            ds1 = OneCompanySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "provice":
                            //省份
                            ds1 = OneProviceSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "city":
                            //城市
                            ds1 = OneCitySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "twocompany":
                            //二厂家
                            ds1 = TwoCompanySelect(v_dr, TableName1, ds1, tPara);
                            break;
                    }
                    break;
                #endregion
                #region 一厂家导购员年账查询
                case "frmageclerksmssum":
                    switch ((BoxName).ToLower())
                    {
                        case "onecompany":
                            //一厂家
                            ds1 = OneCompanySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "provice":
                            //省份
                            ds1 = OneProviceSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "city":
                            //城市
                            ds1 = OneCitySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "twocompany":
                            //二厂家
                            ds1 = TwoCompanySelect(v_dr, TableName1, ds1, tPara);
                            break;
                    }
                    break;
                #endregion

                #region 积分兑换查询
                case "frmwinningchange":
                    switch ((BoxName).ToLower())
                    {
                        case "onecompany":
                            //一厂家
                            ds1 = OneCompanySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        // "oasuser" maps to OneSaleSelect. The annual-account screens use
                        // "twooasuser" and TwoSaleSelect instead.
                        case "oasuser":
                            //操作人
                            ds1 = OneSaleSelect(v_dr, TableName1, ds1, tPara);
                            break;
                    }
                    break;
                #endregion
                #region 一厂家兑换汇总
                case "frmonecompanycvtsum":
                    switch ((BoxName).ToLower())
                    {
                        case "onecompany":
                            //一厂家
                            ds1 = OneCompanySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "oasuser":
                            //操作人
                            ds1 = OneSaleSelect(v_dr, TableName1, ds1, tPara);
                            break;
                    }
                    break;
                #endregion
                #region 导购员兑换明细查询
                case "frmclerkcvtwindetail":
                    switch ((BoxName).ToLower())
                    {
                        case "onecompany":
                            //一厂家
                            ds1 = OneCompanySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "provice":
                            //省份
                            ds1 = OneProviceSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "city":
                            //城市
                            ds1 = OneCitySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "twocompany":
                            //二厂家
                            ds1 = TwoCompanySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "oasuser":
                            //操作人
                            ds1 = OneSaleSelect(v_dr, TableName1, ds1, tPara);
                            break;
                    }
                    break;
                #endregion
                #region 导购员兑换明细汇总
                case "frmclerkcvtwinsum":
                    switch ((BoxName).ToLower())
                    {
                        case "onecompany":
                            //一厂家
                            ds1 = OneCompanySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "provice":
                            //省份
                            ds1 = OneProviceSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "city":
                            //城市
                            ds1 = OneCitySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "twocompany":
                            //二厂家
                            ds1 = TwoCompanySelect(v_dr, TableName1, ds1, tPara);
                            break;
                    }
                    break;
                #endregion
                #region 导购员明细按型号查询
                case "frmclerklookmodelsum":
                    switch ((BoxName).ToLower())
                    {
                        case "onecompany":
                            //一厂家
                            ds1 = OneCompanySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "provice":
                            //省份
                            ds1 = OneProviceSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "city":
                            //城市
                            ds1 = OneCitySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "twocompany":
                            //二厂家
                            ds1 = TwoCompanySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productyear":
                            //产品年款
                            ds1 = YearSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productbrand":
                            //产品品牌
                            ds1 = BrandSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productkind":
                            //产品类型
                            ds1 = ProdKindSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productmodel":
                            //产品型号
                            ds1 = ModelSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productcolors":
                            //产品颜色
                            ds1 = ColorsSelect(v_dr, TableName1, ds1, tPara);
                            break;
                    }
                    break;
                #endregion
                #region 一厂家年账兑换政策查询
                case "frmageclerkokreglook":
                    switch ((BoxName).ToLower())
                    {
                        case "onecompany":
                            //一厂家
                            ds1 = OneCompanySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "provice":
                            //省份
                            ds1 = OneProviceSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "city":
                            //城市
                            ds1 = OneCitySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "twocompany":
                            //二厂家
                            ds1 = TwoCompanySelect(v_dr, TableName1, ds1, tPara);
                            break;
                    }
                    break;
                #endregion
                #region 一厂家年账兑换政策查询汇总
                case "frmageclerkokregsum":
                    switch ((BoxName).ToLower())
                    {
                        case "onecompany":
                            //一厂家
                            ds1 = OneCompanySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "provice":
                            //省份
                            ds1 = OneProviceSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "city":
                            //城市
                            ds1 = OneCitySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "twocompany":
                            //二厂家
                            ds1 = TwoCompanySelect(v_dr, TableName1, ds1, tPara);
                            break;
                    }
                    break;
                #endregion
                #region 一厂家年账未兑换政策查询
                case "frmageclerknoreglook":
                    switch ((BoxName).ToLower())
                    {
                        case "onecompany":
                            //一厂家
                            ds1 = OneCompanySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "provice":
                            //省份
                            ds1 = OneProviceSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "city":
                            //城市
                            ds1 = OneCitySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "twocompany":
                            //二厂家
                            ds1 = TwoCompanySelect(v_dr, TableName1, ds1, tPara);
                            break;
                    }
                    break;
                #endregion
                #region 一厂家年账未兑换政策查询汇总
                case "frmageclerknoregsum":
                    switch ((BoxName).ToLower())
                    {
                        case "onecompany":
                            //一厂家
                            ds1 = OneCompanySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "provice":
                            //省份
                            ds1 = OneProviceSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "city":
                            //城市
                            ds1 = OneCitySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "twocompany":
                            //二厂家
                            ds1 = TwoCompanySelect(v_dr, TableName1, ds1, tPara);
                            break;
                    }
                    break;
                #endregion
                #region 导购员兑换明细查询
                case "frmconvertorder":
                    switch ((BoxName).ToLower())
                    {
                        case "onecompany":
                            //一厂家
                            ds1 = OneCompanySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "provice":
                            //省份
                            ds1 = OneProviceSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "city":
                            //城市
                            ds1 = OneCitySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "twocompany":
                            //二厂家
                            ds1 = TwoCompanySelect(v_dr, TableName1, ds1, tPara);
                            break;
                    }
                    break;
                #endregion
                #region 导购员年账兑换明细查询
                case "frmcvtorder":
                    switch ((BoxName).ToLower())
                    {
                        case "onecompany":
                            //一厂家
                            ds1 = OneCompanySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "provice":
                            //省份
                            ds1 = OneProviceSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "city":
                            //城市
                            ds1 = OneCitySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "twocompany":
                            //二厂家
                            ds1 = TwoCompanySelect(v_dr, TableName1, ds1, tPara);
                            break;
                    }
                    break;
                #endregion
                #region 导购员日报查询
                case "frmsmsdayrept":
                    switch ((BoxName).ToLower())
                    {
                        case "onecompany":
                            //一厂家
                            ds1 = OneCompanySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productyear":
                            //产品年款
                            ds1 = YearSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productbrand":
                            //产品品牌
                            ds1 = BrandSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productkind":
                            //产品类型
                            ds1 = ProdKindSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productmodel":
                            //产品型号
                            ds1 = ModelSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productcolors":
                            //产品颜色
                            ds1 = ColorsSelect(v_dr, TableName1, ds1, tPara);
                            break;
                    }
                    break;
                #endregion
                #region 导购员周报查询
                case "frmsmsweekrept":
                    switch ((BoxName).ToLower())
                    {
                        case "onecompany":
                            //一厂家
                            ds1 = OneCompanySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productyear":
                            //产品年款
                            ds1 = YearSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productbrand":
                            //产品品牌
                            ds1 = BrandSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productkind":
                            //产品类型
                            ds1 = ProdKindSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productmodel":
                            //产品型号
                            ds1 = ModelSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productcolors":
                            //产品颜色
                            ds1 = ColorsSelect(v_dr, TableName1, ds1, tPara);
                            break;
                    }
                    break;
                #endregion
                #region 导购员月报查询
                case "frmsmsmonthrept":
                    switch ((BoxName).ToLower())
                    {
                        case "onecompany":
                            //一厂家
                            ds1 = OneCompanySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productyear":
                            //产品年款
                            ds1 = YearSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productbrand":
                            //产品品牌
                            ds1 = BrandSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productkind":
                            //产品类型
                            ds1 = ProdKindSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productmodel":
                            //产品型号
                            ds1 = ModelSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productcolors":
                            //产品颜色
                            ds1 = ColorsSelect(v_dr, TableName1, ds1, tPara);
                            break;
                    }
                    break;
                #endregion
                #region 导购员积分排名查询
                case "frmsmsrankrept":
                    switch ((BoxName).ToLower())
                    {
                        case "onecompany":
                            //一厂家
                            ds1 = OneCompanySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productyear":
                            //产品年款
                            ds1 = YearSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productbrand":
                            //产品品牌
                            ds1 = BrandSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productkind":
                            //产品类型
                            ds1 = ProdKindSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productmodel":
                            //产品型号
                            ds1 = ModelSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productcolors":
                            //产品颜色
                            ds1 = ColorsSelect(v_dr, TableName1, ds1, tPara);
                            break;
                    }
                    break;
                #endregion
                #region 消费者后台管理
                case "frmconsumer":
                    switch ((BoxName).ToLower())
                    {
                        case "consumer":
                            //消费者名称
                            ds1 = ConsumerSelect(v_dr, TableName1, ds1, tPara,"消费者");
                            break;
                    }
                    break;
                #endregion
                #region 电商后台管理
                case "frmecomm":
                    switch ((BoxName).ToLower())
                    {
                        case "consumer":
                            //电商名称
                            ds1 = ConsumerSelect(v_dr, TableName1, ds1, tPara, "电商");
                            break;
                    }
                    break;
                #endregion
                #region 零售商后台管理
                case "frmretailer":
                    switch ((BoxName).ToLower())
                    {
                        case "consumer":
                            //零售商名称
                            ds1 = ConsumerSelect(v_dr, TableName1, ds1, tPara, "零售商");
                            break;
                    }
                    break;
                #endregion
                #region  代理商后台管理
                case "frmagent":
                    switch ((BoxName).ToLower())
                    {
                        case "consumer":
                            //代理商名称
                            ds1 = ConsumerSelect(v_dr, TableName1, ds1, tPara, "代理商");
                            break;
                    }
                    break;
                #endregion
                #region 手机号抽访明细表
                case "frmmobiledetail":
                    switch ((BoxName).ToLower())
                    {
                        case "onecompany":
                            //一厂家
                            ds1 = OneCompanySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "provice":
                            //省份
                            ds1 = OneProviceSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "city":
                            //城市
                            ds1 = OneCitySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "twocompany":
                            //二厂家
                            ds1 = TwoCompanySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productbrand":
                            //产品品牌
                            ds1 = BrandSelect(v_dr, TableName1, ds1, tPara);
                            break;
                    }
                    break;
                #endregion
                #region 年账手机号抽访明细表
                case "frmagemobiledetail":
                    switch ((BoxName).ToLower())
                    {
                        case "onecompany":
                            //一厂家
                            ds1 = OneCompanySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "provice":
                            //省份
                            ds1 = OneProviceSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "city":
                            //城市
                            ds1 = OneCitySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "twocompany":
                            //二厂家
                            ds1 = TwoCompanySelect(v_dr, TableName1, ds1, tPara);
                            break;
                    }
                    break;
                #endregion
                #region 奖励明细表
                case "frmprizedetail":
                    switch ((BoxName).ToLower())
                    {
                        case "productyear":
                            //产品年款
                            ds1 = YearSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productbrand":
                            //产品品牌
                            ds1 = BrandSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productkind":
                            //产品类型
                            ds1 = ProdKindSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productmodel":
                            //产品型号
                            ds1 = ModelSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productcolors":
                            //产品颜色
                            ds1 = ColorsSelect(v_dr, TableName1, ds1, tPara);
                            break;
                    }
                    break;
                #endregion
                #region 形象产品查询
                case "frmrepairprodlook":
                    switch ((BoxName).ToLower())
                    {
                        case "productyear":
                            //产品年款
                            ds1 = YearSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productbrand":
                            //产品品牌
                            ds1 = BrandSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productkind":
                            //产品类型
                            ds1 = ProdKindSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productmodel":
                            //产品型号
                            ds1 = ModelSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productcolors":
                            //产品颜色
                            ds1 = ColorsSelect(v_dr, TableName1, ds1, tPara);
                            break;
                    }
                    break;
                #endregion
                #region 维修原因查询
                case "frmrepairreasonlook":
                    switch ((BoxName).ToLower())
                    {
                        case "productyear":
                            //产品年款
                            ds1 = YearSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productbrand":
                            //产品品牌
                            ds1 = BrandSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productkind":
                            //产品类型
                            ds1 = ProdKindSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productmodel":
                            //产品型号
                            ds1 = ModelSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productcolors":
                            //产品颜色
                            ds1 = ColorsSelect(v_dr, TableName1, ds1, tPara);
                            break;
                    }
                    break;
                #endregion
                #region 按型号默契维修汇总报表
                case "frmmodelmrepairsum":
                    switch ((BoxName).ToLower())
                    {
                        case "productyear":
                            //产品年款
                            ds1 = YearSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productbrand":
                            //产品品牌
                            ds1 = BrandSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productkind":
                            //产品类型
                            ds1 = ProdKindSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productmodel":
                            //产品型号
                            ds1 = ModelSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productcolors":
                            //产品颜色
                            ds1 = ColorsSelect(v_dr, TableName1, ds1, tPara);
                            break;
                    }
                    break;
                #endregion

                #region 灯具求助要货开单统计表
                case "frmonecompanyasklampsum":
                    switch ((BoxName).ToLower())
                    {
                        case "onecompany":
                            // 一厂家
                            ds1 = OneCompanySelect(v_dr, TableName1, ds1, tPara);
                            break;
                    }
                    break;
                #endregion
                #region 灯具发货统计表
                case "frmlampsendsum":
                    switch ((BoxName).ToLower())
                    {
                        case "onecompany":
                            // 一厂家
                            ds1 = OneCompanySelect(v_dr, TableName1, ds1, tPara);
                            break;
                    }
                    break;
                #endregion
                #region 配件材料核实
                case "frmsuppmaterchek":
                    switch ((BoxName).ToLower())
                    {
                        case "supplier":
                            //供应商
                            ds1 = SupplierSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "onecompany":
                            // 一厂家
                            ds1 = OneCompanySelect(v_dr, TableName1, ds1, tPara);
                            break;
                    }
                    break;
                #endregion
                #region 灯具求助邮寄单统计表
                case "frmlampmailingchek":
                    switch ((BoxName).ToLower())
                    {
                        case "onecompany":
                            // 一厂家
                            ds1 = OneCompanySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "mailing":
                            //配件材料编码
                            ds1 = MailingSelect(v_dr, TableName1, ds1, tPara);
                            break;
                    }
                    break;
                #endregion
                #region 无求助灯具二厂家发货统计表
                case "frmnoasklamptwocompany":
                    switch ((BoxName).ToLower())
                    {
                        case "onecompany":
                            // 一厂家
                            ds1 = OneCompanySelect(v_dr, TableName1, ds1, tPara);
                            break;
                    }
                    break;
                #endregion

                #region 导购员开单明细表
                case "frmcorpsendmatesum":
                    switch ((BoxName).ToLower())
                    {
                        case "onecompany":
                            // 一厂家
                            ds1 = OneCompanySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "matebarcode":
                            //配件材料编码
                            ds1 = MateBarCodeSelect(v_dr, TableName1, ds1, tPara);
                            break;
                    }
                    break;
                #endregion
                #region 备注见一厂家
                case "frmonesendmatesum":
                    switch ((BoxName).ToLower())
                    {
                        case "onecompany":
                            // 一厂家
                            ds1 = OneCompanySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "matebarcode":
                            //配件材料编码
                            ds1 = MateBarCodeSelect(v_dr, TableName1, ds1, tPara);
                            break;
                    }
                    break;
                #endregion
                #region 备注见二厂家
                case "frmtwosendmatesum":
                    switch ((BoxName).ToLower())
                    {
                        case "onecompany":
                            // 一厂家
                            ds1 = OneCompanySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "matebarcode":
                            //配件材料编码
                            ds1 = MateBarCodeSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "provice":
                            //省份
                            ds1 = OneProviceSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "city":
                            //城市
                            ds1 = OneCitySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "twocompany":
                            //二厂家
                            ds1 = TwoCompanySelect(v_dr, TableName1, ds1, tPara);
                            break;
                    }
                    break;
                #endregion

                #region 灯具求助明细表
                case "frmlampno":
                    switch ((BoxName).ToLower())
                    {
                        case "onecompany":
                            // 一厂家
                            ds1 = OneCompanySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "provice":
                            //省份
                            ds1 = OneProviceSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "city":
                            //城市
                            ds1 = OneCitySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "twocompany":
                            //二厂家
                            ds1 = TwoCompanySelect(v_dr, TableName1, ds1, tPara);
                            break;
                    }
                    break;
                #endregion
                #region 灯具求助审核明细表
                case "frmlampaudidts":
                    switch ((BoxName).ToLower())
                    {
                        case "onecompany":
                            // 一厂家
                            ds1 = OneCompanySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "provice":
                            //省份
                            ds1 = OneProviceSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "city":
                            //城市
                            ds1 = OneCitySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "twocompany":
                            //二厂家
                            ds1 = TwoCompanySelect(v_dr, TableName1, ds1, tPara);
                            break;
                    }
                    break;
                #endregion
                #region 灯具发货明细表
                case "frmlampsend":
                    switch ((BoxName).ToLower())
                    {
                        case "onecompany":
                            // 一厂家
                            ds1 = OneCompanySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "provice":
                            //省份
                            ds1 = OneProviceSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "city":
                            //城市
                            ds1 = OneCitySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "twocompany":
                            //二厂家
                            ds1 = TwoCompanySelect(v_dr, TableName1, ds1, tPara);
                            break;
                    }
                    break;
                #endregion
                #region 灯具求助明细表
                case "frmlampaskdetail":
                    switch ((BoxName).ToLower())
                    {
                        case "onecompany":
                            // 一厂家
                            ds1 = OneCompanySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "provice":
                            //省份
                            ds1 = OneProviceSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "city":
                            //城市
                            ds1 = OneCitySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "twocompany":
                            //二厂家
                            ds1 = TwoCompanySelect(v_dr, TableName1, ds1, tPara);
                            break;
                    }
                    break;
                #endregion

                #region 厂家发货单BK
                case "frmcorpsdno":
                    switch ((BoxName).ToLower())
                    {
                        case "onecompany":
                            // 一厂家
                            ds1 = OneCompanySelect(v_dr, TableName1, ds1, tPara);
                            break;
                    }
                    break;
                #endregion
                #region 厂家发货单ZF
                case "frmcorpzfno":
                    switch ((BoxName).ToLower())
                    {
                        // On the ZF screens the "onecompany" box is served by ZeroCompanySelect,
                        // not OneCompanySelect. The same box name therefore returns a different
                        // list than on the matching BK screen.
                        case "onecompany":
                            // 一厂家
                            ds1 = ZeroCompanySelect(v_dr, TableName1, ds1, tPara);
                            break;
                    }
                    break;
                #endregion

                #region 形象品退BK
                case "frmfacbkno":
                    switch ((BoxName).ToLower())
                    {
                        case "onecompany":
                            // 一厂家
                            ds1 = OneCompanySelect(v_dr, TableName1, ds1, tPara);
                            break;
                    }
                    break;
                #endregion
                #region 形象品退ZF
                case "frmzfbkno":
                    switch ((BoxName).ToLower())
                    {
                        case "onecompany":
                            // 一厂家
                            ds1 = ZeroCompanySelect(v_dr, TableName1, ds1, tPara);
                            break;
                    }
                    break;
                #endregion
                #region 形象品发送单
                case "frmfacsdno":
                    switch ((BoxName).ToLower())
                    {
                        case "onecompany":
                            // 一厂家
                            ds1 = OneCompanySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "provice":
                            //省份
                            ds1 = OneProviceSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "city":
                            //城市
                            ds1 = OneCitySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "twocompany":
                            //二厂家
                            ds1 = TwoCompanySelect(v_dr, TableName1, ds1, tPara);
                            break;
                    }
                    break;
                #endregion
                #region 形象品退单
                case "frmretabkno":
                    switch ((BoxName).ToLower())
                    {
                        case "onecompany":
                            // 一厂家
                            ds1 = OneCompanySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "provice":
                            //省份
                            ds1 = OneProviceSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "city":
                            //城市
                            ds1 = OneCitySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "twocompany":
                            //二厂家
                            ds1 = TwoCompanySelect(v_dr, TableName1, ds1, tPara);
                            break;
                    }
                    break;
                #endregion

                #region 形象品发送明细表
                case "frmfacprodsddetail":
                    switch ((BoxName).ToLower())
                    {
                        case "onecompany":
                            // 一厂家
                            ds1 = OneCompanySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "provice":
                            //省份
                            ds1 = OneProviceSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "city":
                            //城市
                            ds1 = OneCitySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "twocompany":
                            //二厂家
                            ds1 = TwoCompanySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productyear":
                            //产品年款
                            ds1 = YearSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productbrand":
                            //产品品牌
                            ds1 = BrandSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productkind":
                            //产品类型
                            ds1 = ProdKindSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productmodel":
                            //产品型号
                            ds1 = ModelSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productcolors":
                            //产品颜色
                            ds1 = ColorsSelect(v_dr, TableName1, ds1, tPara);
                            break;
                    }
                    break;
                #endregion
                #region 形象品退明细表
                case "frmretaprodbkdetail":
                    switch ((BoxName).ToLower())
                    {
                        case "onecompany":
                            // 一厂家
                            ds1 = OneCompanySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "provice":
                            //省份
                            ds1 = OneProviceSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "city":
                            //城市
                            ds1 = OneCitySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "twocompany":
                            //二厂家
                            ds1 = TwoCompanySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productyear":
                            //产品年款
                            ds1 = YearSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productbrand":
                            //产品品牌
                            ds1 = BrandSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productkind":
                            //产品类型
                            ds1 = ProdKindSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productmodel":
                            //产品型号
                            ds1 = ModelSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productcolors":
                            //产品颜色
                            ds1 = ColorsSelect(v_dr, TableName1, ds1, tPara);
                            break;
                    }
                    break;
                #endregion
                #region 形象品发送退回统计表
                case "frmfacsellprodkindph":
                    switch ((BoxName).ToLower())
                    {
                        case "onecompany":
                            // 一厂家
                            ds1 = OneCompanySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productyear":
                            //产品年款
                            ds1 = YearSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productbrand":
                            //产品品牌
                            ds1 = BrandSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productkind":
                            //产品类型
                            ds1 = ProdKindSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productmodel":
                            //产品型号
                            ds1 = ModelSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productcolors":
                            //产品颜色
                            ds1 = ColorsSelect(v_dr, TableName1, ds1, tPara);
                            break;
                    }
                    break;
                #endregion

                #region 形象品退回发送统计表
                case "frmfacbackprodkindph":
                    switch ((BoxName).ToLower())
                    {
                        case "onecompany":
                            // 一厂家
                            ds1 = OneCompanySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productyear":
                            //产品年款
                            ds1 = YearSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productbrand":
                            //产品品牌
                            ds1 = BrandSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productkind":
                            //产品类型
                            ds1 = ProdKindSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productmodel":
                            //产品型号
                            ds1 = ModelSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productcolors":
                            //产品颜色
                            ds1 = ColorsSelect(v_dr, TableName1, ds1, tPara);
                            break;
                    }
                    break;
                #endregion
                #region 形象品退型号发批量和数量汇总表
                case "frmfacsellprodsum":
                    switch ((BoxName).ToLower())
                    {
                        case "onecompany":
                            // 一厂家
                            ds1 = OneCompanySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productyear":
                            //产品年款
                            ds1 = YearSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productbrand":
                            //产品品牌
                            ds1 = BrandSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productkind":
                            //产品类型
                            ds1 = ProdKindSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productmodel":
                            //产品型号
                            ds1 = ModelSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productcolors":
                            //产品颜色
                            ds1 = ColorsSelect(v_dr, TableName1, ds1, tPara);
                            break;
                    }
                    break;
                #endregion

                #region 形象品发送厂家分型号汇总表
                case "frmfacsellfacsum":
                    switch ((BoxName).ToLower())
                    {
                        case "onecompany":
                            // 一厂家
                            ds1 = OneCompanySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productyear":
                            //产品年款
                            ds1 = YearSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productbrand":
                            //产品品牌
                            ds1 = BrandSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productkind":
                            //产品类型
                            ds1 = ProdKindSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productmodel":
                            //产品型号
                            ds1 = ModelSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productcolors":
                            //产品颜色
                            ds1 = ColorsSelect(v_dr, TableName1, ds1, tPara);
                            break;
                    }
                    break;
                #endregion

                #region 形象品退回厂家分型号汇总表
                case "frmfacbackfacsum":
                    switch ((BoxName).ToLower())
                    {
                        case "onecompany":
                            // 一厂家
                            ds1 = OneCompanySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productyear":
                            //产品年款
                            ds1 = YearSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productbrand":
                            //产品品牌
                            ds1 = BrandSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productkind":
                            //产品类型
                            ds1 = ProdKindSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productmodel":
                            //产品型号
                            ds1 = ModelSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productcolors":
                            //产品颜色
                            ds1 = ColorsSelect(v_dr, TableName1, ds1, tPara);
                            break;
                    }
                    break;
                #endregion
                #region 形象品退型号发批量和数量汇总表
                case "frmfacbackprodsum":
                    switch ((BoxName).ToLower())
                    {
                        case "onecompany":
                            // 一厂家
                            ds1 = OneCompanySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productyear":
                            //产品年款
                            ds1 = YearSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productbrand":
                            //产品品牌
                            ds1 = BrandSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productkind":
                            //产品类型
                            ds1 = ProdKindSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productmodel":
                            //产品型号
                            ds1 = ModelSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productcolors":
                            //产品颜色
                            ds1 = ColorsSelect(v_dr, TableName1, ds1, tPara);
                            break;
                    }
                    break;
                #endregion

                #region 形象品发送退回统计表
                case "frmretasellprodsum":
                    switch ((BoxName).ToLower())
                    {
                        case "onecompany":
                            // 一厂家
                            ds1 = OneCompanySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "provice":
                            //省份
                            ds1 = OneProviceSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "city":
                            //城市
                            ds1 = OneCitySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "twocompany":
                            //二厂家
                            ds1 = TwoCompanySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productyear":
                            //产品年款
                            ds1 = YearSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productbrand":
                            //产品品牌
                            ds1 = BrandSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productkind":
                            //产品类型
                            ds1 = ProdKindSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productmodel":
                            //产品型号
                            ds1 = ModelSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productcolors":
                            //产品颜色
                            ds1 = ColorsSelect(v_dr, TableName1, ds1, tPara);
                            break;
                    }
                    break;
                #endregion
                #region 形象品退回发送退回统计表
                case "frmretasellretasum":
                    switch ((BoxName).ToLower())
                    {
                        case "onecompany":
                            // 一厂家
                            ds1 = OneCompanySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "provice":
                            //省份
                            ds1 = OneProviceSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "city":
                            //城市
                            ds1 = OneCitySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "twocompany":
                            //二厂家
                            ds1 = TwoCompanySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productyear":
                            //产品年款
                            ds1 = YearSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productbrand":
                            //产品品牌
                            ds1 = BrandSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productkind":
                            //产品类型
                            ds1 = ProdKindSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productmodel":
                            //产品型号
                            ds1 = ModelSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productcolors":
                            //产品颜色
                            ds1 = ColorsSelect(v_dr, TableName1, ds1, tPara);
                            break;
                    }
                    break;
                #endregion
                #region 形象品发送退单型号发批量和数量汇总表
                case "frmretabackprodsum":
                    switch ((BoxName).ToLower())
                    {
                        case "onecompany":
                            // 一厂家
                            ds1 = OneCompanySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "provice":
                            //省份
                            ds1 = OneProviceSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "city":
                            //城市
                            ds1 = OneCitySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "twocompany":
                            //二厂家
                            ds1 = TwoCompanySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productyear":
                            //产品年款
                            ds1 = YearSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productbrand":
                            //产品品牌
                            ds1 = BrandSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productkind":
                            //产品类型
                            ds1 = ProdKindSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productmodel":
                            //产品型号
                            ds1 = ModelSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productcolors":
                            //产品颜色
                            ds1 = ColorsSelect(v_dr, TableName1, ds1, tPara);
                            break;
                    }
                    break;
                #endregion
                #region 形象品退回发送退单型号发批量和数量汇总表
                case "frmretabackretasum":
                    switch ((BoxName).ToLower())
                    {
                        case "onecompany":
                            // 一厂家
                            ds1 = OneCompanySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "provice":
                            //省份
                            ds1 = OneProviceSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "city":
                            //城市
                            ds1 = OneCitySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "twocompany":
                            //二厂家
                            ds1 = TwoCompanySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productyear":
                            //产品年款
                            ds1 = YearSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productbrand":
                            //产品品牌
                            ds1 = BrandSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productkind":
                            //产品类型
                            ds1 = ProdKindSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productmodel":
                            //产品型号
                            ds1 = ModelSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productcolors":
                            //产品颜色
                            ds1 = ColorsSelect(v_dr, TableName1, ds1, tPara);
                            break;
                    }
                    break;
                #endregion
                #region 门柜订单查询汇总表
                case "frmareasellareasum":
                    switch ((BoxName).ToLower())
                    {
                        case "productyear":
                            //产品年款
                            ds1 = YearSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productbrand":
                            //产品品牌
                            ds1 = BrandSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productkind":
                            //产品类型
                            ds1 = ProdKindSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productmodel":
                            //产品型号
                            ds1 = ModelSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productcolors":
                            //产品颜色
                            ds1 = ColorsSelect(v_dr, TableName1, ds1, tPara);
                            break;
                    }
                    break;
                #endregion
                #region 年账形象品发送明细表
                case "frmageprodindetail":
                    switch ((BoxName).ToLower())
                    {
                        case "onecompany":
                            // 一厂家
                            ds1 = OneCompanySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productyear":
                            //产品年款
                            ds1 = YearSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productbrand":
                            //产品品牌
                            ds1 = BrandSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productkind":
                            //产品类型
                            ds1 = ProdKindSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productmodel":
                            //产品型号
                            ds1 = ModelSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productcolors":
                            //产品颜色
                            ds1 = ColorsSelect(v_dr, TableName1, ds1, tPara);
                            break;
                    }
                    break;
                #endregion
                #region 年账形象品退明细表
                case "frmageprodbkdetail":
                    switch ((BoxName).ToLower())
                    {
                        case "onecompany":
                            // 一厂家
                            ds1 = OneCompanySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productyear":
                            //产品年款
                            ds1 = YearSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productbrand":
                            //产品品牌
                            ds1 = BrandSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productkind":
                            //产品类型
                            ds1 = ProdKindSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productmodel":
                            //产品型号
                            ds1 = ModelSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productcolors":
                            //产品颜色
                            ds1 = ColorsSelect(v_dr, TableName1, ds1, tPara);
                            break;
                    }
                    break;
                #endregion
                #region 年账形象品发送明细表
                case "frmageprodsddetail":
                    switch ((BoxName).ToLower())
                    {
                        case "onecompany":
                            // 一厂家
                            ds1 = OneCompanySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "provice":
                            //省份
                            ds1 = OneProviceSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "city":
                            //城市
                            ds1 = OneCitySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "twocompany":
                            //二厂家
                            ds1 = TwoCompanySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productyear":
                            //产品年款
                            ds1 = YearSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productbrand":
                            //产品品牌
                            ds1 = BrandSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productkind":
                            //产品类型
                            ds1 = ProdKindSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productmodel":
                            //产品型号
                            ds1 = ModelSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productcolors":
                            //产品颜色
                            ds1 = ColorsSelect(v_dr, TableName1, ds1, tPara);
                            break;
                    }
                    break;
                #endregion
                #region 年账形象品退回明细表
                case "frmtraprodbkdetail":
                    switch ((BoxName).ToLower())
                    {
                        case "onecompany":
                            // 一厂家
                            ds1 = OneCompanySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "provice":
                            //省份
                            ds1 = OneProviceSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "city":
                            //城市
                            ds1 = OneCitySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "twocompany":
                            //二厂家
                            ds1 = TwoCompanySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productyear":
                            //产品年款
                            ds1 = YearSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productbrand":
                            //产品品牌
                            ds1 = BrandSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productkind":
                            //产品类型
                            ds1 = ProdKindSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productmodel":
                            //产品型号
                            ds1 = ModelSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productcolors":
                            //产品颜色
                            ds1 = ColorsSelect(v_dr, TableName1, ds1, tPara);
                            break;
                    }
                    break;
                #endregion
                #region 年账形象品发送退回统计表
                case "frmagesellprodsum":
                    switch ((BoxName).ToLower())
                    {
                        case "productyear":
                            //产品年款
                            ds1 = YearSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productbrand":
                            //产品品牌
                            ds1 = BrandSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productkind":
                            //产品类型
                            ds1 = ProdKindSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productmodel":
                            //产品型号
                            ds1 = ModelSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productcolors":
                            //产品颜色
                            ds1 = ColorsSelect(v_dr, TableName1, ds1, tPara);
                            break;
                    }
                    break;
                #endregion
                #region 年账形象品退回发送退回统计表
                case "frmagebackprodsum":
                    switch ((BoxName).ToLower())
                    {
                        case "productyear":
                            //产品年款
                            ds1 = YearSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productbrand":
                            //产品品牌
                            ds1 = BrandSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productkind":
                            //产品类型
                            ds1 = ProdKindSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productmodel":
                            //产品型号
                            ds1 = ModelSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productcolors":
                            //产品颜色
                            ds1 = ColorsSelect(v_dr, TableName1, ds1, tPara);
                            break;
                    }
                    break;
                #endregion
                #region 年账形象品发送退单型号发批量和数量汇总表
                case "frmtrasellprodsum":
                    switch ((BoxName).ToLower())
                    {
                        case "onecompany":
                            // 一厂家
                            ds1 = OneCompanySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "provice":
                            //省份
                            ds1 = OneProviceSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "city":
                            //城市
                            ds1 = OneCitySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "twocompany":
                            //二厂家
                            ds1 = TwoCompanySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productyear":
                            //产品年款
                            ds1 = YearSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productbrand":
                            //产品品牌
                            ds1 = BrandSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productkind":
                            //产品类型
                            ds1 = ProdKindSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productmodel":
                            //产品型号
                            ds1 = ModelSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productcolors":
                            //产品颜色
                            ds1 = ColorsSelect(v_dr, TableName1, ds1, tPara);
                            break;
                    }
                    break;
                #endregion
                #region 年账形象品退回发送退单型号发批量和数量汇总表
                case "frmtraselltrasum":
                    switch ((BoxName).ToLower())
                    {
                        case "onecompany":
                            // 一厂家
                            ds1 = OneCompanySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "provice":
                            //省份
                            ds1 = OneProviceSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "city":
                            //城市
                            ds1 = OneCitySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "twocompany":
                            //二厂家
                            ds1 = TwoCompanySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productyear":
                            //产品年款
                            ds1 = YearSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productbrand":
                            //产品品牌
                            ds1 = BrandSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productkind":
                            //产品类型
                            ds1 = ProdKindSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productmodel":
                            //产品型号
                            ds1 = ModelSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productcolors":
                            //产品颜色
                            ds1 = ColorsSelect(v_dr, TableName1, ds1, tPara);
                            break;
                    }
                    break;
                #endregion
                #region frmtrabackprodsum
                case "frmtrabackprodsum":
                    switch ((BoxName).ToLower())
                    {
                        case "onecompany":
                            // 一厂家
                            ds1 = OneCompanySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "provice":
                            //省份
                            ds1 = OneProviceSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "city":
                            //城市
                            ds1 = OneCitySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "twocompany":
                            //二厂家
                            ds1 = TwoCompanySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productyear":
                            //产品年款
                            ds1 = YearSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productbrand":
                            //产品品牌
                            ds1 = BrandSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productkind":
                            //产品类型
                            ds1 = ProdKindSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productmodel":
                            //产品型号
                            ds1 = ModelSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productcolors":
                            //产品颜色
                            ds1 = ColorsSelect(v_dr, TableName1, ds1, tPara);
                            break;
                    }
                    break;
                #endregion
                #region frmtrabacktrasum
                case "frmtrabacktrasum":
                    switch ((BoxName).ToLower())
                    {
                        case "onecompany":
                            // 一厂家
                            ds1 = OneCompanySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "provice":
                            //省份
                            ds1 = OneProviceSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "city":
                            //城市
                            ds1 = OneCitySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "twocompany":
                            //二厂家
                            ds1 = TwoCompanySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productyear":
                            //产品年款
                            ds1 = YearSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productbrand":
                            //产品品牌
                            ds1 = BrandSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productkind":
                            //产品类型
                            ds1 = ProdKindSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productmodel":
                            //产品型号
                            ds1 = ModelSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productcolors":
                            //产品颜色
                            ds1 = ColorsSelect(v_dr, TableName1, ds1, tPara);
                            break;
                    }
                    break;
                #endregion
                #region 消费者标签信息库存汇总报表
                case "frmonecompanystorage":
                    switch ((BoxName).ToLower())
                    {
                        case "productyear":
                            //产品年款
                            ds1 = YearSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productbrand":
                            //产品品牌
                            ds1 = BrandSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productkind":
                            //产品类型
                            ds1 = ProdKindSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productmodel":
                            //产品型号
                            ds1 = ModelSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productcolors":
                            //产品颜色
                            ds1 = ColorsSelect(v_dr, TableName1, ds1, tPara);
                            break;
                    }
                    break;
                #endregion

                #region 门柜订单查询汇总表
                case "frmonecompanystocksum":
                    switch ((BoxName).ToLower())
                    {
                        case "onecompany":
                            // 一厂家
                            ds1 = OneCompanySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productyear":
                            //产品年款
                            ds1 = YearSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productbrand":
                            //产品品牌
                            ds1 = BrandSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productkind":
                            //产品类型
                            ds1 = ProdKindSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productmodel":
                            //产品型号
                            ds1 = ModelSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productcolors":
                            //产品颜色
                            ds1 = ColorsSelect(v_dr, TableName1, ds1, tPara);
                            break;
                    }
                    break;
                #endregion
                #region 门柜订单查询汇总表
                case "frmageprodstoragesum":
                    switch ((BoxName).ToLower())
                    {
                        case "productyear":
                            //产品年款
                            ds1 = YearSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productbrand":
                            //产品品牌
                            ds1 = BrandSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productkind":
                            //产品类型
                            ds1 = ProdKindSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productmodel":
                            //产品型号
                            ds1 = ModelSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productcolors":
                            //产品颜色
                            ds1 = ColorsSelect(v_dr, TableName1, ds1, tPara);
                            break;
                    }
                    break;
                #endregion
                #region  厂家配置核实
                case "frmcorppdno":
                    switch ((BoxName).ToLower())
                    {
                        case "stock":
                            //仓库
                            ds1 = StockSelect(v_dr, TableName1, ds1, tPara);
                            break;
                    }
                    break;
                #endregion

                #region   厂家追回明细报表三方
                case "frmtagrecoverdetail":
                    switch ((BoxName).ToLower())
                    {
                        case "onecompany":
                            //一厂家
                            ds1 = OneCompanySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "provice":
                            //省份
                            ds1 = OneProviceSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "city":
                            //城市
                            ds1 = OneCitySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "twocompany":
                            //二厂家
                            ds1 = TwoCompanySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productyear":
                            //产品年款
                            ds1 = YearSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productbrand":
                            //产品品牌
                            ds1 = BrandSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productkind":
                            //产品类型
                            ds1 = ProdKindSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productmodel":
                            //产品型号
                            ds1 = ModelSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productcolors":
                            //产品颜色
                            ds1 = ColorsSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "oasuser":
                            //操作人
                            ds1 = OneSaleSelect(v_dr, TableName1, ds1, tPara);
                            break;
                    }
                    break;
                #endregion
                #region   年账厂家追回明细报表三方
                case "frmagetagrvdetail":
                    switch ((BoxName).ToLower())
                    {
                        // Annual-account screens such as this one have no "onecompany" box, so
                        // that name returns null here.
                        case "provice":
                            //省份
                            ds1 = OneProviceSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "city":
                            //城市
                            ds1 = OneCitySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "twocompany":
                            //二厂家
                            ds1 = TwoCompanySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productyear":
                            //产品年款
                            ds1 = YearSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productbrand":
                            //产品品牌
                            ds1 = BrandSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productkind":
                            //产品类型
                            ds1 = ProdKindSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productmodel":
                            //产品型号
                            ds1 = ModelSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productcolors":
                            //产品颜色
                            ds1 = ColorsSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        // "twooasuser" goes to TwoSaleSelect, not the OneSaleSelect used for
                        // "oasuser".
                        case "twooasuser":
                            //操作人
                            ds1 = TwoSaleSelect(v_dr, TableName1, ds1, tPara);
                            break;
                    }
                    break;
                #endregion
                #region   盘点厂家追回明细报表三方
                case "frmpdatagrvdetail":
                    switch ((BoxName).ToLower())
                    {
                        case "onecompany":
                            //一厂家
                            ds1 = OneCompanySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "provice":
                            //省份
                            ds1 = OneProviceSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "city":
                            //城市
                            ds1 = OneCitySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "twocompany":
                            //二厂家
                            ds1 = TwoCompanySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productyear":
                            //产品年款
                            ds1 = YearSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productbrand":
                            //产品品牌
                            ds1 = BrandSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productkind":
                            //产品类型
                            ds1 = ProdKindSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productmodel":
                            //产品型号
                            ds1 = ModelSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "oasuser":
                            //操作人
                            ds1 = OneSaleSelect(v_dr, TableName1, ds1, tPara);
                            break;
                    }
                    break;
                #endregion
                #region   厂家追回汇总报表三方
                case "frmtagrecoverprodsum":
                    switch ((BoxName).ToLower())
                    {
                        case "onecompany":
                            //一厂家
                            ds1 = OneCompanySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "provice":
                            //省份
                            ds1 = OneProviceSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "city":
                            //城市
                            ds1 = OneCitySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "twocompany":
                            //二厂家
                            ds1 = TwoCompanySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productyear":
                            //产品年款
                            ds1 = YearSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productbrand":
                            //产品品牌
                            ds1 = BrandSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productkind":
                            //产品类型
                            ds1 = ProdKindSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productmodel":
                            //产品型号
                            ds1 = ModelSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productcolors":
                            //产品颜色
                            ds1 = ColorsSelect(v_dr, TableName1, ds1, tPara);
                            break;
                    }
                    break;
                #endregion
                #region   盘点厂家追回汇总报表三方
                case "frmpdatagrvprodsum":
                    switch ((BoxName).ToLower())
                    {
                        case "onecompany":
                            //一厂家
                            ds1 = OneCompanySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "provice":
                            //省份
                            ds1 = OneProviceSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "city":
                            //城市
                            ds1 = OneCitySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "twocompany":
                            //二厂家
                            ds1 = TwoCompanySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productyear":
                            //产品年款
                            ds1 = YearSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productbrand":
                            //产品品牌
                            ds1 = BrandSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productkind":
                            //产品类型
                            ds1 = ProdKindSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productmodel":
                            //产品型号
                            ds1 = ModelSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productcolors":
                            //产品颜色
                            ds1 = ColorsSelect(v_dr, TableName1, ds1, tPara);
                            break;
                    }
                    break;
                #endregion
                #region   年账厂家追回汇总报表三方
                case "frmagetagrvprodsum":
                    switch ((BoxName).ToLower())
                    {
                        case "provice":
                            //省份
                            ds1 = OneProviceSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "city":
                            //城市
                            ds1 = OneCitySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "twocompany":
                            //二厂家
                            ds1 = TwoCompanySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productyear":
                            //产品年款
                            ds1 = YearSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productbrand":
                            //产品品牌
                            ds1 = BrandSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productkind":
                            //产品类型
                            ds1 = ProdKindSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productmodel":
                            //产品型号
                            ds1 = ModelSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productcolors":
                            //产品颜色
                            ds1 = ColorsSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "twooasuser":
                            //操作人
                            ds1 = TwoSaleSelect(v_dr, TableName1, ds1, tPara);
                            break;
                    }
                    break;
                #endregion
                #region   年账盘点厂家追回明细报表三方
                case "frmagepdatagrvdetail":
                    switch ((BoxName).ToLower())
                    {
                        case "provice":
                            //省份
                            ds1 = OneProviceSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "city":
                            //城市
                            ds1 = OneCitySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "twocompany":
                            //二厂家
                            ds1 = TwoCompanySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productyear":
                            //产品年款
                            ds1 = YearSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productbrand":
                            //产品品牌
                            ds1 = BrandSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productkind":
                            //产品类型
                            ds1 = ProdKindSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productmodel":
                            //产品型号
                            ds1 = ModelSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productcolors":
                            //产品颜色
                            ds1 = ColorsSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "twooasuser":
                            //操作人
                            ds1 = TwoSaleSelect(v_dr, TableName1, ds1, tPara);
                            break;
                    }
                    break;
                #endregion
                #region   年账盘点厂家追回汇总报表三方
                case "frmagepdatagrvprodsum":
                    switch ((BoxName).ToLower())
                    {
                        case "provice":
                            //省份
                            ds1 = OneProviceSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "city":
                            //城市
                            ds1 = OneCitySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "twocompany":
                            //二厂家
                            ds1 = TwoCompanySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productyear":
                            //产品年款
                            ds1 = YearSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productbrand":
                            //产品品牌
                            ds1 = BrandSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productkind":
                            //产品类型
                            ds1 = ProdKindSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productmodel":
                            //产品型号
                            ds1 = ModelSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productcolors":
                            //产品颜色
                            ds1 = ColorsSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "twooasuser":
                            //操作人
                            ds1 = TwoSaleSelect(v_dr, TableName1, ds1, tPara);
                            break;
                    }
                    break;
                #endregion
                #region   厂家追回明细报表三方
                case "frmfactagrvdetail":
                    switch ((BoxName).ToLower())
                    {
                        case "onecompany":
                            //一厂家
                            ds1 = OneCompanySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "provice":
                            //省份
                            ds1 = OneProviceSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "city":
                            //城市
                            ds1 = OneCitySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "twocompany":
                            //二厂家
                            ds1 = TwoCompanySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productyear":
                            //产品年款
                            ds1 = YearSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productbrand":
                            //产品品牌
                            ds1 = BrandSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productkind":
                            //产品类型
                            ds1 = ProdKindSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productmodel":
                            //产品型号
                            ds1 = ModelSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productcolors":
                            //产品颜色
                            ds1 = ColorsSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "oasuser":
                            //操作人
                            ds1 = OneSaleSelect(v_dr, TableName1, ds1, tPara);
                            break;
                    }
                    break;
                #endregion
                #region   厂家追回汇总报表三方
                case "frmfactagrvprodsum":
                    switch ((BoxName).ToLower())
                    {
                        case "onecompany":
                            //一厂家
                            ds1 = OneCompanySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "provice":
                            //省份
                            ds1 = OneProviceSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "city":
                            //城市
                            ds1 = OneCitySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "twocompany":
                            //二厂家
                            ds1 = TwoCompanySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productyear":
                            //产品年款
                            ds1 = YearSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productbrand":
                            //产品品牌
                            ds1 = BrandSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productkind":
                            //产品类型
                            ds1 = ProdKindSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productmodel":
                            //产品型号
                            ds1 = ModelSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productcolors":
                            //产品颜色
                            ds1 = ColorsSelect(v_dr, TableName1, ds1, tPara);
                            break;
                    }
                    break;
                #endregion

                #region  导购员开单统计表
                case "frmagesalesum":
                    switch ((BoxName).ToLower())
                    {
                        case "onecompany":
                            // 一厂家
                            ds1 = OneCompanySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productyear":
                            //产品年款
                            ds1 = YearSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productbrand":
                            //产品品牌
                            ds1 = BrandSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productkind":
                            //产品类型
                            ds1 = ProdKindSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productmodel":
                            //产品型号
                            ds1 = ModelSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productcolors":
                            //产品颜色
                            ds1 = ColorsSelect(v_dr, TableName1, ds1, tPara);
                            break;
                    }
                    break;
                #endregion
                #region   导购员退单统计表
                case "frmretasalesum":
                    switch ((BoxName).ToLower())
                    {
                        case "onecompany":
                            // 一厂家
                            ds1 = OneCompanySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "provice":
                            //省份
                            ds1 = OneProviceSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "city":
                            //城市
                            ds1 = OneCitySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "twocompany":
                            //二厂家
                            ds1 = TwoCompanySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productyear":
                            //产品年款
                            ds1 = YearSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productbrand":
                            //产品品牌
                            ds1 = BrandSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productkind":
                            //产品类型
                            ds1 = ProdKindSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productmodel":
                            //产品型号
                            ds1 = ModelSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productcolors":
                            //产品颜色
                            ds1 = ColorsSelect(v_dr, TableName1, ds1, tPara);
                            break;
                    }
                    break;
                #endregion
                #region 年账导购员开单月统计表
                case "frmagessmonth":
                    switch ((BoxName).ToLower())
                    {
                        case "onecompany":
                            // 一厂家
                            ds1 = OneCompanySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productyear":
                            //产品年款
                            ds1 = YearSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productbrand":
                            //产品品牌
                            ds1 = BrandSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productkind":
                            //产品类型
                            ds1 = ProdKindSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productmodel":
                            //产品型号
                            ds1 = ModelSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productcolors":
                            //产品颜色
                            ds1 = ColorsSelect(v_dr, TableName1, ds1, tPara);
                            break;
                    }
                    break;
                #endregion
                #region 年账导购员销售月统计表
                case "frmagesalemonth":
                    switch ((BoxName).ToLower())
                    {
                        case "onecompany":
                            // 一厂家
                            ds1 = OneCompanySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productyear":
                            //产品年款
                            ds1 = YearSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productbrand":
                            //产品品牌
                            ds1 = BrandSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productkind":
                            //产品类型
                            ds1 = ProdKindSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productmodel":
                            //产品型号
                            ds1 = ModelSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productcolors":
                            //产品颜色
                            ds1 = ColorsSelect(v_dr, TableName1, ds1, tPara);
                            break;
                    }
                    break;
                #endregion
                #region  年账导购员开单日统计表
                case "frmagesaleday":
                    switch ((BoxName).ToLower())
                    {
                        case "onecompany":
                            // 一厂家
                            ds1 = OneCompanySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productyear":
                            //产品年款
                            ds1 = YearSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productbrand":
                            //产品品牌
                            ds1 = BrandSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productkind":
                            //产品类型
                            ds1 = ProdKindSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productmodel":
                            //产品型号
                            ds1 = ModelSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productcolors":
                            //产品颜色
                            ds1 = ColorsSelect(v_dr, TableName1, ds1, tPara);
                            break;
                    }
                    break;
                #endregion
                #region 年账导购员销售退单月统计表
                case "frmretasalemonth":
                    switch ((BoxName).ToLower())
                    {
                        case "onecompany":
                            // 一厂家
                            ds1 = OneCompanySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "provice":
                            //省份
                            ds1 = OneProviceSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "city":
                            //城市
                            ds1 = OneCitySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "twocompany":
                            //二厂家
                            ds1 = TwoCompanySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productyear":
                            //产品年款
                            ds1 = YearSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productbrand":
                            //产品品牌
                            ds1 = BrandSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productkind":
                            //产品类型
                            ds1 = ProdKindSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productmodel":
                            //产品型号
                            ds1 = ModelSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productcolors":
                            //产品颜色
                            ds1 = ColorsSelect(v_dr, TableName1, ds1, tPara);
                            break;
                    }
                    break;
                #endregion
                #region 年账导购员销售退单日统计表
                case "frmretasaleday":
                    switch ((BoxName).ToLower())
                    {
                        case "onecompany":
                            // 一厂家
                            ds1 = OneCompanySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "provice":
                            //省份
                            ds1 = OneProviceSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "city":
                            //城市
                            ds1 = OneCitySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "twocompany":
                            //二厂家
                            ds1 = TwoCompanySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productyear":
                            //产品年款
                            ds1 = YearSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productbrand":
                            //产品品牌
                            ds1 = BrandSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productkind":
                            //产品类型
                            ds1 = ProdKindSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productmodel":
                            //产品型号
                            ds1 = ModelSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productcolors":
                            //产品颜色
                            ds1 = ColorsSelect(v_dr, TableName1, ds1, tPara);
                            break;
                    }
                    break;
                #endregion

                #region 年账导购员销售月统计表
                case "frmagesellmonth":
                    switch ((BoxName).ToLower())
                    {
                        case "onecompany":
                            // 一厂家
                            ds1 = OneCompanySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productyear":
                            //产品年款
                            ds1 = YearSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productbrand":
                            //产品品牌
                            ds1 = BrandSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productkind":
                            //产品类型
                            ds1 = ProdKindSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productmodel":
                            //产品型号
                            ds1 = ModelSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productcolors":
                            //产品颜色
                            ds1 = ColorsSelect(v_dr, TableName1, ds1, tPara);
                            break;
                    }
                    break;
                #endregion
                #region 年账导购员销售退单月统计表
                case "frmretasellmonth":
                    switch ((BoxName).ToLower())
                    {
                        case "onecompany":
                            // 一厂家
                            ds1 = OneCompanySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "provice":
                            //省份
                            ds1 = OneProviceSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "city":
                            //城市
                            ds1 = OneCitySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "twocompany":
                            //二厂家
                            ds1 = TwoCompanySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productyear":
                            //产品年款
                            ds1 = YearSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productbrand":
                            //产品品牌
                            ds1 = BrandSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productkind":
                            //产品类型
                            ds1 = ProdKindSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productmodel":
                            //产品型号
                            ds1 = ModelSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productcolors":
                            //产品颜色
                            ds1 = ColorsSelect(v_dr, TableName1, ds1, tPara);
                            break;
                    }
                    break;
                #endregion
                #region 年账导购员销售退单月统计表
                case "frmageretasalesum":
                    switch ((BoxName).ToLower())
                    {
                        case "onecompany":
                            // 一厂家
                            ds1 = OneCompanySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "provice":
                            //省份
                            ds1 = OneProviceSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "city":
                            //城市
                            ds1 = OneCitySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "twocompany":
                            //二厂家
                            ds1 = TwoCompanySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productyear":
                            //产品年款
                            ds1 = YearSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productbrand":
                            //产品品牌
                            ds1 = BrandSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productkind":
                            //产品类型
                            ds1 = ProdKindSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productmodel":
                            //产品型号
                            ds1 = ModelSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productcolors":
                            //产品颜色
                            ds1 = ColorsSelect(v_dr, TableName1, ds1, tPara);
                            break;
                    }
                    break;
                #endregion
                #region 年账导购员销售退单月统计表
                case "frmageretasalemonth":
                    switch ((BoxName).ToLower())
                    {
                        case "onecompany":
                            // 一厂家
                            ds1 = OneCompanySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "provice":
                            //省份
                            ds1 = OneProviceSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "city":
                            //城市
                            ds1 = OneCitySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "twocompany":
                            //二厂家
                            ds1 = TwoCompanySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productyear":
                            //产品年款
                            ds1 = YearSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productbrand":
                            //产品品牌
                            ds1 = BrandSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productkind":
                            //产品类型
                            ds1 = ProdKindSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productmodel":
                            //产品型号
                            ds1 = ModelSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productcolors":
                            //产品颜色
                            ds1 = ColorsSelect(v_dr, TableName1, ds1, tPara);
                            break;
                    }
                    break;
                #endregion
                #region 年账导购员销售退单月统计表
                case "frmageretasaleday":
                    switch ((BoxName).ToLower())
                    {
                        case "onecompany":
                            // 一厂家
                            ds1 = OneCompanySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "provice":
                            //省份
                            ds1 = OneProviceSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "city":
                            //城市
                            ds1 = OneCitySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "twocompany":
                            //二厂家
                            ds1 = TwoCompanySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productyear":
                            //产品年款
                            ds1 = YearSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productbrand":
                            //产品品牌
                            ds1 = BrandSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productkind":
                            //产品类型
                            ds1 = ProdKindSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productmodel":
                            //产品型号
                            ds1 = ModelSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productcolors":
                            //产品颜色
                            ds1 = ColorsSelect(v_dr, TableName1, ds1, tPara);
                            break;
                    }
                    break;
                #endregion
                #region  年账厂家返利报表
                case "frmtagagerebatesum":
                    switch ((BoxName).ToLower())
                    {
                        case "onecompany":
                            // 一厂家
                            ds1 = OneCompanySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productyear":
                            //产品年款
                            ds1 = YearSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productbrand":
                            //产品品牌
                            ds1 = BrandSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productkind":
                            //产品类型
                            ds1 = ProdKindSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productmodel":
                            //产品型号
                            ds1 = ModelSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productcolors":
                            //产品颜色
                            ds1 = ColorsSelect(v_dr, TableName1, ds1, tPara);
                            break;
                    }
                    break;
                #endregion
                #region   年账厂家退货返利报表
                case "frmtagretarebatesum":
                    switch ((BoxName).ToLower())
                    {
                        case "onecompany":
                            // 一厂家
                            ds1 = OneCompanySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "provice":
                            //省份
                            ds1 = OneProviceSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "city":
                            //城市
                            ds1 = OneCitySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "twocompany":
                            //二厂家
                            ds1 = TwoCompanySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productyear":
                            //产品年款
                            ds1 = YearSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productbrand":
                            //产品品牌
                            ds1 = BrandSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productkind":
                            //产品类型
                            ds1 = ProdKindSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productmodel":
                            //产品型号
                            ds1 = ModelSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productcolors":
                            //产品颜色
                            ds1 = ColorsSelect(v_dr, TableName1, ds1, tPara);
                            break;
                    }
                    break;
                #endregion
                #region  销售促销追溯
                case "frmsaletrick":
                    switch ((BoxName).ToLower())
                    {
                        case "onecompany":
                            // 一厂家
                            ds1 = OneCompanySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "provice":
                            //省份
                            ds1 = OneProviceSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "city":
                            //城市
                            ds1 = OneCitySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "twocompany":
                            //二厂家
                            ds1 = TwoCompanySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "sale":
                            //业务员
                            ds1 = OneSaleSelect(v_dr, TableName1, ds1, tPara);
                            break;
                    }
                    break;
                #endregion
                #region  形象品材料表
                case "frmfigurematerial":
                    switch ((BoxName).ToLower())
                    {
                        case "onecompany":
                            // 一厂家
                            ds1 = OneCompanySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "provice":
                            //省份
                            ds1 = OneProviceSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "city":
                            //城市
                            ds1 = OneCitySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "twocompany":
                            //二厂家
                            ds1 = TwoCompanySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "sale":
                            //业务员
                            ds1 = OneSaleSelect(v_dr, TableName1, ds1, tPara);
                            break;
                    }
                    break;
                #endregion
                #region  临时价格
                case "frmmarketprice":
                    switch ((BoxName).ToLower())
                    {
                        case "onecompany":
                            // 一厂家
                            ds1 = OneCompanySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "provice":
                            //省份
                            ds1 = OneProviceSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "city":
                            //城市
                            ds1 = OneCitySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "twocompany":
                            //二厂家
                            ds1 = TwoCompanySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "sale":
                            //业务员
                            ds1 = OneSaleSelect(v_dr, TableName1, ds1, tPara);
                            break;
                    }
                    break;
                #endregion
                #region  盘点导购员经销商库存报表
                case "frminventoryrepor":
                    switch ((BoxName).ToLower())
                    {
                        case "onecompany":
                            // 一厂家
                            ds1 = OneCompanySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "provice":
                            //省份
                            ds1 = OneProviceSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "city":
                            //城市
                            ds1 = OneCitySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "twocompany":
                            //二厂家
                            ds1 = TwoCompanySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "sale":
                            //业务员
                            ds1 = OneSaleSelect(v_dr, TableName1, ds1, tPara);
                            break;
                    }
                    break;
                #endregion
                #region   促销数量
                case "frmpromotion":
                    switch ((BoxName).ToLower())
                    {
                        case "onecompany":
                            // 一厂家
                            ds1 = OneCompanySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "provice":
                            //省份
                            ds1 = OneProviceSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "city":
                            //城市
                            ds1 = OneCitySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "twocompany":
                            //二厂家
                            ds1 = TwoCompanySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "sale":
                            //业务员
                            ds1 = OneSaleSelect(v_dr, TableName1, ds1, tPara);
                            break;
                    }
                    break;
                #endregion
                #region   教育培训
                case "frmtrain":
                    switch ((BoxName).ToLower())
                    {
                        case "onecompany":
                            // 一厂家
                            ds1 = OneCompanySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "provice":
                            //省份
                            ds1 = OneProviceSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "city":
                            //城市
                            ds1 = OneCitySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "twocompany":
                            //二厂家
                            ds1 = TwoCompanySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "sale":
                            //业务员
                            ds1 = OneSaleSelect(v_dr, TableName1, ds1, tPara);
                            break;
                    }
                    break;
                #endregion

                #region  终端应提产品查询
                case "frmvieproduct":
                    switch ((BoxName).ToLower())
                    {
                        case "onecompany":
                            // 一厂家
                            ds1 = OneCompanySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "provice":
                            //省份
                            ds1 = OneProviceSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "city":
                            //城市
                            ds1 = OneCitySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "twocompany":
                            //二厂家
                            ds1 = TwoCompanySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "sale":
                            //业务员
                            ds1 = OneSaleSelect(v_dr, TableName1, ds1, tPara);
                            break;
                    }
                    break;
                #endregion
                #region   更改提货单
                case "frmtwocompanychangejoin":
                    switch ((BoxName).ToLower())
                    {
                        case "onecompany":
                            // 一厂家
                            ds1 = OneCompanySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "provice":
                            //省份
                            ds1 = OneProviceSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "city":
                            //城市
                            ds1 = OneCitySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "twocompany":
                            //二厂家
                            ds1 = TwoCompanySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "sale":
                            //业务员
                            ds1 = OneSaleSelect(v_dr, TableName1, ds1, tPara);
                            break;
                    }
                    break;
                #endregion
                #region   标识缺失报表
                case "frmmarkchekbarerrdetail":
                    switch ((BoxName).ToLower())
                    {
                        case "onecompany":
                            // 一厂家
                            ds1 = OneCompanySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "provice":
                            //省份
                            ds1 = OneProviceSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "city":
                            //城市
                            ds1 = OneCitySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "twocompany":
                            //二厂家
                            ds1 = TwoCompanySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "sale":
                            //业务员
                            ds1 = OneSaleSelect(v_dr, TableName1, ds1, tPara);
                            break;
                    }
                    break;
                #endregion
                #region   呼叫中心错误报表
                case "frmgpssiterrdetail":
                    switch ((BoxName).ToLower())
                    {
                        case "onecompany":
                            // 一厂家
                            ds1 = OneCompanySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "provice":
                            //省份
                            ds1 = OneProviceSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "city":
                            //城市
                            ds1 = OneCitySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "twocompany":
                            //二厂家
                            ds1 = TwoCompanySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "sale":
                            //业务员
                            ds1 = OneSaleSelect(v_dr, TableName1, ds1, tPara);
                            break;
                    }
                    break;
                #endregion
                #region   业务员后台日报个人
                case "frmdailyreport":
                    switch ((BoxName).ToLower())
                    {
                        case "sale":
                            // 业务员
                            ds1 = OneSaleSelect(v_dr, TableName1, ds1, tPara);
                            break;
                    }
                    break;
                #endregion
                #region   导购员后台日报个人
                case "frmagedailyreport":
                    switch ((BoxName).ToLower())
                    {
                        // "twosale" maps to TwoSaleSelect, while "sale" elsewhere maps to
                        // OneSaleSelect.
                        case "twosale":
                            //导购员
                            ds1 = TwoSaleSelect(v_dr, TableName1, ds1, tPara);
                            break;
                    }
                    break;
                #endregion
                #region   一厂家满店达标明细查询
                case "frmonemendgddetail":
                    switch ((BoxName).ToLower())
                    {
                        case "onecompany":
                            // 一厂家
                            ds1 = OneCompanySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "provice":
                            //省份
                            ds1 = OneProviceSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "city":
                            //城市
                            ds1 = OneCitySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "twocompany":
                            //二厂家
                            ds1 = TwoCompanySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "sale":
                            //业务员
                            ds1 = OneSaleSelect(v_dr, TableName1, ds1, tPara);
                            break;
                    }
                    break;
                #endregion
                #region   年账一厂家满店达标明细查询
                case "frmagemendgddetail":
                    switch ((BoxName).ToLower())
                    {
                        case "provice":
                            //省份
                            ds1 = OneProviceSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "city":
                            //城市
                            ds1 = OneCitySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "twocompany":
                            //二厂家
                            ds1 = TwoCompanySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "twosale":
                            //导购员
                            ds1 = TwoSaleSelect(v_dr, TableName1, ds1, tPara);
                            break;
                    }
                    break;
                #endregion
                #region   一厂家满店达标汇总查询
                case "frmonemendgdsum":
                    switch ((BoxName).ToLower())
                    {
                        case "onecompany":
                            // 一厂家
                            ds1 = OneCompanySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "provice":
                            //省份
                            ds1 = OneProviceSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "city":
                            //城市
                            ds1 = OneCitySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "twocompany":
                            //二厂家
                            ds1 = TwoCompanySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "sale":
                            //业务员
                            ds1 = OneSaleSelect(v_dr, TableName1, ds1, tPara);
                            break;
                    }
                    break;
                #endregion
                #region   年账一厂家满店达标汇总查询
                case "frmagemendgdsum":
                    switch ((BoxName).ToLower())
                    {
                        case "provice":
                            //省份
                            ds1 = OneProviceSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "city":
                            //城市
                            ds1 = OneCitySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "twocompany":
                            //二厂家
                            ds1 = TwoCompanySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "twosale":
                            //导购员
                            ds1 = TwoSaleSelect(v_dr, TableName1, ds1, tPara);
                            break;
                    }
                    break;
                #endregion
                #region   厂家月度开单查询
                case "frmonemonthbilling":
                    switch ((BoxName).ToLower())
                    {
                        case "onecompany":
                            // 一厂家
                            ds1 = OneCompanySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productyear":
                            //产品年款
                            ds1 = YearSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productbrand":
                            //产品品牌
                            ds1 = BrandSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productkind":
                            //产品类型
                            ds1 = ProdKindSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productmodel":
                            //产品型号
                            ds1 = ModelSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productcolors":
                            //产品颜色
                            ds1 = ColorsSelect(v_dr, TableName1, ds1, tPara);
                            break;
                    }
                    break;
                #endregion
                #region   年账销售促销追溯
                case "frmagesaletrick":
                    switch ((BoxName).ToLower())
                    {
                        case "provice":
                            //省份
                            ds1 = OneProviceSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "city":
                            //城市
                            ds1 = OneCitySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "twocompany":
                            //二厂家
                            ds1 = TwoCompanySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "twosale":
                            //导购员
                            ds1 = TwoSaleSelect(v_dr, TableName1, ds1, tPara);
                            break;
                    }
                    break;
                #endregion
                #region   厂家进销存
                case "frmcorpinoutlist":
                    switch ((BoxName).ToLower())
                    {
                        case "stock":
                            //仓库
                            ds1 = StockSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productyear":
                            //产品年款
                            ds1 = YearSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productbrand":
                            //产品品牌
                            ds1 = BrandSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productkind":
                            //产品类型
                            ds1 = ProdKindSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productmodel":
                            //产品型号
                            ds1 = ModelSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productcolors":
                            //产品颜色
                            ds1 = ColorsSelect(v_dr, TableName1, ds1, tPara);
                            break;
                    }
                    break;
                #endregion

                #region 门店申请原核修正查看
                case "frmmenapplyverify":
                    switch ((BoxName).ToLower())
                    {
                        case "onecompany":
                            // 一厂家
                            ds1 = OneCompanySelect(v_dr, TableName1, ds1, tPara);
                            break;
                    }
                    break;
                #endregion

                #region 门店申请查看
                case "frmmenapplychek":
                    switch ((BoxName).ToLower())
                    {
                        case "onecompany":
                            // 一厂家
                            ds1 = OneCompanySelect(v_dr, TableName1, ds1, tPara);
                            break;
                    }
                    break;
                #endregion

                #region 品牌禁撤单时间设置
                case "frmretabarforbidliftset":
                    switch ((BoxName).ToLower())
                    {
                        case "productyear":
                            //产品年款
                            ds1 = YearSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productbrand":
                            //产品品牌
                            ds1 = BrandSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productkind":
                            //产品类型
                            ds1 = ProdKindSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productmodel":
                            //产品型号
                            ds1 = ModelSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productcolors":
                            //产品颜色
                            ds1 = ColorsSelect(v_dr, TableName1, ds1, tPara);
                            break;
                    }
                    break;
                #endregion
                #region 品牌禁撤单解除设置
                case "frmretabarliftdetail":
                    switch ((BoxName).ToLower())
                    {
                        case "onecompany":
                            // 一厂家
                            ds1 = OneCompanySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "provice":
                            //省份
                            ds1 = OneProviceSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "city":
                            //城市
                            ds1 = OneCitySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "twocompany":
                            //二厂家
                            ds1 = TwoCompanySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productyear":
                            //产品年款
                            ds1 = YearSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productbrand":
                            //产品品牌
                            ds1 = BrandSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productkind":
                            //产品类型
                            ds1 = ProdKindSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productmodel":
                            //产品型号
                            ds1 = ModelSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productcolors":
                            //产品颜色
                            ds1 = ColorsSelect(v_dr, TableName1, ds1, tPara);
                            break;
                    }
                    break;
                #endregion

                #region 扫描明细报表
                case "frmscandetail":
                    switch ((BoxName).ToLower())
                    {
                        case "onecompany":
                            // 一厂家
                            ds1 = OneCompanySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "provice":
                            //省份
                            ds1 = OneProviceSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "city":
                            //城市
                            ds1 = OneCitySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "twocompany":
                            //二厂家
                            ds1 = TwoCompanySelect(v_dr, TableName1, ds1, tPara);
                            break;
                    }
                    break;
                #endregion
                #region 导购员类型变更查询
                case "frmclerkusertype":
                    switch ((BoxName).ToLower())
                    {
                        case "onecompany":
                            // 一厂家
                            ds1 = OneCompanySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "provice":
                            //省份
                            ds1 = OneProviceSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "city":
                            //城市
                            ds1 = OneCitySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "twocompany":
                            //二厂家
                            ds1 = TwoCompanySelect(v_dr, TableName1, ds1, tPara);
                            break;
                    }
                    break;
                #endregion

                #region  导购员解锁查询
                case "frmclerkunlock":
                    switch ((BoxName).ToLower())
                    {
                        case "onecompany":
                            // 一厂家
                            ds1 = OneCompanySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "provice":
                            //省份
                            ds1 = OneProviceSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "city":
                            //城市
                            ds1 = OneCitySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "twocompany":
                            //二厂家
                            ds1 = TwoCompanySelect(v_dr, TableName1, ds1, tPara);
                            break;
                    }
                    break;
                #endregion

                #region 分配市场物料(总)
                case "frmallots":
                    switch ((BoxName).ToLower())
                    {
                        case "stock":
                            //仓库
                            ds1 = StockSelect(v_dr, TableName1, ds1, tPara);
                            break;
                    }
                    break;
                #endregion

                #region 分段达标配量计划(三方)
                case "frmcorpdistribu":
                    switch ((BoxName).ToLower())
                    {
                        // The box names here are spelled "fileter..." and only match when sent
                        // exactly that way. "fileterage" is served by OneCompanySelect and
                        // "fileterbrand" by BrandSelect.
                        case "filetercusttype":
                            //购买者类型
                            ds1 = FileterCustType(v_dr, TableName1, ds1, tPara);
                            break;
                        case "fileterage":
                            //年账
                            ds1 = OneCompanySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "fileterbrand":
                            //品牌
                            ds1 = BrandSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productyear":
                            //产品年款
                            ds1 = YearSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productbrand":
                            //产品品牌
                            ds1 = BrandSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productkind":
                            //产品类型
                            ds1 = ProdKindSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productmodel":
                            //产品型号
                            ds1 = ModelSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productcolors":
                            //产品颜色
                            ds1 = ColorsSelect(v_dr, TableName1, ds1, tPara);
                            break;
                    }
                    break;
                #endregion

                #region 分段达标配量计划(年账)
                case "frmagedistribu":
                    switch ((BoxName).ToLower())
                    {
                        case "filetercusttype":
                            //购买者类型
                            ds1 = FileterCustType(v_dr, TableName1, ds1, tPara);
                            break;
                        case "fileterage":
                            //年账
                            ds1 = OneCompanySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "fileterbrand":
                            //品牌
                            ds1 = BrandSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productyear":
                            //产品年款
                            ds1 = YearSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productbrand":
                            //产品品牌
                            ds1 = BrandSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productkind":
                            //产品类型
                            ds1 = ProdKindSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productmodel":
                            //产品型号
                            ds1 = ModelSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productcolors":
                            //产品颜色
                            ds1 = ColorsSelect(v_dr, TableName1, ds1, tPara);
                            break;
                    }
                    break;
                #endregion

                #region 分配市场物料(总)完成
                case "frmallotsfinish":
                    switch ((BoxName).ToLower())
                    {
                        case "stock":
                            //仓库
                            ds1 = StockSelect(v_dr, TableName1, ds1, tPara);
                            break;
                    }
                    break;
                #endregion

                #region 原厂会商定位置表
                case "frmmendorder":
                    switch ((BoxName).ToLower())
                    {
                        case "onecompany":
                            // 一厂家
                            ds1 = OneCompanySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "onecompanybrand":
                            // 一厂家
                            ds1 = OneCompanyBrandSelect(v_dr, TableName1, ds1, tPara);
                            break;
                    }
                    break;
                #endregion
                #region  部门考勤
                case "frmcorpattence":
                    switch ((BoxName).ToLower())
                    {
                        case "sale":
                            // 业务员
                            ds1 = OneSaleSelect(v_dr, TableName1, ds1, tPara);
                            break;
                    }
                    break;
                #endregion
                #region  厂家追回汇总报表三方
                case "frmoutstandingrept":
                    switch ((BoxName).ToLower())
                    {
                        case "company":
                            // 工商公司名称
                            ds1 = AllCorpCompanySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "devright":
                            //开发权限
                            ds1 = DevRightSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "busiarea":
                            // 营销片区
                            ds1 = BusiAreaSelect(v_dr, TableName1, ds1, tPara);
                            break;
                    }
                    break;
                #endregion
                #region  未完成单的明细表
                case "frmoutstandingdetail":
                    switch ((BoxName).ToLower())
                    {
                        case "sale":
                            // 业务员
                            ds1 = OneSaleSelect(v_dr, TableName1, ds1, new string[] { "" });
                            break;
                        case "saletype":
                            //客户类型
                            ds1 = SaleTypeSelectName(v_dr, TableName1, ds1, new string[] { "" });
                            break;
                        case "company":
                            // 工商公司名称
                            ds1 = AllCorpCompanySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "cumgroup":
                            // 客户群
                            ds1 = CompanyGroupSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "salearea":
                            // 营销片区
                            ds1 = SaleAreaSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "brand":
                            //品牌
                            ds1 = BrandSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "series":
                            //系列
                            ds1 = SeriesSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "optic":
                            //光部件
                            ds1 = OpticSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "delimonth":
                            //发货月份
                            ds1 = DeliMonthSelect(v_dr, TableName1, ds1, tPara);
                            break;
                    }
                    break;
                #endregion
                #region  品牌销售排名统计
                case "frmbrandsalerankrept":
                    switch ((BoxName).ToLower())
                    {
                        case "salearea":
                            // 营销片区
                            ds1 = SaleAreaSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "cumgroup":
                            // 客户群
                            ds1 = CompanyGroupSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "company":
                            // 工商公司名称
                            ds1 = AllCorpCompanySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "brand":
                            //品牌
                            ds1 = BrandSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "series":
                            //系列
                            ds1 = SeriesSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "optic":
                            //光部件
                            ds1 = OpticSelect(v_dr, TableName1, ds1, tPara);
                            break;
                    }
                    break;
                #endregion
                #region  公司销售额分析统计
                case "frmcompanysaleanalyserept":
                    switch ((BoxName).ToLower())
                    {
                        case "salearea":
                            // 营销片区
                            ds1 = SaleAreaSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "cumgroup":
                            // 客户群
                            ds1 = CompanyGroupSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "company":
                            // 工商公司名称
                            ds1 = AllCorpCompanySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "brand":
                            //品牌
                            ds1 = BrandSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "series":
                            //系列
                            ds1 = SeriesSelect(v_dr, TableName1, ds1, tPara);
                            break;
                    }
                    break;
                #endregion
                #region 品牌销售增长统计
                case "frmbrandsaleadvancerept":
                    switch ((BoxName).ToLower())
                    {
                        case "salearea":
                            // 营销片区
                            ds1 = SaleAreaSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "cumgroup":
                            // 客户群
                            ds1 = CompanyGroupSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "company":
                            // 工商公司名称
                            ds1 = AllCorpCompanySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "brand":
                            //品牌
                            ds1 = BrandSelect(v_dr, TableName1, ds1, tPara);
                            break;
                    }
                    break;
                #endregion
                #region 厂家库存汇总表
                case "frmmarkcorpprodstoragesum":
                    switch ((BoxName).ToLower())
                    {
                        case "brand":
                            // 品牌
                            ds1 = BrandSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "series":
                            //系列
                            ds1 = SeriesSelect2(v_dr, TableName1, ds1, tPara);
                            break;
                        case "modelm":
                            //型号
                            ds1 = ModelSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "colors":
                            //颜色
                            ds1 = ColorsSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "prodkind":
                            //产品类别
                            ds1 = ProdKindSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "productyear":
                            //产品年款
                            ds1 = YearSelect(v_dr, TableName1, ds1, tPara);
                            break;
                    }
                    break;
                #endregion
                #region  营销厂家库存明细表
                case "frmsalecorpprodstoragedetail":
                    switch ((BoxName).ToLower())
                    {
                        case "stock":
                            // 仓库
                            ds1 = StockSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        // This screen goes back to YearSelect1 for "year", the helper the product
                        // screen uses.
                        case "year":
                            // 年款
                            ds1 = YearSelect1(v_dr, TableName1, ds1, tPara);
                            break;
                        case "brand":
                            // 品牌
                            ds1 = BrandSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "series":
                            //系列
                            ds1 = SeriesSelect2(v_dr, TableName1, ds1, tPara);
                            break;
                        case "modelm":
                            //型号
                            ds1 = ModelSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "colors":
                            //颜色
                            ds1 = ColorsSelect(v_dr, TableName1, ds1, tPara);
                            break;
                    }
                    break;
                #endregion
                #region  公司信息查询
                case "frmcompanyinfoseek":
                    switch ((BoxName).ToLower())
                    {
                        case "company":
                            // 工商公司名称
                            ds1 = AllCorpCompanySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "provice":
                            // 省份
                            ds1 = OneProviceSelect1(v_dr, TableName1, ds1, tPara);
                            break;
                        case "city":
                            // 城市
                            ds1 = OneCitySelect1(v_dr, TableName1, ds1, tPara);
                            break;
                        case "salearea":
                            // 营销片区
                            ds1 = BusiAreaSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "sale":
                            // 业务员
                            ds1 = OneSaleSelect(v_dr, TableName1, ds1, new string[] { "" });
                            break;
                    }
                    break;
                #endregion
                #region
                case "frminvoicequery":
                    switch ((BoxName).ToLower())
                    {
                        case "brand":
                            // 品牌
                            ds1 = BrandSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "company":
                            // 工商公司名称
                            ds1 = AllCorpCompanySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "sale":
                            // 业务员
                            ds1 = OneSaleSelect(v_dr, TableName1, ds1, new string[] { "" });
                            break;
                        case "cumgroup":
                            // 客户群
                            ds1 = CompanyGroupSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "salearea":
                            // 营销片区
                            ds1 = SaleAreaSelect(v_dr, TableName1, ds1, tPara);
                            break;
                    }
                    break;
                #endregion
                #region  预约收货今天达成
                case "frmdaysaletargetresolvemonitor":
                    switch ((BoxName).ToLower())
                    {
                        case "sale":
                            // 业务员
                            ds1 = OneSaleSelect(v_dr, TableName1, ds1, new string[] { "" });
                            break;
                        case "salearea":
                            //营销片区
                            ds1 = BusiAreaSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "provice":
                            //省份
                            ds1 = OneProviceSelect1(v_dr, TableName1, ds1, tPara);
                            break;
                        case "city":
                            //城市
                            ds1 = OneCitySelect1(v_dr, TableName1, ds1, tPara);
                            break;
                    }
                    break;
                #endregion

                #region  预约收货本月达成
                case "frmmonthsaletargetresolve":
                    switch ((BoxName).ToLower())
                    {
                        case "sale":
                            // 业务员
                            ds1 = OneSaleSelect(v_dr, TableName1, ds1, new string[] { "" });
                            break;
                        case "salearea":
                            //营销片区
                            ds1 = BusiAreaSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "provice":
                            //省份
                            ds1 = OneProviceSelect1(v_dr, TableName1, ds1, tPara);
                            break;
                        case "city":
                            //城市
                            ds1 = OneCitySelect1(v_dr, TableName1, ds1, tPara);
                            break;
                    }
                    break;
                #endregion
                #region
                // The underscore survives lowering, so the "_dq" and "_fq" screens are separate
                // cases, each with its own copy of the mapping.
                case "frmdaysaletargetresolvemonitor_dq":
                    switch ((BoxName).ToLower())
                    {
                        case "sale":
                            // 业务员
                            ds1 = OneSaleSelect(v_dr, TableName1, ds1, new string[] { "" });
                            break;
                        case "salearea":
                            //营销片区
                            ds1 = BusiAreaSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "provice":
                            //省份
                            ds1 = OneProviceSelect1(v_dr, TableName1, ds1, tPara);
                            break;
                        case "city":
                            //城市
                            ds1 = OneCitySelect1(v_dr, TableName1, ds1, tPara);
                            break;
                    }
                    break;
                #endregion
                #region
                case "frmdaysaletargetresolvemonitor_fq":
                    switch ((BoxName).ToLower())
                    {
                        case "sale":
                            // 业务员
                            ds1 = OneSaleSelect(v_dr, TableName1, ds1, new string[] { "" });
                            break;
                        case "salearea":
                            //营销片区
                            ds1 = BusiAreaSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "provice":
                            //省份
                            ds1 = OneProviceSelect1(v_dr, TableName1, ds1, tPara);
                            break;
                        case "city":
                            //城市
                            ds1 = OneCitySelect1(v_dr, TableName1, ds1, tPara);
                            break;
                    }
                    break;
                #endregion
                #region 销售目标明细
                case "frmsaletargetdetail":
                    switch ((BoxName).ToLower())
                    {
                        case "brand":
                            // 品牌
                            ds1 = BrandSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "company":
                            // 工商公司名称
                            ds1 = AllCorpCompanyAndatentSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "salearea":
                            // 营销片区
                            ds1 = BusiAreaSelect(v_dr, TableName1, ds1, tPara);
                            break;
                    }
                    break;
                #endregion
                #region  销售目标总表
                case "frmsaletotalreport":
                    switch ((BoxName).ToLower())
                    {
                        case "brand":
                            // Only this screen uses BrandAddSelect for "brand".
                            ds1 = BrandAddSelect(v_dr, TableName1, ds1, tPara);
                            break;
                    }
                    break;
                #endregion
                #region  对账单查询
                case "frmcheckaccountquery":
                    switch ((BoxName).ToLower())
                    {
                        case "company":
                            //工商公司名称
                            ds1 = AllCorpCompanySelect(v_dr, TableName1, ds1, tPara);
                            break;
                    }
                    break;
                #endregion
                #region  厂家对账单查询
                // The trailing digit is part of the screen name, so this is a separate case from
                // "frmcheckaccountquery".
                case "frmcheckaccountquery1":
                    switch ((BoxName).ToLower())
                    {
                        case "company":
                            //工商公司名称
                            ds1 = AllCorpCompanySelect(v_dr, TableName1, ds1, tPara);
                            break;
                    }
                    break;
                #endregion
                #region  厂家对账单编辑
                case "frmcheckaccount":
                    switch ((BoxName).ToLower())
                    {
                        case "company":
                            //工商公司名称
                            ds1 = AllCorpCompanySelect(v_dr, TableName1, ds1, tPara);
                            break;
                    }
                    break;
                #endregion
                #region  厂家对账单下载
                case "frmcheckaccountdown":
                    switch ((BoxName).ToLower())
                    {
                        case "company":
                            //工商公司名称
                            ds1 = AllCorpCompanySelect(v_dr, TableName1, ds1, tPara);
                            break;
                    }
                    break;
                #endregion
                #region  入库专票开具登记
                case "frmstorageinsopen":
                    switch ((BoxName).ToLower())
                    {
                        case "company":
                            //工商公司名称
                            ds1 = AllCorpCompanySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "brand":
                            //品牌
                            ds1 = BrandSelect(v_dr, TableName1, ds1, tPara);
                            break;
                    }
                    break;
                #endregion
                #region  回款专票开具登记
                case "frmgatheringinaopen":
                    switch ((BoxName).ToLower())
                    {
                        case "company":
                            //工商公司名称
                            ds1 = AllCorpCompanySelect(v_dr, TableName1, ds1, tPara);
                            break;
                    }
                    break;
                #endregion
                #region  厂家开票填写
                case "frmvatbillinaopen":
                    switch ((BoxName).ToLower())
                    {
                        case "company":
                            //工商公司名称
                            ds1 = AllCorpCompanySelect(v_dr, TableName1, ds1, tPara);
                            break;
                    }
                    break;
                #endregion
                #region  定价管理
                case "frmpriceconfig":
                    switch ((BoxName).ToLower())
                    {
                        case "brand":
                            ds1 = BrandSelect(v_dr, TableName1, ds1, tPara);
                            break;
                    }
                    break;
                #endregion
                #region  新老代理商对账单接收开票查询
                case "frmnewoldstyle":
                    switch ((BoxName).ToLower())
                    {
                        case "company":
                            // "company" on this screen uses CompanySHSelect, unlike every other
                            // company box.
                            ds1 = CompanySHSelect(v_dr, TableName1, ds1, tPara);
                            break;
                    }
                    break;
                #endregion
                #region  业务员职能开支备案记录表
                case "frmsalesmaintainreport":
                    switch ((BoxName).ToLower())
                    {
                        case "brand":
                            // 品牌
                            ds1 = BrandSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "company":
                            // 工商单位
                            ds1 = AllCorpCompanyAndatentSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "salearea":
                            // 营销片区
                            ds1 = SaleAreaSelect(v_dr, TableName1, ds1, tPara);
                            break;
                    }
                    break;
                #endregion
                #region   申请单确认
                case "frmsalesmaintainconfire":
                    switch ((BoxName).ToLower())
                    {
                        case "brand":
                            // 品牌
                            ds1 = BrandSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "company":
                            // 工商单位
                            ds1 = AllCorpCompanyAndatentSelect(v_dr, TableName1, ds1, tPara);
                            break;
                    }
                    break;
                #endregion
                #region  订单审核
                case "frmsalesmaintainorder":
                    switch ((BoxName).ToLower())
                    {
                        case "brand":
                            // 品牌
                            ds1 = BrandSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "company":
                            // 工商单位
                            ds1 = AllCorpCompanyAndatentSelect(v_dr, TableName1, ds1, tPara);
                            break;
                    }
                    break;
                #endregion
                #region  申请单
                case "frmsalesmaintain":
                    switch ((BoxName).ToLower())
                    {
                        case "brand":
                            // 品牌
                            ds1 = BrandSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "company":
                            // 工商单位
                            ds1 = AllCorpCompanyAndatentSelect(v_dr, TableName1, ds1, tPara);
                            break;
                    }
                    break;
                #endregion

                #region  零售商、渠道商销售报表
                case "frmreportlssales":
                    switch ((BoxName).ToLower())
                    {
                        case "productyear":
                            //年款
                            ds1 = YearSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "brand_name":
                            //品牌
                            ds1 = BrandSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "prodseries_name":
                            //系列
                            ds1 = SeriesSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        // "product_id" is served by ProdKindSelect, the same helper as the kind
                        // boxes.
                        case "product_id":
                            //产品编码
                            ds1 = ProdKindSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "colors":
                            //颜色   
                            ds1 = ColorsDescript(v_dr, TableName1, ds1, tPara);
                            break;
                    }
                    break;
                #endregion
                #region  渠道客户消费单报表
                case "frmreportcustsales":
                    switch ((BoxName).ToLower())
                    {
                        case "brand":
                            // 品牌
                            ds1 = BrandSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "company":
                            // 工商单位
                            ds1 = AllCorpCompanySelect(v_dr, TableName1, ds1, tPara);
                            break;
                    }
                    break;
                #endregion
                #region  退款率初始化
                case "frmreturnrateinit":
                    switch ((BoxName).ToLower())
                    {
                        case "brand":
                            // 品牌
                            ds1 = BrandSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "company":
                            // 工商单位
                            ds1 = AllCorpCompanyAndatentSelect(v_dr, TableName1, ds1, tPara);
                            break;
                    }
                    break;
                #endregion
                #region   成品发货统计查询
                case "frmporderstoragerept":
                    switch ((BoxName).ToLower())
                    {
                        case "brand_name":
                            //品牌
                            ds1 = BrandSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "prodseries_name":
                            //系列
                            ds1 = SeriesSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "product_id":
                            //产品编码
                            ds1 = ProdKindSelect(v_dr, TableName1, ds1, tPara);
                            break;
                    }
                    break;
                #endregion
                #region  待完成明细
                case "frmstoragecomplatelist":
                    switch ((BoxName).ToLower())
                    {
                        case "product_id":
                            ds1 = ProdKindSelect(v_dr, TableName1, ds1, tPara);
                            break;
                    }
                    break;
                #endregion
                #region  退款率报表
                case "frmbdreturnrate":
                    switch ((BoxName).ToLower())
                    {
                        case "brand":
                            // 品牌
                            ds1 = BrandSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "company":
                            // 工商单位
                            ds1 = AllCorpCompanyAndatentSelect(v_dr, TableName1, ds1, tPara);
                            break;
                    }
                    break;
                #endregion

                #region  垫资提成
                case "frmcommissionset":
                    switch ((BoxName).ToLower())
                    {
                        case "brand":
                            // 品牌
                            ds1 = BrandSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "company":
                            // 工商单位
                            ds1 = AllCorpCompanyAndatentSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "salearea":
                            // 营销片区
                            ds1 = SaleAreaSelect(v_dr, TableName1, ds1, tPara);
                            break;
                    }
                    break;
                #endregion

                #region  发货订单
                case "frmpicknote":
                    switch ((BoxName).ToLower())
                    {
                        case "brand":
                            // 品牌
                            ds1 = BrandSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "company":
                            // 工商单位
                            ds1 = AllCorpCompanySelect(v_dr, TableName1, ds1, tPara);
                            break;
                    }
                    break;
                #endregion
                #region  批量拣货
                case "frmpickgroup":
                    switch ((BoxName).ToLower())
                    {
                        case "disckind":
                            //结账方式
                            ds1 = DisckindSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "accountkind":
                            //优惠种类
                            ds1 = AccountkindSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "brand":
                            // 品牌
                            ds1 = BrandSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "company":
                            // 工商单位
                            ds1 = AllCorpCompanySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "sale":
                            // 业务员
                            ds1 = OneSaleSelect(v_dr, TableName1, ds1, new string[] { "" });
                            break;
                        case "devright":
                            //开发权限
                            ds1 = DevRightSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "cumgroup":
                            // 客户群
                            ds1 = CompanyGroupSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "salearea":
                            // 业务范围
                            ds1 = SaleAreaSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "payment":
                            //结算方式
                            ds1 = PaymentSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "stock":
                            //仓库
                            ds1 = StockSelect(v_dr, TableName1, ds1, tPara);
                            break;
                    }
                    break;
                #endregion
                #region   考勤小助手-申请说明条件
                case "frminsattencedetail":
                    switch ((BoxName).ToLower())
                    {
                        case "sale":
                            // 业务员
                            ds1 = OneSaleSelect(v_dr, TableName1, ds1, tPara);
                            break;
                    }
                    break;
                #endregion
                #region  考勤小助手-日志查询
                case "frminssalevisitlog":
                    switch ((BoxName).ToLower())
                    {
                        case "sale":
                            // 业务员
                            ds1 = OneSaleSelect(v_dr, TableName1, ds1, tPara);
                            break;
                    }
                    break;
                #endregion

                #region  考勤小助手-拍照考核明细表
                case "frminsphotolog":
                    switch ((BoxName).ToLower())
                    {
                        // On the attendance-helper screens, "sale" maps to OneSaleSelect2 and
                        // "sale1" to OneSaleSelect, both with tPara.
                        case "sale":
                            // 业务员
                            ds1 = OneSaleSelect2(v_dr, TableName1, ds1, tPara);
                            break;
                        case "sale1":
                            // 业务员
                            ds1 = OneSaleSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "company":
                            // 工商单位
                            ds1 = AllCorpCompanySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "salearea":
                            // 营销片区
                            ds1 = BusiAreaSelect(v_dr, TableName1, ds1, tPara);
                            break;
                    }
                    break;
                #endregion
                #region   考勤小助手-形象图例出样明细
                case "frminsfiglog":
                    switch ((BoxName).ToLower())
                    {
                        case "sale":
                            // 业务员
                            ds1 = OneSaleSelect2(v_dr, TableName1, ds1, tPara);
                            break;
                        case "sale1":
                            // 业务员
                            ds1 = OneSaleSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "company":
                            // 工商单位
                            ds1 = AllCorpCompanySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "salearea":
                            // 营销片区
                            ds1 = BusiAreaSelect(v_dr, TableName1, ds1, tPara);
                            break;
                    }
                    break;
                #endregion
                #region  考勤小助手-现场库存明细
                case "frminsinventorylog":
                    switch ((BoxName).ToLower())
                    {
                        case "sale":
                            // 业务员
                            ds1 = OneSaleSelect2(v_dr, TableName1, ds1, tPara);
                            break;
                        case "sale1":
                            // 业务员
                            ds1 = OneSaleSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "company":
                            // 工商单位
                            ds1 = AllCorpCompanySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "salearea":
                            // 营销片区
                            ds1 = BusiAreaSelect(v_dr, TableName1, ds1, tPara);
                            break;
                    }
                    break;
                #endregion
                #region  考勤小助手-店内公告明细
                case "frminscomgdlog":
                    switch ((BoxName).ToLower())
                    {
                        case "sale":
                            // 业务员
                            ds1 = OneSaleSelect2(v_dr, TableName1, ds1, tPara);
                            break;
                        case "sale1":
                            // 业务员
                            ds1 = OneSaleSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "company":
                            // 工商单位
                            ds1 = AllCorpCompanySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "salearea":
                            // 营销片区
                            ds1 = BusiAreaSelect(v_dr, TableName1, ds1, tPara);
                            break;
                    }
                    break;
                #endregion
                #region  考勤小助手-培训记录明细
                case "frminstrainsurveylog":
                    switch ((BoxName).ToLower())
                    {
                        case "sale":
                            // 业务员
                            ds1 = OneSaleSelect2(v_dr, TableName1, ds1, tPara);
                            break;
                        case "sale1":
                            // 业务员
                            ds1 = OneSaleSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "company":
                            // 工商单位
                            ds1 = AllCorpCompanySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "salearea":
                            // 营销片区
                            ds1 = BusiAreaSelect(v_dr, TableName1, ds1, tPara);
                            break;
                    }
                    break;
                #endregion
                #region  考勤小助手-工作总结
                case "frminsjobback":
                    switch ((BoxName).ToLower())
                    {
                        case "sale":
                            // 业务员
                            ds1 = OneSaleSelect2(v_dr, TableName1, ds1, tPara);
                            break;
                        case "sale1":
                            // 业务员
                            ds1 = OneSaleSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "company":
                            // 工商单位
                            ds1 = AllCorpCompanySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "salearea":
                            // 营销片区
                            ds1 = BusiAreaSelect(v_dr, TableName1, ds1, tPara);
                            break;
                    }
                    break;
                #endregion
                #region  考勤小助手客户确认情况明细
                case "frminscustaudit":
                    switch ((BoxName).ToLower())
                    {
                        case "sale":
                            // 业务员
                            ds1 = OneSaleSelect(v_dr, TableName1, ds1, tPara);
                            break;
                    }
                    break;
                #endregion
                #region  门店开单汇总表
                case "frminsplaceorder":
                    switch ((BoxName).ToLower())
                    {
                        // This screen reuses the clerk-screen box names but maps them to the Busi*
                        // helpers. "onecompany" returns the business-area list and "twocompany"
                        // the business company list.
                        case "onecompany":
                            // 营销片区
                            ds1 = BusiAreaSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "provice":
                            //省份
                            ds1 = BusiProviceSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "city":
                            //城市
                            ds1 = BusiCitySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "twocompany":
                            //公司名称
                            ds1 = BusiCompanySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "sale":
                            //业务员
                            ds1 = OneSaleSelect(v_dr, TableName1, ds1, tPara);
                            break;
                    }
                    break;
                #endregion
                #region  促销品杆赠统计
                case "frmpromoorder":
                    switch ((BoxName).ToLower())
                    {
                        case "disckind":
                            //结账方式
                            ds1 = DisckindSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "accountkind":
                            //优惠种类
                            ds1 = AccountkindSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "brand":
                            // 品牌
                            ds1 = BrandSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "company":
                            // 工商单位
                            ds1 = AllCorpCompanySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "sale":
                            // 业务员
                            ds1 = OneSaleSelect(v_dr, TableName1, ds1, new string[] { "" });
                            break;
                        case "devright":
                            //开发权限
                            ds1 = DevRightSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "cumgroup":
                            // 客户群
                            ds1 = CompanyGroupSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "salearea":
                            // 业务范围
                            ds1 = SaleAreaSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "payment":
                            //结算方式
                            ds1 = PaymentSelect(v_dr, TableName1, ds1, tPara);
                            break;
                    }
                    break;
                #endregion
                #region  促销品赠杆复核统计
                case "frmpromoorderverify":
                    switch ((BoxName).ToLower())
                    {
                        case "disckind":
                            //结账方式
                            ds1 = DisckindSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "accountkind":
                            //优惠种类
                            ds1 = AccountkindSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "brand":
                            // 品牌
                            ds1 = BrandSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "company":
                            // 工商单位
                            ds1 = AllCorpCompanySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "sale":
                            // 业务员
                            ds1 = OneSaleSelect(v_dr, TableName1, ds1, new string[] { "" });
                            break;
                        case "devright":
                            //开发权限
                            ds1 = DevRightSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "cumgroup":
                            // 客户群
                            ds1 = CompanyGroupSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "salearea":
                            // 业务范围
                            ds1 = SaleAreaSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "payment":
                            //结算方式
                            ds1 = PaymentSelect(v_dr, TableName1, ds1, tPara);
                            break;
                    }
                    break;
                #endregion
                #region  促销品赠杆转销售订单统计
                case "frmpromoordercvtinvoice":
                    switch ((BoxName).ToLower())
                    {
                        case "disckind":
                            //结账方式
                            ds1 = DisckindSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "accountkind":
                            //优惠种类
                            ds1 = AccountkindSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "brand":
                            // 品牌
                            ds1 = BrandSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "company":
                            // 工商单位
                            ds1 = AllCorpCompanySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "sale":
                            // 业务员
                            ds1 = OneSaleSelect(v_dr, TableName1, ds1, new string[] { "" });
                            break;
                        case "devright":
                            //开发权限
                            ds1 = DevRightSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "cumgroup":
                            // 客户群
                            ds1 = CompanyGroupSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "salearea":
                            // 业务范围
                            ds1 = SaleAreaSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "payment":
                            //结算方式
                            ds1 = PaymentSelect(v_dr, TableName1, ds1, tPara);
                            break;
                    }
                    break;
                #endregion
                #region  促销品赠杆发货统计
                case "frmpromoinvoice":
                    switch ((BoxName).ToLower())
                    {
                        case "disckind":
                            //结账方式
                            ds1 = DisckindSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "accountkind":
                            //优惠种类
                            ds1 = AccountkindSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "brand":
                            // 品牌
                            ds1 = BrandSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "company":
                            // 工商单位
                            ds1 = AllCorpCompanySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "sale":
                            // 业务员
                            ds1 = OneSaleSelect(v_dr, TableName1, ds1, new string[] { "" });
                            break;
                        case "devright":
                            //开发权限
                            ds1 = DevRightSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "cumgroup":
                            // 客户群
                            ds1 = CompanyGroupSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "salearea":
                            // 业务范围
                            ds1 = SaleAreaSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "payment":
                            //结算方式
                            ds1 = PaymentSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "stock":
                            //仓库
                            ds1 = StockSelect(v_dr, TableName1, ds1, tPara);
                            break;
                    }
                    break;
                #endregion
                #region  促销品赠杆发货完成
                case "frmpromoinvoicefinish":
                    switch ((BoxName).ToLower())
                    {
                        case "disckind":
                            //结账方式
                            ds1 = DisckindSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "accountkind":
                            //优惠种类
                            ds1 = AccountkindSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "brand":
                            // 品牌
                            ds1 = BrandSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "company":
                            // 工商单位
                            ds1 = AllCorpCompanySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "sale":
                            // 业务员
                            ds1 = OneSaleSelect(v_dr, TableName1, ds1, new string[] { "" });
                            break;
                        case "devright":
                            //开发权限
                            ds1 = DevRightSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "cumgroup":
                            // 客户群
                            ds1 = CompanyGroupSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "salearea":
                            // 业务范围
                            ds1 = SaleAreaSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "payment":
                            //结算方式
                            ds1 = PaymentSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "stock":
                            //仓库
                            ds1 = StockSelect(v_dr, TableName1, ds1, tPara);
                            break;
                    }
                    break;
                #endregion
                #region  促销赠杆退统计
                case "frmpromobackgood":
                    switch ((BoxName).ToLower())
                    {
                        case "disckind":
                            //结账方式
                            ds1 = DisckindSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "accountkind":
                            //优惠种类
                            ds1 = AccountkindSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "brand":
                            // 品牌
                            ds1 = BrandSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "company":
                            // 工商单位
                            ds1 = AllCorpCompanySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "sale":
                            // 业务员
                            ds1 = OneSaleSelect(v_dr, TableName1, ds1, new string[] { "" });
                            break;
                        case "devright":
                            //开发权限
                            ds1 = DevRightSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "cumgroup":
                            // 客户群
                            ds1 = CompanyGroupSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "salearea":
                            // 业务范围
                            ds1 = SaleAreaSelect(v_dr, TableName1, ds1, tPara);
                            break;
                    }
                    break;
                #endregion

                #region   促销品赠杆退货确认
                case "frmpromobackgoodconfirm":
                    switch ((BoxName).ToLower())
                    {
                        case "disckind":
                            //结账方式
                            ds1 = DisckindSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "accountkind":
                            //优惠种类
                            ds1 = AccountkindSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "brand":
                            // 品牌
                            ds1 = BrandSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "company":
                            // 工商单位
                            ds1 = AllCorpCompanySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "sale":
                            // 业务员
                            ds1 = OneSaleSelect(v_dr, TableName1, ds1, new string[] { "" });
                            break;
                        case "devright":
                            //开发权限
                            ds1 = DevRightSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "cumgroup":
                            // 客户群
                            ds1 = CompanyGroupSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "salearea":
                            // 业务范围
                            ds1 = SaleAreaSelect(v_dr, TableName1, ds1, tPara);
                            break;
                    }
                    break;
                #endregion

                #region  促销品赠杆退完成
                case "frmpromobackgoodfinish":
                    switch ((BoxName).ToLower())
                    {
                        case "disckind":
                            //结账方式
                            ds1 = DisckindSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "accountkind":
                            //优惠种类
                            ds1 = AccountkindSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "brand":
                            // 品牌
                            ds1 = BrandSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "company":
                            // 工商单位
                            ds1 = AllCorpCompanySelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "sale":
                            // 业务员
                            ds1 = OneSaleSelect(v_dr, TableName1, ds1, new string[] { "" });
                            break;
                        case "cumgroup":
                            // 客户群
                            ds1 = CompanyGroupSelect(v_dr, TableName1, ds1, tPara);
                            break;
                        case "devright":
                            //开发权限
                            ds1 = DevRightSelect(v_dr, TableName1, ds1, tPara);
                            break;
                    }
                    break;
                    #endregion
            }
            // Null when the screen name, or the box name on that screen, had no case.
            return ds1;
        }
    }
}
