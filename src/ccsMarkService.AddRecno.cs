/*
 * Takes a compressed record from a client form, picks a handler by the form name, and writes that
 * record into the matching table. Each handler decompresses tZipByte1 with ZipClass.BZipDeCompress
 * into a type specific to the form. It then runs SQL through dtWork.ExecuteSQL, most often as an
 * existence check, then an update or an insert, then a recid lookup on the same key. Text values
 * are placed inside SQL literals after SqlText doubles their quotes; only the file-upload handler
 * also sends SqlCommand parameters over its own connection. Every failure sets the "ServerUp"
 * session value to "False" and throws an exception built by CapturingError.throwErrMsg, and most
 * success paths set that value to "True".
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Services;
using AccessDataSource;
using ConvertDataTableAndList;
using System.Linq;
using System.Data.SqlClient;
using ZipSerial;
using LoginCheck;
using System.Data;
using CCS2012;
namespace priteTor
{
    public partial class ccsMarkService : System.Web.Services.WebService
    {
        /// <summary>
        /// Returns the recid found after the write, or 0 from the handlers that never assign
        /// retvalue. The login check sits outside the try block, so its exception reaches the
        /// caller directly, while every later error passes through the catch at the end and is
        /// wrapped again.
        /// </summary>
        [WebMethod]
        public int AddRecno(string pUserLoginId, string tFrmName, byte[] tZipByte1)
        {
            // A true result from checkUserLoginTime rejects the call before tFrmName or the
            // payload is read, and the session flag is cleared first.
            if (checkUserLoginTime(pUserLoginId))
            {
                SetUserSession("ServerUp", "False");
                throw CapturingError.throwErrMsg("用户登录已过期，请重新登录" + '\n' + dtWork.Errmsg.Trim());
            }
           
            try
            {
                // retvalue receives the recid from the final lookup in each case that has one;
                // handlers without that lookup return it still at 0.
                int retvalue = 0;
                // selectSQL is the result slot for existence checks: after a select, the handlers
                // take any non-empty value to mean a matching row exists, and branch to an update
                // or to a duplicate error.
                string selectSQL = "";
                // Matching ignores case and surrounding spaces, so " frmSaleBudgetTarget" selects
                // the FRMSALEBUDGETTARGET handler. A null tFrmName throws here and leaves through
                // the catch block.
                switch (tFrmName.ToUpper().Trim())
                {
                    // Adds a new sales budget and target row, and refuses a duplicate on the
                    // six-part key saleyear, salemonth, brand_id, sale_id, ditch and saleareaname.
                    case "FRMSALEBUDGETTARGET":
                        // A null payload is rejected before decompression. Like every throw inside
                        // the try, this exception is caught by the outer catch and thrown again
                        // with its trimmed message.
                        if (tZipByte1 == null)
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("未传递有效参数！");
                        }
                        #region 
                        {
                            ConvertDataTableAndList.SaleManager.salesbudgettarget stSalesbudgettarget = null;
                            // Every string field used below is trimmed, so a null field in the
                            // payload throws NullReferenceException, and the catch turns that into
                            // an error reply.
                            stSalesbudgettarget = ZipClass.BZipDeCompress<ConvertDataTableAndList.SaleManager.salesbudgettarget>(tZipByte1);

                            // Selecting sale_id serves only as an existence probe; whatever comes
                            // back lands in selectSQL.
                            if (!dtWork.ExecuteSQL("select sale_id from salesbudgettarget where saleyear='" + SqlText(stSalesbudgettarget.saleyear.Trim())
                                + "' and  salemonth = '" + SqlText(stSalesbudgettarget.salemonth.Trim()) + "' and brand_id = '" + SqlText(stSalesbudgettarget.brand_id.Trim())
                                + "' and  sale_id = '" + SqlText(stSalesbudgettarget.sale_id.Trim()) + "' and ditch='" + SqlText(stSalesbudgettarget.ditch.Trim())
                                + "' and  saleareaname='" + SqlText(stSalesbudgettarget.saleareaname.Trim()) + "'",ref selectSQL))
                            {
                                SetUserSession("ServerUp", "False");
                                throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                            }
                            // Here an existing row is an error, whereas the DTS handler below
                            // updates it instead.
                            if (!string.IsNullOrEmpty(selectSQL))
                            {
                                SetUserSession("ServerUp", "False");
                                throw CapturingError.throwErrMsg("当前业务员销售品牌预算指标已存在！");
                            }
                            // Text fields are quoted and passed through SqlText, while the four
                            // numeric fields are concatenated without quotes. The budgetmoney
                            // column takes its value from the budgetmonty property.
                            if (!dtWork.ExecuteSQL("insert into salesbudgettarget(saleyear,salemonth,brand_id,brand_name,ditch,saleareaname,sale_id,"
                                + "sale_name,budgetqty,budgetmoney,targetqty,targetmoney) values('" + SqlText(stSalesbudgettarget.saleyear.Trim()) + "','"
                                + SqlText(stSalesbudgettarget.salemonth.Trim()) + "','" + SqlText(stSalesbudgettarget.brand_id.Trim()) + "','" + SqlText(stSalesbudgettarget.brand_name.Trim())
                                + "','" + SqlText(stSalesbudgettarget.ditch.Trim()) + "','" + SqlText(stSalesbudgettarget.saleareaname.Trim()) + "','" + SqlText(stSalesbudgettarget.sale_id.Trim())
                                + "','" + SqlText(stSalesbudgettarget.sale_name.Trim()) + "'," + stSalesbudgettarget.budgetqty + "," + stSalesbudgettarget.budgetmonty 
                                + "," + stSalesbudgettarget.targetqty +"," +stSalesbudgettarget.targetmoney+ ")"))
                            {
                                SetUserSession("ServerUp", "False");                             
                                throw CapturingError.throwErrMsg("插入数据失败！" + '\n' + dtWork.Errmsg.Trim());
                            }
                            // Reads the row again by the same six-part key to get the recid the
                            // database assigned. The duplicate check above means this key matched
                            // nothing before the insert.
                            if (!dtWork.ExecuteSQL("select recid from salesbudgettarget where saleyear='" + SqlText(stSalesbudgettarget.saleyear.Trim())
                                + "' and  salemonth = '" + SqlText(stSalesbudgettarget.salemonth.Trim()) + "' and brand_id = '" + SqlText(stSalesbudgettarget.brand_id.Trim())
                                + "' and  sale_id = '" + SqlText(stSalesbudgettarget.sale_id.Trim()) + "' and ditch='" + SqlText(stSalesbudgettarget.ditch.Trim())
                                + "' and  saleareaname='" + SqlText(stSalesbudgettarget.saleareaname.Trim()) + "'", ref retvalue))
                            {
                                SetUserSession("ServerUp", "False");
                                throw CapturingError.throwErrMsg("获取当前流水号失败！" + '\n' + dtWork.Errmsg.Trim());
                            }
                            // Reached only when both the insert and the recid lookup succeeded.
                            SetUserSession("ServerUp", "True");
                            return retvalue;
                        }
                        #endregion
                    // The upsert form of the budget handler. It keys on brand_name where
                    // FRMSALEBUDGETTARGET keys on brand_id, so two payloads with the same brand_id
                    // but different brand_name count as different records here.
                    case "FRMSALEBUDGETTARGETDTS":
                        if (tZipByte1 == null)
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("未传递有效参数！");
                        }
                        #region 修改

                        {
                            ConvertDataTableAndList.SaleManager.salesbudgettarget stSalesbudgettarget = null;
                            stSalesbudgettarget = ZipClass.BZipDeCompress<ConvertDataTableAndList.SaleManager.salesbudgettarget>(tZipByte1);

                            // The existence probe uses the brand_name key. Its result decides
                            // between the update and insert branches below instead of raising a
                            // duplicate error.
                            if (!dtWork.ExecuteSQL("select sale_id from salesbudgettarget where saleyear='" + SqlText(stSalesbudgettarget.saleyear.Trim())
                                + "' and  salemonth = '" + SqlText(stSalesbudgettarget.salemonth.Trim()) + "' and brand_name = '" + SqlText(stSalesbudgettarget.brand_name.Trim())
                                + "' and  sale_id = '" + SqlText(stSalesbudgettarget.sale_id.Trim()) + "' and ditch='" + SqlText(stSalesbudgettarget.ditch.Trim())
                                + "' and  saleareaname='" + SqlText(stSalesbudgettarget.saleareaname.Trim()) + "'", ref selectSQL))
                            {
                                SetUserSession("ServerUp", "False");
                                throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                            }
                            if (!string.IsNullOrEmpty(selectSQL))
                            {
                                #region 修改数据
                              // A matching row gets its four numeric columns overwritten; the key
                              // columns, brand_id and sale_name keep their stored values.
                              if(!dtWork.ExecuteSQL("update salesbudgettarget set budgetqty=" + stSalesbudgettarget.budgetqty  + ",budgetmoney="
                                   + stSalesbudgettarget.budgetmonty + ",targetqty=" + stSalesbudgettarget.targetqty
                                   +",targetmoney="+stSalesbudgettarget.targetmoney+ " where saleyear='" + SqlText(stSalesbudgettarget.saleyear.Trim())
                                   + "' and  salemonth = '" + SqlText(stSalesbudgettarget.salemonth.Trim()) + "' and brand_name = '" + SqlText(stSalesbudgettarget.brand_name.Trim())
                                   + "' and  sale_id = '" + SqlText(stSalesbudgettarget.sale_id.Trim()) + "' and ditch='" + SqlText(stSalesbudgettarget.ditch.Trim())
                                   + "' and saleareaname='" + SqlText(stSalesbudgettarget.saleareaname.Trim()) + "'"))
                              { 
                                  SetUserSession("ServerUp", "False");                             
                                   throw CapturingError.throwErrMsg("修改数据失败！" + '\n' + dtWork.Errmsg.Trim());
                              }
                                #endregion
                            }
                            else
                            {
                                #region  插入数据
                                // When nothing matches, the insert uses the same column list as
                                // the plain insert handler, including brand_id, which this
                                // handler's key does not use.
                                if (!dtWork.ExecuteSQL("insert into salesbudgettarget(saleyear,salemonth,brand_id,brand_name,ditch,saleareaname,sale_id,"
                                   + "sale_name,budgetqty,budgetmoney,targetqty,targetmoney) values('" + SqlText(stSalesbudgettarget.saleyear.Trim()) + "','"
                                   + SqlText(stSalesbudgettarget.salemonth.Trim()) + "','" + SqlText(stSalesbudgettarget.brand_id.Trim()) + "','" + SqlText(stSalesbudgettarget.brand_name.Trim())
                                   + "','" + SqlText(stSalesbudgettarget.ditch.Trim()) + "','" + SqlText(stSalesbudgettarget.saleareaname.Trim()) + "','" + SqlText(stSalesbudgettarget.sale_id.Trim())
                                   + "','" + SqlText(stSalesbudgettarget.sale_name.Trim()) + "'," + stSalesbudgettarget.budgetqty + "," + stSalesbudgettarget.budgetmonty
                                   + "," + stSalesbudgettarget.targetqty + "," + stSalesbudgettarget.targetmoney + ")"))
                                {
                                    SetUserSession("ServerUp", "False");
                                    throw CapturingError.throwErrMsg("插入数据失败！" + '\n' + dtWork.Errmsg.Trim());
                                }
                                #endregion
                            }
                            // The lookup uses the same brand_name key as the existence check, so
                            // it finds the row whether that row was just updated or just inserted.
                            if (!dtWork.ExecuteSQL("select recid from salesbudgettarget where saleyear='" + SqlText(stSalesbudgettarget.saleyear.Trim())
                                + "' and  salemonth = '" + SqlText(stSalesbudgettarget.salemonth.Trim()) + "' and brand_name = '" + SqlText(stSalesbudgettarget.brand_name.Trim())
                                + "' and  sale_id = '" + SqlText(stSalesbudgettarget.sale_id.Trim()) + "' and ditch='" + SqlText(stSalesbudgettarget.ditch.Trim())
                                + "' and saleareaname='" + SqlText(stSalesbudgettarget.saleareaname.Trim()) + "'", ref retvalue))
                            {
                                SetUserSession("ServerUp", "False");
                                throw CapturingError.throwErrMsg("获取当前流水号失败！" + '\n' + dtWork.Errmsg.Trim());
                            }

                              SetUserSession("ServerUp", "True");
                            return retvalue;
                        }
                        #endregion

                    // Logs an account-check action and, for two kinds of action, marks the
                    // matching AccountFile rows. Returns 0, because retvalue is never assigned in
                    // this case.
                    case "FRMCHECKACCOUNTMAIL":
                        if (tZipByte1 == null)
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("未传递有效参数！");
                        }
                        #region 
                        {
                            ConvertDataTableAndList.CommonSH.CommonData stCheckaccount = null;
                            stCheckaccount = ZipClass.BZipDeCompress<ConvertDataTableAndList.CommonSH.CommonData>(tZipByte1);
                            string tmpSql = "";
                            // Field1 goes to ConnectionNo and is also used below as the
                            // AccountFile filename; Field2 goes to recordname and Field3 to
                            // content3. state is written empty, and the timestamp comes from the
                            // database's GETDATE().
                            tmpSql = "insert Logs(TypeNo,state,RecordDateTime,ConnectionNo,recordname,content3) values('CheckAccount','',GETDATE(),'" + SqlText(stCheckaccount.Field1.Trim()) + "','" + SqlText(stCheckaccount.Field2.Trim()) + "','" + SqlText(stCheckaccount.Field3.Trim()) + "')";
                            if (!dtWork.ExecuteSQL(tmpSql))
                            {
                                SetUserSession("ServerUp", "False");
                                throw CapturingError.throwErrMsg("保存失败！" + '\n' + dtWork.Errmsg.Trim());
                            }

                            // These are exact, case-sensitive C# comparisons: "mail" sets otype
                            // '2' and "PDF" sets otype '4'. Any other Field3, such as "Mail", adds
                            // only the log row.
                            if (stCheckaccount.Field3.Trim() == "mail")
                            {
                                // Every AccountFile row with that exact filename is marked, since
                                // filename is the only condition.
                                tmpSql = "update AccountFile set otype='2' where filename='" + SqlText(stCheckaccount.Field1.Trim()) + "'";
                                if (!dtWork.ExecuteSQL(tmpSql))
                                {
                                    SetUserSession("ServerUp", "False");
                                    throw CapturingError.throwErrMsg("保存失败！" + '\n' + dtWork.Errmsg.Trim());
                                }
                            }

                            if (stCheckaccount.Field3.Trim() == "PDF")
                            {
                                tmpSql = "update AccountFile set otype='4' where filename='" + SqlText(stCheckaccount.Field1.Trim()) + "'";
                                if (!dtWork.ExecuteSQL(tmpSql))
                                {
                                    SetUserSession("ServerUp", "False");
                                    throw CapturingError.throwErrMsg("保存失败！" + '\n' + dtWork.Errmsg.Trim());
                                }
                            }

                            SetUserSession("ServerUp", "True");
                            return retvalue;
                        }

                        #endregion

                    // Turns the batch-allow flags on: the existing AccountAllowbatch rows are
                    // updated, or a first row is inserted when the probe finds nothing. Returns 0,
                    // because retvalue is never assigned in this case.
                    case "FRMCHECKACCOUNTALLOWMAIL":
                        if (tZipByte1 == null)
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("未传递有效参数！");
                        }
                        #region
                        {
                            ConvertDataTableAndList.CommonSH.CommonData stAllowmailbatch = null;
                            stAllowmailbatch = ZipClass.BZipDeCompress<ConvertDataTableAndList.CommonSH.CommonData>(tZipByte1);
                            // The probe has no condition, so any row in AccountAllowbatch makes
                            // selectSQL non-empty and picks the update branch.
                            if (!dtWork.ExecuteSQL("select * from AccountAllowbatch", ref selectSQL))
                            {
                                SetUserSession("ServerUp", "False");
                                throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                            }
                                if (!string.IsNullOrEmpty(selectSQL))
                                {
                                    // This update has no where clause, so it sets isallow, reallow
                                    // and recordDate on every row in the table.
                                    if (!dtWork.ExecuteSQL("update AccountAllowbatch set isallow='true',reallow='true',recordDate=getdate()"))
                                    {
                                        SetUserSession("ServerUp", "False");
                                        throw CapturingError.throwErrMsg("设置失败！" + '\n' + dtWork.Errmsg.Trim());
                                    }
                                }
                                else
                                {

                                    // The insert supplies only isallow and reallow; the other
                                    // columns get whatever the table itself provides.
                                    if (!dtWork.ExecuteSQL("insert AccountAllowbatch(isallow,reallow) values ('true','true')"))
                                    {
                                        SetUserSession("ServerUp", "False");
                                        throw CapturingError.throwErrMsg("设置失败！" + '\n' + dtWork.Errmsg.Trim());
                                    }
                                }
                            SetUserSession("ServerUp", "True");
                            return retvalue;
                        }
                        #endregion

                    // Stores an opening-stock figure using the salesbudgettarget shape. saleyear
                    // is the year, sale_id the company, brand_id and brand_name the brand,
                    // sale_name the stype, recid the quantity and budgetmonty the price.
                    case "FRMSTORAGEINSOPEN":
                        if (tZipByte1 == null)
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("未传递有效参数！");
                        }
                        #region 
                        {
                            ConvertDataTableAndList.SaleManager.salesbudgettarget stStorageK = null;
                            stStorageK = ZipClass.BZipDeCompress<ConvertDataTableAndList.SaleManager.salesbudgettarget>(tZipByte1);

                            // The existence probe matches on year, company, brand and stype
                            // together.
                            if (!dtWork.ExecuteSQL("select * from AccountOpenStorage where syear='" + SqlText(stStorageK.saleyear.Trim())
                                + "' and  company_id = '" + SqlText(stStorageK.sale_id.Trim()) + "' and brand_id = '" + SqlText(stStorageK.brand_id.Trim())
                                + "' and stype = '" + SqlText(stStorageK.sale_name.Trim()) + "'", ref selectSQL))
                            {
                                SetUserSession("ServerUp", "False");
                                throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                            }
                            if (!string.IsNullOrEmpty(selectSQL))
                            {
                                #region 修改
                                // An existing row gets new sqty and sprice values, and its stored
                                // brand_name is left as it was.
                                if (!dtWork.ExecuteSQL("update AccountOpenStorage set sqty=" + stStorageK.recid + ",sprice=" + stStorageK.budgetmonty
                                   + " where syear='" + SqlText(stStorageK.saleyear.Trim())
                                   + "' and   brand_id = '" + SqlText(stStorageK.brand_id.Trim()) + "' and  company_id = '" + SqlText(stStorageK.sale_id.Trim())  +"' and stype='" + SqlText(stStorageK.sale_name.Trim())+ "'"))
                                {
                                    SetUserSession("ServerUp", "False");
                                    throw CapturingError.throwErrMsg("修改数据失败！" + '\n' + dtWork.Errmsg.Trim());
                                }
                                #endregion
                            }
                            else
                            {
                                #region  插入
                                // The insert lists columns in a different order from the probe:
                                // stype first, then year, company, brand name, brand id, quantity
                                // and price.
                                if (!dtWork.ExecuteSQL("insert into AccountOpenStorage(stype,syear,company_id,brand_name,brand_id,sqty,sprice) values('"
                                    + SqlText(stStorageK.sale_name.Trim()) + "','" + SqlText(stStorageK.saleyear.Trim()) + "','" + SqlText(stStorageK.sale_id.Trim()) + "','"
                                    + SqlText(stStorageK.brand_name.Trim()) + "','" + SqlText(stStorageK.brand_id.Trim()) + "'," + stStorageK.recid+ "," + stStorageK.budgetmonty + ")"))
                                {
                                    SetUserSession("ServerUp", "False");
                                    throw CapturingError.throwErrMsg("插入数据失败！" + '\n' + dtWork.Errmsg.Trim());
                                }

                                #endregion
                            }
                            // This recid lookup filters on year, company and brand; stype is not
                            // among its conditions.
                            if (!dtWork.ExecuteSQL("select recid from AccountOpenStorage where syear='" + SqlText(stStorageK.saleyear.Trim())
                                 + "' and  company_id = '" + SqlText(stStorageK.sale_id.Trim()) + "' and brand_id = '" + SqlText(stStorageK.brand_id.Trim()) + "'", ref retvalue))
                            {
                                SetUserSession("ServerUp", "False");
                                throw CapturingError.throwErrMsg("获取当前流水号失败！" + '\n' + dtWork.Errmsg.Trim());
                            }
                            SetUserSession("ServerUp", "True");
                            return retvalue;
                        }
                        #endregion

                    // Records a bank certificate against a delivery number. peigoodlno is the key
                    // in AccountOpenBill, and solno is written to BankCertificate, either updating
                    // the existing row or inserting a new one.
                    case "FRMVATBILLINAOPEN":
                        if (tZipByte1 == null)
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("未传递有效参数！");
                        }
                        #region 
                        {
                            ConvertDataTableAndList.OrderManager.PeiGood stPeiGood = null;
                            stPeiGood = ZipClass.BZipDeCompress<ConvertDataTableAndList.OrderManager.PeiGood>(tZipByte1);
                            // The existence probe uses peigoodlno alone; the certificate value
                            // plays no part in choosing between update and insert.
                            if (!dtWork.ExecuteSQL("select recid from  AccountOpenBill where peigoodlno='" + SqlText(stPeiGood.peigoodlno.Trim()) + "'", ref selectSQL))
                            {
                                SetUserSession("ServerUp", "False");
                                throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                            }
                            if (!string.IsNullOrEmpty(selectSQL))
                            {
                                #region 修改
                                if (!dtWork.ExecuteSQL("update AccountOpenBill set BankCertificate='" + SqlText(stPeiGood.solno.Trim())
                                   + "' where peigoodlno='" + SqlText(stPeiGood.peigoodlno.Trim()) + "'"))
                                {
                                    SetUserSession("ServerUp", "False");
                                    throw CapturingError.throwErrMsg("修改数据失败！" + '\n' + dtWork.Errmsg.Trim());
                                }
                                #endregion
                            }
                            else
                            {
                                #region  插入
                                if (!dtWork.ExecuteSQL("insert into AccountOpenBill(peigoodlno,BankCertificate) values('"
                                    + SqlText(stPeiGood.peigoodlno.Trim()) + "','" + SqlText(stPeiGood.solno.Trim()) + "')"))
                                {
                                    SetUserSession("ServerUp", "False");
                                    throw CapturingError.throwErrMsg("插入数据失败！" + '\n' + dtWork.Errmsg.Trim());
                                }

                                #endregion
                            }
                            // Looks the row up by both peigoodlno and the certificate just
                            // written, which after either branch above describes the row that was
                            // stored.
                            if (!dtWork.ExecuteSQL("select recid from AccountOpenBill where peigoodlno='" + SqlText(stPeiGood.peigoodlno.Trim())
                                 + "' and  BankCertificate = '" + SqlText(stPeiGood.solno.Trim()) + "'", ref retvalue))
                            {
                                SetUserSession("ServerUp", "False");
                                throw CapturingError.throwErrMsg("获取当前流水号失败！" + '\n' + dtWork.Errmsg.Trim());
                            }
                            SetUserSession("ServerUp", "True");
                            return retvalue;
                        }
                        #endregion

                    // Keeps a collected amount per company and date in AccountOpenGetherRecord,
                    // with peigooddate as the date and sumpeigoodqty as the amount.
                    case "FRMGATHERININAOPEN":
                        if (tZipByte1 == null)
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("未传递有效参数！");
                        }
                        #region 
                        {
                            ConvertDataTableAndList.OrderManager.PeiGood stPeiGood = null;
                            stPeiGood = ZipClass.BZipDeCompress<ConvertDataTableAndList.OrderManager.PeiGood>(tZipByte1);
                            // Company and date together form the key for the probe, the update and
                            // the final lookup.
                            if (!dtWork.ExecuteSQL("select recid from  AccountOpenGetherRecord where getherDate='" + SqlText(stPeiGood.peigooddate.Trim())
                                + "' and company_id='"+SqlText(stPeiGood.company_id.Trim())+"' ", ref selectSQL))
                            {
                                SetUserSession("ServerUp", "False");
                                throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                            }
                            if (!string.IsNullOrEmpty(selectSQL))
                            {
                                #region 修改
                                // sumpeigoodqty is concatenated into getherprice without quotes,
                                // so it reaches SQL in whatever text form its type produces. The
                                // update changes every row that has this company and date.
                                if (!dtWork.ExecuteSQL("update AccountOpenGetherRecord set getherprice=" + stPeiGood.sumpeigoodqty
                                   + " where company_id='" + SqlText(stPeiGood.company_id.Trim()) + "' and getherDate='" + SqlText(stPeiGood.peigooddate.Trim()) + "'"))
                                {
                                    SetUserSession("ServerUp", "False");
                                    throw CapturingError.throwErrMsg("修改数据失败！" + '\n' + dtWork.Errmsg.Trim());
                                }
                                #endregion
                            }
                            else
                            {
                                #region  插入
                                if (!dtWork.ExecuteSQL("insert into AccountOpenGetherRecord(company_id,getherDate,getherprice) values( '"
                                    + SqlText(stPeiGood.company_id.Trim()) + "','" + SqlText(stPeiGood.peigooddate.Trim()) + "'," + stPeiGood.sumpeigoodqty + ")"))
                                {
                                    SetUserSession("ServerUp", "False");
                                    throw CapturingError.throwErrMsg("插入数据失败！" + '\n' + dtWork.Errmsg.Trim());
                                }

                                #endregion
                            }
                            // Reads back the recid by the same company and date pair that the
                            // probe and the update use.
                            if (!dtWork.ExecuteSQL("select recid from AccountOpenGetherRecord where company_id='" + SqlText(stPeiGood.company_id.Trim()) 
                                +"' and  getherDate = '" + SqlText(stPeiGood.peigooddate.Trim()) + "'", ref retvalue))
                            {
                                SetUserSession("ServerUp", "False");
                                throw CapturingError.throwErrMsg("获取当前流水号失败！" + '\n' + dtWork.Errmsg.Trim());
                            }
                            SetUserSession("ServerUp", "True");
                            return retvalue;
                        }
                        #endregion

                    // Uploads an account file. brand_id is the company, productyear the account
                    // date, product_id the file name and bytepic the file bytes; a new row also
                    // takes labetype as otype and brand_name as ouserid.
                    case "FRMCHECKACCOUNTUPFILE":
                        if (tZipByte1 == null)
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("未传递有效参数！");
                        }
                        #region 
                        {
                            ConvertDataTableAndList.BaseInforManager.Product stProduct = null;
                            stProduct = ZipClass.BZipDeCompress<ConvertDataTableAndList.BaseInforManager.Product>(tZipByte1);
                           

                            // First, every file for this company and date whose name ends in "pdf"
                            // is deleted. So any upload clears that period's PDFs, and a PDF
                            // upload then normally finds no row to update and goes to the insert
                            // branch.
                            if (!dtWork.ExecuteSQL("delete  AccountFile where company_id='" + SqlText(stProduct.brand_id.Trim()) + "' and AccountDate='" + SqlText(stProduct.productyear.Trim())+ "' and filename like '%pdf'", ref selectSQL))
                            {
                                SetUserSession("ServerUp", "False");
                                throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                            }

                            // Existing files are matched by the last three characters of
                            // product_id, so "report.xls" gives the pattern '%xls'. A product_id
                            // shorter than three characters makes Substring throw, and the catch
                            // reports that as an error.
                            if (!dtWork.ExecuteSQL("select FileName from  AccountFile where company_id='" + SqlText(stProduct.brand_id.Trim()) 
                                + "' and AccountDate='" + SqlText(stProduct.productyear.Trim()) + "' and filename like '%" + SqlText(stProduct.product_id.Trim().Substring(stProduct.product_id.Trim().Length-3,3))+ "'", ref selectSQL))
                            {
                                SetUserSession("ServerUp", "False");
                                throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                            }
                            // One connection object serves whichever branch runs: it is opened
                            // inside that branch and closed after the two branches rejoin.
                            SqlConnection myConnection = new SqlConnection();


                            if (!string.IsNullOrEmpty(selectSQL))
                            {
                                #region 修改文件名和文件内容
                                SqlCommand blobInsert = new SqlCommand();
                                // Replaces the content and name of every row for this company and
                                // date whose name has the same three-character ending, and resets
                                // otype to '0'. The name pattern is placed into the SQL text; the
                                // other values are sent as parameters.
                                blobInsert.CommandText = "update AccountFile set otype='0',objFile=@objfile,opdatetime=getdate(),FileName=@filename where  company_id=@company_id and accountdate=@accountDate and filename like '%" + SqlText(stProduct.product_id.Trim().Substring(stProduct.product_id.Trim().Length - 3, 3)) + "'";
                                // The values other than the LIKE pattern go as typed parameters:
                                // NVarChar for text and Binary for the file bytes.
                                SqlParameter parm = new SqlParameter("@filename", SqlDbType.NVarChar);
                                SqlParameter parm1 = new SqlParameter("@objfile", SqlDbType.Binary);
                                SqlParameter parm2 = new SqlParameter("@company_id", SqlDbType.NVarChar);
                                SqlParameter parm3 = new SqlParameter("@accountDate", SqlDbType.NVarChar);
                                // FileName takes the full new product_id, so uploading report2.xls
                                // renames a stored report.xls row for the same company and date.
                                parm.Value = stProduct.product_id.Trim();
                                parm1.Value = stProduct.bytepic;
                                parm2.Value =stProduct.brand_id.Trim();
                                parm3.Value = stProduct.productyear.Trim();
                                blobInsert.Parameters.Add(parm);
                                blobInsert.Parameters.Add(parm1);
                                blobInsert.Parameters.Add(parm2);
                                blobInsert.Parameters.Add(parm3);
                                // The connection string is built here from the Pubvar server,
                                // database, user and password settings, with SQL login
                                // credentials, rather than taken from dtWork.
                                myConnection.ConnectionString = "Server=" + Pubvar.cServerIp.Trim() + ";database=" + Pubvar.cDbfName.Trim() + ";UID=" + Pubvar.cDbfId.Trim() + ";PWD=" + Pubvar.cDbfPass.Trim();
                                myConnection.Open();
                                blobInsert.Connection = myConnection;
                                // Errors from ExecuteNonQuery surface as exceptions and reach the
                                // catch block at the end of the method.
                                blobInsert.ExecuteNonQuery();
                                #endregion
                            }
                             else
                            {
                                #region 插入文件名和文件内容

                                SqlCommand blobInsert2 = new SqlCommand();
                                // A new file row gets otype from labetype, whereas the update
                                // branch forces otype to '0'.
                                blobInsert2.CommandText = "INSERT INTO AccountFile(otype,ouserid,company_id,AccountDate,FileName,objFile) values(@otype,@ouserid,@company_id,@accountDate,@filename,@objfile)";

                                SqlParameter parm = new SqlParameter("@otype", SqlDbType.NVarChar);
                                SqlParameter parm1 = new SqlParameter("@ouserid", SqlDbType.NVarChar);
                                SqlParameter parm2 = new SqlParameter("@company_id", SqlDbType.NVarChar);
                                SqlParameter parm3 = new SqlParameter("@accountDate", SqlDbType.NVarChar);
                                SqlParameter parm4 = new SqlParameter("@filename", SqlDbType.NVarChar);
                                SqlParameter parm5 = new SqlParameter("@objfile", SqlDbType.Binary);
                                parm.Value = stProduct.labetype.Trim();
                                parm1.Value = stProduct.brand_name.Trim();
                                parm2.Value = stProduct.brand_id.Trim();
                                parm3.Value = stProduct.productyear.Trim();
                                parm4.Value = stProduct.product_id.Trim();
                                parm5.Value = stProduct.bytepic;
                                blobInsert2.Parameters.Add(parm);
                                blobInsert2.Parameters.Add(parm1);
                                blobInsert2.Parameters.Add(parm2);
                                blobInsert2.Parameters.Add(parm3);
                                blobInsert2.Parameters.Add(parm4);
                                blobInsert2.Parameters.Add(parm5);
                                myConnection.ConnectionString = "Server=" + Pubvar.cServerIp.Trim() + ";database=" + Pubvar.cDbfName.Trim() + ";UID=" + Pubvar.cDbfId.Trim() + ";PWD=" + Pubvar.cDbfPass.Trim();
                                myConnection.Open();
                                blobInsert2.Connection = myConnection;
                                blobInsert2.ExecuteNonQuery();

                                #endregion
                            }
                            // Closing here releases the connection before the recid lookup, which
                            // goes through dtWork instead.
                            myConnection.Close();


                            // The lookup matches the exact trimmed file name, and passes values
                            // through dtWork.addPara instead of SqlText quoting.
                            if (!dtWork.ExecuteSQL("select recid from AccountFile where company_id=" + dtWork.addPara(stProduct.brand_id.Trim()) + " and AccountDate=" + dtWork.addPara(stProduct.productyear.Trim()) + " and filename=" + dtWork.addPara(stProduct.product_id.Trim()), ref retvalue))
                            {
                                SetUserSession("ServerUp", "False");
                                throw CapturingError.throwErrMsg("获取当前流水号失败！" + '\n' + dtWork.Errmsg.Trim());
                            }
                            SetUserSession("ServerUp", "True");
                            return retvalue;
                        }
                        #endregion
                    // Writes one CommissionLog row describing a reassignment of sale name and sale
                    // area from the CommonData fields, and returns 0.
                    case "FRMCOMMISSIONLIST":
                        if (tZipByte1 == null)
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("未传递有效参数！");
                        }
                        #region 
                        {
                            ConvertDataTableAndList.CommonSH.CommonData stCommon = null;
                            stCommon = ZipClass.BZipDeCompress<ConvertDataTableAndList.CommonSH.CommonData>(tZipByte1);
                            // RecordTime comes from the web server's local clock formatted as
                            // yyyy-MM-dd HH:mm:ss, not from the database. These fields are not
                            // trimmed, and a null field comes back from SqlText as null and
                            // concatenates as empty, which gives ''.
                            if (!dtWork.ExecuteSQL("insert into CommissionLog(RecordTime,UserName,RefCertificate,OldSaleName,NewSaleId,NewSaleName,OldSaleAreaName,NewSaleAreaId,NewSaleAreaName)"
                                + " values('" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "','" + SqlText(stCommon.Field8) + "','" + SqlText(stCommon.Field7) + "','" + SqlText(stCommon.Field3) + "','"
                                + SqlText(stCommon.Field1) + "','" + SqlText(stCommon.Field2) + "','" + SqlText(stCommon.Field6) + "','" + SqlText(stCommon.Field4) + "','" + SqlText(stCommon.Field5) + "')"))
                            {
                                SetUserSession("ServerUp", "False");
                                throw CapturingError.throwErrMsg("写入记录数据失败！" + '\n' + dtWork.Errmsg.Trim());
                            }
                            SetUserSession("ServerUp", "True");
                            return retvalue;
                        }
                        #endregion

                    // Adds a promotion row to CheckAccountPromotion and returns the highest recid
                    // in that table after the insert.
                    case "FRMCHECKACCOUNTQUERYADD1":
                        if (tZipByte1 == null)
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("未传递有效参数！");
                        }
                        #region
                        {
                            ConvertDataTableAndList.SaleManager.CheckAccountQueryPromotion stCheckAccountQueryPromotion = ZipClass.BZipDeCompress<ConvertDataTableAndList.SaleManager.CheckAccountQueryPromotion>(tZipByte1);
                            int tmpMaxRecId = 0;
                            string tmpSql = "";
                            tmpSql = "insert CheckAccountPromotion(company_id,brand,promotionName,money1,money2,money3,memo,isVisible) ";
                            // IsVisible becomes 1 or 0. The three money values are formatted
                            // without quotes by string.Format, and the text values go through
                            // SqlText.
                            tmpSql += string.Format("values('{0}','{1}','{2}',{3},{4},{5},'{6}',{7})",
                                SqlText(stCheckAccountQueryPromotion.CustomerID), SqlText(stCheckAccountQueryPromotion.Brand), SqlText(stCheckAccountQueryPromotion.PromotionName), stCheckAccountQueryPromotion.Money1, 
                                stCheckAccountQueryPromotion.Money2, stCheckAccountQueryPromotion.Money3, SqlText(stCheckAccountQueryPromotion.Memo), (stCheckAccountQueryPromotion.IsVisible ? 1 : 0));
                                       
                            if (!dtWork.ExecuteSQL(tmpSql))
                            {
                                SetUserSession("ServerUp", "False");
                                throw CapturingError.throwErrMsg("保存失败！" + '\n' + dtWork.Errmsg.Trim());
                            }

                            // Takes the largest recid in the whole table, not a recid selected by
                            // the inserted values.
                            tmpSql = "select top 1 recid from CheckAccountPromotion order by recid desc";
                            if (!dtWork.ExecuteSQL(tmpSql, ref tmpMaxRecId))
                            {
                                SetUserSession("ServerUp", "False");
                                throw CapturingError.throwErrMsg("获取新记录流水号失败！" + '\n' + dtWork.Errmsg.Trim());
                            }

                            return tmpMaxRecId;
                        }
                        #endregion
                    // An unknown form name is reported with the name itself in the message, and
                    // this throw passes through the catch like the others.
                    default:
                        SetUserSession("ServerUp", "False");
                        throw CapturingError.throwErrMsg(tFrmName + "不存在.");
                       
                        break;
                }
                return retvalue;
            }
            catch (Exception ex)
            {
                // Every exception from the try body lands here, including those already built by
                // throwErrMsg, so the flag is set to "False" again and the exception is wrapped
                // once more. Only ex.Message is passed on, so the first exception's type and stack
                // trace are not carried forward.
                SetUserSession("ServerUp", "False");
                throw CapturingError.throwErrMsg(ex.Message.Trim());               
             }
        }

        /// <summary>
        /// Doubles every single quote so that a value can sit inside a '...' SQL literal, turning
        /// it's into it''s. A null value comes back as null, which string concatenation treats as
        /// empty.
        /// </summary>
        private static string SqlText(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

    }
}
