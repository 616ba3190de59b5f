/*
 * Deletes or approves one business document, chosen by a form name, through two ASMX web methods,
 * and provides a helper that doubles single quotes for SQL text. Both web methods first ask
 * checkUserLoginTime about the caller's login and refuse the call when it returns true. They then
 * pick a branch by the upper-cased, trimmed form name. All SQL is built as strings run through
 * dtWork.ExecuteSQL, whose boolean result decides whether to go on, and text values pass through
 * SqlLiteral. Every failure sets the session value ServerUp to "False" and throws through
 * CapturingError.throwErrMsg; each completed branch except the sales-maintenance delete sets it to
 * "True".
 */
#region using
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Data.SqlClient;
using System.Web.UI.WebControls;
#endregion

namespace priteTor
{
    public partial class ccsSaleService : System.Web.Services.WebService
    {
        #region 删除单号
        /// <summary>
        /// Deletes one document by header record id in two passes. The switch reads the document
        /// number from the header row, then removes either the header or a first detail set. The
        /// if-chain after it removes the remaining rows keyed on that number. A form name not
        /// listed in the switch throws before any SQL runs.
        /// </summary>
        [WebMethod]
        public void LnoDeleteRecno(string pUserLoginId, string tTableName, int tRecId)
        {
            // The login check sits outside the try, so its exception reaches the caller without
            // being caught and rewrapped by the catch at the end.
            if (checkUserLoginTime(pUserLoginId))
            {
                SetUserSession("ServerUp", "False");
                throw CapturingError.throwErrMsg("用户登录已过期，请重新登录" + '\n' + dtWork.Errmsg.Trim());
            }

            try
            {
                // strReg is passed by ref to the lookup in each case, carrying the document number
                // into the deletes keyed on lno, tranlno, pdlno, aplno or allotlno in the second
                // pass.
                string strReg = "";
                DataSet ds = new DataSet();
                // Matching ignores case and outer spaces, so " frmCorpInNo" selects FRMCORPINNO; a
                // null tTableName throws here and is rewrapped by the catch.
                switch (tTableName.ToUpper().Trim())
                {
                    // For this form only the productsummer detail goes in the first pass; the
                    // corptrade header stays until the second pass, which deletes it by tranlno
                    // rather than by recid. Example: tRecId 42 gives "select tranlno from
                    // corptrade where recid = 42".
                    case "FRMCORPINNO":	//总公司采购入库单
                          dtWork.ExecuteSQL(string.Format("select tranlno from corptrade where recid = {0}", tRecId), ref strReg);
                          if (!dtWork.ExecuteSQL("delete from productsummer where lno = '" + SqlLiteral(strReg) + "'"))
                          {
                              SetUserSession("ServerUp", "False");
                              throw CapturingError.throwErrMsg("删除明细失败！" + '\n' + dtWork.Errmsg);
                          }
                    break;
                    // Handled exactly like FRMCORPINNO: productsummer detail now, header later by
                    // tranlno.
                    case "FRMCORPOUTNO":	//总公司采购退货单
                        dtWork.ExecuteSQL(string.Format("select tranlno from corptrade where recid = {0}", tRecId), ref strReg);
                        if (!dtWork.ExecuteSQL("delete from productsummer where lno = '" + SqlLiteral(strReg) + "'"))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("删除明细失败！" + '\n' + dtWork.Errmsg);
                        }
                        break;
                    // From here the corptrade cases read tranlno first and then delete the header
                    // by recid. The lookup has to come first, because once the header row is gone
                    // its number can no longer be read, and the second pass needs it for the
                    // detail deletes.
                    case "FRMCORPSDNO":	//总公司发货单
                        dtWork.ExecuteSQL(string.Format("select tranlno from corptrade where recid = {0}", tRecId), ref strReg);
                        if (!dtWork.ExecuteSQL("delete from corptrade where recid = " + tRecId))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("删除表头失败！" + '\n' + dtWork.Errmsg);
                        }
                        break;
                    // Same lookup-then-delete-header steps as FRMCORPSDNO, on corptrade.
                    case "FRMCORPZFNO":	//总公司直发单
                        dtWork.ExecuteSQL(string.Format("select tranlno from corptrade where recid = {0}", tRecId), ref strReg);
						if (!dtWork.ExecuteSQL("delete from corptrade where recid = " + tRecId))
						{
							SetUserSession("ServerUp", "False");
							throw CapturingError.throwErrMsg("删除表头失败！" + '\n' + dtWork.Errmsg);
						}
                        break;
                    // The lookup results in these cases are not checked; only the header delete
                    // decides whether the call goes on.
                    case "FRMFACBKNO":	//代理商采购入库退单
                        dtWork.ExecuteSQL(string.Format("select tranlno from corptrade where recid = {0}", tRecId), ref strReg);
                        if (!dtWork.ExecuteSQL("delete from corptrade where recid = " + tRecId))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("删除表头失败！" + '\n' + dtWork.Errmsg);
                        }
                        break;
                    case "FRMZFBKNO":	//代理商直采退货发货单
                        dtWork.ExecuteSQL(string.Format("select tranlno from corptrade where recid = {0}", tRecId), ref strReg);
                        if (!dtWork.ExecuteSQL("delete from corptrade where recid = " + tRecId))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("删除表头失败！" + '\n' + dtWork.Errmsg);
                        }
                        break;
                    // Same corptrade lookup and header delete as the cases above.
                    case "FRMCORPDCNO":	//总公司代采入库及退货单
                        dtWork.ExecuteSQL(string.Format("select tranlno from corptrade where recid = {0}", tRecId), ref strReg);
                        if (!dtWork.ExecuteSQL("delete from corptrade where recid = " + tRecId))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("删除表头失败！" + '\n' + dtWork.Errmsg);
                        }
                        break;
                    // This form also keeps its header in corptrade, while FRMFACSDNO below uses
                    // companytrade.
                    case "FRMFACINNO":	//代理商采购入库单
                        dtWork.ExecuteSQL(string.Format("select tranlno from corptrade where recid = {0}", tRecId), ref strReg);
						if (!dtWork.ExecuteSQL("delete from corptrade where recid = " + tRecId))
						{
							SetUserSession("ServerUp", "False");
							throw CapturingError.throwErrMsg("删除表头失败！" + '\n' + dtWork.Errmsg);
						}
						break;
					case "FRMZFINNO":	//代理商直接采购入库单
                        dtWork.ExecuteSQL(string.Format("select tranlno from corptrade where recid = {0}", tRecId), ref strReg);
						if (!dtWork.ExecuteSQL("delete from corptrade where recid = " + tRecId))
						{
							SetUserSession("ServerUp", "False");
							throw CapturingError.throwErrMsg("删除表头失败！" + '\n' + dtWork.Errmsg);
						}
						break;
					// This form and FRMRETABKNO keep their header in companytrade rather than
					// corptrade, but their detail is cleared from the same productsummer tables in
					// the second pass.
					case "FRMFACSDNO":	//代理商发货单
                        dtWork.ExecuteSQL(string.Format("select tranlno from companytrade where recid = {0}", tRecId), ref strReg);
						if (!dtWork.ExecuteSQL("delete from companytrade where recid = " + tRecId))
						{
							SetUserSession("ServerUp", "False");
							throw CapturingError.throwErrMsg("删除表头失败！" + '\n' + dtWork.Errmsg);
						}
						break;
					case "FRMRETABKNO":	//代理商采购退货单
                        dtWork.ExecuteSQL(string.Format("select tranlno from companytrade where recid = {0}", tRecId), ref strReg);
						if (!dtWork.ExecuteSQL("delete from companytrade where recid = " + tRecId))
						{
							SetUserSession("ServerUp", "False");
							throw CapturingError.throwErrMsg("删除表头失败！" + '\n' + dtWork.Errmsg);
						}
						break;
					// This form uses pdno as its header table; the number is read from pdlno and
					// later selects the pd detail rows.
					case "FRMCORPPDNO":	//盘点指定单
                        dtWork.ExecuteSQL(string.Format("select pdlno from pdno where recid = {0}", tRecId), ref strReg);
						if (!dtWork.ExecuteSQL("delete from pdno where recid = " + tRecId))
						{
							SetUserSession("ServerUp", "False");
							throw CapturingError.throwErrMsg("删除表头失败！" + '\n' + dtWork.Errmsg);
						}
						break;
					case "FRMAGEPDNO":	//代理商盘点指定单
                        // The header lives in apno and the number in aplno, which later selects
                        // rows in ap.
                        dtWork.ExecuteSQL(string.Format("select aplno from apno where recid = {0}", tRecId), ref strReg);
						if (!dtWork.ExecuteSQL("delete from apno where recid = " + tRecId))
						{
							SetUserSession("ServerUp", "False");
							throw CapturingError.throwErrMsg("删除表头失败！" + '\n' + dtWork.Errmsg);
						}
						break;
                    case "FRMALLOTS":	//调拨单
                        // Only this case checks the lookup result, so a failing read of allotlno
                        // stops the call before any row is deleted.
                        if (!dtWork.ExecuteSQL(string.Format("select allotlno from allots where recid = {0}", tRecId), ref strReg))
						{
							SetUserSession("ServerUp", "False");
							throw CapturingError.throwErrMsg("查找当前调拨单号错误！" + '\n' + dtWork.Errmsg);
						}
						if (!dtWork.ExecuteSQL("delete from allots where recid = " + tRecId))
						{
							SetUserSession("ServerUp", "False");
							throw CapturingError.throwErrMsg("删除表头失败！" + '\n' + dtWork.Errmsg);
						}
						break;
                   // Deletes a single salesMaintion row by recid and has no second-pass branch, so
                   // no detail rows are removed and ServerUp is not set to True on success.
                   case "FRMSALESMAINTAINDEL":
                     if (!dtWork.ExecuteSQL("delete from salesMaintion where recid =" + tRecId + " "))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("删除表头失败！" + '\n' + dtWork.Errmsg);
                     
                     }
                        break;
					// An unrecognised form name is rejected before any SQL runs; the thrown error
					// is then caught below and rethrown with its message trimmed.
					default:
						SetUserSession("ServerUp", "False");
						throw CapturingError.throwErrMsg(tTableName + "不存在.");
						break;
				}

				//删除采购入库单
				if (tTableName.ToUpper().Trim() == "FRMCORPINNO")
				{
					// Second pass for FRMCORPINNO: the productsummertmp detail goes first, then
					// the corptrade header. The header is matched by tranlno, so every header row
					// carrying that number is removed.
					if (!dtWork.ExecuteSQL("delete from productsummertmp where lno = '" + SqlLiteral(strReg) + "'"))
					{
						SetUserSession("ServerUp", "False");
						throw CapturingError.throwErrMsg("删除明细失败！" + '\n' + dtWork.Errmsg);
					}
					if (!dtWork.ExecuteSQL("delete from corptrade where tranlno = '" + SqlLiteral(strReg) + "'"))
					{
						SetUserSession("ServerUp", "False");
						throw CapturingError.throwErrMsg("删除采购入库单主文档失败！" + '\n' + dtWork.Errmsg);
					}
					// Each second-pass branch marks ServerUp True only after all of its deletes
					// have succeeded.
					SetUserSession("ServerUp", "True");
				}//删除采购退货单
				else if (tTableName.ToUpper().Trim() == "FRMCORPOUTNO")
				{
					// FRMCORPOUTNO ends the same way as FRMCORPINNO, using the same failure text
					// for the header delete.
					if (!dtWork.ExecuteSQL("delete from productsummertmp where lno = '" + SqlLiteral(strReg) + "'"))
					{
						SetUserSession("ServerUp", "False");
						throw CapturingError.throwErrMsg("删除明细失败！" + '\n' + dtWork.Errmsg);
					}
					if (!dtWork.ExecuteSQL("delete from corptrade where tranlno = '" + SqlLiteral(strReg) + "'"))
					{
						SetUserSession("ServerUp", "False");
						throw CapturingError.throwErrMsg("删除采购入库单主文档失败！" + '\n' + dtWork.Errmsg);
					}
					SetUserSession("ServerUp", "True");
				}//删除总公司发货单
				else if (tTableName.ToUpper().Trim() == "FRMCORPSDNO")
				{
					// The header is already gone, so this pass clears both productsummer and
					// productsummertmp by lno. The same two deletes repeat for every remaining
					// corptrade and companytrade form below.
					if (!dtWork.ExecuteSQL("delete from productsummer where lno = '" + SqlLiteral(strReg) + "'"))
					{
						SetUserSession("ServerUp", "False");
						throw CapturingError.throwErrMsg("删除明细失败！" + '\n' + dtWork.Errmsg);
					}
					if (!dtWork.ExecuteSQL("delete from productsummertmp where lno = '" + SqlLiteral(strReg) + "'"))
					{
						SetUserSession("ServerUp", "False");
						throw CapturingError.throwErrMsg("删除明细失败！" + '\n' + dtWork.Errmsg);
					}
					SetUserSession("ServerUp", "True");
				}//删除总公司直发单
				else if (tTableName.ToUpper().Trim() == "FRMCORPZFNO")
				{
					if (!dtWork.ExecuteSQL("delete from productsummer where lno = '" + SqlLiteral(strReg) + "'"))
					{
						SetUserSession("ServerUp", "False");
						throw CapturingError.throwErrMsg("删除明细失败！" + '\n' + dtWork.Errmsg);
					}
					if (!dtWork.ExecuteSQL("delete from productsummertmp where lno = '" + SqlLiteral(strReg) + "'"))
					{
						SetUserSession("ServerUp", "False");
						throw CapturingError.throwErrMsg("删除明细失败！" + '\n' + dtWork.Errmsg);
					}
					SetUserSession("ServerUp", "True");
				}//删除代理商采购入库退单
				else if (tTableName.ToUpper().Trim() == "FRMFACBKNO")
				{
					if (!dtWork.ExecuteSQL("delete from productsummer where lno = '" + SqlLiteral(strReg) + "'"))
					{
						SetUserSession("ServerUp", "False");
						throw CapturingError.throwErrMsg("删除明细失败！" + '\n' + dtWork.Errmsg);
					}
					if (!dtWork.ExecuteSQL("delete from productsummertmp where lno = '" + SqlLiteral(strReg) + "'"))
					{
						SetUserSession("ServerUp", "False");
						throw CapturingError.throwErrMsg("删除明细失败！" + '\n' + dtWork.Errmsg);
					}
					SetUserSession("ServerUp", "True");
				}//代理商直采退货发货单
				else if (tTableName.ToUpper().Trim() == "FRMZFBKNO")
				{
					if (!dtWork.ExecuteSQL("delete from productsummer where lno = '" + SqlLiteral(strReg) + "'"))
					{
						SetUserSession("ServerUp", "False");
						throw CapturingError.throwErrMsg("删除明细失败！" + '\n' + dtWork.Errmsg);
					}
					if (!dtWork.ExecuteSQL("delete from productsummertmp where lno = '" + SqlLiteral(strReg) + "'"))
					{
						SetUserSession("ServerUp", "False");
						throw CapturingError.throwErrMsg("删除明细失败！" + '\n' + dtWork.Errmsg);
					}
					SetUserSession("ServerUp", "True");
				}//总公司代采入库及退货单
				else if (tTableName.ToUpper().Trim() == "FRMCORPDCNO")
				{
					if (!dtWork.ExecuteSQL("delete from productsummer where lno = '" + SqlLiteral(strReg) + "'"))
					{
						SetUserSession("ServerUp", "False");
						throw CapturingError.throwErrMsg("删除明细失败！" + '\n' + dtWork.Errmsg);
					}
					if (!dtWork.ExecuteSQL("delete from productsummertmp where lno = '" + SqlLiteral(strReg) + "'"))
					{
						SetUserSession("ServerUp", "False");
						throw CapturingError.throwErrMsg("删除明细失败！" + '\n' + dtWork.Errmsg);
					}
					SetUserSession("ServerUp", "True");
				}//代理商采购入库单
				else if (tTableName.ToUpper().Trim() == "FRMFACINNO")
				{
					if (!dtWork.ExecuteSQL("delete from productsummer where lno = '" + SqlLiteral(strReg) + "'"))
					{
						SetUserSession("ServerUp", "False");
						throw CapturingError.throwErrMsg("删除明细失败！" + '\n' + dtWork.Errmsg);
					}
					if (!dtWork.ExecuteSQL("delete from productsummertmp where lno = '" + SqlLiteral(strReg) + "'"))
					{
						SetUserSession("ServerUp", "False");
						throw CapturingError.throwErrMsg("删除明细失败！" + '\n' + dtWork.Errmsg);
					}
					SetUserSession("ServerUp", "True");
				}//代理商直接采购入库单
				else if (tTableName.ToUpper().Trim() == "FRMZFINNO")
				{
					if (!dtWork.ExecuteSQL("delete from productsummer where lno = '" + SqlLiteral(strReg) + "'"))
					{
						SetUserSession("ServerUp", "False");
						throw CapturingError.throwErrMsg("删除明细失败！" + '\n' + dtWork.Errmsg);
					}
					if (!dtWork.ExecuteSQL("delete from productsummertmp where lno = '" + SqlLiteral(strReg) + "'"))
					{
						SetUserSession("ServerUp", "False");
						throw CapturingError.throwErrMsg("删除明细失败！" + '\n' + dtWork.Errmsg);
					}
					SetUserSession("ServerUp", "True");
				}//代理商发货单
				else if (tTableName.ToUpper().Trim() == "FRMFACSDNO")
				{
					if (!dtWork.ExecuteSQL("delete from productsummer where lno = '" + SqlLiteral(strReg) + "'"))
					{
						SetUserSession("ServerUp", "False");
						throw CapturingError.throwErrMsg("删除明细失败！" + '\n' + dtWork.Errmsg);
					}
					if (!dtWork.ExecuteSQL("delete from productsummertmp where lno = '" + SqlLiteral(strReg) + "'"))
					{
						SetUserSession("ServerUp", "False");
						throw CapturingError.throwErrMsg("删除明细失败！" + '\n' + dtWork.Errmsg);
					}
					SetUserSession("ServerUp", "True");
				}//代理商采购退货单
				else if (tTableName.ToUpper().Trim() == "FRMRETABKNO")
				{
					if (!dtWork.ExecuteSQL("delete from productsummer where lno = '" + SqlLiteral(strReg) + "'"))
					{
						SetUserSession("ServerUp", "False");
						throw CapturingError.throwErrMsg("删除明细失败！" + '\n' + dtWork.Errmsg);
					}
					if (!dtWork.ExecuteSQL("delete from productsummertmp where lno = '" + SqlLiteral(strReg) + "'"))
					{
						SetUserSession("ServerUp", "False");
						throw CapturingError.throwErrMsg("删除明细失败！" + '\n' + dtWork.Errmsg);
					}
					SetUserSession("ServerUp", "True");
				}//盘盈亏盘点指定单
				else if (tTableName.ToUpper().Trim() == "FRMCORPPDNO")
				{
					// pd rows belong to the deleted pdno header through pdlno; there is no second
					// detail table for this form.
					if (!dtWork.ExecuteSQL("delete from pd where pdlno = '" + SqlLiteral(strReg) + "'"))
					{
						SetUserSession("ServerUp", "False");
						throw CapturingError.throwErrMsg("删除明细失败！" + '\n' + dtWork.Errmsg);
					}
					SetUserSession("ServerUp", "True");
				}//代理商盘盈亏盘点指定单
				else if (tTableName.ToUpper().Trim() == "FRMAGEPDNO")
				{
					// ap rows belong to the deleted apno header through aplno.
					if (!dtWork.ExecuteSQL("delete from ap where aplno = '" + SqlLiteral(strReg) + "'"))
					{
						SetUserSession("ServerUp", "False");
						throw CapturingError.throwErrMsg("删除明细失败！" + '\n' + dtWork.Errmsg);
					}
					SetUserSession("ServerUp", "True");
				}//调拨单
				else if (tTableName.ToUpper().Trim() == "FRMALLOTS")
				{
					// allotdetail rows are matched by the allotlno read before the allots header
					// was deleted.
					if (!dtWork.ExecuteSQL("delete from allotdetail where allotlno = '" + SqlLiteral(strReg) + "'"))
					{
						SetUserSession("ServerUp", "False");
						throw CapturingError.throwErrMsg("删除明细失败！" + '\n' + dtWork.Errmsg);
					}
					SetUserSession("ServerUp", "True");
				}
            }
            catch (Exception oErr)
            {
                // Every exception from the try lands here, including ones already built by
                // CapturingError inside it. The catch resets ServerUp to False and rethrows with
                // only the trimmed message.
                SetUserSession("ServerUp", "False");
                throw CapturingError.throwErrMsg(oErr.Message.Trim());
            }
        }
        #endregion

        #region 审核程序
        /// <summary>
        /// Approves one document, named by tFilterArray[0], by calling a stored procedure chosen by
        /// form name. The array values go to the procedure in the order 0, 3, 5, 2, 4, so the array
        /// needs at least six non-null entries. FRMZFBKNO also passes index 6 and needs seven. A
        /// short array, null array or null entry throws, and the catch rewraps it. FRMZFINNO,
        /// FRMCORPPDNO, FRMAGEPDNO, FRMALLOTS and FRMSALESMAINTAINDEL are accepted by
        /// LnoDeleteRecno but fall to the default here and are rejected.
        /// </summary>
        [WebMethod]
        public void LnoVerifyOk(string pUserLoginId, string tTableName, string[] tFilterArray)
        {
            if (checkUserLoginTime(pUserLoginId))
            {
                SetUserSession("ServerUp", "False");
                throw CapturingError.throwErrMsg("用户登录已过期，请重新登录" + '\n' + dtWork.Errmsg.Trim());
            }
            // Despite its name, strTranlno receives the fauditstatus value read back for the
            // document, not a document number.
            string strTranlno = "";
            try
            {
                switch (tTableName.ToUpper().Trim())
                {
                    case "FRMCORPINNO":		//采购入库
                        // The corptrade cases read the current audit status first. For example,
                        // tFilterArray[0] = "A01" gives select fauditstatus from corptrade where
                        // tranlno = 'A01'.
                        if (!dtWork.ExecuteSQL("select fauditstatus from corptrade where tranlno = '" + SqlLiteral(tFilterArray[0].Trim()) + "'", ref strTranlno))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }

                        // A document whose status already reads 审核通过 is refused, so it is not
                        // passed to the procedure a second time; the comparison is exact after
                        // trimming.
                        if (strTranlno.Trim() == "审核通过")
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("该单已被其他用户审核通过！");
                        }

                        // P_CorpRefFaudit takes a type code first ('ZR' here) and then the five
                        // array values; in most corptrade cases the code is the only argument that
                        // differs.
                        if (!dtWork.ExecuteSQL("exec P_CorpRefFaudit 'ZR', '" + SqlLiteral(tFilterArray[0].Trim()) + "','" + SqlLiteral(tFilterArray[3].Trim()) + "','" + SqlLiteral(tFilterArray[5].Trim()) + "','" + SqlLiteral(tFilterArray[2].Trim()) + "','" + SqlLiteral(tFilterArray[4].Trim()) + "'"))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("总公司入库审核失败！" + '\n' + dtWork.Errmsg);
                        }
                        // Reached only when both the status check and the procedure call succeed.
                        SetUserSession("ServerUp", "True");
                        break;
                    case "FRMCORPOUTNO":	//采购退货单审核
                        if (!dtWork.ExecuteSQL("select fauditstatus from corptrade where tranlno = '" + SqlLiteral(tFilterArray[0].Trim()) + "'", ref strTranlno))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }

                        if (strTranlno.Trim() == "审核通过")
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("该单已被其他用户审核通过！");
                        }

                        // Same steps as FRMCORPINNO with type code '0T'; the failure text is
                        // shared with the inbound case.
                        if (!dtWork.ExecuteSQL("exec P_CorpRefFaudit '0T', '" + SqlLiteral(tFilterArray[0].Trim()) + "','" + SqlLiteral(tFilterArray[3].Trim()) + "','" + SqlLiteral(tFilterArray[5].Trim()) + "','" + SqlLiteral(tFilterArray[2].Trim()) + "','" + SqlLiteral(tFilterArray[4].Trim()) + "'"))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("总公司入库审核失败！" + '\n' + dtWork.Errmsg);
                        }
                        SetUserSession("ServerUp", "True");
                        break;
                    case "FRMCORPSDNO":		//总公司发货单
                        if (!dtWork.ExecuteSQL("select fauditstatus from corptrade where tranlno = '" + SqlLiteral(tFilterArray[0].Trim()) + "'", ref strTranlno))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }

                        if (strTranlno.Trim() == "审核通过")
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("该单已被其他用户审核通过！");
                        }

                        // FRMCORPSDNO and FRMCORPZFNO both pass 'ZF' and differ only in their
                        // failure message.
                        if (!dtWork.ExecuteSQL("exec P_CorpRefFaudit 'ZF', '" + SqlLiteral(tFilterArray[0].Trim()) + "','" + SqlLiteral(tFilterArray[3].Trim()) + "','" + SqlLiteral(tFilterArray[5].Trim()) + "','" + SqlLiteral(tFilterArray[2].Trim()) + "','" + SqlLiteral(tFilterArray[4].Trim()) + "'"))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("总公司发货审核失败！" + '\n' + dtWork.Errmsg);
                        }
                        SetUserSession("ServerUp", "True");
                        break;
                    case "FRMCORPZFNO":		//总公司直发单
                        if (!dtWork.ExecuteSQL("select fauditstatus from corptrade where tranlno = '" + SqlLiteral(tFilterArray[0].Trim()) + "'", ref strTranlno))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }

                        if (strTranlno.Trim() == "审核通过")
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("该单已被其他用户审核通过！");
                        }

                        if (!dtWork.ExecuteSQL("exec P_CorpRefFaudit 'ZF', '" + SqlLiteral(tFilterArray[0].Trim()) + "','" + SqlLiteral(tFilterArray[3].Trim()) + "','" + SqlLiteral(tFilterArray[5].Trim()) + "','" + SqlLiteral(tFilterArray[2].Trim()) + "','" + SqlLiteral(tFilterArray[4].Trim()) + "'"))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("总公司直发审核失败！" + '\n' + dtWork.Errmsg);
                        }
                        SetUserSession("ServerUp", "True");
                        break;
                    case "FRMFACBKNO":		//代理商采购入库退单
                        if (!dtWork.ExecuteSQL("select fauditstatus from corptrade where tranlno = '" + SqlLiteral(tFilterArray[0].Trim()) + "'", ref strTranlno))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }

                        if (strTranlno.Trim() == "审核通过")
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("该单已被其他用户审核通过！");
                        }

                        // 'DT' is also the code used by FRMZFBKNO below, which adds a seventh
                        // value.
                        if (!dtWork.ExecuteSQL("exec P_CorpRefFaudit 'DT', '" + SqlLiteral(tFilterArray[0].Trim()) + "','" + SqlLiteral(tFilterArray[3].Trim()) + "','" + SqlLiteral(tFilterArray[5].Trim()) + "','" + SqlLiteral(tFilterArray[2].Trim()) + "','" + SqlLiteral(tFilterArray[4].Trim()) + "'"))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("总代理商退货审核失败！" + '\n' + dtWork.Errmsg);
                        }
                        SetUserSession("ServerUp", "True");
                        break;
                    case "FRMZFBKNO":		//代理商直发退货发货单
                        if (!dtWork.ExecuteSQL("select fauditstatus from corptrade where tranlno = '" + SqlLiteral(tFilterArray[0].Trim()) + "'", ref strTranlno))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }

                        if (strTranlno.Trim() == "审核通过")
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("该单已被其他用户审核通过！");
                        }

                        // This is the only call with seven arguments: tFilterArray[6] is appended
                        // after the usual five values.
                        if (!dtWork.ExecuteSQL("exec P_CorpRefFaudit 'DT', '" + SqlLiteral(tFilterArray[0].Trim()) + "','" + SqlLiteral(tFilterArray[3].Trim()) + "','" + SqlLiteral(tFilterArray[5].Trim()) + "','" + SqlLiteral(tFilterArray[2].Trim()) + "','" + SqlLiteral(tFilterArray[4].Trim()) + "','" + SqlLiteral(tFilterArray[6].Trim()) + "'"))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("直发退货审核失败！" + '\n' + dtWork.Errmsg);
                        }
                        SetUserSession("ServerUp", "True");
                        break;
                    case "FRMCORPDCNO":		//代采入库及退货总公司审核
                        if (!dtWork.ExecuteSQL("select fauditstatus from corptrade where tranlno = '" + SqlLiteral(tFilterArray[0].Trim()) + "'", ref strTranlno))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }

                        if (strTranlno.Trim() == "审核通过")
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("该单已被其他用户审核通过！");
                        }

                        // Uses code 'ZE' with the usual five-value argument layout.
                        if (!dtWork.ExecuteSQL("exec P_CorpRefFaudit 'ZE', '" + SqlLiteral(tFilterArray[0].Trim()) + "','" + SqlLiteral(tFilterArray[3].Trim()) + "','" + SqlLiteral(tFilterArray[5].Trim()) + "','" + SqlLiteral(tFilterArray[2].Trim()) + "','" + SqlLiteral(tFilterArray[4].Trim()) + "'"))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("总公司产品报废审核失败！" + '\n' + dtWork.Errmsg);
                        }
                        SetUserSession("ServerUp", "True");
                        break;
                    case "FRMFACINNO":		//代理商采购入库
                    case "FRMFACSDNO":		//代理商(发货)
                        // FRMFACINNO shares this branch with FRMFACSDNO through the stacked case
                        // labels. These calls have no fauditstatus read beforehand, and a fixed
                        // '01' sits between the document number and the other four values.
                        if (!dtWork.ExecuteSQL("exec P_OneCompanyFltFaudit 'DF', '" + SqlLiteral(tFilterArray[0].Trim()) + "','01','" + SqlLiteral(tFilterArray[3].Trim()) + "','" + SqlLiteral(tFilterArray[5].Trim()) + "','" + SqlLiteral(tFilterArray[2].Trim()) + "','" + SqlLiteral(tFilterArray[4].Trim()) + "'"))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("代理商发货审核失败！" + '\n' + dtWork.Errmsg);
                        }
                        SetUserSession("ServerUp", "True");
                        break;
                    case "FRMRETABKNO":		//代理商(退货)
                        // Same argument layout with code 'LT'; the failure text matches the
                        // shipping branch above.
                        if (!dtWork.ExecuteSQL("exec P_OneCompanyFltFaudit 'LT', '" + SqlLiteral(tFilterArray[0].Trim()) + "','01','" + SqlLiteral(tFilterArray[3].Trim()) + "','" + SqlLiteral(tFilterArray[5].Trim()) + "','" + SqlLiteral(tFilterArray[2].Trim()) + "','" + SqlLiteral(tFilterArray[4].Trim()) + "'"))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("代理商发货审核失败！" + '\n' + dtWork.Errmsg);
                        }
                        SetUserSession("ServerUp", "True");
                        break;
                    // Unlisted form names are rejected without touching the database.
                    default:
                        SetUserSession("ServerUp", "False");
                        throw CapturingError.throwErrMsg(tTableName + "不存在.");
                        break;
                }
            }
            catch (Exception oErr)
            {
                // Same catch-all as in LnoDeleteRecno: ServerUp becomes False and the trimmed
                // message is rethrown.
                SetUserSession("ServerUp", "False");
                throw CapturingError.throwErrMsg(oErr.Message.Trim());
            }
        }
        #endregion

        /// <summary>
        /// Doubles each single quote so a value stays inside a quoted SQL string literal; for
        /// example, it's becomes it''s. Null is returned unchanged, and every other character is
        /// left as it is. Integer ids such as tRecId are formatted into the SQL directly and do not
        /// pass through here.
        /// </summary>
        private static string SqlLiteral(string value)
        {
            return value == null ? value : value.Replace("'", "''");
        }
    }
}
