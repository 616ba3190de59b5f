/*
 * Applies a client's edits to one of many document types inside a single database transaction,
 * with the form name passed as tTableName choosing the branch. The client sends compressed
 * payloads: tZipByte1 becomes the header or a single record, and tZipByte2, in the branches that
 * read it, becomes a list of detail lines converted to a DataTable. Most branches rewrite the
 * header row first, then walk the detail rows and act on each by its recnoModel flag (A adds, E
 * edits, D deletes). Every statement runs through dtWork, which holds the open transaction. A
 * checked step that fails throws, the catch rolls back and sets the ServerUp session value to
 * False, and a clean run commits.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using System.Web.Services;
using System.Data.SqlClient;
using System.Data.OleDb;
using System.Data.Odbc;
using System.Data.Sql;
using System.Data.SqlTypes;

namespace priteTor
{
    public partial class ccsSaleService : System.Web.Services.WebService
    {
        /// <summary>
        /// Web method with no return value: the caller learns of success only because no exception
        /// arrives, while the ServerUp session value is set to False on every failure and to True
        /// by most successful branches. tTableName is trimmed and upper-cased before matching, so
        /// 'frmcorpinno ' selects the same branch as 'FRMCORPINNO'. tZipByte2 is ignored by the
        /// branches that only edit a header or a single record.
        /// </summary>
        [WebMethod]
        public void LnoEditRecno(string pUserLoginId, string tTableName, byte[] tZipByte1,byte[] tZipByte2)
        {
            // 检验请求事务的用户是否已经登录

            if (checkUserLoginTime(pUserLoginId))
            {
                // Sets the session flag to False before the error leaves the service, the same
                // step taken on every failure path in this method, so a client can read a
                // consistent flag whatever went wrong.
                SetUserSession("ServerUp", "False");
                // The message joins a fixed text, a carriage return (char 13) and dtWork.Errmsg,
                // so the client sees the last database error text on a second line under the
                // readable reason.
                throw CapturingError.throwErrMsg("用户登录已过期，请重新登录" + ((char)(13)).ToString() + dtWork.Errmsg.Trim());
            }
            // From here on every step runs inside one transaction. The first failure anywhere
            // jumps to the catch, which rolls back all earlier statements of this call, including
            // a header update that already succeeded before a later detail line failed.
            try
            {
                // Shared result holder for lookups. Many branches query into it repeatedly under
                // the table name tmpTable and read the row count right after each query, so each
                // existence check is taken as the answer to the query just run.
                DataSet tmpds = new DataSet();
                // Starting table only; every branch that carries detail lines replaces it with the
                // table built from tZipByte2 before reading any row.
                DataTable tmpDt = new DataTable(tTableName);
                // icode and strcode are scratch values shared by branches: FRMCORPDCNO uses them
                // to number new detail lines from the highest existing item number, and
                // FRMCORPPDNO reuses strcode to hold an SQL template per row.
                int icode = 0;
                string strcode = "";
                // Opens the transaction that Commit or Rollback below closes. All dtWork calls
                // after this point belong to it, so it has to come before the switch; a statement
                // run before it would not be undone by the rollback.
                dtWork.BeginTransaction();
                // Each case decompresses the payloads into the type its form sends and then writes
                // the matching tables. An exception raised by decompression, parsing or conversion
                // lands in the catch just like a failed statement, so it also rolls back the whole
                // call.
                switch (tTableName.ToUpper().Trim())
                {
                    case "FRMPRODUCTING":
                        // tZipByte1 holds a generic CommonData record for this form: Field1 is
                        // used as the material code and Field2 as the quantity to take off that
                        // material's Producting count.
                        ConvertDataTableAndList.CommonSH.CommonData mCommon = ConvertDataTableAndList.ZipClass.BZipDeCompress<ConvertDataTableAndList.CommonSH.CommonData>(tZipByte1);
                        // Reads the current Producting value for the material into tmpTable; if
                        // the query itself fails, the call stops and the transaction is rolled
                        // back.
                        if (!dtWork.GetDataSet("select Producting from ProductAmound where Material='" + EscapeSqlText(mCommon.Field1) + "'", "tmpTable", ref tmpds))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("查找数据失败！" + ((char)(13)).ToString() + dtWork.Errmsg.Trim());
                        }
                        // The deduction happens only when a row exists and its count covers the
                        // request. Example: Producting 50 and Field2 20 pass the test; Producting
                        // 10 with Field2 20 fails it and the branch silently does nothing, with no
                        // error. With no row the test stops before parsing, but when a row exists
                        // both values go through int.Parse, so non-numeric text throws and rolls
                        // back.
                        if (tmpds.Tables["tmpTable"].Rows.Count > 0 && int.Parse(tmpds.Tables["tmpTable"].Rows[0]["Producting"].ToString().Trim()) >= int.Parse(mCommon.Field2))
                        {
                            // jj is the remaining quantity, taken from the first returned row
                            // only. Continuing the example above, 50 minus 20 gives 30, which is
                            // written back as quoted text.
                            int jj = int.Parse(tmpds.Tables["tmpTable"].Rows[0]["Producting"].ToString().Trim()) - int.Parse(mCommon.Field2);
                            // Only the material code limits the update, so every ProductAmound row
                            // carrying that material receives the same new Producting value.
                            if (!dtWork.ExecuteSQL("update ProductAmound set Producting='" + jj + "' where Material='" + EscapeSqlText(mCommon.Field1) + "'"))
                            {
                                SetUserSession("ServerUp", "False");
                                throw CapturingError.throwErrMsg("修改状态删除明细失败！" + ((char)(13)).ToString() + dtWork.Errmsg.Trim());
                            }
                        }


                        // This branch reaches the commit without setting ServerUp to True, so on
                        // success the session keeps whatever value it had before the call.
                        break;
                    case "FRMDROPPARAIMPORTU":
                        // The same CommonData type is used here, but only Field1 is read.
                        ConvertDataTableAndList.CommonSH.CommonData mCommon1 = ConvertDataTableAndList.ZipClass.BZipDeCompress<ConvertDataTableAndList.CommonSH.CommonData>(tZipByte1);
                        // Field1 is run as a complete SQL statement, so the client supplies the
                        // whole text of the insert or update; the branch succeeds or fails with
                        // that one statement.
                        if (!dtWork.ExecuteSQL(mCommon1.Field1))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("修改或插入记录失败！" + ((char)(13)).ToString() + dtWork.Errmsg.Trim());
                        }
                        // Like FRMPRODUCTING, this branch leaves the ServerUp value unchanged on
                        // success.
                        break;
                    case "FRMCORPINNO":
                        // For FRMCORPINNO the header is a tradeHeader whose tranlno identifies the
                        // corptrade row and also serves as the lno of every detail line.
                        ConvertDataTableAndList.SaleManager.tradeHeader tmpHeader = ConvertDataTableAndList.ZipClass.BZipDeCompress<ConvertDataTableAndList.SaleManager.tradeHeader>(tZipByte1);
                        // Rewrites date, quantity and user and puts the document back into the
                        // submitted state: fauditstatus becomes 已提交 (submitted), the audit date is
                        // reset to a fixed value, and auditor and audit memo are cleared, so an
                        // edited document must be audited again. No amount column is written for
                        // this form.
                        if (!dtWork.ExecuteSQL("update corptrade set trandate='" + EscapeSqlText(tmpHeader.trandate.Trim()) + "',tranqty=" + tmpHeader.tranqty + ",oasuser_id='" + EscapeSqlText(tmpHeader.oasuser_id.Trim()) + "',fauditstatus='已提交',fauditdate='1900-01-01',fauditsuser_id='',fauditmemo='',memo1='" + EscapeSqlText(tmpHeader.memo1.Trim()) + "' where tranlno='" + EscapeSqlText(tmpHeader.tranlno.Trim()) + "'"))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("修改状态保存表头失败！" + ((char)(13)).ToString() + dtWork.Errmsg.Trim());
                        }

                        // tZipByte2 carries the detail lines for this document; it is read only
                        // after the header update has succeeded.
                        List<ConvertDataTableAndList.SaleManager.TradeDetail> myTradeDetail = ConvertDataTableAndList.ZipClass.BZipDeCompress<List<ConvertDataTableAndList.SaleManager.TradeDetail>>(tZipByte2);
                        // Converting the list into a DataTable lets the loop read fields by column
                        // name, such as product_id, recnoModel, tradeqty, fileno, po and itemno,
                        // so the converted table must contain those columns.
                        tmpDt = ConvertDataTableAndList.ConvertTableAndList.ConvertListToDataTable(myTradeDetail, tTableName);
                        // Rows are handled one by one in list order. Because all statements share
                        // the transaction, a later row can act on a line that an earlier row of
                        // the same call just inserted.
                        for (int i = 0; i <= tmpDt.Rows.Count - 1; i++)
                        {
                            // Rows with an empty or whitespace-only product_id are skipped
                            // entirely, whatever their recnoModel says.
                            if (!string.IsNullOrEmpty(tmpDt.Rows[i]["product_id"].ToString().Trim()))
                            {
                                // recnoModel tells what happened to the line on the client: A
                                // added, E edited, D deleted. It is trimmed and upper-cased, so
                                // 'a' counts as A; any other value, including empty, leaves the
                                // line untouched and raises no error.
                                switch (tmpDt.Rows[i]["recnoModel"].ToString().Trim().ToUpper())
                                {
                                    case "A":
                                        // New lines go only into productsummertmp, with
                                        // transstatus ZR. The trade date is the server's current
                                        // date in short-date form, not the header's trandate; both
                                        // company columns receive socompany_id, price is 0 and
                                        // disc is 1. itemno, fileno and po are stored so that the
                                        // five-part key used by E and D can find this line later.
                                        if (!dtWork.ExecuteSQL("insert into productsummertmp(transtatus,lno,peigoodlno,trandate,parcompany_id,soncompany_id,stock_id,product_id,tranqty,price,disc,itemno,fileno,po) values('ZR','" + EscapeSqlText(tmpHeader.tranlno.Trim()) + "','','" + System.DateTime.Now.ToShortDateString() + "','" + EscapeSqlText(tmpHeader.socompany_id.Trim()) + "','" + EscapeSqlText(tmpHeader.socompany_id.Trim()) + "','" + EscapeSqlText(tmpHeader.stock_id.Trim()) + "','" + EscapeSqlText(tmpDt.Rows[i]["product_id"].ToString().Trim()) + "'," + tmpDt.Rows[i]["tradeqty"] + ",0,1,'" + EscapeSqlText(tmpDt.Rows[i]["itemno"].ToString().Trim()) + "','" + EscapeSqlText(tmpDt.Rows[i]["fileno"].ToString().Trim()) + "','" + EscapeSqlText(tmpDt.Rows[i]["po"].ToString().Trim()) + "')"))
                                        {
                                            SetUserSession("ServerUp", "False");
                                            throw CapturingError.throwErrMsg("新增状态保存明细失败！" + ((char)(13)).ToString() + dtWork.Errmsg.Trim());
                                        }

                                        break;
                                    case "E":
                                        // An edited line may sit either in productsummertmp or in
                                        // productsummer. This lookup uses the full key of lno,
                                        // product_id, fileno, po and itemno, so two lines of the
                                        // same product with different file, order or item numbers
                                        // are kept apart.
                                        if (!dtWork.GetDataSet("select product_id from productsummertmp where  lno='" + EscapeSqlText(tmpHeader.tranlno.Trim()) + "' and   product_id='" + EscapeSqlText(tmpDt.Rows[i]["product_id"].ToString().Trim()) + "' and  fileno='" + EscapeSqlText(tmpDt.Rows[i]["fileno"].ToString().Trim()) + "' and  po='" + EscapeSqlText(tmpDt.Rows[i]["po"].ToString().Trim()) + "' and  itemno='" + EscapeSqlText(tmpDt.Rows[i]["itemno"].ToString().Trim()) + "'", "tmpTable", ref tmpds))
                                        {
                                            SetUserSession("ServerUp", "False");
                                            throw CapturingError.throwErrMsg("查找数据失败！" + ((char)(13)).ToString() + dtWork.Errmsg.Trim());
                                        }
                                        // A hit means the line is still in productsummertmp and is
                                        // changed there; otherwise the change goes to
                                        // productsummer. The number of rows the update touched is
                                        // not checked, so a key found in neither table passes
                                        // without error.
                                        if (tmpds.Tables["tmpTable"].Rows.Count > 0)
                                        {
                                            // Only tranqty changes for this form. tradeqty is
                                            // inserted as unquoted numeric text, so the row's
                                            // value must already be a number.
                                            if (!dtWork.ExecuteSQL("update productsummertmp set tranqty=" + tmpDt.Rows[i]["tradeqty"] + " where lno='" + EscapeSqlText(tmpHeader.tranlno.Trim()) + "' and   product_id='" + EscapeSqlText(tmpDt.Rows[i]["product_id"].ToString().Trim()) + "' and  fileno='" + EscapeSqlText(tmpDt.Rows[i]["fileno"].ToString().Trim()) + "' and  po='" + EscapeSqlText(tmpDt.Rows[i]["po"].ToString().Trim()) + "' and  itemno='" + EscapeSqlText(tmpDt.Rows[i]["itemno"].ToString().Trim()) + "'"))
                                            {
                                                SetUserSession("ServerUp", "False");
                                                throw CapturingError.throwErrMsg("修改状态修改明细失败！" + ((char)(13)).ToString() + dtWork.Errmsg.Trim());
                                            }
                                        }
                                        else
                                        {
                                            // Fallback for lines held in productsummer, matched by
                                            // the same five-part key as the staging lookup.
                                            if (!dtWork.ExecuteSQL("update productsummer set tranqty=" + tmpDt.Rows[i]["tradeqty"] + " where lno='" + EscapeSqlText(tmpHeader.tranlno.Trim()) + "' and   product_id='" + EscapeSqlText(tmpDt.Rows[i]["product_id"].ToString().Trim()) + "' and  fileno='" + EscapeSqlText(tmpDt.Rows[i]["fileno"].ToString().Trim()) + "' and  po='" + EscapeSqlText(tmpDt.Rows[i]["po"].ToString().Trim()) + "' and  itemno='" + EscapeSqlText(tmpDt.Rows[i]["itemno"].ToString().Trim()) + "'"))
                                            {
                                                SetUserSession("ServerUp", "False");
                                                throw CapturingError.throwErrMsg("修改状态修改明细失败！" + ((char)(13)).ToString() + dtWork.Errmsg.Trim());
                                            }
                                        }
                                        break;
                                    case "D":
                                        // Deletion uses the same lookup to decide where the line
                                        // lives, so a line is removed from productsummertmp when
                                        // it is there and otherwise from productsummer, never from
                                        // both.
                                        if (!dtWork.GetDataSet("select product_id from productsummertmp where  lno='" + EscapeSqlText(tmpHeader.tranlno.Trim()) + "' and   product_id='" + EscapeSqlText(tmpDt.Rows[i]["product_id"].ToString().Trim()) + "' and  fileno='" + EscapeSqlText(tmpDt.Rows[i]["fileno"].ToString().Trim()) + "' and  po='" + EscapeSqlText(tmpDt.Rows[i]["po"].ToString().Trim()) + "' and  itemno='" + EscapeSqlText(tmpDt.Rows[i]["itemno"].ToString().Trim()) + "'", "tmpTable", ref tmpds))
                                        {
                                            SetUserSession("ServerUp", "False");
                                            throw CapturingError.throwErrMsg("查找数据失败！" + ((char)(13)).ToString() + dtWork.Errmsg.Trim());
                                        }
                                        if (tmpds.Tables["tmpTable"].Rows.Count > 0)
                                        {
                                            // Removes the staged line with the full five-part key,
                                            // leaving other lines of the same product untouched.
                                            if (!dtWork.ExecuteSQL("delete from productsummertmp where lno='" + EscapeSqlText(tmpHeader.tranlno.Trim()) + "' and product_id='" + EscapeSqlText(tmpDt.Rows[i]["product_id"].ToString().Trim()) + "' and  fileno='" + EscapeSqlText(tmpDt.Rows[i]["fileno"].ToString().Trim()) + "' and  po='" + EscapeSqlText(tmpDt.Rows[i]["po"].ToString().Trim()) + "' and  itemno='" + EscapeSqlText(tmpDt.Rows[i]["itemno"].ToString().Trim()) + "'"))
                                            {
                                                SetUserSession("ServerUp", "False");
                                                throw CapturingError.throwErrMsg("修改状态删除明细失败！" + ((char)(13)).ToString() + dtWork.Errmsg.Trim());
                                            }
                                        }
                                        else
                                        {
                                            // Reached when no staging row matched; the delete runs
                                            // against productsummer with the same five-part key.
                                            if (!dtWork.ExecuteSQL("delete from productsummer where lno='" + EscapeSqlText(tmpHeader.tranlno.Trim()) + "' and product_id='" + EscapeSqlText(tmpDt.Rows[i]["product_id"].ToString().Trim()) + "' and  fileno='" + EscapeSqlText(tmpDt.Rows[i]["fileno"].ToString().Trim()) + "' and  po='" + EscapeSqlText(tmpDt.Rows[i]["po"].ToString().Trim()) + "' and  itemno='" + EscapeSqlText(tmpDt.Rows[i]["itemno"].ToString().Trim()) + "'"))
                                            {
                                                SetUserSession("ServerUp", "False");
                                                throw CapturingError.throwErrMsg("修改状态删除明细失败！" + ((char)(13)).ToString() + dtWork.Errmsg.Trim());
                                            }
                                        }
                                        break;
                                }
                            }
                        }

                        // Reached only after the header and every flagged line succeeded; ServerUp
                        // becomes True here, and the commit follows after the switch.
                        SetUserSession("ServerUp", "True");
                        break;
                    case "FRMCORPOUTNO":
                        // FRMCORPOUTNO follows the FRMCORPINNO pattern but identifies lines by lno
                        // and product_id alone, so E and D act on every line of the document that
                        // carries that product.
                        ConvertDataTableAndList.SaleManager.tradeHeader tmpHeader1 = ConvertDataTableAndList.ZipClass.BZipDeCompress<ConvertDataTableAndList.SaleManager.tradeHeader>(tZipByte1);
                        // Same header reset as FRMCORPINNO: submitted status, cleared audit fields
                        // and no amount column.
                        if (!dtWork.ExecuteSQL("update corptrade set trandate='" + EscapeSqlText(tmpHeader1.trandate.Trim()) + "',tranqty=" + tmpHeader1.tranqty + ",oasuser_id='" + EscapeSqlText(tmpHeader1.oasuser_id.Trim()) + "',fauditstatus='已提交',fauditdate='1900-01-01',fauditsuser_id='',fauditmemo='',memo1='" + EscapeSqlText(tmpHeader1.memo1.Trim()) + "' where tranlno='" + EscapeSqlText(tmpHeader1.tranlno.Trim()) + "'"))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("修改状态保存表头失败！" + ((char)(13)).ToString() + dtWork.Errmsg.Trim());
                        }

                        // Detail lines for this document, decompressed only once the header update
                        // has succeeded.
                        List<ConvertDataTableAndList.SaleManager.TradeDetail> myTradeDetail1 = ConvertDataTableAndList.ZipClass.BZipDeCompress<List<ConvertDataTableAndList.SaleManager.TradeDetail>>(tZipByte2);
                        // The loop below reads product_id, recnoModel and tradeqty from this table
                        // by column name.
                        tmpDt = ConvertDataTableAndList.ConvertTableAndList.ConvertListToDataTable(myTradeDetail1, tTableName);
                        for (int i = 0; i <= tmpDt.Rows.Count - 1; i++)
                        {
                            if (!string.IsNullOrEmpty(tmpDt.Rows[i]["product_id"].ToString().Trim()))
                            {
                                switch (tmpDt.Rows[i]["recnoModel"].ToString().Trim().ToUpper())
                                {
                                    case "A":
                                        // Inserted with transstatus 0T and the header's own
                                        // trandate. Price 0 and disc 1 are fixed, and unlike
                                        // FRMCORPINNO no itemno, fileno or po is stored.
                                        if (!dtWork.ExecuteSQL("insert into productsummertmp(transtatus,lno,peigoodlno,trandate,parcompany_id,soncompany_id,stock_id,product_id,tranqty,price,disc) values('0T','" + EscapeSqlText(tmpHeader1.tranlno.Trim()) + "','','" + EscapeSqlText(tmpHeader1.trandate.Trim()) + "','" + EscapeSqlText(tmpHeader1.socompany_id.Trim()) + "','" + EscapeSqlText(tmpHeader1.socompany_id.Trim()) + "','" + EscapeSqlText(tmpHeader1.stock_id.Trim()) + "','" + EscapeSqlText(tmpDt.Rows[i]["product_id"].ToString().Trim()) + "'," + tmpDt.Rows[i]["tradeqty"] + ",0,1)"))
                                        {
                                            SetUserSession("ServerUp", "False");
                                            throw CapturingError.throwErrMsg("修改状态新增明细失败！" + ((char)(13)).ToString() + dtWork.Errmsg.Trim());
                                        }

                                        break;
                                    case "E":
                                        // Looks for the product on this document in
                                        // productsummertmp; a match sends the edit to the staging
                                        // table, no match sends it to productsummer.
                                        if (!dtWork.GetDataSet("select product_id from productsummertmp where  lno='" + EscapeSqlText(tmpHeader1.tranlno.Trim()) + "' and   product_id='" + EscapeSqlText(tmpDt.Rows[i]["product_id"].ToString().Trim()) + "'", "tmpTable", ref tmpds))
                                        {
                                            SetUserSession("ServerUp", "False");
                                            throw CapturingError.throwErrMsg("查找数据失败！" + ((char)(13)).ToString() + dtWork.Errmsg.Trim());
                                        }
                                        if (tmpds.Tables["tmpTable"].Rows.Count > 0)
                                        {
                                            // Every productsummertmp row of this document with
                                            // this product receives the new tranqty.
                                            if (!dtWork.ExecuteSQL("update productsummertmp set tranqty=" + tmpDt.Rows[i]["tradeqty"] + "  where lno='" + EscapeSqlText(tmpHeader1.tranlno.Trim()) + "' and  product_id='" + EscapeSqlText(tmpDt.Rows[i]["product_id"].ToString().Trim()) + "'"))
                                            {
                                                SetUserSession("ServerUp", "False");
                                                throw CapturingError.throwErrMsg("修改状态修改明细失败！" + ((char)(13)).ToString() + dtWork.Errmsg.Trim());
                                            }
                                        }
                                        else
                                        {
                                            // The same tranqty change is applied to productsummer
                                            // when the staging table had no such line.
                                            if (!dtWork.ExecuteSQL("update productsummer set tranqty=" + tmpDt.Rows[i]["tradeqty"] + "  where lno='" + EscapeSqlText(tmpHeader1.tranlno.Trim()) + "' and  product_id='" + EscapeSqlText(tmpDt.Rows[i]["product_id"].ToString().Trim()) + "'"))
                                            {
                                                SetUserSession("ServerUp", "False");
                                                throw CapturingError.throwErrMsg("修改状态修改明细失败！" + ((char)(13)).ToString() + dtWork.Errmsg.Trim());
                                            }
                                        }

                                        break;
                                    case "D":
                                        // Deletions choose the table the same way as edits: the
                                        // staging table when it holds the product, the main
                                        // summary table otherwise.
                                        if (!dtWork.GetDataSet("select product_id from productsummertmp where  lno='" + EscapeSqlText(tmpHeader1.tranlno.Trim()) + "' and   product_id='" + EscapeSqlText(tmpDt.Rows[i]["product_id"].ToString().Trim()) + "'", "tmpTable", ref tmpds))
                                        {
                                            SetUserSession("ServerUp", "False");
                                            throw CapturingError.throwErrMsg("查找数据失败！" + ((char)(13)).ToString() + dtWork.Errmsg.Trim());
                                        }
                                        if (tmpds.Tables["tmpTable"].Rows.Count > 0)
                                        {
                                            // Removes every staged line of this product on the
                                            // document.
                                            if (!dtWork.ExecuteSQL("delete from productsummertmp where lno='" + EscapeSqlText(tmpHeader1.tranlno.Trim()) + "' and product_id='" + EscapeSqlText(tmpDt.Rows[i]["product_id"].ToString().Trim()) + "'"))
                                            {
                                                SetUserSession("ServerUp", "False");
                                                throw CapturingError.throwErrMsg("修改状态删除明细失败！" + ((char)(13)).ToString() + dtWork.Errmsg.Trim());
                                            }
                                        }
                                        else
                                        {
                                            // Removes every productsummer line of this product on
                                            // the document.
                                            if (!dtWork.ExecuteSQL("delete from productsummer where lno='" + EscapeSqlText(tmpHeader1.tranlno.Trim()) + "' and product_id='" + EscapeSqlText(tmpDt.Rows[i]["product_id"].ToString().Trim()) + "'"))
                                            {
                                                SetUserSession("ServerUp", "False");
                                                throw CapturingError.throwErrMsg("修改状态删除明细失败！" + ((char)(13)).ToString() + dtWork.Errmsg.Trim());
                                            }
                                        }
                                        break;
                                }
                            }
                        }



                        // Success marker for FRMCORPOUTNO; Commit runs after the switch.
                        SetUserSession("ServerUp", "True");
                        break;
                    case "FRMCORPSDNO":
                        // FRMCORPSDNO carries a delivery header with recipient, phone, address and
                        // mailing fields as well as the usual trade values.
                        ConvertDataTableAndList.SaleManager.tradeHeader tmpHeader2 = ConvertDataTableAndList.ZipClass.BZipDeCompress<ConvertDataTableAndList.SaleManager.tradeHeader>(tZipByte1);
                        // When gmethod equals 系统制单 exactly (no trimming), only the delivery
                        // fields, mailing fields and memo1 are rewritten. In that path tZipByte2
                        // is never read, the audit status stays as it was and no detail line
                        // changes.
                        if (tmpHeader2.gmethod == "系统制单")
                        {
                            // Updates recipient, phone, address, mailing date, number, name and
                            // memo1 for the header identified by tranlno.
                            if (!dtWork.ExecuteSQL("update corptrade set deliperson='" + EscapeSqlText(tmpHeader2.deliperson.Trim()) + "', linktel='" + EscapeSqlText(tmpHeader2.linktel.Trim()) + "',deliaddr='" + EscapeSqlText(tmpHeader2.deliaddr.Trim()) + "',mailingdate='" + EscapeSqlText(tmpHeader2.mailingdate.Trim()) + "',mailingnumber='" + EscapeSqlText(tmpHeader2.mailingnumber.Trim()) + "',mailingname='" + EscapeSqlText(tmpHeader2.mailingname.Trim()) + "',memo1='" + EscapeSqlText(tmpHeader2.memo1.Trim()) + "'  where tranlno='" + EscapeSqlText(tmpHeader2.tranlno.Trim()) + "'"))
                            {
                                SetUserSession("ServerUp", "False");
                                throw CapturingError.throwErrMsg("修改状态保存表头失败！" + ((char)(13)).ToString() + dtWork.Errmsg.Trim());
                            }
                        }
                        else
                        {
                            // Every other gmethod value gets the full rewrite: date, quantity,
                            // amount, user, the submitted audit state with cleared audit fields,
                            // and all delivery and mailing fields.
                            if (!dtWork.ExecuteSQL("update corptrade set trandate='" + EscapeSqlText(tmpHeader2.trandate.Trim()) + "',tranqty=" + tmpHeader2.tranqty + ",tranamt=" + tmpHeader2.tranamt + ",oasuser_id='" + EscapeSqlText(tmpHeader2.oasuser_id.Trim()) + "',fauditstatus='已提交',fauditdate='1900-01-01',fauditsuser_id='',fauditmemo='',deliperson='" + EscapeSqlText(tmpHeader2.deliperson.Trim()) + "', linktel='" + EscapeSqlText(tmpHeader2.linktel.Trim()) + "',deliaddr='" + EscapeSqlText(tmpHeader2.deliaddr.Trim()) + "',mailingdate='" + EscapeSqlText(tmpHeader2.mailingdate.Trim()) + "',mailingnumber='" + EscapeSqlText(tmpHeader2.mailingnumber.Trim()) + "',mailingname='" + EscapeSqlText(tmpHeader2.mailingname.Trim()) + "',memo1='" + EscapeSqlText(tmpHeader2.memo1.Trim()) + "'  where tranlno='" + EscapeSqlText(tmpHeader2.tranlno.Trim()) + "'"))
                            {
                                SetUserSession("ServerUp", "False");
                                throw CapturingError.throwErrMsg("修改状态保存表头失败！" + ((char)(13)).ToString() + dtWork.Errmsg.Trim());
                            }

                            // Detail lines are processed only in this manual branch.
                            List<ConvertDataTableAndList.SaleManager.TradeDetail> myTradeDetail2 = ConvertDataTableAndList.ZipClass.BZipDeCompress<List<ConvertDataTableAndList.SaleManager.TradeDetail>>(tZipByte2);
                            tmpDt = ConvertDataTableAndList.ConvertTableAndList.ConvertListToDataTable(myTradeDetail2, tTableName);
                            for (int i = 0; i <= tmpDt.Rows.Count - 1; i++)
                            {
                                if (!string.IsNullOrEmpty(tmpDt.Rows[i]["product_id"].ToString().Trim()))
                                {
                                    switch (tmpDt.Rows[i]["recnoModel"].ToString().Trim().ToUpper())
                                    {
                                        case "A":
                                            // New lines get transstatus ZF, socompany_id as parent
                                            // company, mdcompany_id as child company, and price
                                            // and disc from the row. disc is divided by 100 before
                                            // storage, so a row value of 85 is stored as 0.85;
                                            // decimal.Parse makes a non-numeric disc throw and
                                            // roll back.
                                            if (!dtWork.ExecuteSQL("insert into productsummertmp(transtatus,lno,peigoodlno,trandate,parcompany_id,soncompany_id,stock_id,product_id,tranqty,price,disc) values('ZF','" + EscapeSqlText(tmpHeader2.tranlno.Trim()) + "','','" + EscapeSqlText(tmpHeader2.trandate.Trim()) + "','" + EscapeSqlText(tmpHeader2.socompany_id.Trim()) + "','" + EscapeSqlText(tmpHeader2.mdcompany_id.Trim()) + "','" + EscapeSqlText(tmpHeader2.stock_id.Trim()) + "','" + EscapeSqlText(tmpDt.Rows[i]["product_id"].ToString().Trim()) + "'," + tmpDt.Rows[i]["tradeqty"] + "," + tmpDt.Rows[i]["price"] + "," + (decimal.Parse(tmpDt.Rows[i]["disc"].ToString().Trim()) / 100) + ")"))
                                            {
                                                SetUserSession("ServerUp", "False");
                                                throw CapturingError.throwErrMsg("修改状态新增明细失败！" + ((char)(13)).ToString() + dtWork.Errmsg.Trim());
                                            }

                                            break;
                                        case "E":
                                            // Lines are found by lno and product_id, first in
                                            // productsummertmp, to pick the table that receives
                                            // the edit.
                                            if (!dtWork.GetDataSet("select product_id from productsummertmp where  lno='" + EscapeSqlText(tmpHeader2.tranlno.Trim()) + "' and   product_id='" + EscapeSqlText(tmpDt.Rows[i]["product_id"].ToString().Trim()) + "'", "tmpTable", ref tmpds))
                                            {
                                                SetUserSession("ServerUp", "False");
                                                throw CapturingError.throwErrMsg("查找数据失败！" + ((char)(13)).ToString() + dtWork.Errmsg.Trim());
                                            }
                                            if (tmpds.Tables["tmpTable"].Rows.Count > 0)
                                            {
                                                // Edits change quantity, price and the disc fraction
                                                // together, with the same division by 100 as
                                                // inserts: disc 90 becomes 0.9.
                                                if (!dtWork.ExecuteSQL("update productsummertmp set tranqty=" + tmpDt.Rows[i]["tradeqty"] + " , price=" + tmpDt.Rows[i]["price"] + " ,disc=" + (decimal.Parse(tmpDt.Rows[i]["disc"].ToString().Trim()) / 100) + "  where lno='" + EscapeSqlText(tmpHeader2.tranlno.Trim()) + "' and  product_id='" + EscapeSqlText(tmpDt.Rows[i]["product_id"].ToString().Trim()) + "'"))
                                                {
                                                    SetUserSession("ServerUp", "False");
                                                    throw CapturingError.throwErrMsg("修改状态修改明细失败！" + ((char)(13)).ToString() + dtWork.Errmsg.Trim());
                                                }
                                            }
                                            else
                                            {
                                                // Same edit against productsummer when the staging
                                                // table has no such line.
                                                if (!dtWork.ExecuteSQL("update productsummer set tranqty=" + tmpDt.Rows[i]["tradeqty"] + " , price=" + tmpDt.Rows[i]["price"] + " ,disc=" + (decimal.Parse(tmpDt.Rows[i]["disc"].ToString().Trim()) / 100) + "  where lno='" + EscapeSqlText(tmpHeader2.tranlno.Trim()) + "' and  product_id='" + EscapeSqlText(tmpDt.Rows[i]["product_id"].ToString().Trim()) + "'"))
                                                {
                                                    SetUserSession("ServerUp", "False");
                                                    throw CapturingError.throwErrMsg("修改状态修改明细失败！" + ((char)(13)).ToString() + dtWork.Errmsg.Trim());
                                                }
                                            }
                                            break;
                                        case "D":
                                            // Deletions choose the table with the same lookup as
                                            // edits.
                                            if (!dtWork.GetDataSet("select product_id from productsummertmp where  lno='" + EscapeSqlText(tmpHeader2.tranlno.Trim()) + "' and   product_id='" + EscapeSqlText(tmpDt.Rows[i]["product_id"].ToString().Trim()) + "'", "tmpTable", ref tmpds))
                                            {
                                                SetUserSession("ServerUp", "False");
                                                throw CapturingError.throwErrMsg("查找数据失败！" + ((char)(13)).ToString() + dtWork.Errmsg.Trim());
                                            }
                                            if (tmpds.Tables["tmpTable"].Rows.Count > 0)
                                            {
                                                // Removes the staged lines of this product on the
                                                // document.
                                                if (!dtWork.ExecuteSQL("delete from productsummertmp where lno='" + EscapeSqlText(tmpHeader2.tranlno.Trim()) + "' and product_id='" + EscapeSqlText(tmpDt.Rows[i]["product_id"].ToString().Trim()) + "'"))
                                                {
                                                    SetUserSession("ServerUp", "False");
                                                    throw CapturingError.throwErrMsg("修改状态删除明细失败！" + ((char)(13)).ToString() + dtWork.Errmsg.Trim());
                                                }
                                            }
                                            else
                                            {
                                                // Removes the productsummer lines of this product
                                                // when nothing is staged.
                                                if (!dtWork.ExecuteSQL("delete from productsummer where lno='" + EscapeSqlText(tmpHeader2.tranlno.Trim()) + "' and product_id='" + EscapeSqlText(tmpDt.Rows[i]["product_id"].ToString().Trim()) + "'"))
                                                {
                                                    SetUserSession("ServerUp", "False");
                                                    throw CapturingError.throwErrMsg("修改状态删除明细失败！" + ((char)(13)).ToString() + dtWork.Errmsg.Trim());
                                                }
                                            }
                                            break;
                                    }
                                }
                            }
                        }
                        // Sits after the if/else, so both the system-generated and the manual path
                        // mark the session as updated.
                        SetUserSession("ServerUp", "True");
                        break;
                    case "FRMFACBKNO":
                        // FRMFACBKNO writes its header to corptrade with the amount included, then
                        // processes lines like the manual branch of FRMCORPSDNO, with its own
                        // transstatus.
                        ConvertDataTableAndList.SaleManager.tradeHeader tmpHeader3 = ConvertDataTableAndList.ZipClass.BZipDeCompress<ConvertDataTableAndList.SaleManager.tradeHeader>(tZipByte1);
                        // No delivery fields are touched here; the header goes back to the
                        // submitted state with the audit date, auditor and audit memo reset.
                        if (!dtWork.ExecuteSQL("update corptrade set trandate='" + EscapeSqlText(tmpHeader3.trandate.Trim()) + "',tranqty=" + tmpHeader3.tranqty + ",tranamt=" + tmpHeader3.tranamt + ",oasuser_id='" + EscapeSqlText(tmpHeader3.oasuser_id.Trim()) + "',fauditstatus='已提交',fauditdate='1900-01-01',fauditsuser_id='',fauditmemo='',memo1='" + EscapeSqlText(tmpHeader3.memo1.Trim()) + "'  where tranlno='" + EscapeSqlText(tmpHeader3.tranlno.Trim()) + "'"))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("修改保存发货表头数据失败！" + ((char)(13)).ToString() + dtWork.Errmsg.Trim());
                        }

                        // Detail lines for the document, read after the header succeeded.
                        List<ConvertDataTableAndList.SaleManager.TradeDetail> myTradeDetail3 = ConvertDataTableAndList.ZipClass.BZipDeCompress<List<ConvertDataTableAndList.SaleManager.TradeDetail>>(tZipByte2);
                        // The loop reads product_id, recnoModel, tradeqty, price and disc by
                        // column name from this table.
                        tmpDt = ConvertDataTableAndList.ConvertTableAndList.ConvertListToDataTable(myTradeDetail3, tTableName);
                        for (int i = 0; i <= tmpDt.Rows.Count - 1; i++)
                        {
                            if (!string.IsNullOrEmpty(tmpDt.Rows[i]["product_id"].ToString().Trim()))
                            {
                                switch (tmpDt.Rows[i]["recnoModel"].ToString().Trim().ToUpper())
                                {
                                    case "A":
                                        // New lines use transstatus 1T, socompany_id and
                                        // mdcompany_id as parent and child companies, and disc
                                        // stored as a fraction, for example 30 becomes 0.3.
                                        if (!dtWork.ExecuteSQL("insert into productsummertmp(transtatus,lno,peigoodlno,trandate,parcompany_id,soncompany_id,stock_id,product_id,tranqty,price,disc) values('1T','" + EscapeSqlText(tmpHeader3.tranlno.Trim()) + "','','" + EscapeSqlText(tmpHeader3.trandate.Trim()) + "','" + EscapeSqlText(tmpHeader3.socompany_id.Trim()) + "','" + EscapeSqlText(tmpHeader3.mdcompany_id.Trim()) + "','" + EscapeSqlText(tmpHeader3.stock_id.Trim()) + "','" + EscapeSqlText(tmpDt.Rows[i]["product_id"].ToString().Trim()) + "'," + tmpDt.Rows[i]["tradeqty"] + "," + tmpDt.Rows[i]["price"] + "," + (decimal.Parse(tmpDt.Rows[i]["disc"].ToString().Trim()) / 100) + ")"))
                                        {
                                            SetUserSession("ServerUp", "False");
                                            throw CapturingError.throwErrMsg("修改状态新增明细数据失败！" + ((char)(13)).ToString() + dtWork.Errmsg.Trim());
                                        }

                                        break;
                                    case "E":
                                        // Staging lookup by lno and product_id decides which
                                        // summary table the edit goes to.
                                        if (!dtWork.GetDataSet("select product_id from productsummertmp where  lno='" + EscapeSqlText(tmpHeader3.tranlno.Trim()) + "' and   product_id='" + EscapeSqlText(tmpDt.Rows[i]["product_id"].ToString().Trim()) + "'", "tmpTable", ref tmpds))
                                        {
                                            SetUserSession("ServerUp", "False");
                                            throw CapturingError.throwErrMsg("查找数据失败！" + ((char)(13)).ToString() + dtWork.Errmsg.Trim());
                                        }
                                        if (tmpds.Tables["tmpTable"].Rows.Count > 0)
                                        {
                                            // Quantity, price and fraction disc are updated in
                                            // productsummertmp when it holds the line.
                                            if (!dtWork.ExecuteSQL("update productsummertmp set tranqty=" + tmpDt.Rows[i]["tradeqty"] + " , price=" + tmpDt.Rows[i]["price"] + " ,disc=" + (decimal.Parse(tmpDt.Rows[i]["disc"].ToString().Trim()) / 100) + "  where lno='" + EscapeSqlText(tmpHeader3.tranlno.Trim()) + "' and  product_id='" + EscapeSqlText(tmpDt.Rows[i]["product_id"].ToString().Trim()) + "'"))
                                            {
                                                SetUserSession("ServerUp", "False");
                                                throw CapturingError.throwErrMsg("修改状态修改明细数据失败！" + ((char)(13)).ToString() + dtWork.Errmsg.Trim());
                                            }
                                        }
                                        else
                                        {
                                            // Otherwise the same three values are written to
                                            // productsummer.
                                            if (!dtWork.ExecuteSQL("update productsummer set tranqty=" + tmpDt.Rows[i]["tradeqty"] + " , price=" + tmpDt.Rows[i]["price"] + " ,disc=" + (decimal.Parse(tmpDt.Rows[i]["disc"].ToString().Trim()) / 100) + "  where lno='" + EscapeSqlText(tmpHeader3.tranlno.Trim()) + "' and  product_id='" + EscapeSqlText(tmpDt.Rows[i]["product_id"].ToString().Trim()) + "'"))
                                            {
                                                SetUserSession("ServerUp", "False");
                                                throw CapturingError.throwErrMsg("修改状态修改明细数据失败！" + ((char)(13)).ToString() + dtWork.Errmsg.Trim());
                                            }
                                        }
                                        break;
                                    case "D":
                                        // Deletions pick the table with the same lookup.
                                        if (!dtWork.GetDataSet("select product_id from productsummertmp where  lno='" + EscapeSqlText(tmpHeader3.tranlno.Trim()) + "' and   product_id='" + EscapeSqlText(tmpDt.Rows[i]["product_id"].ToString().Trim()) + "'", "tmpTable", ref tmpds))
                                        {
                                            SetUserSession("ServerUp", "False");
                                            throw CapturingError.throwErrMsg("查找数据失败！" + ((char)(13)).ToString() + dtWork.Errmsg.Trim());
                                        }
                                        if (tmpds.Tables["tmpTable"].Rows.Count > 0)
                                        {
                                            // Removes the staged lines of this product.
                                            if (!dtWork.ExecuteSQL("delete from productsummertmp where lno='" + EscapeSqlText(tmpHeader3.tranlno.Trim()) + "' and product_id='" + EscapeSqlText(tmpDt.Rows[i]["product_id"].ToString().Trim()) + "'"))
                                            {
                                                SetUserSession("ServerUp", "False");
                                                throw CapturingError.throwErrMsg("修改状态删除明细数据失败！" + ((char)(13)).ToString() + dtWork.Errmsg.Trim());
                                            }
                                        }
                                        else
                                        {
                                            // Removes the productsummer lines of this product when
                                            // nothing is staged.
                                            if (!dtWork.ExecuteSQL("delete from productsummer where lno='" + EscapeSqlText(tmpHeader3.tranlno.Trim()) + "' and product_id='" + EscapeSqlText(tmpDt.Rows[i]["product_id"].ToString().Trim()) + "'"))
                                            {
                                                SetUserSession("ServerUp", "False");
                                                throw CapturingError.throwErrMsg("修改状态删除明细数据失败！" + ((char)(13)).ToString() + dtWork.Errmsg.Trim());
                                            }
                                        }
                                        break;
                                }
                            }
                        }

                        // Success marker for FRMFACBKNO.
                        SetUserSession("ServerUp", "True");
                        break;
                    case "FRMZFBKNO":
                        // FRMZFBKNO runs the same statements as FRMFACBKNO, including the 1T
                        // transstatus on new lines; only the form name differs.
                        ConvertDataTableAndList.SaleManager.tradeHeader tmpHeader4 = ConvertDataTableAndList.ZipClass.BZipDeCompress<ConvertDataTableAndList.SaleManager.tradeHeader>(tZipByte1);

                        // Header rewrite with amount and the audit reset, keyed by tranlno.
                        if (!dtWork.ExecuteSQL("update corptrade set trandate='" + EscapeSqlText(tmpHeader4.trandate.Trim()) + "',tranqty=" + tmpHeader4.tranqty + ",tranamt=" + tmpHeader4.tranamt + ",oasuser_id='" + EscapeSqlText(tmpHeader4.oasuser_id.Trim()) + "',fauditstatus='已提交',fauditdate='1900-01-01',fauditsuser_id='',fauditmemo='',memo1='" + EscapeSqlText(tmpHeader4.memo1.Trim()) + "' where tranlno='" + EscapeSqlText(tmpHeader4.tranlno.Trim()) + "'"))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("修改保存发货表头数据失败！" + ((char)(13)).ToString() + dtWork.Errmsg.Trim());
                        }

                        // Detail lines, read only after the header succeeded.
                        List<ConvertDataTableAndList.SaleManager.TradeDetail> myTradeDetail4 = ConvertDataTableAndList.ZipClass.BZipDeCompress<List<ConvertDataTableAndList.SaleManager.TradeDetail>>(tZipByte2);
                        tmpDt = ConvertDataTableAndList.ConvertTableAndList.ConvertListToDataTable(myTradeDetail4, tTableName);
                        for (int i = 0; i <= tmpDt.Rows.Count - 1; i++)
                        {
                            if (!string.IsNullOrEmpty(tmpDt.Rows[i]["product_id"].ToString().Trim()))
                            {
                                switch (tmpDt.Rows[i]["recnoModel"].ToString().Trim().ToUpper())
                                {
                                    case "A":
                                        // Insert with transstatus 1T, the two company codes from
                                        // the header and disc divided by 100.
                                        if (!dtWork.ExecuteSQL("insert into productsummertmp(transtatus,lno,peigoodlno,trandate,parcompany_id,soncompany_id,stock_id,product_id,tranqty,price,disc) values('1T','" + EscapeSqlText(tmpHeader4.tranlno.Trim()) + "','','" + EscapeSqlText(tmpHeader4.trandate.Trim()) + "','" + EscapeSqlText(tmpHeader4.socompany_id.Trim()) + "','" + EscapeSqlText(tmpHeader4.mdcompany_id.Trim()) + "','" + EscapeSqlText(tmpHeader4.stock_id.Trim()) + "','" + EscapeSqlText(tmpDt.Rows[i]["product_id"].ToString().Trim()) + "'," + tmpDt.Rows[i]["tradeqty"] + "," + tmpDt.Rows[i]["price"] + "," + (decimal.Parse(tmpDt.Rows[i]["disc"].ToString().Trim()) / 100) + ")"))
                                        {
                                            SetUserSession("ServerUp", "False");
                                            throw CapturingError.throwErrMsg("修改状态新增明细数据失败！" + ((char)(13)).ToString() + dtWork.Errmsg.Trim());
                                        }

                                        break;
                                    case "E":
                                        // Staging lookup by lno and product_id.
                                        if (!dtWork.GetDataSet("select product_id from productsummertmp where  lno='" + EscapeSqlText(tmpHeader4.tranlno.Trim()) + "' and   product_id='" + EscapeSqlText(tmpDt.Rows[i]["product_id"].ToString().Trim()) + "'", "tmpTable", ref tmpds))
                                        {
                                            SetUserSession("ServerUp", "False");
                                            throw CapturingError.throwErrMsg("查找数据失败！" + ((char)(13)).ToString() + dtWork.Errmsg.Trim());
                                        }
                                        if (tmpds.Tables["tmpTable"].Rows.Count > 0)
                                        {
                                            // Edit of quantity, price and fraction disc in
                                            // productsummertmp.
                                            if (!dtWork.ExecuteSQL("update productsummertmp set tranqty=" + tmpDt.Rows[i]["tradeqty"] + " , price=" + tmpDt.Rows[i]["price"] + " ,disc=" + (decimal.Parse(tmpDt.Rows[i]["disc"].ToString().Trim()) / 100) + "  where lno='" + EscapeSqlText(tmpHeader4.tranlno.Trim()) + "' and  product_id='" + EscapeSqlText(tmpDt.Rows[i]["product_id"].ToString().Trim()) + "'"))
                                            {
                                                SetUserSession("ServerUp", "False");
                                                throw CapturingError.throwErrMsg("修改状态修改明细数据失败！" + ((char)(13)).ToString() + dtWork.Errmsg.Trim());
                                            }
                                        }
                                        else
                                        {
                                            // Same edit in productsummer when the line is not
                                            // staged.
                                            if (!dtWork.ExecuteSQL("update productsummer set tranqty=" + tmpDt.Rows[i]["tradeqty"] + " , price=" + tmpDt.Rows[i]["price"] + " ,disc=" + (decimal.Parse(tmpDt.Rows[i]["disc"].ToString().Trim()) / 100) + "  where lno='" + EscapeSqlText(tmpHeader4.tranlno.Trim()) + "' and  product_id='" + EscapeSqlText(tmpDt.Rows[i]["product_id"].ToString().Trim()) + "'"))
                                            {
                                                SetUserSession("ServerUp", "False");
                                                throw CapturingError.throwErrMsg("修改状态修改明细数据失败！" + ((char)(13)).ToString() + dtWork.Errmsg.Trim());
                                            }
                                        }
                                        break;
                                    case "D":
                                        // Deletion uses the same two-table choice.
                                        if (!dtWork.GetDataSet("select product_id from productsummertmp where  lno='" + EscapeSqlText(tmpHeader4.tranlno.Trim()) + "' and   product_id='" + EscapeSqlText(tmpDt.Rows[i]["product_id"].ToString().Trim()) + "'", "tmpTable", ref tmpds))
                                        {
                                            SetUserSession("ServerUp", "False");
                                            throw CapturingError.throwErrMsg("查找数据失败！" + ((char)(13)).ToString() + dtWork.Errmsg.Trim());
                                        }
                                        if (tmpds.Tables["tmpTable"].Rows.Count > 0)
                                        {
                                            // Removes the staged lines of this product.
                                            if (!dtWork.ExecuteSQL("delete from productsummertmp where lno='" + EscapeSqlText(tmpHeader4.tranlno.Trim()) + "' and product_id='" + EscapeSqlText(tmpDt.Rows[i]["product_id"].ToString().Trim()) + "'"))
                                            {
                                                SetUserSession("ServerUp", "False");
                                                throw CapturingError.throwErrMsg("修改状态删除明细数据失败！" + ((char)(13)).ToString() + dtWork.Errmsg.Trim());
                                            }
                                        }
                                        else
                                        {
                                            // Removes the productsummer lines of this product.
                                            if (!dtWork.ExecuteSQL("delete from productsummer where lno='" + EscapeSqlText(tmpHeader4.tranlno.Trim()) + "' and product_id='" + EscapeSqlText(tmpDt.Rows[i]["product_id"].ToString().Trim()) + "'"))
                                            {
                                                SetUserSession("ServerUp", "False");
                                                throw CapturingError.throwErrMsg("修改状态删除明细数据失败！" + ((char)(13)).ToString() + dtWork.Errmsg.Trim());
                                            }
                                        }
                                        break;
                                }
                            }
                        }

                        // Success marker for FRMZFBKNO.
                        SetUserSession("ServerUp", "True");
                        break;
                    case "FRMCORPZFNO":
                        // FRMCORPZFNO splits on gmethod the same way as FRMCORPSDNO.
                        ConvertDataTableAndList.SaleManager.tradeHeader tmpHeader5 = ConvertDataTableAndList.ZipClass.BZipDeCompress<ConvertDataTableAndList.SaleManager.tradeHeader>(tZipByte1);
                        // For 系统制单 documents only delivery fields and memo1 change, the audit
                        // state is kept and detail lines are ignored.
                        if (tmpHeader5.gmethod == "系统制单")
                        {
                            // Delivery and mailing fields plus memo1, keyed by tranlno.
                            if (!dtWork.ExecuteSQL("update corptrade set deliperson='" + EscapeSqlText(tmpHeader5.deliperson.Trim()) + "', linktel='" + EscapeSqlText(tmpHeader5.linktel.Trim()) + "',deliaddr='" + EscapeSqlText(tmpHeader5.deliaddr.Trim()) + "',mailingdate='" + EscapeSqlText(tmpHeader5.mailingdate.Trim()) + "',mailingnumber='" + EscapeSqlText(tmpHeader5.mailingnumber.Trim()) + "',mailingname='" + EscapeSqlText(tmpHeader5.mailingname.Trim()) + "',memo1='" + EscapeSqlText(tmpHeader5.memo1.Trim()) + "'  where tranlno='" + EscapeSqlText(tmpHeader5.tranlno.Trim()) + "'"))
                            {
                                SetUserSession("ServerUp", "False");
                                throw CapturingError.throwErrMsg("修改状态保存表头失败！" + ((char)(13)).ToString() + dtWork.Errmsg.Trim());
                            }
                        }
                        else
                        {
                            // The manual header rewrite here covers date, quantity, amount, user,
                            // the audit reset and memo1 but, unlike FRMCORPSDNO, none of the
                            // delivery fields.
                            if (!dtWork.ExecuteSQL("update corptrade set trandate='" + EscapeSqlText(tmpHeader5.trandate.Trim()) + "',tranqty=" + tmpHeader5.tranqty + ",tranamt=" + tmpHeader5.tranamt + ",oasuser_id='" + EscapeSqlText(tmpHeader5.oasuser_id.Trim()) + "',fauditstatus='已提交',fauditdate='1900-01-01',fauditsuser_id='',fauditmemo='',memo1='" + EscapeSqlText(tmpHeader5.memo1.Trim()) + "' where  tranlno='" + EscapeSqlText(tmpHeader5.tranlno.Trim()) + "'"))
                            {
                                SetUserSession("ServerUp", "False");
                                throw CapturingError.throwErrMsg("修改保存发货表头数据失败！" + ((char)(13)).ToString() + dtWork.Errmsg.Trim());
                            }

                            // Lines are read only in the manual path.
                            List<ConvertDataTableAndList.SaleManager.TradeDetail> myTradeDetail5 = ConvertDataTableAndList.ZipClass.BZipDeCompress<List<ConvertDataTableAndList.SaleManager.TradeDetail>>(tZipByte2);
                            tmpDt = ConvertDataTableAndList.ConvertTableAndList.ConvertListToDataTable(myTradeDetail5, tTableName);
                            for (int i = 0; i <= tmpDt.Rows.Count - 1; i++)
                            {
                                if (!string.IsNullOrEmpty(tmpDt.Rows[i]["product_id"].ToString().Trim()))
                                {
                                    switch (tmpDt.Rows[i]["recnoModel"].ToString().Trim().ToUpper())
                                    {
                                        case "A":
                                            // New lines are stored with transstatus ZF, as in
                                            // FRMCORPSDNO, with disc divided by 100.
                                            if (!dtWork.ExecuteSQL("insert into productsummertmp(transtatus,lno,peigoodlno,trandate,parcompany_id,soncompany_id,stock_id,product_id,tranqty,price,disc) values('ZF','" + EscapeSqlText(tmpHeader5.tranlno.Trim()) + "','','" + EscapeSqlText(tmpHeader5.trandate.Trim()) + "','" + EscapeSqlText(tmpHeader5.socompany_id.Trim()) + "','" + EscapeSqlText(tmpHeader5.mdcompany_id.Trim()) + "','" + EscapeSqlText(tmpHeader5.stock_id.Trim()) + "','" + EscapeSqlText(tmpDt.Rows[i]["product_id"].ToString().Trim()) + "'," + tmpDt.Rows[i]["tradeqty"] + "," + tmpDt.Rows[i]["price"] + "," + (decimal.Parse(tmpDt.Rows[i]["disc"].ToString().Trim()) / 100) + ")"))
                                            {
                                                SetUserSession("ServerUp", "False");
                                                throw CapturingError.throwErrMsg("修改状态新增明细数据失败！" + ((char)(13)).ToString() + dtWork.Errmsg.Trim());
                                            }

                                            break;
                                        case "E":
                                            // Staging lookup by lno and product_id.
                                            if (!dtWork.GetDataSet("select product_id from productsummertmp where  lno='" + EscapeSqlText(tmpHeader5.tranlno.Trim()) + "' and   product_id='" + EscapeSqlText(tmpDt.Rows[i]["product_id"].ToString().Trim()) + "'", "tmpTable", ref tmpds))
                                            {
                                                SetUserSession("ServerUp", "False");
                                                throw CapturingError.throwErrMsg("查找数据失败！" + ((char)(13)).ToString() + dtWork.Errmsg.Trim());
                                            }
                                            if (tmpds.Tables["tmpTable"].Rows.Count > 0)
                                            {
                                                // Edit of quantity, price and fraction disc in
                                                // productsummertmp.
                                                if (!dtWork.ExecuteSQL("update productsummertmp set tranqty=" + tmpDt.Rows[i]["tradeqty"] + " , price=" + tmpDt.Rows[i]["price"] + " ,disc=" + (decimal.Parse(tmpDt.Rows[i]["disc"].ToString().Trim()) / 100) + "  where lno='" + EscapeSqlText(tmpHeader5.tranlno.Trim()) + "' and  product_id='" + EscapeSqlText(tmpDt.Rows[i]["product_id"].ToString().Trim()) + "'"))
                                                {
                                                    SetUserSession("ServerUp", "False");
                                                    throw CapturingError.throwErrMsg("修改状态修改明细数据失败！" + ((char)(13)).ToString() + dtWork.Errmsg.Trim());
                                                }
                                            }
                                            else
                                            {
                                                // Same edit in productsummer when the line is not
                                                // staged.
                                                if (!dtWork.ExecuteSQL("update productsummer set tranqty=" + tmpDt.Rows[i]["tradeqty"] + " , price=" + tmpDt.Rows[i]["price"] + " ,disc=" + (decimal.Parse(tmpDt.Rows[i]["disc"].ToString().Trim()) / 100) + "  where lno='" + EscapeSqlText(tmpHeader5.tranlno.Trim()) + "' and  product_id='" + EscapeSqlText(tmpDt.Rows[i]["product_id"].ToString().Trim()) + "'"))
                                                {
                                                    SetUserSession("ServerUp", "False");
                                                    throw CapturingError.throwErrMsg("修改状态修改明细数据失败！" + ((char)(13)).ToString() + dtWork.Errmsg.Trim());
                                                }
                                            }
                                            break;
                                        case "D":
                                            // Deletion uses the same lookup to pick the table.
                                            if (!dtWork.GetDataSet("select product_id from productsummertmp where  lno='" + EscapeSqlText(tmpHeader5.tranlno.Trim()) + "' and   product_id='" + EscapeSqlText(tmpDt.Rows[i]["product_id"].ToString().Trim()) + "'", "tmpTable", ref tmpds))
                                            {
                                                SetUserSession("ServerUp", "False");
                                                throw CapturingError.throwErrMsg("查找数据失败！" + ((char)(13)).ToString() + dtWork.Errmsg.Trim());
                                            }
                                            if (tmpds.Tables["tmpTable"].Rows.Count > 0)
                                            {
                                                // Removes the staged lines of this product.
                                                if (!dtWork.ExecuteSQL("delete from productsummertmp where lno='" + EscapeSqlText(tmpHeader5.tranlno.Trim()) + "' and product_id='" + EscapeSqlText(tmpDt.Rows[i]["product_id"].ToString().Trim()) + "'"))
                                                {
                                                    SetUserSession("ServerUp", "False");
                                                    throw CapturingError.throwErrMsg("修改状态删除明细数据失败！" + ((char)(13)).ToString() + dtWork.Errmsg.Trim());
                                                }
                                            }
                                            else
                                            {
                                                // Removes the productsummer lines of this product.
                                                if (!dtWork.ExecuteSQL("delete from productsummer where lno='" + EscapeSqlText(tmpHeader5.tranlno.Trim()) + "' and product_id='" + EscapeSqlText(tmpDt.Rows[i]["product_id"].ToString().Trim()) + "'"))
                                                {
                                                    SetUserSession("ServerUp", "False");
                                                    throw CapturingError.throwErrMsg("修改状态删除明细数据失败！" + ((char)(13)).ToString() + dtWork.Errmsg.Trim());
                                                }
                                            }
                                            break;
                                    }

                                }
                            }
                        }

                        // Set after both gmethod paths.
                        SetUserSession("ServerUp", "True");
                        break;
                    case "FRMFACINNO":
                        // FRMFACINNO rewrites the corptrade header with amount and then applies
                        // lines with transstatus ZF.
                        ConvertDataTableAndList.SaleManager.tradeHeader tmpHeader8 = ConvertDataTableAndList.ZipClass.BZipDeCompress<ConvertDataTableAndList.SaleManager.tradeHeader>(tZipByte1);
                        // Header update with amount and the audit reset, keyed by tranlno.
                        if (!dtWork.ExecuteSQL("update corptrade set trandate='" + EscapeSqlText(tmpHeader8.trandate.Trim()) + "',tranqty=" + tmpHeader8.tranqty + ",tranamt=" + tmpHeader8.tranamt + ",oasuser_id='" + EscapeSqlText(tmpHeader8.oasuser_id.Trim()) + "',fauditstatus='已提交',fauditdate='1900-01-01',fauditsuser_id='',fauditmemo='',memo1='" + EscapeSqlText(tmpHeader8.memo1.Trim()) + "'  where tranlno='" + EscapeSqlText(tmpHeader8.tranlno.Trim()) + "'"))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("修改保存发货表头数据失败！" + ((char)(13)).ToString() + dtWork.Errmsg.Trim());
                        }

                        // Detail lines, read once the header is saved.
                        List<ConvertDataTableAndList.SaleManager.TradeDetail> myTradeDetail8 = ConvertDataTableAndList.ZipClass.BZipDeCompress<List<ConvertDataTableAndList.SaleManager.TradeDetail>>(tZipByte2);
                        tmpDt = ConvertDataTableAndList.ConvertTableAndList.ConvertListToDataTable(myTradeDetail8, tTableName);
                        for (int i = 0; i <= tmpDt.Rows.Count - 1; i++)
                        {
                            if (!string.IsNullOrEmpty(tmpDt.Rows[i]["product_id"].ToString().Trim()))
                            {
                                switch (tmpDt.Rows[i]["recnoModel"].ToString().Trim().ToUpper())
                                {
                                    case "A":
                                        // Insert with transstatus ZF, parent socompany_id, child
                                        // mdcompany_id, row price and disc divided by 100.
                                        if (!dtWork.ExecuteSQL("insert into productsummertmp(transtatus,lno,peigoodlno,trandate,parcompany_id,soncompany_id,stock_id,product_id,tranqty,price,disc) values('ZF','" + EscapeSqlText(tmpHeader8.tranlno.Trim()) + "','','" + EscapeSqlText(tmpHeader8.trandate.Trim()) + "','" + EscapeSqlText(tmpHeader8.socompany_id.Trim()) + "','" + EscapeSqlText(tmpHeader8.mdcompany_id.Trim()) + "','" + EscapeSqlText(tmpHeader8.stock_id.Trim()) + "','" + EscapeSqlText(tmpDt.Rows[i]["product_id"].ToString().Trim()) + "'," + tmpDt.Rows[i]["tradeqty"] + "," + tmpDt.Rows[i]["price"] + "," + (decimal.Parse(tmpDt.Rows[i]["disc"].ToString().Trim()) / 100) + ")"))
                                        {
                                            SetUserSession("ServerUp", "False");
                                            throw CapturingError.throwErrMsg("修改状态新增明细数据失败！" + ((char)(13)).ToString() + dtWork.Errmsg.Trim());
                                        }
                                        break;
                                    case "E":
                                        // Staging lookup by lno and product_id.
                                        if (!dtWork.GetDataSet("select product_id from productsummertmp where  lno='" + EscapeSqlText(tmpHeader8.tranlno.Trim()) + "' and   product_id='" + EscapeSqlText(tmpDt.Rows[i]["product_id"].ToString().Trim()) + "'", "tmpTable", ref tmpds))
                                        {
                                            SetUserSession("ServerUp", "False");
                                            throw CapturingError.throwErrMsg("查找数据失败！" + ((char)(13)).ToString() + dtWork.Errmsg.Trim());
                                        }
                                        if (tmpds.Tables["tmpTable"].Rows.Count > 0)
                                        {
                                            // Edit of quantity, price and fraction disc in
                                            // productsummertmp.
                                            if (!dtWork.ExecuteSQL("update productsummertmp set tranqty=" + tmpDt.Rows[i]["tradeqty"] + " , price=" + tmpDt.Rows[i]["price"] + " ,disc=" + (decimal.Parse(tmpDt.Rows[i]["disc"].ToString().Trim()) / 100) + "  where lno='" + EscapeSqlText(tmpHeader8.tranlno.Trim()) + "' and  product_id='" + EscapeSqlText(tmpDt.Rows[i]["product_id"].ToString().Trim()) + "'"))
                                            {
                                                SetUserSession("ServerUp", "False");
                                                throw CapturingError.throwErrMsg("修改状态修改明细数据失败！" + ((char)(13)).ToString() + dtWork.Errmsg.Trim());
                                            }
                                        }
                                        else
                                        {
                                            // Same edit in productsummer when the line is not
                                            // staged.
                                            if (!dtWork.ExecuteSQL("update productsummer set tranqty=" + tmpDt.Rows[i]["tradeqty"] + " , price=" + tmpDt.Rows[i]["price"] + " ,disc=" + (decimal.Parse(tmpDt.Rows[i]["disc"].ToString().Trim()) / 100) + "  where lno='" + EscapeSqlText(tmpHeader8.tranlno.Trim()) + "' and  product_id='" + EscapeSqlText(tmpDt.Rows[i]["product_id"].ToString().Trim()) + "'"))
                                            {
                                                SetUserSession("ServerUp", "False");
                                                throw CapturingError.throwErrMsg("修改状态修改明细数据失败！" + ((char)(13)).ToString() + dtWork.Errmsg.Trim());
                                            }
                                        }
                                        break;
                                    case "D":
                                        // Deletion uses the same lookup.
                                        if (!dtWork.GetDataSet("select product_id from productsummertmp where  lno='" + EscapeSqlText(tmpHeader8.tranlno.Trim()) + "' and   product_id='" + EscapeSqlText(tmpDt.Rows[i]["product_id"].ToString().Trim()) + "'", "tmpTable", ref tmpds))
                                        {
                                            SetUserSession("ServerUp", "False");
                                            throw CapturingError.throwErrMsg("查找数据失败！" + ((char)(13)).ToString() + dtWork.Errmsg.Trim());
                                        }
                                        if (tmpds.Tables["tmpTable"].Rows.Count > 0)
                                        {
                                            // Removes the staged lines of this product.
                                            if (!dtWork.ExecuteSQL("delete from productsummertmp where lno='" + EscapeSqlText(tmpHeader8.tranlno.Trim()) + "' and product_id='" + EscapeSqlText(tmpDt.Rows[i]["product_id"].ToString().Trim()) + "'"))
                                            {
                                                SetUserSession("ServerUp", "False");
                                                throw CapturingError.throwErrMsg("修改状态删除明细数据失败！" + ((char)(13)).ToString() + dtWork.Errmsg.Trim());
                                            }
                                        }
                                        else
                                        {
                                            // Removes the productsummer lines of this product.
                                            if (!dtWork.ExecuteSQL("delete from productsummer where lno='" + EscapeSqlText(tmpHeader8.tranlno.Trim()) + "' and product_id='" + EscapeSqlText(tmpDt.Rows[i]["product_id"].ToString().Trim()) + "'"))
                                            {
                                                SetUserSession("ServerUp", "False");
                                                throw CapturingError.throwErrMsg("修改状态删除明细数据失败！" + ((char)(13)).ToString() + dtWork.Errmsg.Trim());
                                            }
                                        }
                                        break;
                                }
                            }
                        }

                        // Success marker for FRMFACINNO.
                        SetUserSession("ServerUp", "True");
                        break;
                    case "FRMCORPDCNO":
                        // FRMCORPDCNO numbers each new line itself instead of taking itemno from
                        // the client.
                        ConvertDataTableAndList.SaleManager.tradeHeader tmpHeader9 = ConvertDataTableAndList.ZipClass.BZipDeCompress<ConvertDataTableAndList.SaleManager.tradeHeader>(tZipByte1);
                        // Header rewrite without the amount column, resetting the audit state.
                        if (!dtWork.ExecuteSQL("update corptrade set trandate='" + EscapeSqlText(tmpHeader9.trandate.Trim()) + "',tranqty=" + tmpHeader9.tranqty + ",oasuser_id='" + EscapeSqlText(tmpHeader9.oasuser_id.Trim()) + "',fauditstatus='已提交',fauditdate='1900-01-01',fauditsuser_id='',fauditmemo='',memo1='" + EscapeSqlText(tmpHeader9.memo1.Trim()) + "' where tranlno='" + EscapeSqlText(tmpHeader9.tranlno.Trim()) + "'"))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("修改保存发货表头数据失败！" + ((char)(13)).ToString() + dtWork.Errmsg.Trim());
                        }

                        // Detail lines, read after the header is saved.
                        List<ConvertDataTableAndList.SaleManager.TradeDetail> myTradeDetail9 = ConvertDataTableAndList.ZipClass.BZipDeCompress<List<ConvertDataTableAndList.SaleManager.TradeDetail>>(tZipByte2);
                        tmpDt = ConvertDataTableAndList.ConvertTableAndList.ConvertListToDataTable(myTradeDetail9, tTableName);
                        // Resets the counter and result text before the highest item number is
                        // read, so values left from earlier code cannot leak in.
                        icode = 0;
                        strcode = "";
                        // Finds the largest itemno already used by this document across both
                        // productsummertmp and productsummer, so new numbers continue after lines
                        // in either table. This ExecuteSQL overload returns the value through
                        // strcode; its boolean result is not checked, and only strcode decides
                        // what follows.
                        dtWork.ExecuteSQL("select MAX(itemno) as aa from (select itemno  from productsummertmp where lno='" + EscapeSqlText(tmpHeader9.tranlno.Trim()) + "' union  select itemno  from productsummer where lno='" + EscapeSqlText(tmpHeader9.tranlno.Trim()) + "')  as a", ref strcode);
                        // An empty result means the document has no lines yet, so icode stays 0
                        // and the first added line becomes item 000010.
                        if (!string.IsNullOrEmpty(strcode))
                        {
                            // Item numbers are a five-digit counter followed by one extra digit;
                            // dropping the last character recovers the counter. Example: a maximum
                            // of 000120 gives 00012, so icode is 12.
                            icode = Convert.ToInt32(strcode.Substring(0, strcode.Length - 1));
                        }
                        for (int i = 0; i <= tmpDt.Rows.Count - 1; i++)
                        {
                            if (!string.IsNullOrEmpty(tmpDt.Rows[i]["product_id"].ToString().Trim()))
                            {
                                switch (tmpDt.Rows[i]["recnoModel"].ToString().Trim().ToUpper())
                                {
                                    case "A":
                                        // The counter advances before use, so after a maximum of
                                        // 000120 the next two added lines get 000130 and 000140.
                                        icode++;
                                        // Inserted with transstatus 0B and 00 as both company
                                        // codes. Price 0 and disc 1 are fixed, and itemno is the
                                        // counter padded to five digits by D5 plus a trailing 0.
                                        if (!dtWork.ExecuteSQL("insert into productsummertmp(transtatus,lno,peigoodlno,trandate,parcompany_id,soncompany_id,stock_id,product_id,tranqty,price,disc,itemno) values('0B','" + EscapeSqlText(tmpHeader9.tranlno.Trim()) + "','','" + EscapeSqlText(tmpHeader9.trandate.Trim()) + "','00','00','" + EscapeSqlText(tmpHeader9.stock_id.Trim()) + "','" + EscapeSqlText(tmpDt.Rows[i]["product_id"].ToString().Trim()) + "'," + tmpDt.Rows[i]["tradeqty"] + ",0,1,'" + icode.ToString("D5") + "0')"))
                                        {
                                            SetUserSession("ServerUp", "False");
                                            throw CapturingError.throwErrMsg("修改状态新增明细数据失败！" + ((char)(13)).ToString() + dtWork.Errmsg.Trim());
                                        }
                                        break;
                                    case "E":
                                        // Edits and deletes still find lines by lno and
                                        // product_id, not by the generated itemno.
                                        if (!dtWork.GetDataSet("select product_id from productsummertmp where  lno='" + EscapeSqlText(tmpHeader9.tranlno.Trim()) + "' and   product_id='" + EscapeSqlText(tmpDt.Rows[i]["product_id"].ToString().Trim()) + "'", "tmpTable", ref tmpds))
                                        {
                                            SetUserSession("ServerUp", "False");
                                            throw CapturingError.throwErrMsg("查找数据失败！" + ((char)(13)).ToString() + dtWork.Errmsg.Trim());
                                        }
                                        if (tmpds.Tables["tmpTable"].Rows.Count > 0)
                                        {
                                            // Only tranqty changes for this form.
                                            if (!dtWork.ExecuteSQL("update productsummertmp set tranqty=" + tmpDt.Rows[i]["tradeqty"] + "  where lno='" + EscapeSqlText(tmpHeader9.tranlno.Trim()) + "' and  product_id='" + EscapeSqlText(tmpDt.Rows[i]["product_id"].ToString().Trim()) + "'"))
                                            {
                                                SetUserSession("ServerUp", "False");
                                                throw CapturingError.throwErrMsg("修改状态修改明细数据失败！" + ((char)(13)).ToString() + dtWork.Errmsg.Trim());
                                            }
                                        }
                                        else
                                        {
                                            // Same quantity change in productsummer when the line
                                            // is not staged.
                                            if (!dtWork.ExecuteSQL("update productsummer set tranqty=" + tmpDt.Rows[i]["tradeqty"] + "  where lno='" + EscapeSqlText(tmpHeader9.tranlno.Trim()) + "' and  product_id='" + EscapeSqlText(tmpDt.Rows[i]["product_id"].ToString().Trim()) + "'"))
                                            {
                                                SetUserSession("ServerUp", "False");
                                                throw CapturingError.throwErrMsg("修改状态修改明细数据失败！" + ((char)(13)).ToString() + dtWork.Errmsg.Trim());
                                            }
                                        }
                                        break;
                                    case "D":
                                        // Deletion uses the same lookup to pick the table.
                                        if (!dtWork.GetDataSet("select product_id from productsummertmp where  lno='" + EscapeSqlText(tmpHeader9.tranlno.Trim()) + "' and   product_id='" + EscapeSqlText(tmpDt.Rows[i]["product_id"].ToString().Trim()) + "'", "tmpTable", ref tmpds))
                                        {
                                            SetUserSession("ServerUp", "False");
                                            throw CapturingError.throwErrMsg("查找数据失败！" + ((char)(13)).ToString() + dtWork.Errmsg.Trim());
                                        }
                                        if (tmpds.Tables["tmpTable"].Rows.Count > 0)
                                        {
                                            // Removes the staged lines of this product; gaps left
                                            // in the numbering are not reused by later additions,
                                            // since the next number comes from the maximum.
                                            if (!dtWork.ExecuteSQL("delete from productsummertmp where lno='" + EscapeSqlText(tmpHeader9.tranlno.Trim()) + "' and product_id='" + EscapeSqlText(tmpDt.Rows[i]["product_id"].ToString().Trim()) + "'"))
                                            {
                                                SetUserSession("ServerUp", "False");
                                                throw CapturingError.throwErrMsg("修改状态删除明细数据失败！" + ((char)(13)).ToString() + dtWork.Errmsg.Trim());
                                            }
                                        }
                                        else
                                        {
                                            // Removes the productsummer lines of this product.
                                            if (!dtWork.ExecuteSQL("delete from productsummer where lno='" + EscapeSqlText(tmpHeader9.tranlno.Trim()) + "' and product_id='" + EscapeSqlText(tmpDt.Rows[i]["product_id"].ToString().Trim()) + "'"))
                                            {
                                                SetUserSession("ServerUp", "False");
                                                throw CapturingError.throwErrMsg("修改状态删除明细数据失败！" + ((char)(13)).ToString() + dtWork.Errmsg.Trim());
                                            }
                                        }
                                        break;
                                }
                            }
                        }

                        // Success marker for FRMCORPDCNO.
                        SetUserSession("ServerUp", "True");
                        break;
                    case "FRMZFINNO":
                        // FRMZFINNO runs the same statements as FRMFACINNO: the full header
                        // rewrite with amount and lines with transstatus ZF.
                        ConvertDataTableAndList.SaleManager.tradeHeader tmpHeader10 = ConvertDataTableAndList.ZipClass.BZipDeCompress<ConvertDataTableAndList.SaleManager.tradeHeader>(tZipByte1);
                        // Header update with amount and the audit reset.
                        if (!dtWork.ExecuteSQL("update corptrade set trandate='" + EscapeSqlText(tmpHeader10.trandate.Trim()) + "',tranqty=" + tmpHeader10.tranqty + ",tranamt=" + tmpHeader10.tranamt + ",oasuser_id='" + EscapeSqlText(tmpHeader10.oasuser_id.Trim()) + "',fauditstatus='已提交',fauditdate='1900-01-01',fauditsuser_id='',fauditmemo='',memo1='" + EscapeSqlText(tmpHeader10.memo1.Trim()) + "' where tranlno='" + EscapeSqlText(tmpHeader10.tranlno.Trim()) + "'"))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("修改保存发货表头数据失败！" + ((char)(13)).ToString() + dtWork.Errmsg.Trim());
                        }

                        // Detail lines, read after the header is saved.
                        List<ConvertDataTableAndList.SaleManager.TradeDetail> myTradeDetail10 = ConvertDataTableAndList.ZipClass.BZipDeCompress<List<ConvertDataTableAndList.SaleManager.TradeDetail>>(tZipByte2);
                        tmpDt = ConvertDataTableAndList.ConvertTableAndList.ConvertListToDataTable(myTradeDetail10, tTableName);
                        for (int i = 0; i <= tmpDt.Rows.Count - 1; i++)
                        {
                            if (!string.IsNullOrEmpty(tmpDt.Rows[i]["product_id"].ToString().Trim()))
                            {
                                switch (tmpDt.Rows[i]["recnoModel"].ToString().Trim().ToUpper())
                                {
                                    case "A":
                                        // Insert with transstatus ZF and disc divided by 100.
                                        if (!dtWork.ExecuteSQL("insert into productsummertmp(transtatus,lno,peigoodlno,trandate,parcompany_id,soncompany_id,stock_id,product_id,tranqty,price,disc) values('ZF','" + EscapeSqlText(tmpHeader10.tranlno.Trim()) + "','','" + EscapeSqlText(tmpHeader10.trandate.Trim()) + "','" + EscapeSqlText(tmpHeader10.socompany_id.Trim()) + "','" + EscapeSqlText(tmpHeader10.mdcompany_id.Trim()) + "','" + EscapeSqlText(tmpHeader10.stock_id.Trim()) + "','" + EscapeSqlText(tmpDt.Rows[i]["product_id"].ToString().Trim()) + "'," + tmpDt.Rows[i]["tradeqty"] + "," + tmpDt.Rows[i]["price"] + "," + (decimal.Parse(tmpDt.Rows[i]["disc"].ToString().Trim()) / 100) + ")"))
                                        {
                                            SetUserSession("ServerUp", "False");
                                            throw CapturingError.throwErrMsg("修改状态新增明细数据失败！" + ((char)(13)).ToString() + dtWork.Errmsg.Trim());
                                        }
                                        break;
                                    case "E":
                                        // Staging lookup by lno and product_id.
                                        if (!dtWork.GetDataSet("select product_id from productsummertmp where  lno='" + EscapeSqlText(tmpHeader10.tranlno.Trim()) + "' and   product_id='" + EscapeSqlText(tmpDt.Rows[i]["product_id"].ToString().Trim()) + "'", "tmpTable", ref tmpds))
                                        {
                                            SetUserSession("ServerUp", "False");
                                            throw CapturingError.throwErrMsg("查找数据失败！" + ((char)(13)).ToString() + dtWork.Errmsg.Trim());
                                        }
                                        if (tmpds.Tables["tmpTable"].Rows.Count > 0)
                                        {
                                            // Edit of quantity, price and fraction disc in
                                            // productsummertmp.
                                            if (!dtWork.ExecuteSQL("update productsummertmp set tranqty=" + tmpDt.Rows[i]["tradeqty"] + " , price=" + tmpDt.Rows[i]["price"] + " ,disc=" + (decimal.Parse(tmpDt.Rows[i]["disc"].ToString().Trim()) / 100) + "  where lno='" + EscapeSqlText(tmpHeader10.tranlno.Trim()) + "' and  product_id='" + EscapeSqlText(tmpDt.Rows[i]["product_id"].ToString().Trim()) + "'"))
                                            {
                                                SetUserSession("ServerUp", "False");
                                                throw CapturingError.throwErrMsg("修改状态修改明细数据失败！" + ((char)(13)).ToString() + dtWork.Errmsg.Trim());
                                            }
                                        }
                                        else
                                        {
                                            // Same edit in productsummer when the line is not
                                            // staged.
                                            if (!dtWork.ExecuteSQL("update productsummer set tranqty=" + tmpDt.Rows[i]["tradeqty"] + " , price=" + tmpDt.Rows[i]["price"] + " ,disc=" + (decimal.Parse(tmpDt.Rows[i]["disc"].ToString().Trim()) / 100) + "  where lno='" + EscapeSqlText(tmpHeader10.tranlno.Trim()) + "' and  product_id='" + EscapeSqlText(tmpDt.Rows[i]["product_id"].ToString().Trim()) + "'"))
                                            {
                                                SetUserSession("ServerUp", "False");
                                                throw CapturingError.throwErrMsg("修改状态修改明细数据失败！" + ((char)(13)).ToString() + dtWork.Errmsg.Trim());
                                            }
                                        }
                                        break;
                                    case "D":
                                        // Deletion uses the same lookup.
                                        if (!dtWork.GetDataSet("select product_id from productsummertmp where  lno='" + EscapeSqlText(tmpHeader10.tranlno.Trim()) + "' and   product_id='" + EscapeSqlText(tmpDt.Rows[i]["product_id"].ToString().Trim()) + "'", "tmpTable", ref tmpds))
                                        {
                                            SetUserSession("ServerUp", "False");
                                            throw CapturingError.throwErrMsg("查找数据失败！" + ((char)(13)).ToString() + dtWork.Errmsg.Trim());
                                        }
                                        if (tmpds.Tables["tmpTable"].Rows.Count > 0)
                                        {
                                            // Removes the staged lines of this product.
                                            if (!dtWork.ExecuteSQL("delete from productsummertmp where lno='" + EscapeSqlText(tmpHeader10.tranlno.Trim()) + "' and product_id='" + EscapeSqlText(tmpDt.Rows[i]["product_id"].ToString().Trim()) + "'"))
                                            {
                                                SetUserSession("ServerUp", "False");
                                                throw CapturingError.throwErrMsg("修改状态删除明细数据失败！" + ((char)(13)).ToString() + dtWork.Errmsg.Trim());
                                            }
                                        }
                                        else
                                        {
                                            // Removes the productsummer lines of this product.
                                            if (!dtWork.ExecuteSQL("delete from productsummer where lno='" + EscapeSqlText(tmpHeader10.tranlno.Trim()) + "' and product_id='" + EscapeSqlText(tmpDt.Rows[i]["product_id"].ToString().Trim()) + "'"))
                                            {
                                                SetUserSession("ServerUp", "False");
                                                throw CapturingError.throwErrMsg("修改状态删除明细数据失败！" + ((char)(13)).ToString() + dtWork.Errmsg.Trim());
                                            }
                                        }
                                        break;
                                }
                            }
                        }

                        // Success marker for FRMZFINNO.
                        SetUserSession("ServerUp", "True");
                        break;
                    case "FRMFACSDNO":
                        // FRMFACSDNO works on companytrade rather than corptrade and also keeps a
                        // per-company price list, tspectset, in step with the added and edited
                        // lines.
                        ConvertDataTableAndList.SaleManager.tradeHeader tmpHeader6 = ConvertDataTableAndList.ZipClass.BZipDeCompress<ConvertDataTableAndList.SaleManager.tradeHeader>(tZipByte1);
                        // Header rewrite in companytrade with amount and the audit reset.
                        if (!dtWork.ExecuteSQL("update companytrade set trandate='" + EscapeSqlText(tmpHeader6.trandate.Trim()) + "',tranqty=" + tmpHeader6.tranqty + ",tranamt=" + tmpHeader6.tranamt + ",oasuser_id='" + EscapeSqlText(tmpHeader6.oasuser_id.Trim()) + "',fauditstatus='已提交',fauditdate='1900-01-01',fauditsuser_id='',fauditmemo='',memo1='" + EscapeSqlText(tmpHeader6.memo1.Trim()) + "' where tranlno='" + EscapeSqlText(tmpHeader6.tranlno.Trim()) + "'"))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("修改保存发货表头数据失败！" + ((char)(13)).ToString() + dtWork.Errmsg.Trim());
                        }

                        // Detail lines, read after the header is saved.
                        List<ConvertDataTableAndList.SaleManager.TradeDetail> myTradeDetail6 = ConvertDataTableAndList.ZipClass.BZipDeCompress<List<ConvertDataTableAndList.SaleManager.TradeDetail>>(tZipByte2);
                        tmpDt = ConvertDataTableAndList.ConvertTableAndList.ConvertListToDataTable(myTradeDetail6, tTableName);
                        for (int i = 0; i <= tmpDt.Rows.Count - 1; i++)
                        {
                            if (!string.IsNullOrEmpty(tmpDt.Rows[i]["product_id"].ToString().Trim()))
                            {
                                switch (tmpDt.Rows[i]["recnoModel"].ToString().Trim().ToUpper())
                                {
                                    case "A":
                                        // New lines get transstatus 1F and disc stored as a
                                        // fraction of 100.
                                        if (!dtWork.ExecuteSQL("insert into productsummertmp(transtatus,lno,peigoodlno,trandate,parcompany_id,soncompany_id,stock_id,product_id,tranqty,price,disc) values('1F','" + EscapeSqlText(tmpHeader6.tranlno.Trim()) + "','','" + EscapeSqlText(tmpHeader6.trandate.Trim()) + "','" + EscapeSqlText(tmpHeader6.socompany_id.Trim()) + "','" + EscapeSqlText(tmpHeader6.mdcompany_id.Trim()) + "','" + EscapeSqlText(tmpHeader6.stock_id.Trim()) + "','" + EscapeSqlText(tmpDt.Rows[i]["product_id"].ToString().Trim()) + "'," + tmpDt.Rows[i]["tradeqty"] + "," + tmpDt.Rows[i]["price"] + "," + (decimal.Parse(tmpDt.Rows[i]["disc"].ToString().Trim()) / 100) + ")"))
                                        {
                                            SetUserSession("ServerUp", "False");
                                            throw CapturingError.throwErrMsg("修改状态新增明细数据失败！" + ((char)(13)).ToString() + dtWork.Errmsg.Trim());
                                        }
                                        // After the insert, the price-list row for the receiving
                                        // company (mdcompany_id) and this product is looked up.
                                        if (!dtWork.GetDataSet("select product_id from tspectset where twocompany_id='" + EscapeSqlText(tmpHeader6.mdcompany_id.Trim()) + "' and  product_id='" + EscapeSqlText(tmpDt.Rows[i]["product_id"].ToString().Trim()) + "'", "tmpTable", ref tmpds))
                                        {
                                            SetUserSession("ServerUp", "False");
                                            throw CapturingError.throwErrMsg("查找数据失败！" + ((char)(13)).ToString() + dtWork.Errmsg.Trim());
                                        }
                                        // An existing price row is updated, otherwise one is
                                        // created. The scale differs between tables: tspectset
                                        // receives disc as sent, so 85 stays 85 there while
                                        // productsummertmp holds 0.85.
                                        if (tmpds.Tables["tmpTable"].Rows.Count > 0)
                                        {
                                            // Overwrites disc and price for every price-list row
                                            // of this company and product.
                                            if (!dtWork.ExecuteSQL("update tspectset set disc=" + tmpDt.Rows[i]["disc"] + ",price=" + tmpDt.Rows[i]["price"] + " where  twocompany_id= '" + EscapeSqlText(tmpHeader6.mdcompany_id.Trim()) + "' and product_id='" + EscapeSqlText(tmpDt.Rows[i]["product_id"].ToString().Trim()) + "'"))
                                            {
                                                SetUserSession("ServerUp", "False");
                                                throw CapturingError.throwErrMsg("更新零售商单价表失败！" + ((char)(13)).ToString() + dtWork.Errmsg.Trim());
                                            }
                                        }
                                        else
                                        {
                                            // New price rows use fixed defaults: sale mode 代销
                                            // (consignment), rate 100, grade 一级 (first level) and
                                            // zeros for the remaining columns.
                                            if (!dtWork.ExecuteSQL("insert into tspectset(twocompany_id,product_id,saleway,arrate,disc,price,pricgrade,askno,ifwinning,winning)  values('" + EscapeSqlText(tmpHeader6.mdcompany_id.Trim()) + "','" + EscapeSqlText(tmpDt.Rows[i]["product_id"].ToString().Trim()) + "','代销',100," + tmpDt.Rows[i]["disc"] + "," + tmpDt.Rows[i]["price"] + ",'一级',0,0,0)"))
                                            {
                                                SetUserSession("ServerUp", "False");
                                                throw CapturingError.throwErrMsg("写入零售商单价表失败！" + ((char)(13)).ToString() + dtWork.Errmsg.Trim());
                                            }
                                        }
                                        break;
                                    case "E":
                                        // Edits first change the line in whichever summary table
                                        // holds it, then update or create the price row in the
                                        // same way as for added lines.
                                        if (!dtWork.GetDataSet("select product_id from productsummertmp where lno='" + EscapeSqlText(tmpHeader6.tranlno.Trim()) + "' and   product_id='" + EscapeSqlText(tmpDt.Rows[i]["product_id"].ToString().Trim()) + "'", "tmpTable", ref tmpds))
                                        {
                                            SetUserSession("ServerUp", "False");
                                            throw CapturingError.throwErrMsg("查找数据失败！" + ((char)(13)).ToString() + dtWork.Errmsg.Trim());
                                        }
                                        if (tmpds.Tables["tmpTable"].Rows.Count > 0)
                                        {
                                            // Edit of quantity, price and fraction disc in
                                            // productsummertmp.
                                            if (!dtWork.ExecuteSQL("update productsummertmp set tranqty=" + tmpDt.Rows[i]["tradeqty"] + " , price=" + tmpDt.Rows[i]["price"] + " ,disc=" + (decimal.Parse(tmpDt.Rows[i]["disc"].ToString().Trim()) / 100) + "  where lno='" + EscapeSqlText(tmpHeader6.tranlno.Trim()) + "' and  product_id='" + EscapeSqlText(tmpDt.Rows[i]["product_id"].ToString().Trim()) + "'"))
                                            {
                                                SetUserSession("ServerUp", "False");
                                                throw CapturingError.throwErrMsg("修改状态修改明细数据失败！" + ((char)(13)).ToString() + dtWork.Errmsg.Trim());
                                            }
                                        }
                                        else
                                        {
                                            // Same edit in productsummer when the line is not
                                            // staged.
                                            if (!dtWork.ExecuteSQL("update productsummer set tranqty=" + tmpDt.Rows[i]["tradeqty"] + " , price=" + tmpDt.Rows[i]["price"] + " ,disc=" + (decimal.Parse(tmpDt.Rows[i]["disc"].ToString().Trim()) / 100) + "  where lno='" + EscapeSqlText(tmpHeader6.tranlno.Trim()) + "' and  product_id='" + EscapeSqlText(tmpDt.Rows[i]["product_id"].ToString().Trim()) + "'"))
                                            {
                                                SetUserSession("ServerUp", "False");
                                                throw CapturingError.throwErrMsg("修改状态修改明细数据失败！" + ((char)(13)).ToString() + dtWork.Errmsg.Trim());
                                            }

                                        }
                                        // This lookup runs after the line update and reuses
                                        // tmpTable; the count read next is taken as the tspectset
                                        // result.
                                        if (!dtWork.GetDataSet("select product_id from tspectset where twocompany_id='" + EscapeSqlText(tmpHeader6.mdcompany_id.Trim()) + "' and  product_id='" + EscapeSqlText(tmpDt.Rows[i]["product_id"].ToString().Trim()) + "'", "tmpTable", ref tmpds))
                                        {
                                            SetUserSession("ServerUp", "False");
                                            throw CapturingError.throwErrMsg("查找数据失败！" + ((char)(13)).ToString() + dtWork.Errmsg.Trim());
                                        }
                                        if (tmpds.Tables["tmpTable"].Rows.Count > 0)
                                        {
                                            // Updates the existing price row with the edited disc,
                                            // unscaled, and price.
                                            if (!dtWork.ExecuteSQL("update tspectset set disc=" + tmpDt.Rows[i]["disc"] + ",price=" + tmpDt.Rows[i]["price"] + " where  twocompany_id= '" + EscapeSqlText(tmpHeader6.mdcompany_id.Trim()) + "' and product_id='" + EscapeSqlText(tmpDt.Rows[i]["product_id"].ToString().Trim()) + "'"))
                                            {
                                                SetUserSession("ServerUp", "False");
                                                throw CapturingError.throwErrMsg("更新零售商单价表失败！" + ((char)(13)).ToString() + dtWork.Errmsg.Trim());
                                            }
                                        }
                                        else
                                        {
                                            // Creates the price row with the same defaults as for
                                            // added lines.
                                            if (!dtWork.ExecuteSQL("insert into tspectset(twocompany_id,product_id,saleway,arrate,disc,price,pricgrade,askno,ifwinning,winning)  values('" + EscapeSqlText(tmpHeader6.mdcompany_id.Trim()) + "','" + EscapeSqlText(tmpDt.Rows[i]["product_id"].ToString().Trim()) + "','代销',100," + tmpDt.Rows[i]["disc"] + "," + tmpDt.Rows[i]["price"] + ",'一级',0,0,0)"))
                                            {
                                                SetUserSession("ServerUp", "False");
                                                throw CapturingError.throwErrMsg("写入零售商单价表失败！" + ((char)(13)).ToString() + dtWork.Errmsg.Trim());
                                            }
                                        }
                                        break;
                                    case "D":
                                        // Deleted lines leave the price list untouched; only the
                                        // summary row is removed.
                                        if (!dtWork.GetDataSet("select product_id from productsummertmp where lno='" + EscapeSqlText(tmpHeader6.tranlno.Trim()) + "' and   product_id='" + EscapeSqlText(tmpDt.Rows[i]["product_id"].ToString().Trim()) + "'", "tmpTable", ref tmpds))
                                        {
                                            SetUserSession("ServerUp", "False");
                                            throw CapturingError.throwErrMsg("查找数据失败！" + ((char)(13)).ToString() + dtWork.Errmsg.Trim());
                                        }
                                        if (tmpds.Tables["tmpTable"].Rows.Count > 0)
                                        {
                                            // Removes the staged lines of this product.
                                            if (!dtWork.ExecuteSQL("delete from productsummertmp where lno='" + EscapeSqlText(tmpHeader6.tranlno.Trim()) + "' and product_id='" + EscapeSqlText(tmpDt.Rows[i]["product_id"].ToString().Trim()) + "'"))
                                            {
                                                SetUserSession("ServerUp", "False");
                                                throw CapturingError.throwErrMsg("修改状态删除明细数据失败！" + ((char)(13)).ToString() + dtWork.Errmsg.Trim());
                                            }
                                        }
                                        else
                                        {
                                            // Removes the productsummer lines of this product.
                                            if (!dtWork.ExecuteSQL("delete from productsummer where lno='" + EscapeSqlText(tmpHeader6.tranlno.Trim()) + "' and product_id='" + EscapeSqlText(tmpDt.Rows[i]["product_id"].ToString().Trim()) + "'"))
                                            {
                                                SetUserSession("ServerUp", "False");
                                                throw CapturingError.throwErrMsg("修改状态删除明细数据失败！" + ((char)(13)).ToString() + dtWork.Errmsg.Trim());
                                            }
                                        }
                                        break;
                                }
                            }
                        }

                        // Success marker for FRMFACSDNO.
                        SetUserSession("ServerUp", "True");
                        break;
                    case "FRMRETABKNO":
                        // FRMRETABKNO also writes to companytrade but has no price-list upkeep;
                        // new lines get transstatus 2T.
                        ConvertDataTableAndList.SaleManager.tradeHeader tmpHeader7 = ConvertDataTableAndList.ZipClass.BZipDeCompress<ConvertDataTableAndList.SaleManager.tradeHeader>(tZipByte1);
                        // Header rewrite with amount and the audit reset, keyed by tranlno.
                        if (!dtWork.ExecuteSQL("update companytrade set trandate='" + EscapeSqlText(tmpHeader7.trandate.Trim()) + "',tranqty=" + tmpHeader7.tranqty + ",tranamt=" + tmpHeader7.tranamt + ",oasuser_id='" + EscapeSqlText(tmpHeader7.oasuser_id.Trim()) + "',fauditstatus='已提交',fauditdate='1900-01-01',fauditsuser_id='',fauditmemo='',memo1='" + EscapeSqlText(tmpHeader7.memo1.Trim()) + "' where tranlno='" + EscapeSqlText(tmpHeader7.tranlno.Trim()) + "'"))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("修改保存发货表头数据失败！" + ((char)(13)).ToString() + dtWork.Errmsg.Trim());
                        }

                        // Detail lines, read after the header is saved.
                        List<ConvertDataTableAndList.SaleManager.TradeDetail> myTradeDetail7 = ConvertDataTableAndList.ZipClass.BZipDeCompress<List<ConvertDataTableAndList.SaleManager.TradeDetail>>(tZipByte2);
                        tmpDt = ConvertDataTableAndList.ConvertTableAndList.ConvertListToDataTable(myTradeDetail7, tTableName);
                        for (int i = 0; i <= tmpDt.Rows.Count - 1; i++)
                        {
                            if (!string.IsNullOrEmpty(tmpDt.Rows[i]["product_id"].ToString().Trim()))
                            {
                                switch (tmpDt.Rows[i]["recnoModel"].ToString().Trim().ToUpper())
                                {
                                    case "A":
                                        // Insert with transstatus 2T, the two company codes from
                                        // the header and disc divided by 100.
                                        if (!dtWork.ExecuteSQL("insert into productsummertmp(transtatus,lno,peigoodlno,trandate,parcompany_id,soncompany_id,stock_id,product_id,tranqty,price,disc) values('2T','" + EscapeSqlText(tmpHeader7.tranlno.Trim()) + "','','" + EscapeSqlText(tmpHeader7.trandate.Trim()) + "','" + EscapeSqlText(tmpHeader7.socompany_id.Trim()) + "','" + EscapeSqlText(tmpHeader7.mdcompany_id.Trim()) + "','" + EscapeSqlText(tmpHeader7.stock_id.Trim()) + "','" + EscapeSqlText(tmpDt.Rows[i]["product_id"].ToString().Trim()) + "'," + tmpDt.Rows[i]["tradeqty"] + "," + tmpDt.Rows[i]["price"] + "," + (decimal.Parse(tmpDt.Rows[i]["disc"].ToString().Trim()) / 100) + ")"))
                                        {
                                            SetUserSession("ServerUp", "False");
                                            throw CapturingError.throwErrMsg("修改状态新增明细数据失败！" + ((char)(13)).ToString() + dtWork.Errmsg.Trim());
                                        }
                                        break;
                                    case "E":
                                        // Staging lookup by lno and product_id.
                                        if (!dtWork.GetDataSet("select product_id from productsummertmp where  lno='" + EscapeSqlText(tmpHeader7.tranlno.Trim()) + "' and   product_id='" + EscapeSqlText(tmpDt.Rows[i]["product_id"].ToString().Trim()) + "'", "tmpTable", ref tmpds))
                                        {
                                            SetUserSession("ServerUp", "False");
                                            throw CapturingError.throwErrMsg("查找数据失败！" + ((char)(13)).ToString() + dtWork.Errmsg.Trim());
                                        }
                                        if (tmpds.Tables["tmpTable"].Rows.Count > 0)
                                        {
                                            // Edit of quantity, price and fraction disc in
                                            // productsummertmp.
                                            if (!dtWork.ExecuteSQL("update productsummertmp set tranqty=" + tmpDt.Rows[i]["tradeqty"] + " , price=" + tmpDt.Rows[i]["price"] + " ,disc=" + (decimal.Parse(tmpDt.Rows[i]["disc"].ToString().Trim()) / 100) + "  where lno='" + EscapeSqlText(tmpHeader7.tranlno.Trim()) + "' and  product_id='" + EscapeSqlText(tmpDt.Rows[i]["product_id"].ToString().Trim()) + "'"))
                                            {
                                                SetUserSession("ServerUp", "False");
                                                throw CapturingError.throwErrMsg("修改状态新增明细数据失败！" + ((char)(13)).ToString() + dtWork.Errmsg.Trim());
                                            }
                                        }
                                        else
                                        {
                                            // Same edit in productsummer when the line is not
                                            // staged.
                                            if (!dtWork.ExecuteSQL("update productsummer set tranqty=" + tmpDt.Rows[i]["tradeqty"] + " , price=" + tmpDt.Rows[i]["price"] + " ,disc=" + (decimal.Parse(tmpDt.Rows[i]["disc"].ToString().Trim()) / 100) + "  where lno='" + EscapeSqlText(tmpHeader7.tranlno.Trim()) + "' and  product_id='" + EscapeSqlText(tmpDt.Rows[i]["product_id"].ToString().Trim()) + "'"))
                                            {
                                                SetUserSession("ServerUp", "False");
                                                throw CapturingError.throwErrMsg("修改状态新增明细数据失败！" + ((char)(13)).ToString() + dtWork.Errmsg.Trim());
                                            }

                                        }
                                        break;
                                    case "D":
                                        // Deletion uses the same lookup.
                                        if (!dtWork.GetDataSet("select product_id from productsummertmp where  lno='" + EscapeSqlText(tmpHeader7.tranlno.Trim()) + "' and   product_id='" + EscapeSqlText(tmpDt.Rows[i]["product_id"].ToString().Trim()) + "'", "tmpTable", ref tmpds))
                                        {
                                            SetUserSession("ServerUp", "False");
                                            throw CapturingError.throwErrMsg("查找数据失败！" + ((char)(13)).ToString() + dtWork.Errmsg.Trim());
                                        }
                                        if (tmpds.Tables["tmpTable"].Rows.Count > 0)
                                        {
                                            // Removes the staged lines of this product.
                                            if (!dtWork.ExecuteSQL("delete from productsummertmp where lno='" + EscapeSqlText(tmpHeader7.tranlno.Trim()) + "' and product_id='" + EscapeSqlText(tmpDt.Rows[i]["product_id"].ToString().Trim()) + "'"))
                                            {
                                                SetUserSession("ServerUp", "False");
                                                throw CapturingError.throwErrMsg("修改状态删除明细数据失败！" + ((char)(13)).ToString() + dtWork.Errmsg.Trim());
                                            }
                                        }
                                        else
                                        {
                                            // Removes the productsummer lines of this product.
                                            if (!dtWork.ExecuteSQL("delete from productsummer where lno='" + EscapeSqlText(tmpHeader7.tranlno.Trim()) + "' and product_id='" + EscapeSqlText(tmpDt.Rows[i]["product_id"].ToString().Trim()) + "'"))
                                            {
                                                SetUserSession("ServerUp", "False");
                                                throw CapturingError.throwErrMsg("修改状态删除明细数据失败！" + ((char)(13)).ToString() + dtWork.Errmsg.Trim());
                                            }
                                        }
                                        break;
                                }
                            }
                        }

                        // Success marker for FRMRETABKNO.
                        SetUserSession("ServerUp", "True");
                        break;

                    case "FRMCORPPDNO":
                        // FRMCORPPDNO edits a count document: the pdno header keyed by pdlno and
                        // its pd lines, with no staging table involved.
                        ConvertDataTableAndList.SaleManager.PdNo mPdNo=ConvertDataTableAndList.ZipClass.BZipDeCompress<ConvertDataTableAndList.SaleManager.PdNo>(tZipByte1);
                        // Writes the count date, the three totals and the counting user, and
                        // resets audit status, date and auditor; unlike the trade forms,
                        // fauditmemo is not cleared.
                        if (!dtWork.ExecuteSQL("update pdno set pddate='" + EscapeSqlText(mPdNo.pddate.Trim()) + "',tpdqty=" + mPdNo.tpdqty + ",tchekqty=" + mPdNo.tchekqty + ",tsubqty=" + mPdNo.tsubqty + ",pdsuser_id='" + EscapeSqlText(mPdNo.pdsuser_id.Trim()) + "',fauditstatus='已提交',fauditdate='1900-01-01',fauditsuser_id='',memo1='" + EscapeSqlText(mPdNo.memo1.Trim()) + "' where pdlno='" + EscapeSqlText(mPdNo.pdlno.Trim()) + "'"))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("修改保存发货表头数据失败！" + ((char)(13)).ToString() + dtWork.Errmsg.Trim());
                        }

                        // Lines are Pd records; tZipByte2 is read only after the header succeeded.
                        List<ConvertDataTableAndList.SaleManager.Pd> myPdlist=ConvertDataTableAndList.ZipClass.BZipDeCompress<List<ConvertDataTableAndList.SaleManager.Pd>>(tZipByte2);
                        // The shared Format call below reads product_id, pdqty, chekqty, subqty,
                        // itemno and recid by name, so the table must contain all of them even
                        // when a template uses only some.
                        tmpDt=ConvertDataTableAndList.ConvertTableAndList.ConvertListToDataTable(myPdlist,tTableName);
                        
                        // Unlike the other forms, this loop picks an SQL template per row and then
                        // runs one shared Format call.
                        foreach(DataRow item in tmpDt.Rows)
                        {
                            if (!string.IsNullOrEmpty(item["product_id"].ToString().Trim()))
                            {
                                // Clearing strcode for each row stops the template of an earlier
                                // row from running again for a row with an unknown flag.
                                strcode = "";
                                switch (item["recnoModel"].ToString().Trim().ToUpper())
                                {
                                    case "A":
                                        icode++;
                                        // Placeholders map to the Format arguments below: {0}
                                        // pdlno, {1} product_id, {2} pdqty, {3} chekqty, {4}
                                        // subqty, {5} itemno; quantities are unquoted.
                                        strcode = "insert into pd(pdlno,product_id,pdqty,chekqty,subqty,itemno) values('{0}','{1}',{2},{3},{4},'{5}')";
                                        break;
                                    case "E":
                                        // Edits match on pdlno and product_id, so every line of
                                        // that product in this count gets the same three
                                        // quantities.
                                        strcode = "update pd set pdqty = {2},chekqty={3},subqty={4} where pdlno='{0}' and product_id='{1}'";
                                        break;
                                    case "D":
                                        // Deletes address a single line by its recid ({6}) alone.
                                        strcode = "delete from pd where recid={6}";
                                        break;
                                }
                                // A row with an unknown flag leaves strcode empty, and the
                                // short-circuit skips execution. string.Format ignores arguments a
                                // template does not use, so all seven are always passed. Example:
                                // an E row for product P1 with pdqty 10, chekqty 8 and subqty 2
                                // becomes an update setting 10, 8 and 2 where pdlno and product_id
                                // match.
                                if (strcode != "" && !dtWork.ExecuteSQL(string.Format(strcode, EscapeSqlText(mPdNo.pdlno.Trim()), EscapeSqlText(item["product_id"].ToString()), item["pdqty"], item["chekqty"], item["subqty"], EscapeSqlText(item["itemno"].ToString()), item["recid"])))
                                {
                                    SetUserSession("ServerUp", "False");
                                    throw CapturingError.throwErrMsg("修改状态新增明细数据失败！" + ((char)(13)).ToString() + dtWork.Errmsg.Trim());
                                }
                            }
                        }

                            // Success marker for FRMCORPPDNO.
                            SetUserSession("ServerUp", "True");
                            break;
                    case "FRMAGEPDNO":
                        // FRMAGEPDNO has the same shape as FRMCORPPDNO for the apno header and ap
                        // lines, but builds each statement inline.
                        ConvertDataTableAndList.SaleManager.Apno mAp = ConvertDataTableAndList.ZipClass.BZipDeCompress<ConvertDataTableAndList.SaleManager.Apno>(tZipByte1);
                        // Header keyed by aplno, with apdate, the three totals, the user and the
                        // audit reset; fauditmemo is left as it is.
                        if (!dtWork.ExecuteSQL("update apno set apdate='" + EscapeSqlText(mAp.apdate.Trim()) + "',tpdqty=" + mAp.tpdqty + ",tchekqty=" + mAp.tchekqty + ",tsubqty=" + mAp.tsubqty + ",pdsuser_id='" + EscapeSqlText(mAp.pdsuser_id.Trim()) + "',fauditstatus='已提交',fauditdate='1900-01-01',fauditsuser_id='',memo1='" + EscapeSqlText(mAp.memo1.Trim()) + "' where aplno='" + EscapeSqlText(mAp.aplno.Trim()) + "'"))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("修改保存发货表头数据失败！" + ((char)(13)).ToString() + dtWork.Errmsg.Trim());
                        }

                        // Lines are Ap records, read after the header is saved.
                        List<ConvertDataTableAndList.SaleManager.Ap> myAplist = ConvertDataTableAndList.ZipClass.BZipDeCompress<List<ConvertDataTableAndList.SaleManager.Ap>>(tZipByte2);
                        tmpDt = ConvertDataTableAndList.ConvertTableAndList.ConvertListToDataTable(myAplist, tTableName);
                        for (int i = 0; i <= tmpDt.Rows.Count - 1; i++)
                        {
                            if (!string.IsNullOrEmpty(tmpDt.Rows[i]["product_id"].ToString().Trim()))
                            {
                                switch (tmpDt.Rows[i]["recnoModel"].ToString().Trim().ToUpper())
                                {
                                    case "A":
                                        // New ap lines carry the three quantities but no itemno.
                                        if (!dtWork.ExecuteSQL("insert into ap(aplno,product_id,pdqty,chekqty,subqty) values('" + EscapeSqlText(mAp.aplno.Trim()) + "','" + EscapeSqlText(tmpDt.Rows[i]["product_id"].ToString().Trim()) + "'," + tmpDt.Rows[i]["pdqty"] + "," + tmpDt.Rows[i]["chekqty"] + "," + tmpDt.Rows[i]["subqty"] + ")"))
                                        {
                                            SetUserSession("ServerUp", "False");
                                            throw CapturingError.throwErrMsg("修改状态新增明细数据失败！" + ((char)(13)).ToString() + dtWork.Errmsg.Trim());
                                        }
                                        break;
                                    case "E":
                                        // No staging table is involved: edits go straight to ap,
                                        // matched by aplno and product_id, so every line of that
                                        // product gets the new quantities.
                                        if (!dtWork.ExecuteSQL("update ap set pdqty=" + tmpDt.Rows[i]["pdqty"] + " ,chekqty=" + tmpDt.Rows[i]["chekqty"] + " , subqty=" + tmpDt.Rows[i]["subqty"] + " where aplno='" + EscapeSqlText(mAp.aplno.Trim()) + "' and   product_id='" + EscapeSqlText(tmpDt.Rows[i]["product_id"].ToString().Trim()) + "'"))
                                        {
                                            SetUserSession("ServerUp", "False");
                                            throw CapturingError.throwErrMsg("修改状态修改明细数据失败！" + ((char)(13)).ToString() + dtWork.Errmsg.Trim());
                                        }

                                        break;
                                    case "D":
                                        // Deletes every ap line of this product on the document.
                                        if (!dtWork.ExecuteSQL("delete from ap where aplno='" + EscapeSqlText(mAp.aplno.Trim()) + "' and product_id='" + EscapeSqlText(tmpDt.Rows[i]["product_id"].ToString().Trim()) + "'"))
                                        {
                                            SetUserSession("ServerUp", "False");
                                            throw CapturingError.throwErrMsg("修改状态删除明细数据失败！" + ((char)(13)).ToString() + dtWork.Errmsg.Trim());
                                        }
                                        break;
                                }
                            }
                        }

                        // Success marker for FRMAGEPDNO.
                        SetUserSession("ServerUp", "True");
                        break;

                    case "FRMALLOTS":

                        // FRMALLOTS edits a transfer document: the allots header and its
                        // allotdetail lines.
                        ConvertDataTableAndList.SaleManager.allots mAllots = ConvertDataTableAndList.ZipClass.BZipDeCompress<ConvertDataTableAndList.SaleManager.allots>(tZipByte1);
                        // tokqty is set from tallotqty, so after an edit the confirmed total
                        // equals the requested total; the outgoing and incoming stocks may change
                        // too.
                        if (!dtWork.ExecuteSQL("update allots set allotdate='" + EscapeSqlText(mAllots.allotdate.Trim()) + "',outstock_id='" + EscapeSqlText(mAllots.outstock_id.Trim()) + "',instock_id='" + EscapeSqlText(mAllots.instock_id.Trim()) + "',tallotqty=" + mAllots.tallotqty + ",tokqty=" + mAllots.tallotqty + ",allotsuser_id='" + EscapeSqlText(mAllots.allotsuser_id.Trim()) + "',fauditstatus='已提交',fauditdate='1900-01-01',fauditsuser_id='',memo1='" + EscapeSqlText(mAllots.memo1.Trim()) + "' where  allotlno='" + EscapeSqlText(mAllots.allotlno.Trim()) + "'"))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("更新总公司调拨表头失败！" + ((char)(13)).ToString() + dtWork.Errmsg.Trim());
                        }

                        // Transfer lines, read after the header is saved.
                        List<ConvertDataTableAndList.SaleManager.allotdetail> mallotDetail = ConvertDataTableAndList.ZipClass.BZipDeCompress<List<ConvertDataTableAndList.SaleManager.allotdetail>>(tZipByte2);
                        tmpDt = ConvertDataTableAndList.ConvertTableAndList.ConvertListToDataTable(mallotDetail, tTableName);
                        for (int i = 0; i <= tmpDt.Rows.Count - 1; i++)
                        {
                            if (!string.IsNullOrEmpty(tmpDt.Rows[i]["product_id"].ToString().Trim()))
                            {
                                switch (tmpDt.Rows[i]["recnoModel"].ToString().Trim().ToUpper())
                                {
                                    case "A":
                                        icode++;
                                        // Added lines copy allotqty into okqty as well: a line of
                                        // 12 is stored with allotqty 12 and okqty 12. itemno comes
                                        // from the row.
                                        if (!dtWork.ExecuteSQL("insert into allotdetail(allotlno,product_id,allotqty,okqty,itemno) values('" + EscapeSqlText(mAllots.allotlno.Trim()) + "','" + EscapeSqlText(tmpDt.Rows[i]["product_id"].ToString().Trim()) + "'," + tmpDt.Rows[i]["allotqty"] + "," + tmpDt.Rows[i]["allotqty"] + ",'" + EscapeSqlText(tmpDt.Rows[i]["itemno"].ToString().Trim()) + "')"))
                                        {
                                            SetUserSession("ServerUp", "False");
                                            throw CapturingError.throwErrMsg("新增总公司调拨明细失败！" + ((char)(13)).ToString() + dtWork.Errmsg.Trim());
                                        }
                                        break;
                                    case "E":
                                        // Edits reset okqty to the new allotqty for every line of
                                        // that product in the transfer.
                                        if (!dtWork.ExecuteSQL("update allotdetail set allotqty=" + tmpDt.Rows[i]["allotqty"] + ", okqty=" + tmpDt.Rows[i]["allotqty"] + "  where allotlno='" + EscapeSqlText(mAllots.allotlno.Trim()) + "' and   product_id='" + EscapeSqlText(tmpDt.Rows[i]["product_id"].ToString().Trim()) + "'"))
                                        {
                                            SetUserSession("ServerUp", "False");
                                            throw CapturingError.throwErrMsg("更新总公司调拨明细失败！" + ((char)(13)).ToString() + dtWork.Errmsg.Trim());
                                        }
                                        break;
                                    case "D":
                                        // Deletes every allotdetail line of this product on the
                                        // transfer.
                                        if (!dtWork.ExecuteSQL("delete from allotdetail where allotlno='" + EscapeSqlText(mAllots.allotlno.Trim()) + "' and product_id='" + EscapeSqlText(tmpDt.Rows[i]["product_id"].ToString().Trim()) + "'"))
                                        {
                                            SetUserSession("ServerUp", "False");
                                            throw CapturingError.throwErrMsg("删除总公司调拨明细失败！" + ((char)(13)).ToString() + dtWork.Errmsg.Trim());
                                        }
                                        break;
                                }
                            }
                        }

                        // Success marker for FRMALLOTS.
                        SetUserSession("ServerUp", "True");
                        break;
                    case "FRMSKUSTOCKINITPLACEDTS":
                        // FRMSKUSTOCKINITPLACEDTS sets the shelf location (skuplace) of one
                        // product in one stock; no detail list is read.
                        ConvertDataTableAndList.StockManager.StockInitPlace mStockPlace = ConvertDataTableAndList.ZipClass.BZipDeCompress<ConvertDataTableAndList.StockManager.StockInitPlace>(tZipByte1);
                        // Queries into a table named after the form; no earlier query in this
                        // branch uses tmpds, so Tables[0] below is this result.
                        if (!dtWork.GetDataSet("select skuplace from corpstorage where stock_id='" + EscapeSqlText(mStockPlace.stock_id.Trim()) + "' and product_id='" + EscapeSqlText(mStockPlace.product_id.Trim()) + "'", tTableName, ref tmpds))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("查询失败！" + ((char)(13)).ToString() + dtWork.Errmsg.Trim());
                        }
                        // A missing corpstorage row is an error, not a reason to insert one; the
                        // message names the stock and the product.
                        if (tmpds.Tables[0].Rows.Count <= 0)
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("仓库[" + mStockPlace.stock_id.Trim() + "],物料[" + mStockPlace.product_id.Trim() + "],不存在！" + ((char)(13)).ToString() + dtWork.Errmsg.Trim());
                        }
                        // Overwrites skuplace for the stock and product pair that was just
                        // confirmed to exist.
                        if (!dtWork.ExecuteSQL("update corpstorage set skuplace='" + EscapeSqlText(mStockPlace.skuplace.Trim()) + "' where  stock_id='" + EscapeSqlText(mStockPlace.stock_id.Trim()) + "' and product_id='" + EscapeSqlText(mStockPlace.product_id.Trim()) + "'"))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("更新架位失败！" + ((char)(13)).ToString() + dtWork.Errmsg.Trim());
                        }
                        // Success marker for the shelf-location edit.
                        SetUserSession("ServerUp", "True");
                        break;
                    case "FRMSALESMAINTAINEDITSTATUS":
                        // Changes only the operation status of one repair order.
                        ConvertDataTableAndList.SaleManager.salesMaintion mSalesMaintion = ConvertDataTableAndList.ZipClass.BZipDeCompress<ConvertDataTableAndList.SaleManager.salesMaintion>(tZipByte1);
                        // The new Opstatus is taken from the payload's memo member, not from its
                        // Opstatus member; Saleslno selects the order.
                        string sql1 = string.Format("update salesMaintion set Opstatus='{0}' where SaleslNo='{1}'", EscapeSqlText(mSalesMaintion.memo), EscapeSqlText(mSalesMaintion.Saleslno));
                        if (!dtWork.ExecuteSQL(sql1))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("保存新增的售服维修单明细失败！" + ((char)(13)).ToString() + dtWork.Errmsg.Trim());
                        }

                        // Success marker for the status edit.
                        SetUserSession("ServerUp", "True");
                        break;
                    case "FRMSALESMAINTAINEDIT":
                        ConvertDataTableAndList.SaleManager.salesMaintion mSalesMaintions = ConvertDataTableAndList.ZipClass.BZipDeCompress<ConvertDataTableAndList.SaleManager.salesMaintion>(tZipByte1);//售后维修单头
                        // Header template for the repair order: {3} and {13} are unquoted because
                        // they receive the two mailing quantities as numbers, and {17}, the order
                        // number, is the only key.
                        string ss1 = "update salesMaintion set Company_id='{0}',Mailingnumber='{1}',Mailingname='{2}',Mailingqty={3},ReceiveDate='{4}',ConfirmDate='{5}',"
                        + "Completedate='{6}',IsOrder='{7}',sendAddress='{8}',sendPerson='{9}',PersonLink='{10}',sendMailingnumber='{11}',sendMailingname='{12}',sendMailingqty={13},"
                        +"SendDate='{14}',memo='{15}',Opstatus='{16}' "
                        + "where SaleslNo='{17}'";
                        // Arguments follow placeholder order 0 to 17; text values pass through
                        // EscapeSqlText and the two quantities through ToString. Adding a column
                        // means adding a placeholder and an argument at the same position.
                        string sql2 =string.Format(ss1,EscapeSqlText(mSalesMaintions.Company_id),EscapeSqlText(mSalesMaintions.Mailingnumber),EscapeSqlText(mSalesMaintions.Mailingname),mSalesMaintions.Mailingqty.ToString(),EscapeSqlText(mSalesMaintions.ReceiveDate),EscapeSqlText(mSalesMaintions.ConfirmDate),EscapeSqlText(mSalesMaintions.Completedate),EscapeSqlText(mSalesMaintions.IsOrder),EscapeSqlText(mSalesMaintions.sendAddress),EscapeSqlText(mSalesMaintions.sendPerson),EscapeSqlText(mSalesMaintions.PersonLink),EscapeSqlText(mSalesMaintions.sendMailingnumber),EscapeSqlText(mSalesMaintions.sendMailingname),mSalesMaintions.sendMailingqty.ToString(),EscapeSqlText(mSalesMaintions.SendDate),EscapeSqlText(mSalesMaintions.memo),EscapeSqlText(mSalesMaintions.Opstatus),EscapeSqlText(mSalesMaintions.Saleslno));
                        if (!dtWork.ExecuteSQL(sql2))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("保存售服维修单表头失败！" + ((char)(13)).ToString() + dtWork.Errmsg.Trim());//提示信息：保存保存修改后的售服维修单表头失败
                        }


                        // Initial detail lines of the repair order, read after the header is
                        // saved.
                        List<ConvertDataTableAndList.SaleManager.salesMaintiondetialstart> myDetailstart = ConvertDataTableAndList.ZipClass.BZipDeCompress<List<ConvertDataTableAndList.SaleManager.salesMaintiondetialstart>>(tZipByte2);//售后维修单初始明细表
                        tmpDt = ConvertDataTableAndList.ConvertTableAndList.ConvertListToDataTable(myDetailstart, tTableName);//售后维修单初始明细表中的值取出
                        // Every row is saved: this form has no recnoModel and no empty-key skip,
                        // and lines missing from the list are never deleted.
                        for (int i = 0; i < tmpDt.Rows.Count; i++)
                        {
                            // A detail line is identified by order number plus MouldNo.
                            string sql5 = "select recid from salesMaintionDetailStart where Saleslno='" + EscapeSqlText(mSalesMaintions.Saleslno) + "' and  MouldNo='" + EscapeSqlText(tmpDt.Rows[i]["MouldNo"].ToString().Trim()) + "'";
                            // The lookup writes into a table named after the form and Tables[0] is
                            // read next; this is the only table this branch puts into tmpds.
                            if (!dtWork.GetDataSet(sql5, tTableName, ref tmpds))
                            {
                                SetUserSession("ServerUp", "False");
                                throw CapturingError.throwErrMsg("查询失败！" + ((char)(13)).ToString() + dtWork.Errmsg.Trim());
                            }
                            // An existing line is updated, otherwise a new one is inserted, which
                            // makes the save an upsert per MouldNo.
                            if (tmpds.Tables[0].Rows.Count > 0)
                            {
                                // Placeholders are not in column order: {0} is MouldNo and {5} the
                                // order number in the WHERE clause, the others carry values; {1},
                                // {2} and {8} are unquoted.
                                string sql3 = "update salesMaintionDetailStart set peigoodqty={1},oksendqty={2},memo='{3}',itemno='{4}',OrderType='{6}',LastSendDate='{7}',isLastDate='{8}' where Saleslno='{5}' and MouldNo='{0}'";
                                // Arguments are given in placeholder order 0 to 8; peigoodqty,
                                // oksendqty and isLastDate go in as raw text.
                                sql3 = string.Format(sql3, EscapeSqlText(tmpDt.Rows[i]["MouldNo"].ToString().Trim()), tmpDt.Rows[i]["peigoodqty"].ToString(), tmpDt.Rows[i]["oksendqty"].ToString(), EscapeSqlText(tmpDt.Rows[i]["memo"].ToString().Trim()), EscapeSqlText(tmpDt.Rows[i]["itemno"].ToString().Trim()),EscapeSqlText(mSalesMaintions.Saleslno),EscapeSqlText(tmpDt.Rows[i]["OrderType"].ToString().Trim()),EscapeSqlText(tmpDt.Rows[i]["LastSendDate"].ToString()),tmpDt.Rows[i]["isLastDate"].ToString());
                                if (!dtWork.ExecuteSQL(sql3))
                                {
                                    SetUserSession("ServerUp", "False");
                                    throw CapturingError.throwErrMsg("保存售服维修单明细失败！" + ((char)(13)).ToString() + dtWork.Errmsg.Trim());//提示信息：保存保存修改后的售服维修单初始明细失败
                                }
                            }
                            else
                            {
                                // The insert leaves out isLastDate, so that column is not set for
                                // a newly added line.
                                string sql4 = "insert into salesMaintionDetailStart(Saleslno,MouldNo,peigoodqty,oksendqty,memo,itemno,OrderType,LastSendDate)  values('{0}','{1}',{2},{3},'{4}','{5}','{6}','{7}')";
                                // Arguments follow placeholders 0 to 7, order number first.
                                sql4 = string.Format(sql4,EscapeSqlText(mSalesMaintions.Saleslno), EscapeSqlText(tmpDt.Rows[i]["MouldNo"].ToString().Trim()), tmpDt.Rows[i]["peigoodqty"].ToString(), tmpDt.Rows[i]["oksendqty"].ToString(), EscapeSqlText(tmpDt.Rows[i]["memo"].ToString().Trim()), EscapeSqlText(tmpDt.Rows[i]["itemno"].ToString().Trim()), EscapeSqlText(tmpDt.Rows[i]["OrderType"].ToString().Trim()), EscapeSqlText(tmpDt.Rows[i]["LastSendDate"].ToString().Trim()));
                                if (!dtWork.ExecuteSQL(sql4))
                                {
                                    SetUserSession("ServerUp", "False");
                                    throw CapturingError.throwErrMsg("保存新增的售服维修单明细失败！" + ((char)(13)).ToString() + dtWork.Errmsg.Trim());//提示信息：保存新增的售服维修单明细失败
                                }
                            }
                        }

                        // Success marker for the full repair-order edit.
                        SetUserSession("ServerUp", "True");
                        break;
                    case "FRMSALESMAINTAINOPERATION":
                        // FRMSALESMAINTAINOPERATION applies the repair results: header fields of
                        // the order and each detail line's outcome.
                        ConvertDataTableAndList.SaleManager.salesMaintion mSalesMaintionOP = ConvertDataTableAndList.ZipClass.BZipDeCompress<ConvertDataTableAndList.SaleManager.salesMaintion>(tZipByte1);
                        // The header row is matched by both recid and Saleslno, so a payload whose
                        // recid and order number disagree updates no row.
                        if (!dtWork.ExecuteSQL("update salesMaintion set Opstatus='" + EscapeSqlText(mSalesMaintionOP.Opstatus.Trim()) + "',isOrder='" + EscapeSqlText(mSalesMaintionOP.IsOrder) + "', sendAddress='" + EscapeSqlText(mSalesMaintionOP.sendAddress.Trim()) + "',sendPerson='" + mSalesMaintionOP.sendPerson.Trim()
                            + "', PersonLink='" + EscapeSqlText(mSalesMaintionOP.PersonLink.Trim()) + "',sendMailingnumber='" + EscapeSqlText(mSalesMaintionOP.sendMailingnumber.Trim()) + "', sendMailingname='" + EscapeSqlText(mSalesMaintionOP.sendMailingname.Trim()) + "',sendMailingqty='" + mSalesMaintionOP.sendMailingqty
                            + "', SendDate='" + EscapeSqlText(mSalesMaintionOP.SendDate.Trim()) + "', memo='" + EscapeSqlText(mSalesMaintionOP.memo.Trim()) + "',company_id='" + EscapeSqlText(mSalesMaintionOP.Company_id.Trim()) + "'  where recid='" + mSalesMaintionOP.Recid + "' and Saleslno='" + EscapeSqlText(mSalesMaintionOP.Saleslno.Trim()) + "'"))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("售后维修单修改失败！" + ((char)(13)).ToString() + dtWork.Errmsg.Trim());
                        }


                        // Repair detail lines, read after the header update succeeded.
                        List<ConvertDataTableAndList.SaleManager.salesMaintiondetail> myMaintionList = ConvertDataTableAndList.ZipClass.BZipDeCompress<List<ConvertDataTableAndList.SaleManager.salesMaintiondetail>>(tZipByte2);
                        tmpDt = ConvertDataTableAndList.ConvertTableAndList.ConvertListToDataTable(myMaintionList, tTableName);
                        // Each listed line is updated as given; this form has no add or delete
                        // flags.
                        for (int i = 0; i < tmpDt.Rows.Count; i++)
                        {
                            // isLastDate is parsed as a boolean and written as 1 or 0, so 'True'
                            // becomes 1; text bool.Parse cannot read throws and rolls the whole
                            // save back. The line is matched by recid, order number, mouldNo and
                            // itemno together.
                            if (!dtWork.ExecuteSQL("update salesMaintionDetail set Opstatus='" + EscapeSqlText(tmpDt.Rows[i]["opstatus"].ToString()) + "',MainTainDept='" + EscapeSqlText(tmpDt.Rows[i]["MainTainDept"].ToString()) + "',"
                               + "  question='" + EscapeSqlText(tmpDt.Rows[i]["question"].ToString()) + "', Result='" + EscapeSqlText(tmpDt.Rows[i]["Result"].ToString()) + "' , feePrice=" + tmpDt.Rows[i]["feePrice"] + ",isableM='" + EscapeSqlText(tmpDt.Rows[i]["isableM"].ToString()) + "',"
                               + "  completedate='" + EscapeSqlText(tmpDt.Rows[i]["completedate"].ToString()) + "', memo='" + EscapeSqlText(tmpDt.Rows[i]["memo"].ToString()) + "' ,product_id='" + EscapeSqlText(tmpDt.Rows[i]["product_id"].ToString()) + "', isLastDate= "+(bool.Parse(tmpDt.Rows[i]["isLastDate"].ToString().Trim())?1:0)+"   where recid=" + tmpDt.Rows[i]["recid"] + " and Saleslno='" + EscapeSqlText(tmpDt.Rows[i]["Saleslno"].ToString()) + "' and mouldNo='" + EscapeSqlText(tmpDt.Rows[i]["mouldNo"].ToString()) + "' and itemno='" + EscapeSqlText(tmpDt.Rows[i]["itemno"].ToString()) + "'"))
                            {
                                SetUserSession("ServerUp", "False");
                                throw CapturingError.throwErrMsg("售后维修单修改失败！" + ((char)(13)).ToString() + dtWork.Errmsg.Trim());
                            }
                        }

                        // No ServerUp update on success here, and likewise in the two branches
                        // below.
                        break;
                    case "FRMSALESMAINTAINDETAILEDIT":
                        // FRMSALESMAINTAINDETAILEDIT links one repair line to an order number
                        // (orderslno); only tZipByte1 is read.
                        ConvertDataTableAndList.SaleManager.salesMaintiondetail mSalesMaintionORder = ConvertDataTableAndList.ZipClass.BZipDeCompress<ConvertDataTableAndList.SaleManager.salesMaintiondetail>(tZipByte1);
                        // The line is matched by recid, Saleslno and MouldNo, and only orderslno
                        // changes.
                        if (!dtWork.ExecuteSQL("update salesMaintionDetail set orderslno='" + EscapeSqlText(mSalesMaintionORder.orderslno.Trim()) + "'  where recid=" + mSalesMaintionORder.Recid + " and Saleslno='" + EscapeSqlText(mSalesMaintionORder.Saleslno.Trim()) + "' and mouldNo='" + EscapeSqlText(mSalesMaintionORder.MouldNo.Trim()) + "'"))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("售后维修单修改失败！" + ((char)(13)).ToString() + dtWork.Errmsg.Trim());
                        }
                        break;
                    case "SALESMAINTIONSENDMAILING": //售后维修单快递明细编辑
                        ConvertDataTableAndList.SaleManager.salesMaintion mSalesMaintionSendMailings = ConvertDataTableAndList.ZipClass.BZipDeCompress<ConvertDataTableAndList.SaleManager.salesMaintion>(tZipByte1);
                        // Only the return-shipment fields change, for every row carrying the given
                        // Saleslno.
                        if (!dtWork.ExecuteSQL("update salesMaintion set sendMailingnumber='" + EscapeSqlText(mSalesMaintionSendMailings.sendMailingnumber.Trim()) +  "',sendMailingname='" + EscapeSqlText(mSalesMaintionSendMailings.sendMailingname.Trim())
                            + "',sendMailingqty='" + mSalesMaintionSendMailings.sendMailingqty
                            + "', SendDate='" + EscapeSqlText(mSalesMaintionSendMailings.SendDate.Trim()) + "' where  Saleslno='" + EscapeSqlText(mSalesMaintionSendMailings.Saleslno.Trim()) + "'"))
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("售后维修单修改失败！" + ((char)(13)).ToString() + dtWork.Errmsg.Trim());
                        }
                        break;

                    // Any form name not listed above fails; the throw still passes through the
                    // catch, so the open transaction is rolled back.
                    default:
                        SetUserSession("ServerUp", "False");
                        // The message names the unknown form as received, before trimming and
                        // upper-casing.
                        throw CapturingError.throwErrMsg(tTableName + "不存在.");
                }
                // Reached only when the chosen branch finished without throwing; all statements of
                // this call become permanent together.
                dtWork.Commit();
            }
            catch (Exception ex)
            {
                // Undoes every statement of this call. The catch takes every exception, including
                // parse, conversion and decompression errors and the CapturingError throws above,
                // so no partial save survives.
                dtWork.Rollback();
                // Repeats the False flag for errors that did not set it themselves, such as a
                // parse failure.
                SetUserSession("ServerUp", "False");
                // Only the trimmed message of the caught exception is passed to throwErrMsg, and
                // the object that call returns is thrown, so the client receives the message text
                // but not the original exception.
                throw CapturingError.throwErrMsg(ex.Message.Trim());
            }
        }
    }
}
