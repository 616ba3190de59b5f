/*
 * Adds one kind of record to the database, chosen by the form name tFrmName. The records include
 * companies with their province and city region rows, stores, brands, products, discounts,
 * parameters, credit and opening-balance entries, and bulk customer imports. Each branch unpacks
 * tZipByte1 (usually one typed object) and tZipByte2 (usually a row list) through ZipClass and
 * ConvertTableAndList. It then checks for duplicates or required parent rows through dtWork,
 * writes with concatenated SQL text and reads back the new row's number as the return value. The
 * session value "ServerUp" is set to "False" before every thrown error and to "True" on most
 * successful exits. Only the agent and direct-customer branches also fill tRetByte.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Web.Services;
using ConvertDataTableAndList;
using SoapExceptionHelper;

namespace priteTor
{
public partial class ccsBaseService : System.Web.Services.WebService
{        
    #region 添加方法
    /// <summary>
    /// Web method entry point. The login of pUserLoginId is checked before anything else, then
    /// tFrmName picks the branch. The int result is the new row's key (company_no, recid or
    /// area_no) for single-record forms. It is 0, the initial i1, for the parameter, price-list,
    /// beat-change, contract-detail and batch forms, and it is the procedure's reported number for
    /// the direct-customer import. Which of tZipByte1 and tZipByte2 must be non-null differs per
    /// branch, and tRetByte is written only by the two branches that build region trees.
    /// </summary>
    [WebMethod]
    public int AddRecno(string pUserLoginId,string tFrmName, byte[] tZipByte1, byte[] tZipByte2, ref byte[] tRetByte)
    {
        // When checkUserLoginTime returns true the call is refused with the login-expired message
        // plus the current dtWork.Errmsg text. This happens before the payloads or the form name
        // are looked at, so an expired caller gets this message even for an unknown form or null
        // payloads.
        if (checkUserLoginTime(pUserLoginId))
        {
            // This throw sits outside the try block, so it reaches the caller directly, unlike
            // every later error, which also passes through the catch at the end of the method.
            SetUserSession("ServerUp", "False");
            throw CapturingError.throwErrMsg("用户登录已过期，请重新登录"+ '\n' + dtWork.Errmsg.Trim());
        }
        // These starting tables are only placeholders: the branches that use dt, dt1 and dt3
        // replace them with tables rebuilt from a payload list or copied from one, named after the
        // form so the conversions and lookups find them under tFrmName.
        DataTable dt = new DataTable(tFrmName);
        DataTable dt1 = new DataTable(tFrmName);
        DataTable dt3 = new DataTable();
        // ds and ds1 receive query results from dtWork.GetDataSet under table names such as
        // tFrmName, "tmpArea", "tmpPara" and "MaxId"; the branches read the results back either by
        // those names or by index 0, so a rename on one side must be matched on the other.
        DataSet ds = new DataSet();
        DataSet ds1 = new DataSet();

        // AddNo receives the company_no of a company row the current branch has just inserted; the
        // branches that add child rows (province rows, the "SH" companion store) write it into
        // company_h, the column that links a child to its parent.
        int AddNo = 0;
        // errMsg serves as an existence flag rather than an error text: after ExecuteSQL(sql, ref
        // errMsg) every branch treats a non-empty value as a matching row having been found.
        // Duplicate checks throw when it is non-empty, required-parent checks throw when it is
        // empty.
        string errMsg = "";

        // dr is only used to build the placeholder region row returned when a company arrives with
        // no region rows.
        DataRow dr = null;
        // Max1 and tCode build the next "AUTO" parameter id in the FRMPARA branch; both are reset
        // for each row that needs a new id.
        int Max1 = 0;
        string tCode = "";
        // tbrand holds the trimmed brand_name of an agent or direct shop; its form decides how
        // initial discounts are seeded.
        string tbrand = "";
        // str, start and end split the brand discount list into entries and locate the brackets
        // around each entry's discount value.
        string[] str = null;
        int start = 0;
        int end = 0;
        // The typed payload holders below are each used by one branch only; they are declared up
        // front and assigned right after their payload is decompressed.
        ConvertDataTableAndList.BaseInforManager.OneCompany oneCompany = null;
        // dArr holds the province rows and dArr1 the city rows of the current province while a
        // region tree is written.
        DataRow[] dArr = null;
        DataRow[] dArr1 = null;
        // Loop counters are separate per branch (i2 to i5 and j1 for agents, j6 to j10 for direct
        // customers, i13, i18 to i24 and so on elsewhere), so each loop starts from its own zero.
        int i1 = 0;
        int i2 = 0;
        int i3 = 0;
        int i4 = 0;
        int i5 = 0;
        ConvertDataTableAndList.BaseInforManager.TwoCompany twoCompany = null;
        // qCode holds the id of the companion store row, the parent's company_id with "SH"
        // appended.
        string qCode = "";
        ConvertDataTableAndList.BaseInforManager.TwoBranch twoBranch = null;
        ConvertDataTableAndList.BaseInforManager.BusiNess busiNess = null;
        int i6 = 0;
        int i9 = 0;
        int j1 = 0;
        int j2 = 0;
        int j6 = 0;
        int j7 = 0;
        int j8 = 0;
        int j9 = 0;
        int j10 = 0;
        int j11 = 0;
        int j15 = 0;
        int j16 = 0;
        int j17 = 0;
        ConvertDataTableAndList.BaseInforManager.BusiShop busiShop = null;
        // tSerialNumber is the six-digit text written to serialnumber, derived from serialNumber,
        // the current maximum plus one.
        string tSerialNumber="";
        int serialNumber = 0;
        
        int i13 = 0;
        ConvertDataTableAndList.BaseInforManager.BusiBranch busiBranch = null;
        ConvertDataTableAndList.CommonSH.CommonData c = null;
        ConvertDataTableAndList.BaseInforManager.Brand brand = null;
        ConvertDataTableAndList.BaseInforManager.MateGrp mateGrp = null;
        ConvertDataTableAndList.BaseInforManager.ProdKind prodKind = null;
        ConvertDataTableAndList.BaseInforManager.ProdSeries prodSeries = null;
        ConvertDataTableAndList.BaseInforManager.Product product = null;
        ConvertDataTableAndList.BaseInforManager.ContractDisc contractDisc = null;
        ConvertDataTableAndList.BaseInforManager.PromoDisc promoDisc = null;
        ConvertDataTableAndList.BaseInforManager.DownArea downArea = null;
        ConvertDataTableAndList.CommonSH.CommonData c1 = null;
        ConvertDataTableAndList.CommonSH.CommonData c2 = null;
        ConvertDataTableAndList.BaseInforManager.DownSupplier downSupplier = null;       
        ConvertDataTableAndList.BaseInforManager.DownStock downStock = null;
        ConvertDataTableAndList.BaseInforManager.AccountOpenStorage accountOpenStorage = null;
        ConvertDataTableAndList.BaseInforManager.AccountOpenBill accountOpenBill = null;
        ConvertDataTableAndList.BaseInforManager.AccountOpenGetherRecord accountOpenGetherRecord = null;
        ConvertDataTableAndList.BaseInforManager.DownExpresscompany downExpresscompany = null;
        ConvertDataTableAndList.BaseInforManager.DownMobilarea downMobilarea = null;
        ConvertDataTableAndList.BaseInforManager.DownDeliperson downDeliperson = null;
        // i18 to i24 and c5 belong to the beat-change, contract-detail and batch import branches
        // below.
        int i18 = 0;
        ConvertDataTableAndList.BaseInforManager.ContractDisc contractDisc1 = null;        
        int i19 = 0;
        // qCode1 receives the text the import procedure hands back; it is parsed into the return
        // value.
        string qCode1 = "";
        ConvertDataTableAndList.CommonSH.CommonData c3 = null;
        ConvertDataTableAndList.BaseInforManager.CommissionSet commissionSet = null;
        // qqCode carries the full insert statement for each imported row before it is executed.
        string qqCode = "";
        // ds2 is recreated for each imported row so that Tables[0] always belongs to the query
        // just run.
        DataSet ds2 = new DataSet();
        int i20 = 0;
        int i21 = 0;
        ConvertDataTableAndList.CommonSH.CommonData c5 = null;
        int i22 = 0;
        int i23 = 0;
        int i24 = 0;
        // Every branch runs inside this try; any exception, including the ones raised through
        // CapturingError inside the branches and parse or index errors, ends in the catch below
        // and is rethrown with its message only.
        try
        {
            // The name is upper-cased and trimmed before matching, so " frmBrand " selects the
            // FRMBRAND branch. A null tFrmName throws here, and the catch turns that into a
            // message-only error.
            switch (tFrmName.ToUpper().Trim())
            {
                // Adds an agent (compkind '代理商', cumtype '批发') together with the province and city
                // region rows sent in tZipByte2, seeds its initial brand discounts and returns the
                // agent's company_no. The region table goes back in tRetByte with the numbers the
                // server assigned. tZipByte1 carries the OneCompany object.
                case "FRMONECOMPANY"://代理商
                    {
                        // Both payloads are required here. The throw is inside the try, so the
                        // catch rethrows it once more with the same message and sets ServerUp to
                        // "False" a second time.
                        if ((tZipByte1 == null) || (tZipByte2 == null)) { SetUserSession("ServerUp", "False"); throw CapturingError.throwErrMsg("未传递有效参数！"); };

                        // The decompressed object supplies every column of the insert below. Most
                        // string members are trimmed, so a null member other than the ones guarded
                        // with ?? throws NullReferenceException before anything is written.
                        oneCompany = ConvertDataTableAndList.ZipClass.BZipDeCompress<ConvertDataTableAndList.BaseInforManager.OneCompany>(tZipByte1);
                        // Both duplicate checks skip region rows (compkind '区域'). Region rows live
                        // in the same company table, so an agent id or name that matches only a
                        // region row is not treated as a duplicate.
                        if (!dtWork.ExecuteSQL("select company_id from company where company_id = " + dtWork.addPara(oneCompany.company_id.Trim()) + " and compkind<>'区域'", ref errMsg))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        // A non-empty errMsg means a non-region company with this id was found,
                        // and the add is refused.
                        if (!string.IsNullOrEmpty(errMsg))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg(oneCompany.company_id.Trim() + "，已经存在，请不要重复添加！");
                        }

                        // The same test on the name: two non-region companies may not share
                        // company_na.
                        if (!dtWork.ExecuteSQL("select company_id from company where company_na = " + dtWork.addPara(oneCompany.company_na.Trim()) + " and compkind<>'区域'", ref errMsg))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        if (!string.IsNullOrEmpty(errMsg))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg(oneCompany.company_na.Trim() + "，已经存在，请不要重复添加！");
                        }

                        // Strings go through dtWork.addPara, while registercapital, disc and the
                        // 0/1 flags are written straight into the SQL text. Fixed values are
                        // compkind '代理商', company_h 0 because an agent has no parent, busikind
                        // empty and cumtype '批发'. The province, area, belarea and mailing fields
                        // fall back to an empty string when null.
                        if (!dtWork.ExecuteSQL("insert into company(company_id,company_na,accountdate,sale_name," +
                                                                       "intercondition,cumspec,representative,registercapital,registeraddr," +
                                                                       "depositbank,bankaccount,invoicekind,dutyparagraph,tel,fax,link,job,mobile," +
                                                                        "DeliveryFormat,DeliveryPrintFormat,ReturnFormat,deliverypriority," +
                                                                        "EmailSend,EmailSend1,MobileSend,EnableEmailSend,EnableEmailSend1,EnableMobileSend," +
                                                                        "evaluate,creditLevel,CompanyType,empLast,searchkeywords,ifwinning,disc," +
                                                                        "brand_name,corpaddr,memo1,compkind,company_h,busikind,sale_id,cumtype,beat_id,beat_name" +
                                                                        ",provice_id,provice_name,area_id,area_name,belarea_name,Collect,Mailingname,IisSelfPackage) "
                                                                 + "values("
                                                                 + dtWork.addPara(oneCompany.company_id.Trim()) + ","
                                                                 + dtWork.addPara(oneCompany.company_na.Trim()) + ","
                                                                 + dtWork.addPara(oneCompany.accountdate.Trim()) + ","
                                                                 + dtWork.addPara(oneCompany.sale_name.Trim()) + ","
                                                                 + dtWork.addPara(oneCompany.intercondition.Trim()) + ","
                                                                 + dtWork.addPara(oneCompany.cumspec.Trim()) + ","
                                                                 + dtWork.addPara(oneCompany.representative.Trim()) + ","
                                                                 + oneCompany.registercapital + ","
                                                                 + dtWork.addPara(oneCompany.registeraddr.Trim()) + ","
                                                                 + dtWork.addPara(oneCompany.depositbank.Trim()) + ","
                                                                 + dtWork.addPara(oneCompany.bankaccount.Trim()) + ","
                                                                 + dtWork.addPara(oneCompany.invoicekind.Trim()) + ","
                                                                 + dtWork.addPara(oneCompany.dutyparagraph.Trim()) + ","
                                                                 + dtWork.addPara(oneCompany.tel.Trim()) + ","
                                                                 + dtWork.addPara(oneCompany.fax.Trim()) + ","
                                                                 + dtWork.addPara(oneCompany.link.Trim()) + ","
                                                                 + dtWork.addPara(oneCompany.job.Trim()) + ","
                                                                 + dtWork.addPara(oneCompany.mobile.Trim()) + ","
                                                                 + dtWork.addPara(oneCompany.deliveryFormat.Trim()) + ","
                                                                 + dtWork.addPara(oneCompany.deliveryPrintFormat.Trim()) + ","
                                                                 + dtWork.addPara(oneCompany.returnFormat.Trim()) + ","
                                                                 + dtWork.addPara(oneCompany.deliverypriority.Trim()) + ","
                                                                 + dtWork.addPara(oneCompany.emailSend.Trim()) + ","
                                                                 + dtWork.addPara(oneCompany.emailSend1.Trim()) + ","
                                                                 + dtWork.addPara(oneCompany.mobileSend.Trim()) + ","
                                                                 + (oneCompany.enableEmailSend == false ? 0 : 1) + ","
                                                                 + (oneCompany.enableEmailSend1 == false ? 0 : 1) + ","
                                                                 + (oneCompany.enableMobileSend == false ? 0 : 1) + ","
                                                                 + dtWork.addPara(oneCompany.evaluate.Trim()) + ","
                                                                 + dtWork.addPara(oneCompany.creditLevel.Trim()) + ","
                                                                 + dtWork.addPara(oneCompany.companyType.Trim()) + ","
                                                                 + dtWork.addPara(oneCompany.empLast.Trim()) + ","
                                                                 + dtWork.addPara(oneCompany.searchkeywords.Trim()) + ","
                                                                 + (oneCompany.ifwinning == false ? 0 : 1) + ","
                                                                 + oneCompany.disc + ","
                                                                 + dtWork.addPara(oneCompany.brand_name.Trim()) + ","
                                                                 + dtWork.addPara(oneCompany.corpaddr.Trim()) + ","
                                                                 + dtWork.addPara(oneCompany.memo1.Trim()) + ",'"
                                                                 + "代理商',0,'"
                                                                 + ""
                                                                 + "',"
                                                                 + dtWork.addPara(oneCompany.sale_id.Trim()) + ",'"
                                                                 + "批发" + "',"
                                                                 + dtWork.addPara(oneCompany.beat_id.Trim()) + ","
                                                                 + dtWork.addPara(oneCompany.beat_name.Trim()) + "," 
                                                                 + dtWork.addPara(oneCompany.provice_id ?? "") + ","
                                                                 + dtWork.addPara(oneCompany.provice_name ?? "") + ","
                                                                 + dtWork.addPara(oneCompany.area_id ?? "") + ","
                                                                 + dtWork.addPara(oneCompany.area_name ?? "") + ","
                                                                 + dtWork.addPara(oneCompany.belarea_name ?? "") + ","
                                                                 + (oneCompany.Collect == false ? 0 : 1) + ","
                                                                 + dtWork.addPara(oneCompany.mailingname ?? "") + ","
                                                                 + (oneCompany.IisSelfPackage == false ? 0 : 1) + ")"))
                        {
                            // If the insert fails nothing has been written yet, so this is the
                            // last point where the agent branch fails without leaving rows behind.
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("插入数据失败！" + '\n' + dtWork.Errmsg.Trim());
                        }

                        // AddNo is reset, then filled with the company_no the database assigned to
                        // the agent just inserted. The filter on compkind '代理商' keeps region rows
                        // with the same id from being picked up.
                        AddNo = 0;
                        if (!dtWork.ExecuteSQL("Select company_no from company where compkind='代理商' and company_id  = " + dtWork.addPara(oneCompany.company_id.Trim()), ref AddNo))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("获取当前笔数据流水号失败！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        // i1 keeps the agent's number as the branch's return value, since AddNo is
                        // reused below only as the parent link.
                        i1 = AddNo;


                        // tZipByte2 becomes a DataTable of region rows. The code reads company_id,
                        // company_na, area_id, company_h and company_no, and the placeholder row
                        // below also writes recnstatus and select_log.
                        dt1 = ConvertDataTableAndList.ConvertTableAndList.ConvertOleListToDataTable(ConvertDataTableAndList.ZipClass.BZipDeCompress<List<ConvertDataTableAndList.ConvertTableAndList.Item>>(tZipByte2), tFrmName);

                        // Drops the first row whose company_id is blank. The break ends the loop
                        // after that single RemoveAt, so later blank rows stay and the shifted
                        // indexes are never read.
                        for (i2 = 0; i2 < dt1.Rows.Count; i2++)
                        {
                            if (string.IsNullOrEmpty(dt1.Rows[i2]["company_id"].ToString().Trim()))
                            {
                                dt1.Rows.RemoveAt(i2);
                                break;
                            }
                        }
                        // dt3 is a copy that receives the server-assigned numbers, while dt1 keeps
                        // the numbers the client sent. The city lookup below must search dt1
                        // because it finds cities through their province's client-side company_no.
                        dt3 = dt1.Copy();
                        // Rows with area_id '0000' are provinces. Every other row is treated as a
                        // city whose company_h points at a province's company_no in the client's
                        // numbering.
                        dArr = dt1.Select("area_id='0000'");
                        if (dArr.Length > 0)
                        {
                            // Provinces are written one by one, and each province's cities are
                            // written right after it. A failure part way leaves the provinces and
                            // cities already inserted in place; this method issues no rollback.
                            for (i3 = 0; i3 < dArr.Length; i3++)
                            {
                                // Inserts the province as a region row (compkind '区域', area_id
                                // '0000'). company_h is the agent's company_no and suser_id the
                                // agent's company_id, and together they tie the row to this
                                // agent's tree.
                                if (!dtWork.ExecuteSQL("insert into company(company_id,company_na,compkind, area_id, company_h,suser_id,busikind) "
                                                     + "values("
                                                     + dtWork.addPara(dArr[i3]["company_id"].ToString().Trim()) + ","
                                                     + dtWork.addPara(dArr[i3]["company_na"].ToString().Trim()) + ", '区域','0000',"
                                                     + AddNo + ","
                                                     + dtWork.addPara(oneCompany.company_id.Trim()) + ",'')"))
                                {
                                    SetUserSession("ServerUp", "False");
                                    throw CapturingError.throwErrMsg("新增省份失败！" + '\n' + dtWork.Errmsg.Trim());
                                }
                                // No identity value is returned by the insert, so the new
                                // province's number is read back by matching every value just
                                // written. Rows[0] takes the first match; an empty result throws
                                // IndexOutOfRangeException.
                                if (!dtWork.GetDataSet("select company_no from company where company_id="
                                                           + dtWork.addPara(dArr[i3]["company_id"].ToString().Trim()) + " and  company_na="
                                                           + dtWork.addPara(dArr[i3]["company_na"].ToString().Trim()) + " and compkind='区域' and area_id='0000' and  company_h="
                                                           + AddNo + " and suser_id="
                                                           + dtWork.addPara(oneCompany.company_id.Trim()), "tmpArea", ref ds))
                                {
                                    SetUserSession("ServerUp", "False");
                                    throw CapturingError.throwErrMsg("获取当前新增省份流水号失败！" + '\n' + dtWork.Errmsg.Trim());
                                }
                                // i6 is the province's server number. It becomes company_h of its
                                // cities and replaces the client number in dt3.
                                i6 = int.Parse(ds.Tables[0].Rows[0]["company_no"].ToString().Trim());

                                // Writes the server number into the province's row in dt3 and sets
                                // its company_h to the agent. The row is matched by id, name and
                                // area_id '0000', and only the first match is changed.
                                for (j1 = 0; j1 < dt3.Rows.Count; j1++)
                                {
                                    if (dt3.Rows[j1]["company_id"].ToString().Trim() == dArr[i3]["company_id"].ToString().Trim()
                                        && dt3.Rows[j1]["company_na"].ToString().Trim() == dArr[i3]["company_na"].ToString().Trim()
                                        && dt3.Rows[j1]["area_id"].ToString().Trim() == "0000")
                                    {
                                        dt3.Rows[j1]["company_h"] = AddNo;
                                        dt3.Rows[j1]["company_no"] = i6;
                                        break;
                                    }
                                }

                                // i4 will hold each city's server number in turn.
                                i4 = 0;
                                // Selects this province's cities by comparing company_h with the
                                // province's company_no as the client sent it. Example: a province
                                // sent with company_no 3 and cities sent with company_h 3 are all
                                // found here, even though the province now has a different number
                                // in i6.
                                dArr1 =dt1.Select("company_h=" + dArr[i3]["company_no"]);
                                for (i5 = 0; i5 < dArr1.Length; i5++)
                                {

                                    // Each city is inserted as a region row with company_h set to
                                    // the province's new number i6 and area_id empty. It also gets
                                    // provice_id and provice_name copied from the province row, so
                                    // later queries can read the province without a join.
                                    if (!dtWork.ExecuteSQL("insert into company(company_id,company_na,compkind, area_id, company_h,suser_id,busikind,provice_id,provice_name) "
                                                                 + "values("
                                                                 + dtWork.addPara(dArr1[i5]["company_id"].ToString().Trim()) + ","
                                                                 + dtWork.addPara(dArr1[i5]["company_na"].ToString().Trim()) + ", '区域','',"
                                                                 + i6 + ","
                                                                 + dtWork.addPara(oneCompany.company_id.Trim()) + ",'',"
                                                                 + dtWork.addPara(dArr[i3]["company_id"].ToString().Trim())
                                                                 + ","
                                                                 + dtWork.addPara(dArr[i3]["company_na"].ToString().Trim()) + ")"))
                                    {
                                        SetUserSession("ServerUp", "False");
                                        throw CapturingError.throwErrMsg("新增城市失败！" + '\n' + dtWork.Errmsg.Trim());
                                    }
                                    // The city's number is read back by id, name, region kind,
                                    // parent i6 and owner, the same way as for provinces.
                                    if (!dtWork.GetDataSet("select company_no from company where company_id="
                                                               + dtWork.addPara(dArr1[i5]["company_id"].ToString().Trim()) + " and  company_na="
                                                               + dtWork.addPara(dArr1[i5]["company_na"].ToString().Trim()) + " and compkind='区域' and  company_h="
                                                               + i6 + " and  suser_id="
                                                               + dtWork.addPara(oneCompany.company_id.Trim()), "tmpArea", ref ds))
                                    {
                                        SetUserSession("ServerUp", "False");
                                        throw CapturingError.throwErrMsg("获取当前新增城市流水号失败！" + '\n' + dtWork.Errmsg.Trim());
                                    }
                                    i4 = int.Parse(ds.Tables[0].Rows[0]["company_no"].ToString().Trim());
                                    // Updates the city's row in dt3 with its parent i6 and number
                                    // i4. This match uses only id and name, without area_id, and
                                    // stops at the first hit.
                                    for (j1 = 0; j1 < dt3.Rows.Count; j1++)
                                    {
                                        if (dt3.Rows[j1]["company_id"].ToString().Trim() == dArr1[i5]["company_id"].ToString().Trim()
                                            && dt3.Rows[j1]["company_na"].ToString().Trim() == dArr1[i5]["company_na"].ToString().Trim())
                                        {
                                            dt3.Rows[j1]["company_h"] = i6;
                                            dt3.Rows[j1]["company_no"] = i4;

                                            break;
                                        }
                                    }
                                }
                            }
                        }

                        // When the client sent no region rows, one placeholder row is returned
                        // that carries only the agent's number in company_h, with company_no 0 and
                        // area_id '0000'. The named columns must exist in the rebuilt table, or
                        // the assignment throws.
                        if (dt3.Rows.Count == 0)
                        {
                            dr = dt3.NewRow();
                            dr["company_id"] = "";
                            dr["company_na"] = "";
                            dr["company_h"] = AddNo;
                            dr["company_no"] = 0;
                            dr["area_id"] = "0000";
                            dr["recnstatus"] = 0;
                            dr["select_log"] = false;
                            dt3.Rows.Add(dr);
                        }


                        //20110421 新增代理商时，将初始化折扣值插入表中
                        tbrand = oneCompany.brand_name.Trim();
                        // Existing initial discounts for this company id are deleted first, so the
                        // seeding below starts from an empty set for the id even if earlier rows
                        // exist.
                        if (!dtWork.ExecuteSQL("delete from initialdisc where company_id=" + dtWork.addPara(oneCompany.company_id.Trim()) + " "))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("删除当前代理商初始折扣失败！" + '\n' + dtWork.Errmsg.Trim());
                        }

                        // tbrand decides how discounts are seeded. If it is empty, every brand in
                        // the brand table gets 100. If it is "无", nothing is inserted after the
                        // delete. Otherwise each comma-separated entry of the form name[value] is
                        // inserted, and entries lacking either bracket are skipped.
                        if (!string.IsNullOrEmpty(tbrand))
                        {
                            if (!string.IsNullOrEmpty(tbrand) && tbrand != "无")
                            {
                                // Split does not trim the pieces, which is why every use below
                                // calls Trim() on the entry first.
                                str = tbrand.Split(',');
                                //循环添加数据
                                for (j2 = 0; j2 < str.Length; j2++)
                                {
                                    // Example: the entry " A[85]" trims to "A[85]". "[" sits at
                                    // index 1, so start is 2; "]" sits at 4, so end is 4. The
                                    // brand is Substring(0, 1) = "A" and the value is Substring(2,
                                    // 2) = "85", written as 85. A value that is not a number makes
                                    // decimal.Parse throw, and entries inserted before it stay.
                                    if (str[j2].ToString().Trim().IndexOf("[") >= 0 && str[j2].ToString().Trim().IndexOf("]") >= 0)
                                    {
                                        start = str[j2].ToString().Trim().IndexOf("[") + 1;
                                        end = str[j2].ToString().Trim().IndexOf("]");
                                        // cumkind '1' marks discounts seeded for an agent; the
                                        // direct-shop branch writes the same table with '2'.
                                        if (!dtWork.ExecuteSQL("insert into initialdisc(company_id,brand_name,disc,cumkind) "
                                                    + "values("
                                                    + dtWork.addPara(oneCompany.company_id.Trim()) + ","
                                                    + dtWork.addPara(str[j2].ToString().Trim().Substring(0, start - 1)) + ","
                                                    + decimal.Parse(str[j2].ToString().Trim().Substring(start, end - start))
                                                    + ",'1')"))
                                        {
                                            SetUserSession("ServerUp", "False");
                                            throw CapturingError.throwErrMsg("新增代理商初始折扣失败！" + '\n' + dtWork.Errmsg.Trim());
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            // With no brand list on the agent, every row of the brand table gets a
                            // discount of 100 for this agent. The result is stored in ds under the
                            // form-name table.
                            if (!dtWork.GetDataSet("select brand_name from brand ", tFrmName, ref ds))
                            {
                                SetUserSession("ServerUp", "False");
                                throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                            }

                            for (j1 = 0; j1 < ds.Tables[tFrmName].Rows.Count; j1++)
                            {
                                if (!dtWork.ExecuteSQL("insert into initialdisc(company_id,brand_name,disc,cumkind) "
                                                           + "values("
                                                           + dtWork.addPara(oneCompany.company_id.Trim()) + ","
                                                           + dtWork.addPara(ds.Tables[tFrmName].Rows[j1]["brand_name"].ToString().Trim())
                                                           + ",100,'1')"))
                                {
                                    SetUserSession("ServerUp", "False");
                                    throw CapturingError.throwErrMsg("新增代理商初始折扣失败！" + '\n' + dtWork.Errmsg.Trim());
                                }

                            }
                        }



                        // ServerUp is set to "True" only after every step of the agent branch has
                        // succeeded.
                        SetUserSession("ServerUp", "True");
                        // Sends back dt3, the region rows now carrying server company_no and
                        // company_h values. It is compressed with OleDataTableToList and
                        // BZipCompress, the counterpart of the unpacking above, so the client can
                        // swap its temporary numbers for the real ones.
                        tRetByte = ConvertDataTableAndList.ZipClass.BZipCompress(ConvertDataTableAndList.ConvertTableAndList.OleDataTableToList(dt3));
                        return i1;
                    }
                // Adds a retailer (compkind '零售商') and then its companion store row, whose id is
                // the retailer's id plus "SH". Only tZipByte1, the TwoCompany object, is needed.
                // The result is the retailer's company_no.
                case "FRMTWOCOMPANY"://零售商
                    {
                        if (tZipByte1 == null) { SetUserSession("ServerUp", "False"); throw CapturingError.throwErrMsg("未传递有效参数！"); };

                        twoCompany = ConvertDataTableAndList.ZipClass.BZipDeCompress<ConvertDataTableAndList.BaseInforManager.TwoCompany>(tZipByte1);

                        // serialnumber is one sequence shared by all '零售商' rows, and this branch
                        // and FRMBUSISHOP both take its maximum and add one. The value is worked
                        // out before the duplicate checks, so a refused add uses no number.
                        if (!dtWork.GetDataSet("select max(serialnumber) as serialnumber from company where compkind='零售商'", tFrmName, ref ds))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        // Example: a maximum of "000041" parses to 41, becomes 42 and is formatted
                        // with D6 as "000042". With no retailer yet the maximum is NULL and
                        // "000001" is used. D6 sets a minimum width, so 1000000 would be written
                        // with seven digits.
                        if (ds.Tables[tFrmName].Rows[0]["serialnumber"] is System.DBNull || string.IsNullOrEmpty(ds.Tables[tFrmName].Rows[0]["serialnumber"].ToString().Trim()))
                        {
                            tSerialNumber = "000001";
                        }
                        else
                        {
                            serialNumber = int.Parse(ds.Tables[tFrmName].Rows[0]["serialnumber"].ToString().Trim()) + 1;
                            tSerialNumber = serialNumber.ToString("D6");
                        }




                        // As with agents, region rows are left out of the duplicate test on the
                        // id.
                        if (!dtWork.ExecuteSQL("select company_id from company where compkind<>'区域' and company_id = "
                                             + dtWork.addPara(twoCompany.company_id.Trim()), ref errMsg))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }

                        if (!string.IsNullOrEmpty(errMsg))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg(twoCompany.company_id.Trim() + "，已经存在，请不要重复添加！");
                        }

                        // A name already used by any non-region company also blocks the add.
                        if (!dtWork.ExecuteSQL("select company_id from company where compkind<>'区域' and company_na = "
                                            + dtWork.addPara(twoCompany.company_na.Trim()), ref errMsg))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        if (!string.IsNullOrEmpty(errMsg))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg(twoCompany.company_na.Trim() + "，已经存在，请不要重复添加！");
                        }
                        // mothercompany_id repeats the retailer's own company_id, compkind is
                        // '零售商' and busikind is empty. company_h comes from the payload. The
                        // serial number is quoted as text, and businessLicense,
                        // businessLicenseName, mEmail and shopType1 fall back to an empty string
                        // when null.
                        if (!dtWork.ExecuteSQL("insert into company(company_id,company_na,latentcompany_id,latentcompany_name,mothercompany_id,accountdate,sale_name," +
                                                                     "intercondition,cumspec,representative,registercapital,registeraddr,depositbank,bankaccount,invoicekind,dutyparagraph,tel,fax,link,job,mobile,deliverypriority," +
                                                                       "searchkeywords,storesnub,cumtype,kacum,ifwinning,salstatus,salesgrade,blacklist,jindu,weidu,disc,askno,brand_name,corpaddr,memo1,compkind,company_h," +
                                                                     "suser_id,provice_id,provice_name,area_id,area_name,belarea_name,sale_id,busikind,serialnumber,businessLicense,businessLicenseName,MEmail" +
                                                                        ",shoptype1,isLablePeiN) "
                                                                  + "values("
                                                                  + dtWork.addPara(twoCompany.company_id.Trim()) + ","
                                                                  + dtWork.addPara(twoCompany.company_na.Trim()) + ","
                                                                  + dtWork.addPara(twoCompany.latentcompany_id.Trim()) + ","
                                                                  + dtWork.addPara(twoCompany.latentcompany_name.Trim()) + ","
                                                                  + dtWork.addPara(twoCompany.company_id.Trim()) + ","
                                                                  + dtWork.addPara(twoCompany.accountdate.Trim()) + ","
                                                                  + dtWork.addPara(twoCompany.sale_name.Trim()) + ","
                                                                  + dtWork.addPara(twoCompany.intercondition.Trim()) + ","
                                                                  + dtWork.addPara(twoCompany.cumspec.Trim()) + ","
                                                                  + dtWork.addPara(twoCompany.representative.Trim()) + ","
                                                                  + twoCompany.registercapital + ","
                                                                  + dtWork.addPara(twoCompany.registeraddr.Trim()) + ","
                                                                  + dtWork.addPara(twoCompany.depositbank.Trim()) + ","
                                                                  + dtWork.addPara(twoCompany.bankaccount.Trim()) + ","
                                                                  + dtWork.addPara(twoCompany.invoicekind.Trim()) + ","
                                                                  + dtWork.addPara(twoCompany.dutyparagraph.Trim()) + ","
                                                                  + dtWork.addPara(twoCompany.tel.Trim()) + ","
                                                                  + dtWork.addPara(twoCompany.fax.Trim()) + ","
                                                                  + dtWork.addPara(twoCompany.link.Trim()) + ","
                                                                  + dtWork.addPara(twoCompany.job.Trim()) + ","
                                                                  + dtWork.addPara(twoCompany.mobile.Trim()) + ","
                                                                  + dtWork.addPara(twoCompany.deliverypriority.Trim()) + ","
                                                                  + dtWork.addPara(twoCompany.searchkeywords.Trim()) + ","
                                                                  + twoCompany.storesnub + ","
                                                                  + dtWork.addPara(twoCompany.cumtype.Trim()) + ","
                                                                  + dtWork.addPara(twoCompany.kacum.Trim()) + ","
                                                                  + (twoCompany.ifwinning == false ? 0 : 1) + " ,"
                                                                  + (twoCompany.salstatus == false ? 0 : 1) + ","
                                                                  + dtWork.addPara(twoCompany.salesgrade.Trim()) + ","
                                                                  + (twoCompany.blacklist == false ? 0 : 1) + " ,"
                                                                  + dtWork.addPara(twoCompany.jindu.Trim()) + ","
                                                                  + dtWork.addPara(twoCompany.weidu.Trim()) + ","
                                                                  + twoCompany.disc + ","
                                                                  + twoCompany.askno + ","
                                                                  + dtWork.addPara(twoCompany.brand_name.Trim()) + ","
                                                                  + dtWork.addPara(twoCompany.corpaddr.Trim()) + ","
                                                                  + dtWork.addPara(twoCompany.memo1.Trim()) + ",'"
                                                                  + "零售商',"
                                                                  + twoCompany.company_h + ","
                                                                  + dtWork.addPara(twoCompany.suser_id.Trim()) + ","
                                                                  + dtWork.addPara(twoCompany.provice_id.Trim()) + ","
                                                                  + dtWork.addPara(twoCompany.provice_name.Trim()) + ","
                                                                  + dtWork.addPara(twoCompany.area_id.Trim()) + ","
                                                                  + dtWork.addPara(twoCompany.area_name.Trim()) + ","
                                                                  + dtWork.addPara(twoCompany.belarea_name.Trim()) + ","
                                                                  + dtWork.addPara(twoCompany.sale_id.Trim()) + ",'"
                                                                  + "" + "','"
                                                                  + tSerialNumber + "',"
                                                                  + dtWork.addPara(twoCompany.businessLicense ?? "")+","
                                                                  + dtWork.addPara(twoCompany.businessLicenseName ?? "")+","
                                                                  + dtWork.addPara(twoCompany.mEmail ?? "")+","
                                                                  + dtWork.addPara(twoCompany.shopType1 ?? "") + ","
                                                                  + (twoCompany.isLablePeiN ? 1 : 0) + ")"))
                        {
                            // Failure here leaves nothing behind; once the next insert runs, the
                            // retailer row exists even if the companion fails.
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("插入数据失败！" + '\n' + dtWork.Errmsg.Trim());
                        }

                        //当添加一个零售商时，需向company中添加实际分销商ID为自身零售商ID加后缀"SH",只能为一,且分销店编号也以零售商编号

                        if (!dtWork.ExecuteSQL("Select company_no from company where compkind='零售商' and company_id  = " + dtWork.addPara(twoCompany.company_id.Trim()), ref AddNo))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("获取当前零售商流水号失败！" + '\n' + dtWork.Errmsg.Trim());
                        }

                        // AddNo now holds the retailer's company_no, which the companion row uses
                        // as company_h. Its id is company_id + "SH", so "R100" gives "R100SH".
                        qCode = "";
                        //工厂换新加门店后缀"SH"
                        qCode = twoCompany.company_id.Trim() + "SH";
                        // The companion row copies the retailer's fields but is written as
                        // compkind '分销店' with the same serial number. Unlike the retailer row it
                        // leaves out shoptype1 and isLablePeiN. mothercompany_id still holds the
                        // retailer's plain id.
                        if (!dtWork.ExecuteSQL("insert into company(company_id,company_na,latentcompany_id,latentcompany_name,mothercompany_id,accountdate,sale_name," +
                                                                     "intercondition,cumspec,representative,registercapital,registeraddr,depositbank,bankaccount,invoicekind,dutyparagraph,tel,fax,link,job,mobile,deliverypriority," +
                                                                       "searchkeywords,storesnub,cumtype,kacum,ifwinning,salstatus,salesgrade,blacklist,jindu,weidu,disc,askno,brand_name,corpaddr,memo1,compkind,company_h," +
                                                                     "suser_id,provice_id,provice_name,area_id,area_name,belarea_name,sale_id,busikind,serialnumber,businessLicense,businessLicenseName,MEmail) "
                                                                  + "values("
                                                                  + dtWork.addPara(qCode) + ","
                                                                  + dtWork.addPara(twoCompany.company_na.Trim()) + ","
                                                                  + dtWork.addPara(twoCompany.latentcompany_id.Trim()) + ","
                                                                  + dtWork.addPara(twoCompany.latentcompany_name.Trim()) + ","
                                                                  + dtWork.addPara(twoCompany.company_id.Trim()) + ","
                                                                  + dtWork.addPara(twoCompany.accountdate.Trim()) + ","
                                                                  + dtWork.addPara(twoCompany.sale_name.Trim()) + ","
                                                                  + dtWork.addPara(twoCompany.intercondition.Trim()) + ","
                                                                  + dtWork.addPara(twoCompany.cumspec.Trim()) + ","
                                                                  + dtWork.addPara(twoCompany.representative.Trim()) + ","
                                                                  + twoCompany.registercapital + ","
                                                                  + dtWork.addPara(twoCompany.registeraddr.Trim()) + ","
                                                                  + dtWork.addPara(twoCompany.depositbank.Trim()) + ","
                                                                  + dtWork.addPara(twoCompany.bankaccount.Trim()) + ","
                                                                  + dtWork.addPara(twoCompany.invoicekind.Trim()) + ","
                                                                  + dtWork.addPara(twoCompany.dutyparagraph.Trim()) + ","
                                                                  + dtWork.addPara(twoCompany.tel.Trim()) + ","
                                                                  + dtWork.addPara(twoCompany.fax.Trim()) + ","
                                                                  + dtWork.addPara(twoCompany.link.Trim()) + ","
                                                                  + dtWork.addPara(twoCompany.job.Trim()) + ","
                                                                  + dtWork.addPara(twoCompany.mobile.Trim()) + ","
                                                                  + dtWork.addPara(twoCompany.deliverypriority.Trim()) + ","
                                                                  + dtWork.addPara(twoCompany.searchkeywords.Trim()) + ","
                                                                  + twoCompany.storesnub + ","
                                                                  + dtWork.addPara(twoCompany.cumtype.Trim()) + ","
                                                                  + dtWork.addPara(twoCompany.kacum.Trim()) + ","
                                                                  + (twoCompany.ifwinning == false ? 0 : 1) + " ,"
                                                                  + (twoCompany.salstatus == false ? 0 : 1) + ","
                                                                  + dtWork.addPara(twoCompany.salesgrade.Trim()) + ","
                                                                  + (twoCompany.blacklist == false ? 0 : 1) + " ,"
                                                                  + dtWork.addPara(twoCompany.jindu.Trim()) + ","
                                                                  + dtWork.addPara(twoCompany.weidu.Trim()) + ","
                                                                  + twoCompany.disc + ","
                                                                  + twoCompany.askno + ","
                                                                  + dtWork.addPara(twoCompany.brand_name.Trim()) + ","
                                                                  + dtWork.addPara(twoCompany.corpaddr.Trim()) + ","
                                                                  + dtWork.addPara(twoCompany.memo1.Trim()) + ",'"
                                                                  + "分销店',"
                                                                  + AddNo + ","
                                                                  + dtWork.addPara(twoCompany.suser_id.Trim()) + ","
                                                                  + dtWork.addPara(twoCompany.provice_id.Trim()) + ","
                                                                  + dtWork.addPara(twoCompany.provice_name.Trim()) + ","
                                                                  + dtWork.addPara(twoCompany.area_id.Trim()) + ","
                                                                  + dtWork.addPara(twoCompany.area_name.Trim()) + ","
                                                                  + dtWork.addPara(twoCompany.belarea_name.Trim()) + ","
                                                                  + dtWork.addPara(twoCompany.sale_id.Trim()) + ",'"
                                                                  + "" + "','"
                                                                  + tSerialNumber + "',"
                                                                  + dtWork.addPara(twoCompany.businessLicense ?? "") + ","
                                                                  + dtWork.addPara(twoCompany.businessLicenseName ?? "") + ","
                                                                  + dtWork.addPara(twoCompany.mEmail ?? "") + ")"))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("插入数据失败！" + '\n' + dtWork.Errmsg.Trim());
                        }

                        // The returned number is the retailer's, not the companion store's.
                        i1 = AddNo;

                        SetUserSession("ServerUp", "True");

                        return i1;
                    }

                // Adds a single distribution store (compkind '分销店') from the TwoBranch object in
                // tZipByte1 and returns its company_no.
                case "FRMTWOCOMPSHOP"://分销店
                    {
                        if (tZipByte1 == null) { SetUserSession("ServerUp", "False"); throw CapturingError.throwErrMsg("未传递有效参数！"); };

                        twoBranch = ConvertDataTableAndList.ZipClass.BZipDeCompress<ConvertDataTableAndList.BaseInforManager.TwoBranch>(tZipByte1);
                        // Only the id is checked for duplicates here; a name already used
                        // elsewhere does not block the add.
                        if (!dtWork.ExecuteSQL("select company_id from company where compkind<>'区域' and company_id = "
                                                + dtWork.addPara(twoBranch.company_id.Trim()), ref errMsg))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        if (!string.IsNullOrEmpty(errMsg))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg(twoBranch.company_id.Trim() + "，已经存在，请不要重复添加！");
                        }
                        // mothercompany_id repeats the store's own id, compkind is '分销店' and
                        // busikind is empty. company_h, the parent number, is taken from the
                        // payload as a raw number. shoparea and salesmoney are written unquoted,
                        // and shop_type falls back to empty when null.
                        if (!dtWork.ExecuteSQL("insert into company(company_id,company_na,mothercompany_id,whetheroffice,district,tel,fax,link,job,mobile,shoparea," +
                                                                   "salesmoney,salesgrade,mktgrade,otherbrand,cooperation,lightbrand,vmchance,shoplocation,thefloor," +
                                                                   "brand_name,brandbar,brandadvert,corpaddr,memo1,company_h,suser_id,provice_id,provice_name,area_id,area_name,belarea_name,compkind,busikind,shoptype) "
                                                             + "values("
                                                             + dtWork.addPara(twoBranch.company_id.Trim()) + ", "
                                                             + dtWork.addPara(twoBranch.company_na.Trim()) + ","
                                                             + dtWork.addPara(twoBranch.company_id.Trim()) + ","
                                                             + (twoBranch.whetheroffice == false ? 0 : 1) + " ,"
                                                             + dtWork.addPara(twoBranch.district.Trim()) + ","
                                                             + dtWork.addPara(twoBranch.tel.Trim()) + ","
                                                             + dtWork.addPara(twoBranch.fax.Trim()) + ","
                                                             + dtWork.addPara(twoBranch.link.Trim()) + ","
                                                             + dtWork.addPara(twoBranch.job.Trim()) + ","
                                                             + dtWork.addPara(twoBranch.mobile.Trim()) + ","
                                                             + twoBranch.shoparea + ","
                                                             + twoBranch.salesmoney + ","
                                                             + dtWork.addPara(twoBranch.salesgrade.Trim()) + ","
                                                             + dtWork.addPara(twoBranch.mktgrade.Trim()) + ","
                                                             + dtWork.addPara(twoBranch.otherbrand.Trim()) + ","
                                                             + dtWork.addPara(twoBranch.cooperation.Trim()) + ","
                                                             + dtWork.addPara(twoBranch.lightbrand.Trim()) + ","
                                                             + dtWork.addPara(twoBranch.vmchance.Trim()) + ","
                                                             + dtWork.addPara(twoBranch.shoplocation.Trim()) + ","
                                                             + dtWork.addPara(twoBranch.thefloor.Trim()) + ","
                                                             + dtWork.addPara(twoBranch.brand_name.Trim()) + ","
                                                             + dtWork.addPara(twoBranch.brandbar.Trim()) + ","
                                                             + dtWork.addPara(twoBranch.brandadvert.Trim()) + ","
                                                             + dtWork.addPara(twoBranch.corpaddr.Trim()) + ","
                                                             + dtWork.addPara(twoBranch.memo1.Trim()) + ","
                                                             + twoBranch.company_h + ","
                                                             + dtWork.addPara(twoBranch.suser_id.Trim()) + ","
                                                             + dtWork.addPara(twoBranch.provice_id.Trim()) + ","
                                                             + dtWork.addPara(twoBranch.provice_name.Trim()) + ","
                                                             + dtWork.addPara(twoBranch.area_id.Trim()) + ","
                                                             + dtWork.addPara(twoBranch.area_name.Trim()) + ","
                                                             + dtWork.addPara(twoBranch.belarea_name.Trim()) + ",'"
                                                             + "分销店','',"
                                                             + dtWork.addPara(twoBranch.shop_type ?? "") + ")"))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("插入数据失败！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        // The number is read back with the compkind '分销店' filter, which keeps a
                        // same-id row of another kind from being returned.
                        if (!dtWork.ExecuteSQL("Select company_no from company where compkind='分销店' and company_id  = " + dtWork.addPara(twoBranch.company_id.Trim()), ref AddNo))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("下载当前直营分销店流水号失败！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        i1 = AddNo;

                        SetUserSession("ServerUp", "True");
                        return i1;
                    }

                // Adds a direct customer: a company row with compkind '代理商' and busikind '直营',
                // plus its province and city region rows from tZipByte2. The region table is
                // returned with server numbers in tRetByte, like the agent branch, but no initial
                // discounts are seeded.
                case "FRMBUSINESS"://直营客户 
                    {

                        // Both payloads are required: the BusiNess object and the region rows.
                        if ((tZipByte1 == null) || (tZipByte2 == null)) { SetUserSession("ServerUp", "False"); throw CapturingError.throwErrMsg("未传递有效参数！"); };

                        busiNess = ConvertDataTableAndList.ZipClass.BZipDeCompress<ConvertDataTableAndList.BaseInforManager.BusiNess>(tZipByte1);

                        // As for agents, region rows are excluded when checking whether the id is
                        // taken.
                        if (!dtWork.ExecuteSQL("select company_id from company where company_id = "
                                                + dtWork.addPara(busiNess.company_id.Trim()) + " and compkind<>'区域'", ref errMsg))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }

                        if (!string.IsNullOrEmpty(errMsg))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg(busiNess.company_id.Trim() + "，已经存在，请不要重复添加！");
                        }

                        // The name check also skips region rows.
                        if (!dtWork.ExecuteSQL("select company_id from company where company_na = "
                                               + dtWork.addPara(busiNess.company_na.Trim()) + " and compkind<>'区域'", ref errMsg))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        if (!string.IsNullOrEmpty(errMsg))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg(busiNess.company_na.Trim() + "，已经存在，请不要重复添加！");
                        }

                        // The row goes into the same table as agents with compkind '代理商' and
                        // company_h 0. busikind '直营' is what marks it as a direct customer. This
                        // branch writes fewer columns than the agent branch: no delivery formats,
                        // mail settings or region fields.
                        if (!dtWork.ExecuteSQL("insert into company(company_id,company_na,accountdate,sale_name," +
                                                                       "intercondition,cumspec,representative,registercapital,registeraddr," +
                                                                       "depositbank,bankaccount,invoicekind,dutyparagraph,tel,fax,link,job,mobile," +
                                                                       "deliverypriority,searchkeywords,ifwinning,disc," +
                                                                       "brand_name,corpaddr,memo1,compkind,company_h,busikind,sale_id)  "
                                                                 + "values("
                                                                 + dtWork.addPara(busiNess.company_id.Trim()) + ","
                                                                 + dtWork.addPara(busiNess.company_na.Trim()) + ","
                                                                 + dtWork.addPara(busiNess.accountdate.Trim()) + ","
                                                                 + dtWork.addPara(busiNess.sale_name.Trim()) + ","
                                                                 + dtWork.addPara(busiNess.intercondition.Trim()) + ","
                                                                 + dtWork.addPara(busiNess.cumspec.Trim()) + ","
                                                                 + dtWork.addPara(busiNess.representative.Trim()) + ","
                                                                 + busiNess.registercapital + ","
                                                                 + dtWork.addPara(busiNess.registeraddr.Trim()) + ","
                                                                 + dtWork.addPara(busiNess.depositbank.Trim()) + ","
                                                                 + dtWork.addPara(busiNess.bankaccount.Trim()) + ","
                                                                 + dtWork.addPara(busiNess.invoicekind.Trim()) + ","
                                                                 + dtWork.addPara(busiNess.dutyparagraph.Trim()) + ","
                                                                 + dtWork.addPara(busiNess.tel.Trim()) + ","
                                                                 + dtWork.addPara(busiNess.fax.Trim()) + ","
                                                                 + dtWork.addPara(busiNess.link.Trim()) + ","
                                                                 + dtWork.addPara(busiNess.job.Trim()) + ","
                                                                 + dtWork.addPara(busiNess.mobile.Trim()) + ","
                                                                 + dtWork.addPara(busiNess.deliverypriority.Trim()) + ","
                                                                 + dtWork.addPara(busiNess.searchkeywords.Trim()) + ","
                                                                 + (busiNess.ifwinning == false ? 0 : 1) + ","
                                                                 + busiNess.disc + ","
                                                                 + dtWork.addPara(busiNess.brand_name.Trim()) + ","
                                                                 + dtWork.addPara(busiNess.corpaddr.Trim()) + ","
                                                                 + dtWork.addPara(busiNess.memo1.Trim()) + ",'"
                                                                 + "代理商',0,'直营',"
                                                                 + dtWork.addPara(busiNess.sale_id.Trim()) + ")"))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("插入数据失败！" + '\n' + dtWork.Errmsg.Trim());
                        }

                        // AddNo is reset and then filled with the new customer's company_no,
                        // filtered on compkind '代理商' so region rows sharing the id are ignored.
                        AddNo = 0;
                        if (!dtWork.ExecuteSQL("Select company_no from company where compkind='代理商' and company_id  = " + dtWork.addPara(busiNess.company_id.Trim()), ref AddNo))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("获取当前笔数据流水号失败！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        // i1 keeps the customer's number for the return, while AddNo goes on to
                        // serve as parent of the provinces.
                        i1 = AddNo;



                        // The region rows are rebuilt from tZipByte2 with the same columns the
                        // agent branch reads.
                        dt1 = ConvertDataTableAndList.ConvertTableAndList.ConvertOleListToDataTable(ConvertDataTableAndList.ZipClass.BZipDeCompress<List<ConvertDataTableAndList.ConvertTableAndList.Item>>(tZipByte2), tFrmName);

                        // Only the first row with a blank company_id is removed; the break ends
                        // the scan right after RemoveAt.
                        for (j6 = 0; j6 < dt1.Rows.Count; j6++)
                        {
                            if (string.IsNullOrEmpty(dt1.Rows[j6]["company_id"].ToString().Trim()))
                            {
                                dt1.Rows.RemoveAt(j6);
                                break;
                            }

                        }
                        // dt3 collects the server numbers, while dt1 keeps the client numbers
                        // needed to find each province's cities.
                        dt3 = dt1.Copy();
                        dArr = dt1.Select("area_id='0000'");
                        if (dArr.Length > 0)
                        {
                            for (j7 = 0; j7 < dArr.Length; j7++)
                            {
                                // Province rows for a direct customer carry busikind '直营', whereas
                                // the agent's province rows leave busikind empty. Otherwise the
                                // shape is the same: region kind, area_id '0000', parent AddNo and
                                // owner id.
                                if (!dtWork.ExecuteSQL("insert into company(company_id,company_na,compkind, area_id, company_h,suser_id,busikind)  "
                                                     + "values("
                                                     + dtWork.addPara(dArr[j7]["company_id"].ToString().Trim()) + ","
                                                     + dtWork.addPara(dArr[j7]["company_na"].ToString().Trim()) + ", '区域','0000',"
                                                     + AddNo + ","
                                                     + dtWork.addPara(busiNess.company_id.Trim()) + ",'直营')"))
                                {
                                    SetUserSession("ServerUp", "False");
                                    throw CapturingError.throwErrMsg("新增省份失败！" + '\n' + dtWork.Errmsg.Trim());
                                }
                                // The province's number is read back by matching all the values
                                // just written; an empty result throws at Rows[0].
                                if (!dtWork.GetDataSet("select company_no from company where company_id="
                                                           + dtWork.addPara(dArr[j7]["company_id"].ToString().Trim()) + " and  company_na="
                                                           + dtWork.addPara(dArr[j7]["company_na"].ToString().Trim()) + " and compkind='区域' and area_id='0000' and  company_h="
                                                           + AddNo + " and suser_id="
                                                           + dtWork.addPara(busiNess.company_id.Trim()), "tmpArea", ref ds))
                                {
                                    SetUserSession("ServerUp", "False");
                                    throw CapturingError.throwErrMsg("获取当前新增省份流水号失败！" + '\n' + dtWork.Errmsg.Trim());
                                }
                                // i6 becomes both the province's new number in dt3 and the
                                // company_h of its cities.
                                i6 = int.Parse(ds.Tables[0].Rows[0]["company_no"].ToString().Trim());

                                // The province's dt3 row is found by id, name and area_id '0000';
                                // only the first match is updated.
                                for (j8 = 0; j8 < dt3.Rows.Count; j8++)
                                {
                                    if (dt3.Rows[j8]["company_id"].ToString().Trim() == dArr[j7]["company_id"].ToString().Trim()
                                        && dt3.Rows[j8]["company_na"].ToString().Trim() == dArr[j7]["company_na"].ToString().Trim()
                                        && dt3.Rows[j8]["area_id"].ToString().Trim() == "0000")
                                    {
                                        dt3.Rows[j8]["company_h"] = AddNo;
                                        dt3.Rows[j8]["company_no"] = i6;
                                        break;
                                    }
                                }

                                i9 = 0;
                                // Cities are matched on the province's client-side company_no in
                                // dt1, which still holds the numbers as sent.
                                dArr1 = dt1.Select("company_h=" + dArr[j7]["company_no"]);
                                for (j9 = 0; j9 < dArr1.Length; j9++)
                                {

                                    // City rows carry busikind '直营', the province id and name, and
                                    // the province's new number as parent.
                                    if (!dtWork.ExecuteSQL("insert into company(company_id,company_na,compkind, area_id, company_h,suser_id,busikind,provice_id,provice_name) "
                                                                 + "values("
                                                                 + dtWork.addPara(dArr1[j9]["company_id"].ToString().Trim()) + ","
                                                                 + dtWork.addPara(dArr1[j9]["company_na"].ToString().Trim()) + ", '区域','',"
                                                                 + i6 + ","
                                                                 + dtWork.addPara(busiNess.company_id.Trim()) + ",'直营',"
                                                                 + dtWork.addPara(dArr[j7]["company_id"].ToString().Trim())
                                                                 + ","
                                                                 + dtWork.addPara(dArr[j7]["company_na"].ToString().Trim()) + ")"))
                                    {
                                        SetUserSession("ServerUp", "False");
                                        throw CapturingError.throwErrMsg("新增城市失败！" + '\n' + dtWork.Errmsg.Trim());
                                    }
                                    // The city number is read back through its id, name, region
                                    // kind, parent and owner.
                                    if (!dtWork.GetDataSet("select company_no from company where company_id="
                                                               + dtWork.addPara(dArr1[j9]["company_id"].ToString().Trim()) + " and  company_na="
                                                               + dtWork.addPara(dArr1[j9]["company_na"].ToString().Trim()) + " and compkind='区域' and  company_h="
                                                               + i6 + " and  suser_id="
                                                               + dtWork.addPara(busiNess.company_id.Trim()), "tmpArea", ref ds))
                                    {
                                        SetUserSession("ServerUp", "False");
                                        throw CapturingError.throwErrMsg("获取当前新增城市流水号失败！" + '\n' + dtWork.Errmsg.Trim());
                                    }
                                    i9 = int.Parse(ds.Tables[0].Rows[0]["company_no"].ToString().Trim());
                                    // The city's dt3 row is matched by id and name only and
                                    // receives its parent and its own server number.
                                    for (j10 = 0; j10 < dt3.Rows.Count; j10++)
                                    {
                                        if (dt3.Rows[j10]["company_id"].ToString().Trim() == dArr1[j9]["company_id"].ToString().Trim()
                                            && dt3.Rows[j10]["company_na"].ToString().Trim() == dArr1[j9]["company_na"].ToString().Trim())
                                        {
                                            dt3.Rows[j10]["company_h"] = i6;
                                            dt3.Rows[j10]["company_no"] = i9;

                                            break;
                                        }
                                    }


                                }


                            }
                        }

                        // With no region rows at all, a placeholder row carrying the customer's
                        // number is returned so the client still gets its root.
                        if (dt3.Rows.Count == 0)
                        {
                            dr = dt3.NewRow();
                            dr["company_id"] = "";
                            dr["company_na"] = "";
                            dr["company_h"] = AddNo;
                            dr["company_no"] = 0;
                            dr["area_id"] = "0000";
                            dr["recnstatus"] = 0;
                            dr["select_log"] = false;
                            dt3.Rows.Add(dr);
                        }

                        SetUserSession("ServerUp", "True");
                        // The renumbered region table is returned compressed, the same as in the
                        // agent branch.
                        tRetByte = ConvertDataTableAndList.ZipClass.BZipCompress(ConvertDataTableAndList.ConvertTableAndList.OleDataTableToList(dt3));

                        return i1;
                    }
                // Adds a direct shop: a '零售商' row with busikind '直营', its companion '分销店' row with
                // id + "SH", and initial discounts with cumkind '2'. It returns the shop's own
                // company_no.
                case "FRMBUSISHOP"://直营店
                    {
                        if (tZipByte1 == null) { SetUserSession("ServerUp", "False"); throw CapturingError.throwErrMsg("未传递有效参数！"); };

                        busiShop = ConvertDataTableAndList.ZipClass.BZipDeCompress<ConvertDataTableAndList.BaseInforManager.BusiShop>(tZipByte1);

                        // The serial number is drawn from the same '零售商' maximum as the retailer
                        // branch, so retailers and direct shops share one sequence.
                        if (!dtWork.GetDataSet("select max(serialnumber) as serialnumber from company where compkind='零售商'", tFrmName, ref ds))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }

                        // Example: a maximum of "000999" becomes 1000 and is written "001000"; a
                        // NULL or blank maximum gives "000001".
                        if (ds.Tables[tFrmName].Rows[0]["serialnumber"] is System.DBNull || string.IsNullOrEmpty(ds.Tables[tFrmName].Rows[0]["serialnumber"].ToString().Trim()))
                        {
                            tSerialNumber = "000001";
                        }
                        else
                        {
                            serialNumber = int.Parse(ds.Tables[tFrmName].Rows[0]["serialnumber"].ToString().Trim()) + 1;
                            tSerialNumber = serialNumber.ToString("D6");
                        }
                        // Region rows are ignored when testing whether the shop's id is taken.
                        if (!dtWork.ExecuteSQL("select company_id from company where compkind<>'区域' and company_id = "
                                                + dtWork.addPara(busiShop.company_id.Trim()), ref errMsg))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        if (!string.IsNullOrEmpty(errMsg))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg(busiShop.company_id.Trim() + "，已经存在，请不要重复添加！");
                        }

                        // The name must also be unused by every non-region company.
                        if (!dtWork.ExecuteSQL("select company_id from company where compkind<>'区域' and company_na = "
                                             + dtWork.addPara(busiShop.company_na.Trim()), ref errMsg))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }

                        if (!string.IsNullOrEmpty(errMsg))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg(busiShop.company_na.Trim() + "，已经存在，请不要重复添加！");
                        }

                        // Besides the retailer columns, this row stores payer, delivery and return
                        // formats, mail and mobile settings, beat, companyclass and the 0/1 flags
                        // isMergePrint, isLablePeiN, Collect and IisSelfPackage. mailingname falls
                        // back to an empty string when null.
                        if (!dtWork.ExecuteSQL("insert into company(company_id,company_na,payer,latentcompany_id,latentcompany_name,mothercompany_id,accountdate,sale_name," +
                                                                     "intercondition,cumspec,representative,registercapital,registeraddr,depositbank,bankaccount,invoicekind,dutyparagraph,tel,fax,link,job,mobile," +
                                                                        "DeliveryFormat,DeliveryPrintFormat,ReturnFormat,EmailSend,EmailSend1,MobileSend,EnableEmailSend,EnableEmailSend1,EnableMobileSend,evaluate,creditLevel,CompanyType,empLast,"+
                                                                     "deliverypriority,searchkeywords,storesnub,cumtype,kacum,ifwinning,salstatus,salesgrade,blacklist,jindu,weidu,disc,askno,brand_name,corpaddr,memo1,compkind,company_h,"+
                                                                     "suser_id,provice_id,provice_name,area_id,area_name,belarea_name,sale_id,busikind,serialnumber,beat_id,beat_name,companyclass" +
                                                                     ",isMergePrint,isLablePeiN,Collect,Mailingname,IisSelfPackage) "
                                                                  + "values("
                                                                  + dtWork.addPara(busiShop.company_id.Trim()) + ","
                                                                  + dtWork.addPara(busiShop.company_na.Trim()) + ","
                                                                  + dtWork.addPara(busiShop.payer.Trim()) + ","
                                                                  + dtWork.addPara(busiShop.latentcompany_id.Trim()) + ","
                                                                  + dtWork.addPara(busiShop.latentcompany_name.Trim()) + ","
                                                                  + dtWork.addPara(busiShop.company_id.Trim()) + ","
                                                                  + dtWork.addPara(busiShop.accountdate.Trim()) + ","
                                                                  + dtWork.addPara(busiShop.sale_name.Trim()) + ","
                                                                  + dtWork.addPara(busiShop.intercondition.Trim()) + ","
                                                                  + dtWork.addPara(busiShop.cumspec.Trim()) + ","
                                                                  + dtWork.addPara(busiShop.representative.Trim()) + ","
                                                                  + busiShop.registercapital + ","
                                                                  + dtWork.addPara(busiShop.registeraddr.Trim()) + ","
                                                                  + dtWork.addPara(busiShop.depositbank.Trim()) + ","
                                                                  + dtWork.addPara(busiShop.bankaccount.Trim()) + ","
                                                                  + dtWork.addPara(busiShop.invoicekind.Trim()) + ","
                                                                  + dtWork.addPara(busiShop.dutyparagraph.Trim()) + ","
                                                                  + dtWork.addPara(busiShop.tel.Trim()) + ","
                                                                  + dtWork.addPara(busiShop.fax.Trim()) + ","
                                                                  + dtWork.addPara(busiShop.link.Trim()) + ","
                                                                  + dtWork.addPara(busiShop.job.Trim()) + ","
                                                                  + dtWork.addPara(busiShop.mobile.Trim()) + ","
                                                                  + dtWork.addPara(busiShop.deliveryFormat.Trim()) + ","
                                                                  + dtWork.addPara(busiShop.deliveryPrintFormat.Trim()) + ","
                                                                  + dtWork.addPara(busiShop.returnFormat.Trim()) + ","
                                                                  + dtWork.addPara(busiShop.emailSend.Trim()) + ","
                                                                  + dtWork.addPara(busiShop.emailSend1.Trim()) + ","
                                                                  + dtWork.addPara(busiShop.mobileSend.Trim()) + ","
                                                                  + (busiShop.enableEmailSend == false ? 0 : 1) + ","
                                                                  + (busiShop.enableEmailSend1 == false ? 0 : 1) + ","
                                                                  + (busiShop.enableMobileSend == false ? 0 : 1) + ","
                                                                  + dtWork.addPara(busiShop.evaluate.Trim()) + ","
                                                                  + dtWork.addPara(busiShop.creditLevel.Trim()) + ","
                                                                  + dtWork.addPara(busiShop.companyType.Trim()) + ","
                                                                  + dtWork.addPara(busiShop.empLast.Trim()) + ","
                                                                  + dtWork.addPara(busiShop.deliverypriority.Trim()) + ","
                                                                  + dtWork.addPara(busiShop.searchkeywords.Trim()) + ","
                                                                  + busiShop.storesnub + ","
                                                                  + dtWork.addPara(busiShop.cumtype.Trim()) + ","
                                                                  + dtWork.addPara(busiShop.kacum.Trim()) + ","
                                                                  + (busiShop.ifwinning == false ? 0 : 1) + " ,"
                                                                  + (busiShop.salstatus == false ? 0 : 1) + ","
                                                                  + dtWork.addPara(busiShop.salesgrade.Trim()) + ","
                                                                  + (busiShop.blacklist == false ? 0 : 1) + " ,"
                                                                  + dtWork.addPara(busiShop.jindu.Trim()) + ","
                                                                  + dtWork.addPara(busiShop.weidu.Trim()) + ","
                                                                  + busiShop.disc + ","
                                                                  + busiShop.askno + ","
                                                                  + dtWork.addPara(busiShop.brand_name.Trim()) + ","
                                                                  + dtWork.addPara(busiShop.corpaddr.Trim()) + ","
                                                                  + dtWork.addPara(busiShop.memo1.Trim()) + ",'"
                                                                  + "零售商',"
                                                                  + busiShop.company_h + ","
                                                                  + dtWork.addPara(busiShop.suser_id.Trim()) + ","
                                                                  + dtWork.addPara(busiShop.provice_id.Trim()) + ","
                                                                  + dtWork.addPara(busiShop.provice_name.Trim()) + ","
                                                                  + dtWork.addPara(busiShop.area_id.Trim()) + ","
                                                                  + dtWork.addPara(busiShop.area_name.Trim()) + ","
                                                                  + dtWork.addPara(busiShop.belarea_name.Trim()) + ","
                                                                  + dtWork.addPara(busiShop.sale_id.Trim()) + ",'"
                                                                  + "直营" + "','"
                                                                  + tSerialNumber + "',"
                                                                  + dtWork.addPara(busiShop.beat_id.Trim()) + ","
                                                                  + dtWork.addPara(busiShop.beat_name.Trim()) + ","
                                                                  + dtWork.addPara(busiShop.company_class.Trim()) + ","
                                                                  + (busiShop.isMergePrint ? 1 : 0) + ","
                                                                  + (busiShop.isLablePeiN ? 1 : 0) + ","
                                                                  + (busiShop.Collect ? 1 : 0) + ","
                                                                  + dtWork.addPara(busiShop.mailingname ?? "") + ","
                                                                  + (busiShop.IisSelfPackage ? 1 : 0) + ")"))
                        {
                            // A failure here has written nothing; after this point the shop row
                            // exists even if later steps fail.
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("插入数据失败！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        //当添加一个零售商时，需向company中添加实际分销商ID为自身零售商ID加后缀"SH",只能为一

                        if (!dtWork.ExecuteSQL("Select company_no from company where compkind='零售商' and company_id  = " + dtWork.addPara(busiShop.company_id.Trim()), ref AddNo))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("获取当前直营店流水号失败！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        //下面新增该零售商实际分销商ID
                        qCode = "";
                        //工厂换新加门店后缀"SH"
                        qCode = busiShop.company_id.Trim() + "SH";
                        // The companion '分销店' row takes id company_id + "SH", company_h set to the
                        // shop's number in AddNo, the same serial number and busikind '直营'. It
                        // copies the beat but none of the mail or format columns.
                        if (!dtWork.ExecuteSQL("insert into company(company_id,company_na,latentcompany_id,latentcompany_name,mothercompany_id,accountdate,sale_name," +
                                                                     "intercondition,cumspec,representative,registercapital,registeraddr,depositbank,bankaccount,invoicekind,dutyparagraph,tel,fax,link,job,mobile,deliverypriority," +
                                                                       "searchkeywords,storesnub,cumtype,kacum,ifwinning,salstatus,salesgrade,blacklist,jindu,weidu,disc,askno,brand_name,corpaddr,memo1,compkind,company_h," +
                                                                     "suser_id,provice_id,provice_name,area_id,area_name,belarea_name,sale_id,busikind,serialnumber,beat_id,beat_name) "
                                                                  + "values("
                                                                  + dtWork.addPara(qCode) + ","
                                                                  + dtWork.addPara(busiShop.company_na.Trim()) + ","
                                                                  + dtWork.addPara(busiShop.latentcompany_id.Trim()) + ","
                                                                  + dtWork.addPara(busiShop.latentcompany_name.Trim()) + ","
                                                                  + dtWork.addPara(busiShop.company_id.Trim()) + ","
                                                                  + dtWork.addPara(busiShop.accountdate.Trim()) + ","
                                                                  + dtWork.addPara(busiShop.sale_name.Trim()) + ","
                                                                  + dtWork.addPara(busiShop.intercondition.Trim()) + ","
                                                                  + dtWork.addPara(busiShop.cumspec.Trim()) + ","
                                                                  + dtWork.addPara(busiShop.representative.Trim()) + ","
                                                                  + busiShop.registercapital + ","
                                                                  + dtWork.addPara(busiShop.registeraddr.Trim()) + ","
                                                                  + dtWork.addPara(busiShop.depositbank.Trim()) + ","
                                                                  + dtWork.addPara(busiShop.bankaccount.Trim()) + ","
                                                                  + dtWork.addPara(busiShop.invoicekind.Trim()) + ","
                                                                  + dtWork.addPara(busiShop.dutyparagraph.Trim()) + ","
                                                                  + dtWork.addPara(busiShop.tel.Trim()) + ","
                                                                  + dtWork.addPara(busiShop.fax.Trim()) + ","
                                                                  + dtWork.addPara(busiShop.link.Trim()) + ","
                                                                  + dtWork.addPara(busiShop.job.Trim()) + ","
                                                                  + dtWork.addPara(busiShop.mobile.Trim()) + ","
                                                                  + dtWork.addPara(busiShop.deliverypriority.Trim()) + ","
                                                                  + dtWork.addPara(busiShop.searchkeywords.Trim()) + ","
                                                                  + busiShop.storesnub + ","
                                                                  + dtWork.addPara(busiShop.cumtype.Trim()) + ","
                                                                  + dtWork.addPara(busiShop.kacum.Trim()) + ","
                                                                  + (busiShop.ifwinning == false ? 0 : 1) + " ,"
                                                                  + (busiShop.salstatus == false ? 0 : 1) + ","
                                                                  + dtWork.addPara(busiShop.salesgrade.Trim()) + ","
                                                                  + (busiShop.blacklist == false ? 0 : 1) + " ,"
                                                                  + dtWork.addPara(busiShop.jindu.Trim()) + ","
                                                                  + dtWork.addPara(busiShop.weidu.Trim()) + ","
                                                                  + busiShop.disc + ","
                                                                  + busiShop.askno + ","
                                                                  + dtWork.addPara(busiShop.brand_name.Trim()) + ","
                                                                  + dtWork.addPara(busiShop.corpaddr.Trim()) + ","
                                                                  + dtWork.addPara(busiShop.memo1.Trim()) + ",'"
                                                                  + "分销店',"
                                                                  + AddNo + ","
                                                                  + dtWork.addPara(busiShop.suser_id.Trim()) + ","
                                                                  + dtWork.addPara(busiShop.provice_id.Trim()) + ","
                                                                  + dtWork.addPara(busiShop.provice_name.Trim()) + ","
                                                                  + dtWork.addPara(busiShop.area_id.Trim()) + ","
                                                                  + dtWork.addPara(busiShop.area_name.Trim()) + ","
                                                                  + dtWork.addPara(busiShop.belarea_name.Trim()) + ","
                                                                  + dtWork.addPara(busiShop.sale_id.Trim()) + ",'"
                                                                  + "直营" + "','"
                                                                  + tSerialNumber + "',"
                                                                  + dtWork.addPara(busiShop.beat_id.Trim()) + ","
                                                                  + dtWork.addPara(busiShop.beat_name.Trim()) + ")"))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("插入数据失败！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        //20110421 新增直营客户时，将初始化折扣值插入表中
                        tbrand = busiShop.brand_name.Trim();
                        // Deletes any initial discounts already stored for the shop's id before
                        // seeding, so the seeding starts from an empty set.
                        if (!dtWork.ExecuteSQL("delete from initialdisc where company_id=" + dtWork.addPara(busiShop.company_id.Trim())))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("删除当前直营店原初始折扣失败！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        // The seeding rules match the agent branch: an empty list gives every
                        // brand 100, "无" gives nothing, and name[value] entries are inserted one
                        // by one.
                        if (!string.IsNullOrEmpty(tbrand))
                        {
                            if (!string.IsNullOrEmpty(tbrand) && tbrand != "无")
                            {
                                str = tbrand.Split(',');
                                //循环添加数据
                                for (j11 = 0; j11 < str.Length; j11++)
                                {
                                    // Example: "B[92.5]" has "[" at 1 and "]" at 6, so start is 2
                                    // and the value is Substring(2, 4) = "92.5". The brand is
                                    // Substring(0, 1) = "B". The row is written with cumkind '2'.
                                    if (str[j11].ToString().Trim().IndexOf("[") >= 0 && str[j11].ToString().Trim().IndexOf("]") >= 0)
                                    {
                                        start = str[j11].ToString().Trim().IndexOf("[") + 1;
                                        end = str[j11].ToString().Trim().IndexOf("]");
                                        if (!dtWork.ExecuteSQL("insert into initialdisc(company_id,brand_name,disc,cumkind) "
                                                    + "values("
                                                    + dtWork.addPara(busiShop.company_id.Trim()) + ","
                                                    + dtWork.addPara(str[j11].ToString().Trim().Substring(0, start - 1)) + ","
                                                    + decimal.Parse(str[j11].ToString().Trim().Substring(start, end - start))
                                                    + ",'2')"))
                                        {
                                            SetUserSession("ServerUp", "False");
                                            throw CapturingError.throwErrMsg("新增直营店初始折扣失败！" + '\n' + dtWork.Errmsg.Trim());
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Without a brand list every brand from the brand table is seeded with
                            // discount 100 and cumkind '2'.
                            if (!dtWork.GetDataSet("select brand_name from brand ", tFrmName, ref ds))
                            {
                                SetUserSession("ServerUp", "False");
                                throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                            }

                            for (j11 = 0; j11 < ds.Tables[tFrmName].Rows.Count; j11++)
                            {
                                if (!dtWork.ExecuteSQL("insert into initialdisc(company_id,brand_name,disc,cumkind) "
                                                           + "values("
                                                           + dtWork.addPara(busiShop.company_id.Trim()) + ","
                                                           + dtWork.addPara(ds.Tables[tFrmName].Rows[j11]["brand_name"].ToString().Trim())
                                                           + ",100,'2')"))
                                {
                                    SetUserSession("ServerUp", "False");
                                    throw CapturingError.throwErrMsg("新增直营店初始折扣失败！" + '\n' + dtWork.Errmsg.Trim());
                                }

                            }

                        }
                        // The shop's company_no is returned, not the companion row's.
                        i1 = AddNo;

                        SetUserSession("ServerUp", "True");

                        return i1;
                    }

                // Adds a direct distribution store (compkind '分销店', busikind '直营') from the
                // BusiBranch object and returns its company_no.
                case "FRMBUSIBRANCH"://直营分销店 
                    {
                        if (tZipByte1 == null) { SetUserSession("ServerUp", "False"); throw CapturingError.throwErrMsg("未传递有效参数！"); };

                        busiBranch = ConvertDataTableAndList.ZipClass.BZipDeCompress<ConvertDataTableAndList.BaseInforManager.BusiBranch>(tZipByte1);
                        // This duplicate check looks only at '分销店' rows, so an id used by a
                        // retailer, agent or region row does not block the add here.
                        if (!dtWork.ExecuteSQL("select company_id from company where compkind='分销店' and company_id = "
                                                + dtWork.addPara(busiBranch.company_id.Trim()), ref errMsg))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        if (!string.IsNullOrEmpty(errMsg))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg(busiBranch.company_id.Trim() + "，已经存在，请不要重复添加！");
                        }

                        // Besides the fields of the plain store branch, this row stores mail and
                        // mobile settings with their enable flags, coperadeBrand_name, salstatus
                        // and storeLevel. mothercompany_id again repeats the store's own id.
                        if (!dtWork.ExecuteSQL("insert into company(company_id,company_na,mothercompany_id,whetheroffice,district,tel,fax,link,job,mobile,EmailSend,MobileSend,EnableEmailSend,EnableMobileSend,shoparea," +
                                                                   "salesmoney,salesgrade,mktgrade,otherbrand,cooperation,lightbrand,vmchance,shoplocation,thefloor," +
                                                                   "brand_name,brandbar,brandadvert,corpaddr,memo1,company_h,suser_id,provice_id,provice_name,area_id,area_name,belarea_name,compkind,busikind,coperadeBrand_name,salstatus,storeLevel) "
                                                             + "values("
                                                             + dtWork.addPara(busiBranch.company_id.Trim()) + ", "
                                                             + dtWork.addPara(busiBranch.company_na.Trim()) + ","
                                                             + dtWork.addPara(busiBranch.company_id.Trim()) + ","
                                                             + (busiBranch.whetheroffice == false ? 0 : 1) + " ,"
                                                             + dtWork.addPara(busiBranch.district.Trim()) + ","
                                                             + dtWork.addPara(busiBranch.tel.Trim()) + ","
                                                             + dtWork.addPara(busiBranch.fax.Trim()) + ","
                                                             + dtWork.addPara(busiBranch.link.Trim()) + ","
                                                             + dtWork.addPara(busiBranch.job.Trim()) + ","
                                                             + dtWork.addPara(busiBranch.mobile.Trim()) + ","
                                                             + dtWork.addPara(busiBranch.emailSend.Trim()) + ","
                                                             + dtWork.addPara(busiBranch.mobileSend.Trim()) + ","
                                                             + (busiBranch.enableEmailSend == false ? 0 : 1) + ","
                                                             + (busiBranch.enableMobileSend == false ? 0 : 1) + ","
                                                             + busiBranch.shoparea + ","
                                                             + busiBranch.salesmoney + ","
                                                             + dtWork.addPara(busiBranch.salesgrade.Trim()) + ","
                                                             + dtWork.addPara(busiBranch.mktgrade.Trim()) + ","
                                                             + dtWork.addPara(busiBranch.otherbrand.Trim()) + ","
                                                             + dtWork.addPara(busiBranch.cooperation.Trim()) + ","
                                                             + dtWork.addPara(busiBranch.lightbrand.Trim()) + ","
                                                             + dtWork.addPara(busiBranch.vmchance.Trim()) + ","
                                                             + dtWork.addPara(busiBranch.shoplocation.Trim()) + ","
                                                             + dtWork.addPara(busiBranch.thefloor.Trim()) + ","
                                                             + dtWork.addPara(busiBranch.brand_name.Trim()) + ","
                                                             + dtWork.addPara(busiBranch.brandbar.Trim()) + ","
                                                             + dtWork.addPara(busiBranch.brandadvert.Trim()) + ","
                                                             + dtWork.addPara(busiBranch.corpaddr.Trim()) + ","
                                                             + dtWork.addPara(busiBranch.memo1.Trim()) + ","
                                                             + busiBranch.company_h + ","
                                                             + dtWork.addPara(busiBranch.suser_id.Trim()) + ","
                                                             + dtWork.addPara(busiBranch.provice_id.Trim()) + ","
                                                             + dtWork.addPara(busiBranch.provice_name.Trim()) + ","
                                                             + dtWork.addPara(busiBranch.area_id.Trim()) + ","
                                                             + dtWork.addPara(busiBranch.area_name.Trim()) + ","
                                                             + dtWork.addPara(busiBranch.belarea_name.Trim()) + ",'"
                                                             + "分销店','直营',"
                                                             + dtWork.addPara(busiBranch.coperadeBrand_name.Trim()) + ","
                                                             + (busiBranch.salstatus == false ? 0 : 1) + ","
                                                             + dtWork.addPara(busiBranch.store_level.Trim()) + ")"))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("插入数据失败！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        // The number is read back among '分销店' rows with this id, matching the
                        // scope of the duplicate check.
                        if (!dtWork.ExecuteSQL("Select company_no from company where compkind='分销店' and company_id  = " + dtWork.addPara(busiBranch.company_id.Trim()), ref AddNo))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("下载当前直营分销店流水号失败！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        i1 = AddNo;

                        SetUserSession("ServerUp", "True");
                        return i1;
                    }
                // Adds parameter dictionary entries from the row list in tZipByte1. Each row names
                // a parament and a paratype, and a row whose pair already exists is skipped
                // silently. New entries get generated ids of the form AUTO plus four digits. The
                // result is always 0.
                case "FRMPARA"://数据参数
                    {
                        if (tZipByte1 == null) { SetUserSession("ServerUp", "False"); throw CapturingError.throwErrMsg("未传递有效参数！"); };

                        dt = ConvertDataTableAndList.ConvertTableAndList.ConvertOleListToDataTable(ConvertDataTableAndList.ZipClass.BZipDeCompress<List<ConvertDataTableAndList.ConvertTableAndList.Item>>(tZipByte1), tFrmName);
                        // Rows are handled in order; a failure part way leaves the entries already
                        // inserted.
                        for (i13 = 0; i13 < dt.Rows.Count; i13++)
                        {
                            // An existing entry is recognised by the same parament and paratype;
                            // the id itself plays no part in the match.
                            if (!dtWork.GetDataSet("select paraId from sparadictionary where parament = " + dtWork.addPara(dt.Rows[i13]["parament"].ToString().Trim()) + " and  paratype=" + dtWork.addPara(dt.Rows[i13]["paratype"].ToString().Trim()), "tmpPara", ref ds))
                            {
                                SetUserSession("ServerUp", "False");
                                throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                            }
                            if (ds.Tables["tmpPara"].Rows.Count == 0)
                            {
                                tCode = "";
                                Max1 = 0;
                                // The next id is searched only among ids starting with 'AUTO'
                                // within the same paratype, so each paratype has its own
                                // numbering.
                                if (!dtWork.GetDataSet("select max(paraId) as paraId from SParaDictionary where paratype = " + dtWork.addPara(dt.Rows[i13]["paratype"].ToString().Trim()) + " and  paraId like 'AUTO%'", "MaxId", ref ds1))
                                {
                                    SetUserSession("ServerUp", "False");
                                    throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                                }
                                // With no AUTO id yet for this paratype, the maximum is NULL and
                                // numbering starts at "AUTO0001".
                                if (ds1.Tables["MaxId"].Rows[0]["paraId"] is System.DBNull)
                                {
                                    tCode = "AUTO0001";
                                }
                                else
                                {
                                    // Example: a maximum of "AUTO0009" gives Substring(4, 4) =
                                    // "0009", then 9 + 1 = 10, formatted as "AUTO0010". The
                                    // substring needs the maximum to be at least eight characters
                                    // long, or it throws. D4 is a minimum width.
                                    Max1 = int.Parse(ds1.Tables["MaxId"].Rows[0]["paraId"].ToString().Trim().Substring(4, 4)) + 1;
                                    tCode = "AUTO" + Max1.ToString("D4");
                                }



                                // tCode is built only from "AUTO" and digits, which is why it is
                                // quoted inline while parament and paratype go through addPara.
                                if (!dtWork.ExecuteSQL("insert into sparadictionary(paraId,parament,paratype) "
                                                       + "values('"
                                                       + tCode + "',"
                                                       + dtWork.addPara(dt.Rows[i13]["parament"].ToString().Trim()) + ","
                                                       + dtWork.addPara(dt.Rows[i13]["paratype"].ToString().Trim()) + ")"))
                                {
                                    SetUserSession("ServerUp", "False");
                                    throw CapturingError.throwErrMsg("插入数据失败！" + '\n' + dtWork.Errmsg.Trim());
                                }
                            }
                        }

                        // The parameter branch returns i1, which is still 0.
                        SetUserSession("ServerUp", "True");
                        return i1;
                    }

                // Adds an area return limit from a CommonData payload: Field2 is the area code,
                // Field1 the area name, Int_field1 peiNum and Int_field2 overProtectionNum. The
                // result is the new recid.
                case "FRMAREARETURNLIMIT": //退货限制
                    {
                        if (tZipByte1 == null) { SetUserSession("ServerUp", "False"); throw CapturingError.throwErrMsg("未传递有效参数！"); };

                        c = ConvertDataTableAndList.ZipClass.BZipDeCompress<ConvertDataTableAndList.CommonSH.CommonData>(tZipByte1);

                        // An area code may have only one limit row; a null Field2 is looked up and
                        // stored as an empty string.
                        if (!dtWork.ExecuteSQL("select * from AreaReturnLimit where areaCode = " + dtWork.addPara(c.Field2 ?? "") + " ", ref errMsg))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }

                        if (!string.IsNullOrEmpty(errMsg))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg(c.Field2 + "，已经存在，请不要重复添加！");
                        }
                        // The two counts are written as raw numbers; only the two strings go
                        // through addPara.
                        if (!dtWork.ExecuteSQL("insert into AreaReturnLimit(areaCode,areaName,peiNum,overProtectionNum) "
                                                + "values("
                                                + dtWork.addPara(c.Field2 ?? "") + ","
                                                + dtWork.addPara(c.Field1 ?? "") + ","
                                                + c.Int_field1 + ","
                                                + c.Int_field2 + ")"))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("插入数据失败！" + '\n' + dtWork.Errmsg.Trim());
                        }


                        // The recid is read back by area code, which the check above keeps unique.
                        if (!dtWork.ExecuteSQL("Select recid from AreaReturnLimit where areaCode  = " + dtWork.addPara(c.Field2 ?? "") + " ", ref i1))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("获取当前品牌流水号失败！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        SetUserSession("ServerUp", "True");
                        return i1;
                    }

                // Adds a brand and returns its recid.
                case "FRMBRAND"://品牌
                    {
                        if (tZipByte1 == null) { SetUserSession("ServerUp", "False"); throw CapturingError.throwErrMsg("未传递有效参数！"); };

                        brand = ConvertDataTableAndList.ZipClass.BZipDeCompress<ConvertDataTableAndList.BaseInforManager.Brand>(tZipByte1);

                        // Only brand_id is checked, so two brands may share a name.
                        if (!dtWork.ExecuteSQL("select brand_id from brand where brand_id = " + dtWork.addPara(brand.brand_id.Trim()) + " ", ref errMsg))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }

                        if (!string.IsNullOrEmpty(errMsg))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg(brand.brand_id.Trim() + "，已经存在，请不要重复添加！");
                        }
                        // showorder is passed as a string through addPara, and ifshow is stored as
                        // 0 or 1.
                        if (!dtWork.ExecuteSQL("insert into brand(brand_id,brand_name,showorder,ifshow) "
                                               + "values("
                                               + dtWork.addPara(brand.brand_id.Trim()) + ","
                                               + dtWork.addPara(brand.brand_name.Trim()) + ","
                                               + dtWork.addPara(brand.showorder.Trim()) + ","
                                               + (brand.ifshow == false ? 0 : 1) + ")"))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("插入数据失败！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        // The recid is looked up by the brand id just inserted.
                        if (!dtWork.ExecuteSQL("Select recid from brand where brand_id  = " + dtWork.addPara(brand.brand_id.Trim()) + " ", ref i1))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("获取当前品牌流水号失败！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        SetUserSession("ServerUp", "True");
                        return i1;
                    }
                // Adds a material group; both its id and its name must be unused.
                case "FRMMATEGRP"://物料组
                    {
                        if (tZipByte1 == null) { SetUserSession("ServerUp", "False"); throw CapturingError.throwErrMsg("未传递有效参数！"); };

                        mateGrp = ConvertDataTableAndList.ZipClass.BZipDeCompress<ConvertDataTableAndList.BaseInforManager.MateGrp>(tZipByte1);

                        // First test: the id.
                        if (!dtWork.ExecuteSQL("select mategrp_id from mategrp where mategrp_id = " + dtWork.addPara(mateGrp.mategrp_id.Trim()) + " ", ref errMsg))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }

                        if (!string.IsNullOrEmpty(errMsg))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg(mateGrp.mategrp_id.Trim() + "，已经存在，请不要重复添加！");
                        }

                        // Second test: the name, a separate query so the message can name
                        // whichever value clashed.
                        if (!dtWork.ExecuteSQL("select mategrp_name from mategrp where mategrp_name = " + dtWork.addPara(mateGrp.mategrp_name.Trim()) + " ", ref errMsg))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        if (!string.IsNullOrEmpty(errMsg))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg(mateGrp.mategrp_name.Trim() + "，已经存在，请不要重复添加！");
                        }

                        // Both values go through addPara; the table takes only id and name.
                        if (!dtWork.ExecuteSQL("insert into mategrp(mategrp_id,mategrp_name) "
                                               + "values("
                                               + dtWork.addPara(mateGrp.mategrp_id.Trim()) + ","
                                               + dtWork.addPara(mateGrp.mategrp_name.Trim()) + ")"))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("插入数据失败！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        // The new recid is read back by id.
                        if (!dtWork.ExecuteSQL("Select recid from mategrp where mategrp_id  = " + dtWork.addPara(mateGrp.mategrp_id.Trim()), ref i1))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("获取当前物料组流水号失败！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        SetUserSession("ServerUp", "True");
                        return i1;
                    }

                // Adds a product category. Categories are stored as SParaDictionary rows with
                // paratype '商品类别', the id in paraId and the name in parament.
                case "FRMPRODKIND"://商品类别
                    {
                        if (tZipByte1 == null) { SetUserSession("ServerUp", "False"); throw CapturingError.throwErrMsg("未传递有效参数！"); };

                        prodKind = ConvertDataTableAndList.ZipClass.BZipDeCompress<ConvertDataTableAndList.BaseInforManager.ProdKind>(tZipByte1);

                        // Both checks are limited to the category paratype, so the same id or name
                        // under another paratype does not clash.
                        if (!dtWork.ExecuteSQL("select paraId from SParaDictionary where paraId = " + dtWork.addPara(prodKind.prodkind_id.Trim()) + " and paratype='商品类别'", ref errMsg))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }

                        if (!string.IsNullOrEmpty(errMsg))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg(prodKind.prodkind_id.Trim() + "，已经存在，请不要重复添加！");
                        }



                        // The name must be unique among categories as well.
                        if (!dtWork.ExecuteSQL("select parament from SParaDictionary where parament = " + dtWork.addPara(prodKind.prodkind_name.Trim()) + " and paratype='商品类别'", ref errMsg))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        if (!string.IsNullOrEmpty(errMsg))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg(prodKind.prodkind_name.Trim() + "，已经存在，请不要重复添加！");
                        }

                        // The paratype is fixed text, so only id and name come from the payload.
                        if (!dtWork.ExecuteSQL("insert into SParaDictionary(paraId,parament,paratype) "
                                               + "values("
                                               + dtWork.addPara(prodKind.prodkind_id.Trim()) + ","
                                               + dtWork.addPara(prodKind.prodkind_name.Trim()) + ",'商品类别')"))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("插入数据失败！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        // The recid is read back by id within the category paratype.
                        if (!dtWork.ExecuteSQL("Select recid from SParaDictionary where paraId  = " + dtWork.addPara(prodKind.prodkind_id.Trim()) + " and paratype='商品类别'", ref i1))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("获取当前类别流水号失败！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        SetUserSession("ServerUp", "True");
                        return i1;
                    }

                // Adds a product series for a brand after three checks, and returns its recid.
                case "FRMPRODSERIES"://商品系列 
                    {
                        if (tZipByte1 == null) { SetUserSession("ServerUp", "False"); throw CapturingError.throwErrMsg("未传递有效参数！"); };

                        prodSeries = ConvertDataTableAndList.ZipClass.BZipDeCompress<ConvertDataTableAndList.BaseInforManager.ProdSeries>(tZipByte1);

                        // A series id may be reused under another brand; this first check only
                        // refuses the same series_id together with the same brand_id. A null
                        // brand_id is looked up as an empty string.
                        if (!dtWork.ExecuteSQL("select series_id from brandseries where series_id = " + dtWork.addPara(prodSeries.series_id.Trim()) + " and brand_id=" + dtWork.addPara(prodSeries.brand_id ?? ""), ref errMsg))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }

                        if (!string.IsNullOrEmpty(errMsg))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg(prodSeries.series_id.Trim() + "系列与" + prodSeries.brand_name + "品牌组合已经存在，请不要重复添加！");
                        }
                        // The same series name may not appear twice under one brand name.
                        if (!dtWork.ExecuteSQL("select series_id from brandseries where series_name = " + dtWork.addPara(prodSeries.series_name.Trim()) + " and  brand_name=" + dtWork.addPara(prodSeries.brand_name.Trim()), ref errMsg))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }

                        if (!string.IsNullOrEmpty(errMsg))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg(prodSeries.series_name.Trim() + "已经存在，请不要重复添加！");
                        }

                        // If the series id exists under any brand, its stored name must equal the
                        // new one. Here errMsg is compared with the payload's series_name, so this
                        // check depends on errMsg carrying the selected value itself, not just
                        // being non-empty. The comparison is exact and uses the untrimmed name.
                        if (!dtWork.ExecuteSQL("select series_name from brandseries where series_id = " + dtWork.addPara(prodSeries.series_id.Trim()), ref errMsg))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }

                        if (!string.IsNullOrEmpty(errMsg))
                        {
                            if (errMsg != prodSeries.series_name)
                            {
                                SetUserSession("ServerUp", "False");
                                throw CapturingError.throwErrMsg(prodSeries.series_name + "系列名与系统中存在的同代号的系列的系列名不一致,");
                            }
                        }

                        // The insert uses trimmed values for all four columns.
                        if (!dtWork.ExecuteSQL("insert into brandseries(series_id,series_name,brand_id,brand_name) "
                                               + "values("
                                               + dtWork.addPara(prodSeries.series_id.Trim()) + ","
                                               + dtWork.addPara(prodSeries.series_name.Trim()) + ","
                                               + dtWork.addPara(prodSeries.brand_id.Trim()) + ","
                                               + dtWork.addPara(prodSeries.brand_name.Trim()) + ")"))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("插入数据失败！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        // The recid is looked up by series_id alone.
                        if (!dtWork.ExecuteSQL("Select recid from brandseries where series_id  = " + dtWork.addPara(prodSeries.series_id.Trim()), ref i1))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("获取当前系列流水号失败！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        SetUserSession("ServerUp", "True");
                        return i1;
                    }

                // Adds a product, saving its picture first when one is sent, and returns its
                // recid.
                case "FRMPRODUCT"://商品
                    {
                        if (tZipByte1 == null) { SetUserSession("ServerUp", "False"); throw CapturingError.throwErrMsg("未传递有效参数！"); };

                        product = ConvertDataTableAndList.ZipClass.BZipDeCompress<ConvertDataTableAndList.BaseInforManager.Product>(tZipByte1);

                        // Only product_id is checked for duplicates.
                        if (!dtWork.ExecuteSQL("select product_id from product where product_id = " + dtWork.addPara(product.product_id.Trim()), ref errMsg))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }

                        if (!string.IsNullOrEmpty(errMsg))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg(product.product_id.Trim() + "，已经存在，请不要重复添加！");
                        }
                        // The picture is saved under the trimmed product id in "GoodsPic" before
                        // the row is inserted. A failed save stops the branch before any SQL runs;
                        // a failed insert afterwards does not remove the saved picture.
                        if (product.bytepic != null)
                        {
                            if (!SavePic(product.product_id.Trim(), "GoodsPic", product.bytepic))
                            {
                                SetUserSession("ServerUp", "False");
                                throw CapturingError.throwErrMsg("保存图片失败! ");
                            }
                        }
                        // Numbers (price, costprice, winning, billingrate) and the 0/1 flags go
                        // straight into the text, and strings go through addPara. designproting
                        // and profitproting fill designrt and profitrt. Optional members such as
                        // picfilepatch and the extra box and accessory fields fall back to empty
                        // strings when null.
                        if (!dtWork.ExecuteSQL("insert into product(productyear,prodkind_name,brand_id,brand_name,prodseries_name,product_id,product_name,englishname,modelm,colors,sizes,price,costprice,prodstyles,units,glasskflood,glasspflood,winning,factorystyle,saleorganization,prodtype," +
                                                            "labetype,colordescrip,proddescrip,salechannel,subbrand,brandlevel,materialgroup,priceunit,currencycode,glasskcolor,glasspcolor,iislock,mirrorboxid,billingrate,webaddr,picfilepatch,producttype" +
                                                            ",designrt,profitrt,Mirrorboxid2,Mirrorboxid3,PeiJian,PeiJian2,PeiJian3,PJTongHe,PJTongHe2,PJTongHe3,productgrade,ProductType1,GlassFrameShape,SizeBS,BabyTitle) "
                                                    + "values("
                                                    + dtWork.addPara(product.productyear.Trim()) + ","
                                                    + dtWork.addPara(product.prodkind_name.Trim()) + ","
                                                    + dtWork.addPara(product.brand_id.Trim()) + ","
                                                    + dtWork.addPara(product.brand_name.Trim()) + ","
                                                    + dtWork.addPara(product.prodseries_name.Trim()) + ","
                                                    + dtWork.addPara(product.product_id.Trim()) + ","
                                                    + dtWork.addPara(product.product_name.Trim()) + ","
                                                    + dtWork.addPara(product.englishname.Trim()) + ","
                                                    + dtWork.addPara(product.modelm.Trim()) + ","           //由imode改为modelm20090924
                                                    + dtWork.addPara(product.colors.Trim()) + ","
                                                    + dtWork.addPara(product.sizes.Trim()) + ","
                                                    + product.price + ","
                                                    + product.costprice + ","
                                                    + dtWork.addPara(product.prodstyles.Trim()) + ","
                                                    + dtWork.addPara(product.units.Trim()) + ","
                                                    + dtWork.addPara(product.glasskflood.Trim()) + ","
                                                    + dtWork.addPara(product.glasspflood.Trim()) + ","
                                                    + product.winning + ","
                                                    + dtWork.addPara(product.factorystyle.Trim()) + ","
                                                    + dtWork.addPara(product.saleorganization.Trim()) + ","
                                                    + dtWork.addPara(product.prodtype.Trim()) + ","
                                                    + dtWork.addPara(product.labetype.Trim()) + ","
                                                    + dtWork.addPara(product.colordescrip.Trim()) + ","
                                                    + dtWork.addPara(product.proddescrip.Trim()) + ","
                                                    + dtWork.addPara(product.salechannel.Trim()) + ","
                                                    + dtWork.addPara(product.subbrand.Trim()) + ","
                                                    + dtWork.addPara(product.brandlevel.Trim()) + ","
                                                    + dtWork.addPara(product.materialgroup.Trim()) + ","
                                                    + dtWork.addPara(product.priceunit.Trim()) + ","
                                                    + dtWork.addPara(product.currencycode.Trim()) + ","
                                                    + dtWork.addPara(product.glasskcolor.Trim()) + ","
                                                    + dtWork.addPara(product.glasspcolor.Trim()) + ","
                                                    + (product.iislock == false ? 0 : 1) + ","
                                                    + dtWork.addPara(product.mirrorboxid.Trim()) + ","
                                                    + product.billingrate + ","
                                                    + dtWork.addPara(product.webaddr.Trim()) + ","
                                                    + dtWork.addPara(product.picfilepatch ?? "") + ","
                                                    + dtWork.addPara(product.producttype.Trim()) + ","
                                                    + dtWork.addPara(product.designproting.Trim()) + ","
                                                    + dtWork.addPara(product.profitproting.Trim()) + ","
                                                    + dtWork.addPara(product.mirrorboxid2 ?? "") + ","
                                                    + dtWork.addPara(product.mirrorboxid3 ?? "") + ","
                                                    + dtWork.addPara(product.peiJian ?? "") + ","
                                                    + dtWork.addPara(product.peiJian2 ?? "") + ","
                                                    + dtWork.addPara(product.peiJian3 ?? "") + ","
                                                    + (product.pJTongHe == false ? 0 : 1) + ","
                                                    + (product.pJTongHe2 == false ? 0 : 1) + ","
                                                    + (product.pJTongHe3 == false ? 0 : 1) + ","
                                                    + dtWork.addPara(product.productgrade.Trim()) + ","
                                                    + dtWork.addPara(product.productType1 ?? "") + ","
                                                    + dtWork.addPara(product.glassFrameShape ?? "") + ","
                                                    + dtWork.addPara(product.sizeBS ?? "") + ","
                                                    + dtWork.addPara(product.BabyTitle.Trim()) + ")"))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("插入数据失败！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        // The recid is read back by product id.
                        if (!dtWork.ExecuteSQL("Select recid from product where product_id  = " + dtWork.addPara(product.product_id.Trim()), ref i1))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("获取当前商品流水号失败！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        SetUserSession("ServerUp", "True");
                        return i1;
                    }
                // Replaces a company's standard price list with the rows in tZipByte1 and returns
                // 0.
                case "FRMCOMPANYSTANDPRICEEDIT"://标准价
                    {
                        if (tZipByte1 == null) { SetUserSession("ServerUp", "False"); throw CapturingError.throwErrMsg("未传递有效参数！"); };

                        dt = ConvertDataTableAndList.ConvertTableAndList.ConvertOleListToDataTable(ConvertDataTableAndList.ZipClass.BZipDeCompress<List<ConvertDataTableAndList.ConvertTableAndList.Item>>(tZipByte1), tFrmName);

                        // The old list is deleted using onecompany_id and cumkind from the first
                        // row only, so all rows are expected to share those two values. An empty
                        // list deletes and inserts nothing.
                        if (dt.Rows.Count > 0)
                        {
                            if (!dtWork.ExecuteSQL("delete from tnomalset where onecompany_id="
                                                   + dtWork.addPara(dt.Rows[0]["onecompany_id"].ToString().Trim()) + " and  cumkind="
                                                   + dtWork.addPara(dt.Rows[0]["cumkind"].ToString().Trim())))
                            {
                                SetUserSession("ServerUp", "False");
                                throw CapturingError.throwErrMsg("删除原有数据失败！" + '\n' + dtWork.Errmsg.Trim());
                            }
                        }

                        // Each row becomes one tnomalset entry.
                        for (j15 = 0; j15 < dt.Rows.Count; j15++)
                        {
                            // price is parsed with decimal.Parse. A value that is not a number
                            // throws after the delete and any earlier inserts have already run,
                            // and this method issues no rollback.
                            if (!dtWork.ExecuteSQL("insert into tnomalset(onecompany_id,product_id,price,cumkind) "
                                                 + "values("
                                                 + dtWork.addPara(dt.Rows[j15]["onecompany_id"].ToString().Trim()) + ","
                                                 + dtWork.addPara(dt.Rows[j15]["product_id"].ToString().Trim()) + ","
                                                 + decimal.Parse(dt.Rows[j15]["price"].ToString().Trim()) + ","
                                                 + dtWork.addPara(dt.Rows[j15]["cumkind"].ToString().Trim()) + ")"))
                            {
                                SetUserSession("ServerUp", "False");
                                throw CapturingError.throwErrMsg("插入数据失败！" + '\n' + dtWork.Errmsg.Trim());
                            }
                        }
                        SetUserSession("ServerUp", "True");
                        return i1;
                    }

                // Adds a contract discount: a header from tZipByte1 and its brand, series or
                // product lines from tZipByte2. The header is refused while an earlier contract
                // for the same company and brand is still in force. The result is the header's
                // recid.
                case "FRMCOMPANYPACTDISC"://合同折扣
                    {
                        if ((tZipByte1 == null) || (tZipByte2 == null)) { SetUserSession("ServerUp", "False"); throw CapturingError.throwErrMsg("未传递有效参数！"); };

                        contractDisc = ConvertDataTableAndList.ZipClass.BZipDeCompress<ConvertDataTableAndList.BaseInforManager.ContractDisc>(tZipByte1);
                        dt = ConvertDataTableAndList.ConvertTableAndList.ConvertOleListToDataTable(ConvertDataTableAndList.ZipClass.BZipDeCompress<List<ConvertDataTableAndList.ConvertTableAndList.Item>>(tZipByte2), tFrmName);
                        // Finds the latest effenddate already stored for this company and brand.
                        if (!dtWork.GetDataSet("select max(effenddate) as effenddate from contractdisc where company_id=" + dtWork.addPara(contractDisc.company_id.Trim()) + " and brandname=  " + dtWork.addPara(contractDisc.brandname.Trim()), tFrmName, ref ds))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        // The new effstartdate must fall after that latest end date; a start on
                        // that same day is refused, and one a day later passes. With no earlier
                        // contract the maximum is NULL and the check is skipped. Both sides go
                        // through DateTime.Parse, so an unparsable date throws.
                        if (!(ds.Tables[tFrmName].Rows[0]["effenddate"] is System.DBNull) && DateTime.Parse(contractDisc.effstartdate.Trim()) <= DateTime.Parse(ds.Tables[tFrmName].Rows[0]["effenddate"].ToString().Trim()))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("当前客户品牌有效期还未失效！" + '\n' + dtWork.Errmsg.Trim());
                        }

                        // The header's dates and ids are all written as strings through addPara.
                        if (!dtWork.ExecuteSQL("insert into contractdisc(contractid,contractname,contractkind,effstartdate,effenddate,company_id,cumkind,brandname,contractstart,contractend) "
                                              + "values("
                                              + dtWork.addPara(contractDisc.contractid.Trim()) + ","
                                              + dtWork.addPara(contractDisc.contractname.Trim()) + ","
                                              + dtWork.addPara(contractDisc.contractkind.Trim()) + ","
                                              + dtWork.addPara(contractDisc.effstartdate.Trim()) + ","
                                              + dtWork.addPara(contractDisc.effenddate.Trim()) + ","
                                              + dtWork.addPara(contractDisc.company_id.Trim()) + ","
                                              + dtWork.addPara(contractDisc.cumkind.Trim()) + ","
                                              + dtWork.addPara(contractDisc.brandname.Trim()) + ","
                                              + dtWork.addPara(contractDisc.contractstart.Trim()) + ","
                                              + dtWork.addPara(contractDisc.contractend.Trim()) + ")"))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("插入表头数据失败！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        // Every detail row is tied to the header through contractid. pricedisc is
                        // passed without Trim.
                        for (j16 = 0; j16 < dt.Rows.Count; j16++)
                        {
                            if (!dtWork.ExecuteSQL("insert into contractbrandseries(contractid,brand_name,prodseries_name,product_id,contractkind,pricedisc) "
                                                 + "values("
                                                 + dtWork.addPara(contractDisc.contractid.Trim()) + ","
                                                 + dtWork.addPara(dt.Rows[j16]["brand_name"].ToString().Trim()) + ","
                                                 + dtWork.addPara(dt.Rows[j16]["prodseries_name"].ToString().Trim()) + ","
                                                 + dtWork.addPara(dt.Rows[j16]["product_id"].ToString().Trim()) + ","
                                                 + dtWork.addPara(dt.Rows[j16]["contractkind"].ToString().Trim()) + ","
                                                 + dtWork.addPara(dt.Rows[j16]["pricedisc"].ToString()) + ")"))
                            {
                                SetUserSession("ServerUp", "False");
                                throw CapturingError.throwErrMsg("插入明细数据失败！" + '\n' + dtWork.Errmsg.Trim());
                            }
                        }
                        // The recid is found by contractid, brand and contract start and end
                        // together.
                        if (!dtWork.ExecuteSQL("Select recid from contractdisc where contractid  = " + dtWork.addPara(contractDisc.contractid.Trim()) + " and brandname=  " + dtWork.addPara(contractDisc.brandname.Trim())
                                                + "  and contractstart=" + dtWork.addPara(contractDisc.contractstart.Trim()) + " and contractend=" + dtWork.addPara(contractDisc.contractend.Trim()), ref i1))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("获取当前类别流水号失败！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        SetUserSession("ServerUp", "True");
                        return i1;
                    }


                // Adds a promotion: a header from tZipByte1 and detail rows from tZipByte2, which
                // go into one of two tables. The promotion id must be new. The result is the
                // header's recid.
                case "FRMCOMPANYPROMODISC"://促销折扣
                    {
                        if ((tZipByte1 == null) || (tZipByte2 == null)) { SetUserSession("ServerUp", "False"); throw CapturingError.throwErrMsg("未传递有效参数！"); };

                        promoDisc = ConvertDataTableAndList.ZipClass.BZipDeCompress<ConvertDataTableAndList.BaseInforManager.PromoDisc>(tZipByte1);

                        dt = ConvertDataTableAndList.ConvertTableAndList.ConvertOleListToDataTable(ConvertDataTableAndList.ZipClass.BZipDeCompress<List<ConvertDataTableAndList.ConvertTableAndList.Item>>(tZipByte2), tFrmName);

                        // Only promoid is checked for duplicates.
                        if (!dtWork.ExecuteSQL("select promoid from promodisc where promoid = " + dtWork.addPara(promoDisc.promoid.Trim()) + " ", ref errMsg))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }

                        if (!string.IsNullOrEmpty(errMsg))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg(promoDisc.promoid.Trim() + "，已经存在，请不要重复添加！");
                        }
                        // The header is written before any detail, so a failing detail leaves the
                        // header in place.
                        if (!dtWork.ExecuteSQL("insert into promodisc(promoid,promoname,promokind,effstartdate,effenddate,contractid,cumkind) "
                                              + "values("
                                              + dtWork.addPara(promoDisc.promoid.Trim()) + ","
                                              + dtWork.addPara(promoDisc.promoname.Trim()) + ","
                                              + dtWork.addPara(promoDisc.promokind.Trim()) + ","
                                              + dtWork.addPara(promoDisc.effstartdate.Trim()) + ","
                                              + dtWork.addPara(promoDisc.effenddate.Trim()) + ","
                                              + dtWork.addPara(promoDisc.contractid.Trim()) + ","
                                              + dtWork.addPara(promoDisc.cumkind.Trim()) + ")"))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("插入表头数据失败！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        // Each detail row is routed by its kindno.
                        for (j17 = 0; j17 < dt.Rows.Count; j17++)
                        {
                            // kindno "1" means a brand, series or product discount line; any other
                            // value, including an empty one, is treated as an area and company
                            // line.
                            if (dt.Rows[j17]["kindno"].ToString().Trim() == "1")
                            {
                                if (!dtWork.ExecuteSQL("insert into promobrandseries(promoid,brand_name,prodseries_name,product_id,pricedisc) "
                                                     + "values("
                                                     + dtWork.addPara(promoDisc.promoid.Trim()) + ","
                                                     + dtWork.addPara(dt.Rows[j17]["brand_name"].ToString().Trim()) + ","
                                                     + dtWork.addPara(dt.Rows[j17]["prodseries_name"].ToString().Trim()) + ","
                                                     + dtWork.addPara(dt.Rows[j17]["product_id"].ToString().Trim()) + ","
                                                     + dtWork.addPara(dt.Rows[j17]["pricedisc"].ToString()) + ")"))
                                {
                                    SetUserSession("ServerUp", "False");
                                    throw CapturingError.throwErrMsg("插入明细数据失败！" + '\n' + dtWork.Errmsg.Trim());
                                }
                            }
                            else
                            {
                                // city_no is parsed with int.Parse, so a blank or non-numeric
                                // value throws at this row.
                                if (!dtWork.ExecuteSQL("insert into promoareacompany(promoid,city_id,city_name,company_id,city_no,belonecompany_id) "
                                                      + "values("
                                                      + dtWork.addPara(promoDisc.promoid.Trim()) + ","
                                                      + dtWork.addPara(dt.Rows[j17]["city_id"].ToString().Trim()) + ","
                                                      + dtWork.addPara(dt.Rows[j17]["city_name"].ToString().Trim()) + ","
                                                      + dtWork.addPara(dt.Rows[j17]["company_id"].ToString().Trim()) + ","
                                                      + int.Parse(dt.Rows[j17]["city_no"].ToString().Trim()) + ","
                                                      + dtWork.addPara(dt.Rows[j17]["belonecompany_id"].ToString().Trim())
                                                      + ")"))
                                {
                                    SetUserSession("ServerUp", "False");
                                    throw CapturingError.throwErrMsg("插入明细数据失败！" + '\n' + dtWork.Errmsg.Trim());
                                }
                            }
                        }
                        // The recid is read back by promoid.
                        if (!dtWork.ExecuteSQL("Select recid from promodisc where promoid  = " + dtWork.addPara(promoDisc.promoid.Trim()), ref i1))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("获取当前类别流水号失败！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        SetUserSession("ServerUp", "True");
                        return i1;
                    }

                // Adds an area and returns its area_no.
                case "FRMAREA"://地区
                    {
                        if (tZipByte1 == null) { SetUserSession("ServerUp", "False"); throw CapturingError.throwErrMsg("未传递有效参数！"); };

                        downArea = ConvertDataTableAndList.ZipClass.BZipDeCompress<ConvertDataTableAndList.BaseInforManager.DownArea>(tZipByte1);

                        // The duplicate check matches id and name together, so the same id with a
                        // different name is accepted.
                        if (!dtWork.ExecuteSQL("select area_id from area where area_id = " + dtWork.addPara(downArea.area_id.Trim()) + " and area_name = " + dtWork.addPara(downArea.area_name.Trim()), ref errMsg))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }

                        if (!string.IsNullOrEmpty(errMsg))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg(downArea.area_id.Trim() + "，已经存在，请不要重复添加！");
                        }
                        // area_h, the parent area number, is written as a raw number.
                        if (!dtWork.ExecuteSQL("insert into area(area_id,area_name,area_h) "
                                                 + "values("
                                                 + dtWork.addPara(downArea.area_id.Trim()) + ","
                                                 + dtWork.addPara(downArea.area_name.Trim()) + ","
                                                 + downArea.area_h + ")"))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("插入数据失败！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        // area_no is read back by the same id and name pair.
                        if (!dtWork.ExecuteSQL("Select area_no from area where area_id  = " + dtWork.addPara(downArea.area_id.Trim()) + " and area_name = " + dtWork.addPara(downArea.area_name.Trim()), ref i1))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("返回当前记录流水号失败！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        SetUserSession("ServerUp", "True");
                        return i1;
                    }

                // Adds a credit record from a CommonData payload: Field1 is the consumer id,
                // Field4 the consumer name, Field2 isLock and Field3 creditStanding. This branch
                // has no null check on tZipByte1, returns 0 and leaves ServerUp unchanged on
                // success.
                case "FRMCREDITMANAGE"://信用管理
                    {
                        c1 = ConvertDataTableAndList.ZipClass.BZipDeCompress<ConvertDataTableAndList.CommonSH.CommonData>(tZipByte1);
                        // Field1 is trimmed, so a null consumer id throws NullReferenceException
                        // here.
                        if (!dtWork.ExecuteSQL("select consumer from creditManage where consumer = " + dtWork.addPara(c1.Field1.Trim()), ref errMsg))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }

                        if (!string.IsNullOrEmpty(errMsg))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg(c1.Field1.Trim() + "，已经存在，请不要重复添加！");
                        }
                        // All four values are stored as strings through addPara.
                        if (!dtWork.ExecuteSQL("insert into creditManage(consumer,consumerName,isLock,creditStanding) "
                                              + "values("
                                              + dtWork.addPara(c1.Field1.Trim()) + ","
                                              + dtWork.addPara(c1.Field4.Trim()) + ","
                                              + dtWork.addPara(c1.Field2.Trim()) + ","
                                              + dtWork.addPara(c1.Field3.Trim()) + ")"))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("插入数据失败！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        // Success here returns without setting ServerUp to "True".
                        return i1;
                    }
                // Import variant of the credit record: Field3 names the consumer, and Field2 and
                // Field1 each hold a complete SQL statement supplied with the payload. The first
                // is run when the consumer exists, the second when it does not. The result is 0.
                case "FRMCREDITMANAGEBATCH"://信用管理导入
                    {
                        c2 = ConvertDataTableAndList.ZipClass.BZipDeCompress<ConvertDataTableAndList.CommonSH.CommonData>(tZipByte1);

                        // Only the existence of the consumer decides which statement runs; neither
                        // statement is inspected.
                        if (!dtWork.ExecuteSQL("select consumer from creditManage where consumer = " + dtWork.addPara(c2.Field3.Trim()), ref errMsg))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }

                        if (!string.IsNullOrEmpty(errMsg))
                        {
                            // errMsg is passed again as the ref target, so it is overwritten by
                            // this statement's result and is not read afterwards.
                            if (!dtWork.ExecuteSQL(c2.Field2, ref errMsg))
                            {
                                SetUserSession("ServerUp", "False");
                                throw CapturingError.throwErrMsg("数据库更新发生错误！" + '\n' + dtWork.Errmsg.Trim());
                            }

                        }
                        else
                        {
                            // Used when the consumer is not yet stored.
                            if (!dtWork.ExecuteSQL(c2.Field1, ref errMsg))
                            {
                                SetUserSession("ServerUp", "False");
                                throw CapturingError.throwErrMsg("数据库添加发生错误！" + '\n' + dtWork.Errmsg.Trim());
                            }
                        }
                        // Like the single credit branch, this returns without setting ServerUp to
                        // "True".
                        return i1;
                    }
                // Adds a supplier and returns its recid.
                case "FRMSUPPLIER"://供应商
                    {
                        if (tZipByte1 == null) { SetUserSession("ServerUp", "False"); throw CapturingError.throwErrMsg("未传递有效参数！"); };

                        downSupplier = ConvertDataTableAndList.ZipClass.BZipDeCompress<ConvertDataTableAndList.BaseInforManager.DownSupplier>(tZipByte1);
                        // Only supplier_id is checked for duplicates.
                        if (!dtWork.ExecuteSQL("select supplier_id from supplier where supplier_id = " + dtWork.addPara(downSupplier.supplier_id.Trim()), ref errMsg))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }

                        if (!string.IsNullOrEmpty(errMsg))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg(downSupplier.supplier_id.Trim() + "，已经存在，请不要重复添加！");
                        }
                        // All eight columns are strings through addPara.
                        if (!dtWork.ExecuteSQL("insert into supplier(supplier_id,supplier_na,link,job,tel,mobile,fax,corpaddr) "
                                               + "values("
                                               + dtWork.addPara(downSupplier.supplier_id.Trim()) + ","
                                               + dtWork.addPara(downSupplier.supplier_na.Trim()) + ","
                                               + dtWork.addPara(downSupplier.link.Trim()) + ","
                                               + dtWork.addPara(downSupplier.job.Trim()) + ","
                                               + dtWork.addPara(downSupplier.tel.Trim()) + ","
                                               + dtWork.addPara(downSupplier.mobile.Trim()) + ","
                                               + dtWork.addPara(downSupplier.fax.Trim()) + ","
                                               + dtWork.addPara(downSupplier.corpaddr.Trim()) + ")"))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("插入数据失败！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        // On failure the message carries only the data layer's text, with no
                        // prefix.
                        if (!dtWork.ExecuteSQL("Select recid from supplier where supplier_id  = " + dtWork.addPara(downSupplier.supplier_id.Trim()), ref i1))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg(dtWork.Errmsg.Trim());
                        }
                        SetUserSession("ServerUp", "True");
                        return i1;
                    }

                // Adds a stock location and returns its recid.
                case "FRMSTOCK"://仓库
                    {
                        if (tZipByte1 == null) { SetUserSession("ServerUp", "False"); throw CapturingError.throwErrMsg("未传递有效参数！"); };

                        downStock = ConvertDataTableAndList.ZipClass.BZipDeCompress<ConvertDataTableAndList.BaseInforManager.DownStock>(tZipByte1);

                        // Any non-empty answer for the stock id counts as a duplicate.
                        if (!dtWork.ExecuteSQL("select stock_name from stock where stock_id = " + dtWork.addPara(downStock.stock_id.Trim()), ref errMsg))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }

                        if (!string.IsNullOrEmpty(errMsg))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg(downStock.stock_id.Trim() + "，已经存在，请不要重复添加！");
                        }

                        // ifcalculate is stored as 0 or 1; the rest are strings.
                        if (!dtWork.ExecuteSQL("insert into stock(stock_id,stock_name,ifcalculate,tel,addr) "
                                               + "values("
                                               + dtWork.addPara(downStock.stock_id.Trim()) + ","
                                               + dtWork.addPara(downStock.stock_name.Trim()) + ","
                                               + (downStock.ifcalculate == false ? 0 : 1) + ","
                                               + dtWork.addPara(downStock.tel.Trim()) + ","
                                               + dtWork.addPara(downStock.addr.Trim()) + ")"))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("插入数据失败！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        // The recid is read back by stock id.
                        if (!dtWork.ExecuteSQL("Select recid from stock where stock_id  = " + dtWork.addPara(downStock.stock_id.Trim()), ref i1))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("返回当前仓库流水号失败！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        SetUserSession("ServerUp", "True");
                        return i1;
                    }

                // Records opening stock for a year, company, brand and stype. The company and
                // brand must already exist. An existing entry for the same four keys is
                // overwritten and any other entry is added. The result is the entry's recid.
                case "FRMSTORAGEINSOPEN"://初始化库存
                    {
                        if (tZipByte1 == null) { SetUserSession("ServerUp", "False"); throw CapturingError.throwErrMsg("未传递有效参数！"); };

                        accountOpenStorage = ConvertDataTableAndList.ZipClass.BZipDeCompress<ConvertDataTableAndList.BaseInforManager.AccountOpenStorage>(tZipByte1);
                        // Unlike the duplicate checks, this test requires a match: the company id
                        // must exist in any kind of company row.
                        if (!dtWork.ExecuteSQL("select company_id  from company where company_id= " + dtWork.addPara(accountOpenStorage.company_id.Trim()), ref errMsg))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        // An empty errMsg here means the company is missing, so the add is
                        // refused.
                        if (string.IsNullOrEmpty(errMsg))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("新增数据失败！" + '\n' + "客户编号：" + accountOpenStorage.company_id.Trim() + " 没有维护\n");
                        }
                        // errMsg is cleared so the brand check below starts from an empty value
                        // rather than the company's result.
                        errMsg = "";

                        // The brand id must exist in the brand table.
                        if (!dtWork.ExecuteSQL("select brand_id  from brand  where brand_id= " + dtWork.addPara(accountOpenStorage.brand_id.Trim()), ref errMsg))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        if (string.IsNullOrEmpty(errMsg))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("新增数据失败！" + '\n' + "品牌编号：" + accountOpenStorage.brand_id.Trim() + " 没有维护\n");
                        }
                        // Cleared again before the existing-entry lookup.
                        errMsg = "";

                        // syear, company_id, brand_id and stype together identify one
                        // opening-stock entry.
                        if (!dtWork.ExecuteSQL("select recid from AccountOpenStorage where syear="
                                               + dtWork.addPara(accountOpenStorage.syear.Trim()) + " and  company_id = "
                                               + dtWork.addPara(accountOpenStorage.company_id.Trim()) + " and brand_id = "
                                               + dtWork.addPara(accountOpenStorage.brand_id.Trim()) + " and stype = "
                                               + dtWork.addPara(accountOpenStorage.stype.Trim()), ref errMsg))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        //已经存在则修改数量和金额
                        if (!string.IsNullOrEmpty(errMsg))
                        {
                            // The existing entry's sqty and sprice are replaced by the new values,
                            // not added to them.
                            if (!dtWork.ExecuteSQL("update AccountOpenStorage set sqty=" + accountOpenStorage.sqty + ",sprice=" + accountOpenStorage.sprice + " "
                                                    + " where syear=" + dtWork.addPara(accountOpenStorage.syear.Trim()) + " and   brand_id = " + dtWork.addPara(accountOpenStorage.brand_id.Trim()) + " and  company_id = " + dtWork.addPara(accountOpenStorage.company_id.Trim()) + " and stype=" + dtWork.addPara(accountOpenStorage.stype.Trim())))
                            {
                                SetUserSession("ServerUp", "False");
                                throw CapturingError.throwErrMsg("修改数据失败！" + '\n' + dtWork.Errmsg.Trim());
                            }
                        }
                        else
                        {
                            // A new entry also stores brand_name; sqty and sprice are written as
                            // raw numbers.
                            if (!dtWork.ExecuteSQL("insert into AccountOpenStorage(stype,syear,company_id,brand_name,brand_id,sqty,sprice) "
                                                  + "values("
                                                  + dtWork.addPara(accountOpenStorage.stype.Trim()) + ","
                                                  + dtWork.addPara(accountOpenStorage.syear.Trim()) + ","
                                                  + dtWork.addPara(accountOpenStorage.company_id.Trim()) + ","
                                                  + dtWork.addPara(accountOpenStorage.brand_name.Trim()) + ","
                                                  + dtWork.addPara(accountOpenStorage.brand_id.Trim()) + ","
                                                  + accountOpenStorage.sqty + ","
                                                  + accountOpenStorage.sprice + ")"))
                            {
                                SetUserSession("ServerUp", "False");
                                throw CapturingError.throwErrMsg("插入数据失败！" + '\n' + dtWork.Errmsg.Trim());
                            }
                        }
                        // Whichever path ran, the recid is read back with the same four keys.
                        if (!dtWork.ExecuteSQL("select recid from AccountOpenStorage where syear="
                                               + dtWork.addPara(accountOpenStorage.syear.Trim()) + " and  company_id = "
                                               + dtWork.addPara(accountOpenStorage.company_id.Trim()) + " and brand_id = "
                                               + dtWork.addPara(accountOpenStorage.brand_id.Trim()) + " and stype = " + dtWork.addPara(accountOpenStorage.stype.Trim()), ref i1))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("获取当前流水号失败！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        SetUserSession("ServerUp", "True");
                        return i1;
                    }

                // Records the bank certificate for an opening receivable. The delivery or return
                // note number must exist in peigdno. An existing entry for it is updated and
                // otherwise one is added. The result is its recid.
                case "FRMVATBILLINAOPEN"://初始化应收单
                    {
                        if (tZipByte1 == null) { SetUserSession("ServerUp", "False"); throw CapturingError.throwErrMsg("未传递有效参数！"); };

                        accountOpenBill = ConvertDataTableAndList.ZipClass.BZipDeCompress<ConvertDataTableAndList.BaseInforManager.AccountOpenBill>(tZipByte1);
                        // The note number must already exist; an empty errMsg means it does not,
                        // and the add is refused.
                        if (!dtWork.ExecuteSQL("select recid from peigdno where peigoodlno=" + dtWork.addPara(accountOpenBill.peigoodlno.Trim()), ref errMsg))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        if (string.IsNullOrEmpty(errMsg))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("修改数据失败！" + '\n' + "配货\\退货单编号不存在，请重新输入 !\n");
                        }
                        // Cleared so the next lookup starts empty.
                        errMsg = "";


                        // At most one AccountOpenBill entry is kept per note number through this
                        // upsert.
                        if (!dtWork.ExecuteSQL("select recid from AccountOpenBill where peigoodlno=" + dtWork.addPara(accountOpenBill.peigoodlno.Trim()), ref errMsg))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        if (!string.IsNullOrEmpty(errMsg))
                        {
                            // Only BankCertificate is changed, and a null certificate is stored as
                            // an empty string.
                            if (!dtWork.ExecuteSQL("update AccountOpenBill set BankCertificate=" + dtWork.addPara(accountOpenBill.bankCertificate ?? "") + " where peigoodlno=" + dtWork.addPara(accountOpenBill.peigoodlno.Trim())))
                            {
                                SetUserSession("ServerUp", "False");
                                throw CapturingError.throwErrMsg("修改数据失败！" + '\n' + dtWork.Errmsg.Trim());
                            }
                        }
                        else
                        {
                            // On insert the certificate is trimmed, so a null value throws here.
                            if (!dtWork.ExecuteSQL("insert into AccountOpenBill(peigoodlno,BankCertificate) "
                                                  + "values("
                                                  + dtWork.addPara(accountOpenBill.peigoodlno.Trim()) + ","
                                                  + dtWork.addPara(accountOpenBill.bankCertificate.Trim()) + ")"))
                            {
                                SetUserSession("ServerUp", "False");
                                throw CapturingError.throwErrMsg("插入数据失败！" + '\n' + dtWork.Errmsg.Trim());
                            }
                        }
                        // The recid is read back by note number.
                        if (!dtWork.ExecuteSQL("select recid from AccountOpenBill where peigoodlno=" + dtWork.addPara(accountOpenBill.peigoodlno.Trim()), ref i1))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("获取当前流水号失败！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        SetUserSession("ServerUp", "True");
                        return i1;
                    }

                // Records an opening payment for a company that must already exist. Every call
                // adds a new row, because there is no duplicate check. The result is the newest
                // matching recid.
                case "FRMGATHERINGINAOPEN"://初始化收款单
                    {
                        if (tZipByte1 == null) { SetUserSession("ServerUp", "False"); throw CapturingError.throwErrMsg("未传递有效参数！"); };

                        accountOpenGetherRecord = ConvertDataTableAndList.ZipClass.BZipDeCompress<ConvertDataTableAndList.BaseInforManager.AccountOpenGetherRecord>(tZipByte1);
                        // The company may be of any kind, including a region row.
                        if (!dtWork.ExecuteSQL("select company_id from company where company_id=" + dtWork.addPara(accountOpenGetherRecord.company_id.Trim()), ref errMsg))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        // An empty errMsg means the company is not maintained, and the entry is
                        // refused.
                        if (string.IsNullOrEmpty(errMsg))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("修改数据失败！" + "客户编号：" + accountOpenGetherRecord.company_id.Trim() + " 没有维护\n");
                        }
                        errMsg = "";
                        // getherDate is written as yyyy-MM-dd text inline, and getherprice goes
                        // through addPara with an empty string for null.
                        if (!dtWork.ExecuteSQL("insert into AccountOpenGetherRecord(company_id,getherDate,getherprice) "
                                                + "values(" + dtWork.addPara(accountOpenGetherRecord.company_id ?? "") + ",'"
                                                + accountOpenGetherRecord.getherDate.ToString("yyyy-MM-dd") + "',"
                                                + dtWork.addPara(accountOpenGetherRecord.getherprice ?? "") + ")"))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("插入数据失败！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        // max(recid) picks the row just written when earlier rows have the same
                        // company, date and amount.
                        if (!dtWork.ExecuteSQL("select max(recid) as recid from AccountOpenGetherRecord where company_id=" + dtWork.addPara(accountOpenGetherRecord.company_id.Trim()) + " and getherDate='" + accountOpenGetherRecord.getherDate.ToString("yyyy-MM-dd") + "' and getherprice=" + dtWork.addPara(accountOpenGetherRecord.getherprice ?? ""), ref i1))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("获取当前流水号失败！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        SetUserSession("ServerUp", "True");
                        return i1;
                    }

                // Adds a logistics company, unique by name, and returns its recid.
                case "FRMEXPRESSCOMPANY"://物流公司
                    {
                        if (tZipByte1 == null) { SetUserSession("ServerUp", "False"); throw CapturingError.throwErrMsg("未传递有效参数！"); };

                        downExpresscompany = ConvertDataTableAndList.ZipClass.BZipDeCompress<ConvertDataTableAndList.BaseInforManager.DownExpresscompany>(tZipByte1);
                        // The name is the key here; there is no separate id column in this insert.
                        if (!dtWork.ExecuteSQL("select expressname from expresscompany where expressname = " + dtWork.addPara(downExpresscompany.expressname.Trim()), ref errMsg))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }

                        if (!string.IsNullOrEmpty(errMsg))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg(downExpresscompany.expressname.Trim() + "，已经存在，请不要重复添加！");
                        }
                        // All three values are strings through addPara.
                        if (!dtWork.ExecuteSQL("insert into expresscompany(expressname,expresstel,expressman) "
                                                 + "values("
                                                 + dtWork.addPara(downExpresscompany.expressname.Trim()) + ","
                                                 + dtWork.addPara(downExpresscompany.expresstel.Trim()) + ","
                                                 + dtWork.addPara(downExpresscompany.expressman.Trim()) + ")"))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("插入数据失败！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        // The recid is read back by name.
                        if (!dtWork.ExecuteSQL("Select recid from expresscompany where expressname  = " + dtWork.addPara(downExpresscompany.expressname.Trim()), ref i1))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("获取当前物流公司流水号失败！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        SetUserSession("ServerUp", "True");
                        return i1;
                    }

                // Adds a mobile-number area mapping and returns its recid. captcha..mobilarea uses
                // SQL Server's database..table naming, so all three statements work on the
                // mobilarea table of the captcha database under the default schema.
                case "FRMMOBILAREA"://手机区域
                    {
                        if (tZipByte1 == null) { SetUserSession("ServerUp", "False"); throw CapturingError.throwErrMsg("未传递有效参数！"); };

                        downMobilarea = ConvertDataTableAndList.ZipClass.BZipDeCompress<ConvertDataTableAndList.BaseInforManager.DownMobilarea>(tZipByte1);
                        // One row per mobnum.
                        if (!dtWork.ExecuteSQL("select mobnum from captcha..mobilarea where mobnum = " + dtWork.addPara(downMobilarea.mobnum.Trim()), ref errMsg))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }

                        if (!string.IsNullOrEmpty(errMsg))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg(downMobilarea.mobnum.Trim() + "，已经存在，请不要重复添加！");
                        }
                        // mobnum, area_id and area_name are all strings.
                        if (!dtWork.ExecuteSQL("insert into captcha..mobilarea(mobnum,area_id,area_name) "
                                                 + "values("
                                                 + dtWork.addPara(downMobilarea.mobnum.Trim()) + ","
                                                 + dtWork.addPara(downMobilarea.area_id.Trim()) + ","
                                                 + dtWork.addPara(downMobilarea.area_name.Trim()) + ")"))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("插入数据失败！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        // The recid is read back by mobnum.
                        if (!dtWork.ExecuteSQL("Select recid from captcha..mobilarea where mobnum  = " + dtWork.addPara(downMobilarea.mobnum.Trim()), ref i1))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("返回数据失败！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        SetUserSession("ServerUp", "True");
                        return i1;
                    }

                // Adds a delivery contact for a company and returns its recid; the same person,
                // phone, address and company may not appear twice.
                case "FRMDELIPERSON"://收货人信息
                    {
                        if (tZipByte1 == null) { SetUserSession("ServerUp", "False"); throw CapturingError.throwErrMsg("未传递有效参数！"); };

                        downDeliperson = ConvertDataTableAndList.ZipClass.BZipDeCompress<ConvertDataTableAndList.BaseInforManager.DownDeliperson>(tZipByte1);
                        // All four values must match for a row to count as a duplicate, so a
                        // changed phone or address is a new contact.
                        if (!dtWork.ExecuteSQL("Select deliperson from delivery where deliperson  = " + dtWork.addPara(downDeliperson.deliperson.Trim()) + " and linktel  = " + dtWork.addPara(downDeliperson.linktel.Trim()) + " and deliaddr=" + dtWork.addPara(downDeliperson.deliaddr.Trim()) + " and company_id=" + dtWork.addPara(downDeliperson.company_id.Trim()), ref errMsg))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        if (!string.IsNullOrEmpty(errMsg))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg(downDeliperson.deliperson.Trim() + "，收货信息已存在，请不要重复添加！");
                        }

                        // The same four values are written.
                        if (!dtWork.ExecuteSQL("insert into delivery(deliperson,linktel,deliaddr,company_id) "
                                                 + "values("
                                                 + dtWork.addPara(downDeliperson.deliperson.Trim()) + ","
                                                 + dtWork.addPara(downDeliperson.linktel.Trim()) + ","
                                                 + dtWork.addPara(downDeliperson.deliaddr.Trim()) + ","
                                                 + dtWork.addPara(downDeliperson.company_id.Trim()) + ")"))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("插入数据失败！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        // The recid is read back with the same four-field match.
                        if (!dtWork.ExecuteSQL("Select recid from delivery where deliperson  = " + dtWork.addPara(downDeliperson.deliperson.Trim()) + " and linktel  = " + dtWork.addPara(downDeliperson.linktel.Trim()) + " and deliaddr=" + dtWork.addPara(downDeliperson.deliaddr.Trim()) + " and company_id=" + dtWork.addPara(downDeliperson.company_id.Trim()), ref i1))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        SetUserSession("ServerUp", "True");
                        return i1;
                    }

                // Moves customers to another region and parent. Each row in tZipByte1 updates the
                // retailer with its company_no, then every distribution store under it. The result
                // is 0.
                case "FRMCUSTCHANGEBEAT":
                    {
                        if (tZipByte1 == null) { SetUserSession("ServerUp", "False"); throw CapturingError.throwErrMsg("未传递有效参数！"); };

                        // The rows carry suser_id, provice_id, provice_name, area_id, area_name,
                        // belarea_name, company_h and company_no.
                        dt = ConvertDataTableAndList.ConvertTableAndList.ConvertOleListToDataTable(ConvertDataTableAndList.ZipClass.BZipDeCompress<List<ConvertDataTableAndList.ConvertTableAndList.Item>>(tZipByte1), tFrmName);
                        // For each row the retailer is updated first: region fields and company_h
                        // where company_no matches and compkind is '零售商'. Then the same region
                        // fields are written to every '分销店' row whose company_h is that
                        // company_no; the stores keep their parent link. company_h and company_no
                        // go through int.Parse, so blank values throw.
                        for (i18 = 0; i18 < dt.Rows.Count; i18++)
                        {
                            //更改大店
                            if (!dtWork.ExecuteSQL("update company set suser_id="
                                                    + dtWork.addPara(dt.Rows[i18]["suser_id"].ToString().Trim()) + ",provice_id="
                                                    + dtWork.addPara(dt.Rows[i18]["provice_id"].ToString().Trim()) + ",provice_name="
                                                    + dtWork.addPara(dt.Rows[i18]["provice_name"].ToString().Trim()) + ",area_id="
                                                    + dtWork.addPara(dt.Rows[i18]["area_id"].ToString().Trim()) + ",area_name="
                                                    + dtWork.addPara(dt.Rows[i18]["area_name"].ToString().Trim()) + ",belarea_name="
                                                    + dtWork.addPara(dt.Rows[i18]["belarea_name"].ToString().Trim()) + ",company_h="
                                                    + int.Parse(dt.Rows[i18]["company_h"].ToString().Trim())
                                                    + " where company_no=" + int.Parse(dt.Rows[i18]["company_no"].ToString().Trim()) + " and compkind='零售商'"))
                            {
                                SetUserSession("ServerUp", "False");
                                throw CapturingError.throwErrMsg("变更客户归属区域数据失败！" + '\n' + dtWork.Errmsg.Trim());
                            }

                            //更改小店

                            if (!dtWork.ExecuteSQL("update company set suser_id="
                                               + dtWork.addPara(dt.Rows[i18]["suser_id"].ToString().Trim()) + ",provice_id="
                                               + dtWork.addPara(dt.Rows[i18]["provice_id"].ToString().Trim()) + ",provice_name="
                                               + dtWork.addPara(dt.Rows[i18]["provice_name"].ToString().Trim()) + ",area_id="
                                               + dtWork.addPara(dt.Rows[i18]["area_id"].ToString().Trim()) + ",area_name="
                                               + dtWork.addPara(dt.Rows[i18]["area_name"].ToString().Trim()) + ",belarea_name="
                                               + dtWork.addPara(dt.Rows[i18]["belarea_name"].ToString().Trim()) 
                                               + " where company_h=" + int.Parse(dt.Rows[i18]["company_no"].ToString().Trim()) + " and compkind='分销店'"))
                            {
                                // A failure in the store update leaves the retailer already
                                // updated for this row and every earlier row done.
                                SetUserSession("ServerUp", "False");
                                throw CapturingError.throwErrMsg("变更分销店归属区域数据失败！" + '\n' + dtWork.Errmsg.Trim());
                            }
                        }
                        SetUserSession("ServerUp", "True");
                        return i1;
                    }

                // Adds contract discount detail rows. tZipByte1 supplies only the customer id and
                // contract id, and each row of tZipByte2 becomes one ContractDiscount entry. There
                // is no duplicate check, and the result is 0.
                case "FRMCONTROCTDISCOUNT":
                    {
                        if ((tZipByte1 == null) || (tZipByte2 == null)) { SetUserSession("ServerUp", "False"); throw CapturingError.throwErrMsg("未传递有效参数！"); };
                        // Only company_id and contractid of this object are used; they are
                        // repeated on every detail row.
                        contractDisc1 = ConvertDataTableAndList.ZipClass.BZipDeCompress<ConvertDataTableAndList.BaseInforManager.ContractDisc>(tZipByte1);

                        dt1 = ConvertDataTableAndList.ConvertTableAndList.ConvertOleListToDataTable(ConvertDataTableAndList.ZipClass.BZipDeCompress<List<ConvertDataTableAndList.ConvertTableAndList.Item>>(tZipByte2), tFrmName);
                        // Every value, including the numeric-looking rebate and discount columns,
                        // is passed as trimmed text through addPara.
                        for (i19 = 0; i19 < dt1.Rows.Count; i19++)
                        {
                            if (!dtWork.ExecuteSQL("insert into ContractDiscount(customer_id,brand,frame_type,account_type,payment_term,rebate_index,rebate_amount,return_rate,special_clause,discount,remark,contract_id)"
                                                    + "values("
                                                    + dtWork.addPara(contractDisc1.company_id.Trim()) + ","
                                                    + dtWork.addPara(dt1.Rows[i19]["brand"].ToString().Trim()) + ","
                                                    + dtWork.addPara(dt1.Rows[i19]["frame_type"].ToString().Trim()) + ","
                                                    + dtWork.addPara(dt1.Rows[i19]["account_type"].ToString().Trim()) + ","
                                                    + dtWork.addPara(dt1.Rows[i19]["payment_term"].ToString().Trim()) + ","
                                                    + dtWork.addPara(dt1.Rows[i19]["rebate_index"].ToString().Trim()) + ","
                                                    + dtWork.addPara(dt1.Rows[i19]["rebate_amount"].ToString().Trim()) + ","
                                                    + dtWork.addPara(dt1.Rows[i19]["return_rate"].ToString().Trim()) + ","
                                                    + dtWork.addPara(dt1.Rows[i19]["special_clause"].ToString().Trim()) + ","
                                                    + dtWork.addPara(dt1.Rows[i19]["discount"].ToString().Trim()) + ","
                                                    + dtWork.addPara(dt1.Rows[i19]["remark"].ToString().Trim()) + ","
                                                    + dtWork.addPara(contractDisc1.contractid.Trim()) + " )"))
                            {
                                SetUserSession("ServerUp", "False");
                                throw CapturingError.throwErrMsg("插入数据失败！" + '\n' + dtWork.Errmsg.Trim());
                            }
                        }
                        SetUserSession("ServerUp", "True");
                        return i1;
                    }

                // Adds one credit allocation rule from CommonData: Field1 CooperativeBrand, Field2
                // StoreKind, Field3 StoreLevel, Field4 AverUnitPrice and Field5 StandardShowNum.
                // All five together must be new. The result is the recid.
                case "FRMCREDITBASICALLOCIT":

                    {
                        if (tZipByte1 == null) { SetUserSession("ServerUp", "False"); throw CapturingError.throwErrMsg("未传递有效参数！"); };

                        c3 = ConvertDataTableAndList.ZipClass.BZipDeCompress<ConvertDataTableAndList.CommonSH.CommonData>(tZipByte1);

                        // The duplicate test matches all five values at once, so a rule differing
                        // in any one of them is accepted.
                        if (!dtWork.ExecuteSQL("select * from CreditBasicAllocat where CooperativeBrand = " + dtWork.addPara(c3.Field1.Trim()) + " and StoreKind = " + dtWork.addPara(c3.Field2.Trim())
                            + " and StoreLevel = " + dtWork.addPara(c3.Field3.Trim()) + " and StandardShowNum = " + dtWork.addPara(c3.Field5.Trim())
                            + " and AverUnitPrice = " + dtWork.addPara(c3.Field4.Trim()), ref errMsg))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }

                        if (!string.IsNullOrEmpty(errMsg))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据已经存在，请不要重复添加！");
                        }

                        // The values are inserted in the column order listed, with Field4 before
                        // Field5.
                        if (!dtWork.ExecuteSQL("insert into CreditBasicAllocat(CooperativeBrand,StoreKind,StoreLevel,AverUnitPrice,StandardShowNum) "
                            + "values(" + dtWork.addPara(c3.Field1.Trim()) + "," + dtWork.addPara(c3.Field2.Trim()) + "," + dtWork.addPara(c3.Field3.Trim()) + "," + dtWork.addPara(c3.Field4.Trim()) + "," + dtWork.addPara(c3.Field5.Trim())
                            + ")"))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("插入数据失败！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        // The recid is read back with the same five-value match.
                        if (!dtWork.ExecuteSQL("Select recid from CreditBasicAllocat where CooperativeBrand  = " + dtWork.addPara(c3.Field1.Trim()) + " and StoreKind = "
                            + dtWork.addPara(c3.Field2.Trim()) + " and StoreLevel = " + dtWork.addPara(c3.Field3.Trim()) + " and StandardShowNum = " + dtWork.addPara(c3.Field5.Trim()) + " and AverUnitPrice = " + dtWork.addPara(c3.Field4.Trim()), ref i1))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("返回数据失败！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        SetUserSession("ServerUp", "True");
                        return i1;
                    }
                

                // Adds a commission setting and returns its recid.
                case "FRMCOMMISSIONSET":
                    {
                        if (tZipByte1 == null) { SetUserSession("ServerUp", "False"); throw CapturingError.throwErrMsg("未传递有效参数！"); };

                        // Every string member is trimmed below, so a null member throws.
                        commissionSet = ConvertDataTableAndList.ZipClass.BZipDeCompress<ConvertDataTableAndList.BaseInforManager.CommissionSet>(tZipByte1);

                        // salesNo fills the salesID column, and saleSbalance is converted with
                        // ToString() and quoted inline; the other values go through addPara.
                        if (!dtWork.ExecuteSQL("insert into commissionSet(startdate,enddate,companyType,areaName,IsNewArea,brand,glassName,salesID,salesType,saleSbalance) " +
                        "values (" + dtWork.addPara(commissionSet.startdate.Trim()) + "," + dtWork.addPara(commissionSet.enddate.Trim()) + "," + dtWork.addPara(commissionSet.companyType.Trim()) +
                        "," + dtWork.addPara(commissionSet.areaName.Trim()) + "," + dtWork.addPara(commissionSet.isNewArea.Trim()) + "," + dtWork.addPara(commissionSet.brand.Trim()) + "," + dtWork.addPara(commissionSet.glassName.Trim())
                        + "," + dtWork.addPara(commissionSet.salesNo.Trim()) + "," + dtWork.addPara(commissionSet.salesType.Trim()) + ",'" + commissionSet.saleSbalance.ToString() + "')"))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("插入数据失败！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        // The read-back matches dates, brand, glassName, IsNewArea, companyType,
                        // salesID and saleSbalance, but not areaName or salesType.
                        if (!dtWork.ExecuteSQL("select recid from commissionSet where startdate =  " + dtWork.addPara(commissionSet.startdate.Trim())
                            +" and  enddate= "+ dtWork.addPara(commissionSet.enddate.Trim())+" and brand ="+dtWork.addPara(commissionSet.brand.Trim())+" and  glassName="+dtWork.addPara(commissionSet.glassName.Trim())+" and IsNewArea="+dtWork.addPara(commissionSet.isNewArea.Trim())+
                            " and companyType="+dtWork.addPara(commissionSet.companyType.Trim())+" and salesID="+dtWork.addPara(commissionSet.salesNo.Trim())+" and saleSbalance='"+commissionSet.saleSbalance.ToString()+"'", ref i1))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("返回数据失败！" + '\n' + dtWork.Errmsg.Trim());
                        }

                        SetUserSession("ServerUp", "True");
                        return i1;
                    }
                // Imports direct customers by handing the rows of tZipByte2 to the stored
                // procedure AddImportDirectCust as a temporary table. The result is the number the
                // procedure returns.
                case "FRMIMPORTDIRECTCUST":
                    {
                        // Only the row list is needed; tZipByte1 is ignored.
                        if (tZipByte2 == null) { SetUserSession("ServerUp", "False"); throw CapturingError.throwErrMsg("未传递有效参数！"); };

                        dt1 = ConvertDataTableAndList.ConvertTableAndList.ConvertOleListToDataTable(ConvertDataTableAndList.ZipClass.BZipDeCompress<List<ConvertDataTableAndList.ConvertTableAndList.Item>>(tZipByte2), tFrmName);
                        
                        // The '#' prefix is SQL Server's marker for a local temporary table. The
                        // table name and the output parameter @retValue are registered on dtWork
                        // before the call that runs the procedure.
                        dtWork.addPara("@tTableName", "#" + tFrmName, SqlDbType.VarChar, 60);
                        dtWork.addPara("@retValue", "", SqlDbType.VarChar, 300, ParameterDirection.Output);
                        // qCode1 receives the procedure's string result.
                        if (!dtWork.StoreTemporaryGetString(dt1, "AddImportDirectCust", AccessDataSource.AccessDataSource_Win.Exectype.TemporaryTable, ref qCode1))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg(dtWork.Errmsg.Trim());
                        }
                        // int.Parse turns that string into the return value; a non-numeric string
                        // throws, and the catch rethrows its message. This path does not set
                        // ServerUp to "True".
                        return int.Parse(qCode1);
                    }

                // Imports direct retailers from rows in tZipByte2. Each becomes a '零售商' row with
                // busikind '直营' plus a '分销店' row whose id adds "SH". The result is 0.
                case "FRMCOMPANYDATAUP1":
                    {
                        if (tZipByte2 == null) { SetUserSession("ServerUp", "False"); throw CapturingError.throwErrMsg("未传递有效参数！"); };

                        dt1 = ConvertDataTableAndList.ConvertTableAndList.ConvertOleListToDataTable(ConvertDataTableAndList.ZipClass.BZipDeCompress<List<ConvertDataTableAndList.ConvertTableAndList.Item>>(tZipByte2), tFrmName);
                        qqCode = "";
                        // Rows are processed in order, and an existing id or a failed insert stops
                        // the import at that row. Earlier rows and their stores stay written.
                        for (i20 = 0; i20 < dt1.Rows.Count; i20++)
                        { 
                            //验证客户编码是否已经存在
                            ds2 = new DataSet();
                            // Any non-region company with the same id blocks the row.
                            if (!dtWork.GetDataSet("select * from company where compkind<>'区域' and company_id = " + dtWork.addPara(dt1.Rows[i20]["company_id"].ToString().Trim()), tFrmName, ref ds2))
                            {
                                SetUserSession("ServerUp", "False");
                                throw CapturingError.throwErrMsg("查询客户的流水号发生错误！" + '\n' + dtWork.Errmsg.Trim());
                            }
                            if (ds2.Tables[0].Rows.Count > 0)
                            {
                                SetUserSession("ServerUp", "False");
                                throw CapturingError.throwErrMsg("客户已经存在！");
                            }
                            // disc is fixed at 100, suser_id repeats beat_id, accountdate is today
                            // as yyyy-MM-dd, and salstatus is 1 only when the text is "正常销售".
                            // company_h is passed as text through addPara.
                            qqCode = "insert into company(company_id,company_na,company_name,tel, mobile,link,corpaddr," +
                             " beat_name, beat_id,sale_name, sale_id,cumtype,intercondition,deliverypriority,salstatus,MobileSend,searchkeywords,EmailSend,EmailSend1,provice_name,provice_id,area_name,area_id,belarea_name,company_h,compkind,busikind,disc,suser_id,accountdate) "
                             + "values("
                             + dtWork.addPara(dt1.Rows[i20]["company_id"].ToString().Trim()) + ","
                             + dtWork.addPara(dt1.Rows[i20]["company_na"].ToString().Trim()) + ","
                             + dtWork.addPara(dt1.Rows[i20]["company_name"].ToString().Trim()) + ","
                             + dtWork.addPara(dt1.Rows[i20]["tel"].ToString().Trim()) + ","
                             + dtWork.addPara(dt1.Rows[i20]["mobile"].ToString().Trim()) + ","
                             + dtWork.addPara(dt1.Rows[i20]["link"].ToString().Trim()) + ","
                             + dtWork.addPara(dt1.Rows[i20]["corpaddr"].ToString().Trim()) + ","
                              + dtWork.addPara(dt1.Rows[i20]["beat_name"].ToString ().Trim ())  + ","
                              + dtWork.addPara(dt1.Rows[i20]["beat_id"].ToString().Trim()) + ","
                              + dtWork.addPara(dt1.Rows[i20]["sale_name"].ToString().Trim()) + ","
                              + dtWork.addPara(dt1.Rows[i20]["sale_id"].ToString().Trim()) + ","
                              + dtWork.addPara(dt1.Rows[i20]["cumtype"].ToString().Trim()) + ","
                              + dtWork.addPara(dt1.Rows[i20]["intercondition"].ToString().Trim()) + ","
                              + dtWork.addPara(dt1.Rows[i20]["deliverypriority"].ToString().Trim()) + ","
                              + " " + (dt1.Rows[i20]["salstatus"].ToString().Trim() == "正常销售" ? 1 : 0) + ","
                              + dtWork.addPara(dt1.Rows[i20]["MobileSend"].ToString().Trim()) + ","
                              + dtWork.addPara(dt1.Rows[i20]["searchkeywords"].ToString().Trim()) + ","
                              + dtWork.addPara(dt1.Rows[i20]["EmailSend"].ToString().Trim()) + ","
                              + dtWork.addPara(dt1.Rows[i20]["EmailSend1"].ToString().Trim()) + ","
                              + dtWork.addPara(dt1.Rows[i20]["provice_name"].ToString().Trim()) + ","
                              + dtWork.addPara(dt1.Rows[i20]["provice_id"].ToString().Trim()) + ","
                              + dtWork.addPara(dt1.Rows[i20]["area_name"].ToString().Trim()) + ","
                              + dtWork.addPara(dt1.Rows[i20]["area_id"].ToString().Trim()) + ","
                              + dtWork.addPara(dt1.Rows[i20]["belarea_name"].ToString().Trim()) + ","
                              + dtWork.addPara(dt1.Rows[i20]["company_h"].ToString().Trim()) + ",'零售商','直营',100,"
                              + dtWork.addPara(dt1.Rows[i20]["beat_id"].ToString().Trim()) + ",'"
                              + DateTime.Now.ToString("yyyy-MM-dd") + "')";
                                
                            // The statement is executed as built; its error text is reported with
                            // the customer id.
                            if (!dtWork.ExecuteSQL(qqCode))
                            {
                                SetUserSession("ServerUp", "False");
                                throw CapturingError.throwErrMsg(dt1.Rows[i20]["company_id"].ToString().Trim() + "客户导入失败,错误为:" + dtWork.Errmsg.Trim());
                            }
                            ds2 = new DataSet();
                            // The new retailer's company_no is read back so the store row can
                            // point at it.
                            if (!dtWork.GetDataSet("select company_no from company where compkind<>'区域' and company_id = " + dtWork.addPara(dt1.Rows[i20]["company_id"].ToString().Trim()), tFrmName, ref ds2))
                            {
                                SetUserSession("ServerUp", "False");
                                throw CapturingError.throwErrMsg("查询客户的流水号发生错误！" + '\n' + dtWork.Errmsg.Trim());
                            }
                            // If the retailer cannot be found again, no store row is created and
                            // the import stops.
                            if (ds2.Tables[0].Rows.Count <= 0)
                            {
                                SetUserSession("ServerUp", "False");
                                throw CapturingError.throwErrMsg("未找到刚写入的"+ dt1.Rows[i20]["company_id"].ToString().Trim() + "客户，将无法创建主分店！");
                            }

                            // The store row copies the retailer's values with id company_id + "SH"
                            // and compkind '分销店'. company_h is taken from the first column of the
                            // lookup, which is company_no.
                            qqCode = "insert into company(company_id,company_na,company_name,tel, mobile,link,corpaddr," +
                         " beat_name, beat_id,sale_name, sale_id,cumtype,intercondition,deliverypriority,salstatus,MobileSend,searchkeywords,EmailSend,EmailSend1,provice_name,provice_id,area_name,area_id,belarea_name,company_h,compkind,busikind,disc,suser_id,accountdate) "
                         + "values("
                         + dtWork.addPara(dt1.Rows[i20]["company_id"].ToString().Trim() + "SH") + ","
                         + dtWork.addPara(dt1.Rows[i20]["company_na"].ToString().Trim()) + ","
                         + dtWork.addPara(dt1.Rows[i20]["company_name"].ToString().Trim()) + ","
                         + dtWork.addPara(dt1.Rows[i20]["tel"].ToString().Trim()) + ","
                         + dtWork.addPara(dt1.Rows[i20]["mobile"].ToString().Trim()) + ","
                         + dtWork.addPara(dt1.Rows[i20]["link"].ToString().Trim()) + ","
                         + dtWork.addPara(dt1.Rows[i20]["corpaddr"].ToString().Trim()) + ","
                          + dtWork.addPara(dt1.Rows[i20]["beat_name"].ToString().Trim()) + ","
                          + dtWork.addPara(dt1.Rows[i20]["beat_id"].ToString().Trim()) + ","
                          + dtWork.addPara(dt1.Rows[i20]["sale_name"].ToString().Trim()) + ","
                          + dtWork.addPara(dt1.Rows[i20]["sale_id"].ToString().Trim()) + ","
                          + dtWork.addPara(dt1.Rows[i20]["cumtype"].ToString().Trim()) + ","
                          + dtWork.addPara(dt1.Rows[i20]["intercondition"].ToString().Trim()) + ","
                          + dtWork.addPara(dt1.Rows[i20]["deliverypriority"].ToString().Trim()) + ","
                          + " " + (dt1.Rows[i20]["salstatus"].ToString().Trim() == "正常销售" ? 1 : 0) + ","
                          + dtWork.addPara(dt1.Rows[i20]["MobileSend"].ToString().Trim()) + ","
                          + dtWork.addPara(dt1.Rows[i20]["searchkeywords"].ToString().Trim()) + ","
                          + dtWork.addPara(dt1.Rows[i20]["EmailSend"].ToString().Trim()) + ","
                          + dtWork.addPara(dt1.Rows[i20]["EmailSend1"].ToString().Trim()) + ","
                          + dtWork.addPara(dt1.Rows[i20]["provice_name"].ToString().Trim()) + ","
                          + dtWork.addPara(dt1.Rows[i20]["provice_id"].ToString().Trim()) + ","
                          + dtWork.addPara(dt1.Rows[i20]["area_name"].ToString().Trim()) + ","
                          + dtWork.addPara(dt1.Rows[i20]["area_id"].ToString().Trim()) + ","
                          + dtWork.addPara(dt1.Rows[i20]["belarea_name"].ToString().Trim()) + ","
                          + ds2.Tables[0].Rows[0][0].ToString() + " ,'分销店','直营',100,"
                          + dtWork.addPara(dt1.Rows[i20]["beat_id"].ToString().Trim()) + ",'"
                          + DateTime.Now.ToString("yyyy-MM-dd") + "')";
                            // A failure here leaves this row's retailer without its store and
                            // stops the import.
                            if (!dtWork.ExecuteSQL(qqCode))
                            {
                                SetUserSession("ServerUp", "False");
                                throw CapturingError.throwErrMsg(dt1.Rows[i20]["company_id"].ToString().Trim() + "客户的主分店创建失败,错误为:" + dtWork.Errmsg.Trim());
                            }
                        }
                        SetUserSession("ServerUp", "True");
                        return i1;
                    }

                // Imports retailer rows from tZipByte2 as '零售商' with busikind '直营'. There is no
                // duplicate check and no companion store row. The result is 0.
                case "FRMCOMPANYDATAUP":
                    {
                        if (tZipByte2 == null) { SetUserSession("ServerUp", "False"); throw CapturingError.throwErrMsg("未传递有效参数！"); };

                        dt1 = ConvertDataTableAndList.ConvertTableAndList.ConvertOleListToDataTable(ConvertDataTableAndList.ZipClass.BZipDeCompress<List<ConvertDataTableAndList.ConvertTableAndList.Item>>(tZipByte2), tFrmName);
                     
                        // Each row is one insert, and a failure stops the import with the earlier
                        // rows kept.
                        for (i21 = 0; i21 < dt1.Rows.Count; i21++)
                        { 
                            // Flags are 1 when the cell reads "是" and 0 otherwise, and are written
                            // as quoted text. registercapital, storesnub and company_h go through
                            // decimal.Parse, so blank cells throw. accountdate is today's date.
                            if (!dtWork.ExecuteSQL("insert into company(company_na,Latentcompany_id,latentcompany_name,sale_name ,intercondition," +
                                                    "cumspec, representative,registercapital,registeraddr,depositbank," +
                                                    "invoicekind,dutyparagraph,tel,fax,link,job,mobile,MobileSend,EnableMobileSend,EmailSend,EnableEmailSend," +
                                                    "EnableEmailSend1,EmailSend1,deliverypriority,searchkeywords,storesnub,cumtype,kacum,ifwinning,salesgrade," +
                                                    "brand_name,corpaddr,memo1,accountdate,company_h,provice_name,area_name,beat_name," +
                                                    "evaluate,creditLevel,CompanyType,empLast,DeliveryFormat,DeliveryPrintFormat,ReturnFormat," +
                                                    "companyclass,sale_id,company_id,compkind,busikind)"
                                                  +"values("
                                                  + dtWork.addPara(dt1.Rows[i21]["company_na"].ToString().Trim()) + ","
                                                  + dtWork.addPara(dt1.Rows[i21]["Latentcompany_id"].ToString().Trim()) + ","
                                                  + dtWork.addPara(dt1.Rows[i21]["latentcompany_name"].ToString().Trim()) + ","
                                                  + dtWork.addPara(dt1.Rows[i21]["sale_name"].ToString().Trim()) + ","
                                                  + dtWork.addPara(dt1.Rows[i21]["intercondition"].ToString().Trim()) + ","
                                                  + dtWork.addPara(dt1.Rows[i21]["cumspec"].ToString().Trim()) + ","
                                                  + dtWork.addPara(dt1.Rows[i21]["representative"].ToString().Trim()) + ","
                                                  + decimal.Parse(dt1.Rows[i21]["registercapital"].ToString().Trim()) + ","
                                                  + dtWork.addPara(dt1.Rows[i21]["registeraddr"].ToString().Trim()) + ","
                                                  + dtWork.addPara(dt1.Rows[i21]["depositbank"].ToString().Trim()) + ","
                                                  + dtWork.addPara(dt1.Rows[i21]["invoicekind"].ToString().Trim()) + ","
                                                  + dtWork.addPara(dt1.Rows[i21]["dutyparagraph"].ToString().Trim()) + ","
                                                  + dtWork.addPara(dt1.Rows[i21]["tel"].ToString().Trim()) + ","
                                                  + dtWork.addPara(dt1.Rows[i21]["fax"].ToString().Trim()) + ","
                                                  + dtWork.addPara(dt1.Rows[i21]["link"].ToString().Trim()) + ","
                                                  + dtWork.addPara(dt1.Rows[i21]["job"].ToString().Trim()) + ","
                                                  + dtWork.addPara(dt1.Rows[i21]["mobile"].ToString().Trim()) + ","
                                                  + dtWork.addPara(dt1.Rows[i21]["MobileSend"].ToString().Trim()) + ",'"
                                                  + (dt1.Rows[i21]["EnableMobileSend"].ToString().Trim() == "是" ? 1 : 0) + "',"
                                                  + dtWork.addPara(dt1.Rows[i21]["EmailSend"].ToString().Trim()) + ",'"
                                                  + (dt1.Rows[i21]["EnableEmailSend"].ToString().Trim() == "是" ? 1 : 0) + "','"
                                                  + (dt1.Rows[i21]["EnableEmailSend1"].ToString().Trim() == "是" ? 1 : 0) + "',"
                                                  + dtWork.addPara(dt1.Rows[i21]["EmailSend1"].ToString().Trim()) + ","
                                                  + dtWork.addPara(dt1.Rows[i21]["deliverypriority"].ToString().Trim()) + ","
                                                  + dtWork.addPara(dt1.Rows[i21]["searchkeywords"].ToString().Trim()) + ",'"
                                                  + decimal.Parse(dt1.Rows[i21]["storesnub"].ToString().Trim()) + "',"
                                                  + dtWork.addPara(dt1.Rows[i21]["cumtype"].ToString().Trim()) + ","
                                                  + dtWork.addPara(dt1.Rows[i21]["kacum"].ToString().Trim()) + ",'"
                                                  + (dt1.Rows[i21]["ifwinning"].ToString().Trim() == "是" ? 1 : 0) + "',"
                                                  + dtWork.addPara(dt1.Rows[i21]["salesgrade"].ToString().Trim()) + ","
                                                  + dtWork.addPara(dt1.Rows[i21]["brand_name"].ToString().Trim()) + ","
                                                  + dtWork.addPara(dt1.Rows[i21]["corpaddr"].ToString().Trim()) + ","
                                                  + dtWork.addPara(dt1.Rows[i21]["memo1"].ToString().Trim()) + ",'"
                                                  + DateTime.Now.Date.ToString("yyyy-MM-dd") + "',"
                                                  + decimal.Parse(dt1.Rows[i21]["company_h"].ToString().Trim()) + ","
                                                  + dtWork.addPara(dt1.Rows[i21]["provice_name"].ToString().Trim()) + ","
                                                  + dtWork.addPara(dt1.Rows[i21]["area_name"].ToString().Trim()) + ","
                                                  + dtWork.addPara(dt1.Rows[i21]["beat_name"].ToString().Trim()) + ","
                                                  + dtWork.addPara(dt1.Rows[i21]["evaluate"].ToString().Trim()) + ","
                                                  + dtWork.addPara(dt1.Rows[i21]["creditLevel"].ToString().Trim()) + ","
                                                  + dtWork.addPara(dt1.Rows[i21]["CompanyType"].ToString().Trim()) + ","
                                                  + dtWork.addPara(dt1.Rows[i21]["empLast"].ToString().Trim()) + ","
                                                  + dtWork.addPara(dt1.Rows[i21]["DeliveryFormat"].ToString().Trim()) + ","
                                                  + dtWork.addPara(dt1.Rows[i21]["DeliveryPrintFormat"].ToString().Trim()) + ","
                                                  + dtWork.addPara(dt1.Rows[i21]["ReturnFormat"].ToString().Trim()) + ","
                                                  + dtWork.addPara(dt1.Rows[i21]["companyclass"].ToString().Trim()) + ","
                                                  + dtWork.addPara(dt1.Rows[i21]["sale_id"].ToString().Trim()) + ","
                                                  + dtWork.addPara(dt1.Rows[i21]["company_id"].ToString().Trim()) + ",'零售商','直营')"))
                            {
                                SetUserSession("ServerUp", "False");
                                throw CapturingError.throwErrMsg("插入数据失败！" + '\n' + dtWork.Errmsg.Trim());
                            }
                        }
                        SetUserSession("ServerUp", "True");
                        return i1;
                    }

                // Imports distribution stores for one parent: c5.Field1 holds the parent's number,
                // and each row in tZipByte2 becomes a '分销店' row with busikind '直营'. The result is
                // 0.
                case "FRMCOMPANYDATACHILDUP":
                    {
                        if (tZipByte1 == null) { SetUserSession("ServerUp", "False"); throw CapturingError.throwErrMsg("未传递有效参数！"); };

                        c5 = ConvertDataTableAndList.ZipClass.BZipDeCompress<ConvertDataTableAndList.CommonSH.CommonData>(tZipByte1);
                        // The row list is checked only after the first payload has been unpacked.
                        if (tZipByte2 == null) { SetUserSession("ServerUp", "False"); throw CapturingError.throwErrMsg("未传递有效参数！"); };
                        dt1 = ConvertDataTableAndList.ConvertTableAndList.ConvertOleListToDataTable(ConvertDataTableAndList.ZipClass.BZipDeCompress<List<ConvertDataTableAndList.ConvertTableAndList.Item>>(tZipByte2), tFrmName);

                        // All rows share the same parent, decimal.Parse(c5.Field1); a blank or
                        // non-numeric Field1 throws on the first row.
                        for (i22 = 0; i22 < dt1.Rows.Count; i22++)
                        {
                            // whetheroffice is always written as 0 through i23.
                            i23 = 0;
                            // The stored id is the row's company_id with "SH" appended.
                            if (!dtWork.ExecuteSQL("insert into company(company_id,company_na,whetheroffice,tel,link,job,mobile,beat_name,provice_name,area_name,compkind,busikind,company_h)"
                                                 + "values("
                                                 + dtWork.addPara(dt1.Rows[i22]["company_id"].ToString().Trim() + "SH") + ","
                                                 + dtWork.addPara(dt1.Rows[i22]["company_na"].ToString().Trim()) + ","
                                                 + i23 + ","
                                                 + dtWork.addPara(dt1.Rows[i22]["tel"].ToString().Trim()) + ","
                                                 + dtWork.addPara(dt1.Rows[i22]["link"].ToString().Trim()) + ","
                                                 + dtWork.addPara(dt1.Rows[i22]["job"].ToString().Trim()) + ","
                                                 + dtWork.addPara(dt1.Rows[i22]["mobile"].ToString().Trim()) + ","
                                                 + dtWork.addPara(dt1.Rows[i22]["beat_name"].ToString().Trim()) + ","
                                                 + dtWork.addPara(dt1.Rows[i22]["provice_name"].ToString().Trim()) + ","
                                                 + dtWork.addPara(dt1.Rows[i22]["area_name"].ToString().Trim()) + ",'分销店','直营',"
                                                 + decimal.Parse(c5.Field1) + ")"))
                            {
                                SetUserSession("ServerUp", "False");
                                throw CapturingError.throwErrMsg("插入数据失败！" + '\n' + dtWork.Errmsg.Trim());
                            }
                        }
                        SetUserSession("ServerUp", "True");
                        return i1;
                    }

                // Imports distribution stores from tZipByte2, updating a row that exists with the
                // same company_id and adding one otherwise. The result is 0.
                case "FRMCOMPANYDATACHILDALLUP":
                    {
                        if (tZipByte2 == null) { SetUserSession("ServerUp", "False"); throw CapturingError.throwErrMsg("未传递有效参数！"); };

                        dt1 = ConvertDataTableAndList.ConvertTableAndList.ConvertOleListToDataTable(ConvertDataTableAndList.ZipClass.BZipDeCompress<List<ConvertDataTableAndList.ConvertTableAndList.Item>>(tZipByte2), tFrmName);

                        for (i24 = 0; i24 < dt1.Rows.Count; i24++)
                        {
                            // The existence test looks at every company row with this id, of any
                            // kind.
                            if (!dtWork.ExecuteSQL("select * from company where company_id = " + dtWork.addPara(dt1.Rows[i24]["company_id"].ToString().Trim()), ref errMsg))
                            {
                                SetUserSession("ServerUp", "False");
                                throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                            }
                            if (!string.IsNullOrEmpty(errMsg))
                            {
                                // The update is built with string.Format. addPara results fill the
                                // text slots. The flags and decimal.Parse numbers fill slots
                                // wrapped in quotes. brand_name and brandbar receive 1 or 0 from
                                // "是" like the other flags. company_h is replaced with the row's
                                // value.
                                if (!dtWork.ExecuteSQL(string.Format("update company set company_na={0},whetheroffice='{1}',district={2},tel={3},link={4},job={5},mobile={6},"
                                                                           + "shoparea='{7}',salesmoney='{8}',salesgrade={9},mktgrade={10},otherbrand={11},cooperation={12},"
                                                                           + "lightbrand={13},vmchance={14},shoplocation='{15}',thefloor={16},"
                                                                           + "brand_name='{17}',brandbar='{18}',brandadvert={19},corpaddr={20},beat_name={21},"
                                                                           + "provice_name={22},area_name={23},company_h='{24}'"
                                                                           + " where company_id={25}",
                                                      dtWork.addPara(dt1.Rows[i24]["company_na"].ToString().Trim()),
                                                      (dt1.Rows[i24]["whetheroffice"].ToString().Trim() == "是" ? 1 : 0),
                                                      dtWork.addPara(dt1.Rows[i24]["district"].ToString().Trim()),
                                                      dtWork.addPara(dt1.Rows[i24]["tel"].ToString().Trim()),
                                                      dtWork.addPara(dt1.Rows[i24]["link"].ToString().Trim()),
                                                      dtWork.addPara(dt1.Rows[i24]["job"].ToString().Trim()),
                                                      dtWork.addPara(dt1.Rows[i24]["mobile"].ToString().Trim()),
                                                      decimal.Parse(dt1.Rows[i24]["shoparea"].ToString().Trim()),
                                                      decimal.Parse(dt1.Rows[i24]["salesmoney"].ToString().Trim()),
                                                      dtWork.addPara(dt1.Rows[i24]["salesgrade"].ToString().Trim()),
                                                      dtWork.addPara(dt1.Rows[i24]["mktgrade"].ToString().Trim()),
                                                      dtWork.addPara(dt1.Rows[i24]["otherbrand"].ToString().Trim()),
                                                      dtWork.addPara(dt1.Rows[i24]["cooperation"].ToString().Trim()),
                                                      dtWork.addPara(dt1.Rows[i24]["lightbrand"].ToString().Trim()),
                                                      dtWork.addPara(dt1.Rows[i24]["vmchance"].ToString().Trim()),
                                                      (dt1.Rows[i24]["shoplocation"].ToString().Trim() == "是" ? 1 : 0),
                                                      dtWork.addPara(dt1.Rows[i24]["thefloor"].ToString().Trim()),
                                                      (dt1.Rows[i24]["brand_name"].ToString().Trim() == "是" ? 1 : 0),
                                                      (dt1.Rows[i24]["brandbar"].ToString().Trim() == "是" ? 1 : 0),
                                                      dtWork.addPara(dt1.Rows[i24]["brandadvert"].ToString().Trim()),
                                                      dtWork.addPara(dt1.Rows[i24]["corpaddr"].ToString().Trim()),
                                                      dtWork.addPara(dt1.Rows[i24]["beat_name"].ToString().Trim()),
                                                      dtWork.addPara(dt1.Rows[i24]["provice_name"].ToString().Trim()),
                                                      dtWork.addPara(dt1.Rows[i24]["area_name"].ToString().Trim()),
                                                      decimal.Parse(dt1.Rows[i24]["company_h"].ToString().Trim()),
                                                      dtWork.addPara(dt1.Rows[i24]["company_id"].ToString().Trim()))))
                                {
                                    SetUserSession("ServerUp", "False");
                                    throw CapturingError.throwErrMsg("数据更新失败！" + '\n' + dtWork.Errmsg.Trim());
                                }
                            }
                            else
                            {
                                // A new row is written as '分销店' with busikind '直营', using the same
                                // yes/no and number conversions as the update.
                                if (!dtWork.ExecuteSQL("insert into company(company_id,company_na,whetheroffice,district,tel,link,job,mobile,"
                                                                          + "shoparea,salesmoney,salesgrade,mktgrade,otherbrand,cooperation,"
                                                                          + "lightbrand,vmchance,shoplocation,thefloor,"
                                                                          + "brand_name,brandbar,brandadvert,corpaddr,beat_name,"
                                                                          + "provice_name,area_name,company_h,compkind,busikind)"
                                                                + "values("
                                                                + dtWork.addPara(dt1.Rows[i24]["company_id"].ToString().Trim()) + ","
                                                                + dtWork.addPara(dt1.Rows[i24]["company_na"].ToString().Trim()) + ","
                                                                + (dt1.Rows[i24]["whetheroffice"].ToString().Trim() == "是" ? 1 : 0) + ","
                                                                + dtWork.addPara(dt1.Rows[i24]["district"].ToString().Trim()) + ","
                                                                + dtWork.addPara(dt1.Rows[i24]["tel"].ToString().Trim()) + ","
                                                                + dtWork.addPara(dt1.Rows[i24]["link"].ToString().Trim()) + ","
                                                                + dtWork.addPara(dt1.Rows[i24]["job"].ToString().Trim()) + ","
                                                                + dtWork.addPara(dt1.Rows[i24]["mobile"].ToString().Trim()) + ","
                                                                + decimal.Parse(dt1.Rows[i24]["shoparea"].ToString().Trim()) + ","
                                                                + decimal.Parse(dt1.Rows[i24]["salesmoney"].ToString().Trim()) + ","
                                                                + dtWork.addPara(dt1.Rows[i24]["salesgrade"].ToString().Trim()) + ","
                                                                + dtWork.addPara(dt1.Rows[i24]["mktgrade"].ToString().Trim()) + ","
                                                                + dtWork.addPara(dt1.Rows[i24]["otherbrand"].ToString().Trim()) + ","
                                                                + dtWork.addPara(dt1.Rows[i24]["cooperation"].ToString().Trim()) + ","
                                                                + dtWork.addPara(dt1.Rows[i24]["lightbrand"].ToString().Trim()) + ","
                                                                + dtWork.addPara(dt1.Rows[i24]["vmchance"].ToString().Trim()) + ","
                                                                + (dt1.Rows[i24]["shoplocation"].ToString().Trim() == "是" ? 1 : 0) + ","
                                                                + dtWork.addPara(dt1.Rows[i24]["thefloor"].ToString().Trim()) + ","
                                                                + (dt1.Rows[i24]["brand_name"].ToString().Trim() == "是" ? 1 : 0) + ","
                                                                + (dt1.Rows[i24]["brandbar"].ToString().Trim() == "是" ? 1 : 0) + ","
                                                                + dtWork.addPara(dt1.Rows[i24]["brandadvert"].ToString().Trim()) + ","
                                                                + dtWork.addPara(dt1.Rows[i24]["corpaddr"].ToString().Trim()) + ","
                                                                + dtWork.addPara(dt1.Rows[i24]["beat_name"].ToString().Trim()) + ","
                                                                + dtWork.addPara(dt1.Rows[i24]["provice_name"].ToString().Trim()) + ","
                                                                + dtWork.addPara(dt1.Rows[i24]["area_name"].ToString().Trim()) + ","
                                                                + decimal.Parse(dt1.Rows[i24]["company_h"].ToString().Trim()) + ",'分销店','直营')"))
                                {
                                    SetUserSession("ServerUp", "False");
                                    throw CapturingError.throwErrMsg("插入数据失败！" + '\n' + dtWork.Errmsg.Trim());
                                }
                            }
                        }
                        SetUserSession("ServerUp", "True");
                        return i1;
                    }


                // An unmatched form name fails with a message naming it.
                default:
                    SetUserSession("ServerUp", "False");
                    throw CapturingError.throwErrMsg(tFrmName + "不存在.");
                    break;
            }

        }
        catch (Exception err)
        {
            // Every exception from the branches ends here. ServerUp is set to "False", and a new
            // exception is built from the trimmed message alone, so the original type and stack
            // trace do not reach the caller.
            SetUserSession("ServerUp", "False");
            throw CapturingError.throwErrMsg(err.Message.Trim());
        }
        return i1;

    }
    #endregion
}
}
