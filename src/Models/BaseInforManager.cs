/*
 * Declares twenty-three serializable data classes that hold values and nothing else: each has only
 * public auto-implemented properties, with no constructors, methods, validation or links to
 * another class. A new instance starts with every string and the byte array null, every int and
 * decimal zero, every bool false and the one DateTime at its default value. Any caller can set any
 * property to any value at any time, so there is no required order of calls and no shared state.
 * Values such as company_id or brand_id that recur across classes are plain copies, and nothing
 * here keeps them in step.
 */
using System;

namespace ConvertDataTableAndList.BaseInforManager
{
    /// <summary>
    /// Two string properties and no other state; both stay null until assigned, so a freshly built
    /// instance carries no content.
    /// </summary>
    [Serializable]
    public class AccountOpenBill
    {
        public string bankCertificate { get; set; }
        public string peigoodlno { get; set; }
    }

    [Serializable]
    public class AccountOpenGetherRecord
    {
        public string company_id { get; set; }
        /// <summary>
        /// Unlike the date-like strings elsewhere in this file, this is a DateTime value type:
        /// unset, it holds DateTime.MinValue rather than null, so code that must tell an unset date
        /// apart has to compare against that value.
        /// </summary>
        public DateTime getherDate { get; set; }
        /// <summary>
        /// Kept as text, not decimal, so arithmetic needs a parse first; an unset value is null,
        /// not zero, and a string such as "12.50" does not sort numerically against "9.00".
        /// </summary>
        public string getherprice { get; set; }
        /// <summary>
        /// Integer key that defaults to 0, so an unassigned record and a record whose key really is
        /// 0 look the same.
        /// </summary>
        public int recid { get; set; }
    }

    /// <summary>
    /// The two decimal properties keep base-ten values exact: 0.1m + 0.2m equals 0.3m, where the
    /// same sum in double would not compare equal to 0.3.
    /// </summary>
    [Serializable]
    public class AccountOpenStorage
    {
        public string brand_id { get; set; }
        public string brand_name { get; set; }
        public string company_id { get; set; }
        public decimal sprice { get; set; }
        public decimal sqty { get; set; }
        public string stype { get; set; }
        /// <summary>
        /// Held as a string, so comparisons are by character: "10" sorts before "9" unless every
        /// value has the same width.
        /// </summary>
        public string syear { get; set; }
    }

    /// <summary>
    /// brand_id and brand_name sit side by side with no tie between them, so changing one leaves
    /// the other as it was.
    /// </summary>
    [Serializable]
    public class Brand
    {
        public string brand_id { get; set; }
        public string brand_name { get; set; }
        /// <summary>
        /// Defaults to false, so a Brand built without setting it reads as false.
        /// </summary>
        public bool ifshow { get; set; }
        public int recid { get; set; }
        /// <summary>
        /// A string, not a number: ordering by it is textual, so "10" comes before "2" unless
        /// values are padded or parsed.
        /// </summary>
        public string showorder { get; set; }
    }

