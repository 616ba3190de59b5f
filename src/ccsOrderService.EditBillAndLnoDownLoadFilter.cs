/*
 * Two web methods of the order service that work through the shared dtWork helper. EditBill runs
 * one stored procedure, chosen by an edit status and a form name, and returns that procedure's
 * text output. LnoDownLoadFilter runs one SELECT, chosen by a form name, and returns the rows as a
 * compressed list. Both first ask checkUserLoginTime whether the login has lapsed and refuse the
 * call if it has. Every failure ends with the session key ServerUp set to "False", and successful
 * reads write "True". Each branch queues its parameters with addPara immediately before the one
 * ExecuteStore or GetDataSet call that uses them.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Web.Services;
using AccessDataSource;
using ConvertDataTableAndList;
using ConvertDataTableAndList.OrderManager;
using SoapExceptionHelper;

namespace priteTor
{
    /// <summary>
    /// ccsOrderService 的摘要说明
    /// </summary>
    public partial class ccsOrderService : System.Web.Services.WebService
    {
        #region 调货单拣货单

        /// <summary>
        /// 修改二筛单
        /// </summary>
        /// <param name="pUserLoginId">登录员工号</param>
        /// <param name="tFrmName">单据名称</param>
        /// <param name="tEditStatus">修改状态 A拣货单扫描,D删除拣货单，E修改二筛单)</param>
        /// <param name="tFilterArray">过滤条件集合：
        /// 当tEditStatus="A"&& tFrmName="frmPickNote"(生成拣货单),分别为
        ///      1:商品分组集合 eg:600007349,2,1;CSYF000090578,2,1,
        ///      2:操作员
        ///  当tEditStatus="E"，
        ///      tFilterArray[0] : 拣货单编号
        /// </param>
        /// <returns></returns>
        [WebMethod]
        public string EditBill(string pUserLoginId, string tFrmName, string tEditStatus, string[] tFilterArray)
        {
            // A true result from checkUserLoginTime is treated as an expired login. The method
            // stops here before any database work and appends dtWork's last error text to the
            // message.
            if (checkUserLoginTime(pUserLoginId))
            {
                // ServerUp is written False on this early exit too, so the session flag also
                // reflects rejected calls.
                SetUserSession("ServerUp", "False");
                throw CapturingError.throwErrMsg("用户登录已过期，请重新登录" + '\n' + dtWork.Errmsg.Trim());
            }

            // sqlFilter starts empty. It is the initial value of each @restValue output parameter,
            // and it is also the ref variable that ExecuteStore fills with that output.
            // rtnsqlFilter receives it only after the switch finishes without throwing, so the
            // caller gets either the procedure's whole output string or an exception.
            string sqlFilter = "", rtnsqlFilter="";
            // Holds the ';'-split output. Only its first two fields are read: field 0 as the
            // status flag and field 1 as the message.
            string[] strRetNub = null;
            try
            {
                // Status and form name are upper-cased and trimmed, so "a", " e " and "E" all
                // match. A status other than A, E or D matches no case, runs nothing and returns
                // the empty string. A null status throws inside the try and surfaces through the
                // catch below.
                switch (tEditStatus.ToUpper().Trim())
                {
                    case "A":
                        switch (tFrmName.ToUpper().Trim())   //如果传入的是字母必须大写
                        {
                            //1:商品分组集合 eg:0001670921;MA1329-HTSU-3013;马步;男;[01];[40/175/92A];1;8310;[B20080403];[素描灰];5.54;1,5.55;1
                            //2:操作员
                            case "FRMPICKNOTE":
                                // Generation needs at least two entries: [0] is the group string
                                // (declared up to 8000 characters) and [1] is the user id. A
                                // shorter array raises IndexOutOfRangeException, which the catch
                                // turns into a service error.
                                this.dtWork.addPara("@tGroupNub", tFilterArray[0], SqlDbType.VarChar, 8000);
                                this.dtWork.addPara("@tUserId", tFilterArray[1], SqlDbType.Char, 50);
                                // @restValue is a 300-character output parameter. The procedure
                                // reports its outcome through it rather than through a result set,
                                // which is why the call uses the NoneQuery execution type.
                                this.dtWork.addPara("@restValue", sqlFilter, SqlDbType.VarChar, 300, ParameterDirection.Output);
                                // A false return means the call itself failed, and dtWork.Errmsg
                                // carries the reason. A true return can still be a business
                                // rejection, which is checked next.
                                if (!(this.dtWork.ExecuteStore("P_PickNoteGeneration", AccessDataSource_Win.Exectype.NoneQuery, ref sqlFilter)))
                                {
                                    SetUserSession("ServerUp", "False");
                                    throw CapturingError.throwErrMsg(this.dtWork.Errmsg);
                                }
                                else
                                {
                                    // The output is read as "flag;text". For example, "1;some
                                    // message" splits into ["1","some message"] and throws with
                                    // "some message". Any other first field, such as "0;...", lets
                                    // the whole string through unchanged as the return value. If
                                    // the flag is "1" with no ';' after it, reading field 1
                                    // throws, and the catch reports that exception's message
                                    // instead.
                                    strRetNub = sqlFilter.Split(';');
                                    if (strRetNub[0].Trim() == "1")
                                    {
                                        SetUserSession("ServerUp", "False");
                                        throw CapturingError.throwErrMsg(strRetNub[1].Trim());
                                    }
                                }
                                break;
                            // An unknown form under status A is rejected, and the name appears in
                            // the message exactly as passed, without trimming.
                            default:
                                SetUserSession("ServerUp", "False");
                                throw CapturingError.throwErrMsg(tFrmName + "不存在.");
                        }
                        break;
                    case "E":
                        switch (tFrmName.ToUpper().Trim())
                        {
                            //PS： 这个方法在调拨单 ，
                            //               换零售单 传递参数 tFilterArray[1] 的时候有一点不一样 
                            //例如 G*261215701*1*1*451*C0071780;G*261215701*2*1*543*C0072200;G*261215701*3*1*543*450;*B*27-l30*1122411*4818;
                            //tFilterArray[0] : 拣货单编号
                            //tFilterArray[1] : 修改的数据集
                            //tFilterArray[2] : 制单员编码
                            case "FRMPICKNOTE":
                                // Modification needs three entries: [0] the pick-note number, [1]
                                // the edited rows as ';'-separated records of '*'-separated fields
                                // (declared up to 3000 characters), and [2] the preparing user.
                                this.dtWork.addPara("@tPickNub", tFilterArray[0], SqlDbType.VarChar, 50);
                                this.dtWork.addPara("@tGroupNub", tFilterArray[1], SqlDbType.VarChar, 3000);
                                this.dtWork.addPara("@tUserId", tFilterArray[2], SqlDbType.Char, 50);
                                this.dtWork.addPara("@restValue", sqlFilter, SqlDbType.VarChar, 300, ParameterDirection.Output);
                                // Outcome handling matches generation: a failed call throws
                                // dtWork.Errmsg, and a leading "1" field in @restValue throws its
                                // second field.
                                if (!(this.dtWork.ExecuteStore("P_PickNoteModify", AccessDataSource_Win.Exectype.NoneQuery, ref sqlFilter)))
                                {
                                    SetUserSession("ServerUp", "False");
                                    throw CapturingError.throwErrMsg(this.dtWork.Errmsg);
                                }
                                else
                                {
                                    strRetNub = sqlFilter.Split(';');
                                    if (strRetNub[0].Trim() == "1")
                                    {
                                        SetUserSession("ServerUp", "False");
                                        throw CapturingError.throwErrMsg(strRetNub[1].Trim());
                                    }
                                }
                                break;
                            // Only [0] is read here and passed as @tPeiGdNub. This branch does not
                            // parse the '*'-separated example string shown above.
                            case "FRMPICKMOVE":
                                //例如 G*261215701*1*1*451*C0071780;G*261215701*2*1*543*C0072200;G*261215701*3*1*543*450;*B*27-l30*1122411*4818;
                                this.dtWork.addPara("@tPeiGdNub", tFilterArray[0], SqlDbType.VarChar, 50);
                                this.dtWork.addPara("@restValue", sqlFilter, SqlDbType.VarChar, 300, ParameterDirection.Output);
                                if (!(this.dtWork.ExecuteStore("P_PickNoteMove", AccessDataSource_Win.Exectype.NoneQuery, ref sqlFilter)))
                                {
                                    SetUserSession("ServerUp", "False");
                                    throw CapturingError.throwErrMsg(this.dtWork.Errmsg);
                                }
                                else
                                {
                                    strRetNub = sqlFilter.Split(';');
                                    if (strRetNub[0].Trim() == "1")
                                    {
                                        SetUserSession("ServerUp", "False");
                                        throw CapturingError.throwErrMsg(strRetNub[1].Trim());
                                    }
                                }
                                break;
                            // The print and print1 branches differ only in the procedure they run.
                            // Both take just the pick-note number in [0] and apply the same flag
                            // check.
                            case "FRMPICKPRINT":
                                //例如 G*261215701*1*1*451*C0071780;G*261215701*2*1*543*C0072200;G*261215701*3*1*543*450;*B*27-l30*1122411*4818;
                                this.dtWork.addPara("@tPickNub", tFilterArray[0], SqlDbType.VarChar, 50);
                                this.dtWork.addPara("@restValue", sqlFilter, SqlDbType.VarChar, 300, ParameterDirection.Output);
                                if (!(this.dtWork.ExecuteStore("P_PickNotePrint", AccessDataSource_Win.Exectype.NoneQuery, ref sqlFilter)))
                                {
                                    SetUserSession("ServerUp", "False");
                                    throw CapturingError.throwErrMsg(this.dtWork.Errmsg);
                                }
                                else
                                {
                                    strRetNub = sqlFilter.Split(';');
                                    if (strRetNub[0].Trim() == "1")
                                    {
                                        SetUserSession("ServerUp", "False");
                                        throw CapturingError.throwErrMsg(strRetNub[1].Trim());
                                    }
                                }
                                break;
                            case "FRMPICKPRINT1":
                                //这是要打印不同CODE的拣货单也区分,传入拣货单编号
                                //例如 G*261215701*1*1*451*C0071780;G*261215701*2*1*543*C0072200;G*261215701*3*1*543*450;*B*27-l30*1122411*4818;
                                this.dtWork.addPara("@tPickNub", tFilterArray[0], SqlDbType.VarChar, 50);
                                this.dtWork.addPara("@restValue", sqlFilter, SqlDbType.VarChar, 300, ParameterDirection.Output);
                                if (!(this.dtWork.ExecuteStore("P_PickNotePrint1", AccessDataSource_Win.Exectype.NoneQuery, ref sqlFilter)))
                                {
                                    SetUserSession("ServerUp", "False");
                                    throw CapturingError.throwErrMsg(this.dtWork.Errmsg);
                                }
                                else
                                {
                                    strRetNub = sqlFilter.Split(';');
                                    if (strRetNub[0].Trim() == "1")
                                    {
                                        SetUserSession("ServerUp", "False");
                                        throw CapturingError.throwErrMsg(strRetNub[1].Trim());
                                    }
                                }
                                break;
                            // The express branch needs seven entries, mapped in order: [0] to
                            // @tPickNub, [1] to @tMailDate, [2] to @tMailNub, [3] to @tMailName,
                            // and [4] to [6] into @mailing1, @mailing2 and @mailing4. A shorter
                            // array fails in the catch below.
                            case "FRMPICKEXPRESS":
                                this.dtWork.addPara("@tPickNub", tFilterArray[0], SqlDbType.VarChar, 50);
                                this.dtWork.addPara("@tMailDate", tFilterArray[1], SqlDbType.VarChar, 19);
                                this.dtWork.addPara("@tMailNub", tFilterArray[2], SqlDbType.VarChar, 500);
                                this.dtWork.addPara("@tMailName", tFilterArray[3], SqlDbType.VarChar, 80);
                                this.dtWork.addPara("@mailing1", tFilterArray[4], SqlDbType.VarChar, 20);
                                this.dtWork.addPara("@mailing2", tFilterArray[5], SqlDbType.VarChar, 500);
                                this.dtWork.addPara("@mailing4", tFilterArray[6], SqlDbType.VarChar, 30);
                                this.dtWork.addPara("@restValue", sqlFilter, SqlDbType.VarChar, 300, ParameterDirection.Output);
                                if (!(this.dtWork.ExecuteStore("P_PickNoteExpress", AccessDataSource_Win.Exectype.NoneQuery, ref sqlFilter)))
                                {
                                    SetUserSession("ServerUp", "False");
                                    throw CapturingError.throwErrMsg(this.dtWork.Errmsg);
                                }
                                else
                                {
                                    strRetNub = sqlFilter.Split(';');
                                    if (strRetNub[0].Trim() == "1")
                                    {
                                        SetUserSession("ServerUp", "False");
                                        throw CapturingError.throwErrMsg(strRetNub[1].Trim());
                                    }
                                }
                                break;
                            // Finishing takes only the pick-note number and uses the same flag
                            // check as the other pick-note branches.
                            case "FRMPICKFINISH":
                                this.dtWork.addPara("@tPickNub", tFilterArray[0], SqlDbType.VarChar, 50);
                                this.dtWork.addPara("@restValue", sqlFilter, SqlDbType.VarChar, 300, ParameterDirection.Output);
                                if (!(this.dtWork.ExecuteStore("P_PickNoteFinish", AccessDataSource_Win.Exectype.NoneQuery, ref sqlFilter)))
                                {
                                    SetUserSession("ServerUp", "False");
                                    throw CapturingError.throwErrMsg(this.dtWork.Errmsg);
                                }
                                else
                                {
                                    strRetNub = sqlFilter.Split(';');
                                    if (strRetNub[0].Trim() == "1")
                                    {
                                        SetUserSession("ServerUp", "False");
                                        throw CapturingError.throwErrMsg(strRetNub[1].Trim());
                                    }
                                }
                                break;
                            // tFilterArray[0] only selects the procedure. The exact trimmed value
                            // "代理商" runs the _D_ procedure and anything else runs the _L_ one.
                            // Both receive the same seven trimmed values from [1] to [7], so the
                            // array needs eight entries.
                            case "FRMRMABARCODE":   //跟换关逻辑
                                if (tFilterArray[0].Trim() == "代理商")
                                {
                                    this.dtWork.addPara("@tBarcode", tFilterArray[1].Trim(), SqlDbType.VarChar, 30);
                                    this.dtWork.addPara("@tGoodsId", tFilterArray[2].Trim(), SqlDbType.VarChar, 30);
                                    this.dtWork.addPara("@tSourceBillNo", tFilterArray[3].Trim(), SqlDbType.VarChar, 50);
                                    this.dtWork.addPara("@tScanBillNo", tFilterArray[4].Trim(), SqlDbType.VarChar, 50);
                                    // @tScanNo is declared Int while the value is passed as the
                                    // trimmed string, so [5] is expected to hold an integer.
                                    this.dtWork.addPara("@tScanNo", tFilterArray[5].Trim(), SqlDbType.Int, 4);
                                    this.dtWork.addPara("@tBillNo", tFilterArray[6].Trim(), SqlDbType.VarChar, 50);
                                    this.dtWork.addPara("@tUserId", tFilterArray[7].Trim(), SqlDbType.VarChar, 50);
                                    // Here @restValue is declared at 120 characters. Unlike the
                                    // pick-note branches, this output is not split or checked, so
                                    // whatever the procedure writes is returned as it is.
                                    this.dtWork.addPara("@restValue", sqlFilter, SqlDbType.VarChar, 120, ParameterDirection.Output);
                                    if (!(this.dtWork.ExecuteStore("P_Dv_Return_Z_D_Bill_Leading", AccessDataSource_Win.Exectype.NoneQuery, ref sqlFilter)))
                                    {
                                        SetUserSession("ServerUp", "False");
                                        throw CapturingError.throwErrMsg(this.dtWork.Errmsg);
                                    }
                                }
                                else
                                {
                                    // The non-agent path has an identical parameter list, so the
                                    // two paths differ only in the stored procedure name.
                                    this.dtWork.addPara("@tBarcode", tFilterArray[1].Trim(), SqlDbType.VarChar, 30);
                                    this.dtWork.addPara("@tGoodsId", tFilterArray[2].Trim(), SqlDbType.VarChar, 30);
                                    this.dtWork.addPara("@tSourceBillNo", tFilterArray[3].Trim(), SqlDbType.VarChar, 50);
                                    this.dtWork.addPara("@tScanBillNo", tFilterArray[4].Trim(), SqlDbType.VarChar, 50);
                                    this.dtWork.addPara("@tScanNo", tFilterArray[5].Trim(), SqlDbType.Int, 4);
                                    this.dtWork.addPara("@tBillNo", tFilterArray[6].Trim(), SqlDbType.VarChar, 50);
                                    this.dtWork.addPara("@tUserId", tFilterArray[7].Trim(), SqlDbType.VarChar, 50);
                                    this.dtWork.addPara("@restValue", sqlFilter, SqlDbType.VarChar, 120, ParameterDirection.Output);
                                    if (!(this.dtWork.ExecuteStore("P_Dv_Return_Z_L_Bill_Leading", AccessDataSource_Win.Exectype.NoneQuery, ref sqlFilter)))
                                    {
                                        SetUserSession("ServerUp", "False");
                                        throw CapturingError.throwErrMsg(this.dtWork.Errmsg);
                                    }
                                }
                                break;
                            case "FRMRMACANCEL":   //跟换关逻辑
                                // Parameters are added in a different order from the array: [2]
                                // user, then [1] scan bill number, then [0] source bill number.
                                // The array needs three entries, and, as with the barcode branch,
                                // the output is returned without a flag check.
                                this.dtWork.addPara("@tUserId", tFilterArray[2].Trim(), SqlDbType.VarChar, 50);
                                this.dtWork.addPara("@tScanBillNo", tFilterArray[1].Trim(), SqlDbType.VarChar, 50);
                                this.dtWork.addPara("@tSourceBillNo", tFilterArray[0].Trim(), SqlDbType.VarChar, 50);
                                this.dtWork.addPara("@restValue", sqlFilter, SqlDbType.VarChar, 120, ParameterDirection.Output);
                                if (!(this.dtWork.ExecuteStore("P_Dv_Return_Leading_Cancel", AccessDataSource_Win.Exectype.NoneQuery, ref sqlFilter)))
                                {
                                    SetUserSession("ServerUp", "False");
                                    throw CapturingError.throwErrMsg(this.dtWork.Errmsg);
                                }
                                break;
                            default:
                                SetUserSession("ServerUp", "False");
                                throw CapturingError.throwErrMsg(tFrmName + "不存在.");
                        }
                        break;
                    case "D":
                        switch (tFrmName.ToUpper().Trim())   //如果传入的是字母必须大写
                        {
                            // Judge-delete and note-delete both take only the pick-note number in
                            // [0]. Under status D, FRMPICKNOTE maps to P_PickNoteDelete, whereas
                            // the same form name generates a note under A and modifies one under
                            // E.
                            case "FRMPICKJUDGE":
                                //例如 261215701*27-l30*1122411*4818;
                                //tFilterArray[0] : 拣货单编号
                                this.dtWork.addPara("@tPickNub", tFilterArray[0], SqlDbType.VarChar, 50);
                                this.dtWork.addPara("@restValue", sqlFilter, SqlDbType.VarChar, 300, ParameterDirection.Output);
                                if (!(this.dtWork.ExecuteStore("P_PickNoteJudgeDelete", AccessDataSource_Win.Exectype.NoneQuery, ref sqlFilter)))
                                {
                                    SetUserSession("ServerUp", "False");
                                    throw CapturingError.throwErrMsg(this.dtWork.Errmsg);
                                }
                                else
                                {
                                    strRetNub = sqlFilter.Split(';');
                                    if (strRetNub[0].Trim() == "1")
                                    {
                                        SetUserSession("ServerUp", "False");
                                        throw CapturingError.throwErrMsg(strRetNub[1].Trim());
                                    }
                                }
                                break;
                            case "FRMPICKNOTE":
                                this.dtWork.addPara("@tPickNub", tFilterArray[0], SqlDbType.VarChar, 50);
                                this.dtWork.addPara("@restValue", sqlFilter, SqlDbType.VarChar, 300, ParameterDirection.Output);
                                // The delete result goes through the same "flag;text" check; on
                                // success the raw output string is what the caller receives.
                                if (!(this.dtWork.ExecuteStore("P_PickNoteDelete", AccessDataSource_Win.Exectype.NoneQuery, ref sqlFilter)))
                                {
                                    SetUserSession("ServerUp", "False");
                                    throw CapturingError.throwErrMsg(this.dtWork.Errmsg);
                                }
                                else
                                {
                                    strRetNub = sqlFilter.Split(';');
                                    if (strRetNub[0].Trim() == "1")
                                    {
                                        SetUserSession("ServerUp", "False");
                                        throw CapturingError.throwErrMsg(strRetNub[1].Trim());
                                    }
                                }
                                break;
                            default:
                                SetUserSession("ServerUp", "False");
                                throw CapturingError.throwErrMsg(tFrmName + "不存在.");
                        }
                        break;
                }
                // Reached only when the chosen branch did not throw. For an unmatched status,
                // sqlFilter is still empty here.
                rtnsqlFilter = sqlFilter;
            }
            catch (Exception ep)
            {
                // Every exception from the try is caught here, including the ones thrown
                // deliberately above. Each is rethrown as a new service error carrying only the
                // trimmed message, so the caller sees the same message either way, and ServerUp is
                // set False again.
                SetUserSession("ServerUp", "False");
                throw CapturingError.throwErrMsg(ep.Message.Trim());
            }
            return rtnsqlFilter;
        }

        #endregion

        #region 根据筛选条件，返回客户复制后的明细并处理压缩(userLnoDownLoad)

        /// <summary>
        /// Passing true enables ASP.NET session state for this method, and the SetUserSession calls
        /// below write to it. The method maps tFrmName to one query, reads the result into gfDs,
        /// converts the table to a list and returns it BZip-compressed. What each entry of
        /// tFilterArray means depends on the form.
        /// </summary>
        [WebMethod(true)]
        public byte[] LnoDownLoadFilter(string pUserLoginId, string tFrmName, string[] tFilterArray)
        {
            // This is the same login-expiry gate as EditBill: an expired login is rejected before
            // any query runs.
            if (checkUserLoginTime(pUserLoginId))
            {
                SetUserSession("ServerUp", "False");
                throw CapturingError.throwErrMsg("用户登录已过期，请重新登录" + '\n' + dtWork.Errmsg.Trim());
            }

            // gfDs is a fresh DataSet for each call. Each query stores its rows in a table named
            // after tFrmName exactly as passed, which is the same name read back with
            // gfDs.Tables[tFrmName].
            DataSet gfDs = new DataSet();
            string gfSql = "";
            byte[] gfRet = null;

            try
            {
                // Only the form name is upper-cased and trimmed for matching. Filter values keep
                // their case, except where they are compared through ToUpper below.
                switch (tFrmName.ToUpper().Trim())
                {

                    #region agemProductSelect
                    // Needs [0], the agent order number, embedded as a quoted literal with each '
                    // doubled, so O'1 becomes 'O''1'. disc is scaled by 100, so 0.85 is returned
                    // as 85. nogdqty is orderqty minus peigdqty, so 10 and 4 give 6. recnomodel is
                    // a constant 'N' on every row.
                    case "FRMAGEORDERDETAIL":
                        //tFilterArray[0];//代理商订货单编号
                        if (!dtWork.GetDataSet("select orderdetail.product_id,product.prodkind_name,product.modelm,product.colors,orderdetail.orderqty,orderdetail.price, orderdetail.disc*100 as disc,"
+ "orderdetail.ordermoney,orderdetail.peigdqty,orderdetail.orderqty-orderdetail.peigdqty as nogdqty,'N' as recnomodel,orderdetail.recid  "
+ "from orderdetail join product on orderdetail.product_id=product.product_id where orderdetail.orderslno='" + tFilterArray[0].Trim().Replace("'", "''") + "' order by  product.modelm,product.colors"
                             , tFrmName, ref gfDs))
                        {
                            // No ServerUp write precedes this throw, but the catch below still
                            // sets it to False.
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }
                      
                        SetUserSession("ServerUp", "True");
                        // This branch converts with OleDataTableToList instead of the typed
                        // ConvertTableToList used by the other forms. ServerUp is set True before
                        // compression, so if compression throws, the catch flips it back to False.
                        gfRet = ZipClass.BZipCompress(ConvertTableAndList.OleDataTableToList(gfDs.Tables[tFrmName]));
 
                        break;
                    #endregion

                    #region SpotCheckSheet---常规验收/退货单
                   // An empty [0], or "INIT" in any case, selects a fixed window, and then only
                   // [0] is read. Otherwise six entries are needed: [0] start date, [1] end date,
                   // [2] supplier, [3] lnostatus, [4] creation method and [5] progress. "全部" in
                   // [2] to [5] means no filter for that field.
                   case "FRMPURCHECK"://常规验收/退货单            
                        // The window runs from today minus 30 days through today, both inclusive,
                        // formatted yyyy-MM-dd with the invariant culture so the text does not
                        // depend on server settings. It also keeps only rows with tokinstockqty=0.
                        // Because tFrmName is always FRMPURCHECK in this case, lnokind is always
                        // 验收单.
                        if (string.IsNullOrEmpty(tFilterArray[0].Trim()) || tFilterArray[0].ToUpper().Trim() == "INIT")
                        {
                            //初始化显示三十天以前到今天的验收单

                            gfSql = " convert(varchar(10),purcheck.purcheckdate,120)>='" + DateTime.Now.AddDays(-30).ToString("yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture) + "'" +
                               " and  convert(varchar(10),purcheck.purcheckdate,120)<='" + DateTime.Now.ToString("yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture) + "' " +
                              " and purcheck.tokinstockqty=0 and  purcheck.lnokind='" + (tFrmName.ToUpper().Trim() == "FRMPURCHECK" ? "验收单" : "退货单") + "'";
                        }
                        else
                        {
                            // Dates are compared as strings. Style 120 renders purcheckdate as
                            // yyyy-mm-dd, which sorts the same way as the dates do, so [0] and [1]
                            // must use that same form. Both bounds are inclusive, and both values
                            // are quoted with ' doubled.
                            gfSql = "convert(varchar(10),purcheck.purcheckdate,120)>='" + tFilterArray[0].Trim().Replace("'", "''") + "' and "
                                  + "convert(varchar(10),purcheck.purcheckdate,120)<='" + tFilterArray[1].Trim().Replace("'", "''") + "' "
                                  + "and purcheck.lnokind='" + (tFrmName.ToUpper().Trim() == "FRMPURCHECK" ? "验收单" : "退货单") + "'";

                            // Supplier and lnostatus values are matched exactly, so an id that
                            // differs only in spacing inside the string finds nothing.
                            if (tFilterArray[2].Trim() != "全部")
                            {
                                gfSql = gfSql + " and purcheck.supplier_id='" + tFilterArray[2].Trim().Replace("'", "''") + "'";
                            }

                            if (tFilterArray[3].Trim() != "全部")
                            {
                                gfSql = gfSql + " and purcheck.lnostatus='" + tFilterArray[3].Trim().Replace("'", "''") + "'";
                            }

                            if (tFilterArray[4].Trim() != "全部")
                            {
                                // Any value other than 全部 and 系统制单 selects gmethod=1. This matches
                                // the SELECT's own mapping of 0 to 系统制单 and every other value to
                                // 手工制单.
                                if (tFilterArray[4].Trim() == "系统制单")
                                {
                                    gfSql = gfSql + " and purcheck.gmethod=0";
                                }
                                else
                                {
                                    gfSql = gfSql + " and purcheck.gmethod=1";
                                }
                            }

                            if (tFilterArray[5].Trim() != "全部")
                            {
                                // Progress compares tpurcheckqty with tokinstockqty. With
                                // tpurcheckqty 10: a tokinstockqty of 0 is 未验收; 4 is 验收中 unless
                                // opstatus is already 已完成; 10, or opstatus 已完成, is 已完成. An
                                // unrecognised value adds no condition.
                                switch (tFilterArray[5].Trim())
                                {
                                    case "未验收":
                                        gfSql = gfSql + " and purcheck.tokinstockqty =0  ";
                                        break;
                                    case "验收中":
                                        gfSql = gfSql + " and purcheck.tokinstockqty >0 and purcheck.tpurcheckqty-purcheck.tokinstockqty <>0 and purcheck.opstatus <>'已完成'";
                                        break;
                                    case "已完成":
                                        gfSql = gfSql + " and (purcheck.tpurcheckqty-purcheck.tokinstockqty=0 or purcheck.opstatus ='已完成') ";
                                        break;
                                }
                            }

                        }

                        // Supplier, stock and user names come from top-1 subqueries, so a missing
                        // match yields NULL rather than dropping the row, and the id 'SYSTEM'
                        // shows as 系统管理员. opstatus keeps 未入库 and 已完成, shows 入库中 when tokinstockqty
                        // is non-zero, and is NULL otherwise because the inner CASE has no ELSE.
                        // gfSql is non-empty on both paths, which the bare where requires.
                        if (!(this.dtWork.GetDataSet("select purchecklno,(select top 1 supplier_na from supplier where supplier_id=purcheck.supplier_id) as supplier_na,"
                                            + "(select top 1 stock_name from stock where stock_id=purcheck.stock_id) as stock_name, convert(varchar(10),purcheckdate,120) as purcheckdate,tpurcheckqty,tokinstockqty,tpurcheckqty-tokinstockqty as  tnoinstockqty,solno,saplno,"
                                            + "case gmethod when 0 then '系统制单' else '手工制单' end as gmethod,"
                                            + "case when purcheck.purchecksuser_id='SYSTEM'  then '系统管理员' else (select top 1 suser_name from suser where suser_id=purcheck.purchecksuser_id and showtree='0') end "
                                            + "as purchecksuser_name, memo1,fauditstatus,convert(varchar(10),fauditdate,120) as fauditdate,"
                                            + "case when purcheck.fauditsuser_id='SYSTEM' then '系统管理员'  else (select top 1 suser_name from suser where suser_id=purcheck.fauditsuser_id and showtree='0') end as fauditsuser_name,"
                                            + "fauditmemo, case when opstatus='未入库' or opstatus='已完成' then opstatus else  case when purcheck.tokinstockqty<> 0 then '入库中'   end end as opstatus,"
                                            + "lnostatus,supplier_id,stock_id,purchecksuser_id,fauditsuser_id,recid from purcheck where " + gfSql, tFrmName, ref gfDs)))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }

                        // Each switch section declares its list under a different name (gfRec,
                        // gfDetail, gfRecO, gfDetailO) because all sections of a C# switch share
                        // one scope.
                        List<PurCheck> gfRec = ConvertTableAndList.ConvertTableToList<PurCheck>(gfDs.Tables[tFrmName]);
                        SetUserSession("ServerUp", "True");
                        gfRet = ZipClass.BZipCompress(gfRec);

                        break;

                    // Returns the detail rows for the bill number in [0]. The inner join to
                    // product drops rows with no matching product. product_name is exposed as
                    // brand_name, and disc is scaled by 100 as in the order detail query.
                    case "FRMPURCHECKDETAIL":    //常规验收/退货单明细
                        // noingoodqty is checkqty minus okingoodqty; for example, 12 checked and 5
                        // in gives 7. Rows are ordered by product_id.
                        if (!(this.dtWork.GetDataSet("select purcheckdetail.product_id,product.product_name as brand_name,"
                            + "product.prodkind_name,product.modelm,product.colors, purcheckdetail.checkqty,purcheckdetail.price,"
                            + "purcheckdetail.disc*100 as disc,purcheckdetail.okingoodqty,purcheckdetail.checkqty-purcheckdetail.okingoodqty "
                            + " as noingoodqty,'N' as recnomodel,purcheckdetail.recid from purcheckdetail"
                            + " join product on purcheckdetail.product_id=product.product_id "
                            + " where purcheckdetail.purchecklno='" + tFilterArray[0].Trim().Replace("'", "''") + "'"
                            + " order by purcheckdetail.product_id", tFrmName, ref gfDs)))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }

                        List<PurCheckDetail> gfDetail = ConvertTableAndList.ConvertTableToList<PurCheckDetail>(gfDs.Tables[tFrmName]);
                        SetUserSession("ServerUp", "True");
                        gfRet = ZipClass.BZipCompress(gfDetail);

                        break;
                    // Uses the same filter layout as FRMPURCHECK over the same purcheck table.
                    // Because tFrmName here is never FRMPURCHECK, every lnokind test resolves to
                    // 退货单. The progress labels accepted in [5] are 未退货, 退货中 and 已完成.
                    case "FRMCHECKOUT":    //常规盘点
                        if (string.IsNullOrEmpty(tFilterArray[0].Trim()) || tFilterArray[0].ToUpper().Trim() == "INIT")
                        {
                            //初始化显示三十天以前到今天的退货单

                            gfSql = " convert(varchar(10),purcheck.purcheckdate,120)>='" + DateTime.Now.AddDays(-30).ToString("yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture) + "'" +
                               " and  convert(varchar(10),purcheck.purcheckdate,120)<='" + DateTime.Now.ToString("yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture) + "' " +
                              " and purcheck.tokinstockqty=0 and  purcheck.lnokind='" + (tFrmName.ToUpper().Trim() == "FRMPURCHECK" ? "验收单" : "退货单") + "'";
                        }
                        else
                        {
                            // Bounds are inclusive and compared as yyyy-mm-dd strings, exactly as
                            // in the FRMPURCHECK branch.
                            gfSql = "convert(varchar(10),purcheck.purcheckdate,120)>='" + tFilterArray[0].Trim().Replace("'", "''") + "' and "
                                  + "convert(varchar(10),purcheck.purcheckdate,120)<='" + tFilterArray[1].Trim().Replace("'", "''") + "' "
                                  + "and purcheck.lnokind='" + (tFrmName.ToUpper().Trim() == "FRMPURCHECK" ? "验收单" : "退货单") + "'";

                            if (tFilterArray[2].Trim() != "全部")
                            {
                                gfSql = gfSql + " and purcheck.supplier_id='" + tFilterArray[2].Trim().Replace("'", "''") + "'";
                            }

                            if (tFilterArray[3].Trim() != "全部")
                            {
                                gfSql = gfSql + " and purcheck.lnostatus='" + tFilterArray[3].Trim().Replace("'", "''") + "'";
                            }

                            if (tFilterArray[4].Trim() != "全部")
                            {
                                if (tFilterArray[4].Trim() == "系统制单")
                                {
                                    gfSql = gfSql + " and purcheck.gmethod=0";
                                }
                                else
                                {
                                    gfSql = gfSql + " and purcheck.gmethod=1";
                                }
                            }

                            if (tFilterArray[5].Trim() != "全部")
                            {
                                switch (tFilterArray[5].Trim())
                                {
                                    case "未退货":
                                        gfSql = gfSql + " and purcheck.tokinstockqty =0  ";
                                        break;
                                    case "退货中":
                                        gfSql = gfSql + " and purcheck.tokinstockqty >0 and purcheck.tpurcheckqty-purcheck.tokinstockqty <>0 and purcheck.opstatus <>'已完成'";
                                        break;
                                    case "已完成":
                                        gfSql = gfSql + " and (purcheck.tpurcheckqty-purcheck.tokinstockqty=0 or purcheck.opstatus ='已完成') ";
                                        break;
                                }
                            }

                        }

                        // Same columns as the FRMPURCHECK query except opstatus, which keeps 未退货
                        // and 已完成, shows 退货中 for a non-zero tokinstockqty, and is NULL otherwise.
                        if (!(this.dtWork.GetDataSet("select purchecklno,(select top 1 supplier_na from supplier where supplier_id=purcheck.supplier_id) as supplier_na,"
                                            + "(select top 1 stock_name from stock where stock_id=purcheck.stock_id) as stock_name, convert(varchar(10),purcheckdate,120) as purcheckdate,tpurcheckqty,tokinstockqty,tpurcheckqty-tokinstockqty as  tnoinstockqty,solno,saplno,"
                                            + "case gmethod when 0 then '系统制单' else '手工制单' end as gmethod,"
                                            + "case when purcheck.purchecksuser_id='SYSTEM'  then '系统管理员' else (select top 1 suser_name from suser where suser_id=purcheck.purchecksuser_id and showtree='0') end "
                                            + "as purchecksuser_name, memo1,fauditstatus,convert(varchar(10),fauditdate,120) as fauditdate,"
                                            + "case when purcheck.fauditsuser_id='SYSTEM' then '系统管理员'  else (select top 1 suser_name from suser where suser_id=purcheck.fauditsuser_id and showtree='0') end as fauditsuser_name,"
                                            + "fauditmemo, case when opstatus='未退货' or opstatus='已完成' then opstatus else  case when purcheck.tokinstockqty<> 0 then '退货中'   end end as opstatus,"
                                            + "lnostatus,supplier_id,stock_id,purchecksuser_id,fauditsuser_id,recid from purcheck where " + gfSql, tFrmName, ref gfDs)))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }

                        // Rows convert to PurCheck as in the FRMPURCHECK branch, so both forms
                        // return the same element type.
                        List<PurCheck> gfRecO = ConvertTableAndList.ConvertTableToList<PurCheck>(gfDs.Tables[tFrmName]);
                        SetUserSession("ServerUp", "True");
                        gfRet = ZipClass.BZipCompress(gfRecO);
                        break;
                    // This is the identical query to FRMPURCHECKDETAIL, keyed by the bill number
                    // in [0] and converted to PurCheckDetail in the same way.
                    case "FRMCHECKOUTDETAIL"://常规盘点明细
                        if (!(this.dtWork.GetDataSet("select purcheckdetail.product_id,product.product_name as brand_name,"
                            + "product.prodkind_name,product.modelm,product.colors, purcheckdetail.checkqty,purcheckdetail.price,"
                            + "purcheckdetail.disc*100 as disc,purcheckdetail.okingoodqty,purcheckdetail.checkqty-purcheckdetail.okingoodqty "
                            + " as noingoodqty,'N' as recnomodel,purcheckdetail.recid from purcheckdetail"
                            + " join product on purcheckdetail.product_id=product.product_id "
                            + " where purcheckdetail.purchecklno='" + tFilterArray[0].Trim().Replace("'", "''") + "'"
                            + " order by purcheckdetail.product_id", tFrmName, ref gfDs)))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }

                        List<PurCheckDetail> gfDetailO = ConvertTableAndList.ConvertTableToList<PurCheckDetail>(gfDs.Tables[tFrmName]);
                        SetUserSession("ServerUp", "True");
                        gfRet = ZipClass.BZipCompress(gfDetailO);

                        break;
                    #endregion

                    // Unknown form names fail, and the message appends "，不存在" to the name as
                    // passed.
                    default:
                        SetUserSession("ServerUp", "False");
                        throw CapturingError.throwErrMsg(tFrmName + "，不存在");
                }
            }
            catch (Exception ep)
            {
                // As in EditBill, every exception is rewrapped with only its trimmed message, and
                // ServerUp is reset to False. This undoes the True written just before compression
                // if that step failed.
                SetUserSession("ServerUp", "False");
                throw CapturingError.throwErrMsg(ep.Message.Trim());
            }

            // Reached only after a case has assigned gfRet; every other path throws.
            return gfRet;
        }

        #endregion 

    }
}
