/*
 * Part of the ccsBaseService web service that answers client queries with compressed DataSets.
 * Each web method first asks loginchk whether the login has expired, then runs SQL through dtWork,
 * whose GetDataSet reports failure as false with Errmsg, and hands the filled DataSet to
 * ZipSerial.Zip for compression. Query conditions also arrive compressed, and getWhereStr turns
 * them into a where clause after each condition passes checkSqlText. Failures set the ServerUp
 * session value to False and leave as exceptions built by CapturingError.throwErrMsg, while
 * BaseDownLoadFilter20 sets it to True on success.
 */
using System;
using System.Web;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Data;
using System.IO;
using System.Data.SqlClient; 
using System.Net.Sockets;


namespace priteTor
{
    public partial class ccsBaseService : System.Web.Services.WebService
    {
        /// <summary>
        /// Session values and the login timeout are kept by LoginCheck.LoginInfoCheck; the two
        /// wrappers below only pass their arguments on.
        /// </summary>
        LoginCheck.LoginInfoCheck loginchk = new LoginCheck.LoginInfoCheck();
        private void SetUserSession(string key, string value) { loginchk.set_userSession(key, value); }
        private bool checkUserLoginTime(string loginId) { return loginchk.checkUserLoginTime(loginId); }
        /// <summary>
        /// dtWork opens the database named in appSettings, while webSession reaches the ccssession
        /// database on the same server with the same credentials; each call opens its own
        /// connection unless a transaction is open.
        /// </summary>
        AccessDataSource.AccessDataSource_Win dtWork = new AccessDataSource.AccessDataSource_Win(CCS2012.Pubvar.cServerIp.Trim(), CCS2012.Pubvar.cDbfName.Trim(), CCS2012.Pubvar.cDbfId.Trim(), CCS2012.Pubvar.cDbfPass.Trim(), AccessDataSource.AccessDataSource_Win.conntype.SqlClient);
        AccessDataSource.AccessDataSource_Win webSession = new AccessDataSource.AccessDataSource_Win(CCS2012.Pubvar.cServerIp.Trim(), "ccssession", CCS2012.Pubvar.cDbfId.Trim(), CCS2012.Pubvar.cDbfPass.Trim(), AccessDataSource.AccessDataSource_Win.conntype.SqlClient);
        string userLoginId = "";
        ZipSerial.Zip _zip = new ZipSerial.Zip();
        /// <summary>
        /// The character set leaves out 0, 1, l, o and O.
        /// </summary>
        string strValidateCodeBound = "abcdefghijkmnpqrstuvwxyzABCDEFGHIJKLMNPQRSTUVWXYZ23456789";
        SendSMS.SMS sms = new SendSMS.SMS();
        private bool SavePic(string cFileName, string cFileDir, Byte[] btyePic)
        {
            bool Result;
            string cpath, tFullFilename;
            DirectoryInfo DInfo;
            try
            {
                // PhysicalPath is the path of the requested service file, so Parent is the folder
                // holding it; for example cFileDir pics and cFileName 123 give that folder's
                // pics\123.jpg.
                DInfo = new DirectoryInfo(System.Web.HttpContext.Current.Request.PhysicalPath);
                cpath = DInfo.Parent.FullName;
                tFullFilename = cpath + "\\" + cFileDir + "\\" + cFileName + ".jpg";

                // A null array writes nothing and still returns true, while any exception, such as
                // a missing subfolder, gives false.
                if (btyePic != null)
                {
                    if (File.Exists(tFullFilename))
                    { File.Delete(tFullFilename); }
                    File.WriteAllBytes(tFullFilename, btyePic);
                }
                Result = true;
            }
            catch (Exception e1)
            {
                Result = false;
            }

            return Result;

        }

        /// <summary>
        /// 根据条件条产生SQL语句的where条件
        /// </summary>
        /// <param name="_condition"></param>
        /// <returns></returns>
        private string getWhereStr(CCS2012.SeekCondition _condition)
        {
            // Conditions are joined with and; an in value goes inside parentheses as sent, any
            // other value is quoted with its single quotes doubled. For example, isOrder = 是 plus
            // company_id in '1','2' give isOrder = '是' and company_id in ('1','2').
            string Where = "";
            foreach (CCS2012.SeekConditionParament sd in _condition.Condlist)
            {
                // Value.Equals runs before the empty check, so a null Value throws
                // NullReferenceException, while 全部 and empty values add nothing.
                if (!sd.Value.Equals("全部") && !string.IsNullOrEmpty(sd.Value))
                {
                    //拼写查询语句Where 子句
                    sd.checkSqlText();
                    // checkSqlText throws for an invalid field, operator or in-list, so no partial
                    // where clause is returned.
                    Where = Where + (string.IsNullOrEmpty(Where) ? "" : " and ") + sd.Fieldname + " " + sd.Mark + " " + (sd.Mark.ToLower().Equals("in") ? "(" : "'") + (sd.Mark.ToLower().Equals("in") ? sd.Value : sd.Value.Replace("'", "''")) + (sd.Mark.ToLower().Equals("in") ? ")" : "'");
                }
            }
            // No usable condition gives an empty string; callers substitute 1=1 themselves.
            return Where;
        }

