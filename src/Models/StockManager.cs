/*
 * A serializable property bag that ConvertTableToList fills by column name.
 */
using System;

namespace ConvertDataTableAndList.StockManager
{
    [Serializable]
    public class StockInitPlace
    {
        public string product_id { get; set; }
        public string skuplace { get; set; }
        public string stock_id { get; set; }
    }
}