    /// <summary>
    /// Flat record of thirty-eight properties: thirty-one strings, four bools, two decimals and one
    /// int; it shares many names with TwoBranch but has no base class in common with it.
    /// </summary>
    [Serializable]
    public class BusiBranch
    {
        public string area_id { get; set; }
        public string area_name { get; set; }
        public string belarea_name { get; set; }
        public string brand_name { get; set; }
        public string brandadvert { get; set; }
        public string brandbar { get; set; }
        /// <summary>
        /// The only int here; it defaults to 0 and, like the rest, accepts any value including
        /// negatives.
        /// </summary>
        public int company_h { get; set; }
        public string company_id { get; set; }
        public string company_na { get; set; }
        public string cooperation { get; set; }
        public string coperadeBrand_name { get; set; }
        public string corpaddr { get; set; }
        public string district { get; set; }
        public string emailSend { get; set; }
        /// <summary>
        /// This flag and the emailSend string are separate properties; setting one never changes
        /// the other, so any code that relies on them agreeing has to set both.
        /// </summary>
        public bool enableEmailSend { get; set; }
        /// <summary>
        /// Works like enableEmailSend but pairs with mobileSend; the two flags are independent of
        /// each other.
        /// </summary>
        public bool enableMobileSend { get; set; }
        public string fax { get; set; }
        public string job { get; set; }
        public string lightbrand { get; set; }
        public string link { get; set; }
        public string memo1 { get; set; }
        public string mktgrade { get; set; }
        public string mobile { get; set; }
        public string mobileSend { get; set; }
        public string otherbrand { get; set; }
        public string provice_id { get; set; }
        public string provice_name { get; set; }
        public string salesgrade { get; set; }
        /// <summary>
        /// salesmoney and shoparea are decimals that start at 0 and carry no range check, so
        /// negative values are kept as set.
        /// </summary>
        public decimal salesmoney { get; set; }
        public bool salstatus { get; set; }
        public decimal shoparea { get; set; }
        public string shoplocation { get; set; }
        public string store_level { get; set; }
        public string suser_id { get; set; }
        public string tel { get; set; }
        public string thefloor { get; set; }
        public string vmchance { get; set; }
        public bool whetheroffice { get; set; }
    }

    /// <summary>
    /// Holds both company_id (string) and company_no (int); nothing derives one from the other, so
    /// they can disagree.
    /// </summary>
    [Serializable]
    public class BusiNess
    {
        public string accountdate { get; set; }
        public string bankaccount { get; set; }
        public string brand_name { get; set; }
        public string company_id { get; set; }
        public string company_na { get; set; }
        public int company_no { get; set; }
        public string corpaddr { get; set; }
        public string cumspec { get; set; }
        public string deliverypriority { get; set; }
        public string depositbank { get; set; }
        /// <summary>
        /// Decimal with no range rule: 0 when unset, and values below zero or above one are stored
        /// unchanged.
        /// </summary>
        public decimal disc { get; set; }
        public string dutyparagraph { get; set; }
        public string fax { get; set; }
        public bool ifwinning { get; set; }
        public string intercondition { get; set; }
        public string invoicekind { get; set; }
        public string job { get; set; }
        public string link { get; set; }
        public string memo1 { get; set; }
        public string mobile { get; set; }
        public string registeraddr { get; set; }
        /// <summary>
        /// Decimal amount starting at 0; a default instance cannot be told apart from one whose
        /// value was set to 0.
        /// </summary>
        public decimal registercapital { get; set; }
        public string representative { get; set; }
        public string sale_id { get; set; }
        public string sale_name { get; set; }
        public string searchkeywords { get; set; }
        public string tel { get; set; }
    }

