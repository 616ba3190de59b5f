/*
 * Moves data between DataTables, lists of name/value Items and lists of typed objects, and packs
 * any serializable object into BZip2 bytes. The Item pair (OleDataTableToList,
 * ConvertOleListToDataTable) carries a table's column names and values without a matching class.
 * ConvertListToDataTable and ConvertTableToList map public instance properties to columns by name.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Reflection;

namespace ConvertDataTableAndList
{
    /// <summary>Packs objects for the wire: the same format as ZipSerial.Zip.</summary>
    public class ZipClass
    {
        /// <summary>
        /// The bytes come from ZipSerial.Zip, so only BZipDeCompress or Zip.DeCompress can read
        /// them back.
        /// </summary>
        public static byte[] BZipCompress(object obj)
        {
            return new ZipSerial.Zip().Compress(obj);
        }

        /// <summary>
        /// The cast throws InvalidCastException when the packed object is not a T.
        /// </summary>
        public static T BZipDeCompress<T>(byte[] data)
        {
            return (T)new ZipSerial.Zip().DeCompress(data);
        }
    }

    /// <summary>Conversions between DataTables and lists.</summary>
    public class ConvertTableAndList
    {
        /// <summary>One row of a table: its column names and values.</summary>
        [Serializable]
        public class Item
        {
            public string[] Names { get; set; }
            public object[] Values { get; set; }
        }

        public static List<Item> OleDataTableToList(DataTable table)
        {
            List<Item> list = new List<Item>();
            // Each Item gets a reference to this one names array rather than its own.
            string[] names = new string[table.Columns.Count];
            for (int i = 0; i < names.Length; i++)
                names[i] = table.Columns[i].ColumnName;
            foreach (DataRow row in table.Rows)
                list.Add(new Item { Names = names, Values = row.ItemArray });
            return list;
        }

        public static DataTable ConvertOleListToDataTable(List<Item> list, string tableName)
        {
            DataTable table = new DataTable(tableName);
            if (list == null || list.Count == 0)
                return table;
            // Columns come from list[0].Names alone. An item with more values than that makes
            // Rows.Add throw.
            for (int i = 0; i < list[0].Names.Length; i++)
            {
                Type type = typeof(string);
                // A column's type is the type of its first non-null value down the list, else
                // string. For example, values null, 5 give an int column.
                foreach (Item item in list)
                {
                    if (item.Values[i] != null && item.Values[i] != DBNull.Value)
                    {
                        type = item.Values[i].GetType();
                        break;
                    }
                }
                table.Columns.Add(list[0].Names[i], type);
            }
            foreach (Item item in list)
            {
                object[] values = new object[item.Values.Length];
                for (int i = 0; i < values.Length; i++)
                    values[i] = item.Values[i] ?? DBNull.Value;
                table.Rows.Add(values);
            }
            return table;
        }

        public static DataTable ConvertListToDataTable(IList list, string tableName)
        {
            DataTable table = new DataTable(tableName);
            // Element type comes from the generic argument, else from the first element. An empty
            // non-generic list gives object, which has no properties and so no columns.
            Type itemType = list.GetType().IsGenericType ? list.GetType().GetGenericArguments()[0] : (list.Count > 0 ? list[0].GetType() : typeof(object));
            PropertyInfo[] props = itemType.GetProperties(BindingFlags.Public | BindingFlags.Instance);
            foreach (PropertyInfo p in props)
                table.Columns.Add(p.Name, Nullable.GetUnderlyingType(p.PropertyType) ?? p.PropertyType);
            foreach (object item in list)
            {
                DataRow row = table.NewRow();
                foreach (PropertyInfo p in props)
                    row[p.Name] = p.GetValue(item, null) ?? DBNull.Value;
                table.Rows.Add(row);
            }
            return table;
        }

        public static List<T> ConvertTableToList<T>(DataTable table) where T : new()
        {
            List<T> list = new List<T>();
            PropertyInfo[] props = typeof(T).GetProperties(BindingFlags.Public | BindingFlags.Instance);
            foreach (DataRow row in table.Rows)
            {
                T item = new T();
                foreach (PropertyInfo p in props)
                {
                    // A property with no column of that name, or a DBNull cell, keeps its default
                    // value.
                    if (!table.Columns.Contains(p.Name) || row[p.Name] == DBNull.Value)
                        continue;
                    Type type = Nullable.GetUnderlyingType(p.PropertyType) ?? p.PropertyType;
                    // The cell is converted to the property type. For example, a decimal 3.0
                    // becomes int 3 for an int property.
                    p.SetValue(item, Convert.ChangeType(row[p.Name], type), null);
                }
                list.Add(item);
            }
            return list;
        }
    }
}
