/*
 * Fills drop-down lists for a web service. Each private method loads one list of values into the
 * table named pTempTableName inside the DataSet pDts through the shared dtWork.GetDataSet call,
 * then returns that DataSet. Most of them put a row reading 全部 first, so the list offers an "all"
 * choice. The older methods build that row themselves; the newer ones pass their query, an
 * optional single parameter and their column names to ListSelect. Any failure sets the user
 * session key ServerUp to "False" and throws the exception built by CapturingError.throwErrMsg, so
 * a caller gets either a filled DataSet or an exception.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Services;
using System.Web.UI;
using AccessDataSource;
using System.Web.UI.WebControls;

namespace priteTor
{    
    public partial class ChooseBox : System.Web.Services.WebService
    {
        #region (private)商品色号绑定2012-08-27
        /// <summary>
        ///商品色号绑定2012-08-27 uiName--SBST010108
        /// </summary> 
        /// <param name="pTempTableName">临时表名</param>
        /// <param name="pDts">缓存dts</param>
        /// <param name="pPara">0-维度</param>
        private DataSet ColorsSelect(System.Data.DataRow dpNew, string pTempTableName, System.Data.DataSet pDts, string[] pPara)
        {
            // Every failure inside this try ends in the catch below. That includes the exceptions
            // thrown after a failed query, and the catch sets ServerUp again and rethrows with the
            // trimmed message.
            try
            {
                // Stays empty when pPara is null or its length is not between 1 and 5. The check
                // after the switch then turns it into 1=1, so the colors query always has a WHERE
                // clause.
                string tmStrWhere = ""; //查询条件
                // With no parameters, a modelm list is loaded into pTempTableName first. Control
                // then falls through to the unfiltered colors query below, which targets the same
                // table name.
                if (pPara == null)
                {
                    // GetDataSet signals failure by returning false and leaves the reason in
                    // dtWork.Errmsg, which is what gets thrown.
                    if (!dtWork.GetDataSet("select modelm  from product group by modelm", pTempTableName, ref pDts))
                    {
                        // The ServerUp session value is set to "False" before every throw in this
                        // file, on each failure path.
                        SetUserSession("ServerUp", "False");
                        throw CapturingError.throwErrMsg(dtWork.Errmsg);
                    }
                }

                else
                {
                    // The array length decides which product column each position filters. Length
                    // 1 is year; 2 is year and kind; 3 is year, kind and brand; 4 is year, brand,
                    // series and modelm; 5 is year, kind, brand, series and modelm.
                    switch (pPara.Length)
                    {

                        
                        // Single-value form: only the product year can narrow the list.
                        case 1:
                            // 全部, "00" or a blank value (checked after Trim) means no filter at
                            // this position. A null element throws in Trim and ends in the catch.
                            if (pPara[0].Trim() == "全部" || pPara[0].Trim() == "00" || string.IsNullOrEmpty(pPara[0].Trim()))
                            {
                                // 1=1 matches every row and gives the later " and ..." fragments
                                // something to attach to.
                                tmStrWhere = "1=1";
                            }
                            else
                            {
                                // Single quotes are doubled before the value goes inside the
                                // quoted SQL literal, so a'b becomes a''b. The leading space in
                                // this fragment does no harm inside the WHERE clause.
                                tmStrWhere = " product.productyear='" + pPara[0].Trim().Replace("'", "''") + "'";
                            }
                            break;
                        // Example: {"2012", "全部"} yields productyear='2012' and 1=1, and {"全部",
                        // "全部"} yields 1=1 and 1=1, which matches every row.
                        case 2:
                            if (pPara[0].Trim() == "全部" || pPara[0].Trim() == "00" || string.IsNullOrEmpty(pPara[0].Trim()))
                            {
                                tmStrWhere = "1=1";
                            }
                            else
                            {
                                tmStrWhere = "product.productyear='" + pPara[0].Trim().Replace("'", "''") + "'";
                            }

                            // Each later position appends either " and 1=1" or " and
                            // column='value'", so the chain stays well formed whichever positions
                            // are skipped.
                            if (pPara[1].Trim() == "全部" || pPara[1].Trim() == "00" || string.IsNullOrEmpty(pPara[1].Trim()))
                            {
                                tmStrWhere = tmStrWhere + " and 1=1";
                            }
                            else
                            {
                                // Position 1 filters prodkind_name in the two-, three- and
                                // five-value forms.
                                tmStrWhere = tmStrWhere + " and product.prodkind_name='" + pPara[1].Trim().Replace("'", "''") + "'";

                            }

                            break;
                        // Example trace: {"2012", "00", "B"} gives productyear='2012' and 1=1 and
                        // product.brand_name='B'.
                        case 3:
                            if (pPara[0].Trim() == "全部" || pPara[0].Trim() == "00" || string.IsNullOrEmpty(pPara[0].Trim()))
                            {
                                tmStrWhere = "1=1";
                            }
                            else
                            {
                                tmStrWhere = "product.productyear='" + pPara[0].Trim().Replace("'", "''") + "'";
                            }

                            if (pPara[1].Trim() == "全部" || pPara[1].Trim() == "00" || string.IsNullOrEmpty(pPara[1].Trim()))
                            {
                                tmStrWhere = tmStrWhere + " and 1=1";
                            }
                            else
                            {
                                tmStrWhere = tmStrWhere + " and product.prodkind_name='" + pPara[1].Trim().Replace("'", "''") + "'";

                            }
                            if (pPara[2].Trim() == "全部" || pPara[2].Trim() == "00" || string.IsNullOrEmpty(pPara[2].Trim()))
                            {
                                tmStrWhere = tmStrWhere + " and 1=1";
                            }
                            else
                            {
                                // In the three-value form, brand is the last filter; series and
                                // modelm are not constrained.
                                tmStrWhere = tmStrWhere + " and product.brand_name='" + pPara[2].Trim().Replace("'", "''") + "'";

                            }
                            break;
                        // In the four-value form, position 1 is the brand and there is no kind
                        // filter. Positions 2 and 3 filter series and modelm.
                        case 4:
                            if (pPara[0].Trim() == "全部" || pPara[0].Trim() == "00" || string.IsNullOrEmpty(pPara[0].Trim()))
                            {
                                tmStrWhere = "1=1";
                            }
                            else
                            {
                                tmStrWhere = "product.productyear='" + pPara[0].Trim().Replace("'", "''") + "'";
                            }

                            if (pPara[1].Trim() == "全部" || pPara[1].Trim() == "00" || string.IsNullOrEmpty(pPara[1].Trim()))
                            {
                                tmStrWhere = tmStrWhere + " and 1=1";
                            }
                            else
                            {
                                // Brand comes from pPara[1] here, not pPara[2] as in the three-
                                // and five-value forms.
                                tmStrWhere = tmStrWhere + " and product.brand_name='" + pPara[1].Trim().Replace("'", "''") + "'";

                            }
                            if (pPara[2].Trim() == "全部" || pPara[2].Trim() == "00" || string.IsNullOrEmpty(pPara[2].Trim()))
                            {
                                tmStrWhere = tmStrWhere + " and 1=1";
                            }
                            else
                            {
                                tmStrWhere = tmStrWhere + " and product.prodseries_name='" + pPara[2].Trim().Replace("'", "''") + "'";

                            }
                            if (pPara[3].Trim() == "全部" || pPara[3].Trim() == "00" || string.IsNullOrEmpty(pPara[3].Trim()))
                            {
                                tmStrWhere = tmStrWhere + " and 1=1";
                            }
                            else
                            {
                                // modelm is the last position of the four-value form.
                                tmStrWhere = tmStrWhere + " and product.modelm='" + pPara[3].Trim().Replace("'", "''") + "'";

                            }
                            break;
                        // The five-value form adds kind at position 1, which moves brand, series
                        // and modelm to positions 2, 3 and 4.
                        case 5:
                            if (pPara[0].Trim() == "全部" || pPara[0].Trim() == "00" || string.IsNullOrEmpty(pPara[0].Trim()))
                            {
                                tmStrWhere = "1=1";
                            }
                            else
                            {
                                tmStrWhere = "product.productyear='" + pPara[0].Trim().Replace("'", "''") + "'";
                            }

                            if (pPara[1].Trim() == "全部" || pPara[1].Trim() == "00" || string.IsNullOrEmpty(pPara[1].Trim()))
                            {
                                tmStrWhere = tmStrWhere + " and 1=1";
                            }
                            else
                            {
                                tmStrWhere = tmStrWhere + " and product.prodkind_name='" + pPara[1].Trim().Replace("'", "''") + "'";

                            }
                            if (pPara[2].Trim() == "全部" || pPara[2].Trim() == "00" || string.IsNullOrEmpty(pPara[2].Trim()))
                            {
                                tmStrWhere = tmStrWhere + " and 1=1";
                            }
                            else
                            {
                                tmStrWhere = tmStrWhere + " and product.brand_name='" + pPara[2].Trim().Replace("'", "''") + "'";

                            }
                            if (pPara[3].Trim() == "全部" || pPara[3].Trim() == "00" || string.IsNullOrEmpty(pPara[3].Trim()))
                            {
                                tmStrWhere = tmStrWhere + " and 1=1";
                            }
                            else
                            {
                                tmStrWhere = tmStrWhere + " and product.prodseries_name='" + pPara[3].Trim().Replace("'", "''") + "'";

                            }
                            if (pPara[4].Trim() == "全部" || pPara[4].Trim() == "00" || string.IsNullOrEmpty(pPara[4].Trim()))
                            {
                                tmStrWhere = tmStrWhere + " and 1=1";
                            }
                            else
                            {
                                // modelm is filtered from pPara[4] here, the final position.
                                tmStrWhere = tmStrWhere + " and product.modelm='" + pPara[4].Trim().Replace("'", "''") + "'";

                            }
                            break;

                    }
                }
                // Covers the null-parameter path and any length outside 1 to 5, such as an empty
                // array.
                if (string.IsNullOrEmpty(tmStrWhere))
                {
                    tmStrWhere = "1=1";
                }
                // group by colors returns each distinct color once. Example: with WHERE 1=1, every
                // color found in product appears once.
                if (!dtWork.GetDataSet("select colors from product where " + tmStrWhere + " group by colors ", pTempTableName, ref pDts))
                {
                    SetUserSession("ServerUp", "False");
                    // Thrown inside the try, so it passes through the catch and
                    // CapturingError.throwErrMsg a second time.
                    throw CapturingError.throwErrMsg(dtWork.Errmsg);
                }
              
                // Both branches leave the 全部 row first. It is inserted at index 0 ahead of the
                // existing rows, or appended as the only row when the query returned none.
                if (pDts.Tables[pTempTableName].Rows.Count != 0)
                {
                    // dpNew is reassigned to a new row of the result table, so the row object
                    // passed in by the caller is not the one added.
                    dpNew = pDts.Tables[pTempTableName].NewRow();
                    // Only the colors column is set, because it is the only column the query
                    // returns.
                    dpNew["colors"] = "全部";
                    pDts.Tables[pTempTableName].Rows.InsertAt(dpNew, 0);
                }
                else
                {
                    dpNew = pDts.Tables[pTempTableName].NewRow();
                    dpNew["colors"] = "全部";
                    pDts.Tables[pTempTableName].Rows.Add(dpNew);
                }

            }
            catch (Exception ex)
            {
                // Reached for both query failures and other exceptions, such as a Trim on a null
                // element, so ServerUp is always "False" when this method throws.
                SetUserSession("ServerUp", "False");
                throw CapturingError.throwErrMsg(ex.Message.Trim());
            }
            // pDts is passed by ref to GetDataSet, so the method returns whatever DataSet pDts
            // holds after that call.
            return pDts;
        }
        #endregion

        #region (private)商品色描述绑定2012-08-27
        /// <summary>
        ///商品色描述绑定2012-08-27 uiName--SBST010109
        /// </summary> 
        /// <param name="pTempTableName">临时表名</param>
        /// <param name="pDts">缓存dts</param>
        /// <param name="pPara">0-维度</param>
        private DataSet ColorsDescript(System.Data.DataRow dpNew, string pTempTableName, System.Data.DataSet pDts, string[] pPara)
        {
            // Builds the WHERE clause the same way as ColorsSelect, from the same pPara layouts,
            // but lists distinct colordescrip values instead of colors.
            try
            {
                string tmStrWhere = ""; //查询条件
                if (pPara == null)
                {
                    // A null pPara again loads modelm first. It then runs the unfiltered
                    // description query into the same table name.
                    if (!dtWork.GetDataSet("select modelm  from product group by modelm", pTempTableName, ref pDts))
                    {
                        SetUserSession("ServerUp", "False");
                        throw CapturingError.throwErrMsg(dtWork.Errmsg);
                    }
                }

                else
                {
                    // The length mapping matches ColorsSelect: the four-value form filters brand,
                    // series and modelm after year, with no kind filter.
                    switch (pPara.Length)
                    {
                        case 1:
                            // 全部, "00" or blank after Trim drops the year filter, and 1=1 starts
                            // the chain.
                            if (pPara[0].Trim() == "全部" || pPara[0].Trim() == "00" || string.IsNullOrEmpty(pPara[0].Trim()))
                            {
                                tmStrWhere = "1=1";
                            }
                            else
                            {
                                tmStrWhere = " product.productyear='" + pPara[0].Trim().Replace("'", "''") + "'";
                            }
                            break;
                        case 2:
                            if (pPara[0].Trim() == "全部" || pPara[0].Trim() == "00" || string.IsNullOrEmpty(pPara[0].Trim()))
                            {
                                tmStrWhere = "1=1";
                            }
                            else
                            {
                                tmStrWhere = "product.productyear='" + pPara[0].Trim().Replace("'", "''") + "'";
                            }

                            if (pPara[1].Trim() == "全部" || pPara[1].Trim() == "00" || string.IsNullOrEmpty(pPara[1].Trim()))
                            {
                                tmStrWhere = tmStrWhere + " and 1=1";
                            }
                            else
                            {
                                tmStrWhere = tmStrWhere + " and product.prodkind_name='" + pPara[1].Trim().Replace("'", "''") + "'";

                            }

                            break;
                        case 3:
                            if (pPara[0].Trim() == "全部" || pPara[0].Trim() == "00" || string.IsNullOrEmpty(pPara[0].Trim()))
                            {
                                tmStrWhere = "1=1";
                            }
                            else
                            {
                                tmStrWhere = "product.productyear='" + pPara[0].Trim().Replace("'", "''") + "'";
                            }

                            // Kind is position 1 in the three-value form, and brand follows at
                            // position 2.
                            if (pPara[1].Trim() == "全部" || pPara[1].Trim() == "00" || string.IsNullOrEmpty(pPara[1].Trim()))
                            {
                                tmStrWhere = tmStrWhere + " and 1=1";
                            }
                            else
                            {
                                tmStrWhere = tmStrWhere + " and product.prodkind_name='" + pPara[1].Trim().Replace("'", "''") + "'";

                            }
                            if (pPara[2].Trim() == "全部" || pPara[2].Trim() == "00" || string.IsNullOrEmpty(pPara[2].Trim()))
                            {
                                tmStrWhere = tmStrWhere + " and 1=1";
                            }
                            else
                            {
                                tmStrWhere = tmStrWhere + " and product.brand_name='" + pPara[2].Trim().Replace("'", "''") + "'";

                            }
                            break;
                        case 4:
                            if (pPara[0].Trim() == "全部" || pPara[0].Trim() == "00" || string.IsNullOrEmpty(pPara[0].Trim()))
                            {
                                tmStrWhere = "1=1";
                            }
                            else
                            {
                                tmStrWhere = "product.productyear='" + pPara[0].Trim().Replace("'", "''") + "'";
                            }

                            if (pPara[1].Trim() == "全部" || pPara[1].Trim() == "00" || string.IsNullOrEmpty(pPara[1].Trim()))
                            {
                                tmStrWhere = tmStrWhere + " and 1=1";
                            }
                            else
                            {
                                // As in ColorsSelect, the four-value form reads the brand from
                                // pPara[1].
                                tmStrWhere = tmStrWhere + " and product.brand_name='" + pPara[1].Trim().Replace("'", "''") + "'";

                            }
                            if (pPara[2].Trim() == "全部" || pPara[2].Trim() == "00" || string.IsNullOrEmpty(pPara[2].Trim()))
                            {
                                tmStrWhere = tmStrWhere + " and 1=1";
                            }
                            else
                            {
                                tmStrWhere = tmStrWhere + " and product.prodseries_name='" + pPara[2].Trim().Replace("'", "''") + "'";

                            }
                            if (pPara[3].Trim() == "全部" || pPara[3].Trim() == "00" || string.IsNullOrEmpty(pPara[3].Trim()))
                            {
                                tmStrWhere = tmStrWhere + " and 1=1";
                            }
                            else
                            {
                                tmStrWhere = tmStrWhere + " and product.modelm='" + pPara[3].Trim().Replace("'", "''") + "'";

                            }
                            break;
                        case 5:
                            // In the five-value form, each of the five positions maps to year,
                            // kind, brand, series and modelm in turn.
                            if (pPara[0].Trim() == "全部" || pPara[0].Trim() == "00" || string.IsNullOrEmpty(pPara[0].Trim()))
                            {
                                tmStrWhere = "1=1";
                            }
                            else
                            {
                                tmStrWhere = "product.productyear='" + pPara[0].Trim().Replace("'", "''") + "'";
                            }

                            if (pPara[1].Trim() == "全部" || pPara[1].Trim() == "00" || string.IsNullOrEmpty(pPara[1].Trim()))
                            {
                                tmStrWhere = tmStrWhere + " and 1=1";
                            }
                            else
                            {
                                tmStrWhere = tmStrWhere + " and product.prodkind_name='" + pPara[1].Trim().Replace("'", "''") + "'";

                            }
                            if (pPara[2].Trim() == "全部" || pPara[2].Trim() == "00" || string.IsNullOrEmpty(pPara[2].Trim()))
                            {
                                tmStrWhere = tmStrWhere + " and 1=1";
                            }
                            else
                            {
                                tmStrWhere = tmStrWhere + " and product.brand_name='" + pPara[2].Trim().Replace("'", "''") + "'";

                            }
                            if (pPara[3].Trim() == "全部" || pPara[3].Trim() == "00" || string.IsNullOrEmpty(pPara[3].Trim()))
                            {
                                tmStrWhere = tmStrWhere + " and 1=1";
                            }
                            else
                            {
                                tmStrWhere = tmStrWhere + " and product.prodseries_name='" + pPara[3].Trim().Replace("'", "''") + "'";

                            }
                            if (pPara[4].Trim() == "全部" || pPara[4].Trim() == "00" || string.IsNullOrEmpty(pPara[4].Trim()))
                            {
                                tmStrWhere = tmStrWhere + " and 1=1";
                            }
                            else
                            {
                                // Quotes in the modelm value are doubled like every other value
                                // pasted into this clause.
                                tmStrWhere = tmStrWhere + " and product.modelm='" + pPara[4].Trim().Replace("'", "''") + "'";

                            }
                            break;

                    }
                }
                // An empty clause becomes 1=1, for example after a null pPara or a six-element
                // array.
                if (string.IsNullOrEmpty(tmStrWhere))
                {
                    tmStrWhere = "1=1";
                }
                // Example: pPara {"全部"} gives WHERE 1=1, so every distinct colordescrip in product
                // is listed.
                if (!dtWork.GetDataSet("select colordescrip from product where " + tmStrWhere + " group by colordescrip ", pTempTableName, ref pDts))
                {
                    // On failure, Errmsg from dtWork becomes the exception message, and the catch
                    // below wraps it again.
                    SetUserSession("ServerUp", "False");
                    throw CapturingError.throwErrMsg(dtWork.Errmsg);
                }

                // The 全部 entry is written into colordescrip, the single column this query returns.
                if (pDts.Tables[pTempTableName].Rows.Count != 0)
                {
                    dpNew = pDts.Tables[pTempTableName].NewRow();
                    dpNew["colordescrip"] = "全部";
                    pDts.Tables[pTempTableName].Rows.InsertAt(dpNew, 0);
                }
                else
                {
                    dpNew = pDts.Tables[pTempTableName].NewRow();
                    dpNew["colordescrip"] = "全部";
                    pDts.Tables[pTempTableName].Rows.Add(dpNew);
                }

            }
            catch (Exception ex)
            {
                SetUserSession("ServerUp", "False");
                throw CapturingError.throwErrMsg(ex.Message.Trim());
            }
            return pDts;
        }
        #endregion

        #region (private)镜片类型绑定2012-08-27
        /// <summary>
        ///镜片类型绑定2012-08-27 uiName--SBST010113
        /// </summary> 
        /// <param name="pTempTableName">临时表名</param>
        /// <param name="pDts">缓存dts</param>
        /// <param name="pPara">0-维度</param>
        private DataSet OpticSelect(System.Data.DataRow dpNew, string pTempTableName, System.Data.DataSet pDts, string[] pPara)
        {
            try
            {
               
                // pPara is not read. The lens types are the parament values stored under paratype
                // 镜片类型 in SParaDictionary, in the order the database returns them.
                if (!dtWork.GetDataSet("select parament from SParaDictionary where paratype='镜片类型'", pTempTableName, ref pDts))
                {
                    SetUserSession("ServerUp", "False");
                    throw CapturingError.throwErrMsg(dtWork.Errmsg);
                }

                // As in the other list methods, 全部 ends up as the first row whether or not the
                // query returned rows.
                if (pDts.Tables[pTempTableName].Rows.Count != 0)
                {
                    dpNew = pDts.Tables[pTempTableName].NewRow();
                    dpNew["parament"] = "全部";
                    pDts.Tables[pTempTableName].Rows.InsertAt(dpNew, 0);
                }
                else
                {
                    dpNew = pDts.Tables[pTempTableName].NewRow();
                    dpNew["parament"] = "全部";
                    pDts.Tables[pTempTableName].Rows.Add(dpNew);
                }

            }
            catch (Exception ex)
            {
                // Catches any failure above, including the exception thrown after a failed query,
                // and rethrows it with a trimmed message.
                SetUserSession("ServerUp", "False");
                throw CapturingError.throwErrMsg(ex.Message.Trim());
            }
            return pDts;
        }
        #endregion

        #region (private)仓库名称绑定
        /// <summary>
        ///仓库名称绑定 uiName--
        /// </summary> 
        /// <param name="pTempTableName">临时表名</param>
        /// <param name="pDts">缓存dts</param>
        /// <param name="pPara">0-</param>
        private DataSet StockSelect(System.Data.DataRow dpNew, string pTempTableName, System.Data.DataSet pDts, string[] pPara)
        {
            try
            {

                // Lists stock id and name for every stock except the one whose stock_id is
                // '69999'. pPara is not read.
                if (!dtWork.GetDataSet("select stock_id,stock_name from stock where stock_id<>'69999' ", pTempTableName, ref pDts))
                {
                    SetUserSession("ServerUp", "False");
                    throw CapturingError.throwErrMsg(dtWork.Errmsg);
                }

                if (pDts.Tables[pTempTableName].Rows.Count != 0)
                {
                    dpNew = pDts.Tables[pTempTableName].NewRow();
                    // The 全部 row carries an empty stock_id, so reading the id of the selected row
                    // gives an empty string for the all choice.
                    dpNew["stock_id"] = "";
                    dpNew["stock_name"] = "全部";
                    pDts.Tables[pTempTableName].Rows.InsertAt(dpNew, 0);
                }
                else
                {
                    dpNew = pDts.Tables[pTempTableName].NewRow();
                    dpNew["stock_id"] = "";
                    dpNew["stock_name"] = "全部";
                    pDts.Tables[pTempTableName].Rows.Add(dpNew);
                }

            }
            catch (Exception ex)
            {
                SetUserSession("ServerUp", "False");
                throw CapturingError.throwErrMsg(ex.Message.Trim());
            }
            return pDts;
        }
        #endregion

        #region (private)供应商绑定
        /// <summary>
        ///仓库供应商绑定 uiName--
        /// </summary> 
        /// <param name="pTempTableName">临时表名</param>
        /// <param name="pDts">缓存dts</param>
        /// <param name="pPara">0-</param>
        private DataSet SupplierSelect(System.Data.DataRow dpNew, string pTempTableName, System.Data.DataSet pDts, string[] pPara)
        {
            try
            {

                // Lists all suppliers, unfiltered and unordered. pPara is not read.
                if (!dtWork.GetDataSet("select supplier_id,supplier_na from supplier ", pTempTableName, ref pDts))
                {
                    SetUserSession("ServerUp", "False");
                    throw CapturingError.throwErrMsg(dtWork.Errmsg);
                }
                
                if (pDts.Tables[pTempTableName].Rows.Count != 0)
                {
                    dpNew = pDts.Tables[pTempTableName].NewRow();
                    // An empty supplier_id is paired with the display name 全部, the same id/name
                    // layout as the stock list.
                    dpNew["supplier_id"] = "";
                    dpNew["supplier_na"] = "全部";
                    pDts.Tables[pTempTableName].Rows.InsertAt(dpNew, 0);
                }
                else
                {
                    dpNew = pDts.Tables[pTempTableName].NewRow();
                    dpNew["supplier_id"] = "";
                    dpNew["supplier_na"] = "全部";
                    pDts.Tables[pTempTableName].Rows.Add(dpNew);
                }

            }
            catch (Exception ex)
            {
                SetUserSession("ServerUp", "False");
                throw CapturingError.throwErrMsg(ex.Message.Trim());
            }
            return pDts;
        }
        #endregion

        #region (private)一级业务员下拉框
        /// <summary>
        ///一级业务员下拉框 uiName--CCSTXT510103
        /// </summary> 
        /// <param name="pTempTableName">临时表名</param>
        /// <param name="pDts">缓存dts</param>
        /// <param name="pPara">0-</param>
        private DataSet OneSaleSelect(System.Data.DataRow dpNew, string pTempTableName, System.Data.DataSet pDts, string[] pPara)
        {
            // pPara must hold at least one element. A null array or a null first element throws,
            // and the catch rethrows it through CapturingError.
            try
            {
                // A blank user id lists the head-office salespeople (parentna 业务, remark 总公司).
                if ((string.IsNullOrEmpty(pPara[0].Trim())))
                {
                    if (!dtWork.GetDataSet("select suser.suser_id,suser.suser_name from suser where (parentna='业务' and remark='总公司') ", pTempTableName, ref pDts))
                    {
                        SetUserSession("ServerUp", "False");
                        throw CapturingError.throwErrMsg(dtWork.Errmsg);
                    }
                }
                else
                {
                    // Otherwise pPara[0] is a suser_id. From that user's compright area_no rows,
                    // the query climbs two company_h levels in company and takes those companies'
                    // company_id as agent users (parentna and remark 代理商). It then takes the 业务
                    // users under them by suser_h, and finally the agent-side salespeople whose
                    // suser_h points to those. The union adds the user itself, and names are
                    // trimmed on that path.
                    if (!dtWork.GetDataSet("select suser.suser_id,rtrim(ltrim(suser.suser_name)) as suser_name from suser where parentna='业务' and remark='代理商'  and suser_h in (select suser_no from suser where parentna='代理商' and remark='业务' and suser_h  in (select suser_no from suser where parentna='代理商' and remark='代理商' and suser_id in   (select company_id from company where company_no in (select company_h from company  where company_no in  (select company_h from company where company_no in  (select area_no from compright  where suser_id='" + pPara[0].Trim().Replace("'", "''") + "'))))))  union select suser.suser_id,rtrim(ltrim(suser.suser_name)) as suser_name from suser where suser_id='" + pPara[0].Trim().Replace("'", "''") + "'", pTempTableName, ref pDts))
                    {
                        SetUserSession("ServerUp", "False");
                        throw CapturingError.throwErrMsg(dtWork.Errmsg);
                    }
                }

                // Both query shapes return suser_id and suser_name, so the 全部 row can fill both
                // columns.
                if (pDts.Tables[pTempTableName].Rows.Count != 0)
                {
                    dpNew = pDts.Tables[pTempTableName].NewRow();
                    // The empty suser_id marks the all choice, so a caller that filters by id gets
                    // an empty string when 全部 is picked.
                    dpNew["suser_id"] = "";
                    dpNew["suser_name"] = "全部";
                    pDts.Tables[pTempTableName].Rows.InsertAt(dpNew, 0);
                }
                else
                {
                    dpNew = pDts.Tables[pTempTableName].NewRow();
                    dpNew["suser_id"] = "";
                    dpNew["suser_name"] = "全部";
                    pDts.Tables[pTempTableName].Rows.Add(dpNew);
                }

            }
            catch (Exception ex)
            {
                SetUserSession("ServerUp", "False");
                throw CapturingError.throwErrMsg(ex.Message.Trim());
            }
            return pDts;
        }
        #endregion

        #region (private)一级业务员下拉框
        /// <summary>
        ///一级业务员下拉框 uiName--CCSTXT510201
        /// </summary> 
        /// <param name="pTempTableName">临时表名</param>
        /// <param name="pDts">缓存dts</param>
        /// <param name="pPara">0-</param>
        private DataSet OneSaleSelect1(System.Data.DataRow dpNew, string pTempTableName, System.Data.DataSet pDts, string[] pPara)
        {
            // Runs the same queries and builds the same 全部 row as OneSaleSelect; only the uiName
            // in the summary differs.
            try
            {
                if ((string.IsNullOrEmpty(pPara[0].Trim())))
                {
                    if (!dtWork.GetDataSet("select suser.suser_id,suser.suser_name from suser where (parentna='业务' and remark='总公司') ", pTempTableName, ref pDts))
                    {
                        SetUserSession("ServerUp", "False");
                        throw CapturingError.throwErrMsg(dtWork.Errmsg);
                    }
                }
                else
                {
                    // UNION also removes duplicate rows, so the user appears once even if the
                    // hierarchy part already returns that user.
                    if (!dtWork.GetDataSet("select suser.suser_id,rtrim(ltrim(suser.suser_name)) as suser_name from suser where parentna='业务' and remark='代理商'  and suser_h in (select suser_no from suser where parentna='代理商' and remark='业务' and suser_h  in (select suser_no from suser where parentna='代理商' and remark='代理商' and suser_id in   (select company_id from company where company_no in (select company_h from company  where company_no in  (select company_h from company where company_no in  (select area_no from compright  where suser_id='" + pPara[0].Trim().Replace("'", "''") + "'))))))  union select suser.suser_id,rtrim(ltrim(suser.suser_name)) as suser_name from suser where suser_id='" + pPara[0].Trim().Replace("'", "''") + "'", pTempTableName, ref pDts))
                    {
                        SetUserSession("ServerUp", "False");
                        throw CapturingError.throwErrMsg(dtWork.Errmsg);
                    }
                }

                // As in OneSaleSelect, the 全部 row ends up first in either branch.
                if (pDts.Tables[pTempTableName].Rows.Count != 0)
                {
                    dpNew = pDts.Tables[pTempTableName].NewRow();
                    dpNew["suser_id"] = "";
                    dpNew["suser_name"] = "全部";
                    pDts.Tables[pTempTableName].Rows.InsertAt(dpNew, 0);
                }
                else
                {
                    dpNew = pDts.Tables[pTempTableName].NewRow();
                    dpNew["suser_id"] = "";
                    dpNew["suser_name"] = "全部";
                    pDts.Tables[pTempTableName].Rows.Add(dpNew);
                }

            }
            catch (Exception ex)
            {
                SetUserSession("ServerUp", "False");
                throw CapturingError.throwErrMsg(ex.Message.Trim());
            }
            return pDts;
        }
        #endregion

        #region (private)一级业务员下拉框
        /// <summary>
        ///一级业务员下拉框  uiName--CCSTXT510303
        /// </summary> 
        /// <param name="pTempTableName">临时表名</param>
        /// <param name="pDts">缓存dts</param>
        /// <param name="pPara">0-</param>
        private DataSet OneSaleSelect2(System.Data.DataRow dpNew, string pTempTableName, System.Data.DataSet pDts, string[] pPara)
        {
            try
            {
                if ((string.IsNullOrEmpty(pPara[0].Trim())))
                {
                    // This branch is the only difference from the other two one-level lists. With
                    // a blank user id, it lists 总公司 users whose suser_id appears as a sale_id in
                    // salevisit, with no parentna condition.
                    if (!dtWork.GetDataSet("select suser.suser_id,suser.suser_name from suser where remark='总公司'  and suser_id in(select distinct sale_id from salevisit) ", pTempTableName, ref pDts))
                    {
                        SetUserSession("ServerUp", "False");
                        throw CapturingError.throwErrMsg(dtWork.Errmsg);
                    }
                }
                else
                {
                    // A non-blank pPara[0] uses the same area hierarchy query and union as
                    // OneSaleSelect.
                    if (!dtWork.GetDataSet("select suser.suser_id,rtrim(ltrim(suser.suser_name)) as suser_name from suser where parentna='业务' and remark='代理商'  and suser_h in (select suser_no from suser where parentna='代理商' and remark='业务' and suser_h  in (select suser_no from suser where parentna='代理商' and remark='代理商' and suser_id in   (select company_id from company where company_no in (select company_h from company  where company_no in  (select company_h from company where company_no in  (select area_no from compright  where suser_id='" + pPara[0].Trim().Replace("'", "''") + "'))))))  union select suser.suser_id,rtrim(ltrim(suser.suser_name)) as suser_name from suser where suser_id='" + pPara[0].Trim().Replace("'", "''") + "'", pTempTableName, ref pDts))
                    {
                        SetUserSession("ServerUp", "False");
                        throw CapturingError.throwErrMsg(dtWork.Errmsg);
                    }
                }

                // Empty suser_id and the 全部 name go into the row placed first.
                if (pDts.Tables[pTempTableName].Rows.Count != 0)
                {
                    dpNew = pDts.Tables[pTempTableName].NewRow();
                    dpNew["suser_id"] = "";
                    dpNew["suser_name"] = "全部";
                    pDts.Tables[pTempTableName].Rows.InsertAt(dpNew, 0);
                }
                else
                {
                    dpNew = pDts.Tables[pTempTableName].NewRow();
                    dpNew["suser_id"] = "";
                    dpNew["suser_name"] = "全部";
                    pDts.Tables[pTempTableName].Rows.Add(dpNew);
                }

            }
            catch (Exception ex)
            {
                SetUserSession("ServerUp", "False");
                throw CapturingError.throwErrMsg(ex.Message.Trim());
            }
            return pDts;
        }
        #endregion

        #region (private)二级业务员下拉框
        /// <summary>
        ///二级业务员下拉框 uiName--CCSTXT510103
        /// </summary> 
        /// <param name="pTempTableName">临时表名</param>
        /// <param name="pDts">缓存dts</param>
        /// <param name="pPara">0-</param>
        private DataSet TwoSaleSelect(System.Data.DataRow dpNew, string pTempTableName, System.Data.DataSet pDts, string[] pPara)
        {
            // pPara needs two elements. pPara[0] is the parentid of the wanted second-level
            // salespeople, and pPara[1] is the user whose area rights narrow them. A shorter array
            // throws and reaches the catch.
            try
            {
                // When pPara[1] is blank, only the parentid condition applies, together with
                // parentna 业务 and remark 代理商.
                if ((string.IsNullOrEmpty(pPara[1].Trim())))
                {
                    if (!dtWork.GetDataSet("select suser.suser_id,suser.suser_name from suser where (parentna='业务' and remark='代理商'  and parentid='" + pPara[0].Trim().Replace("'", "''") + "') ", pTempTableName, ref pDts))
                    {
                        SetUserSession("ServerUp", "False");
                        throw CapturingError.throwErrMsg(dtWork.Errmsg);
                    }
                }
                else
                {
                    // With a user id, the parentid filter is combined with the same compright and
                    // company chain used by the one-level lists. There is no union here, so the
                    // user is not added to the list.
                    if (!dtWork.GetDataSet("select suser.suser_id,rtrim(ltrim(suser.suser_name)) as suser_name from suser where  parentna='业务' and remark='代理商' and parentid='" + pPara[0].Trim().Replace("'", "''") + "'  and suser_h in (select suser_no from suser where parentna='代理商' and remark='业务' and suser_h  in (select suser_no from suser where parentna='代理商' and remark='代理商' and suser_id in   (select company_id from company where company_no in (select company_h from company  where company_no in  (select company_h from company where company_no in  (select area_no from compright  where  suser_id='" + pPara[1].Trim().Replace("'", "''") + "')))))) ", pTempTableName, ref pDts))
                    {
                        SetUserSession("ServerUp", "False");
                        throw CapturingError.throwErrMsg(dtWork.Errmsg);
                    }
                }

                // The 全部 row with an empty suser_id leads the list, as for the one-level
                // salespeople.
                if (pDts.Tables[pTempTableName].Rows.Count != 0)
                {
                    dpNew = pDts.Tables[pTempTableName].NewRow();
                    dpNew["suser_id"] = "";
                    dpNew["suser_name"] = "全部";
                    pDts.Tables[pTempTableName].Rows.InsertAt(dpNew, 0);
                }
                else
                {
                    dpNew = pDts.Tables[pTempTableName].NewRow();
                    dpNew["suser_id"] = "";
                    dpNew["suser_name"] = "全部";
                    pDts.Tables[pTempTableName].Rows.Add(dpNew);
                }

            }
            catch (Exception ex)
            {
                SetUserSession("ServerUp", "False");
                throw CapturingError.throwErrMsg(ex.Message.Trim());
            }
            return pDts;
        }
        #endregion

        #region (private)发货优先权绑定
        /// <summary>
        /// 发货优先权绑定  uiName--
        /// </summary> 
        /// <param name="pTempTableName">临时表名</param>
        /// <param name="pDts">缓存dts</param>
        /// <param name="pPara">0-</param>
        private DataSet DevRightSelect(System.Data.DataRow dpNew, string pTempTableName, System.Data.DataSet pDts, string[] pPara)
        {
            try
            {

                // Ordered by paraId, so the priorities appear in dictionary order rather than in
                // the order the database happens to return them.
                if (!dtWork.GetDataSet("select parament from SParaDictionary where paratype ='交货优先权' order by paraId ", pTempTableName, ref pDts))
                {
                    SetUserSession("ServerUp", "False");
                    throw CapturingError.throwErrMsg(dtWork.Errmsg);
                }

                // 全部 is placed ahead of the ordered priorities, or is the only row if none exist.
                if (pDts.Tables[pTempTableName].Rows.Count != 0)
                {
                    dpNew = pDts.Tables[pTempTableName].NewRow();
                    dpNew["parament"] = "全部";
                    pDts.Tables[pTempTableName].Rows.InsertAt(dpNew, 0);
                }
                else
                {
                    dpNew = pDts.Tables[pTempTableName].NewRow();
                    dpNew["parament"] = "全部";
                    pDts.Tables[pTempTableName].Rows.Add(dpNew);
                }

            }
            catch (Exception ex)
            {
                SetUserSession("ServerUp", "False");
                throw CapturingError.throwErrMsg(ex.Message.Trim());
            }
            return pDts;
        }
        #endregion

        #region (private)客户组绑定
        /// <summary>
        ///客户组绑定2012-08-27 uiName--SM020601-
        /// </summary> 
        /// <param name="pTempTableName">临时表名</param>
        /// <param name="pDts">缓存dts</param>
        /// <param name="pPara">0-</param>
        private DataSet CompanyGroupSelect(System.Data.DataRow dpNew, string pTempTableName, System.Data.DataSet pDts, string[] pPara)
        {
            try
            {

                // Customer groups are the parament values under paratype 客户组, with no ordering.
                // pPara is not read.
                if (!dtWork.GetDataSet("select parament  from SParaDictionary  where paratype ='客户组'", pTempTableName, ref pDts))
                {
                    SetUserSession("ServerUp", "False");
                    throw CapturingError.throwErrMsg(dtWork.Errmsg);
                }              

                // The single parament column receives 全部 in the first row.
                if (pDts.Tables[pTempTableName].Rows.Count != 0)
                {
                    dpNew = pDts.Tables[pTempTableName].NewRow();
                    dpNew["parament"] = "全部";
                    pDts.Tables[pTempTableName].Rows.InsertAt(dpNew, 0);
                }
                else
                {
                    dpNew = pDts.Tables[pTempTableName].NewRow();
                    dpNew["parament"] = "全部";
                    pDts.Tables[pTempTableName].Rows.Add(dpNew);
                }

            }
            catch (Exception ex)
            {
                SetUserSession("ServerUp", "False");
                throw CapturingError.throwErrMsg(ex.Message.Trim());
            }
            return pDts;
        }
        #endregion

        #region (private)直营店区域绑定
        /// <summary>
        ///直营店区域绑定2012-08-27 uiName--CCSTXT230115
        /// </summary> 
        /// <param name="pTempTableName">临时表名</param>
        /// <param name="pDts">缓存dts</param>
        /// <param name="pPara">0-</param>
        private DataSet SaleAreaSelect(System.Data.DataRow dpNew, string pTempTableName, System.Data.DataSet pDts, string[] pPara)
        {
            try
            {
               

                // Lists the names of agent companies (compkind 代理商) whose busikind is 直营. Only
                // company_na is returned, so the 全部 row sets that one column.
                if (!dtWork.GetDataSet("select company_na from company where compkind='代理商' and busikind='直营'", pTempTableName, ref pDts))
                {
                    SetUserSession("ServerUp", "False");
                    throw CapturingError.throwErrMsg(dtWork.Errmsg);
                }

                if (pDts.Tables[pTempTableName].Rows.Count != 0)
                {
                    dpNew = pDts.Tables[pTempTableName].NewRow();
                    dpNew["company_na"] = "全部";
                    pDts.Tables[pTempTableName].Rows.InsertAt(dpNew, 0);
                }
                else
                {
                    dpNew = pDts.Tables[pTempTableName].NewRow();
                    dpNew["company_na"] = "全部";
                    pDts.Tables[pTempTableName].Rows.Add(dpNew);
                }

            }
            catch (Exception ex)
            {
                SetUserSession("ServerUp", "False");
                throw CapturingError.throwErrMsg(ex.Message.Trim());
            }
            return pDts;
        }
        #endregion

        #region (private)付款条件绑定
        /// <summary>
        ///付款条件绑定 uiName--
        /// </summary> 
        /// <param name="pTempTableName">临时表名</param>
        /// <param name="pDts">缓存dts</param>
        /// <param name="pPara">0-</param>
        private DataSet PaymentSelect(System.Data.DataRow dpNew, string pTempTableName, System.Data.DataSet pDts, string[] pPara)
        {
            try
            {

                // Returns paraId alongside parament, so a chosen payment term can be mapped to its
                // id.
                if (!dtWork.GetDataSet("select  paraId,parament from SParaDictionary where paratype ='付款条件'", pTempTableName, ref pDts))
                {
                    SetUserSession("ServerUp", "False");
                    throw CapturingError.throwErrMsg(dtWork.Errmsg);
                }

                if (pDts.Tables[pTempTableName].Rows.Count != 0)
                {
                    dpNew = pDts.Tables[pTempTableName].NewRow();
                    // paraId is the empty string in the 全部 row, matching the empty id used by the
                    // other id/name lists.
                    dpNew["paraId"] = "";
                    dpNew["parament"] = "全部";
                    pDts.Tables[pTempTableName].Rows.InsertAt(dpNew, 0);
                }
                else
                {
                    dpNew = pDts.Tables[pTempTableName].NewRow();
                    dpNew["paraId"] = "";
                    dpNew["parament"] = "全部";
                    pDts.Tables[pTempTableName].Rows.Add(dpNew);
                }

            }
            catch (Exception ex)
            {
                SetUserSession("ServerUp", "False");
                throw CapturingError.throwErrMsg(ex.Message.Trim());
            }
            return pDts;
        }
        #endregion

        #region (private)客户属性款式加单绑定
        /// <summary>
        /// 客户属性款式加单 uiName--CCPX010103
        /// </summary>
        /// <param name="pTempTableName">临时表名</param>
        /// <param name="pDts">缓存dts</param>
        /// <param name="pPara">0-</param>
        private DataSet CompanySHSelect(System.Data.DataRow dpNew, string pTempTableName, System.Data.DataSet pDts, string[] pPara)
        {
            try
            {

                // Lists the distinct values of the 客户 column of NewOldStyleDetail, sorted. The
                // parentheses around the column do not change the DISTINCT.
                if (!dtWork.GetDataSet("select distinct(客户) from NewOldStyleDetail order by 客户", pTempTableName, ref pDts))
                {
                    SetUserSession("ServerUp", "False");
                    throw CapturingError.throwErrMsg(dtWork.Errmsg);
                }

                

            }
            catch (Exception ex)
            {
                SetUserSession("ServerUp", "False");
                throw CapturingError.throwErrMsg(ex.Message.Trim());
            }
            // Unlike the other lists, this method adds no 全部 row, so the table holds only the
            // customers the query found and may be empty.
            return pDts;
        }
        #endregion

        #region (private)订单类型绑定2012-08-27
        /// <summary>
        ///订单类型绑定2012-08-27 uiName--CCS010401-01
        /// </summary> 
        /// <param name="pTempTableName">临时表名</param>
        /// <param name="pDts">缓存dts</param>
        /// <param name="pPara">0-</param>
        private DataSet DisckindSelect(System.Data.DataRow dpNew, string pTempTableName, System.Data.DataSet pDts, string[] pPara)
        {
            try
            {

                // Order types are the parament values under paratype 订单类型, unsorted.
                if (!dtWork.GetDataSet("select parament  from SParaDictionary  where paratype ='订单类型'", pTempTableName, ref pDts))
                {
                    SetUserSession("ServerUp", "False");
                    throw CapturingError.throwErrMsg(dtWork.Errmsg);
                }              

                // The 全部 row is prepended to the order types, or is the only row when the
                // dictionary has none.
                if (pDts.Tables[pTempTableName].Rows.Count != 0)
                {
                    dpNew = pDts.Tables[pTempTableName].NewRow();
                    dpNew["parament"] = "全部";
                    pDts.Tables[pTempTableName].Rows.InsertAt(dpNew, 0);
                }
                else
                {
                    dpNew = pDts.Tables[pTempTableName].NewRow();
                    dpNew["parament"] = "全部";
                    pDts.Tables[pTempTableName].Rows.Add(dpNew);
                }

            }
            catch (Exception ex)
            {
                SetUserSession("ServerUp", "False");
                throw CapturingError.throwErrMsg(ex.Message.Trim());
            }
            return pDts;
        }
        #endregion

        #region (private)结账方式绑定
        /// <summary>
        ///结账方式绑定 uiName--
        /// </summary> 
        /// <param name="pTempTableName">临时表名</param>
        /// <param name="pDts">缓存dts</param>
        /// <param name="pPara">0-</param>
        private DataSet AccountkindSelect(System.Data.DataRow dpNew, string pTempTableName, System.Data.DataSet pDts, string[] pPara)
        {
            // pPara is ignored. The list is the parament values of paratype 结账方式 with 全部 first,
            // built by ParamentSelect.
            return ParamentSelect(dpNew, pTempTableName, pDts, "结账方式");
        }
        #endregion

        #region (private)购买者类型绑定
        /// <summary>
        ///购买者类型绑定 uiName--
        /// </summary> 
        /// <param name="pTempTableName">临时表名</param>
        /// <param name="pDts">缓存dts</param>
        /// <param name="pPara">0-</param>
        private DataSet FileterCustType(System.Data.DataRow dpNew, string pTempTableName, System.Data.DataSet pDts, string[] pPara)
        {
            // Follows the same path for paratype 购买者类型. pPara is not passed on.
            return ParamentSelect(dpNew, pTempTableName, pDts, "购买者类型");
        }
        #endregion

        #region (private)客户类型绑定
        /// <summary>
        ///客户类型绑定 uiName--
        /// </summary> 
        /// <param name="pTempTableName">临时表名</param>
        /// <param name="pDts">缓存dts</param>
        /// <param name="pPara">0-</param>
        private DataSet SaleTypeSelectName(System.Data.DataRow dpNew, string pTempTableName, System.Data.DataSet pDts, string[] pPara)
        {
            // Follows the same path for paratype 客户类型, again ignoring pPara.
            return ParamentSelect(dpNew, pTempTableName, pDts, "客户类型");
        }
        #endregion

        #region (private)参数表某一类型绑定
        /// <summary>
        /// The parament values of one paratype in SParaDictionary, led by 全部.
        /// </summary> 
        private DataSet ParamentSelect(System.Data.DataRow dpNew, string pTempTableName, System.Data.DataSet pDts, string pParaType)
        {
            // The paratype is passed to ListSelect as the value of @paratype rather than being
            // pasted into the SQL text. parament, the only column, receives 全部.
            return ListSelect(dpNew, pTempTableName, pDts, "select parament from SParaDictionary where paratype=@paratype", "@paratype", pParaType, new string[] { "parament" });
        }
        #endregion

        #region (private)消费者/电商/零售商/代理商名称绑定
        /// <summary>
        /// The companies of one compkind (消费者, 电商, 零售商, 代理商), led by 全部 with an empty company_id.
        /// </summary> 
        /// <param name="pTempTableName">临时表名</param>
        /// <param name="pDts">缓存dts</param>
        /// <param name="pPara">0-</param>
        /// <param name="pCompkind">公司类型</param>
        private DataSet ConsumerSelect(System.Data.DataRow dpNew, string pTempTableName, System.Data.DataSet pDts, string[] pPara, string pCompkind)
        {
            // pPara is not used. The company kind is passed as @compkind, and rows are sorted by
            // company_id. In the 全部 row, company_id is the empty string and company_na holds 全部.
            return ListSelect(dpNew, pTempTableName, pDts, "select company_id,company_na from company where compkind=@compkind order by company_id", "@compkind", pCompkind, new string[] { "company_id", "company_na" });
        }
        #endregion

        #region (private)配件材料编码绑定
        /// <summary>
        ///配件材料编码绑定 uiName--
        /// </summary> 
        /// <param name="pTempTableName">临时表名</param>
        /// <param name="pDts">缓存dts</param>
        /// <param name="pPara">0-</param>
        private DataSet MateBarCodeSelect(System.Data.DataRow dpNew, string pTempTableName, System.Data.DataSet pDts, string[] pPara)
        {
            // No parameter is needed here: a null name and value make ListSelect skip addPara. The
            // 全部 row has an empty mategrp_id.
            return ListSelect(dpNew, pTempTableName, pDts, "select mategrp_id,mategrp_name from mategrp order by mategrp_id", null, null, new string[] { "mategrp_id", "mategrp_name" });
        }
        #endregion

        #region (private)邮寄单位绑定
        /// <summary>
        ///邮寄单位绑定 uiName--
        /// </summary> 
        /// <param name="pTempTableName">临时表名</param>
        /// <param name="pDts">缓存dts</param>
        /// <param name="pPara">0-</param>
        private DataSet MailingSelect(System.Data.DataRow dpNew, string pTempTableName, System.Data.DataSet pDts, string[] pPara)
        {
            // mailingname<>'' skips empty names, and NULL names as well, since a comparison with
            // NULL is not true. group by gives each name once.
            return ListSelect(dpNew, pTempTableName, pDts, "select mailingname from convertOrder where mailingname<>'' group by mailingname", null, null, new string[] { "mailingname" });
        }
        #endregion

        #region (private)业务单据类型绑定
        /// <summary>
        ///业务单据类型绑定 uiName--
        /// </summary> 
        /// <param name="pTempTableName">临时表名</param>
        /// <param name="pDts">缓存dts</param>
        /// <param name="pPara">0-</param>
        private DataSet LnokindSelect(System.Data.DataRow dpNew, string pTempTableName, System.Data.DataSet pDts, string[] pPara)
        {
            // Lists the distinct lnokind values of peigdno, unsorted.
            return ListSelect(dpNew, pTempTableName, pDts, "select lnokind from peigdno group by lnokind", null, null, new string[] { "lnokind" });
        }
        #endregion

        #region (private)发货月份绑定
        /// <summary>
        ///发货月份绑定 uiName--
        /// </summary> 
        /// <param name="pTempTableName">临时表名</param>
        /// <param name="pDts">缓存dts</param>
        /// <param name="pPara">0-</param>
        private DataSet DeliMonthSelect(System.Data.DataRow dpNew, string pTempTableName, System.Data.DataSet pDts, string[] pPara)
        {
            // Style 120 renders delivdate as yyyy-mm-dd hh:mi:ss, and varchar(7) keeps the first
            // seven characters, the year and month as yyyy-mm. This zero-padded text sorts
            // chronologically, and rows with no delivdate group together under a null delimonth.
            return ListSelect(dpNew, pTempTableName, pDts, "select convert(varchar(7),delivdate,120) as delimonth from orders group by convert(varchar(7),delivdate,120) order by delimonth", null, null, new string[] { "delimonth" });
        }
        #endregion

        #region (private)一厂家品牌绑定
        /// <summary>
        /// The brands of the mend orders of one first-level company (pPara[0], its company_id); a
        /// null or empty array, or 全部, "00" or blank, lists the brands of every company.
        /// </summary> 
        /// <param name="pTempTableName">临时表名</param>
        /// <param name="pDts">缓存dts</param>
        /// <param name="pPara">0-一厂家编号</param>
        private DataSet OneCompanyBrandSelect(System.Data.DataRow dpNew, string pTempTableName, System.Data.DataSet pDts, string[] pPara)
        {
            // The checks run left to right and stop at the first true one, so pPara[0] is only
            // trimmed once the array and the element are known to be non-null.
            if (pPara == null || pPara.Length == 0 || pPara[0] == null || pPara[0].Trim() == "全部" || pPara[0].Trim() == "00" || string.IsNullOrEmpty(pPara[0].Trim()))
                return ListSelect(dpNew, pTempTableName, pDts, "select brand_name from mendorder group by brand_name", null, null, new string[] { "brand_name" });
            // The trimmed company id is passed to ListSelect as the value of @company_id, the name
            // used in the query text. Only its brands, grouped so each appears once, are listed.
            return ListSelect(dpNew, pTempTableName, pDts, "select brand_name from mendorder where onecompany_id=@company_id group by brand_name", "@company_id", pPara[0].Trim(), new string[] { "brand_name" });
        }
        #endregion

        #region (private)下拉列表通用
        /// <summary>
        /// Runs one list query (with at most one parameter) into pTempTableName and puts the 全部 row
        /// first: the last column gets 全部, the columns before it an empty string.
        /// </summary> 
        private DataSet ListSelect(System.Data.DataRow dpNew, string pTempTableName, System.Data.DataSet pDts, string pSql, string pParaName, string pParaValue, string[] pColumns)
        {
            // The catch covers any failure, including a wrong column name or an empty pColumns
            // array, which makes pColumns.Length - 1 equal -1.
            try
            {
                // addPara runs before GetDataSet, so the value is registered on dtWork before the
                // query that names it. A null pParaName skips this step, and the NVarChar size of
                // 100 is the same for every caller.
                if (pParaName != null)
                    dtWork.addPara(pParaName, pParaValue, SqlDbType.NVarChar, 100);
                // pDts goes to GetDataSet by ref, and the table named pTempTableName is read from
                // whatever DataSet it holds afterwards.
                if (!dtWork.GetDataSet(pSql, pTempTableName, ref pDts))
                {
                    SetUserSession("ServerUp", "False");
                    throw CapturingError.throwErrMsg(dtWork.Errmsg);
                }

                // Unlike the older methods, the 全部 row is always inserted at index 0. On an empty
                // table, that still makes it the one and only row.
                dpNew = pDts.Tables[pTempTableName].NewRow();
                // Example: with {"company_id", "company_na"}, the loop blanks company_id and the
                // next line writes 全部 into company_na. With a single column, the loop does not
                // run.
                for (int i = 0; i < pColumns.Length - 1; i++)
                    dpNew[pColumns[i]] = "";
                // The last name in pColumns is the display column, so callers list the id columns
                // first.
                dpNew[pColumns[pColumns.Length - 1]] = "全部";
                pDts.Tables[pTempTableName].Rows.InsertAt(dpNew, 0);
            }
            catch (Exception ex)
            {
                // Sets ServerUp to "False" for every failure, including when the exception built
                // above after a failed query is caught and rethrown.
                SetUserSession("ServerUp", "False");
                throw CapturingError.throwErrMsg(ex.Message.Trim());
            }
            // Returns pDts as left by GetDataSet, with the 全部 row in front.
            return pDts;
        }
        #endregion
    }
}