    /// <summary>
    /// Widest class in the file at sixty-six properties; most names also appear on OneCompany and
    /// TwoCompany, but the three classes share no base type or interface, so a property added to
    /// one is not present on the others.
    /// </summary>
    [Serializable]
    public class BusiShop
    {
        public string accountdate { get; set; }
        public string area_id { get; set; }
        public string area_name { get; set; }
        public int askno { get; set; }
        public string bankaccount { get; set; }
        public string beat_id { get; set; }
        public string beat_name { get; set; }
        public string belarea_name { get; set; }
        public bool blacklist { get; set; }
        public string brand_name { get; set; }
        /// <summary>
        /// Names here mix casing (Collect, IisSelfPackage, companyType); .NET reflection lookups by
        /// name are case-sensitive unless told otherwise, so the exact spelling matters to anything
        /// that finds these properties by name.
        /// </summary>
        public bool Collect { get; set; }
        public string company_class { get; set; }
        public int company_h { get; set; }
        public string company_id { get; set; }
        public string company_na { get; set; }
        public string companyType { get; set; }
        public string corpaddr { get; set; }
        public string creditLevel { get; set; }
        public string cumspec { get; set; }
        public string cumtype { get; set; }
        public string deliveryFormat { get; set; }
        public string deliveryPrintFormat { get; set; }
        public string deliverypriority { get; set; }
        public string depositbank { get; set; }
        public decimal disc { get; set; }
        public string dutyparagraph { get; set; }
        public string emailSend { get; set; }
        /// <summary>
        /// A second email string and flag pair beside emailSend and enableEmailSend; all four are
        /// independent and default to null or false.
        /// </summary>
        public string emailSend1 { get; set; }
        public string empLast { get; set; }
        public bool enableEmailSend { get; set; }
        public bool enableEmailSend1 { get; set; }
        public bool enableMobileSend { get; set; }
        public string evaluate { get; set; }
        public string fax { get; set; }
        public bool ifwinning { get; set; }
        public bool IisSelfPackage { get; set; }
        public string intercondition { get; set; }
        public string invoicekind { get; set; }
        /// <summary>
        /// Two bools that start false; like every bool in the file they cannot hold an unknown
        /// state, so unset and false read the same.
        /// </summary>
        public bool isLablePeiN { get; set; }
        public bool isMergePrint { get; set; }
        public string jindu { get; set; }
        public string job { get; set; }
        public string kacum { get; set; }
        public string latentcompany_id { get; set; }
        public string latentcompany_name { get; set; }
        public string link { get; set; }
        public string mailingname { get; set; }
        public string memo1 { get; set; }
        public string mobile { get; set; }
        public string mobileSend { get; set; }
        public string payer { get; set; }
        public string provice_id { get; set; }
        public string provice_name { get; set; }
        public string registeraddr { get; set; }
        public decimal registercapital { get; set; }
        public string representative { get; set; }
        public string returnFormat { get; set; }
        public string sale_id { get; set; }
        public string sale_name { get; set; }
        public string salesgrade { get; set; }
        public bool salstatus { get; set; }
        public string searchkeywords { get; set; }
        /// <summary>
        /// Int that defaults to 0, alongside askno and company_h as the class's only ints.
        /// </summary>
        public int storesnub { get; set; }
        public string suser_id { get; set; }
        public string tel { get; set; }
        public string weidu { get; set; }
    }

    /// <summary>
    /// Eleven properties whose start and end values are strings; nothing checks that startdate
    /// precedes enddate, and textual order matches time order only if every value uses one
    /// fixed-width format.
    /// </summary>
    [Serializable]
    public class CommissionSet
    {
        public string areaName { get; set; }
        public string brand { get; set; }
        public string companyType { get; set; }
        public string enddate { get; set; }
        public string glassName { get; set; }
        public string isNewArea { get; set; }
        /// <summary>
        /// Integer key defaulting to 0.
        /// </summary>
        public int recid { get; set; }
        /// <summary>
        /// The only decimal in this class; 0 until set.
        /// </summary>
        public decimal saleSbalance { get; set; }
        public string salesNo { get; set; }
        public string salesType { get; set; }
        public string startdate { get; set; }
    }

    /// <summary>
    /// Every property here is a string, recid included, while recid is an int in other classes of
    /// this file, so comparing keys across them needs a conversion.
    /// </summary>
    [Serializable]
    public class ContractDisc
    {
        public string brandname { get; set; }
        public string company_id { get; set; }
        public string contractend { get; set; }
        public string contractid { get; set; }
        public string contractkind { get; set; }
        public string contractname { get; set; }
        public string contractstart { get; set; }
        public string cumkind { get; set; }
        public string effenddate { get; set; }
        public string effstartdate { get; set; }
        public string recid { get; set; }
    }

    /// <summary>
    /// area_h and area_no are ints that start at 0; area_id is a separate string and nothing keeps
    /// it in line with either number.
    /// </summary>
    [Serializable]
    public class DownArea
    {
        public int area_h { get; set; }
        public string area_id { get; set; }
        public string area_name { get; set; }
        public int area_no { get; set; }
    }

    /// <summary>
    /// Three strings plus an int key; company_id is a plain value with no reference to any company
    /// object.
    /// </summary>
    [Serializable]
    public class DownDeliperson
    {
        public string company_id { get; set; }
        public string deliaddr { get; set; }
        public string deliperson { get; set; }
        public string linktel { get; set; }
        public int recid { get; set; }
    }

