/*
 * Declares thirteen serializable data classes that hold values only, through public
 * auto-implemented properties with no methods or checks. Several come in pairs whose quantity
 * names match, such as allots with allotdetail, PdNo with Pd, Apno with Ap and tradeHeader with
 * TradeDetail, but the per-row classes hold no property naming their pair, so grouping and
 * total-keeping fall to the caller. Strings start null, numbers zero and bools false.
 */
using System;

namespace ConvertDataTableAndList.SaleManager
{
    /// <summary>
    /// Four properties: a decimal quantity and three strings; nothing here holds an allotlno, so
    /// which allots instance a row belongs to is not recorded on it.
    /// </summary>
    [Serializable]
    public class allotdetail
    {
        public decimal allotqty { get; set; }
        public string itemno { get; set; }
        public string product_id { get; set; }
        public string recnoModel { get; set; }
    }

    [Serializable]
    public class allots
    {
        /// <summary>
        /// A date kept as a string, with no format or calendar check.
        /// </summary>
        public string allotdate { get; set; }
        public string allotlno { get; set; }
        public string allotsuser_id { get; set; }
        public string instock_id { get; set; }
        public string memo1 { get; set; }
        public string outstock_id { get; set; }
        /// <summary>
        /// tallotqty is stored as given; it is not summed from allotdetail rows.
        /// </summary>
        public decimal tallotqty { get; set; }
    }

    /// <summary>
    /// Same quantity names as Pd but without itemno or recid, so rows can only be told apart by
    /// product_id and recnoModel.
    /// </summary>
    [Serializable]
    public class Ap
    {
        public decimal chekqty { get; set; }
        public decimal pdqty { get; set; }
        public string product_id { get; set; }
        public string recnoModel { get; set; }
        public decimal subqty { get; set; }
    }

    [Serializable]
    public class Apno
    {
        public string apdate { get; set; }
        public string aplno { get; set; }
        public string memo1 { get; set; }
        public string onecompany_id { get; set; }
        public string pdsuser_id { get; set; }
        public string stock_id { get; set; }
        /// <summary>
        /// tchekqty, tpdqty and tsubqty are stored decimals; nothing recomputes them from Ap rows.
        /// </summary>
        public decimal tchekqty { get; set; }
        public decimal tpdqty { get; set; }
        public decimal tsubqty { get; set; }
    }

    /// <summary>
    /// Money1, Money2 and Money3 are three fixed decimal slots starting at 0; IsVisible starts
    /// false.
    /// </summary>
    [Serializable]
    public class CheckAccountQueryPromotion
    {
        public string Brand { get; set; }
        public string CustomerID { get; set; }
        public bool IsVisible { get; set; }
        public string Memo { get; set; }
        public decimal Money1 { get; set; }
        public decimal Money2 { get; set; }
        public decimal Money3 { get; set; }
        public string PromotionName { get; set; }
    }

    /// <summary>
    /// chekqty, pdqty and subqty are independent decimals; no rule ties subqty to the other two.
    /// </summary>
    [Serializable]
    public class Pd
    {
        public decimal chekqty { get; set; }
        public string itemno { get; set; }
        public decimal pdqty { get; set; }
        public string product_id { get; set; }
        /// <summary>
        /// Integer key defaulting to 0.
        /// </summary>
        public int recid { get; set; }
        public string recnoModel { get; set; }
        public decimal subqty { get; set; }
    }

    [Serializable]
    public class PdNo
    {
        public string memo1 { get; set; }
        public string pddate { get; set; }
        public string pdlno { get; set; }
        public string pdsuser_id { get; set; }
        public string stock_id { get; set; }
        /// <summary>
        /// Stored totals that match the Pd quantity names but are not derived from any Pd instance.
        /// </summary>
        public decimal tchekqty { get; set; }
        public decimal tpdqty { get; set; }
        public decimal tsubqty { get; set; }
    }

