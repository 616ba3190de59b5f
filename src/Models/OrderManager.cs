/*
 * Declares five serializable data classes, each made only of public auto-implemented properties
 * with no constructors, methods or checks. Strings start null, decimals and ints at zero and bools
 * false, and any property can be set in any order. Several names recur across Orders, PeiGood and
 * Poster, sometimes with different types, but the classes share no base type and keep no reference
 * to one another, so any value that should match across them has to be copied by the caller.
 * Totals such as torderqty are stored values; no code here computes them.
 */
using System;

namespace ConvertDataTableAndList.OrderManager
{
    /// <summary>
    /// Fifty-two properties: mostly strings, with two bools and five decimals.
    /// </summary>
    [Serializable]
    public class Orders
    {
        public string accountkind { get; set; }
        public string branch_id { get; set; }
        public string branch_name { get; set; }
        public string brand_name { get; set; }
        public string BuyerMessage { get; set; }
        public string BuyerNickname { get; set; }
        /// <summary>
        /// Decimal starting at 0; no range check applies, so negative values are kept as set.
        /// </summary>
        public decimal Carriage { get; set; }
        public bool Collect { get; set; }
        public string company_id { get; set; }
        public string companygroupid { get; set; }
        public string companygroupname { get; set; }
        public string contractid { get; set; }
        public string cumkind { get; set; }
        public string deliaddr { get; set; }
        public string deliperson { get; set; }
        /// <summary>
        /// A date held as a string, so it has no calendar checks, and text order matches time order
        /// only for one fixed-width format.
        /// </summary>
        public string delivdate { get; set; }
        public string deliveryid { get; set; }
        public string deliverypriority { get; set; }
        public string disckind { get; set; }
        public string discnumber { get; set; }
        /// <summary>
        /// discount is a string while lnodisc is a decimal; nothing relates the two, and discount
        /// needs parsing before any arithmetic.
        /// </summary>
        public string discount { get; set; }
        public string discountType { get; set; }
        public string fauditstatus { get; set; }
        public string FriendlyTips { get; set; }
        public string FullReward { get; set; }
        public string glassFrame { get; set; }
        /// <summary>
        /// A string here but a bool on PeiGood, so moving the value between the two classes needs
        /// an explicit conversion.
        /// </summary>
        public string ifxdpeigd { get; set; }
        public bool IisSelfPackage { get; set; }
        public string intercondition { get; set; }
        public string interid { get; set; }
        public string linktel { get; set; }
        public decimal lnodisc { get; set; }
        public string orderIsIn { get; set; }
        public string orderslno { get; set; }
        public string ordersmemo { get; set; }
        public string ordersuser_id { get; set; }
        public string payer { get; set; }
        public string peigoodlno { get; set; }
        public string purchaseNote { get; set; }
        public string sale_id { get; set; }
        public string saleareaid { get; set; }
        public string saleareaname { get; set; }
        public string salesMaintionid { get; set; }
        public string salesMaintionname { get; set; }
        public string SellerComments { get; set; }
        public string SellerWangwang { get; set; }
        public string ShippingRemark { get; set; }
        public string solno { get; set; }
        /// <summary>
        /// taffirmqty, tordermoney and torderqty are plain decimals: nothing recomputes them, so
        /// they equal whatever was last assigned, and 0 when never set.
        /// </summary>
        public decimal taffirmqty { get; set; }
        public decimal tordermoney { get; set; }
        public decimal torderqty { get; set; }
        public string vol { get; set; }
    }

    /// <summary>
    /// Largest class in this file at seventy-six properties, mixing strings, bools, ints and
    /// decimals.
    /// </summary>
    [Serializable]
    public class PeiGood
    {
        public string accountkind { get; set; }
        public string backlno { get; set; }
        public string branch_id { get; set; }
        public string branch_name { get; set; }
        public string brand_name { get; set; }
        public string BuyerMessage { get; set; }
        public string BuyerNickname { get; set; }
        public decimal Carriage { get; set; }
        public string CityName { get; set; }
        public bool Collect { get; set; }
        public string company_id { get; set; }
        public string companygroupid { get; set; }
        public string companygroupname { get; set; }
        public string confirmDate { get; set; }
        public string CountyName { get; set; }
        public string cumkind { get; set; }
        public string deliaddr { get; set; }
        public string deliperson { get; set; }
        public string deliveryFormat { get; set; }
        public string deliveryid { get; set; }
        public string deliveryPrintFormat { get; set; }
        public string deliverypriority { get; set; }
        public string disckind { get; set; }
        public string discnumber { get; set; }
        public string emailSend { get; set; }
        public bool enableEmailSend { get; set; }
        public bool enableMobileSend { get; set; }
        public string FriendlyTips { get; set; }
        public string FullReward { get; set; }
        /// <summary>
        /// A bool here, unlike the string of the same name on Orders; it defaults to false.
        /// </summary>
        public bool ifxdpeigd { get; set; }
        public string iisscan { get; set; }
        public bool IisSelfPackage { get; set; }
        public string intercondition { get; set; }
        public string interid { get; set; }
        /// <summary>
        /// An int, not a bool, so any integer value is accepted and 0 is the default.
        /// </summary>
        public int isRed { get; set; }
        public string ldrno { get; set; }
        public string linktel { get; set; }
        public string lnokind { get; set; }
        public string mailingdate { get; set; }
        public string mailingname { get; set; }
        public string mailingnumber { get; set; }
        /// <summary>
        /// mailingqty is a string here, so counts in it compare as text: "10" sorts before "9".
        /// </summary>
        public string mailingqty { get; set; }
        public string memo1 { get; set; }
        public string mobileSend { get; set; }
        public string opstatus { get; set; }
        /// <summary>
        /// overProtectionNum and peiNum each come in three fixed slots; all six ints default to 0,
        /// and there is no room for a fourth without new properties.
        /// </summary>
        public int overProtectionNum1 { get; set; }
        public int overProtectionNum2 { get; set; }
        public int overProtectionNum3 { get; set; }
        public string payer { get; set; }
        public string peigooddate { get; set; }
        public string peigoodlno { get; set; }
        public string peigoodsuser_id { get; set; }
        public int peiNum1 { get; set; }
        public int peiNum2 { get; set; }
        public int peiNum3 { get; set; }
        public string poLno { get; set; }
        public string ProviceName { get; set; }
        public string purchaseNote { get; set; }
        public string receiveDate { get; set; }
        /// <summary>
        /// Decimal starting at 0, like sumoksendqty and sumpeigoodqty below.
        /// </summary>
        public decimal receivingMoney { get; set; }
        public string returnFormat { get; set; }
        public string sale_id { get; set; }
        public string saleareaid { get; set; }
        public string saleareaname { get; set; }
        public string salesMaintion { get; set; }
        public string salesMaintionSubkey { get; set; }
        public string SellerComments { get; set; }
        public string SellerWangwang { get; set; }
        public string ShippingRemark { get; set; }
        public string solno { get; set; }
        public string sopeigdno { get; set; }
        public string specialBatch { get; set; }
        public string stock_id { get; set; }
        /// <summary>
        /// sumoksendqty and sumpeigoodqty are stored as given; nothing checks one against the
        /// other.
        /// </summary>
        public decimal sumoksendqty { get; set; }
        public decimal sumpeigoodqty { get; set; }
        public string vol { get; set; }
    }