        /// <summary>
        /// Appends tMsg as one line to Err.txt under the site's root folder in the system's default
        /// ANSI encoding, creating the file when it is missing.
        /// </summary>
        private void SaveErrMsg(string tMsg)
        {
            // 获得当前执行目录  

            string cFilePath = Server.MapPath("/"); // 要写入的文件完整路径名  
            //该部分在使用时，用于写数据日志的保存。  
            StreamWriter aa = new StreamWriter((cFilePath + "\\Err.txt"), true, System.Text.Encoding.Default);

            // 写入一行  
            aa.WriteLine(tMsg);

            // 关闭文件  
            aa.Close();
            aa = null;
        }
        /// <summary>
        /// 下载客户余信额
        /// </summary>
        /// <param name="pUserLoginId">用户ID</param>
        /// <param name="tFormName">事务名称</param>
        /// <param name="tCondition">条件</param>
        /// <returns></returns>
        [WebMethod(true)]
        public byte[] BaseDownLoadFilter20(string pUserLoginId, string tFormName, byte[] tCondition)
        {
            // A true answer means the login has expired; because this check sits outside the try
            // block, its own exceptions reach the caller unwrapped.
            if (checkUserLoginTime(pUserLoginId))//判断登录是否超时,重新登录
            {
                this.SetUserSession("ServerUp", "False");

                // dtWork.Errmsg holds whatever the last dtWork call left, empty when none has run.
                throw CapturingError.throwErrMsg("用户登录已过期，请重新登录" + "\n" + dtWork.Errmsg.Trim());
            }
            ZipSerial.Zip _zip;
            CCS2012.SeekCondition _seekCond;
            System.Data.DataSet dsRet;
            string cSql;
            string cWhererStr;
            byte[] RetCompressArray;


            try
            {
                _zip = new ZipSerial.Zip();
                // The condition bytes must decompress to a CCS2012.SeekCondition; anything else
                // fails the cast and is reported through the catch below.
                _seekCond = (CCS2012.SeekCondition)_zip.DeCompress(tCondition);
                dsRet = new System.Data.DataSet();
                cSql = "";

                cWhererStr = getWhereStr(_seekCond);
                if (string.IsNullOrEmpty(cWhererStr))
                {
                    // 1=1 keeps the where keyword valid when no condition applies.
                    cWhererStr = "1=1";
                }

                // Form names match exactly, case included.
                switch (tFormName)
                {
                    case "FrmCompanyInfoSeek":
                        // The rows land in a table named temp in dsRet.
                        if (!dtWork.GetDataSet("select * from V_companylist4 where " + cWhererStr, "temp", ref dsRet))
                        {
                            this.SetUserSession("ServerUp", "False");

                            throw CapturingError.throwErrMsg("数据库发生错误！" + "\n" + dtWork.Errmsg.Trim());

                        }
                        this.SetUserSession("ServerUp", "True");

                        RetCompressArray = _zip.Compress(dsRet);
                        break;
                    case "FrmCreditManage":
                        // The inner query lists orders of non-area companies with each order's
                        // allocated amount (sum of peigdqty times discprice from orderdetail), the
                        // unallocated quantity and amount, and user ids turned into names.
                        cSql = "select orders.orderslno,orders.cumkind,orders.orderdate,company.company_na,orders.deliverypriority,orders.intercondition, " +
                            "orders.brand_name,orders.disckind,orders.discnumber,orders.contractid,orders.accountkind,case when orders.sale_id=''" +
                                " then '' " +
                                "else " +
                                " (select top 1 suser_name from suser where suser_id=orders.sale_id and showtree='0')" +
                                " end as sale_name," +
                            "orders.delivdate, orders.discount,orders.lnodisc,orders.torderqty,orders.taffirmqty,orders.tordermoney,orders.tpeigdqty,a.tpeigdamt, orders.taffirmqty-orders.tpeigdqty as tnopeigdqty,orders.tordermoney-a.tpeigdamt as tnopeigdamt,orders.solno," +
                            "case orders.gmethod when 0  then '系统制单' else '手工制单' end as gmethod," +
                            "case when orders.ordersuser_id='SYSTEM' then '系统管理员' else  (select top 1 suser_name from suser where suser_id=orders.ordersuser_id and showtree='0') end as ordersuser_name," +
                            "orders.ordersmemo," +
                            " orders.fauditstatus," + //--订单状态:0-提单,1-出货中-2-已出货 
                            "orders.fauditdate," +
                            "case when orders.fauditsuser_id='SYSTEM' then '系统管理员'  else (select top 1 suser_name from suser where suser_id=orders.fauditsuser_id and showtree='0') end as fauditsuser_name," +
                            "orders.fauditmemo, " +
                            "case orders.tpeigdqty when 0 then opstatus else case orders.taffirmqty-orders.tpeigdqty when 0 then '已完成' else '配货中' end end as opstatus, " +
                            "orders.onoff,orders.deliperson,orders.linktel,orders.deliaddr,orders.saleareaname,orders.companygroupname,orders.branch_name,orders.saleareaid, orders.companygroupid,orders.branch_id,case when orders.iisglassbox=1 then '是' else '否' end as iisglassbox, " +

                            "orders.company_id,orders.ordersuser_id,orders.fauditsuser_id,orders.sale_id,orders.deliveryid,orders.interid,orders.recid from orders " +
                            " join (select orderdetail.orderslno,sum(peigdqty*discprice) as tpeigdamt  from orderdetail group by orderdetail.orderslno) as a on " +
                            " orders.orderslno =a.orderslno" +
                            " join company on orders.company_id=company.company_id where company.compkind!='区域' ";
                        // isOrder is no column: its condition text picks the join and is then
                        // replaced by the always-true 2 = 2. With isOrder = 是, or no condition,
                        // the inner join keeps only credit rows of companies having orders;
                        // otherwise the right join keeps every creditManage row. The match needs
                        // the exact text getWhereStr writes for field isOrder, operator = and
                        // value 是 or 否.
                        if (cWhererStr.Contains("isOrder = '是'") || cWhererStr == ("1=1"))
                        {
                            cWhererStr = cWhererStr.Replace("isOrder = '是'", "2 = 2");
                            cSql = "select distinct creditManage.* from (" + cSql + ") as a join creditManage on a.company_id=creditManage.consumer where " + cWhererStr;
                        }
                        else
                        {
                            cWhererStr = cWhererStr.Replace("isOrder = '否'", "2 = 2");
                            cSql = "select distinct creditManage.* from (" + cSql + ") as a right join creditManage on a.company_id=creditManage.consumer where " + cWhererStr;
                        }
                        // Here the result table is named after the form rather than temp.
                        if (!dtWork.GetDataSet(cSql, tFormName, ref dsRet))
                        {
                            this.SetUserSession("ServerUp", "False");

                            throw CapturingError.throwErrMsg("数据库发生错误！" + "\n" + dtWork.Errmsg.Trim());
                        }
                        this.SetUserSession("ServerUp", "True");
                        RetCompressArray = _zip.Compress(dsRet);
                        break;
                    //添加其他条件的查询
                    default:
                        // An unknown form name returns no data and is reported as missing.
                        this.SetUserSession("ServerUp", "False");

                        throw CapturingError.throwErrMsg(tFormName + "，不存在!");
                }
            }
            catch (Exception e1)
            {
                // Every exception, including those thrown above, is rethrown as a new throwErrMsg
                // exception carrying only the trimmed message.
                this.SetUserSession("ServerUp", "False");

                throw CapturingError.throwErrMsg(e1.Message.Trim());
            }


            return RetCompressArray;
        }