    /// <summary>
    /// Three strings and an int key, all independent.
    /// </summary>
    [Serializable]
    public class DownExpresscompany
    {
        public string expressman { get; set; }
        public string expressname { get; set; }
        public string expresstel { get; set; }
        public int recid { get; set; }
    }

    /// <summary>
    /// area_id and area_name are copied values, not a link to a DownArea instance.
    /// </summary>
    [Serializable]
    public class DownMobilarea
    {
        public string area_id { get; set; }
        public string area_name { get; set; }
        public string mobnum { get; set; }
        public int recid { get; set; }
    }

    /// <summary>
    /// Has no recid; stock_id is its only identifier and, being a string, may be null.
    /// </summary>
    [Serializable]
    public class DownStock
    {
        public string addr { get; set; }
        /// <summary>
        /// Bool starting false; the only non-string property in the class.
        /// </summary>
        public bool ifcalculate { get; set; }
        public string stock_id { get; set; }
        public string stock_name { get; set; }
        public string tel { get; set; }
    }

    /// <summary>
    /// Eight strings plus an int recid; supplier_id and supplier_na are not tied together.
    /// </summary>
    [Serializable]
    public class DownSupplier
    {
        public string corpaddr { get; set; }
        public string fax { get; set; }
        public string job { get; set; }
        public string link { get; set; }
        public string mobile { get; set; }
        public int recid { get; set; }
        public string supplier_id { get; set; }
        public string supplier_na { get; set; }
        public string tel { get; set; }
    }

    /// <summary>
    /// Just an id and a name, both strings that start null; ProdKind has the same shape with
    /// different names.
    /// </summary>
    [Serializable]
    public class MateGrp
    {
        public string mategrp_id { get; set; }
        public string mategrp_name { get; set; }
    }

    /// <summary>
    /// Shares most names with BusiShop but adds company_no, which BusiShop lacks, and omits others
    /// such as company_h, blacklist and storesnub, so copying between the two cannot carry every
    /// value across.
    /// </summary>
    [Serializable]
    public class OneCompany
    {
        public string accountdate { get; set; }
        public string area_id { get; set; }
        public string area_name { get; set; }
        public string bankaccount { get; set; }
        public string beat_id { get; set; }
        public string beat_name { get; set; }
        public string belarea_name { get; set; }
        public string brand_name { get; set; }
        /// <summary>
        /// Default false, like every bool in this class.
        /// </summary>
        public bool Collect { get; set; }
        public string company_id { get; set; }
        public string company_na { get; set; }
        public int company_no { get; set; }
        public string companyType { get; set; }
        public string corpaddr { get; set; }
        public string creditLevel { get; set; }
        public string cumspec { get; set; }
        public string deliveryFormat { get; set; }
        public string deliveryPrintFormat { get; set; }
        public string deliverypriority { get; set; }
        public string depositbank { get; set; }
        /// <summary>
        /// Decimal that starts at 0 and accepts any value, negative included.
        /// </summary>
        public decimal disc { get; set; }
        public string dutyparagraph { get; set; }
        public string emailSend { get; set; }
        public string emailSend1 { get; set; }
        public string empLast { get; set; }
        public bool enableEmailSend { get; set; }
        public bool enableEmailSend1 { get; set; }
        public bool enableMobileSend { get; set; }
        public string evaluate { get; set; }
        public string fax { get; set; }
        public bool ifwinning { get; set; }
        public bool IisSelfPackage { get; set; }
        public string intercondition { get; set; }
        public string invoicekind { get; set; }
        public string job { get; set; }
        public string link { get; set; }
        public string mailingname { get; set; }
        public string memo1 { get; set; }
        public string mobile { get; set; }
        public string mobileSend { get; set; }
        public string provice_id { get; set; }
        public string provice_name { get; set; }
        public string registeraddr { get; set; }
        public decimal registercapital { get; set; }
        public string representative { get; set; }
        public string returnFormat { get; set; }
        public string sale_id { get; set; }
        public string sale_name { get; set; }
        public string searchkeywords { get; set; }
        public string tel { get; set; }
    }

