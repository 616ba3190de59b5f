/*
 * Saves one edited record, or a batch of rows, sent from a client form, choosing the work from the
 * form name in tFrmName after it is uppercased and trimmed. Each case section unpacks its input
 * with ZipClass.BZipDeCompress: a typed model from tZipByte1, or a row list from tZipByte2 that
 * ConvertTableAndList.ConvertOleListToDataTable turns into a DataTable. It then runs SQL through
 * dtWork and checks each boolean result in turn. Every failure records ServerUp as "False" and
 * throws an error built by CapturingError.throwErrMsg, and the outer catch rewraps any exception
 * the same way; most successful sections record ServerUp as "True" before returning true. Only the
 * two agent sections fill tRetByte, with the submitted region tree after the database has assigned
 * its serial numbers. The method returns false only when the form name matches no case.
 */
namespace priteTor
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using ConvertDataTableAndList;
    using System.Linq;
    using System.Web;
    using System.Web.Services;
    using CCS2012;
    using System.Data.SqlClient;

    public partial class ccsBaseService : System.Web.Services.WebService
    {
        #region 数据更新

        /// <summary>
        /// 数据更新
        /// </summary>
        /// <param name="pUserLoginId">用户登录ID</param>
        /// <param name="tFrmName">窗体名称</param>
        /// <param name="tZipByte1">上传数据字节数组1</param>
        /// <param name="tZipByte2">上传数据字节数组2</param>
        /// <param name="tRetByte">返回数据字节数组</param>
        /// <returns></returns>
        [WebMethod]
        public bool EditRecno(string pUserLoginId, string tFrmName, byte[] tZipByte1, byte[] tZipByte2, ref byte[] tRetByte)
        {
            // A true result from checkUserLoginTime is treated as an expired login. This check
            // sits before the try block, so its exception reaches the caller directly rather than
            // through the catch at the end. ServerUp is still set to False first, as on every
            // other failure path, and the message ends with whatever text dtWork.Errmsg holds at
            // that moment.
            if (checkUserLoginTime(pUserLoginId))
            {
                SetUserSession("ServerUp", "False");
                throw CapturingError.throwErrMsg("用户登录已过期，请重新登录" + '\n' + dtWork.Errmsg.Trim());
            }
            // These locals are shared by every case section, because all sections of one switch
            // share a single scope. aa and bb receive single-value query results through the ref
            // overload of dtWork.ExecuteSQL, and this code reads an empty string in them as "no
            // matching row". Both start as "" on each call.
            DataTable dbaLocal;
            DataTable dtbTemp;
            // dbaServer and dbaInsert are replaced by tables decoded from tZipByte2 in the
            // sections that use them, so the instances created here are only starting values.
            DataTable dbaServer = new DataTable(tFrmName);
            // dbsTemp becomes the copy of the region tree that is edited and sent back in the
            // agent sections; other sections reuse it for decoded uploads.
            DataTable dbsTemp = new DataTable();
            DataTable dbaInsert = new DataTable(tFrmName);
            // dsTemp receives the results of many dtWork.GetDataSet calls and is read right after
            // each call, usually through Tables[0].
            DataSet dsTemp = new DataSet();
            // dss1 holds the province rows (area_id '0000') of a submitted region tree, and dss2
            // holds the city rows under one of them.
            DataRow[] dss1;
            DataRow[] dss2;
            // brandnames, brands, starts and ends are used to turn a comma-separated "name[disc]"
            // brand list into initialdisc rows in the agent and direct-store sections.
            string brandnames = "";
            string[] brands = null;
            int starts = 0;
            int ends = 0;
            // aa and bb hold single query results: usually an existing value read before an
            // update, or a duplicate found by a lookup.
            string aa = "";
            string bb = "";

            // Every exception thrown inside this try, including those a case builds itself,
            // reaches the catch at the end, which records ServerUp as False and rethrows with the
            // message only.
            try
            {
                #region 窗体类型
                // Matching ignores letter case and surrounding spaces. A null tFrmName throws
                // NullReferenceException here, which the catch rewraps like any other error.
                switch (tFrmName.ToUpper().Trim())
                {
                    // Adds or refreshes a distribution shop ('分销店') under a parent company. Only
                    // row 0 of the uploaded table is read: its company_id names the parent, and
                    // its branch_id, branch_name, tel, link and corpaddr describe the shop. Any
                    // further rows are ignored.
                    case "FRMBRANCHINPUT":
                        // Only tZipByte2 is required here; tZipByte1 is not read by this section.
                        if (tZipByte2 == null)
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("未传递有效参数！");
                        }
                        // The decoded list becomes a DataTable named after the form; an empty list
                        // makes Rows[0] below throw, and the catch turns that into an error reply.
                        dbaInsert = ConvertTableAndList.ConvertOleListToDataTable(ZipClass.BZipDeCompress<List<ConvertTableAndList.Item>>(tZipByte2), tFrmName);
                        DataSet dscom = new DataSet();
                        // Loads the parent company row by the uploaded company_id; its fields are
                        // copied into every shop this section creates.
                        if (!dtWork.GetDataSet("select * from company where company_id=" + dtWork.addPara(dbaInsert.Rows[0]["company_id"].ToString().Trim()), tFrmName, ref dscom))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        // An unknown parent id stops the call with a message that names the id.
                        if (dscom.Tables[0].Rows.Count <= 0)
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("不存在客户：'" + dbaInsert.Rows[0]["company_id"].ToString().Trim() + "'！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        // com is the stored parent and branch is the uploaded row; the statements
                        // below read from one or the other as each column requires.
                        DataRow com = dscom.Tables[0].Rows[0];
                        DataRow branch = dbaInsert.Rows[0];
                        // Checks whether the parent already has any shop, by matching company_h to
                        // the parent's company_no, which is spliced in as a bare number. An empty
                        // aa means none exists, and a default shop is created first.
                        if (!dtWork.ExecuteSQL(string.Format("select top 1 company_h from company where compkind='分销店' and company_h = {0} ", com["company_no"].ToString().Trim()), ref aa))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库错误！" + dtWork.Errmsg.ToString().Trim());
                        }
                        // The default shop's id is the parent id with "000" appended; for example
                        // parent 'A1234' gives 'A1234000'.
                        string shopId = branch["company_id"].ToString().Trim() + "000";
                        string beatName = com["beat_name"].ToString().Trim();
                        // The default shop is created only when the parent has no shop at all, so
                        // a parent's first call through this form makes two shops: this default
                        // one and the one from the uploaded row.
                        if (string.IsNullOrEmpty(aa))
                        {
                            // Copies the parent's data into a new shop with whetheroffice 1,
                            // mothercompany_id set to the parent id and company_h to the parent's
                            // company_no. accountdate and uprecndate go through DateTime.Parse and
                            // are rewritten as MM/dd/yyyy HH:mm:ss; an empty or unparsable stored
                            // date throws FormatException. beat_id is worked out in SQL from
                            // beatName, so '华东区' stores 'CHN_E', '西区' stores 'CHN_W', and a name
                            // outside the listed eight stores ''.
                            if (!dtWork.ExecuteSQL("insert into company(company_id,company_name,company_na,mothercompany_id,accountdate,sale_id,sale_name,intercondition,cumtype,deliverypriority,whetheroffice,searchkeywords,tel,fax,link,job,mobile,salesgrade,mktgrade,corpaddr,company_h,uprecndate,suser_id,provice_id,provice_name,area_id,area_name,belarea_name,compkind,busikind,serialnumber,beat_name,beat_id) values("
                                + dtWork.addPara(shopId) + ","
                                + dtWork.addPara(com["company_name"].ToString().Trim()) + ","
                                + dtWork.addPara(com["company_na"].ToString().Trim()) + ","
                                + dtWork.addPara(com["company_id"].ToString().Trim()) + ","
                                + dtWork.addPara(DateTime.Parse(com["accountdate"].ToString().Trim()).ToString("MM/dd/yyyy HH:mm:ss")) + ","
                                + dtWork.addPara(com["sale_id"].ToString().Trim()) + ","
                                + dtWork.addPara(com["sale_name"].ToString().Trim()) + ","
                                + dtWork.addPara(com["intercondition"].ToString().Trim()) + ","
                                + dtWork.addPara(com["cumtype"].ToString().Trim()) + ","
                                + dtWork.addPara(com["deliverypriority"].ToString().Trim()) + ",1,"
                                + dtWork.addPara(com["searchkeywords"].ToString().Trim()) + ","
                                + dtWork.addPara(com["tel"].ToString().Trim()) + ","
                                + dtWork.addPara(com["fax"].ToString().Trim()) + ","
                                + dtWork.addPara(com["link"].ToString().Trim()) + ","
                                + dtWork.addPara(com["job"].ToString().Trim()) + ","
                                + dtWork.addPara(com["mobile"].ToString().Trim()) + ","
                                + dtWork.addPara(com["salesgrade"].ToString().Trim()) + ","
                                + dtWork.addPara(com["mktgrade"].ToString().Trim()) + ","
                                + dtWork.addPara(com["corpaddr"].ToString().Trim()) + ","
                                + com["company_no"].ToString().Trim() + ","
                                + dtWork.addPara(DateTime.Parse(com["uprecndate"].ToString().Trim()).ToString("MM/dd/yyyy HH:mm:ss")) + ","
                                + dtWork.addPara(com["suser_id"].ToString().Trim()) + ","
                                + dtWork.addPara(com["provice_id"].ToString().Trim()) + ","
                                + dtWork.addPara(com["provice_name"].ToString().Trim()) + ","
                                + dtWork.addPara(com["area_id"].ToString().Trim()) + ","
                                + dtWork.addPara(com["area_name"].ToString().Trim()) + ","
                                + dtWork.addPara(com["belarea_name"].ToString().Trim()) + ",'分销店',"
                                + dtWork.addPara(com["busikind"].ToString().Trim()) + ","
                                + dtWork.addPara(com["serialnumber"].ToString().Trim()) + ","
                                + dtWork.addPara(beatName) + ",case when "
                                + dtWork.addPara(beatName) + "='华东区' then 'CHN_E'  when "
                                + dtWork.addPara(beatName) + "='西区' then 'CHN_W' when "
                                + dtWork.addPara(beatName) + "='华南区' then 'CHN_S'  when "
                                + dtWork.addPara(beatName) + "='华北区' then 'CHN_N' when "
                                + dtWork.addPara(beatName) + "='东北区' then 'CHN_NE'  when "
                                + dtWork.addPara(beatName) + "='西北区' then 'CHN_NW'  when "
                                + dtWork.addPara(beatName) + "='西南区' then 'CHN_SW'  when "
                                + dtWork.addPara(beatName) + "='南区' then 'CHN_PS'  else '' end)"))
                            {
                                // A failed insert stops the call before the uploaded shop itself
                                // is handled.
                                SetUserSession("ServerUp", "False");
                                throw CapturingError.throwErrMsg("插入数据失败！" + '\n' + dtWork.Errmsg.Trim());
                            }
                        }
                        // Looks for the uploaded branch_id among all companies that are not
                        // regions; a found id leads to an update, a missing one to an insert.
                        if (!dtWork.ExecuteSQL(string.Format("select company_id from company where compkind<>'区域' and company_id = {0} ", dtWork.addPara(branch["branch_id"].ToString().Trim())), ref bb))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库错误！" + dtWork.Errmsg.ToString().Trim());
                        }
                        // For an existing shop only the name, phone, contact and address are
                        // refreshed from the uploaded row; the update also requires compkind
                        // '分销店', so the other columns keep their stored values.
                        if (!string.IsNullOrEmpty(bb))
                        {
                            if (!dtWork.ExecuteSQL("update company set company_na=" + dtWork.addPara(branch["branch_name"].ToString().Trim()) + ",tel=" + dtWork.addPara(branch["tel"].ToString().Trim()) + ", link=" + dtWork.addPara(branch["link"].ToString().Trim()) + ",corpaddr=" + dtWork.addPara(branch["corpaddr"].ToString().Trim()) + "  where company_id=" + dtWork.addPara(branch["branch_id"].ToString().Trim()) + " and compkind='分销店'"))
                            {
                                SetUserSession("ServerUp", "False");
                                throw CapturingError.throwErrMsg("数据更新失败！" + '\n' + dtWork.Errmsg.Trim());
                            }
                        }
                        else
                        {
                            // Creates the uploaded shop with its branch_id as both company_id and
                            // mothercompany_id and whetheroffice 0. Name, phone, contact and
                            // address come from the uploaded row; every other column comes from
                            // the parent, including company_h, the same date conversion and the
                            // same beat_id CASE. Unlike the default shop, no serialnumber is
                            // written.
                            if (!dtWork.ExecuteSQL("insert into company(company_id,company_name,company_na,mothercompany_id,accountdate,sale_id,sale_name,intercondition,cumtype,deliverypriority,whetheroffice,searchkeywords,tel,fax,link,job,mobile,salesgrade,mktgrade,corpaddr,company_h,uprecndate,suser_id,provice_id,provice_name,area_id,area_name,belarea_name,compkind,busikind,beat_name,beat_id) values("
                                + dtWork.addPara(branch["branch_id"].ToString().Trim()) + ","
                                + dtWork.addPara(com["company_name"].ToString().Trim()) + ","
                                + dtWork.addPara(branch["branch_name"].ToString().Trim()) + ","
                                + dtWork.addPara(branch["branch_id"].ToString().Trim()) + ","
                                + dtWork.addPara(DateTime.Parse(com["accountdate"].ToString().Trim()).ToString("MM/dd/yyyy HH:mm:ss")) + ","
                                + dtWork.addPara(com["sale_id"].ToString().Trim()) + ","
                                + dtWork.addPara(com["sale_name"].ToString().Trim()) + ","
                                + dtWork.addPara(com["intercondition"].ToString().Trim()) + ","
                                + dtWork.addPara(com["cumtype"].ToString().Trim()) + ","
                                + dtWork.addPara(com["deliverypriority"].ToString().Trim()) + ",0,"
                                + dtWork.addPara(com["searchkeywords"].ToString().Trim()) + ","
                                + dtWork.addPara(branch["tel"].ToString().Trim()) + ","
                                + dtWork.addPara(com["fax"].ToString().Trim()) + ","
                                + dtWork.addPara(branch["link"].ToString().Trim()) + ","
                                + dtWork.addPara(com["job"].ToString().Trim()) + ","
                                + dtWork.addPara(com["mobile"].ToString().Trim()) + ","
                                + dtWork.addPara(com["salesgrade"].ToString().Trim()) + ","
                                + dtWork.addPara(com["mktgrade"].ToString().Trim()) + ","
                                + dtWork.addPara(branch["corpaddr"].ToString().Trim()) + ","
                                + com["company_no"].ToString().Trim() + ","
                                + dtWork.addPara(DateTime.Parse(com["uprecndate"].ToString().Trim()).ToString("MM/dd/yyyy HH:mm:ss")) + ","
                                + dtWork.addPara(com["suser_id"].ToString().Trim()) + ","
                                + dtWork.addPara(com["provice_id"].ToString().Trim()) + ","
                                + dtWork.addPara(com["provice_name"].ToString().Trim()) + ","
                                + dtWork.addPara(com["area_id"].ToString().Trim()) + ","
                                + dtWork.addPara(com["area_name"].ToString().Trim()) + ","
                                + dtWork.addPara(com["belarea_name"].ToString().Trim()) + ",'分销店',"
                                + dtWork.addPara(com["busikind"].ToString().Trim()) + ","
                                + dtWork.addPara(beatName) + ",case when "
                                + dtWork.addPara(beatName) + "='华东区' then 'CHN_E'  when "
                                + dtWork.addPara(beatName) + "='西区' then 'CHN_W' when "
                                + dtWork.addPara(beatName) + "='华南区' then 'CHN_S'  when "
                                + dtWork.addPara(beatName) + "='华北区' then 'CHN_N' when "
                                + dtWork.addPara(beatName) + "='东北区' then 'CHN_NE'   when "
                                + dtWork.addPara(beatName) + "='西北区' then 'CHN_NW'  when "
                                + dtWork.addPara(beatName) + "='西南区' then 'CHN_SW' when "
                                + dtWork.addPara(beatName) + "='南区' then 'CHN_PS'  else '' end)"))
                            {
                                SetUserSession("ServerUp", "False");
                                throw CapturingError.throwErrMsg("插入数据失败！" + '\n' + dtWork.Errmsg.Trim());
                            }
                        }
                        // This section returns no data; tRetByte is left as the caller passed it.
                        SetUserSession("ServerUp", "True");
                        return true;
                    // Saves an agent ('代理商') edited in the single-company form: it checks the name
                    // is unique, updates the company row, applies the province/city edits from
                    // tZipByte2, rebuilds the agent's initial discounts, and returns the region
                    // table with the serial numbers the database assigned.
                    case "FRMONECOMPANY":
                        // Both payloads are required: tZipByte1 holds the company model and
                        // tZipByte2 the region tree.
                        if (tZipByte1 == null || tZipByte2 == null)
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("未传递有效参数！");
                        }
                        ConvertDataTableAndList.BaseInforManager.OneCompany OneCompany = ZipClass.BZipDeCompress<ConvertDataTableAndList.BaseInforManager.OneCompany>(tZipByte1);
                        // A name counts as taken when any non-region company other than this one
                        // already has it, so renaming to another agent's or retailer's name is
                        // refused.
                        if (!dtWork.ExecuteSQL(string.Format("select company_id from company where compkind<>'区域' and company_na= {0} and company_id <> {1} ", dtWork.addPara(OneCompany.company_na.Trim()), dtWork.addPara(OneCompany.company_id.Trim())), ref bb))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库错误！" + dtWork.Errmsg.ToString().Trim());
                        }
                        if (!string.IsNullOrEmpty(bb))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg(OneCompany.company_na.Trim() + "，已经存在，请不要重复！");
                        }
                        // Writes every edited field of the agent. Boolean flags are written as 1
                        // or 0; province, area, belonging-area and mailing names fall back to ""
                        // when null through ??, while the other text fields call Trim directly and
                        // throw NullReferenceException when null. registercapital and disc are
                        // spliced in as their ToString text. The compkind '代理商' condition means an
                        // id that belongs to another kind of company changes nothing.
                        if (!dtWork.ExecuteSQL("update company set company_na=" + dtWork.addPara(OneCompany.company_na.Trim()) + ",accountdate=" + dtWork.addPara(OneCompany.accountdate.Trim()) + ",sale_name=" + dtWork.addPara(OneCompany.sale_name.Trim()) + ",intercondition=" + dtWork.addPara(OneCompany.intercondition.Trim())
                          + ",cumspec=" + dtWork.addPara(OneCompany.cumspec.Trim()) + ",representative=" + dtWork.addPara(OneCompany.representative.Trim()) + ",registercapital=" + OneCompany.registercapital + ",registeraddr=" + dtWork.addPara(OneCompany.registeraddr.Trim()) + ",depositbank=" + dtWork.addPara(OneCompany.depositbank.Trim()) + ",bankaccount=" + dtWork.addPara(OneCompany.bankaccount.Trim())
                          + ",invoicekind=" + dtWork.addPara(OneCompany.invoicekind.Trim()) + ",dutyparagraph=" + dtWork.addPara(OneCompany.dutyparagraph.Trim()) + ",tel=" + dtWork.addPara(OneCompany.tel.Trim()) + ",fax=" + dtWork.addPara(OneCompany.fax.Trim()) + ",link=" + dtWork.addPara(OneCompany.link.Trim()) + ",job=" + dtWork.addPara(OneCompany.job.Trim()) + ",mobile=" + dtWork.addPara(OneCompany.mobile.Trim())
                          + ",beat_id=" + dtWork.addPara(OneCompany.beat_id.Trim()) + ",beat_name=" + dtWork.addPara(OneCompany.beat_name.Trim()) + ",DeliveryFormat=" + dtWork.addPara(OneCompany.deliveryFormat.Trim()) + ",DeliveryPrintFormat=" + dtWork.addPara(OneCompany.deliveryPrintFormat.Trim()) + ",ReturnFormat=" + dtWork.addPara(OneCompany.returnFormat.Trim()) + ",EmailSend=" + dtWork.addPara(OneCompany.emailSend.Trim()) + ",EmailSend1=" + dtWork.addPara(OneCompany.emailSend1.Trim()) + ",MobileSend=" + dtWork.addPara(OneCompany.mobileSend.Trim())
                          + ",EnableEmailSend=" + (OneCompany.enableEmailSend == true ? 1 : 0) + ",EnableEmailSend1=" + (OneCompany.enableEmailSend1 == true ? 1 : 0) + ",EnableMobileSend=" + (OneCompany.enableMobileSend == true ? 1 : 0) + ",evaluate=" + dtWork.addPara(OneCompany.evaluate.Trim()) + ",creditLevel=" + dtWork.addPara(OneCompany.creditLevel.Trim()) + ",CompanyType=" + dtWork.addPara(OneCompany.companyType.Trim()) + ",empLast=" + dtWork.addPara(OneCompany.empLast.Trim()) + ",deliverypriority=" + dtWork.addPara(OneCompany.deliverypriority.Trim())
                          + ",searchkeywords=" + dtWork.addPara(OneCompany.searchkeywords.Trim()) + ",ifwinning=" + (OneCompany.ifwinning == true ? 1 : 0) + ",disc=" + OneCompany.disc + ",brand_name=" + dtWork.addPara(OneCompany.brand_name.Trim()) + ",corpaddr=" + dtWork.addPara(OneCompany.corpaddr.Trim()) + ",memo1=" + dtWork.addPara(OneCompany.memo1.Trim()) + ",sale_id=" + dtWork.addPara(OneCompany.sale_id.Trim()) + ",provice_id=" + dtWork.addPara(OneCompany.provice_id ?? "") + ",provice_name=" + dtWork.addPara(OneCompany.provice_name ?? "") + ",area_id=" + dtWork.addPara(OneCompany.area_id ?? "") + ",area_name=" + dtWork.addPara(OneCompany.area_name ?? "") + ",belarea_name=" + dtWork.addPara(OneCompany.belarea_name ?? "")
                          + ",Collect=" + (OneCompany.Collect == true ? 1 : 0) + ",Mailingname=" + dtWork.addPara(OneCompany.mailingname ?? "") + ",IisSelfPackage=" + (OneCompany.IisSelfPackage == true ? 1 : 0)
                          + " where  company_id=" + dtWork.addPara(OneCompany.company_id.Trim()) + " and compkind='代理商'"))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据更新失败！" + '\n' + dtWork.Errmsg.Trim());
                        }

                        // The region tree arrives as rows with company_id, company_na, area_id,
                        // company_no, company_h, recnstatus and select_log; provinces have area_id
                        // '0000', and cities point to their province through company_h.
                        dbaServer = ConvertTableAndList.ConvertOleListToDataTable(ZipClass.BZipDeCompress<List<ConvertTableAndList.Item>>(tZipByte2), tFrmName);
                        // Removes the first row with a blank company_id and stops at once; the
                        // break also keeps the loop clear of the index shift that RemoveAt causes.
                        // Only one such row is removed per call.
                        for (int i = 0; i <= dbaServer.Rows.Count - 1; i++)
                        {
                            if (string.IsNullOrEmpty(dbaServer.Rows[i]["company_id"].ToString().Trim()))
                            {
                                dbaServer.Rows.RemoveAt(i);
                                break;
                            }
                        }

                        // 将服务器端更新好的区域信息返回客户端，客户端立即显示更新结果
                        dbsTemp = dbaServer.Copy();
                        // Each province row's state decides its handling: recnstatus 1 is checked
                        // first, so a new province is inserted whatever its select_log is;
                        // otherwise a true select_log keeps the province and applies its city
                        // edits, and a false one deletes it with its listed cities.
                        dss1 = dbaServer.Select("area_id='0000'");
                        // When the tree holds no province rows the database regions are untouched,
                        // but the copy in dbsTemp is still returned.
                        if (dss1.Length > 0)
                        {
                            for (int i = 0; i <= dss1.Length - 1; i++)
                            {
                                // recnstatus must parse as an integer; an empty or text value
                                // throws FormatException here, after the company update above has
                                // already run.
                                if (int.Parse(dss1[i]["recnstatus"].ToString().Trim()) == 1)//表示新增
                                {
                                    // Inserts the province with area_id '0000', company_h set to
                                    // the agent's company_no (spliced in as a number), suser_id
                                    // set to the agent id and an empty busikind.
                                    if (!dtWork.ExecuteSQL("insert into company(company_id,company_na,compkind, area_id, company_h,suser_id,busikind)  values(" + dtWork.addPara(dss1[i]["company_id"].ToString().Trim()) + "," + dtWork.addPara(dss1[i]["company_na"].ToString().Trim()) + ", '区域','0000'," + OneCompany.company_no + "," + dtWork.addPara(OneCompany.company_id.Trim()) + ",'')"))
                                    {
                                        SetUserSession("ServerUp", "False");
                                        throw CapturingError.throwErrMsg("新增省份失败！" + '\n' + dtWork.Errmsg.Trim());
                                    }

                                    // Reads back the serial number the database gave the new
                                    // province by matching every column just written; the first
                                    // matching row is used.
                                    if (!dtWork.GetDataSet("select company_no from company where company_id=" + dtWork.addPara(dss1[i]["company_id"].ToString().Trim()) + " and  company_na=" + dtWork.addPara(dss1[i]["company_na"].ToString().Trim()) + " and compkind='区域' and area_id='0000' and  company_h=" + OneCompany.company_no + " and suser_id=" + dtWork.addPara(OneCompany.company_id), "tmpArea", ref dsTemp))
                                    {
                                        SetUserSession("ServerUp", "False");
                                        throw CapturingError.throwErrMsg("下载当前省份流水号失败！" + '\n' + dtWork.Errmsg.Trim());
                                    }
                                    // post is that new serial number, say 517; the province's
                                    // cities are inserted with company_h 517 so they hang under
                                    // the stored province and not under the client's value.
                                    int post = int.Parse(dsTemp.Tables[0].Rows[0]["company_no"].ToString().Trim());
                                    // Writes the agent's company_no and the new serial number into
                                    // the matching row of the copy, found by id, name and area_id
                                    // '0000', so the client can show the stored numbers at once;
                                    // only the first match is changed.
                                    for (int k = 0; k <= dbsTemp.Rows.Count - 1; k++)
                                    {
                                        if (dbsTemp.Rows[k]["company_id"].ToString().Trim() == dss1[i]["company_id"].ToString().Trim() && dbsTemp.Rows[k]["company_na"].ToString().Trim() == dss1[i]["company_na"].ToString().Trim() && dbsTemp.Rows[k]["area_id"].ToString().Trim() == "0000")
                                        {
                                            dbsTemp.Rows[k]["company_h"] = OneCompany.company_no;
                                            dbsTemp.Rows[k]["company_no"] = post;
                                            break;
                                        }
                                    }

                                    // Cities are found through the province's company_no as the
                                    // client sent it, since dbaServer still holds client values.
                                    // For example, a new province sent with company_no 9001
                                    // collects the cities whose company_h is 9001, and those are
                                    // then stored under post.
                                    dss2 = dbaServer.Select("company_h=" + dss1[i]["company_no"]);
                                    for (int j = 0; j <= dss2.Length - 1; j++)
                                    {
                                        // Inserts each city with an empty area_id, company_h set
                                        // to post, and provice_id and provice_name taken from the
                                        // province row.
                                        if (!dtWork.ExecuteSQL("insert into company(company_id,company_na,compkind, area_id, company_h,suser_id,busikind,provice_id,provice_name)  values(" + dtWork.addPara(dss2[j]["company_id"].ToString().Trim()) + ", " + dtWork.addPara(dss2[j]["company_na"].ToString().Trim()) + ",'区域','',"
                                            + post + "," + dtWork.addPara(OneCompany.company_id.Trim()) + ",''," + dtWork.addPara(dss1[i]["company_id"].ToString().Trim()) + "," + dtWork.addPara(dss1[i]["company_na"].ToString().Trim()) + ")"))
                                        {
                                            SetUserSession("ServerUp", "False");
                                            throw CapturingError.throwErrMsg("新增城市失败！" + '\n' + dtWork.Errmsg.Trim());
                                        }

                                        // Reads back the city's serial number the same way as for
                                        // the province, adding company_h = post to the match.
                                        if (!dtWork.GetDataSet("select company_no from company where company_id=" + dtWork.addPara(dss2[j]["company_id"].ToString().Trim()) + " and  company_na=" + dtWork.addPara(dss2[j]["company_na"].ToString().Trim()) + " and compkind='区域' and  company_h=" + post + " and suser_id=" + dtWork.addPara(OneCompany.company_id.Trim()), "tmpArea", ref dsTemp))
                                        {
                                            SetUserSession("ServerUp", "False");
                                            throw CapturingError.throwErrMsg("获取当前城市流水号失败！" + '\n' + dtWork.Errmsg.Trim());
                                        }
                                        int post1 = int.Parse(dsTemp.Tables[0].Rows[0]["company_no"].ToString().Trim());
                                        // Updates the city in the copy, matched by id and name
                                        // only, so the returned table shows the new parent and
                                        // serial number; the first match wins.
                                        for (int k = 0; k <= dbsTemp.Rows.Count - 1; k++)
                                        {
                                            if (dbsTemp.Rows[k]["company_id"].ToString().Trim() == dss2[j]["company_id"].ToString().Trim() && dbsTemp.Rows[k]["company_na"].ToString().Trim() == dss2[j]["company_na"].ToString().Trim())
                                            {
                                                dbsTemp.Rows[k]["company_h"] = post;
                                                dbsTemp.Rows[k]["company_no"] = post1;
                                                break;
                                            }
                                        }
                                    }

                                }
                                else if (bool.Parse(dss1[i]["select_log"].ToString().Trim()))//表示修改
                                {
                                    // For a kept province the cities are looked up by its
                                    // company_no, which for a province already stored is its real
                                    // serial number.
                                    dss2 = dbaServer.Select("company_h=" + dss1[i]["company_no"]);
                                    for (int j = 0; j <= dss2.Length - 1; j++)
                                    {
                                        // A city whose select_log is false is deleted by its
                                        // serial number. select_log must parse as a bool
                                        // ("True"/"False"); an empty value throws FormatException.
                                        if (bool.Parse(dss2[j]["select_log"].ToString().Trim()) == false)
                                        {
                                            if (!dtWork.ExecuteSQL("delete from company where compkind='区域' and company_no=" + dss2[j]["company_no"]))
                                            {
                                                SetUserSession("ServerUp", "False");
                                                throw CapturingError.throwErrMsg("删除区域失败！" + '\n' + dtWork.Errmsg.Trim());
                                            }
                                        }
                                        else if (int.Parse(dss2[j]["recnstatus"].ToString().Trim()) == 1)
                                        {
                                            // A selected city with recnstatus 1 is new and is
                                            // inserted under the stored province's company_no;
                                            // selected cities with any other status are left as
                                            // they are.
                                            if (!dtWork.ExecuteSQL("insert into company(company_id,company_na,compkind, area_id, company_h,suser_id,busikind,provice_id,provice_name)  values(" + dtWork.addPara(dss2[j]["company_id"].ToString().Trim()) + ", " + dtWork.addPara(dss2[j]["company_na"].ToString().Trim()) + ",'区域','',"
                                            + dss1[i]["company_no"] + "," + dtWork.addPara(OneCompany.company_id.Trim()) + ",''," + dtWork.addPara(dss1[i]["company_id"].ToString().Trim()) + "," + dtWork.addPara(dss1[i]["company_na"].ToString()) + ")"))
                                            {
                                                SetUserSession("ServerUp", "False");
                                                throw CapturingError.throwErrMsg("新增城市失败！" + '\n' + dtWork.Errmsg.Trim());
                                            }

                                            // Reads back the new city's serial number by id, name,
                                            // province and agent.
                                            if (!dtWork.GetDataSet("select company_no from company where  company_id=" + dtWork.addPara(dss2[j]["company_id"].ToString().Trim()) + " and  company_na=" + dtWork.addPara(dss2[j]["company_na"].ToString().Trim()) + " and compkind='区域' and company_h=" + dss1[i]["company_no"] + " and  suser_id=" + dtWork.addPara(OneCompany.company_id.Trim()), "tmpArea", ref dsTemp))
                                            {
                                                SetUserSession("ServerUp", "False");
                                                throw CapturingError.throwErrMsg("获取当前城市流水号失败！" + '\n' + dtWork.Errmsg.Trim());
                                            }
                                            int post1 = int.Parse(dsTemp.Tables[0].Rows[0]["company_no"].ToString().Trim());
                                            // Updates the city's row in the copy with its parent
                                            // and its new serial number, first match only.
                                            for (int k = 0; k <= dbsTemp.Rows.Count - 1; k++)
                                            {
                                                if (dbsTemp.Rows[k]["company_id"].ToString().Trim() == dss2[j]["company_id"].ToString().Trim() && dbsTemp.Rows[k]["company_na"].ToString().Trim() == dss2[j]["company_na"].ToString().Trim())
                                                {
                                                    dbsTemp.Rows[k]["company_h"] = dss1[i]["company_no"];
                                                    dbsTemp.Rows[k]["company_no"] = post1;
                                                    break;
                                                }
                                            }
                                        }
                                    }

                                }
                                else//表示删除
                                {
                                    // Deleting a province removes its row by serial number and
                                    // then, one statement each, the cities that appear under it in
                                    // the submitted table.
                                    if (!dtWork.ExecuteSQL("delete from company where compkind='区域' and area_id='0000' and company_no=" + dss1[i]["company_no"]))
                                    {
                                        SetUserSession("ServerUp", "False");
                                        throw CapturingError.throwErrMsg("删除区域失败！" + '\n' + dtWork.Errmsg.Trim());
                                    }
                                    dss2 = dbaServer.Select("company_h=" + dss1[i]["company_no"]);
                                    for (int j = 0; j <= dss2.Length - 1; j++)
                                    {
                                        if (!dtWork.ExecuteSQL("delete from company where compkind='区域' and company_no=" + dss2[j]["company_no"]))
                                        {
                                            SetUserSession("ServerUp", "False");
                                            throw CapturingError.throwErrMsg("删除区域失败！" + '\n' + dtWork.Errmsg.Trim());
                                        }
                                    }
                                }
                            }

                        }

                        // The brand list on the company drives the initial discounts rebuilt
                        // below.
                        brandnames = OneCompany.brand_name.Trim();
                        // All initial discounts of the agent are deleted before the new set is
                        // written, so after a later failure in this section the agent is left with
                        // only the rows inserted before that failure.
                        if (!dtWork.ExecuteSQL("delete from initialdisc where company_id=" + dtWork.addPara(OneCompany.company_id.Trim())))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("删除当前代理商初始折扣失败！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        // An empty brand list gives every brand a discount of 100; the value '无'
                        // (none) leaves the agent with no discount rows; any other value is parsed
                        // entry by entry.
                        if (!string.IsNullOrEmpty(brandnames))
                        {
                            // The repeated empty-string test always passes here; only the '无'
                            // comparison decides.
                            if (!string.IsNullOrEmpty(brandnames) && (brandnames != "无"))
                            {
                                // Entries are separated by commas and written as name[discount].
                                // For "BrandA[85]", "[" is at 6, so starts is 7 and ends is 9; the
                                // name is Substring(0, 6) = "BrandA" and the discount Substring(7,
                                // 2) = "85". Entries without both brackets are skipped, and a
                                // discount that is not a decimal throws FormatException.
                                brands = brandnames.Split(new char[] { ',' });
                                for (int i = 0; i <= brands.Length - 1; i++)
                                {
                                    if ((brands[i].ToString().Trim().IndexOf("[") >= 0) && brands[i].ToString().Trim().IndexOf("]") >= 0)
                                    {
                                        starts = brands[i].ToString().Trim().IndexOf("[") + 1;
                                        ends = brands[i].ToString().Trim().IndexOf("]");
                                        // cumkind '1' marks agent discounts; the direct-store
                                        // section writes '2'.
                                        if (!dtWork.ExecuteSQL("insert into initialdisc(company_id,brand_name,disc,cumkind) values("
                                          + dtWork.addPara(OneCompany.company_id.Trim()) + "," + dtWork.addPara(brands[i].ToString().Trim().Substring(0, starts - 1)) + "," + decimal.Parse(brands[i].ToString().Trim().Substring(starts, ends - starts)) + ",'1')"))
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
                            // Reads all brand names into a table named after the form, which the
                            // loop below reads by that name.
                            if (!dtWork.GetDataSet("select brand_name from brand ", tFrmName, ref dsTemp))
                            {
                                SetUserSession("ServerUp", "False");
                                throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                            }
                            for (int i = 0; i <= dsTemp.Tables[tFrmName].Rows.Count - 1; i++)
                            {
                                // Each brand gets a discount of 100 with cumkind '1'.
                                if (!dtWork.ExecuteSQL("insert into initialdisc(company_id,brand_name,disc,cumkind) values("
                                    + dtWork.addPara(OneCompany.company_id.Trim()) + "," + dtWork.addPara(dsTemp.Tables[tFrmName].Rows[i]["brand_name"].ToString().Trim()) + ",100,'1')"))
                                {
                                    SetUserSession("ServerUp", "False");
                                    throw CapturingError.throwErrMsg("新增当理商初始折扣失败！" + '\n' + dtWork.Errmsg.Trim());
                                }
                            }
                        }
                        SetUserSession("ServerUp", "True");
                        // Returns the region copy, compressed, so the client can replace its grid
                        // with the stored serial numbers; errors never reach this line because
                        // every failure throws.
                        tRetByte = ZipClass.BZipCompress(ConvertTableAndList.OleDataTableToList(dbsTemp));
                        return true;
                    // Saves a retailer ('零售商') edited in the second-level company form: a
                    // uniqueness check on the name, then one update. Values here are placed
                    // between single quotes in the SQL text rather than passed through addPara.
                    case "FRMTWOCOMPANY":
                        // Only tZipByte1 is needed; this form sends no region tree.
                        if (tZipByte1 == null)
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("未传递有效参数！");
                        }
                        ConvertDataTableAndList.BaseInforManager.TwoCompany TwoCompany = ZipClass.BZipDeCompress<ConvertDataTableAndList.BaseInforManager.TwoCompany>(tZipByte1);
                        // A name counts as taken only by another company that is neither a region
                        // nor a distribution shop, so a shop sharing the name does not block the
                        // save.
                        if (!dtWork.ExecuteSQL(string.Format("select company_id from company where compkind<>'区域' and compkind<>'分销店' and company_na= '{0}' and company_id <> '{1}' ", TwoCompany.company_na.Trim(), TwoCompany.company_id.Trim()), ref bb))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库错误！" + dtWork.Errmsg.ToString().Trim());
                        }
                        if (!string.IsNullOrEmpty(bb))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg(TwoCompany.company_na.Trim() + "，已经存在，请不要重复！");
                        }
                        // Updates the retailer, including its parent link company_h, its province
                        // and area, and its licence and email fields. Boolean flags become 1 or 0.
                        // The numeric fields registercapital, storesnub, disc, askno and company_h
                        // are spliced in unquoted as their ToString text. The compkind '零售商'
                        // condition limits the change to retailers.
                        if (!dtWork.ExecuteSQL("update company set company_na='" + TwoCompany.company_na.Trim() + "',latentcompany_id='" + TwoCompany.latentcompany_id.Trim() + "',latentcompany_name='" + TwoCompany.latentcompany_name.Trim() + "',accountdate='" + TwoCompany.accountdate.Trim() + "',sale_name='" + TwoCompany.sale_name.Trim() + "',intercondition='" + TwoCompany.intercondition.Trim()
                          + "',cumspec='" + TwoCompany.cumspec.Trim() + "',representative='" + TwoCompany.representative.Trim() + "',registercapital=" + TwoCompany.registercapital + ",registeraddr='" + TwoCompany.registeraddr.Trim() + "',depositbank='" + TwoCompany.depositbank.Trim() + "',bankaccount='" + TwoCompany.bankaccount.Trim()
                          + "',invoicekind='" + TwoCompany.invoicekind.Trim() + "',dutyparagraph='" + TwoCompany.dutyparagraph.Trim() + "',tel='" + TwoCompany.tel.Trim() + "',fax='" + TwoCompany.fax.Trim() + "',link='" + TwoCompany.link.Trim() + "',job='" + TwoCompany.job.Trim() + "',mobile='" + TwoCompany.mobile.Trim()
                          + "',deliverypriority='" + TwoCompany.deliverypriority.Trim() + "',searchkeywords='" + TwoCompany.searchkeywords.Trim() + "',storesnub=" + TwoCompany.storesnub + ",cumtype='" + TwoCompany.cumtype.Trim() + "',kacum='" + TwoCompany.kacum.Trim() + "',ifwinning=" + (TwoCompany.ifwinning == true ? 1 : 0) + " ,salstatus=" + (TwoCompany.salstatus == true ? 1 : 0) + ",salesgrade='" + TwoCompany.salesgrade.Trim() + "',blacklist=" + (TwoCompany.blacklist == true ? 1 : 0) + ",jindu='" + TwoCompany.jindu.Trim() + "',weidu='" + TwoCompany.weidu.Trim()
                          + "',disc=" + TwoCompany.disc + ",askno=" + TwoCompany.askno + ",brand_name='" + TwoCompany.brand_name.Trim() + "',corpaddr='" + TwoCompany.corpaddr.Trim() + "',memo1='" + TwoCompany.memo1.Trim() + "',belarea_name='" + TwoCompany.belarea_name.Trim() + "',businessLicense='" + TwoCompany.businessLicense + "',businessLicenseName='" + TwoCompany.businessLicenseName + "',MEmail='" + TwoCompany.mEmail + "',"
                          + "provice_id='" + TwoCompany.provice_id + "',provice_name='" + TwoCompany.provice_name + "',area_id='" + TwoCompany.area_id + "',area_name='" + TwoCompany.area_name + "',company_h=" + TwoCompany.company_h + ",sale_id='" + TwoCompany.sale_id.Trim() + "',shoptype1='" + TwoCompany.shopType1 + "',isLablePeiN= " + (TwoCompany.isLablePeiN ? 1 : 0) + " where company_id='" + TwoCompany.company_id.Trim() + "' and compkind='零售商'"))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据更新失败！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        SetUserSession("ServerUp", "True");
                        return true;
                    // Saves a distribution shop edited in the second-level shop form; there is no
                    // duplicate-name check, and the update requires compkind '分销店'.
                    case "FRMTWOCOMPSHOP":
                        if (tZipByte1 == null)
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("未传递有效参数！");
                        }
                        ConvertDataTableAndList.BaseInforManager.TwoBranch TwoBranch = ZipClass.BZipDeCompress<ConvertDataTableAndList.BaseInforManager.TwoBranch>(tZipByte1);
                        // Writes the shop's contact, grading, brand and display fields; shoparea
                        // and salesmoney are spliced in unquoted, and whetheroffice becomes 1 or
                        // 0.
                        if (!dtWork.ExecuteSQL("update company set company_na='" + TwoBranch.company_na.Trim() + "',whetheroffice=" + (TwoBranch.whetheroffice == true ? 1 : 0) + ",district='" + TwoBranch.district.Trim()
                          + "',tel='" + TwoBranch.tel.Trim() + "',fax='" + TwoBranch.fax.Trim() + "',link='" + TwoBranch.link.Trim() + "',job='" + TwoBranch.job.Trim() + "',mobile='" + TwoBranch.mobile.Trim()
                          + "',shoparea=" + TwoBranch.shoparea + ",salesmoney=" + TwoBranch.salesmoney + ",salesgrade='" + TwoBranch.salesgrade.Trim() + "',mktgrade='" + TwoBranch.mktgrade.Trim() + "',otherbrand='" + TwoBranch.otherbrand.Trim() + "',cooperation='" + TwoBranch.cooperation.Trim() + "',lightbrand='" + TwoBranch.lightbrand.Trim()
                          + "',vmchance='" + TwoBranch.vmchance.Trim() + "',shoplocation='" + TwoBranch.shoplocation.Trim() + "',thefloor='" + TwoBranch.thefloor.Trim() + "',brand_name='" + TwoBranch.brand_name.Trim() + "',brandbar='" + TwoBranch.brandbar.Trim() + "',brandadvert='" + TwoBranch.brandadvert.Trim() + "',corpaddr='" + TwoBranch.corpaddr.Trim() + "',memo1='" + TwoBranch.memo1.Trim() + "', belarea_name='" + TwoBranch.belarea_name.Trim()
                          + "',shoptype='" + TwoBranch.shop_type.Trim() + "' where company_id='" + TwoBranch.company_id.Trim() + "' and compkind='分销店'"))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据更新失败！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        SetUserSession("ServerUp", "True");
                        return true;
                    // Saves an agent from the business form. The flow matches the single-company
                    // agent section: uniqueness check, company update, region tree edits, and the
                    // region copy returned. This section writes busikind '直营' on every region it
                    // inserts, quotes values directly, and does not rebuild initial discounts.
                    case "FRMBUSINESS":
                        // Both payloads are required: the company model and the region tree.
                        if (tZipByte1 == null || tZipByte2 == null)
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("未传递有效参数！");
                        }
                        ConvertDataTableAndList.BaseInforManager.BusiNess BusiNess = ZipClass.BZipDeCompress<ConvertDataTableAndList.BaseInforManager.BusiNess>(tZipByte1);
                        // A name counts as taken when any non-region company other than this one
                        // has it.
                        if (!dtWork.ExecuteSQL(string.Format("select company_id from company where compkind<>'区域' and company_na= '{0}' and company_id <> '{1}' ", BusiNess.company_na.Trim(), BusiNess.company_id.Trim()), ref bb))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库错误！" + dtWork.Errmsg.ToString().Trim());
                        }
                        if (!string.IsNullOrEmpty(bb))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg(BusiNess.company_na.Trim() + "，已经存在，请不要重复！");
                        }
                        // Updates a smaller set of agent fields than the single-company form;
                        // ifwinning becomes 1 or 0, and disc and registercapital are spliced in
                        // unquoted.
                        if (!dtWork.ExecuteSQL("update company set company_na='" + BusiNess.company_na.Trim() + "',accountdate='" + BusiNess.accountdate.Trim() + "',sale_name='" + BusiNess.sale_name.Trim() + "',intercondition='" + BusiNess.intercondition.Trim()
                          + "',cumspec='" + BusiNess.cumspec.Trim() + "',representative='" + BusiNess.representative.Trim() + "',registercapital=" + BusiNess.registercapital + ",registeraddr='" + BusiNess.registeraddr.Trim() + "',depositbank='" + BusiNess.depositbank.Trim() + "',bankaccount='" + BusiNess.bankaccount.Trim()
                          + "',invoicekind='" + BusiNess.invoicekind.Trim() + "',dutyparagraph='" + BusiNess.dutyparagraph.Trim() + "',tel='" + BusiNess.tel.Trim() + "',fax='" + BusiNess.fax.Trim() + "',link='" + BusiNess.link.Trim() + "',job='" + BusiNess.job.Trim() + "',mobile='" + BusiNess.mobile.Trim()
                          + "',deliverypriority='" + BusiNess.deliverypriority.Trim() + "',searchkeywords='" + BusiNess.searchkeywords.Trim() + "',ifwinning=" + (BusiNess.ifwinning == true ? 1 : 0) + ",disc=" + BusiNess.disc + ",brand_name='" + BusiNess.brand_name.Trim() + "',corpaddr='" + BusiNess.corpaddr.Trim() + "',memo1='" + BusiNess.memo1.Trim() + "',sale_id='" + BusiNess.sale_id.Trim() + "' where  company_id='" + BusiNess.company_id.Trim() + "' and compkind='代理商'"))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据更新失败！" + '\n' + dtWork.Errmsg.Trim());
                        }

                        // The region tree has the same row layout as in the single-company
                        // section.
                        dbaServer = ConvertTableAndList.ConvertOleListToDataTable(ZipClass.BZipDeCompress<List<ConvertTableAndList.Item>>(tZipByte2), tFrmName);
                        // As above, only the first row with a blank company_id is removed.
                        for (int i = 0; i <= dbaServer.Rows.Count - 1; i++)
                        {
                            if (string.IsNullOrEmpty(dbaServer.Rows[i]["company_id"].ToString().Trim()))
                            {
                                dbaServer.Rows.RemoveAt(i);
                                break;
                            }
                        }
                        // 将服务器端更新好的区域信息返回客户端，客户端立即显示更新结果
                        dbsTemp = dbaServer.Copy();
                        // Province rows follow the same three states: recnstatus 1 first, then
                        // select_log true for an edit, otherwise a delete.
                        dss1 = dbaServer.Select("area_id='0000'");
                        if (dss1.Length > 0)
                        {
                            for (int i = 0; i <= dss1.Length - 1; i++)
                            {
                                if (int.Parse(dss1[i]["recnstatus"].ToString().Trim()) == 1)//表示新增
                                {
                                    // Inserts the new province under the agent's company_no with
                                    // busikind '直营'.
                                    if (!dtWork.ExecuteSQL("insert into company(company_id,company_na,compkind, area_id, company_h,suser_id,busikind)  values('" + dss1[i]["company_id"].ToString().Trim() + "','" + dss1[i]["company_na"].ToString().Trim() + "', '区域','0000'," + BusiNess.company_no + ",'" + BusiNess.company_id.Trim() + "','直营')"))
                                    {
                                        SetUserSession("ServerUp", "False");
                                        throw CapturingError.throwErrMsg("新增省份失败！" + '\n' + dtWork.Errmsg.Trim());
                                    }

                                    // Reads back the new province's serial number by matching the
                                    // columns just written; the first row is used.
                                    if (!dtWork.GetDataSet("select company_no from company where company_id='" + dss1[i]["company_id"].ToString().Trim() + "' and  company_na='" + dss1[i]["company_na"].ToString().Trim() + "' and compkind='区域' and area_id='0000' and  company_h=" + BusiNess.company_no + " and suser_id='" + BusiNess.company_id + "'", "tmpArea", ref dsTemp))
                                    {
                                        SetUserSession("ServerUp", "False");
                                        throw CapturingError.throwErrMsg("下载当前省份流水号失败！" + '\n' + dtWork.Errmsg.Trim());
                                    }
                                    // post is the new province serial number, which its cities use
                                    // as company_h.
                                    int post = int.Parse(dsTemp.Tables[0].Rows[0]["company_no"].ToString().Trim());
                                    // Copies the agent's company_no and the new serial number into
                                    // the province's row in the returned copy.
                                    for (int k = 0; k <= dbsTemp.Rows.Count - 1; k++)
                                    {
                                        if (dbsTemp.Rows[k]["company_id"].ToString().Trim() == dss1[i]["company_id"].ToString().Trim() && dbsTemp.Rows[k]["company_na"].ToString().Trim() == dss1[i]["company_na"].ToString().Trim() && dbsTemp.Rows[k]["area_id"].ToString().Trim() == "0000")
                                        {
                                            dbsTemp.Rows[k]["company_h"] = BusiNess.company_no;
                                            dbsTemp.Rows[k]["company_no"] = post;
                                            break;
                                        }
                                    }

                                    // Cities of a new province are found through the company_no
                                    // the client sent for it.
                                    dss2 = dbaServer.Select("company_h=" + dss1[i]["company_no"]);
                                    for (int j = 0; j <= dss2.Length - 1; j++)
                                    {
                                        // Inserts each city under post with busikind '直营' and the
                                        // province's id and name.
                                        if (!dtWork.ExecuteSQL("insert into company(company_id,company_na,compkind, area_id, company_h,suser_id,busikind,provice_id,provice_name)  values('" + dss2[j]["company_id"].ToString().Trim() + "', '" + dss2[j]["company_na"].ToString().Trim() + "','区域','',"
                                            + post + ",'" + BusiNess.company_id.Trim() + "','直营','" + dss1[i]["company_id"].ToString().Trim() + "','" + dss1[i]["company_na"].ToString().Trim() + "')"))
                                        {
                                            SetUserSession("ServerUp", "False");
                                            throw CapturingError.throwErrMsg("新增城市失败！" + '\n' + dtWork.Errmsg.Trim());
                                        }

                                        // Reads back the new city's serial number.
                                        if (!dtWork.GetDataSet("select company_no from company where company_id='" + dss2[j]["company_id"].ToString().Trim() + "' and  company_na='" + dss2[j]["company_na"].ToString().Trim() + "' and compkind='区域' and  company_h=" + post + " and suser_id='" + BusiNess.company_id.Trim() + "'", "tmpArea", ref dsTemp))
                                        {
                                            SetUserSession("ServerUp", "False");
                                            throw CapturingError.throwErrMsg("获取当前城市流水号失败！" + '\n' + dtWork.Errmsg.Trim());
                                        }
                                        int post1 = int.Parse(dsTemp.Tables[0].Rows[0]["company_no"].ToString().Trim());
                                        for (int k = 0; k <= dbsTemp.Rows.Count - 1; k++)
                                        {
                                            // Updates the returned copy for the city, matched by
                                            // id and name.
                                            if (dbsTemp.Rows[k]["company_id"].ToString().Trim() == dss2[j]["company_id"].ToString().Trim() && dbsTemp.Rows[k]["company_na"].ToString().Trim() == dss2[j]["company_na"].ToString().Trim())
                                            {
                                                dbsTemp.Rows[k]["company_h"] = post;
                                                dbsTemp.Rows[k]["company_no"] = post1;
                                                break;
                                            }
                                        }
                                    }

                                }
                                else if (bool.Parse(dss1[i]["select_log"].ToString().Trim()))//表示修改
                                {
                                    // For a kept province, the cities listed under its stored
                                    // serial number are processed.
                                    dss2 = dbaServer.Select("company_h=" + dss1[i]["company_no"]);
                                    for (int j = 0; j <= dss2.Length - 1; j++)
                                    {
                                        // Cities with select_log false are deleted by their serial
                                        // number.
                                        if (bool.Parse(dss2[j]["select_log"].ToString().Trim()) == false)
                                        {
                                            if (!dtWork.ExecuteSQL("delete from company where compkind='区域' and company_no=" + dss2[j]["company_no"]))
                                            {
                                                SetUserSession("ServerUp", "False");
                                                throw CapturingError.throwErrMsg("删除区域失败！" + '\n' + dtWork.Errmsg.Trim());
                                            }
                                        }
                                        else if (int.Parse(dss2[j]["recnstatus"].ToString().Trim()) == 1)
                                        {
                                            // Selected new cities are inserted under the stored
                                            // province; other selected cities stay unchanged.
                                            if (!dtWork.ExecuteSQL("insert into company(company_id,company_na,compkind, area_id, company_h,suser_id,busikind,provice_id,provice_name)  values('" + dss2[j]["company_id"].ToString().Trim() + "', '" + dss2[j]["company_na"].ToString().Trim() + "','区域','',"
                                            + dss1[i]["company_no"] + ",'" + BusiNess.company_id.Trim() + "','直营','" + dss1[i]["company_id"].ToString().Trim() + "','" + dss1[i]["company_na"].ToString() + "')"))
                                            {
                                                SetUserSession("ServerUp", "False");
                                                throw CapturingError.throwErrMsg("新增城市失败！" + '\n' + dtWork.Errmsg.Trim());
                                            }

                                            // Reads back the serial number of the city just
                                            // inserted.
                                            if (!dtWork.GetDataSet("select company_no from company where  company_id='" + dss2[j]["company_id"].ToString().Trim() + "' and  company_na='" + dss2[j]["company_na"].ToString().Trim() + "' and compkind='区域' and company_h=" + dss1[i]["company_no"] + " and  suser_id='" + BusiNess.company_id.Trim() + "'", "tmpArea", ref dsTemp))
                                            {
                                                SetUserSession("ServerUp", "False");
                                                throw CapturingError.throwErrMsg("获取当前城市流水号失败！" + '\n' + dtWork.Errmsg.Trim());
                                            }
                                            int post1 = int.Parse(dsTemp.Tables[0].Rows[0]["company_no"].ToString().Trim());
                                            for (int k = 0; k <= dbsTemp.Rows.Count - 1; k++)
                                            {
                                                if (dbsTemp.Rows[k]["company_id"].ToString().Trim() == dss2[j]["company_id"].ToString().Trim() && dbsTemp.Rows[k]["company_na"].ToString().Trim() == dss2[j]["company_na"].ToString().Trim())
                                                {
                                                    dbsTemp.Rows[k]["company_h"] = dss1[i]["company_no"];
                                                    dbsTemp.Rows[k]["company_no"] = post1;
                                                    break;
                                                }
                                            }
                                        }
                                    }

                                }
                                else//表示删除
                                {
                                    // Deletes the province by serial number, then each of its
                                    // cities listed in the submitted table.
                                    if (!dtWork.ExecuteSQL("delete from company where compkind='区域' and area_id='0000' and company_no=" + dss1[i]["company_no"]))
                                    {
                                        SetUserSession("ServerUp", "False");
                                        throw CapturingError.throwErrMsg("删除区域失败！" + '\n' + dtWork.Errmsg.Trim());
                                    }
                                    dss2 = dbaServer.Select("company_h=" + dss1[i]["company_no"]);
                                    for (int j = 0; j <= dss2.Length - 1; j++)
                                    {
                                        if (!dtWork.ExecuteSQL("delete from company where compkind='区域' and company_no=" + dss2[j]["company_no"]))
                                        {
                                            SetUserSession("ServerUp", "False");
                                            throw CapturingError.throwErrMsg("删除区域失败！" + '\n' + dtWork.Errmsg.Trim());
                                        }
                                    }
                                }
                            }

                        }
                        SetUserSession("ServerUp", "True");
                        // The returned bytes hold the region copy with the stored serial numbers
                        // applied.
                        tRetByte = ZipClass.BZipCompress(ConvertTableAndList.OleDataTableToList(dbsTemp));
                        return true;
                    // Saves a direct store (a retailer record) from the business-shop form:
                    // uniqueness check, company update, rebuilt initial discounts with cumkind
                    // '2', and finally the salesperson and beat copied to the stores under it.
                    case "FRMBUSISHOP":
                        if (tZipByte1 == null)
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("未传递有效参数！");
                        }
                        ConvertDataTableAndList.BaseInforManager.BusiShop BusiShop = ZipClass.BZipDeCompress<ConvertDataTableAndList.BaseInforManager.BusiShop>(tZipByte1);
                        // As with retailers, only another company that is neither a region nor a
                        // distribution shop makes the name a duplicate.
                        if (!dtWork.ExecuteSQL(string.Format("select company_id from company where compkind<>'区域' and compkind<>'分销店' and company_na= '{0}' and company_id <> '{1}' ", BusiShop.company_na.Trim(), BusiShop.company_id.Trim()), ref bb))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库错误！" + dtWork.Errmsg.ToString().Trim());
                        }
                        if (!string.IsNullOrEmpty(bb))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg(BusiShop.company_na.Trim() + "，已经存在，请不要重复！");
                        }
                        // Updates the direct store's full profile, including delivery and return
                        // formats, notification addresses and their enable flags (1 or 0), payer,
                        // credit fields, beat and class. Numeric fields are spliced in unquoted,
                        // and the row must have compkind '零售商'.
                        if (!dtWork.ExecuteSQL("update company set company_na='" + BusiShop.company_na.Trim() + "',payer='" + BusiShop.payer.Trim() + "',latentcompany_id='" + BusiShop.latentcompany_id.Trim() + "',latentcompany_name='" + BusiShop.latentcompany_name.Trim() + "',accountdate='" + BusiShop.accountdate.Trim() + "',sale_name='" + BusiShop.sale_name.Trim()
                          + "',intercondition='" + BusiShop.intercondition.Trim() + "',cumspec='" + BusiShop.cumspec.Trim() + "',representative='" + BusiShop.representative.Trim() + "',registercapital=" + BusiShop.registercapital + ",registeraddr='" + BusiShop.registeraddr.Trim() + "',depositbank='" + BusiShop.depositbank.Trim() + "',bankaccount='" + BusiShop.bankaccount.Trim()
                          + "',invoicekind='" + BusiShop.invoicekind.Trim() + "',dutyparagraph='" + BusiShop.dutyparagraph.Trim() + "',tel='" + BusiShop.tel.Trim() + "',fax='" + BusiShop.fax.Trim() + "',link='" + BusiShop.link.Trim()
                          + "',job='" + BusiShop.job.Trim() + "',mobile='" + BusiShop.mobile.Trim() + "',DeliveryFormat='" + BusiShop.deliveryFormat.Trim() + "',DeliveryPrintFormat='" + BusiShop.deliveryPrintFormat.Trim() + "',ReturnFormat='" + BusiShop.returnFormat.Trim() + "',EmailSend='" + BusiShop.emailSend.Trim() + "',EmailSend1='" + BusiShop.emailSend1.Trim() + "',MobileSend='" + BusiShop.mobileSend.Trim()
                          + "',EnableEmailSend=" + (BusiShop.enableEmailSend == true ? 1 : 0) + ",EnableEmailSend1=" + (BusiShop.enableEmailSend1 == true ? 1 : 0) + " ,EnableMobileSend=" + (BusiShop.enableMobileSend == true ? 1 : 0) + ",evaluate='" + BusiShop.evaluate.Trim() + "',creditLevel='" + BusiShop.creditLevel.Trim() + "',CompanyType='" + BusiShop.companyType.Trim()
                          + "',empLast='" + BusiShop.empLast.Trim() + "',deliverypriority='" + BusiShop.deliverypriority.Trim() + "',searchkeywords='" + BusiShop.searchkeywords.Trim() + "',storesnub=" + BusiShop.storesnub + ",cumtype='" + BusiShop.cumtype.Trim() + "',kacum='" + BusiShop.kacum.Trim()
                          + "',ifwinning=" + (BusiShop.ifwinning == true ? 1 : 0) + " ,salstatus=" + (BusiShop.salstatus == true ? 1 : 0) + ",salesgrade='" + BusiShop.salesgrade.Trim() + "',blacklist=" + (BusiShop.blacklist == true ? 1 : 0) + ",jindu='" + BusiShop.jindu.Trim() + "',weidu='" + BusiShop.weidu.Trim()
                          + "',disc=" + BusiShop.disc + ",askno=" + BusiShop.askno + ",brand_name='" + BusiShop.brand_name.Trim() + "',corpaddr='" + BusiShop.corpaddr.Trim() + "',memo1='" + BusiShop.memo1.Trim() + "',belarea_name='" + BusiShop.belarea_name.Trim()
                          + "',sale_id='" + BusiShop.sale_id.Trim() + "',beat_id='" + BusiShop.beat_id.Trim() + "',beat_name='" + BusiShop.beat_name.Trim() + "',companyclass='" + BusiShop.company_class.Trim()
                          + "',isMergePrint=" + (BusiShop.isMergePrint == true ? 1 : 0) + ",isLablePeiN=" + (BusiShop.isLablePeiN == true ? 1 : 0)
                          + ",Collect=" + (BusiShop.Collect == true ? 1 : 0) + ",Mailingname='" + BusiShop.mailingname + "',IisSelfPackage=" + (BusiShop.IisSelfPackage == true ? 1 : 0)
                          + " where company_id='" + BusiShop.company_id.Trim() + "' and compkind='零售商'"))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据更新失败！" + '\n' + dtWork.Errmsg.Trim());
                        }

                        // The brand list saved above drives the discount rebuild that follows.
                        brandnames = BusiShop.brand_name.Trim();

                        // All existing initial discounts of this store are removed before the new
                        // ones are written.
                        if (!dtWork.ExecuteSQL("delete from initialdisc where company_id='" + BusiShop.company_id.Trim() + "' "))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("删除当前直营店原初始折扣失败！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        // Same rules as for agents: an empty list gives every brand 100, '无' gives
                        // no rows, and "name[disc]" entries are parsed one by one.
                        if (!string.IsNullOrEmpty(brandnames))
                        {
                            if (!string.IsNullOrEmpty(brandnames) && (brandnames != "无"))
                            {
                                // For example "A[90],B[75]" gives two rows, A at 90 and B at 75;
                                // an entry without brackets is skipped.
                                brands = brandnames.Split(new char[] { ',' });
                                for (int i = 0; i <= brands.Length - 1; i++)
                                {
                                    if ((brands[i].ToString().Trim().IndexOf("[") >= 0) && brands[i].ToString().Trim().IndexOf("]") >= 0)
                                    {
                                        starts = brands[i].ToString().Trim().IndexOf("[") + 1;
                                        ends = brands[i].ToString().Trim().IndexOf("]");
                                        // Store discounts are written with cumkind '2', which sets
                                        // them apart from agent discounts.
                                        if (!dtWork.ExecuteSQL("insert into initialdisc(company_id,brand_name,disc,cumkind) values('"
                                          + BusiShop.company_id.Trim() + "','" + brands[i].ToString().Trim().Substring(0, starts - 1) + "'," + decimal.Parse(brands[i].ToString().Trim().Substring(starts, ends - starts)) + ",'2')"))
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
                            // With no brand list given, every brand from the brand table is loaded
                            // to receive the default discount.
                            if (!dtWork.GetDataSet("select brand_name from brand ", tFrmName, ref dsTemp))
                            {
                                SetUserSession("ServerUp", "False");
                                throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                            }
                            for (int i = 0; i <= dsTemp.Tables[tFrmName].Rows.Count - 1; i++)
                            {
                                // Each brand gets disc 100 and cumkind '2'.
                                if (!dtWork.ExecuteSQL("insert into initialdisc(company_id,brand_name,disc,cumkind) values('"
                                    + BusiShop.company_id.Trim() + "','" + dsTemp.Tables[tFrmName].Rows[i]["brand_name"].ToString().Trim() + "',100,'2')"))
                                {
                                    SetUserSession("ServerUp", "False");
                                    throw CapturingError.throwErrMsg("新增直营店初始折扣失败！" + '\n' + dtWork.Errmsg.Trim());
                                }
                            }
                        }

                        // Copies the store's salesperson and beat to every company whose id starts
                        // with the store id and is longer than five characters. suser_id is filled
                        // with beat_id, the fifth value passed below. For store 'R0012', ids
                        // 'R0012001' and 'R00121' are updated and 'R0012' itself is not; for a
                        // six-character store id, the store's own row matches as well.
                        string aaa = "update company set sale_id='{0}',sale_name='{1}',beat_id='{2}',beat_name='{3}',suser_id='{4}' where company_id like '{5}%' and len(company_id)>5";
                        // The string array is passed as the format arguments in the order {0}
                        // through {5}.
                        string sqlUp = string.Format(aaa, new string[] { BusiShop.sale_id.Trim(), BusiShop.sale_name.Trim(), BusiShop.beat_id.Trim(), BusiShop.beat_name.Trim(), BusiShop.beat_id.Trim(), BusiShop.company_id.Trim() });
                        if (!dtWork.ExecuteSQL(sqlUp))
                        {
                            SetUserSession("ServerUp", "False");
                            // The error message includes the SQL text that failed.
                            throw CapturingError.throwErrMsg("同步直营店下面的门店信息失败！" + '\n' + dtWork.Errmsg.Trim() + "   " + sqlUp);
                        }

                        SetUserSession("ServerUp", "True");
                        return true;
                    // Saves a distribution shop from the business-branch form; there is no
                    // duplicate check, and the update requires compkind '分销店'.
                    case "FRMBUSIBRANCH":
                        if (tZipByte1 == null)
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("未传递有效参数！");
                        }
                        ConvertDataTableAndList.BaseInforManager.BusiBranch BusiBranch = ZipClass.BZipDeCompress<ConvertDataTableAndList.BaseInforManager.BusiBranch>(tZipByte1);
                        // Besides the contact and display fields, this form writes the
                        // notification address and enable flags, the cooperating brand, salstatus
                        // as 1 or 0, and storeLevel from store_level.
                        if (!dtWork.ExecuteSQL("update company set company_na='" + BusiBranch.company_na.Trim() + "',whetheroffice=" + (BusiBranch.whetheroffice == true ? 1 : 0) + ",district='" + BusiBranch.district.Trim()
                          + "',tel='" + BusiBranch.tel.Trim() + "',fax='" + BusiBranch.fax.Trim() + "',link='" + BusiBranch.link.Trim() + "',job='" + BusiBranch.job.Trim() + "',mobile='" + BusiBranch.mobile.Trim()
                          + "',EmailSend='" + BusiBranch.emailSend.Trim() + "',MobileSend='" + BusiBranch.mobileSend.Trim() + "',EnableEmailSend=" + (BusiBranch.enableEmailSend == true ? 1 : 0) + ",EnableMobileSend=" + (BusiBranch.enableMobileSend == true ? 1 : 0)
                          + ",shoparea=" + BusiBranch.shoparea + ",salesmoney=" + BusiBranch.salesmoney + ",salesgrade='" + BusiBranch.salesgrade.Trim() + "',mktgrade='" + BusiBranch.mktgrade.Trim() + "',otherbrand='" + BusiBranch.otherbrand.Trim() + "',cooperation='" + BusiBranch.cooperation.Trim() + "',lightbrand='" + BusiBranch.lightbrand.Trim()
                          + "',vmchance='" + BusiBranch.vmchance.Trim() + "',shoplocation='" + BusiBranch.shoplocation.Trim() + "',thefloor='" + BusiBranch.thefloor.Trim() + "',brand_name='" + BusiBranch.brand_name.Trim() + "',brandbar='" + BusiBranch.brandbar.Trim() + "',brandadvert='" + BusiBranch.brandadvert.Trim() + "',corpaddr='" + BusiBranch.corpaddr.Trim() + "',memo1='" + BusiBranch.memo1.Trim() + "', belarea_name='" + BusiBranch.belarea_name.Trim()
                          + "',coperadeBrand_name='" + BusiBranch.coperadeBrand_name.Trim() + "',salstatus=" + (BusiBranch.salstatus == true ? 1 : 0) + ",storeLevel='" + BusiBranch.store_level.Trim() + "' where company_id='" + BusiBranch.company_id.Trim() + "' and compkind='分销店'"))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据更新失败！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        SetUserSession("ServerUp", "True");
                        return true;
                    // Updates one area's return limits: Int_field1 becomes peiNum and Int_field3
                    // overProtectionNum, for the area code in Field2.
                    case "FRMAREARETURNLIMIT":
                        if (tZipByte1 == null)
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("未传递有效参数！");
                        }
                        ConvertDataTableAndList.CommonSH.CommonData tmp1 = ZipClass.BZipDeCompress<ConvertDataTableAndList.CommonSH.CommonData>(tZipByte1);
                        // The two integers are spliced in unquoted; only the area code is quoted.
                        if (!dtWork.ExecuteSQL("update AreaReturnLimit set peiNum = " + tmp1.Int_field1 + ",overProtectionNum=" + tmp1.Int_field3 + " where areaCode='" + tmp1.Field2 + "' "))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据更新失败！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        SetUserSession("ServerUp", "True");
                        return true;
                    // Saves a brand. Display order and visibility are always updated; when the
                    // name changed, the new name is checked for uniqueness and then written to
                    // every table below that stores brand names as text.
                    case "FRMBRAND":
                        if (tZipByte1 == null)
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("未传递有效参数！");
                        }
                        ConvertDataTableAndList.BaseInforManager.Brand BrandModel = ZipClass.BZipDeCompress<ConvertDataTableAndList.BaseInforManager.Brand>(tZipByte1);

                        // Reads the brand's current name into aa before anything is changed; it is
                        // the old value that the rename statements below look for.
                        if (!dtWork.ExecuteSQL("select brand_name from brand where brand_id='" + BrandModel.brand_id.Trim() + "' ", ref aa))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库错误！" + dtWork.Errmsg.ToString().Trim());
                        }

                        // Order and visibility are saved by recid before the rename check, so they
                        // stay saved even if the name turns out to be a duplicate.
                        if (!dtWork.ExecuteSQL("update brand set showorder = '" + BrandModel.showorder.Trim() + "',ifshow=" + (BrandModel.ifshow == true ? 1 : 0) + " where recid='" + BrandModel.recid + "' "))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据更新失败！" + '\n' + dtWork.Errmsg.Trim());
                        }

                        // The comparison trims both sides, so a name that differs only in outer
                        // spaces is not a rename.
                        if (aa.Trim() != BrandModel.brand_name.Trim())
                        {
                            // Another brand with the same name but a different brand_id blocks the
                            // rename.
                            if (!dtWork.ExecuteSQL(string.Format("select brand_name from brand where brand_name= '{0}' and brand_id <> '{1}' ", BrandModel.brand_name.Trim(), BrandModel.brand_id.Trim()), ref bb))
                            {
                                SetUserSession("ServerUp", "False");
                                throw CapturingError.throwErrMsg("数据库错误！" + dtWork.Errmsg.ToString().Trim());
                            }
                            if (!string.IsNullOrEmpty(bb))
                            {
                                SetUserSession("ServerUp", "False");
                                throw CapturingError.throwErrMsg(BrandModel.brand_name.Trim() + "，已经存在，请不要重复！");
                            }
                            // The brand row is renamed by recid, and the brandseries rows by
                            // brand_id.
                            if (!dtWork.ExecuteSQL("update brand set brand_name = '" + BrandModel.brand_name.Trim() + "'  where recid='" + BrandModel.recid + "' "))
                            {
                                SetUserSession("ServerUp", "False");
                                throw CapturingError.throwErrMsg("数据更新失败！" + '\n' + dtWork.Errmsg.Trim());
                            }
                            if (!dtWork.ExecuteSQL("update brandseries set brand_name = '" + BrandModel.brand_name.Trim() + "' where brand_id='" + BrandModel.brand_id.Trim() + "' "))
                            {
                                SetUserSession("ServerUp", "False");
                                throw CapturingError.throwErrMsg("更新品牌系列失败！" + '\n' + dtWork.Errmsg.Trim());
                            }

                            // Renames the brand in initial discounts, products, delivery notes,
                            // orders, trades, contract details and promotion details, each by
                            // exact match on the old name, in that order; a failure stops the
                            // chain where it happens.
                            if (!dtWork.ExecuteSQL(string.Format("update initialdisc set brand_name = '{0}' where brand_name='{1}'", BrandModel.brand_name.Trim(), aa.Trim())))
                            {
                                SetUserSession("ServerUp", "False");
                                throw CapturingError.throwErrMsg("更新产品折扣数据数据表失败！" + '\n' + dtWork.Errmsg.Trim());
                            }

                            if (!dtWork.ExecuteSQL(string.Format("update product set brand_name = '{0}' where brand_name='{1}'", BrandModel.brand_name.Trim(), aa.Trim())))
                            {
                                SetUserSession("ServerUp", "False");
                                throw CapturingError.throwErrMsg("更新产品数据失败！" + '\n' + dtWork.Errmsg.Trim());
                            }

                            if (!dtWork.ExecuteSQL(string.Format("update peigdno set brand_name = '{0}' where brand_name='{1}'", BrandModel.brand_name.Trim(), aa.Trim())))
                            {
                                SetUserSession("ServerUp", "False");
                                throw CapturingError.throwErrMsg("更新配货单数据失败！" + '\n' + dtWork.Errmsg.Trim());
                            }

                            if (!dtWork.ExecuteSQL(string.Format("update orders set brand_name = '{0}' where brand_name='{1}'", BrandModel.brand_name.Trim(), aa.Trim())))
                            {
                                SetUserSession("ServerUp", "False");
                                throw CapturingError.throwErrMsg("更新订单数据失败！" + '\n' + dtWork.Errmsg.Trim());
                            }

                            if (!dtWork.ExecuteSQL(string.Format("update corptrade set brand_name = '{0}' where brand_name='{1}'", BrandModel.brand_name.Trim(), aa.Trim())))
                            {
                                SetUserSession("ServerUp", "False");
                                throw CapturingError.throwErrMsg("更新订单数据失败！" + '\n' + dtWork.Errmsg.Trim());
                            }

                            if (!dtWork.ExecuteSQL(string.Format("update contractbrandseries set brand_name = '{0}' where brand_name='{1}'", BrandModel.brand_name.Trim(), aa.Trim())))
                            {
                                SetUserSession("ServerUp", "False");
                                throw CapturingError.throwErrMsg("更新订单数据失败！" + '\n' + dtWork.Errmsg.Trim());
                            }

                            if (!dtWork.ExecuteSQL(string.Format("update promobrandseries set brand_name = '{0}' where brand_name='{1}'", BrandModel.brand_name.Trim(), aa.Trim())))
                            {
                                SetUserSession("ServerUp", "False");
                                throw CapturingError.throwErrMsg("更新订单数据失败！" + '\n' + dtWork.Errmsg.Trim());
                            }
                            // company.brand_name holds a brand list as text, so REPLACE swaps
                            // every occurrence of the old name inside it; renaming 'Ray' to 'Sun'
                            // turns 'Ray[90],Other[80]' into 'Sun[90],Other[80]'. Region rows are
                            // skipped.
                            if (!dtWork.ExecuteSQL("update company set brand_name =replace(brand_name,'" + aa.Trim() + "','" + BrandModel.brand_name.Trim() + "') where  brand_name like '%" + aa.Trim() + "%' and compkind<>'区域'"))
                            {
                                SetUserSession("ServerUp", "False");
                                throw CapturingError.throwErrMsg("更新订单数据失败！" + '\n' + dtWork.Errmsg.Trim());
                            }
                        }
                        SetUserSession("ServerUp", "True");
                        return true;
                    // Renames a material group; when the name changed and is unique, products that
                    // stored the old name get the new one.
                    case "FRMMATEGRP":
                        if (tZipByte1 == null)
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("未传递有效参数！");
                        }
                        ConvertDataTableAndList.BaseInforManager.MateGrp MateGrpModel = ZipClass.BZipDeCompress<ConvertDataTableAndList.BaseInforManager.MateGrp>(tZipByte1);
                        // aa holds the stored name before the change; it is the key for the
                        // product update.
                        if (!dtWork.ExecuteSQL("select mategrp_name from mategrp where mategrp_id='" + MateGrpModel.mategrp_id.Trim() + "'", ref aa))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库错误！" + dtWork.Errmsg.ToString().Trim());
                        }
                        // Nothing is written when the name is unchanged, because material groups
                        // carry no other edited field here.
                        if (aa.Trim() != MateGrpModel.mategrp_name.Trim())
                        {
                            // Another group with the same name but a different id blocks the
                            // rename.
                            if (!dtWork.ExecuteSQL(string.Format("select mategrp_name from mategrp where mategrp_name= '{0}' and mategrp_id <> '{1}' ", MateGrpModel.mategrp_name.Trim(), MateGrpModel.mategrp_id.Trim()), ref bb))
                            {
                                SetUserSession("ServerUp", "False");
                                throw CapturingError.throwErrMsg("数据库错误！" + dtWork.Errmsg.ToString().Trim());
                            }
                            if (!string.IsNullOrEmpty(bb))
                            {
                                SetUserSession("ServerUp", "False");
                                throw CapturingError.throwErrMsg(MateGrpModel.mategrp_name.Trim() + "，已经存在，请不要重复！");
                            }
                            if (!dtWork.ExecuteSQL("update mategrp set mategrp_name = '" + MateGrpModel.mategrp_name.Trim() + "' where mategrp_id='" + MateGrpModel.mategrp_id.Trim() + "'"))
                            {
                                SetUserSession("ServerUp", "False");
                                throw CapturingError.throwErrMsg("数据更新失败！" + '\n' + dtWork.Errmsg.Trim());
                            }

                            if (!dtWork.ExecuteSQL(string.Format("update product set materialgroup = '{0}' where materialgroup='{1}'", MateGrpModel.mategrp_name.Trim(), aa.Trim())))
                            {
                                SetUserSession("ServerUp", "False");
                                throw CapturingError.throwErrMsg("更新产品数据失败！" + '\n' + dtWork.Errmsg.Trim());
                            }
                        }
                        SetUserSession("ServerUp", "True");
                        return true;
                    // Renames a product category kept in SParaDictionary under paratype '商品类别';
                    // products storing the old category name follow the new one.
                    case "FRMPRODKIND":
                        if (tZipByte1 == null)
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("未传递有效参数！");
                        }
                        ConvertDataTableAndList.BaseInforManager.ProdKind ProdKindModel = ZipClass.BZipDeCompress<ConvertDataTableAndList.BaseInforManager.ProdKind>(tZipByte1);
                        // aa receives the stored category name for the given paraId.
                        if (!dtWork.ExecuteSQL("select parament from SParaDictionary where paraId='" + ProdKindModel.prodkind_id.Trim() + "' and paratype='商品类别'", ref aa))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库错误！" + dtWork.Errmsg.ToString().Trim());
                        }
                        if (aa.Trim() != ProdKindModel.prodkind_name.Trim())
                        {
                            // The duplicate check is limited to the same paratype, so an equal
                            // value in another dictionary type does not block the rename.
                            if (!dtWork.ExecuteSQL(string.Format("select parament from SParaDictionary where parament= '{0}' and paraId <> '{1}' and paratype='{2}'", ProdKindModel.prodkind_name.Trim(), ProdKindModel.prodkind_id.Trim(), "商品类别"), ref bb))
                            {
                                SetUserSession("ServerUp", "False");
                                throw CapturingError.throwErrMsg("数据库错误！" + dtWork.Errmsg.ToString().Trim());
                            }
                            if (!string.IsNullOrEmpty(bb))
                            {
                                SetUserSession("ServerUp", "False");
                                throw CapturingError.throwErrMsg(ProdKindModel.prodkind_name.Trim() + "，已经存在，请不要重复！");
                            }
                            if (!dtWork.ExecuteSQL("update SParaDictionary set parament = '" + ProdKindModel.prodkind_name.Trim() + "' where paraId='" + ProdKindModel.prodkind_id.Trim() + "' and  paratype='商品类别'"))
                            {
                                SetUserSession("ServerUp", "False");
                                throw CapturingError.throwErrMsg("数据更新失败！" + '\n' + dtWork.Errmsg.Trim());
                            }

                            // Products are matched by the old category name as text.
                            if (!dtWork.ExecuteSQL(string.Format("update product set prodkind_name = '{0}' where prodkind_name='{1}'", ProdKindModel.prodkind_name.Trim(), aa.Trim())))
                            {
                                SetUserSession("ServerUp", "False");
                                throw CapturingError.throwErrMsg("更新产品数据失败！" + '\n' + dtWork.Errmsg.Trim());
                            }
                        }
                        SetUserSession("ServerUp", "True");
                        return true;
                    // Saves a product series: the series id must be unique within its brand, and a
                    // changed name must be unique within the brand and is then written to
                    // products, contract details and promotion details.
                    case "FRMPRODSERIES":
                        if (tZipByte1 == null)
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("未传递有效参数！");
                        }
                        ConvertDataTableAndList.BaseInforManager.ProdSeries ProdSeriesModel = ZipClass.BZipDeCompress<ConvertDataTableAndList.BaseInforManager.ProdSeries>(tZipByte1);

                        // Looks for another row, by recid, with the same series id and brand id;
                        // recid is spliced in unquoted.
                        if (!dtWork.ExecuteSQL("select series_id from brandseries where series_id = " + dtWork.addPara(ProdSeriesModel.series_id.Trim()) + " and brand_id=" + dtWork.addPara(ProdSeriesModel.brand_id) + " and recid!=" + ProdSeriesModel.recid, ref aa))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        // A series id already used in the same brand stops the save; the message
                        // names the series and the brand.
                        if (!string.IsNullOrEmpty(aa))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg(ProdSeriesModel.series_id.Trim() + "系列与" + ProdSeriesModel.brand_name + "品牌组合已经存在，请不要重复添加！");
                        }

                        // aa is reused here and now holds the stored series name for this recid.
                        if (!dtWork.ExecuteSQL("select series_name from brandseries where recid='" + ProdSeriesModel.recid.ToString().Trim() + "'", ref aa))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库错误！" + dtWork.Errmsg.ToString().Trim());
                        }
                        if (aa.Trim() != ProdSeriesModel.series_name.Trim())
                        {
                            // The name is a duplicate only for another series id of the same brand
                            // name.
                            if (!dtWork.ExecuteSQL(string.Format("select series_name from brandseries where series_name= {0} and series_id <> {1} and brand_name={2}", dtWork.addPara(ProdSeriesModel.series_name.Trim()), dtWork.addPara(ProdSeriesModel.series_id.Trim()), dtWork.addPara(ProdSeriesModel.brand_name.Trim())), ref bb))
                            {
                                SetUserSession("ServerUp", "False");
                                throw CapturingError.throwErrMsg("数据库错误！" + dtWork.Errmsg.ToString().Trim());
                            }
                            if (!string.IsNullOrEmpty(bb))
                            {
                                SetUserSession("ServerUp", "False");
                                throw CapturingError.throwErrMsg(ProdSeriesModel.series_name.Trim() + "，已经存在，请不要重复！");
                            }
                            // Renames the series row by recid.
                            if (!dtWork.ExecuteSQL("update brandseries set series_name = " + dtWork.addPara(ProdSeriesModel.series_name.Trim()) + " where recid=" + ProdSeriesModel.recid))
                            {
                                SetUserSession("ServerUp", "False");
                                throw CapturingError.throwErrMsg("数据更新失败！" + '\n' + dtWork.Errmsg.Trim());
                            }

                            // The renames below are limited to the same brand, so a series with
                            // the same name under another brand keeps its name.
                            if (!dtWork.ExecuteSQL(string.Format("update product set prodseries_name = {0} where prodseries_name={1} and brand_name={2}", dtWork.addPara(ProdSeriesModel.series_name.Trim()), dtWork.addPara(aa.Trim()), dtWork.addPara(ProdSeriesModel.brand_name.Trim()))))
                            {
                                SetUserSession("ServerUp", "False");
                                throw CapturingError.throwErrMsg("更新产品数据失败！" + '\n' + dtWork.Errmsg.Trim());
                            }
                            if (!dtWork.ExecuteSQL(string.Format("update contractbrandseries set prodseries_name = {0} where prodseries_name={1} and brand_name={2}", dtWork.addPara(ProdSeriesModel.series_name.Trim()), dtWork.addPara(aa.Trim()), dtWork.addPara(ProdSeriesModel.brand_name.Trim()))))
                            {
                                SetUserSession("ServerUp", "False");
                                throw CapturingError.throwErrMsg("更新产品数据失败！" + '\n' + dtWork.Errmsg.Trim());
                            }

                            if (!dtWork.ExecuteSQL(string.Format("update promobrandseries set prodseries_name = {0} where prodseries_name={1} and brand_name={2}", dtWork.addPara(ProdSeriesModel.series_name.Trim()), dtWork.addPara(aa.Trim()), dtWork.addPara(ProdSeriesModel.brand_name.Trim()))))
                            {
                                SetUserSession("ServerUp", "False");
                                throw CapturingError.throwErrMsg("更新产品数据失败！" + '\n' + dtWork.Errmsg.Trim());
                            }

                        }
                        SetUserSession("ServerUp", "True");
                        return true;
                    // Saves a product: the picture first, when one is sent, then the full product
                    // row.
                    case "FRMPRODUCT":
                        if (tZipByte1 == null)
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("未传递有效参数！");
                        }
                        ConvertDataTableAndList.BaseInforManager.Product ProductModel = ZipClass.BZipDeCompress<ConvertDataTableAndList.BaseInforManager.Product>(tZipByte1);
                        // When bytepic is null the stored picture is left as it is.
                        if (ProductModel.bytepic != null)
                        {
                            // SavePic receives the product id and the "GoodsPic" target with the
                            // image bytes; a false result stops the save before the product row is
                            // written, while a later failure leaves the picture already saved.
                            if (!SavePic(ProductModel.product_id.Trim(), "GoodsPic", ProductModel.bytepic))
                            {
                                SetUserSession("ServerUp", "False");
                                throw CapturingError.throwErrMsg("保存图片失败！");
                            }
                        }

                        // Writes every product field by product_id. editdate is set to the
                        // server's current time as yyyy-MM-dd HH:mm:ss; flags become 1 or 0;
                        // price, costprice, winning and billingrate are spliced in unquoted. The
                        // mirror-box, accessory, type, frame-shape and size fields are written
                        // without Trim.
                        if (!dtWork.ExecuteSQL("update product set productyear='" + ProductModel.productyear.Trim() + "',prodkind_name='" + ProductModel.prodkind_name.Trim() + "',brand_id='" + ProductModel.brand_id.Trim() + "',brand_name='" + ProductModel.brand_name.Trim() + "',prodseries_name='"
                          + ProductModel.prodseries_name.Trim() + "',product_name='" + ProductModel.product_name.Trim() + "',englishname='" + ProductModel.englishname.Trim() + "',modelm='" + ProductModel.modelm.Trim() + "',colors='" + ProductModel.colors.Trim() + "',sizes='" + ProductModel.sizes.Trim() + "',price=" + ProductModel.price + ",costprice=" + ProductModel.costprice + ",prodstyles='" + ProductModel.prodstyles.Trim() + "',units='"
                          + ProductModel.units.Trim() + "',glasskflood='" + ProductModel.glasskflood.Trim() + "',glasspflood='" + ProductModel.glasspflood.Trim() + "',winning=" + ProductModel.winning + ",factorystyle='" + ProductModel.factorystyle.Trim() + "',saleorganization='" + ProductModel.saleorganization.Trim() + "',prodtype='" + ProductModel.prodtype.Trim() + "',labetype='"
                          + ProductModel.labetype.Trim() + "',colordescrip='" + ProductModel.colordescrip.Trim() + "',proddescrip='" + ProductModel.proddescrip.Trim() + "',salechannel='" + ProductModel.salechannel.Trim() + "',subbrand='" + ProductModel.subbrand.Trim() + "',brandlevel='" + ProductModel.brandlevel.Trim() + "',materialgroup='" + ProductModel.materialgroup.Trim() + "'"
                          + ",priceunit='" + ProductModel.priceunit.Trim() + "',currencycode='" + ProductModel.currencycode.Trim() + "',glasskcolor='" + ProductModel.glasskcolor.Trim() + "',glasspcolor='" + ProductModel.glasspcolor.Trim() + "',billingrate=" + ProductModel.billingrate + ",webaddr='" + ProductModel.webaddr.Trim() + "',editdate='" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "',picfilepatch='" + ProductModel.picfilepatch.Trim() + "', iislock=" + (ProductModel.iislock == true ? 1 : 0) + ",mirrorboxid='" + ProductModel.mirrorboxid.Trim() + "',producttype='"
                          + ProductModel.producttype.Trim() + "',designrt='" + ProductModel.designproting.Trim() + "',profitrt='" + ProductModel.profitproting.Trim() + "',productgrade='" + ProductModel.productgrade.Trim()
                          + "',Mirrorboxid2='" + ProductModel.mirrorboxid2 + "',Mirrorboxid3='" + ProductModel.mirrorboxid3 + "',PeiJian='" + ProductModel.peiJian
                          + "',PeiJian2='" + ProductModel.peiJian2 + "',PeiJian3='" + ProductModel.peiJian3 + "',PJTongHe=" + (ProductModel.pJTongHe == true ? 1 : 0)
                          + ",PJTongHe2=" + (ProductModel.pJTongHe2 == true ? 1 : 0) + ",PJTongHe3=" + (ProductModel.pJTongHe3 == true ? 1 : 0)
                          + ",ProductType1='" + ProductModel.productType1 + "',GlassFrameShape='" + ProductModel.glassFrameShape + "',SizeBS='" + ProductModel.sizeBS
                          + "',BabyTitle='" + ProductModel.BabyTitle.Trim() + "' where product_id= '" + ProductModel.product_id.Trim() + "'"))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("修改数据失败！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        SetUserSession("ServerUp", "True");
                        return true;
                    // Uploads product pictures: each uploaded row carries FileName and File, and
                    // ProductPicture is updated when the name exists or inserted otherwise.
                    case "FRMPRODUCT_UPLOAD":
                        if (tZipByte1 == null)
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("未传递有效参数！");
                        }
                        // The new DataTable is replaced at once by the table decoded from
                        // tZipByte2.
                        dbsTemp = new DataTable();
                        dbsTemp = ConvertTableAndList.ConvertOleListToDataTable(ZipClass.BZipDeCompress<List<ConvertTableAndList.Item>>(tZipByte2), tFrmName);
                        // Builds a SQL Server connection string from the Pubvar server, database,
                        // user id and password settings, for the binary writes below.
                        string connectionString = "Server=" + Pubvar.cServerIp.Trim() + ";database=" + Pubvar.cDbfName.Trim() + ";UID=" + Pubvar.cDbfId.Trim() + ";PWD=" + Pubvar.cDbfPass.Trim();
                        SqlConnection conn = new SqlConnection(connectionString);
                        // The finally block disposes the connection even when a command throws;
                        // the exception then reaches the outer catch.
                        try
                        {
                            conn.Open();
                            for (int i = 0; i <= dbsTemp.Rows.Count - 1; i++)
                            {
                                // The existence check goes through dtWork with the file name
                                // passed through addPara, while the writes go through the
                                // connection opened here.
                                if (!dtWork.GetDataSet("select FileName from ProductPicture where [FileName]= " + dtWork.addPara(dbsTemp.Rows[i]["FileName"].ToString().Trim()), tFrmName, ref dsTemp))
                                {
                                    SetUserSession("ServerUp", "False");
                                    throw CapturingError.throwErrMsg(dtWork.Errmsg);
                                }
                                // One row found means the file already exists and its Document
                                // column is replaced; otherwise a new row is inserted.
                                if (dsTemp.Tables[0].Rows.Count > 0)
                                {
                                    SqlCommand cmd = new SqlCommand();
                                    // Parameters carry the file name as NVarChar and the bytes as
                                    // Binary, so the image content is never placed in the SQL
                                    // text.
                                    cmd.CommandText = "update ProductPicture set [Document] = @File  where FileName= @FileName";
                                    SqlParameter fileNameParam = new SqlParameter("@FileName", SqlDbType.NVarChar);
                                    SqlParameter fileParam = new SqlParameter("@File", SqlDbType.Binary);
                                    fileNameParam.Value = dbsTemp.Rows[i]["FileName"].ToString();
                                    // The File cell is passed as the object stored in the decoded
                                    // table.
                                    fileParam.Value = dbsTemp.Rows[i]["File"];
                                    cmd.Parameters.Add(fileNameParam);
                                    cmd.Parameters.Add(fileParam);
                                    cmd.Connection = conn;
                                    cmd.ExecuteNonQuery();
                                }
                                else
                                {
                                    SqlCommand cmd = new SqlCommand();
                                    // Inserts the new picture with the same two parameters as the
                                    // update.
                                    cmd.CommandText = "insert into [ProductPicture](FileName,[Document]) values (@FileName,@File)";
                                    SqlParameter fileNameParam = new SqlParameter("@FileName", SqlDbType.NVarChar);
                                    SqlParameter fileParam = new SqlParameter("@File", SqlDbType.Binary);
                                    fileNameParam.Value = dbsTemp.Rows[i]["FileName"].ToString();
                                    fileParam.Value = dbsTemp.Rows[i]["File"];
                                    cmd.Parameters.Add(fileNameParam);
                                    cmd.Parameters.Add(fileParam);
                                    cmd.Connection = conn;
                                    cmd.ExecuteNonQuery();
                                }
                            }
                            // Close runs only when the loop finishes; Dispose in the finally block
                            // also closes the connection after an error.
                            conn.Close();
                        }
                        finally
                        {
                            if (conn != null)
                                conn.Dispose();
                        }
                        SetUserSession("ServerUp", "True");
                        return true;
                    // Saves a contract discount: the new start date must come after the previous
                    // period's start, the header is updated by recid, and the detail rows for the
                    // contract and brand are replaced.
                    case "FRMCOMPANYPACTDISC":
                        if (tZipByte1 == null || tZipByte2 == null)
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("未传递有效参数！");
                        }
                        // tZipByte1 holds the contract header and tZipByte2 its detail rows.
                        ConvertDataTableAndList.BaseInforManager.ContractDisc ContractDiscModel = ZipClass.BZipDeCompress<ConvertDataTableAndList.BaseInforManager.ContractDisc>(tZipByte1);
                        dbaServer = ConvertTableAndList.ConvertOleListToDataTable(ZipClass.BZipDeCompress<List<ConvertTableAndList.Item>>(tZipByte2), tFrmName);
                        // test and test1 are declared here and reused by later case sections,
                        // because all sections share one scope.
                        string test = "";
                        string test1 = "";
                        // Finds the latest start date among this company's contracts for the same
                        // brand that begin before the edited contract's stored start date, which
                        // is the previous period.
                        if (!dtWork.ExecuteSQL("select max(effstartdate) as effstartdate from contractdisc where company_id=" + dtWork.addPara(ContractDiscModel.company_id.Trim()) + " and brandname=" + dtWork.addPara(ContractDiscModel.brandname.Trim()) + " and effstartdate<(select effstartdate from contractdisc where recid=" + dtWork.addPara(ContractDiscModel.recid.Trim()) + ")", ref test))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库错误！" + dtWork.Errmsg.ToString().Trim());
                        }
                        // With no earlier period, test stays empty and no date rule applies.
                        if (!string.IsNullOrEmpty(test))
                        {
                            // The new start must be strictly later than that previous start: if it
                            // began on day D, a new start on D is refused and D plus one day
                            // passes. Both values go through DateTime.Parse, so an unparsable date
                            // throws.
                            if (DateTime.Parse(ContractDiscModel.effstartdate.Trim()) <= DateTime.Parse(test))
                            {
                                SetUserSession("ServerUp", "False");
                                throw CapturingError.throwErrMsg("生效日期错误，不能小于上期的失效日期！" + dtWork.Errmsg.ToString().Trim());
                            }
                        }
                        test = "";
                        test1 = "";
                        // Updates the contract header by recid; every value goes through addPara.
                        if (!dtWork.ExecuteSQL("update contractdisc set contractname=" + dtWork.addPara(ContractDiscModel.contractname.Trim()) + ",effstartdate=" + dtWork.addPara(ContractDiscModel.effstartdate.Trim()) + ",effenddate=" + dtWork.addPara(ContractDiscModel.effenddate.Trim()) + ",brandname=" + dtWork.addPara(ContractDiscModel.brandname.Trim()) + ",contractstart=" + dtWork.addPara(ContractDiscModel.contractstart.Trim()) + ",contractend=" + dtWork.addPara(ContractDiscModel.contractend.Trim())
                          + "  where  recid=" + dtWork.addPara(ContractDiscModel.recid.Trim())))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("更新数据失败！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        // Removes the contract's existing detail rows for this brand before
                        // inserting the uploaded ones.
                        if (!dtWork.ExecuteSQL("delete from contractbrandseries where contractid=" + dtWork.addPara(ContractDiscModel.contractid.Trim()) + " and brand_name= " + dtWork.addPara(ContractDiscModel.brandname.Trim())))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("删除原明细数据失败！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        for (int i = 0; i <= dbaServer.Rows.Count - 1; i++)
                        {
                            // Each detail row keeps its own brand_name, series, product, kind and
                            // price discount under the header's contract id.
                            if (!dtWork.ExecuteSQL("insert into contractbrandseries(contractid,brand_name,prodseries_name,product_id,contractkind,pricedisc)  values(" + dtWork.addPara(ContractDiscModel.contractid.Trim()) + "," + dtWork.addPara(dbaServer.Rows[i]["brand_name"].ToString().Trim()) + "," + dtWork.addPara(dbaServer.Rows[i]["prodseries_name"].ToString().Trim()) + "," + dtWork.addPara(dbaServer.Rows[i]["product_id"].ToString().Trim()) + "," + dtWork.addPara(dbaServer.Rows[i]["contractkind"].ToString().Trim()) + "," + dtWork.addPara(dbaServer.Rows[i]["pricedisc"].ToString()) + ")"))
                            {
                                SetUserSession("ServerUp", "False");
                                throw CapturingError.throwErrMsg("插入明细数据失败！" + '\n' + dtWork.Errmsg.Trim());
                            }
                        }
                        SetUserSession("ServerUp", "True");
                        return true;
                    // Replaces the discount terms of one contract and brand in ContractDiscount
                    // with the uploaded rows.
                    case "FRMCONTROCTDISCOUNT":
                        if (tZipByte1 == null || tZipByte2 == null)
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("未传递有效参数！");
                        }
                        ConvertDataTableAndList.BaseInforManager.ContractDisc ContractDiscModel1 = ZipClass.BZipDeCompress<ConvertDataTableAndList.BaseInforManager.ContractDisc>(tZipByte1);
                        dbaServer = ConvertTableAndList.ConvertOleListToDataTable(ZipClass.BZipDeCompress<List<ConvertTableAndList.Item>>(tZipByte2), tFrmName);
                        // test was declared in the contract-discount section above and is assigned
                        // here before use.
                        test = "";
                        // Any existing row for the contract and brand triggers the delete; with
                        // none, the rows are only inserted.
                        if (!dtWork.ExecuteSQL("select *  from ContractDiscount where contract_id='" + ContractDiscModel1.contractid.Trim() + "' and brand='" + ContractDiscModel1.brandname.Trim() + "'", ref test))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库错误！" + dtWork.Errmsg.ToString().Trim());
                        }
                        if (!string.IsNullOrEmpty(test))
                        {
                            if (!dtWork.ExecuteSQL("delete from ContractDiscount where contract_id='" + ContractDiscModel1.contractid.Trim() + "' and brand= '" + ContractDiscModel1.brandname.Trim() + "'"))
                            {
                                SetUserSession("ServerUp", "False");
                                throw CapturingError.throwErrMsg("删除原明细数据失败！" + '\n' + dtWork.Errmsg.Trim());
                            }
                        }

                        for (int i = 0; i < dbaServer.Rows.Count; i++)
                        {

                            // Every value is written as a quoted string; customer_id and
                            // contract_id come from the header, the other eleven columns from the
                            // uploaded row.
                            if (!dtWork.ExecuteSQL("insert into ContractDiscount(customer_id,brand,frame_type,account_type,payment_term,rebate_index,rebate_amount,return_rate,special_clause,discount,remark,contract_id)values('" + ContractDiscModel1.company_id.Trim() + "','" + dbaServer.Rows[i]["brand"].ToString().Trim() + "','" + dbaServer.Rows[i]["frame_type"].ToString().Trim() + "','" + dbaServer.Rows[i]["account_type"].ToString().Trim() + "','" + dbaServer.Rows[i]["payment_term"].ToString().Trim() + "','" + dbaServer.Rows[i]["rebate_index"].ToString().Trim() + "','" + dbaServer.Rows[i]["rebate_amount"].ToString().Trim() + "','" + dbaServer.Rows[i]["return_rate"].ToString().Trim() + "','" + dbaServer.Rows[i]["special_clause"].ToString().Trim() + "','" + dbaServer.Rows[i]["discount"].ToString().Trim() + "','" + dbaServer.Rows[i]["remark"].ToString().Trim() + "','" + ContractDiscModel1.contractid.Trim() + "' )"))
                            {
                                SetUserSession("ServerUp", "False");
                                throw CapturingError.throwErrMsg("插入数据失败！" + '\n' + dtWork.Errmsg.Trim());
                            }
                        }
                        SetUserSession("ServerUp", "True");
                        return true;
                    // Saves a promotion: the header is updated, both detail tables are cleared,
                    // and each uploaded row is re-inserted into one of them.
                    case "FRMCOMPANYPROMODISC":
                        if (tZipByte1 == null || tZipByte2 == null)
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("未传递有效参数！");
                        }
                        ConvertDataTableAndList.BaseInforManager.PromoDisc PromoDiscModel = ZipClass.BZipDeCompress<ConvertDataTableAndList.BaseInforManager.PromoDisc>(tZipByte1);
                        dbaServer = ConvertTableAndList.ConvertOleListToDataTable(ZipClass.BZipDeCompress<List<ConvertTableAndList.Item>>(tZipByte2), tFrmName);
                        // Updates the promotion header by promoid, including its contract and
                        // customer kind.
                        if (!dtWork.ExecuteSQL("update promodisc set promoname='" + PromoDiscModel.promoname.Trim() + "',effstartdate='" + PromoDiscModel.effstartdate.Trim() + "',effenddate='" + PromoDiscModel.effenddate.Trim() + "',contractid='" + PromoDiscModel.contractid.Trim() + "',cumkind='" + PromoDiscModel.cumkind.Trim()
                          + "'  where promoid='" + PromoDiscModel.promoid.Trim() + "'"))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("更新数据失败！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        // Both detail tables are emptied for this promotion before the rows are
                        // written again, so rows missing from the upload are gone afterwards.
                        if (!dtWork.ExecuteSQL("delete from promobrandseries where promoid='" + PromoDiscModel.promoid.Trim() + "' "))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("删除原明细数据失败！" + '\n' + dtWork.Errmsg.Trim());
                        }

                        if (!dtWork.ExecuteSQL("delete from promoareacompany where promoid='" + PromoDiscModel.promoid.Trim() + "' "))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("删除原明细数据失败！" + '\n' + dtWork.Errmsg.Trim());
                        }

                        for (int i = 0; i <= dbaServer.Rows.Count - 1; i++)
                        {
                            // A kindno of "1" marks a brand/series/product discount row; every
                            // other value is treated as an area/company row.
                            if (dbaServer.Rows[i]["kindno"].ToString().Trim() == "1")
                            {
                                // pricedisc is spliced in unquoted as the cell's text.
                                if (!dtWork.ExecuteSQL("insert into promobrandseries(promoid,brand_name,prodseries_name,product_id,pricedisc) values('" + PromoDiscModel.promoid.Trim() + "','" + dbaServer.Rows[i]["brand_name"].ToString().Trim() + "','" + dbaServer.Rows[i]["prodseries_name"].ToString().Trim() + "','" + dbaServer.Rows[i]["product_id"].ToString().Trim() + "'," + dbaServer.Rows[i]["pricedisc"] + ")"))
                                {
                                    SetUserSession("ServerUp", "False");
                                    throw CapturingError.throwErrMsg("插入明细数据失败！" + '\n' + dtWork.Errmsg.Trim());
                                }
                            }
                            else
                            {
                                // city_no must parse as an integer; an empty cell throws
                                // FormatException partway through the loop.
                                if (!dtWork.ExecuteSQL("insert into promoareacompany(promoid,city_id,city_name,company_id,city_no,belonecompany_id) values('" + PromoDiscModel.promoid.Trim() + "','" + dbaServer.Rows[i]["city_id"].ToString().Trim() + "','" + dbaServer.Rows[i]["city_name"].ToString().Trim() + "','" + dbaServer.Rows[i]["company_id"].ToString().Trim() + "'," + int.Parse(dbaServer.Rows[i]["city_no"].ToString().Trim()) + ",'" + dbaServer.Rows[i]["belonecompany_id"].ToString().Trim() + "')"))
                                {
                                    SetUserSession("ServerUp", "False");
                                    throw CapturingError.throwErrMsg("插入明细数据失败！" + '\n' + dtWork.Errmsg.Trim());
                                }
                            }
                        }
                        SetUserSession("ServerUp", "True");
                        return true;
                    // Saves an area's id and name by area_no; the same id and name on another
                    // area_no counts as a duplicate.
                    case "FRMAREA":
                        if (tZipByte1 == null)
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("未传递有效参数！");
                        }
                        ConvertDataTableAndList.BaseInforManager.DownArea DownAreaModel = ZipClass.BZipDeCompress<ConvertDataTableAndList.BaseInforManager.DownArea>(tZipByte1);
                        // Only bb decides the duplicate test here; the boolean result of this
                        // lookup is not read.
                        dtWork.ExecuteSQL(string.Format("select area_id from area where area_id ='{0}' and area_name='{1}' and area_no <> {2}", DownAreaModel.area_id.Trim(), DownAreaModel.area_name.Trim(), DownAreaModel.area_no), ref bb);
                        if (!string.IsNullOrEmpty(bb))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg(DownAreaModel.area_id.Trim() + "，已经存在，请不要重复！");
                        }
                        // area_no is spliced in unquoted as the row key.
                        if (!dtWork.ExecuteSQL(string.Format("update area set area_id = '{0}',area_name= '{1}' where area_no={2}", DownAreaModel.area_id.Trim(), DownAreaModel.area_name.Trim(), DownAreaModel.area_no)))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据更新失败！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        SetUserSession("ServerUp", "True");
                        return true;
                    // Updates a customer's credit: Field1 is the customer, Field2 the lock flag
                    // (quoted) and Field3 the credit standing (unquoted).
                    case "FRMCREDITMANAGE":
                        if (tZipByte1 == null)
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("未传递有效参数！");
                        }
                        ConvertDataTableAndList.CommonSH.CommonData Creditdata = ZipClass.BZipDeCompress<ConvertDataTableAndList.CommonSH.CommonData>(tZipByte1);
                        if (!dtWork.ExecuteSQL(string.Format("update creditManage set isLock='{0}',creditStanding={1} where consumer='{2}'", Creditdata.Field2.Trim(), Creditdata.Field3.Trim(), Creditdata.Field1.Trim())))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据更新失败！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        SetUserSession("ServerUp", "True");
                        return true;
                    // Updates a supplier by recId; job, name and contact are trimmed, while phone,
                    // mobile, fax and address are written as sent.
                    case "FRMSUPPLIER":
                        if (tZipByte1 == null)
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("未传递有效参数！");
                        }
                        ConvertDataTableAndList.BaseInforManager.DownSupplier DownSupplierModel = ZipClass.BZipDeCompress<ConvertDataTableAndList.BaseInforManager.DownSupplier>(tZipByte1);
                        // The object array supplies the format arguments {0} through {7}, with
                        // recid last as the key.
                        if (!dtWork.ExecuteSQL(string.Format("update supplier set job='{0}',supplier_na='{1}',link='{2}',tel='{3}',mobile='{4}',fax='{5}',corpaddr='{6}' where recId={7}", new object[] { DownSupplierModel.job.Trim(), DownSupplierModel.supplier_na.Trim(), DownSupplierModel.link.Trim(), DownSupplierModel.tel, DownSupplierModel.mobile, DownSupplierModel.fax, DownSupplierModel.corpaddr, DownSupplierModel.recid })))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据更新失败！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        SetUserSession("ServerUp", "True");
                        return true;
                    // Updates a stock location's name, phone, address and its ifcalculate flag (1
                    // or 0) by stock_id.
                    case "FRMSTOCK":
                        if (tZipByte1 == null)
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("未传递有效参数！");
                        }
                        ConvertDataTableAndList.BaseInforManager.DownStock DownStockModel = ZipClass.BZipDeCompress<ConvertDataTableAndList.BaseInforManager.DownStock>(tZipByte1);
                        if (!dtWork.ExecuteSQL("update stock set stock_name = '" + DownStockModel.stock_name.Trim() + "',tel = '" + DownStockModel.tel.Trim() + "',addr = '" + DownStockModel.addr.Trim()
                          + "',ifcalculate=" + (DownStockModel.ifcalculate == true ? 1 : 0) + "   where stock_id='" + DownStockModel.stock_id.Trim() + "'"))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据更新失败！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        SetUserSession("ServerUp", "True");
                        return true;
                    // Saves a courier company: aa keeps the old name, the name, phone and contact
                    // together must be unique, and a changed name is copied to the price table.
                    case "FRMEXPRESSCOMPANY":
                        if (tZipByte1 == null)
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("未传递有效参数！");
                        }
                        ConvertDataTableAndList.BaseInforManager.DownExpresscompany DownExpresscompanyModel = ZipClass.BZipDeCompress<ConvertDataTableAndList.BaseInforManager.DownExpresscompany>(tZipByte1);

                        // Reads the stored courier name by recid before the update so that price
                        // rows can be found by it afterwards.
                        if (!dtWork.ExecuteSQL(string.Format("select expressname from expresscompany where recid = {0}", DownExpresscompanyModel.recid), ref aa))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("插入数据失败！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        // A duplicate is another record with the same name, phone and contact
                        // person all together.
                        if (!dtWork.ExecuteSQL(string.Format("select expressname from expresscompany where expressname= '{0}' and expresstel='{1}' and expressman='{2}' and recid<> {3}", DownExpresscompanyModel.expressname.Trim(), DownExpresscompanyModel.expresstel.Trim(), DownExpresscompanyModel.expressman.Trim(), DownExpresscompanyModel.recid), ref bb))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("插入数据失败！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        if (!string.IsNullOrEmpty(bb))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg(DownExpresscompanyModel.expressname.Trim() + "，已经存在，请不要重复！");
                        }
                        if (!dtWork.ExecuteSQL(string.Format("update expresscompany set expressname='{0}',expresstel='{1}',expressman='{2}' where recId={3}", new object[] { DownExpresscompanyModel.expressname.Trim(), DownExpresscompanyModel.expresstel.Trim(), DownExpresscompanyModel.expressman.Trim(), DownExpresscompanyModel.recid })))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据更新失败！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        // aa is compared untrimmed with the trimmed new name, so a stored name
                        // with outer spaces also counts as changed.
                        if (aa != DownExpresscompanyModel.expressname.Trim())
                        {
                            // Price rows are matched by the old name, trimmed.
                            if (!dtWork.ExecuteSQL("update expressprice set expressname='" + DownExpresscompanyModel.expressname.Trim() + "' where  expressname='" + aa.Trim() + "'"))
                            {
                                SetUserSession("ServerUp", "False");
                                throw CapturingError.throwErrMsg("更新物流公司单价设置表失败！" + '\n' + dtWork.Errmsg.Trim());
                            }
                        }
                        SetUserSession("ServerUp", "True");
                        return true;
                    // Updates a mobile-number area by recId in the mobilarea table of the captcha
                    // database, named through its database prefix.
                    case "FRMMOBILAREA":
                        if (tZipByte1 == null)
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("未传递有效参数！");
                        }
                        ConvertDataTableAndList.BaseInforManager.DownMobilarea DownMobilareaModel = ZipClass.BZipDeCompress<ConvertDataTableAndList.BaseInforManager.DownMobilarea>(tZipByte1);
                        // area_id is trimmed and area_name is written as sent.
                        if (!dtWork.ExecuteSQL(string.Format("update captcha..mobilarea set area_id = '{0}',area_name = '{1}' where recId={2}", DownMobilareaModel.area_id.Trim(), DownMobilareaModel.area_name, DownMobilareaModel.recid)))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据更新失败！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        SetUserSession("ServerUp", "True");
                        return true;
                    // Saves a delivery contact: the person, phone, address and company together
                    // must be unique across other records.
                    case "FRMDELIPERSON":
                        if (tZipByte1 == null)
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("未传递有效参数！");
                        }
                        ConvertDataTableAndList.BaseInforManager.DownDeliperson DownDelipersonModel = ZipClass.BZipDeCompress<ConvertDataTableAndList.BaseInforManager.DownDeliperson>(tZipByte1);

                        // The lookup excludes the edited record by recid, so saving it unchanged
                        // passes.
                        if (!dtWork.ExecuteSQL(string.Format("select deliperson from delivery where deliperson= '{0}' and linktel= '{1}' and deliaddr= '{2}' and  company_id= '{3}' and recid <> {4}", DownDelipersonModel.deliperson.Trim(), DownDelipersonModel.linktel.Trim(), DownDelipersonModel.deliaddr.Trim(), DownDelipersonModel.company_id.Trim(), DownDelipersonModel.recid), ref bb))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据查找失败！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        if (!string.IsNullOrEmpty(bb))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg(DownDelipersonModel.deliperson.Trim() + "，收货信息已经存在，请不要重复！");
                        }
                        // Only the person, phone and address are updated; the company link stays
                        // as stored.
                        if (!dtWork.ExecuteSQL(string.Format("update delivery set deliperson = '{0}',linktel = '{1}',deliaddr = '{2}' where recid={3}", new object[] { DownDelipersonModel.deliperson.Trim(), DownDelipersonModel.linktel.Trim(), DownDelipersonModel.deliaddr.Trim(), DownDelipersonModel.recid })))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据更新失败！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        SetUserSession("ServerUp", "True");
                        return true;
                    // Saves price settings: each uploaded row updates the price of the PriceConfig
                    // row with the same KA, compkind, brand_id, glasspflood and year.
                    case "FRMPRICECONFIG":
                        if (tZipByte1 == null)
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("未传递有效参数！");
                        }
                        // The new table is replaced at once by the rows decoded from tZipByte2.
                        dbaLocal = new DataTable(tFrmName);
                        dbaLocal = ConvertTableAndList.ConvertOleListToDataTable(ZipClass.BZipDeCompress<List<ConvertTableAndList.Item>>(tZipByte2), tFrmName);
                        test = "";
                        test1 = "false";
                        for (int i = 0; i <= dbaLocal.Rows.Count - 1; i++)
                        {
                            test = "";
                            test1 = "false";
                            // An empty price cell writes NULL and a filled one writes the value
                            // unquoted; for price "120" the statement begins "update PriceConfig
                            // set price = 120".
                            if (!string.IsNullOrEmpty(dbaLocal.Rows[i]["price"].ToString().Trim()))
                            {
                                if (test1 == "false")
                                {
                                    test = test + "price = " + dbaLocal.Rows[i]["price"].ToString().Trim() + "";
                                    test1 = "true";
                                }
                                else
                                {
                                    test = test + ", price  = " + dbaLocal.Rows[i]["price"].ToString().Trim() + "";
                                }
                            }
                            else
                            {
                                if (test1 == "false")
                                {
                                    test = test + " price  = NULL";
                                    test1 = "true";
                                }
                                else
                                {
                                    test = test + ", price  = NULL";
                                }
                            }

                            if (test != "")
                            {
                                // All five key columns are quoted strings taken from the same row.
                                test = "update PriceConfig set " + test + " where KA='" + dbaLocal.Rows[i]["KA"].ToString().Trim() + "' and compkind='" + dbaLocal.Rows[i]["compkind"].ToString().Trim() + "' and brand_id='" + dbaLocal.Rows[i]["brand_id"].ToString().Trim() + "' and glasspflood ='" + dbaLocal.Rows[i]["glasspflood"].ToString().Trim() + "' and year='" + dbaLocal.Rows[i]["year"].ToString().Trim() + "'";
                                if (!dtWork.ExecuteSQL(test))
                                {
                                    SetUserSession("ServerUp", "False");
                                    throw CapturingError.throwErrMsg("保存失败！" + '\n' + dtWork.Errmsg.Trim());
                                }
                            }
                        }
                        SetUserSession("ServerUp", "True");
                        return true;
                    // Updates the opening stock quantity and price for one stock type, company and
                    // brand; both numbers are spliced in unquoted.
                    case "FRMSTORAGEINSOPEN":
                        if (tZipByte1 == null)
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("未传递有效参数！");
                        }
                        ConvertDataTableAndList.BaseInforManager.AccountOpenStorage StorageInsOpen = ZipClass.BZipDeCompress<ConvertDataTableAndList.BaseInforManager.AccountOpenStorage>(tZipByte1);
                        if (!dtWork.ExecuteSQL("update AccountOpenStorage set sqty=" + StorageInsOpen.sqty + ",sprice=" + StorageInsOpen.sprice + " where stype='" + StorageInsOpen.stype.Trim() + "' and company_id ='" + StorageInsOpen.company_id.Trim() + "' and brand_id='" + StorageInsOpen.brand_id.Trim() + "'"))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据更新失败！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        SetUserSession("ServerUp", "True");
                        return true;
                    // Updates the bank certificate of an opening bill, found by its delivery note
                    // number.
                    case "FRMVATBILLINAOPEN":
                        if (tZipByte1 == null)
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("未传递有效参数！");
                        }
                        ConvertDataTableAndList.BaseInforManager.AccountOpenBill VatBillingOpen = ZipClass.BZipDeCompress<ConvertDataTableAndList.BaseInforManager.AccountOpenBill>(tZipByte1);
                        if (!dtWork.ExecuteSQL("update AccountOpenBill set BankCertificate='" + VatBillingOpen.bankCertificate.ToString() + "' where peigoodlno='" + VatBillingOpen.peigoodlno.Trim() + "'"))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据更新失败！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        SetUserSession("ServerUp", "True");
                        return true;
                    // Updates an opening receipt by recid; the date is written as yyyy-MM-dd and
                    // the amount as a quoted string.
                    case "FRMGATHERINGINAOPEN":
                        if (tZipByte1 == null)
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("未传递有效参数！");
                        }
                        ConvertDataTableAndList.BaseInforManager.AccountOpenGetherRecord GetherInsOpen = ZipClass.BZipDeCompress<ConvertDataTableAndList.BaseInforManager.AccountOpenGetherRecord>(tZipByte1);
                        if (!dtWork.ExecuteSQL("update AccountOpenGetherRecord set company_id='" + GetherInsOpen.company_id.Trim() + "' , getherDate='" + GetherInsOpen.getherDate.ToString("yyyy-MM-dd") + "' , getherprice='" + GetherInsOpen.getherprice + "' where recid= " + GetherInsOpen.recid))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据更新失败！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        SetUserSession("ServerUp", "True");
                        return true;
                    // Imports salary rows: each row is updated or inserted in Salary by Year,
                    // Month and NO, and a Logs row of type 'Salary' for the same key is marked
                    // '已导入' (imported).
                    case "FRMSALARY_UPLOAD":
                        if (tZipByte1 == null)
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("未传递有效参数！");
                        }
                        // The rows come from tZipByte2; their column names are used directly as
                        // Salary column names.
                        dbaLocal = new DataTable(tFrmName);
                        dbaLocal = ConvertTableAndList.ConvertOleListToDataTable(ZipClass.BZipDeCompress<List<ConvertTableAndList.Item>>(tZipByte2), tFrmName);
                        test = "";
                        test1 = "";
                        for (int i = 0; i <= dbaLocal.Rows.Count - 1; i++)
                        {
                            test = "";
                            // Looks for a Salary row with this row's year, month and number; the
                            // result decides between update and insert.
                            test1 = "select * from Salary where Year=" + dtWork.addPara(dbaLocal.Rows[i]["Year"].ToString().Trim()) + " and Month=" + dtWork.addPara(dbaLocal.Rows[i]["Month"].ToString().Trim()) + " and NO=" + dtWork.addPara(dbaLocal.Rows[i]["NO"].ToString().Trim());
                            if (!dtWork.GetDataSet(test1, tFrmName, ref dsTemp))
                            {
                                SetUserSession("ServerUp", "False");
                                throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                            }
                            aa = "";
                            // For an existing row every uploaded column is set, including the
                            // three key columns, which keep their values.
                            if (dsTemp.Tables[0].Rows.Count > 0)
                            {
                                for (int j = 0; j <= dbaLocal.Columns.Count - 1; j++)
                                {
                                    // checkSqlText is run on each column name with the "=" mark
                                    // before that name goes into the SQL; its return value is not
                                    // used.
                                    new SeekConditionParament { Fieldname = dbaLocal.Columns[j].ColumnName, Mark = "=" }.checkSqlText();
                                    if (test == "")
                                    {
                                        test = dbaLocal.Columns[j].ColumnName + " = " + dtWork.addPara(dbaLocal.Rows[i][dbaLocal.Columns[j].ColumnName].ToString().Trim());
                                    }
                                    else
                                    {
                                        test = test + "," + dbaLocal.Columns[j].ColumnName + " = " + dtWork.addPara(dbaLocal.Rows[i][dbaLocal.Columns[j].ColumnName].ToString().Trim());
                                    }
                                }
                                // With columns Year, Month, NO and Amount, the statement reads
                                // "update Salary set Year = …, Month = …, NO = …, Amount = … where
                                // Year=… and Month=… and NO=…".
                                test = "update Salary set " + test + " where Year=" + dtWork.addPara(dbaLocal.Rows[i]["Year"].ToString().Trim()) + " and Month=" + dtWork.addPara(dbaLocal.Rows[i]["Month"].ToString().Trim()) + " and NO=" + dtWork.addPara(dbaLocal.Rows[i]["NO"].ToString().Trim());
                            }
                            else
                            {
                                // The insert names no columns, so the uploaded columns must match
                                // Salary's columns in number and order.
                                for (int j = 0; j <= dbaLocal.Columns.Count - 1; j++)
                                {
                                    aa = aa + "|" + dbaLocal.Columns[j].ColumnName + ":" + dbaLocal.Rows[i][j].ToString().Trim();
                                    if (test == "")
                                    {
                                        test = dtWork.addPara(dbaLocal.Rows[i][j].ToString().Trim());
                                    }
                                    else
                                    {
                                        test = test + "," + dtWork.addPara(dbaLocal.Rows[i][j].ToString().Trim());
                                    }
                                }
                                test = "insert into Salary values (" + test + ")";
                            }

                            if (!dtWork.ExecuteSQL(test))
                            {
                                SetUserSession("ServerUp", "False");
                                throw CapturingError.throwErrMsg("保存失败！" + '\n' + dtWork.Errmsg.Trim());
                            }

                            // Log rows keep the year in content3, the month in content4 and the
                            // number in content5.
                            test1 = "select * from Logs where TypeNo='Salary'and  content3=" + dtWork.addPara(dbaLocal.Rows[i]["Year"].ToString().Trim()) + " and content4=" + dtWork.addPara(dbaLocal.Rows[i]["Month"].ToString().Trim()) + " and content5=" + dtWork.addPara(dbaLocal.Rows[i]["NO"].ToString().Trim());
                            if (!dtWork.GetDataSet(test1, tFrmName, ref dsTemp))
                            {
                                SetUserSession("ServerUp", "False");
                                throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                            }
                            // No log row yet means one is inserted with the current time and
                            // content1 '已导入'; otherwise content1 of the existing rows is set to
                            // it.
                            if (dsTemp.Tables[0].Rows.Count == 0)
                            {
                                test = "insert into Logs (TypeNo,RecordDateTime,content1,content3,content4,content5) values ('Salary','" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "','已导入'," + dtWork.addPara(dbaLocal.Rows[i]["Year"].ToString().Trim()) + "," + dtWork.addPara(dbaLocal.Rows[i]["Month"].ToString().Trim()) + "," + dtWork.addPara(dbaLocal.Rows[i]["NO"].ToString().Trim()) + ")";
                                if (!dtWork.ExecuteSQL(test))
                                {
                                    SetUserSession("ServerUp", "False");
                                    throw CapturingError.throwErrMsg("保存失败！" + '\n' + dtWork.Errmsg.Trim());
                                }
                            }
                            else
                            {
                                test = "update  Logs set content1='已导入' where  TypeNo='Salary'and  content3=" + dtWork.addPara(dbaLocal.Rows[i]["Year"].ToString().Trim()) + " and content4=" + dtWork.addPara(dbaLocal.Rows[i]["Month"].ToString().Trim()) + " and content5=" + dtWork.addPara(dbaLocal.Rows[i]["NO"].ToString().Trim());
                                if (!dtWork.ExecuteSQL(test))
                                {
                                    SetUserSession("ServerUp", "False");
                                    throw CapturingError.throwErrMsg("保存失败！" + '\n' + dtWork.Errmsg.Trim());
                                }
                            }
                        }
                        SetUserSession("ServerUp", "True");
                        return true;
                    // Imports commission rows: every Commision row for the first row's year and
                    // month is deleted, the uploaded rows are inserted, and a Salary log per
                    // person records how many commission rows that person now has.
                    case "FRMCOMMISION_UPLOAD":
                        DataSet dsCommision = new DataSet();
                        if (tZipByte1 == null)
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("未传递有效参数！");
                        }
                        dbaLocal = new DataTable(tFrmName);
                        dbaLocal = ConvertTableAndList.ConvertOleListToDataTable(ZipClass.BZipDeCompress<List<ConvertTableAndList.Item>>(tZipByte2), tFrmName);
                        test = "";
                        test1 = "";
                        // The delete uses only row 0's year and month, so an upload that spans
                        // several months clears just the first one.
                        if (dbaLocal.Rows.Count > 0)
                        {
                            test1 = "select * from Commision where Year='" + dbaLocal.Rows[0]["Year"].ToString().Trim() + "' and Month='" + dbaLocal.Rows[0]["Month"].ToString().Trim() + "'";
                            if (!dtWork.GetDataSet(test1, tFrmName, ref dsTemp))
                            {
                                SetUserSession("ServerUp", "False");
                                throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                            }
                            if (dsTemp.Tables[0].Rows.Count > 0)
                            {
                                // The delete is sent through GetDataSet and is only run when the
                                // preceding select found rows.
                                if (!dtWork.GetDataSet("delete from Commision where Year='" + dbaLocal.Rows[0]["Year"].ToString().Trim() + "' and Month='" + dbaLocal.Rows[0]["Month"].ToString().Trim() + "'", tFrmName, ref dsTemp))
                                {
                                    SetUserSession("ServerUp", "False");
                                    throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                                }
                            }
                        }
                        for (int i = 0; i <= dbaLocal.Rows.Count - 1; i++)
                        {
                            test = "";
                            // All values are quoted strings in column order, and the insert names
                            // no columns, so the upload must match Commision's column layout.
                            for (int j = 0; j <= dbaLocal.Columns.Count - 1; j++)
                            {
                                if (test == "")
                                {
                                    test = "'" + dbaLocal.Rows[i][j].ToString().Trim() + "'";
                                }
                                else
                                {
                                    test = test + ",'" + dbaLocal.Rows[i][j].ToString().Trim() + "'";
                                }
                            }
                            test = "insert into Commision values (" + test + ")";

                            if (!dtWork.ExecuteSQL(test))
                            {
                                SetUserSession("ServerUp", "False");
                                throw CapturingError.throwErrMsg("保存失败！" + '\n' + dtWork.Errmsg.Trim());
                            }
                            // Looks up this person's Salary log row and, separately, counts the
                            // commission rows now stored for the same year, month and number.
                            test1 = "select * from Logs where TypeNo='Salary'and  content3='" + dbaLocal.Rows[i]["Year"].ToString().Trim() + "' and content4='" + dbaLocal.Rows[i]["Month"].ToString().Trim() + "' and content5='" + dbaLocal.Rows[i]["NO"].ToString().Trim() + "'";
                            if (!dtWork.GetDataSet(test1, tFrmName, ref dsTemp))
                            {
                                SetUserSession("ServerUp", "False");
                                throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                            }
                            if (!dtWork.GetDataSet("select * from Commision where Year='" + dbaLocal.Rows[i]["Year"].ToString().Trim() + "' and Month='" + dbaLocal.Rows[i]["Month"].ToString().Trim() + "' and NO='" + dbaLocal.Rows[i]["NO"].ToString().Trim() + "'", tFrmName, ref dsCommision))
                            {
                                SetUserSession("ServerUp", "False");
                                throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                            }
                            if (dsTemp.Tables[0].Rows.Count == 0)
                            {
                                // content2 records the count, so three stored rows give '已导入记录：3条'
                                // (3 records imported); repeated rows for one person update the
                                // same log with the current count.
                                test = "insert into Logs (TypeNo,RecordDateTime,content2,content3,content4,content5) values ('Salary','" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "','已导入记录：" + dsCommision.Tables[0].Rows.Count + "条','" + dbaLocal.Rows[i]["Year"].ToString().Trim() + "','" + dbaLocal.Rows[i]["Month"].ToString().Trim() + "','" + dbaLocal.Rows[i]["NO"].ToString().Trim() + "')";
                                if (!dtWork.ExecuteSQL(test))
                                {
                                    SetUserSession("ServerUp", "False");
                                    throw CapturingError.throwErrMsg("保存失败！" + '\n' + dtWork.Errmsg.Trim());
                                }
                            }
                            else
                            {
                                test = "update  Logs set content2='已导入记录：" + dsCommision.Tables[0].Rows.Count + "条' where  TypeNo='Salary'and  content3='" + dbaLocal.Rows[i]["Year"].ToString().Trim() + "' and content4='" + dbaLocal.Rows[i]["Month"].ToString().Trim() + "' and content5='" + dbaLocal.Rows[i]["NO"].ToString().Trim() + "'";
                                if (!dtWork.ExecuteSQL(test))
                                {
                                    SetUserSession("ServerUp", "False");
                                    throw CapturingError.throwErrMsg("保存失败！" + '\n' + dtWork.Errmsg.Trim());
                                }
                            }
                        }
                        SetUserSession("ServerUp", "True");
                        return true;

                    // Marks salary logs as sent by setting Tigger1 to 1; tZipByte1 is decoded
                    // without a null check, so a missing payload fails in the decoder and the
                    // catch reports it.
                    case "FRMSALARY_SEND":
                        ConvertDataTableAndList.CommonSH.CommonData CommonData = ZipClass.BZipDeCompress<ConvertDataTableAndList.CommonSH.CommonData>(tZipByte1);
                        // Field1 "All" marks every imported log (content1 not empty) for the year
                        // in Field2 and month in Field3; any other value marks only the logs
                        // listed in tZipByte2.
                        if (CommonData.Field1.ToString() == "All")
                        {
                            test = "update  Logs set Tigger1=1  where  TypeNo='Salary' and content1<>'' and content3='" + CommonData.Field2.ToString() + "' and content4='" + CommonData.Field3.ToString() + "'";
                            if (!dtWork.ExecuteSQL(test))
                            {
                                SetUserSession("ServerUp", "False");
                                throw CapturingError.throwErrMsg("保存失败！" + '\n' + dtWork.Errmsg.Trim());
                            }
                        }
                        else
                        {
                            dbaLocal = new DataTable(tFrmName);
                            dbaLocal = ConvertTableAndList.ConvertOleListToDataTable(ZipClass.BZipDeCompress<List<ConvertTableAndList.Item>>(tZipByte2), tFrmName);
                            if (dbaLocal.Rows.Count > 0)
                            {
                                foreach (DataRow dss in dbaLocal.Rows)
                                {
                                    // Each listed row names its log by content3, content4 and
                                    // content5.
                                    test = "update  Logs set Tigger1=1 where  TypeNo='Salary'and  content3='" + dss["content3"].ToString().Trim() + "' and content4='" + dss["content4"].ToString().Trim() + "' and content5='" + dss["content5"].ToString().Trim() + "'";
                                    if (!dtWork.ExecuteSQL(test))
                                    {
                                        SetUserSession("ServerUp", "False");
                                        throw CapturingError.throwErrMsg("保存失败！" + '\n' + dtWork.Errmsg.Trim());
                                    }
                                }
                            }
                        }
                        SetUserSession("ServerUp", "True");
                        return true;
                    // Saves a credit allocation rule: Field1 to Field5 are brand, store kind,
                    // store level, average unit price and standard display count, and Field6 is
                    // the recid.
                    case "FRMCREDITBASICALLOCIT":
                        if (tZipByte1 == null)
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("未传递有效参数！");
                        }
                        ConvertDataTableAndList.CommonSH.CommonData CreditBasicAllocitData = ZipClass.BZipDeCompress<ConvertDataTableAndList.CommonSH.CommonData>(tZipByte1);
                        // A row that already has all five values counts as a duplicate; the lookup
                        // does not filter by recid.
                        if (!dtWork.ExecuteSQL("select * from CreditBasicAllocat where CooperativeBrand = '" + CreditBasicAllocitData.Field1.Trim() + "'" + "and StoreKind = '" + CreditBasicAllocitData.Field2.Trim() + "'" + "and StoreLevel = '" + CreditBasicAllocitData.Field3.Trim() + "'" + "and StandardShowNum = '" + CreditBasicAllocitData.Field5.Trim() + "'" + "and AverUnitPrice = '" + CreditBasicAllocitData.Field4.Trim() + "'", ref bb))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        if (!string.IsNullOrEmpty(bb))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据已经存在，请不要重复添加！");
                        }

                        // The recid from Field6 is spliced in unquoted as the key.
                        if (!dtWork.ExecuteSQL(string.Format("update CreditBasicAllocat set CooperativeBrand = '{0}',StoreKind='{1}',StoreLevel = '{2}',AverUnitPrice = '{3}',StandardShowNum = '{4}' where recid={5}", CreditBasicAllocitData.Field1.Trim(), CreditBasicAllocitData.Field2.Trim(), CreditBasicAllocitData.Field3.Trim(), CreditBasicAllocitData.Field4.Trim(), CreditBasicAllocitData.Field5.Trim(), CreditBasicAllocitData.Field6.Trim())))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("更新订单数据失败！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        SetUserSession("ServerUp", "True");
                        return true;
                    // Saves a commission setting by recid; salesNo is written to salesID and
                    // saleSbalance unquoted.
                    case "FRMCOMMISSIONSET":
                        if (tZipByte1 == null)
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("未传递有效参数！");
                        }
                        ConvertDataTableAndList.BaseInforManager.CommissionSet CommissionSets = ZipClass.BZipDeCompress<ConvertDataTableAndList.BaseInforManager.CommissionSet>(tZipByte1);

                        if (!dtWork.ExecuteSQL(string.Format("update commissionSet set startdate = '{0}',enddate='{1}',companyType='{2}',IsNewArea = '{3}',brand = '{4}',glassName='{5}',areaName = '{6}',salesType='{7}',salesID='{8}', saleSbalance={9}  where recid={10}", CommissionSets.startdate.Trim(), CommissionSets.enddate.Trim(), CommissionSets.companyType.Trim(), CommissionSets.isNewArea.Trim(), CommissionSets.brand.Trim(), CommissionSets.glassName.Trim(), CommissionSets.areaName.Trim(), CommissionSets.salesType.Trim(), CommissionSets.salesNo.ToString(), CommissionSets.saleSbalance.ToString(), CommissionSets.recid.ToString())))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("更新订单数据失败！" + '\n' + dtWork.Errmsg.Trim());
                        }
                        SetUserSession("ServerUp", "True");
                        return true;
                    // Updates products in bulk from rows with product_id, productPrice,
                    // glassesBox, publishYM and seriesName; only non-empty cells are written, and
                    // rows without a product id are skipped.
                    case "FRMPRODUCTPDUPDATE":
                        dtbTemp = new DataTable();
                        string[] tmp = new string[5];
                        string tmpsql = "";
                        dtbTemp = ConvertTableAndList.ConvertOleListToDataTable(ZipClass.BZipDeCompress<List<ConvertTableAndList.Item>>(tZipByte2), tFrmName);
                        for (int i = 0; i < dtbTemp.Rows.Count; i++)
                        {
                            tmp[0] = dtbTemp.Rows[i]["product_id"].ToString();
                            tmp[1] = dtbTemp.Rows[i]["productPrice"].ToString();
                            tmp[2] = dtbTemp.Rows[i]["glassesBox"].ToString();
                            tmp[3] = dtbTemp.Rows[i]["publishYM"].ToString();
                            tmp[4] = dtbTemp.Rows[i]["seriesName"].ToString();
                            if (tmp[0] != "")
                            {
                                // "set brand_id=brand_id" changes nothing but keeps the SET list
                                // from being empty, so each optional part can begin with a comma.
                                // A row with only product_id P1 and price 99 gives "update product
                                // set brand_id=brand_id  ,price = … where product_id=…" with both
                                // values passed through addPara.
                                tmpsql = "update product set brand_id=brand_id " + ((tmp[3] != "") ? " ,productyear = " + dtWork.addPara(tmp[3]) : "") + ((tmp[2] != "") ? " ,mirrorboxid = " + dtWork.addPara(tmp[2]) : "") + ((tmp[1] != "") ? " ,price = " + dtWork.addPara(tmp[1]) : "") + ((tmp[4] != "") ? " ,prodseries_name = " + dtWork.addPara(tmp[4]) : "") + " where product_id=" + dtWork.addPara(tmp[0]);
                                // string.Format with no arguments returns the text unchanged
                                // unless it contains braces.
                                if (!dtWork.ExecuteSQL(string.Format(tmpsql)))
                                {
                                    SetUserSession("ServerUp", "False");
                                    throw CapturingError.throwErrMsg("更新数据失败！" + '\n' + dtWork.Errmsg.Trim() + "  " + tmpsql);
                                }
                            }
                        }
                        // This section returns without recording ServerUp as True, so the session
                        // keeps its earlier value.
                        return true;
                    // Sets ProductType1 on each listed product and adds a history row recording
                    // who made the change (Field1 of tZipByte1) and when.
                    case "FRMPRODUCTTYPE1UPDATE":
                        dtbTemp = new DataTable();
                        string productID = "";
                        string productType1 = "";
                        string sql = "";
                        ConvertDataTableAndList.CommonSH.CommonData dataDpress = ZipClass.BZipDeCompress<ConvertDataTableAndList.CommonSH.CommonData>(tZipByte1);
                        dtbTemp = ConvertTableAndList.ConvertOleListToDataTable(ZipClass.BZipDeCompress<List<ConvertTableAndList.Item>>(tZipByte2), tFrmName);
                        for (int i = 0; i < dtbTemp.Rows.Count; i++)
                        {
                            productID = dtbTemp.Rows[i]["productID"].ToString();
                            productType1 = dtbTemp.Rows[i]["productType1"].ToString();
                            // Values are quoted directly; the error message names the product that
                            // failed.
                            sql = "update product set ProductType1 = '" + productType1 + "' where product_id='" + productID + "'";
                            if (!dtWork.ExecuteSQL(string.Format(sql)))
                            {
                                SetUserSession("ServerUp", "False");
                                throw CapturingError.throwErrMsg(productID + "物料,更新数据失败！" + '\n' + dtWork.Errmsg.Trim());
                            }
                            sql = "insert into productType1history(productID,creator,creatorDate,productTyp1) values('{0}','{1}','{2}','{3}')";
                            // The history date is DateTime.Now.ToShortDateString(), whose format
                            // follows the server's culture settings.
                            sql = string.Format(sql, new string[] { productID, dataDpress.Field1, DateTime.Now.ToShortDateString(), productType1 });
                            if (!dtWork.ExecuteSQL(string.Format(sql)))
                            {
                                SetUserSession("ServerUp", "False");
                                throw CapturingError.throwErrMsg(productID + "物料的历史记录创建失败,更新数据失败！" + '\n' + dtWork.Errmsg.Trim() + "--" + sql);
                            }
                        }
                        // Like the bulk price update, this returns without recording ServerUp.
                        return true;
                    // Updates producttype, designrt and profitrt per product, writing only the
                    // cells that are filled; the seven branches cover every combination in which
                    // at least one is filled, and a row with all three empty is skipped.
                    case "FRMPRODUCTPD":
                        DataTable dbaProds = new DataTable();
                        string[] tmpProd = new string[4];
                        dbaProds = ConvertTableAndList.ConvertOleListToDataTable(ZipClass.BZipDeCompress<List<ConvertTableAndList.Item>>(tZipByte2), tFrmName);
                        for (int i = 0; i < dbaProds.Rows.Count; i++)
                        {
                            tmpProd[0] = dbaProds.Rows[i]["product_id"].ToString();
                            tmpProd[1] = dbaProds.Rows[i]["producttype"].ToString();
                            tmpProd[2] = dbaProds.Rows[i]["designrt"].ToString();
                            tmpProd[3] = dbaProds.Rows[i]["profitrt"].ToString();
                            // For example producttype "A", designrt "" and profitrt "5" match
                            // neither of the first two branches and reach the third, which writes
                            // producttype and profitrt only.
                            if (tmpProd[1] != "" && tmpProd[2] != "" && tmpProd[3] != "")
                            {
                                if (!dtWork.ExecuteSQL(string.Format("update product set producttype = '{0}' ,designrt='{1}', profitrt = '{2}' where product_id='{3}'", tmpProd[1], tmpProd[2], tmpProd[3], tmpProd[0])))
                                {
                                    SetUserSession("ServerUp", "False");
                                    throw CapturingError.throwErrMsg("更新数据失败！" + '\n' + dtWork.Errmsg.Trim());
                                }
                            }
                            else if (tmpProd[1] != "" && tmpProd[2] != "" && tmpProd[3] == "")
                            {
                                if (!dtWork.ExecuteSQL(string.Format("update product set producttype = '{0}' , designrt='{1}' where product_id='{2}'", tmpProd[1], tmpProd[2], tmpProd[0])))
                                {
                                    SetUserSession("ServerUp", "False");
                                    throw CapturingError.throwErrMsg("更新数据失败！" + '\n' + dtWork.Errmsg.Trim());
                                }
                            }
                            else if (tmpProd[1] != "" && tmpProd[2] == "" && tmpProd[3] != "")
                            {
                                if (!dtWork.ExecuteSQL(string.Format("update product set producttype = '{0}' , profitrt = '{1}' where product_id='{2}'", tmpProd[1], tmpProd[3], tmpProd[0])))
                                {
                                    SetUserSession("ServerUp", "False");
                                    throw CapturingError.throwErrMsg("更新数据失败！" + '\n' + dtWork.Errmsg.Trim());
                                }
                            }
                            else if (tmpProd[1] == "" && tmpProd[2] != "" && tmpProd[3] != "")
                            {
                                if (!dtWork.ExecuteSQL(string.Format("update product set designrt='{0}', profitrt = '{1}' where product_id='{2}'", tmpProd[2], tmpProd[3], tmpProd[0])))
                                {
                                    SetUserSession("ServerUp", "False");
                                    throw CapturingError.throwErrMsg("更新数据失败！" + '\n' + dtWork.Errmsg.Trim());
                                }
                            }
                            else if (tmpProd[1] != "" && tmpProd[2] == "" && tmpProd[3] == "")
                            {
                                if (!dtWork.ExecuteSQL(string.Format("update product set producttype = '{0}' where product_id='{1}'", tmpProd[1], tmpProd[0])))
                                {
                                    SetUserSession("ServerUp", "False");
                                    throw CapturingError.throwErrMsg("更新数据失败！" + '\n' + dtWork.Errmsg.Trim());
                                }
                            }
                            else if (tmpProd[1] == "" && tmpProd[2] == "" && tmpProd[3] != "")
                            {
                                if (!dtWork.ExecuteSQL(string.Format("update product set  profitrt = '{0}' where product_id='{1}'", tmpProd[3], tmpProd[0])))
                                {
                                    SetUserSession("ServerUp", "False");
                                    throw CapturingError.throwErrMsg("更新数据失败！" + '\n' + dtWork.Errmsg.Trim());
                                }
                            }
                            else if (tmpProd[1] == "" && tmpProd[2] != "" && tmpProd[3] == "")
                            {
                                if (!dtWork.ExecuteSQL(string.Format("update product set  designrt='{0}'  where product_id='{1}'", tmpProd[2], tmpProd[0])))
                                {
                                    SetUserSession("ServerUp", "False");
                                    throw CapturingError.throwErrMsg("更新数据失败！" + '\n' + dtWork.Errmsg.Trim());
                                }
                            }
                        }
                        // No ServerUp update happens on this success path either.
                        return true;
                    // Updates company rows in bulk from uploaded spreadsheet rows, one update per
                    // row keyed by company_id, with no compkind condition.
                    case "FRMCOMPANYDATAUP":
                        if (tZipByte2 == null)
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("未传递有效参数！");
                        }
                        dbaLocal = new DataTable();
                        dbaLocal = ConvertTableAndList.ConvertOleListToDataTable(ZipClass.BZipDeCompress<List<ConvertTableAndList.Item>>(tZipByte2), tFrmName);
                        for (int i = 0; i < dbaLocal.Rows.Count; i++)
                        {
                            // Text flags equal to '是' (yes) become 1, anything else 0, written in
                            // quotes. registercapital, storesnub and company_h must parse as
                            // decimals, and an empty cell throws FormatException. accountdate is
                            // set to today's date, not to an uploaded value.
                            if (!dtWork.ExecuteSQL("update company set company_na='" + dbaLocal.Rows[i]["company_na"].ToString().Trim() + "',Latentcompany_id='" + dbaLocal.Rows[i]["Latentcompany_id"].ToString().Trim() + "',latentcompany_name='" + dbaLocal.Rows[i]["latentcompany_name"].ToString().Trim() + "',sale_name='" + dbaLocal.Rows[i]["sale_name"].ToString().Trim() + "' ,intercondition='" + dbaLocal.Rows[i]["intercondition"].ToString().Trim() + "',cumspec='" + dbaLocal.Rows[i]["cumspec"].ToString().Trim() + "', representative='" + dbaLocal.Rows[i]["representative"].ToString().Trim() + "',registercapital=" + decimal.Parse(dbaLocal.Rows[i]["registercapital"].ToString().Trim())
                                + ",registeraddr='" + dbaLocal.Rows[i]["registeraddr"].ToString().Trim() + "',depositbank='" + dbaLocal.Rows[i]["depositbank"].ToString().Trim() + "',invoicekind='" + dbaLocal.Rows[i]["invoicekind"].ToString().Trim() + "',dutyparagraph='" + dbaLocal.Rows[i]["dutyparagraph"].ToString().Trim() + "',tel='" + dbaLocal.Rows[i]["tel"].ToString().Trim() + "',fax='" + dbaLocal.Rows[i]["fax"].ToString().Trim() + "',link='" + dbaLocal.Rows[i]["link"].ToString().Trim() + "',job='" + dbaLocal.Rows[i]["job"].ToString().Trim() + "',mobile='" + dbaLocal.Rows[i]["mobile"].ToString().Trim()
                                + "',MobileSend='" + dbaLocal.Rows[i]["MobileSend"].ToString().Trim() + "',EnableMobileSend='" + (dbaLocal.Rows[i]["EnableMobileSend"].ToString().Trim() == "是" ? 1 : 0) + "',EmailSend='" + dbaLocal.Rows[i]["EmailSend"].ToString().Trim() + "',EnableEmailSend='" + (dbaLocal.Rows[i]["EnableEmailSend"].ToString().Trim() == "是" ? 1 : 0) + "',EnableEmailSend1='" + (dbaLocal.Rows[i]["EnableEmailSend1"].ToString().Trim() == "是" ? 1 : 0) + "',EmailSend1='" + dbaLocal.Rows[i]["EmailSend1"].ToString().Trim() + "',deliverypriority='" + dbaLocal.Rows[i]["deliverypriority"].ToString().Trim()
                                + "',searchkeywords='" + dbaLocal.Rows[i]["searchkeywords"].ToString().Trim() + "',storesnub=" + decimal.Parse(dbaLocal.Rows[i]["storesnub"].ToString().Trim()) + ",cumtype='" + dbaLocal.Rows[i]["cumtype"].ToString().Trim() + "',kacum='" + dbaLocal.Rows[i]["kacum"].ToString().Trim() + "',ifwinning='" + (dbaLocal.Rows[i]["ifwinning"].ToString().Trim() == "是" ? 1 : 0) + "' ,salesgrade='" + dbaLocal.Rows[i]["salesgrade"].ToString().Trim()
                                + "', brand_name='" + dbaLocal.Rows[i]["brand_name"].ToString().Trim() + "',corpaddr='" + dbaLocal.Rows[i]["corpaddr"].ToString().Trim() + "',memo1='" + dbaLocal.Rows[i]["memo1"].ToString().Trim() + "',accountdate='" + (DateTime.Now.Date).ToString("yyyy-MM-dd") + "',company_h=" + decimal.Parse(dbaLocal.Rows[i]["company_h"].ToString().Trim()) + ",provice_name='" + dbaLocal.Rows[i]["provice_name"].ToString().Trim()
                                + "',area_name='" + dbaLocal.Rows[i]["area_name"].ToString().Trim() + "',beat_name='" + dbaLocal.Rows[i]["beat_name"].ToString().Trim() + "',evaluate='" + dbaLocal.Rows[i]["evaluate"].ToString().Trim() + "',creditLevel='" + dbaLocal.Rows[i]["creditLevel"].ToString().Trim() + "',CompanyType='" + dbaLocal.Rows[i]["CompanyType"].ToString().Trim() + "',empLast='" + dbaLocal.Rows[i]["empLast"].ToString().Trim() + "'"
                                + ",DeliveryFormat='" + dbaLocal.Rows[i]["DeliveryFormat"].ToString().Trim() + "',DeliveryPrintFormat='" + dbaLocal.Rows[i]["DeliveryPrintFormat"].ToString().Trim() + "',ReturnFormat='" + dbaLocal.Rows[i]["ReturnFormat"].ToString().Trim() + "',companyclass='" + dbaLocal.Rows[i]["companyclass"].ToString().Trim() + "',sale_id='" + dbaLocal.Rows[i]["sale_id"].ToString().Trim() + "'"
                                + " where company_id='" + dbaLocal.Rows[i]["company_id"].ToString().Trim() + "'"))
                            {
                                SetUserSession("ServerUp", "False");
                                throw CapturingError.throwErrMsg("数据更新失败！" + '\n' + dtWork.Errmsg.Trim());
                            }
                        }

                        // Rows saved before a failing row stay saved, because each row is a
                        // separate statement.
                        SetUserSession("ServerUp", "True");
                        return true;
                }
                #endregion
            }
            catch (System.Exception ex)
            {
                // Every exception, including those the case sections already built with
                // CapturingError, is rethrown through throwErrMsg with only its trimmed message,
                // so the original exception type and stack are not passed on.
                SetUserSession("ServerUp", "False");
                throw CapturingError.throwErrMsg(ex.Message.Trim());
            }
            // Reached only when tFrmName matches no case, because every case section ends in a
            // return or a throw.
            return false;

        }

        #endregion
    }
}