        /// <summary>
        /// Unlike BaseDownLoadFilter20, this method is declared without the session flag set to
        /// true.
        /// </summary>
        [WebMethod]
        public byte[] ReadStockInit(string pUserLoginId,string[] tFilterArray)
        {
            if (checkUserLoginTime(pUserLoginId))
            {//判断登录是否超时,重新登录
                this.SetUserSession("ServerUp", "False");

                throw CapturingError.throwErrMsg("用户登录已过期，请重新登录" + "\n" + dtWork.Errmsg.Trim());
            }
            try
            {
                DataSet RetData = new DataSet();
                // The left join keeps every corpstorage row, so stock whose product is missing
                // from product gets null product columns.
                string cSql="SELECT a.stock_id, a.product_id, b.prodkind_name, b.brand_name, b.modelm, b.colors, a.skuplace, a.beginventory FROM dbo.corpstorage AS a LEFT OUTER JOIN dbo.product AS b ON a.product_id = b.product_id";
              
                if (!dtWork.GetDataSet(cSql, "temp", ref RetData))
                {
                    // A failed query is thrown with the database message and rewrapped by the
                    // catch, while success leaves ServerUp as it was.
                    throw new Exception(dtWork.Errmsg);
                }
                ZipSerial.Zip _zip = new ZipSerial.Zip();
                return _zip.Compress(RetData);
            }
            catch (Exception e1)
            {
                this.SetUserSession("ServerUp", "False");

                throw CapturingError.throwErrMsg(e1.Message.Trim());
            }
        }
    }

}
