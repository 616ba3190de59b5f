/*
 * Serves SOAP web methods that read and edit a points-exchange back office: exchange items,
 * prizes, exchange, refund and mobile top-up orders, repair orders and referral winnings. Each
 * method first asks loginchk whether the caller's login has lapsed. Most then switch on a form
 * name to choose hard-wired SQL and run it through dtWork. They record success or failure in the
 * session value "ServerUp". Reads return a BZip-compressed item list, or a saved file name for the
 * two report forms; batch edits arrive compressed the same way and are unpacked into a DataTable.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Services;
using System.Data.OleDb;
using System.IO;
using System.Text;
using System.Web.Configuration;
using SoapExceptionHelper;
using CCS2012;
namespace priteTor
{
    /// <summary>
    /// ASP.NET creates a new instance of this class for each request, so dtWork, loginchk, _zip and
    /// cost are built afresh on every call and nothing kept in an instance field survives from one
    /// call to the next.
    /// </summary>
    [WebService(Namespace = "http://tempuri.org/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    [System.ComponentModel.ToolboxItem(false)]
    public class velranexWeChatService : System.Web.Services.WebService
    {
        /// <summary>
        /// Carries one prize between client and service. The ASMX XML serializer maps each public
        /// read/write property to an element named after it, so renaming a lower-case property
        /// changes the wire format. AddPrizeRecno and ModiPrizeRecno copy these values straight
        /// into SQL text; the FRMPRIZE read in DownLoadFilter returns the same column names.
        /// </summary>
        public class PrizeItem
        {
            /// <summary>
            /// 奖项
            /// </summary>
            private string _PrizeId;
            /// <summary>
            /// Business key of a prize: AddPrizeRecno refuses a value already in the table, and
            /// ModiPrizeRecno uses it in its WHERE clause, so an existing prize's id cannot be
            /// changed through an edit.
            /// </summary>
            public string prizeid
            {
                get { return _PrizeId; }
                set { _PrizeId = value; }
            }

            /// <summary>
            /// 奖品名称
            /// </summary>
            private string _PrizeName;
            /// <summary>
            /// Must be unique across prizes: the add path rejects any name already stored, and the
            /// edit path rejects a name held by a prize with a different prizeid.
            /// </summary>
            public string prizename
            {
                get { return _PrizeName; }
                set { _PrizeName = value; }
            }

            /// <summary>
            ///需要积分
            /// </summary>
            private int _NeedWinning;
            /// <summary>
            /// Spliced into the SQL as a bare number in both insert and update, so it needs no
            /// quoting.
            /// </summary>
            public int needwinning
            {
                get { return _NeedWinning; }
                set { _NeedWinning = value; }
            }
            /// <summary>
            ///概率分子
            /// </summary>
            private int _Ratemolecule;
            /// <summary>
            /// Stored exactly as sent; nothing in this class or the two prize methods compares it
            /// with ratedenominator or checks either for zero.
            /// </summary>
            public int ratemolecule
            {
                get { return _Ratemolecule; }
                set { _Ratemolecule = value; }
            }

            /// <summary>
            ///概率分母
            /// </summary>
            private int _Ratedenominator;
            public int ratedenominator
            {
                get { return _Ratedenominator; }
                set { _Ratedenominator = value; }
            }

            /// <summary>
            /// 奖项数目
            /// </summary>
            private int _PrizeNum;
            /// <summary>
            /// Written unquoted like the other integer fields; the service only stores it and
            /// applies no rule to it.
            /// </summary>
            public int prizenum
            {
                get { return _PrizeNum; }
                set { _PrizeNum = value; }
            }

            /// <summary>
            /// 用户限额
            /// </summary>
            private int _UpperLimt;
            public int upperlimt
            {
                get { return _UpperLimt; }
                set { _UpperLimt = value; }
            }

            /// <summary>
            /// 有效开始日期
            /// </summary>
            private string _StartDate;
            /// <summary>
            /// Kept as text and written as a quoted literal, so the database has to accept whatever
            /// date format the client sends. The add path writes it untrimmed, the edit path trims
            /// it first, and a null value throws there.
            /// </summary>
            public string startdate
            {
                get { return _StartDate; }
                set { _StartDate = value; }
            }

            /// <summary>
            /// 有效截止日期
            /// </summary>
            private string _EndDate;
            public string enddate
            {
                get { return _EndDate; }
                set { _EndDate = value; }
            }

            //图片地址
            private string Photopath;
            /// <summary>
            /// Trimmed before it is written, in both add and edit, so it must not be null when a
            /// prize is saved.
            /// </summary>
            public string photopath
            {
                get { return Photopath; }
                set { Photopath = value; }
            }
            /// <summary>
            /// Written as 1 for true and 0 for false, and read back through convert(bit, ...), so
            /// the client sees a boolean in both directions.
            /// </summary>
            private bool _allowtimesdraw;
            public bool allowtimesdraw
            {
                get { return _allowtimesdraw; }
                set { _allowtimesdraw = value; }
            }
            /// <summary>
            /// Database row id. It is filled by reads and returned by AddPrizeRecno, but prize
            /// edits find their row by prizeid, and DelRecno takes the id as its own argument.
            /// </summary>
            private int RecId;
            public int recId
            {
                get { return RecId; }
                set { RecId = value; }
            }
        }

        /// <summary>
        /// Carries one exchange item for AddRecno and ModiRecno, serialized by ASMX through its
        /// public properties. Items are identified by itemscode; the code and the items name must
        /// each be unique in ConvertItemsInfo.
        /// </summary>
        public class GoldItems
        {
            /// <summary>
            /// 物品代码
            /// </summary>
            private string Itemscode;
            /// <summary>
            /// Key of an item: AddRecno rejects a duplicate and then uses it to fetch the new
            /// recid, and ModiRecno finds the row to update by it.
            /// </summary>
            public string itemscode
            {
                get { return Itemscode; }
                set { Itemscode = value; }
            }

            /// <summary>
            /// 物品名称
            /// </summary>
            private string Items;
            /// <summary>
            /// Display name, also kept unique: AddRecno rejects any existing name, and ModiRecno
            /// rejects one used by an item with another code.
            /// </summary>
            public string items
            {
                get { return Items; }
                set { Items = value; }
            }

            /// <summary>
            /// 物品类别
            /// </summary>
            private string Groupkind;
            /// <summary>
            /// Written to the Groupkind column on insert and to groupkind on update; both are
            /// trimmed first, so null throws.
            /// </summary>
            public string groupkind
            {
                get { return Groupkind; }
                set { Groupkind = value; }
            }

            //图片地址
            private string Photopath;
            public string photopath
            {
                get { return Photopath; }
                set { Photopath = value; }
            }

            //小图地址
            private string Sophotofile;
            /// <summary>
            /// Second picture path stored beside photopath; both are trimmed before being written.
            /// </summary>
            public string sophotofile
            {
                get { return Sophotofile; }
                set { Sophotofile = value; }
            }

            //积分
            private int ConvertValue;
            /// <summary>
            /// Written into the SQL as a bare integer in both the insert and the update.
            /// </summary>
            public int convertValue
            {
                get { return ConvertValue; }
                set { ConvertValue = value; }
            }

            //备注
            private string Remark;
            public string remark
            {
                get { return Remark; }
                set { Remark = value; }
            }
            /// <summary>
            /// 状态
            /// </summary>
            private int Status;
            /// <summary>
            /// Stored as a number. The FRMCONVERTITEMSINFO read turns 0 into one shelf label and
            /// any other value into the other, so 0 is the value that reads as listed.
            /// </summary>
            public int status
            {
                get { return Status; }
                set { Status = value; }
            }

            /// <summary>
            /// 物品余额
            /// </summary>
            private decimal Balance;
            /// <summary>
            /// Spliced in through decimal's default text form. AddRecno leaves it unquoted and
            /// ModiRecno wraps it in quotes.
            /// </summary>
            public decimal balance
            {
                get { return Balance; }
                set { Balance = value; }
            }
            /// <summary>
            /// 兑换类别
            /// </summary>
             private string ConvertType;
            /// <summary>
            /// AddRecno passes it to SqlStr without Trim, so a null is stored as an empty string.
            /// ModiRecno trims it, so a null there throws and is reported by the catch.
            /// </summary>
            public string convertType
            {
                get { return ConvertType; }
                set { ConvertType = value; }
            }

            /// <summary>
            ///物品类别组
            /// </summary>
            private string ItemsGroup;
            public string itemsGroup
            {
                get { return ItemsGroup; }
                set { ItemsGroup = value; }
            }

            /// <summary>
            /// Database row id, returned by AddRecno after the insert and used by DelRecno to
            /// delete an item.
            /// </summary>
            private int RecId;
            public int recId
            {
                get { return RecId; }
                set { RecId = value; }
            }
        }


        //获取用户IP地址
        private string getUserIp()
        {
            // HttpContext.Current is only set while ASP.NET is serving a request, and the value
            // comes from that request's connection details.
            HttpContext context = HttpContext.Current;
            return context.Request.UserHostAddress;
        }

        /// <summary>
        /// Doubles every single quote so a value can sit inside a quoted SQL literal without ending
        /// it early: a'b becomes a''b. Only string values placed between quotes pass through here;
        /// integers from int.Parse and decimals are spliced in directly.
        /// </summary>
        private static string SqlStr(string value)
        {
            // Null passes through as null, and the string concatenation that follows turns it into
            // nothing, so a null argument ends up as an empty '' literal.
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Database gateway for every web method. Connection settings come from Pubvar and are
        /// trimmed once here. Its GetDataSet and ExecuteSQL calls report failure by returning false
        /// and leaving the reason in Errmsg, which each error message copies.
        /// </summary>
        private AccessDataSource.AccessDataSource_Win dtWork = new AccessDataSource.AccessDataSource_Win(Pubvar.cServerIp.Trim(), Pubvar.cDbfName.Trim(), Pubvar.cDbfId.Trim(), Pubvar.cDbfPass.Trim(), AccessDataSource.AccessDataSource_Win.conntype.Use_Dataset);
        /// <summary>
        /// Provides the login-expiry check that guards each web method and the set_userSession call
        /// used to write the "ServerUp" value after each outcome.
        /// </summary>
        private LoginCheck.LoginInfoCheck loginchk = new LoginCheck.LoginInfoCheck();
        /// <summary>
        /// Used only by DownLoadFilter20 to unpack its SeekCondition; every other compressed
        /// payload goes through ConvertDataTableAndList.ZipClass instead.
        /// </summary>
        private ZipSerial.Zip _zip = new ZipSerial.Zip();

        /// <summary>
        /// Pay service proxy that the FRMSEECOSTORDER branch calls once for each top-up order still
        /// marked as recharging.
        /// </summary>
        private PayWeb.costPayService.velranexCostPayService cost = new PayWeb.costPayService.velranexCostPayService();


         //报表专用(懒得整合)
        [WebMethod(EnableSession = true)]
        public DataSet DownLoadFilter20(string pUserLoginId, string tFrmName, byte[] tFilter, ref string tFilename)
        {

            // A true result is treated as an expired login, and the call is refused before any
            // data is touched. The check sits outside the try block, so this error reaches the
            // caller without passing through the catch below.
            if (loginchk.checkUserLoginTime(pUserLoginId))
            {
                loginchk.set_userSession("ServerUp", "False");
                throw (CapturingError.throwErrMsg("用户登录已过期，请重新登录" + '\n' + dtWork.Errmsg.Trim()));
            }

            try
            {
                // The filter arrives as compressed serialized bytes. It has to unpack to a
                // CCS2012.SeekCondition, or the cast throws and the catch reports the message.
                CCS2012.SeekCondition tseekCondition = (CCS2012.SeekCondition)this._zip.DeCompress(tFilter);
                DataSet ds = new DataSet();
                // Form names are compared trimmed and lower-cased. A name matching neither case
                // leaves ds empty and tFilename as the caller sent it, and no error is raised.
                switch (tFrmName.ToLower().Trim())
                {
                    case "frmregwinningdetail":
                        //明细
                        ds = getRegWinningDetail(tseekCondition);
                        // SaveDataSet.Save writes the result beneath the site root for this user
                        // and returns a file name. When a name comes back, the rows are dropped,
                        // so the reply carries only that name; an empty name means the rows are
                        // returned inline instead.
                        tFilename = SaveDataSet.Save(ds, Server.MapPath("/"), pUserLoginId);
                        if (tFilename != "")
                        {
                            ds = new DataSet();
                        }
                     
                        break;
                    // Summary report: same save-or-return rule as the detail case, but over rows
                    // totalled per referrer.
                    case "frmregwinningsum":
                        //汇总
                         ds = getRegWinningSum(tseekCondition);
                         tFilename = SaveDataSet.Save(ds, Server.MapPath("/"), pUserLoginId);
                        if (tFilename != "")
                        {
                            ds = new DataSet();
                        }
                    
                        break;
                   
                }
                // Returns either the rows or, when a file was written, an empty DataSet; the
                // caller tells which from tFilename.
                return ds;
            }
            catch (System.Exception ex)
            {
                // Every exception raised inside the try ends here, including the CapturingError
                // ones thrown above. ServerUp is set to "False" again and a new error is built
                // from the message alone.
                loginchk.set_userSession("ServerUp", "False");
                throw (CapturingError.throwErrMsg(ex.Message.Trim()));
            }
        }

        /// <summary>
        /// Lists registration-winning rows with both phone numbers turned into clerk nicknames.
        /// clerk is left-joined twice, alias a for refMobile and alias b for regMobile, so a number
        /// with no matching clerk still yields its row, with a null nickname.
        /// </summary>
        private DataSet getRegWinningDetail(CCS2012.SeekCondition tseekCondition)
        {
            string tWhere = "";
            string tSql = "";
            DataSet tDs = new DataSet();
            // The condition text is built by SeekCondition itself; this method only decides how to
            // attach it.
            tWhere = tseekCondition.getWhereStr();
            // An empty condition means no WHERE clause at all, so every row in Wx_regwinning is
            // returned.
            tWhere = string.IsNullOrEmpty(tWhere) ? "" : " where " + tWhere;
            tSql = " select\trefMobile,a.wx_nickname as RecNickname,regMobile,b.wx_nickname  as RegNickname,winning,regDate,regtype\t from   dbo.Wx_regwinning  left join (select mobile,wx_nickname from   clerk) as a on   a.mobile=  Wx_regwinning.refMobile   left join (select mobile,wx_nickname from   clerk) as b on   b.mobile=  Wx_regwinning.regMobile  " + tWhere;
            // A false result from GetDataSet becomes a plain exception carrying Errmsg, which
            // DownLoadFilter20's catch then wraps.
            if (!dtWork.GetDataSet(tSql, "temp", ref tDs))
            {
                throw new Exception(dtWork.Errmsg);
            }
            return tDs;
        }

        /// <summary>
        /// Totals winning per referring mobile, counting only rows of the referral registration
        /// type.
        /// </summary>
        private DataSet getRegWinningSum(CCS2012.SeekCondition tseekCondition)
        {
            string tWhere = "";
            string tSql = "";
            DataSet tDs = new DataSet();
            tWhere = tseekCondition.getWhereStr();
            // Prefixed with AND rather than WHERE, because the query below already filters on
            // regtype; an empty condition leaves that filter alone.
            tWhere = string.IsNullOrEmpty(tWhere) ? "" : " and " + tWhere;
            // Grouping by refMobile and nickname gives one row per referrer, and sum(winning) is
            // that referrer's total over the rows the condition keeps.
            tSql = " select\trefMobile,a.wx_nickname as RecNickname,sum(winning) as winning\t from   dbo.Wx_regwinning  left join (select mobile,wx_nickname from   clerk) as a on   a.mobile=  Wx_regwinning.refMobile  where regtype='推荐' " + tWhere + " group by refMobile,wx_nickname ";
            if (!dtWork.GetDataSet(tSql, "temp", ref tDs))
            {
                throw new Exception(dtWork.Errmsg);
            }
            return tDs;
        }

        //标准传入参数
        [WebMethod(EnableSession = true)]
        public byte[] DownLoadFilter(string pUserLoginId, string tTableName, string tempTablenName, string[] tFilterArray)
        {

            // Same expiry guard as the other methods. It runs before the try, so its message is
            // not rewrapped by the catch at the end.
            if (loginchk.checkUserLoginTime(pUserLoginId))
            {
                loginchk.set_userSession("ServerUp", "False");
                throw (CapturingError.throwErrMsg("用户登录已过期，请重新登录" + '\n' + dtWork.Errmsg.Trim()));
            }

            try
            {
                // Each branch loads its rows into a table named tempTablenName and then reads that
                // same table back by name, so the name the caller passes is the key the branch
                // uses.
                DataSet tDs = new DataSet();
                string tempwhere = "";
                // The upper-cased, trimmed form name picks the query. Every successful branch
                // returns its table flattened by OleDataTableToList and BZip-compressed; an
                // unknown name reaches the default case and is an error.
                switch (tTableName.ToUpper().Trim())
                {
                    case "FRMPRODUCTWEBADDRSET":

                        // A constant false bit column, choicestatus, is placed before the product
                        // columns. When the rows come back to EditRecno's FRMPRODUCTWEBADDRSET,
                        // only product_id and webaddr are read from them.
                        if (!dtWork.GetDataSet("Select convert(bit,0) as choicestatus,productyear,product_id,brand_name as product_name, prodseries_name as prodkind_name,modelm,colors,webaddr from product", tempTablenName, ref tDs))
                        {
                            loginchk.set_userSession("ServerUp", "False");
                            throw (CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim())); 
                        }

                        // ServerUp becomes "True" only once the query has succeeded; every failing
                        // path in this method sets "False" instead.
                        loginchk.set_userSession("ServerUp", "True");
                        return ConvertDataTableAndList.ZipClass.BZipCompress(ConvertDataTableAndList.ConvertTableAndList.OleDataTableToList(tDs.Tables[tempTablenName])); //有数据
                    case "FRMCONVERTITEMSINFO":

                        // Lists only items in the user group, the same group AddRecno writes for
                        // new items. Status is turned into text, so the client receives a label
                        // rather than the stored number.
                        if (!dtWork.GetDataSet("select recId,case when status=0 then '上架' else '下架' end as status,balance,convertType,itemscode,items,groupkind,photopath,sophotofile,convertValue,remark from ConvertItemsInfo where itemsGroup='用户' order by itemscode",
                            tempTablenName, ref tDs))
                        {
                            loginchk.set_userSession("ServerUp", "False");
                            throw (CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim()));
                        }
                        loginchk.set_userSession("ServerUp", "True");
                        return ConvertDataTableAndList.ZipClass.BZipCompress(ConvertDataTableAndList.ConvertTableAndList.OleDataTableToList(tDs.Tables[tempTablenName]));  //有数据

                    // Needs at least 12 filter strings: [0] and [1] give the date range, [2] to
                    // [5] the company scope, [6] to [9] and [11] optional equality filters, and
                    // [10] a user id for area rights. A shorter array throws
                    // IndexOutOfRangeException, and a null entry throws on Trim.
                    case "FRMCONVERTORDER":
                        DateTime dtbg = DateTime.Parse(tFilterArray[0].Trim());
                        DateTime dtend = DateTime.Parse(tFilterArray[1].Trim());
                        // Both dates are reduced to yyyy-MM-dd. With >= start and < end, the end
                        // day itself is left out: an end of day D keeps orders stamped before
                        // midnight at the start of D.
                        tempwhere = "convertOrder.orderdt>='" + dtbg.ToString("yyyy-MM-dd") + "' and convertOrder.orderdt<'" + dtend.ToString("yyyy-MM-dd") + "'  ";
                        // Only the first entry among [2], [5], [4] and [3] that is not the literal
                        // 全部 ("all") narrows the company scope, in that order. For example, [2]=全部
                        // and [5]=some retailer id filters on twocompany_id and ignores [4] and
                        // [3].
                        if (tFilterArray[2].Trim() != "全部")
                        {
                            tempwhere = tempwhere + " and convertOrder.onecompany_id='" + SqlStr(tFilterArray[2].Trim()) + "'";
                        }
                        else if (tFilterArray[5].Trim() != "全部")
                        {
                            tempwhere = tempwhere + " and convertOrder.twocompany_id='" + SqlStr(tFilterArray[5].Trim()) + "'";

                        }
                        else if (tFilterArray[4].Trim() != "全部")
                        {
                            // [4] is parsed as an integer and placed unquoted, so a non-numeric
                            // value throws FormatException before any query runs. It keeps
                            // retailers whose parent code company_h equals that number.
                            tempwhere = tempwhere + " and convertOrder.twocompany_id in (select company_id from company where compkind='零售商' and  company_h=" + int.Parse(tFilterArray[4].Trim()) + ")";
                        }
                        else if (tFilterArray[3].Trim() != "全部")
                        {
                            // [3] reaches one level higher: it keeps retailers whose parent is a
                            // region, where that region's own parent is [3].
                            tempwhere = tempwhere + " and convertOrder.twocompany_id in (select company_id from company where compkind='零售商' and  company_h in (select company_no from company where compkind='区域' and company_h=" + int.Parse(tFilterArray[3].Trim()) + "))";
                        }
                        // From here the filters combine with AND, and each is skipped when its
                        // entry is exactly 全部; an empty string is not skipped and filters for
                        // empty values.
                        if (tFilterArray[6].Trim() != "全部")
                        {
                            tempwhere = tempwhere + " and convertOrder.usercode='" + SqlStr(tFilterArray[6].Trim()) + "'";
                        }
                        if (tFilterArray[7].Trim() != "全部")
                        {
                            tempwhere = tempwhere + " and convertOrder.groupkind='" + SqlStr(tFilterArray[7].Trim()) + "'";

                        }
                        if (tFilterArray[8].Trim() != "全部")
                        {
                            tempwhere = tempwhere + " and convertOrder.status='" + SqlStr(tFilterArray[8].Trim()) + "'";
                        }
                        if (tFilterArray[9].Trim() != "全部")
                        {
                            tempwhere = tempwhere + " and convertOrder.convertType='" + SqlStr(tFilterArray[9].Trim()) + "'";
                        }
                        if (tFilterArray[11].Trim() != "全部")
                        {
                            tempwhere = tempwhere + " and convertOrder.giftgroup='" + SqlStr(tFilterArray[11].Trim()) + "'";
                        }

                        // [10] is tested for emptiness rather than for 全部. Any non-empty value is
                        // used as a user id to restrict orders to the areas listed for that user
                        // in compright.
                        if (!string.IsNullOrEmpty(tFilterArray[10].Trim()))
                        {
                            // Keeps an order when its retailer sits in one of those areas, or when
                            // its agent is the suser_id of a retailer that does. The <>'' guards
                            // stop empty company ids from matching.
                            tempwhere = tempwhere + " and ((convertOrder.twocompany_id<>'' and convertOrder.twocompany_id in (select company_id from company where compkind='零售商'  and company_h in (select area_no from compright where suser_id='" + SqlStr(tFilterArray[10].Trim()) + "'))) or (convertOrder.onecompany_id<>''  and convertOrder.onecompany_id in (select suser_id from company where compkind='零售商' and company_h in (select area_no from  compright where suser_id='" + SqlStr(tFilterArray[10].Trim()) + "') group by suser_id)))";
                        }
                        // Top-up and lottery orders are excluded, and convertpoint is
                        // inner-joined, so an order without a convertpoint row is not listed.
                        // clerk is left-joined on usercode = mobile; its mobile, aliased
                        // dgymobile, is what EditRecno later uses to restore points.
                        if (!dtWork.GetDataSet("select convert(bit,0) as bchoice,convertOrder.payOrderNo,convertOrder.orderdt,convertOrder.orderNo,convertOrder.items,convertOrder.convertNum, convertpoint.overallwinning,convertpoint.ceasewinning,convertOrder.convertType,convertOrder.integration,convertpoint.subwinning,convertOrder.sumBalance,convertOrder.clerk_name,convertOrder.giftgroup, convertOrder.mobile,convertOrder.addr,clerk.mobile as dgymobile,clerk.clerk_name as dgyname,case when (clerk.onecompany_id='' or clerk.onecompany_id is null)  then (select top 1 company_na from company where compkind='代理商' and  company_id = (select top 1 suser_id from company where company_id=clerk.company_id and compkind='零售商')) else (select top 1 company_na from company  where compkind='代理商' and company_id=clerk.onecompany_id) end as onecompany_na,(select top 1 company_na from company where compkind='零售商' and company_id=clerk.company_id) as twocompany_na, clerk.bankholder,clerk.bankdeposit,clerk.bankaccount,clerk.shopname,convertOrder.mailingdate,convertOrder.mailingnumber,convertOrder.mailingname, convertOrder.groupkind,convertOrder.status,convertOrder.lastdt,convertOrder.lastuser,convertOrder.remark,convertOrder.recid from convertOrder left join clerk  on convertOrder.usercode=clerk.mobile join convertpoint on convertOrder.orderNo=convertpoint.orderNo  where convertOrder.giftgroup<>'手机话费' and   convertOrder.giftgroup<>'抽奖' and " + tempwhere, tempTablenName, ref tDs))
                        {
                            loginchk.set_userSession("ServerUp", "False");
                            throw (CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim()));
                        }
                        loginchk.set_userSession("ServerUp", "True");
                        return ConvertDataTableAndList.ZipClass.BZipCompress(ConvertDataTableAndList.ConvertTableAndList.OleDataTableToList(tDs.Tables[tempTablenName])); //有数据

                    // Same 12-entry layout as FRMCONVERTORDER, except that [7] filters status and
                    // [8] groupkind, the reverse of that branch. It lists only orders that are
                    // shipped, complete, service-complete or unclaimed.
                    case "FRMCVTORDER":
                        DateTime dtbg1 = DateTime.Parse(tFilterArray[0].Trim());
                        DateTime dtend1 = DateTime.Parse(tFilterArray[1].Trim());
                        tempwhere = "convertOrder.orderdt>='" + dtbg1.ToString("yyyy-MM-dd") + "' and convertOrder.orderdt<'" + dtend1.ToString("yyyy-MM-dd") + "'  ";
                        // The company scope uses the same priority as FRMCONVERTORDER: [2], then
                        // [5], then [4], then [3], and the first entry that is not 全部 wins.
                        if (tFilterArray[2].Trim() != "全部")
                        {
                            tempwhere = tempwhere + " and convertOrder.onecompany_id='" + SqlStr(tFilterArray[2].Trim()) + "'";
                        }
                        else if (tFilterArray[5].Trim() != "全部")
                        {
                            tempwhere = tempwhere + " and convertOrder.twocompany_id='" + SqlStr(tFilterArray[5].Trim()) + "'";

                        }
                        else if (tFilterArray[4].Trim() != "全部")
                        {
                            tempwhere = tempwhere + " and convertOrder.twocompany_id in (select company_id from company where compkind='零售商' and  company_h=" + int.Parse(tFilterArray[4].Trim()) + ")";
                        }
                        else if (tFilterArray[3].Trim() != "全部")
                        {
                            tempwhere = tempwhere + " and convertOrder.twocompany_id in (select company_id from company where compkind='零售商' and  company_h in (select company_no from company where compkind='区域' and company_h=" + int.Parse(tFilterArray[3].Trim()) + "))";
                        }
                        if (tFilterArray[6].Trim() != "全部")
                        {
                            tempwhere = tempwhere + " and convertOrder.usercode='" + SqlStr(tFilterArray[6].Trim()) + "'";
                        }

                        // In this branch [7] is the status filter, and it adds to the fixed status
                        // list in the query instead of replacing it.
                        if (tFilterArray[7].Trim() != "全部")
                        {
                            tempwhere = tempwhere + " and convertOrder.status='" + SqlStr(tFilterArray[7].Trim()) + "'";

                        }
                        if (tFilterArray[8].Trim() != "全部")
                        {
                            tempwhere = tempwhere + " and convertOrder.groupkind='" + SqlStr(tFilterArray[8].Trim()) + "'";
                        }

                        if (tFilterArray[9].Trim() != "全部")
                        {
                            tempwhere = tempwhere + " and convertOrder.convertType='" + SqlStr(tFilterArray[9].Trim()) + "'";
                        }

                        if (tFilterArray[11].Trim() != "全部")
                        {
                            tempwhere = tempwhere + " and convertOrder.giftgroup='" + SqlStr(tFilterArray[11].Trim()) + "'";
                        }
                        if (!string.IsNullOrEmpty(tFilterArray[10].Trim()))
                        {
                            tempwhere = tempwhere + " and ((convertOrder.twocompany_id<>'' and convertOrder.twocompany_id in (select company_id from company where compkind='零售商'  and company_h in (select area_no from compright where suser_id='" + SqlStr(tFilterArray[10].Trim()) + "'))) or (convertOrder.onecompany_id<>''  and convertOrder.onecompany_id in (select suser_id from company where compkind='零售商' and company_h in (select area_no from  compright where suser_id='" + SqlStr(tFilterArray[10].Trim()) + "') group by suser_id)))";

                        }
                        // The agent name uses the same fallback as the other order lists: if the
                        // clerk has no onecompany_id, the agent is found through the suser_id of
                        // the clerk's retailer.
                        if (!dtWork.GetDataSet("select convertOrder.orderdt,convertOrder.status,convertOrder.sumBalance,convertOrder.convertType,convertOrder.payOrderNo,convertOrder.orderNo,convertOrder.items,convertOrder.convertNum,convertpoint.overallwinning,convertpoint.ceasewinning, convertOrder.giftgroup, convertOrder.integration,convertpoint.subwinning,convertOrder.clerk_name,convertOrder.mobile,convertOrder.addr,clerk.mobile as dgymobile,clerk.clerk_name as dgyname, case when (clerk.onecompany_id='' or clerk.onecompany_id is null)  then (select top 1 company_na from company where compkind='代理商' and  company_id = (select top 1 suser_id from company where company_id=clerk.company_id and compkind='零售商')) else (select top 1 company_na from company  where compkind='代理商' and company_id=clerk.onecompany_id) end as onecompany_na,(select top 1 company_na from company where compkind='零售商' and company_id=clerk.company_id) as twocompany_na, clerk.bankholder,clerk.bankdeposit,clerk.bankaccount,clerk.shopname,convertOrder.mailingdate,convertOrder.mailingnumber,convertOrder.mailingname, convertOrder.groupkind,convertOrder.status,convertOrder.lastdt,convertOrder.lastuser,convertOrder.remark,convertOrder.recid from convertOrder left join clerk  on convertOrder.usercode=clerk.mobile join convertpoint on convertOrder.orderNo=convertpoint.orderNo where convertOrder.giftgroup<>'手机话费' and  convertOrder.giftgroup<>'抽奖'  and (status='已发货' or status='完成' or status='客服完成' or status='未领取') and " + tempwhere, tempTablenName, ref tDs))
                        {
                            loginchk.set_userSession("ServerUp", "False");
                            throw (CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim()));
                        }
                        loginchk.set_userSession("ServerUp", "True");
                        return ConvertDataTableAndList.ZipClass.BZipCompress(ConvertDataTableAndList.ConvertTableAndList.OleDataTableToList(tDs.Tables[tempTablenName])); //有数据

                    // Repair orders. An empty or INIT first entry loads a default view; any other
                    // value is read as the start date, and entries [0] to [6] are then required.
                    case "FRMMENDORDER":
                        //修补单维护
                        if (string.IsNullOrEmpty(tFilterArray[0].Trim()) || tFilterArray[0].ToUpper().Trim() == "INIT")
                        {
                            // The default view covers the last 30 days up to today, not yet
                            // approved, and still open. convert(...,120) turns menddate into
                            // yyyy-mm-dd text that sorts like the date, so both ends are inclusive
                            // here.
                            tempwhere = "convert(varchar(10),mendorder.menddate,120)>='" + System.DateTime.Now.AddDays(-30).ToString("yyyy-MM-dd") + "' and  convert(varchar(10),mendorder.menddate,120)<='" + System.DateTime.Now.ToString("yyyy-MM-dd") + "' and mendorder.fauditstatus<>'审核通过' and  mendorder.onoff='打开'";
                        }
                        else
                        {
                            DateTime dtbg2 = DateTime.Parse(tFilterArray[0].Trim());
                            DateTime dtend2 = DateTime.Parse(tFilterArray[1].Trim());
                            // Unlike the default view, this range compares the raw menddate and
                            // uses < end, so the end day is left out.
                            tempwhere = "mendorder.menddate>='" + dtbg2.ToString("yyyy-MM-dd") + "' and mendorder.menddate<'" + dtend2.ToString("yyyy-MM-dd") + "'  ";
                            if (tFilterArray[2].Trim() != "全部")
                            {
                                tempwhere = tempwhere + " and mendorder.onecompany_id='" + SqlStr(tFilterArray[2].Trim()) + "'";

                            }
                            if (tFilterArray[3].Trim() != "全部")
                            {
                                tempwhere = tempwhere + " and mendorder.brand_name='" + SqlStr(tFilterArray[3].Trim()) + "'";
                            }
                            if (tFilterArray[4].Trim() != "全部")
                            {
                                tempwhere = tempwhere + " and mendorder.fauditstatus='" + SqlStr(tFilterArray[4].Trim()) + "'";

                            }
                            if (tFilterArray[5].Trim() != "全部")
                            {
                                tempwhere = tempwhere + " and mendorder.onoff='" + SqlStr(tFilterArray[5].Trim()) + "'";
                            }
                            // [6] picks a transfer state from the quantities: 未转入 means nothing
                            // transferred (tchangeorderqty = 0), 转入中 means some but not all, and
                            // 已完成 means all. Any other value adds no condition.
                            if (tFilterArray[6].Trim() != "全部")
                            {
                                // Example: tmendqty 10 with tchangeorderqty 4 counts as in
                                // progress, while 10 with 10 counts as complete because the
                                // difference is 0.
                                switch (tFilterArray[6].Trim())
                                {
                                    case "未转入":
                                        tempwhere = tempwhere + " and mendorder.tchangeorderqty =0";
                                        break;
                                    case "转入中":
                                        tempwhere = tempwhere + " and mendorder.tchangeorderqty >0 and mendorder.tmendqty-mendorder.tchangeorderqty <>0";
                                        break;
                                    case "已完成":
                                        tempwhere = tempwhere + " and mendorder.tmendqty-mendorder.tchangeorderqty =0";
                                        break;
                                }
                            }
                        }
                        // opstatus applies the same rule in SQL. With nothing transferred it shows
                        // the stored opstatus; otherwise it shows complete or in progress from the
                        // remaining quantity, and tnogdqty is that remainder. User ids 'SYSTEM'
                        // are shown as the fixed administrator label.
                        if (!dtWork.GetDataSet("select mendlno,(select top 1 company_na from company where company_id=mendorder.onecompany_id and compkind<>'区域') as onecompany_na,(select top 1 company_na from company where company_id=mendorder.twocompany_id and compkind<>'区域') as twocompany_na,brand_name , convert(varchar(10),menddate,120) as menddate ,convert(varchar(10),delivdate,120) as delivdate,case when mendorder.sale_id='' then '' else  (select top 1 suser_name from suser where suser_id=mendorder.sale_id and showtree='0') end as sale_name,tmendqty,tmendmoney, tchangeorderqty,tmendqty-tchangeorderqty as tnogdqty,solno,case gmethod when 0 then '系统制单' else '手工制单' end as gmethod, case when mendorder.mendsuser_id='SYSTEM' then '系统管理员' else (select top 1 suser_name from suser where  suser_id=mendorder.mendsuser_id and showtree='0') end as mendsuser_name,mendsmemo,fauditstatus, convert(varchar(10),fauditdate,120) as fauditdate,case when mendorder.fauditsuser_id='SYSTEM' then '系统管理员'  else (select top 1 suser_name from suser where suser_id=mendorder.fauditsuser_id and showtree='0') end as fauditsuser_name,fauditmemo, case mendorder.tchangeorderqty when 0 then opstatus else case mendorder.tmendqty-mendorder.tchangeorderqty when 0 then '已完成' else  '转入中' end end as opstatus,onecompany_id,twocompany_id,mendsuser_id,fauditsuser_id,sale_id,recid from mendorder where " + tempwhere, tempTablenName, ref tDs))
                        {
                            loginchk.set_userSession("ServerUp", "False");
                            throw (CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim()));
                        }
                        loginchk.set_userSession("ServerUp", "True");
                        return ConvertDataTableAndList.ZipClass.BZipCompress(ConvertDataTableAndList.ConvertTableAndList.OleDataTableToList(tDs.Tables[tempTablenName])); //有数据
                    // Lines of one repair order, with [0] as its number. Lines are inner-joined to
                    // product, so a line whose product row is missing is not returned.
                    case "FRMMENDORDERDETAIL":
                        // disc is scaled by 100 for display: a stored 0.85 comes back as 85.
                        // nogdqty is the quantity still to transfer, and recnomodel is a constant
                        // 'N'.
                        if (dtWork.GetDataSet("select mendorderdetail.product_id,product.prodseries_name as prodkind_name,product.modelm,product.colors,mendorderdetail.mendqty,mendorderdetail.price, mendorderdetail.disc*100 as disc,mendorderdetail.mendmoney,mendorderdetail.changeorderqty,mendorderdetail.mendqty-mendorderdetail.changeorderqty as nogdqty,'N' as recnomodel,mendorderdetail.recid from mendorderdetail join product on mendorderdetail.product_id=product.product_id where  mendorderdetail.mendlno='" + SqlStr(tFilterArray[0].Trim()) + "' order by product.modelm,product.colors", tempTablenName, ref tDs))
                        {
                            loginchk.set_userSession("ServerUp", "True");
                            return ConvertDataTableAndList.ZipClass.BZipCompress(ConvertDataTableAndList.ConvertTableAndList.OleDataTableToList(tDs.Tables[tempTablenName])); //有数据    
                        }
                        else
                        {
                            // This failure path throws without touching ServerUp, but the catch at
                            // the end of the method sets it to "False" anyway.
                            throw (CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim()));
                        }

                    // Reads the prize-eligible product entries from the parameter dictionary;
                    // EditRecno's FRMPRODSALESET and FRMPRODSALESETDELETE cases write to the same
                    // paratype.
                    case "FRMPRODSALESET":
                        //可中奖产品设置
                        if (dtWork.GetDataSet("select paraId,parament,paratype,recId from sparadictionary where paratype ='中奖产品'", tempTablenName, ref tDs))
                        {
                            loginchk.set_userSession("ServerUp", "True");
                            return ConvertDataTableAndList.ZipClass.BZipCompress(ConvertDataTableAndList.ConvertTableAndList.OleDataTableToList(tDs.Tables[tempTablenName])); //有数据    
                        }
                        else
                        {
                            loginchk.set_userSession("ServerUp", "False");
                            throw (CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim()));

                        }                     
                    // Consumer orders only. [2] to [5] are equality filters on user code, acode,
                    // barcode and status, so the array needs at least 7 entries.
                    case "FRMCONSUMERORDER":
                        DateTime dtbg4 = DateTime.Parse(tFilterArray[0].Trim());
                        DateTime dtend4 = DateTime.Parse(tFilterArray[1].Trim());
                        tempwhere = "convertOrder.orderdt>='" + dtbg4.ToString("yyyy-MM-dd") + "' and convertOrder.orderdt<'" + dtend4.ToString("yyyy-MM-dd") + "'  ";
                        if (tFilterArray[2].Trim() != "全部")
                        {
                            tempwhere = tempwhere + " and convertOrder.usercode='" + SqlStr(tFilterArray[2].Trim()) + "'";
                        }
                        if (tFilterArray[3].Trim() != "全部")
                        {
                            tempwhere = tempwhere + " and convertOrder.acode='" + SqlStr(tFilterArray[3].Trim()) + "'";

                        }
                        if (tFilterArray[4].Trim() != "全部")
                        {
                            tempwhere = tempwhere + " and convertOrder.barcode='" + SqlStr(tFilterArray[4].Trim()) + "'";

                        }
                        if (tFilterArray[5].Trim() != "全部")
                        {
                            tempwhere = tempwhere + " and convertOrder.status='" + SqlStr(tFilterArray[5].Trim()) + "'";

                        }

                        // Unlike the other branches, [6] is compared with 全部 rather than tested
                        // for emptiness before the area-rights filter is added.
                        if (tFilterArray[6].Trim() != "全部")
                        {
                            tempwhere = tempwhere + " and ((convertOrder.twocompany_id<>'' and convertOrder.twocompany_id in (select company_id from company where compkind='零售商'  and company_h in (select area_no from compright where suser_id='" + SqlStr(tFilterArray[6].Trim()) + "'))) or (convertOrder.onecompany_id<>''  and convertOrder.onecompany_id in (select suser_id from company where compkind='零售商' and company_h in (select area_no from  compright where suser_id='" + SqlStr(tFilterArray[6].Trim()) + "') group by suser_id)))";

                        }
                        // Reads convertOrder alone, with no clerk or convertpoint join, so
                        // consumer orders without those rows are still listed.
                        if (!dtWork.GetDataSet("select convertOrder.orderdt,convertOrder.orderNo,convertOrder.items,convertOrder.convertNum, convertOrder.integration,convertOrder.clerk_name,convertOrder.mobile,convertOrder.addr,convertOrder.acode,convertOrder.barcode, convertOrder.mailingdate,convertOrder.mailingnumber,convertOrder.mailingname,convertOrder.status, convertOrder.lastdt,convertOrder.lastuser,convertOrder.remark,convertOrder.recid from convertOrder where groupkind='消费者' and " + tempwhere, tempTablenName, ref tDs))
                        {
                            loginchk.set_userSession("ServerUp", "False");
                            throw (CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim()));
                        }
                        loginchk.set_userSession("ServerUp", "True");
                        return ConvertDataTableAndList.ZipClass.BZipCompress(ConvertDataTableAndList.ConvertTableAndList.OleDataTableToList(tDs.Tables[tempTablenName])); //有数据

                    // Top-up orders still not sent for recharge and not cancelled. It needs at
                    // least 10 entries; [9] is the area-rights user id and is tested for
                    // emptiness.
                    case "FRMCOSTORDER":
                        DateTime dtcoststart = DateTime.Parse(tFilterArray[0].Trim());
                        DateTime dtcostend = DateTime.Parse(tFilterArray[1].Trim());
                        // The unrecharged and not-cancelled conditions are fixed, so no filter
                        // entry can bring back orders that are already recharging or cancelled.
                        tempwhere = " convertOrder.orderdt>='" + dtcoststart.ToString("yyyy-MM-dd") + "' and convertOrder.orderdt<'" + dtcostend.ToString("yyyy-MM-dd") + "' and  convertOrder.payStatus ='未充值' and convertOrder.status<>'取消' ";
                        if (tFilterArray[2].Trim() != "全部")
                        {
                            tempwhere = tempwhere + " and convertOrder.onecompany_id='" + SqlStr(tFilterArray[2].Trim()) + "'";
                        }
                        else if (tFilterArray[5].Trim() != "全部")
                        {
                            tempwhere = tempwhere + " and convertOrder.twocompany_id='" + SqlStr(tFilterArray[5].Trim()) + "'";

                        }
                        else if (tFilterArray[4].Trim() != "全部")
                        {
                            tempwhere = tempwhere + " and convertOrder.twocompany_id in (select company_id from company where compkind='零售商' and  company_h=" + int.Parse(tFilterArray[4].Trim()) + ")";
                        }
                        else if (tFilterArray[3].Trim() != "全部")
                        {
                            tempwhere = tempwhere + " and convertOrder.twocompany_id in (select company_id from company where compkind='零售商' and  company_h in (select company_no from company where compkind='区域' and company_h=" + int.Parse(tFilterArray[3].Trim()) + "))";
                        }
                        if (tFilterArray[6].Trim() != "全部")
                        {
                            tempwhere = tempwhere + " and convertOrder.usercode='" + SqlStr(tFilterArray[6].Trim()) + "'";
                        }
                        if (tFilterArray[7].Trim() != "全部")
                        {
                            tempwhere = tempwhere + " and convertOrder.status='" + SqlStr(tFilterArray[7].Trim()) + "'";
                        }
                        if (tFilterArray[8].Trim() != "全部")
                        {
                            tempwhere = tempwhere + " and convertOrder.groupkind='" + SqlStr(tFilterArray[8].Trim()) + "'";

                        }
                        // Here the area-rights id sits at [9], one place earlier than in the other
                        // order lists, because this filter set has no [9] equality filter.
                        if (!string.IsNullOrEmpty(tFilterArray[9].Trim()))
                        {
                            tempwhere = tempwhere + " and ((convertOrder.twocompany_id<>'' and convertOrder.twocompany_id in (select company_id from company where compkind='零售商'  and company_h in (select area_no from compright where suser_id='" + SqlStr(tFilterArray[9].Trim()) + "'))) or (convertOrder.onecompany_id<>''  and convertOrder.onecompany_id in (select suser_id from company where compkind='零售商' and company_h in (select area_no from  compright where suser_id='" + SqlStr(tFilterArray[9].Trim()) + "') group by suser_id)))";
                        }

                        // bchoice starts as true here, not false as in the other lists, so every
                        // row returned begins selected.
                        if (!dtWork.GetDataSet("select convert(bit,1) as bchoice,convertOrder.orderdt,convertOrder.orderNo,convertOrder.payOrderNo,convertOrder.items,clerk.shopname,convertpoint.overallwinning,convertpoint.ceasewinning,  convertOrder.integration,convertpoint.subwinning,convertOrder.mobile,clerk.mobile as dgymobile,convertOrder.payStatus,clerk.clerk_name as dgyname,  case when (clerk.onecompany_id='' or clerk.onecompany_id is null)  then (select top 1 company_na from company where compkind='代理商' and  company_id = (select top 1 suser_id from company where company_id=clerk.company_id and compkind='零售商')) else (select top 1 company_na from company  where compkind='代理商' and company_id=clerk.onecompany_id) end as onecompany_na,(select top 1 company_na from company where compkind='零售商' and company_id=clerk.company_id) as twocompany_na,  convertOrder.groupkind,convertOrder.status,convertOrder.recid,convertOrder.balance,convertOrder.sumBalance from convertOrder  left join clerk  on convertOrder.usercode=clerk.mobile join convertpoint on convertOrder.orderNo=convertpoint.orderNo  where  " + tempwhere, tempTablenName, ref tDs))
                        {
                            loginchk.set_userSession("ServerUp", "False");
                            throw (CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim()));
                        }
                        loginchk.set_userSession("ServerUp", "True");
                        return ConvertDataTableAndList.ZipClass.BZipCompress(ConvertDataTableAndList.ConvertTableAndList.OleDataTableToList(tDs.Tables[tempTablenName])); //有数据
                    // Works in two phases. First every top-up still recharging is polled and
                    // settled; then the filtered list is read, so it shows the updated statuses.
                    // It needs at least 12 entries, and [11] goes to the pay service, not into the
                    // list filter.
                    case "FRMSEECOSTORDER":
                    
                        //话费充值订单查询
                      
                        DataSet ds = new DataSet();

                        string tTip = "";

                        // The poll set ignores the caller's filters and covers every top-up order
                        // whose payStatus is still recharging.
                        if (!dtWork.GetDataSet("select usercode,payOrderNo,orderNo,integration,items from convertOrder where giftgroup='手机话费' and payStatus='充值中' ","tmpOrderstatu", ref ds))
                        {
                            loginchk.set_userSession("ServerUp", "False");
                            throw (CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim()));
                        }
                        // Each order is handled on its own. A database failure stops the loop, and
                        // orders settled before it keep their new status.
                        for (int j = 0; j < ds.Tables["tmpOrderstatu"].Rows.Count; j++)
                        {
                            // Tables[0] is the tmpOrderstatu table, the only table in this freshly
                            // created DataSet.
                            DataRow dr = ds.Tables[0].Rows[j];

                             // The pay service is asked about one payOrderNo at a time. A reply of
                             // "1" is treated as success and "9" as failure; any other reply
                             // leaves the order recharging until a later poll.
                             tTip = cost.costPayState(tFilterArray[11].Trim(),dr["payOrderNo"].ToString(), "1");
                             string tStatu = "";

                            if (tTip == "1")
                            {

                                // Orders whose items is the customer-service top-up label get the
                                // customer-service variant of the status; all others get the plain
                                // one.
                                if (dr["items"].ToString() == "客服话费")
                                {
                                    tStatu = "客服完成";
                                }
                                else
                                {
                                    tStatu = "完成";
                                }

                                // Success sets payStatus and status together, matched by
                                // payOrderNo rather than orderNo.
                                if (!dtWork.ExecuteSQL("update convertOrder set payStatus='充值成功',status='" + tStatu + "' where payOrderNo='" + SqlStr(dr["payOrderNo"].ToString()) + "'"))
                                {
                                    loginchk.set_userSession("ServerUp", "False");
                                    throw (CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim()));
                                }
                            }
                            else if (tTip == "9")
                            {
                                // The cancellation label follows the same items rule as the
                                // success case above.
                                if (dr["items"].ToString() == "客服话费")
                                {
                                    tStatu = "客服取消";
                                }
                                else
                                {
                                    tStatu = "取消";
                                }
                                // Failure undoes the exchange in three steps: the order is marked
                                // failed and cancelled, integration is taken back off the clerk's
                                // convertwinning, and the order's convertpoint rows are deleted.
                                // Each statement runs separately, so if a later one fails, the
                                // earlier ones stay done.
                                if (!dtWork.ExecuteSQL("update convertOrder set payStatus='充值失败',status='" + tStatu + "'  where payOrderNo='" + SqlStr(dr["payOrderNo"].ToString()) + "'"))
                                {
                                    loginchk.set_userSession("ServerUp", "False");
                                    throw (CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim()));
                                }

                                //系统调用失败 作业话费返还
                                if (!dtWork.ExecuteSQL("update clerk set convertwinning=convertwinning - " + int.Parse(dr["integration"].ToString()) + "  where mobile='" + SqlStr(dr["usercode"].ToString().Trim()) + "' "))
                                {
                                    loginchk.set_userSession("ServerUp", "False");
                                    throw (CapturingError.throwErrMsg("恢复积分失败！" + '\n' + dtWork.Errmsg.Trim()));
                                }
                                //删除派分记录
                                if (!dtWork.ExecuteSQL("delete from convertpoint where orderNo='" + SqlStr(dr["orderNo"].ToString()) + "' "))
                                {
                                    loginchk.set_userSession("ServerUp", "False");
                                    throw (CapturingError.throwErrMsg("恢复积分失败！" + '\n' + dtWork.Errmsg.Trim()));
                                }
                            }
                        }

                        // The list is dated by mailingdate rather than orderdt, keeps the same
                        // end-day exclusion, and leaves out orders never sent for recharge.
                        tempwhere = " convertOrder.mailingdate>='" + DateTime.Parse(tFilterArray[0].Trim()).ToString("yyyy-MM-dd") + "' and convertOrder.mailingdate<'" + DateTime.Parse(tFilterArray[1].Trim()).ToString("yyyy-MM-dd") + "' and convertOrder.payStatus<>'未充值'";
                
                        if (tFilterArray[2].Trim() != "全部")
                        {
                            tempwhere = tempwhere + " and convertOrder.onecompany_id='" + SqlStr(tFilterArray[2].Trim()) + "'";
                        }
                        else if (tFilterArray[5].Trim() != "全部")
                        {
                            tempwhere = tempwhere + " and convertOrder.twocompany_id='" + SqlStr(tFilterArray[5].Trim()) + "'";

                        }
                        else if (tFilterArray[4].Trim() != "全部")
                        {
                            tempwhere = tempwhere + " and convertOrder.twocompany_id in (select company_id from company where compkind='零售商' and  company_h=" + int.Parse(tFilterArray[4].Trim()) + ")";
                        }
                        else if (tFilterArray[3].Trim() != "全部")
                        {
                            tempwhere = tempwhere + " and convertOrder.twocompany_id in (select company_id from company where compkind='零售商' and  company_h in (select company_no from company where compkind='区域' and company_h=" + int.Parse(tFilterArray[3].Trim()) + "))";
                        }
                        if (tFilterArray[6].Trim() != "全部")
                        {
                            tempwhere = tempwhere + " and convertOrder.usercode='" + SqlStr(tFilterArray[6].Trim()) + "'";
                        }
                        if (tFilterArray[7].Trim() != "全部")
                        {
                            tempwhere = tempwhere + " and convertOrder.payStatus='" + SqlStr(tFilterArray[7].Trim()) + "'";
                        }
                        if (tFilterArray[8].Trim() != "全部")
                        {
                            tempwhere = tempwhere + " and convertOrder.groupkind='" + SqlStr(tFilterArray[8].Trim()) + "'";

                        }
                        // [9] is a substring match on the order number: a value of 123 matches any
                        // orderNo that contains 123.
                        if (tFilterArray[9].Trim() != "全部")
                        {
                            tempwhere = tempwhere + " and convertOrder.orderNo like '%" + SqlStr(tFilterArray[9].Trim()) + "%'";

                        }
                        // [10] is the area-rights user id, tested for emptiness as in
                        // FRMCONVERTORDER.
                        if (!string.IsNullOrEmpty(tFilterArray[10].Trim()))
                        {
                            tempwhere = tempwhere + " and ((convertOrder.twocompany_id<>'' and convertOrder.twocompany_id in (select company_id from company where compkind='零售商'  and company_h in (select area_no from compright where suser_id='" + SqlStr(tFilterArray[10].Trim()) + "'))) or (convertOrder.onecompany_id<>''  and convertOrder.onecompany_id in (select suser_id from company where compkind='零售商' and company_h in (select area_no from  compright where suser_id='" + SqlStr(tFilterArray[10].Trim()) + "') group by suser_id)))";

                        }
                        // payOrderNo is returned under the alias mailingnumber, and rows come back
                        // with the latest mailingdate first.
                        if (!dtWork.GetDataSet("select convertOrder.orderdt,convertOrder.orderNo,convertOrder.mailingdate,clerk.shopname,convertOrder.payStatus,convertOrder.items,convertpoint.overallwinning,convertpoint.ceasewinning,  convertOrder.integration,convertpoint.subwinning,convertOrder.mobile,clerk.mobile as dgymobile,clerk.clerk_name as dgyname,  case when (clerk.onecompany_id='' or clerk.onecompany_id is null)  then (select top 1 company_na from company where compkind='代理商' and  company_id = (select top 1 suser_id from company where company_id=clerk.company_id and compkind='零售商')) else (select top 1 company_na from company  where compkind='代理商' and company_id=clerk.onecompany_id) end as onecompany_na,(select top 1 company_na from company where compkind='零售商' and company_id=clerk.company_id) as twocompany_na,  convertOrder.groupkind,convertOrder.status,convertOrder.payOrderNo as mailingnumber,convertOrder.lastuser,convertOrder.balance,convertOrder.sumBalance from convertOrder  left join clerk  on convertOrder.usercode=clerk.mobile join convertpoint on convertOrder.orderNo=convertpoint.orderNo  where convertOrder.giftgroup='手机话费'  and " + tempwhere + " order by mailingdate desc", tempTablenName, ref tDs))
                        {
                            loginchk.set_userSession("ServerUp", "False");
                            throw (CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim()));
                        }
                        loginchk.set_userSession("ServerUp", "True");
                        return ConvertDataTableAndList.ZipClass.BZipCompress(ConvertDataTableAndList.ConvertTableAndList.OleDataTableToList(tDs.Tables[tempTablenName])); //有数据
                    // Passes eight filter entries to a stored procedure in a fixed order, and
                    // returns whatever it selects as the table.
                    case "FRMCOSTEXCHANGE":
                     
                        // [0] and [3] are parsed as integers and [7] as a decimal, all placed
                        // unquoted; the rest are quoted text. Any parse failure throws before the
                        // procedure is called.
                        if (!dtWork.GetDataSet(string.Format("exec P_Wx_CostExchangeFor {0},'{1}','{2}',{3},'{4}','{5}','{6}',{7}", int.Parse(tFilterArray[0].Trim()), SqlStr(tFilterArray[1].Trim()), SqlStr(tFilterArray[2].Trim()), int.Parse(tFilterArray[3].Trim()), SqlStr(tFilterArray[4].Trim()), SqlStr(tFilterArray[5].Trim()), SqlStr(tFilterArray[6].Trim()), decimal.Parse(tFilterArray[7].Trim())), tempTablenName, ref tDs))
                        {
                            loginchk.set_userSession("ServerUp", "False");
                            throw (CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim()));
                        }
                        loginchk.set_userSession("ServerUp", "True");
                        return ConvertDataTableAndList.ZipClass.BZipCompress(ConvertDataTableAndList.ConvertTableAndList.OleDataTableToList(tDs.Tables[tempTablenName])); //有数据

                    // Orders that have a refund request, inner-joined to refundOrder. It needs at
                    // least 12 entries: [10] filters refundStatus and [11] is the area-rights user
                    // id.
                    case "FRMREFUNDORDER":
                        DateTime dtbg3 = DateTime.Parse(tFilterArray[0].Trim());
                        DateTime dtend3 = DateTime.Parse(tFilterArray[1].Trim());
                        // The range is on consumerDt with <= end. Because the end is a bare date,
                        // which compares as midnight, any request later on that day falls outside
                        // the range.
                        tempwhere = "consumerDt>='" + dtbg3.ToString("yyyy-MM-dd") + "' and consumerDt<='" + dtend3.ToString("yyyy-MM-dd") + "'  ";
                        if (tFilterArray[2].Trim() != "全部")
                        {
                            tempwhere = tempwhere + " and convertOrder.onecompany_id='" + SqlStr(tFilterArray[2].Trim()) + "'";
                        }
                        else if (tFilterArray[5].Trim() != "全部")
                        {
                            tempwhere = tempwhere + " and convertOrder.twocompany_id='" + SqlStr(tFilterArray[5].Trim()) + "'";

                        }
                        else if (tFilterArray[4].Trim() != "全部")
                        {
                            tempwhere = tempwhere + " and convertOrder.twocompany_id in (select company_id from company where compkind='零售商' and  company_h=" + int.Parse(tFilterArray[4].Trim()) + ")";
                        }
                        else if (tFilterArray[3].Trim() != "全部")
                        {
                            tempwhere = tempwhere + " and convertOrder.twocompany_id in (select company_id from company where compkind='零售商' and  company_h in (select company_no from company where compkind='区域' and company_h=" + int.Parse(tFilterArray[3].Trim()) + "))";
                        }
                        if (tFilterArray[6].Trim() != "全部")
                        {
                            tempwhere = tempwhere + " and convertOrder.usercode='" + SqlStr(tFilterArray[6].Trim()) + "'";
                        }
                        if (tFilterArray[7].Trim() != "全部")
                        {
                            tempwhere = tempwhere + " and status='" + SqlStr(tFilterArray[7].Trim()) + "'";
                        }
                        if (tFilterArray[8].Trim() != "全部")
                        {
                            tempwhere = tempwhere + " and payStatus='" + SqlStr(tFilterArray[8].Trim()) + "'";
                        }
                        if (tFilterArray[9].Trim() != "全部")
                        {
                            tempwhere = tempwhere + " and convertOrder.convertType='" + SqlStr(tFilterArray[9].Trim()) + "'";
                        }
                        // [10] holds the refund decision filter here, and the area-rights id moves
                        // to [11].
                        if (tFilterArray[10].Trim() != "全部")
                        {
                            tempwhere = tempwhere + " and refundStatus='" + SqlStr(tFilterArray[10].Trim()) + "'";
                        }
                        if (!string.IsNullOrEmpty(tFilterArray[11].Trim()))
                        {
                            tempwhere = tempwhere + " and ((convertOrder.twocompany_id<>'' and convertOrder.twocompany_id in (select company_id from company where compkind='零售商'  and company_h in (select area_no from compright where suser_id='" + SqlStr(tFilterArray[11].Trim()) + "'))) or (convertOrder.onecompany_id<>''  and convertOrder.onecompany_id in (select suser_id from company where compkind='零售商' and company_h in (select area_no from  compright where suser_id='" + SqlStr(tFilterArray[11].Trim()) + "') group by suser_id)))";

                        }
                        // payStatus and status come back as oldPayStatus and oldStatus.
                        // EditRecno's FRMREFUNDORDER reads refundStatus, syslastuser, sysCause and
                        // orderNo from the rows the client sends back.
                        if (!dtWork.GetDataSet(@"select convert(bit,0) as bchoice,convertOrder.payOrderNo,convertOrder.orderdt,convertOrder.orderNo,convertOrder.items,payStatus as  oldPayStatus,convertOrder.convertNum,convertOrder.giftgroup,
                                convertOrder.convertType,convertOrder.integration,convertOrder.sumBalance,convertOrder.clerk_name,consumerDt,consumerCause,refundStatus,syslastuser,sysCause,sysDt,
                                convertOrder.mobile,convertOrder.addr,clerk.mobile as dgymobile,clerk.clerk_name as dgyname,case when (clerk.onecompany_id='' or clerk.onecompany_id is null)  then (select top 1 company_na from company where compkind='代理商' and 
                                company_id = (select top 1 suser_id from company where company_id=clerk.company_id and compkind='零售商')) else (select top 1 company_na from company 
                                where compkind='代理商' and company_id=clerk.onecompany_id) end as onecompany_na,(select top 1 company_na from company where compkind='零售商' and company_id=clerk.company_id) as twocompany_na,clerk.bankholder,clerk.bankdeposit,clerk.bankaccount,clerk.shopname,
                                convertOrder.mailingdate,convertOrder.mailingnumber,convertOrder.mailingname,
                                convertOrder.groupkind,status as oldStatus,convertOrder.lastdt,convertOrder.lastuser,convertOrder.remark,convertOrder.recid from convertOrder left join clerk 
                                on convertOrder.usercode=clerk.mobile join refundOrder on refundOrder.orderNo=convertOrder.orderNo where  " + tempwhere, tempTablenName, ref tDs))
                        {
                            loginchk.set_userSession("ServerUp", "False");
                            throw (CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim())); 
                        }
                        loginchk.set_userSession("ServerUp", "True");
                        return ConvertDataTableAndList.ZipClass.BZipCompress(ConvertDataTableAndList.ConvertTableAndList.OleDataTableToList(tDs.Tables[tempTablenName])); //有数据
                    // Refunds that are past the submitted and rejected stages, dated by sysDt with
                    // an inclusive bare end date. EditRecno's FRMCOMPLETEORDER then records
                    // payment and cancels the order.
                    case "FRMCOMPLETEORDER":
                        DateTime dtbg5 = DateTime.Parse(tFilterArray[0].Trim());
                        DateTime dtend5 = DateTime.Parse(tFilterArray[1].Trim());
                        // sysDt is the moment EditRecno stored the refund decision, so this list
                        // is dated by that decision rather than by the request.
                        tempwhere = "sysDt>='" + dtbg5.ToString("yyyy-MM-dd") + "' and sysDt<='" + dtend5.ToString("yyyy-MM-dd") + "'  ";
                        if (tFilterArray[2].Trim() != "全部")
                        {
                            tempwhere = tempwhere + " and convertOrder.onecompany_id='" + SqlStr(tFilterArray[2].Trim()) + "'";
                        }
                        else if (tFilterArray[5].Trim() != "全部")
                        {
                            tempwhere = tempwhere + " and convertOrder.twocompany_id='" + SqlStr(tFilterArray[5].Trim()) + "'";

                        }
                        else if (tFilterArray[4].Trim() != "全部")
                        {
                            tempwhere = tempwhere + " and convertOrder.twocompany_id in (select company_id from company where compkind='零售商' and  company_h=" + int.Parse(tFilterArray[4].Trim()) + ")";
                        }
                        else if (tFilterArray[3].Trim() != "全部")
                        {
                            tempwhere = tempwhere + " and convertOrder.twocompany_id in (select company_id from company where compkind='零售商' and  company_h in (select company_no from company where compkind='区域' and company_h=" + int.Parse(tFilterArray[3].Trim()) + "))";
                        }
                        if (tFilterArray[6].Trim() != "全部")
                        {
                            tempwhere = tempwhere + " and convertOrder.usercode='" + SqlStr(tFilterArray[6].Trim()) + "'";
                        }
                        // [7] filters oldPayStatus and [8] convertType; [10] is the area-rights
                        // id, tested for emptiness.
                        if (tFilterArray[7].Trim() != "全部")
                        {
                            tempwhere = tempwhere + " and oldPayStatus='" + SqlStr(tFilterArray[7].Trim()) + "'";
                        }
                        if (tFilterArray[8].Trim() != "全部")
                        {
                            tempwhere = tempwhere + " and convertOrder.convertType='" + SqlStr(tFilterArray[8].Trim()) + "'";
                        }
                        if (tFilterArray[9].Trim() != "全部")
                        {
                            tempwhere = tempwhere + " and refundStatus='" + SqlStr(tFilterArray[9].Trim()) + "'";
                        }
                        if (!string.IsNullOrEmpty(tFilterArray[10].Trim()))
                        {
                            tempwhere = tempwhere + " and ((convertOrder.twocompany_id<>'' and convertOrder.twocompany_id in (select company_id from company where compkind='零售商'  and company_h in (select area_no from compright where suser_id='" + SqlStr(tFilterArray[10].Trim()) + "'))) or (convertOrder.onecompany_id<>''  and convertOrder.onecompany_id in (select suser_id from company where compkind='零售商' and company_h in (select area_no from  compright where suser_id='" + SqlStr(tFilterArray[10].Trim()) + "') group by suser_id)))";
                        }
                        // dgymobile here is usercode itself, not the joined clerk's mobile.
                        // EditRecno uses this value to find the clerk whose points it restores.
                        if (!dtWork.GetDataSet(@"select convert(bit,0) as bchoice,convertOrder.payOrderNo,paylastuser,
                            convertOrder.orderNo,convertOrder.items,oldPayStatus,convertOrder.convertNum,payDt,financialNote
                            ,convertOrder.convertType,convertOrder.integration,convertOrder.sumBalance,refundPayNo,
                            consumerDt,consumerCause,refundStatus,syslastuser,sysCause,sysDt,financialNote,
                            usercode as dgymobile,clerk.clerk_name as dgyname, case when (clerk.onecompany_id='' or clerk.onecompany_id is null)  then (select top 1 company_na from company where compkind='代理商' and 
                            company_id = (select top 1 suser_id from company where company_id=clerk.company_id and  compkind='零售商')) else (select top 1 company_na from company 
                            where compkind='代理商' and company_id=clerk.onecompany_id) end as onecompany_na,(select top 1 company_na from company where compkind='零售商' and company_id=clerk.company_id) as  twocompany_na,clerk.bankholder,clerk.bankdeposit,clerk.bankaccount,
                            convertOrder.groupkind,convertOrder.recid from convertOrder left join clerk 
                            on convertOrder.usercode=clerk.mobile join refundOrder on refundOrder.orderNo=convertOrder.orderNo where refundStatus<>'提交' and refundStatus<>'拒绝' and " + tempwhere, tempTablenName, ref tDs))
                        {
                            loginchk.set_userSession("ServerUp", "False");
                            throw (CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim()));
                        }
                        loginchk.set_userSession("ServerUp", "True");
                        return ConvertDataTableAndList.ZipClass.BZipCompress(ConvertDataTableAndList.ConvertTableAndList.OleDataTableToList(tDs.Tables[tempTablenName])); //有数据
                    // Every prize, ordered by prizeid.
                    case "FRMPRIZE":
                        // allowtimesdraw is cast to bit so it reaches the client as a boolean,
                        // matching the 1 or 0 the add and edit paths write.
                        if (!dtWork.GetDataSet("select prizeid,prizename,needwinning,ratemolecule,ratedenominator,prizenum,upperlimt,startdate,enddate,photopath,convert(bit,allowtimesdraw) as allowtimesdraw,recid from prize order by prizeid", tempTablenName, ref tDs))
                        {
                            loginchk.set_userSession("ServerUp", "False");
                            throw (CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim()));
                        }
                        loginchk.set_userSession("ServerUp", "True");
                        return ConvertDataTableAndList.ZipClass.BZipCompress(ConvertDataTableAndList.ConvertTableAndList.OleDataTableToList(tDs.Tables[tempTablenName])); //有数据
                    // An unknown form name is an error here, whereas DownLoadFilter20 returns an
                    // empty DataSet in the same case.
                    default:
                        loginchk.set_userSession("ServerUp", "False");
                        throw (CapturingError.throwErrMsg(tTableName + "，不存在"));

                }

            }
            catch (System.Exception ex)
            {
                // Parse failures, a filter array that is too short and database errors all end
                // here, and only their message text is passed on.
                loginchk.set_userSession("ServerUp", "False");
                throw (CapturingError.throwErrMsg(ex.Message.Trim()));
            }

        }
        /// <summary>
        /// Adds one exchange item and returns its new recid. Both the code and the name must be
        /// unused; the row goes into the user group so the FRMCONVERTITEMSINFO read lists it, and
        /// the id is then looked up again by itemscode.
        /// </summary>
        [WebMethod(EnableSession = true)]
        public int AddRecno(string pUserLoginId, string tTableName, GoldItems pListGoldItems, byte[] tZipByte)
        {
            // The login guard is identical to the other methods and runs outside the try.
            if (loginchk.checkUserLoginTime(pUserLoginId))
            {
                loginchk.set_userSession("ServerUp", "False");
                throw (CapturingError.throwErrMsg("用户登录已过期，请重新登录" + '\n' + dtWork.Errmsg.Trim()));
            }

            try
            {
                string stemp = "";
                int tRecID = 0;
                // FRMCONVERTITEMSINFO is the only accepted form; any other name is rejected by the
                // default case.
                switch (tTableName.ToUpper().Trim())
                {
                    case "FRMCONVERTITEMSINFO":
                        // The code treats a non-empty stemp after this lookup as meaning the code
                        // already exists. itemscode is trimmed, so a null code throws here before
                        // any insert.
                        if (!dtWork.ExecuteSQL("select itemscode from ConvertItemsInfo where itemscode = '" + SqlStr(pListGoldItems.itemscode.Trim()) + "'", ref stemp))
                        {
                            loginchk.set_userSession("ServerUp", "False");
                            throw (CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim()));
                        }
                        if (!String.IsNullOrEmpty(stemp))
                        {
                            loginchk.set_userSession("ServerUp", "False");
                            throw (CapturingError.throwErrMsg(pListGoldItems.itemscode.Trim() + "，已经存在，请不要重复添加！"));
                        }

                        // The same stemp is reused for the name lookup, and a non-empty result
                        // again means a duplicate.
                        if (!dtWork.ExecuteSQL("select items from ConvertItemsInfo where items = '" + SqlStr(pListGoldItems.items.Trim()) + "'", ref stemp))
                        {
                            loginchk.set_userSession("ServerUp", "False");
                            throw (CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim()));
                        }
                        if (!String.IsNullOrEmpty(stemp))
                        {
                            loginchk.set_userSession("ServerUp", "False");
                            throw (CapturingError.throwErrMsg(pListGoldItems.items.Trim() + "，已经存在，请不要重复添加！"));
                        }

                        // Text values are trimmed and quoted, and convertValue, balance and status
                        // are written bare. itemsGroup is always the fixed user group value, which
                        // is what makes the new item show up in the FRMCONVERTITEMSINFO list.
                        if (!dtWork.ExecuteSQL("insert into ConvertItemsInfo(itemscode,items,Groupkind,photopath,sophotofile,remark,convertValue,balance,convertType,status,itemsGroup)  values('" + SqlStr(pListGoldItems.itemscode.Trim()) + "','" + SqlStr(pListGoldItems.items.Trim()) + "','" + SqlStr(pListGoldItems.groupkind.Trim()) + "', '" + SqlStr(pListGoldItems.photopath.Trim()) + "','" + SqlStr(pListGoldItems.sophotofile.Trim()) + "','" + SqlStr(pListGoldItems.remark.Trim()) + "'," + pListGoldItems.convertValue + " ," + pListGoldItems.balance + ",'" + SqlStr(pListGoldItems.convertType) + "'," + pListGoldItems.status + ",'用户')"))
                        {
                            loginchk.set_userSession("ServerUp", "False");
                            throw (CapturingError.throwErrMsg("插入数据失败！" + '\n' + dtWork.Errmsg.Trim()));
                        }
                        // itemscode is kept unique by the checks above, so this lookup finds the
                        // row just inserted and puts its id into tRecID.
                        if (!dtWork.ExecuteSQL("Select recid from ConvertItemsInfo where itemscode  = '" + SqlStr(pListGoldItems.itemscode.Trim()) + "'", ref tRecID))
                        {
                            loginchk.set_userSession("ServerUp", "False");
                            throw (CapturingError.throwErrMsg("获取当前新增数据流水号失败！" + '\n' + dtWork.Errmsg.Trim()));
                        }
                       
                        // ServerUp is set to "True" only after both the insert and the id lookup
                        // have succeeded.
                        loginchk.set_userSession("ServerUp", "True");
                        return (tRecID);
                    default:
                        loginchk.set_userSession("ServerUp", "False");
                        throw (CapturingError.throwErrMsg(tTableName + "不存在."));
                }
            }
            catch (System.Exception ex)
            {
                // A duplicate, a null field or a database failure all reach here and are reported
                // with their message.
                loginchk.set_userSession("ServerUp", "False");
                throw (CapturingError.throwErrMsg(ex.Message.Trim()));
            }

        }

        /// <summary>
        /// Updates an exchange item found by itemscode. Every editable column is overwritten, so
        /// the client must send the whole item, not just the fields it changed.
        /// </summary>
        [WebMethod(EnableSession = true)]
        public void ModiRecno(string pUserLoginId, string tTableName, GoldItems pListGoldItems, byte[] tZipByte)
        {

            if (loginchk.checkUserLoginTime(pUserLoginId))
            {
                loginchk.set_userSession("ServerUp", "False");
                throw (CapturingError.throwErrMsg("用户登录已过期，请重新登录" + '\n' + dtWork.Errmsg.Trim()));
            }

            try
            {
                string tempstr = ""; ;
                // As in AddRecno, only FRMCONVERTITEMSINFO is handled.
                switch (tTableName.ToUpper().Trim())
                {
                    case "FRMCONVERTITEMSINFO":
                        // The name check excludes the item's own code, so keeping the current name
                        // passes while taking another item's name fails.
                        if (!dtWork.ExecuteSQL("select items from ConvertItemsInfo where items = '" + SqlStr(pListGoldItems.items.Trim()) + "' and itemscode<> '" + SqlStr(pListGoldItems.itemscode) + "' ", ref tempstr))
                        {
                            loginchk.set_userSession("ServerUp", "False");
                            throw (CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim()));
                        }
                        if (!String.IsNullOrEmpty(tempstr))
                        {
                            loginchk.set_userSession("ServerUp", "False");
                            throw (CapturingError.throwErrMsg(pListGoldItems.items.Trim() + "，已经存在，请不要重复添加！"));
                        }

                        // itemscode is not in the SET list, so an item's code cannot change here,
                        // and a code that matches no row updates nothing. balance goes in quoted
                        // and status as an integer.
                        if (!dtWork.ExecuteSQL("update ConvertItemsInfo set items ='" + SqlStr(pListGoldItems.items.Trim()) + "',photopath ='" + SqlStr(pListGoldItems.photopath.Trim()) + "',sophotofile ='" + SqlStr(pListGoldItems.sophotofile.Trim()) + "',remark ='" + SqlStr(pListGoldItems.remark.Trim()) + "',groupkind ='" + SqlStr(pListGoldItems.groupkind.Trim()) + "',convertValue =" + pListGoldItems.convertValue + ",balance ='" + Convert.ToDecimal(pListGoldItems.balance) + "',convertType ='" + SqlStr(pListGoldItems.convertType.Trim()) + "',status =" + Convert.ToInt32(pListGoldItems.status) + " where itemscode = '" + SqlStr(pListGoldItems.itemscode) + "' "))
                        {
                            loginchk.set_userSession("ServerUp", "False");
                            throw (CapturingError.throwErrMsg("修改数据失败！" + '\n' + dtWork.Errmsg.Trim()));
                        }
                        else

                            loginchk.set_userSession("ServerUp", "True");
                        // A successful update leaves ServerUp "True", set in the else branch just
                        // above.
                        break;
                    default:
                        loginchk.set_userSession("ServerUp", "False");
                        throw (CapturingError.throwErrMsg(tTableName + "不存在."));
                }

            }
            catch (System.Exception ex)
            {
                // Null text fields throw on Trim inside the try and are reported here like
                // database errors.
                loginchk.set_userSession("ServerUp", "False");
                throw (CapturingError.throwErrMsg(ex.Message.Trim()));
            }
        }

        /// <summary>
        /// Adds one prize and returns its new recid, using the same check, insert and read-back
        /// sequence as AddRecno, but keyed by prizeid.
        /// </summary>
        [WebMethod(EnableSession = true)]
        public int AddPrizeRecno(string pUserLoginId, string tTableName, PrizeItem pListPrzie, byte[] tZipByte)
        {
            if (loginchk.checkUserLoginTime(pUserLoginId))
            {
                loginchk.set_userSession("ServerUp", "False");
                throw (CapturingError.throwErrMsg("用户登录已过期，请重新登录" + '\n' + dtWork.Errmsg.Trim()));
            }

            try
            {
                string stemp = "";
                int tRecID = 0;
                // FRMPRIZE is the only accepted form name.
                switch (tTableName.ToUpper().Trim())
                {
                    case "FRMPRIZE":
                        // A non-empty stemp means the prizeid is already taken.
                        if (!dtWork.ExecuteSQL("select prizeid from prize where prizeid = '" + SqlStr(pListPrzie.prizeid.Trim()) + "'", ref stemp))
                        {
                            loginchk.set_userSession("ServerUp", "False");
                            throw (CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim()));
                        }
                        if (!String.IsNullOrEmpty(stemp))
                        {
                            loginchk.set_userSession("ServerUp", "False");
                            throw (CapturingError.throwErrMsg(pListPrzie.prizeid.Trim() + "，已经存在，请不要重复添加！"));
                        }

                        // Prize names must also be new; the same stemp is reused for this lookup.
                        if (!dtWork.ExecuteSQL("select prizename from prize where prizename = '" + SqlStr(pListPrzie.prizename.Trim()) + "'", ref stemp))
                        {
                            loginchk.set_userSession("ServerUp", "False");
                            throw (CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim()));
                        }
                        if (!String.IsNullOrEmpty(stemp))
                        {
                            loginchk.set_userSession("ServerUp", "False");
                            throw (CapturingError.throwErrMsg(pListPrzie.prizename.Trim() + "，已经存在，请不要重复添加！"));
                        }
                        // allowtimesdraw is written as 1 or 0, and startdate and enddate go in as
                        // quoted text without Trim. The numeric fields are spliced in unquoted.
                        if (!dtWork.ExecuteSQL("insert into prize(prizeid,prizename,needwinning,ratemolecule,ratedenominator,prizenum,upperlimt,startdate, enddate,photopath,allowtimesdraw) values('" + SqlStr(pListPrzie.prizeid.Trim()) + "','" + SqlStr(pListPrzie.prizename.Trim()) + "'," + pListPrzie.needwinning + "," + pListPrzie.ratemolecule + "," + pListPrzie.ratedenominator + "," + pListPrzie.prizenum + "," + pListPrzie.upperlimt + " ,'" + SqlStr(pListPrzie.startdate) + "','" + SqlStr(pListPrzie.enddate) + "','" + SqlStr(pListPrzie.photopath.Trim()) + "'," + (pListPrzie.allowtimesdraw == true ? 1 : 0) + ")"))
                        {
                            loginchk.set_userSession("ServerUp", "False");
                            throw (CapturingError.throwErrMsg("插入数据失败！" + '\n' + dtWork.Errmsg.Trim()));
                        }
                        // The new recid is read back by prizeid, which the checks above keep
                        // unique, and returned to the caller.
                        if (!dtWork.ExecuteSQL("Select recid from prize where prizeid  = '" + SqlStr(pListPrzie.prizeid.Trim()) + "'", ref tRecID))
                        {
                            loginchk.set_userSession("ServerUp", "False");
                            throw (CapturingError.throwErrMsg("获取当前新增数据流水号失败！" + '\n' + dtWork.Errmsg.Trim()));
                        }
                        else
                        {
                            loginchk.set_userSession("ServerUp", "True");
                            return tRecID;
                        }

                    default:
                        loginchk.set_userSession("ServerUp", "False");
                        throw (CapturingError.throwErrMsg(tTableName + "不存在."));
                }
            }
            catch (System.Exception ex)
            {
                loginchk.set_userSession("ServerUp", "False");
                throw (CapturingError.throwErrMsg(ex.Message.Trim()));
            }

        }
        /// <summary>
        /// Rewrites every column except prizeid and recid for the prize whose prizeid matches.
        /// </summary>
        [WebMethod(EnableSession = true)]
        public void ModiPrizeRecno(string pUserLoginId, string tTableName, PrizeItem pListPrzie, byte[] tZipByte)
        {
            if (loginchk.checkUserLoginTime(pUserLoginId))
            {
                loginchk.set_userSession("ServerUp", "False");
                throw (CapturingError.throwErrMsg("用户登录已过期，请重新登录" + '\n' + dtWork.Errmsg.Trim()));
            }

            try
            {
                string tempstr = "";

                switch (tTableName.ToUpper().Trim())
                {
                    // FRMPRIZE is the only accepted form.
                    case "FRMPRIZE":
                        // The name check skips the prize's own row, so keeping the current name
                        // passes while a name held by another prize fails.
                        if (!dtWork.ExecuteSQL("select prizename from prize where prizename = '" + SqlStr(pListPrzie.prizename.Trim()) + "' and prizeid<> '" + SqlStr(pListPrzie.prizeid.Trim()) + "' ", ref tempstr))
                        {
                            loginchk.set_userSession("ServerUp", "False");
                            throw (CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim()));
                        }
                        if (!String.IsNullOrEmpty(tempstr))
                        {
                            loginchk.set_userSession("ServerUp", "False");
                            throw (CapturingError.throwErrMsg(pListPrzie.prizename.Trim() + "，已经存在，请不要重复添加！"));
                        }
                        // startdate and enddate are trimmed here, unlike in the add path, so both
                        // must be non-null. A prizeid that matches no row changes nothing.
                        if (!dtWork.ExecuteSQL("update prize set prizename ='" + SqlStr(pListPrzie.prizename.Trim()) + "',photopath ='" + SqlStr(pListPrzie.photopath.Trim()) + "',needwinning =" + pListPrzie.needwinning + ",ratemolecule =" + pListPrzie.ratemolecule + ",ratedenominator =" + pListPrzie.ratedenominator + ",prizenum =" + pListPrzie.prizenum + ",upperlimt =" + pListPrzie.upperlimt + ",startdate ='" + SqlStr(pListPrzie.startdate.Trim()) + "',enddate ='" + SqlStr(pListPrzie.enddate.Trim()) + "',allowtimesdraw=" + (pListPrzie.allowtimesdraw == true ? 1 : 0) + " where prizeid = '" + SqlStr(pListPrzie.prizeid) + "' "))
                        {
                            loginchk.set_userSession("ServerUp", "False");
                            throw (CapturingError.throwErrMsg("修改数据失败！" + '\n' + dtWork.Errmsg.Trim()));
                        }
                        else

                            loginchk.set_userSession("ServerUp", "True");
                        break;
                    default:
                        loginchk.set_userSession("ServerUp", "False");
                        throw (CapturingError.throwErrMsg(tTableName + "不存在."));
                }

            }
            catch (System.Exception ex)
            {
                loginchk.set_userSession("ServerUp", "False");
                throw (CapturingError.throwErrMsg(ex.Message.Trim()));
            }
        }

        //手机话费
        [WebMethod(EnableSession = true)]
        public void AddCostOrder(string pUserLoginId, string enterorderNo, string mailingnumber, string mobile, string balance, string thisWinning, string tSuserId, string status, string remark,decimal Inprice)
        {

            // Records a mobile top-up exchange by passing the arguments, in the order given, to
            // the P_Wx_CostWinning procedure.
            if (loginchk.checkUserLoginTime(pUserLoginId))
            {
                loginchk.set_userSession("ServerUp", "False");
                throw (CapturingError.throwErrMsg("用户登录已过期，请重新登录" + '\n' + dtWork.Errmsg.Trim()));
            }

            try
            {
                // An empty balance becomes 0.00 and an empty thisWinning becomes 0; any other
                // non-numeric text throws FormatException, which the catch reports. Text arguments
                // are quoted; balance, thisWinning and Inprice are not.
                if (!dtWork.ExecuteSQL(string.Format("exec P_Wx_CostWinning  '{0}','{1}','{2}',{3},{4},'{5}','{6}','{7}',{8}", SqlStr(enterorderNo), SqlStr(mailingnumber), SqlStr(mobile), decimal.Parse(balance == "" ? "0.00" : balance), int.Parse(thisWinning == "" ? "0" : thisWinning), SqlStr(tSuserId), SqlStr(status), SqlStr(remark),Inprice)))
                {
                    loginchk.set_userSession("ServerUp", "False");
                    throw (CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim()));
                }
                // ServerUp is set to "True" only when the procedure call returned true.
                loginchk.set_userSession("ServerUp", "True");
            }
            catch (System.Exception ex)
            {
                // Parse errors and database errors both end up here.
                loginchk.set_userSession("ServerUp", "False");
                throw (CapturingError.throwErrMsg(ex.Message.Trim()));
            }
        }

        /// <summary>
        /// Cancels a failed top-up on request, with the same three steps as the failure branch of
        /// FRMSEECOSTORDER, driven by the order number, integration, items and mobile the caller
        /// passes.
        /// </summary>
        [WebMethod(EnableSession = true)]
        public void UpPayStatus(string pUserLoginId,string orderNo, string integration, string items,string tSuserId,string mobile)
        {
            // The status to write is chosen below from items, and stays empty only if an exception
            // happens before that choice.
            string status = "";
            if (loginchk.checkUserLoginTime(pUserLoginId))
            {
                loginchk.set_userSession("ServerUp", "False");
                throw (CapturingError.throwErrMsg("用户登录已过期，请重新登录" + '\n' + dtWork.Errmsg.Trim()));
            }

            try
            {
               

                // The customer-service top-up label selects the customer-service cancellation
                // status; anything else selects the plain one.
                if (items == "客服话费")
                 {
                     status = "客服取消";
                 }
                 else
                 {
                     status = "取消";
                 }
                 // lastdt is written from DateTime.Now.ToString(), so its text follows the
                 // server's culture settings, and the database must be able to read that format.
                 if (!dtWork.ExecuteSQL("update convertOrder set status='" + status + "',payStatus='充值失败',lastdt='" + System.DateTime.Now.ToString() + "',lastuser='" + SqlStr(tSuserId) + "' where orderNo='" + SqlStr(orderNo.Trim()) + "' "))
                 {
                     loginchk.set_userSession("ServerUp", "False");
                     throw (CapturingError.throwErrMsg("导购员兑换申请取消失败！" + '\n' + dtWork.Errmsg.Trim()));
                 }

                 // integration must be an integer string. If it isn't, the order has already been
                 // marked failed by this point, but the points and convertpoint rows are left
                 // unchanged.
                 if (!dtWork.ExecuteSQL("update clerk set convertwinning=convertwinning - " + int.Parse(integration.Trim()) + "  where mobile='" + SqlStr(mobile.Trim()) + "' "))
                 {
                     loginchk.set_userSession("ServerUp", "False");
                     throw (CapturingError.throwErrMsg("恢复积分失败！" + '\n' + dtWork.Errmsg.Trim()));
                 }

                 // The order's convertpoint rows are removed last, after the clerk's points have
                 // been adjusted.
                 if (!dtWork.ExecuteSQL("delete from convertpoint where orderNo='" + SqlStr(orderNo.Trim()) + "' "))
                 {
                     loginchk.set_userSession("ServerUp", "False");
                     throw (CapturingError.throwErrMsg("恢复积分失败！" + '\n' + dtWork.Errmsg.Trim()));
                 }
            }
            catch (System.Exception ex)
            {
                // Any exception from the three steps above is reported with ServerUp set to
                // "False".
                loginchk.set_userSession("ServerUp", "False");
                throw (CapturingError.throwErrMsg(ex.Message.Trim()));
            }
        }
      
        //微信红包
        [WebMethod(EnableSession = true)]
        public void UpCashBonusStatus(string pUserLoginId, string OrderNo,string tSuserId)
        {
            // Marks a cash-bonus order as complete, stamping mailingdate and lastdt with the
            // server's current time. There is no try block, so an exception thrown inside
            // ExecuteSQL reaches the caller without the CapturingError wrapping the other methods
            // apply.
            if (loginchk.checkUserLoginTime(pUserLoginId))
            {
                loginchk.set_userSession("ServerUp", "False");
                throw (CapturingError.throwErrMsg("用户登录已过期，请重新登录" + '\n' + dtWork.Errmsg.Trim()));
            }
            // The order is matched by its trimmed orderNo, and lastuser records tSuserId.
            if (!dtWork.ExecuteSQL("update convertOrder set status='完成',mailingdate='" + System.DateTime.Now.ToString() + "',lastdt='" + System.DateTime.Now.ToString() + "',lastuser='" + SqlStr(tSuserId) + "' where orderNo='" + SqlStr(OrderNo.Trim()) + "' "))
            {
                loginchk.set_userSession("ServerUp", "False");
                throw (CapturingError.throwErrMsg("导购员兑换申请取消失败！" + '\n' + dtWork.Errmsg.Trim()));
            }

        }

        /// <summary>
        /// Deletes one row by recid from the table linked to the form name. It is declared without
        /// EnableSession, so ASP.NET does not enable session state for this call.
        /// </summary>
        [WebMethod]
        public void DelRecno(string pUserLoginId, string tTableName, int tRecId)
        {

            if (loginchk.checkUserLoginTime(pUserLoginId))
            {
                loginchk.set_userSession("ServerUp", "False");
                throw (CapturingError.throwErrMsg("用户登录已过期，请重新登录" + '\n' + dtWork.Errmsg.Trim()));
            }

            try
            {
                // FRMCONVERTITEMSINFO maps to ConvertItemsInfo, FRMPRIZE to prize, FRMPRODSALESET
                // to SParaDictionary, FRMTIMEPOINTSET to timePointSet and FRMACTIVITYGIFTSET to
                // activityGift.
                switch (tTableName.ToUpper().Trim())
                {
                    case "FRMCONVERTITEMSINFO":
                        // tRecId is an int, so it is spliced in unquoted. An id that doesn't exist
                        // matches no rows.
                        if (!dtWork.ExecuteSQL("delete from ConvertItemsInfo where recid = " + tRecId + ""))
                        {
                            loginchk.set_userSession("ServerUp", "False");
                            throw (CapturingError.throwErrMsg("删除失败！" + '\n' + dtWork.Errmsg));
                        }
                        else

                            loginchk.set_userSession("ServerUp", "True");
                        break;
                    // Prizes are deleted by recid here, even though the prize edit paths find rows
                    // by prizeid.
                    case "FRMPRIZE":
                        if (!dtWork.ExecuteSQL("delete from prize where recid = " + tRecId + ""))
                        {
                            loginchk.set_userSession("ServerUp", "False");
                            throw (CapturingError.throwErrMsg("删除失败！" + '\n' + dtWork.Errmsg));
                        }
                        else

                            loginchk.set_userSession("ServerUp", "True");
                        break;
                    // Deletes any dictionary row by recid, whatever its paratype; EditRecno's
                    // FRMPRODSALESETDELETE removes entries by paraId instead.
                    case "FRMPRODSALESET":
                        if (!dtWork.ExecuteSQL("delete from SParaDictionary where recid = " + tRecId + ""))
                        {
                            loginchk.set_userSession("ServerUp", "False");
                            throw (CapturingError.throwErrMsg("删除失败！" + '\n' + dtWork.Errmsg));
                        }
                        else
                            loginchk.set_userSession("ServerUp", "True");
                        break;
                    // The time-point and activity-gift tables are deleted from here only; the
                    // methods shown here have no reads or writes for them.
                    case "FRMTIMEPOINTSET":
                        if (!dtWork.ExecuteSQL("delete from timePointSet where recid = " + tRecId + ""))
                        {
                            loginchk.set_userSession("ServerUp", "False");
                            throw (CapturingError.throwErrMsg("删除失败！" + '\n' + dtWork.Errmsg));
                        }
                        else
                            loginchk.set_userSession("ServerUp", "True");
                        break;
                    case "FRMACTIVITYGIFTSET":
                        if (!dtWork.ExecuteSQL("delete from activityGift where recid = " + tRecId + ""))
                        {
                            loginchk.set_userSession("ServerUp", "False");
                            throw (CapturingError.throwErrMsg("删除失败！" + '\n' + dtWork.Errmsg));
                        }
                        else
                            loginchk.set_userSession("ServerUp", "True");
                        break;
                    // Unknown form names are rejected with an error, as in the other write
                    // methods.
                    default:
                        loginchk.set_userSession("ServerUp", "False");
                        throw (CapturingError.throwErrMsg(tTableName + "不存在."));
                }
            }
            catch (System.Exception ex)
            {
                // Errors raised inside the switch, including the ones thrown above, are rewrapped
                // here.
                loginchk.set_userSession("ServerUp", "False");
                throw (CapturingError.throwErrMsg(ex.Message.Trim()));
            }

        }

        
        /// <summary>
        /// Applies a batch of edited rows sent back by the client, each form with its own rules. It
        /// is declared without EnableSession, like DelRecno.
        /// </summary>
        [WebMethod]
        public void EditRecno(string pUserLoginId, string tTableName, byte[] tZipByte)
        {


            if (loginchk.checkUserLoginTime(pUserLoginId))
            {
                loginchk.set_userSession("ServerUp", "False");
                throw (CapturingError.throwErrMsg("用户登录已过期，请重新登录" + '\n' + dtWork.Errmsg.Trim()));
            }

            try
            {
                // tDs is only used by the FRMPRODSALESET cases, as a scratch set for the tmpPara
                // lookups.
                System.Data.DataSet tDs = new System.Data.DataSet();
                // This table only names the result; each branch replaces it with one rebuilt from
                // tZipByte.
                DataTable tDatatable = new DataTable(tTableName);
                // The trimmed, upper-cased form name chooses how each row is applied.
                switch (tTableName.ToUpper().Trim())
                {
                    // Saves the web address of each product in the batch.
                    case "FRMPRODUCTWEBADDRSET":
                        // Only this branch and the two FRMPRODSALESET ones check for a missing
                        // payload before decompressing it.
                        if (tZipByte == null)
                        {
                            loginchk.set_userSession("ServerUp", "False");
                            throw (CapturingError.throwErrMsg("未传递有效参数！"));
                        }

                        // Decompresses to a list of Item records and rebuilds a DataTable from
                        // them. The column names are those of the table DownLoadFilter sent, so a
                        // row missing a column read below throws ArgumentException, which the
                        // catch reports.
                        tDatatable = ConvertDataTableAndList.ConvertTableAndList.ConvertOleListToDataTable(ConvertDataTableAndList.ZipClass.BZipDeCompress<List<ConvertDataTableAndList.ConvertTableAndList.Item>>(tZipByte), tTableName);
                        // Rows are applied one at a time, and nothing here groups them into one
                        // unit of work: when a row fails, earlier rows stay updated and later rows
                        // are not applied.
                        for (int j = 0; j <= tDatatable.Rows.Count - 1; j++)
                        {
                            // Only webaddr and product_id are read from each row; the other
                            // columns the client sends back are ignored.
                            if (!dtWork.ExecuteSQL("update product set webaddr='" + SqlStr(tDatatable.Rows[j]["webaddr"].ToString().Trim()) + "'  where product_id='" + SqlStr(tDatatable.Rows[j]["product_id"].ToString().Trim()) + "'"))
                            {
                                loginchk.set_userSession("ServerUp", "False");
                                throw (CapturingError.throwErrMsg("更新产品资料失败！" + '\n' + dtWork.Errmsg.Trim()));
                            }
                        }
                        loginchk.set_userSession("ServerUp", "True");
                        break;
                    // Applies status changes to exchange orders, using rows shaped like
                    // DownLoadFilter's FRMCONVERTORDER list, which supplies status, lastuser,
                    // orderNo, integration, dgymobile and the mailing columns.
                    case "FRMCONVERTORDER":
                        tDatatable = ConvertDataTableAndList.ConvertTableAndList.ConvertOleListToDataTable(ConvertDataTableAndList.ZipClass.BZipDeCompress<List<ConvertDataTableAndList.ConvertTableAndList.Item>>(tZipByte), tTableName);
                        for (int j = 0; j <= tDatatable.Rows.Count - 1; j++)
                        {
                            // A customer-service cancellation reverses the exchange: status and
                            // audit fields are updated first, then integration is subtracted from
                            // the clerk found by dgymobile, then the order's convertpoint rows are
                            // deleted.
                            if (tDatatable.Rows[j]["status"].ToString().Trim() == "客服取消")
                            {
                                if (!dtWork.ExecuteSQL("update convertOrder set status='" + SqlStr(tDatatable.Rows[j]["status"].ToString().Trim()) + "',lastdt='" + System.DateTime.Now.ToString() + "',lastuser='" + SqlStr(tDatatable.Rows[j]["lastuser"].ToString().Trim()) + "'  where orderNo='" + SqlStr(tDatatable.Rows[j]["orderNo"].ToString().Trim()) + "' "))
                                {
                                    loginchk.set_userSession("ServerUp", "False");
                                    throw (CapturingError.throwErrMsg("导购员兑换申请取消失败！" + '\n' + dtWork.Errmsg.Trim()));
                                }

                                // integration must be an integer string; FormatException stops the
                                // batch after the order's status has already been changed.
                                if (!dtWork.ExecuteSQL("update clerk set convertwinning=convertwinning -  " + int.Parse(tDatatable.Rows[j]["integration"].ToString().Trim()) + "  where mobile='" + SqlStr(tDatatable.Rows[j]["dgymobile"].ToString().Trim()) + "' "))
                                {
                                    loginchk.set_userSession("ServerUp", "False");
                                    throw (CapturingError.throwErrMsg("恢复积分失败！" + '\n' + dtWork.Errmsg.Trim()));
                                }

                                // The convertpoint rows are removed only after the points step has
                                // succeeded.
                                if (!dtWork.ExecuteSQL("delete from convertpoint where orderNo='" + SqlStr(tDatatable.Rows[j]["orderNo"].ToString().Trim()) + "' "))
                                {
                                    loginchk.set_userSession("ServerUp", "False");
                                    throw (CapturingError.throwErrMsg("恢复积分失败！" + '\n' + dtWork.Errmsg.Trim()));
                                }
                            }
                            else
                            {
                                // Any other status also saves the mailing date, number and name
                                // taken from the row, all as quoted text.
                                if (!dtWork.ExecuteSQL("update convertOrder set status='" + SqlStr(tDatatable.Rows[j]["status"].ToString().Trim()) + "',lastdt='" + System.DateTime.Now.ToString() + "',lastuser='" + SqlStr(tDatatable.Rows[j]["lastuser"].ToString().Trim()) + "', mailingdate='" + SqlStr(tDatatable.Rows[j]["mailingdate"].ToString().Trim()) + "',mailingnumber='" + SqlStr(tDatatable.Rows[j]["mailingnumber"].ToString().Trim()) + "',mailingname='" + SqlStr(tDatatable.Rows[j]["mailingname"].ToString().Trim()) + "' where orderNo='" + SqlStr(tDatatable.Rows[j]["orderNo"].ToString().Trim()) + "' "))
                                {
                                    loginchk.set_userSession("ServerUp", "False");
                                    throw (CapturingError.throwErrMsg("导购员兑换申请完成失败！" + '\n' + dtWork.Errmsg.Trim()));
                                }
                            }
                        }
                        // ServerUp is set to "True" only after every row in the batch has been
                        // applied.
                        loginchk.set_userSession("ServerUp", "True");
                        break;
                    // Records refund decisions. Each row's refundStatus, syslastuser and sysCause
                    // are written to refundOrder, matched by orderNo.
                    case "FRMREFUNDORDER":
                        tDatatable = ConvertDataTableAndList.ConvertTableAndList.ConvertOleListToDataTable(ConvertDataTableAndList.ZipClass.BZipDeCompress<List<ConvertDataTableAndList.ConvertTableAndList.Item>>(tZipByte), tTableName);
                        for (int j = 0; j <= tDatatable.Rows.Count - 1; j++)
                        {
                            // Only approval touches the order itself, moving its payStatus to
                            // awaiting refund; any other decision changes refundOrder alone.
                            if (tDatatable.Rows[j]["refundStatus"].ToString().Trim() == "同意")
                            {
                                //货币购买 状态回退
                                if (!dtWork.ExecuteSQL("update convertOrder set payStatus='待退款' where orderNo='" + SqlStr(tDatatable.Rows[j]["orderNo"].ToString().Trim()) + "' "))
                                {
                                    loginchk.set_userSession("ServerUp", "False");
                                    throw (CapturingError.throwErrMsg("导购员退款申请失败！" + '\n' + dtWork.Errmsg.Trim()));
                                }
                            }
                            // sysDt is stamped with the server time, and that timestamp is what
                            // DownLoadFilter's FRMCOMPLETEORDER list filters on.
                            if (!dtWork.ExecuteSQL("update refundOrder set refundStatus='" + SqlStr(tDatatable.Rows[j]["refundStatus"].ToString().Trim()) + "',sysDt='" + System.DateTime.Now.ToString() + "',syslastuser='" + SqlStr(tDatatable.Rows[j]["syslastuser"].ToString().Trim()) + "',sysCause='" + SqlStr(tDatatable.Rows[j]["sysCause"].ToString().Trim()) + "'  where orderNo='" + SqlStr(tDatatable.Rows[j]["orderNo"].ToString().Trim()) + "' "))
                            {
                                loginchk.set_userSession("ServerUp", "False");
                                throw (CapturingError.throwErrMsg("导购员退款申请失败！" + '\n' + dtWork.Errmsg.Trim()));
                            }
                        }
                        loginchk.set_userSession("ServerUp", "True");
                        break;

                    // Completes refunds, using rows from DownLoadFilter's FRMCOMPLETEORDER list,
                    // which supply refundStatus, paylastuser, financialNote, refundPayNo, orderNo,
                    // integration and dgymobile.
                    case "FRMCOMPLETEORDER":
                        tDatatable = ConvertDataTableAndList.ConvertTableAndList.ConvertOleListToDataTable(ConvertDataTableAndList.ZipClass.BZipDeCompress<List<ConvertDataTableAndList.ConvertTableAndList.Item>>(tZipByte), tTableName);
                        for (int j = 0; j <= tDatatable.Rows.Count - 1; j++)
                        {
                            // For each row, in this order: payment details are written to
                            // refundOrder, the order is marked refunded and cancelled, the clerk's
                            // convertwinning is lowered by integration, and the order's
                            // convertpoint rows are deleted.
                            if (!dtWork.ExecuteSQL("update refundOrder set refundStatus='" + SqlStr(tDatatable.Rows[j]["refundStatus"].ToString().Trim()) + "',payDt='" + System.DateTime.Now.ToString() + "',paylastuser='" + SqlStr(tDatatable.Rows[j]["paylastuser"].ToString().Trim()) + "',financialNote='" + SqlStr(tDatatable.Rows[j]["financialNote"].ToString().Trim()) + "' ,refundPayNo='" + SqlStr(tDatatable.Rows[j]["refundPayNo"].ToString().Trim()) + "'   where orderNo='" + SqlStr(tDatatable.Rows[j]["orderNo"].ToString().Trim()) + "' "))
                            {
                                loginchk.set_userSession("ServerUp", "False");
                                throw (CapturingError.throwErrMsg("导购员退款完成确认失败！" + '\n' + dtWork.Errmsg.Trim()));
                            }

                            // The order's status becomes the plain cancellation status regardless
                            // of what it was before.
                            if (!dtWork.ExecuteSQL("update convertOrder set payStatus='已退款',status='取消' where orderNo='" + SqlStr(tDatatable.Rows[j]["orderNo"].ToString().Trim()) + "' "))
                            {
                                loginchk.set_userSession("ServerUp", "False");
                                throw (CapturingError.throwErrMsg("导购员退款完成确认失败！" + '\n' + dtWork.Errmsg.Trim()));
                            }
                            //恢复积分
                            if (!dtWork.ExecuteSQL("update clerk set convertwinning=convertwinning -  " + int.Parse(tDatatable.Rows[j]["integration"].ToString().Trim()) + "  where mobile='" + SqlStr(tDatatable.Rows[j]["dgymobile"].ToString().Trim()) + "' "))
                            {
                                loginchk.set_userSession("ServerUp", "False");
                                throw (CapturingError.throwErrMsg("恢复积分失败！" + '\n' + dtWork.Errmsg.Trim()));
                            }

                            // Deleting convertpoint after adjusting the points matches the order
                            // used by every other cancellation path in this class.
                            if (!dtWork.ExecuteSQL("delete from convertpoint where orderNo='" + SqlStr(tDatatable.Rows[j]["orderNo"].ToString().Trim()) + "' "))
                            {
                                loginchk.set_userSession("ServerUp", "False");
                                throw (CapturingError.throwErrMsg("恢复积分失败！" + '\n' + dtWork.Errmsg.Trim()));
                            }
                        }
                        loginchk.set_userSession("ServerUp", "True");
                        break;
                    // Adds prize-eligible products to the parameter dictionary from rows carrying
                    // paraId and parament.
                    case "FRMPRODSALESET":
                        if (tZipByte == null)
                        {
                            loginchk.set_userSession("ServerUp", "False");
                            throw (CapturingError.throwErrMsg("未传递有效参数！"));
                        }
                        // The decompressed rows need paraId and parament columns; those are the
                        // only ones read.
                        tDatatable = ConvertDataTableAndList.ConvertTableAndList.ConvertOleListToDataTable(ConvertDataTableAndList.ZipClass.BZipDeCompress<List<ConvertDataTableAndList.ConvertTableAndList.Item>>(tZipByte), tTableName);

                        for (int j = 0; j <= tDatatable.Rows.Count - 1; j++)
                        {
                            // Each paraId is looked up among the prize-eligible entries before
                            // anything is inserted.
                            if (!dtWork.GetDataSet("select paraId from sparadictionary where paratype ='中奖产品' and paraId='" + SqlStr(tDatatable.Rows[j]["paraId"].ToString().Trim()) + "'", "tmpPara", ref tDs))
                            {
                                loginchk.set_userSession("ServerUp", "False");
                                throw (CapturingError.throwErrMsg(dtWork.Errmsg.Trim()));
                            }
                            // A paraId is inserted only when no entry exists for it, so sending an
                            // existing product again has no effect.
                            if (tDs.Tables["tmpPara"].Rows.Count == 0)
                            {
                                // paratype is always the fixed prize-eligible value, which is the
                                // one DownLoadFilter's FRMPRODSALESET read selects.
                                if (!dtWork.ExecuteSQL("insert into sparadictionary(paraId,parament,paratype) values('" + SqlStr(tDatatable.Rows[j]["paraId"].ToString().Trim()) + "',  '" + SqlStr(tDatatable.Rows[j]["parament"].ToString().Trim()) + "','中奖产品')"))
                                {
                                    loginchk.set_userSession("ServerUp", "False");
                                    throw (CapturingError.throwErrMsg("更新可中奖产品设置失败！" + '\n' + dtWork.Errmsg.Trim()));
                                }
                            }
                        }
                        loginchk.set_userSession("ServerUp", "True");
                        break;
                    // Removes prize-eligible entries by paraId, one row of the batch at a time.
                    case "FRMPRODSALESETDELETE":
                        if (tZipByte == null)
                        {
                            loginchk.set_userSession("ServerUp", "False");
                            throw (CapturingError.throwErrMsg("未传递有效参数！"));
                        }
                        tDatatable = ConvertDataTableAndList.ConvertTableAndList.ConvertOleListToDataTable(ConvertDataTableAndList.ZipClass.BZipDeCompress<List<ConvertDataTableAndList.ConvertTableAndList.Item>>(tZipByte), tTableName);

                        for (int j = 0; j <= tDatatable.Rows.Count - 1; j++)
                        {
                            // The delete statement is run through GetDataSet; a paraId that isn't
                            // present removes nothing, and a false result stops the batch.
                            if (!dtWork.GetDataSet("delete from sparadictionary where paratype ='中奖产品' and paraId='" + SqlStr(tDatatable.Rows[j]["paraId"].ToString().Trim()) + "'", "tmpPara", ref tDs))
                            {
                                loginchk.set_userSession("ServerUp", "False");
                                throw (CapturingError.throwErrMsg(dtWork.Errmsg.Trim()));
                            }
                           
                        }
                        loginchk.set_userSession("ServerUp", "True");
                        break;
                    // Handles service cancellations of top-up orders from the FRMCOSTORDER list.
                    case "FRMCOSTORDER":
                        tDatatable = ConvertDataTableAndList.ConvertTableAndList.ConvertOleListToDataTable(ConvertDataTableAndList.ZipClass.BZipDeCompress<List<ConvertDataTableAndList.ConvertTableAndList.Item>>(tZipByte), tTableName);
                        for (int j = 0; j <= tDatatable.Rows.Count - 1; j++)
                        {
                            // Only rows whose status is the customer-service cancellation are
                            // acted on; every other row in the batch is passed over.
                            if (tDatatable.Rows[j]["status"].ToString().Trim() == "客服取消")
                            {
                                if (!dtWork.ExecuteSQL("update convertOrder set status='" + SqlStr(tDatatable.Rows[j]["status"].ToString().Trim()) + "',lastdt='" + System.DateTime.Now.ToString() + "',lastuser='" + SqlStr(tDatatable.Rows[j]["lastuser"].ToString().Trim()) + "'  where orderNo='" + SqlStr(tDatatable.Rows[j]["orderNo"].ToString().Trim()) + "' "))
                                {
                                    loginchk.set_userSession("ServerUp", "False");
                                    throw (CapturingError.throwErrMsg("导购员兑换申请取消失败！" + '\n' + dtWork.Errmsg.Trim()));
                                }

                                // The clerk is found by the row's dgymobile, and integration must
                                // parse as an integer.
                                if (!dtWork.ExecuteSQL("update clerk set convertwinning=convertwinning - " + int.Parse(tDatatable.Rows[j]["integration"].ToString().Trim()) + "  where mobile='" + SqlStr(tDatatable.Rows[j]["dgymobile"].ToString().Trim()) + "' "))
                                {
                                    loginchk.set_userSession("ServerUp", "False");
                                    throw (CapturingError.throwErrMsg("恢复积分失败！" + '\n' + dtWork.Errmsg.Trim()));
                                }

                                if (!dtWork.ExecuteSQL("delete from convertpoint where orderNo='" + SqlStr(tDatatable.Rows[j]["orderNo"].ToString().Trim()) + "' "))
                                {
                                    loginchk.set_userSession("ServerUp", "False");
                                    throw (CapturingError.throwErrMsg("恢复积分失败！" + '\n' + dtWork.Errmsg.Trim()));
                                }
                            }
                        }
                        loginchk.set_userSession("ServerUp", "True");
                        break;
                    // Unknown form names are rejected, and the catch below then sets ServerUp
                    // again.
                    default:
                        loginchk.set_userSession("ServerUp", "False");
                        throw (CapturingError.throwErrMsg(tTableName + "不存在."));
                }

            }
            catch (System.Exception ex)
            {
                // Every error from the batch, including a missing column or a decompression
                // failure, is reported here with its message only.
                loginchk.set_userSession("ServerUp", "False");
                throw (CapturingError.throwErrMsg(ex.Message.Trim()));
            }
        }

        
        /// <summary>
        /// Appends one line to Err.txt in the site root.
        /// </summary>
        private void SaveErrMsg(string tMsg) {

            // MapPath("/") resolves the site root to a physical folder, so the file sits beside
            // the site's own files.
            string spath = Server.MapPath("/");
            // With append set to true, StreamWriter creates the file if it is missing and
            // otherwise adds to its end. Encoding.Default is the server's ANSI code page, so the
            // bytes written depend on the machine's settings.
            StreamWriter pSw = new StreamWriter(spath + "\\Err.txt", true, Encoding.Default); //该文件在服务器端生成
            pSw.WriteLine(tMsg);
            pSw.Close();
            pSw = null;
            
        }
    }
}