    /// <summary>
    /// Two strings, both null until assigned.
    /// </summary>
    [Serializable]
    public class ProdKind
    {
        public string prodkind_id { get; set; }
        public string prodkind_name { get; set; }
    }

    /// <summary>
    /// brand_id and brand_name are stored again here as plain values; changing a Brand does not
    /// update them.
    /// </summary>
    [Serializable]
    public class ProdSeries
    {
        public string brand_id { get; set; }
        public string brand_name { get; set; }
        /// <summary>
        /// Integer key defaulting to 0.
        /// </summary>
        public int recid { get; set; }
        public string series_id { get; set; }
        public string series_name { get; set; }
    }

    /// <summary>
    /// Fifty-four properties, among them the only array in the file; all others are strings,
    /// decimals, bools or one int.
    /// </summary>
    [Serializable]
    public class Product
    {
        public string BabyTitle { get; set; }
        public decimal billingrate { get; set; }
        public string brand_id { get; set; }
        public string brand_name { get; set; }
        public string brandlevel { get; set; }
        /// <summary>
        /// A byte array is a reference: assigning the same array to two Product instances means a
        /// change to its bytes shows through both, and it is null until set.
        /// </summary>
        public byte[] bytepic { get; set; }
        public string colordescrip { get; set; }
        public string colors { get; set; }
        /// <summary>
        /// costprice, price and billingrate are decimals starting at 0; nothing here relates them
        /// to one another.
        /// </summary>
        public decimal costprice { get; set; }
        public string currencycode { get; set; }
        public string designproting { get; set; }
        public string englishname { get; set; }
        public string factorystyle { get; set; }
        public string glassFrameShape { get; set; }
        public string glasskcolor { get; set; }
        public string glasskflood { get; set; }
        public string glasspcolor { get; set; }
        public string glasspflood { get; set; }
        /// <summary>
        /// Starts false, like pJTongHe, pJTongHe2 and pJTongHe3.
        /// </summary>
        public bool iislock { get; set; }
        public string labetype { get; set; }
        public string materialgroup { get; set; }
        public string mirrorboxid { get; set; }
        /// <summary>
        /// mirrorboxid, peiJian and pJTongHe each come in three numbered slots with no list behind
        /// them, so there is room for exactly three and a fourth would need new properties.
        /// </summary>
        public string mirrorboxid2 { get; set; }
        public string mirrorboxid3 { get; set; }
        public string modelm { get; set; }
        public string peiJian { get; set; }
        public string peiJian2 { get; set; }
        public string peiJian3 { get; set; }
        /// <summary>
        /// A string kept apart from bytepic; setting one leaves the other unchanged, and both may
        /// be null at once.
        /// </summary>
        public string picfilepatch { get; set; }
        public bool pJTongHe { get; set; }
        public bool pJTongHe2 { get; set; }
        public bool pJTongHe3 { get; set; }
        public decimal price { get; set; }
        public string priceunit { get; set; }
        public string proddescrip { get; set; }
        public string prodkind_name { get; set; }
        public string prodseries_name { get; set; }
        public string prodstyles { get; set; }
        public string prodtype { get; set; }
        public string product_id { get; set; }
        public string product_name { get; set; }
        public string productgrade { get; set; }
        public string producttype { get; set; }
        public string productType1 { get; set; }
        public string productyear { get; set; }
        public string profitproting { get; set; }
        public string salechannel { get; set; }
        public string saleorganization { get; set; }
        public string sizeBS { get; set; }
        public string sizes { get; set; }
        public string subbrand { get; set; }
        public string units { get; set; }
        public string webaddr { get; set; }
        /// <summary>
        /// An int here, where other classes carry a bool ifwinning, so copying between them needs
        /// an explicit conversion.
        /// </summary>
        public int winning { get; set; }
    }

