/*
 * Property-only data carriers with no behaviour. [Serializable] lets ZipSerial.Zip pack them with
 * BinaryFormatter. ConvertTableAndList.ConvertTableToList fills them from a DataTable by matching
 * each property name to a column name and converting with Convert.ChangeType. A property with no
 * matching column keeps its default. ConvertListToDataTable turns a list of them back into a table
 * with one column per property.
 */
using System;

namespace ConvertDataTableAndList.SmsManager
{
    [Serializable]
    public class activityGift
    {
        /// <summary>
        /// Times are kept as text, so a DateTime column reaches them through Convert.ChangeType as
        /// that value's string in the current culture.
        /// </summary>
        public string endTime { get; set; }
        public string multiple { get; set; }
        public string startTime { get; set; }
    }

    [Serializable]
    public class DownClerk
    {
        public string addr { get; set; }
        /// <summary>
        /// A text column holding digits converts here in ConvertTableToList; text that is not a
        /// number throws FormatException.
        /// </summary>
        public int age { get; set; }
        public string bankaccount { get; set; }
        public string bankdeposit { get; set; }
        public string bankholder { get; set; }
        public string birthday { get; set; }
        public string clerk_id { get; set; }
        public string clerk_name { get; set; }
        public string company_id { get; set; }
        /// <summary>
        /// Decimal here and in DownTwoCompPointSet, but int in DownOneCompRecharge, so the same
        /// column can lose its fraction there.
        /// </summary>
        public decimal convertwinning { get; set; }
        public string exchangeway { get; set; }
        public string mobile { get; set; }
        public string onecompany_id { get; set; }
        public string onecompany_na { get; set; }
        public int recid { get; set; }
        public string sex { get; set; }
        public string shopname { get; set; }
        public string soncompany_id { get; set; }
        public decimal SurplusWinning { get; set; }
        public string thrcompany_na { get; set; }
        public string twocompany_na { get; set; }
        public string uprecndate { get; set; }
        public decimal winning { get; set; }
    }

    [Serializable]
    public class DownModelm
    {
        public string modelm { get; set; }
    }

    [Serializable]
    public class DownOneCompRecharge
    {
        public string brand_name { get; set; }
        public string company_id { get; set; }
        public string company_na { get; set; }
        public int company_no { get; set; }
        /// <summary>
        /// An int: Convert.ChangeType rounds a decimal column value to even, so 12.7 becomes 13 and
        /// 12.5 becomes 12.
        /// </summary>
        public int convertwinning { get; set; }
        public string corpaddr { get; set; }
        public string link { get; set; }
        public string tel { get; set; }
    }

    [Serializable]
    public class DownProductList
    {
        /// <summary>
        /// Convert.ChangeType gives true for any nonzero number, but text such as "1" throws
        /// FormatException; only "True" or "False" text parses.
        /// </summary>
        public bool bchoice { get; set; }
        public string colors { get; set; }
        public string modelm { get; set; }
        public decimal price { get; set; }
        public string prodkind_name { get; set; }
        public string product_id { get; set; }
        public string product_name { get; set; }
        public string productyear { get; set; }
        /// <summary>
        /// An int here, while DownClerk keeps winning as decimal.
        /// </summary>
        public int winning { get; set; }
    }

    [Serializable]
    public class DownProductyear
    {
        public string productyear { get; set; }
    }

    [Serializable]
    public class DownTwoCompPointSet
    {
        public string brand_name { get; set; }
        public int company_h { get; set; }
        public string company_id { get; set; }
        public string company_na { get; set; }
        public int company_no { get; set; }
        public string compkind { get; set; }
        public decimal convertwinning { get; set; }
        public string corpaddr { get; set; }
        public bool ifwinning { get; set; }
        public string link { get; set; }
        public string suser_id { get; set; }
        public string tel { get; set; }
    }

    [Serializable]
    public class StepInfo
    {
        public decimal DownNum { get; set; }
        public int RecId { get; set; }
        public string StepKind { get; set; }
        public decimal StepRade { get; set; }
        public decimal UpNum { get; set; }
    }

    [Serializable]
    public class TimePointSet
    {
        public string endTime { get; set; }
        public string priority { get; set; }
        public string startTime { get; set; }
    }
}
