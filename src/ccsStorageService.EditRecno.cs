/*
 * Applies an edit of an already saved document as one web-service call, with every statement
 * inside a single dtWork transaction. The form name picks a switch case. Each case decompresses a
 * header object from the first byte array with ZipClass.BZipDeCompress and updates that header
 * row; most cases then decode a detail list from the second array and apply each row by its
 * recnoModel flag (A inserts, E updates, D deletes). Any failure sets the session value ServerUp
 * to "False" and throws, and the catch block rolls back and rethrows the message. A case that
 * finishes sets ServerUp to "True", and Commit follows the switch.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Web;
using System.Web.Services;
using System.Web.UI;
using ConvertDataTableAndList;
using System.Linq;

namespace priteTor
{
    public partial class ccsStorageService : System.Web.Services.WebService
    {
        #region 状态修改处理

        /// <summary>
        /// 修改注册单
        /// </summary>
        [WebMethod]
        public void EditRecno(string pUserLoginId, string tFrmName, byte[] tZipByte1, byte[] tZipByte2)
        {
            // A true result from checkUserLoginTime is treated as an expired login, and the call
            // stops with the expiry text plus dtWork.Errmsg. This check runs before the try block
            // and before BeginTransaction. The catch block and its Rollback are therefore not
            // involved, and nothing has been sent to the database yet.
            if (checkUserLoginTime(pUserLoginId))
            {
                // ServerUp is a session value that this method sets to "False" before every throw
                // and to "True" only when a case has finished all of its writes. Setting it here
                // keeps an expired-login failure consistent with every other failure path.
                SetUserSession("ServerUp", "False");
                // CapturingError.throwErrMsg returns the exception object that is thrown. The
                // message joins the fixed text and the trimmed dtWork.Errmsg with a newline
                // character, so the database layer's last error text travels with the login
                // message.
                throw CapturingError.throwErrMsg("用户登录已过期，请重新登录" + '\n' + dtWork.Errmsg.Trim());
            }
            try
            {
                // ds is shared by every existence lookup in the chosen case. Each GetDataSet call
                // names its result table (tmpTable in the trade cases, the form name in the
                // shelf-place case), and the row count read right after decides which table the
                // next statement targets.
                DataSet ds = new DataSet();
                // tTable starts as an empty table named after the form. The cases that handle
                // detail rows replace it with the table built from the decompressed second byte
                // array; the two audit cases and the shelf-place case never read it.
                DataTable tTable = new DataTable(tFrmName);
                // MaxItemno is a numeric item counter and MaxItemno1 holds the raw text of the
                // largest stored item number. The FRMCORPDCNO case resets both, seeds the counter
                // from the database and writes the incremented counter into each row it adds.
                int MaxItemno = 0;//取得项次
                string MaxItemno1 = "";
                // The transaction opens inside the try, so every statement issued by any case is
                // committed together after the switch or rolled back together by the catch block.
                // A failure on the last detail row also undoes the header update made at the start
                // of the case.
                dtWork.BeginTransaction();
                // The form name is upper-cased and trimmed before matching, so " frmcorpinno"
                // selects the FRMCORPINNO case. Case labels are compared exactly as written. A
                // name that matches no label falls to default, which throws and so rolls back the
                // still empty transaction.
                switch (tFrmName.ToUpper().Trim())
                {
                    // FRMCORPINNO re-submits a corptrade document. The header row for tranlno is
                    // updated first, and the detail rows are applied only if that update succeeds;
                    // rows added in this case are tagged with transtatus 'ZR'.
                    case "FRMCORPINNO":
                        {
                            #region 修改入库单

                            // The first byte array is decompressed straight into a tradeHeader.
                            // Its tranlno identifies the corptrade row and every detail row
                            // written for this document, and its company, stock and user fields
                            // are copied into the SQL below. Each text field is trimmed and run
                            // through EscapeSql before it is placed between quotes; a null field
                            // would make Trim throw, and the catch turns that into a rollback.
                            ConvertDataTableAndList.SaleManager.tradeHeader _tradeHeader = ConvertDataTableAndList.ZipClass.BZipDeCompress<ConvertDataTableAndList.SaleManager.tradeHeader>(tZipByte1);
                            // The header update stamps today's date in yyyy-MM-dd form as both
                            // trandate and fauditdate. It resets fauditstatus to 已提交 and blanks
                            // the auditor id and audit memo, so an edited document returns to the
                            // submitted state. tranqty and tranamt are appended unquoted as their
                            // plain text. If ExecuteSQL reports failure, the else branch throws
                            // and no detail row is touched.
                            if (
                                dtWork.ExecuteSQL(
                                    "update corptrade set trandate='" + DateTime.Now.ToString("yyyy-MM-dd") + "',tranqty=" +
                                    _tradeHeader.tranqty + ",tranamt=" + _tradeHeader.tranamt + ",oasuser_id='" +
                                    EscapeSql(_tradeHeader.oasuser_id.Trim()) + "',fauditstatus='已提交',fauditdate='" +
                                    DateTime.Now.ToString("yyyy-MM-dd") + "',fauditsuser_id='',fauditmemo='',memo1='" +
                                    EscapeSql(_tradeHeader.memo1.Trim()) + "' where tranlno='" + EscapeSql(_tradeHeader.tranlno.Trim()) + "'"))
                            {
                                #region 明细处理

                                // This case decodes the second byte array as a list of
                                // ConvertTableAndList.Item and builds the table with
                                // ConvertOleListToDataTable, while the other trade cases use
                                // TradeDetail and ConvertListToDataTable. The loop below still
                                // reads product_id, recnoModel, tradeqty, price, disc, itemno,
                                // fileno and po by column name, so the produced table must carry
                                // those columns.
                                tTable =
                                    ConvertDataTableAndList.ConvertTableAndList.ConvertOleListToDataTable(
                                        ConvertDataTableAndList.ZipClass.BZipDeCompress<List<ConvertDataTableAndList.ConvertTableAndList.Item>>(
                                            tZipByte2),
                                        tFrmName);
                                // Rows are handled in list order, one lookup or statement at a
                                // time. An empty list skips the loop entirely, and the case still
                                // succeeds after the header update.
                                for (int i = 0; i <= tTable.Rows.Count - 1; i++)
                                {
                                    // Rows whose product_id is empty or blank after trimming are
                                    // skipped without error. A DBNull value also becomes an empty
                                    // string through ToString, so a row with no product is ignored
                                    // rather than failing.
                                    if (!string.IsNullOrEmpty(tTable.Rows[i]["product_id"].ToString().Trim()))
                                    {
                                        // recnoModel is trimmed and upper-cased, so 'a' behaves as
                                        // 'A'. Any value other than A, E or D, including an empty
                                        // one, matches no case, and that row is left alone without
                                        // any SQL.
                                        switch (tTable.Rows[i]["recnoModel"].ToString().Trim().ToUpper())
                                        {
                                            // An added row goes only into productsummertmp, never
                                            // straight into productsummer. Its trandate is today's
                                            // date and peigoodlno is an empty string. itemno,
                                            // fileno and po are copied from the row as trimmed,
                                            // escaped text, while tradeqty, price and disc are
                                            // appended unquoted; disc is written as the row holds
                                            // it, with no scaling.
                                            case "A":
                                                if (
                                                    !dtWork.ExecuteSQL(
                                                        "insert into productsummertmp(transtatus,lno,peigoodlno,trandate,parcompany_id,soncompany_id,stock_id,product_id,tranqty,price,disc,itemno,fileno,po) values('ZR','" +
                                                        EscapeSql(_tradeHeader.tranlno.Trim()) + "','','" +
                                                        DateTime.Now.ToString("yyyy-MM-dd") + "','" +
                                                        EscapeSql(_tradeHeader.socompany_id.Trim()) + "','" +
                                                        EscapeSql(_tradeHeader.mdcompany_id.Trim()) + "','" +
                                                        EscapeSql(_tradeHeader.stock_id.Trim()) + "','" +
                                                        EscapeSql(tTable.Rows[i]["product_id"].ToString().Trim()) + "'," +
                                                        tTable.Rows[i]["tradeqty"] + "," +
                                                        tTable.Rows[i]["price"] + "," + tTable.Rows[i]["disc"] +
                                                        ",'" + EscapeSql(tTable.Rows[i]["itemno"].ToString().Trim()) +
                                                        "','" + EscapeSql(tTable.Rows[i]["fileno"].ToString().Trim()) + "','" +
                                                        EscapeSql(tTable.Rows[i]["po"].ToString().Trim()) + "')"))
                                                {
                                                    // A failed insert stops the whole edit. The throw
                                                    // reaches the catch block, which also discards the
                                                    // header update already sent in this transaction.
                                                    SetUserSession("ServerUp", "False");
                                                    throw
                                                        CapturingError.throwErrMsg("新增状态保存明细失败！" +
                                                                                   '\n' +
                                                                                   dtWork.Errmsg.Trim());
                                                }
                                                break;
                                            // For an edit, the code first asks whether this
                                            // product already has a row in productsummertmp for
                                            // the same lno. The answer picks which of the two
                                            // tables receives the new quantity, so a product row
                                            // is editable whichever of the two tables holds it.
                                            case "E":
                                                // The lookup is keyed only on lno and product_id. If
                                                // one document holds the same product on several
                                                // rows, the update or delete that follows affects
                                                // every matching row, not only the one being edited.
                                                if (
                                                    !dtWork.GetDataSet(
                                                        "select product_id from productsummertmp where  lno='" +
                                                        EscapeSql(_tradeHeader.tranlno.Trim()) + "' and   product_id='" +
                                                        EscapeSql(tTable.Rows[i]["product_id"].ToString().Trim()) + "'", "tmpTable"
                                                        , ref ds))
                                                {
                                                    // A failed lookup cannot tell which table to update,
                                                    // so the edit is abandoned and rolled back rather
                                                    // than guessed.
                                                    SetUserSession("ServerUp", "False");
                                                    throw
                                                        CapturingError.throwErrMsg("查找数据失败！" +
                                                                                   '\n' +
                                                                                   dtWork.Errmsg.Trim());
                                                }
                                                // No matching row in productsummertmp means the
                                                // product's row is taken to be in productsummer, so
                                                // that table is updated; otherwise the temporary row
                                                // is updated. Only tranqty and today's trandate
                                                // change in this case, and the row's price and disc
                                                // are not written on edit.
                                                if (ds.Tables["tmpTable"].Rows.Count == 0)
                                                {
                                                    if (
                                                        !dtWork.ExecuteSQL(
                                                            "update productsummer set tranqty=" + tTable.Rows[i]["tradeqty"] +
                                                            " ,trandate='" + DateTime.Now.ToString("yyyy-MM-dd") +
                                                            "'  where lno='" + EscapeSql(_tradeHeader.tranlno.Trim()) +
                                                            "' and  product_id='" +
                                                            EscapeSql(tTable.Rows[i]["product_id"].ToString().Trim()) + "'"))
                                                    {
                                                        SetUserSession("ServerUp", "False");
                                                        throw
                                                            CapturingError.throwErrMsg("修改状态修改明细失败！" +
                                                                                       '\n' +
                                                                                       dtWork.Errmsg.Trim());
                                                    }
                                                }
                                                else
                                                {
                                                    // This branch covers a product whose row is still in
                                                    // productsummertmp, for example one added by an
                                                    // earlier edit of the same document. It receives the
                                                    // same tranqty and trandate values as the
                                                    // productsummer branch.
                                                    if (
                                                        !dtWork.ExecuteSQL(
                                                            "update productsummertmp set tranqty=" + tTable.Rows[i]["tradeqty"] +
                                                            " ,trandate='" + DateTime.Now.ToString("yyyy-MM-dd") +
                                                            "'  where lno='" + EscapeSql(_tradeHeader.tranlno.Trim()) +
                                                            "' and  product_id='" +
                                                            EscapeSql(tTable.Rows[i]["product_id"].ToString().Trim()) + "'"))
                                                    {
                                                        SetUserSession("ServerUp", "False");
                                                        throw
                                                            CapturingError.throwErrMsg("修改状态修改明细失败！" +
                                                                                       '\n' +
                                                                                       dtWork.Errmsg.Trim());
                                                    }
                                                }
                                                break;
                                            // Deletion uses the same two-table lookup. A row found
                                            // in productsummertmp is deleted there, otherwise the
                                            // delete runs against productsummer, so only one table
                                            // is touched for each detail row.
                                            case "D":
                                                if (
                                                    !dtWork.GetDataSet(
                                                        "select product_id from productsummertmp where  lno='" +
                                                        EscapeSql(_tradeHeader.tranlno.Trim()) + "' and   product_id='" +
                                                        EscapeSql(tTable.Rows[i]["product_id"].ToString().Trim()) + "'", "tmpTable"
                                                        , ref ds))
                                                {
                                                    SetUserSession("ServerUp", "False");
                                                    throw
                                                        CapturingError.throwErrMsg("查找数据失败！" +
                                                                                   '\n' +
                                                                                   dtWork.Errmsg.Trim());
                                                }
                                                // This test is the reverse of the edit branch above
                                                // (non-zero here, zero there), but the effect is the
                                                // same: the temporary table is used whenever it
                                                // holds the product.
                                                if (ds.Tables["tmpTable"].Rows.Count != 0)
                                                {
                                                    if (
                                                        !dtWork.ExecuteSQL(
                                                            "delete from productsummertmp where lno='" +
                                                            EscapeSql(_tradeHeader.tranlno.Trim()) + "' and product_id='" +
                                                            EscapeSql(tTable.Rows[i]["product_id"].ToString().Trim()) + "'"))
                                                    {
                                                        SetUserSession("ServerUp", "False");
                                                        throw
                                                            CapturingError.throwErrMsg("修改状态删除明细失败！" +
                                                                                       '\n' +
                                                                                       dtWork.Errmsg.Trim());
                                                    }
                                                }
                                                else
                                                {
                                                    // The fallback delete matches lno and product_id in
                                                    // productsummer. Like the other deletes, it removes
                                                    // every row of this document that carries the
                                                    // product.
                                                    if (
                                                        !dtWork.ExecuteSQL(
                                                            "delete from productsummer where lno='" +
                                                            EscapeSql(_tradeHeader.tranlno.Trim()) + "' and product_id='" +
                                                            EscapeSql(tTable.Rows[i]["product_id"].ToString().Trim()) + "'"))
                                                    {
                                                        SetUserSession("ServerUp", "False");
                                                        throw
                                                            CapturingError.throwErrMsg("修改状态删除明细失败！" +
                                                                                       '\n' +
                                                                                       dtWork.Errmsg.Trim());
                                                    }
                                                }
                                                break;
                                        }
                                    }
                                }
                                #endregion

                                // ServerUp becomes "True" only after the header and every detail
                                // row have succeeded. The Commit after the switch is what makes
                                // these writes permanent.
                                SetUserSession("ServerUp", "True");
                            }
                            else
                            {
                                // Reached when the header update reports failure. Throwing here
                                // lands in the catch block, which rolls back the transaction and
                                // rethrows the message together with dtWork.Errmsg.
                                SetUserSession("ServerUp", "False");
                                throw CapturingError.throwErrMsg("修改状态保存表头失败！" + '\n' +
                                                                 dtWork.Errmsg.Trim());
                            }

                            #endregion
                        }
                        break;
                    // FRMCORPINNOVERFIFY must be sent exactly as spelled in the label. It approves
                    // a corptrade document, or cancels its approval, through stored procedures
                    // using the code 'ZR'. No detail bytes are read in this case.
                    case "FRMCORPINNOVERFIFY":
                        {
                            #region 修改入库单审核

                            // Only the header is decompressed. Its fauditstatus carries the
                            // requested action and is compared below with the status currently
                            // stored for the same tranlno.
                            ConvertDataTableAndList.SaleManager.tradeHeader _tradeHeader = ConvertDataTableAndList.ZipClass.BZipDeCompress<ConvertDataTableAndList.SaleManager.tradeHeader>(tZipByte1);
                            // _fauditstatus receives the stored status read by the next query. It
                            // starts as an empty string, which matches neither 审核通过 nor 已提交 in the
                            // guards below.
                            string _fauditstatus = "";

                            // This ExecuteSQL overload takes a ref string and is used here to read
                            // a single value, the current fauditstatus of the document. A false
                            // return stops the case with a database-error message before any
                            // procedure runs.
                            if (dtWork.ExecuteSQL("select fauditstatus from corptrade where tranlno = '" + EscapeSql(_tradeHeader.tranlno.Trim()) + "'", ref _fauditstatus) == false)
                            {
                                SetUserSession("ServerUp", "False");
                                throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                            }

                            // A requested status of exactly 审核通过 after trimming means approve. Any
                            // other requested value, including an empty one, takes the cancel
                            // branch.
                            if (_tradeHeader.fauditstatus.Trim() == "审核通过")
                            {
                                // A second approval is refused. If the stored status already
                                // equals 审核通过, the call fails with a message saying another user
                                // has approved the document, and the rollback leaves the database
                                // as it was.
                                if (_fauditstatus.Trim() == "审核通过")
                                {
                                    SetUserSession("ServerUp", "False");
                                    throw CapturingError.throwErrMsg("该单已被其他用户审核通过！");
                                }
                                // P_CorpRefFaudit receives the code 'ZR', the document number, the
                                // requested status, mdcompany_id, oasuser_id and memo1, all as
                                // quoted, escaped strings; what it changes is decided inside the
                                // procedure. Its error text is appended without Trim, unlike most
                                // messages in this method.
                                if (
                                    !dtWork.ExecuteSQL("exec P_CorpRefFaudit 'ZR', '" + EscapeSql(_tradeHeader.tranlno.Trim()) + "','" +
                                                       EscapeSql(_tradeHeader.fauditstatus.Trim()) + "','" +
                                                       EscapeSql(_tradeHeader.mdcompany_id.Trim()) + "','" +
                                                       EscapeSql(_tradeHeader.oasuser_id.Trim()) + "','" +
                                                       EscapeSql(_tradeHeader.memo1.Trim()) + "'"))
                                {
                                    SetUserSession("ServerUp", "False");
                                    throw CapturingError.throwErrMsg("总公司入库审核失败！" + '\n' +
                                                                     dtWork.Errmsg);
                                }
                            }
                            else
                            {
                                // Cancelling is refused while the stored status is 已提交, with a
                                // message saying the document has not been approved yet. Any other
                                // stored value, an empty one included, lets the cancel proceed.
                                if (_fauditstatus.Trim() == "已提交")
                                {
                                    SetUserSession("ServerUp", "False");
                                    throw CapturingError.throwErrMsg("该单还未作审核通过！");
                                }
                                // P_CorpRefCancel gets the same arguments as the approval call,
                                // except the requested status: the code 'ZR', tranlno,
                                // mdcompany_id, oasuser_id and memo1.
                                if (
                                    !dtWork.ExecuteSQL("exec P_CorpRefCancel 'ZR', '" + EscapeSql(_tradeHeader.tranlno.Trim()) + "','" +
                                                       EscapeSql(_tradeHeader.mdcompany_id.Trim()) + "','" +
                                                       EscapeSql(_tradeHeader.oasuser_id.Trim()) + "','" +
                                                       EscapeSql(_tradeHeader.memo1.Trim()) + "'"))
                                {
                                    SetUserSession("ServerUp", "False");
                                    throw CapturingError.throwErrMsg("总公司入库审核取消失败！" + '\n' +
                                                                     dtWork.Errmsg);
                                }
                            }
                            // Both branches end here on success, so ServerUp is "True" whether an
                            // approval or a cancellation was run.
                            SetUserSession("ServerUp", "True");
                            #endregion
                        }
                        break;
                    // FRMCORPOUTNO follows FRMCORPINNO step for step against corptrade, with two
                    // differences. The detail list is decoded as SaleManager.TradeDetail through
                    // ConvertListToDataTable, and added rows are tagged '0T' instead of 'ZR'.
                    case "FRMCORPOUTNO":
                        {
                            #region 修改出库单

                            // Header decompression comes first; at this point nothing has been
                            // written to the database by this call.
                            ConvertDataTableAndList.SaleManager.tradeHeader _tradeHeader = ConvertDataTableAndList.ZipClass.BZipDeCompress<ConvertDataTableAndList.SaleManager.tradeHeader>(tZipByte1);
                           
                            // This is the same header reset as in FRMCORPINNO: today's date as
                            // trandate and fauditdate, status back to 已提交, auditor and audit memo
                            // cleared. The details are processed only when this update succeeds.
                            if (
                                dtWork.ExecuteSQL(
                                    "update corptrade set trandate='" + DateTime.Now.ToString("yyyy-MM-dd") + "',tranqty=" +
                                    _tradeHeader.tranqty + ",tranamt=" + _tradeHeader.tranamt + ",oasuser_id='" +
                                    EscapeSql(_tradeHeader.oasuser_id.Trim()) + "',fauditstatus='已提交',fauditdate='" +
                                    DateTime.Now.ToString("yyyy-MM-dd") + "',fauditsuser_id='',fauditmemo='',memo1='" +
                                    EscapeSql(_tradeHeader.memo1.Trim()) + "' where tranlno='" + EscapeSql(_tradeHeader.tranlno.Trim()) + "'"))
                            {
                                #region 处理明细帐

                                // The TradeDetail list becomes a DataTable named after the form.
                                // The loop then reads product_id, recnoModel, tradeqty, price,
                                // disc, itemno, fileno and po from it by column name.
                                tTable =
                                    ConvertDataTableAndList.ConvertTableAndList.ConvertListToDataTable(
                                        ConvertDataTableAndList.ZipClass.BZipDeCompress<List<ConvertDataTableAndList.SaleManager.TradeDetail>>(
                                            tZipByte2),
                                        tFrmName);
                                for (int i = 0; i <= tTable.Rows.Count - 1; i++)
                                {
                                    // As in every trade case, a row without a product id is
                                    // skipped instead of producing an insert with an empty key.
                                    if (!string.IsNullOrEmpty(tTable.Rows[i]["product_id"].ToString().Trim()))
                                    {
                                        switch (tTable.Rows[i]["recnoModel"].ToString().Trim().ToUpper())
                                        {
                                            // Inserted rows carry transtatus '0T' and today's
                                            // trandate. The header's socompany_id, mdcompany_id
                                            // and stock_id go into parcompany_id, soncompany_id
                                            // and stock_id. disc is written exactly as the row
                                            // holds it, and itemno, fileno and po come from the
                                            // row.
                                            case "A":
                                                if (
                                                    !dtWork.ExecuteSQL(
                                                        "insert into productsummertmp(transtatus,lno,peigoodlno,trandate,parcompany_id,soncompany_id,stock_id,product_id,tranqty,price,disc,itemno,fileno,po) values('0T','" +
                                                        EscapeSql(_tradeHeader.tranlno.Trim()) + "','','" +
                                                        DateTime.Now.ToString("yyyy-MM-dd") + "','" +
                                                        EscapeSql(_tradeHeader.socompany_id.Trim()) + "','" +
                                                        EscapeSql(_tradeHeader.mdcompany_id.Trim()) + "','" +
                                                        EscapeSql(_tradeHeader.stock_id.Trim()) + "','" +
                                                        EscapeSql(tTable.Rows[i]["product_id"].ToString().Trim()) + "'," +
                                                        tTable.Rows[i]["tradeqty"] + "," + tTable.Rows[i]["price"] +
                                                        "," + tTable.Rows[i]["disc"] +
                                                        ",'" + EscapeSql(tTable.Rows[i]["itemno"].ToString().Trim()) +
                                                        "','" + EscapeSql(tTable.Rows[i]["fileno"].ToString().Trim()) + "','" +
                                                        EscapeSql(tTable.Rows[i]["po"].ToString().Trim()) + "')"))
                                                {
                                                    // An insert failure aborts the edit. The catch block
                                                    // rolls back the corptrade header update that
                                                    // preceded it.
                                                    SetUserSession("ServerUp", "False");
                                                    throw
                                                        CapturingError.throwErrMsg("修改状态新增明细失败！" +
                                                                                   '\n' +
                                                                                   dtWork.Errmsg.Trim());
                                                }
                                                break;
                                            // For an edit, the product's row is looked up in
                                            // productsummertmp by lno and product_id. With no
                                            // match, productsummer gets the new tranqty and
                                            // today's trandate; otherwise the temporary row does.
                                            case "E":
                                                if (
                                                    !dtWork.GetDataSet(
                                                        "select product_id from productsummertmp where  lno='" +
                                                        EscapeSql(_tradeHeader.tranlno.Trim()) + "' and   product_id='" +
                                                        EscapeSql(tTable.Rows[i]["product_id"].ToString().Trim()) + "'", "tmpTable"
                                                        , ref ds))
                                                {
                                                    SetUserSession("ServerUp", "False");
                                                    throw
                                                        CapturingError.throwErrMsg("查找数据失败！" +
                                                                                   '\n' +
                                                                                   dtWork.Errmsg.Trim());
                                                }
                                                // A zero count sends the edit to productsummer.
                                                // Price and disc from the row are not written here,
                                                // only tranqty and trandate.
                                                if (ds.Tables["tmpTable"].Rows.Count == 0)
                                                {
                                                    if (
                                                        !dtWork.ExecuteSQL(
                                                            "update productsummer set tranqty=" + tTable.Rows[i]["tradeqty"] +
                                                            " ,trandate='" + DateTime.Now.ToString("yyyy-MM-dd") +
                                                            "'  where lno='" + EscapeSql(_tradeHeader.tranlno.Trim()) +
                                                            "' and  product_id='" +
                                                            EscapeSql(tTable.Rows[i]["product_id"].ToString().Trim()) + "'"))
                                                    {
                                                        SetUserSession("ServerUp", "False");
                                                        throw
                                                            CapturingError.throwErrMsg("修改状态修改明细失败！" +
                                                                                       '\n' +
                                                                                       dtWork.Errmsg.Trim());
                                                    }
                                                }
                                                else
                                                {
                                                    // The temporary row, when present, takes the edit
                                                    // instead of productsummer, so a product is never
                                                    // updated in both tables by one detail row.
                                                    if (
                                                        !dtWork.ExecuteSQL(
                                                            "update productsummertmp set tranqty=" + tTable.Rows[i]["tradeqty"] +
                                                            " ,trandate='" + DateTime.Now.ToString("yyyy-MM-dd") +
                                                            "'  where lno='" + EscapeSql(_tradeHeader.tranlno.Trim()) +
                                                            "' and  product_id='" +
                                                            EscapeSql(tTable.Rows[i]["product_id"].ToString().Trim()) + "'"))
                                                    {
                                                        SetUserSession("ServerUp", "False");
                                                        throw
                                                            CapturingError.throwErrMsg("修改状态修改明细失败！" +
                                                                                       '\n' +
                                                                                       dtWork.Errmsg.Trim());
                                                    }
                                                }
                                                break;
                                            // Delete removes the temporary row when it exists and
                                            // otherwise the productsummer row. The lookup uses the
                                            // same tmpTable name in ds as the edit branch.
                                            case "D":
                                                if (
                                                    !dtWork.GetDataSet(
                                                        "select product_id from productsummertmp where  lno='" +
                                                        EscapeSql(_tradeHeader.tranlno.Trim()) + "' and   product_id='" +
                                                        EscapeSql(tTable.Rows[i]["product_id"].ToString().Trim()) + "'", "tmpTable"
                                                        , ref ds))
                                                {
                                                    SetUserSession("ServerUp", "False");
                                                    throw
                                                        CapturingError.throwErrMsg("查找数据失败！" +
                                                                                   '\n' +
                                                                                   dtWork.Errmsg.Trim());
                                                }
                                                // A non-zero count means productsummertmp holds the
                                                // product, so that table is the target of the
                                                // delete.
                                                if (ds.Tables["tmpTable"].Rows.Count != 0)
                                                {
                                                    if (
                                                        !dtWork.ExecuteSQL(
                                                            "delete from productsummertmp where lno='" +
                                                            EscapeSql(_tradeHeader.tranlno.Trim()) + "' and product_id='" +
                                                            EscapeSql(tTable.Rows[i]["product_id"].ToString().Trim()) + "'"))
                                                    {
                                                        SetUserSession("ServerUp", "False");
                                                        throw
                                                            CapturingError.throwErrMsg("修改状态删除明细失败！" +
                                                                                       '\n' +
                                                                                       dtWork.Errmsg.Trim());
                                                    }
                                                }
                                                else
                                                {
                                                    // With nothing in productsummertmp, the delete goes
                                                    // to productsummer by lno and product_id.
                                                    if (
                                                        !dtWork.ExecuteSQL(
                                                            "delete from productsummer where lno='" +
                                                            EscapeSql(_tradeHeader.tranlno.Trim()) + "' and product_id='" +
                                                            EscapeSql(tTable.Rows[i]["product_id"].ToString().Trim()) + "'"))
                                                    {
                                                        SetUserSession("ServerUp", "False");
                                                        throw
                                                            CapturingError.throwErrMsg("修改状态删除明细失败！" +
                                                                                       '\n' +
                                                                                       dtWork.Errmsg.Trim());
                                                    }
                                                }
                                                break;
                                        }
                                    }
                                }

                                #endregion

                                // This point is reached only when the header update and every
                                // detail statement have succeeded.
                                SetUserSession("ServerUp", "True");
                            }
                            else
                            {
                                // A failed header update ends the case before any detail SQL is
                                // sent.
                                SetUserSession("ServerUp", "False");
                                throw CapturingError.throwErrMsg("修改状态保存表头失败！" + '\n' +
                                                                 dtWork.Errmsg.Trim());
                            }
                            #endregion
                        }
                        break;
                    #region 总公司出库审核
                    // This case has no braces of its own, so its locals belong to the scope of the
                    // whole switch block. C# rejects a nested block that declares a local with a
                    // name already in scope in an enclosing block, so reusing _tradeHeader here
                    // would clash with the braced cases; hence _tradeHeader1 and _fauditstatus1.
                    case "FRMCORPOUTNOVERIFY":

                        // The header names the document whose approval is being set or cancelled.
                        // The detail array is ignored in this case.
                        ConvertDataTableAndList.SaleManager.tradeHeader _tradeHeader1 = ConvertDataTableAndList.ZipClass.BZipDeCompress<ConvertDataTableAndList.SaleManager.tradeHeader>(tZipByte1);
                        string _fauditstatus1 = "";

                        // This reads the stored fauditstatus of the corptrade row. _fauditstatus1
                        // begins empty, and an empty value passes both guards below.
                        if (dtWork.ExecuteSQL("select fauditstatus from corptrade where tranlno = '" + EscapeSql(_tradeHeader1.tranlno.Trim()) + "'", ref _fauditstatus1) == false)
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg("数据库发生错误！" + '\n' + dtWork.Errmsg.Trim());
                        }

                        // The approve-or-cancel decision is the same as in the FRMCORPINNOVERFIFY
                        // case, but both procedures receive '0T' as their first argument. Exactly
                        // 审核通过 after trimming selects approval; anything else selects
                        // cancellation.
                        if (_tradeHeader1.fauditstatus.Trim() == "审核通过")
                        {
                            // Approving an already approved document fails instead of calling the
                            // procedure a second time.
                            if (_fauditstatus1.Trim() == "审核通过")
                            {
                                SetUserSession("ServerUp", "False");
                                throw CapturingError.throwErrMsg("该单已被其他用户审核通过！");
                            }
                            // P_CorpRefFaudit is called with '0T' and the header's tranlno,
                            // fauditstatus, mdcompany_id, oasuser_id and memo1, each trimmed,
                            // escaped and quoted.
                            if (
                                !dtWork.ExecuteSQL("exec P_CorpRefFaudit '0T', '" + EscapeSql(_tradeHeader1.tranlno.Trim()) + "','" +
                                                    EscapeSql(_tradeHeader1.fauditstatus.Trim()) + "','" +
                                                    EscapeSql(_tradeHeader1.mdcompany_id.Trim()) + "','" +
                                                    EscapeSql(_tradeHeader1.oasuser_id.Trim()) + "','" +
                                                    EscapeSql(_tradeHeader1.memo1.Trim()) + "'"))
                            {
                                SetUserSession("ServerUp", "False");
                                throw CapturingError.throwErrMsg("总公司入库审核失败！" + '\n' +
                                                                    dtWork.Errmsg);
                            }
                        }
                        else
                        {
                            // A document still in 已提交 cannot be cancelled; every other stored
                            // status lets P_CorpRefCancel run.
                            if (_fauditstatus1.Trim() == "已提交")
                            {
                                SetUserSession("ServerUp", "False");
                                throw CapturingError.throwErrMsg("该单还未作审核通过！");
                            }
                            // The cancel call passes '0T', tranlno, mdcompany_id, oasuser_id and
                            // memo1; the requested status is not part of it.
                            if (
                                !dtWork.ExecuteSQL("exec P_CorpRefCancel '0T', '" + EscapeSql(_tradeHeader1.tranlno.Trim()) + "','" +
                                                    EscapeSql(_tradeHeader1.mdcompany_id.Trim()) + "','" +
                                                    EscapeSql(_tradeHeader1.oasuser_id.Trim()) + "','" +
                                                    EscapeSql(_tradeHeader1.memo1.Trim()) + "'"))
                            {
                                SetUserSession("ServerUp", "False");
                                throw CapturingError.throwErrMsg("总公司入库审核取消失败！" + '\n' +
                                                                    dtWork.Errmsg);
                            }
                        }
                        // Reached after either procedure call succeeds. The Commit after the
                        // switch then makes the procedure's work permanent together with nothing
                        // else, because this case issues no other writes.
                        SetUserSession("ServerUp", "True");

                        break;
                    #endregion
                    // FRMCORPSDNO has two modes chosen by the header's gmethod. When gmethod
                    // equals 系统制单, only the delivery and mailing fields of the corptrade row
                    // change and the detail bytes are not read. Any other value re-submits the
                    // whole document and applies its detail rows, with added rows tagged 'ZF'.
                    case "FRMCORPSDNO":
                        {
                            #region 修改发货单

                            // The header supplies both the mode value gmethod and every field
                            // written below, including the delivery contact, address and mailing
                            // data.
                            ConvertDataTableAndList.SaleManager.tradeHeader _tradeHeader = ConvertDataTableAndList.ZipClass.BZipDeCompress<ConvertDataTableAndList.SaleManager.tradeHeader>(tZipByte1);

                            // The comparison is exact, with no Trim, so a gmethod of 系统制单 followed
                            // by a space takes the full re-submit branch.
                            if (_tradeHeader.gmethod == "系统制单")
                            {
                                // This update writes deliperson, linktel, deliaddr, mailingdate,
                                // mailingnumber, mailingname and memo1. It leaves trandate,
                                // quantities, amounts and all audit fields untouched, so the
                                // document keeps its current audit state.
                                if (
                                   !dtWork.ExecuteSQL("update corptrade set deliperson='" + EscapeSql(_tradeHeader.deliperson.Trim()) +
                                                   "', linktel='" + EscapeSql(_tradeHeader.linktel.Trim()) + "',deliaddr='" + EscapeSql(_tradeHeader.deliaddr.Trim()) + "',mailingdate='" + EscapeSql(_tradeHeader.mailingdate.Trim()) + "',mailingnumber='" + EscapeSql(_tradeHeader.mailingnumber.Trim())
                                                     + "',mailingname='" + EscapeSql(_tradeHeader.mailingname.Trim()) + "',memo1='" + EscapeSql(_tradeHeader.memo1.Trim()) + "'  where " +
                                             "tranlno='" + EscapeSql(_tradeHeader.tranlno.Trim()) + "'"))
                                {
                                    // A failed delivery-only update throws here, and the catch
                                    // block rolls back.
                                    SetUserSession("ServerUp", "False");
                                    throw CapturingError.throwErrMsg("修改状态保存表头失败！" + '\n' +
                                                                     dtWork.Errmsg.Trim());
                                }
                            }
                            else
                            {
                                // Full re-submit: trandate comes from the header rather than
                                // today's date, and fauditstatus returns to 已提交. fauditdate is set
                                // to the fixed value 1900-01-01, the auditor and audit memo are
                                // cleared, and the same delivery and mailing fields as in the
                                // other branch are written as well.
                                if (
                                   !dtWork.ExecuteSQL("update corptrade set trandate='" + EscapeSql(_tradeHeader.trandate.Trim()) + "',tranqty=" + _tradeHeader.tranqty + ",tranamt=" + _tradeHeader.tranamt + ",oasuser_id='" + EscapeSql(_tradeHeader.oasuser_id.Trim()) +
                                                      "',fauditstatus='已提交',fauditdate='1900-01-01',fauditsuser_id='',fauditmemo='',deliperson='" + EscapeSql(_tradeHeader.deliperson.Trim()) +
                                                   "', linktel='" + EscapeSql(_tradeHeader.linktel.Trim()) + "',deliaddr='" + EscapeSql(_tradeHeader.deliaddr.Trim()) + "',mailingdate='" + EscapeSql(_tradeHeader.mailingdate.Trim()) + "',mailingnumber='" + EscapeSql(_tradeHeader.mailingnumber.Trim())
                                                     + "',mailingname='" + EscapeSql(_tradeHeader.mailingname.Trim()) + "',memo1='" + EscapeSql(_tradeHeader.memo1.Trim()) + "'  where " +
                                             "tranlno='" + EscapeSql(_tradeHeader.tranlno.Trim()) + "'"))
                                {
                                    // The header failure throws before the detail region, so a
                                    // detail statement never runs against a header that was not
                                    // re-submitted.
                                    SetUserSession("ServerUp", "False");
                                    throw CapturingError.throwErrMsg("修改状态保存表头失败！" + '\n' +
                                                                     dtWork.Errmsg.Trim());
                                }

                                #region 处理明细帐

                                // Detail rows come from the second array as TradeDetail objects.
                                // This happens only in the re-submit branch.
                                tTable =
                                    ConvertDataTableAndList.ConvertTableAndList.ConvertListToDataTable(
                                        ConvertDataTableAndList.ZipClass.BZipDeCompress<
                                            List<ConvertDataTableAndList.SaleManager.TradeDetail>>(tZipByte2),
                                        tFrmName);
                                for (int i = 0; i <= tTable.Rows.Count - 1; i++)
                                {
                                    if (!string.IsNullOrEmpty(tTable.Rows[i]["product_id"].ToString().Trim()))
                                    {
                                        switch (tTable.Rows[i]["recnoModel"].ToString().Trim().ToUpper())
                                        {
                                            // Added rows use the header's trandate and divide the
                                            // row's disc by 100 before writing, so a disc of 85 is
                                            // stored as 0.85. decimal.Parse reads the trimmed text
                                            // with the current culture, and text that is not a
                                            // number throws and rolls back the whole edit. itemno,
                                            // fileno and po are not written here.
                                            case "A":
                                                if (
                                                    !dtWork.ExecuteSQL(
                                                        "insert into productsummertmp(transtatus,lno,peigoodlno,trandate,parcompany_id,soncompany_id,stock_id,product_id,tranqty,price,disc) values('ZF','" +
                                                        EscapeSql(_tradeHeader.tranlno.Trim()) + "','','" +
                                                        EscapeSql(_tradeHeader.trandate.Trim()) + "','" +
                                                        EscapeSql(_tradeHeader.socompany_id.Trim()) + "','" +
                                                        EscapeSql(_tradeHeader.mdcompany_id.Trim()) + "','" +
                                                        EscapeSql(_tradeHeader.stock_id.Trim()) + "','" +
                                                        EscapeSql(tTable.Rows[i]["product_id"].ToString().Trim()) + "'," +
                                                        tTable.Rows[i]["tradeqty"] + "," +
                                                        tTable.Rows[i]["price"] + "," + (decimal.Parse(tTable.Rows[i]["disc"].ToString().Trim()) / 100) +
                                                        ")"))
                                                {
                                                    SetUserSession("ServerUp", "False");
                                                    throw
                                                        CapturingError.throwErrMsg("修改状态新增明细失败！" +
                                                                                   '\n' +
                                                                                   dtWork.Errmsg.Trim());
                                                }
                                                break;
                                            // Edits write tranqty, price and disc (again divided
                                            // by 100) to whichever table holds the product.
                                            // trandate is not changed on edit in this case.
                                            case "E":
                                                if (
                                                    !dtWork.GetDataSet(
                                                        "select product_id from productsummertmp where  lno='" +
                                                        EscapeSql(_tradeHeader.tranlno.Trim()) + "' and   product_id='" +
                                                        EscapeSql(tTable.Rows[i]["product_id"].ToString().Trim()) + "'", "tmpTable"
                                                        , ref ds))
                                                {
                                                    SetUserSession("ServerUp", "False");
                                                    throw
                                                        CapturingError.throwErrMsg("查找数据失败！" +
                                                                                   '\n' +
                                                                                   dtWork.Errmsg.Trim());
                                                }
                                                // Here a non-empty result means the temporary row
                                                // exists. The test is reversed compared with the
                                                // first two trade cases, with the same outcome.
                                                if (ds.Tables["tmpTable"].Rows.Count != 0)
                                                {
                                                    if (
                                                        !dtWork.ExecuteSQL(
                                                            "update productsummertmp set tranqty=" + tTable.Rows[i]["tradeqty"] +
                                                            " , price=" + tTable.Rows[i]["price"] + " ,disc=" +
                                                            (decimal.Parse(tTable.Rows[i]["disc"].ToString().Trim()) / 100) + "  where lno='" +
                                                            EscapeSql(_tradeHeader.tranlno.Trim()) + "' and  product_id='" +
                                                            EscapeSql(tTable.Rows[i]["product_id"].ToString().Trim()) + "'"))
                                                    {
                                                        SetUserSession("ServerUp", "False");
                                                        throw
                                                            CapturingError.throwErrMsg("修改状态修改明细失败！" +
                                                                                       '\n' +
                                                                                       dtWork.Errmsg.Trim());
                                                    }
                                                }
                                                else
                                                {
                                                    // The productsummer branch applies the same three
                                                    // values, with disc scaled the same way; for example
                                                    // 90 becomes 0.9.
                                                    if (
                                                        !dtWork.ExecuteSQL(
                                                            "update productsummer set tranqty=" + tTable.Rows[i]["tradeqty"] +
                                                            " , price=" + tTable.Rows[i]["price"] + " ,disc=" +
                                                            (decimal.Parse(tTable.Rows[i]["disc"].ToString().Trim()) / 100) + "  where lno='" +
                                                            EscapeSql(_tradeHeader.tranlno.Trim()) + "' and  product_id='" +
                                                            EscapeSql(tTable.Rows[i]["product_id"].ToString().Trim()) + "'"))
                                                    {
                                                        SetUserSession("ServerUp", "False");
                                                        throw
                                                            CapturingError.throwErrMsg("修改状态修改明细失败！" +
                                                                                       '\n' +
                                                                                       dtWork.Errmsg.Trim());
                                                    }
                                                }
                                                break;
                                            // Delete targets productsummertmp when the product is
                                            // there and productsummer otherwise.
                                            case "D":
                                                if (
                                                    !dtWork.GetDataSet(
                                                        "select product_id from productsummertmp where  lno='" +
                                                        EscapeSql(_tradeHeader.tranlno.Trim()) + "' and   product_id='" +
                                                        EscapeSql(tTable.Rows[i]["product_id"].ToString().Trim()) + "'", "tmpTable"
                                                        , ref ds))
                                                {
                                                    SetUserSession("ServerUp", "False");
                                                    throw
                                                        CapturingError.throwErrMsg("查找数据失败！" +
                                                                                   '\n' +
                                                                                   dtWork.Errmsg.Trim());
                                                }
                                                if (ds.Tables["tmpTable"].Rows.Count != 0)
                                                {
                                                    if (
                                                        !dtWork.ExecuteSQL(
                                                            "delete from productsummertmp where lno='" +
                                                            EscapeSql(_tradeHeader.tranlno.Trim()) + "' and product_id='" +
                                                            EscapeSql(tTable.Rows[i]["product_id"].ToString().Trim()) + "'"))
                                                    {
                                                        SetUserSession("ServerUp", "False");
                                                        throw
                                                            CapturingError.throwErrMsg("修改状态删除明细失败！" +
                                                                                       '\n' +
                                                                                       dtWork.Errmsg.Trim());
                                                    }
                                                }
                                                else
                                                {
                                                    if (
                                                        !dtWork.ExecuteSQL(
                                                            "delete from productsummer where lno='" +
                                                            EscapeSql(_tradeHeader.tranlno.Trim()) + "' and product_id='" +
                                                            EscapeSql(tTable.Rows[i]["product_id"].ToString().Trim()) + "'"))
                                                    {
                                                        SetUserSession("ServerUp", "False");
                                                        throw
                                                            CapturingError.throwErrMsg("修改状态删除明细失败！" +
                                                                                       '\n' +
                                                                                       dtWork.Errmsg.Trim());
                                                    }
                                                }
                                                break;
                                        }
                                    }
                                }

                                #endregion
                            }
                            // Both gmethod branches end here, so a delivery-only edit also reports
                            // ServerUp as "True".
                            SetUserSession("ServerUp", "True");
                            #endregion
                        }
                        break;
                    // FRMCORPZFNO follows the same two-mode flow as FRMCORPSDNO and also tags
                    // added rows 'ZF'. Its full re-submit header update differs: it does not write
                    // the delivery and mailing fields, only trandate, tranqty, tranamt, operator,
                    // the audit reset and memo1.
                    case "FRMCORPZFNO":
                        {
                            #region 修改发货单

                            // The same tradeHeader type as in the other corptrade cases is
                            // decoded; here gmethod, the delivery fields and the totals are all
                            // read from it.
                            ConvertDataTableAndList.SaleManager.tradeHeader _tradeHeader = ConvertDataTableAndList.ZipClass.BZipDeCompress<ConvertDataTableAndList.SaleManager.tradeHeader>(tZipByte1);

                            // In 系统制单 mode only the delivery, mailing and memo fields change, and
                            // no detail row is processed.
                            if (_tradeHeader.gmethod == "系统制单")
                            {
                                // This update is identical to the delivery-only update of
                                // FRMCORPSDNO and leaves the audit state as it is.
                                if (
                                   !dtWork.ExecuteSQL("update corptrade set deliperson='" + EscapeSql(_tradeHeader.deliperson.Trim()) +
                                                   "', linktel='" + EscapeSql(_tradeHeader.linktel.Trim()) + "',deliaddr='" + EscapeSql(_tradeHeader.deliaddr.Trim()) + "',mailingdate='" + EscapeSql(_tradeHeader.mailingdate.Trim()) + "',mailingnumber='" + EscapeSql(_tradeHeader.mailingnumber.Trim())
                                                     + "',mailingname='" + EscapeSql(_tradeHeader.mailingname.Trim()) + "',memo1='" + EscapeSql(_tradeHeader.memo1.Trim()) + "'  where " +
                                             "tranlno='" + EscapeSql(_tradeHeader.tranlno.Trim()) + "'"))
                                {
                                    SetUserSession("ServerUp", "False");
                                    throw CapturingError.throwErrMsg("修改状态保存表头失败！" + '\n' +
                                                                     dtWork.Errmsg.Trim());
                                }
                            }
                            else
                            {
                                // The full branch sets status 已提交 and fauditdate 1900-01-01. It
                                // leaves deliperson, linktel, deliaddr and the mailing fields as
                                // they are stored.
                                if (
                                   !dtWork.ExecuteSQL("update corptrade set trandate='" + EscapeSql(_tradeHeader.trandate.Trim()) + "',tranqty=" + _tradeHeader.tranqty + ",tranamt=" + _tradeHeader.tranamt + ",oasuser_id='" + EscapeSql(_tradeHeader.oasuser_id.Trim()) +
                                                     "',fauditstatus='已提交',fauditdate='1900-01-01',fauditsuser_id='',fauditmemo='',memo1='" +
                                                    EscapeSql(_tradeHeader.memo1.Trim()) + "' where  tranlno='" + EscapeSql(_tradeHeader.tranlno.Trim()) + "'"))
                                {
                                    // The message names the header save; the throw prevents any
                                    // detail row from being applied.
                                    SetUserSession("ServerUp", "False");
                                    throw CapturingError.throwErrMsg("修改保存发货表头数据失败！" + '\n' +
                                                                     dtWork.Errmsg.Trim());
                                }

                                #region 处理明细帐

                                // The detail handling below matches the FRMCORPSDNO branch. Rows
                                // are added to productsummertmp with tag 'ZF' and disc divided by
                                // 100, and edits or deletes go to whichever of productsummertmp or
                                // productsummer holds the product.
                                tTable =
                                    ConvertDataTableAndList.ConvertTableAndList.ConvertListToDataTable(
                                        ConvertDataTableAndList.ZipClass.BZipDeCompress<
                                            List<ConvertDataTableAndList.SaleManager.TradeDetail>>(tZipByte2),
                                        tFrmName);
                                for (int i = 0; i <= tTable.Rows.Count - 1; i++)
                                {
                                    if (!string.IsNullOrEmpty(tTable.Rows[i]["product_id"].ToString().Trim()))
                                    {
                                        switch (tTable.Rows[i]["recnoModel"].ToString().Trim().ToUpper())
                                        {
                                            // The inserted columns are transtatus, lno, an empty
                                            // peigoodlno, trandate, the three company and stock
                                            // ids, product_id, tranqty, price and disc; itemno,
                                            // fileno and po are not given.
                                            case "A":
                                                if (
                                                    !dtWork.ExecuteSQL(
                                                        "insert into productsummertmp(transtatus,lno,peigoodlno,trandate,parcompany_id,soncompany_id,stock_id,product_id,tranqty,price,disc) values('ZF','" +
                                                        EscapeSql(_tradeHeader.tranlno.Trim()) + "','','" +
                                                        EscapeSql(_tradeHeader.trandate.Trim()) + "','" +
                                                        EscapeSql(_tradeHeader.socompany_id.Trim()) + "','" +
                                                        EscapeSql(_tradeHeader.mdcompany_id.Trim()) + "','" +
                                                        EscapeSql(_tradeHeader.stock_id.Trim()) + "','" +
                                                        EscapeSql(tTable.Rows[i]["product_id"].ToString().Trim()) + "'," +
                                                        tTable.Rows[i]["tradeqty"] + "," +
                                                        tTable.Rows[i]["price"] + "," + (decimal.Parse(tTable.Rows[i]["disc"].ToString().Trim()) / 100) +
                                                        ")"))
                                                {
                                                    SetUserSession("ServerUp", "False");
                                                    throw
                                                        CapturingError.throwErrMsg("修改状态新增明细数据失败！" +
                                                                                   '\n' +
                                                                                   dtWork.Errmsg.Trim());
                                                }
                                                break;
                                            // The edit begins with the same tmpTable lookup by lno
                                            // and product_id, which decides the target table.
                                            case "E":
                                                if (
                                                    !dtWork.GetDataSet(
                                                        "select product_id from productsummertmp where  lno='" +
                                                        EscapeSql(_tradeHeader.tranlno.Trim()) + "' and   product_id='" +
                                                        EscapeSql(tTable.Rows[i]["product_id"].ToString().Trim()) + "'", "tmpTable"
                                                        , ref ds))
                                                {
                                                    SetUserSession("ServerUp", "False");
                                                    throw
                                                        CapturingError.throwErrMsg("查找数据失败！" +
                                                                                   '\n' +
                                                                                   dtWork.Errmsg.Trim());
                                                }
                                                // When productsummertmp has the product, its
                                                // tranqty, price and disc are replaced there.
                                                if (ds.Tables["tmpTable"].Rows.Count != 0)
                                                {
                                                    if (
                                                        !dtWork.ExecuteSQL(
                                                            "update productsummertmp set tranqty=" + tTable.Rows[i]["tradeqty"] +
                                                            " , price=" + tTable.Rows[i]["price"] + " ,disc=" +
                                                            (decimal.Parse(tTable.Rows[i]["disc"].ToString().Trim()) / 100) + "  where lno='" +
                                                            EscapeSql(_tradeHeader.tranlno.Trim()) + "' and  product_id='" +
                                                            EscapeSql(tTable.Rows[i]["product_id"].ToString().Trim()) + "'"))
                                                    {
                                                        SetUserSession("ServerUp", "False");
                                                        throw
                                                            CapturingError.throwErrMsg("修改状态修改明细数据失败！" +
                                                                                       '\n' +
                                                                                       dtWork.Errmsg.Trim());
                                                    }
                                                }
                                                else
                                                {
                                                    // Otherwise the same values go to productsummer,
                                                    // with disc still divided by 100.
                                                    if (
                                                        !dtWork.ExecuteSQL(
                                                            "update productsummer set tranqty=" + tTable.Rows[i]["tradeqty"] +
                                                            " , price=" + tTable.Rows[i]["price"] + " ,disc=" +
                                                            (decimal.Parse(tTable.Rows[i]["disc"].ToString().Trim()) / 100) + "  where lno='" +
                                                            EscapeSql(_tradeHeader.tranlno.Trim()) + "' and  product_id='" +
                                                            EscapeSql(tTable.Rows[i]["product_id"].ToString().Trim()) + "'"))
                                                    {
                                                        SetUserSession("ServerUp", "False");
                                                        throw
                                                            CapturingError.throwErrMsg("修改状态修改明细数据失败！" +
                                                                                       '\n' +
                                                                                       dtWork.Errmsg.Trim());
                                                    }
                                                }
                                                break;
                                            // Delete follows the same lookup, removing the product
                                            // from the temporary table when present and from
                                            // productsummer otherwise.
                                            case "D":
                                                if (
                                                    !dtWork.GetDataSet(
                                                        "select product_id from productsummertmp where  lno='" +
                                                        EscapeSql(_tradeHeader.tranlno.Trim()) + "' and   product_id='" +
                                                        EscapeSql(tTable.Rows[i]["product_id"].ToString().Trim()) + "'", "tmpTable"
                                                        , ref ds))
                                                {
                                                    SetUserSession("ServerUp", "False");
                                                    throw
                                                        CapturingError.throwErrMsg("查找数据失败！" +
                                                                                   '\n' +
                                                                                   dtWork.Errmsg.Trim());
                                                }
                                                if (ds.Tables["tmpTable"].Rows.Count != 0)
                                                {
                                                    if (
                                                        !dtWork.ExecuteSQL(
                                                            "delete from productsummertmp where lno='" +
                                                            EscapeSql(_tradeHeader.tranlno.Trim()) + "' and product_id='" +
                                                            EscapeSql(tTable.Rows[i]["product_id"].ToString().Trim()) + "'"))
                                                    {
                                                        SetUserSession("ServerUp", "False");
                                                        throw
                                                            CapturingError.throwErrMsg("修改状态删除明细数据失败！" +
                                                                                       '\n' +
                                                                                       dtWork.Errmsg.Trim());
                                                    }
                                                }
                                                else
                                                {
                                                    if (
                                                        !dtWork.ExecuteSQL(
                                                            "delete from productsummer where lno='" +
                                                            EscapeSql(_tradeHeader.tranlno.Trim()) + "' and product_id='" +
                                                            EscapeSql(tTable.Rows[i]["product_id"].ToString().Trim()) + "'"))
                                                    {
                                                        SetUserSession("ServerUp", "False");
                                                        throw
                                                            CapturingError.throwErrMsg("修改状态删除明细数据失败！" +
                                                                                       '\n' +
                                                                                       dtWork.Errmsg.Trim());
                                                    }
                                                }
                                                break;
                                        }
                                    }
                                }

                                #endregion
                            }
                            // Reached by both gmethod branches after their writes succeed.
                            SetUserSession("ServerUp", "True");
                            #endregion
                        }
                        break;
                    // FRMFACBKNO updates the corptrade header with the caller's trandate and
                    // resets the audit fields to 已提交 and 1900-01-01. It then applies the detail
                    // rows, with added rows tagged '1T'. Detail work runs only when the header
                    // update succeeds.
                    case "FRMFACBKNO":
                        {
                            #region 修改返厂换新发货单

                            ConvertDataTableAndList.SaleManager.tradeHeader _tradeHeader = ConvertDataTableAndList.ZipClass.BZipDeCompress<ConvertDataTableAndList.SaleManager.tradeHeader>(tZipByte1);
                            // tranqty and tranamt are appended unquoted, and text fields are
                            // trimmed and escaped. Unlike FRMCORPINNO, the date comes from the
                            // header, while fauditdate gets the fixed 1900-01-01.
                            if (
                                dtWork.ExecuteSQL("update corptrade set trandate='" + EscapeSql(_tradeHeader.trandate.Trim()) + "',tranqty=" + _tradeHeader.tranqty + ",tranamt=" +
                                                  _tradeHeader.tranamt + ",oasuser_id='" + EscapeSql(_tradeHeader.oasuser_id.Trim()) +
                                                  "',fauditstatus='已提交',fauditdate='1900-01-01',fauditsuser_id='',fauditmemo='',memo1='" +
                                                  EscapeSql(_tradeHeader.memo1.Trim()) + "'  where tranlno='" + EscapeSql(_tradeHeader.tranlno.Trim()) + "'"))
                            {
                                
                                #region 发货单明细处理

                                // The TradeDetail list is turned into a DataTable inside the
                                // success branch of the header update.
                                tTable =
                                    ConvertDataTableAndList.ConvertTableAndList.ConvertListToDataTable(
                                        ConvertDataTableAndList.ZipClass.BZipDeCompress<List<ConvertDataTableAndList.SaleManager.TradeDetail>>(
                                            tZipByte2),
                                        tFrmName);
                                for (int i = 0; i <= tTable.Rows.Count - 1; i++)
                                {
                                    if (!string.IsNullOrEmpty(tTable.Rows[i]["product_id"].ToString().Trim()))
                                    {
                                        switch (tTable.Rows[i]["recnoModel"].ToString().Trim().ToUpper())
                                        {
                                            // The add path is the same as in the 'ZF' cases apart
                                            // from the '1T' tag. It uses the header ids and
                                            // trandate, the row's tradeqty and price, and disc
                                            // divided by 100; for example 90 becomes 0.9.
                                            case "A":
                                                if (
                                                    !dtWork.ExecuteSQL(
                                                        "insert into productsummertmp(transtatus,lno,peigoodlno,trandate,parcompany_id,soncompany_id,stock_id,product_id,tranqty,price,disc) values('1T','" +
                                                        EscapeSql(_tradeHeader.tranlno.Trim()) + "','','" +
                                                        EscapeSql(_tradeHeader.trandate.Trim()) + "','" +
                                                        EscapeSql(_tradeHeader.socompany_id.Trim()) + "','" +
                                                        EscapeSql(_tradeHeader.mdcompany_id.Trim()) + "','" +
                                                        EscapeSql(_tradeHeader.stock_id.Trim()) + "','" +
                                                        EscapeSql(tTable.Rows[i]["product_id"].ToString().Trim()) + "'," +
                                                        tTable.Rows[i]["tradeqty"] + "," +
                                                        tTable.Rows[i]["price"] + "," + (decimal.Parse(tTable.Rows[i]["disc"].ToString().Trim()) / 100) +
                                                        ")"))
                                                {
                                                    // The failure message is followed by dtWork.Errmsg,
                                                    // and the rollback in the catch block also discards
                                                    // the header change.
                                                    SetUserSession("ServerUp", "False");
                                                    throw CapturingError.throwErrMsg("修改状态新增明细数据失败！" + '\n' + dtWork.Errmsg.Trim());
                                                }
                                                break;
                                            // An edit looks the product up in productsummertmp
                                            // first, so rows added earlier and rows already in
                                            // productsummer are both reachable.
                                            case "E":
                                                if (
                                                    !dtWork.GetDataSet(
                                                        "select product_id from productsummertmp where  lno='" +
                                                        EscapeSql(_tradeHeader.tranlno.Trim()) + "' and   product_id='" +
                                                        EscapeSql(tTable.Rows[i]["product_id"].ToString().Trim()) + "'", "tmpTable"
                                                        , ref ds))
                                                {
                                                    SetUserSession("ServerUp", "False");
                                                    throw
                                                        CapturingError.throwErrMsg("查找数据失败！" +
                                                                                   '\n' +
                                                                                   dtWork.Errmsg.Trim());
                                                }
                                                // A temporary row receives tranqty, price and the
                                                // scaled disc; productsummer is left alone in that
                                                // case.
                                                if (ds.Tables["tmpTable"].Rows.Count != 0)
                                                {
                                                    if (
                                                        !dtWork.ExecuteSQL(
                                                            "update productsummertmp set tranqty=" + tTable.Rows[i]["tradeqty"] +
                                                            " , price=" + tTable.Rows[i]["price"] + " ,disc=" +
                                                            (decimal.Parse(tTable.Rows[i]["disc"].ToString().Trim()) / 100) + "  where lno='" +
                                                            EscapeSql(_tradeHeader.tranlno.Trim()) + "' and  product_id='" +
                                                            EscapeSql(tTable.Rows[i]["product_id"].ToString().Trim()) + "'"))
                                                    {
                                                        SetUserSession("ServerUp", "False");
                                                        throw
                                                            CapturingError.throwErrMsg("修改状态修改明细数据失败！" +
                                                                                       '\n' +
                                                                                       dtWork.Errmsg.Trim());
                                                    }
                                                }
                                                else
                                                {
                                                    // With no temporary row, productsummer receives the
                                                    // same three values.
                                                    if (
                                                        !dtWork.ExecuteSQL(
                                                            "update productsummer set tranqty=" + tTable.Rows[i]["tradeqty"] +
                                                            " , price=" + tTable.Rows[i]["price"] + " ,disc=" +
                                                            (decimal.Parse(tTable.Rows[i]["disc"].ToString().Trim()) / 100) + "  where lno='" +
                                                            EscapeSql(_tradeHeader.tranlno.Trim()) + "' and  product_id='" +
                                                            EscapeSql(tTable.Rows[i]["product_id"].ToString().Trim()) + "'"))
                                                    {
                                                        SetUserSession("ServerUp", "False");
                                                        throw
                                                            CapturingError.throwErrMsg("修改状态修改明细数据失败！" +
                                                                                       '\n' +
                                                                                       dtWork.Errmsg.Trim());
                                                    }
                                                }
                                                break;
                                            // Delete removes the product from exactly one of the
                                            // two tables, picked by the same lookup.
                                            case "D":
                                                if (
                                                    !dtWork.GetDataSet(
                                                        "select product_id from productsummertmp where  lno='" +
                                                        EscapeSql(_tradeHeader.tranlno.Trim()) + "' and   product_id='" +
                                                        EscapeSql(tTable.Rows[i]["product_id"].ToString().Trim()) + "'", "tmpTable"
                                                        , ref ds))
                                                {
                                                    SetUserSession("ServerUp", "False");
                                                    throw
                                                        CapturingError.throwErrMsg("查找数据失败！" +
                                                                                   '\n' +
                                                                                   dtWork.Errmsg.Trim());
                                                }
                                                // A non-zero count routes the delete to
                                                // productsummertmp.
                                                if (ds.Tables["tmpTable"].Rows.Count != 0)
                                                {
                                                    if (
                                                        !dtWork.ExecuteSQL(
                                                            "delete from productsummertmp where lno='" +
                                                            EscapeSql(_tradeHeader.tranlno.Trim()) + "' and product_id='" +
                                                            EscapeSql(tTable.Rows[i]["product_id"].ToString().Trim()) + "'"))
                                                    {
                                                        SetUserSession("ServerUp", "False");
                                                        throw
                                                            CapturingError.throwErrMsg("修改状态删除明细数据失败！" +
                                                                                       '\n' +
                                                                                       dtWork.Errmsg.Trim());
                                                    }
                                                }
                                                else
                                                {
                                                    // Otherwise the product's rows for this lno are
                                                    // deleted from productsummer.
                                                    if (
                                                        !dtWork.ExecuteSQL(
                                                            "delete from productsummer where lno='" +
                                                            EscapeSql(_tradeHeader.tranlno.Trim()) + "' and product_id='" +
                                                            EscapeSql(tTable.Rows[i]["product_id"].ToString().Trim()) + "'"))
                                                    {
                                                        SetUserSession("ServerUp", "False");
                                                        throw
                                                            CapturingError.throwErrMsg("修改状态删除明细数据失败！" +
                                                                                       '\n' +
                                                                                       dtWork.Errmsg.Trim());
                                                    }
                                                }
                                                break;
                                        }
                                    }
                                }
                                #endregion
                                //发货单明细处理完成

                                SetUserSession("ServerUp", "True");
                            }
                            else
                            {
                                // A header failure ends the case before any detail row is read.
                                SetUserSession("ServerUp", "False");
                                throw CapturingError.throwErrMsg("修改保存发货表头数据失败！" + '\n' +
                                                                 dtWork.Errmsg.Trim());
                            }
                            #endregion
                        }
                        break;
                    // FRMZFBKNO sends exactly the same statements as FRMFACBKNO, including the
                    // '1T' tag on added rows. Only the form name that selects the case and names
                    // the detail table differs.
                    case "FRMZFBKNO":
                        {
                            #region 修改作废发货单

                            ConvertDataTableAndList.SaleManager.tradeHeader _tradeHeader = ConvertDataTableAndList.ZipClass.BZipDeCompress<ConvertDataTableAndList.SaleManager.tradeHeader>(tZipByte1);
                            // Same header reset as FRMFACBKNO: caller's trandate, totals, operator
                            // and memo1, with status 已提交 and fauditdate 1900-01-01.
                            if (
                                dtWork.ExecuteSQL("update corptrade set trandate='" + EscapeSql(_tradeHeader.trandate.Trim()) + "',tranqty=" + _tradeHeader.tranqty + ",tranamt=" +
                                                  _tradeHeader.tranamt + ",oasuser_id='" + EscapeSql(_tradeHeader.oasuser_id.Trim()) +
                                                  "',fauditstatus='已提交',fauditdate='1900-01-01',fauditsuser_id='',fauditmemo='',memo1='" +
                                                  EscapeSql(_tradeHeader.memo1.Trim()) + "'  where tranlno='" + EscapeSql(_tradeHeader.tranlno.Trim()) + "'"))
                            {
                                #region 发货单明细处理

                                // Detail rows are decoded only after the header update succeeds.
                                tTable =
                                    ConvertDataTableAndList.ConvertTableAndList.ConvertListToDataTable(
                                        ConvertDataTableAndList.ZipClass.BZipDeCompress<List<ConvertDataTableAndList.SaleManager.TradeDetail>>(
                                            tZipByte2),
                                        tFrmName);
                                for (int i = 0; i <= tTable.Rows.Count - 1; i++)
                                {
                                    if (!string.IsNullOrEmpty(tTable.Rows[i]["product_id"].ToString().Trim()))
                                    {
                                        switch (tTable.Rows[i]["recnoModel"].ToString().Trim().ToUpper())
                                        {
                                            case "A":
                                                // The insert writes '1T', the header's trandate and
                                                // ids, and the row's tradeqty, price and disc
                                                // divided by 100.
                                                if (
                                                    !dtWork.ExecuteSQL(
                                                        "insert into productsummertmp(transtatus,lno,peigoodlno,trandate,parcompany_id,soncompany_id,stock_id,product_id,tranqty,price,disc) values('1T','" +
                                                        EscapeSql(_tradeHeader.tranlno.Trim()) + "','','" +
                                                        EscapeSql(_tradeHeader.trandate.Trim()) + "','" +
                                                        EscapeSql(_tradeHeader.socompany_id.Trim()) + "','" +
                                                        EscapeSql(_tradeHeader.mdcompany_id.Trim()) + "','" +
                                                        EscapeSql(_tradeHeader.stock_id.Trim()) + "','" +
                                                        EscapeSql(tTable.Rows[i]["product_id"].ToString().Trim()) + "'," +
                                                        tTable.Rows[i]["tradeqty"] + "," +
                                                        tTable.Rows[i]["price"] + "," + (decimal.Parse(tTable.Rows[i]["disc"].ToString().Trim()) / 100) +
                                                        ")"))
                                                {
                                                    SetUserSession("ServerUp", "False");
                                                    throw CapturingError.throwErrMsg("修改状态新增明细数据失败！" + '\n' + dtWork.Errmsg.Trim());
                                                }
                                                break;
                                            case "E":
                                                // The edit lookup checks productsummertmp for this
                                                // lno and product before choosing the table to
                                                // update.
                                                if (
                                                    !dtWork.GetDataSet(
                                                        "select product_id from productsummertmp where  lno='" +
                                                        EscapeSql(_tradeHeader.tranlno.Trim()) + "' and   product_id='" +
                                                        EscapeSql(tTable.Rows[i]["product_id"].ToString().Trim()) + "'", "tmpTable"
                                                        , ref ds))
                                                {
                                                    SetUserSession("ServerUp", "False");
                                                    throw
                                                        CapturingError.throwErrMsg("查找数据失败！" +
                                                                                   '\n' +
                                                                                   dtWork.Errmsg.Trim());
                                                }
                                                // A non-zero count sends tranqty, price and the
                                                // scaled disc to productsummertmp.
                                                if (ds.Tables["tmpTable"].Rows.Count != 0)
                                                {
                                                    if (
                                                        !dtWork.ExecuteSQL(
                                                            "update productsummertmp set tranqty=" + tTable.Rows[i]["tradeqty"] +
                                                            " , price=" + tTable.Rows[i]["price"] + " ,disc=" +
                                                            (decimal.Parse(tTable.Rows[i]["disc"].ToString().Trim()) / 100) + "  where lno='" +
                                                            EscapeSql(_tradeHeader.tranlno.Trim()) + "' and  product_id='" +
                                                            EscapeSql(tTable.Rows[i]["product_id"].ToString().Trim()) + "'"))
                                                    {
                                                        SetUserSession("ServerUp", "False");
                                                        throw
                                                            CapturingError.throwErrMsg("修改状态修改明细数据失败！" +
                                                                                       '\n' +
                                                                                       dtWork.Errmsg.Trim());
                                                    }
                                                }
                                                else
                                                {
                                                    // The productsummer update uses the same values and
                                                    // the same lno and product_id condition.
                                                    if (
                                                        !dtWork.ExecuteSQL(
                                                            "update productsummer set tranqty=" + tTable.Rows[i]["tradeqty"] +
                                                            " , price=" + tTable.Rows[i]["price"] + " ,disc=" +
                                                            (decimal.Parse(tTable.Rows[i]["disc"].ToString().Trim()) / 100) + "  where lno='" +
                                                            EscapeSql(_tradeHeader.tranlno.Trim()) + "' and  product_id='" +
                                                            EscapeSql(tTable.Rows[i]["product_id"].ToString().Trim()) + "'"))
                                                    {
                                                        SetUserSession("ServerUp", "False");
                                                        throw
                                                            CapturingError.throwErrMsg("修改状态修改明细数据失败！" +
                                                                                       '\n' +
                                                                                       dtWork.Errmsg.Trim());
                                                    }
                                                }
                                                break;
                                            case "D":
                                                // Delete consults the same lookup so that only one
                                                // of the two tables loses the product.
                                                if (
                                                    !dtWork.GetDataSet(
                                                        "select product_id from productsummertmp where  lno='" +
                                                        EscapeSql(_tradeHeader.tranlno.Trim()) + "' and   product_id='" +
                                                        EscapeSql(tTable.Rows[i]["product_id"].ToString().Trim()) + "'", "tmpTable"
                                                        , ref ds))
                                                {
                                                    SetUserSession("ServerUp", "False");
                                                    throw
                                                        CapturingError.throwErrMsg("查找数据失败！" +
                                                                                   '\n' +
                                                                                   dtWork.Errmsg.Trim());
                                                }
                                                // The temporary table is preferred whenever it holds
                                                // the product.
                                                if (ds.Tables["tmpTable"].Rows.Count != 0)
                                                {
                                                    if (
                                                        !dtWork.ExecuteSQL(
                                                            "delete from productsummertmp where lno='" +
                                                            EscapeSql(_tradeHeader.tranlno.Trim()) + "' and product_id='" +
                                                            EscapeSql(tTable.Rows[i]["product_id"].ToString().Trim()) + "'"))
                                                    {
                                                        SetUserSession("ServerUp", "False");
                                                        throw
                                                            CapturingError.throwErrMsg("修改状态删除明细数据失败！" +
                                                                                       '\n' +
                                                                                       dtWork.Errmsg.Trim());
                                                    }
                                                }
                                                else
                                                {
                                                    // The fallback delete targets productsummer.
                                                    if (
                                                        !dtWork.ExecuteSQL(
                                                            "delete from productsummer where lno='" +
                                                            EscapeSql(_tradeHeader.tranlno.Trim()) + "' and product_id='" +
                                                            EscapeSql(tTable.Rows[i]["product_id"].ToString().Trim()) + "'"))
                                                    {
                                                        SetUserSession("ServerUp", "False");
                                                        throw
                                                            CapturingError.throwErrMsg("修改状态删除明细数据失败！" +
                                                                                       '\n' +
                                                                                       dtWork.Errmsg.Trim());
                                                    }
                                                }
                                                break;
                                        }
                                    }
                                }
                                #endregion
                                //发货单明细处理完成

                                SetUserSession("ServerUp", "True");
                            }
                            else
                            {
                                // The message reports a failed header save; the catch block rolls
                                // back.
                                SetUserSession("ServerUp", "False");
                                throw CapturingError.throwErrMsg("修改保存发货表头数据失败！" + '\n' +
                                                                 dtWork.Errmsg.Trim());
                            }
                            #endregion
                        }
                        break;
                    // FRMFACINNO has the same flow as FRMFACBKNO, but added rows are tagged 'ZF'
                    // instead of '1T'.
                    case "FRMFACINNO":
                        {
                            #region 修改返厂单

                            ConvertDataTableAndList.SaleManager.tradeHeader _tradeHeader = ConvertDataTableAndList.ZipClass.BZipDeCompress<ConvertDataTableAndList.SaleManager.tradeHeader>(tZipByte1);
                            // The header re-submit writes the caller's trandate and totals and
                            // resets the audit state to 已提交 and 1900-01-01.
                            if (
                                dtWork.ExecuteSQL("update corptrade set trandate='" + EscapeSql(_tradeHeader.trandate.Trim()) + "',tranqty=" + _tradeHeader.tranqty + ",tranamt=" +
                                                  _tradeHeader.tranamt + ",oasuser_id='" + EscapeSql(_tradeHeader.oasuser_id.Trim()) +
                                                  "',fauditstatus='已提交',fauditdate='1900-01-01',fauditsuser_id='',fauditmemo='',memo1='" +
                                                  EscapeSql(_tradeHeader.memo1.Trim()) + "'  where tranlno='" + EscapeSql(_tradeHeader.tranlno.Trim()) + "'"))
                            {
                                #region 发货单明细处理

                                // The detail list is decoded only after the header update
                                // succeeds.
                                tTable =
                                    ConvertDataTableAndList.ConvertTableAndList.ConvertListToDataTable(
                                        ConvertDataTableAndList.ZipClass.BZipDeCompress<List<ConvertDataTableAndList.SaleManager.TradeDetail>>(
                                            tZipByte2),
                                        tFrmName);
                                for (int i = 0; i <= tTable.Rows.Count - 1; i++)
                                {
                                    if (!string.IsNullOrEmpty(tTable.Rows[i]["product_id"].ToString().Trim()))
                                    {
                                        switch (tTable.Rows[i]["recnoModel"].ToString().Trim().ToUpper())
                                        {
                                            case "A":
                                                // New rows get tag 'ZF', the header's trandate,
                                                // company and stock ids, and disc divided by 100; a
                                                // disc of 85 is stored as 0.85.
                                                if (
                                                    !dtWork.ExecuteSQL(
                                                        "insert into productsummertmp(transtatus,lno,peigoodlno,trandate,parcompany_id,soncompany_id,stock_id,product_id,tranqty,price,disc) values('ZF','" +
                                                        EscapeSql(_tradeHeader.tranlno.Trim()) + "','','" +
                                                        EscapeSql(_tradeHeader.trandate.Trim()) + "','" +
                                                        EscapeSql(_tradeHeader.socompany_id.Trim()) + "','" +
                                                        EscapeSql(_tradeHeader.mdcompany_id.Trim()) + "','" +
                                                        EscapeSql(_tradeHeader.stock_id.Trim()) + "','" +
                                                        EscapeSql(tTable.Rows[i]["product_id"].ToString().Trim()) + "'," +
                                                        tTable.Rows[i]["tradeqty"] + "," +
                                                        tTable.Rows[i]["price"] + "," + (decimal.Parse(tTable.Rows[i]["disc"].ToString().Trim()) / 100) +
                                                        ")"))
                                                {
                                                    SetUserSession("ServerUp", "False");
                                                    throw CapturingError.throwErrMsg("修改状态新增明细数据失败！" + '\n' + dtWork.Errmsg.Trim());
                                                }
                                                break;
                                            case "E":
                                                // The edit checks productsummertmp by lno and
                                                // product_id to choose the table.
                                                if (
                                                    !dtWork.GetDataSet(
                                                        "select product_id from productsummertmp where  lno='" +
                                                        EscapeSql(_tradeHeader.tranlno.Trim()) + "' and   product_id='" +
                                                        EscapeSql(tTable.Rows[i]["product_id"].ToString().Trim()) + "'", "tmpTable"
                                                        , ref ds))
                                                {
                                                    SetUserSession("ServerUp", "False");
                                                    throw
                                                        CapturingError.throwErrMsg("查找数据失败！" +
                                                                                   '\n' +
                                                                                   dtWork.Errmsg.Trim());
                                                }
                                                // A found temporary row receives tranqty, price and
                                                // the scaled disc.
                                                if (ds.Tables["tmpTable"].Rows.Count != 0)
                                                {
                                                    if (
                                                        !dtWork.ExecuteSQL(
                                                            "update productsummertmp set tranqty=" + tTable.Rows[i]["tradeqty"] +
                                                            " , price=" + tTable.Rows[i]["price"] + " ,disc=" +
                                                            (decimal.Parse(tTable.Rows[i]["disc"].ToString().Trim()) / 100) + "  where lno='" +
                                                            EscapeSql(_tradeHeader.tranlno.Trim()) + "' and  product_id='" +
                                                            EscapeSql(tTable.Rows[i]["product_id"].ToString().Trim()) + "'"))
                                                    {
                                                        SetUserSession("ServerUp", "False");
                                                        throw
                                                            CapturingError.throwErrMsg("修改状态修改明细数据失败！" +
                                                                                       '\n' +
                                                                                       dtWork.Errmsg.Trim());
                                                    }
                                                }
                                                else
                                                {
                                                    // Otherwise productsummer receives the same values.
                                                    if (
                                                        !dtWork.ExecuteSQL(
                                                            "update productsummer set tranqty=" + tTable.Rows[i]["tradeqty"] +
                                                            " , price=" + tTable.Rows[i]["price"] + " ,disc=" +
                                                            (decimal.Parse(tTable.Rows[i]["disc"].ToString().Trim()) / 100) + "  where lno='" +
                                                            EscapeSql(_tradeHeader.tranlno.Trim()) + "' and  product_id='" +
                                                            EscapeSql(tTable.Rows[i]["product_id"].ToString().Trim()) + "'"))
                                                    {
                                                        SetUserSession("ServerUp", "False");
                                                        throw
                                                            CapturingError.throwErrMsg("修改状态修改明细数据失败！" +
                                                                                       '\n' +
                                                                                       dtWork.Errmsg.Trim());
                                                    }
                                                }
                                                break;
                                            case "D":
                                                // Delete removes the product from productsummertmp
                                                // when it is there and from productsummer otherwise.
                                                if (
                                                    !dtWork.GetDataSet(
                                                        "select product_id from productsummertmp where  lno='" +
                                                        EscapeSql(_tradeHeader.tranlno.Trim()) + "' and   product_id='" +
                                                        EscapeSql(tTable.Rows[i]["product_id"].ToString().Trim()) + "'", "tmpTable"
                                                        , ref ds))
                                                {
                                                    SetUserSession("ServerUp", "False");
                                                    throw
                                                        CapturingError.throwErrMsg("查找数据失败！" +
                                                                                   '\n' +
                                                                                   dtWork.Errmsg.Trim());
                                                }
                                                if (ds.Tables["tmpTable"].Rows.Count != 0)
                                                {
                                                    if (
                                                        !dtWork.ExecuteSQL(
                                                            "delete from productsummertmp where lno='" +
                                                            EscapeSql(_tradeHeader.tranlno.Trim()) + "' and product_id='" +
                                                            EscapeSql(tTable.Rows[i]["product_id"].ToString().Trim()) + "'"))
                                                    {
                                                        SetUserSession("ServerUp", "False");
                                                        throw
                                                            CapturingError.throwErrMsg("修改状态删除明细数据失败！" +
                                                                                       '\n' +
                                                                                       dtWork.Errmsg.Trim());
                                                    }
                                                }
                                                else
                                                {
                                                    if (
                                                        !dtWork.ExecuteSQL(
                                                            "delete from productsummer where lno='" +
                                                            EscapeSql(_tradeHeader.tranlno.Trim()) + "' and product_id='" +
                                                            EscapeSql(tTable.Rows[i]["product_id"].ToString().Trim()) + "'"))
                                                    {
                                                        SetUserSession("ServerUp", "False");
                                                        throw
                                                            CapturingError.throwErrMsg("修改状态删除明细数据失败！" +
                                                                                       '\n' +
                                                                                       dtWork.Errmsg.Trim());
                                                    }
                                                }
                                                break;
                                        }
                                    }
                                }
                                #endregion
                                //发货单明细处理完成

                                SetUserSession("ServerUp", "True");
                            }
                            else
                            {
                                // A header failure stops the case before any detail statement is
                                // sent.
                                SetUserSession("ServerUp", "False");
                                throw CapturingError.throwErrMsg("修改保存发货表头数据失败！" + '\n' +
                                                                 dtWork.Errmsg.Trim());
                            }
                            #endregion
                        }
                        break;
                    // FRMCORPDCNO's header update leaves tranamt unchanged. Added rows receive
                    // generated item numbers that continue after the largest one already stored
                    // for the document in either product table.
                    case "FRMCORPDCNO":
                        {
                            #region 修改调仓单

                            // The header's tranlno, trandate, tranqty, oasuser_id, memo1 and
                            // stock_id are read by this case; the company ids are not.
                            ConvertDataTableAndList.SaleManager.tradeHeader _tradeHeader = ConvertDataTableAndList.ZipClass.BZipDeCompress<ConvertDataTableAndList.SaleManager.tradeHeader>(tZipByte1);
                            // Only trandate, tranqty, operator, the audit reset (已提交, 1900-01-01,
                            // cleared auditor and memo) and memo1 are written to corptrade.
                            if (
                                dtWork.ExecuteSQL("update corptrade set trandate='" + EscapeSql(_tradeHeader.trandate.Trim()) + "',tranqty=" + _tradeHeader.tranqty + ",oasuser_id='" + EscapeSql(_tradeHeader.oasuser_id.Trim()) +
                                                  "',fauditstatus='已提交',fauditdate='1900-01-01',fauditsuser_id='',fauditmemo='',memo1='" +
                                                  EscapeSql(_tradeHeader.memo1.Trim()) + "' where tranlno='" + EscapeSql(_tradeHeader.tranlno.Trim()) + "'"))
                            {
                                #region 明细处理

                                // The detail table is built before the counter is seeded, so both
                                // are ready when the loop starts.
                                tTable =
                                    ConvertDataTableAndList.ConvertTableAndList.ConvertListToDataTable(
                                        ConvertDataTableAndList.ZipClass.BZipDeCompress<List<ConvertDataTableAndList.SaleManager.TradeDetail>>(
                                            tZipByte2),
                                        tFrmName);

                                //取得当前最大项次
                                MaxItemno = 0;
                                // Both the text and the counter are cleared again here, so the
                                // seed depends only on the query below.
                                MaxItemno1 = "";
                                // The largest itemno is taken over the union of productsummertmp
                                // and productsummer rows for this lno, so numbers in both tables
                                // are counted. MaxItemno1 was reset to an empty string just above,
                                // so when no value comes back the counter stays at 0.
                                dtWork.ExecuteSQL("select MAX(itemno) as aa from (select itemno  from productsummertmp where lno='" +
                                                  EscapeSql(_tradeHeader.tranlno.Trim()) + "' union  select itemno  from productsummer where lno='" +
                                                  EscapeSql(_tradeHeader.tranlno.Trim()) + "')  as a", ref MaxItemno1);
                                // The stored item number is treated as a counter followed by one
                                // extra character: the last character is cut off and the rest
                                // parsed as an integer. For example '000120' gives '00012' and a
                                // counter of 12. Text that is not numeric after the cut makes
                                // Convert.ToInt32 throw, which rolls back the header update as
                                // well.
                                if (!string.IsNullOrEmpty(MaxItemno1))
                                    MaxItemno = Convert.ToInt32(MaxItemno1.Substring(0, MaxItemno1.Length - 1));

                                for (int i = 0; i <= tTable.Rows.Count - 1; i++)
                                {
                                    if (!string.IsNullOrEmpty(tTable.Rows[i]["product_id"].ToString().Trim()))
                                    {
                                        switch (tTable.Rows[i]["recnoModel"].ToString().Trim().ToUpper())
                                        {
                                            case "A":
                                                // The counter is raised before each insert. With a
                                                // stored maximum of 12, the first added row gets 13
                                                // and the next 14; ToString("D5") pads to five
                                                // digits and a literal 0 is appended, giving
                                                // '000130' and '000140'.
                                                MaxItemno++;
                                                // Added rows carry tag '0T', the header's trandate
                                                // and stock_id, '00' for both company ids, price 0
                                                // and disc 1. Besides product_id, only tradeqty
                                                // comes from the row.
                                                if (
                                                    !dtWork.ExecuteSQL(
                                                        "insert into productsummertmp(transtatus,lno,peigoodlno,trandate,parcompany_id,soncompany_id,stock_id,product_id,tranqty,price,disc,itemno) values('0T','" +
                                                        EscapeSql(_tradeHeader.tranlno.Trim()) + "','','" +
                                                        EscapeSql(_tradeHeader.trandate.Trim()) + "','00','00','" +
                                                        EscapeSql(_tradeHeader.stock_id.Trim()) + "','" +
                                                        EscapeSql(tTable.Rows[i]["product_id"].ToString().Trim()) + "'," +
                                                        tTable.Rows[i]["tradeqty"] + ",0,1,'" +
                                                        MaxItemno.ToString("D5") + "0')"))
                                                {
                                                    SetUserSession("ServerUp", "False");
                                                    throw CapturingError.throwErrMsg("修改状态新增明细数据失败！" + '\n' + dtWork.Errmsg.Trim());
                                                }
                                                break;
                                            // Edits change only tranqty, in productsummertmp when
                                            // the product has a row there and in productsummer
                                            // otherwise. Price, disc and itemno stay as stored.
                                            case "E":
                                                if (
                                                    !dtWork.GetDataSet(
                                                        "select product_id from productsummertmp where  lno='" +
                                                        EscapeSql(_tradeHeader.tranlno.Trim()) + "' and   product_id='" +
                                                        EscapeSql(tTable.Rows[i]["product_id"].ToString().Trim()) + "'", "tmpTable"
                                                        , ref ds))
                                                {
                                                    SetUserSession("ServerUp", "False");
                                                    throw
                                                        CapturingError.throwErrMsg("查找数据失败！" +
                                                                                   '\n' +
                                                                                   dtWork.Errmsg.Trim());
                                                }
                                                // A non-zero count means the temporary table holds
                                                // the product and receives the new quantity.
                                                if (ds.Tables["tmpTable"].Rows.Count != 0)
                                                {
                                                    if (
                                                        !dtWork.ExecuteSQL(
                                                            "update productsummertmp set tranqty=" + tTable.Rows[i]["tradeqty"] +
                                                            "  where lno='" +
                                                            EscapeSql(_tradeHeader.tranlno.Trim()) + "' and  product_id='" +
                                                            EscapeSql(tTable.Rows[i]["product_id"].ToString().Trim()) + "'"))
                                                    {
                                                        SetUserSession("ServerUp", "False");
                                                        throw
                                                            CapturingError.throwErrMsg("修改状态修改明细数据失败！" +
                                                                                       '\n' +
                                                                                       dtWork.Errmsg.Trim());
                                                    }
                                                }
                                                else
                                                {
                                                    // Otherwise productsummer's tranqty is replaced for
                                                    // this lno and product.
                                                    if (
                                                        !dtWork.ExecuteSQL(
                                                            "update productsummer set tranqty=" + tTable.Rows[i]["tradeqty"] +
                                                            "  where lno='" +
                                                            EscapeSql(_tradeHeader.tranlno.Trim()) + "' and  product_id='" +
                                                            EscapeSql(tTable.Rows[i]["product_id"].ToString().Trim()) + "'"))
                                                    {
                                                        SetUserSession("ServerUp", "False");
                                                        throw
                                                            CapturingError.throwErrMsg("修改状态修改明细数据失败！" +
                                                                                       '\n' +
                                                                                       dtWork.Errmsg.Trim());
                                                    }
                                                }
                                                break;
                                            // Delete does not renumber anything; the counter only
                                            // advances for added rows within this call.
                                            case "D":
                                                if (
                                                    !dtWork.GetDataSet(
                                                        "select product_id from productsummertmp where  lno='" +
                                                        EscapeSql(_tradeHeader.tranlno.Trim()) + "' and   product_id='" +
                                                        EscapeSql(tTable.Rows[i]["product_id"].ToString().Trim()) + "'", "tmpTable"
                                                        , ref ds))
                                                {
                                                    SetUserSession("ServerUp", "False");
                                                    throw
                                                        CapturingError.throwErrMsg("查找数据失败！" +
                                                                                   '\n' +
                                                                                   dtWork.Errmsg.Trim());
                                                }
                                                // The temporary row is deleted when found; otherwise
                                                // the productsummer row is deleted.
                                                if (ds.Tables["tmpTable"].Rows.Count != 0)
                                                {
                                                    if (
                                                        !dtWork.ExecuteSQL(
                                                            "delete from productsummertmp where lno='" +
                                                            EscapeSql(_tradeHeader.tranlno.Trim()) + "' and product_id='" +
                                                            EscapeSql(tTable.Rows[i]["product_id"].ToString().Trim()) + "'"))
                                                    {
                                                        SetUserSession("ServerUp", "False");
                                                        throw
                                                            CapturingError.throwErrMsg("修改状态删除明细数据失败！" +
                                                                                       '\n' +
                                                                                       dtWork.Errmsg.Trim());
                                                    }
                                                }
                                                else
                                                {
                                                    if (
                                                        !dtWork.ExecuteSQL(
                                                            "delete from productsummer where lno='" +
                                                            EscapeSql(_tradeHeader.tranlno.Trim()) + "' and product_id='" +
                                                            EscapeSql(tTable.Rows[i]["product_id"].ToString().Trim()) + "'"))
                                                    {
                                                        SetUserSession("ServerUp", "False");
                                                        throw
                                                            CapturingError.throwErrMsg("修改状态删除明细数据失败！" +
                                                                                       '\n' +
                                                                                       dtWork.Errmsg.Trim());
                                                    }
                                                }
                                                break;
                                        }
                                    }
                                }
                                #endregion

                                SetUserSession("ServerUp", "True");
                            }
                            else
                            {
                                // The header failure is reported before the counter query or any
                                // detail row runs.
                                SetUserSession("ServerUp", "False");
                                throw CapturingError.throwErrMsg("修改保存发货表头数据失败！" + '\n' +
                                                                 dtWork.Errmsg.Trim());
                            }
                            #endregion
                        }
                        break;
                    // FRMZFINNO sends the same statements as FRMFACINNO. The corptrade header is
                    // re-submitted with the caller's trandate and a 1900-01-01 audit date, and
                    // details are applied with added rows tagged 'ZF' and disc divided by 100.
                    case "FRMZFINNO":
                        {
                            #region 修改作废返厂单

                            ConvertDataTableAndList.SaleManager.tradeHeader _tradeHeader = ConvertDataTableAndList.ZipClass.BZipDeCompress<ConvertDataTableAndList.SaleManager.tradeHeader>(tZipByte1);
                            // The header update matches FRMFACINNO: trandate, tranqty, tranamt,
                            // operator, status 已提交, fauditdate 1900-01-01, cleared auditor and
                            // memo, and memo1.
                            if (
                                dtWork.ExecuteSQL("update corptrade set trandate='" + EscapeSql(_tradeHeader.trandate.Trim()) + "',tranqty=" + _tradeHeader.tranqty + ",tranamt=" +
                                                  _tradeHeader.tranamt + ",oasuser_id='" + EscapeSql(_tradeHeader.oasuser_id.Trim()) +
                                                  "',fauditstatus='已提交',fauditdate='1900-01-01',fauditsuser_id='',fauditmemo='',memo1='" +
                                                  EscapeSql(_tradeHeader.memo1.Trim()) + "' where tranlno='" + EscapeSql(_tradeHeader.tranlno.Trim()) + "'"))
                            {
                                #region 发货单明细处理

                                // Detail rows are decoded only in the success branch.
                                tTable =
                                    ConvertDataTableAndList.ConvertTableAndList.ConvertListToDataTable(
                                        ConvertDataTableAndList.ZipClass.BZipDeCompress<List<ConvertDataTableAndList.SaleManager.TradeDetail>>(
                                            tZipByte2),
                                        tFrmName);
                                for (int i = 0; i <= tTable.Rows.Count - 1; i++)
                                {
                                    if (!string.IsNullOrEmpty(tTable.Rows[i]["product_id"].ToString().Trim()))
                                    {
                                        switch (tTable.Rows[i]["recnoModel"].ToString().Trim().ToUpper())
                                        {
                                            case "A":
                                                // The insert uses tag 'ZF', the header's ids and
                                                // trandate, and the row's tradeqty, price and
                                                // disc/100.
                                                if (
                                                    !dtWork.ExecuteSQL(
                                                        "insert into productsummertmp(transtatus,lno,peigoodlno,trandate,parcompany_id,soncompany_id,stock_id,product_id,tranqty,price,disc) values('ZF','" +
                                                        EscapeSql(_tradeHeader.tranlno.Trim()) + "','','" +
                                                        EscapeSql(_tradeHeader.trandate.Trim()) + "','" +
                                                        EscapeSql(_tradeHeader.socompany_id.Trim()) + "','" +
                                                        EscapeSql(_tradeHeader.mdcompany_id.Trim()) + "','" +
                                                        EscapeSql(_tradeHeader.stock_id.Trim()) + "','" +
                                                        EscapeSql(tTable.Rows[i]["product_id"].ToString().Trim()) + "'," +
                                                        tTable.Rows[i]["tradeqty"] + "," +
                                                        tTable.Rows[i]["price"] + "," + (decimal.Parse(tTable.Rows[i]["disc"].ToString().Trim()) / 100) +
                                                        ")"))
                                                {
                                                    SetUserSession("ServerUp", "False");
                                                    throw CapturingError.throwErrMsg("修改状态新增明细数据失败！" + '\n' + dtWork.Errmsg.Trim());
                                                }
                                                break;
                                            case "E":
                                                // The edit lookup chooses between productsummertmp
                                                // and productsummer.
                                                if (
                                                    !dtWork.GetDataSet(
                                                        "select product_id from productsummertmp where  lno='" +
                                                        EscapeSql(_tradeHeader.tranlno.Trim()) + "' and   product_id='" +
                                                        EscapeSql(tTable.Rows[i]["product_id"].ToString().Trim()) + "'", "tmpTable"
                                                        , ref ds))
                                                {
                                                    SetUserSession("ServerUp", "False");
                                                    throw
                                                        CapturingError.throwErrMsg("查找数据失败！" +
                                                                                   '\n' +
                                                                                   dtWork.Errmsg.Trim());
                                                }
                                                // A temporary row takes the new tranqty, price and
                                                // scaled disc.
                                                if (ds.Tables["tmpTable"].Rows.Count != 0)
                                                {
                                                    if (
                                                        !dtWork.ExecuteSQL(
                                                            "update productsummertmp set tranqty=" + tTable.Rows[i]["tradeqty"] +
                                                            " , price=" + tTable.Rows[i]["price"] + " ,disc=" +
                                                            (decimal.Parse(tTable.Rows[i]["disc"].ToString().Trim()) / 100) + "  where lno='" +
                                                            EscapeSql(_tradeHeader.tranlno.Trim()) + "' and  product_id='" +
                                                            EscapeSql(tTable.Rows[i]["product_id"].ToString().Trim()) + "'"))
                                                    {
                                                        SetUserSession("ServerUp", "False");
                                                        throw
                                                            CapturingError.throwErrMsg("修改状态修改明细数据失败！" +
                                                                                       '\n' +
                                                                                       dtWork.Errmsg.Trim());
                                                    }
                                                }
                                                else
                                                {
                                                    // Without one, productsummer is updated instead.
                                                    if (
                                                        !dtWork.ExecuteSQL(
                                                            "update productsummer set tranqty=" + tTable.Rows[i]["tradeqty"] +
                                                            " , price=" + tTable.Rows[i]["price"] + " ,disc=" +
                                                            (decimal.Parse(tTable.Rows[i]["disc"].ToString().Trim()) / 100) + "  where lno='" +
                                                            EscapeSql(_tradeHeader.tranlno.Trim()) + "' and  product_id='" +
                                                            EscapeSql(tTable.Rows[i]["product_id"].ToString().Trim()) + "'"))
                                                    {
                                                        SetUserSession("ServerUp", "False");
                                                        throw
                                                            CapturingError.throwErrMsg("修改状态修改明细数据失败！" +
                                                                                       '\n' +
                                                                                       dtWork.Errmsg.Trim());
                                                    }
                                                }
                                                break;
                                            case "D":
                                                // Delete works the same way, touching only the table
                                                // that holds the product.
                                                if (
                                                    !dtWork.GetDataSet(
                                                        "select product_id from productsummertmp where  lno='" +
                                                        EscapeSql(_tradeHeader.tranlno.Trim()) + "' and   product_id='" +
                                                        EscapeSql(tTable.Rows[i]["product_id"].ToString().Trim()) + "'", "tmpTable"
                                                        , ref ds))
                                                {
                                                    SetUserSession("ServerUp", "False");
                                                    throw
                                                        CapturingError.throwErrMsg("查找数据失败！" +
                                                                                   '\n' +
                                                                                   dtWork.Errmsg.Trim());
                                                }
                                                if (ds.Tables["tmpTable"].Rows.Count != 0)
                                                {
                                                    if (
                                                        !dtWork.ExecuteSQL(
                                                            "delete from productsummertmp where lno='" +
                                                            EscapeSql(_tradeHeader.tranlno.Trim()) + "' and product_id='" +
                                                            EscapeSql(tTable.Rows[i]["product_id"].ToString().Trim()) + "'"))
                                                    {
                                                        SetUserSession("ServerUp", "False");
                                                        throw
                                                            CapturingError.throwErrMsg("修改状态删除明细数据失败！" +
                                                                                       '\n' +
                                                                                       dtWork.Errmsg.Trim());
                                                    }
                                                }
                                                else
                                                {
                                                    if (
                                                        !dtWork.ExecuteSQL(
                                                            "delete from productsummer where lno='" +
                                                            EscapeSql(_tradeHeader.tranlno.Trim()) + "' and product_id='" +
                                                            EscapeSql(tTable.Rows[i]["product_id"].ToString().Trim()) + "'"))
                                                    {
                                                        SetUserSession("ServerUp", "False");
                                                        throw
                                                            CapturingError.throwErrMsg("修改状态删除明细数据失败！" +
                                                                                       '\n' +
                                                                                       dtWork.Errmsg.Trim());
                                                    }
                                                }
                                                break;
                                        }
                                    }
                                }
                                #endregion
                                //发货单明细处理完成

                                SetUserSession("ServerUp", "True");
                            }
                            else
                            {
                                // A header failure stops the case, and nothing from the detail
                                // list is applied.
                                SetUserSession("ServerUp", "False");
                                throw CapturingError.throwErrMsg("修改保存发货表头数据失败！" + '\n' +
                                                                 dtWork.Errmsg.Trim());
                            }
                            #endregion
                        }
                        break;
                    // FRMFACSDNO writes to companytrade instead of corptrade and tags added rows
                    // '1F'. For added or edited rows it also keeps a price record in tspectset,
                    // keyed by the header's mdcompany_id and the product. The header failure
                    // throws immediately instead of through an else branch.
                    case "FRMFACSDNO":
                        {
                            #region 修改厂外发货单

                            // mdcompany_id from this header is used both as soncompany_id in
                            // productsummertmp and as twocompany_id in tspectset.
                            ConvertDataTableAndList.SaleManager.tradeHeader _tradeHeader = ConvertDataTableAndList.ZipClass.BZipDeCompress<ConvertDataTableAndList.SaleManager.tradeHeader>(tZipByte1);

                            // The companytrade header gets the caller's trandate, tranqty, tranamt
                            // and operator, with the audit state reset to 已提交 and 1900-01-01.
                            if (
                                !dtWork.ExecuteSQL(
                                    "update companytrade set trandate='" + EscapeSql(_tradeHeader.trandate.Trim()) + "',tranqty=" +
                                    _tradeHeader.tranqty + ",tranamt=" + _tradeHeader.tranamt + ",oasuser_id='" +
                                    EscapeSql(_tradeHeader.oasuser_id.Trim()) +
                                    "',fauditstatus='已提交',fauditdate='1900-01-01',fauditsuser_id='',fauditmemo='',memo1='" +
                                    EscapeSql(_tradeHeader.memo1.Trim()) + "' where tranlno='" + EscapeSql(_tradeHeader.tranlno.Trim()) + "'"))
                            {
                                SetUserSession("ServerUp", "False");
                                throw CapturingError.throwErrMsg("修改保存发货表头数据失败！" + '\n' + dtWork.Errmsg.Trim());
                            }
                            #region 处理明细账

                            // Reaching this point means the header update succeeded, so the detail
                            // region needs no enclosing branch.
                            tTable =
                                ConvertDataTableAndList.ConvertTableAndList.ConvertListToDataTable(
                                    ConvertDataTableAndList.ZipClass.BZipDeCompress<List<ConvertDataTableAndList.SaleManager.TradeDetail>>(
                                        tZipByte2),
                                    tFrmName);
                            for (int i = 0; i <= tTable.Rows.Count - 1; i++)
                            {
                                if (!string.IsNullOrEmpty(tTable.Rows[i]["product_id"].ToString().Trim()))
                                {
                                    switch (tTable.Rows[i]["recnoModel"].ToString().Trim().ToUpper())
                                    {
                                        case "A":
                                            // Added rows are tagged '1F'; disc is divided by 100
                                            // for productsummertmp, so 85 is stored as 0.85.
                                            if (
                                                !dtWork.ExecuteSQL(
                                                    "insert into productsummertmp(transtatus,lno,peigoodlno,trandate,parcompany_id,soncompany_id,stock_id,product_id,tranqty,price,disc) values('1F','" +
                                                    EscapeSql(_tradeHeader.tranlno.Trim()) + "','','" +
                                                    EscapeSql(_tradeHeader.trandate.Trim()) + "','" +
                                                    EscapeSql(_tradeHeader.socompany_id.Trim()) + "','" +
                                                    EscapeSql(_tradeHeader.mdcompany_id.Trim()) + "','" +
                                                    EscapeSql(_tradeHeader.stock_id.Trim()) + "','" +
                                                    EscapeSql(tTable.Rows[i]["product_id"].ToString().Trim()) + "'," +
                                                    tTable.Rows[i]["tradeqty"] + "," +
                                                    tTable.Rows[i]["price"] + "," + (decimal.Parse(tTable.Rows[i]["disc"].ToString().Trim()) / 100) +
                                                    ")"))
                                            {
                                                SetUserSession("ServerUp", "False");
                                                throw
                                                    CapturingError.throwErrMsg("修改状态新增明细数据失败！" +
                                                                               '\n' +
                                                                               dtWork.Errmsg.Trim());
                                            }
                                            // After the insert, tspectset is checked for a row
                                            // with twocompany_id equal to the header's
                                            // mdcompany_id and this product. The result decides
                                            // between insert and update, so the pair gets a new
                                            // record or has its existing one overwritten.
                                            if (
                                                !dtWork.GetDataSet(
                                                    "select product_id from tspectset where twocompany_id='" +
                                                    EscapeSql(_tradeHeader.mdcompany_id.Trim()) + "' and  product_id='" +
                                                    EscapeSql(tTable.Rows[i]["product_id"].ToString().Trim()) + "'", "tmpTable",
                                                    ref ds))
                                            {
                                                SetUserSession("ServerUp", "False");
                                                throw
                                                    CapturingError.throwErrMsg("查找数据失败！" +
                                                                               '\n' +
                                                                               dtWork.Errmsg.Trim());
                                            }
                                            // A new tspectset row is created with saleway 代销,
                                            // arrate 100, pricgrade 一级, askno, ifwinning and
                                            // winning set to 0, and the row's disc and price. disc
                                            // goes in as the raw value here: a disc of 85 is
                                            // stored as 85 in tspectset but as 0.85 in
                                            // productsummertmp.
                                            if (ds.Tables["tmpTable"].Rows.Count == 0)
                                            {
                                                if (
                                                    !dtWork.ExecuteSQL(
                                                        "insert into tspectset(twocompany_id,product_id,saleway,arrate,disc,price,pricgrade,askno,ifwinning,winning)  values('" +
                                                        EscapeSql(_tradeHeader.mdcompany_id.Trim()) + "','" +
                                                        EscapeSql(tTable.Rows[i]["product_id"].ToString().Trim()) +
                                                        "','代销',100," +
                                                        tTable.Rows[i]["disc"] + "," + tTable.Rows[i]["price"] +
                                                        ",'一级',0,0,0)"))
                                                {
                                                    SetUserSession("ServerUp", "False");
                                                    throw
                                                        CapturingError.throwErrMsg("写入零售商单价表失败！" +
                                                                                   '\n' +
                                                                                   dtWork.Errmsg.Trim());
                                                }
                                            }
                                            else
                                            {
                                                // An existing tspectset row has only disc (raw) and
                                                // price replaced; its saleway, arrate, grade and
                                                // other columns keep their values.
                                                if (
                                                    !dtWork.ExecuteSQL(
                                                        "update tspectset set disc=" + tTable.Rows[i]["disc"] +
                                                        ",price=" + tTable.Rows[i]["price"] +
                                                        " where  twocompany_id= '" +
                                                        EscapeSql(_tradeHeader.mdcompany_id.Trim()) + "' and product_id='" +
                                                        EscapeSql(tTable.Rows[i]["product_id"].ToString().Trim()) + "'"))
                                                {
                                                    SetUserSession("ServerUp", "False");
                                                    throw
                                                        CapturingError.throwErrMsg("更新零售商单价表失败！" +
                                                                                   '\n' +
                                                                                   dtWork.Errmsg.Trim());
                                                }
                                            }
                                            break;
                                        // Edit first updates tranqty, price and disc/100 in
                                        // productsummertmp or productsummer, depending on where
                                        // the product's row is found. It then repeats the same
                                        // tspectset insert-or-update as the add path.
                                        case "E":

                                            if (
                                                !dtWork.GetDataSet(
                                                    "select product_id from productsummertmp where lno='" +
                                                    EscapeSql(_tradeHeader.tranlno.Trim()) + "' and   product_id='" +
                                                    EscapeSql(tTable.Rows[i]["product_id"].ToString().Trim()) + "'", "tmpTable"
                                                    , ref ds))
                                            {
                                                SetUserSession("ServerUp", "False");
                                                throw
                                                    CapturingError.throwErrMsg("查找数据失败！" +
                                                                               '\n' +
                                                                               dtWork.Errmsg.Trim());
                                            }
                                            // A non-zero count routes the quantity, price and
                                            // scaled disc to the temporary row.
                                            if (ds.Tables["tmpTable"].Rows.Count != 0)
                                            {
                                                if (
                                                    !dtWork.ExecuteSQL(
                                                        "update productsummertmp set tranqty=" + tTable.Rows[i]["tradeqty"] +
                                                        " , price=" + tTable.Rows[i]["price"] + " ,disc=" +
                                                        (decimal.Parse(tTable.Rows[i]["disc"].ToString().Trim()) / 100) + "  where lno='" +
                                                        EscapeSql(_tradeHeader.tranlno.Trim()) + "' and  product_id='" +
                                                        EscapeSql(tTable.Rows[i]["product_id"].ToString().Trim()) + "'"))
                                                {
                                                    SetUserSession("ServerUp", "False");
                                                    throw
                                                        CapturingError.throwErrMsg("修改状态修改明细数据失败！" +
                                                                                   '\n' +
                                                                                   dtWork.Errmsg.Trim());
                                                }
                                            }
                                            else
                                            {
                                                // Otherwise productsummer receives them.
                                                if (
                                                    !dtWork.ExecuteSQL(
                                                        "update productsummer set tranqty=" + tTable.Rows[i]["tradeqty"] +
                                                        " , price=" + tTable.Rows[i]["price"] + " ,disc=" +
                                                        (decimal.Parse(tTable.Rows[i]["disc"].ToString().Trim()) / 100) + "  where lno='" +
                                                        EscapeSql(_tradeHeader.tranlno.Trim()) + "' and  product_id='" +
                                                        EscapeSql(tTable.Rows[i]["product_id"].ToString().Trim()) + "'"))
                                                {
                                                    SetUserSession("ServerUp", "False");
                                                    throw
                                                        CapturingError.throwErrMsg("修改状态修改明细数据失败！" +
                                                                                   '\n' +
                                                                                   dtWork.Errmsg.Trim());
                                                }
                                            }
                                            // The same table name tmpTable is used for this
                                            // tspectset lookup, and the count read right after is
                                            // taken as the tspectset result for this company and
                                            // product.
                                            if (
                                                !dtWork.GetDataSet(
                                                    "select product_id from tspectset where twocompany_id='" +
                                                    EscapeSql(_tradeHeader.mdcompany_id.Trim()) + "' and  product_id='" +
                                                    EscapeSql(tTable.Rows[i]["product_id"].ToString().Trim()) + "'", "tmpTable",
                                                    ref ds))
                                            {
                                                SetUserSession("ServerUp", "False");
                                                throw
                                                    CapturingError.throwErrMsg("查找数据失败！" +
                                                                               '\n' +
                                                                               dtWork.Errmsg.Trim());
                                            }
                                            // No tspectset record yet for this company and product
                                            // leads to a fresh insert with the fixed 代销 and 一级
                                            // values.
                                            if (ds.Tables["tmpTable"].Rows.Count == 0)
                                            {
                                                if (
                                                    !dtWork.ExecuteSQL(
                                                        "insert into tspectset(twocompany_id,product_id,saleway,arrate,disc,price,pricgrade,askno,ifwinning,winning)  values('" +
                                                        EscapeSql(_tradeHeader.mdcompany_id.Trim()) + "','" +
                                                        EscapeSql(tTable.Rows[i]["product_id"].ToString().Trim()) +
                                                        "','代销',100," +
                                                        tTable.Rows[i]["disc"] + "," + tTable.Rows[i]["price"] +
                                                        ",'一级',0,0,0)"))
                                                {
                                                    SetUserSession("ServerUp", "False");
                                                    throw
                                                        CapturingError.throwErrMsg("写入零售商单价表失败！" +
                                                                                   '\n' +
                                                                                   dtWork.Errmsg.Trim());
                                                }
                                            }
                                            else
                                            {
                                                // An existing record gets the raw disc and the price
                                                // from the edited row.
                                                if (
                                                    !dtWork.ExecuteSQL(
                                                        "update tspectset set disc=" + tTable.Rows[i]["disc"] +
                                                        ",price=" + tTable.Rows[i]["price"] +
                                                        " where  twocompany_id= '" +
                                                        EscapeSql(_tradeHeader.mdcompany_id.Trim()) + "' and product_id='" +
                                                        EscapeSql(tTable.Rows[i]["product_id"].ToString().Trim()) + "'"))
                                                {
                                                    SetUserSession("ServerUp", "False");
                                                    throw
                                                        CapturingError.throwErrMsg("更新零售商单价表失败！" +
                                                                                   '\n' +
                                                                                   dtWork.Errmsg.Trim());
                                                }
                                            }
                                            break;
                                        // Delete removes the product's row from productsummertmp
                                        // or productsummer and leaves the tspectset price record
                                        // in place.
                                        case "D":

                                            if (
                                                !dtWork.GetDataSet(
                                                    "select product_id from productsummertmp where lno='" +
                                                    EscapeSql(_tradeHeader.tranlno.Trim()) + "' and   product_id='" +
                                                    EscapeSql(tTable.Rows[i]["product_id"].ToString().Trim()) + "'", "tmpTable"
                                                    , ref ds))
                                            {
                                                SetUserSession("ServerUp", "False");
                                                throw
                                                    CapturingError.throwErrMsg("查找数据失败！" +
                                                                               '\n' +
                                                                               dtWork.Errmsg.Trim());
                                            }
                                            // The temporary table is preferred when it holds the
                                            // product.
                                            if (ds.Tables["tmpTable"].Rows.Count != 0)
                                            {
                                                if (
                                                    !dtWork.ExecuteSQL(
                                                        "delete from productsummertmp where lno='" +
                                                        EscapeSql(_tradeHeader.tranlno.Trim()) + "' and product_id='" +
                                                        EscapeSql(tTable.Rows[i]["product_id"].ToString().Trim()) + "'"))
                                                {
                                                    SetUserSession("ServerUp", "False");
                                                    throw
                                                        CapturingError.throwErrMsg("修改状态删除明细数据失败！" +
                                                                                   '\n' +
                                                                                   dtWork.Errmsg.Trim());
                                                }
                                            }
                                            else
                                            {
                                                if (
                                                    !dtWork.ExecuteSQL(
                                                        "delete from productsummer where lno='" +
                                                        EscapeSql(_tradeHeader.tranlno.Trim()) + "' and product_id='" +
                                                        EscapeSql(tTable.Rows[i]["product_id"].ToString().Trim()) + "'"))
                                                {
                                                    SetUserSession("ServerUp", "False");
                                                    throw
                                                        CapturingError.throwErrMsg("修改状态删除明细数据失败！" +
                                                                                   '\n' +
                                                                                   dtWork.Errmsg.Trim());
                                                }
                                            }
                                            break;
                                    }
                                }
                            }
                            #endregion
                            // The header update threw on failure, so reaching this point means the
                            // companytrade row and every detail row were written.
                            SetUserSession("ServerUp", "True");
                            #endregion
                        }
                        break;
                    // FRMRETABKNO edits a companytrade document like FRMFACSDNO, but added rows
                    // are tagged '2T' and no tspectset record is written.
                    case "FRMRETABKNO":
                        {
                            #region 修改退货单

                            ConvertDataTableAndList.SaleManager.tradeHeader _tradeHeader = ConvertDataTableAndList.ZipClass.BZipDeCompress<ConvertDataTableAndList.SaleManager.tradeHeader>(tZipByte1);
                            // The header update is the same companytrade re-submit as in
                            // FRMFACSDNO; a failure throws before the details are read.
                            if (
                                !dtWork.ExecuteSQL(
                                    "update companytrade set trandate='" + EscapeSql(_tradeHeader.trandate.Trim()) + "',tranqty=" +
                                    _tradeHeader.tranqty + ",tranamt=" + _tradeHeader.tranamt + ",oasuser_id='" +
                                    EscapeSql(_tradeHeader.oasuser_id.Trim()) +
                                    "',fauditstatus='已提交',fauditdate='1900-01-01',fauditsuser_id='',fauditmemo='',memo1='" +
                                    EscapeSql(_tradeHeader.memo1.Trim()) + "' where tranlno='" + EscapeSql(_tradeHeader.tranlno.Trim()) + "'"))
                            {
                                SetUserSession("ServerUp", "False");
                                throw CapturingError.throwErrMsg("修改保存发货表头数据失败！" + '\n' + dtWork.Errmsg.Trim());
                            }
                            #region 处理明细账

                            // The TradeDetail list is decoded after the header has been saved.
                            tTable =
                                ConvertDataTableAndList.ConvertTableAndList.ConvertListToDataTable(
                                    ConvertDataTableAndList.ZipClass.BZipDeCompress<List<ConvertDataTableAndList.SaleManager.TradeDetail>>(
                                        tZipByte2),
                                    tFrmName);
                            for (int i = 0; i <= tTable.Rows.Count - 1; i++)
                            {
                                if (!string.IsNullOrEmpty(tTable.Rows[i]["product_id"].ToString().Trim()))
                                {
                                    switch (tTable.Rows[i]["recnoModel"].ToString().Trim().ToUpper())
                                    {
                                        case "A":
                                            // Added rows use tag '2T', the header's trandate and
                                            // ids, and disc divided by 100.
                                            if (
                                                !dtWork.ExecuteSQL(
                                                    "insert into productsummertmp(transtatus,lno,peigoodlno,trandate,parcompany_id,soncompany_id,stock_id,product_id,tranqty,price,disc) values('2T','" +
                                                    EscapeSql(_tradeHeader.tranlno.Trim()) + "','','" +
                                                    EscapeSql(_tradeHeader.trandate.Trim()) + "','" +
                                                    EscapeSql(_tradeHeader.socompany_id.Trim()) + "','" +
                                                    EscapeSql(_tradeHeader.mdcompany_id.Trim()) + "','" +
                                                    EscapeSql(_tradeHeader.stock_id.Trim()) + "','" +
                                                    EscapeSql(tTable.Rows[i]["product_id"].ToString().Trim()) + "'," +
                                                    tTable.Rows[i]["tradeqty"] + "," +
                                                    tTable.Rows[i]["price"] + "," + (decimal.Parse(tTable.Rows[i]["disc"].ToString().Trim()) / 100) +
                                                    ")"))
                                            {
                                                SetUserSession("ServerUp", "False");
                                                throw
                                                    CapturingError.throwErrMsg("修改状态新增明细数据失败！" +
                                                                               '\n' +
                                                                               dtWork.Errmsg.Trim());
                                            }
                                            break;
                                        case "E":

                                            // The edit lookup decides whether the temporary table
                                            // or productsummer receives the new values.
                                            if (
                                                !dtWork.GetDataSet(
                                                    "select product_id from productsummertmp where  lno='" +
                                                    EscapeSql(_tradeHeader.tranlno.Trim()) + "' and   product_id='" +
                                                    EscapeSql(tTable.Rows[i]["product_id"].ToString().Trim()) + "'", "tmpTable"
                                                    , ref ds))
                                            {
                                                SetUserSession("ServerUp", "False");
                                                throw
                                                    CapturingError.throwErrMsg("查找数据失败！" +
                                                                               '\n' +
                                                                               dtWork.Errmsg.Trim());
                                            }
                                            // When the temporary row exists, tranqty, price and
                                            // the scaled disc are written there.
                                            if (ds.Tables["tmpTable"].Rows.Count != 0)
                                            {
                                                if (
                                                    !dtWork.ExecuteSQL(
                                                        "update productsummertmp set tranqty=" + tTable.Rows[i]["tradeqty"] +
                                                        " , price=" + tTable.Rows[i]["price"] + " ,disc=" +
                                                        (decimal.Parse(tTable.Rows[i]["disc"].ToString().Trim()) / 100) + "  where lno='" +
                                                        EscapeSql(_tradeHeader.tranlno.Trim()) + "' and  product_id='" +
                                                        EscapeSql(tTable.Rows[i]["product_id"].ToString().Trim()) + "'"))
                                                {
                                                    SetUserSession("ServerUp", "False");
                                                    throw
                                                        CapturingError.throwErrMsg("修改状态新增明细数据失败！" +
                                                                                   '\n' +
                                                                                   dtWork.Errmsg.Trim());
                                                }
                                            }
                                            else
                                            {
                                                // Otherwise the same values are written to
                                                // productsummer.
                                                if (
                                                    !dtWork.ExecuteSQL(
                                                        "update productsummer set tranqty=" + tTable.Rows[i]["tradeqty"] +
                                                        " , price=" + tTable.Rows[i]["price"] + " ,disc=" +
                                                        (decimal.Parse(tTable.Rows[i]["disc"].ToString().Trim()) / 100) + "  where lno='" +
                                                        EscapeSql(_tradeHeader.tranlno.Trim()) + "' and  product_id='" +
                                                        EscapeSql(tTable.Rows[i]["product_id"].ToString().Trim()) + "'"))
                                                {
                                                    SetUserSession("ServerUp", "False");
                                                    throw
                                                        CapturingError.throwErrMsg("修改状态新增明细数据失败！" +
                                                                                   '\n' +
                                                                                   dtWork.Errmsg.Trim());
                                                }
                                            }
                                            break;
                                        case "D":

                                            // Delete uses the same lookup to pick one of the two
                                            // tables.
                                            if (
                                                !dtWork.GetDataSet(
                                                    "select product_id from productsummertmp where  lno='" +
                                                    EscapeSql(_tradeHeader.tranlno.Trim()) + "' and   product_id='" +
                                                    EscapeSql(tTable.Rows[i]["product_id"].ToString().Trim()) + "'", "tmpTable"
                                                    , ref ds))
                                            {
                                                SetUserSession("ServerUp", "False");
                                                throw
                                                    CapturingError.throwErrMsg("查找数据失败！" +
                                                                               '\n' +
                                                                               dtWork.Errmsg.Trim());
                                            }
                                            // A non-zero count sends the delete to
                                            // productsummertmp.
                                            if (ds.Tables["tmpTable"].Rows.Count != 0)
                                            {
                                                if (
                                                    !dtWork.ExecuteSQL(
                                                        "delete from productsummertmp where lno='" +
                                                        EscapeSql(_tradeHeader.tranlno.Trim()) + "' and product_id='" +
                                                        EscapeSql(tTable.Rows[i]["product_id"].ToString().Trim()) + "'"))
                                                {
                                                    SetUserSession("ServerUp", "False");
                                                    throw
                                                        CapturingError.throwErrMsg("修改状态删除明细数据失败！" +
                                                                                   '\n' +
                                                                                   dtWork.Errmsg.Trim());
                                                }
                                            }
                                            else
                                            {
                                                // The fallback removes the product from
                                                // productsummer for this lno.
                                                if (
                                                    !dtWork.ExecuteSQL(
                                                        "delete from productsummer where lno='" +
                                                        EscapeSql(_tradeHeader.tranlno.Trim()) + "' and product_id='" +
                                                        EscapeSql(tTable.Rows[i]["product_id"].ToString().Trim()) + "'"))
                                                {
                                                    SetUserSession("ServerUp", "False");
                                                    throw
                                                        CapturingError.throwErrMsg("修改状态删除明细数据失败！" +
                                                                                   '\n' +
                                                                                   dtWork.Errmsg.Trim());
                                                }
                                            }
                                            break;
                                    }
                                }
                            }
                            #endregion
                            // Reached only after the header and all detail statements have
                            // succeeded.
                            SetUserSession("ServerUp", "True");
                            #endregion
                        }
                        break;
                    // FRMCORPPDNO edits a stocktake. The header is a PdNo written to the pdno
                    // table keyed by pdlno, and Pd detail rows go directly into the pd table, with
                    // no temporary table involved.
                    case "FRMCORPPDNO":
                        {
                            #region 修改盘点单

                            ConvertDataTableAndList.SaleManager.PdNo _pdHander = ConvertDataTableAndList.ZipClass.BZipDeCompress<ConvertDataTableAndList.SaleManager.PdNo>(tZipByte1);

                            // The header update writes pddate, the totals tpdqty, tchekqty and
                            // tsubqty, pdsuser_id and memo1, and resets the audit state to 已提交
                            // with fauditdate 1900-01-01.
                            if (
                                !dtWork.ExecuteSQL(
                                    "update pdno set pddate='" + EscapeSql(_pdHander.pddate.Trim()) + "',tpdqty=" +
                                    _pdHander.tpdqty + ",tchekqty=" + _pdHander.tchekqty + ",tsubqty=" + _pdHander.tsubqty + ",pdsuser_id='" +
                                    EscapeSql(_pdHander.pdsuser_id.Trim()) +
                                    "',fauditstatus='已提交',fauditdate='1900-01-01',fauditsuser_id='',memo1='" +
                                    EscapeSql(_pdHander.memo1.Trim()) + "' where pdlno='" + EscapeSql(_pdHander.pdlno.Trim()) + "'"))
                            {
                                SetUserSession("ServerUp", "False");
                                throw CapturingError.throwErrMsg("修改保存发货表头数据失败！" + '\n' + dtWork.Errmsg.Trim());
                            }

                            // The Pd list becomes a table whose rows must carry product_id,
                            // recnoModel, pdqty, chekqty, subqty, itemno and recid, because the
                            // format call below reads all of them for every row.
                            tTable =
                                ConvertDataTableAndList.ConvertTableAndList.ConvertListToDataTable(
                                    ConvertDataTableAndList.ZipClass.BZipDeCompress<List<ConvertDataTableAndList.SaleManager.Pd>>(
                                        tZipByte2),
                                    tFrmName);
                            // This loop uses foreach. The action for each row is built as a format
                            // string and run through one shared ExecuteSQL call.
                            foreach (DataRow dr in tTable.Rows)
                            {
                                if (!string.IsNullOrEmpty(dr["product_id"].ToString().Trim()))
                                {
                                    // str stays empty for a recnoModel other than A, E or D. The
                                    // && below then short-circuits, and no SQL runs for that row.
                                    string str = "";
                                    switch (dr["recnoModel"].ToString().Trim().ToUpper())
                                    {
                                        case "A":
                                            MaxItemno++;
                                            // The insert takes itemno from the row itself ({5}) as
                                            // quoted text, and the three quantities ({2} to {4})
                                            // unquoted.
                                            str = "insert into pd(pdlno,product_id,pdqty,chekqty,subqty,itemno) values('{0}','{1}',{2},{3},{4},'{5}')";
                                            break;
                                        case "E":
                                            // An edit matches on pdlno and product_id, so every pd
                                            // row of this stocktake with that product gets the new
                                            // quantities.
                                            str = "update pd set pdqty = {2},chekqty={3},subqty={4} where pdlno='{0}' and product_id='{1}'";
                                            break;
                                        case "D":
                                            // A delete matches only on recid ({6}), the row's own
                                            // identifier; pdlno and product_id are not part of the
                                            // condition.
                                            str = "delete from pd where recid={6}";
                                            break;
                                    }
                                    // string.Format always receives all seven arguments, and a
                                    // template ignores the ones it does not reference. pdlno is
                                    // trimmed and escaped, product_id and itemno are escaped but
                                    // not trimmed, and the quantities and recid are inserted as
                                    // their plain text.
                                    if (
                                        str != "" && !dtWork.ExecuteSQL(
                                            string.Format(str, EscapeSql(_pdHander.pdlno.Trim())
                                                          , EscapeSql(dr["product_id"].ToString())
                                                          , dr["pdqty"], dr["chekqty"], dr["subqty"], EscapeSql(dr["itemno"].ToString()), dr["recid"])))
                                    {
                                        // Any failing statement, whether insert, update or delete,
                                        // reports the same message and rolls back the whole
                                        // stocktake edit.
                                        SetUserSession("ServerUp", "False");
                                        throw CapturingError.throwErrMsg("修改状态新增明细数据失败！" + '\n' + dtWork.Errmsg.Trim());
                                    }
                                }
                            }

                            SetUserSession("ServerUp", "True");

                            #endregion
                        }
                        break;
                    // FRMAGEPDNO edits an Apno header in apno keyed by aplno and applies Ap detail
                    // rows straight to the ap table, with no lookup in a temporary table.
                    case "FRMAGEPDNO":
                        {
                            #region 修改库存盘点单

                            ConvertDataTableAndList.SaleManager.Apno _pdHander = ConvertDataTableAndList.ZipClass.BZipDeCompress<ConvertDataTableAndList.SaleManager.Apno>(tZipByte1);

                            // The update writes apdate, the three totals, pdsuser_id and memo1,
                            // and resets the audit state to 已提交 and 1900-01-01.
                            if (
                                !dtWork.ExecuteSQL(
                                    "update apno set apdate='" + EscapeSql(_pdHander.apdate.Trim()) + "',tpdqty=" +
                                    _pdHander.tpdqty + ",tchekqty=" + _pdHander.tchekqty + ",tsubqty=" + _pdHander.tsubqty + ",pdsuser_id='" +
                                    EscapeSql(_pdHander.pdsuser_id.Trim()) +
                                    "',fauditstatus='已提交',fauditdate='1900-01-01',fauditsuser_id='',memo1='" +
                                    EscapeSql(_pdHander.memo1.Trim()) + "' where aplno='" + EscapeSql(_pdHander.aplno.Trim()) + "'"))
                            {
                                SetUserSession("ServerUp", "False");
                                throw CapturingError.throwErrMsg("修改保存发货表头数据失败！" + '\n' + dtWork.Errmsg.Trim());
                            }

                            // The Ap list is converted into the table read by the loop below.
                            tTable =
                                ConvertDataTableAndList.ConvertTableAndList.ConvertListToDataTable(
                                    ConvertDataTableAndList.ZipClass.BZipDeCompress<List<ConvertDataTableAndList.SaleManager.Ap>>(
                                        tZipByte2),
                                    tFrmName);
                            for (int i = 0; i <= tTable.Rows.Count - 1; i++)
                            {
                                if (!string.IsNullOrEmpty(tTable.Rows[i]["product_id"].ToString().Trim()))
                                {
                                    switch (tTable.Rows[i]["recnoModel"].ToString().Trim().ToUpper())
                                    {
                                        // Added rows get aplno, product_id and the three
                                        // quantities; no itemno is written.
                                        case "A":
                                            if (
                                                !dtWork.ExecuteSQL(
                                                    "insert into ap(aplno,product_id,pdqty,chekqty,subqty) values('" +
                                                    EscapeSql(_pdHander.aplno.Trim()) + "','" +
                                                    EscapeSql(tTable.Rows[i]["product_id"].ToString().Trim()) + "'," +
                                                    tTable.Rows[i]["pdqty"] + "," +
                                                    tTable.Rows[i]["chekqty"] + "," + tTable.Rows[i]["subqty"] +
                                                    ")"))
                                            {
                                                SetUserSession("ServerUp", "False");
                                                throw CapturingError.throwErrMsg("修改状态新增明细数据失败！" + '\n' + dtWork.Errmsg.Trim());
                                            }
                                            break;
                                        case "E":
                                            // Edit matches on aplno and product_id and replaces
                                            // pdqty, chekqty and subqty together.
                                            if (
                                                !dtWork.ExecuteSQL(
                                                    "update ap set pdqty=" + tTable.Rows[i]["pdqty"] + " ,chekqty=" +
                                                    tTable.Rows[i]["chekqty"] + " , subqty=" + tTable.Rows[i]["subqty"] +
                                                    " where aplno='" + EscapeSql(_pdHander.aplno.Trim()) + "' and   product_id='" +
                                                    EscapeSql(tTable.Rows[i]["product_id"].ToString().Trim()) + "'"))
                                            {
                                                SetUserSession("ServerUp", "False");
                                                throw
                                                    CapturingError.throwErrMsg("修改状态修改明细数据失败！" +
                                                                               '\n' +
                                                                               dtWork.Errmsg.Trim());
                                            }
                                            break;
                                        case "D":

                                            // Delete uses the same aplno and product_id condition,
                                            // removing every ap row of this document for the
                                            // product.
                                            if (
                                                !dtWork.ExecuteSQL(
                                                    "delete from ap where aplno='" + EscapeSql(_pdHander.aplno.Trim()) +
                                                    "' and product_id='" + EscapeSql(tTable.Rows[i]["product_id"].ToString().Trim()) + "'"))
                                            {
                                                SetUserSession("ServerUp", "False");
                                                throw
                                                    CapturingError.throwErrMsg("修改状态删除明细数据失败！" +
                                                                               '\n' +
                                                                               dtWork.Errmsg.Trim());
                                            }
                                            break;
                                    }
                                }
                            }
                            // Reached after the header and all ap statements have succeeded.
                            SetUserSession("ServerUp", "True");

                            #endregion
                        }
                        break;
                    //修改调拨单
                    case "FRMALLOTS":
                        {
                            #region 修改调拨单

                            // FRMALLOTS decompresses an allots header and allotdetail rows. The
                            // header row in allots is keyed by allotlno, and detail rows are
                            // written directly to allotdetail with no lookup step.
                            ConvertDataTableAndList.SaleManager.allots _allots = ConvertDataTableAndList.ZipClass.BZipDeCompress<ConvertDataTableAndList.SaleManager.allots>(tZipByte1);

                            // tokqty receives the same tallotqty value as tallotqty. outstock_id
                            // and instock_id are replaced, and the audit state returns to 已提交 with
                            // fauditdate 1900-01-01.
                            if (
                                !dtWork.ExecuteSQL(
                                    "update allots set allotdate='" + EscapeSql(_allots.allotdate.Trim()) + "',outstock_id='" +
                                    EscapeSql(_allots.outstock_id.Trim()) + "',instock_id='" + EscapeSql(_allots.instock_id.Trim()) + "',tallotqty=" +
                                    _allots.tallotqty + ",tokqty=" + _allots.tallotqty + ",allotsuser_id='" +
                                    EscapeSql(_allots.allotsuser_id.Trim()) +
                                    "',fauditstatus='已提交',fauditdate='1900-01-01',fauditsuser_id='',memo1='" +
                                    EscapeSql(_allots.memo1.Trim()) + "' where  allotlno='" + EscapeSql(_allots.allotlno.Trim()) + "'"))
                            {
                                SetUserSession("ServerUp", "False");
                                throw CapturingError.throwErrMsg("更新总公司调拨表头失败！" + '\n' + dtWork.Errmsg.Trim());
                            }

                            // The allotdetail list is decoded after the header update has
                            // succeeded, since that failure throws first.
                            tTable =
                                ConvertDataTableAndList.ConvertTableAndList.ConvertListToDataTable(
                                    ConvertDataTableAndList.ZipClass.BZipDeCompress<
                                        List<ConvertDataTableAndList.SaleManager.allotdetail>>(tZipByte2),
                                    tFrmName);
                            for (int i = 0; i <= tTable.Rows.Count - 1; i++)
                            {
                                if (!string.IsNullOrEmpty(tTable.Rows[i]["product_id"].ToString().Trim()))
                                {
                                    switch (tTable.Rows[i]["recnoModel"].ToString().Trim().ToUpper())
                                    {
                                        case "A":
                                            MaxItemno++;
                                            // Each added allotdetail row uses allotqty for both
                                            // allotqty and okqty. Its itemno comes from the row's
                                            // own itemno text, trimmed and escaped.
                                            if (
                                                !dtWork.ExecuteSQL(
                                                    "insert into allotdetail(allotlno,product_id,allotqty,okqty,itemno) values('" +
                                                    EscapeSql(_allots.allotlno.Trim()) + "','" +
                                                    EscapeSql(tTable.Rows[i]["product_id"].ToString().Trim()) + "'," +
                                                    tTable.Rows[i]["allotqty"] + "," + tTable.Rows[i]["allotqty"] + ",'" + EscapeSql(tTable.Rows[i]["itemno"].ToString().Trim()) +
                                                    "')"))
                                            {
                                                SetUserSession("ServerUp", "False");
                                                throw
                                                    CapturingError.throwErrMsg("新增总公司调拨明细失败！" +
                                                                               '\n' +
                                                                               dtWork.Errmsg.Trim());
                                            }
                                            break;
                                        case "E":
                                            // Edit sets allotqty and okqty to the row's allotqty
                                            // for every allotdetail row of this allotlno with that
                                            // product.
                                            if (
                                                !dtWork.ExecuteSQL(
                                                    "update allotdetail set allotqty=" + tTable.Rows[i]["allotqty"] +
                                                    ", okqty=" + tTable.Rows[i]["allotqty"] + "  where allotlno='" +
                                                    EscapeSql(_allots.allotlno.Trim()) + "' and   product_id='" +
                                                    EscapeSql(tTable.Rows[i]["product_id"].ToString().Trim()) + "'"))
                                            {
                                                SetUserSession("ServerUp", "False");
                                                throw
                                                    CapturingError.throwErrMsg("更新总公司调拨明细失败！" +
                                                                               '\n' +
                                                                               dtWork.Errmsg.Trim());
                                            }
                                            break;
                                        case "D":

                                            // Delete removes the product's allotdetail rows for
                                            // this allotlno.
                                            if (
                                                !dtWork.ExecuteSQL(
                                                    "delete from allotdetail where allotlno='" + EscapeSql(_allots.allotlno.Trim()) +
                                                    "' and product_id='" + EscapeSql(tTable.Rows[i]["product_id"].ToString().Trim()) +
                                                    "'"))
                                            {
                                                SetUserSession("ServerUp", "False");
                                                throw
                                                    CapturingError.throwErrMsg("删除总公司调拨明细失败！" +
                                                                               '\n' +
                                                                               dtWork.Errmsg.Trim());
                                            }
                                            break;
                                    }
                                }
                            }
                            // Reached only when the header and every detail statement succeeded.
                            SetUserSession("ServerUp", "True");
                            #endregion
                        }
                        break;
                    //更新架位

                    #region
                    case "FRMSKUSTOCKINITPLACEDTS":
                        {
                            // FRMSKUSTOCKINITPLACEDTS only changes skuplace on one corpstorage
                            // row, identified by the StockInitPlace header's stock_id and
                            // product_id. The detail array is ignored.
                            ConvertDataTableAndList.StockManager.StockInitPlace _stockInitPlaceHander = ConvertDataTableAndList.ZipClass.BZipDeCompress<ConvertDataTableAndList.StockManager.StockInitPlace>(tZipByte1);


                            //判断是否已建档，没存在，提示库存未建档
                            if (!dtWork.GetDataSet("select skuplace from corpstorage where stock_id='" + EscapeSql(_stockInitPlaceHander.stock_id.Trim()) + "' and product_id='" + EscapeSql(_stockInitPlaceHander.product_id.Trim()) + "'", tFrmName, ref ds))
                            {
                                // A failed lookup aborts before any update, and the catch block
                                // rolls back the still empty transaction.
                                SetUserSession("ServerUp", "False");
                                throw CapturingError.throwErrMsg("查询失败！" + '\n' + dtWork.Errmsg.Trim());
                            }
                            // The lookup is filled into ds under the form name, and the first
                            // table of ds is checked. ds has had no other query in this case, so
                            // an empty result means the pair has no corpstorage row. The call then
                            // fails with a message naming both ids, before any update runs.
                            if (ds.Tables[0].Rows.Count == 0)
                            {
                                SetUserSession("ServerUp", "False");
                                throw CapturingError.throwErrMsg("仓库[" + _stockInitPlaceHander.stock_id.Trim() + "],物料[" + _stockInitPlaceHander.product_id.Trim() + "],不存在！" + '\n' + dtWork.Errmsg.Trim());
                            }

                            // The update keys on the same stock_id and product_id as the existence
                            // check, so the row it targets is the one just found; the new skuplace
                            // is trimmed and escaped.
                            if (
                                !dtWork.ExecuteSQL(
                                    "update corpstorage set skuplace='" + EscapeSql(_stockInitPlaceHander.skuplace.Trim())
                                    + "' where  stock_id='" + EscapeSql(_stockInitPlaceHander.stock_id.Trim())
                                    + "' and product_id='" + EscapeSql(_stockInitPlaceHander.product_id.Trim()) + "'"))
                            {
                                SetUserSession("ServerUp", "False");
                                throw CapturingError.throwErrMsg("更新架位失败！" + '\n' + dtWork.Errmsg.Trim());
                            }

                            // Success here means exactly one kind of change was made: the shelf
                            // place of the matched corpstorage row.
                            SetUserSession("ServerUp", "True");

                        }
                        break;

                    // Any form name not listed lands here. The session flag is cleared, and the
                    // thrown error names the unknown form. The catch block then rolls back the
                    // transaction opened above, which holds no writes at this point.
                    default:
                        {
                            SetUserSession("ServerUp", "False");
                            throw CapturingError.throwErrMsg(tFrmName + "不存在.");
                        }
                        break;

                    #endregion 
                }
                // Commit is reached only when the selected case returned normally, so all header
                // and detail statements of the call become permanent together.
                dtWork.Commit();
            }
            catch (System.Exception ExceptionMessage)
            {
                // Every exception raised in the try ends here: the ones built by
                // CapturingError.throwErrMsg in the cases, and any other, such as a parse or
                // conversion failure. Rollback undoes every statement sent since BeginTransaction.
                dtWork.Rollback();
                // The flag is set to "False" again here, so exceptions that did not pass through
                // an explicit SetUserSession call, such as a decimal.Parse failure, also leave it
                // cleared.
                SetUserSession("ServerUp", "False");
                // Only the trimmed Message text is carried into the new exception; the original
                // exception's type and stack trace are not passed on.
                throw CapturingError.throwErrMsg(ExceptionMessage.Message.Trim());
            }
        }
        #endregion
    }
}