    /// <summary>
    /// All seven properties are strings; contractid matches ContractDisc.contractid only by value,
    /// with no object reference between them.
    /// </summary>
    [Serializable]
    public class PromoDisc
    {
        public string contractid { get; set; }
        public string cumkind { get; set; }
        public string effenddate { get; set; }
        public string effstartdate { get; set; }
        public string promoid { get; set; }
        public string promokind { get; set; }
        public string promoname { get; set; }
    }

    /// <summary>
    /// Like BusiBranch but with shop_type added and without the email, mobile, store_level and
    /// coperadeBrand_name properties; the two classes have no shared base type.
    /// </summary>
    [Serializable]
    public class TwoBranch
    {
        public string area_id { get; set; }
        public string area_name { get; set; }
        public string belarea_name { get; set; }
        public string brand_name { get; set; }
        public string brandadvert { get; set; }
        public string brandbar { get; set; }
        public int company_h { get; set; }
        public string company_id { get; set; }
        public string company_na { get; set; }
        public string cooperation { get; set; }
        public string corpaddr { get; set; }
        public string district { get; set; }
        public string fax { get; set; }
        public string job { get; set; }
        public string lightbrand { get; set; }
        public string link { get; set; }
        public string memo1 { get; set; }
        public string mktgrade { get; set; }
        public string mobile { get; set; }
        public string otherbrand { get; set; }
        public string provice_id { get; set; }
        public string provice_name { get; set; }
        public string salesgrade { get; set; }
        public decimal salesmoney { get; set; }
        public string shop_type { get; set; }
        public decimal shoparea { get; set; }
        public string shoplocation { get; set; }
        public string suser_id { get; set; }
        public string tel { get; set; }
        public string thefloor { get; set; }
        public string vmchance { get; set; }
        public bool whetheroffice { get; set; }
    }

    /// <summary>
    /// Fifty properties sharing many names with BusiShop, plus businessLicense,
    /// businessLicenseName, mEmail and shopType1, which BusiShop lacks.
    /// </summary>
    [Serializable]
    public class TwoCompany
    {
        public string accountdate { get; set; }
        public string area_id { get; set; }
        public string area_name { get; set; }
        public int askno { get; set; }
        public string bankaccount { get; set; }
        public string belarea_name { get; set; }
        /// <summary>
        /// Defaults to false, so an instance built without setting it reads as false.
        /// </summary>
        public bool blacklist { get; set; }
        public string brand_name { get; set; }
        public string businessLicense { get; set; }
        public string businessLicenseName { get; set; }
        /// <summary>
        /// company_h and storesnub are ints that start at 0.
        /// </summary>
        public int company_h { get; set; }
        public string company_id { get; set; }
        public string company_na { get; set; }
        public string corpaddr { get; set; }
        public string cumspec { get; set; }
        public string cumtype { get; set; }
        public string deliverypriority { get; set; }
        public string depositbank { get; set; }
        public decimal disc { get; set; }
        public string dutyparagraph { get; set; }
        public string fax { get; set; }
        public bool ifwinning { get; set; }
        public string intercondition { get; set; }
        public string invoicekind { get; set; }
        public bool isLablePeiN { get; set; }
        public string jindu { get; set; }
        public string job { get; set; }
        public string kacum { get; set; }
        public string latentcompany_id { get; set; }
        public string latentcompany_name { get; set; }
        public string link { get; set; }
        public string mEmail { get; set; }
        public string memo1 { get; set; }
        public string mobile { get; set; }
        public string provice_id { get; set; }
        public string provice_name { get; set; }
        public string registeraddr { get; set; }
        public decimal registercapital { get; set; }
        public string representative { get; set; }
        public string sale_id { get; set; }
        public string sale_name { get; set; }
        public string salesgrade { get; set; }
        public bool salstatus { get; set; }
        public string searchkeywords { get; set; }
        public string shopType1 { get; set; }
        public int storesnub { get; set; }
        public string suser_id { get; set; }
        public string tel { get; set; }
        public string weidu { get; set; }
    }
}