    /// <summary>
    /// Thirty properties that overlap heavily with Orders and add mailingdate, mailingname,
    /// mailingnumber and opstatus, which Orders lacks; the classes are unrelated types.
    /// </summary>
    [Serializable]
    public class Poster
    {
        public string accountkind { get; set; }
        public string branch_id { get; set; }
        public string branch_name { get; set; }
        public string brand_name { get; set; }
        public string company_id { get; set; }
        public string companygroupid { get; set; }
        public string companygroupname { get; set; }
        public string cumkind { get; set; }
        public string deliaddr { get; set; }
        public string deliperson { get; set; }
        public string deliveryid { get; set; }
        public string deliverypriority { get; set; }
        public string disckind { get; set; }
        public string intercondition { get; set; }
        public string interid { get; set; }
        public string linktel { get; set; }
        public string mailingdate { get; set; }
        public string mailingname { get; set; }
        public string mailingnumber { get; set; }
        public string opstatus { get; set; }
        public string orderslno { get; set; }
        public string ordersmemo { get; set; }
        public string ordersuser_id { get; set; }
        public string sale_id { get; set; }
        public string saleareaid { get; set; }
        public string saleareaname { get; set; }
        public string solno { get; set; }
        /// <summary>
        /// Stored totals, 0 until set, with no link to any per-line values.
        /// </summary>
        public decimal taffirmqty { get; set; }
        public decimal tordermoney { get; set; }
        public decimal torderqty { get; set; }
    }

    /// <summary>
    /// Twenty-three properties, among them an int recid and three decimal quantities.
    /// </summary>
    [Serializable]
    public class PurCheck
    {
        public string fauditdate { get; set; }
        public string fauditmemo { get; set; }
        public string fauditstatus { get; set; }
        public string fauditsuser_id { get; set; }
        public string fauditsuser_name { get; set; }
        public string gmethod { get; set; }
        public string lnostatus { get; set; }
        public string memo1 { get; set; }
        public string opstatus { get; set; }
        public string purcheckdate { get; set; }
        public string purchecklno { get; set; }
        public string purchecksuser_id { get; set; }
        public string purchecksuser_name { get; set; }
        public int recid { get; set; }
        public string saplno { get; set; }
        public string solno { get; set; }
        public string stock_id { get; set; }
        public string stock_name { get; set; }
        public string supplier_id { get; set; }
        public string supplier_na { get; set; }
        /// <summary>
        /// tnoinstockqty, tokinstockqty and tpurcheckqty are independent decimals; nothing keeps
        /// any sum or difference among them.
        /// </summary>
        public decimal tnoinstockqty { get; set; }
        public decimal tokinstockqty { get; set; }
        public decimal tpurcheckqty { get; set; }
    }

    /// <summary>
    /// Carries no property naming a PurCheck, such as purchecklno, so which PurCheck a row belongs
    /// to has to be tracked outside this class.
    /// </summary>
    [Serializable]
    public class PurCheckDetail
    {
        public string brand_name { get; set; }
        /// <summary>
        /// checkqty, noingoodqty and okingoodqty are independent decimals with no enforced
        /// relation, and all start at 0.
        /// </summary>
        public decimal checkqty { get; set; }
        public string colors { get; set; }
        public decimal disc { get; set; }
        public string modelm { get; set; }
        public decimal noingoodqty { get; set; }
        public decimal okingoodqty { get; set; }
        public decimal price { get; set; }
        public string prodkind_name { get; set; }
        public string product_id { get; set; }
        /// <summary>
        /// Integer key defaulting to 0.
        /// </summary>
        public int recid { get; set; }
        public string recnoModel { get; set; }
    }
}