    /// <summary>
    /// Year and month are strings, so "10" sorts before "9" as a month unless values are
    /// zero-padded; the target and budget values are decimals starting at 0.
    /// </summary>
    [Serializable]
    public class salesbudgettarget
    {
        public string brand_id { get; set; }
        public string brand_name { get; set; }
        public decimal budgetmonty { get; set; }
        public decimal budgetqty { get; set; }
        public string ditch { get; set; }
        public int recid { get; set; }
        public string sale_id { get; set; }
        public string sale_name { get; set; }
        public string saleareaname { get; set; }
        public string salemonth { get; set; }
        public string saleyear { get; set; }
        public decimal targetmoney { get; set; }
        public decimal targetqty { get; set; }
    }

    /// <summary>
    /// Shares the Saleslno property with salesMaintiondetail, the only pairing in this file that
    /// carries a common value on both sides.
    /// </summary>
    [Serializable]
    public class salesMaintion
    {
        public string Company_id { get; set; }
        public string Completedate { get; set; }
        public string ConfirmDate { get; set; }
        public string IsOrder { get; set; }
        public string Mailingname { get; set; }
        public string Mailingnumber { get; set; }
        /// <summary>
        /// Mailingqty and sendMailingqty are decimals here, whereas PeiGood keeps mailingqty as a
        /// string.
        /// </summary>
        public decimal Mailingqty { get; set; }
        public string memo { get; set; }
        public string Opstatus { get; set; }
        public string PersonLink { get; set; }
        public string ReceiveDate { get; set; }
        public int Recid { get; set; }
        public string Saleslno { get; set; }
        public string sendAddress { get; set; }
        public string SendDate { get; set; }
        public string sendMailingname { get; set; }
        public string sendMailingnumber { get; set; }
        public decimal sendMailingqty { get; set; }
        public string sendPerson { get; set; }
    }

    [Serializable]
    public class salesMaintiondetail
    {
        public string completedate { get; set; }
        public decimal feePrice { get; set; }
        public string isableM { get; set; }
        /// <summary>
        /// A bool here but a string in salesMaintiondetialstart, so copying between them needs
        /// conversion.
        /// </summary>
        public bool IsLastDate { get; set; }
        public string itemno { get; set; }
        public string LastSendDate { get; set; }
        public string MainTainDept { get; set; }
        public string memo { get; set; }
        public string MouldNo { get; set; }
        public string opstatus { get; set; }
        public string orderslno { get; set; }
        public string OrderType { get; set; }
        public string product_id { get; set; }
        public string question { get; set; }
        public int Recid { get; set; }
        public string Result { get; set; }
        public string Saleslno { get; set; }
    }

    /// <summary>
    /// Holds isLastDate as a string and two decimal quantities that start at 0.
    /// </summary>
    [Serializable]
    public class salesMaintiondetialstart
    {
        public string isLastDate { get; set; }
        public string itemno { get; set; }
        public string LastSendDate { get; set; }
        public string memo { get; set; }
        public string MouldNo { get; set; }
        public decimal oksendqty { get; set; }
        public string OrderType { get; set; }
        public decimal peigoodqty { get; set; }
    }

    /// <summary>
    /// tradeqty, price and disc are decimals; nothing computes an amount from them, so any line
    /// value has to be worked out by the caller.
    /// </summary>
    [Serializable]
    public class TradeDetail
    {
        public decimal disc { get; set; }
        public string fileno { get; set; }
        public string itemno { get; set; }
        public string po { get; set; }
        public decimal price { get; set; }
        public string product_id { get; set; }
        public string recnoModel { get; set; }
        public decimal tradeqty { get; set; }
    }

    /// <summary>
    /// tranqty and tranamt are stored totals, 0 until set, and are not summed from TradeDetail
    /// rows.
    /// </summary>
    [Serializable]
    public class tradeHeader
    {
        public string deliaddr { get; set; }
        public string deliperson { get; set; }
        public string fauditstatus { get; set; }
        public string gmethod { get; set; }
        public string linktel { get; set; }
        public string mailingdate { get; set; }
        public string mailingname { get; set; }
        public string mailingnumber { get; set; }
        public string mdcompany_id { get; set; }
        public string memo1 { get; set; }
        public string oasuser_id { get; set; }
        public string sale_id { get; set; }
        public string socompany_id { get; set; }
        public string stock_id { get; set; }
        public decimal tranamt { get; set; }
        public string trandate { get; set; }
        public string tranlno { get; set; }
        public decimal tranqty { get; set; }
    }
}
